namespace GalneVan.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a contact: its details (and comments).
    /// </summary>
    public class SysContactPreviewTabControl : SysPreviewTabControl
    {
        public SysContactPreviewTabControl()
        {
            ShowAllContactTabs();
        }
    }
}
