/*
 * Reads a mail store and reports its mailbox, folders, mails and contacts through events. A normal
 * Scan splits one source file into equal byte ranges; each ThreadProcSearchMails work item finds
 * messages by their "From ???@???" line and queues their offsets, and Scan blocks until every done
 * event is set. A quick Scan walks descmap.pce files and a Nickname directory to raise folders,
 * whose reads then take offsets from fixed-size TOC records. Offsets from a folder's first read
 * stay in m_objScannedFolderList in record order for later reads and single-item lookups, and
 * Serialize and DeSerialize save and restore this state in one fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Runtime.Serialization.Formatters.Binary;

using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MboxHelper;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MemoryMappedFiles;


namespace TORTEZA.EudoraEngine
{
    public partial class EudoraMailAnalyser : IReader2
    {
        #region Private Members

        /// <summary>
        /// Text of the separator line that opens each message. IsStartFromMarkerFound matches these
        /// characters plus a trailing space byte by byte, taking the word From in any letter case.
        /// </summary>
        private const string MAIL_HEADER = "From ???@???";
        /// <summary>
        /// Sizes in bytes of the TOC header, one message record and one contact record, assigned in
        /// every constructor. They fix how many bytes are sliced before Marshal.PtrToStructure
        /// turns them into TocFileHeader, MSGEntry and ContactEntry, so each must be at least the
        /// marshalled size of its struct. ProcessEntry and ReadTOCFile also use MSG_ENTRY_SIZE as
        /// the stride between records.
        /// </summary>
        private int TOC_HEADER_SIZE;
        private int MSG_ENTRY_SIZE;
        private int CONTACT_ENTRY_SIZE;
        /// <summary>
        /// Stop flag shared with the search threads and the dedicated worker threads. StopProcess
        /// and SetProcessFlag set it and Reset clears it. The scan loops, ReadMail, SaveEMLFile,
        /// GetAttachmentsPath and both DeSerialize overloads stop or refuse work once it is true.
        /// </summary>
        private bool m_bStopProcess;
        private string strSrcFilePath;
        private string strDestFolderPath;
        /// <summary>
        /// Holds the MboxMailInfo ranges found by ThreadProcSearchMails. Every constructor wraps it
        /// with Queue.Synchronized because several search threads enqueue into it at the same time.
        /// </summary>
        private Queue m_objQMailObjToWrite;
        /// <summary>
        /// One ThreadParams per search thread of the current normal scan, holding its byte range
        /// and its done event; AllThreadsCompleted polls these events.
        /// </summary>
        private ThreadParams[] m_objThreadParams;
        /// <summary>
        /// The single mailbox of this reader, created by RaiseMailBoxFoundEvent or
        /// QuickScanMailbox. Folder, mail and contact IDs copy its reader and mailbox IDs, so one
        /// of those methods has to run before any folder is built.
        /// </summary>
        private Mailbox m_objMailbox;
        /// <summary>
        /// Folder raised for the whole source file in a normal scan. A quick scan never sets it,
        /// and GetAllFolders re-raises it only when it is set.
        /// </summary>
        private Folder m_objFolder;
        private HelperClass m_objHelperClass;
        /// <summary>
        /// Table that Serialize writes first and both DeSerialize overloads read back first. Both
        /// overloads null it before opening the stream, so a failed read leaves it null.
        /// </summary>
        private Hashtable m_objAllMails;
        /// <summary>
        /// Identifies this reader instance. It is copied into every MailboxID as the reader ID and
        /// forms the first part of the EML file names that SaveEMLFile writes.
        /// </summary>
        private Guid m_MailReaderGuid;
        private int m_iPercentage;
        /// <summary>
        /// Counters reset by ResetCountVariables at the start of each Get call. MessageEntry adds
        /// one per mail record it handles, and the Get methods return them once their worker thread
        /// has signalled.
        /// </summary>
        private System.UInt32 m_uiSuccessAttachmentCnt;
        private System.UInt32 m_uiSuccessMailCnt;
        /// <summary>
        /// Manual-reset event that Scan creates anew for each normal scan. A search thread sets it
        /// after every enqueue and once more when it ends, so a waiter wakes both for new ranges
        /// and for the end of the search.
        /// </summary>
        private ManualResetEvent m_objQOptimizationEvent;
        private Mode m_Mode;

        /// <summary>
        /// Kind of the last Scan, QUICK or NORMAL. GetMailList and processFolderParams branch on
        /// it, and Serialize stores it so a restored reader takes the same path.
        /// </summary>
        private ScanType m_objScanType;
        /// <summary>
        /// Quick-scan folders keyed by folder ID string. Each entry holds the Folder, the directory
        /// it lives in and its name on disk from descmap.pce. Scan creates it empty in quick mode;
        /// QuickScanGetFolderItems and GetAllFolders read it.
        /// </summary>
        private LeafNodeDictionary<string, FolderObject> m_objFolderList;
        /// <summary>
        /// Item lists per folder, keyed by folder ID. Each OrderedDictionary maps a mail or contact
        /// ID string to its MessageOffset or ContactOffset, in TOC record order. A folder's list is
        /// stored once, after its first full read. From then on, the list being present makes later
        /// reads of that folder reuse IDs by position instead of creating new ones.
        /// </summary>
        private LeafNodeDictionary<string, OrderedDictionary> m_objScannedFolderList;
        /// <summary>
        /// Zero-based position of the record being handled in the TOC now being read. ReadTOCFile
        /// and ReadContactTocFile reset it to -1, and it is incremented before each record, so the
        /// first record is 0. It is a single field shared by every folder read.
        /// </summary>
        private int m_iEntryIndex;
        
        #endregion

        #region Public Members

        /// <summary> 
        /// Property to Get and Set Source File Path
        /// </summary>
        public string m_strSrcFilePath
        {
            get
            {
                return this.strSrcFilePath;
            }
            // Setting this only stores the text. The helper's source path is set separately, as
            // the two-path constructor and DeSerialize do.
            set
            {
                this.strSrcFilePath = value;
            }
        }

        /// <summary> 
        /// Property to Get and Set Destination Folder Path
        /// </summary>
        public string m_strDestFolderPath
        {
            get
            {
                return this.strDestFolderPath;
            }
            set
            {
                this.strDestFolderPath = value;
            }
        }

        /// <summary> 
        /// Property to return Mail Reader GUID
        /// </summary>
        public Guid m_ReaderGuid
        {
            get
            {
                return m_MailReaderGuid;
            }
            set
            {
                m_MailReaderGuid = value;
            }
        }
        /// <summary>
        /// Event to Get Mail Box
        /// </summary>
        public event MailboxFound eGetMailbox;

        /// <summary>
        /// Event to Get Folder Details
        /// </summary>
        public event FolderFound eGetFolder;

        /// <summary>
        /// Event to Get Mail Details
        /// </summary>
        public event MailFound eGetMail;

        /// <summary>
        /// Event to Get Attachment Details
        /// </summary>
        public event AttachmentFound eGetAttachment;

        /// <summary>
        /// Event to Get Processing Percentage
        /// </summary>
        public event UpdatePercentage eGetPercentage;

        /// <summary>
        /// Event to Get the number of Emails inside a folder
        /// </summary>
        public event FolderItemsCompletion eFolderItemsCompletion;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_strkey">Security key</param>
        /// <returns>Void</returns>
        public EudoraMailAnalyser(string p_strkey)
        {
            // All three constructors set these same defaults first. The three record sizes are
            // assigned only here, so every constructor needs these lines.
            TOC_HEADER_SIZE = 104;
            MSG_ENTRY_SIZE = 218;
            CONTACT_ENTRY_SIZE = 16;
            strSrcFilePath = string.Empty;
            strDestFolderPath = string.Empty;
            m_Mode = Mode.CREATEEMLANDMETADATA;
            m_objScanType = ScanType.NORMAL;
            m_iEntryIndex = -1;
            // A null or empty key throws ArgumentNullException. Any key that is not exactly equal
            // to the fixed literal below, compared ordinally and case-sensitively, throws a plain
            // Exception, so no instance is built without it.
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }

            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_bStopProcess = false;
            // Each instance gets a new reader GUID here. The deserializing constructor omits this
            // step because DeSerialize restores the stored GUID instead.
            m_ReaderGuid = Guid.NewGuid();
            m_objHelperClass = new HelperClass();
            m_objAllMails = new Hashtable();
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_strSourcePath">Eudora File Path</param>
        /// <param name="p_strDestFolderPath">Destination Folder Path</param>
        /// <param name="p_strkey">Security key</param>
        /// <returns>Void</returns>
        public EudoraMailAnalyser(string p_strSourcePath, string p_strDestFolderPath, string p_strkey)
        {
            TOC_HEADER_SIZE = 104;
            MSG_ENTRY_SIZE = 218;
            CONTACT_ENTRY_SIZE = 16;
            strSrcFilePath = string.Empty;
            strDestFolderPath = string.Empty;
            m_Mode = Mode.CREATEEMLANDMETADATA;
            m_objScanType = ScanType.NORMAL;
            m_iEntryIndex = -1;
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }

            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_bStopProcess = false;
            m_ReaderGuid = Guid.NewGuid();
            m_objHelperClass = new HelperClass();
            // Paths are kept both in the properties and in the helper. SaveEMLFile,
            // ThreadProcSearchMails and RaiseFolderFoundEvent read the helper's copy, while the
            // quick-scan folder walk reads the properties.
            m_strSrcFilePath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;
            m_objHelperClass.SetSourceFilePath(ref p_strSourcePath);
            m_objHelperClass.SetDestinationFilePath(ref p_strDestFolderPath);
            m_objAllMails = new Hashtable();
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_objDeSerialiseParams">De Serialisation Parameters.Param is Dissolution</param>
        /// <param name="p_strkey">Security key</param>
        /// <returns>Void</returns>
        public EudoraMailAnalyser(DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
        {
            TOC_HEADER_SIZE = 104;
            MSG_ENTRY_SIZE = 218;
            CONTACT_ENTRY_SIZE = 16;
            strSrcFilePath = string.Empty;
            strDestFolderPath = string.Empty;
            m_Mode = Mode.CREATEEMLANDMETADATA;
            m_objScanType = ScanType.NORMAL;
            m_iEntryIndex = -1;
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }

            m_bStopProcess = false;
            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_objHelperClass = new HelperClass();
            // Paths from the parameters reach the helper only if they exist on disk. DeSerialize
            // reads the helper's paths back and falls back to the paths stored in the file only
            // when these were not set, so a valid path given here wins over the saved one.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath) && File.Exists(p_objDeSerialiseParams.m_strSourcePath))
            {
                m_objHelperClass.SetSourceFilePath(ref p_objDeSerialiseParams.m_strSourcePath);
            }
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath) && Directory.Exists(p_objDeSerialiseParams.m_strDestinationPath))
            {
                m_objHelperClass.SetDestinationFilePath(ref p_objDeSerialiseParams.m_strDestinationPath);
            }
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());
            // The boolean result is not examined. When the state file is empty-named, missing or
            // unreadable, the instance keeps only what was set above: the reader GUID stays at its
            // default value, and the mail table, mailbox and folder lists stay null.
            DeSerialize(p_objDeSerialiseParams);
        }
        #endregion

        #region Destructor

        /// <summary>
        /// Destructor
        /// </summary>
        /// <returns>Void</returns>
        ~EudoraMailAnalyser()
        {
            // Only drops references; nothing is closed or disposed here.
            m_objQMailObjToWrite = null;
            m_objThreadParams = null;
            m_objMailbox = null;
            m_objFolder = null;
            m_objHelperClass = null;
            m_objAllMails = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens file for processing
        /// </summary>
        /// <param name="strSourceFile">Source File Path</param>
        /// <param name="strDestinationFilePath">Destination Folder Path</param>
        /// <returns>1:Returns true if success;Otherwise returns false</returns>
        private Boolean SysOpen(string p_strSourceFile, string p_strDestinationFilePath)
        {
            // The source is opened through the helper before the destination is checked. A false
            // result for an empty or missing destination therefore still leaves the source open in
            // the helper. Exceptions from either step are logged and give false.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> SysOpen()");
            try
            {
                m_objHelperClass.OpenFile(ref p_strSourceFile);

                if (string.IsNullOrEmpty(p_strDestinationFilePath))
                {
                    m_objHelperClass.m_objLogFile.Info("Destination Folder Path does not Exists!!!");
                    return false;
                }
                if (Directory.Exists(p_strDestinationFilePath))
                {
                    m_objHelperClass.SetDestinationFilePath(ref p_strDestinationFilePath);
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Close an existing file.
        /// </summary>
        /// <param null></param>
        /// <returns>1:Returns true if success;Otherwise returns false</returns>
        private Boolean SysClose()
        {
            // An exception from the helper's close is logged and reported as false.
            Boolean bResult = false;
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> SYSCloseFile()");
            try
            {
                bResult = m_objHelperClass.CloseFile();
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Read Mail from Eudora
        /// </summary>
        /// <param name="p_bytMailData">Returns Mail data</param>
        /// <param name="p_lStartOffset">Mail start offset</param>
        /// <param name="p_lEndOffset">Mail end offset</param>
        /// <returns>1.Returns true if success;Otherwise returns false;
        ///          2.Returns byte array of mail data</returns>
        private Boolean ReadMail(out byte[] p_bytMailData, ref long p_lStartOffset, ref long p_lEndOffset)
        {
            // Returns false, with p_bytMailData null, when the file size cannot be read or is
            // negative, when a stop is requested, when both offsets lie past the file end, when
            // both are negative, or when the end is not after the start. Otherwise it reads end
            // minus start bytes from the start offset; for 100 and 250 that is 150 bytes from
            // offset 100.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> ReadMail()");
            int iByteCount = -1;
            long iFileSize = -1;
            p_bytMailData = null;

            try
            {
                iFileSize = m_objHelperClass.GetFileSize();
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }

            if (iFileSize < 0 || m_bStopProcess)
            {
                return false;
            }

            // Only the case where both offsets are past the end is rejected. A start inside the
            // file with an end beyond it goes on to ReadData.
            if (iFileSize < p_lStartOffset && iFileSize < p_lEndOffset)
            {
                return false;
            }
            if (p_lStartOffset < 0 && p_lEndOffset < 0)
            {
                return false;
            }
            if (p_lEndOffset <= p_lStartOffset)
            {
                return false;
            }
            if ((p_lEndOffset - p_lStartOffset) <= 0)
            {
                return false;
            }

            try
            {
                // Convert.ToInt32 throws OverflowException when the range exceeds Int32.MaxValue,
                // and the catch turns that into false.
                iByteCount = System.Convert.ToInt32(p_lEndOffset - p_lStartOffset);

                //Read Mail
                if (m_objHelperClass.ReadData(out p_bytMailData, ref p_lStartOffset, ref iByteCount))
                {
                    m_objHelperClass.m_objLogFile.Info(" Mail Read Successfully!!! ");
                    return true;
                }
                else
                {
                    m_objHelperClass.m_objLogFile.Info(" Mail Read Error!!! ");
                    return false;
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Get status whether IsStartFromMarkerFound
        /// </summary>
        /// <param name="p_bytMailData">Mail Content</param>
        /// <param name="p_iIndex">Index</param>
        /// <returns>1:Returns true if success;Otherwise returns false;</returns>
        private Boolean IsStartFromMarkerFound(byte[] p_bytMailData, int p_iIndex)
        {
            // Checks for the 13 bytes "From ???@??? " at p_iIndex: the first four letters in any
            // case, the rest exact. A line break must come before them unless p_iIndex is 0. For
            // "\nFrom ???@??? x", index 1 matches. "xFrom ???@??? " at index 1 does not, because
            // the byte before is neither CR nor LF.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> IsStartFromMarkerFound()");
            // Bytes p_iIndex through p_iIndex+12 must exist; a shorter tail gives false.
            if (p_iIndex + 13 <= p_bytMailData.Length)
            {
                if ((p_iIndex - 1) >= 0)
                {
                    if (p_bytMailData[p_iIndex - 1] == '\n' || p_bytMailData[p_iIndex - 1] == '\r')
                    {
                        if (p_bytMailData[p_iIndex] == 'F' || p_bytMailData[p_iIndex] == 'f')
                        {
                            if (p_bytMailData[p_iIndex + 1] == 'r' || p_bytMailData[p_iIndex + 1] == 'R')
                            {
                                if (p_bytMailData[p_iIndex + 2] == 'o' || p_bytMailData[p_iIndex + 2] == 'O')
                                {
                                    if (p_bytMailData[p_iIndex + 3] == 'm' || p_bytMailData[p_iIndex + 3] == 'M')
                                    {
                                        if (p_bytMailData[p_iIndex + 4] == ' ' && p_bytMailData[p_iIndex + 5] == '?' && p_bytMailData[p_iIndex + 6] == '?' && p_bytMailData[p_iIndex + 7] == '?' && p_bytMailData[p_iIndex + 8] == '@' && p_bytMailData[p_iIndex + 9] == '?' && p_bytMailData[p_iIndex + 10] == '?' && p_bytMailData[p_iIndex + 11] == '?' && p_bytMailData[p_iIndex + 12] == ' ')
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return false;
                }
                else
                {
                    // At the first byte of the buffer there is no earlier byte to test, so the 13
                    // bytes alone decide the match.
                    if (p_bytMailData[p_iIndex] == 'F' || p_bytMailData[p_iIndex] == 'f')
                    {
                        if (p_bytMailData[p_iIndex + 1] == 'r' || p_bytMailData[p_iIndex + 1] == 'R')
                        {
                            if (p_bytMailData[p_iIndex + 2] == 'o' || p_bytMailData[p_iIndex + 2] == 'O')
                            {
                                if (p_bytMailData[p_iIndex + 3] == 'm' || p_bytMailData[p_iIndex + 3] == 'M')
                                {
                                    if (p_bytMailData[p_iIndex + 4] == ' ' && p_bytMailData[p_iIndex + 5] == '?' && p_bytMailData[p_iIndex + 6] == '?' && p_bytMailData[p_iIndex + 7] == '?' && p_bytMailData[p_iIndex + 8] == '@' && p_bytMailData[p_iIndex + 9] == '?' && p_bytMailData[p_iIndex + 10] == '?' && p_bytMailData[p_iIndex + 11] == '?' && p_bytMailData[p_iIndex + 12] == ' ')
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the location where the attachments exist inside a mail
        /// </summary>
        /// <param name="p_bytMailData">Mail Content</param>
        /// <param name="p_objAttachmentNames">Attachment names found</param>
        /// <returns>1:Set Attachment Path to AttachmentPath;</returns>
        private void GetAttachmentsPath(ref byte[] p_bytMailData, out ArrayList p_objAttachmentNames)
        {
            // Copies every byte into a new buffer except the header lines that the two detectors
            // consume, and collects the file names they find. A detector that returns true has
            // moved i to the end of its line, and the j-- cancels the j++ below, so nothing is
            // written for that step and the next bytes close the gap. The buffer is then cut to j
            // and replaces the input; an exception sets the input to null.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> GetAttachmentsPath()");
            byte[] bytBodyDataWithoutAttachments = null;
            p_objAttachmentNames = new ArrayList();

            try
            {
                // Empty input or a pending stop leaves the data unchanged, with an empty name
                // list. A null array throws here and ends in the catch, which nulls p_bytMailData.
                if (p_bytMailData.Length <= 0 || m_bStopProcess)
                {
                    return;
                }
                // The output can only shrink, so it starts at the input length and is trimmed
                // after the loop.
                bytBodyDataWithoutAttachments = new byte[p_bytMailData.Length];
                int i = 0;
                int j = 0;
                while (i < p_bytMailData.Length)
                {

                    //Check Attachment Path Found 1
                    if (IsAttachmentPathFound1(p_bytMailData, ref i, ref p_objAttachmentNames))
                    {
                        j--;
                    }
                    //Check Attachment Path Found 2
                    else if (IsAttachmentPathFound2(p_bytMailData, ref i, ref p_objAttachmentNames))
                    {
                        j--;
                    }
                    else
                    {
                        bytBodyDataWithoutAttachments[j] = p_bytMailData[i];
                    }
                    i++;
                    j++;
                }
                //Initialise Mail Data with Mail Body only.
                Array.Resize(ref bytBodyDataWithoutAttachments, j);
                p_bytMailData = bytBodyDataWithoutAttachments;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                p_bytMailData = null;
            }
        }

        /// <summary>
        /// Matches a 15-byte "X-Attachments: " header in any letter case, then walks the rest of
        /// the line. Each piece that ends with a semicolon is added, and the semicolon and the byte
        /// after it are skipped. For "X-Attachments: a.txt; b.doc;" with CR LF, it adds "a.txt" and
        /// "b.doc"; text after the last semicolon is not added. On a header match it returns true
        /// even with no names, leaving p_iIndex on the LF so the caller's increment passes it.
        /// </summary>
        private Boolean IsAttachmentPathFound1(byte[] p_bytMailData, ref int p_iIndex, ref ArrayList p_objAttachmentPath)
        {
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> IsAttachmentPathFound1()");
            if (p_bytMailData.Length >= (p_iIndex + 15))
            {
                if (p_bytMailData[p_iIndex] == 'X' || p_bytMailData[p_iIndex] == 'x')
                {
                    if (p_bytMailData[p_iIndex + 1] == '-')
                    {
                        if (p_bytMailData[p_iIndex + 2] == 'A' || p_bytMailData[p_iIndex + 2] == 'a')
                        {
                            if (p_bytMailData[p_iIndex + 3] == 'T' || p_bytMailData[p_iIndex + 3] == 't')
                            {
                                if (p_bytMailData[p_iIndex + 4] == 'T' || p_bytMailData[p_iIndex + 4] == 't')
                                {
                                    if (p_bytMailData[p_iIndex + 5] == 'A' || p_bytMailData[p_iIndex + 5] == 'a')
                                    {
                                        if (p_bytMailData[p_iIndex + 6] == 'C' || p_bytMailData[p_iIndex + 6] == 'c')
                                        {
                                            if (p_bytMailData[p_iIndex + 7] == 'H' || p_bytMailData[p_iIndex + 7] == 'h')
                                            {
                                                if (p_bytMailData[p_iIndex + 8] == 'M' || p_bytMailData[p_iIndex + 8] == 'm')
                                                {
                                                    if (p_bytMailData[p_iIndex + 9] == 'E' || p_bytMailData[p_iIndex + 9] == 'e')
                                                    {
                                                        if (p_bytMailData[p_iIndex + 10] == 'N' || p_bytMailData[p_iIndex + 10] == 'n')
                                                        {
                                                            if (p_bytMailData[p_iIndex + 11] == 'T' || p_bytMailData[p_iIndex + 11] == 't')
                                                            {
                                                                if (p_bytMailData[p_iIndex + 12] == 'S' || p_bytMailData[p_iIndex + 12] == 's')
                                                                {
                                                                    if (p_bytMailData[p_iIndex + 13] == ':' && p_bytMailData[p_iIndex + 14] == ' ')
                                                                    {
                                                                        p_iIndex = p_iIndex + 15;
                                                                        // The walk stops at a CR or at the byte before an
                                                                        // LF, whichever comes first. A header followed at
                                                                        // once by its line break yields no names.
                                                                        if (p_bytMailData[p_iIndex] != '\r' && p_bytMailData[p_iIndex + 1] != '\n')
                                                                        {
                                                                            int initialIndex = p_iIndex;
                                                                            int finalIndex = p_iIndex;
                                                                            while (p_bytMailData[p_iIndex] != '\r' && p_bytMailData[p_iIndex + 1] != '\n')
                                                                            {
                                                                                if (p_bytMailData[p_iIndex] == ';')
                                                                                {
                                                                                    finalIndex = p_iIndex;
                                                                                    p_objAttachmentPath.Add(System.Text.Encoding.ASCII.GetString(p_bytMailData, initialIndex, finalIndex - initialIndex));
                                                                                    initialIndex = p_iIndex + 2;
                                                                                }
                                                                                p_iIndex = p_iIndex + 1;
                                                                            }
                                                                        }
                                                                        p_iIndex = p_iIndex + 1;
                                                                        return true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Matches "Attachment Converted:" (21 bytes, any case), skips the two bytes after the
        /// colon and takes the name up to a double quote or the line end. For a colon followed by
        /// space, quote, a.pdf and quote, the skipped bytes are the space and the opening quote,
        /// and "a.pdf" is added. Unlike IsAttachmentPathFound1, it returns true only when a name of
        /// at least two bytes was added. Once the header matches, p_iIndex has moved either way.
        /// </summary>
        private Boolean IsAttachmentPathFound2(byte[] p_bytMailData, ref int p_iIndex, ref ArrayList p_objAttachmentPath)
        {
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> IsAttachmentPathFound2()");
            // Count before parsing; it is compared at the end to tell whether this call added a
            // name.
            int iPathCount = p_objAttachmentPath.Count;
            if (p_bytMailData.Length >= (p_iIndex + 21))
            {
                if (p_bytMailData[p_iIndex] == 'A' || p_bytMailData[p_iIndex] == 'a')
                {
                    if (p_bytMailData[p_iIndex + 1] == 'T' || p_bytMailData[p_iIndex + 1] == 't')
                    {
                        if (p_bytMailData[p_iIndex + 2] == 'T' || p_bytMailData[p_iIndex + 2] == 't')
                        {
                            if (p_bytMailData[p_iIndex + 3] == 'A' || p_bytMailData[p_iIndex + 3] == 'a')
                            {
                                if (p_bytMailData[p_iIndex + 4] == 'C' || p_bytMailData[p_iIndex + 4] == 'c')
                                {
                                    if (p_bytMailData[p_iIndex + 5] == 'H' || p_bytMailData[p_iIndex + 5] == 'h')
                                    {
                                        if (p_bytMailData[p_iIndex + 6] == 'M' || p_bytMailData[p_iIndex + 6] == 'm')
                                        {
                                            if (p_bytMailData[p_iIndex + 7] == 'E' || p_bytMailData[p_iIndex + 7] == 'e')
                                            {
                                                if (p_bytMailData[p_iIndex + 8] == 'N' || p_bytMailData[p_iIndex + 8] == 'n')
                                                {
                                                    if (p_bytMailData[p_iIndex + 9] == 'T' || p_bytMailData[p_iIndex + 9] == 't')
                                                    {
                                                        if (p_bytMailData[p_iIndex + 10] == ' ')
                                                        {
                                                            if (p_bytMailData[p_iIndex + 11] == 'C' || p_bytMailData[p_iIndex + 11] == 'c')
                                                            {
                                                                if (p_bytMailData[p_iIndex + 12] == 'O' || p_bytMailData[p_iIndex + 12] == 'o')
                                                                {
                                                                    if (p_bytMailData[p_iIndex + 13] == 'N' || p_bytMailData[p_iIndex + 13] == 'n')
                                                                    {
                                                                        if (p_bytMailData[p_iIndex + 14] == 'V' || p_bytMailData[p_iIndex + 14] == 'v')
                                                                        {
                                                                            if (p_bytMailData[p_iIndex + 15] == 'E' || p_bytMailData[p_iIndex + 15] == 'e')
                                                                            {
                                                                                if (p_bytMailData[p_iIndex + 16] == 'R' || p_bytMailData[p_iIndex + 16] == 'r')
                                                                                {
                                                                                    if (p_bytMailData[p_iIndex + 17] == 'T' || p_bytMailData[p_iIndex + 17] == 't')
                                                                                    {
                                                                                        if (p_bytMailData[p_iIndex + 18] == 'E' || p_bytMailData[p_iIndex + 18] == 'e')
                                                                                        {
                                                                                            if (p_bytMailData[p_iIndex + 19] == 'D' || p_bytMailData[p_iIndex + 19] == 'd')
                                                                                            {
                                                                                                if ((p_bytMailData[p_iIndex + 20] == ':'))
                                                                                                {
                                                                                                    int initialIndex = -1;
                                                                                                    int finalIndex = -1;
                                                                                                    p_iIndex = p_iIndex + 23;
                                                                                                    initialIndex = p_iIndex;

                                                                                                    //Get the attachment name
                                                                                                    if (p_bytMailData[p_iIndex] != '"' && p_bytMailData[p_iIndex] != '\r' && p_bytMailData[p_iIndex + 1] != '\n')
                                                                                                    {
                                                                                                        while (p_bytMailData[p_iIndex] != '"' && (p_bytMailData[p_iIndex] != '\r' && p_bytMailData[p_iIndex + 1] != '\n'))
                                                                                                        {
                                                                                                            // finalIndex trails p_iIndex as the last byte of the
                                                                                                            // name, so the length passed below is finalIndex + 1
                                                                                                            // - initialIndex.
                                                                                                            finalIndex = p_iIndex++;
                                                                                                        }
                                                                                                        if (initialIndex < finalIndex)
                                                                                                        {
                                                                                                            p_objAttachmentPath.Add(System.Text.Encoding.ASCII.GetString(p_bytMailData, initialIndex, (finalIndex + 1) - initialIndex));
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            if (p_objAttachmentPath.Count > iPathCount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Whether Embeded Marker Found
        /// </summary>
        /// <param name="p_bytMailData">Mail data</param>
        /// <param name="p_iIndex">Index</param>
        /// <returns>1.Returns true if success;Otherwise returns false;</returns>
        private Boolean IsEmbededMarkerFound(byte[] p_bytMailData, int p_iIndex)
        {
            // Unlike the start-marker test, the line break belongs to the pattern here. Byte
            // p_iIndex must be CR or LF, followed by "embedded content" in any case, with a colon
            // at p_iIndex+17: 18 bytes in all.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> IsEmbededMarkerFound()");
            if (p_bytMailData.Length >= (p_iIndex + 17))
            {
                if (p_bytMailData[p_iIndex] == '\n' || p_bytMailData[p_iIndex] == '\r')
                {
                    if (p_bytMailData[p_iIndex + 1] == 'e' || p_bytMailData[p_iIndex + 1] == 'E')
                    {
                        if (p_bytMailData[p_iIndex + 2] == 'm' || p_bytMailData[p_iIndex + 2] == 'M')
                        {
                            if (p_bytMailData[p_iIndex + 3] == 'b' || p_bytMailData[p_iIndex + 3] == 'B')
                            {
                                if (p_bytMailData[p_iIndex + 4] == 'e' || p_bytMailData[p_iIndex + 4] == 'E')
                                {
                                    if (p_bytMailData[p_iIndex + 5] == 'd' || p_bytMailData[p_iIndex + 5] == 'D')
                                    {
                                        if (p_bytMailData[p_iIndex + 6] == 'd' || p_bytMailData[p_iIndex + 6] == 'D')
                                        {
                                            if (p_bytMailData[p_iIndex + 7] == 'e' || p_bytMailData[p_iIndex + 7] == 'E')
                                            {
                                                if (p_bytMailData[p_iIndex + 8] == 'd' || p_bytMailData[p_iIndex + 8] == 'D')
                                                {
                                                    if (p_bytMailData[p_iIndex + 9] == ' ')
                                                    {
                                                        if (p_bytMailData[p_iIndex + 10] == 'c' || p_bytMailData[p_iIndex + 10] == 'C')
                                                        {
                                                            if (p_bytMailData[p_iIndex + 11] == 'o' || p_bytMailData[p_iIndex + 11] == 'O')
                                                            {
                                                                if (p_bytMailData[p_iIndex + 12] == 'n' || p_bytMailData[p_iIndex + 12] == 'N')
                                                                {
                                                                    if (p_bytMailData[p_iIndex + 13] == 't' || p_bytMailData[p_iIndex + 13] == 'T')
                                                                    {
                                                                        if (p_bytMailData[p_iIndex + 14] == 'e' || p_bytMailData[p_iIndex + 14] == 'E')
                                                                        {
                                                                            if (p_bytMailData[p_iIndex + 15] == 'n' || p_bytMailData[p_iIndex + 15] == 'N')
                                                                            {
                                                                                if (p_bytMailData[p_iIndex + 16] == 't' || p_bytMailData[p_iIndex + 16] == 'T')
                                                                                {
                                                                                    if (p_bytMailData[p_iIndex + 17] == ':')
                                                                                    {
                                                                                        return true;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Get the embeded content-names inside a mail (if present any).
        /// </summary>
        /// <param name="p_bytMailData">Mail Content</param>
        /// <returns>1:ArrayList - Embeded contents.
        ///          2.Returns True/False</returns>
        private void GetEmbededContentNames(ref byte[] p_bytMailData, out ArrayList p_objEmbededContentNames)
        {
            // Same copy-and-skip pass as GetAttachmentsPath, but driven by GetEmbededFileNames.
            // When SaveEMLFile calls it, it runs on the buffer already stripped of attachment
            // headers. Null or empty input returns at once with the name list null rather than
            // empty, and the data left as it was.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> GetEmbededContentNames()");
            p_objEmbededContentNames = null;
            if (p_bytMailData == null)
            {
                return;
            }
            if (p_bytMailData.Length <= 0)
            {
                return;
            }
            byte[] bytBodyDataWithoutAttachments = null;
            p_objEmbededContentNames = new ArrayList();
            int j = 0;

            try
            {
                if (p_bytMailData.Length <= 0 || m_bStopProcess)
                {
                    return;
                }
                bytBodyDataWithoutAttachments = new byte[p_bytMailData.Length];
                int i = 0;

                while (i < p_bytMailData.Length)
                {
                    if (!GetEmbededFileNames(p_bytMailData, ref i, ref p_objEmbededContentNames))
                    {
                        bytBodyDataWithoutAttachments[j] = p_bytMailData[i];
                    }
                    i++;
                    j++;
                }
                //Initialise Mail Data with Mail Body only.
                Array.Resize(ref bytBodyDataWithoutAttachments, j);
                p_bytMailData = bytBodyDataWithoutAttachments;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                p_bytMailData = null;
            }
        }

        /// <summary>
        /// Get the embeded content-names inside a mail (if present any).
        /// </summary>
        /// <param name="p_bytMailData">Mail Content</param>
        /// <returns>1:ArrayList - Embeded contents.
        ///          2.Returns True/False</returns>
        private Boolean GetEmbededFileNames(byte[] p_bytMailData, ref int p_iIndex, ref ArrayList p_objEmbededContentNames)
        {
            // After a marker match, index p_iIndex+18 is the first byte after the colon, and the
            // name runs from there to the next colon or line break. Only a name ended by a colon
            // is taken; it is trimmed, and p_iIndex moves on to the line break. For CR "Embedded
            // Content: pic.jpg:ab" CR, the name is "pic.jpg". When a line break comes first it
            // returns false, though p_iIndex has already moved.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> GetEmbededFileNames()");
            if (IsEmbededMarkerFound(p_bytMailData, p_iIndex))
            {
                int iFileNameLength = 0;
                int iFileNameSPos = -1;
                p_iIndex = p_iIndex + 10 + 8;
                iFileNameSPos = p_iIndex;
                while (p_bytMailData[p_iIndex] != ':' && !(p_bytMailData[p_iIndex] == '\n' || p_bytMailData[p_iIndex] == '\r'))
                {
                    iFileNameLength++;
                    p_iIndex++;
                }
                if (p_bytMailData[p_iIndex] == ':')
                {
                    string strContentName = System.Text.Encoding.ASCII.GetString(p_bytMailData, iFileNameSPos, iFileNameLength);
                    strContentName = strContentName.Trim();
                    p_objEmbededContentNames.Add(strContentName);
                    while (!(p_bytMailData[p_iIndex] == '\n' || p_bytMailData[p_iIndex] == '\r'))
                    {
                        p_iIndex++;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the helper's attachment notification on to this reader's eGetAttachment handlers,
        /// when any are attached.
        /// </summary>
        private void m_objHelperClass_eGetAttachment(object p_obj)
        {
            if (eGetAttachment != null)
            {
                eGetAttachment(p_obj);
            }
        }

        /// <summary>
        /// Finds the first "charset=" value that runs up to a double quote on the same line. If
        /// .NET knows that encoding, the body is turned back into bytes with Encoding.Default and
        /// decoded with it. With charset=utf-8 followed by a quote, the value is "utf-8". With
        /// charset= followed straight by a quote, the match is empty and the body stays as it is.
        /// An unknown name makes GetEncoding throw; the inner catch logs it and the body is also
        /// left unchanged.
        /// </summary>
        private void getEncoding(ref string p_sBody)
        {
            System.Text.Encoding objEncode = null;
            Byte[] objBytes = null;

            try
            {

                string strPattern = "(?<=charset=).*?(?=\")";
                RegexOptions objOptions = RegexOptions.None;
                System.Text.RegularExpressions.Regex objRegEx = new System.Text.RegularExpressions.Regex(strPattern, objOptions);
                try
                {
                    foreach (System.Text.RegularExpressions.Match objMatch in objRegEx.Matches(p_sBody))
                    {
                        if (objMatch.Success)
                        {
                            if (string.IsNullOrEmpty(objMatch.Value))
                            {
                                break;
                            }
                            objEncode = System.Text.Encoding.GetEncoding(objMatch.Value);
                            break;
                        }
                    }
                }
                catch (Exception exc1)
                {
                    objEncode = null;
                    m_objHelperClass.m_objLogFile.Error("[getEncoding::Get charset] " + exc1.Message + "\n" + exc1.StackTrace);
                }

                if (objEncode != null)
                {
                    objBytes = System.Text.Encoding.Default.GetBytes(p_sBody);
                    if (objBytes != null)
                    {
                        p_sBody = objEncode.GetString(objBytes);
                    }
                }
            }
            catch (Exception exc)
            {
                m_objHelperClass.m_objLogFile.Error("[getEncoding] " + exc.Message + "\n" + exc.StackTrace);
            }
            finally
            {
                objEncode = null;
                objBytes = null;
            }
        }

        /// <summary>
        /// Re-reads one mail by ID from the offsets stored when its folder's TOC was first read.
        /// The folder ID selects the OrderedDictionary, and the mail ID string selects its
        /// MessageOffset. Null comes back when nothing was scanned or the ID is unknown; a lookup
        /// that throws is logged and also gives null.
        /// </summary>
        private Mail ProcessMail(MailID p_oMailId)
        {

            MessageOffset objMessageOffset = null;
            Mail oMailObj = null;

            try
            {
                if (m_objScannedFolderList == null)
                {
                    return null;
                }
                objMessageOffset = (MessageOffset)(m_objScannedFolderList[p_oMailId.m_objFolderID.m_strFolderID])[p_oMailId.m_strMailID];
                if (objMessageOffset == null)
                {
                    return null;
                }
                oMailObj = ReadMailFromMBX(p_oMailId, objMessageOffset.FolderPath, objMessageOffset.FolderName, objMessageOffset.MBXOffset, objMessageOffset.MSGSize);
            }
            catch (Exception exp)
            {
                m_objHelperClass.m_objLogFile.Error("[ProcessMail] " + exp.Message + "\n" + exp.StackTrace);
            }
            finally
            {
                objMessageOffset = null;
            }
            return oMailObj;
        }

        /// <summary>
        /// Save the mail object as eml file
        /// </summary>
        /// <param name="p_strDstPath">Destination Folder Path</param>
        /// <param name="p_objMailInfo">Mail Info</param>
        /// <returns>1:returns True if save is success;Else returns false</returns>
        private Boolean SaveEMLFile(ref string p_strDstPath, ref MboxMailInfo p_objMailInfo)
        {
            // Writes one mail found by a normal scan as an EML file. The mail's bytes are read
            // with a private CFile, attachment header lines and then embedded-content lines are
            // stripped while their names are collected, and the rest goes to a temporary file.
            // SaveEmlWithExternalAttachments then builds the final file, whose path replaces
            // m_strEmlPath. A stop request, an empty EML path or a missing source gives false.
            CFile objFile = null;
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> SaveEMLFile()");
            ArrayList objEmbededAttachmentNames = null;
            if (m_bStopProcess)
            {
                return false;
            }
            // An existing file at the given EML path counts as already saved and is not rewritten.
            // Otherwise the given path only acts as a gate, since the generated name replaces it
            // below.
            if (File.Exists(p_objMailInfo.m_strEmlPath))
            {
                return true;
            }
            if (string.IsNullOrEmpty(p_objMailInfo.m_strEmlPath))
            {
                return false;
            }
            string strOutlookTmpFile = string.Empty;
            string strSourceFilePath = m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSourceFilePath))
            {
                return false;
            }
            if (!File.Exists(strSourceFilePath))
            {
                return false;
            }
            // This CFile on the source is opened here and disposed in the finally, so the read
            // does not go through the file handle opened by the helper.
            objFile = new CFile(strSourceFilePath);
            if (!objFile.OpenFile())
            {
                return false;
            }
            ArrayList objAttachmentPath = null;
            Byte[] bytMBOXMsgContent = null;
            string strTempEMLFileName;

            try
            {
                // Reads m_lSize bytes from the mail's start offset. The two strip passes then run
                // in this order, so the embedded-content scan sees the buffer already shortened by
                // the attachment pass.
                if (objFile.ReadData(out bytMBOXMsgContent, (ulong)p_objMailInfo.m_lStartMailOffset, (uint)(p_objMailInfo.m_lSize)))
                {
                    string strTempEMLPath = m_objHelperClass.m_strDestinationPath + "Temp_MBOX.eml";
                    // The final name is the reader GUID followed by the start offset. For offset
                    // 4096 it ends in "_4096.eml" inside the destination folder, and it is the
                    // same for the same mail of the same reader.
                    strOutlookTmpFile = m_objHelperClass.m_strDestinationPath + m_ReaderGuid.ToString() + "_" + p_objMailInfo.m_lStartMailOffset.ToString() + ".eml";
                    GetAttachmentsPath(ref bytMBOXMsgContent, out objAttachmentPath);
                    GetEmbededContentNames(ref bytMBOXMsgContent, out objEmbededAttachmentNames);
                    // A fresh temporary name is taken on every call, so an earlier temporary file
                    // is not overwritten.
                    strTempEMLFileName = m_objHelperClass.CreateNewFileNameIfFileAlreadyExists(m_objHelperClass.m_strDestinationPath, "Temp_MBOX", ".eml");
                    System.IO.File.WriteAllBytes(strTempEMLFileName, bytMBOXMsgContent);
                    SaveEmlWithExternalAttachments(strTempEMLFileName, strOutlookTmpFile, objAttachmentPath, objEmbededAttachmentNames);
                    p_objMailInfo.m_strEmlPath = strOutlookTmpFile;
                }
                else
                {
                    m_objHelperClass.m_objLogFile.Info("Read Error!!!");
                    return false;
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Event to get attachment data.Eg-MboxHelper.LoadAttachmentData
        /// </summary>
        /// <returns>Void</returns>
        private void m_objMailManipulator_eGetAttachment(object p_obj)
        {
            // Raises eGetAttachment with the given object when a handler is attached, in the same
            // way as m_objHelperClass_eGetAttachment.
            if (eGetAttachment != null)
            {
                eGetAttachment(p_obj);
            }
        }

        /// <summary>
        /// Invokes event when folder is found
        /// </summary>
        /// <param null></param>
        /// <returns>1.Returns true on success; otherwise returns false</returns>
        private Boolean RaiseFolderFoundEvent()
        {
            // Dereferences m_objMailbox, so RaiseMailBoxFoundEvent has to run first, as Scan does.
            // Builds one folder for the whole source file, named after the file, with the mailbox
            // ID as parent. Both names come from GetNameFromSourceFilePath, so a file named Inbox
            // gives the folder path Inbox\Inbox.
            string strFilePath = m_objHelperClass.GetSourceFilePath();

            if (string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }

            if (!File.Exists(strFilePath))
            {
                return false;
            }

            string strFileName = m_objHelperClass.GetNameFromSourceFilePath();
            if (string.IsNullOrEmpty(strFileName))
            {
                return false;
            }

            m_objFolder = new Folder();
            m_objFolder.m_objFolderID = new FolderID();
            m_objFolder.m_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;

            // The folder ID is a fresh GUID on each call, so a second normal scan raises the same
            // file under a different folder ID.
            m_objFolder.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
            m_objFolder.m_strFolderName = strFileName;

            m_objFolder.m_folderPath = m_objMailbox.m_strMailboxName + "\\" + strFileName;
            m_objFolder.m_strMailboxName = m_objMailbox.m_strMailboxName;
            m_objFolder.m_FolderType = FolderType.FOLDER_MBOX;
            m_objFolder.m_parentFolderID = m_objMailbox.m_objMailboxID.m_strMailboxID.ToString();
            if (eGetFolder != null)
            {
                eGetFolder(m_objFolder);
            }
            return true;
        }

        /// <summary>
        /// Invokes event when mailbox is found
        /// </summary>
        /// <param null></param>
        /// <returns>1.Returns true on success; otherwise returns false</returns>
        private Boolean RaiseMailBoxFoundEvent()
        {
            // Creates a new mailbox named after the source file, with this reader's GUID and a
            // fresh mailbox GUID, replacing any mailbox from an earlier scan. It returns false
            // without raising anything when the source path is empty, missing or yields no name.
            string strFilePath = m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }

            if (!File.Exists(strFilePath))
            {
                return false;
            }

            string strFileName = m_objHelperClass.GetNameFromSourceFilePath();
            if (string.IsNullOrEmpty(strFileName))
            {
                return false;
            }

            m_objMailbox = new Mailbox();
            m_objMailbox.m_objMailboxID = new MailboxID();

            m_objMailbox.m_objMailboxID.m_strReaderID = m_ReaderGuid.ToString();
            m_objMailbox.m_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
            m_objMailbox.m_strMailboxName = strFileName;
            if (eGetMailbox != null)
            {
                eGetMailbox(m_objMailbox);
            }
            return true;
        }

        /// <summary>
        /// Check whether all threads 
        /// </summary>
        /// <param></param>
        /// <returns>Bool</returns>
        private Boolean AllThreadsCompleted()
        {
            // Polls each done event with a zero timeout, so it never blocks. It returns true only
            // when every event is set, and false for an empty array, because the loop then never
            // runs.
            Boolean bIsComplete = false;
            for (int i = 0; i < m_objThreadParams.Length; i++)
            {
                if (!m_objThreadParams[i].m_doneEvent.WaitOne(0, false))
                {
                    bIsComplete = false;
                    break;
                }
                else
                {
                    bIsComplete = true;
                }
            }
            return bIsComplete;
        }

        /// <summary>
        /// Thread proc to search mails in a file chunk
        /// </summary>
        /// <param name="p_objThreadParams">Thread Params</param>
        /// <returns>Void</returns>
        private void ThreadProcSearchMails(object p_objThreadParams)
        {
            // Finds mail boundaries for the byte range [m_lStartChunk, m_lEndChunk). A mail opens
            // at the first marker at or after the range start. Each later marker at least 40 bytes
            // past that start closes it at the marker's offset minus one and opens the next mail
            // at the marker. Markers at 1000 and 5000 give start 1000, end 4999 and size 3999. A
            // mail still open at the range end is followed past it, so each mail is queued by the
            // thread whose range holds its start.
            ThreadParams tParams = (ThreadParams)p_objThreadParams;
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> ThreadProcSearchMails()");
            CFile objFile = null;
            long i = tParams.m_lStartChunk;
            byte[] bufToRead = null;
            // One read asks for 1 MB; the inner loops go by bufToRead.Length rather than this
            // size.
            int iBytesToRead = (1024 * 1024);//1MB
            Boolean bStartMailOffsetFoundOnce = false;
            Boolean bEndMailOffsetFoundOnce = false;
            long lStartMailOffset = -1;
            long lEndMailOffset = -1;
            string strFileName = string.Empty;
            MboxMailInfo objMailInfo = null;
            try
            {
                // Each search thread opens its own CFile, so concurrent reads do not share one
                // file handle or position.
                objFile = new CFile(m_objHelperClass.GetSourceFilePath());
                if (!objFile.OpenFile())
                {
                    return;
                }
                // Main pass: runs while a full 13-byte marker could still start inside the range.
                while (i + 13 <= tParams.m_lEndChunk && !m_bStopProcess)
                {
                    // Every read after the first steps back 12 bytes, and the inner loop stops 12
                    // bytes short of the buffer end and adds them back. Consecutive reads
                    // therefore overlap by 12 bytes, and a 13-byte marker split across two reads
                    // is still tested whole. From offset 0 with a full 1,048,576-byte read,
                    // positions 0 to 1,048,563 are tested and the next read starts at 1,048,564.
                    if (i - 12 > 0)//Add 12bytes to previous sweep
                    {
                        i = i - 12;
                    }
                    if (objFile.ReadData(out bufToRead, (ulong)i, (uint)iBytesToRead))
                    {
                        for (int j = 0; j < bufToRead.Length; j++)
                        {
                            if ((j + 12) >= bufToRead.Length || m_bStopProcess)
                            {
                                i = i + 12;//Subtract 12bytes
                                break;
                            }
                            // While a mail is open, each marker is a possible end. One less than
                            // 40 bytes after the start is ignored and the open mail goes on, so
                            // with a start at 1000 a marker at 1030 does not split it.
                            if (bStartMailOffsetFoundOnce && !bEndMailOffsetFoundOnce && lEndMailOffset == -1)
                            {
                                if (IsStartFromMarkerFound(bufToRead, j))
                                {
                                    if (i - 1 - lStartMailOffset > 38)//Mail Size is > 38
                                    {
                                        lEndMailOffset = i - 1;
                                        if (lStartMailOffset < lEndMailOffset)
                                        {
                                            objMailInfo = new MboxMailInfo();
                                            objMailInfo.m_lStartMailOffset = lStartMailOffset;
                                            objMailInfo.m_lEndMailOffset = lEndMailOffset;
                                            objMailInfo.m_lSize = lEndMailOffset - lStartMailOffset;
                                            m_objQMailObjToWrite.Enqueue(objMailInfo);
                                            // Signalled after every enqueue, so whatever waits on
                                            // the event sees each new range.
                                            m_objQOptimizationEvent.Set();
                                            lStartMailOffset = lEndMailOffset + 1;
                                            lEndMailOffset = -1;
                                            bStartMailOffsetFoundOnce = lStartMailOffset < tParams.m_lEndChunk;//A mail starting past the chunk is the next thread's
                                            bEndMailOffsetFoundOnce = false;
                                        }
                                        else
                                        {
                                            m_objHelperClass.m_objLogFile.Info("Mail Start and End Finding Error!!!");
                                        }
                                    }
                                }
                            }
                            //If Mail Marker is detected in the chunk.
                            else if (!bStartMailOffsetFoundOnce && i >= tParams.m_lStartChunk && i < tParams.m_lEndChunk && IsStartFromMarkerFound(bufToRead, j))
                            {
                                // Reached only for a marker inside [m_lStartChunk, m_lEndChunk).
                                // Markers in the 12 bytes that a first read takes before the range
                                // start, or at or past the range end, cannot open a mail here and
                                // are left to the neighbouring thread.
                                lStartMailOffset = i;
                                bStartMailOffsetFoundOnce = true;
                                bEndMailOffsetFoundOnce = false;
                                lEndMailOffset = -1;
                            }
                            i++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                //Check Left Over Bytes To Find Mail
                if (lStartMailOffset >= 0 && lStartMailOffset < tParams.m_lTotalFileSize && lEndMailOffset == -1)
                {
                    // Leftover pass: entered only while a mail opened in this range has no end
                    // yet. It rescans from that mail's start toward the file end until a closing
                    // marker moves the next start to or past m_lEndChunk.
                    if (bStartMailOffsetFoundOnce)
                    {
                        i = lStartMailOffset;
                        bEndMailOffsetFoundOnce = false;
                        Boolean bFilechunkOver = false;
                        // Same 12-byte overlap and 40-byte minimum as the main pass, but bounded
                        // by the file size instead of the range end.
                        while (i + 13 <= tParams.m_lTotalFileSize && !m_bStopProcess && !bFilechunkOver)
                        {
                            if (i - 12 > 0)//Add 12bytes to previous sweep
                            {
                                i = i - 12;
                            }
                            if (objFile.ReadData(out bufToRead, (ulong)i, (uint)iBytesToRead))
                            {
                                for (int j = 0; j < bufToRead.Length; j++)
                                {
                                    if ((j + 12) >= bufToRead.Length || m_bStopProcess)
                                    {
                                        i = i + 12;//Subtract 12bytes
                                        break;
                                    }
                                    if (bStartMailOffsetFoundOnce && !bEndMailOffsetFoundOnce && lEndMailOffset == -1)
                                    {
                                        if (IsStartFromMarkerFound(bufToRead, j))
                                        {
                                            if (i - 1 - lStartMailOffset > 38)//Mail Size is > 38
                                            {
                                                lEndMailOffset = i - 1;
                                                if (lStartMailOffset < lEndMailOffset)
                                                {
                                                    objMailInfo = new MboxMailInfo();
                                                    objMailInfo.m_lStartMailOffset = lStartMailOffset;
                                                    objMailInfo.m_lEndMailOffset = lEndMailOffset;
                                                    objMailInfo.m_lSize = lEndMailOffset - lStartMailOffset;
                                                    m_objQMailObjToWrite.Enqueue(objMailInfo);
                                                    m_objQOptimizationEvent.Set();
                                                    lStartMailOffset = lEndMailOffset + 1;
                                                    lEndMailOffset = -1;
                                                    bStartMailOffsetFoundOnce = true;
                                                    bFilechunkOver = lStartMailOffset >= tParams.m_lEndChunk;//The next thread's mails start here
                                                    // Setting the end flag together with bFilechunkOver
                                                    // stops matching in the current buffer as well as
                                                    // ending the outer loop.
                                                    bEndMailOffsetFoundOnce = bFilechunkOver;
                                                }
                                                else
                                                {
                                                    m_objHelperClass.m_objLogFile.Info("Mail Start and End Finding Error!!!");
                                                }
                                            }
                                        }
                                    }
                                    else if (!bStartMailOffsetFoundOnce && IsStartFromMarkerFound(bufToRead, j))
                                    {
                                        lStartMailOffset = i;
                                        bStartMailOffsetFoundOnce = true;
                                        bEndMailOffsetFoundOnce = false;
                                        lEndMailOffset = -1;
                                    }
                                    i++;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // No closing marker was found before the file end, so the open mail runs
                        // to the end of the file. For a 10,000-byte file and a start at 9,000, the
                        // range is 9,000 to 10,000 with size 1,000; a tail of 38 bytes or fewer is
                        // dropped.
                        if (lStartMailOffset < tParams.m_lTotalFileSize && !bFilechunkOver)
                        {
                            objMailInfo = new MboxMailInfo();
                            objMailInfo.m_lStartMailOffset = lStartMailOffset;
                            objMailInfo.m_lEndMailOffset = tParams.m_lTotalFileSize;
                            objMailInfo.m_lSize = tParams.m_lTotalFileSize - lStartMailOffset;
                            if ((tParams.m_lTotalFileSize - lStartMailOffset) > 38)//File Size is > 38
                            {
                                m_objQMailObjToWrite.Enqueue(objMailInfo);
                                m_objQOptimizationEvent.Set();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Dispose();
                }
                // Set in the finally, so it also runs when the file cannot be opened or an
                // exception occurs, and Scan's WaitOne on this event returns. The extra Set wakes
                // anything waiting on the queue event for the end of this search.
                tParams.m_doneEvent.Set();
                m_objQOptimizationEvent.Set();
            }
        }

        /// <summary>
        /// Resets the value of count variable to 0
        /// </summary>
        /// <param></param>
        /// <returns>void</returns>
        private void ResetCountVariables()
        {
            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
        }


        #endregion

        #region Eudora overriden public methods

        /// <summary>
        /// Reset members
        /// </summary>
        /// <param></param>
        /// <returns>Void</returns>
        public void Reset()
        {
            // Clears only the stop flag; counters, lists and the mailbox from an earlier scan are
            // kept.
            m_bStopProcess = false;
        }

        /// <summary>
        /// Method to find folders from descmap.pce
        /// </summary>
        /// <param p_sSourceFile>path to Eudora Folder</param> 
        private void FindEudoraFolders(string p_sFilePath, string p_oParentFolderId, string p_sParentFolderPath)
        {
            // Reads descmap.pce in p_sFilePath line by line and splits each line on commas: field
            // 0 is the folder name, field 1 the name on disk. Each line becomes a folder with a
            // new GUID ID under p_oParentFolderId. It is stored in m_objFolderList with the
            // directory and field 1, and raised through eGetFolder. When field 1 contains "fol" in
            // any case, it is walked the same way as a subdirectory. A line with fewer than two
            // fields throws, and the catch ends reading of that descmap.pce.
            StreamReader oStreamReader = null;
            String sLine = null;
            String[] sData = null;
            Folder objFolder = null;
            FolderID oFolderId = null;
            string sFolderId = null;
            string sTempPath = null;
            string strSubFolderPath = null;

            try
            {
                if (!Directory.Exists(p_sFilePath))
                {
                    return;
                }

                if (!File.Exists(Path.Combine(p_sFilePath, "descmap.pce")))
                {
                    return;
                }
                oStreamReader = new StreamReader(Path.Combine(p_sFilePath, "descmap.pce"));
                while ((sLine = oStreamReader.ReadLine()) != null)
                {
                    sData = sLine.Split(',');
                    sFolderId = Guid.NewGuid().ToString();
                    oFolderId = new FolderID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, sFolderId);
                    objFolder = new Folder(oFolderId, m_objMailbox.m_strMailboxName, p_oParentFolderId, sData[0]);
                    objFolder.m_FolderType = FolderType.FOLDER_EUDORA;
                    // Paths are built from the parent's relative path. At the top level the parent
                    // is null, so "\In" becomes "In", and a child "Sub" then gives "In\Sub". The
                    // stored folder path wraps this as two backslashes, the mailbox name, the
                    // relative path and a trailing backslash; for a mailbox named M that is
                    // \\M\In\Sub\.
                    sTempPath = p_sParentFolderPath + "\\" + sData[0];
                    if (sTempPath.StartsWith(@"\"))
                    {
                        // Only the top level starts with a backslash, because a null parent
                        // concatenates as empty; the Replace removes it.
                        sTempPath = sTempPath.Replace(@"\", "");
                    }
                    strSubFolderPath = sTempPath;
                    sTempPath = @"\\" + m_objMailbox.m_strMailboxName + @"\" + sTempPath + @"\";
                    objFolder.m_folderPath = sTempPath;


                    FolderObject objFolderObject = new FolderObject(objFolder, p_sFilePath, sData[1]);
                    m_objFolderList.Add(oFolderId.m_strFolderID, objFolderObject);

                    if (eGetFolder != null)
                    {
                        eGetFolder(objFolder);
                    }

                    //Recurse.
                    if (sData[1].ToLower().Contains("fol"))
                    {
                        FindEudoraFolders(Path.Combine(p_sFilePath, sData[1]), oFolderId.m_strFolderID, strSubFolderPath);
                    }
                }
            }
            catch (Exception exc)
            {
                m_objHelperClass.m_objLogFile.Error(" [GetFolderList()] " + exc.Message + "\n" + exc.StackTrace);
            }
            finally
            {
                oStreamReader = null;
            }
        }

        /// <summary>
        /// Adds a fixed-name root folder for nickname files directly under the mailbox, then one
        /// child folder per *.toc file in the Nickname subdirectory, named after the file without
        /// its extension. All are marked FOLDER_EUDORA_NICK, which QuickScanGetFolderItems uses to
        /// read them as contacts instead of mails. The stop flag is checked between files.
        /// </summary>
        private void getContactFolder()
        {
            Folder objContactFolder = null;
            Folder objFolder = null;
            FolderID oFolderId = null;
            String sFolderId = null;
            String sTempPath = null;
            FolderObject objFolderObject = null;
            string strKeyPath = null;
            try
            {
                sFolderId = Guid.NewGuid().ToString();
                oFolderId = new FolderID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, sFolderId);
                objContactFolder = new Folder(oFolderId, m_objMailbox.m_strMailboxName, m_objMailbox.m_objMailboxID.m_strMailboxID, "Eudora Nicknames");
                sTempPath = "Eudora Nicknames";
                sTempPath = @"\\" + m_objMailbox.m_strMailboxName + @"\" + sTempPath + @"\";
                objContactFolder.m_folderPath = sTempPath;
                objContactFolder.m_FolderType = FolderType.FOLDER_EUDORA_NICK;
                // The root keeps the source directory and no file name. ReadContactTocFile maps
                // the root's name to NNdbase.TOC in that directory, while each child uses its own
                // name plus .TOC in the Nickname directory.
                objFolderObject = new FolderObject(objContactFolder, m_strSrcFilePath, null);
                m_objFolderList.Add(oFolderId.m_strFolderID, objFolderObject);
                if (eGetFolder != null)
                {
                    eGetFolder(objContactFolder);
                }
                strKeyPath = Path.Combine(m_strSrcFilePath, "Nickname");
                if (Directory.Exists(strKeyPath))
                {
                    string[] strFileNameArray = Directory.GetFiles(strKeyPath, "*.toc");
                    foreach (string strFileName in strFileNameArray)
                    {
                        if (m_bStopProcess)
                        {
                            break;
                        }
                        sFolderId = null;
                        sFolderId = Guid.NewGuid().ToString();
                        oFolderId = new FolderID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, sFolderId);
                        objFolder = new Folder(oFolderId, m_objMailbox.m_strMailboxName, objContactFolder.m_objFolderID.m_strFolderID, Path.GetFileNameWithoutExtension(strFileName));
                        sTempPath = null;
                        sTempPath = "Eudora Nicknames" + "\\" + Path.GetFileNameWithoutExtension(strFileName);
                        sTempPath = @"\\" + m_objMailbox.m_strMailboxName + @"\" + sTempPath + @"\";
                        objFolder.m_folderPath = sTempPath;
                        objFolder.m_FolderType = FolderType.FOLDER_EUDORA_NICK;
                        objFolderObject = null;
                        objFolderObject = new FolderObject(objFolder, strKeyPath, null);
                        m_objFolderList.Add(oFolderId.m_strFolderID, objFolderObject);
                        if (eGetFolder != null)
                        {
                            eGetFolder(objFolder);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                m_objHelperClass.m_objLogFile.Error(" [GetFolderList()] " + exc.Message + "\n" + exc.StackTrace);
            }
            finally
            {
                objContactFolder = null;
                objFolder = null;
                oFolderId = null;
                sFolderId = null;
                sTempPath = null;
                objFolderObject = null;
                strKeyPath = null;
            }
        }

        /// <summary>
        /// Method to search folder inside Eudora
        /// </summary>
        /// <returns>Void</returns>
        private Boolean GetFolderList()
        {
            //Raise Folder Event
            try
            {
                // Needs the source path to be a directory that holds descmap.pce. Mail folders are
                // raised first and the contact folders after them.
                if (!Directory.Exists(m_strSrcFilePath))
                {
                    return false;
                }
                if (!File.Exists(Path.Combine(m_strSrcFilePath, "descmap.pce")))
                {
                    return false;
                }
                FindEudoraFolders(m_strSrcFilePath, m_objMailbox.m_objMailboxID.m_strMailboxID, null);
                getContactFolder();
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(" [GetFolderList()] " + ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the mailbox for a quick scan and raises the mailbox event.
        /// </summary>
        /// <returns>True</returns>
        private Boolean QuickScanMailbox()
        {
            // Creates a fresh mailbox with a fixed name and a new mailbox GUID, so IDs from an
            // earlier quick scan refer to a different mailbox ID.
            m_objMailbox = new Mailbox();
            m_objMailbox.m_objMailboxID = new MailboxID();

            m_objMailbox.m_objMailboxID.m_strReaderID = m_ReaderGuid.ToString();
            m_objMailbox.m_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
            m_objMailbox.m_strMailboxName = "Eudora";
            if (eGetMailbox != null)
            {
                eGetMailbox(m_objMailbox);
            }
            return true;
        }

        /// <summary>
        /// Scan a Mail container for items (Folder and Mail Items)
        /// </summary>
        /// <param name="p_objScanParams">Scan parameters</param>
        /// <returns>OK if the Scan functionality is success</returns>
        private Boolean QuickScan(ScanParams p_objScanParams)
        {
            // Returns false only when one of the two steps does; an exception is ignored and still
            // gives true. The scan parameters are not read here.
            try
            {
                if (!QuickScanMailbox())
                {
                    return false;
                }
                if (!GetFolderList())
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Scan a Mail container for items (Folder and Mail Items)
        /// </summary>
        /// <param name="p_objScanParams">Scan parameters; ScanType.NORMAL or ScanType.QUICK</param>
        /// <returns>OK on successful completion</returns>
        public Boolean Scan(ScanParams p_objScanParams)
        {
            // Records the scan type and mode, then takes one of two paths. QUICK creates empty
            // folder lists and only raises the mailbox and folders. Otherwise the mailbox and one
            // folder are raised for the source file, and the file is split into equal ranges for
            // the pool. A second work item runs ThreadProcWriteAllMailsInQ, and the call blocks
            // until every search thread, then that work item, has set its done event. Only then is
            // 100 percent reported.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> Scan()");
            m_objScanType = p_objScanParams.m_objScanType;
            Mode objScanMode = p_objScanParams.m_objMode;
            m_Mode = p_objScanParams.m_objMode;
            if (p_objScanParams.m_objScanType.Equals(ScanType.QUICK))
            {
                m_objFolderList = new LeafNodeDictionary<string, FolderObject>();
                m_objScannedFolderList = new LeafNodeDictionary<string, OrderedDictionary>();
                return QuickScan(p_objScanParams);
            }
            if (!RaiseMailBoxFoundEvent())
            {
                return false;
            }

            if (!RaiseFolderFoundEvent())
            {
                return false;
            }
            // A size of zero or less ends the normal scan with false, after the mailbox and folder
            // events have already been raised.
            long iFileSize = m_objHelperClass.GetFileSize();

            if (iFileSize <= 0)
            {
                return false;
            }

            // A thread count of zero or less falls back to one, and a file of 1 MB or less is
            // always searched by a single thread.
            if (p_objScanParams.m_iNumOfThreadsInPool <= 0)
            {
                p_objScanParams.m_iNumOfThreadsInPool = 1;
            }

            //Minimum file size of 1MB is a must to enable multithreaded search
            if ((1024 * 1024) >= iFileSize)
            {
                p_objScanParams.m_iNumOfThreadsInPool = 1;
            }
            m_objQOptimizationEvent = new ManualResetEvent(false);
            try
            {
                // Integer division: 10,000,003 bytes over 4 threads gives ranges of 2,500,000
                // starting at 0, 2,500,000, 5,000,000 and 7,500,000. The last 3 bytes lie in no
                // range and are reached only by a leftover pass that follows an open mail to the
                // file end.
                long sectionSize = iFileSize / p_objScanParams.m_iNumOfThreadsInPool;
                long startChunk = 0;
                m_objThreadParams = new ThreadParams[p_objScanParams.m_iNumOfThreadsInPool];
                for (int i = 0; i < p_objScanParams.m_iNumOfThreadsInPool; i++)
                {
                    m_objThreadParams[i] = new ThreadParams();
                    m_objThreadParams[i].m_iThreadContext = i;
                    m_objThreadParams[i].m_lTotalFileSize = iFileSize;
                    m_objThreadParams[i].m_lStartChunk = startChunk;
                    m_objThreadParams[i].m_lEndChunk = startChunk + sectionSize;
                    m_objThreadParams[i].m_doneEvent = new ManualResetEvent(false);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSearchMails), m_objThreadParams[i]);
                    startChunk = startChunk + sectionSize;
                }
                // The extra work item has its own done event, which is waited on after all the
                // search threads.
                ThreadParams objThreadParams = new ThreadParams();
                objThreadParams.m_doneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcWriteAllMailsInQ), objThreadParams);
                foreach (ThreadParams iParams in m_objThreadParams)
                {
                    // WaitOne without a timeout: Scan blocks until each ThreadProcSearchMails
                    // reaches its finally block.
                    iParams.m_doneEvent.WaitOne();
                }
                objThreadParams.m_doneEvent.WaitOne();
                if (eGetPercentage != null)
                {
                    eGetPercentage(100);
                }
                return true;
            }
            catch (Exception ex1)
            {
                m_objHelperClass.m_objLogFile.Error(ex1.Message + "\n" + ex1.StackTrace);
                return false;
            }
            finally
            {
                // Runs for every exit from this try block; the quick path and the early returns
                // above it are not covered.
                GC.Collect();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns reader GUID
        /// </summary>
        /// <param null></param>
        /// <returns>Reader Guid</returns>
        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        /// <summary>
        /// Sets the status of process flag 
        /// </summary>
        /// <param name></param>
        /// <returns>Void</returns>
        public void SetProcessFlag(Boolean p_bStopProcess)
        {
            // Unlike StopProcess, this can also clear the flag.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> SetProcessFlag()");
            m_bStopProcess = p_bStopProcess;
        }

        /// <summary>
        /// Stops copy
        /// </summary>
        /// <param null></param>
        /// <returns>1.Returns true if success;Otherwise returns false;</returns>
        public Boolean StopProcess()
        {
            // Returns true only for the call that changes the flag from false to true; a repeat
            // call returns false.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> StopProcess()");
            if (m_bStopProcess == true)
            {
                return false;
            }
            m_bStopProcess = true;
            return true;
        }

        /// <summary>
        /// Get the mail list from the Reader
        /// </summary>
        /// <param name="p_objMailIds">Mail Id List</param>
        /// <returns>1:Returns true if success;Otherwise returns false;</returns>
        public System.UInt32 GetMailList(MailID[] p_objMailIds)
        {
            // In a quick scan, each ID is read at once on the calling thread through GetMail. It
            // counts only when a mail came back and an eGetMail handler is attached. Otherwise the
            // IDs go to ThreadProcGetMailList on a dedicated thread. The call blocks on that
            // thread's done event, then returns m_uiSuccessMailCnt, which was first reset to 0.
            UInt32 iSuccessCount = 0;
            ResetCountVariables();

            //Type Cast To Mail Items
            if (m_objScanType.Equals(ScanType.QUICK))
            {
                foreach (MailID objMailId in p_objMailIds)
                {
                    Mail objMail = GetMail(objMailId);
                    if (objMail != null && eGetMail != null)
                    {
                        iSuccessCount++;
                        eGetMail(objMail);
                    }
                }
                return iSuccessCount;
            }

            GetMailListParams objGetMailListParams = new GetMailListParams();
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetMailListParams.m_objThreadParam = objThreadParam;
            objGetMailListParams.m_objMailIds = new MailID[p_objMailIds.Length];
            // A copy of the ID array, so later changes the caller makes to its own array do not
            // reach the worker thread.
            p_objMailIds.CopyTo(objGetMailListParams.m_objMailIds, 0);
            Thread objThread = new Thread(new ParameterizedThreadStart(ThreadProcGetMailList));
            objThread.Start(objGetMailListParams);
            objThreadParam.m_doneEvent.WaitOne();
            return m_uiSuccessMailCnt;
        }

        /// <summary>
        /// ProcessMessageEntry Method parses each mail entry.
        /// </summary>
        /// <param name="p_oData"></param>
        /// <returns></returns>
        private void MessageEntry(byte[] p_oData, FolderID p_objFolderId, string p_sFolderPath, string p_sFolderName, ref OrderedDictionary p_oMailList)
        {
            // Turns one 218-byte TOC record into a MSGEntry and picks the mail's ID. It reads the
            // mail at the record's MBXOffset and MSGSize, counts it and raises eGetMail. On a
            // folder's first read, a new GUID ID is made and its MessageOffset is added to
            // p_oMailList. Once the folder's list is stored, record m_iEntryIndex takes the ID
            // held at that position, so the n-th record keeps the ID it got on the first read.
            MSGEntry oMsgEntry;
            Mail objMailObj = null;
            MailID mailId = null;
            string strMailId = null;
            MessageOffset objOffset = null;
            try
            {
                //Getting MSG ENTRY.
                GCHandle handle = GCHandle.Alloc(p_oData, GCHandleType.Pinned);
                // The buffer is pinned only while PtrToStructure copies the fields into a new
                // boxed struct, so the pin is freed right after.
                Object intu = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MSGEntry));
                handle.Free();
                oMsgEntry = (MSGEntry)intu;

                //Processing Mail Contents.
                objMailObj = new Mail();

                if (m_objScannedFolderList.ContainsKey(p_objFolderId.m_strFolderID))
                {
                    // Positional lookup into the stored OrderedDictionary. An index past its count
                    // throws, and the catch skips this record without raising an event.
                    MessageOffset tempOffset = (MessageOffset)(m_objScannedFolderList[p_objFolderId.m_strFolderID])[m_iEntryIndex];
                    mailId = tempOffset.mailId;
                }
                else
                {
                    strMailId = Guid.NewGuid().ToString();
                    mailId = new MailID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, p_objFolderId.m_strFolderID, strMailId);
                }
                objMailObj = ReadMailFromMBX(mailId, p_sFolderPath, p_sFolderName, oMsgEntry.MBXOffset, oMsgEntry.MSGSize);
                objOffset = new MessageOffset(mailId, oMsgEntry.MBXOffset, oMsgEntry.MSGSize, p_sFolderPath, p_sFolderName);
                if (!m_objScannedFolderList.ContainsKey(p_objFolderId.m_strFolderID))
                    p_oMailList.Add(mailId.m_strMailID, objOffset);

                //Event to send mai to users.
                m_uiSuccessMailCnt++;
                // The counter grows for each record that reaches this point, whether or not a
                // handler is attached.
                if (eGetMail != null)
                {
                    eGetMail(objMailObj);
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ReadTOCFile] " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                objMailObj = null;
                mailId = null;
                strMailId = null;
                objOffset = null;
            }
        }

        /// <summary>
        /// ProcessEntry Method parses byte data read from toc file .
        /// </summary>
        /// <param name="p_oData"></param>
        /// <param name="p_iNumEntry"></param>
        /// <param name="p_objFolderId"></param>
        /// <param name="p_sFolderPath"></param>
        /// <param name="p_sFileName"></param>
        /// 
        private void ProcessEntry(byte[] p_oData, int p_iNumEntry, FolderID p_objFolderId, string p_sFolderPath, string p_sFolderName, ref OrderedDictionary p_oMailList)
        {
            // Cuts p_iNumEntry consecutive records from p_oData, record i starting at i times 218,
            // so three records start at 0, 218 and 436. m_iEntryIndex advances before each record,
            // which keeps it equal to the record's position in the whole TOC across both calls
            // that ReadTOCFile makes. A stop request ends the loop between records.
            byte[] oMsgEntryData = null;
            int iStartByte = 0;

            try
            {
                for (int i = 0; i < p_iNumEntry; i++)
                {
                    if (m_bStopProcess)
                    {
                        break;
                    }

                    m_iEntryIndex++;
                    oMsgEntryData = new byte[MSG_ENTRY_SIZE];
                    Array.Copy(p_oData, iStartByte, oMsgEntryData, 0, MSG_ENTRY_SIZE);
                    // The copied bytes are zeroed in the caller's buffer once they have been
                    // copied.
                    Array.Clear(p_oData, iStartByte, MSG_ENTRY_SIZE);
                    iStartByte = iStartByte + MSG_ENTRY_SIZE;
                    MessageEntry(oMsgEntryData, p_objFolderId, p_sFolderPath, p_sFolderName, ref p_oMailList);
                    oMsgEntryData = null;
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ReadTOCFile] " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                oMsgEntryData = null;
            }
        }

        /// <summary>
        /// ReadTOCFile processes reads the data  from toc filled sets a thread proc  .
        /// </summary>
        /// <param name="p_objFolderId"></param>
        /// <param name="p_sFolderPath"></param>
        /// <param name="p_sFileName"></param>
        /// <returns>Void</returns>
        /// 
        private void ReadTOCFile(FolderID p_objFolderId, string p_sFolderPath, string p_sFolderName)
        {
            // Reads a folder's TOC: a 104-byte header whose NumMsgs gives the record count, then
            // the records in two reads, first NumMsgs/2 records and then the rest of the file.
            // With 5 messages and a 1,194-byte file, the first read takes 436 bytes at offset 104
            // and the second 654 bytes at 540: 2 and 3 records. The folder's mail list is stored
            // only on its first read, and a missing TOC file returns quietly.
            CFile objFile = null;
            byte[] pbData = null;
            FileInfo objFileInfo = null;
            int iOffset = 0;
            string strTocFileName = null;
            string strTocPath = null;
            OrderedDictionary mailList = null;
            try
            {
                m_iEntryIndex = -1;
                // Contains and Replace are case-sensitive. "In.mbx" looks for "In.TOC", while any
                // other name, such as one ending in .MBX, is used unchanged as the TOC file name.
                if (p_sFolderName.Contains(".mbx"))
                {
                    strTocFileName = p_sFolderName.Replace(".mbx", ".TOC");
                }
                else
                {
                    strTocFileName = p_sFolderName;
                }

                strTocPath = Path.Combine(p_sFolderPath, strTocFileName);
                if (!File.Exists(strTocPath))
                {
                    return;
                }

                objFile = new CFile(strTocPath);
                objFileInfo = new FileInfo(strTocPath);
                if (!objFile.OpenFile())
                {
                    return;
                }
                objFile.ReadData(out pbData, (ulong)iOffset, (uint)TOC_HEADER_SIZE);
                iOffset += TOC_HEADER_SIZE;
                GCHandle handle = GCHandle.Alloc(pbData, GCHandleType.Pinned);
                Object intu = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(TocFileHeader));
                handle.Free();
                pbData = null;
                TocFileHeader objTocHeader = (TocFileHeader)intu;
                mailList = new OrderedDictionary();
                // A header count of zero or less reads no records, but an empty list is still
                // stored for the folder.
                if (objTocHeader.NumMsgs > 0)
                {
                    int iContentLength = (int)objFileInfo.Length - TOC_HEADER_SIZE;
                    int iNumberSweep = (objTocHeader.NumMsgs / 2);
                    int iSweepSize = (iNumberSweep * MSG_ENTRY_SIZE);
                    objFile.ReadData(out pbData, (ulong)iOffset, (uint)iSweepSize);
                    ProcessEntry(pbData, iNumberSweep, p_objFolderId, p_sFolderPath, p_sFolderName, ref mailList);
                    pbData = null;
                    // The second read starts right after the first half's records and asks for
                    // every remaining byte of the file, which ProcessEntry then cuts by record
                    // count.
                    objFile.ReadData(out pbData, (ulong)(iSweepSize + TOC_HEADER_SIZE), (uint)(iContentLength - iSweepSize));
                    ProcessEntry(pbData, objTocHeader.NumMsgs - iNumberSweep, p_objFolderId, p_sFolderPath, p_sFolderName, ref mailList);
                }
                if (!m_objScannedFolderList.ContainsKey(p_objFolderId.m_strFolderID))
                {
                    m_objScannedFolderList.Add(p_objFolderId.m_strFolderID, mailList);
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ReadTOCFile] " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Dispose();
                }
                objFile = null;
                pbData = null;
                objFileInfo = null;
                strTocPath = null;
            }
        }

        /// <summary>
        /// Reads the alias name that ends at the next line break.
        /// </summary>
        /// <param name="p_oData"></param>
        /// <param name="p_iIndex"></param>
        /// <param name="p_sAliasName"></param>
        /// <returns>Void</returns>
        /// 
        private void getAliasName(byte[] p_oData, ref int p_iIndex, ref string p_sAliasName)
        {
            // Collects bytes from p_iIndex until a CR or the byte before an LF, decodes them as
            // UTF-8 and moves p_iIndex past two line-break bytes. For "bob" CR LF at index 2, the
            // alias is "bob" and p_iIndex becomes 7. With no line break before the end, reading
            // past the array throws and the catch logs it. p_sAliasName then keeps its earlier
            // value and p_iIndex stops on the last byte.
            byte[] pTempData = null;
            int iAliasLength = 0;
            int iInitial = 0;
            try
            {
                iInitial = p_iIndex;
                while (p_iIndex < p_oData.Length)
                {
                    if (p_oData[p_iIndex] != '\r' && p_oData[p_iIndex + 1] != '\n')
                    {
                        iAliasLength++;
                        p_iIndex = p_iIndex + 1;
                    }
                    else
                    {
                        p_iIndex = p_iIndex + 2;
                        pTempData = new Byte[iAliasLength];
                        Array.Copy(p_oData, iInitial, pTempData, 0, iAliasLength);
                        p_sAliasName = System.Text.Encoding.UTF8.GetString(pTempData);
                        pTempData = null;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objHelperClass.m_objLogFile.Error("[getAliasName] " + exp.Message + "\n" + exp.StackTrace);
            }
            finally
            {
                pTempData = null;
            }
        }

        /// <summary>
        /// ContactEntry processes each contact.
        /// </summary>
        /// <returns>Void</returns>
        /// 
        private void ContactEntry(string f_sFolderId, byte[] p_oData, string p_sAliasName, string p_sFolderPath, string p_sFolderName, ref OrderedDictionary p_oContactList)
        {
            // Contact counterpart of MessageEntry. The 16-byte record becomes a ContactEntry, and
            // the ID is reused by position once the folder's list exists, or made new otherwise.
            // ProcessContact reads the details; then ID, class and the alias read before the
            // record are set, and eventContactFound is raised. When ProcessContact returns null,
            // the next assignment throws and the catch skips the event. m_uiSuccessMailCnt is not
            // touched here.
            ContactEntry oContactEntry;
            ContactItem objContactItem = null;
            ContactID oContactID = null;
            string strContactId = null;
            ContactOffset objContactOffset = null;
            try
            {
                //Getting MSG ENTRY.
                GCHandle handle = GCHandle.Alloc(p_oData, GCHandleType.Pinned);
                Object intu = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ContactEntry));
                handle.Free();
                oContactEntry = (ContactEntry)intu;

                //Processing Mail Contents.
                objContactItem = new ContactItem();

                if (m_objScannedFolderList.ContainsKey(f_sFolderId))
                {
                    ContactOffset tempOffset = (ContactOffset)(m_objScannedFolderList[f_sFolderId])[m_iEntryIndex];
                    oContactID = tempOffset.ContactId;
                    tempOffset = null;
                }
                else
                {
                    strContactId = Guid.NewGuid().ToString();
                    oContactID = new ContactID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, f_sFolderId, strContactId);
                }
                objContactItem = ProcessContact(oContactID, p_sFolderPath, p_sFolderName, oContactEntry);
                objContactItem.Contact_ID = oContactID;
                objContactItem.m_objIPMClassType = IPMClassType.IPM_Contact;
                objContactItem.NickName = p_sAliasName;
                objContactOffset = new ContactOffset(oContactEntry, p_sFolderPath, p_sFolderName, oContactID);
                if (!m_objScannedFolderList.ContainsKey(f_sFolderId))
                {
                    p_oContactList.Add(oContactID.strContactID, objContactOffset);
                }
                //Event to send mai to users.
                if (eventContactFound != null)
                {
                    eventContactFound(objContactItem);
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ContactEntry] " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                objContactItem = null;
                oContactID = null;
                strContactId = null;
            }
        }

        /// <summary>
        /// ReadContactTocFile reads the contact entries from the nickname toc file.
        /// </summary>
        /// <param name="p_objFolderId"></param>
        /// <param name="p_sFolderPath"></param>
        /// <param name="p_sFolderName"></param>
        /// <returns>Void</returns>
        /// 
        private void ReadContactTocFile(FolderID p_objFolderId, string p_sFolderPath, string p_sFolderName)
        {
            // Reads the whole contact TOC at once and walks it from byte 2. Each record is an
            // alias line ended by a line break, then a 16-byte ContactEntry. For "bob" CR LF at
            // byte 2, the entry is bytes 7 to 22 and the next alias starts at 23. The folder's
            // contact list is stored only on its first read.
            CFile objFile = null;
            byte[] pbData = null;
            string strTocPath = null;
            FileInfo objFileInfo = null;
            string strAliasName = null;
            byte[] pbContactEntryData = null;
            OrderedDictionary contactList = null;
            try
            {
                m_iEntryIndex = -1;
                // The root nickname folder, matched by its fixed name, reads NNdbase.TOC; the
                // other nickname folders read their own name plus .TOC.
                if (p_sFolderName.Equals("Eudora Nicknames"))
                {
                    strTocPath = Path.Combine(p_sFolderPath, "NNdbase.TOC");
                }
                else
                {
                    strTocPath = Path.Combine(p_sFolderPath, p_sFolderName + ".TOC");
                }
                objFile = new CFile(strTocPath);
                objFileInfo = new FileInfo(strTocPath);
                if (!objFile.OpenFile())
                {
                    return;
                }
                if (objFile.ReadData(out pbData, (ulong)0, (uint)objFileInfo.Length))
                {
                    contactList = new OrderedDictionary();
                    int iIndex = 2;
                    while (iIndex < objFileInfo.Length)
                    {
                        if (m_bStopProcess)
                        {
                            break;
                        }
                        getAliasName(pbData, ref iIndex, ref strAliasName);
                        pbContactEntryData = null;
                        pbContactEntryData = new byte[CONTACT_ENTRY_SIZE];
                        // A record cut short at the end of the file makes Array.Copy throw, and
                        // the catch then skips storing the contact list for this folder.
                        Array.Copy(pbData, iIndex, pbContactEntryData, 0, CONTACT_ENTRY_SIZE);
                        iIndex = iIndex + CONTACT_ENTRY_SIZE;
                        m_iEntryIndex++;
                        this.ContactEntry(p_objFolderId.m_strFolderID, pbContactEntryData, strAliasName, p_sFolderPath, p_sFolderName, ref contactList);
                    }
                    if (!m_objScannedFolderList.ContainsKey(p_objFolderId.m_strFolderID))
                    {
                        m_objScannedFolderList.Add(p_objFolderId.m_strFolderID, contactList);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ReadContactTocFile] " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Dispose();
                }
                objFile = null;
                pbData = null;
                strTocPath = null;
                objFileInfo = null;
                strAliasName = null;
                pbContactEntryData = null;
            }
        }

        /// <summary>
        /// Looks the folder up in m_objFolderList. A FOLDER_EUDORA_NICK folder is read for contacts
        /// by its folder name; any other folder is read for mails from the TOC of its name on disk.
        /// Exceptions are logged, and the folder then yields nothing.
        /// </summary>
        private void QuickScanGetFolderItems(GetParams p_oGetParams, FolderID p_objFolderId)
        {
            FolderObject objFolderObject = null;
            try
            {
                objFolderObject = m_objFolderList[p_objFolderId.m_strFolderID];
                if (objFolderObject.m_oFolder.m_FolderType.Equals(FolderType.FOLDER_EUDORA_NICK))
                {
                    this.ReadContactTocFile(p_objFolderId, objFolderObject.m_sFolderPath, objFolderObject.m_oFolder.m_strFolderName);
                }
                else
                {
                    ReadTOCFile(p_objFolderId, objFolderObject.m_sFolderPath, objFolderObject.m_sFileName);
                }
            }
            catch (Exception exc)
            {
                m_objHelperClass.m_objLogFile.Error("[QuickScanGetFolderItems] " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Get the mail list  from the Reader supplied the Folder ID
        /// </summary>
        /// <param name="p_oGetParams">Get parameters</param>
        /// <param name="p_objFolderId">Folder Id</param>
        /// <returns>Void</returns>
        private void processFolderParams(GetParams p_oGetParams, FolderID p_objFolderId)
        {
            // Resets the counters and, in a quick scan, reads the folder synchronously. Then, in
            // either scan type, it runs ThreadProcGetFolderItems on a dedicated thread, blocks
            // until that thread signals, and reports m_uiSuccessMailCnt through
            // eFolderItemsCompletion. MessageEntry adds to that count but ContactEntry does not.
            ResetCountVariables();

            //Type Cast To Mail Items
            if (m_objScanType.Equals(ScanType.QUICK))
            {
                QuickScanGetFolderItems(p_oGetParams, p_objFolderId);
                // On to the completion the examiner waits for: the thread below hands on nothing here (m_objFolder stays null).
            }
            // The parameters handed to the thread carry the GetParams, which are null when called
            // from GetFolderItems(FolderID), together with the folder ID and the done event the
            // thread sets.
            GetFolderItemsParams objGetFolderItemsParams = default(GetFolderItemsParams);
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetFolderItemsParams.m_oGetParams = p_oGetParams;
            objGetFolderItemsParams.m_objThreadParam = objThreadParam;
            objGetFolderItemsParams.m_objFolderId = p_objFolderId;
            Thread objThread = new Thread(new ParameterizedThreadStart(ThreadProcGetFolderItems));
            objThread.Start(objGetFolderItemsParams);
            objThreadParam.m_doneEvent.WaitOne();
            if (eFolderItemsCompletion != null)
            {
                ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                objFolderCompletion.m_objFolderID = p_objFolderId;
                objFolderCompletion.m_uiFolderItemsCnt = m_uiSuccessMailCnt;
                eFolderItemsCompletion(objFolderCompletion);
            }
        }

        /// <summary>
        /// Gets count of number of emails from a mailbox folder.
        /// </summary>
        /// <param name="p_objFolderId">Folder Id</param>
        /// <returns>1:Returns true if success;Otherwise returns false;</returns>
        public System.UInt32 GetFolderItems(FolderID p_objFolderId)
        {
            // Passes null GetParams; the count returned is the one left by processFolderParams.
            processFolderParams(null, p_objFolderId);
            return m_uiSuccessMailCnt;
        }

        /// <summary>
        /// Gets the given attachment  item
        /// </summary>
        /// <param name="p_objAttachmentIds">AttachmentIds</param>
        /// <returns>1:Returns true if success;Otherwise returns false;</returns>
        public System.UInt32 GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            // Same pattern as GetMailList: counters reset, IDs copied, and
            // ThreadProcGetAttachmentsFromAttachmentIds run on a dedicated thread. The call blocks
            // until that thread signals, then returns m_uiSuccessAttachmentCnt.
            ResetCountVariables();
            GetAttachmentsFromIdsParams objGetAttachmentsFromIdsParams = default(GetAttachmentsFromIdsParams);
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetAttachmentsFromIdsParams.m_objThreadParam = objThreadParam;
            objGetAttachmentsFromIdsParams.m_objAttachmentIds = new AttachmentID[p_objAttachmentIds.Length];
            p_objAttachmentIds.CopyTo(objGetAttachmentsFromIdsParams.m_objAttachmentIds, 0);
            Thread objThread = new Thread(new ParameterizedThreadStart(ThreadProcGetAttachmentsFromAttachmentIds));
            objThread.Start(objGetAttachmentsFromIdsParams);
            objThreadParam.m_doneEvent.WaitOne();

            //Synchronous Call
            return m_uiSuccessAttachmentCnt;
        }

        /// <summary>
        /// Gets all the Mail Boxes (We Will have only 1 mailbox at this implementation)
        /// </summary>
        /// <param null></param>
        /// <returns>1:Returns true if success;Otherwise returns false;</returns>
        public System.UInt32 GetAllMailBoxes()
        {
            // Re-raises the mailbox of the last scan or restore. It returns 1 only when that
            // mailbox exists and an eGetMailbox handler is attached; otherwise nothing is raised
            // and 0 comes back.
            if (m_objMailbox != null && eGetMailbox != null)
            {
                eGetMailbox(m_objMailbox);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// GetAllFolders gets all the  folders and subfolders from given mail file folder ..
        /// </summary>
        /// <param name="p_objMailBoxId"></param>
        /// <returns>0:</returns>
        public System.UInt32 GetAllFolders(MailboxID p_objMailBoxId)
        {
            //Case 1
            if (p_objMailBoxId == null)
            {
                // A null mailbox ID, or one with an empty mailbox or reader ID, is turned away
                // before anything is raised.
                return 0;
            }
            //Case 2
            if (string.IsNullOrEmpty(p_objMailBoxId.m_strMailboxID))
            {
                return 0;
            }
            //Case 3
            if (string.IsNullOrEmpty(p_objMailBoxId.m_strReaderID))
            {
                return 0;
            }
            // The normal-scan folder is raised only when its mailbox ID matches. Every quick-scan
            // folder in m_objFolderList is raised below without that check.
            if (m_objFolder != null)
            {
                if (m_objFolder.m_objFolderID.m_objMailboxId.m_strMailboxID.Equals(p_objMailBoxId.m_strMailboxID))
                {
                    if (eGetFolder != null)
                    {
                        eGetFolder(m_objFolder);
                    }
                }
            }
            if (m_objFolderList != null && eGetFolder != null)
            {
                foreach (FolderObject objFolderObject in m_objFolderList.Values)
                {
                    eGetFolder(objFolderObject.m_oFolder);
                }
            }
            // Every path returns 0, whatever was raised.
            return 0;
        }

        /// <summary>
        /// Get the reader subtype
        /// </summary>
        /// <param p_strReaderSubtype>Returns Reader Subtype</param>
        /// <returns>OK if success</returns>
        public String GetReaderSubType()
        {
            return string.Empty;
        }

        /// <summary>
        /// DeSerialize (Read) the StoreReader Information
        /// </summary>
        /// <param name="p_strDeSerialiseFilePath">Get De Serialised File Path</param>
        /// <returns>1:Returns True if success;Otherwise returns false;</returns>
        public Boolean DeSerialize(string p_strDeSerialiseFilePath)
        {
            // Reads only the first object of a Serialize stream, the Hashtable of mail ranges,
            // with a binder built for Hashtable and MboxMailInfo. The reader GUID, paths, mailbox
            // and folder state that follow it are not read. A stop-flagged reader, an empty path
            // or a missing file gives false.
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> DeSerialize()");
            if (string.IsNullOrEmpty(p_strDeSerialiseFilePath))
            {
                return false;
            }

            if (m_bStopProcess)
                return false;

            Stream stream = null;
            try
            {
                if (!File.Exists(p_strDeSerialiseFilePath))
                {
                    return false;
                }
                // Nulled before the stream opens, so a failed read leaves no table rather than the
                // previous one.
                m_objAllMails = null;
                stream = File.Open(p_strDeSerialiseFilePath, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Binder = new AllowedTypesBinder(typeof(Hashtable), typeof(MboxMailInfo));
                m_objAllMails = (Hashtable)bFormatter.Deserialize(stream);

                return true;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Serialize this class
        /// </summary>
        /// <param p_strSerialiseFilePath>Serialise File Path</param>
        /// <returns>OK if success;Otherwise returns false</returns>
        public Boolean Serialize(string p_strSerialiseFilePath)
        {
            // Writes six objects in this fixed order: the mail table, the reader GUID, the
            // helper's source path, its destination path, the mailbox, and an array of folder,
            // scan type, folder list and scanned list. The private DeSerialize reads them back in
            // the same order with matching casts, so a change here belongs there too, including
            // its binder type list. FileMode.Create replaces an existing file.
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> Serialize()");
            if (string.IsNullOrEmpty(p_strSerialiseFilePath))
            {
                return false;
            }
            Stream stream = null;
            try
            {
                stream = File.Open(p_strSerialiseFilePath, FileMode.Create);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Serialize(stream, m_objAllMails);
                bFormatter.Serialize(stream, m_ReaderGuid);
                bFormatter.Serialize(stream, m_objHelperClass.GetSourceFilePath());
                bFormatter.Serialize(stream, m_objHelperClass.GetDestinationPath());
                bFormatter.Serialize(stream, m_objMailbox);
                bFormatter.Serialize(stream, new object[] { m_objFolder, m_objScanType, m_objFolderList, m_objScannedFolderList });
                return true;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// De Serialise
        /// </summary>
        /// <param name="p_objDeSerialiseParams">De Serialisation Parameters.Param is Dissolution</param>
        /// <returns>1:Returns true on success;Else returns false</returns>
        private Boolean DeSerialize(DeSerialiseParams p_objDeSerialiseParams)
        {
            // Restores the state written by Serialize, object by object, in the same order. Paths
            // already in the helper, set by the constructor from existing paths, win over the
            // stored ones; the stored paths are used only when the helper has none.
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> DeSerialize()");
            if (string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDeserialiseFilePath))
            {
                return false;
            }

            if (m_bStopProcess)
            {
                return false;
            }

            Stream stream = null;
            try
            {
                if (!File.Exists(p_objDeSerialiseParams.m_strDeserialiseFilePath))
                {
                    return false;
                }
                m_objAllMails = null;
                stream = File.Open(p_objDeSerialiseParams.m_strDeserialiseFilePath, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                // The type list passed to the binder covers the objects Serialize writes, down to
                // dictionary internals such as KeyValuePair, DictionaryEntry and the default
                // string comparer type. A type added to Serialize belongs in this list as well.
                bFormatter.Binder = new AllowedTypesBinder(typeof(Hashtable), typeof(MboxMailInfo), typeof(Guid), typeof(Mailbox), typeof(MailboxID), typeof(Folder), typeof(FolderID), typeof(FolderType),
                    typeof(ScanType), typeof(LeafNodeDictionary<string, FolderObject>), typeof(KeyValuePair<string, FolderObject>), typeof(FolderObject), typeof(LeafNodeDictionary<string, OrderedDictionary>),
                    typeof(KeyValuePair<string, OrderedDictionary>), typeof(OrderedDictionary), typeof(DictionaryEntry), typeof(MessageOffset), typeof(MailID), typeof(ContactOffset), typeof(ContactEntry), typeof(ContactID),
                    EqualityComparer<string>.Default.GetType());
                m_objAllMails = (Hashtable)bFormatter.Deserialize(stream);
                m_ReaderGuid = (Guid)bFormatter.Deserialize(stream);
                // The helper's current paths are read before the stored ones, which only fill in
                // below where the helper has none.
                m_strSrcFilePath = m_objHelperClass.GetSourceFilePath();
                m_strDestFolderPath = m_objHelperClass.GetDestinationPath();
                string tmpSrcFilePath = (string)bFormatter.Deserialize(stream);
                if (string.IsNullOrEmpty(m_strSrcFilePath))
                {
                    m_objHelperClass.SetSourceFilePath(ref tmpSrcFilePath);
                    m_strSrcFilePath = tmpSrcFilePath;
                }
                string destinationPath = (string)bFormatter.Deserialize(stream);
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                {
                    m_objHelperClass.SetDestinationFilePath(ref destinationPath);
                    m_strDestFolderPath = destinationPath;
                }
                m_objMailbox = (Mailbox)bFormatter.Deserialize(stream);
                // The array is read in the order Serialize built it: folder, scan type, folder
                // list, scanned list.
                object[] objState = (object[])bFormatter.Deserialize(stream);
                m_objFolder = (Folder)objState[0];
                m_objScanType = (ScanType)objState[1];
                m_objFolderList = (LeafNodeDictionary<string, FolderObject>)objState[2];
                m_objScannedFolderList = (LeafNodeDictionary<string, OrderedDictionary>)objState[3];
                return true;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        #endregion
        #region IReader2 Members

        /// <summary>
        /// eventContactFound is raised by ContactEntry and GetContactList. The other item events
        /// belong to item kinds whose getters below throw NotSupportedException.
        /// </summary>
        public event CalendarFound eventCalendarFound;

        public event ContactFound eventContactFound;

        public event TaskFound eventTaskFound;

        public event NoteFound eventNoteFound;

        public event JournalFound eventJournalFound;
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            // Re-reads each contact by ID through GetContact. It raises eventContactFound and
            // counts only when a contact came back and a handler is attached. An exception stops
            // the loop and returns the count reached so far.
            uint m_uiSuccessContactCnt = 0;
            ContactItem objContact = null;
            try
            {
                foreach (ContactID objContactId in p_objContactIDs)
                {
                    objContact = this.GetContact(p_objGetParams, objContactId);
                    if (objContact != null && eventContactFound != null)
                    {
                        eventContactFound(objContact);
                        m_uiSuccessContactCnt++;
                    }
                }
            }
            catch (Exception)
            {
            }
            return m_uiSuccessContactCnt;
        }

        /// <summary>
        /// Calendar, note, task and journal items are not read by this reader; each of these
        /// members throws NotSupportedException.
        /// </summary>
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // Synchronous: each ID goes through GetMail with the parameters, so a mail the filter
            // rejects is not counted, and no counters or threads are involved.
            uint iSuccessCount = 0;
            Mail objMail;
            foreach (MailID objMailId in p_objMailId)
            {
                objMail = GetMail(p_objGetParams, objMailId);
                if (objMail != null && eGetMail != null)
                {
                    iSuccessCount++;
                    eGetMail(objMail);
                }
            }
            return iSuccessCount;
        }

        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // The count returned is m_uiSuccessMailCnt as left by processFolderParams for this
            // folder.
            processFolderParams(p_objGetParams, p_objFolderIds);
            return m_uiSuccessMailCnt;
        }

        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            throw new NotSupportedException();
        }

        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            throw new NotSupportedException();
        }

        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses note text made of key:value pairs in angle brackets. The bytes are decoded as
        /// UTF-8 and split on '&gt;'; each piece with a colon is split at its first colon, '&lt;'
        /// is removed from the key, and the key picks the contact property. For
        /// "&lt;title:Dr&gt;&lt;zip:1234&gt;", Title becomes "Dr" and HomeAddressPostalCode "1234".
        /// Keys match exactly and case-sensitively, unknown keys and pieces without a colon are
        /// skipped, values keep their spaces, and a repeated key keeps its last value.
        /// </summary>
        private void ParseContactProperties(byte[] p_oData, ref ContactItem p_oContact)
        {
            string pStrAttributes = null;
            string[] strTokens = null;
            string[] strValues = null;
            try
            {
                if (p_oData == null)
                {
                    return;
                }
                pStrAttributes = System.Text.Encoding.UTF8.GetString(p_oData);
                p_oData = null;
                strTokens = pStrAttributes.Split('>');
                foreach (string str in strTokens)
                {
                    if (str == null || string.IsNullOrEmpty(str))
                    {
                        continue;
                    }
                    // Split with a limit of 2, so a value that itself holds colons stays whole.
                    if (str.Contains(":"))
                    {
                        strValues = str.Split(new char[] { ':' }, 2);
                    }
                    else
                    {
                        continue;
                    }
                    if (strValues[0].Contains("<"))
                    {
                        strValues[0] = strValues[0].Replace("<", "");
                    }
                    switch (strValues[0])
                    {
                        case "first":
                            {
                                p_oContact.FirstName = strValues[1];
                                break;
                            }
                        case "last":
                            {
                                p_oContact.LastName = strValues[1];
                                break;
                            }
                        case "name":
                            {
                                p_oContact.FullName = strValues[1];
                                break;
                            }
                        case "address":
                            {
                                p_oContact.HomeAddressStreet = strValues[1];
                                break;
                            }
                        case "city":
                            {
                                p_oContact.HomeAddressCity = strValues[1];
                                break;
                            }
                        case "country":
                            {
                                p_oContact.HomeAddressCountry = strValues[1];
                                break;
                            }
                        case "state":
                            {
                                p_oContact.HomeAddressState = strValues[1];
                                break;
                            }
                        case "zip":
                            {
                                p_oContact.HomeAddressPostalCode = strValues[1];
                                break;
                            }
                        case "phone":
                            {
                                p_oContact.HomeTelephoneNumber = strValues[1];
                                break;
                            }
                        case "fax":
                            {
                                p_oContact.HomeFaxNumber = strValues[1];
                                break;
                            }
                        case "mobile":
                            {
                                p_oContact.MobileTelephoneNumber = strValues[1];
                                break;
                            }
                        case "web":
                            {
                                p_oContact.WebPage = strValues[1];
                                break;
                            }
                        case "title":
                            {
                                p_oContact.Title = strValues[1];
                                break;
                            }
                        case "company":
                            {
                                p_oContact.CompanyName = strValues[1];
                                break;
                            }
                        case "address2":
                            {
                                p_oContact.BusinessAddressStreet = strValues[1];
                                break;
                            }
                        case "city2":
                            {
                                p_oContact.BusinessAddressCity = strValues[1];
                                break;
                            }
                        case "country2":
                            {
                                p_oContact.BusinessAddressCountry = strValues[1];
                                break;
                            }
                        case "state2":
                            {
                                p_oContact.BusinessAddressState = strValues[1];
                                break;
                            }
                        case "zip2":
                            {
                                p_oContact.BusinessAddressPostalCode = strValues[1];
                                break;
                            }
                        case "phone2":
                            {
                                p_oContact.BusinessTelephoneNumber = strValues[1];
                                break;
                            }
                        case "fax2":
                            {
                                p_oContact.BusinessFaxNumber = strValues[1];
                                break;
                            }
                        case "mobile2":
                            {
                                p_oContact.Business2TelephoneNumber = strValues[1];
                                break;
                            }
                        case "otheremail":
                            {
                                p_oContact.OtherAddress = strValues[1];
                                break;
                            }
                        case "otherphone":
                            {
                                p_oContact.OtherTelephoneNumber = strValues[1];
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objHelperClass.m_objLogFile.Error(" [ParseContactProperties] " + exp.Message + "\n" + exp.StackTrace);
            }
            finally
            {
                pStrAttributes = null;
                strTokens = null;
                strValues = null;
            }
        }

        /// <summary>
        /// Reads one contact from the folder's text file at the offsets in its ContactEntry:
        /// NNdbase.txt for the root nickname folder, the name plus .txt otherwise. The address text
        /// is split on commas and the first three parts become Email1 to Email3, so "p,q,r,s" sets
        /// p, q and r and drops s. A missing or unopenable file gives null; after an exception, the
        /// partly filled item is returned.
        /// </summary>
        private ContactItem ProcessContact(ContactID p_objContactID, string p_sFolderPath, string p_sFolderName, ContactEntry p_oContactEntry)
        {
            ContactItem objContactItem = null;
            CFile objFile = null;
            string strFilePath = null;
            byte[] pbData = null;
            string strMailAddress = null;
            string[] strToks = null;

            try
            {
                if (p_sFolderName.Equals("Eudora Nicknames"))
                {
                    strFilePath = Path.Combine(p_sFolderPath, "NNdbase.txt");
                }
                else
                {
                    strFilePath = Path.Combine(p_sFolderPath, p_sFolderName + ".txt");
                }
                if (!File.Exists(strFilePath))
                {
                    return null;
                }
                objFile = new CFile(strFilePath);
                if (!objFile.OpenFile())
                {
                    return null;
                }
                objContactItem = new ContactItem();
                objContactItem.Contact_ID = p_objContactID;
                objContactItem.m_objIPMClassType = IPMClassType.IPM_Contact;
                objFile.ReadData(out pbData, (ulong)p_oContactEntry.Address_Offset, (uint)p_oContactEntry.Address_Length);
                strMailAddress = System.Text.Encoding.UTF8.GetString(pbData);
                pbData = null;
                strToks = strMailAddress.Split(',');
                if (strToks.Length > 0)
                {
                    objContactItem.Email1Address = strToks[0];
                }
                if (strToks.Length > 1)
                {
                    objContactItem.Email2Address = strToks[1];
                }
                if (strToks.Length > 2)
                {
                    objContactItem.Email3Address = strToks[2];
                }
                // A Note_Offset of -1 skips the note read, leaving the properties that
                // ParseContactProperties would fill unset.
                if (p_oContactEntry.Note_Offset != -1)
                {
                    objFile.ReadData(out pbData, (ulong)p_oContactEntry.Note_Offset, (uint)p_oContactEntry.Note_Length);
                    this.ParseContactProperties(pbData, ref objContactItem);
                }
            }
            catch (Exception exp)
            {
                m_objHelperClass.m_objLogFile.Error(" [ProcessContact] " + exp.Message + "\n" + exp.StackTrace);
            }
            finally
            {
                if (objFile != null)
                {
                    objFile.Dispose();
                }
                objFile = null;
                strFilePath = null;
                pbData = null;
                strMailAddress = null;
                strToks = null;
            }
            return objContactItem;
        }

        /// <summary>
        /// Finds the stored ContactOffset by folder ID and contact ID and re-reads the contact from
        /// its text file. It returns null before any quick scan or restore, for an unknown ID, or
        /// when the lookup throws, which is logged.
        /// </summary>
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem objContactItem = null;
            ContactOffset objOffset = null;
            try
            {
                if (m_objScannedFolderList == null)
                {
                    return null;
                }
                objOffset = (ContactOffset)(m_objScannedFolderList[p_objContactID.m_objFolderID.m_strFolderID])[p_objContactID.strContactID];
                if (objOffset == null)
                {
                    return null;
                }
                objContactItem = this.ProcessContact(p_objContactID, objOffset.FolderPath, objOffset.FolderName, objOffset.ContactEntry);
            }
            catch (Exception exp)
            {
                m_objHelperClass.m_objLogFile.Error(" [GetContact] " + exp.Message + "\n" + exp.StackTrace);
            }
            finally
            {
                objOffset = null;
            }
            return objContactItem;
        }

        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the mail through GetMail(MailID). Only when parameters with an ObjectFilter are
        /// given are they applied: in CREATEMETADATAONLY mode the mail's EML file is deleted, and a
        /// mail the filter rejects gives null. Exceptions in this step are ignored, and the mail is
        /// returned as it is.
        /// </summary>
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            Mail objMail = this.GetMail(p_objMailId);
            if (objMail != null && p_objGetParams != null && p_objGetParams.ObjectFilter != null)
            {
                try
                {
                    if (p_objGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.CREATEMETADATAONLY))
                    { 
                        // The file is deleted before the filter runs, so it is gone even when the
                        // filter keeps the mail.
                        if (File.Exists(objMail.m_strEMLFilePath))
                        {
                            File.Delete(objMail.m_strEMLFilePath);
                        }
                    }
                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    bool bIsValidMailItem = true;
                    objSysReader2CommanMethods.applyFilter(ref bIsValidMailItem, p_objGetParams, objMail, MailItemType.Mail);
                    if (!bIsValidMailItem)
                    {
                        return null;
                    }
                }
                catch (Exception)
                {
                }
            }

            return objMail;
        }
        #endregion
    }
}
