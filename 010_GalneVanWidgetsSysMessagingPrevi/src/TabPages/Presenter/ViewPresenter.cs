namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    /// <summary>
    /// Turns the item a preview tab shows into what its view displays.
    /// </summary>
    internal abstract class ViewPresenter
    {
        internal abstract object InitViewDetails(object p_objectToView);

        /// <summary>
        /// Called when a presenter has written a preview file; the host deletes the preview
        /// folder's files when the case closes.
        /// </summary>
        protected void m_FileCreated(string p_strFilePath)
        {
        }
    }

    /// <summary>
    /// Details a presenter hands to its view.
    /// </summary>
    internal class ViewDetails
    {
    }
}
