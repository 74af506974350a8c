/*
 * Presenter for a properties view that derives from ViewPresenter. Its constructor replaces the
 * hard-coded class name with the runtime type name, which is used for error logging. Its
 * InitViewDetails override builds no details object.
 */
namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    using System;

    internal class PropertiesViewPresenter : ViewPresenter
    {
        private string CLASS_NAME;

        public PropertiesViewPresenter()
        {
            // The literal is set first so that the catch block still has a name to log if reading
            // the type name throws.
            this.CLASS_NAME = "PropertiesViewPresenter";

            try
            {
                this.CLASS_NAME = Convert.ToString(this.GetType().Name);
            }
            catch (Exception e)
            {
                MainUserControl.LogError(this.CLASS_NAME, "Constructor", e);
            }
        }

        internal override object InitViewDetails(object p_objectToView)
        {
            ViewDetails v_viewDetails = null;

            try
            {
            }
            finally
            {
                // Setting the parameter to null here changes only this method's local copy, never
                // the caller's variable.
                p_objectToView = null;
            }

            return v_viewDetails;
        }
    }
}
