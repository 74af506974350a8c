using System.Windows.Forms;

namespace MailExaminer.Forms
{
    /// <summary>
    /// A progress dialog that its handlers close and dispose from within its own ShowDialog.
    /// Under Mono the modal loop of a form whose handle is gone waits for a quit message that
    /// never comes, so the disposal is left until ShowDialog has returned.
    /// </summary>
    internal class ModalProgressForm : Form
    {
        private bool m_blShown, m_blDisposeOnReturn;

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
