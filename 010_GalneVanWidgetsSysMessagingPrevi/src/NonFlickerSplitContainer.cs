namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// The double-buffered split container under the name the contact list uses.
    /// </summary>
    public class NonFlickerSplitContainer : GalneVan.Tools.NonFlickerSplitContainer
    {
    }
}

namespace MailExaminer.Classes
{
    /// <summary>
    /// The double-buffered split container under the name the main window uses.
    /// </summary>
    public class NonFlickerSplitContainer : GalneVan.Tools.NonFlickerSplitContainer
    {
    }
}
