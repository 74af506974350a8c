using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;
using SYSLocalLibrary;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Report shown after an export: the counts and, per item, source file, subject, exported
    /// file and status (the ExportReportDtColNames columns). Written from its caller in
    /// OutlookView; the original form is not in the sources.
    /// </summary>
    internal class ExportReport : Form
    {
        internal DataGridView dataGridView_Report;
        internal Label label_Counts;

        internal ExportReport(DataTable p_dtReport, string p_strTotal, string p_strSuccess, string p_strFailed, ClassResourceManager p_objResourceManager, Font p_objFont, BusinessLogic p_objBusinessLogic)
        {
            label_Counts = new Label() { Dock = DockStyle.Top, Height = 24, Text = "Total : " + p_strTotal + "    Exported : " + p_strSuccess + "    Failed : " + p_strFailed };
            dataGridView_Report = new DataGridView() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, DataSource = p_dtReport == null ? null : p_dtReport.Copy() };
            Button btnClose = new Button() { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { dataGridView_Report, label_Counts, btnClose });
            AcceptButton = btnClose;
            Text = MessageClass.str_ProductName;
            if (p_objFont != null)
            {
                Font = p_objFont;
            }
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 320);
        }
    }
}
