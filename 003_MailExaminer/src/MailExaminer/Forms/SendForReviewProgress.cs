using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Wait dialog shown while a review is being sent (written from its callers; the original
    /// form is not in the sources). BusinessLogic closes it when the work has finished.
    /// </summary>
    internal class SendForReviewProgress : ModalProgressForm
    {
        internal SendForReviewProgress()
        {
            Controls.Add(new Label() { Dock = DockStyle.Fill, Text = "Sending for review...", TextAlign = ContentAlignment.MiddleCenter });
            Text = MessageClass.str_ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 70);
        }
    }
}
