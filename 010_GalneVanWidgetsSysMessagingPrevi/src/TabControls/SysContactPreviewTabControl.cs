namespace GalneVan.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a contact: its details and comments (the lists select the comments tab, the
    /// second, and no caller turns the comments view on for contacts).
    /// </summary>
    public class SysContactPreviewTabControl : SysPreviewTabControl
    {
        public SysContactPreviewTabControl()
        {
            ShowCommentsView = true;
            ShowAllContactTabs();
        }
    }
}
