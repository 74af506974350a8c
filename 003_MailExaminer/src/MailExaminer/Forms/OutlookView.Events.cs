/*
 * Handles callbacks from the business logic and the evidence list to keep the main view in step
 * with background work: it localizes captions, advances the scan progress bar, shows or hides a
 * loading indicator, and builds tree nodes as files and mailboxes are deserialized. Several
 * handlers check InvokeRequired and re-enter through Invoke, so control updates run on the UI
 * thread. When a file is deserialized, it gets an evidence subtree whose children are added as
 * Mail, Attachment, Contacts. updateEvidenceTreeNode later reaches those children by position.
 * Folder item counts are refreshed from the business object's folder-ID dictionary, and most
 * handlers log exceptions instead of propagating them.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Security.Permissions;

using AxDSOFramer;

using log4net;


using GalneVan.Tools.SysForm;


using TORTEZA.SysMessagingItems;

using MailExaminer.Classes;
using MailExaminer.Forms;
using MailExaminer.UserControls;

using System.Data.SqlClient;
using log4net.Repository.Hierarchy;
using log4net.Appender;

namespace MailExaminer.Forms
{
    public partial class OutlookView
    {
        /// <summary>
        /// Initilize Localization Strings for all ui controls from database based on the set language.
        /// </summary>
        private void initLocalizationStrings()
        {
            // Every caption is looked up with the currently selected language, so calling this
            // again after the language changes relabels the whole form.
            Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_CAPTION_FORMHEADER", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            // Menu item captions come first; several of these keys are reused for the matching
            // toolbar buttons further down.
            fileToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_FILE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            newCaseToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            openCaseToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            saveCaseToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            closeCaseToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_CLOSECASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            addFileToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            ImportReviewtoolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_IMPORTREVIEWFILE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);                        

            recentCasesToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            exitToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            optionsToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPTIONS", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            fontToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_FONT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            changeFontToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_CHANGE_FONT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            applyDefaultToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_SET_DEFAULT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            languageToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            mailSettingsToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_MAILSETTING", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            hToolStripMenuItem.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELP", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            aboutUSToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_ABOUTUS", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            helpContentsToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELPCONTENT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            activateProductToolStripMenuItem1.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            // The toolbar buttons reuse the menu keys (NEWCASE, OPENCASE, SAVECASE, ADDFILE,
            // ACTIVATEPRODUCT, EXIT), so changing one of those strings changes both the menu item
            // and the button.
            toolStripButton_NewCase.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButton_OpenCase.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButton_SaveCase.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButton_AddFile.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            // Export and Add-to-evidence have no menu counterpart here, so they use their own
            // TOOLSTRIPMENUBUTTON keys.
            toolStripBtn_Export.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButton_AddToEvidenceList.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_ADDTOEVIDENCE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButtonActivate.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripButtonExit.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            // Tooltips use separate TOOLTIP_MSG keys, so the hover text can differ from the button
            // caption.
            toolStripButton_AddToEvidenceList.ToolTipText = m_objSYSLocal.GetString("TOOLTIP_MSG_ADD_TO_EVIDENCE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            toolStripBtn_Export.ToolTipText = m_objSYSLocal.GetString("TOOLTIP_MSG_EXPORT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            // Navigation panel headers are localized like the menus;
            // m_objEvidenceList_IsEvidenceViewEvent compares panel Name, not Text, so translating
            // these does not affect that check.
            exNavigationPanel_Mails.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_NAVIGATIONPANEL_MAILS", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            exNavigationPanel_EvidenceList.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_NAVIGATIONPANEL_EVIDENCE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            exNavigationPanel_Search.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_NAVIGATIONPANEL_SEARCH", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            exNavigationPanel_Attachments.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_NAVIGATIONPANEL_ATTACHMENTS", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            exNavigationPanel_Contacts.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_NAVIGATIONPANEL_CONTACTS", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            // These set the label captions only; the count values are written into
            // lblTotalFilesCountValue by SetTotalFilesCountInUI.
            lblTotalFilesCount.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_FILECOUNT", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            lblSelectedFile.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SELECTEDFILE", MailExaminer.Classes.MessageClass.str_SelectedLanguage);

            lblIndexingPercentage.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_INDEXING", MailExaminer.Classes.MessageClass.str_SelectedLanguage);
        }

        /// <summary>
        /// This event marks an advance scan as completed in the status strip
        /// and completes the scan worker.
        /// </summary>
        private void m_objBusinessLogic_eventRaiseScanComplete()
        {
            // When raised off the UI thread, the handler re-queues itself through the synchronous
            // Invoke and returns, so the body below only ever runs on the UI thread and the
            // raising thread waits for it.
            if (InvokeRequired)
            {
                Invoke(new MailExaminer.Classes.BusinessLogic.RaiseScanComplete(m_objBusinessLogic_eventRaiseScanComplete));
                return;
            }
            try
            {
                // Only an advance scan is finalized here; for any other scan type this handler
                // leaves the progress bar and status text unchanged.
                if (MessageClass.objSelectedScanType == MessageClass.ScanType.Advance)
                {
                    #region Advance Scan Completed
                    // Forcing the value to 100 covers the case where the increments from
                    // m_objBusinessLogic_eventUpdateUIDequePercentage stopped short, because that
                    // handler drops any step that would overshoot 100.
                    toolStripProgressBar_Scan.Value = 100;
                    // If the localization object is null, the bar still reaches 100 but the status
                    // text keeps its previous wording.
                    if (m_objSYSLocal != null)
                        toolStripStatus_Scan.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SCANSTATUSCOMPLETED", MessageClass.str_SelectedLanguage);
                    // The status strip is set to complete before the worker is completed, so the
                    // UI already shows the final state when CompleteScanWorker runs.
                    CompleteScanWorker();
                    // Pumps pending window messages so the bar and label repaint before control
                    // returns to the business logic.
                    Application.DoEvents();
                    #endregion
                }
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eventRaiseScanComplete", Ex);
            }
        }

        /// <summary>
        /// after advance scan is done we need to show the count in the folder items.
        /// </summary>
        /// <param name="SourceFilePath"></param>
        private void SetFolderCountAfterAdvanceScan(string SourceFilePath)
        {
            try
            {
                // A null or empty path skips both update passes, but the try block still reaches
                // the reset of AllFolderIDsOfAdvanceScan at the end. If an exception is thrown
                // before that point, the reset is skipped and the old IDs remain for the next
                // call.
                if (!string.IsNullOrEmpty(SourceFilePath))
                {
                    // Keys of this dictionary are folder IDs, and FindTreeNodeByPath uses them as
                    // paths into trvFolder to locate the folder's node.
                    Dictionary<string, FolderItemsDataSource> folderIdAndItemsHashTable = m_objBusinessLogic.GetFolderIDAndDSDictionary(SourceFilePath);
                    if (folderIdAndItemsHashTable != null && folderIdAndItemsHashTable.Count > 0)
                    {
                        TreeNode treeNodeFolder;
                        foreach (KeyValuePair<string, FolderItemsDataSource> readerItems in folderIdAndItemsHashTable)
                        {
                            // A key with no matching node in trvFolder yields null and is simply
                            // skipped.
                            treeNodeFolder = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, readerItems.Key, true);

                            if (treeNodeFolder != null)
                            {
                                UpdateCountOnFolderItemsCompleted(treeNodeFolder);
                            }
                        }

                        // The second pass covers folder IDs gathered during the advance scan that
                        // have no entry in the dictionary. IDs that the first loop already
                        // refreshed are excluded, so no folder is updated twice.
                        if (AllFolderIDsOfAdvanceScan != null && AllFolderIDsOfAdvanceScan.Count > 0)
                        {
                            for (int counter = 0; counter < AllFolderIDsOfAdvanceScan.Count; counter++)
                            {
                                // Entries of the ArrayList are objects and are matched against
                                // dictionary keys by ToString(). For example, with recorded IDs
                                // "A" and "B" and a dictionary holding only "A", just "B" is
                                // refreshed here; null entries are skipped.
                                if (AllFolderIDsOfAdvanceScan[counter] != null &&
                                    folderIdAndItemsHashTable.ContainsKey(AllFolderIDsOfAdvanceScan[counter].ToString()) == false)
                                {
                                    treeNodeFolder = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, AllFolderIDsOfAdvanceScan[counter].ToString(), true);
                                    if (treeNodeFolder != null)
                                    {
                                        UpdateCountOnFolderItemsCompleted(treeNodeFolder);
                                    }
                                }
                            }
                        }

                    }
                    //This is the case when folder is added to case but sourcefile is not added, 
                    //so below code implements to update the empty folders also in the Tree View.
                    else if (AllFolderIDsOfAdvanceScan != null && AllFolderIDsOfAdvanceScan.Count > 0 )
                    {
                        // This is the same walk as the second pass above, but without the
                        // ContainsKey filter, because there are no dictionary keys to exclude.
                        for (int counter = 0; counter < AllFolderIDsOfAdvanceScan.Count; counter++)
                        {
                            if (AllFolderIDsOfAdvanceScan[counter] != null)
                            {
                                TreeNode treeNodeFolder = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, AllFolderIDsOfAdvanceScan[counter].ToString(), true);
                                if (treeNodeFolder != null)
                                {
                                    UpdateCountOnFolderItemsCompleted(treeNodeFolder);
                                }
                            }
                        }
                    }
                }

                //Re-initializing the Array List of all folder IDs.
                AllFolderIDsOfAdvanceScan = new ArrayList();

            }
            catch (Exception Ex)
            {
                // Errors are logged and swallowed, so a caller cannot tell whether the folder
                // counts were refreshed.
                m_objLogFile.LogError(CLASS_NAME, "SetFolderCountAfterAdvanceScan", Ex);
            }
        }

        /// <summary>
        /// after deserialization is done we need to show the count in the folder items.
        /// </summary>
        /// <param name="SourceFilePath"></param>
        private void SetFolderCountAfterDeserialization(string SourceFilePath)
        {
            try
            {
                // Unlike the advance-scan version, this only walks the dictionary's folders, uses
                // UpdateCountOnDeserialize, and never reads or resets AllFolderIDsOfAdvanceScan.
                if (!string.IsNullOrEmpty(SourceFilePath))
                {
                    // The same folder-ID dictionary as the advance-scan path; an empty or null
                    // result leaves the tree untouched.
                    Dictionary<string, FolderItemsDataSource> folderIdAndItemsHashTable = m_objBusinessLogic.GetFolderIDAndDSDictionary(SourceFilePath);
                    if (folderIdAndItemsHashTable != null && folderIdAndItemsHashTable.Count > 0)
                    {
                        TreeNode treeNodeFolder;
                        foreach (KeyValuePair<string, FolderItemsDataSource> readerItems in folderIdAndItemsHashTable)
                        {
                            // Folder IDs with no node in trvFolder are ignored.
                            treeNodeFolder = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, readerItems.Key, true);

                            if (treeNodeFolder != null)
                            {
                                UpdateCountOnDeserialize(treeNodeFolder);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetFolderCountAfterDeserialization", Ex);
            }
        }


        /// <summary>
        /// Update UI progress bar to show the dequing status.
        /// </summary>
        /// <param name="p_Percentage"></param>
        private void m_objBusinessLogic_eventUpdateUIDequePercentage(int p_Percentage)
        {
            // The percentage is boxed into an object array so the delegate can be re-invoked with
            // the same argument on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MailExaminer.Classes.BusinessLogic.UpdateUIDequePercentage(m_objBusinessLogic_eventUpdateUIDequePercentage), new object[] { p_Percentage });
                return;
            }
            try
            {
                // p_Percentage is an increment added to the current bar value, not an absolute
                // position. Values above 100 are ignored.
                if (p_Percentage <= 100)
                {
                    // A step that would overshoot is dropped entirely rather than clamped. From
                    // 95, a step of 10 gives 105 and the bar stays at 95; a step of 5 gives
                    // exactly 100.
                    int Value = toolStripProgressBar_Scan.Value + p_Percentage;
                    if (Value <= 100)
                    {
                        toolStripProgressBar_Scan.Value += p_Percentage;
                    }
                }
                // At exactly 100 the completed text is shown. Otherwise the text is the number
                // plus a localized suffix, e.g. a value of 40 gives "40% " followed by the
                // scan-status string.
                if (toolStripProgressBar_Scan.Value == 100)
                {
                    if (m_objSYSLocal != null)
                        toolStripStatus_Scan.Text = m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SCANSTATUSCOMPLETED", MessageClass.str_SelectedLanguage);
                }
                else if (m_objSYSLocal != null)
                {
                    toolStripStatus_Scan.Text = toolStripProgressBar_Scan.Value + "% " + m_objSYSLocal.GetString("OUTLOOKVIEWFORM_LABEL_SCANSTATUS", MessageClass.str_SelectedLanguage);
                }
                // Pumps messages so each increment repaints immediately while the dequeue
                // continues.
                Application.DoEvents();
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eventUpdateUIDequePercentage", Ex);
            }
        }

        /// <summary>
        /// Export Checked Items event from Evidence list form.
        /// </summary>
        private void m_objEvidenceList_e_ExportCheckedItems()
        {
            // Reuses the toolbar export click handler, passing null for both sender and event
            // args, so exporting from the evidence list runs the same path as the Export button.
            toolStripBtn_Export_Click(null, null);
        }


        /// <summary>
        /// Thi function wil be rasised to enable the stripwhile loading anyone
        /// </summary>
        private void m_objBusinessLogic_EnableLoadingToolStrip()
        {
            // The outer try covers the Invoke call and the inner one covers the control updates;
            // both log under the same method name.
            try
            {
                if (InvokeRequired)
                {
                    // Re-enters through the parameterless EnableToolStripControls delegate when
                    // called from a non-UI thread.
                    Invoke(new EnableToolStripControls(m_objBusinessLogic_EnableLoadingToolStrip));
                    return;
                }
                else
                {
                    try
                    {
                        // The loading item is made visible by giving its text a contrasting
                        // colour. The disable handler hides it by matching the text to
                        // toolStrip1's background instead of hiding the item.
                        toolStripProgressLoading.ForeColor = Color.MidnightBlue;
                        mgr_loadingCircle.Enabled = true;
                        mgr_loadingCircle.Visible = true;
                        mgr_loadingCircle.Active = true;
                        // The circle is enabled, made visible and activated together; the disable
                        // handler reverses all three.
                        mgr_loadingCircle.Color = Color.CornflowerBlue;
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_EnableLoadingToolStrip", Ex);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_EnableLoadingToolStrip", Ex);
            }
        }

        /// <summary>
        /// This function raised to disable the mgr_loadingCircle while drequing
        /// </summary>
        private void m_objBusinessLogic_DisableLoadingToolStrip()
        {
            try
            {
                if (InvokeRequired)
                {
                    // Marshals through the DisableToolStipControls delegate, mirroring the enable
                    // handler.
                    Invoke(new DisableToolStipControls(m_objBusinessLogic_DisableLoadingToolStrip));
                    return;
                }
                else
                {
                    try
                    {
                        // The reverse of m_objBusinessLogic_EnableLoadingToolStrip: the circle is
                        // stopped and hidden, and the loading text is blended into the strip
                        // background.
                        mgr_loadingCircle.Enabled = false;
                        mgr_loadingCircle.Visible = false;
                        mgr_loadingCircle.Active = false;
                        toolStripProgressLoading.ForeColor = toolStrip1.BackColor;
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_DisableLoadingToolStrip", Ex);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_DisableLoadingToolStrip", Ex);
            }
        }

        /// <summary>
        /// Single File is Deserialized, Load the list for that file.
        /// </summary>
        /// <param name="SourceFilePath">Source File path of the file deserialized.</param>
        /// <param name="SelectedFileType">Selected File Type of the File.</param>
        private void m_objBusinessLogic_SingleFileDeserialized(string SourceFilePath, string SelectedFileType)
        {
            // The reader GUID is fetched before the try block, so an exception from this lookup is
            // not logged by this handler and propagates to whoever raised the event.
            string strReaderGUID = m_objBusinessLogic.GetReaderGUID(SourceFilePath);

            try
            {
                // The counter is incremented before any node is built. If a later step fails, the
                // file is still counted, but the total label is not refreshed.
                m_TotalSourceFilesInCaseCounter++;

                // Create evidence tree node
                m_RootNode = null;
                // Clearing the file-level roots makes the next
                // m_objBusinessLogic_MailboxFoundAfterDeserialize call build new roots in the
                // mail, search and contact trees, instead of attaching to the previous file's
                // roots.
                m_objSearchRootNode = null;
                m_objContactRootNode = null;

                // The evidence root shows only the file name without its directory. Its icon
                // depends on the file type, and unlike the children, no SelectedImageIndex is set.
                m_objEvidenceRootNode = new TreeNode(Path.GetFileName(SourceFilePath));
                m_objEvidenceRootNode.ImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(SelectedFileType);
                AddNodeToTreeView(m_objEvidenceCaseNode, m_objEvidenceRootNode);
                // The root's tag carries the reader GUID with a null tab name, while each child
                // below carries the same GUID plus its tab name. The GUID is looked up again here
                // rather than taken from strReaderGUID.
                assignEvidenceTreeNodeTag(m_objEvidenceRootNode, m_objBusinessLogic.GetReaderGUID(SourceFilePath), null);

                // Create evidence Mail sub node
                TreeNode m_objEvidenceMailNode = new TreeNode(MessageClass.constants.EvidenceListConstants.MailTabName);
                // The Mail child is added first. updateEvidenceTreeNode reaches the three children
                // by position 0, 1 and 2 (Mail, Attachment, Contacts), so this order of additions
                // must be kept.
                m_objEvidenceMailNode.ImageIndex = 18;
                m_objEvidenceMailNode.SelectedImageIndex = 18;
                AddNodeToTreeView(m_objEvidenceRootNode, m_objEvidenceMailNode);
                assignEvidenceTreeNodeTag(m_objEvidenceMailNode, strReaderGUID, MessageClass.constants.EvidenceListConstants.MailTabName);

                // Create evidence attachment sub node
                TreeNode m_objEvidenceAttachmentNode = new TreeNode(MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                // Attachment is the second child and is updated through Nodes[1] in
                // updateEvidenceTreeNode.
                m_objEvidenceAttachmentNode.ImageIndex = 16;
                m_objEvidenceAttachmentNode.SelectedImageIndex = 16;
                AddNodeToTreeView(m_objEvidenceRootNode, m_objEvidenceAttachmentNode);
                assignEvidenceTreeNodeTag(m_objEvidenceAttachmentNode, strReaderGUID, MessageClass.constants.EvidenceListConstants.AttachmentTabName);

                // Create Evidence Contacts sub node
                TreeNode m_objEvidenceContactNode = new TreeNode(MessageClass.constants.EvidenceListConstants.ContactsTabName);
                // Contacts is the third child and is updated through Nodes[2] in
                // updateEvidenceTreeNode.
                m_objEvidenceContactNode.ImageIndex = 13;
                m_objEvidenceContactNode.SelectedImageIndex = 13;
                AddNodeToTreeView(m_objEvidenceRootNode, m_objEvidenceContactNode);
                assignEvidenceTreeNodeTag(m_objEvidenceContactNode, strReaderGUID, MessageClass.constants.EvidenceListConstants.ContactsTabName);


                //Set the count of item to the folders in tree view per file
                SetFolderCountAfterDeserialization(SourceFilePath);

                // The attachment category tree is filled through a synchronous Invoke, so it runs
                // on the UI thread and is complete before the attachment counts are updated on the
                // next call.
                Invoke(new LoadAttachmentTreeViewDelegate(LoadAttachmentTreeView)
                    , treeView_Attachments, SourceFilePath, SelectedFileType);
                m_objBusinessLogic.UpdateAttachmentsCountInTreeView(SourceFilePath);

                //Update and Create Totalfile Count
                SetTotalFilesCountInUI(lblTotalFilesCountValue, Convert.ToString(m_TotalSourceFilesInCaseCounter));
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_SingleFileDeserialized", Ex);
            }
        }
        /// <summary>
        /// The parameter shares its name with the form's attachment tree. Passing it by ref lets
        /// the business logic replace only this local reference, never the form's own field.
        /// </summary>
        private void LoadAttachmentTreeView(
            GalneVan.Tools.SysTreeView.SysTreeView treeView_Attachments,
            string SourceFilePath,
            string SelectedFileType)
        {
            try
            {
                // Called only through Invoke from m_objBusinessLogic_SingleFileDeserialized; a
                // failure here is logged and does not stop that handler from updating counts.
                m_objBusinessLogic.LoadTreeViewWithAttachmentCategories(ref treeView_Attachments, SourceFilePath, SelectedFileType);
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "LoadAttachmentTreeView", Ex);
            }
        }

        /// <summary>
        /// The attachment count of a deserialized file is updated when the single file is deserialized,
        /// so nothing is done here.
        /// </summary>
        /// <param name="SourceFilePath">Path of the file for which we need to update the count for attachments</param>
        private void m_objBusinessLogic_UpdateAttachmentsCountInTreeViewForDeSerializedFile(string SourceFilePath)
        {
        }

        /// <summary>
        /// This function will be raised once mailbox is deserialized.
        /// Once mailbox if found load the treeview to show the structure.
        /// </summary>
        /// <param name="p_obj"></param>
        private void m_objBusinessLogic_MailboxFoundAfterDeserialize(object p_obj)
        {
            try
            {
                // A null payload is ignored silently, and no nodes are created.
                if (p_obj != null)
                {
                    #region Deserialize the Object and take required data

                    // The payload must be a Mailbox. Any other type throws InvalidCastException,
                    // which the catch below logs, and no nodes are added.
                    Mailbox p_Mailbox = (Mailbox)p_obj;

                    string strMailboxName = p_Mailbox.m_strMailboxName;

                    // The icon and the file path come from the global selected file type and path,
                    // not from the payload. The handler assumes these globals still describe the
                    // file that produced this mailbox.
                    int SelectedImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);

                    MailboxID lMailboxID = p_Mailbox.m_objMailboxID;
                    // The mailbox's unique ID becomes the Name of its node in all three trees,
                    // which gives the node a key that lookups by name can use.
                    string strMID = lMailboxID.GetUniqueID();

                    MailExaminer.Classes.BusinessLogic.NodeDetails objMailBoxNodeDetails = new MailExaminer.Classes.BusinessLogic.NodeDetails();
                    objMailBoxNodeDetails.Tag = p_Mailbox;
                    objMailBoxNodeDetails.FilePath = MailExaminer.Classes.MessageClass.str_SelectedFilePath;

                    #endregion

                    #region 1. Treeview : Mail
                    m_objMailBoxNode = new TreeNode();
                    // One TagValue instance is assigned to the mail, search and contact nodes.
                    // Changing its contents through any one node is seen by all three.
                    MailExaminer.Classes.BusinessLogic.TagValue tagValue = new MailExaminer.Classes.BusinessLogic.TagValue();
                    tagValue.Tag = objMailBoxNodeDetails;

                    m_objMailBoxNode.Tag = tagValue;
                    m_objMailBoxNode.Text = strMailboxName;
                    m_objMailBoxNode.Name = strMID;
                    m_objMailBoxNode.ImageIndex = SelectedImageIndex;
                    m_objMailBoxNode.SelectedImageIndex = SelectedImageIndex;

                    // The file root is created only when it is null, so several mailboxes from the
                    // same file share one root. m_objBusinessLogic_SingleFileDeserialized resets
                    // it to null after each file.
                    if (m_RootNode == null)
                    {
                        m_RootNode = new TreeNode(Path.GetFileName(MailExaminer.Classes.MessageClass.str_SelectedFilePath));
                        m_RootNode.ImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);
                        m_RootNode.SelectedImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);
                        AddNodeToTreeView(m_objCaseNode, m_RootNode);
                    }

                    AddNodeToTreeView(m_RootNode, m_objMailBoxNode);
                    // Case, root and mailbox are expanded top-down through Invoke, so the new
                    // mailbox is visible without the user opening its parents.
                    Invoke(new ExpandTreeNode(ExpandNode), m_objCaseNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_RootNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objMailBoxNode);

                    #endregion

                    #region 2. Treeview : Search
                    // The search tree gets its own mailbox node with the same tag, text, name and
                    // icon as the mail tree's node.
                    m_objSearchMailBoxNode = new TreeNode();
                    m_objSearchMailBoxNode.Tag = tagValue;
                    m_objSearchMailBoxNode.Text = strMailboxName;
                    m_objSearchMailBoxNode.Name = strMID;
                    m_objSearchMailBoxNode.ImageIndex = SelectedImageIndex;
                    m_objSearchMailBoxNode.SelectedImageIndex = SelectedImageIndex;
                    // Only the search copy starts checked; the mail and contact copies keep the
                    // default unchecked state.
                    m_objSearchMailBoxNode.Checked = true;

                    if (m_objSearchRootNode == null)
                    {
                        m_objSearchRootNode = new TreeNode(Path.GetFileName(MailExaminer.Classes.MessageClass.str_SelectedFilePath));
                        m_objSearchRootNode.ImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);
                        m_objSearchRootNode.SelectedImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);

                        AddNodeToTreeView(m_objSearchCaseNode, m_objSearchRootNode);
                    }

                    AddNodeToTreeView(m_objSearchRootNode, m_objSearchMailBoxNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objSearchCaseNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objSearchRootNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objSearchMailBoxNode);
                    #endregion

                    #region 3. Treeview : Contact
                    // Contact tree copy, built like the others; its root is also created lazily
                    // and shares the same reset rule.
                    m_objContactMailBoxNode = new TreeNode();
                    m_objContactMailBoxNode.Tag = tagValue;
                    m_objContactMailBoxNode.Text = strMailboxName;
                    m_objContactMailBoxNode.Name = strMID;
                    m_objContactMailBoxNode.ImageIndex = SelectedImageIndex;
                    m_objContactMailBoxNode.SelectedImageIndex = SelectedImageIndex;

                    if (m_objContactRootNode == null)
                    {
                        m_objContactRootNode = new TreeNode(Path.GetFileName(MailExaminer.Classes.MessageClass.str_SelectedFilePath));
                        m_objContactRootNode.ImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);
                        m_objContactRootNode.SelectedImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(MailExaminer.Classes.MessageClass.str_SelectedFileType);

                        AddNodeToTreeView(m_objContactCaseNode, m_objContactRootNode);
                    }

                    AddNodeToTreeView(m_objContactRootNode, m_objContactMailBoxNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objContactCaseNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objContactRootNode);
                    Invoke(new ExpandTreeNode(ExpandNode), m_objContactMailBoxNode);
                    #endregion

                    // Pumps messages so the three trees repaint while deserialization continues.
                    Application.DoEvents();
                }
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_MailboxFoundAfterDeserialize", Ex);
            }
        }

        /// <summary>
        /// Decrement Evidence list count event caught, so decrement the count on evidence tree node.
        /// </summary>
        /// <param name="ReaderID">ReaderGUID for which the count will be decremented.</param>
        /// <param name="p_tabName">Tab Name </param>
        private void m_objEvidenceList_DecrementEvidenceNodeCountEvent(string ReaderID, string p_tabName)
        {
            try
            {
                // The file's evidence root is found by its reader ID; if no root matches, nothing
                // changes.
                TreeNode rootNode = m_objBusinessLogic.findEvidenceTreeNode(trvEvidence, ReaderID);

                if (rootNode != null)
                {
                    // This is the same as m_objBusinessLogic_updateEvidenceTreeViewEvent with the
                    // increment flag fixed to false.
                    updateEvidenceTreeNode(rootNode, p_tabName, false);
                }
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objEvidenceList_DecrementEvidenceNodeCountEvent", Ex);
            }
        }

        /// <summary>
        /// Check if Evidence list view is shown.
        /// </summary>
        /// <returns>True if Evidence list is shown.</returns>
        private bool m_objEvidenceList_IsEvidenceViewEvent()
        {
            bool flag = false;
            try
            {
                // Panel names are compared case-insensitively through ToUpper. If SelectedPanel is
                // null, the exception is logged and false is returned.
                if (exNavigationBar.SelectedPanel.Name.ToUpper() == exNavigationPanel_EvidenceList.Name.ToUpper())
                {
                    flag = true;
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objEvidenceList_IsEvidenceViewEvent", Ex);
            }
            return flag;
        }

        /// <summary>
        /// Update the evidence treeview for add/remove from evidence list.
        /// </summary>
        /// <param name="p_readerGuid">ReaderGuid</param>
        /// <param name="p_tabName">Tab name</param>
        /// <param name="p_incrementCount">If set true - increment count else decrement count.</param>
        private void m_objBusinessLogic_updateEvidenceTreeViewEvent(string p_readerGuid, string p_tabName, bool p_incrementCount)
        {
            try
            {
                // An empty or null GUID is ignored, so no count changes.
                if (!string.IsNullOrEmpty(p_readerGuid))
                {
                    TreeNode rootNode = m_objBusinessLogic.findEvidenceTreeNode(trvEvidence, p_readerGuid);
                    if (rootNode != null)
                    {
                        updateEvidenceTreeNode(rootNode, p_tabName, p_incrementCount);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_updateEvidenceTreeViewEvent", Ex);
            }
        }

        /// <summary>
        /// Update the evidence treenode to increment or decrement the number of items.
        /// </summary>
        /// <param name="p_Node">Node to be updated.</param>
        /// <param name="p_tabName">Tab Name - can be Mail/Attachment/Contacts</param>
        /// <param name="p_incrementCount">True to increment count and false to decrement count.</param>
        private void updateEvidenceTreeNode(TreeNode p_Node, string p_tabName, bool p_incrementCount)
        {
            try
            {
                if (p_Node != null)
                {
                    // Each call changes four counters. For example, adding one attachment
                    // increments the file root, the aggregate m_objEvidenceAll node, the file's
                    // Nodes[1] and m_objEvidenceAll.Nodes[1].
                    m_objBusinessLogic.UpdateTreeNodeMailsCount(p_Node, p_incrementCount);
                    m_objBusinessLogic.UpdateTreeNodeMailsCount(m_objEvidenceAll, p_incrementCount);

                    // Tab names are matched case-insensitively. A name that matches none of the
                    // three tabs still changes the two parent counts, but no child count.
                    if (p_tabName.ToUpper() == MessageClass.constants.EvidenceListConstants.MailTabName.ToUpper())
                    {
                        // These positional indexes assume the child order Mail, Attachment,
                        // Contacts under both the file root and m_objEvidenceAll.
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(p_Node.Nodes[0], p_incrementCount);
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(m_objEvidenceAll.Nodes[0], p_incrementCount);
                    }
                    else if (p_tabName.ToUpper() == MessageClass.constants.EvidenceListConstants.AttachmentTabName.ToUpper())
                    {
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(p_Node.Nodes[1], p_incrementCount);
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(m_objEvidenceAll.Nodes[1], p_incrementCount);
                    }
                    else if (p_tabName.ToUpper() == MessageClass.constants.EvidenceListConstants.ContactsTabName.ToUpper())
                    {
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(p_Node.Nodes[2], p_incrementCount);
                        m_objBusinessLogic.UpdateTreeNodeMailsCount(m_objEvidenceAll.Nodes[2], p_incrementCount);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "updateEvidenceTreeNode", Ex);
            }
        }
    }
}
