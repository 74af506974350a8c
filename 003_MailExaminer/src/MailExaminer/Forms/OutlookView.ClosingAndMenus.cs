using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Configuration;
using System.Windows.Forms;
using Logger;
using MailExaminer.Classes;
using MailExaminer.Forms;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using System.Security.Cryptography;
using MailExaminer.UserControls;
using EvidenceList = MailExaminer.UserControls.EvidenceList;
using PrinoVex.Gadgets;
using ADOX;
using SysLicensGeneration;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using SYSLocalLibrary;

using GalneVan.Tools.SysTreeView;
using GalneVan.Widgets.SysMessagingPreviewList.Journals;
#if DEBUG
#endif

namespace MailExaminer.Forms
{
    public partial class OutlookView : GalneVan.Tools.SysForm.SysForm
    {
        #region Methods
        //TextLabelLanguages This is used to call the language change methods of each class to change the language of  the UI Controls.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyLanguage(string LanguageToApply)
        {
            try
            {
                MessageClass.str_SelectedLanguage = LanguageToApply;
                foreach (Control ctrl in this.splitContainer1.Panel2.Controls)
                {
                    if (ctrl.GetType() == typeof(MailsList))
                    {
                        if (m_objMailsList != null)
                        {
                            m_objMailsList.initLocalizationStrings();
                        }
                        m_objMailsList.OnDataBindingComplete();
                    }
                    else if (ctrl.GetType() == typeof(AttachmentsList))
                    {
                        if (m_objAttachmentList != null)
                        {
                            m_objAttachmentList.initLocalizationStrings();
                            m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();
                        }
                    }
                    if (ctrl.GetType() == typeof(EvidenceList))
                    {
                        if (m_objEvidenceList != null)
                        {
                            m_objEvidenceList.initLocalizationStrings();
                        }
                        if (m_objEvidenceList.m_objAttachmentList != null)
                        {
                            m_objEvidenceList.m_objAttachmentList.initLocalizationStrings();
                            m_objEvidenceList.m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();
                        }
                        if (m_objEvidenceList.m_objMailsList != null)
                        {
                            m_objEvidenceList.m_objMailsList.initLocalizationStrings();
                            m_objEvidenceList.m_objMailsList.OnDataBindingComplete();
                        }
                    }
                    else if (ctrl.GetType() == typeof(SelriVel.Tools.SearchUI.SearchUserControl))
                    {
                        if (m_objSearchControl != null)
                        {
                            m_objSearchControl.initLocalizationStrings(LanguageToApply, true);
                        }
                    }
                    else if (ctrl.GetType() == typeof(ContactList))
                    {
                        if (m_objContactList != null)
                        {
                            m_objContactList.ChangeLanguage(LanguageToApply);
                        }
                    }
                    else if (ctrl.GetType() == typeof(SysJournalControl))
                    {
                        if (m_SysJournalControlObj != null)
                        {

                            m_SysJournalControlObj.ChangeLanguage(LanguageToApply);
                        }
                    }
                }
                initLocalizationStrings();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "ApplyLanguage", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void jaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyLanguage("ja");
                //Save's the applied language in Config File.
                m_objBusinessLogic.SaveAppliedLanguage(MessageClass.str_SelectedLanguage);
                //Language applied successfully
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_LANGUAGE_APPLIED_SUCCESSFULLY, Choice.OK, IconType.Warning);

            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "jaJapneseToolStripMenuItem_Click", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButtonExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStrip_AddFile_Click(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OutlookView_FormClosing_1(object sender, FormClosingEventArgs e)
        {
            try
            {
                //Save Applied font
                m_objBusinessLogic.SaveAppliedFont(m_font);
                //Save's the applied language in Config File.
                m_objBusinessLogic.SaveAppliedLanguage(MessageClass.str_SelectedLanguage);
                string ProcessNameToKill = Assembly.GetExecutingAssembly().GetName().Name;
                #region while Indexing in Progress
                bool IsIndexingInProgress = IsIndexingGoingOn();
                bool IsScanningInProgress = false;
                if (trvFolder != null && trvFolder.Nodes.Count > 0)
                {
                    if (IsIndexingInProgress)
                    {
                        DialogResult IsIndexingProcessStop;
                        if (!MessageClass.IsScanningGoingOn)
                        {
                            IsIndexingProcessStop = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_CLOSE_APP_INDEXING_IN_PROGRESS, Choice.YESNO, IconType.Warning);
                        }
                        else
                        {
                            IsIndexingProcessStop = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_CLOSE_APP_SCAN_INDEXING_PROGRESS, Choice.YESNO, IconType.Warning);
                        }

                        if (IsIndexingProcessStop == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            MessageClass.IsProcessStopped = true;
                            m_objBusinessLogic.StopProcessOfAllReaders();
                            m_objBusinessLogic.StopIndexingProcess();
                            m_objBusinessLogic.TerminateDequeuingOfMails();
                            ResetIndexLoadingVariable();
                        }
                    }
                    else if (MessageClass.IsScanningGoingOn)
                    {
                        IsScanningInProgress = true;
                        DialogResult IsIndexingProcessStop = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_CLOSE_APP_SCANNING_IN_PROGRESS, Choice.YESNO, IconType.Warning);
                        if (IsIndexingProcessStop == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            MessageClass.IsProcessStopped = true;
                            m_objBusinessLogic.StopProcessOfAllReaders();
                            m_objBusinessLogic.StopIndexingProcess();
                            m_objBusinessLogic.TerminateDequeuingOfMails();
                            ResetIndexLoadingVariable();
                        }
                    }
                    if (!IsIndexingInProgress && !IsScanningInProgress)
                    {
                        DialogResult IsAppClose = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_CLOSE_APP, Choice.YESNO, IconType.Warning);
                        if (IsAppClose == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    #endregion
                    #region Any unsaved changes exists
                    //If Any changes are pending for save and case
                    //is not saved then prompt user about it.
                    if (MessageClass.AreAnyChangesMadeSinceLastSave)
                    {
                        TreeNode DataSourceNode = trvFolder.Nodes[0];
                        DialogResult CloseWithoutSavingResult;
                        if (DataSourceNode.Name.ToLower() == "Untitled Case".ToLower())
                        {
                            //'Do you want to save changes for {0} ?'
                            CloseWithoutSavingResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_SAVE_CHANGE + "Untitled Case ?", Choice.YESNO, IconType.Question);
                        }
                        else
                        {
                            MessageClass.str_CurrentCaseName = DataSourceNode.Name;
                            CloseWithoutSavingResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_SAVE_CHANGE + MessageClass.str_CurrentCaseName + " ?", Choice.YESNO, IconType.Question);
                        }
                        if (CloseWithoutSavingResult == DialogResult.Yes)
                        {
                            //Save Changes and Close Application
                            if (MessageClass.AreAnyChangesMadeSinceLastSave)
                            {
                                isSaveCaseCalledFromFormClosing = true;
                               
                                    SaveCase(false);
                                
                            }
                            e.Cancel = false;
                            DeleteTemporaryCaseFilesAndKillProcess(ProcessNameToKill);
                        }
                        else
                        {
                            //just close the app
                            e.Cancel = false;
                            if (DataSourceNode.Name.ToLower() == "Untitled Case".ToLower())
                            {
                                SetCaseStatusToDeletedInDB();
                            }
                            DeleteTemporaryCaseFilesAndKillProcess(ProcessNameToKill);
                        }
                    }
                    else
                    {
                        e.Cancel = false;
                        DeleteTemporaryCaseFilesAndKillProcess(ProcessNameToKill);
                    }
                    #endregion
                }
                else
                {
                    //We want to ask user only when he has not opened single case
                    //because if he has opened a case he can close it.
                    try
                    {
                        KillProcessIfLicenseIsExpiredOrInvalid(ProcessNameToKill);
                    }
                    catch (Exception exp)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "OutlookView_FormClosing_1", "License Status", exp);
                    }
                    DialogResult CloseApp = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_CLOSE_APP, Choice.YESNO, IconType.Question);
                    if (CloseApp == DialogResult.Yes)
                    {
                        e.Cancel = false;
                        DeleteTemporaryCaseFilesAndKillProcess(ProcessNameToKill);
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "OutlookView_FormClosing_1", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCaseStatusToDeletedInDB()
        {
            try
            {
                string[] ColumnArray = new string[1];
                string[] ValueArray = new string[1];
                ColumnArray[0] = "CaseStatus";
                ValueArray[0] = MessageClass.constants.Case.CASE_STATUS_DELETED;
                string CaseID = MessageClass.i_CurrentCaseID.ToString();
                m_objBusinessLogic.Update(TableType.Case, ColumnArray, ValueArray, "CaseID", CaseID);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetCaseStatusToDeletedInDB", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void KillProcessIfLicenseIsExpiredOrInvalid(string ProcessNameToKill)
        {
            try
            {
                LicenseStatus License = SysLicenseUtil.GetLicenseStatus();
                switch (License)
                {
                    case LicenseStatus.EXPIRED:
                        Util.FindAndKillProcess(ProcessNameToKill);
                        break;
                    case LicenseStatus.DONGLE_EXPIRED:
                        Util.FindAndKillProcess(ProcessNameToKill);
                        break;
                    case LicenseStatus.INVALID_LICENSE:
                        Util.FindAndKillProcess(ProcessNameToKill);
                        break;
                    case LicenseStatus.TIMETAMPERING:
                        Util.FindAndKillProcess(ProcessNameToKill);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "KillProcessIfLicenseIsExpiredOrInvalid", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteTemporaryCaseFilesAndKillProcess(string ProcessNameToKill)
        {
            try
            {
                m_objBusinessLogic.DeleteTemporaryCaseFiles();
                Util.FindAndKillProcess(ProcessNameToKill);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeleteTemporaryCaseFilesAndKillProcess", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetIndexLoadingVariable()
        {
            try
            {
                m_indexingLoadingCounter = 0;
            }
            catch (Exception)
            {
                //Do Nothing
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton_AddFile_Click(object sender, EventArgs e)
        {
            toolStrip_AddFile_Click(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recentCasesToolStripMenuItem1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                m_dtCaseNameAndCaseID = GetBlankCaseNameAndIDDataTable();
                //Clear the drop down items.
                recentCasesToolStripMenuItem1.DropDownItems.Clear();
                recentCasesToolStripMenuItem1.DropDownDirection = ToolStripDropDownDirection.Default;
                //Attach an event to track the item clicked.
                recentCasesToolStripMenuItem1.DropDownItemClicked +=
                    new ToolStripItemClickedEventHandler(recentCasesToolStripMenuItem1_DropDownItemClicked);
                recentCasesToolStripMenuItem1.DropDownClosed += new EventHandler(recentCasesToolStripMenuItem1_DropDownClosed);
                //Filter case Table for fetching records
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter filter = m_objBusinessLogic.GetFilter("CaseID", Operator.GREATERTHAN, 0);
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter filter2 = m_objBusinessLogic.GetFilter("CaseStatus", Operator.NOTEQUALTO, MessageClass.constants.Case.CASE_STATUS_DELETED);
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter[] filters = new TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter[] { filter, filter2 };
                DataSet dsCaseDetail = m_objBusinessLogic.GetRecordsFromDB(TableType.Case, filters);
                if (dsCaseDetail != null)
                {
                    int NumberOfRecentCasesToShow = 0;
                    int.TryParse(ConfigurationManager.AppSettings[MessageClass.constants.ConfigAttributes.NUMBER_OF_RECENT_CASES_TO_SHOW], out NumberOfRecentCasesToShow);
                    DataTable dtCaseDetail = m_objBusinessLogic.GetRecentNCases(NumberOfRecentCasesToShow, dsCaseDetail.Tables[0]);
                    if (dtCaseDetail != null && dtCaseDetail.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtCaseDetail.Rows)
                        {
                            try
                            {
                                recentCasesToolStripMenuItem1.DropDownItems.Add(Convert.ToString(dr["CaseName"]));
                                m_dtCaseNameAndCaseID.Rows.Add(new Object[]{Convert.ToString(dr["CaseName"]),
                                                            Convert.ToString(dr["CaseID"])});
                            }
                            catch (Exception exp)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "recentCasesToolStripMenuItem1_MouseEnter", "foreach", exp);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "recentCasesToolStripMenuItem1_MouseEnter", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTotalFilesCountFromUI()
        {
            int iCurrentFile = 0;
            try
            {
                string CurrentFile = lblTotalFilesCountValue.Text;
                int.TryParse(CurrentFile, out iCurrentFile);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetTotalFilesCount", exp);
            }
            return iCurrentFile;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTotalFilesCountInUI(Label lbl, string count)
        {
            try
            {
                if (InvokeRequired)
                { //This section of the code is called by the worker threads only.
                    this.Invoke(
                            new UpdateLabelValue(SetCurrentlySelectedFileNameInUI),
                            new object[] { lbl, count });
                }
                else
                {
                    lbl.Text = count;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetTotalFilesCountInUI", exp);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCurrentlySelectedFileNameInUI(Label lbl, string FileName)
        {
            try
            {
                if (InvokeRequired)
                { //This section of the code is called by the worker threads only.
                    this.BeginInvoke(
                            new UpdateLabelValue(SetCurrentlySelectedFileNameInUI),
                            new object[] { lbl, FileName });
                }
                else
                {
                    lbl.Text = FileName;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetTotalFilesCountInUI", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recentCasesToolStripMenuItem1_DropDownClosed(object sender, EventArgs e)
        {
            recentCasesToolStripMenuItem1.DropDownItemClicked -=
                   new ToolStripItemClickedEventHandler(recentCasesToolStripMenuItem1_DropDownItemClicked);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recentCasesToolStripMenuItem1_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                recentCasesToolStripMenuItem1.DropDownItems.Clear();
                recentCasesToolStripMenuItem1.HideDropDown();
                if (trvFolder != null && trvFolder.Nodes.Count > 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_PLEASE_CLOSE_EXISTING_CASE, Choice.OK, IconType.Warning);
                    return;
                }
                ToolStripItem item = e.ClickedItem;
                if (m_dtCaseNameAndCaseID != null && m_dtCaseNameAndCaseID.Rows.Count > 0)
                {
                    DataRow[] drSelectedRow = m_dtCaseNameAndCaseID.Select(MailExaminer.Classes.MessageClass.constants.CaseNameAndIDDTCols.CASE_NAME + "='" + (item.Text ?? string.Empty).Replace("'", "''") + "'");
                    if (drSelectedRow == null || drSelectedRow.Length == 0)
                    {
                        throw new Exception("Unable to find case '" + item.Name + "'");
                    }
                    string id = Convert.ToString(drSelectedRow[0][MailExaminer.Classes.MessageClass.constants.CaseNameAndIDDTCols.CASE_ID]);
                    int iID;
                    int.TryParse(id, out iID);
                    MessageClass.str_CaseName = item.Text; MessageClass.str_CurrentCaseName = item.Text; MessageClass.i_CurrentCaseID = iID;
                    OpenCase();
                    MessageClass.LastMailListDGVRowIndexSelected = -1;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "recentCasesToolStripMenuItem1_DropDownItemClicked", exp);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PromptUserAndSaveCaseAccordingly(out bool CancelClicked)
        {
            CancelClicked = false;
            try
            {
                if (trvFolder != null && trvFolder.Nodes.Count > 0)
                {
                    TreeNode DataSourceNode = trvFolder.Nodes[0];
                    DialogResult CloseWithoutSavingResult;
                    if (DataSourceNode.Name.ToLower() == "Untitled Case".ToLower())
                    {
                        if (MessageClass.AreAnyChangesMadeSinceLastSave)
                        {
                            //'Do you want to save changes for {0} ?'
                            CloseWithoutSavingResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_SAVE_CHANGE + "Untitled Case ?", Choice.YESNO, IconType.Question);
                        }
                        else
                        {
                            CloseWithoutSavingResult = DialogResult.No;
                        }
                    }
                    else
                    {
                        MessageClass.str_CurrentCaseName = DataSourceNode.Name;
                        if (MessageClass.AreAnyChangesMadeSinceLastSave)
                        {
                            CloseWithoutSavingResult = CloseWithoutSavingResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ASK_SAVE_CHANGE + MessageClass.str_CurrentCaseName + " ?", Choice.YESNO, IconType.Question);
                        }
                        else
                        {
                            CloseWithoutSavingResult = DialogResult.No;
                        }
                    }
                    if (CloseWithoutSavingResult == DialogResult.Yes)
                    {
                        SaveCase(false);
                    }
                    else
                    {
                        CancelClicked = true;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "PromptUserAndSaveCaseAccordingly", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addFileToolStripMenuItem_MouseHover(object sender, EventArgs e)
        {
            try
            {
                recentCasesToolStripMenuItem1.DropDownItems.Clear();
                recentCasesToolStripMenuItem1.HideDropDown();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "addFileToolStripMenuItem_MouseHover", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DataTable GetBlankCaseNameAndIDDataTable()
        {
            DataTable dtCaseNameANDIDTable = new DataTable();
            try
            {
                dtCaseNameANDIDTable = new DataTable();
                DataColumn col = new DataColumn();
                col.DataType = System.Type.GetType("System.String");
                col.ColumnName = MailExaminer.Classes.MessageClass.constants.CaseNameAndIDDTCols.CASE_NAME;
                dtCaseNameANDIDTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = System.Type.GetType("System.String");
                col.ColumnName = MailExaminer.Classes.MessageClass.constants.CaseNameAndIDDTCols.CASE_ID;
                dtCaseNameANDIDTable.Columns.Add(col);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankCaseNameAndIDDataTable", exp);
            }
            return dtCaseNameANDIDTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetMailSettingsFromConfigFile()
        {
            try
            {
                MessageClass.MailSetting.SMTPServer = ConfigurationSettings.AppSettings["SMTPServer"];
                MessageClass.MailSetting.SenderEmailAddress = ConfigurationSettings.AppSettings["SendersEmailAddress"];
                MessageClass.MailSetting.Password = ConfigurationSettings.AppSettings["Password"];
                MessageClass.MailSetting.Port = ConfigurationSettings.AppSettings["Port"];
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailSettingsFromConfigFile", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void mailSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                if (config.AppSettings.Settings["SMTPServer"] != null)
                {
                    MessageClass.MailSetting.SMTPServer = Convert.ToString(config.AppSettings.Settings["SMTPServer"].Value);
                }
                if (config.AppSettings.Settings["SendersEmailAddress"] != null)
                {
                    MessageClass.MailSetting.SenderEmailAddress = Convert.ToString(config.AppSettings.Settings["SendersEmailAddress"].Value);
                }
                if (config.AppSettings.Settings["Password"] != null)
                {
                    MessageClass.MailSetting.Password = Convert.ToString(config.AppSettings.Settings["Password"].Value);
                }
                if (config.AppSettings.Settings["Port"] != null)
                {
                    MessageClass.MailSetting.Port = Convert.ToString(config.AppSettings.Settings["Port"].Value);
                }

                MailSettings MailSetting = new MailSettings(MessageClass.MailSetting.SMTPServer, MessageClass.MailSetting.SenderEmailAddress,
                    MessageClass.MailSetting.Password, MessageClass.MailSetting.Port, m_objSYSLocal, m_objBusinessLogic,m_font);
                MailSetting.ShowDialog();
                if (MailSetting.m_blCancel == true)
                {
                    return;
                }

                if (m_objBusinessLogic.validateEmailSyntax(MessageClass.MailSetting.SenderEmailAddress) == false)
                {
                    //Invalid Email Address,Enter Valid Email Address
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_INVALID_ID, Choice.OK, IconType.Warning);
                    MessageClass.MailSetting.SMTPServer = null;
                    MessageClass.MailSetting.SenderEmailAddress = null;
                    MessageClass.MailSetting.Port = null;
                    MessageClass.MailSetting.Password = null;
                    return;
                }
                if (config.AppSettings.Settings["SMTPServer"] == null)
                {
                    config.AppSettings.Settings.Add("SMTPServer", MessageClass.MailSetting.SMTPServer);
                }
                else
                {
                    config.AppSettings.Settings["SMTPServer"].Value = MessageClass.MailSetting.SMTPServer;
                }

                if (config.AppSettings.Settings["SendersEmailAddress"] == null)
                {
                    config.AppSettings.Settings.Add("SendersEmailAddress", MessageClass.MailSetting.SenderEmailAddress);
                }
                else
                {
                    config.AppSettings.Settings["SendersEmailAddress"].Value = MessageClass.MailSetting.SenderEmailAddress;
                }

                if (config.AppSettings.Settings["Password"] == null)
                {
                    config.AppSettings.Settings.Add("Password", MessageClass.MailSetting.Password);
                }
                else
                {
                    config.AppSettings.Settings["Password"].Value = MessageClass.MailSetting.Password;
                }

                if (config.AppSettings.Settings["Port"] == null)
                {
                    config.AppSettings.Settings.Add("Port", MessageClass.MailSetting.Port);
                }
                else
                {
                    config.AppSettings.Settings["Port"].Value = MessageClass.MailSetting.Port;
                }
                //Keep the application settings, including the mail password, encrypted in the configuration file.
                if (!config.AppSettings.SectionInformation.IsProtected)
                {
                    config.AppSettings.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                }
                //Save the configuration file.
                config.Save(ConfigurationSaveMode.Modified);
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_MAIL_SETTING_SUCCSSFULLY, Choice.OK, IconType.Warning);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "mailSettingsToolStripMenuItem_Click", exp);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButtonActivate_Click(object sender, EventArgs e)
        {
            activateProductToolStripMenuItem_Click(sender, e);
        }
    #endregion
    }
}
