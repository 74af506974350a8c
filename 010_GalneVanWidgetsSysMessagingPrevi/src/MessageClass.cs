namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// Settings of this library; the host sets them through SysPreviewTabControl.
    /// </summary>
    internal class MessageClass
    {
        /// <summary>
        /// Folder the previews write their temporary files to.
        /// </summary>
        internal static string str_AppFilePreviewPath
        {
            get { return TabControls.SysPreviewTabControl.PreviewFolderPath; }
        }
    }
}
