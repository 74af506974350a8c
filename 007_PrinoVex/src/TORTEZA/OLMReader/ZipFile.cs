/*
 * Finds the local file headers of a zip archive and queues the byte range of each entry for the
 * thread started on DeQueueFileEntry. scan divides the file into equal areas, one per pool thread,
 * and each ThreadProcSearchMails run scans its area byte by byte for a six-byte header pattern
 * whose last two bytes readFirstPKHeader copies from the first header, so readFirstPKHeader must
 * run before those threads start. openFileReadCall instead splits the file in two at an entry
 * boundary chosen by processBoundary and runs Read on each part, which walks entries with
 * readZipFileEntry and readLocalHeaderFilesExec. Every producer enqueues into m_objQueue under its
 * lock and then sets m_objDqueueWaitEvent. When all producers are done, the caller clears
 * m_breadQueue, sets that event once more and blocks on m_objDqueueEvent before returning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using TORTEZA.SysReader2Helper;
using TORTEZA.SysMessagingItems;
using System.Collections.Specialized;
using TORTEZA.MemoryMappedFiles;
using System.Collections;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using System.Data;
using log4net;
using TORTEZA.MboxHelper;
using System.Runtime.InteropServices;
using System.Globalization;
using Logger;
using AttachmentProperties = TORTEZA.SysMessagingItems.AttachmentProperties;


namespace TORTEZA.OLMReader
{
    /// <summary>
    /// Class to read the ZipFormat
    /// </summary>
    public partial class ZipFile
    {
        //Compressed file marker.
        private const string MARKER = "504B03042D000008,504B030414000008";
        /// <summary>
        /// scan forces a single pool thread for any file whose length is at or below this many
        /// bytes, so a 50 MB file with four threads requested is still scanned by one thread.
        /// </summary>
        public const int INT_MIN_SIZE_FOR_THREADING = 104857600;//In Bytes(100MB).
        /// <summary>
        /// Number of bytes read per pass by both the byte scanner in ThreadProcSearchMails and the
        /// marker search in readLocalHeaderFilesExec.
        /// </summary>
        private const int CHUNKSIZE = 1048576;
        private const string SINGLEMODE = "true";
        private const int DEMOLIMIT = 50;

        /// <summary>
        /// Progress scale used when openFileReadCall runs two Read threads; readLocalHeaderFiles
        /// maps each thread's position onto 0..m_intPercentageCnt.
        /// </summary>
        private const int READ_PERCENT = 10;
        private const int DEQUEUE_PERCENT = 60;
        /// <summary>
        /// Progress scale for the single Read branch of openFileReadCall.
        /// </summary>
        private const int SINGLEMODE_READ_PERCENT = 40;
        private const int LOCAL_HEADER_SIZE = 26;

        /// <summary>
        /// As a regular C# literal this holds two backslash characters; FOLDER_PATH_SEP holds one.
        /// </summary>
        internal const string MAILBOX_PATH_SEP = "\\\\";
        internal const string FOLDER_PATH_SEP = "\\";

        /// <summary>
        /// Static, so every ZipFile instance and every scanning thread logs through the same
        /// logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("TORTEZA.OLMReader");
        public string CLASS_NAME = "ZipFile Class";

        #region Delegates & Events
        
        public event MailFoundDel eMail;
        public event FolderFoundDel eFolder;
        public event AttachmentFoundDel eAttachment;
        public event CalendarFoundDel eCalendar;
        public event ContactFoundDel eContact;
        public event TaskFoundDel eTask;
        public event NoteFoundDel eNote;
        public event JournalFoundDel eJournal;
        /// <summary>
        /// Raised from readLocalHeaderFiles with the running total kept in m_objCurrentPercent.
        /// </summary>
        public event UpdatePercentage ePecentage;
        public event MailboxFound eGetMailBox;
        #endregion

        /// <summary>
        /// Manual-reset event set after every enqueue and when producers finish; it stays signalled
        /// until something resets it.
        /// </summary>
        private ManualResetEvent m_objDqueueWaitEvent = new ManualResetEvent(false);

        //To Store .olmDBMPath.
        internal string m_sPathToSave = string.Empty;

        internal string folderPath = string.Empty;
        
        /// <summary>
        /// seek path 
        /// </summary>
        internal string m_strCurrentEMLPath = string.Empty;
        /// <summary>
        /// To Store OLMPath.
        /// </summary>
        public string FileName = string.Empty;
        
        /// <summary>
        /// Field to store Latest Mailbox path.
        /// </summary>
        internal string CurrentMBoxPath = string.Empty;

        /// <summary>
        /// Array string for split the contain some file 
        /// with markers.
        /// </summary>
        private string[] f_strMarkers;

        /// <summary>
        /// Attachment Entries.
        /// </summary>
        public ListDictionary m_objAttachmentEntries;

        /// <summary>
        /// Attachment Entries.
        /// </summary>
        public ListDictionary m_objEmailAttachmentEntries;
        /// <summary>
        /// For Temporary Attachments Properity
        /// </summary>
        public ArrayList objAttachTemp;

        /// <summary>
        /// To store attachments temporarily
        /// </summary>
        private AttachmentProperties m_objAttachProp;

        /// <summary>
        /// Flag if need to read queue.
        /// </summary>
        private bool m_breadQueue = true;

        /// <summary>
        /// has added additional xml entries for attachments
        /// </summary>
        internal bool m_bAttachmentPending = false;

        internal bool m_ObjIsSingleMode = true;
        /// <summary>
        /// Count of Read calls still running; openFileReadCall sets it to 2, and the Read that
        /// decrements it to zero signals m_objSingleEvent.
        /// </summary>
        private int m_intExitContext;
        public Mailbox m_objMailbox;
        internal ZipEntryOffset m_objContactXML;
        internal ZipEntryOffset m_objCalendarXML;
        internal ZipEntryOffset m_objTaskXML;
        internal ZipEntryOffset m_objNoteXML;

        /// <summary>
        /// Shared between all producer threads and the dequeue thread; every enqueue in this class
        /// takes lock(m_objQueue) first.
        /// </summary>
        private Queue m_objQueue = new Queue();
        /// <summary>
        /// Running progress total, held as a boxed int and updated under lock in
        /// readLocalHeaderFiles.
        /// </summary>
        private object m_objCurrentPercent = (object)0;
        /// <summary>
        /// Set by the last Read to finish; openFileReadCall waits on it before it ends queue
        /// reading.
        /// </summary>
        private ManualResetEvent m_objSingleEvent;
        /// <summary>
        /// ManualResetEvent for wait all other thread to complete
        /// </summary>
        private ManualResetEvent m_objDqueueEvent;


        private string m_strZone = "";
        private string m_strTimeToReturn = "00.00";
        public static int m_intErrorCount;
        
        /// <summary>
        /// Set true to stop the process
        /// </summary>
        public bool m_bStopProcess;

        /// <summary>
        /// Upper bound of the progress one Read thread reports; openFileReadCall overwrites the
        /// default 80 before reading.
        /// </summary>
        public int m_intPercentageCnt = 80;
        /// <summary>
        /// array to contain invalid characters for file or folder
        /// </summary>
        private char[] f_invalid = Path.GetInvalidFileNameChars();


        private LeafNodeDictionary<string, Folder> m_objFolderList;
        private LeafNodeDictionary<string, AttachmentEntry> m_objAttachmentsList;
        private LeafNodeDictionary<string, ObjectList> m_objFolderWiseList;
        public ScanParams m_objScanParams;
        /// <summary>
        /// One entry per pool thread in scan, each with its own area bounds and done event.
        /// </summary>
        private ThreadParams[] m_objThreadParams;
        private SysReader2Helper.scanObject m_objScanObject;
        /// <summary>
        /// The two bytes after the signature of the first local header, set by readFirstPKHeader;
        /// IsPKMarkerFound indexes it and needs it set before any scan thread starts.
        /// </summary>
        private byte[] m_BytArrExtractVer;
        private bool bFirstTime = true;

        /// <summary>
        /// destLen is passed by ref so the native side can write back a length; both buffers are
        /// passed as managed byte arrays.
        /// </summary>
        [DllImport("PrinoVexZipLib.dll", EntryPoint = "uncompress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        public static extern int uncompress(byte[] dest,ref int destLen, byte[] source, int sourceLen);

        /// <summary>
        /// Intialize _strFilename Variable
        /// </summary>
        /// <param name="p_strFileName">FileName with full path</param>
        public ZipFile(string p_strFileName)
        {
            // Only stores the path and creates empty collections; the file is not opened until a
            // scan method runs.
            this.FileName = p_strFileName;
            m_objAttachmentEntries = new ListDictionary();
            m_objEmailAttachmentEntries = new ListDictionary();
            m_objFolderList = new LeafNodeDictionary<string, Folder>();
            m_objAttachmentsList = new LeafNodeDictionary<string, AttachmentEntry>();
            m_objFolderWiseList = new LeafNodeDictionary<string, ObjectList>();
        }

        /// <summary>
        /// Reads entries with Read over two parts of the file on two threads, then waits until both
        /// parts are read and the queue has been drained.
        /// </summary>
        public void openFileReadCall()
        {
            string METHOD_NAME = "openFileReadCall";

            FileInfo l_objFileInfo = null;
            try
            {
                // Two Read threads follow; each decrements this in its finally block, and the one
                // reaching zero releases m_objSingleEvent.
                m_intExitContext = 2;
                l_objFileInfo = new FileInfo(FileName);

                //To calculate the mailboxes offset.
                long l_intTotalfileSize = l_objFileInfo.Length / 2;

                m_objDqueueEvent = new ManualResetEvent(false);

                //Thread to read the files in the queue.
                Thread w = new Thread(new ThreadStart(DeQueueFileEntry));
                // The dequeue thread starts before any producer so entries can be consumed while
                // reading is still going on.
                w.Start();
                m_ObjIsSingleMode = false;
                if (!m_ObjIsSingleMode)
                {
                    m_objLogFile.LogInformation("MultiThreaded scan.");

                    m_intPercentageCnt = READ_PERCENT;
                    m_objSingleEvent = new ManualResetEvent(false);

                    // Starts from half the file length as the first guess for the split point.
                    long l_lSplitFileSize = l_intTotalfileSize;
                    // processBoundary moves the split forward to just after a whole entry, so the
                    // two Read threads do not both start inside the same entry; for a
                    // 10,000,000-byte file it starts looking at offset 5,000,001.
                    l_lSplitFileSize = processBoundary(l_lSplitFileSize + 1, l_objFileInfo.Length);

                    //Object to store only the offset details.
                    ThreadData a = new ThreadData(0, l_lSplitFileSize, FileName, m_sPathToSave, null, 1);
                    
                    //Object to store only the offset details.
                    ThreadData b = new ThreadData(l_lSplitFileSize, l_objFileInfo.Length, FileName, m_sPathToSave, null, 2);

                    //Thread to search local header files.
                    Thread t1 = new Thread(new ParameterizedThreadStart(Read));
                    // Thread a reads from offset 0 up to the split, thread b from the split up to
                    // the file length.
                    t1.Start(a);
                    //Thread to search local header files.
                    Thread t2 = new Thread(new ParameterizedThreadStart(Read));
                    t2.Start(b);
                    // Blocks until the Read that brings m_intExitContext to zero sets this event.
                    m_objSingleEvent.WaitOne();
                    m_objLogFile.LogInformation("Scan:Enqueue entries completed. Destination Path " );
                    
                    // The flag is cleared before the event is set, so the dequeue thread sees that
                    // no more entries will come when it wakes, even with an empty queue.
                    m_breadQueue = false;
                    m_objDqueueWaitEvent.Set();
                    // Returns only after m_objDqueueEvent is set, that is after queue processing
                    // has ended.
                    m_objDqueueEvent.WaitOne();
                }
                else
                {
                    m_intPercentageCnt = SINGLEMODE_READ_PERCENT;
                    m_objLogFile.LogInformation("Single Threaded scan.");
                    ThreadData a = new ThreadData(0, l_objFileInfo.Length, FileName, m_sPathToSave, null, 1);
                    Read(a);
                    m_breadQueue = false;
                    m_objDqueueWaitEvent.Set();
                    m_objDqueueEvent.WaitOne();
                }
            }
            catch (Exception l_objEx)
            {
                // Errors are only logged; the method returns normally and the caller gets no
                // failure signal.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, l_objEx);
            }
            finally
            {
                l_objFileInfo = null;
            }
        }

        /// <summary>
        /// Returns false only for a zero-length file; once the scan has started it returns true
        /// even when an exception was caught and logged.
        /// </summary>
        public bool scan(ScanParams p_objScanParams)
        {
            string METHOD_NAME = "scan";
            FileInfo l_objFileInfo = null;
            SysReader2CommanMethods l_objSysReader2CommanMethods = null;
            try
            {
                this.m_objScanParams = p_objScanParams;                
                l_objFileInfo = new FileInfo(FileName);
                long l_lTotalFileSize = l_objFileInfo.Length;
                l_objSysReader2CommanMethods = new SysReader2CommanMethods();
                if (l_lTotalFileSize <= 0)
                {
                    return false;
                }
                // The thread count is clamped first to at least 1, then to exactly 1 for files up
                // to INT_MIN_SIZE_FOR_THREADING bytes.
                if (p_objScanParams.m_iNumOfThreadsInPool <= 0)
                {
                    p_objScanParams.m_iNumOfThreadsInPool = 1;
                }
                if (INT_MIN_SIZE_FOR_THREADING >= l_lTotalFileSize)
                {
                    p_objScanParams.m_iNumOfThreadsInPool = 1;
                }
                // m_objScanObject is passed by ref and may be assigned from the scan object list.
                l_objSysReader2CommanMethods.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref m_objScanObject);

                m_objDqueueEvent = new ManualResetEvent(false);
                // Must run before the pool threads start, because IsPKMarkerFound compares against
                // m_BytArrExtractVer that this call fills.
                readFirstPKHeader();
                //Thread to read the files in the queue.                
                Thread t = new Thread(new ThreadStart(DeQueueFileEntry));
                // The dequeue thread starts before the search threads so entries are taken off the
                // queue while the areas are still being scanned.
                t.Start();

                // Integer division, so for 300,000,001 bytes and 3 threads each area is
                // 100,000,000 bytes and the last area ends at 300,000,000.
                long l_lContextDestArea = l_lTotalFileSize / p_objScanParams.m_iNumOfThreadsInPool;

                //ThreadArea Size Calculation.                
                long l_lStartChunk = 0;
                
                //Create Threads Objects.
                m_objThreadParams = new ThreadParams[p_objScanParams.m_iNumOfThreadsInPool];

                //Involing Create Threads.
                for (int i = 0; i < p_objScanParams.m_iNumOfThreadsInPool; i++)
                {
                    m_objThreadParams[i] = new ThreadParams();
                    m_objThreadParams[i].m_iThreadContext = i;
                    m_objThreadParams[i].m_lTotalFileSize = l_lTotalFileSize;
                    m_objThreadParams[i].m_lStartChunk = l_lStartChunk;
                    // Areas are contiguous: each ends where the next starts, and
                    // ThreadProcSearchMails reads past its end only to close an entry that is
                    // still open.
                    m_objThreadParams[i].m_lEndChunk = l_lStartChunk + l_lContextDestArea;
                    m_objThreadParams[i].m_doneEvent = new ManualResetEvent(false);
                    l_lStartChunk += l_lContextDestArea;
                    // Each work item signals its own m_doneEvent in a finally block, so the wait
                    // below also ends when a thread fails.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSearchMails), m_objThreadParams[i]);
                }

                // Waits for every area to be scanned before queue reading is told to finish.
                foreach (ThreadParams l_objThreadParamsObj in m_objThreadParams)
                {
                    l_objThreadParamsObj.m_doneEvent.WaitOne();
                }
                
                m_objLogFile.LogInformation("Scan:enqueue entries completed.\n");
                // Same shutdown order as in openFileReadCall: clear the flag, wake the dequeue
                // thread, then wait for it to finish.
                m_breadQueue = false;
                m_objDqueueWaitEvent.Set();
                m_objDqueueEvent.WaitOne();
                m_objLogFile.LogInformation("Scan:Dequeue entries completed.\n");                
            }
            catch (Exception p_objGeneralException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objGeneralException);
            }
            finally
            {
                l_objFileInfo = null;
                METHOD_NAME = null;  
            }
            return true;
        }


        /// <summary>
        /// Reads the first 8 bytes and, when they start with the local header signature 50 4B 03
        /// 04, keeps bytes 4 and 5; otherwise m_BytArrExtractVer stays unset.
        /// </summary>
        private void readFirstPKHeader()
        {
            string METHOD_NAME = "readFirstPKHeader";
            CFile l_objCFile = null;
            byte[] l_bytData = null;
            int l_intIndex = 0;
            try
            {
                l_objCFile = new CFile(FileName);
                if (!l_objCFile.OpenFile())
                {
                    return;
                }
                l_objCFile.ReadData(out l_bytData, 0, 8);
                if (l_bytData[l_intIndex] == 0x50 && l_bytData[l_intIndex + 1] == 0x4B && l_bytData[l_intIndex + 2] == 0x03 && l_bytData[l_intIndex + 3] == 0x04)
                {
                    // In the zip local header these two bytes are the version needed to extract;
                    // only headers carrying the same two bytes are matched later.
                    m_BytArrExtractVer = new byte[2];
                    m_BytArrExtractVer[0] = l_bytData[l_intIndex + 4];
                    m_BytArrExtractVer[1] = l_bytData[l_intIndex + 5];
                }
            }
            catch (Exception p_objGeneralException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objGeneralException);
            }
            finally
            {
                if (l_objCFile != null)
                {
                    l_objCFile.Dispose();
                }
                l_objCFile = null;
            }
        }


        /// <summary>
        /// Searches the local file headers inside the area of one thread and queues their offsets.
        /// </summary>
        /// <param name="p_objThreadParams">Thread parameters holding the area boundaries.</param>
        private void ThreadProcSearchMails(Object p_objThreadParams)
        {
            //Variable to store name of the method (For logger methods)
            string METHOD_NAME = "ThreadProcSearchMails";

            // Boxed by ThreadPool.QueueUserWorkItem in scan; one ThreadParams instance per area.
            ThreadParams l_objThreadParams = (ThreadParams)p_objThreadParams;
            CFile l_objCFile = null;
            // Absolute file offset of the byte at index i of the current chunk; it is advanced
            // together with i.
            long l_lStartPoint = l_objThreadParams.m_lStartChunk;
            byte[] l_bytarrDatachunk = null;
            int l_iChunkSize = CHUNKSIZE;

            //Flag to identify the section is already open.
            bool l_bFoundHeader = false;
            // Never set to true in this method, so once a header is found every later match closes
            // the current entry and opens the next one.
            bool l_bFoundTail = false;

            // Offset of the header of the entry that is still open; -1 while none has been found.
            long l_lStart = -1L;
            long l_lEnd = -1L;

            String l_strTemp = String.Empty;
            ZipEntryOffset l_objZipEntryOffset = null;
            try
            {
                //Creation of file.
                l_objCFile = new CFile(FileName);
                if (!l_objCFile.OpenFile())
                {
                    return;
                }
                //find any existing local file header locations in the specific boundary...
                while (l_lStartPoint - 3 < l_objThreadParams.m_lEndChunk && l_lStartPoint + 3 <= l_objThreadParams.m_lTotalFileSize && !m_bStopProcess)
                {
                    // Each new chunk starts at the first byte the previous scan left unscanned, so
                    // a signature lying across the chunk edge is still found. This is skipped at
                    // the area start so no byte before the area is scanned.
                    if (l_lStartPoint - 3 > l_objThreadParams.m_lStartChunk)
                        l_lStartPoint -= 3;

                    // Each chunk is read at l_lStartPoint, so chunk index i and l_lStartPoint keep
                    // pointing at the same byte as both increase.
                    int i;
                    //Read Data from the Specified Location.
                    if (l_objCFile.ReadData(out l_bytarrDatachunk, (ulong)l_lStartPoint, (uint)l_iChunkSize))
                    {                        
                        for (i = 0; i < l_bytarrDatachunk.Length; i++)
                        {
                            // IsPKMarkerFound reads up to 5 bytes past i, so scanning stops 5
                            // bytes before the end of the chunk, or at the end of the area. The
                            // position is moved on by 3; together with the 3-byte step back the
                            // next chunk starts at the first byte not scanned.
                            if (i + 5 >= l_bytarrDatachunk.Length || l_lStartPoint >= l_objThreadParams.m_lEndChunk || m_bStopProcess == true)
                            {
                                l_lStartPoint += 3;//shifting 3 bytes
                                break;
                            }

                            // Before the first header bytes are only searched; after it, each new
                            // header ends the entry opened by the one before.
                            if (l_bFoundHeader && !l_bFoundTail)
                            {
                                if (IsPKMarkerFound(ref l_bytarrDatachunk, ref i))
                                {
                                    // The entry is queued as the range from its own header up to
                                    // the offset of the next header, so for headers at 1,000 and
                                    // 5,000 the queued range is 1,000 to 5,000.
                                    l_lEnd = l_lStartPoint - 1;
                                    if (l_lStart < l_lEnd)
                                    {
                                        l_objZipEntryOffset = new ZipEntryOffset(l_lStart, l_lStartPoint);
                                        lock (m_objQueue)
                                        {
                                            m_objQueue.Enqueue(l_objZipEntryOffset);
                                            l_objZipEntryOffset = null;
                                            m_objDqueueWaitEvent.Set();
                                        }
                                    }
                                    // The header that just closed the previous entry opens the
                                    // next one.
                                    l_bFoundHeader = true;
                                    l_bFoundTail = false;
                                    l_lStart = l_lStartPoint;
                                    l_lEnd = -1L;
                                }
                            }
                            else if (!l_bFoundHeader)
                            {
                                //Find any local file header.

                                if (IsPKMarkerFound(ref l_bytarrDatachunk, ref i))
                                {
                                    // First header in this area; bytes before it belong to an
                                    // entry opened in the previous area.
                                    l_bFoundHeader = true;
                                    l_lStart = l_lStartPoint;
                                    l_bFoundTail = false;
                                    l_lEnd = -1L;
                                }
                            }

                            // Kept level with i; the break above adds 3 instead, which the step
                            // back at the next read takes away again.
                            l_lStartPoint++;
                        }
                    }
                }/*end while*/

                //If any last mail box found left-out in a specific area then need to add that mail box in queue
                //Such mail-boxes' last offset might have found in another thread
                //Again, such offset could not be created in other thread because it might have not found the very first PK header for this mail-box into its area boundary
                if (l_lStart >= 0 && l_lStart < l_objThreadParams.m_lTotalFileSize && l_lEnd == -1L)
                {
                    if (l_bFoundHeader)
                    {
                        // The second pass restarts at the open header itself, so the chunk read
                        // after the 3-byte step back contains that header again.
                        l_lStartPoint = l_lStart;
                        l_bFoundTail = false;
                        bool l_bExit = false;
                        // This second pass runs past the area end until the next header closes
                        // the open entry.
                        while (l_lStartPoint + 4 <= l_objThreadParams.m_lTotalFileSize && !m_bStopProcess && !l_bExit)
                        {
                            // Unlike the first pass, this step back is taken even at the first
                            // read, so three bytes before l_lStart are scanned once more.
                            if (l_lStartPoint - 3 > 0)
                                l_lStartPoint -= 3;

                            int i;
                            if (l_objCFile.ReadData(out l_bytarrDatachunk, (ulong)l_lStartPoint, (uint)l_iChunkSize))
                            {
                                for (i = 0; i < l_bytarrDatachunk.Length; i++)
                                {
                                    if (i + 5 >= l_bytarrDatachunk.Length || m_bStopProcess == true)
                                    {
                                        l_lStartPoint += 3;//shifting 3 bytes
                                        break;
                                    }
                                    if (l_bFoundHeader && !l_bFoundTail)
                                    {
                                        if (IsPKMarkerFound(ref l_bytarrDatachunk, ref i))
                                        {
                                            // The first match here is the open header itself,
                                            // giving l_lEnd = l_lStart - 1; l_lStart < l_lEnd is
                                            // false then, so nothing is queued and the scan goes
                                            // on to the next header.
                                            l_lEnd = l_lStartPoint - 1;
                                            if (l_lStart < l_lEnd)
                                            {
                                                l_objZipEntryOffset = new ZipEntryOffset(l_lStart, l_lStartPoint);
                                                lock (m_objQueue)
                                                {
                                                    m_objQueue.Enqueue(l_objZipEntryOffset);
                                                    l_objZipEntryOffset = null;
                                                    m_objDqueueWaitEvent.Set();
                                                }
                                                // Only one entry is closed past the area end; the
                                                // next area's thread owns the headers that follow.
                                                l_bExit = true;
                                                break;
                                            }
                                            l_bFoundHeader = true;
                                            l_bFoundTail = false;
                                            l_lStart = l_lStartPoint;
                                            l_lEnd = -1L;
                                        }
                                    }
                                    else if (!l_bFoundHeader)
                                    {
                                        //Find any local file header.
                                        if (IsPKMarkerFound(ref l_bytarrDatachunk, ref i))
                                        {
                                            l_bFoundHeader = true;
                                            l_lStart = l_lStartPoint;
                                            l_bFoundTail = false;
                                            l_lEnd = -1L;
                                        }
                                    }
                                    // Kept level with i, as in the first pass.
                                    l_lStartPoint++;
                                }
                            }
                        }/*end while*/
                        // l_bExit is set once the next header closes the entry; an entry still
                        // open is queued as running to the end of the file.
                        if (l_lStart < l_objThreadParams.m_lTotalFileSize && !l_bExit)
                        {
                            l_objZipEntryOffset = new ZipEntryOffset(l_lStart, l_objThreadParams.m_lTotalFileSize);
                            lock (m_objQueue)
                            {
                                m_objQueue.Enqueue(l_objZipEntryOffset);
                                l_objZipEntryOffset = null;
                                m_objDqueueWaitEvent.Set();
                            }
                        }
                    }
                }
            }
            catch (Exception p_objException)
            {
                //Call function to log exception and details.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objException);
            }
            finally
            {
                if (l_objCFile != null)
                {
                    //Destroy the object.
                    l_objCFile.Dispose();
                }

                l_objCFile = null;
                l_bytarrDatachunk = null;
                l_objZipEntryOffset = null;
                METHOD_NAME = null;
                l_bytarrDatachunk = null;
                //Signal there is an mail box is parsed and added to the queue
                l_objThreadParams.m_doneEvent.Set();
                // Also wakes the dequeue thread, so it can see that this producer has finished
                // even if nothing was queued.
                m_objDqueueWaitEvent.Set();                
            }
        }

        /// <summary>
        /// Needs p_iIndex + 5 to be inside the array; the scan loops ensure this by stopping when i
        /// + 5 reaches the chunk length. The index is not changed.
        /// </summary>
        private bool IsPKMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            // Matches the 4-byte local header signature followed by the two version bytes of the
            // first header, so a header with other version bytes is not recognised.
            if (p_bytMailData[p_iIndex] == 0x50 && p_bytMailData[p_iIndex + 1] == 0x4B && p_bytMailData[p_iIndex + 2] == 0x03 && p_bytMailData[p_iIndex + 3] == 0x04
                && p_bytMailData[p_iIndex + 4] == m_BytArrExtractVer[0] && p_bytMailData[p_iIndex + 5] == m_BytArrExtractVer[1])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs as a thread body or a direct call; obj must be a ThreadData with the start offset
        /// and the limit used as the read end.
        /// </summary>
        public void Read(Object obj)
        {
            string METHOD_NAME = "Read";
            FileStream l_objFileStrem = null;

            try
            {
                // Each Read opens its own stream, so two threads never share a file position.
                l_objFileStrem = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                long l_lChunkSize;
                ThreadData l_objData = (ThreadData)obj;
                // readLocalHeaderFiles compares this value with the absolute stream position, so
                // it acts as an end offset, not a length from StartOffset.
                l_lChunkSize = l_objData.f_size;
                l_objFileStrem.Seek(l_objData.StartOffset, SeekOrigin.Begin);
                // f_strMarkers is shared; both threads assign the same two strings from MARKER.
                f_strMarkers = MARKER.Split(new char[] { ',' });
                l_objData = null;
                readLocalHeaderFiles(l_objFileStrem, l_lChunkSize);
            }
            catch (Exception p_objException)
            {
                //Call function to log exception and details.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objException);
            }
            finally
            {
                if (l_objFileStrem != null)
                {
                    l_objFileStrem.Close();
                }
                l_objFileStrem = null;
                // Interlocked makes sure only one of the two threads sees zero and signals
                // completion.
                if (Interlocked.Decrement(ref m_intExitContext) == 0)
                {
                    m_objSingleEvent.Set();
                    m_objDqueueWaitEvent.Set();
                }
            }
        }

        /// <summary>
        /// Returns the first offset at or after p_startOffset where a part can start cleanly; on a
        /// stop request or an exception it returns p_startOffset unchanged.
        /// </summary>
        private long processBoundary(long p_startOffset, long p_zipFileLength)
        {
            string METHOD_NAME = "processBoundary";
            long l_lZipFileStartOffset = p_startOffset;
            FileStream l_objZipFileStream = null;
            ZipFileEntry l_objZipFileEntry = null;

            try
            {
                // With a stop request the split stays at the given offset and the file is not
                // opened.
                if (m_bStopProcess)
                {
                    return l_lZipFileStartOffset;
                }
                // A separate stream is used, so the Read threads start from their own positions.
                l_objZipFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                //Step 1.Position at boundary.
                l_objZipFileStream.Seek(p_startOffset, SeekOrigin.Begin);

                //Step 2.Read till we get a new entry.
                f_strMarkers = MARKER.Split(new char[] { ',' });
                while (true)
                {
                    if (l_objZipFileStream.Position < l_objZipFileStream.Length)
                    {
                        // When no entry can be read here, readLocalHeaderFilesExec moves the
                        // stream to the next marker and the loop tries again.
                        l_objZipFileEntry = readZipFileEntry(l_objZipFileStream);

                        //If the file does not have central header then exec the CPU process other wise no need.
                        if (l_objZipFileEntry == null)
                        {
                            readLocalHeaderFilesExec(l_objZipFileStream);
                        }
                    }
                    else
                    {
                        // Reaching the end of the file makes the split the file length, so the
                        // second Read part is empty.
                        l_lZipFileStartOffset = l_objZipFileStream.Position;
                        //zipFileStartOffset is the starting location of the eml file.
                        return l_lZipFileStartOffset;
                    }

                    if (l_objZipFileEntry == null)
                    {
                        if (!m_bStopProcess)
                        {
                            continue;
                        }
                    }

                    // Entries whose name contains the attachments path are passed over unless they
                    // are directories; the split lands just after the first other entry.
                    if (!l_objZipFileEntry.FileName.Contains("com.microsoft.__Attachments") || l_objZipFileEntry.FileName.EndsWith("/"))
                    {
                        break;
                    }
                }
                // Position just after that entry, as left by readZipFileEntry.
                l_lZipFileStartOffset = l_objZipFileStream.Position;

            }
            catch (Exception p_objEx)
            {
                //Call function to log exception and details.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objEx);
            }
            finally
            {
                if (l_objZipFileStream != null)
                {
                    l_objZipFileStream.Close();
                }
            }
            // When the loop breaks or an exception is caught, the value set last is returned.
            return l_lZipFileStartOffset;
        }

        /// <summary>
        /// Walks entries from the current stream position until within 4 bytes of zipFileLength,
        /// queueing each one with its name and header offsets and reporting progress after each
        /// read.
        /// </summary>
        private void readLocalHeaderFiles(FileStream p_objZipFileStream, long zipFileLength)
        {
            //Variable to store name of the method (For logger methods)
            string METHOD_NAME = "readLocalHeaderFiles";
            int l_intOldPercent = 0;
            ZipFileEntry l_objZipFileEntry = null;
            long l_lcur = p_objZipFileStream.Position;
            ZipEntryOffset l_objEntryOffset = null;
            try
            {
                // zipFileLength is an absolute offset; with zipFileLength 6,000,000 the loop stops
                // once the position reaches 5,999,996.
                while (p_objZipFileStream.Position + 4 < zipFileLength)
                {
                    try
                    {
                        //To Stop the process.
                        if (m_bStopProcess)
                            break;

                        // Reads the header at the current position; null means no entry could be
                        // read here, and only the marker search below runs.
                        l_objZipFileEntry = readZipFileEntry(p_objZipFileStream);
                        try
                        {
                            //Get the Current percentage.
                            lock (m_objCurrentPercent)
                            {
                                Single l_singKb1 = (float)p_objZipFileStream.Position / (float)zipFileLength;
                                // Progress is the fraction of the limit reached, times the scale;
                                // with scale 10 and position 3,000,000 of 6,000,000 this gives 5.
                                int l_intNewPercent = (int)(l_singKb1 * m_intPercentageCnt);
                                // Only the change since this thread's last report is added, so two
                                // threads can add to the same total; going from 3 to 5 adds 2.
                                m_objCurrentPercent = (int)m_objCurrentPercent + (l_intNewPercent - l_intOldPercent);
                                if (ePecentage != null)
                                    ePecentage((int)m_objCurrentPercent);
                                l_intOldPercent = l_intNewPercent;
                            }

                        }
                        catch (Exception p_objException)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "Calculated percentage", p_objException);
                        }
                        if (l_objZipFileEntry != null)
                        {
                            // The queued offset keeps the entry name together with the start and
                            // end offsets of its header.
                            l_objEntryOffset = new ZipEntryOffset(l_objZipFileEntry.FileName, l_objZipFileEntry.Header.StartOffset, l_objZipFileEntry.Header.EndOffset);
                            lock (m_objQueue)
                            {
                                m_objQueue.Enqueue(l_objEntryOffset);
                                l_objEntryOffset = null;
                                //Signal to process the Queue.
                                m_objDqueueWaitEvent.Set();
                            }
                            if (l_objEntryOffset != null && !l_objZipFileEntry.FileName.Contains("Calendar.xml") && !l_objZipFileEntry.FileName.Contains("Tasks.xml") && !l_objZipFileEntry.FileName.Contains("Contacts.xml"))
                            {
                                lock (m_objQueue)
                                {
                                    m_objQueue.Enqueue(l_objEntryOffset);
                                    l_objEntryOffset = null;
                                    //Signal to process the Queue.
                                    m_objDqueueWaitEvent.Set();
                                }
                            }
                            if (l_objEntryOffset != null && l_objZipFileEntry.FileName.Contains("Calendar.xml"))
                            {
                                lock (m_objQueue)
                                {
                                    m_objQueue.Enqueue(l_objEntryOffset);
                                    l_objEntryOffset = null;
                                    //Signal to process the Queue.
                                    m_objDqueueWaitEvent.Set();
                                }
                            }
                            if (l_objEntryOffset != null && l_objZipFileEntry.FileName.Contains("Contacts.xml"))
                            {
                                lock (m_objQueue)
                                {
                                    m_objQueue.Enqueue(l_objEntryOffset);
                                    l_objEntryOffset = null;
                                    //Signal to process the Queue.
                                    m_objDqueueWaitEvent.Set();
                                }
                            }
                            if (l_objEntryOffset != null && l_objZipFileEntry.FileName.Contains("Tasks.xml"))
                            {
                                lock (m_objQueue)
                                {
                                    m_objQueue.Enqueue(l_objEntryOffset);
                                    l_objEntryOffset = null;
                                    //Signal to process the Queue.
                                    m_objDqueueWaitEvent.Set();
                                }
                            }

                        }

                        // When no entry was read, or its offset is already queued,
                        // l_objEntryOffset is null and nothing more is queued here.
                        if (l_objEntryOffset != null && !l_objZipFileEntry.FileName.Contains("Calendar.xml") && !l_objZipFileEntry.FileName.Contains("Tasks.xml") && !l_objZipFileEntry.FileName.Contains("Contacts.xml"))
                        {
                            lock (m_objQueue)
                            {
                                m_objQueue.Enqueue(l_objEntryOffset);
                                l_objEntryOffset = null;
                                //Signal to process the Queue.
                                m_objDqueueWaitEvent.Set();
                            }
                        }

                        // Moves the stream onto the next marker, so the next readZipFileEntry
                        // starts at a header even when other bytes follow the entry.
                        readLocalHeaderFilesExec(p_objZipFileStream);
                    }
                    catch (Exception p_objException)
                    {
                        // An error in one entry is logged and the loop goes on from the current
                        // position.
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[While loop:Read local header file]", p_objException);
                    }
                }
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Main Method]", p_objException);
            }
            finally
            {
                l_objZipFileEntry = null;
                l_objEntryOffset = null;
            }
           
        }

        /// <summary>
        /// Moves the stream to the next local file header marker.
        /// </summary>
        /// <param name="p_objZipFileStream">Stream of the zip file.</param>
        private void readLocalHeaderFilesExec(FileStream p_objZipFileStream)
        {
            //Variable to store name of the method (For logger methods)
            string METHOD_NAME = "readLocalHeaderFilesExec";
            BinaryReader l_objBinaryReader = null;

            StringBuilder l_objStrBuilder = new StringBuilder();

            try
            {
                //To Stop the process.
                if (m_bStopProcess)
                {
                    return;
                }
                // The reader is dropped at the end without being disposed, since disposing a
                // BinaryReader also closes the caller's stream.
                l_objBinaryReader = new BinaryReader(p_objZipFileStream);
                int l_intReadLenth;
                int l_intChunkSize = CHUNKSIZE;

                bool l_bIsOffsetFound = false;
                bool l_bBreakLoop = false;
                while (!l_bIsOffsetFound)
                {
                    //To stop thread operation.
                    if (m_bStopProcess)
                        break;

                    // Full chunks are read while one fits before the end of the file; otherwise
                    // only the remaining bytes are read and the loop ends after this pass.
                    if (p_objZipFileStream.Position + l_intChunkSize < p_objZipFileStream.Length)
                    {
                        l_objStrBuilder = new StringBuilder();
                        // BitConverter.ToString writes each byte as two uppercase hex digits
                        // joined by dashes, the same form as the strings in MARKER.
                        l_objStrBuilder.Append(BitConverter.ToString(l_objBinaryReader.ReadBytes(l_intChunkSize)));
                        l_intReadLenth = l_intChunkSize;
                    }
                    else
                    {
                        l_objStrBuilder = new StringBuilder();
                        l_intReadLenth = (int)(p_objZipFileStream.Length - p_objZipFileStream.Position);                        
                        l_objStrBuilder.Append(BitConverter.ToString(l_objBinaryReader.ReadBytes(l_intReadLenth)));
                        l_bBreakLoop = true;
                    }
                    // With the dashes removed, byte n of the chunk starts at character 2n, which
                    // the seek below uses.
                    l_objStrBuilder = l_objStrBuilder.Replace("-", "");

                    int l_intIndex = 0;

                    // When both markers occur in the chunk, the lower index wins, so the stream
                    // stops at the nearest header.
                    if (l_objStrBuilder.ToString().Contains(f_strMarkers[0]) || l_objStrBuilder.ToString().Contains(f_strMarkers[1]))
                    {
                        if (l_objStrBuilder.ToString().Contains(f_strMarkers[0]))
                        {
                            l_intIndex = l_objStrBuilder.ToString().IndexOf(f_strMarkers[0]);
                            l_bIsOffsetFound = true;
                        }

                        if (l_objStrBuilder.ToString().Contains(f_strMarkers[1]))
                        {
                            if (l_bIsOffsetFound == true)
                            {
                                if (l_intIndex > l_objStrBuilder.ToString().IndexOf(f_strMarkers[1]))
                                {
                                    l_intIndex = l_objStrBuilder.ToString().IndexOf(f_strMarkers[1]);
                                }
                            }
                            else
                            {
                                l_bIsOffsetFound = true;
                                l_intIndex = l_objStrBuilder.ToString().IndexOf(f_strMarkers[1]);
                            }
                        }
                        // Seeks back from the chunk end to the marker; for a full 1,048,576-byte
                        // chunk with the marker at character 200 (byte 100) it moves back
                        // 1,048,476 bytes, leaving the stream 100 bytes into the chunk.
                        p_objZipFileStream.Seek(-(l_intReadLenth - (l_intIndex / 2)), SeekOrigin.Current);
                    }

                    if (l_bBreakLoop == true)
                    {
                        break;
                    }

                    // A marker is 8 bytes, so at most 7 of its bytes can sit at the end of a
                    // chunk; stepping back 7 lets the next chunk contain the whole marker.
                    if (!l_bIsOffsetFound)
                    {
                        p_objZipFileStream.Seek(-7, SeekOrigin.Current);
                    }
                    /* To avoid Out of memory issue */
                    l_objStrBuilder = null;
                }
                // When no marker is found in the last chunk, the stream is left at the end of the
                // file.
                l_objBinaryReader = null;
                l_objStrBuilder = null;
            }
            catch (Exception p_objGeneralException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, p_objGeneralException);
            }
        }
    } //class 
}
