namespace GalneVan.Widgets.SysMessagingPreviewList.Properties
{
    /// <summary>
    /// The images of this library (blank placeholders in Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("GalneVan.Widgets.SysMessagingPreviewList.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Attachment
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Attachment"); }
        }

        internal static global::System.Drawing.Bitmap tasks
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tasks"); }
        }

        internal static global::System.Drawing.Bitmap journal
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("journal"); }
        }
    }
}
