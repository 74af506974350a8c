namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.View
{
    using System.Windows.Forms;
    using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;

    /// <summary>
    /// A preview tab's view: its presenter turns the item into details, which the view shows.
    /// </summary>
    internal class ViewUserControl : UserControl
    {
        internal ViewPresenter ObjViewPresenter;

        public ViewUserControl()
        {
            createPresenter();
        }

        protected virtual void createPresenter()
        {
        }

        /// <summary>
        /// Shows the item through the presenter; returns true when something is shown.
        /// </summary>
        internal bool ShowItem(object p_objItem)
        {
            return LoadViewDetails(p_objItem == null || ObjViewPresenter == null ? null : ObjViewPresenter.InitViewDetails(p_objItem));
        }

        internal virtual bool LoadViewDetails(object p_viewDetails)
        {
            return false;
        }

        internal virtual void ResetControl()
        {
        }
    }
}
