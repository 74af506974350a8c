namespace GalneVan.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of an attachment: the document itself and its hex dump (and comments).
    /// </summary>
    public class SysAttachmentPreviewTabControl : SysPreviewTabControl
    {
        public SysAttachmentPreviewTabControl()
        {
            ShowAttachmentTabs();
        }

        public override void ShowAllMailTabs()
        {
            ShowAttachmentTabs();
        }
    }
}
