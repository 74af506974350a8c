/*
 * Handles what the mail view does when a folder is selected, when a case is opened and when items
 * are added to the evidence list. Selecting a folder either binds its mails from the
 * business-logic cache or marks the tree node as processing and starts loading them, and a finally
 * block always ends the binding and restores the cursor. Opening a case creates the case root node
 * of the folder, evidence, search and contact trees where missing, then deserializes saved data on
 * a separate thread while the navigation bar stays disabled. Adding evidence sets the static
 * IsAddToEvidenceisGoingOn flag, locks controls and runs a BackgroundWorker whose DoWork gathers
 * rows from the shown panel, keeps the duplicate count in m_intDupEvidenceCount and unlocks the UI
 * itself or through AddEvidenceWorkerCompleted before RunWorkerCompleted loads contact evidences.
 */
#region Using directives

using System;
using System.IO;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using PrinoVex.Gadgets;
using GalneVan.Tools.SysForm;
using PrinoVexLicenseGenerater;
using System.Runtime.Serialization.Formatters.Binary;
using static MailExaminer.Classes.BusinessLogic;
using static MailExaminer.Classes.MessageClass;
using TORTEZA.SysMessagingItems;
#endregion

namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region Backup
        /// <summary>
        /// Shows the mails of the selected folder node. Mailbox nodes and nodes without a tag leave
        /// an empty grid; folders found in the cache are bound directly; other folders get a
        /// "(Processing...)" suffix and a load through the business logic.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeViewFolderAfterSelect(object objSelectedNode)
        {
            try
            {
                // A newer selection has started its own thread; this one leaves the view to it.
                if (objSelectedNode != m_objLastSelectedFolderNode)
                {
                    return;
                }
                // The grid and the detail controls are emptied first, so every branch below starts
                // from a blank view, even one that leaves early or throws.
                m_objMailsList.UnCheckTopCkBox();
                m_objMailsList.ClearGridViewRows();
                m_objMailsList.ClearAllControlsData();

                #region Clear cached rows of the previously selected folder
                // Any failure in this block, such as a cast of the first cached row, is swallowed
                // so the new selection still gets shown.
                try
                {
                    DataRow dr = null;
                    NodeDetails currData;
                    MailID objID;
                    string unqFolderMboxID;
                    // The folder of the previous selection is read from the ID column of the first
                    // cached row. For example, with str_AppDestinationPath "D:\Case\" the trimmed
                    // path is "D:\Case", and the file checked is "D:\Case\_" followed by that
                    // folder's unique ID.
                    if (m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
                    {
                        dr = m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows[0];
                        currData = (NodeDetails)dr[constants.MailsDTCols.ID];
                        objID = (MailID)currData.Tag;
                        unqFolderMboxID = objID.m_objFolderID.GetUniqueFolderID();
                        if (File.Exists((str_AppDestinationPath.TrimEnd('\\')) + "\\_" + unqFolderMboxID))
                        {
                            // The cached rows are dropped only when that file exists; otherwise
                            // the cache is left as it is.
                            m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Clear();
                        }
                    }
                }
                catch (Exception)
                {
                }

                #endregion

                TreeNode m_objTreeNode = (TreeNode)objSelectedNode;
                object m_objNodeTag = m_objTreeNode.Tag;
                // A node without a tag gets a blank, disabled grid and then an exception that the
                // outer catch logs; the finally block still ends the binding and resets the
                // cursor.
                if (m_objNodeTag == null)
                {
                    string str = null;
                    // The label stays empty for the "Untitled Case" node and for a node whose text
                    // matches the first root node; any other node shows its own text.
                    if (m_objTreeNode.Text == "Untitled Case")
                        str = "";
                    else if (trvFolder.Nodes[0].Text == m_objTreeNode.Text)
                        str = "";
                    else
                        str = m_objTreeNode.Text;
                    SetCurrentlySelectedFileNameInUI(lblSelectedFileName, str);
                    DataTable dt = new DataTable();
                    dt = m_objBusinessLogic.GetBlankMailsDataTable(dt);
                    m_objMailsList.BindDataTableToDataGridView(dt);
                    m_objMailsList.UnCheckTopCkBox();
                    m_objMailsList.DisableHeaderCheckBox();
                    m_objMailsList.ClearAllControlsData();
                    m_objMailsList.ClearGridViewRows();
                    m_objMailsList.UnCheckAllDataGridViewRows();
                    throw new Exception("Selected nodes tag property is null. SelectedNodeText:'" + m_objTreeNode.Text + "'");
                }
                // The wait cursor is set only after the null-tag check, and the finally block puts
                // the default cursor back on every path.
                Cursor.Current = Cursors.WaitCursor;

                TagValue m_objTreeNodeTag = (TagValue)m_objNodeTag;
                object m_objAdditionalData = m_objTreeNodeTag.Tag;
                // The node tag is a TagValue wrapping a NodeDetails, whose own Tag holds either a
                // Mailbox or a Folder.
                NodeDetails m_objNodeDetails = (NodeDetails)m_objTreeNodeTag.Tag;

                str_SelectedTreeNodeSourceFilePath = m_objNodeDetails.FilePath;
                // The mailbox case is found by comparing the lowercased full type name, so a
                // mailbox node shows its file name over an empty grid with the header box
                // disabled.
                if (m_objNodeDetails.Tag.GetType().ToString().ToLower() == "torteza.sysmessagingitems.mailbox")
                {
                    DataTable dt = new DataTable();
                    dt = m_objBusinessLogic.GetBlankMailsDataTable(dt);
                    m_objMailsList.BindDataTableToDataGridView(dt);
                    m_objMailsList.ClearGridViewRows();
                    m_objMailsList.UnCheckTopCkBox();
                    m_objMailsList.DisableHeaderCheckBox();
                    SetCurrentlySelectedFileNameInUI(lblSelectedFileName, Path.GetFileName(m_objNodeDetails.FilePath));
                    m_objMailsList.ClearAllControlsData();
                    m_objMailsList.UnCheckAllDataGridViewRows();
                }
                else
                {
                    object objFolderObject = m_objNodeDetails.Tag;
                    // Any tag that is not a mailbox is cast to Folder; a tag of another type
                    // throws here and is logged by the outer catch.
                    TORTEZA.SysMessagingItems.Folder objSelectedFolder = (TORTEZA.SysMessagingItems.Folder)objFolderObject;

                    SetCurrentlySelectedFileNameInUI(lblSelectedFileName, Path.GetFileName(m_objNodeDetails.FilePath));
                    // The folder ID, unique folder ID, source path and reader ID of this folder go
                    // into form fields, so they describe the current selection after this call.
                    str_SelectedTreeNodeFolderID = objSelectedFolder.m_objFolderID.m_strFolderID;
                    str_SelectedTreeNodeUniqueFolderID = objSelectedFolder.m_objFolderID.GetUniqueFolderID();
                    str_SelectedTreeNodeSourceFilePath = m_objNodeDetails.FilePath;
                    str_SelectedTreeNodeReaderID = objSelectedFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                    if (objSelectedFolder.m_FolderType == TORTEZA.SysMessagingItems.FolderType.CONTACT)
                    {
                        // A contact folder whose contacts are already listed (an OLM scan hands
                        // them on) is marked scanned in the contact tree and returns early. The
                        // finally block still runs and restores the cursor.
                        if (m_objContactList.IsFolderScanned(objSelectedFolder.m_objFolderID.GetUniqueFolderID()))
                        {
                            UpdateContactTreeViewTextColour(objSelectedFolder.m_objFolderID.GetUniqueFolderID());
                            return;
                        }
                    }
                    bool isFolderIDFound;
                    // isFolderIDFound tells whether the cache already holds this folder; dt is
                    // used only when it does.
                    DataTable dt = m_objBusinessLogic.GetAllMailsOfSelectedFolderFromCache(m_objNodeDetails, out isFolderIDFound);

                    #region IsAlreadyProcessed
                    if (!isFolderIDFound)
                    {
                        // A copy of the node details with isProcessingShown set to true is put on
                        // the node together with the " (Processing...)" suffix. The original
                        // NodeDetails is not changed, so the check below still reads its earlier
                        // value.
                        if (!m_objNodeDetails.isProcessingShown)
                        {
                            NodeDetails objNodeDetailsT = new NodeDetails();
                            objNodeDetailsT.FilePath = m_objNodeDetails.FilePath;
                            objNodeDetailsT.isCountShown = m_objNodeDetails.isCountShown;
                            objNodeDetailsT.isProcessingShown = true;
                            objNodeDetailsT.m_strCnt = m_objNodeDetails.m_strCnt;
                            objNodeDetailsT.Tag = m_objNodeDetails.Tag;


                            TagValue m_objTreeViewTag = new TagValue();
                            m_objTreeViewTag.FolderType = m_objTreeNodeTag.FolderType;
                            m_objTreeViewTag.Tag = objNodeDetailsT;

                            UpdateTreeNodeText(m_objTreeNode, m_objTreeNode.Text + " (Processing...)", m_objTreeViewTag);
                        }
                        // The queuing variables are reset on each uncached selection, including
                        // one whose processing is already shown.
                        m_objBusinessLogic.ResetQueuingVariables();
                        m_objMailsList.UnCheckTopCkBox();
                        m_objMailsList.DisableHeaderCheckBox();

                        // The load starts only when the node did not already show processing, so
                        // reselecting a folder that is still loading does not start a second load.
                        if (!m_objNodeDetails.isProcessingShown)
                        {
                            m_objBusinessLogic.GetAllMailsOfSelectedFolder(m_objNodeDetails, trvFolder);
                        }

                        // A null or empty cache leaves the detail controls blank; otherwise the
                        // first row is clicked so its details appear.
                        if (m_objMailsList.dataGridView_MailItems.m_dtCacheSource == null || m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count == 0)
                        {
                            m_objMailsList.ClearAllControlsData();
                            m_objMailsList.UnCheckTopCkBox();
                            m_objMailsList.DisableHeaderCheckBox();
                        }
                        else
                        {
                            m_objMailsList.CallDataGridViewCellClickFor1stRow();
                        }
                    }
                    #endregion IsAlreadyProcessed
                    else
                    {
                        m_objMailsList.BindDataTableToDataGridView(dt);
                        // An empty cached folder leaves the header box unchecked and disabled.
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            m_objMailsList.UnCheckTopCkBox();
                            m_objMailsList.ClearAllControlsData();
                            m_objMailsList.UnCheckTopCkBox();
                            m_objMailsList.DisableHeaderCheckBox();
                        }
                        else
                        {
                            // The header check box is synced only while no scan runs and the
                            // underscore-prefixed file for this folder exists in the destination
                            // path.
                            if (!MailExaminer.Classes.MessageClass.IsScanningGoingOn)
                            {
                                string strFolderID = objSelectedFolder.m_objFolderID.GetUniqueFolderID();
                                if (File.Exists((str_AppDestinationPath.TrimEnd('\\')) + "\\_" + strFolderID))
                                {
                                    // The number of rows whose select-all column is true decides
                                    // the header state when the tree node itself is unchecked.
                                    int checkRowcount = GetCheckedRowsCountForMails(dt);
                                    // A checked tree node checks the header box. If the box was
                                    // already checked, setting it again raises no change, so the
                                    // handler is called directly and runs in both cases.
                                    if (m_objTreeNode.Checked)
                                    {
                                        bool isCheckBoxAlreadyChecked = m_objMailsList.ckBox.Checked;
                                        m_objMailsList.CheckCKBox();
                                        if (isCheckBoxAlreadyChecked)
                                        {
                                            m_objMailsList.CallCkBoxCheckedChangedEvent();
                                        }
                                    }
                                    else if (checkRowcount == dt.Rows.Count)
                                    {
                                        bool isCheckBoxAlreadyChecked = m_objMailsList.ckBox.Checked;
                                        m_objMailsList.UnCheckCKBox();
                                        if (!(isCheckBoxAlreadyChecked))
                                        {
                                            m_objMailsList.CallCkBoxCheckedChangedEvent();
                                        }
                                    }
                                    else
                                    {
                                        bool isCheckBoxAlreadyChecked = m_objMailsList.ckBox.Checked;
                                        m_objMailsList.UnCheckCKBox();
                                        if (!(isCheckBoxAlreadyChecked))
                                        {
                                            m_objMailsList.CallCkBoxCheckedChangedEvent();
                                        }
                                    }
                                    // The header box is enabled only on this path, after its state
                                    // has been set.
                                    m_objMailsList.EnableHeaderCheckBox();
                                }
                            }
                            m_objMailsList.CallDataGridViewCellClickFor1stRow();
                        }
                    }
                }
                // Both the cached and uncached folder paths end here, and the attachment list is
                // cleared because the mail selection has changed.
                m_objMailsList.m_objBusibessLogic_UpdateGridView();
                if (m_objAttachmentList != null)
                {
                    m_objAttachmentList.ClearAllControlsData();
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "TreeViewFolderAfterSelect", objEx);
            }
            finally
            {
                // This runs after every path, including the stale-selection return, the
                // contact-folder return and the thrown null-tag exception.
                m_objMailsList.OnDataBindingComplete();
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion Backup

        #region OnCompleteEvents

        /// <summary>
        /// Clicks the first grid row when the cache holds rows. A null or empty cache does nothing,
        /// so no details are shown for an empty folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objBusinessLogic_OnSelectDataGridView1stRow()
        {
            string METHOD_NAME = "m_objBusinessLogic_OnSelectDataGridView1stRow";
            try
            {
                if (m_objMailsList.dataGridView_MailItems.m_dtCacheSource != null && m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
                {
                    m_objMailsList.CallDataGridViewCellClickFor1stRow();
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
        }

        #endregion OnCompleteEvents

        #region RefreshView

        /// <summary>
        /// Counts the mail rows whose select-all column holds true. A null or empty table, or any
        /// error, which is logged, gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCheckedRowsCountForMails(DataTable dt)
        {
            int checkCount = 0;
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // true is turned into "True", so the filter reads <select-all column>='True'.
                    // With 5 rows of which 3 are checked, Select returns 3 rows and the count is
                    // 3.
                    DataRow[] dr = dt.Select(constants.MailsDTCols.SELECT_ALL + "='" + (true) + "'");
                    if (dr != null && dr.Length > 0)
                    {
                        checkCount = dr.Length;
                    }
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCheckedRowsCount", objEx);
            }
            return checkCount;
        }
        #endregion

        /// <summary>
        /// Counts checked attachment rows the same way, using the select-all column of the
        /// attachment table; failures are logged and give 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCheckedRowsCountForAttachment(DataTable dt)
        {
            int checkCount = 0;
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The filter compares the column with the text "True", taken from
                    // true.ToString().
                    DataRow[] dr = dt.Select(constants.AttachmentsDTCols.SELECT_ALL + "='" + (true) + "'");
                    if (dr != null && dr.Length > 0)
                    {
                        checkCount = dr.Length;
                    }
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCheckedRowsCountForAttachment", objEx);
            }
            return checkCount;
        }

        #region toolstrip activateProduct

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void activateProductToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The activation dialog is modal; errors from creating or showing it are only
                // logged.
                SysActivation objActivation = new SysActivation(m_objSYSLocal, ReleaseBuild);
                objActivation.ShowDialog();
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "activateProductToolStripMenuItem_Click", objEx);
            }
        }

        #endregion

        #region Recent Case

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripLabel_OpenCase_Click(object sender, EventArgs e)
        {
            try
            {
                // Before the recent-cases dialog is shown, its save-and-close event is wired to
                // the check that refuses while a case is open, and its reset event to the
                // index-loading reset.
                RecentCases objRecentCases = new RecentCases(m_objBusinessLogic, m_font, m_objSYSLocal);
                objRecentCases.SaveAndCloseCase += new RecentCases.CloseCaseAndSave(objRecentCases_SaveAndCloseCase);
                objRecentCases.ResetIndexLoadingVariableEvent += objRecentCases_ResetIndexLoadingVariableEvent;
                objRecentCases.ShowDialog();              
                // The case is opened only when the dialog was not cancelled, and the remembered
                // mail-list row index is reset to -1 so no stale row is reused.
                if (objRecentCases.CancelClicked == false)
                {
                    OpenCase();
                    LastMailListDGVRowIndexSelected = -1;
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "toolStrip_OpenExistingCase_Click", objEx);
            }
        }

        /// <summary>
        /// Forwards the dialog's reset request to ResetIndexLoadingVariable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void objRecentCases_ResetIndexLoadingVariableEvent()
        {
            ResetIndexLoadingVariable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void objRecentCases_SaveAndCloseCase(out bool CancelClicked)
        {
            CancelClicked = false;
            try
            {
                if (this.trvFolder != null && this.trvFolder.Nodes.Count > 0)
                {
                    Util.ShowAlert(MailExaminer.Classes.MessageClass.str_CompanyName, MailExaminer.Classes.MessageClass.str_ProductName, MailExaminer.Classes.MessageClass.constants.UTIL_PLEASE_CLOSE_EXISTING_CASE, Choice.OK, IconType.Information);
                    CancelClicked = true;
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "objRecentCases_SaveAndCloseCase", objEx);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OpenCase()
        {
            try
            {
                try
                {
                    if (MailExaminer.Classes.MessageClass.i_CurrentCaseID != 0)
                    {
                        // The Mails panel is selected and its click handler called directly, so
                        // the view switches to mails as if the user had clicked it.
                        exNavigationBar.SelectedPanel = exNavigationPanel_Mails;
                        EventArgs objEventArgs = new EventArgs();
                        exNavigationBar_Click(exNavigationPanel_Mails, objEventArgs);
                        // The deserialization flag and the disabled tool strip are set before the
                        // worker thread starts, so they are in force for the whole of its run.
                        MailExaminer.Classes.MessageClass.IsDeserializationInProgress = true;
                        DisableToolStripControlsWhileDeserialization();
                        m_objBusinessLogic_EnableLoadingToolStrip();
                        // Each case root node is created only when its field is null, so an
                        // already built tree keeps its existing root.
                        if (m_objCaseNode == null)
                        {
                            this.m_objCaseNode = m_objBusinessLogic.addFirstNode(ref trvFolder, MailExaminer.Classes.MessageClass.str_CaseName, null, 0);
                        }
                        // The case storage path is created after the folder root node and before
                        // the deserialization thread is started.
                        m_objBusinessLogic.CreateAppStoragePathAccordingToCase();

                        if (this.m_objEvidenceCaseNode == null)
                        {
                            this.m_objEvidenceCaseNode = m_objBusinessLogic.addFirstNode(ref trvEvidence, MailExaminer.Classes.MessageClass.str_CaseName, null, 0);
                            // The evidence tree gets an All node with Mail, Attachment and
                            // Contacts children. Each child is tagged with the All node's file
                            // path and its own tab name, while the All node's tab name is null.
                            m_objEvidenceAll = new TreeNode(constants.EvidenceListConstants.AllNodeName);
                            AddNodeToTreeView(m_objEvidenceCaseNode, m_objEvidenceAll);
                            assignEvidenceTreeNodeTag(m_objEvidenceAll, constants.EvidenceListConstants.AllNodeTagFilePath, null);

                            TreeNode m_objEvidenceMailTab = new TreeNode(constants.EvidenceListConstants.MailTabName);
                            // Image indices 18, 16 and 13 select the icons for the mail,
                            // attachment and contact tabs from the tree's image list.
                            m_objEvidenceMailTab.ImageIndex = 18;
                            m_objEvidenceMailTab.SelectedImageIndex = 18;
                            AddNodeToTreeView(m_objEvidenceAll, m_objEvidenceMailTab);
                            assignEvidenceTreeNodeTag(m_objEvidenceMailTab, constants.EvidenceListConstants.AllNodeTagFilePath, constants.EvidenceListConstants.MailTabName);

                            TreeNode m_objEvidenceAttachmentTab = new TreeNode(constants.EvidenceListConstants.AttachmentTabName);
                            m_objEvidenceAttachmentTab.ImageIndex = 16;
                            m_objEvidenceAttachmentTab.SelectedImageIndex = 16;
                            AddNodeToTreeView(m_objEvidenceAll, m_objEvidenceAttachmentTab);
                            assignEvidenceTreeNodeTag(m_objEvidenceAttachmentTab, constants.EvidenceListConstants.AllNodeTagFilePath, constants.EvidenceListConstants.AttachmentTabName);

                            TreeNode m_objEvidenceContactTab = new TreeNode(constants.EvidenceListConstants.ContactsTabName);
                            m_objEvidenceContactTab.ImageIndex = 13;
                            m_objEvidenceContactTab.SelectedImageIndex = 13;
                            AddNodeToTreeView(m_objEvidenceAll, m_objEvidenceContactTab);
                            assignEvidenceTreeNodeTag(m_objEvidenceContactTab, constants.EvidenceListConstants.AllNodeTagFilePath, constants.EvidenceListConstants.ContactsTabName);
                        }

                        #region Search

                        if (m_objSearchCaseNode == null)
                        {
                            this.m_objSearchCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Search, MailExaminer.Classes.MessageClass.str_CaseName, null, 0);
                        }

                        #endregion

                        #region Contact

                        if (m_objContactCaseNode == null)
                        {
                            this.m_objContactCaseNode = m_objBusinessLogic.addFirstNode(ref trv_Contact, MailExaminer.Classes.MessageClass.str_CaseName, null, 0);
                        }

                        #endregion

                        // Saved data is deserialized on a new thread so the form stays responsive;
                        // the navigation bar is disabled just before the thread starts.
                        ThreadStart objThreadStart = new ThreadStart(deserializeSavedComponents);
                        Thread deserializeThread = new Thread(objThreadStart);
                        exNavigationBar.Enabled = false;
                        deserializeThread.Start();
                    }
                }
                catch (Exception objEx)
                {
                    m_objLogFile.LogError(CLASS_NAME, "OpenCase", objEx);
                }
                #endregion OpenCase
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "OpenCase", e);
            }
        }

        /// <summary>
        /// Restores the saved UI data structures, then the contacts, then all readers, in that
        /// order. There is no catch here, so a failure in one skips the ones after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deserializeSavedComponents()
        {
            #region Deserializing
            m_objBusinessLogic.DeSerializeUIDataStructures();
            m_objContactList.DeSerialize_Contact();
            m_objBusinessLogic.DeSerailizeAllReaders();
            #endregion Deserializing
        }
        /// <summary>
        /// Indexing counts as running while m_indexingLoadingCounter is above 0; zero or a negative
        /// value means no indexing is running.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsIndexingGoingOn()
        {
            bool result = false;

            try
            {
                if (m_indexingLoadingCounter > 0)
                {
                    result = true;
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsIndexingGoingOn", objEx);
            }
            return result;
        }

        #region toolstrip_exit

        /// <summary>
        /// Second exit menu item that forwards to the first one's handler, so both behave the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            exitToolStripMenuItem_Click(sender, e);
        }

        #endregion

        #region toolstrip_AboutUs

        /// <summary>
        /// Second About menu item that forwards to the existing About handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aboutUSToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            aboutUsToolStripMenuItem_Click(sender, e);
        }
        #endregion

        #region toolstrip_activateProduct

        /// <summary>
        /// Second activation menu item that forwards to the handler that opens the activation
        /// dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void activateProductToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            activateProductToolStripMenuItem_Click(sender, e);
        }

        #endregion

        #region toolstrip_addToevidenceList

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStrip_AddToEvidenceList_Click(object sender, EventArgs e)
        {
            try
            {
                // The tool strip button adds all selected items (true) of the current context.
                AddToEvidenceList(true, m_strCurrentContext);

            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "toolStrip_AddToEvidenceList_Click", objEx);
            }

        }
        #endregion

        #region Adding Evidence In Project Evidence Level

        //Add To Evidence Support

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DisableExportOption()
        {
            // Called from worker threads as well. When InvokeRequired is true the call is repeated
            // on the UI thread through Invoke, which blocks until the button is disabled.
            string METHOD_NAME = "DisableExportOption";
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableExport(DisableExportOption));
                }
                else
                {
                    toolStripBtn_Export.Enabled = false;
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
        }

        /// <summary>
        /// Marshals the same way as DisableExportOption; the DisableExport delegate type also wraps
        /// this parameterless method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EnableExportOption()
        {
            string METHOD_NAME = "EnableExportOption";
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableExport(EnableExportOption));
                }
                else
                {
                    toolStripBtn_Export.Enabled = true;
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
        }

        /// <summary>
        /// Adds the current item (p_blAddSelectedItems false) or all selected items of the shown
        /// panel to the evidence list on a background worker; AddEvidenceWorkerCompleted enables
        /// the controls again.
        /// </summary>
        private void AddToEvidenceList(bool p_blAddSelectedItems, string p_strCurrentContext)
        {
            try
            {
                // The in-progress flag and the disabled add, export and add-file controls are set
                // before the worker starts. AddEvidenceWorkerCompleted, or DoWork when nothing was
                // picked, clears and restores them.
                MailExaminer.Classes.MessageClass.IsAddToEvidenceisGoingOn = true;
                DisableAddToEvidence();
                DisableExportOption();
                EnableOrDisableToolSrtipButton(toolStripButton_AddFile, false);
                EnableOrDisableToolStripMenuItem(addFileToolStripMenuItem, false);
                m_objBusinessLogic_EnableLoadingToolStrip();
                MailExaminer.Classes.EvidenceListArguments objArguments = new MailExaminer.Classes.EvidenceListArguments();
                objArguments.AddSelectedItems = p_blAddSelectedItems;
                objArguments.CurrentContext = p_strCurrentContext;
                // A new worker is made on each call, and both arguments travel to DoWork in one
                // EvidenceListArguments object.
                BackgroundWorker objAddEvidenceWorker = new BackgroundWorker();
                objAddEvidenceWorker.DoWork += new DoWorkEventHandler(f_objAddEvidenceWorker_DoWork);
                objAddEvidenceWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objAddEvidenceWorker_RunWorkerCompleted);
                objAddEvidenceWorker.RunWorkerAsync(objArguments);
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddToEvidenceList", objEx);
            }
        }

        /// <summary>
        /// Runs after DoWork has finished, and so after the blocking AddEvidenceWorkerCompleted
        /// call. It loads contact evidences for all readers, then per reader mapped to the Contacts
        /// tab; with {R1: Contacts, R2: Mails} only R1 is loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objAddEvidenceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string METHOD_NAME = "f_objAddEvidenceWorker_RunWorkerCompleted()";
            try
            {
                DataTable dtctble = m_objBusinessLogic.getContactsEvidenceDTbl();
                Dictionary<string, string> readerToTabMapping = m_objBusinessLogic.getReaderToTabMapping();
                if ((dtctble != null) && (dtctble.Rows.Count > 0) && (readerToTabMapping != null) && (readerToTabMapping.Count > 0))
                {
                    m_objEvidenceList.LoadAllReadersContactEvidences(dtctble);
                    foreach (KeyValuePair<string, string> readerToTab in readerToTabMapping)
                    {
                        if (readerToTab.Value.Equals(constants.EvidenceListConstants.ContactsTabName))
                        {
                            m_objEvidenceList.LoadReaderContactEvidences(dtctble, readerToTab.Key);
                        }
                    }
                    // The mapping is cleared only when both the table and the mapping had entries;
                    // otherwise it is left for a later run.
                    m_objBusinessLogic.ClearReaderToTabMapping();
                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
        }

        /// <summary>
        /// Restores the UI and reports the result of an add. Called from DoWork on the worker
        /// thread, it calls itself again on the UI thread with the same arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddEvidenceWorkerCompleted(int p_intTotalCount, int p_intDupCount, string CurrentContext)
        {
            string METHOD_NAME = "AddEvidenceWorkerCompleted()";
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new AddEvidenceComplition(AddEvidenceWorkerCompleted), new object[] { p_intTotalCount, p_intDupCount, CurrentContext });
                }
                else
                {
                    // The add-file controls and, further down, export stay disabled while a scan
                    // runs.
                    if (!MailExaminer.Classes.MessageClass.IsScanningGoingOn)
                    {
                        EnableOrDisableToolSrtipButton(toolStripButton_AddFile, true);
                        EnableOrDisableToolStripMenuItem(addFileToolStripMenuItem, true);
                    }
                    m_objBusinessLogic_DisableLoadingToolStrip();
                    // Add to evidence is re-enabled unless the evidence list is the current
                    // context, using a case-insensitive comparison.
                    if (MailExaminer.Classes.MessageClass.m_strCurrentContext.ToLower() != ("exNavigationPanel_EvidenceList").ToLower())
                    {
                        EnableAddToEvidence();
                    }
                    MailExaminer.Classes.MessageClass.IsAddToEvidenceisGoingOn = false;
                    if (!MailExaminer.Classes.MessageClass.IsScanningGoingOn)
                    {
                        EnableExportOption();
                    }
                    // Duplicates change the message. With 10 items and 3 duplicates it shows a
                    // duplicate count of 3 and a newly added count of 7.
                    if (p_intDupCount > 0)
                    {
                        int newlyAddedCount = p_intTotalCount - p_intDupCount;
                        PrinoVex.Gadgets.Util.ShowAlert(MailExaminer.Classes.MessageClass.str_CompanyName, MailExaminer.Classes.MessageClass.str_ProductName, MailExaminer.Classes.MessageClass.constants.UTIL_MSG_ADDED_TO_EVIDENCE_LIST_SUCCESSFULLY + "\r\n" + MailExaminer.Classes.MessageClass.constants.UTIL_MSG_DUPLICATE_COUNT + p_intDupCount.ToString() + "\r\n" + MailExaminer.Classes.MessageClass.constants.UTIL_MSG_NEWLY_ADDED_COUNT + newlyAddedCount.ToString(), Choice.OK, IconType.Information);
                    }
                    else
                    {
                        PrinoVex.Gadgets.Util.ShowAlert(MailExaminer.Classes.MessageClass.str_CompanyName, MailExaminer.Classes.MessageClass.str_ProductName, MailExaminer.Classes.MessageClass.constants.UTIL_MSG_ADDED_TO_EVIDENCE_LIST_SUCCESSFULLY, Choice.OK, IconType.Information);
                    }
                    // The tree locked by DoWork is unlocked for the mail and attachment contexts;
                    // in the evidence list context the selected node's evidences are refreshed
                    // instead, and the evidence tree is unlocked in every case.
                    if (CurrentContext == ("exNavigationPanel_Mails"))
                    {
                        EnableOrDisableTreeViewControl(trvFolder, true);
                    }
                    else if (CurrentContext == ("exNavigationPanel_Attachments"))
                    {
                        EnableOrDisableTreeViewControl(treeView_Attachments, true);
                    }
                    else if (CurrentContext == ("exNavigationPanel_EvidenceList"))
                    {
                        RefreshEvidencesForSelectedRows(trvEvidence.SelectedNode);
                    }
                    EnableOrDisableTreeViewControl(trvEvidence, true);

                }
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
        }

        /// <summary>
        /// Gathers the rows to add, passes them to the business logic and keeps the returned
        /// duplicate count in m_intDupEvidenceCount, reset to 0 at the start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objAddEvidenceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string METHOD_NAME = "f_objAddEvidenceWorker_DoWork()";
            m_intDupEvidenceCount = 0;
            DataTable objContactTable = null;
            DataRow objContactRow = null;
            try
            {
                MailExaminer.Classes.EvidenceListArguments objDataSelected = (MailExaminer.Classes.EvidenceListArguments)e.Argument;
                ArrayList defineRow = null;
                // On the worker thread the context tree and the evidence tree are locked through
                // Invoke. On the UI thread the evidence tree is locked only for the mail and
                // attachment contexts.
                if (this.InvokeRequired)
                {
                    if (objDataSelected.CurrentContext == ("exNavigationPanel_Mails"))
                    {
                        this.Invoke(new EnablerOrDisableTreeView(EnableOrDisableTreeViewControl), new object[] { trvFolder, false });
                    }
                    else if (objDataSelected.CurrentContext == ("exNavigationPanel_Attachments"))
                    {
                        this.Invoke(new EnablerOrDisableTreeView(EnableOrDisableTreeViewControl), new object[] { treeView_Attachments, false });
                    }
                    this.Invoke(new EnablerOrDisableTreeView(EnableOrDisableTreeViewControl), new object[] { trvEvidence, false });
                }
                else
                {
                    if (objDataSelected.CurrentContext == ("exNavigationPanel_Mails"))
                    {
                        EnableOrDisableTreeViewControl(trvFolder, false);
                        EnableOrDisableTreeViewControl(trvEvidence, false);
                    }
                    else if (objDataSelected.CurrentContext == ("exNavigationPanel_Attachments"))
                    {
                        EnableOrDisableTreeViewControl(treeView_Attachments, false);
                        EnableOrDisableTreeViewControl(trvEvidence, false);
                    }
                }

                // Rows are taken from the panel currently selected in the navigation bar;
                // CurrentContext only decides which trees are locked and unlocked.
                switch (this.exNavigationBar.SelectedPanel.Name)
                {
                    case ("exNavigationPanel_Mails"):
                        // AddSelectedItems picks every selected row; otherwise only the current
                        // row is taken. A null list skips the add and leaves the duplicate count
                        // at 0.
                        if (objDataSelected.AddSelectedItems)
                        {
                            defineRow = m_objMailsList.GetSelectedRows();
                        }
                        else
                        {
                            defineRow = m_objMailsList.GetCurrentlySelectedRow();

                        }
                        if (defineRow != null)
                        {
                            m_intDupEvidenceCount = m_objBusinessLogic.AddDataToEvidenceList(defineRow, EvidenceType.Mails);
                        }
                        break;
                    case ("exNavigationPanel_Attachments"):
                        if (objDataSelected.AddSelectedItems)
                        {
                            defineRow = m_objAttachmentList.GetSelectedRows();
                        }
                        else
                        {
                            defineRow = m_objAttachmentList.GetCurrentlySelectedRow();
                        }
                        if (defineRow != null)
                        {
                            m_intDupEvidenceCount = m_objBusinessLogic.AddDataToEvidenceList(defineRow, EvidenceType.Attachment);
                        }
                        break;
                    // The search panel chooses by the context-menu text rather than by
                    // AddSelectedItems, and passes the list to the business logic even when it is
                    // null.
                    case ("exNavigationPanel_Search"):
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Inside SearchCase");
                        if (MailExaminer.Classes.MessageClass.SelectedSearchContextMenuItem == "Add current item to evidence list")
                        {
                            defineRow = m_objSearchControl.GetCurrentSelectedItem();
                            m_intDupEvidenceCount = m_objBusinessLogic.AddSearchDataToEvidenceList(defineRow);
                        }
                        else
                        {
                            defineRow = m_objSearchControl.GetSelectedItems();
                            if (defineRow != null)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "GetSelectedItems Count:" + defineRow.Count);
                            }
                            m_intDupEvidenceCount = m_objBusinessLogic.AddSearchDataToEvidenceList(defineRow);
                        }
                        break;
                    // Contacts are added as a table of selected contacts or as the one selected
                    // row. Which of the two variables is set decides the count reported below.
                    case ("exNavigationPanel_Contacts"):
                        if (objDataSelected.AddSelectedItems)
                        {
                            objContactTable = m_objContactList.GetSelectedContactInDataTable(false);
                            if (objContactTable != null)
                            {
                                m_intDupEvidenceCount = m_objBusinessLogic.AddContactsToEvidence(objContactTable, EvidenceType.Contacts);
                            }
                        }
                        else
                        {
                            objContactRow = m_objContactList.GetSelectedRow();
                            m_intDupEvidenceCount = m_objBusinessLogic.AddSingleContactToEvidence(objContactRow, EvidenceType.Contacts);
                        }
                        break;
                    default:
                        break;
                }

                // The reported total comes from, in priority order, the single contact row (1),
                // the contact table's row count, then the gathered row list's count.
                if (objContactRow != null)
                {
                    AddEvidenceWorkerCompleted(1, m_intDupEvidenceCount, objDataSelected.CurrentContext);
                }
                else if (objContactTable != null && objContactTable.Rows.Count > 0)
                {
                    AddEvidenceWorkerCompleted(objContactTable.Rows.Count, m_intDupEvidenceCount, objDataSelected.CurrentContext);
                }
                else if (defineRow != null && defineRow.Count > 0)
                {
                    AddEvidenceWorkerCompleted(defineRow.Count, m_intDupEvidenceCount, objDataSelected.CurrentContext);
                }
                else
                {
                    // Nothing was gathered, so AddEvidenceWorkerCompleted is not called, and the
                    // controls it would restore are restored here instead.
                    if (!MailExaminer.Classes.MessageClass.IsScanningGoingOn)
                    {
                        this.Invoke(new EnableOrDisableToolStripButton(EnableOrDisableToolSrtipButton), new object[] { toolStripButton_AddFile, true });
                        this.Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), new object[] { addFileToolStripMenuItem, true });
                        EnableExportOption();
                    }
                    // During an advance scan the context tree is unlocked; during a basic scan
                    // only the attachments tree is unlocked; with no scan the context tree is
                    // unlocked.
                    if (MailExaminer.Classes.MessageClass.IsScanningGoingOn && (MailExaminer.Classes.MessageClass.objSelectedScanType == MailExaminer.Classes.MessageClass.ScanType.Advance))
                    {
                        EnableOrDisableTreeViewControlForGIvenContext(objDataSelected.CurrentContext);
                    }
                    else if (MailExaminer.Classes.MessageClass.IsScanningGoingOn && (MailExaminer.Classes.MessageClass.objSelectedScanType == MailExaminer.Classes.MessageClass.ScanType.Basic))
                    {
                        if (objDataSelected.CurrentContext == "exNavigationPanel_Attachments")
                            EnableOrDisableTreeViewControlForGIvenContext(objDataSelected.CurrentContext);
                    }
                    else
                    {
                        EnableOrDisableTreeViewControlForGIvenContext(objDataSelected.CurrentContext);
                    }
                    EnableOrDisableTreeViewControl(trvEvidence, true);
                    if (MailExaminer.Classes.MessageClass.m_strCurrentContext != ("exNavigationPanel_EvidenceList"))
                    {
                        EnableAddToEvidence();
                    }
                    // Instead of the success message, the user is told the evidence list is empty,
                    // and the in-progress flag is cleared.
                    ShowMessageEvidenceListEmpty();
                    MailExaminer.Classes.MessageClass.IsAddToEvidenceisGoingOn = false;
                    m_objBusinessLogic_DisableLoadingToolStrip();
                }
                defineRow = null;
            }
            catch (Exception objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objEx);
            }
            finally
            {
                // The chosen search menu text is cleared after every run, so a later search add
                // falls back to the selected-items branch unless the text is set again.
                MailExaminer.Classes.MessageClass.SelectedSearchContextMenuItem = null;
            }
        }

        #endregion
    }
}
