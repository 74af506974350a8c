/*
 * Handles menu, toolbar and tree events of the main form and hands almost all real work to the
 * shared m_objBusinessLogic instance. It covers loading review files into the evidence data,
 * cascading check states in the search tree, and blocking checks on folder nodes without counts.
 * It also resolves a selected contact folder for the contact list, applies and persists the UI
 * font, and exports the selected grid item. State crosses methods through MessageClass static
 * members: the current context, the export guard flag, the unsaved-changes flag, the font and
 * several paths. Every handler with a try block sends caught exceptions to the static logger built
 * in the static constructor instead of letting them reach the user.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Logger;
using TORTEZA.MailExaminerCommon;
using SYSLocalLibrary;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;
using CG.Controls.Grid;
using CG.Controls.NavigationBar;
using MailExaminer.Classes;
using MailExaminer.UserControls;
using MailExaminerManager.Classes;
using GalneVan;
using GalneVan.Tools.SysForm;
using GalneVan.Tools.SysTreeView;
using PrinoVex.Gadgets;
using Convert = System.Convert;

namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region Nested Types

        /// <summary>
        /// Static fields, so one set of mail settings is shared by every OutlookView and by any
        /// other code in the assembly that reads them. They stay null until something assigns them.
        /// </summary>
        internal static class MailSetting
        {
            internal static string SMTPServer;
            internal static string SenderEmailAddress;
            internal static string Password;
            internal static string Port;
        }

        /// <summary>
        /// Each member carries an explicit value, so the numbers stay 0 through 5 even if the
        /// members are reordered.
        /// </summary>
        internal enum TreeViewType
        {
            Mails = 0,
            Contacts = 1,
            Tasks = 2,
            Journal = 3,
            Calendar = 4,
            StickyNotes = 5,
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Delegate signatures for marshalling work onto the UI thread through Control.Invoke.
        /// Among the methods below, only EnableOrDiableToolStripMenuItem is used.
        /// </summary>
        private delegate void UpdateTreeNode(TreeNode p_objTreeNode, string NewText, BusinessLogic.TagValue p_objTagValue);
        private delegate void delegate_checkTreeNode(TreeNode p_treeNode, bool p_checkState);
        private delegate void UpdateAttachmentCategoryCount(TreeNode p_objTreeNode, string p_NewText);
        private delegate void LoadAttachmentTreeViewDelegate(SysTreeView treeView_Attachments, string SourceFilePath, string SelectedFileType);
        private delegate void UpdateScanPercentage(ProgressBar p_objProgressBar, Label p_objStatusLabel, int p_Percentage);
        private delegate void UpdateNodeTextDelegate(TreeNode objNode, string Text, BusinessLogic.TagValue objTagValue);
        private delegate void ExpandTreeNode(TreeNode p_TreeNode);
        private delegate void ExportStatus(WriterExportInfo p_objWriterExpInfo);
        private delegate void ExportComplete(WriterExportInfo p_objWriterExpInfo);
        private delegate void ExportDriveFullInfo();
        private delegate void RefreshCpuPercentageDelegate(string CpuPercent);
        private delegate void RemoveTreeNodeDelegate(TreeView p_TreeView, TreeNode p_TreeNodeToRemove);
        private delegate void EnableDisableAddFileNExportButton(bool p_bIsEnable);
        private delegate void UpdateDataGridView(DataGridView p_objDataGridView);
        private delegate void UpdateEvidenceTreeNode(TreeNode p_TreeNode, int StartIndex, bool ClearGridBeforeAddingEvidence, EvidenceList.evidenceTab objSelectedEvidenceType);
        private delegate void AddEvidenceComplition(int p_intTotalCount, int p_intCount, string CurrentContext);
        private delegate void UpdateLabelValue(Label lbl, string Text);
        private delegate void SetCursor(Cursor p_cursor);
        private delegate void AddNode(TreeNode parentNode, TreeNode ChildNode);
        private delegate void DisableToolStipControls();
        private delegate void EnableToolStripControls();
        private delegate void DisableExport();
        private delegate void EnableExport();
        private delegate void EnableOrDisableToolStripButton(ToolStripButton toolStripBtn, bool Enabled);
        private delegate void EnableOrDisableTreeViewDelegate(TreeView treeView, bool Enable);
        private delegate void HideOrShowStatusBarControls(ProgressBar p_objProgressBar, Label p_objStatusLabel, bool p_Enable);
        private delegate void Attach_TreeViewUpdate(TreeNode p_objNode);
        private delegate void UpdateJournalUI(object p_objJournal);
        private delegate void OnTreeViewFolderAfterSelect(object p_objSelectedNode);
        private delegate void SelectNode(TreeView p_treeView, TreeNode p_TreeNode);
        private delegate void EnableOrDiableToolStripMenuItem(ToolStripMenuItem p_MenuItem, bool Enabled);

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the type is first used, and creates the single logger that every
        /// handler here writes caught exceptions to. It is therefore ready before any instance
        /// constructor runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
static OutlookView()
        {
            m_objLogFile = new ExceptionLogger("");
        }

        #endregion

        #region Events

        /// <summary>
        /// To import review from .rew file created by Standalone Analytics Export
        /// </summary>
        /// <param name="sender">toolStripMenuItem1_Click</param>
        /// <param name="e">toolStripMenuItem1_Click</param>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void toolStripMenuItem_ImportReview_Click(object sender, EventArgs e)
        {
            // Steps, in order: pick a .rew file, deserialize it, merge it into the evidence table,
            // refresh the grids if needed, then mark unsaved changes and confirm. If
            // deserialization fails, the returned message is shown and the method returns before
            // anything is marked as changed. Any exception is only logged, with no alert.
            try
            {
                string strFilePath = string.Empty;
                string strMessage = null;
                OpenFileDialog objOpenFile = new OpenFileDialog();
                objOpenFile.Filter = "Review files (*.rew)|*.rew";
                objOpenFile.FilterIndex = 2;
                objOpenFile.RestoreDirectory = true;

                if (DialogResult.OK == objOpenFile.ShowDialog())
                {
                    strFilePath = objOpenFile.FileName;
                    // DeserializeReviewFile reports failure through its return value and puts the
                    // explanation in strMessage, which the error alert then shows.
                    if (!m_objBusinessLogic.DeserializeReviewFile(strFilePath, out strMessage))
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, strMessage, Choice.OK, IconType.Error);
                        return;
                    }

                    // Update evidences relating to the updated review data.
                    if (m_objBusinessLogic.UpdateEvidenceDTWithReviewedDT())
                    {
                        // Only update the grids if the current context is  exNavigationPanel_EvidenceList  else 
                        // it will be updated when it is selected by the user
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                        {
                            m_objEvidenceList.UpdateGridsWithReviewedFile();
                        }
                    }

                    // The unsaved-changes flag is set whenever deserialization succeeded, even if
                    // UpdateEvidenceDTWithReviewedDT returned false and no evidence row changed.
                    MessageClass.AreAnyChangesMadeSinceLastSave = true;
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Review file loaded successfully.", Choice.OK, IconType.Information);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the name toolStripMenuItem1_Click, not this handler's
                // own name.
                m_objLogFile.LogError(CLASS_NAME, "toolStripMenuItem1_Click", ex);
            }
        }

        /// <summary>
        /// Checking or unchecking a node pushes the same state to its direct children. Each
        /// assignment to Checked raises AfterCheck again for that child, so the change cascades
        /// through the whole subtree. Example: checking a root whose one child has two children of
        /// its own checks all three descendants, through three nested calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void trv_Search_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Checked)
                {
                    //if this node is disabled then set check box to false
                    if (e.Node.ForeColor == SystemColors.GrayText)
                    {
                        // A grayed node cannot stay checked. Setting it back to false raises
                        // AfterCheck once more with Checked false, and the else branch returns at
                        // its gray test, so the revert leaves the children alone.
                        e.Node.Checked = false;
                        return;
                    }

                    //checking all the child nodes individually
                    TreeNodeCollection allNodes = e.Node.Nodes;
                    foreach (TreeNode node in allNodes)
                    {
                        node.Checked = true;
                    }
                }
                else
                {
                    if (e.Node.ForeColor == SystemColors.GrayText)
                    {
                        return;
                    }
                    //unchecking all the child nodes if all unchecked
                    TreeNodeCollection allNodes = e.Node.Nodes;
                    // Children are cleared whenever this node is unchecked, whatever their
                    // previous states.
                    foreach (TreeNode node in allNodes)
                    {
                        node.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trv_Search_AfterCheck", ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// To Import Review
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void LoadReviewFile()
        {
            // Runs the same load-and-merge sequence as the Import Review menu handler, but takes
            // the path from GetReviewFileSharedLocationPath instead of a dialog. An empty or null
            // path means there is nothing to load. Unlike that handler, it shows no success alert
            // and does not set AreAnyChangesMadeSinceLastSave.
            try
            {
                string strMessage = null;
                string strFilePath = string.Empty;

                strFilePath = m_objBusinessLogic.GetReviewFileSharedLocationPath();

                if (string.IsNullOrEmpty(strFilePath))
                {
                    return;
                }

                if (!m_objBusinessLogic.DeserializeReviewFile(strFilePath, out strMessage))
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, strMessage, Choice.OK, IconType.Error);
                    return;
                }

                // Update evidences relating to the updated review data.
                if (m_objBusinessLogic.UpdateEvidenceDTWithReviewedDT())
                {
                    // Only update the grids if the current context is  exNavigationPanel_EvidenceList  else 
                    // it will be updated when it is selected by the user
                    if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                    {
                        m_objEvidenceList.UpdateGridsWithReviewedFile();
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "LoadReviewFile", ex);
            }
        }

        /// <summary>
        /// The toolbar Save button reuses the menu item's handler and passes on the same sender and
        /// event args.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void toolStripButton_SaveCase_Click(object sender, EventArgs e)
        {
            toolStrip_SaveCase_Click(sender, e);
        }

        /// <summary>
        /// Nothing stops unless the user answers Yes. The selected file path is what StopScanning
        /// receives as its identifier.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void toolStripButton_StopScanning_Click(object sender, EventArgs e)
        {
            // Stops the reader of the file being scanned, once the user confirms.
            if (Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_STOP_SCANNING, Choice.YesNo, IconType.Question) == DialogResult.Yes)
            {
                StopScanning(MessageClass.str_SelectedFilePath);
            }
        }

        /// <summary>
        /// Replaces the count suffix on a node's label with zero, and only when IsFolderCountShown
        /// accepts the node's Tag. Example: "Inbox (12)" becomes "Inbox (0)". The cut is made at
        /// the last '(', so "A (b) (7)" becomes "A (b) (0)".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void ResetTreeViewFolderCount(TreeNode p_objTreeNode)
        {
            try
            {
                if (m_objBusinessLogic.IsFolderCountShown(p_objTreeNode.Tag))
                {
                    string p_strTreeNodeText = p_objTreeNode.Text;
                    // Embedded null characters are removed before the search for '(' so they do
                    // not survive into the rebuilt label.
                    p_strTreeNodeText = p_strTreeNodeText.Replace("\0", "");
                    // If the text has no '(', LastIndexOf returns -1 and Substring throws. The
                    // catch logs it and the label keeps its old text.
                    string p_strTextWithoutFileCount = p_strTreeNodeText.Substring(0, p_strTreeNodeText.LastIndexOf('('));

                    p_strTextWithoutFileCount = p_strTextWithoutFileCount.Trim();

                    string p_strTextWithFileCount = p_strTextWithoutFileCount + " (0)";

                    p_objTreeNode.Text = p_strTextWithFileCount;
                    // DoEvents lets the form process pending messages, such as the repaint of the
                    // new label, before control returns.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetTreeViewFolderCount", ex);
            }
        }

        /// <summary>
        /// The argument is untyped. Null does nothing, a string is passed to StopProcess as the
        /// folder id, and any other type fails the cast and is only logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void StopScanning(object p_obj)
        {
            try
            {
                if (p_obj != null)
                {
                    string p_strFolderID = (string)p_obj;
                    m_objBusinessLogic.StopProcess(p_strFolderID);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopScanning", ex);
            }
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void lblTotalFilesCountValue_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// New Case is enabled only while the folder tree has no root nodes. Once anything is
        /// loaded, a new case cannot be started from this menu.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void fileToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (trvFolder.Nodes.Count > 0)
                {
                    Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), newCaseToolStripMenuItem, false);
                }
                else
                {
                    Invoke(new EnableOrDiableToolStripMenuItem(EnableOrDisableToolStripMenuItem), newCaseToolStripMenuItem, true);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "fileToolStripMenuItem1_Click", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void monitorCPU_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the font to Segoe UI 8.75 pt regular. It then runs the same steps as the font
        /// dialog handler: restyle the controls, publish the font, persist it and confirm.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void applyDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_font = new Font("Segoe UI", (float)8.75, FontStyle.Regular);
                m_objBusinessLogic.SetFont(m_font, Controls);
                MessageClass.m_font = m_font;
                m_objBusinessLogic.SaveAppliedFont(m_font);
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_FONT_APPLIED_SUCCESSFULLY, Choice.OK, IconType.Information);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "applyDefaultToolStripMenuItem_Click", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void changeFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                // Both menus are closed first so their drop-downs are not left open behind the
                // modal font dialog.
                fontToolStripMenuItem.HideDropDown();
                optionsToolStripMenuItem.HideDropDown();

                FontDialog fontDialogObj = new FontDialog();
                // Caps the sizes the dialog offers at 14 points.
                fontDialogObj.MaxSize = 14;

                fontDialogObj.ShowEffects = false;

                // Sets the font dialog box with the previously selected font. If any exception is raised during the 
                // deserialization, the dialog box will retain its previous font.
                Font prevFont = m_objBusinessLogic.DeserializeFont(MessageClass.str_AppDestinationPathWithoutCase.TrimEnd('\\') + "\\" + MessageClass.str_Serialized_FontFileName);
                // A null result leaves the dialog on its default font.
                if (prevFont != null)
                    fontDialogObj.Font = prevFont;

                // Show FontDialog Box
                DialogResult objResult = fontDialogObj.ShowDialog();


                // Cancelling the dialog changes nothing.
                if (objResult == DialogResult.OK)
                {
                    try
                    {
                        // get Values from form
                        m_font = fontDialogObj.Font;

                        // The controls are restyled first, then the font is published in
                        // MessageClass.m_font for other code that reads it, then it is persisted.
                        // A failure part way is logged and skips the remaining steps and the
                        // success alert.
                        m_objBusinessLogic.SetFont(m_font, Controls);

                        MessageClass.m_font = m_font;

                        //Save the selected font
                        m_objBusinessLogic.SaveAppliedFont(m_font);
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_FONT_APPLIED_SUCCESSFULLY, Choice.OK, IconType.Information);
                    }
                    catch (Exception ex)
                    {
                        // Both catches log under the name fontToolStripMenuItem_Click, not this
                        // handler's name, so search the log for that string.
                        m_objLogFile.LogError(CLASS_NAME, "fontToolStripMenuItem_Click", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "fontToolStripMenuItem_Click", ex);
            }


        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void toolStripButton_AddToEvidenceList_MouseHover(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void toolStripBtn_Export_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This function is called before a node is checked or unchecked.
        /// Prevent the nodes to check, if the count is not shown.
        /// </summary>
        /// <param name="sender">Contains a reference to the control/object.</param>
        /// <param name="e">Event data.</param>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void trvFolder_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            BusinessLogic.NodeDetails objNodeDetails = null;

            try
            {
                // A check is blocked only when the Tag chain of TagValue and then NodeDetails
                // exists and isCountShown is false. A null Tag or a null inner Tag lets the check
                // go ahead. A Tag of any other type makes the cast throw; that is logged and the
                // check is not cancelled.
                if (e.Node.Tag != null)
                {
                    if (((BusinessLogic.TagValue)e.Node.Tag).Tag != null)
                    {
                        objNodeDetails = (BusinessLogic.NodeDetails)((BusinessLogic.TagValue)e.Node.Tag).Tag;
                        if (objNodeDetails.isCountShown == false)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvFolder_BeforeCheck", ex);
            }
        }

        /// <summary>
        /// Reacts only to selections made by mouse or keyboard, not programmatic ones, and ignores
        /// grayed nodes. The tree is disabled while the selection is resolved. The finally block
        /// re-enables it on every path, including exceptions and ignored selections.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void trv_Contact_AfterSelect(object sender, TreeViewEventArgs e)
        {
            string strMethodName = "trv_Contact_AfterSelect";
            string p_strUniqueFolderId = string.Empty;
            TreeNode p_objTreeNode = null;
            Folder p_objFolder = null;
            BusinessLogic.NodeDetails p_objNodeDetails = null;
            BusinessLogic.TagValue p_objTag = null;
            try
            {
                if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
                {
                    if (e.Node.ForeColor != SystemColors.GrayText)
                    {
                        EnableOrDisableTreeView(trv_Contact, false);
                        p_objTreeNode = e.Node;
                        p_objTag = new BusinessLogic.TagValue();
                        if (p_objTreeNode.Tag != null)
                        {
                            // Each level is unwrapped only after comparing simple type names, so
                            // each cast runs only when the name matches: first TagValue, then
                            // NodeDetails, then Folder. The newly created instances serve only to
                            // supply those names, or are replaced by the cast.
                            if (p_objTag.GetType().Name.Equals(p_objTreeNode.Tag.GetType().Name))
                            {
                                p_objTag = (BusinessLogic.TagValue)p_objTreeNode.Tag;
                                p_objNodeDetails = new BusinessLogic.NodeDetails();

                                if (p_objTag.Tag != null)
                                {
                                    if (p_objNodeDetails.GetType().Name.Equals(p_objTag.Tag.GetType().Name))
                                    {
                                        p_objNodeDetails = (BusinessLogic.NodeDetails)p_objTag.Tag;
                                        p_objFolder = new Folder();
                                        if (p_objNodeDetails.Tag != null)
                                        {
                                            if (p_objNodeDetails.Tag.GetType().Name.Equals(p_objFolder.GetType().Name))
                                            {
                                                p_objFolder = (Folder)p_objNodeDetails.Tag;
                                                if (p_objFolder != null)
                                                {
                                                    // Only folders whose type is Contact supply an id.
                                                    // Other folder types fall through to the empty-id
                                                    // call below.
                                                    if (p_objFolder.m_objFolderID.m_FolderType == (short)FolderType.Contact)
                                                    {
                                                        p_strUniqueFolderId = p_objFolder.m_objFolderID.GetUniqueFolderID();
                                                        m_objContactList.SetContactOfSelectedFolder(p_strUniqueFolderId);
                                                    }

                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        // When nothing was resolved, the contact list is still told about the
                        // selection, with an empty id.
                        if (string.IsNullOrEmpty(p_strUniqueFolderId))
                        {
                            m_objContactList.SetContactOfSelectedFolder(p_strUniqueFolderId);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            finally
            {
                p_objFolder = null;
                p_objTreeNode = null;
                p_strUniqueFolderId = null;
                p_objNodeDetails = null;
                p_objTag = null;
                EnableOrDisableTreeView(trv_Contact, true);
            }
        }

        /// <summary>
        /// Exports the row selected in the contacts or evidence grid. The user picks a destination
        /// type and options, and the writer DLL for that type is loaded unless the type is EML. The
        /// item is then queued in m_dicExpSingleMail under its folder id, the export is started,
        /// and its progress dialog is shown modally.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal void ExportSingleItem(exportType p_objExprtType)
        {
            string p_strExportType = string.Empty; //export type gives display name ,eg: EML
            string p_strExtension = string.Empty;
            ExportArguments p_objExportArguments = null;
            ExportOptions p_objExportOptions = null;
            ArrayList p_objListExportTypes = null;
            ArrayList p_objListNamingConvention = null;
            DataRow p_objPrefileRow = null;
            ContactID p_objContactID = null;
            string p_exportTypeDLLName = null;
            string p_exportTypeCategory = null;
            try
            {
                // ExportFlag is a process-wide guard set before any dialog opens. This method
                // clears it only on cancel, on a missing DLL name, or when an exception is caught.
                if (MessageClass.ExportFlag) //Will not allow the new export if the export is already in progress.
                    return;

                MessageClass.ExportFlag = true;

                // The report table and the per-folder queue are emptied first so results from an
                // earlier export do not mix with this one.
                m_objBusinessLogic.m_objExportReportDt.Rows.Clear();
                p_objListExportTypes = m_objBusinessLogic.GetDestinationTypes();
                p_objListNamingConvention = m_objBusinessLogic.GetNamingConventions();
                p_objExportOptions = new ExportOptions(m_objBusinessLogic, m_font, m_objSYSLocal);
                p_objExportOptions.FillListViewWithSupportedDestinationTypes(p_objListExportTypes);
                p_objExportOptions.FillNamingConventions(p_objListNamingConvention);
                p_objExportOptions.ShowDialog();

                if (p_objExportOptions.m_blCanceled)//cancel button click
                {
                    MessageClass.ExportFlag = false;
                    return;
                }

                p_strExportType = p_objExportOptions.m_strSelectedExportType;
                MessageClass.str_SelectedDestFileType = p_strExportType;

                p_strExtension = m_objBusinessLogic.GetSelectedExportTypeExtension(p_strExportType);

                string p_strDLLName = m_objBusinessLogic.GetDllNameAndCategoryForWriterFromXmlFile(MessageClass.str_SelectedDestFileType, out p_exportTypeDLLName, out p_exportTypeCategory, out bool isDeletedItemPresent);

                string dllPath = null;

                // An empty DLL name is treated as an error: it is logged, the user sees the
                // error-opening-file message, and the guard is cleared before returning.
                if (!string.IsNullOrEmpty(p_strDLLName))
                {
                    // The suffix check ignores case, so "Writer" becomes "Writer.dll" while
                    // "Writer.DLL" is kept as is.
                    if (!p_strDLLName.ToLower().EndsWith(".dll"))
                    {
                        p_strDLLName = p_strDLLName + ".dll";
                    }

                    dllPath = MessageClass.str_DynamicDllsPath + "\\" + p_strDLLName;

                    // EML needs no writer instance. Every other type gets one created from
                    // dllPath, with a fresh CreateWriterParams as its only argument.
                    if (p_strExportType != "EML")
                    {
                        object[] inputParameters = new object[1];
                        CreateWriterParams paramters = new CreateWriterParams();
                        inputParameters[0] = paramters;
                        m_objBusinessLogic.CreateInstance(p_objExportOptions.m_strSelectedExportType, dllPath, MessageClass.str_WriterXmlFilePath, p_exportTypeCategory, inputParameters);
                    }
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, "ExportSingleItem", "Unable to retrieve dllName");
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_OPENING_FILE, Choice.OK, IconType.Information);
                    MessageClass.ExportFlag = false;
                    return;
                }

                m_objBusinessLogic.m_dicExpSingleMail.Clear();
                MailExaminerManager.Classes.Message.ExportValue objExportValue = null;
                p_objExportArguments = new ExportArguments();
                p_objExportArguments.ExportType = p_objExportOptions.m_strSelectedExportType;
                p_objExportArguments.Destination = p_objExportOptions.m_strDestPath;
                p_objExportArguments.Extension = p_strExtension;
                p_objExportArguments.MergeExportedFiles = p_objExportOptions.MergeExportedFiles;
                p_objExportArguments.NamingConvention = p_objExportOptions.m_strNamingConvention;
                p_objExportArguments.MaintainFolderHierarchy = p_objExportOptions.MaintainFolderHirarchy;
                p_objExportArguments.CreatePrinoVexFolder = p_objExportOptions.CreatePrinoVexFolder;
                p_objExportArguments.TempStoragePath = MessageClass.str_AppDestinationPath;
                p_objExportArguments.exportItemType = p_objExprtType;
                // The progress dialog is created before ExportSinglegenericItem is called. It is
                // shown modally only after that call returns and the stop handler is attached.
                m_objBusinessLogic.m_objExpPrg = new ExportProgress(m_objSYSLocal, m_font, m_objBusinessLogic);

                // Only EmailInGrid queues an item. For any other value the arguments go out with
                // nothing queued by this method.
                switch (p_objExprtType)
                {
                    //for context menu of evidence grid, 
                    case exportType.EmailInGrid:
                        p_objExportArguments.ExportItem = "contact";
                        // The row comes from the Contacts or Evidence List panel; on any other
                        // panel it stays null.
                        switch (exNavigationBar.SelectedPanel.Name)
                        {
                            case "exNavigationPanel_Contacts":
                                p_objPrefileRow = m_objContactList.GetSelectedRow();
                                break;
                            case "exNavigationPanel_EvidenceList":
                                p_objPrefileRow = m_objEvidenceList.getCurrentSelectedRow();
                                break;
                            default:
                                break;
                        }

                        // On every panel except Search, the row's ContactID is queued. If no row
                        // was obtained, indexing it throws, and the catch logs the error and
                        // clears ExportFlag.
                        if (exNavigationBar.SelectedPanel.Name != "exNavigationPanel_Search")
                        {
                            p_objContactID = (ContactID)p_objPrefileRow["ContactID"];
                            // Items are grouped by folder id. An existing entry gets the contact
                            // appended to its MailIdList; otherwise a new ExportValue is created
                            // for that folder with the contact as its first id.
                            if (m_objBusinessLogic.m_dicExpSingleMail.ContainsKey(p_objContactID.m_objFolderID.m_strFolderID))
                            {
                                objExportValue = m_objBusinessLogic.m_dicExpSingleMail[p_objContactID.m_objFolderID.m_strFolderID];
                                objExportValue.MailIdList.Add(p_objContactID);
                            }
                            else
                            {
                                objExportValue = new MailExaminerManager.Classes.Message.ExportValue();
                                objExportValue.FolderID = p_objContactID.m_objFolderID;
                                objExportValue.MailIdList = new ArrayList();
                                objExportValue.ExportType = exportType.EmailInGrid;
                                objExportValue.MailIdList.Add(p_objContactID);
                                m_objBusinessLogic.m_dicExpSingleMail.Add(p_objContactID.m_objFolderID.m_strFolderID, objExportValue);
                            }
                        }
                        break;
                }

                m_objBusinessLogic.ExportSinglegenericItem(p_objExportArguments);

                m_objBusinessLogic.m_objExpPrg.label_Destination.Text = "Destination : " + p_objExportArguments.Destination;
                m_objBusinessLogic.m_objExpPrg.eStopExport += new ExportProgress.StopExport(m_objExpPrg_eStopExport);
                m_objBusinessLogic.m_objExpPrg.ShowDialog();
            }
            catch (Exception ex)
            {
                // Clearing the guard here lets a later export start after a failure.
                m_objLogFile.LogError(CLASS_NAME, "ExportSingleItem", ex);
                MessageClass.ExportFlag = false;
            }
            finally
            {
                p_strExportType = null;
                p_strExtension = null;
                p_objExportArguments = null;
                p_objExportOptions = null;
                p_objListExportTypes = null;
                p_objListNamingConvention = null;
                p_objPrefileRow = null;
                p_objContactID = null;
                p_exportTypeDLLName = null;
                p_exportTypeCategory = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void exNavigationPanel_Contacts_Click(object sender, EventArgs e)
        {
        }
    }
}
