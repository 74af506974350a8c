/*
 * Sets up the main examiner window and connects it to one BusinessLogic object, an EvidenceList, a
 * ContactList and a SysJournalControl by attaching handlers to their events. The constructor runs
 * in a fixed order: designer controls first, then helper directories, the resource manager and
 * fonts, then BusinessLogic and its handlers, then the lists that are built around that same
 * BusinessLogic. Most handlers shown here follow one pattern. If they are raised off the window's
 * thread, they re-raise themselves through Invoke, then touch controls, and they catch and log
 * every exception through the shared static logger. The review, add and delete handlers choose an
 * action by matching the menu text they receive, and they ignore any text they don't know.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using SYSLocalLibrary;
using System.Threading;
using System.ComponentModel;
using MailExaminer.Classes;
using MailExaminer.UserControls;
using MailExaminer.Forms;
using Logger;
using GalneVan.Tools.SysForm;
using System.Data;
using System.ComponentModel.Design;
using GalneVan.Widgets.SysMessagingPreviewList.Journals;
using TORTEZA.SysMessagingItems;
using System.Collections;




using System.Collections.Specialized;

using SelriVel.Tools.SearchUI;
using PrinoVex.Gadgets;


namespace MailExaminer.Forms
{
    /// <summary>
    /// holds the main user interface.
    /// </summary>
    public partial class OutlookView : SysForm
    {
        /// <summary>
        /// The class name.
        /// </summary>
        public const string CLASS_NAME = "OutlookView";

        private bool ReleaseBuild;

        /// <summary>
        /// log file variable.
        /// </summary>
       
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// instance of SysLocal.
        /// Allows user to import and set resource file or create a  default one under current dir i.e. current running dir.
        /// </summary>
        public ClassResourceManager m_objSYSLocal;
        /// <summary>
        /// header collection for attachments.
        /// </summary>
        public ListDictionary m_objListDictionryExtention;

        int m_indexingLoadingCounter = 0;

        /// <summary>
        /// BusinessLogic Class object
        /// </summary>
        BusinessLogic m_objBusinessLogic;

        /// <summary>
        /// Attachment User Control object
        /// </summary>
        AttachmentsList m_objAttachmentList;
        /// <summary>
        /// Grid of mails. Sending for review by mail checks this for null before reading its
        /// selected row, so it may be absent when that runs.
        /// </summary>
        MailsList m_objMailsList;

        /// <summary>
        /// Built, docked and given a window handle by ContactListInitialisation at the end of the
        /// constructor, sharing the form's BusinessLogic.
        /// </summary>
        ContactList m_objContactList;

        /// <summary>
        /// Built in the constructor with the same BusinessLogic, font and resource manager, and its
        /// events are wired to this form. The delete handler calls it without a null check, so it
        /// must exist before deletions are raised.
        /// </summary>
        EvidenceList m_objEvidenceList;

        /// <summary>
        /// Starts as null; the constructor does not set it.
        /// </summary>
        SearchUserControl m_objSearchControl = null;

        CheckBox ckBox;

        /// <summary>
        /// Hold Mails
        /// </summary>
        DataTable dt_Mails;

        /// <summary>
        /// Case Name and CaseID Table. 
        /// It is sent to NewCaseDialog for loading cases combo and case list.
        /// </summary>
        DataTable m_dtCaseNameAndCaseID;

        /// <summary>
        /// object of the reader.
        /// </summary>
        private TORTEZA.Reader.Reader2.IReader2 m_objIReader;
        /// <summary>
        /// Segoe UI 8.75pt regular, built in the constructor before BusinessLogic and EvidenceList
        /// receive it, so both get a non-null font.
        /// </summary>
        System.Drawing.Font m_font;

        /// <summary>
        /// Bold font in the folder tree's family at the form's point size. It is built after the
        /// tree exists because it reads trvFolder.Font.
        /// </summary>
        System.Drawing.Font m_tagFont;

        /// <summary>
        /// IndexingInProcess
        /// this flag will be true when indexing is in progress.          
        /// If TRUE, don't start any other indexing. (e.g: tooltip's indexing for attachments)
        ///         
        /// When saving CDB, condition will be like,
        /// ----------------------------------------
        ///      if (IndexingInProcess == false)
        ///      {   
        ///          //save CDB;
        ///      }
        ///      else
        ///      {
        ///           //no...
        ///           Wait;
        ///      }
        /// </summary>
        bool IndexingInProcess = true;

        /// <summary>
        /// This flag will let us know whether we were in the middle of saving case or not
        /// after trying to close the form.
        /// </summary>
        bool isSaveCaseCalledFromFormClosing = false;//Default value is false

        /// <summary>
        /// This flag will let us know whether scan is completed or not.
        /// </summary>
        bool scanned = false;

        /// <summary>
        /// this event is used manage waiting when Application shuts-down and case is unsaved.
        /// On CaseSaved event-handler, this event gets calls to signal back to CaseMustBeSaved() method to know
        /// that case is saved and can proceed for checking drive-full.
        /// </summary>
        ManualResetEvent m_CaseSavedEvent = new ManualResetEvent(false);

        /// <summary>
        /// Created once in the constructor, together with the attaching of its fetch and
        /// attachment-data handlers.
        /// </summary>
        SysJournalControl m_SysJournalControlObj;

        System.Windows.Forms.TreeNode m_RootNode;

        System.Windows.Forms.TreeNode m_objMailBoxNode = null;

        System.Windows.Forms.TreeNode m_objSearchMailBoxNode = null;

        System.Windows.Forms.TreeNode m_objCaseNode = null;

        System.Windows.Forms.TreeNode m_objSearchRootNode;

        /// <summary>
        /// Separate tree node is added to tree, so set the "m_objContactMailBoxNode" variable.
        /// </summary>
        System.Windows.Forms.TreeNode m_objContactRootNode;

        /// <summary>
        /// Node added to store the contacts of all mail items. 
        /// This node will look similar to that of Mails node
        /// </summary>
        System.Windows.Forms.TreeNode m_objContactMailBoxNode = null;

        /// <summary>
        /// Holds the root node for Evidence tree node.
        /// </summary>
        System.Windows.Forms.TreeNode m_objEvidenceRootNode;

        /// <summary>
        /// Holds the sub node of Evidence root node for all Evidences.
        /// </summary>
        System.Windows.Forms.TreeNode m_objEvidenceAll;

        /// <summary>
        /// Holds the sub node of Evidence root node for all case level Evidences.
        /// </summary>
        System.Windows.Forms.TreeNode m_objEvidenceCaseNode;

        /// <summary>
        /// Node to refer search casenode
        /// </summary>
        System.Windows.Forms.TreeNode m_objSearchCaseNode = null;

        /// <summary>
        /// Node to refer Contact Case Node
        /// </summary>
        System.Windows.Forms.TreeNode m_objContactCaseNode = null;
        /// <summary>
        /// The folder tree node selected last; only its worker thread fills the selected-folder globals.
        /// </summary>
        System.Windows.Forms.TreeNode m_objLastSelectedFolderNode = null;
        /// <summary>
        /// Lets one folder-selection thread at a time fill the selected-folder globals.
        /// </summary>
        private readonly object m_objFolderSelectionLock = new object();

        private System.ComponentModel.BackgroundWorker m_backgroundAttachmentWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Total Duplicate Mail Counter.
        /// It is updated during the scanning of each mail.
        /// </summary>
        int m_intDupEvidenceCount = 0;
        
        /// <summary>
        /// All the Folders ids of the IsolatedStorage Scanned with 
        /// the AdvanceScan option.
        /// </summary>
        System.Collections.ArrayList AllFolderIDsOfAdvanceScan;

        /// <summary>
        /// Counter of the total number of source files count in the case.
        /// </summary>
        int m_TotalSourceFilesInCaseCounter = 0;//Default value.

        int m_saveLastSplitterDistance ;

        /// <summary>
        /// Copied from splitContainer1 right after InitializeComponent, so it holds the splitter
        /// distance the designer set.
        /// </summary>
        int m_initalSplitterDistance;
        /// <summary>
        /// Constructor
        /// </summary>
        public OutlookView()
        {
            // If any step below throws, the remaining steps are skipped and the error is only
            // logged. Handlers running later may then find fields that were never set.
            try
            {
                // Must run first, because later steps read trvFolder, splitContainer1 and
                // this.Controls, which the designer code creates.
                InitializeComponent();


                // Fills the attachment extension dictionary through an out parameter, so the field
                // is assigned here and not by an initializer.
                MessageClass.AddSupportedExtension(out m_objListDictionryExtention);

                // A false result is only logged and construction goes on, so the form can open
                // without this file.
                if (!CreateNoPreViewAvailable())
                {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + CLASS_NAME.ToString() + "NoPreviewFileNotCreate");
                }

                // Failure to create either directory is logged and does not stop construction.
                if (!CreateAppDirectory())
                {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + CLASS_NAME.ToString() + "Directory Not Created");
                }
            
               if (!CreatePreviewFileDirectory())
               {
                    m_objLogFile.LogInformation(CLASS_NAME.ToString() + CLASS_NAME.ToString() + "Directory Not Created");
               }

                // m_objSYSLocal is passed to BusinessLogic and EvidenceList further down, so this
                // runs before both.
                InitialiseSYSLocalLibrary();

                RegisterControlEvents(this.Controls);

                //Initalise Font
                this.m_font = new System.Drawing.Font("Segoe UI", 8.75F,
                    System.Drawing.FontStyle.Regular);

                // Runs after m_font is created so the controls can take it.
                setDefaultControlFontOnFormLoad(this.Controls);

                // The size comes from the form's Font in points, while the family comes from the
                // folder tree's font.
                m_tagFont = new System.Drawing.Font(this.trvFolder.Font.FontFamily, this.Font.SizeInPoints, System.Drawing.FontStyle.Bold);
                this.m_initalSplitterDistance = splitContainer1.SplitterDistance;
                // With OwnerDrawText the TreeView raises DrawNode for each node's label, so a
                // DrawNode handler paints the text instead of the control.
                this.trvFolder.DrawMode = TreeViewDrawMode.OwnerDrawText;
                this.AllFolderIDsOfAdvanceScan = new ArrayList();
               // Created only after the fonts and resource manager exist, because the next two
               // calls hand those to it.
               m_objBusinessLogic = new BusinessLogic();
               // Both values are passed by ref, so the callee may replace the form's own field and
               // not just read it.
               m_objBusinessLogic.initFont(ref m_font);
               m_objBusinessLogic.initSysLocalLibObj(ref m_objSYSLocal);
               m_objBusinessLogic.Preview_SetProperties();
                // The field has no initializer, so in the constructor this is always true. The
                // journal handlers are attached in the same step as the control is created.
                if (m_SysJournalControlObj == null)
                {
                    m_SysJournalControlObj = new SysJournalControl();
                    // The control asks the form for a journal, and the form forwards the request
                    // to BusinessLogic.GetJournal.
                    m_SysJournalControlObj.OnFetchingJournal += new SysJournalControl.FetchJournalObject(m_SysJournalControlObj_OnFetchingJournal);
                    // When BusinessLogic produces a journal, the handler adds it to the control on
                    // the window's thread.
                    m_objBusinessLogic.eOnGettingJournal += new BusinessLogic.OnGettingJournal(m_objBusinessLogic_eOnGettingJournal);
                    // Attachment bytes for the journal control come from
                    // BusinessLogic.GetAttachment through the form.
                    m_SysJournalControlObj.EventGetSelectedAttachmentData += new SysJournalControl.GetAttachmentData(m_SysJournalControlObj_EventGetSelectedAttachmentData);

                }
                // BusinessLogic raises these from its own work, some of it off the window's
                // thread. All of them are attached before any scan, load or export can start,
                // because an event raised with no handler attached does nothing in the form.
                m_objBusinessLogic.eExportComplete += new BusinessLogic.ExportComplete(m_objBusinessLogic_eExportComplete);
                m_objBusinessLogic.eExportStatus += new BusinessLogic.ExportStatus(m_objBusinessLogic_eExportStatus);
                m_objBusinessLogic.eCheckLoading += new BusinessLogic.CheckLoadingEnabled(m_objBusinessLogic_eCheckLoading);
                m_objBusinessLogic.MailboxFoundAfterDeserialize += new BusinessLogic.FoundMailBoxAfterDeserialize(m_objBusinessLogic_MailboxFoundAfterDeserialize);
                m_objBusinessLogic.updateAttachmentCount += new BusinessLogic.UpdateCategoryAttachmentCount(m_objBusinessLogic_updateAttachmentCount);
                m_objBusinessLogic.UpdatePercentage += new BusinessLogic.UpdateScanPercentage(m_objBusinessLogic_UpdatePercentage);
                    m_objBusinessLogic.eventUpdateUIDequePercentage += new BusinessLogic.UpdateUIDequePercentage(m_objBusinessLogic_eventUpdateUIDequePercentage);
                m_objBusinessLogic.MailboxFound += new BusinessLogic.FoundMailBox(m_objBusinessLogic_MailboxFound);
                m_objBusinessLogic.FolderFound += new BusinessLogic.FoundFolder(m_objBusinessLogic_FolderFound);
                m_objBusinessLogic.UpdateMailCount += new BusinessLogic.UpdateMailsCount(m_objBusinessLogic_UpdateMailCount);
                m_objBusinessLogic.UpdateNode += new BusinessLogic.UpdateTreeNode(m_objBusinessLogic_UpdateNode);
                m_objBusinessLogic.UpdateExpPercent += new BusinessLogic.UpdateExportPercentage(m_objBusinessLogic_UpdateExpPercent);
                m_objBusinessLogic.GetSelectedTag += new BusinessLogic.GetSelectedTreeNodeTag(m_objBusinessLogic_GetSelectedTag);
                m_objBusinessLogic.eventRaiseScanComplete += new BusinessLogic.RaiseScanComplete(m_objBusinessLogic_eventRaiseScanComplete);
                //Event added to update the tree view of deserialized case
                m_objBusinessLogic.updateEvidenceTreeViewEvent += new BusinessLogic.UpdateEvidenceTreeView(m_objBusinessLogic_updateEvidenceTreeViewEvent);
                m_objBusinessLogic.SingleFileDeserialized += new BusinessLogic.oneSourceFileDeserialized(m_objBusinessLogic_SingleFileDeserialized);

                m_objBusinessLogic.eInitialiseSearchUserControlAfterDeserialization += new BusinessLogic.InitialiseSearchUserControlAfterDeserialization(m_objBusinessLogic_eInitialiseSearchUserControlAfterDeserialization);
                m_objBusinessLogic.UpdateAttachmentsCountInTreeViewForDeSerializedFile += new BusinessLogic.UpdateAttachmentsCountForDeSerializedFile(m_objBusinessLogic_UpdateAttachmentsCountInTreeViewForDeSerializedFile);
                m_objBusinessLogic.EnableLoadingToolStrip += new BusinessLogic.dEnableLoadingToolStrip(m_objBusinessLogic_EnableLoadingToolStrip);
                m_objBusinessLogic.DisableLoadingToolStrip += new BusinessLogic.dDisableLoadingToolStrip(m_objBusinessLogic_DisableLoadingToolStrip);
                m_objBusinessLogic.eIndexingThreadRunning += new BusinessLogic.IndexingThreadRunning(m_objBusinessLogic_eIndexingThreadRunning);
                m_objBusinessLogic.FolderScanningCompletedEvent += new BusinessLogic.FolderScanningCompleted(m_objBusinessLogic_FolderScanningCompletedEvent);
                m_objBusinessLogic.UpdateFolderCountAfterAdvanceScanEvent += new BusinessLogic.UpdateFolderCountAfterAdvanceScan(m_objBusinessLogic_UpdateFolderCountAfterAdvanceScanEvent);
                m_objBusinessLogic.eUncheckTreeViewNode += new BusinessLogic.UncheckTreeViewNode(m_objBusinessLogic_eUncheckTreeViewNode);
                m_objBusinessLogic.eCheckTreeViewNode += new BusinessLogic.CheckTreeViewNode(m_objBusinessLogic_eCheckTreeViewNode);
                //Event added to enable all required buttons on Loading
                m_objBusinessLogic.AllFilesDeserializedEvent += new BusinessLogic.AllFilesDeserializedDelegate(m_objBusinessLogic_AllFilesDeserializedEvent);
                //Event added to enable Header CheckBox on uncheck the selected one
                m_objBusinessLogic.EnableHeaderCheckBoxEvent += new BusinessLogic.EnableHeaderCheckBoxDelegate(m_objBusinessLogic_EnableHeaderCheckBoxEvent);
                // This handler blocks until enough free space is reported, and only then lets
                // BusinessLogic resume.
                m_objBusinessLogic.eDriveFullInfo += new BusinessLogic.ExportDriveFullInfo(m_objBusinessLogic_eDriveFullInfo);
                m_objBusinessLogic.GetImageEvent += new BusinessLogic.GetImageDelegate(m_objBusinessLogic_GetImageEvent);
                // BusinessLogic and EvidenceList both route checked-item export to the same
                // handler.
                m_objBusinessLogic.e_ExportCheckedItems += new BusinessLogic.ExportCheckedItems(m_objEvidenceList_e_ExportCheckedItems);
               m_objBusinessLogic.eExportSingleitem += new BusinessLogic.ExportSingleItem(ExportSingleItem);

               // The handlers from here to eOnSendForReview receive the chosen menu text or a row
               // request and act on the evidence or mail lists.
               m_objBusinessLogic.OnSelectDataGridView1stRow += new BusinessLogic.SelectDataGridView1stRow(m_objBusinessLogic_OnSelectDataGridView1stRow);
               m_objBusinessLogic.eOnDeleteEvidence += new BusinessLogic.OnEvidenceDelete(m_objBusinessLogic_eOnDeleteEvidence);
               m_objBusinessLogic.eOnAddEvidence += new BusinessLogic.OnAddEvidence(m_objBusinessLogic_eOnAddEvidence);
               m_objBusinessLogic.eOnSendForReview += new BusinessLogic.OnSendForReview(m_objBusinessLogic_eOnSendForReview);
                // ckBox is created here, after BusinessLogic's events are wired.
                ckBox = new CheckBox();
                // Built after BusinessLogic, m_font and m_objSYSLocal are set, because the
                // constructor takes all three.
                m_objEvidenceList = new EvidenceList(m_objBusinessLogic, m_font, m_objSYSLocal);

                // Enabling or disabling from the evidence list switches Add File, Export and the
                // Add File menu item together.
                m_objEvidenceList.eDisableToolStripButtons += new EvidenceList.EnableDisableAddFileNExportButton(m_objEvidenceList_eDisableToolStripButtons);
                m_objEvidenceList.eDisableEvidenceTreeView += new EvidenceList.EnableDisableEvidenceTreeView(m_objEvidenceList_eDisableEvidenceTreeView);
                m_objEvidenceList.e_ExportCheckedItems += new EvidenceList.ExportCheckedItems(m_objEvidenceList_e_ExportCheckedItems);
                m_objEvidenceList.IsEvidenceViewEvent += new EvidenceList.IsEvidenceView(m_objEvidenceList_IsEvidenceViewEvent);
                m_objEvidenceList.DecrementEvidenceNodeCountEvent += new EvidenceList.DecrementEvidenceNodeCount(m_objEvidenceList_DecrementEvidenceNodeCountEvent);
                m_objEvidenceList.GetImageEvent += new EvidenceList.GetImageDelegate(m_objEvidenceList_GetImageEvent);
                m_objEvidenceList.eEnableAddToEvidence += new EvidenceList.EnableAddToEvidenceDel(m_objEvidenceList_eEnableAddToEvidence);
                // Runs last, so the contact list is built around the BusinessLogic created above.
                ContactListInitialisation();


            }
            catch (Exception ex)
            {
                // Both the class and method arguments are CLASS_NAME, so constructor failures are
                // logged under the class name.
                m_objLogFile.LogError(OutlookView.CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// Occur on event of sending mail through or shared location
        /// </summary>
        /// <param name="ReviewOption"></param>
        private void m_objBusinessLogic_eOnSendForReview(string ReviewOption)
        {
            string strMethodName = "m_objBusinessLogic_eOnSendForReview";
            try
            {

                // Matches the exact menu text. Any other value falls through the switch and
                // nothing is sent.
                switch (ReviewOption)
                {
                    // The row comes from whichever evidence tab is selected. If neither tab
                    // matches or the matching list is null, delRow stays null and is still passed
                    // on.
                    case "Via mail":
                        DataRow delRow = null;

                        // On the mail tab the row comes from the mails grid; on the contacts tab
                        // it comes from the evidence list's current row.
                        if (MessageClass.constants.EvidenceListConstants.MailTabName == MessageClass.SelEvidenceTabPgName && m_objMailsList != null)
                        {
                            delRow = m_objMailsList.getSelectedRowFrmGrid();
                        }
                        else if (MessageClass.constants.EvidenceListConstants.ContactsTabName == MessageClass.SelEvidenceTabPgName && m_objEvidenceList != null)
                        {
                            delRow = m_objEvidenceList.getCurrentSelectedRow();
                        }
                        m_objBusinessLogic.SendForReview(ReviewOption, delRow);
                        break;
                    // The shared-location path needs no row, so null is passed.
                    case "Via shared location":
                        m_objBusinessLogic.SendForReview(ReviewOption,null);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// occur on event of Adding mail,email or contact 
        /// </summary>
        /// <param name="addOption"></param>
        private void m_objBusinessLogic_eOnAddEvidence(string addOption)
        {
            string strMethodName = "m_objBusinessLogic_eOnAddEvidence";
            try
            {

                // The bool picks between the current item only (false) and every selected item
                // (true). Both use the context stored in MessageClass.m_strCurrentContext.
                switch (addOption)
                {
                    case "Add current item to evidence list":
                        AddToEvidenceList(false, MessageClass.m_strCurrentContext);
                        break;
                    case "Add selected items to evidence list":
                        AddToEvidenceList(true, MessageClass.m_strCurrentContext);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        private void ContactListInitialisation()
        {
            string strMethodName = "ContactListInitialisation";
            try
            {
                // Takes the form's BusinessLogic, so contacts found during scanning go through the
                // same object as mails and evidence.
                this.m_objContactList = new ContactList(m_objBusinessLogic);

                // Fills whatever container it is later placed in.
                this.m_objContactList.Dock = DockStyle.Fill;
                // Its handle is made on the window's thread, so the contacts the dequeue workers
                // hand on are added through its Invoke before the Contacts panel is first shown.
                this.m_objContactList.CreateControl();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// occur on event of Deleting mail,email or contact 
        /// </summary>
        /// <param name="delOption"></param>
        private void m_objBusinessLogic_eOnDeleteEvidence(string delOption, MessageClass.EvidenceType evidenceType)
        {
            string strMethodName = "m_objBusinessLogic_eOnDeleteEvidence";
            int delcount = 0;
            try
            {
                // The deleted count is only checked for the selected-items path; the current-item
                // path does not look at it.
                switch (delOption)
                {
                    case "Delete current item":
                        delcount = m_objEvidenceList.delCurrContactEvidence();
                        break;
                    case "Delete selected items":
                        delcount = m_objEvidenceList.delSelectedContactsEvidence();
                        // Zero means nothing was selected or removed, so the user is told the
                        // evidence list is empty.
                        if (delcount == 0)
                        {
                            // The alert's answer is not read, so this only informs the user.
                            Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_EMPTY_EVIDENCE_LIST, Choice.YesNo, IconType.Information);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }

        }

        /// <summary>
        /// get Image
        /// </summary>
        /// <param name="objImageRequired"></param>
        /// <returns></returns>
        private Image m_objBusinessLogic_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            // Returns null if GetImage throws, so callers must accept a null image.
            string strMethodName = "m_objBusinessLogic_GetImageEvent";
            Image image = null;
            try
            {
                image = GetImage(objImageRequired);
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            return image;
        }

        /// <summary>
        /// Gets the attachment raw data.
        /// </summary>
        /// <param name="SelectedAttachmentID">Selected attachment ID</param>
        /// <returns>return the data of the attachment in bytes.</returns>
        private byte[] m_SysJournalControlObj_EventGetSelectedAttachmentData(object SelectedAttachmentID)
        {
            string strMethodName = "m_SysJournalControlObj_EventGetSelectedAttachmentData";
            byte[] data =null;
            try
            {
                // On any exception the error is logged and null is returned instead of bytes.
                data = m_objBusinessLogic.GetAttachment(SelectedAttachmentID);
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
            return data;
        }

        /// <summary>
        /// Gets the Journal source file data.
        /// Note: Immaterial of what the passed object will be, this method must 
        /// return place holder for the journal source file as an Byte array object.
        /// </summary>
        /// <param name="p_obj"></param>
        /// <returns>Place holder of the Journal source file as an Byte array object.</returns>
        private object m_SysJournalControlObj_OnFetchingJournal(object p_obj)
        {
            // The result is typed as object for the control's delegate, but it is the JournalItem
            // from BusinessLogic, or null if the lookup threw.
            string strMethodName = "m_SysJournalControlObj_OnFetchingJournal";
            JournalItem objJournalItem = null;
            try
            {
                objJournalItem = m_objBusinessLogic.GetJournal(p_obj);
                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);

            }
            return objJournalItem;
        }
    
        private void m_objBusinessLogic_eOnGettingJournal(object p_objJournal)
        {
            string strMethodName = "m_objBusinessLogic_eOnGettingJournal";
            JournalItem objJournalItem = null;
            try
            {
                // Invoke blocks the raising thread until the window's thread has run the same
                // method again. On that second pass InvokeRequired is false and the journal is
                // added.
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateJournalUI(m_objBusinessLogic_eOnGettingJournal), p_objJournal);
                }
                else
                {
                    // A payload that is not a JournalItem throws InvalidCastException here, which
                    // is caught and logged, and nothing is added.
                    objJournalItem = (JournalItem)p_objJournal;
                    m_SysJournalControlObj.AddJournal(objJournalItem);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }


        /// <summary>
        /// This is only called when drive is <10MB.
        /// </summary>
        private void m_objBusinessLogic_eDriveFullInfo()
        {
            // Invoke keeps the BusinessLogic thread blocked until the loop below ends and the
            // resume call has run.
            string strMethodName = "m_objBusinessLogic_eDriveFullInfo";
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ExportDriveFullInfo(m_objBusinessLogic_eDriveFullInfo));
                }
                else
                {
                    float availableSpace;
                    // The alert is shown at least once and again after every check that still
                    // finds 10 MB or less, so the user must free space before export can continue.
                    do
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_DRIVE_FULL_INFO, Choice.YesNo, IconType.Warning);
                        // Free space is measured on the root of the export destination. If that
                        // path has no root, DriveInfo throws, the error is logged and
                        // ResumeDriveWaitOne is not reached.
                        DriveInfo info = new DriveInfo(Path.GetPathRoot(MessageClass.str_ExportDestPath));
                        // 1048576 is 1024 × 1024 bytes in a megabyte. Both operands are integers,
                        // so the division drops the fraction before the float is stored. For
                        // example, 10,485,760 bytes gives 10 and the loop repeats, while
                        // 12,582,912 bytes gives 12 and it ends.
                        availableSpace = (info.AvailableFreeSpace / 1048576);//Bytes to MB
                    } while (availableSpace <= 10);
                    // Only reached once more than 10 MB is free, and it releases BusinessLogic to
                    // carry on with the export.
                    m_objBusinessLogic.ResumeDriveWaitOne();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }


        private void m_objEvidenceList_eDisableToolStripButtons(bool p_bIsEnable)
        {
            string strMethodName = "m_objEvidenceList_eDisableToolStripButtons";
            try
            {
                // When called off the window's thread, the method re-runs itself on that thread
                // through Invoke, because the controls may only be touched there.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableDisableAddFileNExportButton(m_objEvidenceList_eDisableToolStripButtons), p_bIsEnable);
                }
                else
                {
                    // The toolbar buttons and the menu item always get the same state, so adding
                    // files and exporting are enabled or disabled together.
                    toolStripButton_AddFile.Enabled = p_bIsEnable;
                    toolStripBtn_Export.Enabled = p_bIsEnable;
                    addFileToolStripMenuItem.Enabled = p_bIsEnable;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and only on an explicit Dispose, not
            // during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-owned container whose components are disposed by Dispose above.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.ToolStripLabel toolStrip_AddFile;
        private System.Windows.Forms.ToolStripLabel toolStrip_OpenExistingCase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStrip_NewCase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateProductToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel toolStrip_SaveCase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStrip_CloseCase;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Scan;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem hToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutUSToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem activateProductToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fontToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Export;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enUSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mailSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem newCaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openCaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveCaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeCaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem recentCasesToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem ImportReviewtoolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Panel pnlOperations;
        private System.Windows.Forms.Panel pnlShortcuts;
        private System.Windows.Forms.TableLayoutPanel tableLayout_OperationsAndProgressStatus;
        private System.Windows.Forms.Label toolStripStatus_Scan;
        private System.Windows.Forms.Panel pnlLoadingImage;
        private MRG.Controls.UI.LoadingCircle mgr_loadingCircle;
        private System.Windows.Forms.Label toolStripProgressLoading;
        private System.Windows.Forms.Panel pnlProgressBar;
        private System.Windows.Forms.ProgressBar toolStripProgressBar_Scan;
        private System.Windows.Forms.StatusStrip statusStrip_OperationsAndPregressStatus;
        private CG.Controls.NavigationBar.ExNavigationBar exNavigationBar;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanel_Attachments;
        private GalneVan.Tools.SysTreeView.SysTreeView treeView_Attachments;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanel_EvidenceList;
        private GalneVan.Tools.SysTreeView.SysTreeView trvEvidence;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanel_Mails;
        /// <summary>
        /// Folder tree. The constructor sets it to owner-draw its text and takes the family for
        /// m_tagFont from its font.
        /// </summary>
        private GalneVan.Tools.SysTreeView.SysTreeView trvFolder;
        private System.Windows.Forms.Label lblIndexingPercentage;
        private MRG.Controls.UI.LoadingCircle mrg_indexLoading;
        private System.Windows.Forms.TableLayoutPanel tableLayout_StatusStrip;
        private System.Windows.Forms.Label lblSelectedFile;
        private System.Windows.Forms.Label lblTotalFilesCountValue;
        private System.Windows.Forms.Label lblTotalFilesCount;
        private System.Windows.Forms.Panel pnlTotalSourceFilesCount;
        private System.Windows.Forms.Panel pnlSelectedFile;
        private System.Windows.Forms.Label lblSelectedFileName;
        private System.Windows.Forms.Panel pnl_CPUUsage;
        private System.Windows.Forms.Label lblMonitor;
        private System.Windows.Forms.ToolStripMenuItem monitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem monitorCPU;
        private System.Windows.Forms.ToolStripMenuItem monitorMemory;
        private System.Windows.Forms.ToolStripMenuItem monitorHandles;
        private System.Windows.Forms.ToolStripMenuItem monitorThreads;
        private System.Windows.Forms.Timer monitorTime;
        private System.Windows.Forms.ToolStripMenuItem applyDefaultToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Switched on or off together with toolStripBtn_Export and addFileToolStripMenuItem by the
        /// evidence list's enable event.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton_AddFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripButton_NewCase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButton_OpenCase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripButton_SaveCase;
        private System.Windows.Forms.ToolStripButton toolStripBtn_Export;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripButton toolStripButton_AddToEvidenceList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton toolStripButton_StopScanning;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator_StopScan;
        private System.Windows.Forms.ToolStripButton toolStripButtonActivate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripButton toolStripButtonExit;
        private System.Windows.Forms.Panel pnlIndexLoadingCircle;
        private System.Windows.Forms.Panel pnlIndexingLabel;
        private System.Windows.Forms.Panel pnlLoadingLabel;
        private System.Windows.Forms.Panel pnlScanningLabel;
        private System.Windows.Forms.ToolStripMenuItem changeFontToolStripMenuItem;
        /// <summary>
        /// The splitter whose starting distance the constructor stores in m_initalSplitterDistance.
        /// </summary>
        private MailExaminer.Classes.NonFlickerSplitContainer splitContainer1;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanel_Search;
        private GalneVan.Tools.SysTreeView.SysTreeView trv_Search;
        private GalneVan.Tools.SysTreeView.SysTreeView trv_Contact;
        private CG.Controls.NavigationBar.ExNavigationPanel exNavigationPanel_Contacts;
    }

}
