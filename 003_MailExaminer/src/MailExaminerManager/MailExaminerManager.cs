/*
 * Coordinates one mail examination session: it owns a reader, a writer, a storage manager and a
 * search manager, relays the reader's found-item callbacks to its own events, and drives export
 * and indexing from those callbacks. For mails and attachments, whether a callback means loading
 * or exporting depends on whether the matching public event has a subscriber. In load mode, copies
 * of mails and contacts go into one shared indexing queue, which dequeue threads started per
 * folder request drain. In export mode, items go into the reader's queues, and thread-pool workers
 * drain them and hand them to the writer. The per-folder flags in m_FolderHT, the auto-reset event
 * myIndexAutoResetEvent, the flag m_bComplete and the ExportCompleted event tie these producers to
 * their consumers, and the writer's progress callback keeps the counts reported through
 * eExportComplete. Most of the remaining public methods are thin wrappers that log any exception
 * and return a default value.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Threading;
using System.Collections;
using System.Reflection;
using Logger;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using MailExaminerManager.Classes;
using PrinoVex.ISearch;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MailExaminerManager
{
    public partial class MailExaminerManager
    {

        private const string CLASS_NAME = "MailExaminerManager";
        /// <summary>
        /// Signalled when an export run has nothing left to write. SaveGenericMsgItem sets it when
        /// the pending count reaches zero, ExportAttachmentsDequeue sets it when its loop ends or
        /// stops, and ExportGenericMsgItem sets it when nothing is pending. ExportGenericMsgItem
        /// replaces it with a new event on each run and ExportAttachments resets it, and both
        /// methods block on it before they report.
        /// </summary>
        ManualResetEvent ExportCompleted;
        /// <summary>
        /// Set once ExportGenericMsgItem has raised eExportComplete itself. While it is false,
        /// m_objReaderManager_eFolderItemsCompleted may raise eExportComplete when the last
        /// requested folder finishes. ExportGenericMsgItem clears it at the start of each run.
        /// </summary>
        bool m_bExportCallOnce = false;
        /// <summary>
        /// Scan clears this flag before it starts an advance-scan indexing thread, and
        /// DequeueMailForIndexing sets it when that thread takes its first item.
        /// </summary>
        bool m_raiseIndexingEventOnceForAdvScan = false; //this variable ia made because the advance scan items are indexed at once, hence folder related 
        //variables will be false for full scan also, so to prevent multiple calling of the event IndexingThreadRunning to true, we are using this variable
        bool m_bComplete = false;
        /// <summary>
        /// True while ExportEvidences or ExportSearch runs. ExportAttachments then keeps the
        /// success, failure and total counters, and the reader's mail count, gathered by the mail
        /// part of the same export instead of zeroing them.
        /// </summary>
        bool m_blExportEvidence = false;
        /// <summary>
        /// Wakes the indexing threads in DequeueMailForIndexing. It is set whenever an item is
        /// queued for indexing, a folder finishes reading, the reader reports 100 percent, or a
        /// scan ends.
        /// </summary>
        AutoResetEvent myIndexAutoResetEvent;
        /// <summary>
        /// Maps a unique folder ID string to a bool that is true while that folder is still being
        /// read. GetFolderItems and Scan set it to true before they start an indexing thread. The
        /// folder-completion callback, Scan and StopIndexingProcess set it to false, and
        /// DequeueMailForIndexing stops waiting for new items once it reads false.
        /// </summary>
        Hashtable m_FolderHT;
        int m_intTotalItemCnt = 0;
        /// <summary>
        /// Counts the folder-completion callbacks during a mail export. The count is compared with
        /// the number of entries in m_ObjDicExpMails to tell when the last folder is done, and
        /// ExportGenericMsgItem resets it to zero.
        /// </summary>
        int m_intCurrentFolderCompleteCount = 0;
        /// <summary>
        /// Running totals of written items: all of them here, and the successful and failed ones in
        /// the next two fields. They are incremented under a lock in
        /// m_objWriterManager_eGetExpPrgInfo and copied into each WriterExportInfo that is
        /// reported. Whether they restart at zero depends on the caller's initialize flag or on
        /// m_blExportEvidence.
        /// </summary>
        uint m_uintExpItemCnt = 0;
        uint m_uintFailedExpCnt = 0;
        uint m_uintSuccessExpCnt = 0;
        /// <summary>
        /// Despite its prefix, a signed int holding how many requested items are still to be
        /// written. ExportGenericMsgItem adds each folder's ID count, capped at 50 overall in the
        /// demo version. SaveGenericMsgItem decrements it atomically per save, and reaching zero
        /// signals ExportCompleted.
        /// </summary>
        int m_uintTotalMailsToExport = 0;
        /// <summary>
        /// Items read in load mode and waiting to be indexed. One queue is shared by every indexing
        /// thread, so an item is indexed by whichever thread takes it first.
        /// </summary>
        Queue m_IndexingQueue = null;
        bool m_IndexingQueuingInitiated = false;
        bool m_IndexingQueueStarted = true;
        /// <summary>
        /// Backing value for AppStoragePath; the property's getter also normalises this field in
        /// place.
        /// </summary>
        string m_AppStoragePath;
        /// <summary>
        /// Root folder of all indexes. CreateSearchInstance sets it to the TORTEZAIndexing
        /// subfolder and ResetVariables clears it to null. DequeueMailForIndexing builds each
        /// folder's index path under it, and Search passes it to the search manager.
        /// </summary>
        string m_IndexFolderPath = "";
        /// <summary>
        /// Path of the search library, recorded by CreateSearchInstance so that each indexing
        /// thread can create its own SearchManager from it.
        /// </summary>
        string m_IndexDllPath = "";
        /// <summary>
        /// This event is raised when indexing queue is satisfied (i.e empty) and also while doing advance scan no event is raised.
        /// So we use this event for that purpose.
        /// It is raised to find out if the examiner should pause indexing, till the time the Reader/Writer is performing an operation or not.
        /// </summary>
        public event ExaminerPauseIndex eventExaminerPauseIndex;
        /// <summary>
        /// This event is raised if examiner does not wants to pause indexing.
        /// </summary>
        public event ExaminerResumeIndex eventExaminerResumeIndex;
        /// <summary>
        /// Static, so the static helpers at the end of the class can log too; every instance writes
        /// through this one logger.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");
        Hashtable m_IndexingFieldsAtributesList;
        Hashtable m_DateTimeFields;
        /// <summary>
        /// Folders of the current mail export, keyed by unique folder ID string. In export mode,
        /// m_objReaderManager_eGetMail keeps a mail only when its folder is a key here and its ID
        /// is in that entry's MailIdList, or when that list is empty.
        /// </summary>
        Dictionary<string, Message.ExportValue> m_ObjDicExpMails;

        #region All the delegates
        #region All the public delegates
        /// <summary>
        /// This is to find out that when an indexing thread is started.
        /// </summary>
        /// <param name="p_isRunning">This flag (true/false) specifies that indexing thread is running or not.
        /// So accordingly all the controls for indexing status are enabled/disabled in exporter process.
        /// </param>
        /// <param name="p_folderID">Folder ID of the folder for which the indexing thread is running.</param>
        /// <param name="p_filePath">Complere file path of the source file.</param>
        public delegate void IndexingThreadRunning(bool p_isRunning, string p_folderID, string p_filePath);
        /// <summary>
        /// Raised with true when an indexing thread begins; for an advance scan, this happens only
        /// once the thread takes its first item. Raised with false when any search manager reports
        /// that an index is complete.
        /// </summary>
        public event IndexingThreadRunning eIndexingThreadRunning;
        public delegate void ExaminerPauseIndex();
        public delegate void ExaminerResumeIndex();
        /// <summary>
        /// This delegate is used to pass the mailbox object.
        /// </summary>
        /// <param name="p_obj"></param>
        public delegate void Mailbox_Found(object p_obj);
        public event Mailbox_Found eGetMailbox;
        /// <summary>
        /// This delegate is used to pass the folder object.
        /// </summary>
        /// <param name="p_obj"></param>
        public delegate void Folder_Found(object p_obj);
        public event Folder_Found eGetFolder;
        /// <summary>
        /// This delegate is used to pass the Mail object.
        /// </summary>
        /// <param name="p_obj"></param>
        public delegate void Mail_Found(object p_obj);
        /// <summary>
        /// Having any subscriber switches m_objReaderManager_eGetMail into load mode, in which
        /// mails are passed out here and copies are queued for indexing. With no subscriber, mails
        /// from the reader are treated as export items instead.
        /// </summary>
        public event Mail_Found eGetMail;
        public delegate void Calendar_Found(object p_obj);

        public event Calendar_Found eGetCalendar;
        /// <summary>
        /// This delegate is used to pass the Contact object.
        /// </summary>
        /// <param name="p_obj"></param>
        public delegate void Contact_Found(object p_obj);
        /// <summary>
        /// m_objReaderManager_eGetContact does anything only while this event has a subscriber, and
        /// the subscriber receives the cloned contact rather than the reader's object.
        /// </summary>
        public event Contact_Found eGetContact;
        public delegate void Task_Found(object p_obj);
        public event Task_Found eGetTask;
        public delegate void Journal_Found(object p_obj);
        public event Journal_Found eGetJournal;
        public delegate void Note_Found(object p_obj);
        public event Note_Found eGetNote;
        public delegate void Attachment_Found(object p_obj);
        /// <summary>
        /// Having any subscriber makes m_objReaderManager_eGetAttachment discard the attachments
        /// that come from the reader; with none, they are queued for export.
        /// </summary>
        public event Attachment_Found eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public delegate void UpdatePercent(int p_iPercentage);
        public delegate void UpdateDequeForIndexPercent(int p_iPercentage);
        public event UpdateDequeForIndexPercent eventUpdateDequeForIndexPercent;
        public delegate void DequeCompleteNotify();
        public event DequeCompleteNotify eventDequeCompleteNotify;
        /// <summary>
        /// This event is raised whe Export is completed.
        /// </summary>
        public delegate void ExportComplete(WriterExportInfo p_objWriterExpInfo);
        /// <summary>
        /// Raised with the final success, failure and total counts. It comes from
        /// ExportGenericMsgItem, from ExportAttachmentsDequeue, or from
        /// m_objReaderManager_eFolderItemsCompleted when the last requested folder finishes before
        /// ExportGenericMsgItem has reported.
        /// </summary>
        public event ExportComplete eExportComplete;
        /// <summary>
        /// This event is raised when exprt is in process.
        /// </summary>
        public delegate void ExportStatus(WriterExportInfo p_objWriterExpInfo);
        /// <summary>
        /// Raised once for each item the writer reports, after the counters are updated, with
        /// TotalExportCnt set to the running total.
        /// </summary>
        public event ExportStatus eExportStatus;
        /// <summary>
        /// This event is raised when reader as complete reading a source file.
        /// </summary>
        public delegate void Folder_Items_Completed(ClsFolderCompletion p_ClsFolderCompletion);
        public event Folder_Items_Completed eFolderItemsCompleted;
        /// <summary>
        /// This event is raised when destination drive is full.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;
        #endregion
        #endregion

        /// <summary>
        /// Path of the XML file from which DequeueMail and DequeueContact read the field names to
        /// index, under the sections Index and ContactField. The file is read again for every
        /// indexed item.
        /// </summary>
        public string m_IndexingFieldsXmlFilePath;
        #region All the public properties
        public string SelectedFilePath
        {
            get { return m_SelectedFilePath; }
            set { m_SelectedFilePath = value; }
        }
        public string AppStoragePath
        {
            get
            {
                // The stored path is normalised to end in exactly one backslash, and that value is
                // written back to the field; for example C:\Data\\ and C:\Data both become
                // C:\Data\. A null path makes TrimEnd throw from this getter.
                m_AppStoragePath = m_AppStoragePath.TrimEnd('\\');
                m_AppStoragePath = m_AppStoragePath + @"\";
                return m_AppStoragePath;
            }
            set { m_AppStoragePath = value; }
        }
        /// <summary>
        /// When false, mails and contacts that are read are not queued for indexing, and
        /// GetFolderItems and Scan start no indexing thread. The default is true.
        /// </summary>
        public bool IndexingInProcess
        {
            get { return m_IndexingInProcess; }
            set { m_IndexingInProcess = value; }
        }
        #endregion

        #region All the private variables
        ReaderManager m_objReaderManager = null;
        WriterManager m_objWriterManager = null;
        string m_SelectedFilePath;
        StorageManager m_objStorageManager = null;
        SearchManager m_objSearchManager = null;
        bool m_blMailExportStarted = false;
        bool m_blAttachmentExportStarted = false;
        bool m_blStopExport = false;
        /// <summary>
        /// Arguments of the running export, shared with the dequeue workers.
        /// ExportAttachmentsDequeue overwrites its ReaderID with each attachment's reader before
        /// writing that attachment.
        /// </summary>
        ExportArguments m_objExpArgs;
        /// <summary>
        /// Attachments to export, keyed by the string from AttachmentID.GetUniqueID; each value
        /// supplies the subject passed to the writer.
        /// </summary>
        Dictionary<string, Message.ExportValue> m_dicAttachIds;
        bool m_IndexingInProcess = true;
        #endregion

        /// <summary>
        /// This constructor creates the reader, writer, storage and search managers and registers their events.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MailExaminerManager()
        {
            try
            {
                // Every reader and writer handler is attached here, before any read is requested.
                // If an exception is thrown part-way, the managers created after that point stay
                // null, and the wrappers below then throw and log instead of calling them.
                m_FolderHT = new Hashtable();
                m_objReaderManager = new ReaderManager();
                m_objReaderManager.eGetAttachment += new ReaderManager.Attachment_Found(m_objReaderManager_eGetAttachment);
                m_objReaderManager.eGetFolder += new ReaderManager.Folder_Found(m_objReaderManager_eGetFolder);
                m_objReaderManager.eGetMail += new ReaderManager.Mail_Found(m_objReaderManager_eGetMail);
                m_objReaderManager.eGetCalendar += new ReaderManager.Calendar_Found(m_objReaderManager_eGetCalendar);
                m_objReaderManager.eGetContact += new ReaderManager.Contact_Found(m_objReaderManager_eGetContact);
                m_objReaderManager.eGetJournal += new ReaderManager.Journal_Found(m_objReaderManager_eGetJournal);
                m_objReaderManager.eGetNote += new ReaderManager.Note_Found(m_objReaderManager_eGetNote);
                m_objReaderManager.eGetTask += new ReaderManager.Task_Found(m_objReaderManager_eGetTask);
                m_objReaderManager.eGetMailbox += new ReaderManager.Mailbox_Found(m_objReaderManager_eGetMailbox);
                m_objReaderManager.eGetPercentage += new UpdatePercentage(m_objReaderManager_eGetPercentage);
                m_objReaderManager.eStartMailExport += new ReaderManager.InitMailExport(m_objReaderManager_eStartMailExport);
                m_objReaderManager.eStartAttachmentExport += new ReaderManager.InitAttachmentExport(m_objReaderManager_eStartAttachmentExport);
                m_objReaderManager.eFolderItemsCompleted += new ReaderManager.Folder_Items_Completed(m_objReaderManager_eFolderItemsCompleted);
                m_objWriterManager = new WriterManager();
                m_objWriterManager.eDriveFullInfo += new WriterManager.ExportDriveFullInfo(m_objWriterManager_eDriveFullInfo);
                m_objWriterManager.eGetExpPrgInfo += new WriterManager.GetExpPrgInfo(m_objWriterManager_eGetExpPrgInfo);
                m_objStorageManager = new StorageManager();
                m_objSearchManager = new SearchManager();
                // Removing each search handler before adding it leaves exactly one registration of
                // each. EventGetIndexAttachmentData lets the search manager fetch an attachment's
                // data through the reader.
                m_objSearchManager.eventPauseIndex -= new SearchManager.PauseIndex(m_objSearchManager_eventPauseIndex);
                m_objSearchManager.eventResumeIndex -= new SearchManager.ResumeIndex(m_objSearchManager_eventResumeIndex);
                m_objSearchManager.eventIndexComplete -= new SearchManager.IndexComplete(m_objSearchManager_eventIndexComplete);
                m_objSearchManager.EventGetIndexAttachmentData -= new SearchManager.GetIndexAttachmentData(m_objSearchManager_EventGetIndexAttachmentData);
                m_objSearchManager.EventGetIndexAttachmentData += new SearchManager.GetIndexAttachmentData(m_objSearchManager_EventGetIndexAttachmentData);
                m_objSearchManager.eventPauseIndex += new SearchManager.PauseIndex(m_objSearchManager_eventPauseIndex);
                m_objSearchManager.eventResumeIndex += new SearchManager.ResumeIndex(m_objSearchManager_eventResumeIndex);
                m_objSearchManager.eventIndexComplete += new SearchManager.IndexComplete(m_objSearchManager_eventIndexComplete);
                m_objExpArgs = null;
                // Queue.Synchronized locks each single call, but a Count check followed by Dequeue
                // is two calls. For that reason the indexing code also locks SyncRoot around them.
                m_IndexingQueue = Queue.Synchronized(new Queue());
                // Starts unsignalled, so an indexing thread that finds the queue empty blocks
                // until something is queued or a folder finishes.
                myIndexAutoResetEvent = new AutoResetEvent(false);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        #region All public methods
        /// <summary>
        /// This mehod takes the MailId to be exported
        /// </summary>
        /// <param name="p_dicExpMails"></param>
        /// <param name="p_arrLstAttachmentIds"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Export(Dictionary<FolderID, Message.ExportValue> p_dicExpMails, string[] p_arrLstAttachmentIds)
        {
            // Requests reading for each FolderID entry; the items then arrive through the reader
            // callbacks and the dequeue workers export them, so this method only starts the work.
            // An empty MailIdList asks the reader directly for the whole folder, without the
            // m_FolderHT flag or the indexing thread that this class's own GetFolderItems sets up.
            // A non-empty list asks for just those mails, and the attachment IDs are requested
            // after all folders.
            bool blRetVal = false;
            m_bComplete = false;
            // The reader's mail and attachment counts, used for naming by record count, restart at
            // zero for this export.
            m_objReaderManager.m_uintTotalMailCnt = 0;
            m_objReaderManager.m_uintTotalAttachmentCnt = 0;
            m_uintExpItemCnt = 0;
            m_blMailExportStarted = false;
            m_blAttachmentExportStarted = false;
            m_blStopExport = false;
            try
            {
                if (p_dicExpMails != null && p_dicExpMails.Count > 0)
                {
                    foreach (KeyValuePair<FolderID, Message.ExportValue> kvp in p_dicExpMails)
                    {
                        // Each check that finds the stop flag also clears it, so only the first
                        // loop or callback to see a StopExport acts on that call.
                        if (m_blStopExport)
                        {
                            m_blStopExport = false;
                            return blRetVal;
                        }
                        // Entries without a source file path are skipped.
                        if (kvp.Value.FilePath != null)
                        {
                            if (kvp.Value.MailIdList.Count == 0)
                            {
                                this.m_objReaderManager.UnregisterAttachmentFoundEvent(kvp.Value.FilePath);
                                this.m_objReaderManager.GetFolderItems(kvp.Value.FilePath, kvp.Key);
                            }
                            else if (kvp.Value.MailIdList.Count > 0)
                            {
                                // The ID collection is copied into an array because GetMailList
                                // takes a MailID array.
                                MailID[] MailIds = new MailID[kvp.Value.MailIdList.Count];
                                kvp.Value.MailIdList.CopyTo(MailIds);
                                if (MailIds.Length > 0)
                                {
                                    this.m_objReaderManager.GetMailList(MailIds);
                                }
                            }
                        }
                    }
                }
                if (p_arrLstAttachmentIds != null && p_arrLstAttachmentIds.Length > 0)
                {
                    m_objReaderManager.GetAttachment(p_arrLstAttachmentIds);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Export", ex);
            }
            // Set even after an exception has been logged, so the dequeue workers can leave their
            // loops once their queues drain.
            m_bComplete = true;

            return blRetVal;
        }

        /// <summary>
        /// Thid method is to export whenever we are exporting the selected evidences
        /// </summary>
        /// <param name="p_objExpArgs"></param>
        /// <param name="p_dicExpEvidenceMails"></param>
        /// <param name="p_arrLstAttachmentIds"></param>
        /// <param name="p_isInitializeVar"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExportEvidences(ExportArguments p_objExpArgs,
            Dictionary<string, Message.ExportValue> p_dicExpEvidenceMails,
            Dictionary<string, Message.ExportValue> p_arrLstAttachmentIds, bool p_isInitializeVar)
        {
            // Exports the mail or contact items first through ExportGenericMsgItem, which blocks
            // until they are written, and then the attachments through ExportAttachments, which
            // also blocks. With p_isInitializeVar false, the counters carry over from the previous
            // call, so several batches can report one running total.
            bool blRetVal = false;
            try
            {
                if (p_isInitializeVar)
                {
                    m_uintExpItemCnt = 0;
                    m_uintFailedExpCnt = 0;
                    m_uintSuccessExpCnt = 0;
                }
                m_blExportEvidence = true;
                // Message.IsDemoVersion is a shared flag, copied from the arguments before any
                // item is read.
                if (p_objExpArgs.IsDemoVersion) Message.IsDemoVersion = true;
                else Message.IsDemoVersion = false;


                if (p_dicExpEvidenceMails.Count > 0)
                {
                    ExportGenericMsgItem(p_objExpArgs, p_dicExpEvidenceMails, p_isInitializeVar);
                }
                // In the demo version, no attachments are exported once the reader has delivered
                // 50 or more mails; for example, with 50 mails read, the attachment dictionary is
                // not used at all.
                if (Message.IsDemoVersion && m_objReaderManager.m_uintTotalMailCnt >= 50)
                {
                    return blRetVal;
                }

                if (p_arrLstAttachmentIds.Count > 0)
                {
                    ExportAttachments(p_objExpArgs, p_arrLstAttachmentIds);
                }
                m_blExportEvidence = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportEvidences", ex);
            }
            finally
            {
                p_objExpArgs = null;
                p_dicExpEvidenceMails = null;
                p_arrLstAttachmentIds = null;
            }
            return blRetVal;
        }

        /// <summary>
        /// Thid method is to export whenever we are exporting the selected search results
        /// </summary>
        /// <param name="p_objExpArgs"></param>
        /// <param name="p_dicExpSearchMails"></param>
        /// <param name="p_arrLstAttachmentIds"></param>
        /// <param name="p_bInitialzeVar"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExportSearch(ExportArguments p_objExpArgs, Dictionary<string, Message.ExportValue> p_dicExpSearchMails, Dictionary<string, Message.ExportValue> p_arrLstAttachmentIds, bool p_bInitialzeVar)
        {
            // Runs the same two steps as ExportEvidences, items first and attachments second, for
            // selected search results. p_bInitialzeVar likewise decides whether the counters
            // restart at zero or keep accumulating.
            bool blRetVal = false;
            try
            {
                if (p_bInitialzeVar)
                {
                    m_uintExpItemCnt = 0;
                    m_uintFailedExpCnt = 0;
                    m_uintSuccessExpCnt = 0;
                }
                m_blExportEvidence = true;
                if (p_objExpArgs.IsDemoVersion) Message.IsDemoVersion = true;
                else Message.IsDemoVersion = false;


                if (p_dicExpSearchMails.Count > 0)
                {
                    ExportGenericMsgItem(p_objExpArgs, p_dicExpSearchMails, p_bInitialzeVar);
                }
                // The same demo cut-off applies: with 50 mails read, the attachments are not
                // exported.
                if (Message.IsDemoVersion && m_objReaderManager.m_uintTotalMailCnt >= 50)
                {
                    return blRetVal;
                }

                if (p_arrLstAttachmentIds.Count > 0)
                {
                    ExportAttachments(p_objExpArgs, p_arrLstAttachmentIds);
                }
                m_blExportEvidence = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportEvidences", ex);
            }
            finally
            {
                p_objExpArgs = null;
                p_dicExpSearchMails = null;
                p_arrLstAttachmentIds = null;
            }
            return blRetVal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExportGenericMsgItem(ExportArguments p_objExpArgs,
                                        Dictionary<string, Message.ExportValue> p_dicExpMails, bool p_bInitialzeVar)
        {
            // Items are requested folder by folder and written by the ExportMailsDequeue worker.
            // This method blocks on ExportCompleted until the last save, then reports the counts
            // through eExportComplete. blIsNoItemInFolder stays true when no entry had any IDs,
            // and in that case nothing is waited for.
            bool blRetVal = false;
            bool blIsNoItemInFolder = true;
            MailID[] objMailIDs = null;
            ContactID[] objContactIDs = null;

            WriterExportInfo objWriterExpInfo;
            try
            {
                if (p_bInitialzeVar)
                {
                    m_uintExpItemCnt = 0;
                    m_uintFailedExpCnt = 0;
                    m_uintSuccessExpCnt = 0;
                }
                // Per-run state is reset whatever p_bInitialzeVar says about the export counters:
                // the pending count, the folder completion count, the reader's counts, and every
                // start and stop flag begin again from zero or false.
                m_uintTotalMailsToExport = 0;
                m_intCurrentFolderCompleteCount = 0;
                m_objReaderManager.m_uintTotalMailCnt = 0;
                m_objReaderManager.m_uintTotalAttachmentCnt = 0;
                m_bComplete = false;
                m_blStopExport = false;
                m_bExportCallOnce = false;
                m_blMailExportStarted = false;
                m_objReaderManager.m_blStopExport = false;
                if (m_objExpArgs != null)
                {
                    m_objExpArgs = null;
                }
                // Stored for the dequeue worker, which passes m_objExpArgs along with each item,
                // and for the mail callback, which filters mails by m_ObjDicExpMails.
                m_objExpArgs = p_objExpArgs;
                m_ObjDicExpMails = p_dicExpMails;
                // The mail-available event is reset and the reader's mail queue emptied, so the
                // worker of this run starts without items or a signal left over from an earlier
                // run.
                m_objReaderManager.m_objMailManualResetEvt.Reset();
                m_objReaderManager.m_objMailsQueue.Clear();
                if (ExportCompleted != null)
                {
                    ExportCompleted = null;
                }
                // A fresh unsignalled completion event is created for this run; the wait after the
                // loop and every Set in the workers use this object.
                ExportCompleted = new ManualResetEvent(false);

                if (p_objExpArgs.IsDemoVersion) Message.IsDemoVersion = true;
                else Message.IsDemoVersion = false;

                if (p_dicExpMails != null && p_dicExpMails.Count > 0)
                {
                    foreach (KeyValuePair<string, Message.ExportValue> kvp in p_dicExpMails)
                    {
                        try
                        {
                            if (m_blStopExport)
                            {
                                m_blStopExport = false;
                                return blRetVal;
                            }

                            // Demo limit: no further entries are requested once 50 mails have been
                            // read.
                            if (p_objExpArgs.IsDemoVersion && m_objReaderManager.m_uintTotalMailCnt >= 50)
                            {
                                break;
                            }
                            this.m_objReaderManager.UnregisterAttachmentFoundEvent(kvp.Value.FilePath);

                            // Only the MAIL and CONTACT export types request anything; any other
                            // type leaves the entry unread and the pending count unchanged.
                            switch (p_objExpArgs.exportItemType)
                            {
                                case exportType.MAIL:
                                    {
                                        if (kvp.Value.MailIdList.Count > 0)
                                        {
                                            if (p_objExpArgs.IsDemoVersion)
                                            {
                                                // Demo cap on the pending count, traced: with 40
                                                // mails already read and a folder of 20 IDs, 40 + 20
                                                // > 50. The count is then set to 50 if it was still
                                                // 0, or otherwise raised by 50 - 40 = 10. A folder
                                                // whose IDs fit under the cap adds its full ID
                                                // count.
                                                if ((m_objReaderManager.m_uintTotalMailCnt + kvp.Value.MailIdList.Count) > 50)
                                                {
                                                    if (m_uintTotalMailsToExport == 0)
                                                    {
                                                        m_uintTotalMailsToExport = (int)(50);
                                                    }
                                                    else
                                                    {
                                                        m_uintTotalMailsToExport += (int)(50 - m_objReaderManager.m_uintTotalMailCnt);
                                                    }
                                                }
                                                else
                                                {
                                                    m_uintTotalMailsToExport += kvp.Value.MailIdList.Count;
                                                }
                                            }
                                            else
                                            {
                                                // Outside the demo, the full ID count is added
                                                // atomically, because saves on the worker thread may
                                                // already be decrementing the same count.
                                                Interlocked.Add(ref m_uintTotalMailsToExport, kvp.Value.MailIdList.Count);
                                            }
                                            // At least one entry had IDs, so the method will wait
                                            // on ExportCompleted after the loop.
                                            blIsNoItemInFolder = false;
                                            objMailIDs = new MailID[kvp.Value.MailIdList.Count];
                                            kvp.Value.MailIdList.CopyTo(objMailIDs);
                                            if (objMailIDs.Length > 0)
                                            {
                                                m_objReaderManager.GetMailList(objMailIDs);
                                            }
                                        }
                                        break;
                                    }
                                case exportType.CONTACT:
                                    {
                                        // Uses the same accounting as the mail case, with the IDs
                                        // requested as ContactID values. The demo cap compares
                                        // against the reader's mail count here as well.
                                        if (kvp.Value.MailIdList != null && kvp.Value.MailIdList.Count > 0)
                                        {
                                            if (p_objExpArgs.IsDemoVersion)
                                            {
                                                if ((m_objReaderManager.m_uintTotalMailCnt + kvp.Value.MailIdList.Count) > 50)
                                                {
                                                    if (m_uintTotalMailsToExport == 0)
                                                    {
                                                        m_uintTotalMailsToExport = (int)(50);
                                                    }
                                                    else
                                                    {
                                                        m_uintTotalMailsToExport += (int)(50 - m_objReaderManager.m_uintTotalMailCnt);
                                                    }
                                                }
                                                else
                                                {
                                                    m_uintTotalMailsToExport += kvp.Value.MailIdList.Count;
                                                }
                                            }
                                            else
                                            {
                                                Interlocked.Add(ref m_uintTotalMailsToExport, kvp.Value.MailIdList.Count);
                                            }

                                            blIsNoItemInFolder = false;
                                            objContactIDs = new ContactID[kvp.Value.MailIdList.Count];
                                            kvp.Value.MailIdList.CopyTo(objContactIDs);
                                            if (objContactIDs.Length > 0)
                                            {
                                                m_objReaderManager.GetContactList(objContactIDs);
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one entry is logged, and the remaining entries are
                            // still requested.
                            m_objLogFile.LogError(CLASS_NAME, "ExportMails [In Switch case ] ", ex);
                        }
                    }
                    // All requests have been issued. Setting m_bComplete and the mail event lets
                    // the worker drain what is left and leave its loop once the queue is empty.
                    m_bComplete = true;
                    m_objReaderManager.m_objMailManualResetEvt.Set();
                    // CompareExchange with equal values reads the count atomically. If nothing is
                    // pending, because every save has already finished or no IDs were added, the
                    // completion event is set here, since no later save will bring the count down
                    // to zero.
                    if (Interlocked.CompareExchange(ref m_uintTotalMailsToExport, 0, 0) == 0)
                    {
                        ExportCompleted.Set();
                    }
                    //Calling this call back method because in case of PGP decryption of EPS and OST mails, we are not 
                    //getting any mails and ExportComplete is not getting triggered; otherwise it follows the last saved item
                    if (!blIsNoItemInFolder) { ExportCompleted.WaitOne(); }
                    // From here on, m_objReaderManager_eFolderItemsCompleted no longer raises its
                    // own eExportComplete for this run.
                    m_bExportCallOnce = true;
                    objWriterExpInfo = new WriterExportInfo();
                    objWriterExpInfo.FailedExpCnt = m_uintFailedExpCnt;
                    objWriterExpInfo.SuccessExpCnt = m_uintSuccessExpCnt;
                    objWriterExpInfo.TotalExportCnt = m_uintExpItemCnt;
                    eExportComplete(objWriterExpInfo);
                    objWriterExpInfo = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportMails", ex);
            }
            finally
            {
                p_objExpArgs = null;
                objMailIDs = null;
                p_dicExpMails = null;
                objContactIDs = null;
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to export attachments.
        /// </summary>
        /// <param name="p_objExpArgs"></param>
        /// <param name="p_arrLstAttachmentIds"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExportAttachments(ExportArguments p_objExpArgs, Dictionary<string, Message.ExportValue> p_arrLstAttachmentIds)
        {
            // Requests the attachments by their unique ID strings and blocks until
            // ExportAttachmentsDequeue has written them, or has stopped, and set ExportCompleted.
            // Called from ExportEvidences or ExportSearch, when m_blExportEvidence is true, it
            // keeps the export counters and the reader's mail count; otherwise they restart at
            // zero. The attachment count restarts in both cases.
            bool blRetVal = false;

            try
            {
                // The existing event is reused and reset, so a signal left by the preceding mail
                // step does not release the wait below at once.
                if (ExportCompleted == null)
                {
                    ExportCompleted = new ManualResetEvent(false);
                }
                else
                {
                    ExportCompleted.Reset();
                }

                if (p_objExpArgs.IsDemoVersion) Message.IsDemoVersion = true;
                else Message.IsDemoVersion = false;

                if (!m_blExportEvidence)
                {
                    m_uintExpItemCnt = 0;
                    m_uintFailedExpCnt = 0;
                    m_uintSuccessExpCnt = 0;
                    m_objReaderManager.m_uintTotalMailCnt = 0;
                }
                m_objReaderManager.m_uintTotalAttachmentCnt = 0;
                m_bComplete = false;
                m_blStopExport = false;
                m_blAttachmentExportStarted = false;
                m_objReaderManager.m_blStopExport = false;
                if (m_objExpArgs != null)
                {
                    m_objExpArgs = null;
                }
                m_objExpArgs = p_objExpArgs;
                m_dicAttachIds = p_arrLstAttachmentIds;

                // The found-attachment handler is detached during the request and attached again
                // after the wait. While this export runs, m_objReaderManager_eGetAttachment
                // therefore neither queues attachments nor starts the worker.
                m_objReaderManager.eGetAttachment -= new ReaderManager.Attachment_Found(m_objReaderManager_eGetAttachment);
                // This is true only if StopExport ran on another thread after the flag was cleared
                // above; the handler is restored before leaving.
                if (m_blStopExport)
                {
                    m_objReaderManager.eGetAttachment += new ReaderManager.Attachment_Found(m_objReaderManager_eGetAttachment);
                    m_blStopExport = false;
                    return blRetVal;
                }
                if (p_arrLstAttachmentIds != null && p_arrLstAttachmentIds.Count > 0)
                {
                    // The dictionary keys, the unique attachment IDs, are passed to the reader,
                    // while the values stay in m_dicAttachIds for the subject lookup.
                    string[] arrLstAttachIDs = new string[p_arrLstAttachmentIds.Count];
                    p_arrLstAttachmentIds.Keys.CopyTo(arrLstAttachIDs, 0);
                    m_objReaderManager.GetAttachment(arrLstAttachIDs);
                    m_bComplete = true;
                    // Wakes the worker in case it is waiting on an empty queue, so it can see
                    // m_bComplete and finish.
                    m_objReaderManager.m_objAttachResetEvent.Set();
                }
                // Blocks until the attachment worker sets ExportCompleted, either at the end of
                // its loop or on a stop.
                ExportCompleted.WaitOne();
                m_objReaderManager.eGetAttachment += new ReaderManager.Attachment_Found(m_objReaderManager_eGetAttachment);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportAttachments", ex);
            }

            return blRetVal;
        }

        /// <summary>
        /// Takes the mails and contacts queued for export and hands each one, with the export's
        /// arguments, to the writer, until reading is complete and the queue is empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExportMailsDequeue(object p_obj)
        {
            GenericMessageItem objItem = null;
            SaveWithNamingConv objSaveConv = null;

            try
            {
                // The worker keeps draining after reading has ended: it leaves the loop only when
                // m_bComplete is true and the queue is empty.
                while (!m_bComplete || m_objReaderManager.m_objMailsQueue.Count > 0)
                {
                    if (m_blStopExport)
                    {
                        m_blStopExport = false;
                        return;
                    }
                    if (m_objReaderManager.m_objMailsQueue.Count <= 0)
                    {
                        // This is a manual-reset event, so it is reset right after waking. The
                        // next empty-queue wait then blocks until the mail callback or
                        // ExportGenericMsgItem sets it again.
                        m_objReaderManager.m_objMailManualResetEvt.WaitOne();
                        m_objReaderManager.m_objMailManualResetEvt.Reset();
                    }

                    try
                    {
                        // The queue is checked again after waking, because the wake-up can be the
                        // final Set with nothing queued; the loop then rechecks its exit
                        // condition.
                        if (m_objReaderManager.m_objMailsQueue.Count > 0)
                        {
                            objItem = (GenericMessageItem)m_objReaderManager.m_objMailsQueue.Dequeue();
                        }
                        else { continue; }
                        // The reader waits once more than 50 items are queued; it goes on again
                        // when the queue is back to 50.
                        if (m_objReaderManager.m_objMailsQueue.Count <= 50)
                        {
                            m_objReaderManager.m_objExportPauseEvent.Set();
                        }
                        // A new SaveWithNamingConv for each item carries the shared export
                        // arguments to the writer.
                        objSaveConv = new SaveWithNamingConv();
                        objSaveConv.ExportArgs = m_objExpArgs;
                        SaveGenericMsgItem(objSaveConv, objItem);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "ExportMailsDequeue", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportMailsDequeue", ex);
            }
            finally
            {
                objItem = null;
                objSaveConv = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExportAttachmentsDequeue(object p_obj)
        {
            // Writes queued attachments until reading is complete and the queue is empty, then
            // sets ExportCompleted and reports the counts through eExportComplete. Every exit on a
            // stop also sets ExportCompleted, so the wait in ExportAttachments is released either
            // way.
            WriterExportInfo objWriterExpInfo=null;
            Attachment objAttachemnt = null;
            Message.ExportValue objSubject = null;
            
            try
            {
                while (!m_bComplete || m_objReaderManager.m_objAttachmentsQueue.Count > 0)
                {
                    if (m_blStopExport)
                    {
                        m_blStopExport = false;
                        ExportCompleted.Set();
                        return;
                    }
                    if (m_objReaderManager.m_objAttachmentsQueue.Count <= 0)
                    {
                        m_objReaderManager.m_objAttachResetEvent.WaitOne();
                        m_objReaderManager.m_objAttachResetEvent.Reset();
                    }

                    try
                    {
                        if (m_objReaderManager.m_objAttachmentsQueue.Count > 0)
                        {
                            objAttachemnt = (Attachment)m_objReaderManager.m_objAttachmentsQueue.Dequeue();
                        }
                        else { continue; }
                        // The stop flag is checked again between taking an attachment and writing
                        // it, and again after writing, so a stop takes effect within one item.
                        if (m_blStopExport)
                        {
                            m_blStopExport = false;
                            ExportCompleted.Set();
                            return;
                        }
                        // The shared export arguments take the reader ID of each attachment's
                        // mailbox before it is written, so each attachment goes to the writer with
                        // the reader ID of its own mailbox.
                        m_objExpArgs.ReaderID = objAttachemnt.Attachment_ID.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        string uniqueID = objAttachemnt.Attachment_ID.GetUniqueID();
                        objSubject = new Message.ExportValue();
                        // The subject comes from the ExportValue given for this attachment's
                        // unique ID. An attachment whose ID is not in the dictionary is written
                        // with an empty subject.
                        if (m_dicAttachIds.ContainsKey(uniqueID))
                        {
                            objSubject = m_dicAttachIds[uniqueID];

                        }
                        else
                        {
                            objSubject.Subject = String.Empty;
                        }
                        m_objWriterManager.ExportAttachment(m_objExpArgs, objAttachemnt, objSubject);
                        if (m_blStopExport)
                        {
                            m_blStopExport = false;
                            ExportCompleted.Set();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "ExportAttachmentsDequeue", ex);
                    }

                }

                ExportCompleted.Set();
                objWriterExpInfo = new WriterExportInfo();
                objWriterExpInfo.FailedExpCnt = m_uintFailedExpCnt;
                objWriterExpInfo.SuccessExpCnt = m_uintSuccessExpCnt;
                objWriterExpInfo.TotalExportCnt = m_uintExpItemCnt;
                eExportComplete(objWriterExpInfo);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportAttachmentsDequeue", ex);
            }
            finally
            {
                objWriterExpInfo = null;
                objAttachemnt = null;
            }
        }

        /// <summary>
        /// This method is to create a zip file of the folder having the exported items
        /// </summary>
        /// <param name="p_objExportArg"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CompressGivenFolder(ExportArguments p_objExportArg)
        {
            // Zips every file under p_objExportArg.Destination, subfolders included, into one
            // archive written with java.util.zip at compression level 9, the highest. Each file
            // gets its own entry, and a file that fails is logged while the others are still
            // added.
            const string METHOD_NAME = "CompressGivenFolder";
            string strDestinationPath = string.Empty;
            string strZipFileName = string.Empty;
            string strTempTime = string.Empty;
            string strIndividualFileInDirectory = string.Empty;
            sbyte[] buffer = null;
            java.util.zip.ZipEntry objZipEntry = null;
            java.io.FileInputStream objFileInputStream = null;
            java.io.FileOutputStream objFileOutputStream = null;
            java.util.zip.ZipOutputStream objZipOutputStream = null;

            try
            {
                if (p_objExportArg.CreatePrinoVexFolder)
                {
                    // With CreatePrinoVexFolder set, the zip goes beside the exported folder and
                    // is named after it. For example, "D:\Out\Case1" gives the path "D:\Out" and
                    // the file "Case1.zip".
                    strDestinationPath = p_objExportArg.Destination.Substring(0,
                                       p_objExportArg.Destination.LastIndexOf('\\'));
                    // A Destination without any backslash makes LastIndexOf return -1, so the
                    // Substring above throws; the outer catch logs it and no zip is made.
                    strZipFileName = p_objExportArg.Destination.Substring(
                                        p_objExportArg.Destination.LastIndexOf('\\'));
                    strZipFileName = strZipFileName.Trim('\\');
                }
                else
                {
                    // Otherwise the zip goes inside the export folder itself, named from
                    // Message.CompanyName and the current time, with any characters that are
                    // invalid in file names replaced. The file list is taken before the zip is
                    // created, so the archive does not contain itself.
                    strDestinationPath = p_objExportArg.Destination;
                    strTempTime = m_objWriterManager.RemoveInvalidCharsFromFileName(System.DateTime.Now.ToString());
                    strZipFileName = Message.CompanyName + "_" + strTempTime;
                }
                strZipFileName = strZipFileName + ".zip";
                string[] strFilesInDirectory = Directory.GetFiles(p_objExportArg.Destination, "*.*", SearchOption.AllDirectories);
                // File.Create makes the zip file, or empties an existing one, and is closed at
                // once, so the Java stream then opens an existing empty file.
                File.Create(strDestinationPath + @"\" + strZipFileName).Close();
                objFileOutputStream = new java.io.FileOutputStream(strDestinationPath + @"\" + strZipFileName);
                objZipOutputStream = new java.util.zip.ZipOutputStream(objFileOutputStream);
                objZipOutputStream.setLevel(9);
                int len;
                for (int i = 0; i < strFilesInDirectory.Length; i++)
                {
                    // A 1 KB read buffer; read returns -1 at the end of the file, which ends the
                    // copy loop.
                    buffer = new sbyte[1024];

                    try
                    {
                        strIndividualFileInDirectory = strFilesInDirectory[i];
                        objFileInputStream = new java.io.FileInputStream(strIndividualFileInDirectory);
                        //replacing the source folder with "" so that the entry names are relative to the exported folder
                        objZipEntry = new java.util.zip.ZipEntry(strIndividualFileInDirectory.Replace(
                                                                        p_objExportArg.Destination + "\\", ""));
                        objZipOutputStream.putNextEntry(objZipEntry);
                        while ((len = objFileInputStream.read(buffer)) >= 0)
                        {
                            objZipOutputStream.write(buffer, 0, len);
                        }
                        objFileInputStream.close();
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[for loop of compressing file] ::", ex);
                    }
                    finally
                    {
                        objFileInputStream = null;
                        objZipEntry = null;
                        buffer = null;
                    }
                }
                // closeEntry finishes the last entry before the streams are closed; each
                // putNextEntry has already closed the entry before it.
                objZipOutputStream.closeEntry();
                objZipOutputStream.close();
                objFileOutputStream.close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            finally
            {
                objFileOutputStream = null;
                objZipOutputStream = null;
                p_objExportArg = null;
            }
        }

        /// <summary>
        /// This method is used to save the mail with naming convention.
        /// </summary>
        /// <param name="p_objSaveConv"></param>
        /// <param name="p_objGenericMsg"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveGenericMsgItem(SaveWithNamingConv p_objSaveConv, GenericMessageItem p_objGenericMsg)
        {
            try
            {
                m_objWriterManager.ExportGenericMsgItem(p_objSaveConv, p_objGenericMsg);
                // Each saved item decrements the pending total atomically. The save that brings it
                // to exactly 0 after reading has been flagged complete sets ExportCompleted, which
                // releases the wait in ExportGenericMsgItem. If the total was never raised above 0,
                // the count passes 0 going negative and the event is not set here.
                if (Interlocked.Decrement(ref m_uintTotalMailsToExport) == 0 && m_bComplete)
                {
                    ExportCompleted.Set();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveMail", ex);
            }
            finally
            {
                p_objSaveConv = null;
            }
        }

        #endregion

        #region Events of ReaderManager--->also contains @ExportProcess events
        /// <summary>
        /// This method is used to raise the export progress events.
        /// </summary>
        /// <param name="p_objWriterExpInfo"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_objWriterManager_eGetExpPrgInfo(WriterExportInfo p_objWriterExpInfo)
        {
            lock (this)
            {
                try
                {
                    // The lock on the instance makes progress callbacks from different threads
                    // update the three counters and report them together. For example, a failure
                    // reported after two successes leaves total 3, success 2 and failed 1.
                    m_uintExpItemCnt++;
                    p_objWriterExpInfo.TotalExportCnt = m_uintExpItemCnt;
                    if (p_objWriterExpInfo.ExportStatus)
                    {
                        m_uintSuccessExpCnt++;
                    }
                    else
                    {
                        m_uintFailedExpCnt++;
                    }
                    eExportStatus(p_objWriterExpInfo);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "m_objWriterManager_eGetExpPrgInfo", ex);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StopExport()
        {
            const string METHOD_NAME = "StopExport";
            try
            {
                // The local flag is checked, and cleared, by whichever loop or callback sees it
                // first; the reader and writer are also told to stop.
                m_blStopExport = true;
                m_objReaderManager.StopExport();
                m_objWriterManager.StopExport();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }

        #endregion

        #region All the events of the Reader
        /// <summary>
        /// This method is used to return the attachment data requested by the search manager.
        /// </summary>
        /// <param name="SelectedAttachmentTag"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object m_objSearchManager_EventGetIndexAttachmentData(object SelectedAttachmentTag)
        {
            // The search manager's tag is cast to AttachmentID. A tag of another type makes the
            // cast throw to the caller, because this handler has no catch.
            return m_objReaderManager.GetSearchAttachment((AttachmentID)SelectedAttachmentTag);
        }

        /// <summary>
        /// This method is used to read task object.
        /// </summary>
        /// <param name="p_obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void m_objReaderManager_eGetTask(object p_obj)
        {
            const string METHOD_NAME = "m_objReaderManager_eGetTask";
            try
            {
                // Relays a task from the reader to subscribers unchanged; with none, the task is
                // ignored.
                if (eGetTask != null)
                {
                    eGetTask(p_obj);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// This method is used to read note object.
        /// </summary>
        /// <param name="p_obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void m_objReaderManager_eGetNote(object p_obj)
        {
            const string METHOD_NAME = "m_objReaderManager_eGetNote";
            try
            {
                // Relays a note from the reader unchanged; with no subscriber, nothing happens.
                if (eGetNote != null)
                {
                    eGetNote(p_obj);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// This method is used to read journal object.
        /// </summary>
        /// <param name="p_obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void m_objReaderManager_eGetJournal(object p_obj)
        {
            const string METHOD_NAME = "m_objReaderManager_eGetJournal";
            try
            {
                // Relays a journal item from the reader unchanged; with no subscriber, nothing
                // happens.
                if (eGetJournal != null)
                {
                    eGetJournal(p_obj);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }

        /// <summary>
        /// This method is to get the contact details for with the given contact id.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="objGetParams"></param>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public ContactItem GetContact(string FilePath, GetParams objGetParams, ContactID contactID)
        {
            // A synchronous lookup passed straight to the reader; unlike most wrappers here, this
            // one does not catch exceptions.
            return (m_objReaderManager.GetContact(FilePath, objGetParams, contactID));
        }

        /// <summary>
        /// This metod is used to get journal for the to the given journal id.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="objGetParams"></param>
        /// <param name="journalID"></param>
        /// <returns></returns>
        public JournalItem GetJournal(string FilePath, GetParams objGetParams, JournalID journalID)
        {
            return (m_objReaderManager.GetJournal(FilePath, objGetParams, journalID));
        }

        /// <summary>
        /// This method is used to read calendar object.
        /// </summary>
        /// <param name="p_obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void m_objReaderManager_eGetCalendar(object p_obj)
        {
            const string METHOD_NAME = "m_objReaderManager_eGetCalendar";
            try
            {
                // Relays a calendar item from the reader unchanged; with no subscriber, nothing
                // happens.
                if (eGetCalendar != null)
                {
                    eGetCalendar(p_obj);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }

        private void m_objSearchManager_eventIndexComplete(string f_ID, string f_FilePath)
        {
            // This handler is registered on the class-level SearchManager and on each per-folder
            // one. When any index completes, eIndexingThreadRunning is raised with false for that
            // folder and file.
            if (eIndexingThreadRunning != null)
            {
                eIndexingThreadRunning(false, f_ID, f_FilePath);
            }
        }

        public void ResumeDriveWaitOne()
        {
            const string METHOD_NAME = "ResumeDriveWaitOne()";
            try
            {
                m_objWriterManager.ResumeDriveWaitOne();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        private void m_objWriterManager_eDriveFullInfo()
        {
            const string METHOD_NAME = "m_objWriterManager_eDriveFullInfo()";
            try
            {
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// This call back method is generated when all the items are read from a IPMFolder or AppointmentFolder or ContactFolder 
        /// or TaskFolder or JournalFolder
        /// </summary>
        /// <param name="p_ClsFolderCompletion"></param>
        private void m_objReaderManager_eFolderItemsCompleted(ClsFolderCompletion p_ClsFolderCompletion)
        {
            try
            {
                // The folder's flag in m_FolderHT turns false and an indexing thread is woken, so
                // it indexes what is queued and finishes instead of waiting for more.
                string strUniqueFolderID = this.GetUniqueFolderID((FolderID)p_ClsFolderCompletion.m_objFolderID);

                if (m_FolderHT.Contains(strUniqueFolderID))
                {
                    m_FolderHT[strUniqueFolderID] = false;
                }
                myIndexAutoResetEvent.Set();
                if (eFolderItemsCompleted != null)
                {
                    eFolderItemsCompleted(p_ClsFolderCompletion);
                }
                // Counts this completion toward the export; for example, with three folder entries
                // in m_ObjDicExpMails, the third completion matches the count.
                m_intCurrentFolderCompleteCount += 1;
                try
                {
                    if (m_ObjDicExpMails != null && m_ObjDicExpMails.Count == m_intCurrentFolderCompleteCount)
                    {
                        // Raises the completion only if ExportGenericMsgItem has not yet reported
                        // it itself.
                        if (!m_bExportCallOnce)
                        {
                            WriterExportInfo objWriterExpInfo;
                            objWriterExpInfo = new WriterExportInfo();
                            objWriterExpInfo.FailedExpCnt = m_uintFailedExpCnt;
                            objWriterExpInfo.SuccessExpCnt = m_uintSuccessExpCnt;
                            objWriterExpInfo.TotalExportCnt = m_uintExpItemCnt;
                            eExportComplete(objWriterExpInfo);
                            objWriterExpInfo = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eFolderItemsCompleted[ExportComplete Event] ::", ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eFolderItemsCompleted", ex);
            }
        }

        private void m_objReaderManager_eGetPercentage(int p_iPercentatge)
        {
            try
            {
                if (eGetPercentage != null)
                {
                    eGetPercentage(p_iPercentatge);
                }
                // When the reader reaches 100 percent, an indexing thread is woken so it can
                // recheck the queue and its folder flag.
                if (p_iPercentatge == 100)
                {
                    myIndexAutoResetEvent.Set();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eGetPercentage", ex);
            }
        }

        /// <summary>
        /// This method is used to add node to TreeManager.
        /// </summary>
        /// <param name="p_obj"></param>
        private void m_objReaderManager_eGetMailbox(object p_obj)
        {
            if (eGetMailbox != null)
            {
                eGetMailbox(p_obj);
            }
        }

        /// <summary>
        /// This method is used to read mail object.
        /// </summary>
        /// <param name="p_obj"></param>
        private void m_objReaderManager_eGetMail(object p_obj)
        {
            string FolderID = null;
            Mail objMail = null;
            try
            {
                if (eGetMail != null) // if the event is registered, the method is called for loading mails
                {//This means that the mails and folders are being loaded
                    // The mail is copied for the indexing queue, and AsArray is cleared on the
                    // attachments of both the copy and the reader's object.
                    Mail objCopyMail = new Mail();
                    objMail = (Mail)p_obj;
                    objCopyMail.Clone((object)objMail);
                    if (objCopyMail.Attachments != null && objCopyMail.Attachments.Count > 0)
                    {
                        for (int i = 0; i < objCopyMail.Attachments.Count; i++)
                        {
                            ((Attachment)objCopyMail.Attachments[i]).AsArray = null;
                        }
                    }
                    if (objMail.Attachments != null && objMail.Attachments.Count > 0)
                    {
                        for (int i = 0; i < objMail.Attachments.Count; i++)
                        {
                            ((Attachment)objMail.Attachments[i]).AsArray = null;
                        }
                    }


                    // Only the copy goes into the indexing queue; the reader's object goes to the
                    // subscribers, so indexing and the subscribers never hold the same Mail
                    // instance.
                    if (m_IndexingInProcess)
                    {
                        m_IndexingQueue.Enqueue(objCopyMail);
                        myIndexAutoResetEvent.Set();
                    }
                    eGetMail(objMail);
                    objCopyMail = null;
                    p_obj = null;
                    objMail = null;
                    return;
                }
                else //This means that the mails are being exported
                {
                    if (m_blStopExport) //To stop the export in between
                    {
                        m_blStopExport = false;
                        return;
                    }
                    if (this.m_ObjDicExpMails != null)
                    {
                        // Mails are matched to the export by their folder's unique ID, the same
                        // key form that ExportGenericMsgItem stores.
                        FolderID = GetUniqueFolderID(((Mail)p_obj).m_objMail_ID.m_objFolderID);

                        if (this.m_ObjDicExpMails.ContainsKey(FolderID))
                        {
                            Message.ExportValue objExpVal = this.m_ObjDicExpMails[FolderID];
                            // An empty MailIdList accepts every mail of the folder.
                            if (objExpVal.MailIdList.Contains(((Mail)p_obj).m_objMail_ID) || objExpVal.MailIdList.Count == 0)
                            {
                                m_objReaderManager.m_objMailsQueue.Enqueue((Mail)p_obj);
                                //After adding the mail object, we are raising the available event
                                m_objReaderManager.m_objMailManualResetEvt.Set();
                                m_objReaderManager.m_uintTotalMailCnt++;//for naming based on record count
                                // Back-pressure on the reader side: the calling thread stops here
                                // while more than 50 mails are waiting, and the reset rearms the
                                // event for the next pause.
                                if (m_objReaderManager.m_objMailsQueue.Count > 50)
                                {
                                    m_objReaderManager.m_objExportPauseEvent.WaitOne();
                                    m_objReaderManager.m_objExportPauseEvent.Reset();
                                }
                            }
                        }
                    }

                    //Till the time the mails count is not reached, don't call the events of mail found send to registered methods.
                    if (!m_blMailExportStarted)
                    {
                        if (m_blStopExport) //To stop the export in between
                        {
                            m_blStopExport = false;
                            return;
                        }
                        // Starts the export worker on the first mail that arrives in export mode;
                        // later calls return at once because m_blMailExportStarted is set.
                        m_objReaderManager_eStartMailExport();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eGetMail", ex);
            }
        }

        /// <summary>
        /// This method is to dequeue the queue and map it to Convert To Text format
        /// </summary>
        internal void DequeueMailForIndexing(object f_DequeueThObj)
        {
            // Runs on its own thread for one folder request. It creates a SearchManager whose
            // index sits under m_IndexFolderPath in a subfolder named by the folder ID, and
            // indexes items from the shared queue while the folder's flag in m_FolderHT is true.
            // Once the flag turns false it drains the rest of the queue, and finally it closes the
            // index.
            bool Indexing = false;
            object objItem = null;
            string strFolderID = "";
            SearchManager objSearchManager = null;
            PrinoVex.ISearch.WorkerCounter objWorkerCount = null;
            FolderClickDequeueThread Objth = null;
            try
            {
                Objth = (FolderClickDequeueThread)f_DequeueThObj;
                strFolderID = Objth.m_FolderID;
                string FolderIndexingPath = Path.Combine(m_IndexFolderPath, strFolderID);
                // Each thread gets its own SearchManager, and so its own index. Only the
                // completion event is wired here; the pause and resume events are wired on the
                // class-level manager only.
                objSearchManager = new SearchManager();
                objSearchManager.CreateInstance(m_IndexDllPath, FolderIndexingPath);
                objSearchManager.RegisterEvent();
                objSearchManager.eventIndexComplete += new SearchManager.IndexComplete(m_objSearchManager_eventIndexComplete);
                objSearchManager.CreateIndex(FolderIndexingPath, Objth.m_FolderID, Objth.m_FilePath, out objWorkerCount);
                // For an ordinary folder the running event fires at once. For the advance-scan
                // folder ID, compared case-insensitively, it fires instead when the first item is
                // taken.
                if (Objth.m_FolderID.ToUpper() != Message.FolderIdAdvanceScan.ToUpper())
                {
                    if (eIndexingThreadRunning != null)
                    {
                        eIndexingThreadRunning(true, Objth.m_FolderID, Objth.m_FilePath);
                    }
                }
                // If the folder has no entry, Indexing stays false, the waiting loop is skipped,
                // and only the final drain runs.
                if (m_FolderHT.Contains(strFolderID))
                {
                    Indexing = (bool)m_FolderHT[strFolderID];
                }
                while (Indexing)
                {
                    try
                    {
                        if (m_FolderHT.Contains(strFolderID))
                        {
                            Indexing = (bool)m_FolderHT[strFolderID];
                        }

                        // Indexes items while any are queued and the folder is still being read.
                        // The flag is reread after every item, so a completion is noticed between
                        // items.
                        do
                        {
                            try
                            {
                                if (m_IndexingQueue.Count > 0)
                                {
                                    if (!m_raiseIndexingEventOnceForAdvScan && Objth.m_FolderID.ToUpper() == Message.FolderIdAdvanceScan.ToUpper())
                                    {
                                        m_raiseIndexingEventOnceForAdvScan = true;
                                        if (eIndexingThreadRunning != null)
                                        {
                                            eIndexingThreadRunning(true, Objth.m_FolderID, Objth.m_FilePath);
                                        }
                                    }
                                    lock (m_IndexingQueue.SyncRoot)
                                    {
                                        // The count is checked again inside the lock, because
                                        // another indexing thread may have taken the last item
                                        // since the check outside the lock.
                                        objItem = m_IndexingQueue.Count > 0 ? m_IndexingQueue.Dequeue() : null;
                                    }
                                    if (objItem != null)
                                    {
                                        DequeueItem(objItem, objWorkerCount, Objth.m_FolderID);
                                    }
                                    objItem = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "DequeueMailForIndexing", ex);
                            }

                            if (m_FolderHT.Contains(strFolderID))
                            {
                                Indexing = (bool)m_FolderHT[strFolderID];
                            }
                        } while ((m_IndexingQueue.Count > 0) && (Indexing != false));
                        if (!Indexing) { break; }

                        // Waits until the next Set. The event is shared by all indexing threads
                        // and is auto-reset, so each Set releases only one of them.
                        myIndexAutoResetEvent.WaitOne();
                        myIndexAutoResetEvent.Reset();
                    }
                    catch (Exception ex)
                    {                        
                        m_objLogFile.LogError(CLASS_NAME, "DequeueMailForIndexing", ex);
                    }
                   
                }

                #region Logic to deque remaining queue
                //finish off the remaining items in the queue
                int intFireEvery = 0;
                int intItemNumber = 0;
                // After the folder is done, whatever is still in the shared queue is indexed by
                // this thread before its index is closed.
                int intTotalCount = m_IndexingQueue.Count;
                int intPrevPercentage = 0;
                if (m_IndexingQueue != null && m_IndexingQueue.Count > 0)
                {
                    while (m_IndexingQueue.Count > 0)
                    {
                        lock (m_IndexingQueue.SyncRoot)
                        {
                            objItem = m_IndexingQueue.Count > 0 ? m_IndexingQueue.Dequeue() : null;
                        }
                        if (objItem == null) { break; }
                        intItemNumber++;
                        intFireEvery = ((intItemNumber * 15) / intTotalCount);
                        intPrevPercentage = intPrevPercentage + intFireEvery;

                        DequeueItem(objItem, objWorkerCount, Objth.m_FolderID);
                        objItem = null;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueMailForIndexing", ex);
            }
            finally
            {
                // CloseIndex runs on every way out of the method, so this thread's index for the
                // folder and file is closed.
                objSearchManager.CloseIndex(objWorkerCount, Objth.m_FolderID, Objth.m_FilePath);
                objWorkerCount = null;
            }
        }

        /// <summary>
        /// /This method is to create the path for the index
        /// </summary>
        /// <param name="f_strFolderID">Folder ID with which the folder is to created</param>
        /// <returns>Returns the path of the folder created</returns>
        private string CreateIndexFolder(string f_strFolderID)
        {
            // Finds the first folder name of the form ID(n), with n counting up from 1, that does
            // not yet exist under m_IndexFolderPath, and returns its full path without creating
            // it. For example, with ID(1) and ID(2) present, it returns the path for ID(3). On an
            // exception, the last path tried, or an empty string, is returned.
            string strReturn = "";
            try
            {
                long CounterFolderIdentifier = 1;
                string FolderName = "";
                while (true)
                {
                    FolderName = null;
                    FolderName = f_strFolderID + "(" + CounterFolderIdentifier + ")";
                    strReturn = Path.Combine(m_IndexFolderPath, FolderName);
                    if (!Directory.Exists(strReturn))
                    {
                        break;
                    }
                    CounterFolderIdentifier++;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateIndexFolder", ex);
            }
            return strReturn;
        }

        private void m_objSearchManager_eventResumeIndex()
        {
            // Relays the search manager's resume request to eventExaminerResumeIndex subscribers;
            // with none, nothing happens.
            if (eventExaminerResumeIndex != null)
            {
                eventExaminerResumeIndex();
            }
        }

        private void m_objSearchManager_eventPauseIndex()
        {
            // Relays the search manager's pause request to eventExaminerPauseIndex subscribers;
            // with none, nothing happens.
            if (eventExaminerPauseIndex != null)
            {
                eventExaminerPauseIndex();
            }
        }

        /// <summary>
        /// This method is used to dequeue item
        /// </summary>
        /// <param name="p_obj"></param>
        internal void DequeueItem(object p_obj, PrinoVex.ISearch.WorkerCounter objWorkerCount, string f_FolderID)
        {
            const string METHOD_NAME = "DequeueItem";
            try
            {
                // Dispatches by IPM class: IPM_NOTE items are indexed as mails and IPM_CONTACT
                // items as contacts, and any other class is dropped without indexing. An item that
                // is not a GenericMessageItem fails the cast, and the failure is logged.
                switch (((GenericMessageItem)p_obj).m_objIPMClassType)
                {
                    case IPMClassType.IPM_NOTE:
                        DequeueMail(p_obj, objWorkerCount, f_FolderID);
                        break;

                    case IPMClassType.IPM_CONTACT:
                        DequeueContact(p_obj, objWorkerCount, f_FolderID);
                        break;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        /// <summary>
        /// This method is to dequeue IPM type of mailitems
        /// </summary>
        /// <param name="p_obj">Mail object taken from the indexing queue</param>
        internal void DequeueMail(object p_obj, PrinoVex.ISearch.WorkerCounter objWorkerCount, string f_FolderID)
        {
            Mail objMail = null;
            Hashtable objListOfFieldsForIndexingFromImport = null;
            Hashtable objListOfDateTimeFieldsForIndexing = null;
            try
            {
                // The field table is fetched from the XML section Index for every mail, and its
                // values are then overwritten with this mail's values. The date-time fields come
                // back through the out parameter and are filled the same way.
                objMail = (Mail)p_obj;
                objListOfFieldsForIndexingFromImport = m_objSearchManager.GetListOfFieldsForIndexing(m_IndexingFieldsXmlFilePath,
                                            "Index", out objListOfDateTimeFieldsForIndexing);
                FillHashTableWithIndexingFieldsValues(ref objListOfFieldsForIndexingFromImport, ref objListOfDateTimeFieldsForIndexing, objMail);

                // Indexes the mail's EML file together with its ID, the field values, and one
                // AttachField for each attachment from getAttachIndexObj.
                m_objSearchManager.Index(objMail.m_strEMLFilePath,
                    objMail.m_objMail_ID,
                    objListOfFieldsForIndexingFromImport,
                    objListOfDateTimeFieldsForIndexing, getAttachIndexObj(objMail.Attachments), objWorkerCount, f_FolderID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueMail", ex);
            }
            finally
            {
                // Attachments are dropped from the dequeued copy after indexing, whether or not
                // the indexing succeeded.
                if (objMail.Attachments != null)
                {
                    objMail.Attachments = null;
                }
                objMail = null;
                p_obj = null;
                objWorkerCount = null;
            }
        }
        /// <summary>
        /// This is the common method to make null for a value in hash table
        /// </summary>
        /// <param name="theHash"></param>
        /// <returns></returns>
        private Hashtable hashValueNuller(Hashtable theHash)
        {
            // Sets every value to null and keeps the keys. The keys are copied to an array first,
            // because assigning through the indexer changes the Hashtable, and changing it while
            // enumerating Keys throws. Null or empty tables are returned as they are.
            try
            {
                if (theHash != null && theHash.Count > 0)
                {
                    object[] arrKeys = new object[theHash.Keys.Count];
                    theHash.Keys.CopyTo(arrKeys, 0);
                    foreach (object key in arrKeys)
                    {
                        theHash[key] = null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "hashValueNuller", ex);
            }
            return theHash;
        }

        /// <summary>
        /// If the lucene dll does not initiliase the indexformat version, this can be the resson that Luncne dll might be missing.
        /// </summary>
        /// <returns></returns>
        public bool IsSearchObjectInstantiated()
        {
            bool blRetVal = false;
            try
            {
                // Returns the search manager's own answer; when the manager is null, the thrown
                // exception is logged and false is returned.
                if (m_objSearchManager != null)
                {
                    blRetVal = m_objSearchManager.IsSearchObjectInstantiated();
                }
                else
                {
                    throw new Exception("SearchManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsSearchObjectInstantiated", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is to clone any type of item.  Using deep copy.
        /// </summary>
        /// <typeparam name="Mail"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        private Mail Clone<Mail>(Mail source)
        {
            // The type parameter is named Mail and hides the Mail class inside this method, so the
            // method works for any serializable type. It makes a deep copy by a BinaryFormatter
            // round trip through a MemoryStream. A null source gives the default value, and so
            // does a serialization failure, which is also logged.
            if (!typeof(Mail).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(Mail);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                try
                {
                    formatter.Serialize(stream, source);
                    // The stream is rewound, so deserialization reads from the first byte written.
                    stream.Seek(0, SeekOrigin.Begin);
                    return (Mail)formatter.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "Clone", ex);
                }
            }
            return default(Mail);
        }
        /// <summary>
        /// This method is to add the attachId to the properties of the attachments
        /// </summary>
        /// <param name="p_objMail">Mail Object in which the method is to be carried out</param>
        private void AddAttachmentIdsToEml(Mail p_objMail)
        {

            try
            {
                // Loads the mail's EML file with Chilkat and adds to attachment i a header named
                // Attachment followed by i, holding the ID string from
                // ConvertAttachmentIDToString; for example, the second attachment gets the header
                // Attachment1. The file is saved back over itself only when the mail has
                // attachments. A failure on one attachment is logged and the rest continue.
                Chilkat.Email objEmail = new Chilkat.Email();
                if (objEmail.LoadEml(p_objMail.m_strEMLFilePath))
                {
                    if (p_objMail.Attachments != null)
                    {
                        for (int i = 0; i < p_objMail.Attachments.Count; i++)
                        {
                            try
                            {
                                if (p_objMail.Attachments[i] != null)
                                {
                                    Attachment objAttachment = (Attachment)p_objMail.Attachments[i];
                                    string strAttachId = ConvertAttachmentIDToString(objAttachment.Attachment_ID);
                                    objEmail.AddAttachmentHeader(i, "Attachment" + i.ToString(), strAttachId);
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "AddAttachmentIdsToEml", "for", ex);
                            }
                        }
                        if (p_objMail.Attachments.Count > 0)
                        {
                            objEmail.SaveEml(p_objMail.m_strEMLFilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddAttachmentIdsToEml", ex);
            }
        }

        /// <summary>
        /// This method is to convert Attachment ID to string.
        /// </summary>
        /// <param name="p_objAttachmentID"></param>
        /// <returns>returns string format of the Attachment ID</returns>
        private string ConvertAttachmentIDToString(AttachmentID p_objAttachmentID)
        {
            string strAttachmentID = "";
            try
            {
                // The ID string is the reader, mailbox, folder, folder type, item and attachment
                // IDs joined by "_" (the key AttachmentID.GetUniqueID makes). If any part of the
                // chain throws, the result is an empty string.
                strAttachmentID = strAttachmentID + p_objAttachmentID.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID + "_";
                strAttachmentID = strAttachmentID + p_objAttachmentID.m_objItemID.m_objFolderID.m_objMailboxId.m_strMailboxID + "_";
                strAttachmentID = strAttachmentID + p_objAttachmentID.m_objItemID.m_objFolderID.m_strFolderID + "_";
                strAttachmentID = strAttachmentID + p_objAttachmentID.m_objItemID.m_objFolderID.m_FolderType + "_";
                strAttachmentID = strAttachmentID + p_objAttachmentID.m_objItemID.m_strGenericID + "_";

                strAttachmentID = strAttachmentID + p_objAttachmentID.m_strAttachmentID;
            }
            catch (Exception)
            {
                strAttachmentID = "";
            }
            return strAttachmentID;
        }

        /// <summary>
        /// This method is to fill the hastable with the values of indexing fields.
        /// </summary>
        /// <param name="objListOfFieldsForIndexing">Reference Hashtable containing the fields to be indexed.</param>
        /// <param name="objListOfDateTimeFieldsForIndexing">Reference Hashtable containing the date time fields to be indexed.</param>
        /// <param name="ItemObj">The object whose values are to be filled in the Hashtable.</param>
        internal void FillHashTableWithIndexingFieldsValues(ref Hashtable objListOfFieldsForIndexing, ref Hashtable objListOfDateTimeFieldsForIndexing, object ItemObj)
        {
            ICollection objIcolKeys = null;
            try
            {
                // A null item is reported by throwing inside the try, so it is logged and both
                // tables are left as they were.
                if (ItemObj == null)
                {
                    throw new Exception("MailObject is null.");
                }
                if (objListOfFieldsForIndexing != null && objListOfFieldsForIndexing.Count > 0)
                {
                    // Keys are copied to an array before any value is assigned, because changing a
                    // Hashtable while enumerating its Keys throws. Each key is a property name,
                    // and its value becomes that property's value on the item, or null when
                    // GetPropertyValue finds none.
                    string[] arrPropertyNames = new string[objListOfFieldsForIndexing.Keys.Count];
                    objIcolKeys = objListOfFieldsForIndexing.Keys;
                    objIcolKeys.CopyTo(arrPropertyNames, 0);
                    for (int i = 0; i < arrPropertyNames.Length; i++)
                    {
                        try
                        {
                            //This loop is to fill the hash table with field values.
                            if (!string.IsNullOrEmpty(arrPropertyNames[i]))
                            {
                                objListOfFieldsForIndexing[arrPropertyNames[i]] = GetPropertyValue(ItemObj, arrPropertyNames[i]);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "FillHashTableWithIndexingFieldsValues", "while getting field values->for", ex);
                        }
                    }
                    arrPropertyNames = null;
                }
                if (objListOfDateTimeFieldsForIndexing != null && objListOfDateTimeFieldsForIndexing.Count > 0)
                {
                    // The date-time table is filled the same way, from its own copied keys.
                    string[] arrPropertyNames = new string[objListOfDateTimeFieldsForIndexing.Keys.Count];
                    objIcolKeys = objListOfDateTimeFieldsForIndexing.Keys;
                    objIcolKeys.CopyTo(arrPropertyNames, 0);
                    for (int i = 0; i < arrPropertyNames.Length; i++)
                    {
                        try
                        {
                            //This loop is to fill the hash table with field values.
                            if (!string.IsNullOrEmpty(arrPropertyNames[i]))
                            {
                                objListOfDateTimeFieldsForIndexing[arrPropertyNames[i]] = GetPropertyValue(ItemObj, arrPropertyNames[i]);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "FillHashTableWithIndexingFieldsValues", "while getting dataTime field values->for", ex);
                        }
                    }
                    arrPropertyNames = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "FillHashTableWithIndexingFieldsValues", ex);
            }
            finally
            {
                objIcolKeys = null;
                ItemObj = null;
            }
        }
        /// <summary>
        /// This method is to get the property of passed object.
        /// </summary>
        /// <param name="objectToCheck">Object for which the field value is needed.</param>
        /// <param name="propertyName">The field name of which the value is needed.</param>
        /// <returns>Returns the value of the field.</returns>
        public object GetPropertyValue(object objectToCheck, string propertyName)
        {
            const string METHOD_NAME = "GetPropertyValue";
            object objReturnValue = null;
            try
            {
                // The name ItemType, in any case, is answered with the item kind instead of a
                // property, and other names go to the mail or contact lookup. Classes other than
                // IPM_NOTE and IPM_CONTACT give null.
                switch (((GenericMessageItem)objectToCheck).m_objIPMClassType)
                {
                    case IPMClassType.IPM_NOTE:
                        if (propertyName.ToLower() == "ItemType".ToLower())
                        {
                            objReturnValue = ISearch.ItemType.Mail;
                        }
                        else
                        {
                            objReturnValue = GetMailPropertyValue(objectToCheck, propertyName);
                        }
                        break;
                    case IPMClassType.IPM_CONTACT:
                        if (propertyName.ToLower() == "ItemType".ToLower())
                        {
                            objReturnValue = ISearch.ItemType.Contact;
                        }
                        else
                        {
                            objReturnValue = GetContactPropertyValue(objectToCheck, propertyName);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }

            return objReturnValue;
        }

        /// <summary>
        /// This method is to get the property of passed object.
        /// </summary>
        /// <param name="objectToCheck">Object for which the field value is needed.</param>
        /// <param name="propertyName">The field name of which the value is needed.</param>
        /// <returns>Returns the value of the field.</returns>
        public object GetMailPropertyValue(object objectToCheck, string propertyName)
        {
            object objReturnValue = null;
            try
            {
                Mail objMail = (Mail)objectToCheck;
                // Names are matched case-insensitively here, but the reflection lookups use the
                // name exactly as given. A name that differs only in case from a field or property
                // therefore yields null.
                if (propertyName.ToLower() == "m_strFolderID".ToLower())
                {
                    // The folder is indexed by its unique folder ID string rather than its plain
                    // ID, matching the keys used elsewhere in this class.
                    MailID objMailID = objMail.m_objMailID;
                    FolderID objFolderID = objMailID.m_objFolderID;
                    objReturnValue = objFolderID.GetUniqueFolderID();
                }
                else if (propertyName.ToLower() == "m_strMailboxID".ToLower())
                {
                    // The mailbox and reader IDs are public fields of the MailboxID, read by
                    // reflection.
                    MailID objMailID = objMail.m_objMailID;
                    MailboxID objMailboxId = objMailID.m_objFolderID.m_objMailboxId;
                    objReturnValue = GetFieldValue(objMailboxId, propertyName);
                }
                else if (propertyName.ToLower() == "m_strReaderID".ToLower())
                {
                    MailID objMailID = objMail.m_objMailID;
                    MailboxID objMailboxId = objMailID.m_objFolderID.m_objMailboxId;
                    objReturnValue = GetFieldValue(objMailboxId, propertyName);
                }
                else if (propertyName.ToLower() == "m_strMailID".ToLower())
                {
                    // The mail ID is indexed in its unique string form.
                    MailID objMaiID = objMail.m_objMailID;
                    objReturnValue = objMaiID.GetUniqueID();
                }
                else if (propertyName.ToLower() == "Body".ToLower())
                {
                    // The body falls back in this order: Body, BodyPrefix, RTFBody, HTMLBody, then
                    // the HTML bytes decoded by GetHtmlBodyFromByteArr. The first non-empty one is
                    // indexed.
                    string strBody = objMail.Body;
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = objMail.BodyPrefix;
                    }
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = objMail.RTFBody;
                    }
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = objMail.HTMLBody;
                    }
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = GetHtmlBodyFromByteArr(objMail);
                    }
                    objReturnValue = strBody;
                }
                else
                {
                    Type objType = objMail.GetType();
                    if (objType.GetProperty(propertyName) != null)
                    {
                        objReturnValue = objType.GetProperty(propertyName).GetValue(objMail, null);
                    }
                }

                // For SenderEmailAddress the value is read again and, when it is null or empty,
                // replaced by SenderName, so a mail with only a display name still gets a sender
                // value.
                if (propertyName.ToLower() == "SenderEmailAddress".ToLower())
                {
                    Type objType = objMail.GetType();
                    objReturnValue = objType.GetProperty(propertyName).GetValue(objMail, null);
                    if (objReturnValue == null || objReturnValue.ToString() == "")
                    {
                        objReturnValue = objType.GetProperty("SenderName").GetValue(objMail, null);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailPropertyValue", ex);
            }
            return objReturnValue;
        }
        internal static string GetHtmlBodyFromByteArr(Mail objMail)
        {
            // Decodes ByteArrHtmlBody to text. The bytes are first read as UTF-8 only to find a
            // charset= declaration. The final encoding is InternetCodepage when it is not -1;
            // otherwise UTF-8 when the declared name contains unicode or is blank; otherwise the
            // declared name. Null is returned for a null mail, for no bytes, or for an unknown
            // encoding name, which makes GetEncoding throw.
            string strEncodingType = "";
            string strHtmlBody = null;
            try
            {
                if ((objMail != null) && (objMail.ByteArrHtmlBody != null) && (objMail.ByteArrHtmlBody.Length > 0))
                {
                    string strHtmlBodyInUni8 = (new UTF8Encoding()).GetString(objMail.ByteArrHtmlBody);
                    string strCharset = "charset=";

                    int intIndex = strHtmlBodyInUni8.IndexOf(strCharset, System.StringComparison.OrdinalIgnoreCase);

                    int intEndIndex = -1;
                    int intLength = 0;

                    System.Text.Encoding objEncoding = null;

                    if (intIndex != -1)
                    {
                        // The charset value runs from just after charset= to the next double
                        // quote, else the next semicolon, else the next space. For example, in
                        // charset=windows-1252" the quote ends it, giving the 12-character name
                        // windows-1252. With no terminator the name stays empty.
                        intIndex += strCharset.Length;
                        intEndIndex = strHtmlBodyInUni8.IndexOf("\"", intIndex + 1);
                        if (intEndIndex == -1)
                        {
                            intEndIndex = strHtmlBodyInUni8.IndexOf(";", intIndex + 1);
                        }
                        if (intEndIndex == -1)
                        {
                            intEndIndex = strHtmlBodyInUni8.IndexOf(" ", intIndex + 1);
                        }
                        if ((intEndIndex != -1) && (intEndIndex > intIndex))
                        {
                            intLength = intEndIndex - intIndex;
                        }
                        if (intLength > 0)
                        {
                            strEncodingType = strHtmlBodyInUni8.Substring(intIndex, intLength);
                        }
                    }

                    // InternetCodepage takes precedence over the declared charset whenever it is
                    // set.
                    if (objMail.InternetCodepage != -1)
                    {
                        objEncoding = System.Text.Encoding.GetEncoding(objMail.InternetCodepage);
                    }
                    else if (strEncodingType.Contains("unicode") || strEncodingType.Trim() == "")
                    {
                        objEncoding = System.Text.Encoding.GetEncoding("utf-8");
                    }
                    else
                    {
                        objEncoding = System.Text.Encoding.GetEncoding(strEncodingType);
                    }
                    strHtmlBody = objEncoding.GetString(objMail.ByteArrHtmlBody);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetHtmlBody", ex);
            }
            return strHtmlBody;
        }

        public bool CheckIfSourceFileIsAlreadyPresent(string SourceFilePath)
        {
            bool blRetVal = false;
            try
            {
                // The answer comes from the reader manager; false is returned when the manager is
                // null or the call throws.
                if (m_objReaderManager != null)
                {
                    blRetVal = m_objReaderManager.CheckIfSourceFileIsAlreadyPresent(SourceFilePath);
                }
                else
                {
                    throw new Exception("Reader manager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckIfSourceFileIsAlreadyPresent", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is to get the value of the field of the object.
        /// </summary>
        /// <param name="objectToCheck"></param>
        /// <param name="PropertyName"></param>
        /// <returns>Returns the value of the field wuth which the method is called</returns>
        internal object GetFieldValue(object objectToCheck, string PropertyName)
        {
            object objReturnValue = null;
            try
            {
                // Looks up a public instance field by its exact name and returns null when there
                // is no such field. A null object makes GetType throw, which is logged and also
                // gives null.
                Type objType = objectToCheck.GetType();
                if (objType.GetField(PropertyName) != null)
                {
                    objReturnValue = objType.GetField(PropertyName).GetValue(objectToCheck);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFieldValue", ex);
            }
            return objReturnValue;
        }

        private void CalculatePercentAndRaiseEvent()
        {
        }

        /// <summary>
        /// This method is used to read folder/mailbox object.
        /// </summary>
        /// <param name="p_obj"></param>
        private void m_objReaderManager_eGetFolder(object p_obj)
        {
            if (eGetFolder != null)
            {
                eGetFolder(p_obj);
            }
        }

        /// <summary>
        /// This method is used to read attachment object.
        /// </summary>
        /// <param name="p_obj"></param>
        private void m_objReaderManager_eGetAttachment(object p_obj)
        {

            try
            {
                if (eGetAttachment != null) // if the event is registered, the attachments are only being loaded
                {
                    p_obj = null;
                    return;
                }
                //This means that the attachments are being exported
                if (m_blStopExport) //To stop the export in between
                {
                    m_blStopExport = false;
                    return;
                }
                // The attachment is queued, the worker is woken through the reset event, and the
                // reader's attachment count rises; the first attachment also starts the worker.
                m_objReaderManager.m_objAttachmentsQueue.Enqueue((Attachment)p_obj);
                m_objReaderManager.m_objAttachResetEvent.Set();
                m_objReaderManager.m_uintTotalAttachmentCnt++;
                if (!m_blAttachmentExportStarted)
                {
                    if (m_blStopExport) //To stop the export in between
                    {
                        m_blStopExport = false;
                        return;
                    }
                    m_objReaderManager_eStartAttachmentExport();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eGetAttachment", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_objReaderManager_eStartMailExport()
        {
            try
            {
                // Starts ExportMailsDequeue on the thread pool at most once per export, since
                // m_blMailExportStarted is cleared only when a new export begins. It is reached
                // from the reader's start-mail-export event or from the first mail in export mode.
                if (!m_blMailExportStarted)
                {
                    if (m_blStopExport) //To stop the export in between
                    {
                        m_blStopExport = false;
                        return;
                    }
                    m_blMailExportStarted = true;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ExportMailsDequeue));
                    if (m_blStopExport) //To stop the export in between
                    {
                        m_blStopExport = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eStartMailExport", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void m_objReaderManager_eStartAttachmentExport()
        {
            // Starts ExportAttachmentsDequeue once per export in the same way, guarded by
            // m_blAttachmentExportStarted, which ExportAttachments clears.
            if (!m_blAttachmentExportStarted)
            {
                if (m_blStopExport) //To stop the export in between
                {
                    m_blStopExport = false;
                    return;
                }
                m_blAttachmentExportStarted = true;
                try
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ExportAttachmentsDequeue));
                    if (m_blStopExport) //To stop the export in between
                    {
                        m_blStopExport = false;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "m_objReaderManager_eStartAttachmentExport", ex);
                }
            }
        }
        #endregion

        #region Methods of the reader
        /// <summary>
        /// This method is used to get all supported types.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllSupportedSourceTypes()
        {
            ArrayList objArrList = null;
            try
            {
                // Like most wrappers here, this one reports a missing manager by throwing inside
                // the try, so the caller gets null and the error is only logged.
                if (m_objReaderManager != null)
                {
                    objArrList = m_objReaderManager.GetAllReaders();
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllSupportedSourceTypes", ex);
            }
            return objArrList;
        }

        public object DeserializeReader(string p_FilePath, string p_DllPath, string p_DllXMlPath, string ClassName, object[] p_objParams)
        {
            object objRetVal = null;
            try
            {
                // Acts only when the XML file exists and its name without extension is reader in
                // any case, for example Reader.xml. Any other name, or a missing file, returns
                // null without an error.
                if (File.Exists(p_DllXMlPath))
                {
                    string strXmlFileName = Path.GetFileNameWithoutExtension(p_DllXMlPath);
                    if (strXmlFileName.ToLower() == "reader")
                    {
                        if (m_objReaderManager != null)
                        {
                            objRetVal = m_objReaderManager.DeserializeReader(p_FilePath, p_DllPath, ClassName, p_objParams);
                        }
                        else
                        {
                            throw new Exception("ReaderManager object is null.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            return objRetVal;
        }
        /// <summary>
        /// This method is used to create instance of Inewwriter interface.
        /// </summary>
        /// <param name="p_DllPath"></param>
        /// <param name="p_ClassName"></param>
        /// <param name="p_objParams"></param>
        /// <returns></returns>
        public object CreateInstance(string p_FilePath, string p_DllPath, string p_DllXMlPath, string ClassName, object[] p_objParams)
        {
            object objRetVal = null;
            try
            {
                // The XML file name picks the manager, reader or writer in any case; any other
                // name throws and is logged. A missing XML file returns null without logging.
                if (File.Exists(p_DllXMlPath))
                {
                    string strXmlFileName = Path.GetFileNameWithoutExtension(p_DllXMlPath);
                    if (strXmlFileName.ToLower() == "reader")
                    {
                        if (m_objReaderManager != null)
                        {
                            objRetVal = m_objReaderManager.CreateInstance(p_FilePath, p_DllPath, ClassName, p_objParams);
                        }
                        else
                        {
                            throw new Exception("ReaderManager object is null.");
                        }
                    }
                    else if (strXmlFileName.ToLower() == "writer")
                    {
                        if (m_objWriterManager != null)
                        {
                            objRetVal = m_objWriterManager.CreateInstance(p_FilePath, p_DllPath, ClassName, p_objParams);
                        }
                        else
                        {
                            throw new Exception("WriterManager object is null.");
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid xml file.");
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            return objRetVal;
        }

        /// <summary>
        /// This method is used to get mail list with FolderIds as param.
        /// </summary>
        /// <param name="FilePath">Represent the mailbox file path.</param>       
        /// <param name="p_objMailIds">Represent the Array of MailID object.</param>
        public void GetMailList(string FilePath, MailID[] p_objMailIds)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.GetMailList(FilePath, p_objMailIds);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailList", ex);
            }
        }

        public void GetMailListFromMailIds(string FilePath, MailID[] p_objFolderIds)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.GetMailListFromMailIds(FilePath, p_objFolderIds);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailListFromMailIds", ex);
            }
        }

        internal void GetMailListFromFolder(string FilePath, FolderID p_objFolderID)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.GetMailListFromFolder(FilePath, p_objFolderID);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailListFromFolder", ex);
            }
        }

        /// <summary>
        /// This method is to get the Mail from the given Mail ID/
        /// </summary>
        public object GetMail(string FilePath, MailID MailID)
        {
            object ReturnValue = null;
            try
            {
                // Returns null when the reader manager is missing or the read throws.
                if (m_objReaderManager != null)
                {
                    ReturnValue = m_objReaderManager.GetMail(FilePath, MailID);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMail", ex);
            }
            return ReturnValue;
        }

        /// <summary>
        /// This method is to get the reader GUID
        /// </summary>
        /// <param name="SourceFilePath">Soruce File Path</param>
        /// <returns>Returns the GUID</returns>
        public string GetReaderGUID(string SourceFilePath)
        {
            string ReturnValue = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    ReturnValue = m_objReaderManager.GetReaderGUID(SourceFilePath);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetReaderGUID", ex);
            }
            return ReturnValue;
        }

        /// <summary>
        /// This method is used to get search item.
        /// </summary>
        /// <param name="p_ItemId"></param>
        /// <returns></returns>
        public object GetSearchItem(object p_ItemId)
        {
            object objRetVal = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    // Attachment IDs go to the attachment lookup, and mail or contact IDs go to
                    // the generic item lookup as a GenericItemID. An ID of any other type returns
                    // null.
                    if (p_ItemId is AttachmentID)
                    {
                        objRetVal = m_objReaderManager.GetSearchAttachment(p_ItemId as AttachmentID);
                    }
                    else if (p_ItemId is MailID || p_ItemId is ContactID)
                    {
                        objRetVal = m_objReaderManager.GetSearchItem(p_ItemId as GenericItemID);
                    }
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSearchItem", ex);
            }
            finally
            {
                p_ItemId = null;
            }
            return objRetVal;
        }

        /// <summary>
        /// This method is to get the search item from the given attachment ID.
        /// </summary>
        /// <param name="objAttachmentID">Provides the Attachment ID for which the search item is to be returned.</param>
        /// <returns>Returns the search item.</returns>
        public object GetSearchAttachment(AttachmentID objAttachmentID)
        {
            object objRetValue = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    objRetValue = m_objReaderManager.GetSearchAttachment(objAttachmentID);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSearchAttachment", ex);
            }
            return objRetValue;
        }

        /// <summary>
        /// This method is used to get attachment.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="p_objAttachmentId"></param>
        /// <returns></returns>
        public object GetAttachment(string FilePath, AttachmentID p_objAttachmentId)
        {
            object objRetVal = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    objRetVal = m_objReaderManager.GetAttachment(FilePath, p_objAttachmentId);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachment", ex);
            }
            return objRetVal;
        }
        /// <summary>
        /// This method is used to get ReaderSubType.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public string GetReaderSubType(string FilePath)
        {
            string strRetVal = null;
            try
            {
                // Any exception, including one from a null reader manager, is swallowed without
                // logging, and null is returned.
                strRetVal = m_objReaderManager.GetReaderSubType(FilePath);
            }
            catch (Exception)
            {

            }
            return strRetVal;
        }

        /// <summary>
        /// This method is used to serialize a data file to XML file.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="SerializeFilePath"></param>
        /// <returns></returns>
        public bool Serialize(string FilePath, string SerializeFilePath)
        {
            bool blRetVal = false;
            try
            {
                if (m_objReaderManager != null)
                {
                    blRetVal = m_objReaderManager.Serialize(FilePath, SerializeFilePath);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Serialize", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to deserialize from XML to binary format.
        /// </summary>
        /// <param name="ReaderName"></param>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public bool DeSerialize(string ReaderName, string FilePath)
        {
            bool blRetVal = false;
            try
            {
                if (m_objReaderManager != null)
                {
                    blRetVal = m_objReaderManager.DeSerialize(ReaderName, FilePath);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeSerialize", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to get all data file path from reader mapping datatable.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllSourceFilePathsFromReaderMapping()
        {
            ArrayList objArrList = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    objArrList = m_objReaderManager.GetAllSourceFilePathsFromReaderMapping();
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllSourceFilePathsFromReaderMapping", ex);
            }
            return objArrList;
        }

        /// <summary>
        /// This method is used to stop the export of mails.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public bool StopProcess(string FilePath)
        {
            bool blRetVal = false;
            try
            {
                if (m_objReaderManager != null)
                {
                    blRetVal = m_objReaderManager.StopProcess(FilePath);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopProcess", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to stop indexing process.
        /// </summary>
        public void StopIndexingProcess()
        {
            try
            {
                // Every folder flag turns false, so each indexing thread leaves its waiting loop
                // the next time it reads its flag, and the queue is emptied so that the final
                // drain finds nothing. The keys are copied before assignment because changing the
                // Hashtable while enumerating Keys throws.
                if (m_FolderHT != null && m_FolderHT.Count > 0)
                {
                    string[] arrkeys = new string[m_FolderHT.Count];
                    m_FolderHT.Keys.CopyTo(arrkeys, 0);
                    for (int intCounter = 0; intCounter < arrkeys.Length; intCounter++)
                    {
                        m_FolderHT[arrkeys[intCounter]] = false;
                    }
                }
                if (m_IndexingQueue != null && m_IndexingQueue.Count > 0)
                {
                    m_IndexingQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopIndexingProcess", ex);
            }
        }

        /// <summary>
        /// This function is responsible to start the DequeueingThread with the folder ID
        /// </summary>
        /// <param name="f_strFolderID"></param>
        private void StartDequeueThread(string f_strFolderID, string p_filePath)
        {
            try
            {
                // Each call starts a new Thread running DequeueMailForIndexing, passing the folder
                // ID and the source path in a FolderClickDequeueThread.
                FolderClickDequeueThread objDequeueth = new FolderClickDequeueThread();
                objDequeueth.m_FolderID = f_strFolderID;
                objDequeueth.m_FilePath = p_filePath;
                Thread th = new Thread(DequeueMailForIndexing);
                th.Start(objDequeueth);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StartDequeueThread", ex);
            }
        }

        /// <summary>
        /// This method is used to get folder items.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="p_objFolderID"></param>
        public void GetFolderItems(string FilePath, FolderID p_objFolderID)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    string s = p_objFolderID.m_strFolderID;
                    string strUniqueFolderID = GetUniqueFolderID(p_objFolderID);
                    // The folder's flag is set to true before the indexing thread starts. The
                    // thread reads the flag first, and if the flag were still false from an
                    // earlier read of the same folder it would go straight to its final drain.
                    if (!m_FolderHT.Contains(strUniqueFolderID))
                    {
                        m_FolderHT.Add(strUniqueFolderID, true);
                    }
                    else
                    {
                        m_FolderHT[strUniqueFolderID] = true;
                    }
                    if (m_IndexingInProcess)
                    {
                        StartDequeueThread(strUniqueFolderID, FilePath);
                    }
                    // Items then arrive through the reader callbacks, and the folder-completion
                    // callback turns the flag back to false.
                    m_objReaderManager.GetFolderItems(FilePath, p_objFolderID);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFolderItems", ex);
            }
        }
        /// <summary>
        /// This method is to get Unnique folder ID.
        /// </summary>
        /// <param name="p_objFolderID"></param>
        /// <returns></returns>
        internal string GetUniqueFolderID(FolderID p_objFolderID)
        {
            string strReturnValue = null;
            try
            {
                // Returns null when the FolderID call throws, for example on a null argument.
                strReturnValue = p_objFolderID.GetUniqueFolderID();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetUniqueFolderID", ex);
            }
            return strReturnValue;
        }

        /// <summary>
        /// This method is to get the attachment from the sent attachment IDs.
        /// </summary>
        /// <param name="FilePath">Provides the Path of the source file.</param>
        /// <param name="p_objAttachmentIDs">Provides attachment IDs for the attachment to be retrieved.</param>
        public void GetAttachmentFromAttachmentIDs(string FilePath, AttachmentID[] p_objAttachmentIDs)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.GetAttachmentFromAttachmentIDs(FilePath, p_objAttachmentIDs);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachmentFromAttachmentIDs", ex);
            }
        }

        /// <summary>
        /// This method is to get the attachment from mail item.
        /// </summary>
        /// <param name="FilePath">Provides the Path of the source file.</param>
        /// <param name="p_objMailID">Provides the Mail ID form which the attachment is to be retrieved.</param>
        public void GetAttachmentsFromMail(string FilePath, MailID p_objMailID)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.GetAttachmentsFromMail(FilePath, p_objMailID);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachmentsFromMail", ex);
            }
        }

        /// <summary>
        /// This method is used to perform scan.
        /// </summary>
        /// <param name="p_Name"></param>
        /// <param name="FilePath"></param>
        /// <param name="p_ScanParameters"></param>
        /// <returns></returns>
        public bool Scan(string p_Name, string FilePath, ScanParams p_ScanParameters)
        {
            bool blRetVal = false;
            try
            {
                if (m_objReaderManager != null)
                {
                    // All scan results are indexed under the single advance-scan folder ID, whose
                    // flag is set to true before the thread starts.
                    string FolderId = Message.FolderIdAdvanceScan;
                    if (!m_FolderHT.Contains(FolderId))
                    {
                        m_FolderHT.Add(FolderId, true);
                    }
                    else
                    {
                        m_FolderHT[FolderId] = true;
                    }

                    // An indexing thread is started only for an advance scan while indexing is on.
                    // The once-only running-event flag is cleared first, so the new thread reports
                    // its start.
                    if (m_IndexingInProcess && (p_ScanParameters.m_objScanType == ScanType.Advance_Scan))
                    {
                        m_raiseIndexingEventOnceForAdvScan = false;
                        StartDequeueThread(FolderId, FilePath);
                    }

                    blRetVal = m_objReaderManager.Scan(p_Name, FilePath, p_ScanParameters);

                    // After the reader's Scan call returns, the flag turns false, so the thread
                    // finishes with its final drain.
                    if (m_FolderHT.Contains(FolderId))
                    {
                        m_FolderHT[FolderId] = false;
                    }

                    //Need to set the auto reset event because the thread started is executing the dequeueing.
                    myIndexAutoResetEvent.Set();
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Scan", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to get all reader rows in mapping datatable.
        /// </summary>
        public DataRow GetReaderMapping(string WhereCondition)
        {
            DataRow objDataRow = null;
            try
            {
                if (m_objReaderManager != null)
                {
                    objDataRow = m_objReaderManager.GetReaderMapping(WhereCondition, true);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetReaderMapping", ex);
            }
            return objDataRow;
        }

        #endregion

        #region Methods of the writer
        /// <summary>
        /// This method is to get all the supported destinations of the Writers.
        /// </summary>
        /// <returns>Returns arraylist containing the destinations that are supported by the Writers.</returns>
        public ArrayList GetAllSupportedDestinationTypes()
        {
            ArrayList objArrList = null;
            try
            {
                // Unlike the reader wrappers, this one does not report a null writer manager; it
                // returns null without logging.
                if (m_objWriterManager != null)
                {
                    objArrList = m_objWriterManager.GetAllWriters();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllSupportedDestinationTypes", ex);
            }
            return objArrList;
        }

        /// <summary>
        /// This method is used to get naming conventions.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetNamingConventions()
        {
            ArrayList arrNamingConvs = null;
            try
            {
                if (m_objWriterManager != null)
                {
                    arrNamingConvs = m_objWriterManager.GetAllNamingConventions();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetNamingConventions", ex);
            }
            return arrNamingConvs;
        }
        #endregion

        #region Methods of the Searching
        /// <summary>
        /// This method is to call the create search object for the searching
        /// </summary>
        /// <param name="DllPath">Represents the application path</param>
        /// <param name="IndexFolderPath">Represents the indexing path</param>
        public void CreateSearchInstance(string DllPath, string IndexFolderPath)
        {
            try
            {
                if (m_objSearchManager != null)
                {
                    // Indexes are kept in a "TORTEZAIndexing" subfolder, which is created if it
                    // is absent. Searches later use the same path.
                    IndexFolderPath = Path.Combine(IndexFolderPath, "TORTEZAIndexing");

                    if (!Directory.Exists(IndexFolderPath))
                    {
                        Directory.CreateDirectory(IndexFolderPath);
                    }
                    // The paths are stored for the per-folder indexing threads and for Search, and
                    // the class-level manager is created over the index root.
                    m_IndexFolderPath = IndexFolderPath;
                    m_IndexDllPath = DllPath;
                    m_objSearchManager.CreateInstance(DllPath, IndexFolderPath);
                    m_objSearchManager.RegisterEvent();
                }
                else
                {
                    throw new Exception("search manager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateSearchInstance", ex);
            }
        }

        /// <summary>
        /// This method is to stop the search.
        /// </summary>
        public void StopSearch()
        {
            try
            {
                if (m_objSearchManager != null)
                {
                    m_objSearchManager.StopSearch();
                }
                else
                {
                    throw new Exception("SearchManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopSearch", ex);
            }
        }

        /// <summary>
        /// This method is to start the search
        /// </summary>
        /// <param name="p_Filter">Represents the dictionary object that holds the values that are entered by the user</param>
        /// <returns>Returns the array of the results obtained</returns>
        public PrinoVex.ISearch.ISearch.Result[] Search(Dictionary<PrinoVex.ISearch.ISearch.SearchFilterItem,
                                            PrinoVex.ISearch.ISearch.Filter[]> p_Filter)
        {
            PrinoVex.ISearch.ISearch.Result[] Results = null;
            try
            {
                if (m_objSearchManager != null)
                {
                    // Searches under the index root m_IndexFolderPath, where the indexing threads
                    // place each folder's index. The root is null after ResetVariables until
                    // CreateSearchInstance runs again.
                    Results = m_objSearchManager.Search(p_Filter, m_IndexFolderPath);
                }
                else
                {
                    throw new Exception("SearchManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Search", ex);
            }
            return Results;
        }

        #endregion

        #region Methods of the common

        /// <summary>
        /// This method is used to import dll.
        /// </summary>
        /// <param name="DllPath"></param>
        /// <param name="XmlPath"></param>
        /// <returns></returns>
        public bool ImportDll(string DllPath, string XmlPath)
        {
            bool blStatus = false;
            try
            {
                // The checks run in order: both files exist, the DLL passes IsValidDll, and the
                // XML path has a file name with a .xml extension in any case. The file name then
                // selects the target: the reader XML name adds a reader and the writer XML name a
                // writer, compared case-insensitively. Every failure is thrown inside the try and
                // logged, and false is returned.
                if (!File.Exists(DllPath))
                {
                    throw new Exception("dll cound not be found at location '" + DllPath + "'");
                }
                if (!File.Exists(XmlPath))
                {
                    throw new Exception("dlls xml file path could not be found at location '" + XmlPath + "'");
                }

                bool blRetVal = IsValidDll(DllPath);

                if (blRetVal)
                {
                    string strFileName = Path.GetFileName(XmlPath);
                    if (string.IsNullOrEmpty(strFileName))
                    {
                        throw new Exception("Invalid xml file.");
                    }
                    string xmlFileExtn = Path.GetExtension(XmlPath);
                    if (string.IsNullOrEmpty(xmlFileExtn))
                    {
                        throw new Exception("Invalid xml file.");
                    }
                    if (xmlFileExtn.ToLower() != ".xml")
                    {
                        throw new Exception("Invalid xml file.");
                    }
                    if (strFileName.ToLower() == Message.Reader.XML_File_NAME.ToLower())
                    {
                        blStatus = m_objReaderManager.AddReader(DllPath, XmlPath);
                    }
                    else if (strFileName.ToLower() == Message.Writer.XML_File_NAME.ToLower())
                    {
                        blStatus = m_objWriterManager.AddWriter(DllPath, XmlPath);
                    }
                    else
                    {
                        throw new Exception("Invalid xml file.");
                    }
                }
                else
                {
                    throw new Exception("Invalid dll.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ImportDll", ex);
            }
            return blStatus;
        }

        /// <summary>
        /// This method is used to remove row from mapping datatable.
        /// </summary>
        /// <param name="SourceFilePath"></param>
        public void RemoveEntryFromReaderMappingDataTable(string SourceFilePath)
        {
            try
            {
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.RemoveEntryFromReaderMappingDataTable(SourceFilePath);
                }
                else
                {
                    throw new Exception("ReaderManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveEntryFromReaderMappingDataTable", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDllNameAndCategoryAndClassNameFromXmlFile(string p_Name, string XmlFilePath, out string Category, out string ClassName, out bool Status)
        {
            string DllName = null;
            Status = false;
            Category = null;
            ClassName = null;
            try
            {
                // The XML path is stored on Message.Reader or Message.Writer before the manager is
                // asked for the DLL name, category and class name. A file name other than reader
                // or writer, or a missing file, throws and is logged, leaving the out values null
                // and Status false.
                if (File.Exists(XmlFilePath))
                {
                    string strXmlFileName = Path.GetFileNameWithoutExtension(XmlFilePath);
                    if (strXmlFileName.ToLower() == "reader")
                    {
                        if (m_objReaderManager != null)
                        {
                            Message.Reader.XML_File_PATH = XmlFilePath;
                            DllName = m_objReaderManager.GetDllNameAndCategoryAndClassNameFromXmlFile(p_Name, out Category, out ClassName, out Status);
                        }
                        else
                        {
                            throw new Exception("ReaderManager object is null.");
                        }
                    }
                    else if (strXmlFileName.ToLower() == "writer")
                    {
                        if (m_objWriterManager != null)
                        {
                            Message.Writer.XML_File_PATH = XmlFilePath;
                            DllName = m_objWriterManager.GetDllNameAndCategoryFromXmlFile(p_Name, out Category, out ClassName, out Status);
                        }
                        else
                        {
                            throw new Exception("WriterManager object is null.");
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid xml file.");
                    }
                }
                else
                {
                    throw new Exception("XML File cannot be found at location '" + XmlFilePath + "'");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryAndClassNameFromXmlFile", ex);
            }
            return DllName;
        }

        /// <summary>
        /// This is to get check it the dll is valid.  For this there is need to check the Company name that is set by setting the assemnly info
        /// </summary>
        /// <param name="DllPath">Represents the name of the source dll</param>
        /// <returns></returns>
        internal bool IsValidDll(string DllPath)
        {
            bool blRetValue = false;
            Assembly objAssembly = null;
            try
            {
                // Assembly.LoadFile loads the DLL into the current process to read its attributes.
                objAssembly = Assembly.LoadFile(DllPath);

                object[] objCustAtt = objAssembly.GetCustomAttributes(true);
                if (objCustAtt != null && objCustAtt.Length > 0)
                {
                    for (int i = 0; i < objCustAtt.Length; i++)
                    {
                        try
                        {
                            if (objCustAtt[i] != null)
                            {
                                Attribute objAtt = (Attribute)objCustAtt[i];
                                // The company attribute is recognised from the text of its TypeId,
                                // which for an Attribute is its type by default. The DLL is valid
                                // when the company contains Message.DllAttributes.COMPANY_NAME in
                                // any case. An empty company throws inside the inner try, so it is
                                // logged and the scan moves on to the next attribute.
                                if (objAtt != null && objAtt.TypeId != null && objAtt.TypeId.ToString().ToLower().Contains("System.Reflection.AssemblyCompanyAttribute".ToLower()))
                                {
                                    AssemblyCompanyAttribute objCopAtt = (AssemblyCompanyAttribute)objCustAtt[i];
                                    string strCompanyName = objCopAtt.Company;
                                    if (string.IsNullOrEmpty(strCompanyName)) { throw new Exception("Not valid dll."); }
                                    if (strCompanyName.ToLower().Contains(Message.DllAttributes.COMPANY_NAME.ToLower()))
                                    {
                                        blRetValue = true;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "IsValidDll", "for", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsValidDll", ex);
            }
            return blRetValue;
        }
        #endregion

        #region All Methods of Storage
        /// <summary>
        /// This method is used to connect to log database.
        /// </summary>
        /// <param name="DatabaseFilePath"></param>
        /// <returns></returns>
        public bool ConnectToLogDatabase(string DatabaseFilePath)
        {
            bool blRetVal = false;
            try
            {

                // Each storage wrapper throws and logs when the storage manager is null, and
                // returns false, null or 0.
                if (m_objStorageManager != null)
                {
                    blRetVal = m_objStorageManager.ConnectToLogDatabase(DatabaseFilePath);
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToLogDatabase", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to connect to master database.
        /// </summary>
        /// <param name="DatabaseFilePath"></param>
        /// <returns></returns>
        public bool ConnectToMasterDatabase(string DatabaseFilePath)
        {
            bool blRetVal = false;
            try
            {
                if (m_objStorageManager != null)
                {
                    blRetVal = m_objStorageManager.ConnectToMasterDatabase(DatabaseFilePath);
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToMasterDatabase", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to disconnect log database.
        /// </summary>
        public void DisconnectLogDatabase()
        {
            try
            {
                if (m_objStorageManager != null)
                {
                    m_objStorageManager.DisconnectLogDatabase();
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisconnectLogDatabase", ex);
            }
        }

        /// <summary>
        /// This method is used to disconnect from master database.
        /// </summary>
        public void DisconnectMasterDatabase()
        {
            try
            {
                if (m_objStorageManager != null)
                {
                    m_objStorageManager.DisconnectMasterDatabase();
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisconnectMasterDatabase", ex);
            }
        }

        /// <summary>
        /// This method is used to get all rows based on filter condition.
        /// </summary>
        /// <param name="p_objTableType"></param>
        /// <param name="p_objFilter"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet Get(string p_databasePath, TableType p_objTableType, Filter[] p_objFilter)
        {
            DataSet objDataSet = null;
            try
            {
                if (m_objStorageManager != null)
                {
                    objDataSet = m_objStorageManager.Get(p_databasePath, p_objTableType, p_objFilter);
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Get", ex);
            }
            return objDataSet;
        }

        /// <summary>
        /// This method is used to update previously created case..
        /// </summary>
        /// <param name="p_objTableType"></param>
        /// <param name="p_objFields"></param>
        /// <param name="p_objData"></param>
        /// <param name="p_ColumnName"></param>
        /// <param name="p_ID"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Update(TableType p_objTableType, string[] p_objFields, string[] p_objData, string p_ColumnName, string p_ID)
        {
            bool blRetVal = false;
            try
            {
                if (m_objStorageManager != null)
                {
                    blRetVal = m_objStorageManager.Update(p_objTableType, p_objFields, p_objData, p_ColumnName, p_ID);
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Update", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// This method is used to save datatable.
        /// </summary>
        /// <param name="p_objTableType"></param>
        /// <param name="p_objTable"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Save(string p_dataBasePath, TableType p_objTableType, DataTable p_objTable, ref int iCurrentCaseID)
        {
            int iRetVal = 0;
            try
            {
                if (m_objStorageManager != null)
                {

                    // iCurrentCaseID is passed by reference, so any value the storage manager
                    // writes to it reaches the caller.
                    iRetVal = m_objStorageManager.Save(p_dataBasePath, p_objTableType, p_objTable, ref iCurrentCaseID);
                }
                else
                {
                    throw new Exception("StorageManager object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Save", ex);
            }
            finally { p_dataBasePath = null; }
            return iRetVal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet getAllSourceFilesForCurrentCase(string p_dataBasePath, int iCaseID)
        {
            DataSet iRetVal = null;
            try
            {
                // Without a null check here, a null storage manager throws; the exception is
                // logged and null is returned.
                iRetVal = m_objStorageManager.getAllSourceFilesForCurrentCase(p_dataBasePath, iCaseID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getAllSourceFilesForCurrentCase", ex);
            }
            return iRetVal;
        }
        #endregion

        /// <summary>
        /// This method is used to reset variables.
        /// </summary>
        public void ResetVariables()
        {
            try
            {
                // Each manager resets its own state, and the index root is cleared to null until
                // the next CreateSearchInstance.
                if (m_objReaderManager != null)
                {
                    m_objReaderManager.ResetVariables();
                }
                if (m_objSearchManager != null)
                {
                    m_objSearchManager.ResetVariables();
                }
                if (m_objWriterManager != null)
                {
                    m_objWriterManager.ResetVariables();
                }
                m_IndexFolderPath = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetVariables", ex);
            }
        }

        /// <summary>
        /// This metod is used to read the contact object and queue it for indexing.
        /// </summary>
        /// <param name="p_obj"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void m_objReaderManager_eGetContact(object p_obj)
        {
            const string METHOD_NAME = "m_objReaderManager_eGetContact";
            try
            {
                // Acts only when there is a subscriber. The contact is cloned into a new
                // ContactItem, and when the clone succeeds and indexing is on, the copy is queued
                // and an indexing thread woken. Subscribers get the copy, even when Clone returned
                // false.
                if (eGetContact != null)
                {
                    ContactItem objItem = new ContactItem();
                    int intCntr = m_IndexingQueue.Count;
                    if (objItem.Clone(((ContactItem)p_obj)) && m_IndexingInProcess)
                    {
                        m_IndexingQueue.Enqueue(objItem);
                        myIndexAutoResetEvent.Set();
                    }
                    eGetContact(objItem);
                    objItem = null;
                    p_obj = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }
        internal void DequeueContact(object p_obj, PrinoVex.ISearch.WorkerCounter objWorkerCount, string f_FolderID)
        {
            ContactItem objItem = null;
            Hashtable objListOfFieldsForIndexing = null;
            Hashtable objListOfDateTimeFieldsForIndexing = null;
            try
            {
                // Works like DequeueMail, but reads the ContactField section of the XML and passes
                // an empty string as the file path.
                objItem = (ContactItem)p_obj;
                objListOfFieldsForIndexing = m_objSearchManager.GetListOfFieldsForIndexing(m_IndexingFieldsXmlFilePath,
                                             "ContactField", out objListOfDateTimeFieldsForIndexing);
                FillHashTableWithIndexingFieldsValues(ref objListOfFieldsForIndexing, ref objListOfDateTimeFieldsForIndexing, objItem);
                m_objSearchManager.Index("",
                    objItem.Contact_ID,
                    objListOfFieldsForIndexing,
                    objListOfDateTimeFieldsForIndexing, getAttachIndexObj(objItem.Attachments), objWorkerCount, f_FolderID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueMail", ex);
            }
            finally
            {
                if (objItem.Attachments != null)
                {
                    objItem.Attachments = null;
                }
                objItem = null;
                p_obj = null;
                objWorkerCount = null;
            }
        }
        #region Get IdentityID from objects
        private string getContactIDStr(ContactID objContactID)
        {
            const string METHOD_NAME = "getContactIDStr";
            string strRetVal = "";
            try
            {
                // Builds reader_mailbox_folder_contact from public fields read by reflection; for
                // example, reader R1, mailbox MB, folder F7 and contact C9 give R1_MB_F7_C9. A
                // missing field reads as null, which concatenates as an empty string, giving
                // R1__F7_C9.
                FolderID objFolderID = objContactID.m_objFolderID;
                MailboxID objMailboxID = objContactID.m_objFolderID.m_objMailboxId;
                object objContactId = GetFieldValue(objContactID, "strContactID");
                object objReaderId = GetFieldValue(objMailboxID, "m_strReaderID");
                object objMailboxId = GetFieldValue(objMailboxID, "m_strMailboxID");
                object objFolderId = GetFieldValue(objFolderID, "m_strFolderID");
                strRetVal = objReaderId + "_" + objMailboxId + "_" + objFolderId + "_" + objContactId;

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            finally { objContactID = null; }
            return strRetVal;
        }
        private string getMailIDStr(MailID objMailID)
        {

            const string METHOD_NAME = "getMailIDStr";
            string strRetVal = "";
            try
            {
                // Has the same shape as getContactIDStr, with the mail's m_strMailID as the last
                // part.
                FolderID objFolderID = objMailID.m_objFolderID;
                MailboxID objMailboxID = objMailID.m_objFolderID.m_objMailboxId;
                object objContactId = GetFieldValue(objMailID, "m_strMailID");
                object objReaderId = GetFieldValue(objMailboxID, "m_strReaderID");
                object objMailboxId = GetFieldValue(objMailboxID, "m_strMailboxID");
                object objFolderId = GetFieldValue(objFolderID, "m_strFolderID");
                strRetVal = objReaderId + "_" + objMailboxId + "_" + objFolderId + "_" + objContactId;

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            finally { objMailID = null; }
            return strRetVal;
        }
        #endregion
        public object GetContactPropertyValue(object objectToCheck, string propertyName)
        {
            object objReturnValue = null;
            try
            {
                // The contact's ID parts are read before any name is checked. A contact without a
                // ContactID or folder fails here and returns null for every property.
                ContactItem objContact = (ContactItem)objectToCheck;
                ContactID objContactID = objContact.Contact_ID;
                FolderID objFolderID = objContactID.m_objFolderID;
                MailboxID objMailboxID = objContact.Contact_ID.m_objFolderID.m_objMailboxId;
                if (propertyName.ToLower() == "m_strFolderID".ToLower())
                {
                    objReturnValue = objFolderID.GetUniqueFolderID();
                }
                else if (propertyName.ToLower() == "m_strMailboxID".ToLower())
                {
                    objReturnValue = GetFieldValue(objMailboxID, propertyName);
                }
                else if (propertyName.ToLower() == "m_strReaderID".ToLower())
                {
                    objReturnValue = GetFieldValue(objMailboxID, propertyName);
                }
                else if (propertyName.ToLower() == "strContactID".ToLower())
                {
                    // strContactID is indexed as the composite reader_mailbox_folder_contact
                    // string, the same form that getContactIDStr builds.
                    object objContId = GetFieldValue(objContactID, propertyName);
                    object objReaderID = GetFieldValue(objMailboxID, "m_strReaderID");
                    object objMailboxId = GetFieldValue(objMailboxID, "m_strMailboxID");
                    object objFolderId = GetFieldValue(objFolderID, "m_strFolderID");

                    objReturnValue = objReaderID + "_" + objMailboxId + "_" + objFolderId + "_" + objContId;
                }
                else if (propertyName.ToLower() == "Body".ToLower())
                {
                    // The contact body falls back from Body to RTFBody to HTMLBody.
                    string strBody = objContact.Body;
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = objContact.RTFBody;
                    }
                    if (string.IsNullOrEmpty(strBody))
                    {
                        strBody = objContact.HTMLBody;
                    }
                    objReturnValue = strBody;
                }
                else
                {
                    Type objType = objContact.GetType();
                    if (objType.GetProperty(propertyName) != null)
                    {
                        objReturnValue = objType.GetProperty(propertyName).GetValue(objContact, null);
                    }
                }
                // When FullName is empty it is rebuilt from the title, first name, middle name,
                // last name and suffix, joined with spaces. For example, Title Dr, FirstName Ann
                // and LastName Lee give Dr Ann Lee; without a title the result starts with a
                // space, as in " Ann Lee".
                if (propertyName.ToLower() == "FullName".ToLower())
                {
                    if (string.IsNullOrEmpty(objContact.FullName))
                    {
                        string full = "";
                        if (!string.IsNullOrEmpty(objContact.Title)) { full += objContact.Title; }
                        if (!string.IsNullOrEmpty(objContact.FirstName)) { full = full + " " + objContact.FirstName; }
                        if (!string.IsNullOrEmpty(objContact.MiddleName)) { full = full + " " + objContact.MiddleName; }
                        if (!string.IsNullOrEmpty(objContact.LastName)) { full = full + " " + objContact.LastName; }
                        if (!string.IsNullOrEmpty(objContact.Suffix)) { full = full + " " + objContact.Suffix; }
                        objReturnValue = full;
                    }
                    else
                    {
                        objReturnValue = objContact.FullName;
                    }
                }
                // EmailAddress is indexed as all three addresses and display names joined with
                // spaces, with empty ones skipped; this replaces any value found by reflection
                // above.
                if (propertyName.ToLower() == "EmailAddress".ToLower())
                {
                    string StrEmails = "";

                    if (!string.IsNullOrEmpty(objContact.Email1Address)) { StrEmails += objContact.Email1Address; }
                    if (!string.IsNullOrEmpty(objContact.Email1DisplayName)) { StrEmails = StrEmails + " " + objContact.Email1DisplayName; }

                    if (!string.IsNullOrEmpty(objContact.Email2Address)) { StrEmails = StrEmails + " " + objContact.Email2Address; }
                    if (!string.IsNullOrEmpty(objContact.Email2DisplayName)) { StrEmails = StrEmails + " " + objContact.Email2DisplayName; }
                    if (!string.IsNullOrEmpty(objContact.Email3Address)) { StrEmails = StrEmails + " " + objContact.Email3Address; }
                    if (!string.IsNullOrEmpty(objContact.Email3DisplayName)) { StrEmails = StrEmails + " " + objContact.Email3DisplayName; }

                    objReturnValue = StrEmails;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetPropertyValue", ex);
            }
            return objReturnValue;
        }
        /// <summary>
        /// This method is to pass the indexing fields of the attachments to the ISearch.dll
        /// </summary>
        /// <param name="AttachmentObj">Represents the Attachments object that is to be indexed</param>
        /// <returns>Returns the AttachField object</returns>
        private ISearch.AttachField[] getAttachIndexObj(ArrayList AttachmentObj)
        {
            // Returns one AttachField per attachment position, or null when there are no
            // attachments. A normal attachment keeps its file name and extension. An embedded mail
            // is named by its file name forced to .eml, or by its subject plus .eml when the file
            // name is empty. An embedded item that is not a Mail leaves its slot null.
            ISearch.AttachField[] objAttachFld = null;
            Attachment objSingleAttach = null;
            const string METHOD_NAME = "getAttachIndexObj";
            string strIndAttachName = "";
            string strIndAttachExt = "";
            try
            {
                if (AttachmentObj != null && AttachmentObj.Count > 0)
                {
                    objAttachFld = new ISearch.AttachField[AttachmentObj.Count];
                    for (int cte = 0; cte < AttachmentObj.Count; cte++)
                    {
                        objSingleAttach = null;
                        Type objItemType = null;
                        objSingleAttach = (Attachment)AttachmentObj[cte];
                        string strFileSize = Convert.ToString(objSingleAttach.FileSize);
                        strIndAttachName = objSingleAttach.FileName;

                        if (objSingleAttach.IsEmbeded && objSingleAttach.EmbeddedMessage != null)
                        {
                            objItemType = objSingleAttach.EmbeddedMessage.GetType();
                            if (objItemType.Name == "Mail")
                            {
                                strIndAttachName = InitializeFileName(strIndAttachName, true);
                                if (string.IsNullOrEmpty(strIndAttachName))
                                {
                                    Mail objMail = (Mail)objSingleAttach.EmbeddedMessage;

                                    strIndAttachName = objMail.Subject;
                                    strIndAttachName = InitializeFileName(strIndAttachName, false);
                                    string strMailsize = Convert.ToString(objMail.Size);
                                    objMail = null;
                                }
                            }
                        }

                        // objItemType is set only for embedded items, so this test admits every
                        // non-embedded attachment and every embedded mail.
                        if (objItemType == null || objItemType.Name == "Mail")
                        {
                            // An embedded item without an extension is given .eml.
                            strIndAttachExt = GetExtensionForEmbededFile(objSingleAttach.IsEmbeded, objSingleAttach.Extension);
                            objAttachFld[cte] = new ISearch.AttachField();
                            objAttachFld[cte].AttachID = objSingleAttach.Attachment_ID;
                            objAttachFld[cte].AttachName = strIndAttachName;
                            objAttachFld[cte].AttachExt = strIndAttachExt;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            return objAttachFld;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string InitializeFileName(string FileName, bool CheckForExtensionInFileName)
        {
            try
            {
                // Removes invalid file-name characters and trailing NULs, then makes the name end
                // in .eml. With CheckForExtensionInFileName, an existing extension is replaced;
                // for example, Re: offer.msg becomes Re_ offer.eml. Without it, or when there is
                // no extension, .eml is appended, so Report becomes Report.eml. Null or empty
                // names are returned unchanged.
                if (!string.IsNullOrEmpty(FileName))
                {
                    FileName = RemoveInvalidCharsFromFileName(FileName);
                    FileName = FileName.TrimEnd('\0');
                    string strAttachExt = null;
                    if (CheckForExtensionInFileName)
                    {
                        strAttachExt = Path.GetExtension(FileName);
                        if (!string.IsNullOrEmpty(strAttachExt))
                        {
                            FileName = Path.GetFileNameWithoutExtension(FileName);
                            FileName += ".eml";
                        }
                    }
                    else
                    {
                        strAttachExt = null;
                    }
                    if (string.IsNullOrEmpty(strAttachExt))
                    {
                        FileName += ".eml";
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "InitializeFileName", ex);
            }
            return FileName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetExtensionForEmbededFile(bool Embeded, string Extension)
        {
            try
            {
                // Only an embedded item with a null or empty extension changes; any other
                // extension, or a non-embedded item, is returned as given.
                if (Embeded && string.IsNullOrEmpty(Extension))
                {
                    Extension = ".eml";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetExtensionForEmbededFile", ex);
            }
            return Extension;
        }


        /// <summary>
        /// This method is used to remove invalid char in source file for preventing file creation exception in TORTEZAMailExaminer.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string RemoveInvalidCharsFromFileName(string filename)
        {
            string strFileName = filename;
            try
            {
                // Every character from Path.GetInvalidFileNameChars becomes an underscore, and the
                // result is cut to 250 characters, so a 300-character name keeps its first 250. A
                // null name makes Replace throw, which is logged, and null is returned.
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

                foreach (char c in invalidFileNameChars)
                {
                    strFileName = strFileName.Replace(c, '_');
                }

                if (strFileName.Length > 250)
                {
                    strFileName = strFileName.Substring(0, 250);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveInvalidCharsFromFileName", ex);
            }
            return strFileName;
        }
        /// <summary>
        /// Plain holder for a reader's descriptive strings; the constructor starts every field as
        /// an empty string, so no field is null.
        /// </summary>
        public class ReaderDetails
        {
            public string Name;
            public string Extensions;
            public string DllName;
            public string Version;
            public string Category;
            public string SupportedScanModes;
            public string ClassName;
            public ReaderDetails()
            {
                Name = string.Empty;
                Extensions = string.Empty;
                DllName = string.Empty;
                Version = string.Empty;
                Category = string.Empty;
                SupportedScanModes = string.Empty;
                ClassName = string.Empty;
            }
        }
        /// <summary>
        /// Plain holder for a writer's descriptive strings; every field starts as an empty string.
        /// </summary>
        public class WriterDetails
        {
            public string Name;
            public string Extensions;
            public string DllName;
            public string Version;
            public string Category;
            public string SupportedScanModes;
            public WriterDetails()
            {
                Name = string.Empty;
                Extensions = string.Empty;
                DllName = string.Empty;
                Version = string.Empty;
                Category = string.Empty;
                SupportedScanModes = string.Empty;
            }
        }
    }
}
