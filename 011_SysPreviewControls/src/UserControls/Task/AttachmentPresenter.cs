namespace SysPreviewControls.UserControls.Task
{
    /// <summary>
    /// Fetches the data of an item's attachment from the view's owner.
    /// </summary>
    public class AttachmentPresenter
    {
        public delegate byte[] GetAttachmentData(object SelectedAttachmentID);

        public event GetAttachmentData EventGetSelectedAttachmentData;
    }
}
