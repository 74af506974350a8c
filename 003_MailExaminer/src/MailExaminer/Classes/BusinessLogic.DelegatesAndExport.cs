namespace MailExaminer.Classes
{
    #region NameSpaces

    using TORTEZA.MailExaminerCommon;
    using TORTEZA.SysMessagingItems;
    using GalneVan.Tools.SysDataGridView;
    using Logger;
    using MailExaminerManager;
    using MailExaminerManager.Classes;
    using static MailExaminerManager.Classes.Message;
    using Microsoft.Win32;
    using PrinoVex.Gadgets;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    #endregion

    /// <summary>
    /// This class uses for perform some functionalities while firing button click or menu click.
    /// </summary>
    public partial class BusinessLogic    
    {
        #region  Delegates

        /// <summary>
        /// Tree view Delegates
        /// </summary>
        /// <param name="p_objTreeView">Node to be expand</param>
        internal delegate void ExpandAllTreView(TreeView p_objTreeView);

        /// <summary>
        /// This delegate used to update UI
        /// </summary>
        /// <param name="p_objTreeView">Node to be refresh</param>
        internal delegate void RefreshTreeVieww(TreeView p_objTreeView);

        /// <summary>
        ///  This delegate used to update parent and child node while they are deserialized
        /// </summary>
        /// <param name="p_ParentNode">parent node instance</param>
        /// <param name="p_ChildNode">child node instance</param>
        internal delegate void AddChildNode(TreeNode p_ParentNode, TreeNode p_ChildNode);

        /// <summary>
        /// Update in tree view control
        /// </summary>
        /// <param name="p_objTreeView">tree view instance</param>
        /// <param name="p_objTreeNode">tree node instance</param>
        internal delegate void AddNodeToTreeView(TreeView p_objTreeView, TreeNode p_objTreeNode);

        /// <summary>
        /// Update tree node details like tag, filepath etc. 
        /// </summary>
        /// <param name="p_treeNode">tree node</param>
        /// <param name="NewText">tree node name</param>
        /// <param name="objTagValue">tree node tag details</param>
        internal delegate void UpdateTreeNode(TreeNode p_treeNode, string NewText, TagValue objTagValue);

        /// <summary>
        /// Report as checking tree node items
        /// </summary>
        /// <param name="p_strCurrentContext">folder types</param>
        /// <param name="p_strUniqueFolderId">folder unique id</param>
        internal delegate void CheckTreeViewNode(string p_strCurrentContext, string p_strUniqueFolderId);

        /// <summary>
        /// Report as unchecking tree node items
        /// </summary>
        /// <param name="p_strCurrentContext">folder types</param>
        /// <param name="p_strUniqueFolderId">folder unique id</param>
        internal delegate void UncheckTreeViewNode(string p_strCurrentContext, string p_strUniqueFolderId);

        /// <summary>
        /// Update mails count in tree-node text, when a mail is added to that folder.
        /// </summary>
        /// <param name="p_strTreeNodePath">tree node path</param>
        public delegate void UpdateMailsCount(string p_strTreeNodePath);

        /// <summary>
        /// Update attachments count in tree-node text, when a mail is added attachment is a part of it.
        /// </summary>
        /// <param name="p_TreeNode">tree node</param>
        /// <param name="NewText">text to be replaced</param>
        public delegate void UpdateCategoryAttachmentCount(ref TreeNode p_TreeNode, string NewText);

        /// <summary>
        /// updated folder messages count while advance scan and while close the SingleSource file. 
        /// </summary>
        /// <param name="SourceFilePath">SourceFilePath</param>
        public delegate void UpdateFolderCountAfterAdvanceScan(string SourceFilePath);

        public delegate void FoundMailBox(object p_obj);

        public delegate void FoundFolder(object p_obj);

        public delegate void FoundMailBoxAfterDeserialize(object p_obj);

        /// <summary>
        /// Called after all source files have been deserialized
        /// </summary>
        internal delegate void AllFilesDeserializedDelegate();

        /// <summary>
        /// Enable/Disable header check box (in Grid control)
        /// </summary>
        /// <param name="UniqueFolderID">unique folder id</param>
        internal delegate void EnableHeaderCheckBoxDelegate(string UniqueFolderID);

        /// <summary>
        /// delegate to set checked gridview check box
        /// </summary>
        /// <param name="p_DataGridView">SysDataGridView object</param>
        /// <param name="p_dtToBind">DataTable to bind</param>
        internal delegate void BindDataTable(SysDataGridView p_DataGridView, DataTable p_dtToBind);

        /// <summary>
        /// To invoke UI elements asynchronously 
        /// <para>(
        /// while filtering (on node selection) 
        /// or </para>
        /// <para>while reserializing messages 
        /// or </para>
        /// </summary>
        /// <param name="f_DT">DataTable object</param>
        public delegate void BindDataGridView(DataTable f_DT);

        /// <summary>
        /// Selects the first row in datagridview asynchronously
        /// </summary>
        public delegate void SelectDataGridView1stRow();


        /// <summary>
        /// Updates the datagridview row count  asynchronously
        /// </summary>
        public delegate void UpdateDataGridView();

        /// <summary>
        /// a delgate to allow changes to a controls properties from another thread
        /// </summary>
        internal delegate void InitialiseSearchUserControlAfterDeserialization(string SearchResultsArchivePath);


        /// <summary>
        ///  Called from the DataLoadingThread to do stuff after a single source file has been deserialized
        /// </summary>
        internal delegate void oneSourceFileDeserialized(string SourceFilePath, string SelectedFileType);

        /// <summary>
        /// Progress percentage on to Status bar while export
        /// </summary>
        /// <param name="p_Percentage">Progress percentage(1,2,3,...,100)</param>
        public delegate void UpdateExportPercentage(int p_Percentage);

        /// <summary>
        /// Progress percentage on to Status bar while scanning
        /// </summary>
        /// <param name="p_Percentage">Progress percentage(1,2,3,...,100)</param>
        public delegate void UpdateScanPercentage(int p_Percentage);

        /// <summary>
        /// Deserialize files while search engine has got mails.
        /// </summary>
        public delegate void UpdateUIDequePercentage(int p_Percentage);

        /// <summary>
        /// delegate showing Updating exporting information in a datatable
        /// </summary>
        internal delegate void ExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpPrgInfo);


        /// <summary>
        /// delegate showing Exporting information completed
        /// </summary>
        internal delegate void ExportComplete(
            TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpPrgInfo);



        /// <summary>
        /// updated drive with full info , Used to format node tag with drive free space information
        /// </summary>
        internal delegate void ExportDriveFullInfo();

        /// <summary>
        /// To enable loading 
        /// </summary>
        internal delegate void dEnableLoadingToolStrip();

        /// <summary>
        /// To disable loading
        /// </summary>
        internal delegate void dDisableLoadingToolStrip();

        /// <summary>
        /// Used to Get the selected Tree node only in UI thread
        /// </summary>
        internal delegate object GetSelectedTreeNodeTag();

        public delegate void IndexingThreadRunning(bool p_isRunning, string p_folderID,
            string p_filePath);

        public delegate void StopSearchEngine();

        /// <summary>
        /// delegate to do a /raiseScanComplete call from non UI thread
        /// </summary>
        public delegate void RaiseScanComplete();


        public delegate void DataTableRowAdded(int rowIndex, int TotalRowsAdded);

        public delegate void UpdateEvidenceTreeView(string ReaderID, string tabName, bool incrementCount);

        internal delegate void UpdateAttachmentsCountForDeSerializedFile(string SourceFilePath);

        internal delegate void UpdateMailsCountForDeserializedFile(string SourceFilePath);

        internal delegate void FolderScanningCompleted(string UniqueFolderID);

        /// <summary>
        ///  delegate for starting new thread to provide information about items selected to export
        /// </summary>
        internal delegate void ExportCheckedItems();

        /// <summary>
        /// delegate to check folder Loading enabled
        /// </summary>
        internal delegate void CheckLoadingEnabled();

        /// <summary>
        /// delegate for getting an image from the right click menu
        /// </summary>
        internal delegate System.Drawing.Image GetImageDelegate(
            ContextMenuClass.RequiredImage objImageRequired);

        internal delegate void FolderItemsCompletedDelegate(ClsFolderCompletion p_clsFoldCompletion);

        /// <summary>
        /// Exports Single Item
        /// </summary>
        internal delegate void ExportSingleItem(TORTEZA.MailExaminerCommon.exportType p_objExportType);

        /// <summary>
        /// Evidence on language change load
        /// </summary>
        /// <param name="p_objContact"></param>
        internal delegate void OnLanguageChangeForOtherItem(object p_objContact);

        /// <summary>
        /// Evidence on journal load
        /// </summary>
        /// <param name="p_objJournal"></param>
        internal delegate void OnGettingJournal(object p_objJournal);

        /// <summary>
        /// Evidence on contact load
        /// </summary>
        /// <param name="p_objContact"></param>
        internal delegate void OnGettingContact(object p_objContact);

        /// <summary>
        /// Adding Evidence to Evidence Tree and in MVP
        /// </summary>
        /// <param name="addOption"></param>
        internal delegate void OnAddEvidence(string addOption);

        /// <summary>
        /// Deleting Evidence from Evidence Tree and from MVP
        /// </summary>
        /// <param name="delOption"></param>
        internal delegate void OnEvidenceDelete(string delOption, MessageClass.EvidenceType evidenceType);

        /// <summary>
        /// Sending file for Review to OCR
        /// </summary>
        /// <param name="ReviewOption"></param>
        internal delegate void OnSendForReview(string ReviewOption);

        /// <summary>
        /// Closes the review progress
        /// </summary>
        private delegate void delCloseReviewPrg();

        /// <summary>
        /// Add rows to datatable
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="AttachmentCount"></param>
        /// <param name="Tag"></param>
        /// <param name="Checked"></param>
        /// <param name="Subject"></param>
        /// <param name="SenderEmailAddress"></param>
        /// <param name="To"></param>
        /// <param name="SentOn"></param>
        /// <param name="ReceivedDateTime"></param>
        /// <param name="Size"></param>
        /// <param name="CompleteMailID"></param>
        /// <returns></returns>
        internal delegate bool AddRowsToDataTableDelegate(DataTable dataTable,
          int AttachmentCount, object Tag, bool Checked, string Subject,
          string SenderEmailAddress, string To, string SentOn,
           string ReceivedDateTime, string Size, string CompleteMailID);
        #endregion

        #region Private Members

        /// <summary>
        /// Holds Tree node details
        /// </summary>
        [Serializable]
        internal class NodeDetails : IXmlSerializable
        {
            internal object Tag;
            internal string FilePath;
            internal bool isCountShown;
            internal string m_strCnt;
            internal bool isProcessingShown;
            #region IXmlSerializable Members

            /// <summary>
            /// Serialization writes nothing and reading consumes nothing, so none of the node
            /// fields survive an XML round trip.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
            }

            public void ReadXml(XmlReader reader)
            {
            }

            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            #endregion

            /// <summary>
            /// The path and count text start empty rather than null.
            /// </summary>
            public NodeDetails()
            {
                FilePath = string.Empty;
                m_strCnt = string.Empty;
            }
        }

        /// <summary>
        /// class to save tags of the grid
        /// </summary>
        internal class GridTag
        {
            internal object Tag;
            internal string SelectedFilePath;
        }

        /// <summary>
        /// class to save the tag of the tree node data
        /// </summary>
        internal class TagValue
        {
            public object Tag;
            public string FolderType;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        ///  Handle delete evidence menu items click event for Contact, Appointment and Journal section
        /// </summary>
        /// <param name="sender">Object Instance</param>
        /// <param name="e">ToolStripItemClickedEventArgs object</param>
        private void f_deleteMenuItem_DropDownItemClicked(
            Object sender, ToolStripItemClickedEventArgs e)
        {
            string ERROR_SOURCE = "f_deleteMenuItem_DropDownItemClicked";

            try
            {
                // Choosing No ends the handler here, so nothing is deleted without confirmation.
                if (DialogResult.No ==

                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                        MessageClass.constants.UTIL_MSG_DELETE_CURRENT_ITEM,

                        Choice.YesNo, IconType.Warning))
                {
                    //No Button Clicked Closing Current Context Menu
                    return;
                }

                // The delete is always reported with the Contacts evidence type, whichever
                // section's menu raised the click. Nothing happens if no handler is attached.
                if (null != this.cd)
                {
                    this.cd(e.ClickedItem.Text, MessageClass.EvidenceType.Contacts);
                }
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
        }

        #endregion Event Handlers

        #region Event Methods

        /// <summary>
        /// Method to export checked items
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        internal void ExportSelectedItems(Object sender, EventArgs e)
        {
            try
            {
                //if Export is running don't allow to export again
                if (MessageClass.ExportFlag)
                {
                    return;
                }

                // If no handler is attached, the null call throws and the error is only logged.
                this.cf();
            }

            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, "ExportSelectedItems", ex);
            }
        }

        /// <summary>
        ///Do work for the background worker thread
        /// </summary> 
        private void f_objExportSinlgeItemBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string ERROR_SOURCE = "f_objExportBackWorker_DoWork";
            ExportArguments p_objExpArgs = null;
            try
            {
                // The worker argument must be an ExportArguments instance. Any other type throws
                // here and the error is only logged.
                p_objExpArgs = (ExportArguments)e.Argument;
                ExportSingleEvidenceItem(p_objExpArgs);
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
            finally
            {
                p_objExpArgs = null;
            }
        }



        /// <summary>
        ///Do work for the background worker thread
        /// </summary> 
        private void f_objExportBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string ERROR_SOURCE = "f_objExportBackWorker_DoWork";
            try
            {
                // A wrong argument type fails this cast and is logged, not rethrown, so the worker
                // still completes normally.
                ExportArguments p_objExpArgs = (ExportArguments)e.Argument;
                ExportingItems(p_objExpArgs);
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }

        }
        /// <summary>
        /// Different Export Items
        /// </summary>
        /// <param name="p_objExpArgs"></param>
        private void ExportingItems(ExportArguments p_objExpArgs)
        {
            ArrayList arrMailsInFolder = null;
            // the demo limits of the export follow the licence status read at start
            p_objExpArgs.IsDemoVersion = MessageClass.IsDemoVersion;

            string ERROR_SOURCE = "ExportingItems";
            try
            {
                // The item keys are matched by exact string. An unknown key exports nothing and
                // raises no error.
                switch (p_objExpArgs.ExportItem)
                {
                    //Calling Legacy Mails Export
                    case "mails":
                        {
                            //retrieving mailids within folder if alleady not retrieved
                            //(i.e while clicking export button without selecting context menu
                            foreach (string strKey in m_dicExpMails.Keys)
                            {
                                if (m_dicExpMails[strKey].MailIdList.Count == 0)
                                {
                                    arrMailsInFolder = GetMailIdsForFolderIds(strKey);
                                    //if mails are found then add them
                                    if (null != arrMailsInFolder)
                                    {
                                        m_dicExpMails[strKey].MailIdList = arrMailsInFolder;
                                    }
                                    // The variable is cleared so that a folder whose lookup
                                    // returns null cannot pick up the ids of the previous folder.
                                    arrMailsInFolder = null;
                                }
                            }
                            p_objExpArgs.exportItemType = exportType.message;

                            m_objManager.ExportGenericMsgItem(p_objExpArgs, m_dicExpMails, true);

                            break;
                        }
                    //Calling Legacy Attachment Export
                    case "attachment":

                        m_objManager.ExportAttachments(p_objExpArgs, m_arrLstSelectedAttachmentItems);

                        break;

                    //Calling Evidences Export
                    case "evidences":

                        //Restting no of export complete event setting to 0
                        m_intExpCompleteEventCnt = 0;

                        //check whether any one of the export Item exists
                        if (m_arrLstSelectedEvidenceAttachmentList.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }

                        if (m_dicExpEvidenceMails.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }

                        if (m_dicExpEvidenceContacts.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }


                        //If Evidence Mail Count > 0 than Export Selected Mails
                        if (m_dicExpEvidenceMails.Count > 0)
                        {
                            p_objExpArgs.exportItemType = exportType.message;
                        }

                        // This call runs even when no evidence mails are selected, because it also
                        // carries the evidence attachment list; the item type is then left as the
                        // caller set it.
                        m_objManager.ExportEvidences(p_objExpArgs, m_dicExpEvidenceMails,
                            m_arrLstSelectedEvidenceAttachmentList, true);

                        //If No of Evidence records> 0 than Export Selected Evidences
                        if (m_dicExpEvidenceContacts.Count > 0)
                        {
                            // The same argument object is reused, so its item type is switched to
                            // contact only after the mail and attachment export has been handed
                            // over.
                            p_objExpArgs.exportItemType = exportType.contact;

                            m_objManager.ExportEvidences(p_objExpArgs, m_dicExpEvidenceContacts,
                                null, false);
                        }

                        break;

                    //Calling Search Result Export
                    case "search":

                        //Restting no of export complete event setting to 0
                        m_intExpCompleteEventCnt = 0;

                        //check whether any one of the export Item exists
                        if (m_arrLstSearchAttachmentList.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }

                        if (m_dicExpSearchMails.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }

                        if (m_dicExpSearchContacts.Count == 0)
                        {
                            m_intExpCompleteEventCnt += 1;
                        }


                        //If Search Mail Count >0 than Export Selected Mails
                        if (m_dicExpSearchMails.Count > 0)
                        {
                            p_objExpArgs.exportItemType = exportType.message;
                        }

                        // This call runs even when no search mails are selected, because it also
                        // carries the search attachment list; the item type is left as the caller
                        // set it when there are no mails.
                        m_objManager.ExportSearch(p_objExpArgs, m_dicExpSearchMails,
                            m_arrLstSearchAttachmentList, true);

                        //If No of Search Records > 0 than Export Selected Contacts
                        if (m_dicExpSearchContacts.Count > 0)
                        {

                            // The item type is changed on the shared arguments only after the mail
                            // and attachment call has received them, so that call still sees the
                            // message type.
                            p_objExpArgs.exportItemType = exportType.contact;

                            m_objManager.ExportSearch(p_objExpArgs, m_dicExpSearchContacts, null, false);
                        }
                        break;


                    //Calling Legacy Contact Export
                    case "contact":
                        {
                            p_objExpArgs.exportItemType = exportType.contact;

                            m_objManager.ExportGenericMsgItem(p_objExpArgs, m_dicExpContacts, true);

                            break;
                        }

                }//End of switch

            }//end of  try
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
        }//End of ExportingItems

        /// <summary>
        /// To Resume a wait on drive
        /// </summary>
        internal void ResumeDriveWaitOne()
        {
            string ERROR_SOURCE = "ResumeDriveWaitOne()";
            try
            {
                m_objManager.ResumeDriveWaitOne();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
        }



        /// <summary>
        /// Delegate call to Update drive list with drive tags populated with free space info
        /// </summary>
        private void m_objManager_eDriveFullInfo()
        {
            string ERROR_SOURCE = "m_objManager_eDriveFullInfo";

            try
            {
                // The free-space drive update is forwarded only when a handler is attached.
                if (null != this.bn)
                {
                    this.bn();
                }
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
        }
        /// <summary>
        /// Exports Single Evidence Item
        /// </summary>
        internal void ExportSingleEvidenceItem(ExportArguments p_objExpArgs)
        {
            p_objExpArgs.IsDemoVersion = MessageClass.IsDemoVersion;
            try
            {
                m_intExpCompleteEventCnt = 0;
                // The counter is set to 2 so that, for a single-item export, the export-complete
                // handling starts only one event short of its total; the preceding reset to 0 has
                // no effect on this.
                m_intExpCompleteEventCnt = 2;

                //Register DLL path wiht current domain => kryptdll path set
                string DllPath = MessageClass.str_DynamicDllsPath.TrimEnd('\\')
                    + "\\" + MessageClass.str_kryptDllName;
                Registar_Dlls(DllPath);

                switch (p_objExpArgs.ExportItem)
                {
                    case "mails":
                        // A time-stamped top folder is created only for mails and contacts. An
                        // attachment export writes straight into the chosen destination.
                        if (p_objExpArgs.CreatePrinoVexFolder)
                        {
                            p_objExpArgs.Destination = CreatePrinovexTopFolder(p_objExpArgs.Destination);
                        }
                        p_objExpArgs.exportItemType = exportType.message;

                        m_objManager.ExportGenericMsgItem(p_objExpArgs, m_dicExpSingleMail, true);
                        break;
                    case "attachment":
                        m_objManager.ExportAttachments(p_objExpArgs, m_arrLstSingleEvidenceAttachmentList);
                        break;
                    case "contact":
                        if (p_objExpArgs.CreatePrinoVexFolder)
                        {
                            p_objExpArgs.Destination = CreatePrinovexTopFolder(p_objExpArgs.Destination);
                        }
                        p_objExpArgs.exportItemType = exportType.contact;
                        // The contact export reads the same single-item dictionary that the mail
                        // export uses.
                        m_objManager.ExportGenericMsgItem(p_objExpArgs, m_dicExpSingleMail, true);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportSingleEvidenceItem", ex);
            }
        }


        /// <summary>
        ///  Creates source type top folder user wanted to export   
        /// </summary>
        /// <param name="p_strFolderPath">folder path </param>
        /// <returns>A top folder to export </returns>
        internal string CreatePrinovexTopFolder(string p_strFolderPath)
        {
            string ERROR_SOURCE = "CreatePrinovexTopFolder";
            try
            {
                string date;
                DateTime dt = DateTime.Now;
                // The date text comes from the current culture, so its format varies between
                // machines. Colons and slashes are replaced because neither is allowed in a folder
                // name. Any other characters the culture produces are kept as they are.
                date = dt.ToString();
                date = date.Replace(':', '_');
                date = date.Replace('/', '_');
                // The result is the destination, then the configured folder name, an underscore
                // and the cleaned timestamp. If creating the folder fails, the error is logged and
                // the path is still returned.
                p_strFolderPath = p_strFolderPath + "\\" +
                    MessageClass.str_DestinationFolderName + "_" + date;
                // Two exports started within the same second produce the same name and share one
                // folder, because an existing folder is reused rather than replaced.
                if (!Directory.Exists(p_strFolderPath))
                {
                    Directory.CreateDirectory(p_strFolderPath);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }
            // The combined path is returned whether or not the folder could be created, so callers
            // may receive a path that does not exist.
            return p_strFolderPath;
        }

        /// <summary>
        ///  Opens a folder browse dialog  and returns the selected path 
        /// </summary>
        /// <returns>User selected path to export </returns>
        internal string ShowFolderBrowseDialog()
        {
            string ERROR_SOURCE = "ShowFolderBrowseDialog";
            string strSelectedPath = string.Empty;
            FolderBrowserDialog form = null;
            try
            {
                form = new FolderBrowserDialog();

                // Only Cancel returns early with an empty string. Callers should treat an empty
                // result as no folder chosen.
                if (DialogResult.Cancel == form.ShowDialog())
                {
                    return string.Empty;
                }

                strSelectedPath = form.SelectedPath;
            }

            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, ERROR_SOURCE, ex);
            }

            finally
            {
                // The dialog reference is only dropped here and is not disposed.
                form = null;
            }
            return strSelectedPath;
        }

        #endregion Event Methos
    }

    /// <summary>
    /// Holds the tree view, folder id and reader id that are handed to a dequeue thread.
    /// </summary>
    internal class FolderClickDequeueThread
    {
        internal TreeView m_TreeView = null;
        internal string m_FolderID = "";
        internal string m_ReaderID;
    }

    /// <summary>
    /// Holds the file path and folder id that are handed to an enqueue thread.
    /// </summary>
    internal class FolderClickEnqueueThread
    {
        internal string m_FilePath = "";
        internal FolderID m_FolderID = null;
    }

    internal class EvidenceListArguments
    {
        /// <summary>
        /// Defaults to adding the selected items when the caller leaves it unset.
        /// </summary>
        internal bool AddSelectedItems = true;
        internal string CurrentContext;
    }
}
