// Stand-in for Tarro.Windows.Forms.RichTextBox.dll (a RichTextBox control, not served):
// the code uses only what WinForms' own RichTextBox already has.
namespace Tarro.Windows.Forms
{
    public class RichTextBox : System.Windows.Forms.RichTextBox
    {
    }
}
