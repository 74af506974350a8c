/*
 * Switches the main form's right-hand area to whichever navigation panel is chosen, and answers
 * the callbacks raised by the mail, attachment and search user controls. exNavigationBar_Click
 * stores the chosen panel name in MessageClass.m_strCurrentContext, clears splitContainer1.Panel2,
 * then creates or refreshes that panel's control and adds it back. The search callbacks fetch
 * items, cloned mails and search results through m_objBusinessLogic. They also walk trv_Search
 * from its first root node to read or set checked folders, changing check states through Invoke.
 * Selecting in the folder tree resets the shared selected-folder fields in MessageClass and passes
 * the node to a new STA thread that holds m_objFolderSelectionLock while it works.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Data.OleDb;

using MailExaminer;
using MailExaminer.Classes;
using MailExaminer.UserControls;
using MailExaminer.Forms;
using static MailExaminer.Classes.ContextMenuClass;

using Logger;
using PrinoVex;
using PrinoVex.Gadgets;
using PrinoVex.ISearch;
using SYSLocalLibrary;

using PlugIn = CG.Controls.NavigationBar.ExNavigationPanel;
using TORTEZA.SysMessagingItems;
using SelriVel.Tools.SearchUI;

namespace MailExaminer.Forms
{
    /// <summary>
    /// Class for container form
    /// This form contain a tab in which client can select to view different types of Email or other
    /// </summary>
    public partial class OutlookView : GalneVan.Tools.SysForm.SysForm
    {
        #region EventHandlers

        /// <summary>
        /// To check which panel is selected, UI will be built 
        /// accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exNavigationBar_Click(object sender, EventArgs e)
        {
            try
            {

                // Choosing the panel already shown returns here, so its control is not cleared and
                // rebuilt.
                if (!String.IsNullOrEmpty(MessageClass.m_strCurrentContext) &&
                    MessageClass.m_strCurrentContext.Equals(exNavigationBar.SelectedPanel.Name))
                {
                    return;
                }


                // The context is recorded before the switch, because other handlers read it, such
                // as the add-to-evidence callbacks and
                // m_objAttachmentList_EnableAddToEvidenceListEvent. If an exception is logged
                // further down, the context already names this panel, so clicking the same panel
                // again returns early.
                MessageClass.m_strCurrentContext = exNavigationBar.SelectedPanel.Name;
                // Each case adds exactly one control back. A panel name that matches no case
                // leaves Panel2 empty, with the context still updated.
                splitContainer1.Panel2.Controls.Clear();

                #region Switch Navigation Panel
                switch (exNavigationBar.SelectedPanel.Name)
                {
                    #region Mails Panel
                    case "exNavigationPanel_Mails":

                        // -1 means no mail row is remembered as selected when the list is shown
                        // again.
                        MessageClass.LastMailListDGVRowIndexSelected = -1;

                        // The header checkbox is restored from the stored flag only for a list
                        // that already exists; a list created below skips this step.
                        if (m_objMailsList != null)
                        {
                            if (MessageClass.MailNavigationBarTopCheckBoxChecked)
                            {
                                m_objMailsList.CheckCKBox();
                            }
                            else
                            {
                                m_objMailsList.UnCheckCKBox();
                            }
                        }


                        // Add to Evidence is enabled only while no add operation is running;
                        // m_objAttachmentList_EnableAddToEvidenceListEvent clears the flag and
                        // enables it later.
                        if (MessageClass.IsAddToEvidenceisGoingOn == false)
                        {
                            EnableAddToEvidence();
                        }

                        // The mail list is created once and reused; its events are registered only
                        // at creation, so handlers are never attached twice.
                        if (m_objMailsList == null)
                        {
                            m_objMailsList = new MailsList(m_objBusinessLogic, m_font, m_objSYSLocal);
                            registerMailListEvents();
                        }

                        m_objMailsList.initLocalizationStrings();

                        // The user font is applied only when one has been set; otherwise the
                        // control keeps the font it was built with.
                        if (MessageClass.m_font != null)
                        {
                            m_objBusinessLogic.SetFont(MessageClass.m_font, m_objMailsList.Controls);
                        }

                        m_objMailsList.Dock = DockStyle.Fill;
                        splitContainer1.Panel2.Controls.Add(m_objMailsList);

                        // The grid refresh runs after the control is added to Panel2, so it works
                        // on the docked control.
                        m_objMailsList.OnDataBindingComplete();

                        m_objMailsList.m_objBusibessLogic_UpdateGridView();

                        break;
                    #endregion

                    #region Evidence List Panel
                    case "exNavigationPanel_EvidenceList":

                        // The shared row index is reset here as well, so a row remembered in the
                        // mail panel does not carry over to the evidence panel.
                        MessageClass.LastMailListDGVRowIndexSelected = -1;

                        if (m_objEvidenceList != null)
                        {
                            if (MessageClass.EvidenceNavigationBarTopCheckBoxChecked)
                            {
                                m_objEvidenceList.CheckCkBox();
                            }
                            else
                            {
                                m_objEvidenceList.UncheckCkBox();
                            }

                        }

                        m_objEvidenceList.Dock = DockStyle.Fill;

                        if (trvEvidence != null)
                        {
                            trvEvidence.ExpandAll();
                        }

                        if (MessageClass.m_font != null)
                        {
                            m_objBusinessLogic.SetFont(MessageClass.m_font, m_objEvidenceList.Controls);
                        }

                        if (m_objEvidenceList != null)
                        {
                            m_objEvidenceList.initLocalizationStrings();
                        }

                        if (m_objEvidenceList.m_objMailsList != null)
                        {
                            m_objEvidenceList.m_objMailsList.initLocalizationStrings();
                            m_objEvidenceList.m_objMailsList.OnDataBindingComplete();
                        }

                        if (m_objEvidenceList.m_objAttachmentList != null)
                        {
                            m_objEvidenceList.m_objAttachmentList.initLocalizationStrings();
                            m_objEvidenceList.m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();
                        }

                        // Add to Evidence stays disabled while the evidence list is shown.
                        // m_objAttachmentList_EnableAddToEvidenceListEvent also skips enabling it
                        // in this context.
                        DisableAddToEvidence();

                        // The refresh needs a node whose Tag is set, because
                        // RefreshEvidencesForSelectedRows casts that Tag. It is also skipped while
                        // an add is running.
                        if (trvEvidence.SelectedNode != null)
                        {
                            if (trvEvidence.SelectedNode.Tag != null && MessageClass.IsAddToEvidenceisGoingOn == false)
                            {
                                RefreshEvidencesForSelectedRows(trvEvidence.SelectedNode);
                            }
                        }

                        splitContainer1.Panel2.Controls.Add(m_objEvidenceList);
                        break;
                    #endregion

                    #region Attachments List Panel
                    case "exNavigationPanel_Attachments":

                        if (m_objAttachmentList != null)
                        {
                            if (MessageClass.AttachmentNavigationBarTopCheckBoxChecked)
                            {
                                m_objAttachmentList.CheckTopCkBox();
                            }
                            else
                            {
                                m_objAttachmentList.UnCheckTopCkBox();
                            }
                        }

                        if (MessageClass.IsAddToEvidenceisGoingOn == false)
                        {
                            EnableAddToEvidence();
                        }

                        // The attachment list is created once. Grid columns are added and five
                        // events are subscribed only at creation. A new list also starts with its
                        // top checkbox unchecked and its header checkbox disabled.
                        if (m_objAttachmentList == null)
                        {
                            m_objAttachmentList = new AttachmentsList(m_objBusinessLogic, m_font, m_objSYSLocal);
                            AddColumnsToAttachmentListDataGrid();

                            m_objAttachmentList.e_ExportCheckedItems += new AttachmentsList.ExportCheckedItems(m_objAttachmentList_e_ExportCheckedItems);
                            m_objAttachmentList.AddSelectedItemsToEvidenceListEvent += new AttachmentsList.AddSelectedItemsToEvidenceListDelegate(m_objAttachmentList_AddSelectedItemsToEvidenceListEvent);
                            m_objAttachmentList.AddCurrentItemToEvidenceListEvent += new AttachmentsList.AddCurrentItemToEvidenceListDelegate(m_objAttachmentList_AddCurrentItemToEvidenceListEvent);
                            m_objAttachmentList.GetImageEvent += new AttachmentsList.GetImageDelegate(m_objAttachmentList_GetImageEvent);
                            m_objAttachmentList.EnableAddToEvidenceListEvent += new AttachmentsList.EnableAddToEvidenceListDelegate(m_objAttachmentList_EnableAddToEvidenceListEvent);

                            m_objAttachmentList.UnCheckTopCkBox();
                            m_objAttachmentList.DisableHeaderCheckBox();
                        }

                        m_objAttachmentList.initLocalizationStrings();

                        // Binding completion runs once before the control is added to Panel2 and
                        // once more after it is added.
                        m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();

                        if (MessageClass.m_font != null)
                        {
                            m_objBusinessLogic.SetFont(MessageClass.m_font, m_objAttachmentList.Controls);
                        }

                        if (m_objAttachmentList.Dock != DockStyle.Fill)
                        {
                            m_objAttachmentList.Dock = DockStyle.Fill;
                        }

                        splitContainer1.Panel2.Controls.Add(m_objAttachmentList);

                        m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();
                        break;
                    #endregion

                    #region Search Panel
                    case "exNavigationPanel_Search":
                        if (MessageClass.IsAddToEvidenceisGoingOn == false)
                        {
                            EnableAddToEvidence();
                        }

                        // The font is applied only to a search control that already exists, so the
                        // first time this panel is shown no font is set here.
                        if (MessageClass.m_font != null && m_objSearchControl != null)
                        {
                            m_objBusinessLogic.SetFont(MessageClass.m_font, m_objSearchControl.Controls);
                        }

                        // CreateSearchUserControlObject(null) is expected to assign
                        // m_objSearchControl, since the next line subscribes to it directly. The
                        // context-menu handler is attached only on creation.
                        if (m_objSearchControl == null)
                        {
                            CreateSearchUserControlObject(null);
                            m_objSearchControl.OngettingContextMenuObj += new SearchUserControl.GetContextMenuObject(m_objSearchControl_OngettingContextMenuObj);
                        }

                        // The storage path and language are set again every time the panel is
                        // shown, so changes made since the last visit reach the control.
                        m_objSearchControl.AppStoragePath = MessageClass.str_AppDestinationPath;
                        m_objSearchControl.initLocalizationStrings(MessageClass.str_SelectedLanguage, false);
                        m_objSearchControl.Dock = DockStyle.Fill;

                        splitContainer1.Panel2.Controls.Add(m_objSearchControl);
                        break;
                    #endregion

                    #region Contacts Panel
                    case "exNavigationPanel_Contacts":
                        if (MessageClass.IsAddToEvidenceisGoingOn == false)
                        {
                            EnableAddToEvidence();
                        }

                        // The contact list is neither created nor null-checked here; it must
                        // already exist before this panel is chosen.
                        m_objContactList.ChangeLanguage(MessageClass.str_SelectedLanguage);
                        splitContainer1.Panel2.Controls.Add(m_objContactList);
                        break;
                    #endregion

                    case "exNavigationPanel_Journal":

                        if (MessageClass.IsAddToEvidenceisGoingOn == false)
                        {
                            EnableAddToEvidence();
                        }

                        // The journal control must also exist already; only its docking and
                        // language are set here.
                        if (m_SysJournalControlObj.Dock != DockStyle.Fill)
                        {
                            m_SysJournalControlObj.Dock = DockStyle.Fill;
                        }

                        m_SysJournalControlObj.ChangeLanguage(MessageClass.str_SelectedLanguage);
                        splitContainer1.Panel2.Controls.Add(m_SysJournalControlObj);

                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so Panel2 may stay cleared or hold a partly prepared
                // control.
                m_objLogFile.LogError(CLASS_NAME, "exNavigationBar_Click", ex);
            }
        }

        /// <summary>
        /// Gives the search control the context menu that the business logic builds for this fixed
        /// combination of flags.
        /// </summary>
        private ContextMenuStrip m_objSearchControl_OngettingContextMenuObj()
        {
            return m_objBusinessLogic.GetContextMenuStrip(false, true, true, false, false);
        }

        /// <summary>
        /// Raised by the attachment list when an add to evidence ends. It clears the busy flag and
        /// enables the button again, except when the evidence panel is current, where the button
        /// stays disabled.
        /// </summary>
        private void m_objAttachmentList_EnableAddToEvidenceListEvent()
        {
            MessageClass.IsAddToEvidenceisGoingOn = false;

            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
            {
                EnableAddToEvidence();
            }
        }

        /// <summary>
        /// Refreshes the evidence list for the selected evidence tree node
        /// when the displayed rows differ from the stored evidence count.
        /// </summary>
        private void RefreshEvidencesForSelectedRows(TreeNode p_selectedNode)
        {
            string strMethodName = "RefreshEvidencesForSelectedRows";
            string strCurrentNodeName = "";
            try
            {

                // The node Tag must be a TagValue whose Tag is a NodeDetails whose Tag is the
                // reader ID string; any other shape throws and is logged.
                string strReaderID = (string)((BusinessLogic.NodeDetails)((BusinessLogic.TagValue)p_selectedNode.Tag).Tag).Tag;
                // The tree node text includes a count, which is stripped so the name can be
                // matched case-insensitively against the tab names below.
                strCurrentNodeName = m_objBusinessLogic.GetEvidenceTreeNodeTextWithoutCount(p_selectedNode.Text);
                int intEvidenceCount = m_objBusinessLogic.GetTotalEvidencesCountForReaderID(strReaderID, strCurrentNodeName);

                if (!String.IsNullOrEmpty(strCurrentNodeName))
                {
                    if (strCurrentNodeName.ToLower() == MessageClass.constants.EvidenceListConstants.MailTabName.ToLower())
                    {
                        //This condition was added to check  
                        //whether the number of mails displayed is same as evidences added and if not then 
                        //evidence is selected already
                        if (m_objEvidenceList.m_objMailsList.dataGridView_MailItems.Rows.Count != intEvidenceCount)
                        {
                            // Example: the Mails grid shows 3 rows while 5 evidences are stored
                            // for this reader, so the node is selected again with 3, false and the
                            // Mails tab. With 5 rows shown, nothing happens.
                            selectEvidenceTreeNode(p_selectedNode, m_objEvidenceList.m_objMailsList.dataGridView_MailItems.Rows.Count, false, EvidenceList.evidenceTab.Mails);
                        }
                    }
                    else if (strCurrentNodeName.ToLower() == MessageClass.constants.EvidenceListConstants.AttachmentTabName.ToLower())
                    {
                        if (m_objEvidenceList.m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count != intEvidenceCount)
                        {
                            selectEvidenceTreeNode(p_selectedNode, m_objEvidenceList.m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count, false, EvidenceList.evidenceTab.Attachment);
                        }
                    }
                    else if (strCurrentNodeName.ToLower() == MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower())
                    {
                        // The All node is always selected again, with 0 and true, without
                        // comparing counts; the count fetched above is not used in this case.
                        selectEvidenceTreeNode(p_selectedNode, 0, true, EvidenceList.evidenceTab.All);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// Returns null when GetImage fails, so subscribers must handle a missing image.
        /// </summary>
        private Image m_objAttachmentList_GetImageEvent(RequiredImage objImageRequired)
        {
            try
            {
                return GetImage(objImageRequired);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objAttachmentList_GetImageEvent", ex);
            }
            return null;
        }

        /// <summary>
        /// false adds only the current item. The current context tells AddToEvidenceList which
        /// panel the request came from.
        /// </summary>
        void m_objAttachmentList_AddCurrentItemToEvidenceListEvent()
        {
            AddToEvidenceList(false, MessageClass.m_strCurrentContext);
        }

        /// <summary>
        /// true adds the selected items, again tagged with the current panel context.
        /// </summary>
        void m_objAttachmentList_AddSelectedItemsToEvidenceListEvent()
        {
            AddToEvidenceList(true, MessageClass.m_strCurrentContext);
        }

        /// <summary>
        /// The toolbar export handler is called with null sender and event args.
        /// </summary>
        private void m_objAttachmentList_e_ExportCheckedItems()
        {
            toolStripBtn_Export_Click(null, null);
        }

        /// <summary>
        /// Gets a copy of the mail found by search
        /// </summary>
        /// <param name="p_MailID"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.Mail m_objSearchControl_OnMailObjectRequest(MailID p_MailID)
        {
            TORTEZA.SysMessagingItems.Mail objResultMail = null;
            TORTEZA.SysMessagingItems.Mail clonedMailItem = null;

            try
            {
                // A null lookup result leaves clonedMailItem null, and null is returned.
                object objSerachItem = m_objBusinessLogic.GetSearchItem(p_MailID);
                if (objSerachItem != null)
                {
                    // A search item that is not a Mail throws here; the error is logged and null
                    // is returned.
                    objResultMail = (TORTEZA.SysMessagingItems.Mail)objSerachItem;
                    // The caller gets the new Mail that Clone filled from the search item, not the
                    // object GetSearchItem returned.
                    clonedMailItem = new TORTEZA.SysMessagingItems.Mail();
                    ((GenericMessageItem)clonedMailItem).Clone(objResultMail);
                    objResultMail = null;
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objSearchControl_OnMailObjectRequest", "search", ex);
            }

            return clonedMailItem;
        }

        /// <summary>
        /// Gets selected folder Ids
        /// </summary>
        /// <param name="p_folderIdArray"></param>
        void m_objSearchControl_OnGetFolderID(out List<string> p_folderIdArray)
        {
            // The list is created before anything can fail, so the out value is never null; on any
            // error it may be empty or partly filled.
            p_folderIdArray = new List<string>();

            try
            {

                // Collection starts at the first root node only. An empty tree throws on Nodes[0],
                // which is logged, and the empty list is returned.
                GetNodeRecursive(trv_Search.Nodes[0], ref p_folderIdArray);

                return;
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, "m_objSearchControl_OnGetFolderID", ex);
            }
        }

        /// <summary>
        /// Get the folder Id
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="p_objFolderIds"></param>
        void GetNodeRecursive(TreeNode treeNode, ref List<string> p_objFolderIds)
        {

            try
            {
                // A node contributes its folder ID only if it is checked and has a non-string Tag,
                // and that Tag's NodeDetails does not hold the mailbox type named in
                // MessageClass.MailBoxObjectNamespace. The folder ID must also be non-empty, and
                // the node's ImageIndex must differ from GetImageIndex(folder, false).
                if (treeNode != null && treeNode.Checked == true && treeNode.Tag != null
                                   && treeNode.Tag.GetType().ToString().ToLower() != "System.String".ToLower())
                {
                    BusinessLogic.TagValue objtv = (BusinessLogic.TagValue)treeNode.Tag;
                    BusinessLogic.NodeDetails objNodeDetails = (BusinessLogic.NodeDetails)objtv.Tag;
                    if (objNodeDetails.Tag.GetType().ToString().ToLower() != MessageClass.MailBoxObjectNamespace.ToLower())
                    {
                        TORTEZA.SysMessagingItems.Folder objFolder = (TORTEZA.SysMessagingItems.Folder)objNodeDetails.Tag;
                        int imageIndex = m_objBusinessLogic.GetImageIndex(objFolder, false);
                        string uniqueFolderId = objFolder.m_objFolderID.GetUniqueFolderID();

                        if (uniqueFolderId != "" && treeNode.ImageIndex != imageIndex)
                        {
                            p_objFolderIds.Add(uniqueFolderId);
                        }

                    }
                }

                // Children are visited whether or not the parent qualified. An exception at one
                // node ends that node's subtree, while the parent's loop goes on with the next
                // sibling.
                foreach (TreeNode childTreeNode in treeNode.Nodes)
                {
                    GetNodeRecursive(childTreeNode, ref p_objFolderIds);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetNodeRecursive", ex);
            }
        }

        /// <summary>
        /// Called from search control - checks the given folders in the search tree
        /// </summary>
        /// <param name="p_folderIdArray"></param>
        void m_SearchUserControl_OnSelectFolders(List<string> p_folderIdArray)
        {
            try
            {
                // All checks are cleared first, so only the given IDs end up checked. Each ID then
                // walks the whole tree again.
                DeselectFoldersRecursive(trv_Search.Nodes[0]);

                foreach (string str in p_folderIdArray)
                {
                    SelectFoldersRecursive(trv_Search.Nodes[0], str);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_SearchUserControl_OnSelectFolders", ex);
            }
        }

        void DeselectFoldersRecursive(TreeNode treeNode)
        {
            try
            {
                // Nodes with string tags and mailbox nodes are left as they are. Invoke applies
                // the check change on the control's thread, because these walks may run on a
                // worker thread.
                if (treeNode != null && treeNode.Tag != null && treeNode.Tag is string == false)
                {
                    BusinessLogic.TagValue objtv = (BusinessLogic.TagValue)treeNode.Tag;
                    BusinessLogic.NodeDetails objNodeDetails = (BusinessLogic.NodeDetails)objtv.Tag;
                    if (objNodeDetails.Tag is Mailbox == false)
                    {
                        Invoke(new delegate_checkTreeNode(checkTreeNode), treeNode, false);
                    }
                }

                // Recursion continues into every child, including the children of skipped mailbox
                // nodes.
                foreach (TreeNode childNode in treeNode.Nodes)
                {
                    DeselectFoldersRecursive(childNode);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SelectFoldersRecursive", ex);
            }
        }

        /// <summary>
        /// Checking a node also unchecks all its descendant folders. Calling Invoke from the UI
        /// thread runs the delegate directly, so the nested DeselectFoldersRecursive calls work
        /// here.
        /// </summary>
        void checkTreeNode(TreeNode p_treeNode, bool p_checkState)
        {
            try
            {
                p_treeNode.Checked = p_checkState;

                if (p_checkState == true && p_treeNode.Nodes != null)
                {
                    foreach (TreeNode childNode in p_treeNode.Nodes)
                    {
                        DeselectFoldersRecursive(childNode);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "checkTreeNode", ex);
            }
        }

        /// <summary>
        /// Called from search control - checks the tree node of the given folder
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="p_objFolderId"></param>
        void SelectFoldersRecursive(TreeNode treeNode, string p_objFolderId)
        {
            try
            {
                if (treeNode != null && treeNode.Tag != null && treeNode.Tag is string == false)
                {
                    BusinessLogic.TagValue objtv = (BusinessLogic.TagValue)treeNode.Tag;
                    BusinessLogic.NodeDetails objNodeDetails = (BusinessLogic.NodeDetails)objtv.Tag;
                    if (objNodeDetails.Tag is Mailbox == false)
                    {
                        Folder objFolder = (Folder)objNodeDetails.Tag;
                        string uniqueFolderId = objFolder.m_objFolderID.GetUniqueFolderID();

                        // IDs match case-insensitively. Example: for IDs [child, parent], the
                        // child is checked in the first pass. Checking the parent in the second
                        // pass unchecks it again through checkTreeNode, so a checked parent
                        // overrides descendants checked earlier.
                        if (string.Compare(uniqueFolderId, p_objFolderId, true) == 0)
                            this.Invoke(new delegate_checkTreeNode(checkTreeNode), treeNode, true); // Mark as checked when called from thread
                    }
                }

                if (treeNode.Nodes != null)
                {
                    foreach (TreeNode childNode in treeNode.Nodes)
                    {
                        SelectFoldersRecursive(childNode, p_objFolderId);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SelectFoldersRecursive", ex);
            }
        }

        void SearchContextMenu_Export_Click(object sender, EventArgs e)
        {
            try
            {
                // Exporting is refused with a warning while a scan is running; otherwise the same
                // sender and args go to the toolbar export handler.
                if (MessageClass.IsScanningGoingOn)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                                        MessageClass.constants.UTIL_MSG_EXPORT_CLICKED_WHILE_SCANNING, Choice.OK, IconType.Warning);
                    return;
                }
                toolStripBtn_Export_Click(sender, e);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SearchContextMenu_Export_Click", ex);
            }
        }

        /// <summary>
        /// Gets the item based on ID sepcified
        /// </summary>
        /// <param name="p_itemID"></param>
        /// <param name="objResult"></param>
        void m_objSearchControl_OnResultRequest(object p_itemID, out object objResult)
        {
            // objResult stays null when the ID is null or nothing is found; both cases are only
            // logged, not returned to the caller as errors.
            objResult = null;

            try
            {
                if (p_itemID == null)
                    throw new Exception("id is null.");

                objResult = m_objBusinessLogic.GetSearchItem(p_itemID);

                // The unsaved-changes flag is set before the null check, so a failed lookup also
                // marks the session as changed.
                MessageClass.AreAnyChangesMadeSinceLastSave = true;
                if (objResult == null)
                    throw new Exception("Unable to get Item for id '" + p_itemID + "'");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objSearchControl_OnResultRequest", ex);
            }
            finally
            {
                p_itemID = null;
            }
        }

        /// <summary>
        /// On search click
        /// </summary>
        /// <param name="p_FiltersArray"></param>
        /// <param name="objResult"></param>
        void m_objSearchControl_OnSearchClick(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_FiltersArray, out ISearch.Result[] objResult)
        {
            // On failure the search control receives a null result array, not an exception.
            objResult = null;
            try
            {
                objResult = m_objBusinessLogic.Search(p_FiltersArray);
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, "m_objSearchControl_OnSearchClick", ex);
            }
        }

        void trvFolder_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The selected-folder fields are cleared so no value from the previous folder
                // remains while the new selection is processed.
                MessageClass.str_SelectedTreeNodeFolderID = null;
                MessageClass.str_SelectedTreeNodeSourceFilePath = null;
                MessageClass.str_SelectedTreeNodeReaderID = null;
                MessageClass.str_SelectedTreeNodeUniqueFolderID = null;

                // The remembered mail row is reset, and the mail list's header checkbox is
                // disabled, for the new folder.
                MessageClass.LastMailListDGVRowIndexSelected = -1;

                if (m_objMailsList != null)
                {
                    m_objMailsList.DisableHeaderCheckBox();
                }

                // The folder selection work runs on a separate STA thread so this handler returns
                // at once. A second selection starts another thread while the first is still
                // running; the threads take turns, and one whose node is no longer the last selected
                // stops before it shows or records its folder.
                Thread objt = new Thread(TreeViewFolderAfterSelectThread);
                // The apartment state has to be set before Start; SetApartmentState throws once
                // the thread is running.
                objt.SetApartmentState(ApartmentState.STA);
                object objSelectedNode = e.Node;
                // The last selected node is recorded before the thread starts, so a thread that is
                // already waiting or running sees the newer selection.
                m_objLastSelectedFolderNode = e.Node;
                objt.Start(objSelectedNode);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "trvFolder_AfterSelect", ex);
            }
        }

        void TreeViewFolderAfterSelectThread(object objSelectedNode)
        {
            try
            {
                // The lock lets only one TreeViewFolderAfterSelect run at a time.
                lock (m_objFolderSelectionLock)
                {
                    TreeViewFolderAfterSelect(objSelectedNode);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught and logged here because an unhandled exception on a worker
                // thread would end the process.
                m_objLogFile.LogError(CLASS_NAME, "TreeViewFolderAfterSelectThread", ex);
            }
        }
        #endregion
    }
}
