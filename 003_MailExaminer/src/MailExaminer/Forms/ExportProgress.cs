using System;
using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;
using TORTEZA.MailExaminerCommon;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Progress dialog shown while an export runs: destination, exported count and a Stop
    /// button (written from its callers; the original form is not in the sources).
    /// </summary>
    internal class ExportProgress : ModalProgressForm
    {
        internal delegate void StopExport();

        /// <summary>
        /// Raised when the user presses Stop.
        /// </summary>
        internal event StopExport eStopExport;

        internal Label label_Destination;
        private Label label_ExportCount;
        private Button button_Stop;

        internal ExportProgress(SYSLocalLibrary.ClassResourceManager p_objResourceManager, Font p_objFont, BusinessLogic p_objBusinessLogic)
        {
            label_Destination = new Label() { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
            label_ExportCount = new Label() { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
            button_Stop = new Button() { Dock = DockStyle.Bottom, Text = "Stop" };
            button_Stop.Click += delegate { if (eStopExport != null) eStopExport(); };
            Controls.AddRange(new Control[] { label_ExportCount, label_Destination, button_Stop });
            Text = MessageClass.str_ProductName;
            if (p_objFont != null)
            {
                Font = p_objFont;
            }
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 90);
        }

        /// <summary>
        /// Shows the export count of the writer's progress information.
        /// </summary>
        internal void SetExpStatus(WriterExportInfo p_objWriterExpInfo)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<WriterExportInfo>(SetExpStatus), p_objWriterExpInfo);
                return;
            }
            label_ExportCount.Text = "Exported : " + p_objWriterExpInfo.SuccessExpCnt + " / " + p_objWriterExpInfo.TotalExportCnt;
        }
    }
}
