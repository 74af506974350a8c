namespace GalneVan.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a mail: header, message, attachments (and comments).
    /// </summary>
    public class SysMailPreviewTabControl : SysPreviewTabControl
    {
        /// <summary>
        /// The XML file mapping attachment categories to icons.
        /// </summary>
        public static string AttachmentIconPathXML;
    }
}
