using System.Windows.Forms;

namespace GalneVan.Tools.SysTreeView
{
    /// <summary>
    /// The tool's tree view; the screens use it as a plain <see cref="TreeView"/>.
    /// </summary>
    public class SysTreeView : TreeView
    {
    }
}
