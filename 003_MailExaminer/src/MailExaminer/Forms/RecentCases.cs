using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MailExaminer.Classes;
using SYSLocalLibrary;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using constants = MailExaminer.Classes.MessageClass.constants;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Lists the saved cases, newest first, and makes the chosen one the current case (written
    /// from its caller in OutlookView and the column constants of MessageClass; the original
    /// form is not in the sources). OutlookView opens the case when CancelClicked is false.
    /// </summary>
    internal class RecentCases : Form
    {
        internal delegate void CloseCaseAndSave(out bool CancelClicked);
        internal delegate void ResetIndexLoadingVariable();

        /// <summary>
        /// Asks the main window to close the case it holds; it sets CancelClicked to refuse.
        /// </summary>
        internal event CloseCaseAndSave SaveAndCloseCase;
        internal event ResetIndexLoadingVariable ResetIndexLoadingVariableEvent;

        /// <summary>
        /// True unless a case was chosen and opened.
        /// </summary>
        internal bool CancelClicked = true;

        private DataGridView dataGridView_Cases;

        internal RecentCases(BusinessLogic p_objBusinessLogic, Font p_objFont, ClassResourceManager p_objResourceManager)
        {
            dataGridView_Cases = new DataGridView() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false };
            AddColumn(constants.RecentCasesDTCols.NAME, constants.RecentCasesGridColDispNames.CASE_NAME);
            AddColumn(constants.RecentCasesDTCols.DESCTIPTION, constants.RecentCasesGridColDispNames.CASE_DESCRIPTION);
            AddColumn(constants.RecentCasesDTCols.CREATION_DATE, constants.RecentCasesGridColDispNames.CASE_CREATED);
            AddColumn(constants.RecentCasesDTCols.LAST_MODIFIED_DATE, constants.RecentCasesGridColDispNames.CASE_MODIFIED);
            AddColumn(constants.RecentCasesDTCols.INVESTIGATOR, constants.RecentCasesGridColDispNames.INVESTIGATOR);
            Filter[] objFilters = { p_objBusinessLogic.GetFilter(constants.RecentCasesDTCols.ID, Operator.GREATERTHAN, 0),
                p_objBusinessLogic.GetFilter(constants.RecentCasesDTCols.Status, Operator.NOTEQUALTO, constants.Case.CASE_STATUS_DELETED) };
            DataSet dsCases = p_objBusinessLogic.GetRecordsFromDB(TableType.Case, objFilters);
            if (dsCases != null && dsCases.Tables.Count > 0)
            {
                dataGridView_Cases.DataSource = p_objBusinessLogic.GetRecentNCases(0, dsCases.Tables[0]);
            }
            dataGridView_Cases.CellDoubleClick += delegate { OpenSelectedCase(); };

            Button btnOpen = new Button() { Text = p_objResourceManager.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE", MessageClass.str_SelectedLanguage), Dock = DockStyle.Right, Width = 100 };
            btnOpen.Click += delegate { OpenSelectedCase(); };
            Button btnCancel = new Button() { Text = "Cancel", Dock = DockStyle.Right, Width = 100, DialogResult = DialogResult.Cancel };
            Panel pnlButtons = new Panel() { Dock = DockStyle.Bottom, Height = 30 };
            pnlButtons.Controls.AddRange(new Control[] { btnOpen, btnCancel });
            Controls.AddRange(new Control[] { dataGridView_Cases, pnlButtons });
            AcceptButton = btnOpen;
            CancelButton = btnCancel;
            Text = p_objResourceManager.GetString("RECENTCASESFORM_CAPTION_FORMHEADER", MessageClass.str_SelectedLanguage);
            if (p_objFont != null)
            {
                Font = p_objFont;
            }
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 320);
        }

        private void AddColumn(string p_strDataPropertyName, string p_strHeaderText)
        {
            dataGridView_Cases.Columns.Add(new DataGridViewTextBoxColumn() { Name = p_strDataPropertyName, DataPropertyName = p_strDataPropertyName, HeaderText = p_strHeaderText });
        }

        /// <summary>
        /// Makes the selected row the current case, once the main window has let go of its own.
        /// </summary>
        internal void OpenSelectedCase()
        {
            if (dataGridView_Cases.CurrentRow == null)
            {
                return;
            }
            bool blCancel = false;
            if (SaveAndCloseCase != null)
            {
                SaveAndCloseCase(out blCancel);
            }
            if (!blCancel)
            {
                DataRowView objRow = (DataRowView)dataGridView_Cases.CurrentRow.DataBoundItem;
                MessageClass.str_CaseName = Convert.ToString(objRow[constants.RecentCasesDTCols.NAME]);
                MessageClass.str_CurrentCaseName = MessageClass.str_CaseName;
                MessageClass.i_CurrentCaseID = Convert.ToInt32(objRow[constants.RecentCasesDTCols.ID]);
                if (ResetIndexLoadingVariableEvent != null)
                {
                    ResetIndexLoadingVariableEvent();
                }
                CancelClicked = false;
            }
            Close();
        }
    }
}
