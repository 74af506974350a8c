/*
 * Wires a business-logic object to one manager object and keeps the shared caches, export
 * dictionaries and report tables that the rest of the class reads. The constructor creates the
 * locks, caches and tables and subscribes handlers to the manager's events. Each item-found
 * handler casts the raised object and passes it to EnqueItem with its reader ID and folder ID. The
 * completion handlers update m_FolderHT, signal m_EnqueueDequeueEvent, add export report rows and
 * forward to this class's own events. Other methods prune the per-file caches, reset state between
 * cases and save or update case rows through the manager, and most of them log any exception and
 * return a default.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;
using TORTEZA.PrinoVex;
using TORTEZA.SysMessagingItems;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {

        #region Variables

        /// <summary>
        /// The only manager instance; it is created in the constructor, and every m_objManager_*
        /// handler below runs when one of its events is raised.
        /// </summary>
        MailExaminerManager.MailExaminerManager m_objManager;
        /// <summary>
        /// ResetVariables clears the rows of this table but keeps the table object, so its columns
        /// persist across cases.
        /// </summary>
        public DataTable m_dtEvidenceList;
        public DataTable dtAllTreeNodesCountMapping;
        public DataView CloneEvidenceListDataView;
        public DataTable m_dtCategoryAndIcon;
        public Object m_postForm = null;
        /// <summary>
        /// The export dictionaries are keyed by string and hold ExportValue entries. The
        /// constructor creates them empty, and ResetVariables replaces the mail and attachment ones
        /// with new empty instances rather than clearing them.
        /// </summary>
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSelectedAttachmentItems;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSelectedEvidenceAttachmentList;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSearchAttachmentList;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpMails;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSingleMail;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpEvidenceMails;
        public Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSearchMails;
        /// <summary>
        /// Keyed by source file path. Each table holds attachment rows with a complete-mail-ID
        /// column, and RemoveEntryFromFilePathAndAttachmentListCaching deletes rows from it by that
        /// column.
        /// </summary>
        public Dictionary<string, DataTable> m_FilePathAndAttachmentsList;
        public DataTable dtEnumFolderType;
        public string m_strExportExcelPreviewPath;
        public System.IO.StreamWriter writeTextBoxLog;
        Font m_font;
        public DataTable dtNodeCountMapping;
        /// <summary>
        /// Created at declaration, so it exists even if the constructor's try block fails.
        /// </summary>
        public Dictionary<string, Thread> m_hshEnqueueThreadsRunning = new Dictionary<string, Thread>();
         public DataTable m_dtExportReportList;
        /// <summary>
        /// Receives four text columns from AddColumnsToExportReportDataTable, and
        /// m_objManager_eExportStatus appends one row per status event in that same column order.
        /// </summary>
        public DataTable m_objExportReportDt;
        public int m_iTotalMailItemsToExport;
        public int m_iTotalAttachmentToExport;
        public int m_iTotalSelectedItem;
        public Hashtable m_objQueueMap = new Hashtable();
        public string m_strActiveScanReaderID = "";
        public Dictionary<string, string> m_dictFileAndTab_ForPreview;
        #region System Resource

        public DataTable dtSearchResult;

        #endregion

        string m_strContextID;
        int m_DequeueExeptionCount;
        BackgroundWorker m_objEnqueueWorker;

        /// <summary>
        /// Starts as true, and ResetQueuingVariables sets it back to true with the two
        /// queuing-initiated flags.
        /// </summary>
        bool m_QueueStarted = true;

        public Dictionary<string, List<string>> m_dictTreeNodeAndSourceFilePaths;

        public Dictionary<string, List<string>> m_dictSourceFilesForPreview;

        private bool m_isLoadingFromCacheOrDB;

        #region Mail Export Events Delegates

        /// <summary>
        /// Export progress events: the percentage is an int, status updates carry the writer's
        /// export info, and the completion events take no arguments.
        /// </summary>
        public delegate void GetExportPercent(int p_iPercentage);
        public event GetExportPercent eGetExportPercent;

        public delegate void UpdateStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objExpStatus);
        public event UpdateStatus eUpdateStatus;

        public delegate void UpdateAttachExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objExpStatus);
        public event UpdateAttachExportStatus eUpdateAttachExportStatus;

        public delegate void MailExportComplete();
        public event MailExportComplete eMailExportComplete;

        public delegate void AttachmentExportComplete();
        public event AttachmentExportComplete eAttachmentExportComplete;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: m_objExportReportDt is created before
        /// AddColumnsToExportReportDataTable, which skips the columns if the table is null. Any
        /// exception is caught at the end, so the object is still constructed and every field after
        /// the failing step stays null.
        /// </summary>
        public BusinessLogic()
        {
            m_strExportExcelPreviewPath = "";
            objHashLock = new object();
            m_objPathAttachListLock = new object();
            hshFolderCounter = new Hashtable();
            m_dictReaderToTabMap = new Dictionary<string, string>();

            try
            {
                // Created signaled, so any thread that waits on it passes until something resets
                // it.
                m_eventContinueEnqeueOperations = new ManualResetEvent(true);

                m_FolderHT = new Hashtable();
                // Created unsignaled. m_objManager_eFolderItemsCompleted sets it, and as an
                // AutoResetEvent each Set releases a single waiting thread and then resets.
                m_EnqueueDequeueEvent = new AutoResetEvent(false);
                m_dictFilePathAndFolderDetails = new Dictionary<string, Dictionary<string, FolderItemsDataSource>>();

                m_AttachmentTreeNodeNameAndTag = new Hashtable();
                m_objManager = new MailExaminerManager.MailExaminerManager();
                // Each item-found event is routed to a handler below that hands the item to
                // EnqueItem.
                m_objManager.eGetAttachment += new MailExaminerManager.MailExaminerManager.Attachment_Found(m_objManager_eGetAttachment);
                m_objManager.eGetMail += new MailExaminerManager.MailExaminerManager.Mail_Found(m_objManager_eGetMail);
                m_objManager.eGetCalendar += new MailExaminerManager.MailExaminerManager.Calendar_Found(m_objManager_eGetCalendar);
                m_objManager.eGetContact += new MailExaminerManager.MailExaminerManager.Contact_Found(m_objManager_eGetContact);
                m_objManager.eGetJournal += new MailExaminerManager.MailExaminerManager.Journal_Found(m_objManager_eGetJournal);
                m_objManager.eGetNote += new MailExaminerManager.MailExaminerManager.Note_Found(m_objManager_eGetNote);
                m_objManager.eGetTask += new MailExaminerManager.MailExaminerManager.Task_Found(m_objManager_eGetTask);
                this.m_objManager.eGetPercentage += new TORTEZA.Reader.UpdatePercentage(m_objManager_eGetPercentage);

                this.m_objManager.eGetFolder += new MailExaminerManager.MailExaminerManager.Folder_Found(m_objManager_eGetFolder);
                this.m_objManager.eGetMailbox += new MailExaminerManager.MailExaminerManager.Mailbox_Found(m_objManager_eGetMailbox);

                this.m_objManager.eventUpdateDequeForIndexPercent += new MailExaminerManager.MailExaminerManager.UpdateDequeForIndexPercent(m_objManager_eventUpdateDequeForIndexPercent);
                this.m_objManager.eventDequeCompleteNotify += new MailExaminerManager.MailExaminerManager.DequeCompleteNotify(m_objManager_eventDequeCompleteNotify);

                m_objManager.eExportComplete += new MailExaminerManager.MailExaminerManager.ExportComplete(m_objManager_eExportComplete);
                m_objManager.eFolderItemsCompleted += new MailExaminerManager.MailExaminerManager.Folder_Items_Completed(m_objManager_eFolderItemsCompleted);
                m_objManager.eExportStatus += new MailExaminerManager.MailExaminerManager.ExportStatus(m_objManager_eExportStatus);
                m_AttachmentQueue = new Queue();

                m_objManager.m_IndexingFieldsXmlFilePath = MessageClass.str_IndexingFieldsXmlFilePath;
                // A handler is first removed and then added, with delegates built from the same
                // method and target, so each of these three events has exactly one subscription
                // from this object afterwards. On a freshly created manager the removals match
                // nothing and change nothing.
                m_objManager.eventExaminerResumeIndex -= new MailExaminerManager.MailExaminerManager.ExaminerResumeIndex(m_objManager_eventExaminerResumeIndex);
                m_objManager.eventExaminerPauseIndex -= new MailExaminerManager.MailExaminerManager.ExaminerPauseIndex(m_objManager_eventExaminerPauseIndex);
                m_objManager.eIndexingThreadRunning -= new MailExaminerManager.MailExaminerManager.IndexingThreadRunning(m_objManager_eIndexingThreadRunning);

                this.m_objManager.eventExaminerResumeIndex += new MailExaminerManager.MailExaminerManager.ExaminerResumeIndex(m_objManager_eventExaminerResumeIndex);
                this.m_objManager.eventExaminerPauseIndex += new MailExaminerManager.MailExaminerManager.ExaminerPauseIndex(m_objManager_eventExaminerPauseIndex);
                this.m_objManager.eIndexingThreadRunning += new MailExaminerManager.MailExaminerManager.IndexingThreadRunning(m_objManager_eIndexingThreadRunning);

                m_dictFolderIDAndFolderPath = new Dictionary<string, Folder>();
                LoadBlankEvidenceListDataTable();
                m_dtCategoryAndIcon = GetBlankCategoryIconDataTable();

                m_arrLstSelectedAttachmentItems = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_arrLstSelectedEvidenceAttachmentList = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_arrLstSingleEvidenceAttachmentList = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_arrLstSearchAttachmentList = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpSingleMail = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpEvidenceMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpSearchMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_FilePathAndAttachmentsList = new Dictionary<string, DataTable>();

                m_objExportReportDt = new DataTable();
                m_dicExpContacts = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpEvidenceContacts = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpSearchContacts = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                AddColumnsToExportReportDataTable();

                // Used by getCurrentCpuUsage to read the current CPU load.
                m_objCpuUsage = new CpuUsageCs.CpuUsage();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        #endregion

        #region Initalize Functions

        /// <summary>
        /// Stores the caller's Font reference; Font is a reference type, so no new font is created.
        /// </summary>
        internal void initFont(ref Font p_obFont)
        {
            m_font = p_obFont;
        }
        /// <summary>
        /// Stores the caller's resource manager reference in m_objSYSLocal.
        /// </summary>
        internal void initSysLocalLibObj(ref SYSLocalLibrary.ClassResourceManager p_obsysLocal)
        {
            m_objSYSLocal = p_obsysLocal;
        }

        #endregion

        #region Manager Callbacks

        /// <summary>
        /// Casts the raised object to TaskItem. A different type throws InvalidCastException, which
        /// is logged, and nothing is enqueued. The reader ID comes from the task's folder ID
        /// through its mailbox ID. Setting the local to null clears only the local.
        /// </summary>
        private void m_objManager_eGetTask(object p_obj)
        {
            string strFunctionName = "m_objManager_eGetNote";

            try
            {
                TaskItem objTask = (TaskItem)p_obj;
                string strReaderId = objTask.Task_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                FolderID folderId = objTask.Task_ID.m_objFolderID;

                EnqueItem(objTask, strReaderId, folderId);
                objTask = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Same path as the task handler: cast to NoteItem, then enqueue with the reader ID and
        /// folder ID taken from Note_ID.
        /// </summary>
        void m_objManager_eGetNote(object p_obj)
        {
            string strFunctionName = "m_objManager_eGetNote";

            try
            {
                NoteItem objNote = (NoteItem)p_obj;
                string strReaderId = objNote.Note_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                FolderID folderId = objNote.Note_ID.m_objFolderID;
                EnqueItem(objNote, strReaderId, folderId);
                objNote = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Casts to JournalItem and enqueues it under the folder and reader taken from Journal_ID.
        /// </summary>
        void m_objManager_eGetJournal(object p_obj)
        {
            string strFunctionName = "m_objManager_eGetJournal";

            try
            {
                JournalItem objJournal = (JournalItem)p_obj;
                string strReaderId = objJournal.Journal_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                FolderID folderId = objJournal.Journal_ID.m_objFolderID;
                EnqueItem(objJournal, strReaderId, folderId);
                objJournal = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Unlike the other item handlers, this one enqueues a copy. A new ContactItem is filled by
        /// Clone from the raised object, and it is passed to EnqueItem only when Clone returns
        /// true. If Clone returns false, nothing is queued and nothing is logged.
        /// </summary>
        void m_objManager_eGetContact(object p_obj)
        {
            string strFunctionName = "m_objManager_eGetCalendar";
            ContactItem objContact = null;
            try
            {
                objContact = new ContactItem();
                if (objContact.Clone((ContactItem)p_obj))
                {
                    string strReaderId = objContact.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    FolderID folderId = objContact.Contact_ID.m_objFolderID;
                    EnqueItem(objContact, strReaderId, folderId);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
            finally
            {
                // Nulls only the local and parameter references; the copy that was enqueued is
                // still referenced by the queue.
                objContact = null;
                p_obj = null;
            }

        }

        /// <summary>
        /// Casts to AppointmentItem and enqueues it using the folder ID and reader ID under
        /// Appointment_ID.
        /// </summary>
        void m_objManager_eGetCalendar(object p_obj)
        {
            string strFunctionName = "m_objManager_eGetCalendar";

            try
            {
                AppointmentItem objAppItem = (AppointmentItem)p_obj;
                string strReaderId = objAppItem.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                FolderID folderId = objAppItem.Appointment_ID.m_objFolderID;

                EnqueItem(objAppItem, strReaderId, folderId);
                objAppItem = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Forwards the context and unique folder ID to eHandleUncheckingofTreeNode when it has a
        /// subscriber. An exception thrown by a subscriber is logged, not rethrown.
        /// </summary>
        internal void UncheckTreeNode(string p_strContext,string p_UniqueFolderId)
        {
            try
            {
                if (eHandleUncheckingofTreeNode != null)
                {
                    eHandleUncheckingofTreeNode(p_strContext, p_UniqueFolderId);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UncheckTreeNode", ex);
            }
        }

        /// <summary>
        /// Mirror of UncheckTreeNode that raises eHandleCheckingofTreeNode with the same two
        /// arguments.
        /// </summary>
        internal void CheckTreeNode(string p_strContext, string p_UniqueFolderId)
        {
            try
            {
                if (eHandleCheckingofTreeNode != null)
                {
                    eHandleCheckingofTreeNode(p_strContext, p_UniqueFolderId);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UncheckTreeNode", ex);
            }
        }

        /// <summary>
        /// Passes the manager's running flag, folder ID and file path on to this class's
        /// eIndexingThreadRunning subscribers.
        /// </summary>
        void m_objManager_eIndexingThreadRunning(bool p_isRunning, string p_folderId, string p_filePath)
        {
            try
            {
                if (eIndexingThreadRunning != null)
                {
                    eIndexingThreadRunning(p_isRunning, p_folderId, p_filePath);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eIndexingThreadRunning", ex);
            }
        }

        /// <summary>
        /// The counter is incremented on every notification and reset to 0 just before
        /// eDequeCompleteNotify is raised. With a subscriber it goes 0 to 1 and back to 0 on each
        /// call. With none it keeps growing, e.g. three calls leave it at 3, and the next call that
        /// finds a subscriber resets it. Both debug lines log the counter, before and after the
        /// increment.
        /// </summary>
        void m_objManager_eventDequeCompleteNotify()
        {
            m_objLogFile.LogDebug("-------------***** Inside m_objManager_eventDequeCompleteNotify***** --------------- " + m_intDequeCompletedThreadCount.ToString());
            m_intDequeCompletedThreadCount++;
            m_objLogFile.LogDebug("-------------***** After Inside  m_objManager_eventDequeCompleteNotify***** --------------- " + m_intDequeCompletedThreadCount.ToString());


            if (eDequeCompleteNotify != null)
            {
                m_intDequeCompletedThreadCount = 0;                
                eDequeCompleteNotify();
            }
        


        }

        /// <summary>
        /// For an instance method, Synchronized locks on this object, so percentages coming in from
        /// several manager threads are forwarded one at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void m_objManager_eventUpdateDequeForIndexPercent(int p_iPercentage)
        {
            if (eUpdateDequeForIndexPercent != null)
            {
                eUpdateDequeForIndexPercent(p_iPercentage);
            }
        }

        #endregion

        #region Performance Measurement

        /// <summary>
        /// Created in the constructor; the CPU usage methods below read from it.
        /// </summary>
        CpuUsageCs.CpuUsage m_objCpuUsage;
        /// <summary>
        /// The out value is set to null first, so a caller gets null when reading the usage fails.
        /// </summary>
        internal void GetCurrentUsage(out string CurrentCpuUsage)
        {
            CurrentCpuUsage = null;
            try
            {
                CurrentCpuUsage = getCurrentCpuUsage();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCurrentUsage", ex);
            }

        }

        /// <summary>
        /// Returns the usage as a string, with -1 from GetUsage mapped to "0". For example, 37
        /// becomes "37" and -1 becomes "0". It returns null if GetUsage throws.
        /// </summary>
        internal string getCurrentCpuUsage()
        {
            string strCurrentCpuUsage = null;

            try
            {
                short currentCpuUsage = m_objCpuUsage.GetUsage();


                if (currentCpuUsage.ToString() == "-1")
                {
                    strCurrentCpuUsage = "0";
                }
                else
                {
                    strCurrentCpuUsage = currentCpuUsage.ToString();
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getCurrentCpuUsage", ex);
            }

            return strCurrentCpuUsage;
        }

        #endregion

        #region Window Resize Control Function

        /// <summary>
        /// Raises the show event only when someone has subscribed. There is no try block, so a
        /// subscriber's exception reaches the caller.
        /// </summary>
        public void ShowToolStripProgressOnStatucStrip()
        {
            if (eShowToolStripProgressOnStatucStrip != null)
            {
                eShowToolStripProgressOnStatucStrip();
            }
        }
        /// <summary>
        /// Hide counterpart of ShowToolStripProgressOnStatucStrip, with the same subscriber check
        /// and the same lack of exception handling.
        /// </summary>
        public void HideToolStripProgressOnStatucStrip()
        {
            if (eHideToolStripProgressOnStatucStrip != null)
            {
                eHideToolStripProgressOnStatucStrip();
            }
        }
        #endregion

        #region Folder Enqueue Callbacks

        /// <summary>
        /// Runs when the manager finishes a folder. It marks the folder false in m_FolderHT only if
        /// the folder is already a key, so no new keys are added here. It then sets
        /// m_EnqueueDequeueEvent whether or not anyone is subscribed, and forwards the completion
        /// info. If the cast to FolderID throws, none of these steps run.
        /// </summary>
        void m_objManager_eFolderItemsCompleted(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_ClsFolderCompletion)
        {
            try
            {
                string strFolderID = ((FolderID)p_ClsFolderCompletion.m_objFolderID).GetUniqueFolderID();

                if (m_FolderHT.Contains(strFolderID))
                {
                    m_FolderHT[strFolderID] = false;
                }

                m_EnqueueDequeueEvent.Set();

                if (eFolderItemsCompleted != null)
                {
                    eFolderItemsCompleted(p_ClsFolderCompletion);               

                }

            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eFolderItemsCompleted", objException);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Scans every source file's folder dictionary in enumeration order and returns the
        /// DataSource of the first one that contains the unique folder ID. It returns null when the
        /// cache is null or empty, or when no file has that folder.
        /// </summary>
        internal DataTable GetMailsDTFromFolderID(string UniqueFolderID)
        {
            DataTable dtTempMailsDataTable = null;

            try
            {
                if (m_dictFilePathAndFolderDetails != null)
                {
                    if (m_dictFilePathAndFolderDetails.Count > 0)
                    {
                        foreach (KeyValuePair<string, Dictionary<string, FolderItemsDataSource>> tests in m_dictFilePathAndFolderDetails)
                        {
                            if (tests.Value != null)
                            {
                                if (tests.Value.Count > 0)
                                {
                                    if (tests.Value.ContainsKey(UniqueFolderID))
                                    {
                                        dtTempMailsDataTable = tests.Value[UniqueFolderID].DataSource;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailsDTFromFolderID", objException);
            }

            return dtTempMailsDataTable;
        }

        /// <summary>
        /// Removes one folder from one source file's cache under lockDictionaryContainingDataTable.
        /// The file's entry stays even if its folder dictionary becomes empty. A missing file or
        /// folder does nothing.
        /// </summary>
        internal void RemoveFolderEntryFromFilePathAndFolderDetailsCaching(string SourceFilePath, string UniqueFolderID)
        {
            try
            {
                if (m_dictFilePathAndFolderDetails != null)
                {
                    if (m_dictFilePathAndFolderDetails.Count > 0)
                    {
                        if (m_dictFilePathAndFolderDetails.ContainsKey(SourceFilePath))
                        {
                            Dictionary<string, FolderItemsDataSource> dictFolderID_ToFolderItemsDS = null;
                            lock (lockDictionaryContainingDataTable)
                            {
                                dictFolderID_ToFolderItemsDS = m_dictFilePathAndFolderDetails[SourceFilePath];
                                if (dictFolderID_ToFolderItemsDS != null)
                                {
                                    if (dictFolderID_ToFolderItemsDS.Count > 0)
                                    {
                                        if (dictFolderID_ToFolderItemsDS.ContainsKey(UniqueFolderID))
                                        {
                                            dictFolderID_ToFolderItemsDS.Remove(UniqueFolderID);
                                            m_dictFilePathAndFolderDetails[SourceFilePath] = dictFolderID_ToFolderItemsDS;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveEntryFromFilePathAndFolderDetailsDT", objException);
            }

        }

        /// <summary>
        /// A null or empty mail ID or path throws inside the try and is only logged. Otherwise,
        /// every attachment row whose complete-mail-ID column equals the ID is removed from that
        /// file's table.
        /// </summary>
        internal void RemoveEntryFromFilePathAndAttachmentListCaching(string SourceFilePath, string CompleteMailID)
        {
            try
            {

                if (string.IsNullOrEmpty(CompleteMailID))
                {
                    throw new Exception("Complete mail id is null.");
                }

                if (string.IsNullOrEmpty(SourceFilePath))
                {
                    throw new Exception("SourceFilePath is null.");
                }

                if (m_FilePathAndAttachmentsList != null)
                {
                    if (m_FilePathAndAttachmentsList.Count > 0)
                    {
                        if (m_FilePathAndAttachmentsList.ContainsKey(SourceFilePath))
                        {
                            DataTable dtAttachments = m_FilePathAndAttachmentsList[SourceFilePath];
                            if (dtAttachments != null)
                            {
                                if (dtAttachments.Rows.Count > 0)
                                {
                                        // Single quotes are doubled so the ID stays one literal in
                                        // the Select filter: an ID like a'b becomes 'a''b'.
                                        DataRow[] drAttachmentRows = dtAttachments.Select(MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID + "='" + CompleteMailID.Replace("'", "''") + "'");
                                    if (drAttachmentRows != null)
                                    {
                                        if (drAttachmentRows.Length > 0)
                                        {
                                            for (int iIndex = 0; iIndex < drAttachmentRows.Length; iIndex++)
                                            {
                                                // Each row is removed in its own try, so one failed
                                                // removal is logged and the loop goes on with the
                                                // rest.
                                                try
                                                {
                                                    if (drAttachmentRows[iIndex] != null)
                                                    {
                                                        dtAttachments.Rows.Remove(drAttachmentRows[iIndex]);
                                                    }
                                                }
                                                catch (Exception objException)
                                                {
                                                    m_objLogFile.LogError(CLASS_NAME, "RemoveEntryFromFilePathAndAttachmentListCaching", "while removing rows from DT->for", objException);
                                                }
                                            }
                                            m_FilePathAndAttachmentsList[SourceFilePath] = dtAttachments;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveEntryFromFilePathAndAttachmentListCaching", objException);
            }

        }

        /// <summary>
        /// The tag must be a NodeDetails. A null tag is logged and gives false, and a tag of any
        /// other type throws InvalidCastException, which is also logged and gives false.
        /// </summary>
        internal bool IsFolderCountShown(object p_objTreeNodeTag)
        {
            bool bIsFolderCountShown = false;
            try
            {
                if (p_objTreeNodeTag != null)
                {
                    BusinessLogic.NodeDetails TempBLNodeDetails = (BusinessLogic.NodeDetails)p_objTreeNodeTag;
                    if (TempBLNodeDetails != null)
                    {
                        bIsFolderCountShown = TempBLNodeDetails.isCountShown;
                    }
                    else
                    {
                        throw new Exception("tree view Folder tag is null.");
                    }
                }
                else
                {
                    throw new Exception("tree view Folder tag is null.");
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsFolderCountShown", objException);
            }
            return bIsFolderCountShown;
        }

        /// <summary>
        /// Clears the current case name and ID in MessageClass and replaces the caches and queues
        /// with new empty instances. Any code still holding an old instance keeps its old contents.
        /// Queue flags are reset before m_FolderHT is replaced and before ResetManagerVariables
        /// runs.
        /// </summary>
        internal void ResetVariables()
        {
            try
            {
                MessageClass.str_CurrentCaseName = null;
                MessageClass.i_CurrentCaseID = 0;
                m_dictFilePathAndFolderDetails = new Dictionary<string, Dictionary<string, FolderItemsDataSource>>();
                m_hshCachedMailIDs = new Hashtable();
                m_AttachmentQueue = new Queue();

                m_dictFolderIDAndFolderPath = new Dictionary<string, Folder>();
                m_arrLstSelectedAttachmentItems = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_arrLstSelectedEvidenceAttachmentList = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpEvidenceMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_FilePathAndAttachmentsList = new Dictionary<string, DataTable>();
                m_dicExpSingleMail = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_dicExpSearchMails = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();
                m_arrLstSearchAttachmentList = new Dictionary<string, MailExaminerManager.Classes.Message.ExportValue>();

                ResetQueuingVariables();
                m_FolderHT = new Hashtable();

                ResetManagerVariables();
                if (m_dtEvidenceList != null)
                {
                    if (m_dtEvidenceList.Rows.Count > 0)
                    {
                        // Clearing rows rather than replacing the table keeps its columns and any
                        // views bound to it.
                        m_dtEvidenceList.Rows.Clear();
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetVariables", objException);
            }
        }

        /// <summary>
        /// Restores the queue-started flag to true and the mail and attachment queuing-initiated
        /// flags to false.
        /// </summary>
        internal void ResetQueuingVariables()
        {
            try
            {
                m_QueueStarted = true;
                m_AttachmentQueuingInitiated = false;
                m_MailQueuingInitiated = false;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetQueuingVariables", objException);
            }
        }

        #endregion

        #region Mail Export Report

        /// <summary>
        /// Column order must match the four-value object array added in m_objManager_eExportStatus:
        /// source file, subject, status message, then Success or Failed.
        /// </summary>
        private void AddColumnsToExportReportDataTable()
        {
            try
            {
                if (m_objExportReportDt != null)
                {
                    m_objExportReportDt.Columns.Add("Source File");
                    m_objExportReportDt.Columns.Add("Subject");
                    m_objExportReportDt.Columns.Add("Exported File");
                    m_objExportReportDt.Columns.Add("Export Status");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "OutlookView", ex);
            }
        }


        #endregion

        #region Export Review

        /// <summary>
        /// Built by ClearReviewDataTable on first use and emptied on later calls.
        /// </summary>
        internal DataTable m_dtMailsReviewList;

        /// <summary>
        /// Clear drops the rows but keeps the columns. When the table does not exist yet, a blank
        /// one is built instead.
        /// </summary>
        internal void ClearReviewDataTable()
        {
            try
            {
                if (m_dtMailsReviewList != null)
                {
                    m_dtMailsReviewList.Clear();
                }
                else
                {
                    m_dtMailsReviewList = GetBlankReviewDataTable();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearReviewDataTable", ex);
            }
        }

        #endregion

        #region Case Operations Update

        /// <summary>
        /// Collects non-empty values of nine recognized columns into parallel name and value
        /// arrays, then asks the manager to update the Case row whose CaseID is the current case
        /// ID. With one row CaseName="A", Phone="" and Email="x", the arrays hold CaseName/A and
        /// Email/x at 0 and 1, and slots 2 to 10 stay null. It returns the manager's result, or
        /// false after a logged exception.
        /// </summary>
        internal bool UpdateExistingCase(DataTable dt_CaseInfo)
        {
            bool bIsCaseDetailsUpdated = false;
            int iTotalColumns = 11;
            string[] strColNames = new string[iTotalColumns];
            string[] strColValues = new string[iTotalColumns];
            try
            {
                int iColNameIndex = 0;
                foreach (DataRow dr in dt_CaseInfo.Rows)
                {
                    foreach (DataColumn dc in dt_CaseInfo.Columns)
                    {
                        string value = Convert.ToString(dr[dc.ColumnName]);
                        if (!string.IsNullOrEmpty(value))
                        {
                            try
                            {
                                switch (dc.ColumnName)
                                {
                                    // Each case writes the name at the current index and then
                                    // advances it with the value. With more than 11 matches across
                                    // rows, the write throws IndexOutOfRangeException, the inner
                                    // catch swallows it, and that value is dropped.
                                    case ("CaseName"): { strColNames[iColNameIndex] = ("CaseName"); strColValues[iColNameIndex++] = value; break; }
                                    case ("CaseInvestigator"): { strColNames[iColNameIndex] = ("CaseInvestigator"); strColValues[iColNameIndex++] = value; break; }
                                    case ("Agency"): { strColNames[iColNameIndex] = ("Agency"); strColValues[iColNameIndex++] = value; break; }
                                    case ("Phone"): { strColNames[iColNameIndex] = ("Phone"); strColValues[iColNameIndex++] = value; break; }
                                    case ("Fax"): { strColNames[iColNameIndex] = ("Fax"); strColValues[iColNameIndex++] = value; break; }
                                    case ("Email"): { strColNames[iColNameIndex] = ("Email"); strColValues[iColNameIndex++] = value; break; }
                                    case ("CaseDescription"): { strColNames[iColNameIndex] = ("CaseDescription"); strColValues[iColNameIndex++] = value; break; }
                                    case ("LastModifiedDate"): { strColNames[iColNameIndex] = ("LastModifiedDate"); strColValues[iColNameIndex++] = value; break; }
                                    case ("CaseStatus"): { strColNames[iColNameIndex] = ("CaseStatus"); strColValues[iColNameIndex++] = value; break; }
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
                bIsCaseDetailsUpdated = m_objManager.Update(TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, strColNames, strColValues, "CaseID", MessageClass.i_CurrentCaseID.ToString());
              
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateExistingCase", ex);
            }
            return bIsCaseDetailsUpdated;
        }
        #endregion

        #region DB Connection Function

        /// <summary>
        /// Saves the case table and passes MessageClass.i_CurrentCaseID by ref, so the manager can
        /// write the case ID back into it. It returns true only for a key above 0; exceptions are
        /// swallowed and give false.
        /// </summary>
        internal bool addCaseDetails(DataTable p_caseDetailsTable)
        {
            bool bIsCaseDetailsAdded = false;
            try
            {
                int m_iComplexKey = m_objManager.Save(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, p_caseDetailsTable, ref MessageClass.i_CurrentCaseID);
                if (m_iComplexKey > 0)
                {
                    bIsCaseDetailsAdded = true;
                }
            }
            catch (Exception) { }
            return bIsCaseDetailsAdded;
        }

        /// <summary>
        /// Same save path for the SourceFiles table under the current case ID, with the same rule:
        /// true only for a key above 0, and false on exception.
        /// </summary>
        internal bool addSourceFileDetails(DataTable p_sourceFileDetailsTable)
        {
            bool bIsSourceFileDetailsAdded = false;
            try
            {

                int m_iComplexKey = m_objManager.Save(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.SourceFiles, p_sourceFileDetailsTable, ref MessageClass.i_CurrentCaseID);
                if (m_iComplexKey > 0)
                {
                    bIsSourceFileDetailsAdded = true;
                }
            }
            catch (Exception) { }
            return bIsSourceFileDetailsAdded;
        }


        #endregion

        #region Parellel extraction

        /// <summary>
        /// Maps ExportStatus to Success or Failed, resolves the source file from the reader ID, and
        /// appends a report row before forwarding the info to eExportStatus subscribers.
        /// </summary>
        void m_objManager_eExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpPrgInfo)
        {
            string strExportStatus = string.Empty;
            try
            {
                // eExportStatus is raised once, after the report row is added.
                string strMessage = p_objWriterExpPrgInfo.Status;
                if (p_objWriterExpPrgInfo.ExportStatus)
                {
                    strExportStatus = "Success";
                }
                else
                {
                    strExportStatus = "Failed";
                }
                // Kept as the source column text when the info carries no reader ID.
                string strSourceFilePath = "Unknown Error";
                if (!string.IsNullOrEmpty(p_objWriterExpPrgInfo.ReaderID))
                {
                    strSourceFilePath = GetSourceFilePathFromReaderGUID(p_objWriterExpPrgInfo.ReaderID);
                }
                m_objExportReportDt.Rows.Add(new object[] { strSourceFilePath, p_objWriterExpPrgInfo.Subject, strMessage, strExportStatus });
                if (eExportStatus != null)
                {
                    eExportStatus(p_objWriterExpPrgInfo);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eExportStatus", objException);
            }
        }

        /// <summary>
        /// Passes the stop request straight to the manager.
        /// </summary>
        internal void StopExport()
        {
            m_objManager.StopExport();
        }

        internal bool validateEmailSyntax(string p_strEmail)
        {
            bool bStatus = false;

            try
            {
                string match = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                        @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                        @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
                Regex reg = new Regex(match);

                if (reg.IsMatch(p_strEmail))
                {
                    // email address is valid
                    return true;
                }
                else
                {   // email address is invalid
                    return false;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "validateEmailSyntax", objException);
            }

            return bStatus;
        }

        /// <summary>
        /// In every context other than evidence list and search, each manager completion is
        /// forwarded straight away. The counter is only incremented here and never reset.
        /// </summary>
        void m_objManager_eExportComplete(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpPrgInfo)
        {
            try
            {
                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList" || MessageClass.m_strCurrentContext == "exNavigationPanel_Search")
                {
                    m_intExpCompleteEventCnt++;
                    // In the evidence-list and search contexts eExportComplete is raised only when
                    // the counter reaches exactly 3. Calls 4 and above are ignored until the
                    // counter is reset somewhere else.
                    if (m_intExpCompleteEventCnt == 3)
                    {
                        eExportComplete(p_objWriterExpPrgInfo);
                    }
                }
                else
                {
                    eExportComplete(p_objWriterExpPrgInfo);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eExportComplete", objException);
            }
        }

        /// <summary>
        /// Forwards the manager's export percentage through UpdateExpPercent.
        /// </summary>
        void m_objManager_eGetExpPercent(int p_iPercentage)
        {
            try
            {
                // With no subscriber to UpdateExpPercent this throws, and the exception is only
                // logged.
                UpdateExpPercent(p_iPercentage);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetExpPercent", objException);
            }
        }

        internal void CopyDataTable(DataTable dt)
        {
        }
        #endregion
    }
}
