using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Wait dialog shown while a review is being sent (written from its callers; the original
    /// form is not in the sources). BusinessLogic closes it when the work has finished.
    /// </summary>
    internal class SendForReviewProgress : Form
    {
        internal SendForReviewProgress()
        {
            Controls.Add(new Label() { Dock = DockStyle.Fill, Text = "Sending for review...", TextAlign = ContentAlignment.MiddleCenter });
            Text = MessageClass.str_ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 70);
        }

        private bool m_blShown, m_blDisposeOnReturn;

        /// <summary>
        /// The handlers close and dispose this dialog from within its own ShowDialog. Under Mono
        /// the modal loop of a form whose handle is gone waits for a quit message that never
        /// comes, so the disposal is left until ShowDialog has returned.
        /// </summary>
        internal new DialogResult ShowDialog()
        {
            m_blShown = true;
            try
            {
                return base.ShowDialog();
            }
            finally
            {
                m_blShown = false;
                if (m_blDisposeOnReturn)
                {
                    Dispose();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_blShown)
            {
                m_blDisposeOnReturn = true;
                return;
            }
            base.Dispose(disposing);
        }
    }
}
