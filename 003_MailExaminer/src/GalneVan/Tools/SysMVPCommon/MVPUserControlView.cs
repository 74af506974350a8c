using System.Windows.Forms;

namespace GalneVan.Tools.SysMVPCommon
{
    /// <summary>
    /// Base of the view user controls (list views and detail views).
    /// </summary>
    public class MVPUserControlView : UserControl
    {
    }
}
