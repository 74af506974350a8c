using System.Windows.Forms;

namespace GalneVan.Tools.SysRichTextBox
{
    /// <summary>
    /// The tool's rich text box; the views use it as a plain <see cref="RichTextBox"/>.
    /// </summary>
    public class SysRichTextBox : RichTextBox
    {
    }
}
