/*
 * Reacts to events from the business logic layer and the evidence list by updating the main form.
 * It enables or disables trees, toolbars and the navigation bar, shows or hides the loading
 * indicators, and rewrites tree node captions to carry mail counts. Many handlers start by
 * checking InvokeRequired and, when it is true, re-enter themselves through Control.Invoke so that
 * controls are only changed on the UI thread. A finished folder scan goes from
 * FolderScanningCompletedEvent to UpdateCountOnFolderItemsCompleted, which writes "Name (count)"
 * on the folder node, and then to SetParentNodeCount, which adds that count to the mailbox node.
 * Indexing start and stop events keep a running counter that decides when the indexing spinner
 * hides, and stop events refresh search tree images.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using GalneVan.Tools.SysForm;
using SYSLocalLibrary;
using System.Runtime.CompilerServices;
using CG.Controls.NavigationBar;
using MailExaminer.Forms;
using MRG.Controls.UI;
using Logger;
using MailExaminer.Classes;
using static MailExaminer.Classes.ContextMenuClass;
using GalneVan;
using GalneVan.Tools.SysTreeView;
using SelriVel.Tools.SearchUI;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;



namespace MailExaminer.Forms
{
    public partial class OutlookView : SysForm
    {
        #region UI_Delegates
        /// <summary>
        /// Signature used to marshal the evidence tree enable or disable call back onto the UI
        /// thread.
        /// </summary>
        delegate void EnablerOrDisableTreeView(TreeView p_objTreeVIew, bool p_bIsEnable);

        private void m_objEvidenceList_eDisableEvidenceTreeView(TreeView p_objTreeVIew, bool p_bIsEnable)
        {
            string METHOD_NAME = "m_objEvidenceList_eDisableEvidenceTreeView";
            try
            {
                // When raised from a worker thread, the call re-enters this same method through
                // Invoke, where InvokeRequired is false and the else branch runs.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnablerOrDisableTreeView(m_objEvidenceList_eDisableEvidenceTreeView), new object[] { p_objTreeVIew, p_bIsEnable });
                }
                else
                {
                    // Only trvEvidence is changed; the passed tree parameter is carried through
                    // the Invoke but not used to pick the control.
                    this.trvEvidence.Enabled = p_bIsEnable;
                }
            }
            catch (Exception objException)
            {
                // Any failure is logged and swallowed, so the caller's event loop keeps running.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objException);
            }
        }


       

        delegate void EnableAddToEvidenceDelegate();
        private void m_objEvidenceList_eEnableAddToEvidence()
        {
            // The in-progress flag is cleared first, so anything that reads it after this point
            // sees the add operation as finished.
            MessageClass.IsAddToEvidenceisGoingOn = false;
            // The add-to-evidence action stays disabled while the evidence list itself is the
            // current navigation context; every other context gets it back.
            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
            {
                EnableAddToEvidence();
            }
        }

        delegate void EnableHeaderCheckBoxDelegate(String UniqueFolderID);
        private void m_objBusinessLogic_EnableHeaderCheckBoxEvent(String UniqueFolderID)
        {
            try
            {
                // Each link in the chain is tested, because the mail list or its cache table may
                // not exist yet when the business layer raises this event.
                if (m_objMailsList != null && m_objMailsList.dataGridView_MailItems.m_dtCacheSource != null &&
                                            m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
                {
                    // The select-all header checkbox is only offered when the grid cache holds at
                    // least one row; an empty or missing cache leaves it as it is.
                    m_objMailsList.EnableHeaderCheckBox();
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_EnableHeaderCheckBoxEvent", objException);
            }
        }

        private void m_objBusinessLogic_eCheckLoading()
        {
            String METHOD_NAME = "m_objBusinessLogic_eCheckLoading";
            try
            {
                // The loading strip is started only when the circle is not already enabled, so
                // repeated check events do not start it again.
                if (!mgr_loadingCircle.Enabled)
                {
                    m_objBusinessLogic_EnableLoadingToolStrip();
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objException);
            }
        }

        delegate Image GetImageEventDelegate(ContextMenuClass.RequiredImage objImageRequired);
        /// <summary>
        /// Wraps GetImage so that a context menu asking for an icon gets null instead of an
        /// exception when the lookup fails.
        /// </summary>
        private Image m_objEvidenceList_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            try
            {
                return GetImage(objImageRequired);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objEvidenceList_GetImageEvent", objException);
            }
            return null;
        }

        /// <summary>
        /// Maps a context menu action to its icon, returning null for any RequiredImage value not
        /// listed here.
        /// </summary>
        private Image GetImage(ContextMenuClass.RequiredImage objImageRequired)
        {
            try
            {
                // Export and Evidence reuse the images of the matching toolbar buttons, so the
                // context menu and toolbar show the same icon; the other cases come from the
                // project resources.
                if (objImageRequired == ContextMenuClass.RequiredImage.Export)
                {
                    return toolStripBtn_Export.Image;
                }
                else if (objImageRequired == ContextMenuClass.RequiredImage.Evidence)
                {
                    return toolStripButton_AddToEvidenceList.Image;
                }
                else if (objImageRequired == ContextMenuClass.RequiredImage.Delete)
                {
                    return Properties.Resources.m_exit;
                }
                else if (objImageRequired == ContextMenuClass.RequiredImage.AddComments)
                {
                    return Properties.Resources.AddComments_32;
                }
                else if (objImageRequired == ContextMenuClass.RequiredImage.SendForReview)
                {
                    return Properties.Resources.Review_32;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetImage", objException);
            }

            return null;
        }

        delegate void m_objBusinessLogicAllFilesDeserializedEventDelegate();

        /// <summary>
        /// Runs once every case file has been deserialized: it loads saved search results,
        /// refreshes counts, makes sure a search engine exists and then unlocks the UI.
        /// </summary>
        private void m_objBusinessLogic_AllFilesDeserializedEvent()
        {
            
            try
            {
                // Search results are restored from the case database for the current case ID
                // before counts are updated, so the refreshed evidence tree reflects them.
                m_objBusinessLogic.InitSearchResultsFromDbArchivePath(MessageClass.str_DataBasePath, MessageClass.i_CurrentCaseID);
                m_objBusinessLogic.UpdateEvidenceTreeViewsMailsAndAttachmentCount();

                // The search instance is created only once per form; later deserializations reuse
                // the existing one.
                if (!m_objBusinessLogic.IsSearchObjectInstianted())
                {
                    // The search engine is loaded from the EML search DLL inside the dynamic DLL
                    // folder, with the application destination path passed as its second argument.
                    m_objBusinessLogic.CreateSearchInstance(MessageClass.str_DynamicDllsPath + "\\PrinoVex.ISearch.EMLSearch.dll", MessageClass.str_AppDestinationPath);
                }

                // The navigation bar is enabled through Invoke, which marshals the call when this
                // handler runs on a worker thread and simply runs it synchronously when already on
                // the UI thread.
                this.Invoke(new EnableOrDisableNavigationBarDelegate(EnableOrDisableNavigationBar), new object[] { this.exNavigationBar, true });
                // Save and close case only become available after loading finishes, so a
                // half-loaded case cannot be saved or closed from the menu.
                EnableOrDisableToolStripMenuItem(saveCaseToolStripMenuItem, true);
                EnableOrDisableToolStripMenuItem(closeCaseToolStripMenuItem, true);
                EnableToolStripControlsAfterDeserializaton();

                // Loading itself is not a user change, so the unsaved-changes flag is reset after
                // all the UI updates above.
                MessageClass.AreAnyChangesMadeSinceLastSave = false;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_AllFilesDeserializedEvent", objException);
            }
            finally
            {
                // The finally block hides the loading strip and clears the deserialization flag
                // even when a step above throws, so the UI does not stay in a loading state.
                m_objBusinessLogic_DisableLoadingToolStrip();

                MessageClass.IsDeserializationInProgress = false;
            }
            
            
        }

        private delegate void EnableOrDisableNavigationBarDelegate(ExNavigationBar objNavigationBar, bool Enabled);
        /// <summary>
        /// Must run on the UI thread; the deserialization handler reaches it through Invoke with
        /// EnableOrDisableNavigationBarDelegate.
        /// </summary>
        private void EnableOrDisableNavigationBar(ExNavigationBar objNavigationBar, bool Enabled)
        {
            try
            {
                objNavigationBar.Enabled = Enabled;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableOrDisableNavigationBar", objException);
            }
        }

        delegate void UncheckTreeViewNode(String p_strCurrentContext, String p_strUniqueFolderId);
        /// <summary>
        /// Checks the folder tree node for a folder ID, but only when the event came from the Mails
        /// navigation context; other contexts are ignored.
        /// </summary>
        private void m_objBusinessLogic_eCheckTreeViewNode(String p_strCurrentContext, String p_strUniqueFolderId)
        {
            String METHOD_NAME = "m_objBusinessLogic_eCheckTreeViewNode() ->";
            TreeNode objNode;
            
            try
            {
                // Worker-thread calls re-enter through Invoke; the context test below then runs on
                // the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new UncheckTreeViewNode(m_objBusinessLogic_eCheckTreeViewNode), new object[] { p_strCurrentContext, p_strUniqueFolderId });
                }
                else if (p_strCurrentContext.ToLower() == "exNavigationPanel_Mails".ToLower())
                {
                    // The node is looked up in trvFolder by its unique folder ID, and it is only
                    // set when it is not already checked, so no redundant check event is raised.
                    objNode = m_objBusinessLogic.FindTreeNodeByPath(this.trvFolder, p_strUniqueFolderId, true);
                    if (objNode != null && !objNode.Checked)
                    {
                        objNode.Checked = true;
                    }
                    // This shared flag is cleared whenever the Mails context branch runs, whether
                    // or not the node was found.
                    MessageClass.TreeNodeUnCheck_WO_AnyOperation = false;
                }
            }
            catch (System.Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objException);
            }
        }

        delegate void UncheckTreeViewNodeData(string p_strCurrentContext, string p_strUniqueFolderId);
        /// <summary>
        /// Mirror of the check handler: in the Mails context it clears the check on the folder node
        /// that matches the ID, leaving an already unchecked node alone.
        /// </summary>
        private void m_objBusinessLogic_eUncheckTreeViewNode(String p_strCurrentContext, String p_strUniqueFolderId)
        {
            String METHOD_NAME = "m_objBusinessLogic_eUncheckTreeViewNode() ->";
            TreeNode objNode;
            try
            {
                if (this.InvokeRequired)
                {
                    // Reuses the UncheckTreeViewNode delegate type, whose signature matches this
                    // method.
                    this.Invoke(new UncheckTreeViewNode(m_objBusinessLogic_eUncheckTreeViewNode), new object[] { p_strCurrentContext, p_strUniqueFolderId });
                }
                else if (p_strCurrentContext.ToLower() == "exNavigationPanel_Mails".ToLower())
                {
                    objNode = m_objBusinessLogic.FindTreeNodeByPath(this.trvFolder, p_strUniqueFolderId, true);
                    if (objNode != null && objNode.Checked)
                    {
                        objNode.Checked = false;
                    }
                }
            }
            catch (System.Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objException);
            }
        }

        delegate void UpdateFolderCountAfterAdvanceScanDelegate(string SourceFilePath);
        /// <summary>
        /// Passes the source file path straight to SetFolderCountAfterAdvanceScan; no thread
        /// marshalling or error handling happens here.
        /// </summary>
        private void m_objBusinessLogic_UpdateFolderCountAfterAdvanceScanEvent(String SourceFilePath)
        {
            SetFolderCountAfterAdvanceScan(SourceFilePath);
        }

        delegate void FolderScanningCompletedEventDelegate(string UniqueFolderID);
        /// <summary>
        /// Handles the end of one folder's scan: the folder node gets its count, the mail grid may
        /// get its select-all checkbox, and contact folders are recoloured in the contact tree.
        /// </summary>
        private void m_objBusinessLogic_FolderScanningCompletedEvent(String UniqueFolderID)
        {
            try
            {                
                // The folder node is located by unique folder ID; the count update is skipped when
                // no node matches.
                TreeNode objNode = m_objBusinessLogic.FindTreeNodeByPath(this.trvFolder, UniqueFolderID, true);
                if (objNode != null)
                {
                    UpdateCountOnFolderItemsCompleted(objNode);
                }
                EnableHeaderCheckBox(objNode);

                // The folder ID string is parsed back into a FolderID object to read its folder
                // type; a null result skips the contact step.
                TORTEZA.SysMessagingItems.FolderID f_Id = TORTEZA.SysMessagingItems.FolderID.GetFolderObject(UniqueFolderID);
                if (f_Id != null)
                {
                    // Only folders of type CONTACT have a counterpart in trv_Contact that needs
                    // its colour and icon updated.
                    if (f_Id.m_FolderType == (int)TORTEZA.SysMessagingItems.FolderType.CONTACT)
                    {
                        this.UpdateContactTreeViewTextColour(UniqueFolderID);
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_FolderScanningCompletedEvent", objException);
            }
        }

        delegate void UpdateContactUI(object p_strUniqueID);
        /// <summary>
        /// Method to update the contact treeview UI
        /// </summary>
        /// <param name="p_strUniqueID"></param>
        private void UpdateContactTreeViewTextColour(object p_strUniqueID)
        {
            string TAG = "UpdateContactTreeViewTextColour";
            TreeNode objTvChildNode = null;
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateContactUI(UpdateContactTreeViewTextColour), new object[] { p_strUniqueID });
                }
                else
                {
                    for (int i = 0; i < this.trv_Contact.Nodes.Count; i++)
                    {
                        objTvChildNode = this.trv_Contact.Nodes[i];
                        // The ID is converted to a string once per root, so an object of any type
                        // can be passed through the delegate.
                        this.RecursiveTreeNode(Convert.ToString(p_strUniqueID), objTvChildNode);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, TAG, Ex);
            }
        }

        /// <summary>
        /// Method to recursive treenodes
        /// </summary>
        /// <param name="p_strUniqueID"></param>
        /// <param name="p_objNode"></param>
        private void RecursiveTreeNode(string p_strUniqueID, TreeNode p_objNode)
        {
            string TAG = "RecursiveTreeNode";
            string strUniqueID = null;
            TreeNode objTreeNoChild = null;
            BusinessLogic.NodeDetails objNodeDetails = null;
            BusinessLogic.TagValue objTagValue = null;
            Folder f_objFolder = null;

            try
            {
                // A leaf node has nothing to scan, so the method returns without doing anything.
                if (p_objNode.Nodes.Count > 0)
                {
                    // This instance exists to supply the TagValue type name for the comparison
                    // below; it is replaced by each matching node's own tag.
                    objTagValue = new BusinessLogic.TagValue();

                    for (int iCount = 0; iCount < p_objNode.Nodes.Count; iCount++)
                    {
                        // The per-child try lets one bad node be logged without stopping its
                        // siblings; an exception before the recursion line also skips that child's
                        // subtree.
                        try
                        {
                            objTreeNoChild = p_objNode.Nodes[iCount];

                            // Types are matched by short name, so a node is handled when its Tag's
                            // class name is TagValue; a null Tag throws here and is caught by the
                            // inner catch.
                            if (objTreeNoChild.Tag.GetType().Name.Equals(objTagValue.GetType().Name))
                            {
                                objTagValue = (BusinessLogic.TagValue)objTreeNoChild.Tag;
                                if (objTagValue != null)
                                {
                                    objNodeDetails = (BusinessLogic.NodeDetails)objTagValue.Tag;
                                    f_objFolder = new Folder();
                                    // Only NodeDetails whose Tag is a Folder carry a folder ID;
                                    // mail or other tags are passed over but their children are
                                    // still searched.
                                    if (objNodeDetails != null && f_objFolder.GetType().Name.Equals(objNodeDetails.Tag.GetType().Name))
                                    {
                                        strUniqueID = ((Folder)objNodeDetails.Tag).m_objFolderID.GetUniqueFolderID();

                                        // Every match below the root is updated, not just the
                                        // first one, because the loop and the recursion continue
                                        // after a hit.
                                        if (strUniqueID.Equals(Convert.ToString(p_strUniqueID)))
                                        {
                                            objTreeNoChild.ForeColor = System.Drawing.Color.Black;
                                            objTreeNoChild.ImageIndex = 13;
                                            objTreeNoChild.SelectedImageIndex = 13;
                                        }
                                    }
                                }
                            }

                            // Recursion happens for every child with children, matched or not, so
                            // matches at any depth are found.
                            if (objTreeNoChild.Nodes.Count > 0)
                            {
                                RecursiveTreeNode(p_strUniqueID, objTreeNoChild);
                            }
                        }
                        catch (Exception Ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, TAG + "[for loop]", Ex);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, TAG, Ex);

            }
        }

        /// <summary>
        /// Wait until all messages are completey loaded then
        /// Include header checkbox to allow select all option
        /// </summary>
        /// <param name="node"></param>
        private void EnableHeaderCheckBox(TreeNode node)
        {
            if (m_objMailsList.dataGridView_MailItems.m_dtCacheSource != null &&
                    m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
            {
                // All rows in the cache belong to one folder, so the first row is enough to read
                // the folder ID.
                DataRow FirstDTRow = m_objMailsList.dataGridView_MailItems.m_dtCacheSource.Rows[0];

                String UniqueFolderUD = "";

                // The ID column holds a NodeDetails whose Tag is the MailID; the folder ID is read
                // from that MailID.
                Object objMailId = FirstDTRow[MessageClass.constants.MailsDTCols.ID];
                if (objMailId != null)
                {
                    BusinessLogic.NodeDetails oNodeData = (BusinessLogic.NodeDetails)objMailId;
                    TORTEZA.SysMessagingItems.MailID objMailsId = (TORTEZA.SysMessagingItems.MailID)oNodeData.Tag;
                    UniqueFolderUD = objMailsId.m_objFolderID.GetUniqueFolderID();

                    // Tree node names are the unique folder IDs, so equality means the grid is
                    // showing the folder that just finished.
                    if (node.Name == UniqueFolderUD)
                    {
                        // Checked rows are counted before the header checkbox is enabled.
                        GetCheckedRowsCountForMails(this.m_objMailsList.dataGridView_MailItems.m_dtCacheSource);
                        this.m_objMailsList.EnableHeaderCheckBox();
                    }
                }
            }
        }


        delegate void delegate_initSearchUserControl(string SearchResultsArchivePath);

        /// <summary>
        /// Creates the search user control after deserialization, once per form; if it already
        /// exists the call does nothing.
        /// </summary>
        private void m_objBusinessLogic_eInitialiseSearchUserControlAfterDeserialization(string SearchResultsArchivePath)
        {
            try
            {
                // The null test happens before marshalling and is repeated after re-entry on the
                // UI thread, so a control created in between is not created twice.
                if (m_objSearchControl == null)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new delegate_initSearchUserControl(m_objBusinessLogic_eInitialiseSearchUserControlAfterDeserialization), new object[] { SearchResultsArchivePath });
                    }
                    else
                    {
                        CreateSearchUserControlObject(SearchResultsArchivePath);
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eInitialiseSearchUserControlAfterDeserialization", objException);
            }
        }
        
        delegate void FolderItemsCompletedEventDelegate(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_clsFoldCompletion);
        private void m_objBusinessLogic_eFolderItemsCompleted(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_clsFoldCompletion)
        {
        }

        delegate void UpdateCountOnFolderItemsCompletedDelegate(TreeNode node);
        /// <summary>
        /// Synchronized locks on the form instance for the whole call, so two worker threads
        /// finishing folders at the same time update captions and parent totals one after another.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        private void UpdateCountOnFolderItemsCompleted(TreeNode node)
        {
            try
            {
                string strText = node.Text;
                // Any old count suffix is cut at the last '(' and trimmed; for example "Inbox (3)"
                // becomes "Inbox".
                if (strText.Contains("("))
                {
                    strText = strText.Substring(0, strText.LastIndexOf('('));
                }
                strText = strText.Trim();

                Object objTag = node.Tag;
                if (objTag != null)
                {
                    BusinessLogic.TagValue TagDetails = (BusinessLogic.TagValue)objTag;
                    if (TagDetails != null)
                    {
                        BusinessLogic.NodeDetails data = (BusinessLogic.NodeDetails)TagDetails.Tag;

                        // The guard makes the update happen once per folder: after it, the
                        // replacement NodeDetails has isCountShown set, so a second completion
                        // event finds the condition false.
                        if (data.isProcessingShown && !data.isCountShown)
                        {
                            //It is valid or owned by me. So parse folderid and update count on TREENODETEXT = Treename (FolderCount)
                            int i_RowCount = m_objBusinessLogic.GetTotalMailsCountOfFolderFromCache(data.FilePath, node.Name);

                            string strNewText = null;
                            // With 42 mails "Inbox" becomes "Inbox (42)"; with 0 the caption is
                            // the bare name and no suffix is added.
                            if (i_RowCount > 0)
                            {
                                strNewText = strText + " (" + i_RowCount.ToString() + ")";
                            }
                            else
                            {
                                strNewText = strText;
                            }

                            // A new NodeDetails and TagValue pair is built carrying the old file
                            // path, folder type and inner Tag with both flags set, and is handed
                            // to UpdateTreeNodeText with the new caption.
                            BusinessLogic.NodeDetails newNode = new BusinessLogic.NodeDetails();
                            newNode.FilePath = data.FilePath;
                            newNode.isCountShown = true;
                            newNode.isProcessingShown = true;
                            newNode.Tag = data.Tag;

                            BusinessLogic.TagValue newTagValue = new BusinessLogic.TagValue();
                            newTagValue.Tag = newNode;
                            newTagValue.FolderType = TagDetails.FolderType;

                            UpdateTreeNodeText(node, strNewText, newTagValue);

                            // A zero count leaves the mailbox total unchanged, so
                            // SetParentNodeCount is skipped.
                            if (i_RowCount > 0)
                            {
                                SetParentNodeCount(node, i_RowCount);
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateCountOnFolderItemsCompleted", objException);
            }
        }

        /// <summary>
        /// Same count update as UpdateCountOnFolderItemsCompleted, used after a case is loaded: it
        /// needs only isCountShown to be false and does not strip an existing parenthesised suffix
        /// from the caption.
        /// </summary>
        private void UpdateCountOnDeserialize(TreeNode node)
        {
            try
            {
                string strText = node.Text;
                // Only surrounding whitespace is removed here; a caption of "Inbox" with 7 mails
                // becomes "Inbox (7)".
                strText = strText.Trim();

                Object objTag = node.Tag;
                if (objTag != null)
                {
                    BusinessLogic.TagValue TagDetails = (BusinessLogic.TagValue)objTag;
                    if (TagDetails != null)
                    {
                        BusinessLogic.NodeDetails data = (BusinessLogic.NodeDetails)TagDetails.Tag;

                        // isProcessingShown is not required here, so nodes restored from a saved
                        // case get their count even when processing was never shown.
                        if (!data.isCountShown)
                        {
                            //It is valid or owned by me. So parse folderid and update count on TREENODETEXT = Treename (FolderCount)
                            int i_RowCount = m_objBusinessLogic.GetTotalMailsCountOfFolderFromCache(data.FilePath, node.Name);

                            string strNewText = null;
                            if (i_RowCount > 0)
                            {
                                strNewText = strText + " (" + i_RowCount.ToString() + ")";
                            }
                            else
                            {
                                strNewText = strText;
                            }

                            BusinessLogic.NodeDetails newNode = new BusinessLogic.NodeDetails();
                            newNode.FilePath = data.FilePath;
                            newNode.isCountShown = true;
                            newNode.isProcessingShown = true;
                            newNode.Tag = data.Tag;

                            BusinessLogic.TagValue newTagValue = new BusinessLogic.TagValue();
                            newTagValue.Tag = newNode;
                            newTagValue.FolderType = TagDetails.FolderType;

                            UpdateTreeNodeText(node, strNewText, newTagValue);

                            if (i_RowCount > 0)
                            {
                                SetParentNodeCount(node, i_RowCount);
                            }
                        }

                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateCountOnDeserialize", objException);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetParentNodeCount(TreeNode objFolderNode, int NewFolderMailsCount)
        {
            try
            {
                BusinessLogic.TagValue TagDetails = (BusinessLogic.TagValue)objFolderNode.Tag;
                BusinessLogic.NodeDetails FolderDetails = (BusinessLogic.NodeDetails)TagDetails.Tag;

                //Node is a folder so we need Parent node to Mail Box
                TreeNode objMailBoxNode = objFolderNode.Parent;

                // The folder node must have a parent that itself has a parent and a non-null Tag;
                // otherwise nothing is updated.
                if (objMailBoxNode != null && objMailBoxNode.Parent != null && objMailBoxNode.Tag != null)
                {
                    BusinessLogic.TagValue TagValueData = (BusinessLogic.TagValue)objMailBoxNode.Tag;
                    BusinessLogic.NodeDetails MailBoxData = (BusinessLogic.NodeDetails)TagValueData.Tag;
                    if (FolderDetails.Tag != null)
                    {
                        TORTEZA.SysMessagingItems.Folder objFolder = (TORTEZA.SysMessagingItems.Folder)FolderDetails.Tag;
                        // The mailbox node that is rewritten is found by the folder's unique
                        // mailbox ID in trvFolder, not taken from the folder node's parent.
                        string UniqueMailBoxId = objFolder.m_objFolderID.m_objMailboxId.GetUniqueID();
                        TreeNode treeNode = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, UniqueMailBoxId, true);

                        if (objMailBoxNode == null)
                        {
                            throw new Exception("Unable to get treeNode for mailBoxID '" + UniqueMailBoxId + "'");
                        }
                        if (treeNode != null && treeNode.Tag != null)
                        {
                            BusinessLogic.TagValue MBTagValueData = (BusinessLogic.TagValue)treeNode.Tag;
                            BusinessLogic.NodeDetails MBData = (BusinessLogic.NodeDetails)MBTagValueData.Tag;

                            if (MBData.isCountShown)
                            {
                                // When the mailbox already shows a count, the number is read from
                                // its caption text.
                                string StrTreeNodeText = m_objBusinessLogic.GetCountFromTreeNodeText(treeNode.Text);

                                int TotalCount;
                                // If the text does not parse, TryParse leaves TotalCount at 0, so
                                // the new total equals the folder's count.
                                int.TryParse(StrTreeNodeText, out TotalCount);

                                // For example a mailbox showing 10 that gains a folder of 5 gets a
                                // new total of 15.
                                int newTotalCount = TotalCount + NewFolderMailsCount;

                                // Everything from the last '(' onward is replaced by " (total)",
                                // so the mailbox caption keeps one count suffix.
                                string StrnewNodeText = treeNode.Text.Substring(0, treeNode.Text.LastIndexOf('(')) + " (" + newTotalCount + ")";
                                BusinessLogic.NodeDetails newNode = new BusinessLogic.NodeDetails();
                                newNode.FilePath = MBData.FilePath;
                                newNode.isCountShown = MBData.isCountShown;
                                newNode.isProcessingShown = MBData.isProcessingShown;
                                // The replacement node details copy every field of the old ones,
                                // including m_strCnt, so only the caption changes in this branch.
                                newNode.m_strCnt = MBData.m_strCnt;
                                newNode.Tag = MBData.Tag;

                                BusinessLogic.TagValue TagNewNode = new BusinessLogic.TagValue();
                                TagNewNode.FolderType = MBTagValueData.FolderType;
                                TagNewNode.Tag = newNode;

                                UpdateTreeNodeText(treeNode, StrnewNodeText, TagNewNode);
                            }
                            else
                            {
                                //If set last time -> Count is not shown then initially we need show
                                BusinessLogic.NodeDetails newNode = new BusinessLogic.NodeDetails();
                                newNode.FilePath = MBData.FilePath;
                                newNode.isCountShown = true; ;
                                newNode.isProcessingShown = MBData.isProcessingShown;
                                newNode.m_strCnt = MBData.m_strCnt;
                                newNode.Tag = MBData.Tag;

                                BusinessLogic.TagValue TagNewNode = new BusinessLogic.TagValue();
                                TagNewNode.FolderType = MBTagValueData.FolderType;
                                TagNewNode.Tag = newNode;

                                UpdateTreeNodeText(treeNode, treeNode.Text + " (" + NewFolderMailsCount + ")", TagNewNode);

                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetParentNodeCount", objException);
            }

        }

        delegate void IndexingThreadRunningDelegate(bool p_isRunning, string p_folderId, string p_filePath);
        /// <summary>
        /// Tracks how many indexing threads are running and, when one stops, refreshes the search
        /// tree entry it was indexing.
        /// </summary>
        private void m_objBusinessLogic_eIndexingThreadRunning(bool p_isRunning, string p_folderId, string p_filePath)
        {
            try
            {
                // Start and stop events move the counter up and down; for example two starts and
                // one stop leave it at 1, so the spinner stays visible.
                if (p_isRunning)
                {
                    m_indexingLoadingCounter++;
                }
                else
                {
                    m_indexingLoadingCounter--;
                }
                // The indicator is updated on every event, before the tree refresh below.
                showIndexLoading(p_isRunning);
                if (!p_isRunning)
                {
                    // nameof gives the text "AdvanceScan", compared without regard to case with
                    // the folder ID; an advance scan is matched by file path instead of by folder
                    // ID.
                    if (p_folderId.ToUpper() == nameof(TORTEZA.MailExaminerCommon.ScanType.AdvanceScan).ToUpper())
                    {
                        // The advance scan refresh walks search tree nodes directly, so it is
                        // marshalled to the UI thread here.
                        this.Invoke(new ChangeTreeNodeImageIndexAdvanceScan(updateSearchTreeForAdvanceScan), new object[] { p_isRunning, p_folderId, p_filePath });
                    }
                    else
                    {
                        updateSearchTree(p_isRunning, p_folderId, p_filePath);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eIndexingThreadRunning", e);
            }
        }

        delegate void ChangeTreeNodeImageIndexAdvanceScan(bool p_isRunning, string p_folderId, string p_filePath);
        /// <summary>
        /// Finds the second-level search tree node whose Tag is the scanned file path and resets
        /// its colour and icons for that node and everything below it.
        /// </summary>
        private void updateSearchTreeForAdvanceScan(bool p_isRunning, string p_folderId, string p_filePath)
        {
            try
            {
                if (trv_Search != null)
                {
                    foreach (TreeNode node in trv_Search.Nodes)
                    {
                        foreach (TreeNode childNode in node.Nodes)
                        {
                            // File nodes hold the path as their Tag, and the paths are compared
                            // after upper-casing both sides.
                            if (childNode.Tag != null && p_filePath.ToUpper() == ((string)childNode.Tag).ToUpper())
                            {
                                iterateNodeForAdvanceScan(childNode);
                                // The break ends the search under the current root only; the
                                // remaining roots are still searched.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "updateSearchTreeForAdvanceScan", e);
            }
        }

        /// <summary>
        /// Recursively restores a node's normal text colour and sets its image from its folder,
        /// then does the same for every child.
        /// </summary>
        private void iterateNodeForAdvanceScan(TreeNode fileNode)
        {
            try
            {
                // The colour is reset to the tree's own ForeColor, not to a fixed colour.
                fileNode.ForeColor = fileNode.TreeView.ForeColor;
                if (fileNode.Tag != null)
                {
                    try
                    {
                        // Nodes whose Tag is not a TagValue holding NodeDetails holding a Folder
                        // throw here and are passed over by the empty catch, keeping their image
                        // while their children are still visited.
                        Folder fdr = (Folder)((BusinessLogic.NodeDetails)((BusinessLogic.TagValue)fileNode.Tag).Tag).Tag;
                        fileNode.ImageIndex = m_objBusinessLogic.GetImageIndex(fdr, true);
                        fileNode.SelectedImageIndex = 10;
                    }
                    catch
                    {
                    }
                }

                foreach (TreeNode childNode in fileNode.Nodes)
                {
                    iterateNodeForAdvanceScan(childNode);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "iterateNodeForAdvanceScan", e);
            }
        }

        /// <summary>
        /// For an ordinary folder, the node with that folder ID in trv_Search gets the image for
        /// its folder and the tree's normal text colour.
        /// </summary>
        private void updateSearchTree(bool p_isRunning, string p_folderId, string p_filePath)
        {
            try
            {
                // A folder ID with no node in the search tree does nothing.
                TreeNode node = m_objBusinessLogic.FindTreeNodeByPath(trv_Search, p_folderId, true);

                if (node != null)
                {
                    if (node.Tag != null)
                    {
                        Folder fdr = (Folder)((BusinessLogic.NodeDetails)((BusinessLogic.TagValue)node.Tag).Tag).Tag;
                        changeImageIndexofSearchTree(node, m_objBusinessLogic.GetImageIndex(fdr, true));
                    }
                    node.ForeColor = node.TreeView.ForeColor;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "updateSearchTree", e);
            }
        }

        delegate void ChangeTreeNodeImageIndex(TreeNode p_node, int p_imageIndex);
        /// <summary>
        /// Sets a search tree node's image index, marshalling to the UI thread when called from a
        /// worker thread; the selected image is set to index 10.
        /// </summary>
        private void changeImageIndexofSearchTree(TreeNode p_node, int p_imageIndex)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ChangeTreeNodeImageIndex(changeImageIndexofSearchTree), new object[] { p_node, p_imageIndex });
                }
                else
                {
                    p_node.ImageIndex = p_imageIndex;
                    p_node.SelectedImageIndex = 10;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "changeImageIndexofSearchTree", e);
            }
        }

        delegate void ShowIndexLoadingControl(bool p_isRunning);
        /// <summary>
        /// Shows or hides the indexing spinner, its percentage label and both panels together,
        /// using the shared counter to decide.
        /// </summary>
        private void showIndexLoading(bool p_isRunning)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ShowIndexLoadingControl(showIndexLoading), new object[] { p_isRunning });
                }
                else
                {
                    // All indicators hide only when no indexing thread is counted as running and
                    // this event is a stop; any other combination shows them.
                    if (m_indexingLoadingCounter <= 0 && !p_isRunning)
                    {
                        mrg_indexLoading.Visible = false;
                        mrg_indexLoading.Active = false;
                        lblIndexingPercentage.Visible = false; 
                        // The spinner colour is set to CornflowerBlue in both branches, so it is
                        // reset whenever the indicator changes.
                        mrg_indexLoading.Color = Color.CornflowerBlue;
                        pnlIndexLoadingCircle.Visible = false;
                        pnlIndexingLabel.Visible = false;
                    }
                    else
                    {
                        mrg_indexLoading.Visible = true;
                        mrg_indexLoading.Active = true;
                        lblIndexingPercentage.Visible = true; 
                        mrg_indexLoading.Color = Color.CornflowerBlue;
                        pnlIndexLoadingCircle.Visible = true;
                        pnlIndexingLabel.Visible = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "showIndexLoading", e);
            }
        }
        #endregion

        #region Methods

        private void AddColumnsToExportReportDataTable()
        {
        }

        #endregion Methods

        #region Initializing
        /// <summary>
        /// Initialisese SYS ClassResource Manager.
        /// </summary>
        public void InitialiseSYSLocalLibrary()
        {
            // Resources are read from the "MailExaminer.MailExaminer" base name in this assembly.
            m_objSYSLocal = new ClassResourceManager("MailExaminer.MailExaminer", Assembly.GetExecutingAssembly());
            // The same manager is also stored in MessageClass.LocaleManager so that other classes
            // can reach it.
            MessageClass.LocaleManager = m_objSYSLocal;
        }

        #endregion Initializing
    }
}
