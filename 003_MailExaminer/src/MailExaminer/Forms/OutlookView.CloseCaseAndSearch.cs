/*
 * Closes the open case and puts the main window back into an empty starting state, and wires up
 * the search control and the evidence tree that the window hosts. CloseCase can first ask to stop
 * running indexing or scanning. It then asks for confirmation and a save, and only after that
 * resets the shared MessageClass flags, tree views, list controls and preview folders. The search
 * control is built by CreateSearchUserControlObject, which passes it to RegisterSearchEvents so
 * its callbacks reach the business logic and the evidence workflow. Selecting an evidence node
 * starts a worker thread that works out the evidence type and marshals back with Invoke to fill
 * the evidence tabs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;


using PrinoVex.Gadgets;

using MailExaminer.Classes;
using static MailExaminer.Classes.BusinessLogic;
using MailExaminer.UserControls;

using GalneVan.Tools.SysForm;

namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseCase(bool PromptIfIndexingOrScanningIsInProgress, out bool CancelClicked)
        {
            CancelClicked = false;
            // A return inside this try still runs the finally block, so the wait cursor set below
            // is restored on every exit path, including the early ones.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // This flag stays true on the early-return paths. It is cleared only further down,
                // once the full reset runs.
                MessageClass.IsSaveCaseCalledFromCloseCase = true;

                #region Process stopping
                // Callers that pass false skip the running-process checks entirely and go straight
                // to the close confirmation and the save prompt.
                if (PromptIfIndexingOrScanningIsInProgress)
                {
                    // Indexing is checked before scanning, so when both are running the user sees
                    // only the indexing message and answers once.
                    bool IsIndexingStarted = false;
                    IsIndexingStarted = IsIndexingGoingOn();
                    if (IsIndexingStarted)
                    {
                        DialogResult dlgResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_INDEXING_RUNNING, Choice.YesNo, IconType.QMark);

                        if (dlgResult == DialogResult.No)
                        {
                            return;
                        }
                        // The process-stopped flag is raised before the readers, indexing and mail
                        // dequeuing are stopped. It is put back to false later in the reset
                        // section.
                        MessageClass.IsProcessStopped = true;

                        m_objBusinessLogic.StopProcessOfAllReaders();
                        m_objBusinessLogic.StopIndexingProcess();
                        m_objBusinessLogic.TerminateDequeuingOfMails();
                        ResetIndexLoadingVariable();
                    }
                    else if (MessageClass.IsScanningGoingOn)
                    {
                        DialogResult dlgResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_SCANING_GOING_ON, Choice.YesNo, IconType.QMark);

                        if (dlgResult == DialogResult.No)
                        {
                            return;
                        }

                        // Same stop sequence as the indexing branch, reached only when no indexing
                        // is running but a scan is.
                        MessageClass.IsProcessStopped = true;

                        m_objBusinessLogic.StopProcessOfAllReaders();
                        m_objBusinessLogic.StopIndexingProcess();
                        m_objBusinessLogic.TerminateDequeuingOfMails();
                        ResetIndexLoadingVariable();
                    }
                }
                #endregion

                // The extra close confirmation appears only when the close was started from the
                // Close Case menu item.
                if (MessageClass.isCloseCaseCalledFromCloseCaseToolStrip)
                {
                    DialogResult dlgResult = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_CLOSE_CASE, Choice.YesNo, IconType.QMark);

                    if (dlgResult == DialogResult.No)
                    {
                        return;
                    }
                }

                // The save prompt runs after any background work has been stopped, so the case is
                // saved from a state that is no longer changing.
                PromptUserAndSaveCaseAccordingly(out CancelClicked);

                // On cancel, a close that did not come from the Close Case menu item returns here
                // with CancelClicked true and nothing reset. A close from that menu item falls
                // through and still resets the window.
                if (CancelClicked)
                {
                    CancelClicked = true;
                    if (!MessageClass.isCloseCaseCalledFromCloseCaseToolStrip)
                    {
                        MessageClass.isCloseCaseCalledFromCloseCaseToolStrip = false;
                        return;
                    }
                }

                #region Resetting most of them to initial values.

                #region Setting some variables to their default values
                // From here on every value goes back to its initial state, so a case opened next
                // starts without flags, counters or selections left over from this one.
                MessageClass.objSelectedScanType = MessageClass.ScanType.Quick;
                MessageClass.AreAnyChangesMadeSinceLastSave = false;
                MessageClass.IsDeserializationInProgress = false;

                MessageClass.IsAddToEvidenceisGoingOn = false;
                MessageClass.isCloseCaseCalledFromCloseCaseToolStrip = false;

                m_TotalSourceFilesInCaseCounter = 0;
                m_indexingLoadingCounter = 0;
                // Hides the index-loading indicator after its counters are zeroed, so the next
                // indexing run counts from zero.
                showIndexLoading(false);
                MessageClass.IsProcessStopped = false;
                MessageClass.IsScanningGoingOn = false; //make it false
                MessageClass.MailNavigationBarTopCheckBoxChecked = false;
                MessageClass.EvidenceNavigationBarTopCheckBoxChecked = false;
                MessageClass.AttachmentNavigationBarTopCheckBoxChecked = false;


                isSaveCaseCalledFromFormClosing = false;
                #endregion

                #region Resetting TreeView
                // Clearing the five tree views removes their nodes. Nulling the cached root and
                // case node fields that follow stops later code from reaching nodes that belong to
                // the closed case.
                trvFolder.Nodes.Clear();
                trvEvidence.Nodes.Clear();
                trv_Search.Nodes.Clear();
                trv_Contact.Nodes.Clear();
                treeView_Attachments.Nodes.Clear();

                m_RootNode = null;
                m_objMailBoxNode = null;
                m_objSearchMailBoxNode = null;
                m_objCaseNode = null;
                m_objSearchRootNode = null;
                m_objContactRootNode = null;
                m_objEvidenceRootNode = null;
                m_objEvidenceAll = null;
                m_objEvidenceCaseNode = null;
                m_objSearchCaseNode = null;
                m_objContactCaseNode = null;

                MessageClass.IsSaveCaseCalledFromCloseCase = false;
                MessageClass.b_IsFirstNode = false;
                MessageClass.str_SelectedTreeNodeFolderID = null;
                MessageClass.str_SelectedTreeNodeSourceFilePath = null;
                MessageClass.str_SelectedTreeNodeReaderID = null;
                MessageClass.str_SelectedTreeNodeUniqueFolderID = null;
                #endregion

                // Navigation
                exNavigationBar.SelectedPanel = exNavigationPanel_Mails;
                // Calls the navigation click handler directly, so the mail panel content loads as
                // if the user had clicked it. The context below then reads the panel's name.
                exNavigationBar_Click(exNavigationPanel_Mails, new EventArgs());

                //Reset the context.
                MessageClass.m_strCurrentContext = exNavigationBar.SelectedPanel.Name;
                //Clear Mail List Control
                splitContainer1.Panel2.Controls.Clear();

                // The mail list is created once and then reused. On later closes its checkboxes,
                // tab page content, rows and grid are cleared instead of building a new control.
                if (m_objMailsList == null)
                {
                    m_objMailsList = new MailsList(m_objBusinessLogic, m_font, m_objSYSLocal);
                    // Event registration runs only on creation, so the reuse branch does not
                    // subscribe the same handlers a second time.
                    registerMailListEvents(); // Registers events for the UserControl.

                    m_objMailsList.Dock = DockStyle.Fill;
                    m_objMailsList.DisableHeaderCheckBox();
                }
                else
                {
                    m_objMailsList.UnCheckCKBox();
                    m_objMailsList.DisableHeaderCheckBox();
                    m_objMailsList.ClearControlPlacedOnTabPage(0);
                    m_objMailsList.ClearGridViewRows();
                    m_objMailsList.dataGridView_MailItems.ClearSysGridView();
                    m_objMailsList.ClearAllControlsData();
                }
                splitContainer1.Panel2.Controls.Add(m_objMailsList);
                //Clear Evidence List Control
                if (m_objEvidenceList == null)
                {
                    // The evidence list is created lazily in the same way, and its callbacks are
                    // hooked only when it is first built.
                    m_objEvidenceList = new EvidenceList(m_objBusinessLogic, m_font, m_objSYSLocal);
                    m_objEvidenceList.eDisableToolStripButtons += new EvidenceList.EnableDisableAddFileNExportButton(m_objEvidenceList_eDisableToolStripButtons);
                    m_objEvidenceList.eDisableEvidenceTreeView += new EvidenceList.EnableDisableEvidenceTreeView(m_objEvidenceList_eDisableEvidenceTreeView);
                    m_objEvidenceList.e_ExportCheckedItems += new EvidenceList.ExportCheckedItems(m_objEvidenceList_e_ExportCheckedItems);
                    m_objEvidenceList.IsEvidenceViewEvent += new EvidenceList.IsEvidenceView(m_objEvidenceList_IsEvidenceViewEvent);
                    m_objEvidenceList.DecrementEvidenceNodeCountEvent += new EvidenceList.DecrementEvidenceNodeCount(m_objEvidenceList_DecrementEvidenceNodeCountEvent);
                    m_objEvidenceList.GetImageEvent += new MailExaminer.UserControls.EvidenceList.GetImageDelegate(m_objEvidenceList_GetImageEvent);
                    m_objEvidenceList.eEnableAddToEvidence += new EvidenceList.EnableAddToEvidenceDel(m_objEvidenceList_eEnableAddToEvidence);
                }
                else
                {
                    m_objEvidenceList.ClearData();
                    m_objContactList.ClearData();
                    m_objEvidenceList.UncheckCkBox();
                }

                // Business-logic variables are reset after the UI controls are cleared, so any
                // callbacks raised while clearing still see the old values.
                m_objBusinessLogic.ResetVariables();

                //Preview Part
                if (!CreateNoPreViewAvailable())
                {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + "CloseCase".ToString() + "NoPreviewFileNotCreate");
                }

                if (!CreateAppDirectory())
                {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + "CloseCase".ToString() + "Directory Not Created");
                }
                if (!CreatePreviewFileDirectory())
                {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + "CloseCase".ToString() + "Directory Not Created");
                }

                // The file-count label goes back to its two-digit zero form, and the save, close
                // and export commands are disabled until another case is open.
                lblTotalFilesCountValue.Text = "00";
                lblSelectedFileName.Text = "";
                EnableOrDisableToolStripMenuItem(saveCaseToolStripMenuItem, false);
                EnableOrDisableToolStripMenuItem(closeCaseToolStripMenuItem, false);
                EnableOrDisableToolSrtipButton(toolStripBtn_Export, false);
                #region Attachment Control
                // The attachment list may not exist yet. Unlike the other lists it is only cleared
                // when present and is never created here.
                if (m_objAttachmentList != null)
                {
                    m_objAttachmentList.dataGridView_AttachmentsItems.ClearSysGridView();
                    m_objAttachmentList.ClearAllControlsData();
                    m_objAttachmentList.UnCheckTopCkBox();
                    m_objAttachmentList.DisableHeaderCheckBox();
                }
                #endregion
                #region Search
                // A new search control is built with no results archive path if none exists.
                // Otherwise the existing control is closed and kept.
                if (m_objSearchControl == null)
                {
                    CreateSearchUserControlObject(null);
                    
                }else
                {
                    m_objSearchControl.CloseSearch(false);
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception during the reset is logged and swallowed, so the caller only
                // learns about cancellation through CancelClicked.
                m_objLogFile.LogError(CLASS_NAME, "CloseCase", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSearchUserControlObject(string p_searchResultsArchivePath)
        {
            try
            {
                m_objSearchControl = new SelriVel.Tools.SearchUI.SearchUserControl(MessageClass.str_IndexingFieldsXmlFilePath,
                    MessageClass.str_GridViewHeadersXmlFilePath,
                    MessageClass.str_AppDestinationPath, p_searchResultsArchivePath, m_objSYSLocal, MessageClass.str_SelectedLanguage);
                RegisterSearchEvents(m_objSearchControl);
            }catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateSearchUserControlObject", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PromptUserAboutRunningProcessesAndActAccordingly()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterSearchEvents(SelriVel.Tools.SearchUI.SearchUserControl p_SearchUserControl)
        {
            try
            {
        
                    ContextMenuClass m_objContextMenuClass = new ContextMenuClass(false, true, true, false, false, false);

                    // The image lookup is hooked before SetContextMenuImage is called on the menu.
                    m_objContextMenuClass.GetImageEvent += new MailExaminer.Classes.ContextMenuClass.GetImageDelegate(m_objBusinessLogic_GetImageEvent);
	                m_objContextMenuClass.SetContextMenuImage(false,true,false,false,true);
            
                    // Export and add-to-evidence clicks from the search grid's context menu go to
                    // the same handlers defined below.
                    m_objContextMenuClass.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                    m_objContextMenuClass.f_addToEvidenceMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_addToEvidenceMenuItem_DropDownItemClicked);

                    p_SearchUserControl.GridViewContextMenu = m_objContextMenuClass.m_objContextMenu;
                    
                    p_SearchUserControl.OnSearchClick += new SelriVel.Tools.SearchUI.SearchUserControl.StartSearchEventHandler(m_objSearchControl_OnSearchClick);
                    p_SearchUserControl.OnResultRequest += new SelriVel.Tools.SearchUI.SearchUserControl.requestResultObjectEventHandler(m_objSearchControl_OnResultRequest);
                    p_SearchUserControl.OnGetFolderID += new SelriVel.Tools.SearchUI.SearchUserControl.GetFolderIDs(m_objSearchControl_OnGetFolderID);
                    p_SearchUserControl.OnSelectFolders += new SelriVel.Tools.SearchUI.SearchUserControl.SelectFolders(m_SearchUserControl_OnSelectFolders);
                    p_SearchUserControl.OnSearchStarted += new SelriVel.Tools.SearchUI.SearchUserControl.SearchProcessStarted(p_SearchUserControl_OnSearchStarted);
                    p_SearchUserControl.OnSearchCompleted += new SelriVel.Tools.SearchUI.SearchUserControl.SearchProcessCompleted(p_SearchUserControl_OnSearchCompleted);
                    p_SearchUserControl.OnShowProcessing += new SelriVel.Tools.SearchUI.SearchUserControl.ShowProcessing(p_SearchUserControl_OnShowProcessing);
                    p_SearchUserControl.OnHideProcessing += new SelriVel.Tools.SearchUI.SearchUserControl.HideProcessing(p_SearchUserControl_OnHideProcessing);
                    // Removing the stop handler before adding it keeps exactly one copy of it on
                    // this control. Removing a handler that was never added does nothing.
                    p_SearchUserControl.OnStopSearchEngine -= new SelriVel.Tools.SearchUI.SearchUserControl.StopSearchEngine(p_SearchUserControl_OnStopSearchEngine);
                    p_SearchUserControl.OnStopSearchEngine += new SelriVel.Tools.SearchUI.SearchUserControl.StopSearchEngine(p_SearchUserControl_OnStopSearchEngine);
                    p_SearchUserControl.PreviewFolderPath = MessageClass.str_AppFilePreviewPath;
                    // Both resource paths are built from the directory of the running assembly, so
                    // they follow the install location rather than the current working directory.
                    p_SearchUserControl.AttachmentIconPathXML = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\AttachmentCategoryIconMapping.xml";
                    p_SearchUserControl.Image_NoPreviewAvailableFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif";
                    p_SearchUserControl.ProductName = MessageClass.str_ProductName;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RegisterSearchEvents", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_addToEvidenceMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items are matched on their exact display text. A menu item whose text matches
            // neither case is ignored.
            switch (e.ClickedItem.Text)
            {
                case "Add current item to evidence list":
                    {
                        MessageClass.SelectedSearchContextMenuItem = "Add selected items to evidence list";
                        // Passing false adds only the current item, while the next case passes
                        // true to add every selected item. Both use the current navigation
                        // context.
                        AddToEvidenceList(false, MessageClass.m_strCurrentContext);
                        break;
                    }
                case "Add selected items to evidence list":
                    {
                        MessageClass.SelectedSearchContextMenuItem = "Add selected items to evidence list";
                        AddToEvidenceList(true, MessageClass.m_strCurrentContext);
                        break;
                    }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_exportMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {                
            // Only the export-selected entry is handled. It reuses the toolbar export handler,
            // passing null for both arguments.
            switch (e.ClickedItem.Text)
            {
                case "Export selected items":
                    {
                        toolStripBtn_Export_Click(null, null);
                        break;
                    }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void p_SearchUserControl_OnStopSearchEngine()
        {
            try
            {
                // Search-control callbacks wrap their business-logic calls in try/catch, so an
                // exception is logged here instead of propagating back into the control.
                m_objBusinessLogic.StopSearch();
            }
            catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "p_SearchUserControl_OnStopSearchEngine", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void p_SearchUserControl_OnHideProcessing()
        {
            try
            {
                // Hides the status-strip progress display that the show handler below turned on
                // while the search control is busy.
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
            }catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "p_SearchUserControl_OnHideProcessing", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void p_SearchUserControl_OnShowProcessing()
        {
            try
            {
                m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
            }catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "p_SearchUserControl_OnShowProcessing", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Search_AddSelectedItemsToEvidenceList_Click(object sender, EventArgs e)
        {
            try
            {                
                // The context-menu text is recorded before the evidence call, so AddToEvidenceList
                // can read which command was chosen from MessageClass.
                MessageClass.SelectedSearchContextMenuItem = "Add selected items to evidence list";
                AddToEvidenceList(true, MessageClass.m_strCurrentContext);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Search_AddSelectedItemsToEvidenceList_Click", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Search_AddCurrentItemToEvidenceList_Click(object sender, EventArgs e)
        {                                     
            try
            {
                // Records the current-item command, then passes false so only the current item is
                // added.
                MessageClass.SelectedSearchContextMenuItem = "Add current item to evidence list";
               
                AddToEvidenceList(false, MessageClass.m_strCurrentContext);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Search_AddSelectedItemsToEvidenceList_Click", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void p_SearchUserControl_OnSearchCompleted()
        {
            // Re-enables the search tree when a search completes. The helper handles thread
            // marshalling and logs its own errors, so no try/catch is needed here.
            EnableOrDisableTreeViewControl(trv_Search,true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void p_SearchUserControl_OnSearchStarted()
        {
            try
            {
                // The search tree is disabled for the length of a search, so folder selection
                // cannot change while results are being produced.
                EnableOrDisableTreeViewControl(trv_Search, false);
            }catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "p_SearchUserControl_OnSearchStarted", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableOrDisableTreeViewControl(TreeView p_treeView, Boolean Enabled)
        {
            try
            {
                // Search events may be raised off the UI thread. In that case the method calls
                // itself again through Invoke, and the second pass takes the direct branch.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnablerOrDisableTreeView(EnableOrDisableTreeViewControl), new Object[] {p_treeView, Enabled });
                }
                else
                {
                    p_treeView.Enabled = Enabled;
                }
            }catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableTreeViewControl", ex);
            }
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trvEvidence_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                Thread objThread = null;
                // Node selection hands the work to a new thread with the node as its argument, so
                // the tree's select event returns at once.
                objThread = new Thread(trvEvidenceNodeThreadCall);
                // The thread is set to single-threaded apartment before Start, since an apartment
                // state can only be set on a thread that has not started.
                objThread.SetApartmentState(ApartmentState.STA);
                objThread.Start(e.Node);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvEvidence_AfterSelect", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trvEvidenceNodeThreadCall(object treeNode)
        {
            try
            {
                EvidenceList.evidenceTab objSelectedEvidence = EvidenceList.evidenceTab.Mails;
                // The evidence type is worked out from the node text on the worker thread. Mails
                // is only the starting value and is replaced by the business-logic result.
                objSelectedEvidence = m_objBusinessLogic.GetEvidenceType(((TreeNode)treeNode).Text);
                // Loading the tabs is marshalled back to the UI thread. The start index is 0 and
                // the clear flag is true, so the grid is emptied before the first page of evidence
                // is added.
                this.Invoke(new UpdateEvidenceTreeNode(trvEvidenceNodeUpdate), new Object[] { ((TreeNode)treeNode), 0, true,objSelectedEvidence });
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvEvidenceNodeThreadCall", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trvEvidenceNodeUpdate(TreeNode p_treeNode, int StartIndex, Boolean ClearGridBeforeAddingEvidence, EvidenceList.evidenceTab objEvidenceType)
        {
            try
            {
                // This method already runs on the UI thread through the Invoke above, so these
                // Invoke calls run setCursor directly and the wait cursor frames the load.
                this.Invoke(new SetCursor(setCursor), new Object[] { Cursors.WaitCursor });
                // The load runs synchronously between the two cursor changes. An exception skips
                // the reset to the default cursor and is only logged.
                selectEvidenceTreeNode(p_treeNode, StartIndex, ClearGridBeforeAddingEvidence, objEvidenceType);
                this.Invoke(new SetCursor(setCursor), new Object[] { Cursors.Default });
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvEvidenceNodeUpdate", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setCursor(Cursor p_cursor)
        {
            try
            {
                // Sets the form's own cursor rather than Cursor.Current, so the wait cursor lasts
                // while the pointer is over the form.
                this.Cursor = p_cursor;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "setCursor", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void selectEvidenceTreeNode(TreeNode p_node,int StartIndex,Boolean ClearGridBeforeAddingEvidence,EvidenceList.evidenceTab objSelectedEvidence)
        {    
            try
            {
                if (p_node.Tag != null)
                {
                    DataTable dt_EvidenceList = m_objBusinessLogic.GetEvidenceListDataTable(); ;
                    TagValue objTagValue = (TagValue)p_node.Tag;
                    NodeDetails Details = (NodeDetails)objTagValue.Tag;
                    // For nodes tagged by assignEvidenceTreeNodeTag this reader ID is the file
                    // path that was stored in both FilePath and Tag.
                    String objReaderID = (string)Details.Tag;
                    String objTagtype = objTagValue.FolderType;

                    if (objTagtype != null)
                    {
                        // Folder types are compared without regard to case. Any type that is
                        // neither the attachment nor the contacts tab name selects the Mails tab.
                        if (objTagtype.Equals(MessageClass.constants.EvidenceListConstants.AttachmentTabName, StringComparison.OrdinalIgnoreCase))
                        {
                            //Load Attachments
                            m_objEvidenceList.selectTabPage(EvidenceList.evidenceTab.Attachment);
                            m_objEvidenceList.m_objAttachmentList.dataGridView_AttachmentsItems.Dock = DockStyle.Fill;
                            m_objEvidenceList.m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();                            
                        }
                        else if (objTagtype.Equals(MessageClass.constants.EvidenceListConstants.ContactsTabName, StringComparison.OrdinalIgnoreCase))
                        {                            
                            //Load Contacts
                            LoadContactEvidences(ref dt_EvidenceList, ref objReaderID);                         
                        }
                        else
                        {                                                        
                            m_objEvidenceList.selectTabPage(EvidenceList.evidenceTab.Mails);                             
                        }
                    }
                    else
                    {
                        // A node with no folder type clears the controls first. The tab load below
                        // still runs if a reader ID is present.
                        m_objEvidenceList.ClearControls();
                    }

                    // An empty or null reader ID skips the load, which is always the case after
                    // LoadContactEvidences has run.
                    if (!string.IsNullOrEmpty(objReaderID))
                    {
                        m_objEvidenceList.LoadTabsWithEvidenceList(dt_EvidenceList, objReaderID, StartIndex, ClearGridBeforeAddingEvidence, objSelectedEvidence);
                    }

                }
                else
                {
                    m_objEvidenceList.ClearControls();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "selectEvidenceTreeNode", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadContactEvidences(ref DataTable dt_EvidenceList, ref String ReaderID)
        {
            try
            {
                dt_EvidenceList = m_objBusinessLogic.getContactsEvidenceDTbl();
                // A null or empty contacts table loads nothing, but the Contacts tab is still
                // selected below.
                if (dt_EvidenceList != null && dt_EvidenceList.Rows.Count > 0)
                {
                    // The special all-node path loads contacts from every reader. Any other ID
                    // filters the table to that reader.
                    if (ReaderID.Equals(MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath))
                    {
                        m_objEvidenceList.LoadAllReadersContactEvidences(dt_EvidenceList);
                    }
                    else
                    {
                        m_objEvidenceList.LoadReaderContactEvidences(dt_EvidenceList, ReaderID);
                    }
                }
                m_objEvidenceList.selectTabPage(EvidenceList.evidenceTab.Contacts);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "LoadContactEvidences", ex);
            }
            finally
            {
                // Clearing the reference in finally means the caller's reader ID is null even when
                // loading failed, so the caller never runs its generic tab load for contacts.
                ReaderID = null;
            }
        }        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void assignEvidenceTreeNodeTag(TreeNode p_treeNode, String p_filePath, String p_NodeType)
        {
            try
            {
                TagValue objTagValue = new TagValue();
                NodeDetails objNodeDetails = new NodeDetails();

                objNodeDetails.FilePath = p_filePath;
                objNodeDetails.isCountShown = false;
                // The file path is stored both as FilePath and as the string Tag, because
                // selectEvidenceTreeNode reads the reader ID from Tag.
                objNodeDetails.Tag = p_filePath;
                // The node type becomes the FolderType that selectEvidenceTreeNode compares
                // against the attachment and contacts tab names.
                objTagValue.FolderType = p_NodeType;
                objTagValue.Tag = objNodeDetails;

                p_treeNode.Tag = objTagValue;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "assignEvidenceTreeNodeTag", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void exNavigationBar_ExpansionStateChanged(object sender, EventArgs e)
        {
            try
            {
                // On collapse the current width is saved first, then the splitter is pinned at the
                // navigation bar's width so the collapsed bar cannot be dragged.
                if (exNavigationBar.Expanded == false)
                {
                    m_saveLastSplitterDistance = splitContainer1.SplitterDistance;
                    splitContainer1.SplitterDistance = exNavigationBar.Width;
                    splitContainer1.IsSplitterFixed = true;
                }
                else
                {
                    // On expand the saved width is raised to at least the initial distance. For
                    // example, a saved 150 with an initial 200 restores 200.
                    if (m_saveLastSplitterDistance <= m_initalSplitterDistance)
                    {
                        m_saveLastSplitterDistance = m_initalSplitterDistance;
                    }

                    splitContainer1.SplitterDistance = m_saveLastSplitterDistance;
                    splitContainer1.IsSplitterFixed = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "exNavigationBar_ExpansionStateChanged", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void splitContainer1_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            try
            {
                // The navigation side is limited to half the main panel's width. For example, with
                // a width of 1000 a splitter dragged to 620 is set back to 500.
                if (splitContainer1.SplitterDistance > ((tableLayoutPanelMain.Width) / 2))
                {
                    splitContainer1.SplitterDistance = (tableLayoutPanelMain.Width) / 2;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "splitContainer1_SplitterMoving", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                // The same half-width limit is applied again after the move finishes, so the final
                // position stays within it.
                if (splitContainer1.SplitterDistance > ((tableLayoutPanelMain.Width) / 2))
                {
                    splitContainer1.SplitterDistance = (tableLayoutPanelMain.Width) / 2;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "splitContainer1_SplitterMoved", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void backgroundWorker_Export_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void exNavigationPanel_Mails_Click(object sender, EventArgs e)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void enUSToolStripMenuItem_Click(object sender, EventArgs e)
        {   
            try
            {
                // The language is set to US English, applied to the form, saved through the
                // business logic, and then an alert confirms the change.
                MessageClass.str_SelectedLanguage = "en-US";
                ApplyLanguage("en-US");
                m_objBusinessLogic.SaveAppliedLanguage(MessageClass.str_SelectedLanguage);
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_LANGUAGE_APPLIED_SUCCESSFULLY, Choice.OK, IconType.QMark);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "enUSToolStripMenuItem_Click", ex);
            }
         
        }
        
        
        
    }
}
