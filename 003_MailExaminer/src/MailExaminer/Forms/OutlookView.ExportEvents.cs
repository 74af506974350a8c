/*
 * Drives exporting from the main mail view, plus a few toolbar, thread-marshalling and folder-tree
 * check handlers. An export click sets the shared MessageClass.ExportFlag, clears the export
 * report table and picks a per-tab method from the selected navigation panel. Each per-tab method
 * checks that tab's selection collections on m_objBusinessLogic, warns if they are empty, then
 * calls ExportOption (options dialog and writer creation) or ExportAttachmentOption (folder
 * picker). Both build an ExportArguments and hand it to StartExport, which starts the
 * business-logic export and shows a modal progress form whose stop event ends the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using TORTEZA.SysMessagingItems;  
using GalneVan.Tools.SysForm;

using PrinoVex.Gadgets;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

using Logger;
using GalneVan.Tools.SysTreeView;
using MailExaminer.Classes;
namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region Events
        #region Outlook View Events
        /// <summary>
        /// Enables the tree that belongs to the given navigation panel name, so the mail folder
        /// tree or the attachment tree becomes usable again for that context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableOrDisableTreeViewControlForGIvenContext(string CurrentContext)
        {
            try
            {
                // Only these two panel names are matched; any other context leaves both trees as
                // they are.
                if (CurrentContext == "exNavigationPanel_Mails")
                {
                    EnableOrDisableTreeViewControl(trvFolder, true);
                }
                else if (CurrentContext == "exNavigationPanel_Attachments")
                {
                    EnableOrDisableTreeViewControl(treeView_Attachments, true);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableTreeViewControlForGIvenContext", ex);
            }
        }

        /// <summary>
        /// Disables the add-to-evidence button from any thread by re-running itself on the UI
        /// thread when needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableAddToEvidence()
        {
            try
            {
                // Invoke is synchronous, so the worker thread waits until the UI-thread call has
                // finished before this outer call returns.
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableToolStipControls(DisableAddToEvidence));
                }
                else
                {
                    try
                    {
                        toolStripButton_AddToEvidenceList.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "DisableAddToEvidence()", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableAddToEvidence()", ex);
            }
        }

        /// <summary>
        /// Mirror of DisableAddToEvidence; the same no-argument delegate type carries this method
        /// to the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableAddToEvidence()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableToolStipControls(EnableAddToEvidence));
                }

                else
                {
                    toolStripButton_AddToEvidenceList.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableAddToEvidence()", ex);
            }
        }

        /// <summary>
        /// Shows the empty-evidence-list warning on the UI thread; a caller on another thread is
        /// blocked by Invoke until the user dismisses the alert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessageEvidenceListEmpty()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableToolStipControls(ShowMessageEvidenceListEmpty));
                }

                else
                {
                    try
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_EMPTY_EVIDENCE_LIST, Choice.OK, IconType.Warning);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "ShowMessageEvidenceListEmpty()", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ShowMessageEvidenceListEmpty()", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStrip1_MouseEnter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Forwards to the add-to-evidence handler, so this button and the evidence toolbar button
        /// behave the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            toolStrip_AddToEvidenceList_Click(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trvFolder_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Stays empty when the mail grid cache has no rows, so the folder-name comparisons
            // below then match only a node whose Name is empty.
            string str_SelcetedFolder = string.Empty;
            try
            {
                //to auto select item in evidence list when item selected in mails tab.
                if (m_objMailsList.dataGridView_MailItems.m_dtCacheSource != null &&
                    m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
                {

                    // Only the first cached row is read: its ID column holds a NodeDetails whose
                    // Tag is a MailID, and that mail's folder ID identifies the folder currently
                    // listed in the mail grid. A value of any other type fails the cast and is
                    // logged below.
                    object objRowID = m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.ID];
                    BusinessLogic.NodeDetails nodeDetails = (BusinessLogic.NodeDetails)objRowID;
                    MailID objMailId = (MailID)nodeDetails.Tag;
                    str_SelcetedFolder = objMailId.m_objFolderID.GetUniqueFolderID();
                }

                if (e.Node.Checked)
                {
                    // Checking a node registers the folder in the business-logic folder dictionary
                    // with the value true.
                    m_objBusinessLogic.AddFolderInDictionary(e.Node, true);

                    if (e.Node.Name == str_SelcetedFolder)
                    {
                        // The grid's checkboxes are synced only when a marker file exists, named
                        // by an underscore plus the folder ID inside the app destination path; for
                        // a path "D:\Work\" and ID "F12" the test is "D:\Work\_F12".
                        if ( File.Exists(MessageClass.str_AppDestinationPath.TrimEnd('\\') + "\\_" + str_SelcetedFolder))
                        {
                            
                            m_objMailsList.CheckCKBox();
                        }
                    }

                    TreeNodeCollection nodes = e.Node.Nodes;
                   
                }
                else if (!MessageClass.TreeNodeUnCheck_WO_AnyOperation)
                {
                    // Only a mouse uncheck removes the folder from the dictionary; an uncheck by
                    // keyboard or by code keeps the entry but still reaches the grid sync below.
                    if (e.Action == TreeViewAction.ByMouse)
                    {
                        m_objBusinessLogic.AddFolderInDictionary(e.Node, false);
                    }

                    if (str_SelcetedFolder == e.Node.Name)
                    {
                        if (File.Exists(MessageClass.str_AppDestinationPath.TrimEnd('\\') + "\\_" + str_SelcetedFolder))
                        {
                           
                            // Mirrors the checked branch: the grid's checkboxes are cleared only
                            // for the shown folder, and only when its marker file exists.
                            m_objMailsList.UnCheckCKBox();
                        }
                    }
                  
                    TreeNodeCollection nodes = e.Node.Nodes;
                   
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvFolder_AfterCheck", ex);
            }
        }

        #endregion

        #region Export Events
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripBtn_Export_Click(object sender, EventArgs e)
        {
            try
            {
                // The shared flag marks an export in progress; while it is set, a click returns at
                // once.
                if (MessageClass.ExportFlag)
                {
                    return;
                }
                else
                {
                    MessageClass.ExportFlag = true;
                }

                // The button stays disabled while the modal export dialogs run and is re-enabled
                // in the finally block.
                toolStripBtn_Export.Enabled = false;

                // Clears rows left in the export report table by any earlier export.
                m_objBusinessLogic.m_objExportReportDt.Rows.Clear();

                // Dispatch uses the selected panel's Name; an unknown panel exports nothing but
                // still passes through the finally block.
                switch (exNavigationBar.SelectedPanel.Name)
                {
                    case "exNavigationPanel_Mails":
                        ExportMails();
                        break;

                    case "exNavigationPanel_Attachments":
                        ExportAttachments();
                        break;

                    case "exNavigationPanel_EvidenceList":
                        ExportEvidences();
                        break;

                    case "exNavigationPanel_Search":
                        // Unlike the other tabs, the search tab builds its export collections here
                        // from the search control's current selection.
                        ArrayList arrLstSelectedItemFromSearch = m_objSearchControl.GetSelectedItems();
                        if (arrLstSelectedItemFromSearch == null || arrLstSelectedItemFromSearch.Count == 0)
                        {
                            Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_EXPORT_ITEMS, Choice.OK, IconType.Warning);
                            return;
                        }

                        // The three search collections are cleared first so items chosen in an
                        // earlier search export are not exported again.
                        m_objBusinessLogic.m_dicExpSearchMails.Clear();
                        m_objBusinessLogic.m_arrLstSearchAttachmentList.Clear();
                        m_objBusinessLogic.m_dicExpSearchContacts.Clear();
                        m_objBusinessLogic.AddMailAndAttachmentInSearchExportDic(arrLstSelectedItemFromSearch, true);
                        ExportSearch();
                        break;

                    case "exNavigationPanel_Contacts":
                        ExportContacts();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "toolStrip_Export_Click", ex);
            }
            finally
            {
                // The export dialogs are modal, so this runs only after they close or an exception
                // is logged, making the button usable again.
                MessageClass.ExportFlag = false;

                toolStripBtn_Export.Enabled = true;
            }
        }

        //Feature change : Show message box when user is not selecting any item for export.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportMails()
        {
            string strDestPath = string.Empty;
            string strExtension = string.Empty;

            try
            {
                // m_dicExpMails is filled outside this method; an empty map means nothing is
                // selected, so the user is warned and no options dialog opens.
                if (m_objBusinessLogic.m_dicExpMails.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_EXPORT, Choice.OK, IconType.Warning);
                    return;
                }
                ExportOption("mails");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportMails", ex);
            }
        }

        //Feature change : Show message box when user is not selecting any item for export.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportAttachments()
        {
            ExportArguments objExportArg = null;
            try
            {
                // The attachment tab exports from the selected attachment list; the folder picker
                // is used instead of the export options dialog.
                if (m_objBusinessLogic.m_arrLstSelectedAttachmentItems.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_EXPORT, Choice.OK, IconType.Warning);
                    return;
                }
                objExportArg = ExportAttachmentOption("attachment");
                // A null result means no export was started, so the shared flag is cleared here.
                if (objExportArg == null)
                {
                    MessageClass.ExportFlag = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportAttachments", ex);
            }
            finally
            {
                objExportArg = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSearch()
        {
            string strDestPath = string.Empty;
            string strExtension = string.Empty;

            try
            {
                // Warns only when all three search collections are empty; a single item in any of
                // them lets the export go ahead.
                if (m_objBusinessLogic.m_dicExpSearchMails.Count == 0 &&
                    m_objBusinessLogic.m_arrLstSearchAttachmentList.Count == 0 &&
                    m_objBusinessLogic.m_dicExpSearchContacts.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_EXPORT, Choice.OK, IconType.Warning);
                    return;
                }

                // Mails or contacts take precedence: a selection with both mails and attachments
                // goes through the options dialog with "search", and the folder-picker path is
                // used only for attachment-only selections.
                if (m_objBusinessLogic.m_dicExpSearchMails.Count > 0 || m_objBusinessLogic.m_dicExpSearchContacts.Count > 0)
                {
                    ExportOption("search");
                }
                else if (m_objBusinessLogic.m_arrLstSearchAttachmentList.Count > 0)
                {
                    ExportAttachmentOption("search");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportSearch", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportEvidences()
        {
            string strDestPath = string.Empty;
            string strExtension = string.Empty;

            try
            {
                // The evidence contact map is rebuilt from the evidence grid's selected rows
                // before the empty test, so selected contacts count toward it; the null list is
                // not read in this branch.
                AddSelectedContactToCollection(null, "evidences");

                if (m_objBusinessLogic.m_dicExpEvidenceMails.Count == 0
                    && m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == 0 
                    && m_objBusinessLogic.m_dicExpEvidenceContacts.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_EXPORT, Choice.OK, IconType.Warning);
                    return;
                }

                // Same precedence as the search tab: mails or contacts choose the options dialog,
                // and attachments alone choose the folder picker.
                if (m_objBusinessLogic.m_dicExpEvidenceMails.Count > 0 || m_objBusinessLogic.m_dicExpEvidenceContacts.Count > 0)
                {
                    ExportOption("evidences");
                }
                else if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count > 0)
                {
                    ExportAttachmentOption("evidences");
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportEvidences", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportContacts()
        {
            ArrayList arrContactList = null;

            try
            {
                // A null or empty result from the contact list means no contacts are selected.
                arrContactList = m_objContactList.GetSelectedContactInArrayList(false);
                if (arrContactList == null || arrContactList.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_EXPORT, Choice.OK, IconType.Warning);
                    return;
                }

                //Clear export contact map
                if (m_objBusinessLogic.m_dicExpContacts != null)
                {
                    m_objBusinessLogic.m_dicExpContacts.Clear();
                }
                AddSelectedContactToCollection(arrContactList, "contact");

                ExportOption("contact");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportContacts", ex);
            }
            finally
            {
                arrContactList = null;
            }
        }

        /// <summary>
        /// Purpose      :  To add the selected contacts to the export collection of the given tab
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSelectedContactToCollection(ArrayList p_objArr, string ExportTab)
        {
            // Groups ContactID items by the string folder ID into ExportValue entries of type
            // SelectedItems. For example, three contacts, two in folder "A" and one in "B", give
            // two entries, with "A" holding a list of two. Any ExportTab other than "contact" or
            // "evidences" changes nothing.
            string strMethodName = "AddSelectedListToglobalCollection";
            DataRow[] objSelRows = null;
            ContactID objContactID = null;
            try
            {
                switch (ExportTab)
                {
                    case "contact":

                        // Items are read straight from the caller's list, so every element must be
                        // a ContactID; a null list or another element type throws, and the
                        // exception is logged below.
                        foreach (ContactID objContactItem in p_objArr)
                        {
                            // An existing folder entry just gets the contact appended; a first
                            // contact from a folder creates the entry.
                            if (m_objBusinessLogic.m_dicExpContacts.ContainsKey(objContactItem.m_objFolderID.m_strFolderID))
                            {
                                m_objBusinessLogic.m_dicExpContacts[objContactItem.m_objFolderID.m_strFolderID].MailIdList.Add(objContactItem);
                            }
                            else
                            {
                                MailExaminerManager.Classes.Message.ExportValue objValues = new MailExaminerManager.Classes.Message.ExportValue();
                                objValues.FolderID = objContactItem.m_objFolderID;
                                objValues.MailIdList = new ArrayList();
                                objValues.ExportType = exportType.SelectedItems;
                                objValues.MailIdList.Add(objContactItem);
                                m_objBusinessLogic.m_dicExpContacts.Add(objContactItem.m_objFolderID.m_strFolderID, objValues);
                                objValues = null;
                            }
                            
                        }
                        break;
                    case "evidences":

                        // The evidence map is cleared here, so each call reflects only the
                        // evidence rows selected now.
                        m_objBusinessLogic.m_dicExpEvidenceContacts.Clear();

                        objSelRows = m_objEvidenceList.getSelectedRows();

                        foreach (DataRow objRow in objSelRows)
                        {
                            objContactID = null;

                            // Each selected evidence row must hold a ContactID in its "ContactID"
                            // column; a row with another value throws on the cast, which stops the
                            // loop and is logged.
                            objContactID = (ContactID)objRow["ContactID"];
                            if (m_objBusinessLogic.m_dicExpEvidenceContacts.ContainsKey(objContactID.m_objFolderID.m_strFolderID))
                            {
                                m_objBusinessLogic.m_dicExpEvidenceContacts[objContactID.m_objFolderID.m_strFolderID].MailIdList.Add(objContactID);
                            }
                            else
                            {
                                MailExaminerManager.Classes.Message.ExportValue objValues = new MailExaminerManager.Classes.Message.ExportValue();
                                objValues.FolderID = objContactID.m_objFolderID;
                                objValues.MailIdList = new ArrayList();
                                objValues.ExportType = exportType.SelectedItems;
                                objValues.MailIdList.Add(objContactID);
                                m_objBusinessLogic.m_dicExpEvidenceContacts.Add(objContactID.m_objFolderID.m_strFolderID, objValues);
                                objValues = null;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            finally
            {
                objSelRows = null;
                objContactID = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ExportArguments ExportOption(string p_strExportFromTab)
        {
            string strMethodName = "ExportMailOption";

            string strDestPath = string.Empty, strExtension = string.Empty;

            ArrayList objArrAvailableExportType = null, objArrNamingConventionNames = null;
            ExportOptions objExportOption = null;

            ExportArguments objExportArguments = null;

            string strWriterNameDLLName = null, strWriterNameCategory = null;
            CreateWriterParams createWriterParams = null;

            object[] objCreateWritercls = null;

            string strDllName = null, strFullDllPath = null;

            try
            {
                // The destination types and naming conventions from the business logic fill the
                // options dialog's lists before it is shown.
                objArrAvailableExportType = m_objBusinessLogic.GetDestinationTypes();
                objArrNamingConventionNames = m_objBusinessLogic.GetNamingConventions();

                //Show Export Options Form
                objExportOption = new ExportOptions(m_objBusinessLogic, m_font, m_objSYSLocal);
                objExportOption.FillListViewWithSupportedDestinationTypes(objArrAvailableExportType);
                objExportOption.FillNamingConventions(objArrNamingConventionNames);

                // Modal: the method waits here until the user confirms or cancels the export
                // options.
                objExportOption.ShowDialog();
                // On cancel the button is re-enabled at once and nothing is exported.
                if (objExportOption.m_blCanceled)
                {
                    toolStripBtn_Export.Enabled = true;
                    return null;
                }

                strDestPath = objExportOption.m_strDestPath;
                // The file extension is looked up from the chosen export type, not taken from the
                // dialog.
                strExtension = m_objBusinessLogic.GetSelectedExportTypeExtension(objExportOption.m_strSelectedExportType);
                // The chosen type is stored in the global MessageClass field, and that global is
                // the key for the writer lookup on the next line.
                MessageClass.str_SelectedDestFileType = objExportOption.m_strSelectedExportType;
                bool blIsTemplateChecked;
                // The writer XML lookup returns the writer DLL name and, through out parameters,
                // the writer name, category and template flag; only the name and category are used
                // below.
                strDllName = m_objBusinessLogic.GetDllNameAndCategoryForWriterFromXmlFile(MessageClass.str_SelectedDestFileType, out strWriterNameDLLName, out strWriterNameCategory, out blIsTemplateChecked);
                if (!string.IsNullOrEmpty(strDllName))
                {
                    // The ".dll" test ignores case, so "Writer" becomes "Writer.dll" while
                    // "Writer.DLL" is left unchanged.
                    if (!strDllName.ToLower().EndsWith(".dll"))
                    {
                        strDllName += ".dll";
                    }

                    strFullDllPath = MessageClass.str_DynamicDllsPath + "\\" + strDllName;
                    //To create instance of writer before calling writerMethod.StartExport method because during this exporting process is started
                    if (objExportOption.m_strSelectedExportType != "EML")
                    {
                        objCreateWritercls = new object[1];
                        createWriterParams = new CreateWriterParams();
                        objCreateWritercls[0] = createWriterParams;
                        m_objBusinessLogic.CreateInstance(objExportOption.m_strSelectedExportType, strFullDllPath,
                                                      MessageClass.str_WriterXmlFilePath, strWriterNameCategory, objCreateWritercls);
                    }
                }
                else
                {
                    // Without a writer DLL name the export cannot go on, so the failure is logged,
                    // the user is warned, and no export starts.
                    m_objLogFile.LogError(CLASS_NAME, strMethodName, "Unable to retrieve dllName");
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                               MessageClass.constants.UTIL_MSG_ERROR_OPENING_FILE, Choice.OK, IconType.Warning);
                    return null;
                }



                // The arguments join the dialog's choices with the tab name; ExportItem is the
                // string given by the caller ("mails", "search", "evidences" or "contact").
                objExportArguments = new ExportArguments();
                objExportArguments.ExportType = objExportOption.m_strSelectedExportType;
                objExportArguments.Destination = strDestPath;
                objExportArguments.Extension = strExtension;
                objExportArguments.MergeExportedFiles = objExportOption.MergeExportedFiles;
                objExportArguments.NamingConvention = objExportOption.m_strNamingConvention;
                objExportArguments.MaintainFolderHierarchy = objExportOption.MaintainFolderHirarchy;
                objExportArguments.CreatePrinoVexFolder = objExportOption.CreatePrinoVexFolder;
                objExportArguments.ExportItem = p_strExportFromTab;
                // Temporary storage uses the app destination path, the same directory in which
                // trvFolder_AfterCheck looks for folder marker files.
                objExportArguments.TempStoragePath = MessageClass.str_AppDestinationPath;

                //Create Export Progress and Start Export
                StartExport(objExportArguments);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            finally
            {
                objArrAvailableExportType = null;
                objArrNamingConventionNames = null;
                objExportOption = null;
                objExportArguments = null;
                strWriterNameDLLName = null;
                strWriterNameCategory = null;
                createWriterParams = null;
                objCreateWritercls = null;
                strDllName = null;
                strFullDllPath = null;
            }

            return objExportArguments;
        }

        /// <summary>
        /// This would give the destination path and then ExportUI will be displayed for file attachment export type selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ExportArguments ExportAttachmentOption(string p_strExportFromTab)
        {
            // Attachment exports skip the options dialog: the user only picks a destination
            // folder.
            string strMethodName = "ExportAttachmentOption";

            string strDestPath = string.Empty;

            ExportArguments objExportArguments = null;

            try
            {
                strDestPath = m_objBusinessLogic.ShowFolderBrowseDialog();
                // A null or empty path from the folder dialog means no folder was chosen, so null
                // is returned and nothing is exported.
                if (string.IsNullOrEmpty(strDestPath))
                {
                    return null;
                }

                objExportArguments = new ExportArguments();
                // No export type or extension is set and no writer instance is created, unlike
                // ExportOption.
                objExportArguments.ExportType = "";
                objExportArguments.Destination = strDestPath;
                objExportArguments.Extension = "";
                objExportArguments.ExportItem = p_strExportFromTab;
                // The folder-creation flag is always set on for attachment exports; ExportOption
                // takes it from the dialog.
                objExportArguments.CreatePrinoVexFolder = true;

                StartExport(objExportArguments);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            finally
            {
                objExportArguments = null;
                strMethodName = null;
                strDestPath = null;
            }

            return objExportArguments;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StartExport(ExportArguments p_objArgs)
        {
            string strMethodName = "StartExport";
            try
            {
                // A new progress form is built for each export and stored on the business logic
                // before Export is called, so the export code can reach it.
                m_objBusinessLogic.m_objExpPrg = new ExportProgress(m_objSYSLocal, m_font, m_objBusinessLogic);

                // Export is started before the progress dialog is shown; the stop handler is
                // attached next, and ShowDialog then blocks until the form closes.
                m_objBusinessLogic.Export(p_objArgs);

                m_objBusinessLogic.m_objExpPrg.label_Destination.Text = "Destination : " + p_objArgs.Destination;
                // The handler is attached to the fresh form, so each export run has exactly one
                // subscription.
                m_objBusinessLogic.m_objExpPrg.eStopExport += new ExportProgress.StopExport(m_objExpPrg_eStopExport);
                m_objBusinessLogic.m_objExpPrg.ShowDialog();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// Handles the progress form's stop event: stops the business-logic export, closes and
        /// disposes the form, which ends the ShowDialog call in StartExport, then clears the shared
        /// flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_objExpPrg_eStopExport()
        {
            try
            {
                m_objBusinessLogic.StopExport();

                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    m_objBusinessLogic.m_objExpPrg.Close();
                    m_objBusinessLogic.m_objExpPrg.Dispose();
                }
                MessageClass.ExportFlag = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objExpPrg_eStopExport", ex);
            }
        }

        /// <summary>
        /// Walks the tree depth-first and collects the inner Tag of each checked node's TagValue,
        /// putting a parent before its descendants. Children are visited even under an unchecked
        /// parent: a checked root, unchecked child and checked grandchild give [root tag,
        /// grandchild tag]. A null collection gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList GetSelectedTreeNodesTags(TreeNodeCollection p_objTrNdCollection)
        {
            ArrayList arrSelectedNodesTags = new ArrayList();

            try
            {
                if (p_objTrNdCollection != null)
                {
                    foreach (TreeNode objTreeNode in p_objTrNdCollection)
                    {
                        if (objTreeNode.Checked)
                        {
                            // A checked node whose Tag is not a TagValue throws; the catch in that
                            // recursion level returns the tags gathered so far at that level.
                            arrSelectedNodesTags.Add(((BusinessLogic.TagValue)objTreeNode.Tag).Tag);
                        }

                        TreeNodeCollection objTrNdColl = objTreeNode.Nodes;
                        arrSelectedNodesTags.AddRange(GetSelectedTreeNodesTags(objTrNdColl));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSelectedTreeNodes", ex);
            }

            return arrSelectedNodesTags;
        }
        #endregion

        /// <summary>
        /// Sets the global flag so CloseCase knows the call came from the toolbar button, then
        /// closes the case with true as its first argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton_CloseCase_Click(object sender, EventArgs e)
        {
            MessageClass.isCloseCaseCalledFromCloseCaseToolStrip = true;
            bool blExit;
            CloseCase(true,out blExit);
        }
        #endregion

    }
}
