/*
 * Handlers for the attachment category tree, the toolbar enable/disable helpers and the scan
 * BackgroundWorker of the OutlookView form. Selecting an attachment node starts a dedicated STA
 * thread. That thread clears the attachment grid, fetches a DataTable from m_objBusinessLogic
 * according to the node kind, binds it and sets the header checkbox from the rows' checked state.
 * The scan worker shares the scanned flag and the static MessageClass.IsScanningGoingOn and
 * IsProcessStopped with the completion handlers, which show the result alert and re-enable the
 * controls. Helpers that may run off the UI thread check InvokeRequired and re-call themselves
 * through Invoke.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using PrinoVex.Gadgets;

using GalneVan.Tools.SysForm;
using GalneVan.Tools.SysTreeView;

using TORTEZA.MailExaminerCommon;

using MailExaminer;
using MailExaminer.Classes;

using MailExaminer.Forms;
using MailExaminer.UserControls;

using Microsoft.Win32;

namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region " routines... "

        /// <summary>
        /// Loads the selected category's attachments on an STA thread, as the folder tree does.
        /// </summary>
        private void treeView_Attachments_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The load runs on its own thread, so the tree's AfterSelect event returns at once. A
            // Thread is a foreground thread by default, so the process stays alive until the load
            // finishes.
            System.Threading.Thread objThread = new System.Threading.Thread(ThreadProc_treeView_Attachments_AfterSelect);
            // The apartment state can only be set before Start; calling SetApartmentState on a
            // started thread throws.
            objThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // The selected node is passed as the untyped start parameter;
            // ThreadProc_treeView_Attachments_AfterSelect casts it back to TreeNode.
            objThread.Start(e.Node);
        }

        /// <summary>
        /// Entry point of the load thread. An exception left unhandled on a plain Thread ends the
        /// whole process, so anything escaping the worker method, including a failed cast of the
        /// parameter, is caught and logged here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ThreadProc_treeView_Attachments_AfterSelect(object p_obj)
        {
            try
            {
                _treeView_Attachments_AfterSelect(((TreeNode)p_obj));
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ThreadProc_treeView_Attachments_AfterSelect", ex);
            }
        }

        /// <summary>
        /// Fills the attachment grid for the selected node. Three cases are handled: the node
        /// titled "Attachments", which shows every attachment; a node whose NodeDetails.Tag is a
        /// string, which shows all attachments of NodeDetails.FilePath; and a node whose
        /// NodeDetails.Tag is an ArrayList of extensions, which shows only matching attachments.
        /// Each successful case ends with the progress strip hidden and the loading strip disabled.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void _treeView_Attachments_AfterSelect(TreeNode f_objNode)
        {
            try
            {
                // The loading strip and progress indicator are shown first, and DoEvents lets them
                // paint before the load blocks.
                m_objBusinessLogic_EnableLoadingToolStrip();
                
                m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();

                Application.DoEvents();

                // The grid and its header checkbox are reset before any data is bound. This keeps
                // rows and check marks from the previous selection from carrying over, and leaves
                // the header unchecked unless a later test re-checks it.
                m_objAttachmentList.UncheckOnlyCkBox();
                m_objAttachmentList.DisableHeaderCheckBox();
                m_objAttachmentList.ClearGridViewRows();
                m_objAttachmentList.ClearAllControlsData();
                m_objAttachmentList.UnCheckAllDataGridViewRows();

                DataTable dt;
                int checkedRowsCount;
                // The node is recognised by its display text, so renaming this node would send it
                // down the NodeDetails branch instead.
                if (f_objNode.Text == "Attachments")
                {
                    // Subject and category-icon columns are filled into the same table through ref
                    // before binding, so the grid shows them on first display.
                    dt = m_objBusinessLogic.GetAllAttachments();
                    m_objBusinessLogic.FillAttachmentDTWithMailSubject(ref dt);
                    m_objBusinessLogic.FillAttachmentDTWithCategoryIcon(ref dt);

                    // CheckDataTableCheckedRows decides one state for the whole grid: either every
                    // row is checked or every row is unchecked.
                    if (m_objBusinessLogic.CheckDataTableCheckedRows("attachment", dt))
                    {
                        m_objAttachmentList.CheckAllDataGridViewRows();
                    }
                    else
                    {
                        m_objAttachmentList.UnCheckAllDataGridViewRows();
                    }
                    m_objAttachmentList.BindDataTableToDataGridView(dt);
                    m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();

                    // The header checkbox is only usable when rows exist. It is ticked only when
                    // every row counts as checked: 5 of 5 ticks it, while 4 of 5 leaves it
                    // unticked from the reset above.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        m_objAttachmentList.EnableHeaderCheckBox();
                        checkedRowsCount = GetCheckedRowsCountForAttachment(dt);
                        if (checkedRowsCount == dt.Rows.Count)
                        {
                            m_objAttachmentList.CheckOnlyCkBox();
                        }
                        // The first row is clicked programmatically, so the detail controls show
                        // an attachment as soon as the grid appears.
                        m_objAttachmentList.CallDataGridViewCellClickFor1stRow();
                    }
                    else
                    {
                        m_objAttachmentList.UncheckOnlyCkBox();
                        m_objAttachmentList.DisableHeaderCheckBox();
                    }
                    // The progress and loading strips are cleared before returning here.
                    m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                    m_objBusinessLogic_DisableLoadingToolStrip();
                    return;
                }
                else
                {
                    // Any other node must carry a BusinessLogic.NodeDetails in its Tag. A Tag of
                    // another type makes the cast throw, and the exception is logged by the catch
                    // below.
                    object objTag = f_objNode.Tag;
                    if (objTag != null)
                    {
                        MailExaminer.Classes.BusinessLogic.NodeDetails objNodeDetails = (MailExaminer.Classes.BusinessLogic.NodeDetails)objTag;
                        if (objNodeDetails.Tag != null)
                        {
                            // The branch is picked from the runtime type name of NodeDetails.Tag.
                            // "String" means the whole file at FilePath is listed, with no
                            // extension filter.
                            Type typeofTagObj = objNodeDetails.Tag.GetType();

                            if (typeofTagObj.Name == "String")
                            {
                                // This branch binds before applying the check state, which is the
                                // reverse of the "Attachments" branch. The header checkbox logic
                                // that follows is the same in both.
                                dt = m_objBusinessLogic.GetAllAttachmentsFromFile(objNodeDetails.FilePath);
                                m_objBusinessLogic.FillAttachmentDTWithMailSubject(ref dt);
                                m_objBusinessLogic.FillAttachmentDTWithCategoryIcon(ref dt);
                                m_objAttachmentList.BindDataTableToDataGridView(dt);
                                m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();

                                if (m_objBusinessLogic.CheckDataTableCheckedRows("attachment", dt))
                                {
                                    m_objAttachmentList.CheckAllDataGridViewRows();
                                }
                                else
                                {
                                    m_objAttachmentList.UnCheckAllDataGridViewRows();
                                }

                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    m_objAttachmentList.EnableHeaderCheckBox();
                                    checkedRowsCount = GetCheckedRowsCountForAttachment(dt);
                                    if (checkedRowsCount == dt.Rows.Count)
                                    {
                                        m_objAttachmentList.CheckOnlyCkBox();
                                    }
                                m_objAttachmentList.CallDataGridViewCellClickFor1stRow();
                                }
                                else
                                {
                                    m_objAttachmentList.UncheckOnlyCkBox();
                                    m_objAttachmentList.DisableHeaderCheckBox();
                                }
                                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                                // Hides the progress strip and disables the loading strip before
                                // returning.
                                m_objBusinessLogic_DisableLoadingToolStrip();
                                return;
                            }
                            else
                            {
                                // Any non-string Tag is treated as the list of extensions checked
                                // for this node. A Tag of yet another type throws here and is
                                // logged by the catch.
                                ArrayList al_CheckedFileExtensions = (ArrayList)(objNodeDetails.Tag);
                                // Only attachments of FilePath whose extension is in
                                // al_CheckedFileExtensions are returned.
                                dt = m_objBusinessLogic.GetAttachmentsListForGivenExtensions(objNodeDetails.FilePath, al_CheckedFileExtensions);
                                m_objBusinessLogic.FillAttachmentDTWithMailSubject(ref dt);
                                m_objBusinessLogic.FillAttachmentDTWithCategoryIcon(ref dt);
                                dt.Select(MailExaminer.Classes.MessageClass.constants.AttachmentsDTCols.SELECT_ALL + "= true");
                                m_objAttachmentList.BindDataTableToDataGridView(dt);
                                m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();

                                if (m_objBusinessLogic.CheckDataTableCheckedRows("attachment", dt))
                                {
                                    m_objAttachmentList.CheckAllDataGridViewRows();
                                }
                                else
                                {
                                    m_objAttachmentList.UnCheckAllDataGridViewRows();
                                }

                                // Only this branch forces a grid refresh after setting the row
                                // check state.
                                m_objAttachmentList.UpdateGridView();

                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    m_objAttachmentList.EnableHeaderCheckBox();
                                    checkedRowsCount = GetCheckedRowsCountForAttachment(dt);
                                    if (checkedRowsCount == dt.Rows.Count)
                                    {
                                        m_objAttachmentList.CheckOnlyCkBox();
                                    }
                                    m_objAttachmentList.CallDataGridViewCellClickFor1stRow();
                                }
                                else
                                {
                                    m_objAttachmentList.UncheckOnlyCkBox();
                                    m_objAttachmentList.DisableHeaderCheckBox();
                                }
                            }
                        }
                        else
                        {
                            // A node with NodeDetails but no Tag has nothing to list, so the
                            // attachment controls are emptied.
                            m_objAttachmentList.ClearAllControlsData();
                        }
                    }
                    else
                    {
                        // A node without any Tag, for example a plain grouping node, also leaves
                        // the attachment controls empty.
                        m_objAttachmentList.ClearAllControlsData();
                    }
                }
                // Shared exit for the extension branch and both empty cases; the other two
                // branches returned early after doing the same.
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                m_objBusinessLogic_DisableLoadingToolStrip();
            }
            catch (Exception ex)
            {
                // On failure only the progress strip is hidden here before the error is logged
                // under the handler's name.
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                m_objLogFile.LogError(CLASS_NAME, "treeView_Attachments_AfterSelect", ex);
            }
        }
        
        /// <summary>
        /// Locks the main actions while a scan runs: add file, export, activate and the whole menu
        /// strip. When called from the worker thread it re-invokes itself on the UI thread, so the
        /// worker can call it directly.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DisableToolStripControl()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableToolStipControls(this.DisableToolStripControl));
                }
                else
                {
                    toolStripButton_AddFile.Enabled = false;
                    toolStripBtn_Export.Enabled = false;
                    toolStripButtonActivate.Enabled = false;

                    activateProductToolStripMenuItem1.Enabled = false;

                    menuStrip1.Enabled = false;

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableToolStripControl", ex);
            }
        }

        /// <summary>
        /// Unlocks the actions that DisableToolStripControl locked, marshalling to the UI thread
        /// like its counterpart.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void EnableToolStripControl()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableToolStripControls(this.EnableToolStripControl));
                }
                else
                {
                    toolStripButton_AddFile.Enabled = true;
                    toolStripBtn_Export.Enabled = true;
 
                    // Both activation entry points stay disabled once the license is valid and are
                    // enabled only when it is not.
                    if (IsFullVersion())
                    {
                        toolStripButtonActivate.Enabled = false;
                        activateProductToolStripMenuItem1.Enabled = false;
                    }
                    else
                    {
                        toolStripButtonActivate.Enabled = true;
                        activateProductToolStripMenuItem1.Enabled = true;
                    }
                    menuStrip1.Enabled = true;
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableToolStripControl", ex);
            }
        }

        /// <summary>
        /// Unlocks the controls after deserialization, including the add-to-evidence button that
        /// DisableToolStripControlsWhileDeserialization also locks.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void EnableToolStripControlsAfterDeserializaton()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableToolStripControls(this.EnableToolStripControlsAfterDeserializaton));
                }
                else
                {
                    toolStripButton_AddFile.Enabled = true;
                    toolStripBtn_Export.Enabled = true;
                    toolStripButton_AddToEvidenceList.Enabled = true;
                    // Only the licensed case is handled, so on an unlicensed copy the Activate
                    // button keeps whatever state it already had. The activate menu item is not
                    // touched here.
                    if (IsFullVersion())
                    {
                        toolStripButtonActivate.Enabled = false;
                    }

                    menuStrip1.Enabled = true;

                }
            }

            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableToolStripControlsAfterDeserializaton", ex);
            }
        }

        /// <summary>
        /// Reports whether SysLicenseUtil returns LICENSE_VALID. It returns false if the license
        /// check throws, since isFullVersion starts false and the catch only logs.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool IsFullVersion()
        {
            bool isFullVersion = false;
            try
            {
                //License
                if (SysLicensGeneration.SysLicenseUtil.GetLicenseStatus() == SysLicensGeneration.LicenseStatus.LICENSE_VALID)
                {
                    isFullVersion = true;
                }
                else
                {
                    isFullVersion = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsFullVersion", ex);
            }
            return isFullVersion;
        }

        /// <summary>
        /// Locks the same controls as DisableToolStripControl plus the add-to-evidence button, but
        /// the activate menu item stays as it is. This method does not marshal, so it must be
        /// called on the UI thread.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void DisableToolStripControlsWhileDeserialization()
        {
            try
            {

                toolStripButton_AddFile.Enabled = false;
                toolStripBtn_Export.Enabled = false;
                toolStripButton_AddToEvidenceList.Enabled = false;
                toolStripButtonActivate.Enabled = false;

                menuStrip1.Enabled = false;

                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableToolStripControlsWhileDeserialization", ex);
            }
        }


        /// <summary>
        /// Invoke target used by the scan worker to change a tree's selection on the UI thread.
        /// Setting SelectedNode raises the tree's selection events when the node changes.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SelectTreeNode(TreeView p_treeView, TreeNode p_treeNode)
        {
            try
            {
                p_treeView.SelectedNode = p_treeNode;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SelectTreeNode", ex);
            }
        }



        #endregion

        #region "Scan Events..."
        /// <summary>
        /// Runs the scan on the BackgroundWorker thread with the ScanParams passed as e.Argument.
        /// UI changes go through Invoke. The outcome is left in the scanned field for
        /// backgroundWorker_Scan_RunWorkerCompleted and CompleteScanWorker, and IsScanningGoingOn
        /// is reset in finally whatever happens.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void backgroundWorker_Scan_DoWork(object sender, DoWorkEventArgs e)
        {
            Stopwatch objScanTime = new Stopwatch();
            try
            {
                
                // scanned is cleared before anything else, so a scan that throws early reads as
                // failed to the completion handlers.
                MessageClass.IsScanningGoingOn = true;
                scanned = false;
                // The stop button is enabled before the other actions are locked, so the user can
                // still abort while they are disabled.
                EnableOrDisableToolSrtipButton(toolStripButton_StopScanning, true);
                DisableToolStripControl();
                object objScanArgs = e.Argument;

                // A null argument falls to the throw below; its catch re-enables the toolbar so
                // the form does not stay locked.
                if (objScanArgs != null)
                {
                    //Enable Scan ProgressBar 
                    this.Invoke(new HideOrShowStatusBarControls(this.EnableOrDisableStatusBarControl), toolStripProgressBar_Scan, toolStripStatus_Scan, true);
                    //progress change function
                    this.Invoke(new UpdateScanPercentage(this.SetScanProgressBarValue), toolStripProgressBar_Scan, toolStripStatus_Scan, 0);

                    //Retrieve Scan thread function arguments
                    ScanParams objScanParams = (ScanParams)objScanArgs;

                    //Select Root node of the folder tree
                    try
                    {
                        // Selecting the root of the folder tree can throw, for example when
                        // trvFolder has no nodes, so Nodes[0] is out of range. The empty catch
                        // lets the scan continue anyway.
                        this.Invoke(new SelectNode(this.SelectTreeNode), this.trvFolder, trvFolder.Nodes[0]);
                    }
                    catch (Exception)
                    {
                    }

                    //logging scanning begin time
                    string StartTime = DateTime.Now.ToString();
                    // The stopwatch covers only the Scan call and the code after it; it is stopped
                    // only on success, where the elapsed time is logged.
                    objScanTime.Start();

                    //Perform scan

                    scanned = m_objBusinessLogic.Scan(
                            MessageClass.str_SelectedFileType,
                            MessageClass.str_SelectedFilePath,
                            objScanParams
                            );

                    // Once Scan returns, successful or not, stopping no longer applies.
                    EnableOrDisableToolSrtipButton(toolStripButton_StopScanning, false);

                    // Failure path. When IsProcessStopped is set the alert is skipped, because the
                    // stop was requested rather than an error. Otherwise the message depends on
                    // whether a quick or an advance scan was selected.
                    if (scanned == false)
                    {
                        MailExaminer.Classes.MessageClass.IsScanningGoingOn = false;
                        if (!MailExaminer.Classes.MessageClass.IsProcessStopped)
                        {
                            if (MailExaminer.Classes.MessageClass.objSelectedScanType == MailExaminer.Classes.MessageClass.ScanType.Quick)
                            {
                                PrinoVex.Gadgets.Util.ShowAlert(
                                    MessageClass.str_CompanyName,
                                    MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_SCAN_ERROR,
                                    Choice.Okay,
                                    IconType.Warning);
                            }
                            else if (MailExaminer.Classes.MessageClass.objSelectedScanType == MailExaminer.Classes.MessageClass.ScanType.Advance)
                            {
                                PrinoVex.Gadgets.Util.ShowAlert(
                                    MessageClass.str_CompanyName,
                                    MessageClass.str_ProductName,
                                    MessageClass.constants.UTIL_MSG_SCAN_ERROR_FOR_ADVANCE_SCAN,
                                    Choice.Okay,
                                    IconType.Warning);
                            }
                        }

                        //check UI and Mapping table remove file entry
                        RemoveSourceFileFromTreeViewAndReaderMappingDT();

                        // The folder tree is re-enabled here because the completed handler does so
                        // only for quick scans.
                        EnableOrDisableTreeViewControl(trvFolder, true);
                    }
                    else
                    {
                        // Only a successful scan marks the case as changed since the last save.
                        MailExaminer.Classes.MessageClass.AreAnyChangesMadeSinceLastSave = true;

                        objScanTime.Stop();
                        //compute scanning end time
                        string EndTime = DateTime.Now.ToString();
                        // Elapsed seconds are truncated by the int cast, so 12.9 s is logged as
                        // 12.
                        m_objBusinessLogic.AddLog(MessageClass.i_CurrentCaseID, "Scanning completed in '" + (int)objScanTime.Elapsed.TotalSeconds + "' seconds.", StartTime, EndTime);
                    }
                }
                else
                {
                    // Caught just below, where the toolbar is re-enabled and the error logged.
                    throw new Exception("Scan parameters are null.");
                }
            }
            catch (Exception ex)
            {
                // A failed scan run leaves the toolbar usable again before the error is logged.
                EnableToolStripControl();
                m_objLogFile.LogError(CLASS_NAME, "backgroundWorker_Scan_DoWork", ex);
            }
            finally
            {
                // Runs on success, failure and exception alike, so the flag cannot stay set after
                // the worker ends.
                MailExaminer.Classes.MessageClass.IsScanningGoingOn = false;
            }

        }


        /// <summary>
        /// Undoes the registration of a file whose scan failed. It only acts when the current root
        /// node's text equals the file name of MessageClass.str_SelectedFilePath; for
        /// "C:\mail\box.pst" the root must read "box.pst". It then removes that file's nodes from
        /// the folder, evidence and search trees, lowers the file count and drops the
        /// reader-mapping entry.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RemoveSourceFileFromTreeViewAndReaderMappingDT()
        {
            try
            {
                if (m_RootNode != null)
                {
                    // Any error during the removal is swallowed by the inner catch, so a partial
                    // removal is not logged.
                    try
                    {
                        if (m_RootNode.Text == Path.GetFileName(MessageClass.str_SelectedFilePath))
                        {
                            //remove file from folderlist treeview
                            RemoveNodeFromTreeView(trvFolder, m_RootNode);
                            //remove rootnode of selected file nodes from evidence treeview
                            if (m_objEvidenceRootNode != null)
                            {
                                RemoveNodeFromTreeView(trvEvidence, m_objEvidenceRootNode);
                            }

                            if (m_objSearchRootNode != null)
                            {
                                RemoveNodeFromTreeView(trv_Search, m_objSearchRootNode);
                            }
                            //set files count
                            int totalFilesCount = GetTotalFilesCountFromUI();
                            // The count never goes below zero: 0 stays 0, while 3 becomes 2.
                            if (totalFilesCount > 0)
                            {
                                totalFilesCount--;
                            }
                            SetTotalFilesCountInUI(lblTotalFilesCountValue, totalFilesCount.ToString());
                            //entry in reader mapping table
                            m_objBusinessLogic.RemoveEntryFromReaderMappingDataTable(MessageClass.str_SelectedFilePath);

                            // Close Case is re-enabled only while the folder tree still holds at
                            // least one file node.
                            if (trvFolder != null && trvFolder.Nodes != null && trvFolder.Nodes.Count > 0)
                            {
                                this.Invoke(new EnableOrDiableToolStripMenuItem(this.EnableOrDisableToolStripMenuItem), closeCaseToolStripMenuItem, true);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveSourceFileFromTreeViewAndReaderMappingDT", ex);
            }
        }

        /// <summary>
        /// Sets one toolbar button's Enabled state from any thread, re-invoking itself on the UI
        /// thread when needed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void EnableOrDisableToolSrtipButton(ToolStripButton toolStripBtn, bool Enabled)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableToolStripButton(EnableOrDisableToolSrtipButton), toolStripBtn, Enabled);
                }
                else 
                {
                    toolStripBtn.Enabled = Enabled;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableToolSrtipButton", ex);
            }
        }


        /// <summary>
        /// Removes a node from a tree, marshalling to the UI thread. Nothing happens when the tree
        /// is null or empty or the node is null.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RemoveNodeFromTreeView(TreeView p_TreeView, TreeNode p_TreeNodeToRemove)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MailExaminer.Forms.OutlookView.RemoveTreeNodeDelegate(RemoveNodeFromTreeView), p_TreeView, p_TreeNodeToRemove);
                }
                else
                {
                    if (p_TreeView != null && p_TreeView.Nodes.Count > 0 && p_TreeNodeToRemove != null)
                    {
                        p_TreeNodeToRemove.Remove();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveNodeFromTreeView", ex);
            }
        }

        /// <summary>
        /// Shows or hides the scan progress bar and its status label together. The bar is reset to
        /// its Minimum on both show and hide, so each scan starts from the bottom. DoEvents makes
        /// the change paint at once; the method does not marshal, so callers use Invoke from the
        /// worker.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void EnableOrDisableStatusBarControl(ProgressBar toolStripProgressBar_Scan, Label toolStripStatus_Scan, bool p_Enabled)
        {
            try
            {
                toolStripProgressBar_Scan.Visible = p_Enabled;
                toolStripStatus_Scan.Visible = p_Enabled;
                toolStripProgressBar_Scan.Value = toolStripProgressBar_Scan.Minimum;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableStatusBarControl", ex);
            }
        }

        /// <summary>
        /// Makes the status label visible and sets its text, then repaints through DoEvents. It
        /// does not check InvokeRequired, so it must run on the UI thread or be invoked.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetScanLabel(ToolStripStatusLabel p_objStatusLabel, string p_text)
        {
            try
            {
                p_objStatusLabel.Visible = true;
                p_objStatusLabel.Text = p_text;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetScanLabel", ex);
            }
        }


        /// <summary>
        /// Progress is not reported through the BackgroundWorker event; the worker drives the
        /// status bar through SetScanProgressBarValue via Invoke instead.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void backgroundWorker_Scan_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Does the same completion work as the quick-scan path of
        /// backgroundWorker_Scan_RunWorkerCompleted, without the scan-type test and without
        /// re-enabling the folder tree. The success alert appears only when the scanned flag is
        /// true.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void CompleteScanWorker()
        {
            try
            {
                MailExaminer.Classes.MessageClass.IsScanningGoingOn = false;
                // The progress bar is forced to 100 only on success; a failed scan has already
                // shown its own alert in the worker.
                if (scanned == true)
                {
                    //Set progress bar to max
                    toolStripProgressBar_Scan.Value = 100;

                    //Show Success Message
                    string fileName = Path.GetFileName(MessageClass.str_SelectedFilePath);

                    // A scan that returned true after a user stop is reported as aborted rather
                    // than complete.
                    if (!MailExaminer.Classes.MessageClass.IsProcessStopped)
                    {
                        PrinoVex.Gadgets.Util.ShowAlert(
                                                            MessageClass.str_CompanyName,
                                                            MessageClass.str_ProductName,
                                                            MessageClass.constants.UTIL_MSG_FILE + " \"" + fileName + "\" " + MessageClass.constants.UTIL_MSG_SCAN_COMPLETE,
                                                            Choice.Okay,
                                                            IconType.Warning);
                    }
                    else
                    {
                        PrinoVex.Gadgets.Util.ShowAlert(
                                                            MessageClass.str_CompanyName,
                                                            MessageClass.str_ProductName,
                                                            MessageClass.constants.UTIL_MSG_SCANNING_OF_FILE + " \"" + fileName + "\" " + MessageClass.constants.UTIL_MSG_ABORTED_BY_USER,
                                                            Choice.Okay,
                                                            IconType.Warning);
                    }
                }

                EnableToolStripControl();
                // Hiding the status bar goes through Invoke, which also resets the bar's value to
                // its Minimum.
                this.Invoke(new HideOrShowStatusBarControls(this.EnableOrDisableStatusBarControl), toolStripProgressBar_Scan, toolStripStatus_Scan, false);
                treeView_Attachments.Update();
                treeView_Attachments.Refresh();

                trvFolder.Update();
                trvFolder.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "backgroundWorker1_RunWorkerCompleted", ex);
            }
        }

        /// <summary>
        /// Completion handler of the scan worker. The scanned flag set in
        /// backgroundWorker_Scan_DoWork decides whether a success or abort alert is shown. Controls
        /// are restored and the trees repainted.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void backgroundWorker_Scan_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This handler only does cleanup after a quick scan; an advance scan ends in
                // m_objBusinessLogic_eventRaiseScanComplete.
                if (MailExaminer.Classes.MessageClass.objSelectedScanType == MailExaminer.Classes.MessageClass.ScanType.Quick)
                {
                    MailExaminer.Classes.MessageClass.IsScanningGoingOn = false;

                    // scanned is false after a failed or thrown scan; in that case only the
                    // controls are restored, since the worker already alerted the user.
                    if (scanned == true)
                    {
                        //Set progress bar to max
                        toolStripProgressBar_Scan.Value = 100;

                        //Show Success Message
                        string fileName = Path.GetFileName(MessageClass.str_SelectedFilePath);

                        if (!MailExaminer.Classes.MessageClass.IsProcessStopped)
                        {
                            PrinoVex.Gadgets.Util.ShowAlert(
                                                             MessageClass.str_CompanyName,
                                                            MessageClass.str_ProductName,
                                                            MessageClass.constants.UTIL_MSG_FILE + " \"" + fileName + "\" " + MessageClass.constants.UTIL_MSG_SCAN_COMPLETE,
                                                             Choice.Okay,
                                                             IconType.Warning);
                        }
                        else
                        {
                            PrinoVex.Gadgets.Util.ShowAlert(
                                                             MessageClass.str_CompanyName,
                                                             MessageClass.str_ProductName,
                                                            MessageClass.constants.UTIL_MSG_SCANNING_OF_FILE + " \"" + fileName + "\" " + MessageClass.constants.UTIL_MSG_ABORTED_BY_USER,
                                                             Choice.Okay,
                                                             IconType.Warning);
                        }
                    }

                    EnableToolStripControl();
                    // The handler may run on or off the UI thread, so hiding the status bar is
                    // marshalled only when needed.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new HideOrShowStatusBarControls(this.EnableOrDisableStatusBarControl), toolStripProgressBar_Scan, toolStripStatus_Scan, false);
                    }
                    else
                    {
                        EnableOrDisableStatusBarControl(toolStripProgressBar_Scan, toolStripStatus_Scan, false);
                    }
                    // Both trees are forced to repaint so that nodes added during the scan show
                    // up.
                    treeView_Attachments.Update();
                    treeView_Attachments.Refresh();

                    trvFolder.Update();
                    trvFolder.Refresh();
                    // The folder tree is re-enabled after a quick scan whether it succeeded or not.
                    trvFolder.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "backgroundWorker1_RunWorkerCompleted", ex);
            }
        }

        #endregion
    }
}
