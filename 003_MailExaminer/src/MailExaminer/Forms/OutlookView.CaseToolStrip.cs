/*
 * Handles the toolbar and menu actions of the case view: preparing the preview folder, adding a
 * source file to a case, creating, saving and naming cases, showing the about box and exiting.
 * Adding a file builds matching nodes in the folder, evidence, search and contact trees, creating
 * the case header nodes first when MessageClass.b_IsFirstNode is false. It then loads a reader for
 * the file and passes a ScanParams object to backgroundWorker_Scan. Saving writes contacts,
 * readers, UI data structures, the evidence list and search results in a fixed order, either on
 * the UI thread or on a worker thread joined through m_CaseSavedEvent. Shared state lives mostly
 * in static MessageClass fields, and helpers that touch controls move onto the UI thread with
 * Invoke when called from another thread.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using TORTEZA.PrinoVex.Recovery.MailExaminer;
using GalneVan.Tools.SysForm;
using CG.Controls.Grid;
using PrinoVex.ISearch;
using TORTEZA;
using MailExaminer.Classes;
using TORTEZA.MailExaminerCommon;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq.Expressions;
using Logger;
using System.Security.Cryptography.X509Certificates;


namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region Create App Storage Directory For Preview on Textbox
        /// <summary>
        /// Builds the preview folder path by appending "\Preview" to
        /// MessageClass.str_AppDestinationPath, creates the folder when it is absent, and stores
        /// the path in MessageClass.str_AppFilePreviewPath in both branches so later previews use
        /// it. For example, a destination of C:\Cases\A gives C:\Cases\A\Preview. The method
        /// returns false only when path handling or directory creation throws. In that case the
        /// error is logged and str_AppFilePreviewPath keeps whatever value it had before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreatePreviewFileDirectory()
        {
            try
            {
                string strPath = string.Empty;
                string strBaseAppPath = MessageClass.str_AppDestinationPath;
                strPath = strBaseAppPath + "\\Preview";
                // The Exists check only picks which branch returns. Both branches set the same
                // preview path and report success.
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                    MessageClass.str_AppFilePreviewPath = strPath;
                    return true;
                }
                MessageClass.str_AppFilePreviewPath = strPath;
                return true;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreatePreviewFileDirectory", objException);
                return false;
            }
        }

        #endregion

        #region Configuration File Changes

        /// <summary>
        /// Opens the executable's own configuration file and adds an appSettings entry. The key is
        /// the current MessageClass.str_AppDestinationPath and the value is p_strKey. Only modified
        /// sections are written back. Any exception is caught and not logged, so the caller gets no
        /// indication of whether the entry was saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshAppConfigFile(string p_strKey)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Add(MessageClass.str_AppDestinationPath, p_strKey);
                config.Save(ConfigurationSaveMode.Modified);
                // ConfigurationManager caches sections it has already read. Refreshing appSettings
                // makes later reads in this process see the entry just saved instead of the cached
                // copy.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception objException)
            {
            }
        }

        #endregion

        #region General Functions

        /// <summary>
        /// Routes a node text update to UpdateNode on the UI thread. From another thread, Invoke
        /// blocks the caller until UpdateNode has run with the same three arguments. On the UI
        /// thread, UpdateNode is called directly. Exceptions raised by UpdateNode, including those
        /// carried back through Invoke, are logged here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateTreeNodeText(TreeNode p_TreeNode, string Text, MailExaminer.Classes.BusinessLogic.TagValue objTagValue)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new UpdateNodeTextDelegate(UpdateNode), new object[] { p_TreeNode, Text, objTagValue });
                }
                else
                    UpdateNode(p_TreeNode, Text, objTagValue);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateTreeNodeText", objException);
            }
        }

        /// <summary>
        /// Keeps the mail list layout and the scan progress bar in step with the form size on every
        /// resize. Exceptions are caught and ignored so that a layout error cannot interrupt
        /// resizing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OutlookView_Resize(object sender, EventArgs e)
        {
            try
            {
                m_objMailsList.AdjustControls();
                toolStripProgressBar_Scan.Width = splitContainer1.Panel1.Width;
                toolStripProgressBar_Scan.Width = pnlProgressBar.Width;
            }
            catch (Exception objException)
            {
            }

        }
        #endregion

        #region Configuration File Changes

        /// <summary>
        /// Adds one evidence file to the current case and starts scanning it. The file's nodes are
        /// added to the folder, search and contact trees, and the file count is raised, before its
        /// reader is created. If the reader cannot be created, the source file is removed again
        /// through RemoveSourceFileFromTreeViewAndReaderMappingDT. Otherwise evidence nodes tagged
        /// with the reader GUID are added and the scan worker is started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStrip_AddFile_Click(object sender, EventArgs e)
        {
            try
            {
                //open a file of specified case type which has to be indexed and loaded in the view
                AddFile objAddFile = new AddFile(m_objBusinessLogic,m_font,m_objSYSLocal);
                objAddFile.ShowDialog();
                // Closing the dialog with Cancel skips all of the steps below, so the trees,
                // counters and search state stay as they were.
                if (!objAddFile.m_CancelClicked)
                {
                    // -1 means no mail grid row is selected, so a row index left over from the
                    // previous file is not reused.
                    MessageClass.LastMailListDGVRowIndexSelected = -1;
                    // The search engine is created once, on the first added file. It is loaded
                    // from the EML search DLL in the dynamic DLL folder and stores its data under
                    // the application destination path.
                    if (!m_objBusinessLogic.IsSearchObjectInstianted())
                    {
                        m_objBusinessLogic.CreateSearchInstance(MessageClass.str_DynamicDllsPath + "\\PrinoVex.ISearch.EMLSearch.dll", 
                            MessageClass.str_AppDestinationPath);
                    }
                    if (m_objSearchControl != null)
                        m_objSearchControl.AppStoragePath = MessageClass.str_AppDestinationPath;
                    m_objBusinessLogic.ResetQueuingVariables();
                    MessageClass.str_SelectedFilePath = objAddFile.m_SelectedFilePath;
                    // The selected path is recorded both in MessageClass and in the business
                    // logic's manager before any tree or reader step, because the steps below read
                    // MessageClass.str_SelectedFilePath.
                    m_objBusinessLogic.SetSelectedFilePathPropOfManager(MessageClass.str_SelectedFilePath);

                    if (m_objMailsList!=null)
                    {
                        m_objMailsList.ClearAllControlsData();
                    }

                    if(m_objAttachmentList!=null)
                    {
                        m_objAttachmentList.ClearAllControlsData();
                    }
                    // When b_IsFirstNode is false, a case header node is created in each of the
                    // four trees. The header uses the current case name, or "Untitled Case" when
                    // no name is set. SaveCase later compares the first folder node's Name with
                    // that label to decide whether to ask for a case name.
                    if (!MessageClass.b_IsFirstNode)
                    {
                        //add header node
                        if (string.IsNullOrEmpty(MessageClass.str_CurrentCaseName))
                        {
                            m_objCaseNode = m_objBusinessLogic.addFirstNode(ref trvFolder, "Untitled Case", null, 0);
                            m_objEvidenceCaseNode = m_objBusinessLogic.addFirstNode(ref trvEvidence, "Untitled Case", null, 0);
                            m_objSearchCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Search, "Untitled Case", null, 0);
                            m_objContactCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Contact, "Untitled Case", null, 0);
                            m_objSearchCaseNode.Checked = true;
                        }
                        else
                        {
                            m_objCaseNode = m_objBusinessLogic.addFirstNode(ref trvFolder, MessageClass.str_CurrentCaseName, null, 0);
                            m_objEvidenceCaseNode = m_objBusinessLogic.addFirstNode(ref trvEvidence, MessageClass.str_CurrentCaseName, null, 0);
                            m_objSearchCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Search, 
                                MessageClass.str_CurrentCaseName, null, 0);
                            m_objContactCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Contact, MessageClass.str_CurrentCaseName, null, 0);
                            m_objSearchCaseNode.Checked = true;
                        }

                        // Under the evidence header, an "All" node with Mail, Attachment and
                        // Contacts children is tagged with AllNodeTagFilePath. Each file's
                        // evidence node added further down is tagged with its reader GUID instead.
                        // The image indexes 18, 16 and 13 are reused for the same three categories
                        // under every file.
                        m_objEvidenceAll = new TreeNode(MessageClass.constants.EvidenceListConstants.AllNodeName);
                        AddNodeToTreeView(m_objEvidenceCaseNode, m_objEvidenceAll);
                        assignEvidenceTreeNodeTag(m_objEvidenceAll, MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath, null);
                        TreeNode treeNodeMail = new TreeNode(MessageClass.constants.EvidenceListConstants.MailTabName);
                        treeNodeMail.ImageIndex = 18;
                        treeNodeMail.SelectedImageIndex = 18;
                        AddNodeToTreeView(m_objEvidenceAll, treeNodeMail);
                        assignEvidenceTreeNodeTag(treeNodeMail, MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath,
                            MessageClass.constants.EvidenceListConstants.MailTabName);
                        TreeNode treeNodeAttachment = new TreeNode(MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                        treeNodeAttachment.ImageIndex = 16;
                        treeNodeAttachment.SelectedImageIndex = 16;
                        AddNodeToTreeView(m_objEvidenceAll, treeNodeAttachment);
                        assignEvidenceTreeNodeTag(treeNodeAttachment, MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath,
                            MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                        TreeNode treeNodeContacts = new TreeNode(MessageClass.constants.EvidenceListConstants.ContactsTabName);
                        treeNodeContacts.ImageIndex = 13;
                        treeNodeContacts.SelectedImageIndex = 13;
                        AddNodeToTreeView(m_objEvidenceAll, treeNodeContacts);
                        assignEvidenceTreeNodeTag(treeNodeContacts, MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath,
                            MessageClass.constants.EvidenceListConstants.ContactsTabName);
                    }

                    // The file appears under the case in the folder, search and contact trees,
                    // using its file name as the text, so C:\Data\box.pst shows as "box.pst". All
                    // three nodes share one icon index derived from
                    // MessageClass.str_SelectedFileType. The search and contact nodes keep the
                    // full path in Tag, and the search node starts checked.
                    m_RootNode = new TreeNode(Path.GetFileName(MessageClass.str_SelectedFilePath));
                    int i_TreeNodeIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MessageClass.str_SelectedFileType);
                    m_RootNode.ImageIndex = i_TreeNodeIndex;
                    m_RootNode.SelectedImageIndex = i_TreeNodeIndex;
                    AddNodeToTreeView(m_objCaseNode, m_RootNode);

                    m_objSearchRootNode = new TreeNode(Path.GetFileName(MessageClass.str_SelectedFilePath));
                    m_objSearchRootNode.ImageIndex = i_TreeNodeIndex;
                    m_objSearchRootNode.SelectedImageIndex = i_TreeNodeIndex;
                    m_objSearchRootNode.Tag = MessageClass.str_SelectedFilePath;
                    m_objSearchRootNode.Checked = true;
                    AddNodeToTreeView(m_objSearchCaseNode, m_objSearchRootNode);

                    m_objContactRootNode = new TreeNode(Path.GetFileName(MessageClass.str_SelectedFilePath));
                    m_objContactRootNode.ImageIndex = i_TreeNodeIndex;
                    m_objContactRootNode.SelectedImageIndex = i_TreeNodeIndex;
                    m_objContactRootNode.Tag = MessageClass.str_SelectedFilePath;
                    AddNodeToTreeView(m_objContactCaseNode, m_objContactRootNode);

                    // The file count is read from its label, raised by one and written back. For
                    // example, "2" becomes "3". This happens before the reader is known to load.
                    int i_TotalFilesCount = GetTotalFilesCountFromUI();
                    i_TotalFilesCount++;
                    SetTotalFilesCountInUI(lblTotalFilesCountValue, i_TotalFilesCount.ToString());
                    m_objBusinessLogic.LoadTreeViewWithAttachmentCategories(ref treeView_Attachments, MessageClass.str_SelectedFilePath,MessageClass.str_SelectedFileType);

                    string str_FileType;
                    bool bIsDeleted;
                    string strReaderGuid = null;
                    // Looks up the reader DLL name and reader GUID in the reader XML. The GUID is
                    // passed to CreateInstance below.
                    string strDllName = m_objBusinessLogic.GetDllNameAndCategoryAndClassNameForReaderFromXmlFile(out str_FileType, out strReaderGuid, out bIsDeleted);
                    string strFilePath = null;
                    if (!string.IsNullOrEmpty(strDllName))
                    {
                        // Adds the extension only when it is missing, using a lower-case
                        // comparison. For example, "MboxReader" becomes "MboxReader.dll", while
                        // "MboxReader.DLL" is left unchanged.
                        if (strDllName.ToLower().EndsWith(".dll")==false)
                        {
                            strDllName = string.Concat(strDllName, ".dll");
                        }
                        strFilePath = MessageClass.str_DynamicDllsPath + "\\" + strDllName;
                        // CreateParam carries the source file path and the destination path. It
                        // goes into slot 0 of a two-element argument array, with a fixed GUID
                        // string in slot 1. CreateInstance receives that array together with the
                        // DLL path, the reader XML path and the reader GUID.
                        TORTEZA.MailExaminerCommon.CreateParam objCreateParam = new TORTEZA.MailExaminerCommon.CreateParam();
                        object[] obj_CreateParam = new object[2];
                        objCreateParam.m_strSourcePath = MessageClass.str_SelectedFilePath;
                        objCreateParam.m_strDestinationPath = MessageClass.str_AppDestinationPath;
                        obj_CreateParam[0] = objCreateParam;
                        obj_CreateParam[1] = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
                        object objReaderInstance = m_objBusinessLogic.CreateInstance(MessageClass.str_SelectedFilePath,
                            strFilePath, MessageClass.str_ReaderXmlFilePath,
                            strReaderGuid, obj_CreateParam);
                        // A null instance means the reader could not be created. An alert is shown
                        // for Smart and Advance scans only, with wording chosen by scan type. The
                        // file's nodes and reader mapping are then removed and the toolstrip
                        // re-enabled. No scan is started.
                        if (objReaderInstance == null)
                        {
                            if (MessageClass.objSelectedScanType == MessageClass.ScanType.Smart)
                            {

                                PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_SCAN_ERROR, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                            }
                            else if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance)
                            {
                                PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_SCAN_ERROR_FOR_ADVANCE_SCAN, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                            }
                            RemoveSourceFileFromTreeViewAndReaderMappingDT();
                            EnableToolStripControl();
                            return;
                        }
                    }
                    else
                    {
                        // With no DLL name in the reader XML, the error is logged, an alert is
                        // shown and the method returns before creating evidence nodes or starting
                        // a scan.
                        m_objLogFile.LogError(CLASS_NAME, "toolStrip_AddFile_Click", "Unable to retrieve dllName");
                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_FILE_OPENING_ERROR, PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                        return;
                    }

                    // The file's evidence node and its Mail, Attachment and Contacts children all
                    // carry this reader GUID in their tags. This mirrors the All node, which
                    // carries AllNodeTagFilePath.
                    string str_ReaderGuid = m_objBusinessLogic.GetReaderGUID(MessageClass.str_SelectedFilePath);
                    m_objEvidenceRootNode = new TreeNode(Path.GetFileName(MessageClass.str_SelectedFilePath));
                    m_objEvidenceRootNode.ImageIndex = i_TreeNodeIndex;
                    m_objEvidenceRootNode.SelectedImageIndex = m_objEvidenceRootNode.ImageIndex;
                    assignEvidenceTreeNodeTag(m_objEvidenceRootNode, str_ReaderGuid, null);
                    AddNodeToTreeView(m_objEvidenceCaseNode, m_objEvidenceRootNode);

                    TreeNode objNormalMailsNode = new TreeNode(MessageClass.constants.EvidenceListConstants.MailTabName);
                    objNormalMailsNode.ImageIndex = 18;
                    objNormalMailsNode.SelectedImageIndex = 18;
                    assignEvidenceTreeNodeTag(objNormalMailsNode, str_ReaderGuid, MessageClass.constants.EvidenceListConstants.MailTabName);
                    AddNodeToTreeView(m_objEvidenceRootNode, objNormalMailsNode);
                    TreeNode objAttachmentNode = new TreeNode(MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                    objAttachmentNode.ImageIndex = 16;
                    objAttachmentNode.SelectedImageIndex = 16;
                    assignEvidenceTreeNodeTag(objAttachmentNode, str_ReaderGuid, MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                    AddNodeToTreeView(m_objEvidenceRootNode, objAttachmentNode);
                    TreeNode objContactsNode = new TreeNode(MessageClass.constants.EvidenceListConstants.ContactsTabName);
                    objContactsNode.ImageIndex = 13;
                    objContactsNode.SelectedImageIndex = 13;
                    assignEvidenceTreeNodeTag(objContactsNode, str_ReaderGuid, MessageClass.constants.EvidenceListConstants.ContactsTabName);
                    AddNodeToTreeView(m_objEvidenceRootNode, objContactsNode);

                    // Mail, contact and journal items are requested for the scan.
                    CheckItemType objCheckItemType = new CheckItemType();
                    objCheckItemType.bCkhMail = true;
                    objCheckItemType.bCkhContact = true;
                    objCheckItemType.bCkhJournal = true;
                    ScanParams objScanParams = null;
                    // Advance and Smart scans use the same arguments apart from the scan type.
                    // Only a Smart scan disables the folder tree while it runs.
                    if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance)
                    {
                        objScanParams = new ScanParams(TORTEZA.MailExaminerCommon.ScanType.Advance, 1, Mode.Tree, objCheckItemType, null);
                    }
                    else
                    {
                        objScanParams = new ScanParams(TORTEZA.MailExaminerCommon.ScanType.Smart, 1, Mode.Tree, objCheckItemType, null);
                        trvFolder.Enabled = false;
                    }
                    if(m_objMailsList!=null)
                        m_objMailsList.DisableHeaderCheckBox();
                    // One pool thread is set explicitly after construction, whatever the scan
                    // type.
                    objScanParams.m_iNumOfThreadsInPool = 1;
                    // BackgroundWorker throws InvalidOperationException if a scan is already
                    // running. That exception lands in the catch below and is logged, and the
                    // save, close and export controls are then not enabled.
                    backgroundWorker_Scan.RunWorkerAsync(objScanParams);
                    EnableOrDisableToolStripMenuItem(saveCaseToolStripMenuItem,true);
                    EnableOrDisableToolStripMenuItem(closeCaseToolStripMenuItem,true);
                    EnableOrDisableToolSrtipButton(toolStripBtn_Export, true);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "toolStrip_AddFile_Click", objException);
            }
        }

        /// <summary>
        /// Enables or disables a menu item. Off the UI thread, it re-invokes itself through the
        /// EnableOrDiableToolStripMenuItem delegate and Invoke, which blocks the caller until the
        /// UI thread has applied the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EnableOrDisableToolStripMenuItem(ToolStripMenuItem p_toolStripMenuItem, bool Enabled)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { p_toolStripMenuItem, Enabled });
                }
                else
                    p_toolStripMenuItem.Enabled = Enabled;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableToolStripMenuItem", objException);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStrip_NewCase_Click(object sender, EventArgs e)
        {
            try
            {
                // Like File > New Case and Open Case, no other case is started while one is loaded.
                bool blnCaseLoaded;
                // The out flag reports whether a case is still loaded after the save-and-close
                // handling. If it is, no new case dialog is shown.
                objRecentCases_SaveAndCloseCase(out blnCaseLoaded);
                if (blnCaseLoaded)
                {
                    return;
                }
                NewCase objNewCase = new NewCase(m_objBusinessLogic,m_font,m_objSYSLocal);
                // The handler is attached before ShowDialog because the dialog raises
                // sendCaseDetails while it is open. Details sent after subscription reach
                // objNewCase_sendCaseDetails, which stores them.
                objNewCase.sendCaseDetails += new NewCase.CaseDetailsEventHandler(objNewCase_sendCaseDetails);
                objNewCase.ShowDialog();
                if (objNewCase.caseAdded)
                {
                    // Once a case exists, Open Case and Recent Cases are enabled. Invoke called on
                    // the UI thread runs the delegate at once.
                    Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { openCaseToolStripMenuItem, true });
                    Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { recentCasesToolStripMenuItem1, true });
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "toolStrip_NewCase_Click", objException);
            }
        }

        /// <param name="p_tabCaseDetails"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void objNewCase_sendCaseDetails(DataTable p_tabCaseDetails)
        {
            // Stores the case row through addCaseDetails. Only a true result shows the success
            // alert, whose text is built from the first row's CaseName; for example, "Fraud01"
            // gives "Case 'Fraud01'" followed by the success message. A false result shows
            // nothing. Exceptions, such as an empty table, are caught and ignored.
            try
            {
                if (m_objBusinessLogic.addCaseDetails(p_tabCaseDetails))
                {
                    PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                        "Case '" + p_tabCaseDetails.Rows[0]["CaseName"].ToString() + "'" + MessageClass.constants.UTIL_MSG_CASE_CREATED_SUCCESSFULLY,
                        PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                }
            }
            catch (Exception objException)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStrip_SaveCase_Click(object sender, EventArgs e)
        {
            // The argument marks this as the toolbar save. On that path, confirming a save while
            // indexing or scanning does not stop the running work.
            SaveCase(true);
        }

        /// <summary>
        /// Saves the loaded case and does nothing when the folder tree has no nodes. Unless called
        /// during form closing, it first asks whether to continue while indexing or scanning runs;
        /// No returns at once. For an untitled case, a name is requested and the case is saved on a
        /// worker thread. For a named case, the case is saved directly on the UI thread and a log
        /// entry is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveCase(bool IsSaveCaseCalledFromSaveCaseToolStrip)
        {
            try
            {
                if (trvFolder != null && trvFolder.Nodes.Count > 0)
                {
                    if (!isSaveCaseCalledFromFormClosing)
                    {
                        bool bIndexingGoingOn = false;
                        bIndexingGoingOn = IsIndexingGoingOn();
                        if (bIndexingGoingOn)
                        {
                            DialogResult indexResult;
                            // The indexing prompt has two wordings, chosen by whether the save
                            // came from closing the case.
                            if (MessageClass.IsSaveCaseCalledFromCloseCase)
                            {
                                indexResult = PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_INDEXING_RUNNING, PrinoVex.Gadgets.Choice.YesNo, PrinoVex.Gadgets.IconType.Information);
                            }
                            else
                            {
                                indexResult = PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_INDEXING_RUNNING_AND_SAVE_CLICKED, PrinoVex.Gadgets.Choice.YesNo, PrinoVex.Gadgets.IconType.Information);
                            }
                            if (indexResult == DialogResult.No)
                            {
                                return;
                            }
                            else
                            {
                                //Stop the detail processing of mail
                                if (!IsSaveCaseCalledFromSaveCaseToolStrip)
                                {
                                    // IsProcessStopped is set before the readers and indexing are
                                    // told to stop, and the index loading state is reset only
                                    // after both stop calls.
                                    MessageClass.IsProcessStopped = true;
                                    m_objBusinessLogic.StopProcessOfAllReaders();
                                    m_objBusinessLogic.StopIndexingProcess();
                                    ResetIndexLoadingVariable();
                                }
                            }
                        }
                        else if (MessageClass.IsScanningGoingOn)
                        {
                            DialogResult scanResult = PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                MessageClass.constants.UTIL_MSG_SCANING_GOING_ON, PrinoVex.Gadgets.Choice.YesNo, PrinoVex.Gadgets.IconType.Information);
                            if (scanResult == DialogResult.No)
                            {
                                return;
                            }
                            else
                            {
                                //Stop the scanning process
                                if (!IsSaveCaseCalledFromSaveCaseToolStrip)
                                {
                                    MessageClass.IsProcessStopped = true;
                                    m_objBusinessLogic.StopProcessOfAllReaders();
                                    m_objBusinessLogic.StopIndexingProcess();
                                    ResetIndexLoadingVariable();
                                }
                            }
                        }
                    }
                    // The folder tree's first node is the case header. Its Name is compared in
                    // lower case, so "untitled case" with any capitalisation counts as unnamed.
                    TreeNode rootNode = trvFolder.Nodes[0];
                    if (rootNode.Name.ToLower() == "Untitled Case".ToLower())
                    {
                        // The NewCase dialog opened with "Save Case" asks for a case name for the
                        // current untitled case. Cancel ends the save without any alert.
                        NewCase objNewCase = new NewCase(m_objBusinessLogic, "Save Case", m_font, m_objSYSLocal);
                        objNewCase.ShowDialog();
                        if (!objNewCase.CancelButtonClicked)
                        {
                            if (objNewCase.CaseSaved)
                            {
                                Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { openCaseToolStripMenuItem, true });
                                Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { recentCasesToolStripMenuItem1, true });
                                // The navigation bar and toolstrip stay disabled for the whole
                                // save and are re-enabled only after the success alert.
                                EnableOrDisableNavigationBar(exNavigationBar, false);
                                DisableToolStripControlsWhileDeserialization();
                                Thread objSaveComponentsThread = new Thread(new ThreadStart(SaveComponentsOfCase));
                                objSaveComponentsThread.Start();
                                // The save runs on a separate thread, and this call blocks the UI
                                // thread until SaveComponentsOfCase signals the event after its
                                // last step. Because of this, the search control is closed, the
                                // case name is applied and the success alert is shown only once
                                // every component has been written. The worker sets the event
                                // even when a step throws, so this wait always returns.
                                m_CaseSavedEvent.WaitOne();
                                if (m_objSearchControl != null)
                                    m_objSearchControl.CloseSearch(true);
                                // Renames the header of all four trees to
                                // MessageClass.str_CurrentCaseName, so the next save of this case
                                // takes the named path.
                                SetCaseNameToTreeNode();
                                MessageClass.AreAnyChangesMadeSinceLastSave = false;
                                PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_CASE_SAVED_SUCCESSFULLY,
                                    PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                                EnableOrDisableNavigationBar(exNavigationBar, true);
                                EnableToolStripControlsAfterDeserializaton();
                            }
                            else
                            {
                                // Shown when the dialog closed without Cancel but reports that the
                                // case was not saved. Nothing is written in that case.
                                PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_CASE_SAVED_FAILED,
                                    PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                            }
                        }
                    }
                    else
                    {
                        EnableOrDisableNavigationBar(exNavigationBar, false);
                        DisableToolStripControlsWhileDeserialization();
                        // Runs the same seven steps as SaveComponentsOfCase, in the same order,
                        // but on the UI thread, so any change to one sequence should be made to
                        // both. An exception in any step skips the remaining steps and the success
                        // alert.
                        UpdateStatusOfSourceFilesAsInUse();
                        m_objContactList.Serialize_Contact();
                        m_objBusinessLogic.SerailizeAllReaders();
                        m_objBusinessLogic.SerializeUIDataStructures();
                        m_objBusinessLogic.SaveUIDataStructuresList();
                        m_objBusinessLogic.SaveEvidenceList();
                        m_objBusinessLogic.SaveSearchResultsArchiveFile(ref m_objSearchControl);
                        // Only the named-case path writes this log entry. It records the case ID,
                        // the case name and the current local time as a string.
                        m_objBusinessLogic.AddLog(MessageClass.i_CurrentCaseID, "Case '" + MessageClass.str_CaseName + "' saved.",null,
                            DateTime.Now.ToString());
                        if (m_objSearchControl != null)
                            m_objSearchControl.CloseSearch(true);
                        // The unsaved-changes flag is cleared only after every write step has
                        // returned without an exception.
                        MessageClass.AreAnyChangesMadeSinceLastSave = false;
                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_CASE_SAVED_SUCCESSFULLY,
                            PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Information);
                        EnableOrDisableNavigationBar(exNavigationBar, true);
                        EnableToolStripControlsAfterDeserializaton();
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveCase", objException);
            }
        }

        /// <summary>
        /// Copies MessageClass.str_CurrentCaseName into both Text and Name of the first root node
        /// in each of the four trees. Any tree that is null or empty is skipped. Name must change
        /// too, because SaveCase decides between the untitled and named paths by comparing Name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCaseNameToTreeNode()
        {
            string strCaseName = MessageClass.str_CurrentCaseName;
            TreeNode objTreeNode = null;
            try
            {
                if (trvFolder != null && trvFolder.Nodes != null && trvFolder.Nodes.Count > 0)
                {
                    objTreeNode = trvFolder.Nodes[0];
                    objTreeNode.Text = objTreeNode.Name = strCaseName;
                }

                if(trvEvidence!=null && trvEvidence.Nodes!=null && trvEvidence.Nodes.Count>0)
                {
                    objTreeNode = trvEvidence.Nodes[0];
                    objTreeNode.Text = objTreeNode.Name = strCaseName;
                }

                if (trv_Search!=null && trv_Search.Nodes!=null && trv_Search.Nodes.Count>0)
                {
                    objTreeNode = trv_Search.Nodes[0];
                    objTreeNode.Text = objTreeNode.Name = strCaseName;
                }

                if (trv_Contact != null && trv_Contact.Nodes != null && trv_Contact.Nodes.Count > 0)
                {
                    objTreeNode = trv_Contact.Nodes[0];
                    objTreeNode.Text = objTreeNode.Name = strCaseName;
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetCaseNameToTreeNode", objException);
            }
        }

        /// <summary>
        /// Worker-thread body for saving a newly named case. It marks the source files as in use,
        /// then serializes contacts, readers and UI data structures, and saves the structure list,
        /// evidence list and search results archive. A throwing step is logged and the steps after
        /// it are skipped. The finally block always signals m_CaseSavedEvent, which releases
        /// SaveCase from its wait.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveComponentsOfCase()
        {
            try
            {
                UpdateStatusOfSourceFilesAsInUse();
                m_objContactList.Serialize_Contact();
                m_objBusinessLogic.SerailizeAllReaders();
                m_objBusinessLogic.SerializeUIDataStructures();
                m_objBusinessLogic.SaveUIDataStructuresList();
                m_objBusinessLogic.SaveEvidenceList();
                m_objBusinessLogic.SaveSearchResultsArchiveFile(ref m_objSearchControl);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveComponentsOfCase", objException);
            }
            finally
            {
                m_CaseSavedEvent.Set();
            }
        }

        /// <summary>
        /// Fetches the current case's source files from the database. If there is at least one row,
        /// it sets SrcIsInUse to "-1" on every SourceFiles row whose CaseID equals the current case
        /// ID; case 7, for example, gives the where value "7". There is no try/catch here, so a
        /// failure propagates to the caller's handler, which then skips the remaining save steps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateStatusOfSourceFilesAsInUse()
        {
            DataSet objDataSet = m_objBusinessLogic.getAllSourceFilesForCurrentCase(MessageClass.str_DataBasePath, MessageClass.i_CurrentCaseID);
            if (objDataSet != null && objDataSet.Tables[0] != null)
            {
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    string[] strColName = new string[1];
                    string[] strvalue = new string[1];
                    strColName[0] = "SrcIsInUse";
                    strvalue[0] = "-1";
                    string strWhere = MessageClass.i_CurrentCaseID.ToString();
                    m_objBusinessLogic.Update(TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.SourceFiles, strColName, strvalue,
                        "CaseID", strWhere);
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the about dialog with the product name and version taken from
                // MessageClass.
                PrinoVex.Gadgets.Util.ShowAboutUs(
                    MessageClass.str_ProductName,
                    MessageClass.str_ProductVersion,
                    "http://www.product-home.example",
                    2013);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "aboutUsToolStripMenuItem_Click", objException);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A Yes answer passes the executing assembly's simple name, without extension, to
                // FindAndKillProcess. A No leaves the application running. This path does not ask
                // to save the case.
                DialogResult sResult = PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                    "Are you sure, you want to exit the application ?", PrinoVex.Gadgets.Choice.YesNo, PrinoVex.Gadgets.IconType.Information);
                if (sResult == DialogResult.Yes)
                {
                    string str_MailExaminerExeName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                    PrinoVex.Gadgets.Util.FindAndKillProcess(str_MailExaminerExeName);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "exitToolStripMenuItem_Click", objException);
            }
        }
        #endregion

        #region Bkg Worker events
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_backgroundAttachmentWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted re-enables the attachment tree after the selection work ends,
            // whether that work finished normally or threw.
            EnableOrDisableTreeView(treeView_Attachments, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_backgroundAttachmentWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The tree is disabled first so no further node can be selected while this one is
            // processed. The node passed to RunWorkerAsync is then handled off the UI thread, and
            // an argument that is not a TreeNode makes the cast throw.
            EnableOrDisableTreeView(treeView_Attachments, false);
            _treeView_Attachments_AfterSelect((TreeNode)e.Argument);
        }

        /// <param name="treeView"></param>
        /// <param name="Enable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableOrDisableTreeView(TreeView treeView, bool Enable)
        {
            // When called from the attachment worker, Invoke blocks until the UI thread has set
            // Enabled. This ensures the tree is already disabled before
            // _treeView_Attachments_AfterSelect starts.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableTreeViewDelegate(EnableOrDisableTreeView), treeView, Enable);
                }
                else
                {
                    treeView.Enabled = Enable;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableTreeView", objException);
            }
        }
        #endregion
    }
}
