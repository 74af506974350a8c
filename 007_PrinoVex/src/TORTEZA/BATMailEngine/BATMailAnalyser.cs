/*
 * Splits one mail container file into separate messages by scanning its bytes, in parallel over
 * file chunks, for a fixed 8-byte separator, and records each message as an MboxMailInfo byte
 * range. Scan first raises one mailbox and one folder event for the source file, then queues one
 * search thread per chunk plus a thread running ThreadProcWriteAllMailsInQ, and blocks until each
 * of their done events is set. Search threads push ranges into the synchronized queue
 * m_objQMailObjToWrite and set m_objQOptimizationEvent after each push and when they finish.
 * SaveEMLFile copies one such range out of the source and CreateNewEmlFile rebuilds it with
 * Chilkat. Retrieval calls run a worker thread and block on its done event, and state can be saved
 * by Serialize and restored, in the same object order, by the deserializing constructor.
 */
namespace TORTEZA.BATMailEngine
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using log4net;
    using Chilkat;
    using TORTEZA.Reader;
    using System.Threading;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.SysReader2Helper;
    using TORTEZA.MboxHelper;
    using TORTEZA.Reader.Reader2;
    using TORTEZA.MailExaminerCommon;
    using TORTEZA.MemoryMappedFiles;
    using System.Collections.Generic;

    public partial class BATMailAnalyser : IReader2, IReader
    {
        private const string MAIL_HEADER = "From ???@???";

        /// <summary>
        /// Cancellation flag shared by every thread of this reader; the search loops, ReadMail,
        /// SaveEMLFile and DeSerialize read it, and Reset, SetProcessFlag and StopProcess write it.
        /// </summary>
        private bool m_bStopProcess;
        /// <summary>
        /// Owns the open source file, the source and destination paths and the log; most members of
        /// this class reach the file and the log only through it.
        /// </summary>
        private HelperClass m_objHelperClass;
        /// <summary>
        /// Hashtable of mails that Serialize writes first and both DeSerialize methods replace; the
        /// first constructor leaves it empty, and the deserializing constructor fills it from the
        /// stream.
        /// </summary>
        private System.Collections.Hashtable m_objAllMails;
        /// <summary>
        /// Identity of this reader instance; RaiseMailBoxFoundEvent copies it into the mailbox ID
        /// and Serialize persists it, so a restored reader keeps the same value.
        /// </summary>
        private System.Guid m_MailReaderGuid;
        private string strSrcFilePath;
        private string strDestFolderPath;
        /// <summary>
        /// Shared between all search threads and the writer thread; Queue.Synchronized wraps it so
        /// that concurrent Enqueue calls from several chunks do not corrupt it.
        /// </summary>
        private System.Collections.Queue m_objQMailObjToWrite;
        /// <summary>
        /// One entry per search thread, built in Scan; each holds the chunk bounds and the done
        /// event that Scan and AllThreadsCompleted wait on.
        /// </summary>
        private ThreadParams[] m_objThreadParams;

        /// <summary>
        /// Set by RaiseMailBoxFoundEvent or by deserialization, and needed by
        /// RaiseFolderFoundEvent, which reads its ID and name.
        /// </summary>
        private Mailbox m_objMailbox;
        private Folder m_objFolder;

        private int m_iPercentage;
        /// <summary>
        /// Result counters reported by the retrieval methods; ResetCountVariables clears both
        /// before each request.
        /// </summary>
        private uint m_uiSuccessAttachmentCnt;
        private uint m_uiSuccessMailCnt;
        /// <summary>
        /// Created fresh in each Scan before any thread starts, because every search thread calls
        /// Set on it; as a ManualResetEvent it stays signaled until someone resets it.
        /// </summary>
        private ManualResetEvent m_objQOptimizationEvent;
        /// <summary>
        /// Defaults to Mode.eRegular in each constructor and is replaced by the mode passed to
        /// Scan.
        /// </summary>
        private Mode m_Mode;

        /// <summary>
        /// Writes only this class's field; the copy held by m_objHelperClass is set separately
        /// through SetSourceFilePath.
        /// </summary>
        public string m_strSrcFilePath
        {
            get { return this.strSrcFilePath; }
            set { this.strSrcFilePath = value; }
        }
        /// <summary>
        /// Like m_strSrcFilePath, only the local field; the helper's destination path is set
        /// through SetDestinationFilePath.
        /// </summary>
        public string m_strDestFolderPath
        {
            get { return this.strDestFolderPath; }
            set { this.strDestFolderPath = value; }
        }
        public Guid m_ReaderGuid
        {
            get { return this.m_MailReaderGuid; }
            set { this.m_MailReaderGuid = value; }
        }

        #region " Events "
        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event AttachmentFound eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;
        #endregion

        /// <summary>
        /// Simple pair of attachment file name and file path, both starting as empty strings rather
        /// than null.
        /// </summary>
        public class AttachmentInfo
        {
            public string m_strAttachFileName;
            public string m_strFilePath;

            public AttachmentInfo()
            {
                this.m_strAttachFileName = string.Empty;
                this.m_strFilePath = string.Empty;
            }
        }

        // This key prevents user to load this Reader explicitly
        public BATMailAnalyser(string p_strkey)
        {
            // Paths and mode get defaults before the key check, so they are set even when the
            // check throws.
            this.strSrcFilePath = string.Empty;
            this.strDestFolderPath = string.Empty;
            this.m_Mode = Mode.eRegular;

            // A null or empty key throws ArgumentNullException; a key that differs from the
            // expected constant throws a plain Exception, so no reader is created either way.
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new System.ArgumentNullException(p_strkey);
            }
            if (false == ("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                throw new System.Exception();
            }

            // Counters, stop flag, a new reader GUID, the helper, an empty mail table and the
            // synchronized queue are created here; no source path is set, so Scan fails until one
            // is given to the helper.
            this.m_uiSuccessAttachmentCnt = 0;
            this.m_uiSuccessMailCnt = 0;
            this.m_bStopProcess = false;
            this.m_ReaderGuid = System.Guid.NewGuid();
            this.m_objHelperClass = new HelperClass();
            this.m_objAllMails = new System.Collections.Hashtable();
            this.m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }

        /// <summary>
        /// Rebuilds a reader from a file written by Serialize; paths given in the parameters take
        /// precedence over the stored ones, and the reader GUID and mail table come from the
        /// stream.
        /// </summary>
        public BATMailAnalyser(DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
        {
            this.strSrcFilePath = string.Empty;
            this.strDestFolderPath = string.Empty;
            this.m_Mode = Mode.eRegular;

            // Same key check as the other constructors, done before any state is restored.
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new System.ArgumentNullException(p_strkey);
            }
            if (false == ("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                throw new System.Exception();
            }

            this.m_bStopProcess = false;
            this.m_uiSuccessAttachmentCnt = 0;
            this.m_uiSuccessMailCnt = 0;
            this.m_objHelperClass = new HelperClass();
            this.m_objQMailObjToWrite = Queue.Synchronized(new Queue());

            // Source path is handed to the helper only if it names an existing file, and the
            // destination only if it names an existing directory; otherwise DeSerialize falls back
            // to the paths saved in the stream.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath) && System.IO.File.Exists(p_objDeSerialiseParams.m_strSourcePath))
            {
                this.m_objHelperClass.SetSourceFilePath(ref p_objDeSerialiseParams.m_strSourcePath);
            }

            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath) && Directory.Exists(p_objDeSerialiseParams.m_strDestinationPath))
            {
                this.m_objHelperClass.SetDestinationFilePath(ref p_objDeSerialiseParams.m_strDestinationPath);
            }

            // Runs last because DeSerialize reads the helper's paths to decide whether the stored
            // ones are needed; its boolean result is not checked here.
            this.DeSerialize(p_objDeSerialiseParams);
        }

        /// <summary>
        /// Builds a reader for a given source file and output folder; both paths go to the local
        /// fields and to the helper without any existence check.
        /// </summary>
        public BATMailAnalyser(string p_strSourcePath, string p_strDestFolderPath, string p_strkey)
        {
            this.strSrcFilePath = string.Empty;
            this.strDestFolderPath = string.Empty;
            this.m_Mode = Mode.eRegular;

            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new System.ArgumentNullException(p_strkey);
            }
            if (false == ("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                throw new System.Exception();
            }

            this.m_uiSuccessAttachmentCnt = 0;
            this.m_uiSuccessMailCnt = 0;
            this.m_bStopProcess = false;
            this.m_ReaderGuid = System.Guid.NewGuid();
            this.m_objHelperClass = new HelperClass();
            this.m_strSrcFilePath = p_strSourcePath;
            this.m_strDestFolderPath = p_strDestFolderPath;
            this.m_objHelperClass.SetSourceFilePath(ref p_strSourcePath);
            this.m_objHelperClass.SetDestinationFilePath(ref p_strDestFolderPath);
            this.m_objAllMails = new System.Collections.Hashtable();
            this.m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }

        /// <summary>
        /// Polls without blocking: WaitOne(0, false) only tests each done event, so the result is
        /// true only when every search thread has finished; an empty thread array gives false.
        /// </summary>
        private bool AllThreadsCompleted()
        {
            bool bAllThreadsCompleted = false;
            for (int i = 0; i < this.m_objThreadParams.Length; i++)
            {
                // A zero timeout returns at once, and the first unfinished thread stops the loop
                // with false.
                bool bDone = this.m_objThreadParams[i].m_doneEvent.WaitOne(0, false);
                if (!bDone)
                {
                    bAllThreadsCompleted = false;
                    break;
                }
                bAllThreadsCompleted = true;
            }
            return bAllThreadsCompleted;
        }

        /// <summary>
        /// Opens the source through the helper; the result reflects only that open, and a missing
        /// destination directory is just logged.
        /// </summary>
        private bool SysOpen(string p_strSourceFile, string p_strDestinationFilePath)
        {
            bool bResult = false;
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> SysOpen()");
            try
            {
                bResult = this.m_objHelperClass.OpenFile(ref p_strSourceFile);

                // The destination is set only for an existing directory, so an invalid path leaves
                // the previous destination in place.
                if (Directory.Exists(p_strDestinationFilePath))
                {
                    this.m_objHelperClass.SetDestinationFilePath(ref p_strDestinationFilePath);
                }
                else
                {
                    m_objHelperClass.m_objLogFile.Info("Path does not Exists.");
                }
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Closes the helper's source file; any exception is logged and turned into false.
        /// </summary>
        private bool SysClose()
        {
            bool bResult = false;
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> SYSCloseFile()");
            try
            {
                bResult = this.m_objHelperClass.CloseFile();
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Forwards an attachment object to eGetAttachment subscribers, doing nothing when none is
        /// attached.
        /// </summary>
        private void m_objMailManipulator_eGetAttachment(object p_obj)
        {
            if (null != this.eGetAttachment)
            {
                this.eGetAttachment(p_obj);
            }
        }

        /// <summary>
        /// Reads the bytes between two absolute offsets of the source file into p_bytMailData; it
        /// returns false, with the buffer left null, on a stop request, bad offsets or a read
        /// failure.
        /// </summary>
        private bool ReadMail(out byte[] p_bytMailData, ref long p_lStartOffset, ref long p_lEndOffset)
        {
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> ReadMail()");
            int iSize = -1;
            long lEndOffsetInBytes = -1;
            p_bytMailData = null;
            try
            {
                lEndOffsetInBytes = this.m_objHelperClass.GetFileSize();
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }

            // A negative size, which the helper can report, or a stop request ends the read before
            // any I/O.
            if (lEndOffsetInBytes < 0 || m_bStopProcess)
            {
                return false;
            }

            // Rejects ranges where both offsets lie past the end of the file, and ranges where
            // both are negative.
            if ((lEndOffsetInBytes < p_lStartOffset) && (lEndOffsetInBytes < p_lEndOffset))
            {
                return false;
            }
            if ((p_lStartOffset < 0) && (p_lEndOffset < 0))
            {
                return false;
            }
            // The end must be strictly after the start, so an empty range is a failure rather than
            // an empty buffer.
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
                // For start 100 and end 400 the size is 300 bytes; a range larger than
                // Int32.MaxValue makes Convert.ToInt32 throw, which the catch below turns into
                // false.
                iSize = System.Convert.ToInt32(p_lEndOffset - p_lStartOffset);
                if (this.m_objHelperClass.ReadData(out p_bytMailData, ref p_lStartOffset, ref iSize))
                {
                    this.m_objHelperClass.m_objLogFile.Info(" Mail Read Successfully!!! ");
                    return true;
                }

                this.m_objHelperClass.m_objLogFile.Info(" Mail Read Error!!! ");
                return false;
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Second forwarder to eGetAttachment with the same null check as
        /// m_objMailManipulator_eGetAttachment.
        /// </summary>
        private void m_objHelperClass_eGetAttachment(object p_obj)
        {
            if (null != this.eGetAttachment)
            {
                this.eGetAttachment(p_obj);
            }
        }

        /// <summary>
        /// Tests, ignoring case, whether the five bytes at p_iIndex spell "From:" in ASCII; the
        /// caller must make sure p_iIndex + 4 is inside the array.
        /// </summary>
        private bool IsFromMailMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> IsStartMailMarkerFound()");
            //Detect from: MailHeader
            if (p_bytMailData[p_iIndex] == 0x46 || p_bytMailData[p_iIndex] == 0x66)//F || f
            {
                if (p_bytMailData[p_iIndex + 1] == 0x72 || p_bytMailData[p_iIndex + 1] == 0x52)//r || R
                {
                    if (p_bytMailData[p_iIndex + 2] == 0x6F || p_bytMailData[p_iIndex + 2] == 0x4F)//o || O
                    {
                        if (p_bytMailData[p_iIndex + 3] == 0x4D || p_bytMailData[p_iIndex + 3] == 0x6D)//m || M
                        {
                            if (p_bytMailData[p_iIndex + 4] == 0x3A)//:
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests, ignoring case, whether the eleven bytes at p_iIndex spell "Message-id:"; the
        /// hyphen and colon must match exactly, and p_iIndex + 10 must be inside the array.
        /// </summary>
        private bool IsMessageIDMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> IsMessageIDMarkerFound()");

            if (p_bytMailData[p_iIndex] == 0x6D || p_bytMailData[p_iIndex] == 0x4D)//m || M
            {
                if (p_bytMailData[p_iIndex + 1] == 0x65 || p_bytMailData[p_iIndex + 1] == 0x45)//e || E 
                {
                    if (p_bytMailData[p_iIndex + 2] == 0x73 || p_bytMailData[p_iIndex + 2] == 0x53)//s || S
                    {
                        if (p_bytMailData[p_iIndex + 3] == 0x73 || p_bytMailData[p_iIndex + 3] == 0x53)//s || S
                        {
                            if (p_bytMailData[p_iIndex + 4] == 0x61 || p_bytMailData[p_iIndex + 4] == 0x41)//a || A
                            {
                                if (p_bytMailData[p_iIndex + 5] == 0x67 || p_bytMailData[p_iIndex + 5] == 0x47)//g || G
                                {
                                    if (p_bytMailData[p_iIndex + 6] == 0x65 || p_bytMailData[p_iIndex + 6] == 0x45)//e || E
                                    {
                                        if (p_bytMailData[p_iIndex + 7] == 0x2D)//-
                                        {
                                            if (p_bytMailData[p_iIndex + 8] == 0x69 || p_bytMailData[p_iIndex + 8] == 0x49)//i || I
                                            {
                                                if (p_bytMailData[p_iIndex + 9] == 0x64 || p_bytMailData[p_iIndex + 9] == 0x44)//d || D
                                                {
                                                    if (p_bytMailData[p_iIndex + 10] == 0x3A)//:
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
            return false;
        }

        /// <summary>
        /// Tests, ignoring case, whether the thirteen bytes at p_iIndex spell "MIME-Version:";
        /// p_iIndex + 12 must be inside the array or the indexing throws.
        /// </summary>
        private bool IsMIMEMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> IsMIMEMarkerFound()");
            //Detect MIME
            if (p_bytMailData[p_iIndex] == 0x4D || p_bytMailData[p_iIndex] == 0x6D)//M || m
            {
                if (p_bytMailData[p_iIndex + 1] == 0x49 || p_bytMailData[p_iIndex + 1] == 0x69)//I || i 
                {
                    if (p_bytMailData[p_iIndex + 2] == 0x4D || p_bytMailData[p_iIndex + 2] == 0x6D)//M || m
                    {
                        if (p_bytMailData[p_iIndex + 3] == 0x45 || p_bytMailData[p_iIndex + 3] == 0x65)//E || e
                        {
                            if (p_bytMailData[p_iIndex + 4] == 0x2D)//-
                            {
                                if (p_bytMailData[p_iIndex + 5] == 0x56 || p_bytMailData[p_iIndex + 5] == 0x76)//V || v
                                {
                                    if (p_bytMailData[p_iIndex + 6] == 0x45 || p_bytMailData[p_iIndex + 6] == 0x65)//E || e
                                    {
                                        if (p_bytMailData[p_iIndex + 7] == 0x52 || p_bytMailData[p_iIndex + 7] == 0x72)//R || r
                                        {
                                            if (p_bytMailData[p_iIndex + 8] == 0x53 || p_bytMailData[p_iIndex + 8] == 0x73)//S || s
                                            {
                                                if (p_bytMailData[p_iIndex + 9] == 0x49 || p_bytMailData[p_iIndex + 9] == 0x69)//I || i 
                                                {
                                                    if (p_bytMailData[p_iIndex + 10] == 0x4F || p_bytMailData[p_iIndex + 10] == 0x6F)//O || o
                                                    {
                                                        if (p_bytMailData[p_iIndex + 11] == 0x4E || p_bytMailData[p_iIndex + 11] == 0x6E)//N || n
                                                        {
                                                            if (p_bytMailData[p_iIndex + 12] == 0x3A)//:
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
            return false;
        }

        /// <summary>
        /// Copies one mail's byte range out of the source file into a file in p_strDstPath and
        /// rebuilds it as EML; on success p_objMailInfo.m_strEmlPath is changed to the new file's
        /// full path, which the caller sees through the ref parameter.
        /// </summary>
        private bool SaveEMLFile(ref string p_strDstPath, ref MboxMailInfo p_objMailInfo)
        {
            CFile objSrcEMLFile = null;
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> SaveEMLFile()");
            // An existing file at m_strEmlPath counts as already saved, so calling this again for
            // the same mail does no new work.
            if (System.IO.File.Exists(p_objMailInfo.m_strEmlPath))
            {
                return true;
            }

            // An empty EML path or a stop request ends the call before the source is opened.
            if (string.IsNullOrEmpty(p_objMailInfo.m_strEmlPath) || this.m_bStopProcess)
            {
                return false;
            }

            string strSrcPath = this.m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSrcPath))
            {
                return false;
            }

            if (false == System.IO.File.Exists(strSrcPath))
            {
                return false;
            }

            // A separate CFile handle on the source is used here, distinct from the one the helper
            // keeps open.
            objSrcEMLFile = new CFile(strSrcPath);
            if (false == objSrcEMLFile.OpenFile())
            {
                return false;
            }
            // The output file name is derived from the mail's current m_strEmlPath; without a name
            // there is nothing to write.
            string strName = this.m_objHelperClass.GetNameFromSourceFilePath(ref p_objMailInfo.m_strEmlPath);
            if (string.IsNullOrEmpty(strName))
            {
                return false;
            }

            Byte[] bytMailData = null;
            try
            {
                // Reads exactly m_lSize bytes from m_lStartMailOffset; the casts to UInt64 and
                // UInt32 assume both values are non-negative and that the size fits in 32 bits.
                if (objSrcEMLFile.ReadData(out bytMailData, (UInt64)p_objMailInfo.m_lStartMailOffset, (UInt32)p_objMailInfo.m_lSize))
                {
                    // The raw bytes are written first because CreateNewEmlFile loads, deletes and
                    // rewrites the file at that same path.
                    System.IO.File.WriteAllBytes(Path.Combine(p_strDstPath, strName), bytMailData);
                    this.CreateNewEmlFile(Path.Combine(p_strDstPath, strName));
                    // Set only after the rewrite, so m_strEmlPath points at the output file from
                    // then on and the existence check at the top returns true on a later call.
                    p_objMailInfo.m_strEmlPath = Path.Combine(p_strDstPath, strName);
                }
                else
                {
                    this.m_objHelperClass.m_objLogFile.Info("Read Error!!!");
                    return false;
                }

            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (objSrcEMLFile != null)
                {
                    objSrcEMLFile.Dispose();
                }
                this.m_objHelperClass.m_objLogFile.Info("Read Error!!!");
            }
            return true;
        }

        //This method gets called once to define the Folder name
        private bool RaiseFolderFoundEvent()
        {
            // The source file must exist and yield a name, and m_objMailbox must already be set,
            // since the folder ID and path are built from it; Scan calls RaiseMailBoxFoundEvent
            // first for that reason.
            string strSourceFilePath = this.m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSourceFilePath))
            {
                return false;
            }
            if (false == System.IO.File.Exists(strSourceFilePath))
            {
                return false;
            }
            string strFolderName = this.m_objHelperClass.GetNameFromSourceFilePath();
            if (string.IsNullOrEmpty(strFolderName))
            {
                return false;
            }
            // A new GUID is generated on each call, so a second call would report a folder with a
            // different ID.
            this.m_objFolder = new Folder();
            this.m_objFolder.m_objFolderID = new FolderID();
            this.m_objFolder.m_objFolderID.m_objMailboxId = this.m_objMailbox.m_objMailboxID;
            this.m_objFolder.m_objFolderID.m_strFolderID = (System.Guid.NewGuid().ToString());
            this.m_objFolder.m_strFolderName = strFolderName;
            // With the same source path, mailbox and folder names come from the same
            // GetNameFromSourceFilePath call, so the path is that name, a backslash, and the name
            // again.
            this.m_objFolder.m_folderPath = this.m_objMailbox.m_strMailboxName + "\\" + strFolderName;
            this.m_objFolder.m_strMailboxName = this.m_objMailbox.m_strMailboxName;
            this.m_objFolder.m_FolderType = FolderType.eGeneral;
            this.m_objFolder.m_parentFolderID = this.m_objMailbox.m_objMailboxID.m_strMailboxID;

            if (null != this.eGetFolder)
            {
                this.eGetFolder(this.m_objFolder);
            }

            //notify UI base on requirement
            return true;
        }

        //This method gets called once only to define the
        //Mailbox name and its ID
        private bool RaiseMailBoxFoundEvent()
        {
            // Builds the single mailbox for the source file and raises eGetMailbox; it fails when
            // the source path is empty, the file is missing or no name can be taken from it.
            string strSourceFilePath = this.m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSourceFilePath))
            {
                return false;
            }
            if (false == System.IO.File.Exists(strSourceFilePath))
            {
                return false;
            }
            string strMailboxName = this.m_objHelperClass.GetNameFromSourceFilePath();
            if (string.IsNullOrEmpty(strMailboxName))
            {
                return false;
            }
            this.m_objMailbox = new Mailbox();
            this.m_objMailbox.m_objMailboxID = new MailboxID();
            // The reader GUID links the mailbox to this reader; the mailbox ID itself is a fresh
            // GUID per call.
            this.m_objMailbox.m_objMailboxID.m_strReaderID = this.m_ReaderGuid.ToString();
            this.m_objMailbox.m_objMailboxID.m_strMailboxID = System.Guid.NewGuid().ToString();
            this.m_objMailbox.m_strMailboxName = strMailboxName;

            if (null != this.eGetMailbox)
            {
                this.eGetMailbox(this.m_objMailbox);
            }
            //notify UI base on requirement
            return true;
        }

        /// <summary>
        /// Compares the eight bytes starting at p_iIndex with a fixed separator sequence; the
        /// caller must guarantee p_iIndex + 7 is inside the array, as ThreadProcSearchMails does by
        /// stopping at i + 7 &gt;= Length.
        /// </summary>
        private bool IsBATMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> IsStartMailMarkerFound()");

            if (p_bytMailData[p_iIndex] == 0x21 && p_bytMailData[p_iIndex + 1] == 0x09 && p_bytMailData[p_iIndex + 2] == 0x70 && p_bytMailData[p_iIndex + 3] == 0x19 && p_bytMailData[p_iIndex + 4] == 0x30 && p_bytMailData[p_iIndex + 5] == 0x00 && p_bytMailData[p_iIndex + 6] == 0x00 && p_bytMailData[p_iIndex + 7] == 0x00)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Worker for one chunk: finds every separator whose start lies in [m_lStartChunk,
        /// m_lEndChunk) and queues the mail that ends before each one, then follows its last mail
        /// past the chunk end to the next separator or to the end of the file.
        /// </summary>
        private void ThreadProcSearchMails(object p_objThreadParams)
        {
            ThreadParams objThreadParams = (ThreadParams)p_objThreadParams;
            this.m_objHelperClass.m_objLogFile.Info("BATMailAnalyser -> SearchMails()");
            CFile objFile = null;
            // lMailStartOffset always holds the absolute file offset of bytMailData[i], so a found
            // separator's position is read straight from it.
            Int64 lMailStartOffset = objThreadParams.m_lStartChunk;
            byte[] bytMailData = null;
            // Reads proceed in 1 MiB buffers, the same size below which Scan uses a single thread.
            int iReadSize = 1048576;
            bool bMarkerStartFound = true;
            bool bMarkerNewStartFound = false;
            //a later thread's first mail starts at the first marker in its own chunk
            long portion = (objThreadParams.m_lStartChunk > 0) ? -1 : 0;
            // Stays -1 while no mail is open; a non-negative portion is the offset of the
            // separator that opened the current mail.
            long portionEnd = -1;
            string strImportance = string.Empty;
            MboxMailInfo objMailObject = null;

            try
            {
                //where the actual binary search happens
                objFile = new CFile(this.m_objHelperClass.GetSourceFilePath());
                if (false == objFile.OpenFile())
                {
                    return;
                }
                // Continues while a full 8-byte separator could still start inside the chunk and
                // no stop has been requested.
                while (((lMailStartOffset + 7) <= objThreadParams.m_lEndChunk) && (false == this.m_bStopProcess))
                {
                    // Steps back 6 before each read after the first; together with the +6 at the
                    // buffer break this restarts at the first unexamined byte. With a read at S of
                    // L bytes the loop stops at i = L - 7, offset S + L - 7, moves to S + L - 1,
                    // and the next read begins at S + L - 7.
                    if ((lMailStartOffset - 6) > objThreadParams.m_lStartChunk)
                    {
                        lMailStartOffset = lMailStartOffset - 6;
                    }
                    // A failed read ends the chunk loop; the last-portion step below still runs
                    // for any mail already opened.
                    if (objFile.ReadData(out bytMailData, (UInt64)lMailStartOffset, (UInt32)iReadSize))
                    {
                        for (int i = 0; i < bytMailData.Length; i++)
                        {
                            //the 8-byte marker must lie wholly in the buffer; the next read starts (6 back) where this one stopped;
                            //markers from the chunk end on are the next thread's
                            if ((i + 7) >= bytMailData.Length || this.m_bStopProcess || lMailStartOffset >= objThreadParams.m_lEndChunk)
                            {
                                // The +6 is undone by the step back at the top of the next pass;
                                // when the chunk end has been reached it instead pushes the offset
                                // past the while condition.
                                lMailStartOffset = lMailStartOffset + 6;
                                break;
                            }

                            //This navigates through the bytes array
                            if (bMarkerStartFound && false == bMarkerNewStartFound && this.IsBATMarkerFound(ref bytMailData, ref i))
                            {
                                //create a MIME File from where the previous marker was found to where the 
                                //  BAT marker found this time

                                portionEnd = lMailStartOffset - 1;
                                // No mail is queued for the first separator of a later chunk
                                // (portion is -1) or when nothing lies between two separators;
                                // bytes before a later chunk's first separator belong to the
                                // previous thread's last mail.
                                if (portion >= 0 && portion < portionEnd)
                                {
                                    // Only a mail starting at offset 0 keeps its first bytes;
                                    // every other mail starts 48 bytes after its separator. For
                                    // separators at 1000 and 5000 the queued mail has start 1048,
                                    // end 4999 and size 3951.
                                    if (portion > 0)
                                    {
                                        /*Start of subsequent portion will be end of the end of
                                         * the previous portion which will be +48
                                         */
                                        portion = portion + 48;
                                    }

                                    // Example for the first chunk: with its first separator at 200
                                    // the first mail has start 0, end 199 and size 199; with a
                                    // separator at 0 nothing is queued and portion becomes 0.
                                    objMailObject = new MboxMailInfo();
                                    objMailObject.m_lStartMailOffset = portion;
                                    objMailObject.m_lEndMailOffset = (portionEnd);
                                    // Size is end minus start, so SaveEMLFile reads from the start
                                    // up to but not including the end offset.
                                    objMailObject.m_lSize = (portionEnd - portion);


                                    this.m_objQMailObjToWrite.Enqueue(objMailObject);
                                    // Signals after each enqueue so the writer side learns of new
                                    // entries; the event is manual-reset and stays set.
                                    this.m_objQOptimizationEvent.Set();
                                }
                                // The separator just found opens the next mail; portionEnd returns
                                // to -1, which the last-portion check below relies on.
                                portion = lMailStartOffset;
                                portionEnd = -1;
                                bMarkerStartFound = true;
                                bMarkerNewStartFound = false;

                            }
                            // Keeps the absolute offset in step with i on every byte, matched or
                            // not.
                            lMailStartOffset = lMailStartOffset + 1;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                //For last portion
                if (portion >= 0 && portion < objThreadParams.m_lTotalFileSize && portionEnd == -1)
                {
                    // This is always true here; the block tracks the mail opened by the chunk's
                    // last separator, which may run into the following chunks.
                    if (bMarkerStartFound)
                    {
                        //the last mail runs past the chunk end to the next marker: start the
                        //search just past its own marker (the read steps 6 back)
                        lMailStartOffset = portion + 7;
                        // Reset so the loop below stops on the first separator it finds beyond the
                        // current mail's own.
                        bMarkerNewStartFound = false;
                        // Bounded by the total file size rather than the chunk end, because the
                        // last mail's end may lie in any later part of the file.
                        while (((lMailStartOffset + 7) <= objThreadParams.m_lTotalFileSize) && (false == this.m_bStopProcess) && (false == bMarkerNewStartFound))
                        {
                            // Starting from portion + 7 this reads from portion + 1, just past the
                            // first byte of the mail's own separator, so that separator is not
                            // matched again.
                            if ((lMailStartOffset - 6) > 0)
                            {
                                lMailStartOffset = lMailStartOffset - 6;
                            }
                            // Same buffer stepping as the chunk loop, but a failed read simply
                            // leaves the mail to be closed at the end of the file.
                            if (objFile.ReadData(out bytMailData, (UInt64)lMailStartOffset, (UInt32)iReadSize))
                            {
                                for (int i = 0; i < bytMailData.Length; i++)
                                {
                                    // Unlike the chunk loop, there is no chunk-end test here; only
                                    // the buffer end and a stop request break out.
                                    if ((i + 7) >= bytMailData.Length || this.m_bStopProcess)
                                    {
                                        lMailStartOffset = lMailStartOffset + 6;
                                        break;
                                    }

                                    // After the first match bMarkerNewStartFound blocks further
                                    // matches; the for loop runs on to the buffer end and the
                                    // while loop then exits.
                                    if (bMarkerStartFound && false == bMarkerNewStartFound && this.IsBATMarkerFound(ref bytMailData, ref i))
                                    {
                                        // The next separator found ends the mail here, exactly as
                                        // in the chunk loop, with the same 48-byte adjustment.
                                        portionEnd = lMailStartOffset - 1;

                                        if (portion < portionEnd)
                                        {
                                            if (portion > 0)
                                            {
                                                portion = portion + 48;
                                            }
                                            objMailObject = new MboxMailInfo();
                                            objMailObject.m_lStartMailOffset = portion;
                                            objMailObject.m_lEndMailOffset = (portionEnd);
                                            objMailObject.m_lSize = (portionEnd - portion);

                                            this.m_objQMailObjToWrite.Enqueue(objMailObject);
                                            this.m_objQOptimizationEvent.Set();
                                        }
                                        // The separator found belongs to the next thread's chunk,
                                        // which queues the mail it opens, so this thread only
                                        // records it and stops.
                                        portion = lMailStartOffset;
                                        portionEnd = -1;
                                        bMarkerStartFound = true;
                                        bMarkerNewStartFound = true;

                                    }
                                    lMailStartOffset = lMailStartOffset + 1;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // No later separator: the mail runs to the end of the file, e.g. a
                        // separator at 9000 in a 12000-byte file gives start 9048, end 12000, size
                        // 2952.
                        if (false == bMarkerNewStartFound && portion < objThreadParams.m_lTotalFileSize)
                        {
                            if (portion > 0)
                            {
                                portion = portion + 48;
                            }

                            objMailObject = new MboxMailInfo();
                            objMailObject.m_lStartMailOffset = portion;
                            objMailObject.m_lEndMailOffset = (objThreadParams.m_lTotalFileSize);
                            objMailObject.m_lSize = (objThreadParams.m_lTotalFileSize - portion);

                            this.m_objQMailObjToWrite.Enqueue(objMailObject);
                            this.m_objQOptimizationEvent.Set();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                // The finally block runs even after an exception or an early open failure, so
                // Scan's wait on this thread's done event is always released.
                if (objFile != null)
                {
                    objFile.Dispose();
                }
                // Set before the queue event, so a waiter woken by the queue event can already see
                // this thread as finished.
                objThreadParams.m_doneEvent.Set();
                this.m_objQOptimizationEvent.Set();
            }
        }

        /// <summary>
        /// Loads the EML at p_strEMLFilePath with Chilkat, deletes the file, copies its parts into
        /// a new Chilkat.Email and saves that to the same path; it returns false only for a null or
        /// empty path and true otherwise, with errors only logged.
        /// </summary>
        public bool CreateNewEmlFile(string p_strEMLFilePath)
        {
            string strTo = string.Empty;
            string strEmail = string.Empty;

            Chilkat.Email chilkatMail = new Chilkat.Email();
            Chilkat.Email chilkatMailNew = new Chilkat.Email();

            if (string.IsNullOrEmpty(p_strEMLFilePath))
            {
                return false;
            }

            // A missing file is logged and still gives true.
            if (File.Exists(p_strEMLFilePath))
            {
                try
                {
                    // A load failure throws into the outer catch, so the original file is not
                    // deleted in that case.
                    bool success = chilkatMail.LoadEml(p_strEMLFilePath);
                    if (success != true)
                    {
                        throw (new Exception(chilkatMail.LastErrorText));
                    }

                    try
                    {
                        // The file is deleted before the copy is built; SaveEml at the end writes
                        // the new version to the same path.
                        File.Delete(p_strEMLFilePath);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // Each header is copied in its own try so one bad field does not stop the
                        // rest.
                        for (int i = 0, iCount = chilkatMail.NumHeaderFields; i < iCount; i++)
                        {

                            try
                            {
                                chilkatMailNew.AddHeaderField(chilkatMail.GetHeaderFieldName(i), chilkatMail.GetHeaderFieldValue(i));
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    chilkatMailNew.LocalDate = chilkatMail.LocalDate;

                    strTo = strEmail = string.Empty;
                    // Addresses are joined into a single string with ", " and added as one entry;
                    // e.g. To list "a", "", "c" gives "a, c", since empty entries are skipped.
                    for (int i = 0; i < chilkatMail.NumTo; i++)
                    {
                        strEmail = chilkatMail.GetTo(i);
                        if (!string.IsNullOrEmpty(strEmail))
                        {
                            strTo = strTo + strEmail;
                            if ((i + 1) < chilkatMail.NumTo)
                            {
                                strTo = strTo + ", ";
                            }
                        }
                    }
                    // The name argument is null, so only the joined address text is passed.
                    chilkatMailNew.AddTo(null, strTo);
                    strEmail = null;
                    strTo = null;

                    strTo = strEmail = string.Empty;
                    for (int i = 0; i < chilkatMail.NumCC; i++)
                    {
                        strEmail = chilkatMail.GetCC(i);
                        if (!string.IsNullOrEmpty(strEmail))
                        {
                            strTo = strTo + strEmail;
                            if ((i + 1) < chilkatMail.NumCC)
                            {
                                strTo = strTo + ", ";
                            }
                        }
                    }
                    chilkatMailNew.AddCC(null, strTo);
                    strEmail = null;
                    strTo = null;

                    strTo = strEmail = string.Empty;
                    for (int i = 0; i < chilkatMail.NumBcc; i++)
                    {
                        strEmail = chilkatMail.GetBcc(i);
                        if (!string.IsNullOrEmpty(strEmail))
                        {
                            strTo = strTo + strEmail;
                            if ((i + 1) < chilkatMail.NumBcc)
                            {
                                strTo = strTo + ", ";
                            }
                        }
                    }
                    chilkatMailNew.AddBcc(null, strTo);
                    strEmail = null;
                    strTo = null;

                    // The plain Body is always copied; the charset branch below adds decoded HTML
                    // and plain-text bodies when a charset is present.
                    chilkatMailNew.Body = chilkatMail.Body;
                    // The raw body bytes are decoded with the .NET encoding for the mail's
                    // charset; if that lookup fails the conversion below throws, is logged, and
                    // only the Body copied above remains.
                    if (!string.IsNullOrEmpty(chilkatMail.Charset))
                    {
                        System.Text.Encoding objEncoding = null;
                        try
                        {
                            objEncoding = System.Text.Encoding.GetEncoding(chilkatMail.Charset);
                        }
                        catch (System.Exception ex)
                        {
                            objEncoding = null;
                            this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                        }

                        try
                        {
                            if (chilkatMail.HasHtmlBody())
                            {
                                chilkatMailNew.SetHtmlBody(objEncoding.GetString(chilkatMail.GetMbHtmlBody(chilkatMail.Charset)));
                            }
                            if (chilkatMail.HasPlainTextBody())
                            {
                                chilkatMailNew.AddPlainTextAlternativeBody(objEncoding.GetString(chilkatMail.GetMbPlainTextBody(chilkatMail.Charset)));
                            }
                        }
                        catch (System.Exception ex)
                        {
                            this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                        }
                    }

                    // When FromAddress is empty, the first header named "from", matched
                    // case-insensitively, supplies the address.
                    chilkatMailNew.FromName = chilkatMail.FromName;
                    chilkatMailNew.FromAddress = chilkatMail.FromAddress;
                    try
                    {
                        if (string.IsNullOrEmpty(chilkatMailNew.FromAddress))
                        {
                            for (int i = 0, iCount = chilkatMail.NumHeaderFields; i < iCount; i++)
                            {
                                String strHeaderFieldName = chilkatMail.GetHeaderFieldName(i);
                                if (strHeaderFieldName.ToLower().Equals("from"))
                                {
                                    chilkatMailNew.FromAddress = chilkatMail.GetHeaderField(strHeaderFieldName);
                                    break;
                                }
                                strHeaderFieldName = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    chilkatMailNew.Subject = chilkatMail.Subject;
                    chilkatMailNew.ReplyTo = chilkatMail.ReplyTo;

                    chilkatMailNew.Mailer = chilkatMail.Mailer;
                    // Each regular attachment is re-added from its bytes, file name and content
                    // type.
                    for (int i = 0; i < chilkatMail.NumAttachments; i++)
                    {
                        chilkatMailNew.SetAttachmentFilename(i, chilkatMail.GetAttachmentFilename(i));
                        chilkatMailNew.AddDataAttachment2(chilkatMail.GetAttachmentFilename(i), chilkatMail.GetAttachmentData(i), chilkatMail.GetAttachmentContentType(i));
                    }

                    // Attached messages are written as files into the helper's destination folder
                    // and then attached to the new mail by that path.
                    for (int i = 0; i < chilkatMail.NumAttachedMessages; i++)
                    {
                        String strAttachName = chilkatMail.GetAttachedMessageFilename(i);
                        if (!string.IsNullOrEmpty(strAttachName))
                        {
                            byte[] bytData = null;
                            System.IO.FileStream objFile = null;
                            try
                            {
                                // Path.GetFileName keeps only the last part of the name, and "."
                                // or ".." are skipped, so output stays inside the destination
                                // folder.
                                strAttachName = Path.GetFileName(strAttachName);
                                if (string.IsNullOrEmpty(strAttachName) || strAttachName == "." || strAttachName == "..")
                                {
                                    continue;
                                }
                                // The attached message is written as its full MIME bytes.
                                Chilkat.Email chilkatAttachmentMail = chilkatMail.GetAttachedMessage(i);
                                bytData = chilkatAttachmentMail.GetMimeBinary();

                                try
                                {
                                    // FileMode.Create replaces an existing file of the same name
                                    // in the destination folder.
                                    objFile = new FileStream(Path.Combine(this.m_objHelperClass.m_strDestinationPath, strAttachName), FileMode.Create);
                                    objFile.Write(bytData, 0, bytData.Length);
                                }
                                catch (Exception ex)
                                {
                                }
                                finally
                                {
                                    objFile.Close();
                                    objFile = null;
                                    chilkatAttachmentMail = null;
                                    bytData = null;
                                }

                                // Attached from the file written just above, so that file must
                                // exist at this point.
                                chilkatMailNew.AddFileAttachment(Path.Combine(this.m_objHelperClass.m_strDestinationPath, strAttachName));

                                try
                                {
                                    File.Create(Path.Combine(this.m_objHelperClass.m_strDestinationPath, strAttachName));
                                }
                                catch (Exception ex)
                                {
                                }
                                strAttachName = null;
                            }
                            catch (System.Exception ex)
                            {
                                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                            }
                        }
                    }

                    // The source Chilkat object is released before saving, then the new one after.
                    if (chilkatMail != null)
                    {
                        chilkatMail.Dispose();
                        chilkatMail = null;
                    }
                    // Saves over the original path, which was deleted earlier in this method.
                    chilkatMailNew.SaveEml(p_strEMLFilePath);
                    if (chilkatMailNew != null)
                    {
                        chilkatMailNew.Dispose();
                        chilkatMailNew = null;
                    }
                }
                catch (System.Exception ex)
                {
                    this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                }
            }
            else
            {
                this.m_objHelperClass.m_objLogFile.Info("File does not Exists.");
            }
            return true;
        }

        /// <summary>
        /// Walks attached messages depth-first: each nested message is processed by a recursive
        /// call first, then its MIME bytes are attached to p_objMail.
        /// </summary>
        private void addAttachments(ref Chilkat.Email p_objMail)
        {
            try
            {
                // NumAttachedMessages is read again on every pass of the loop.
                for (int i = 0; i < p_objMail.NumAttachedMessages; i++)
                {
                    String strAttachName = p_objMail.GetAttachedMessageFilename(i);
                    if (!string.IsNullOrEmpty(strAttachName))
                    {
                        byte[] bytData = null;
                        try
                        {
                            Chilkat.Email chilkatAttachmentMail = p_objMail.GetAttachedMessage(i);
                            // Recursion reaches nested messages of any depth before their parent
                            // is attached.
                            addAttachments(ref chilkatAttachmentMail);

                            bytData = chilkatAttachmentMail.GetMimeBinary();
                            p_objMail.AttachMessage(bytData);
                            bytData = null;
                        }
                        catch (System.Exception ex)
                        {
                            bytData = null;
                            this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
            }
            
        }

        /// <summary>
        /// Loads p_strSourceEMLFileName and copies charset, bodies, headers, dates, sender and
        /// mailer fields into a second Chilkat.Email; it returns false only when the load fails.
        /// </summary>
        public bool SaveEml(string p_strSourceEMLFileName, string p_strDestinationPath)
        {
            Chilkat.Email chilkatMail = new Chilkat.Email();
            Chilkat.Email chilkatMailNew = new Chilkat.Email();

            bool success = chilkatMail.LoadEml(p_strSourceEMLFileName);
            if (success != true)
            {
                return false;
            }

            // Bounce address and charset are copied before the bodies, which are then set in that
            // charset's bytes.
            chilkatMailNew.BounceAddress = chilkatMail.BounceAddress;
            chilkatMailNew.Charset = chilkatMail.Charset;

            chilkatMailNew.Body = chilkatMail.Body;
            if (!string.IsNullOrEmpty(chilkatMail.Charset))
            {
                try
                {
                    System.Text.Encoding objEncoding = System.Text.Encoding.GetEncoding(chilkatMail.Charset);
                }
                catch (System.Exception ex)
                {
                    this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                }

                try
                {
                    if (chilkatMail.HasHtmlBody())
                    {
                        chilkatMailNew.SetMbHtmlBody(chilkatMail.Charset, chilkatMail.GetMbHtmlBody(chilkatMail.Charset));
                    }
                    if (chilkatMail.HasPlainTextBody())
                    {
                        chilkatMailNew.SetMbPlainTextBody(chilkatMail.Charset, chilkatMail.GetMbPlainTextBody(chilkatMail.Charset));
                    }
                }
                catch (System.Exception ex)
                {

                    this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                }
            }
            // Headers are copied in their original order, without a per-field try.
            for (int i = 0; i < chilkatMail.NumHeaderFields; i++)
            {
                chilkatMailNew.AddHeaderField(chilkatMail.GetHeaderFieldName(i), chilkatMail.GetHeaderFieldValue(i));
            }
            chilkatMailNew.EmailDate = chilkatMail.EmailDate;
            chilkatMailNew.FileDistList = chilkatMail.FileDistList;
            chilkatMailNew.From = chilkatMail.From;
            chilkatMailNew.FromAddress = chilkatMail.FromAddress;
            chilkatMailNew.FromName = chilkatMail.FromName;
            chilkatMailNew.LocalDate = chilkatMail.LocalDate;

            chilkatMailNew.Mailer = chilkatMail.Mailer;
            return true;
        }

        /// <summary>
        /// Clears both counters so each retrieval call reports only its own results.
        /// </summary>
        private void ResetCountVariables()
        {
            this.m_uiSuccessAttachmentCnt = 0;
            this.m_uiSuccessMailCnt = 0;
        }

        /// <summary>
        /// Clears the stop flag so a reader halted by StopProcess can run again.
        /// </summary>
        public void Reset()
        {
            this.m_bStopProcess = false;
        }

        /// <summary>
        /// Scans the whole source file in parallel and returns when every search thread and the
        /// queue-writer thread have signaled done; false means the mailbox or folder could not be
        /// built, the file is empty, or thread setup threw.
        /// </summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            bool bResult;
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> Scan()");

            Mode mode = p_objScanParams.m_objMode;
            this.m_Mode = p_objScanParams.m_objMode;
            // Must exist before any thread is queued, because search threads call Set on it.
            this.m_objQOptimizationEvent = new ManualResetEvent(false);
            // Mailbox before folder: RaiseFolderFoundEvent builds its IDs and path from
            // m_objMailbox.
            if (false == this.RaiseMailBoxFoundEvent())
            {
                return false;
            }
            if (false == this.RaiseFolderFoundEvent())
            {
                return false;
            }
            // GetFileSize is called on the helper, so its source file must be open.
            long lFileSize = this.m_objHelperClass.GetFileSize();
            if (lFileSize <= 0)
            {
                return false;
            }

            // A thread count of zero or below falls back to one.
            if (p_objScanParams.m_iNumOfThreadsInPool <= 0)
            {
                p_objScanParams.m_iNumOfThreadsInPool = 1;
            }

            // Files of at most 1 MiB are scanned by one thread, since a single read buffer covers
            // them.
            if (1048576 >= lFileSize)
            {
                p_objScanParams.m_iNumOfThreadsInPool = 1;
            }

            try
            {
                // Chunks are equal by integer division and the last one takes the remainder; for
                // 10,000,005 bytes and 4 threads each chunk is 2,500,001 bytes, starting at 0,
                // 2,500,001, 5,000,002 and 7,500,003, and the last ends at 10,000,005.
                long lChunkSize = lFileSize / p_objScanParams.m_iNumOfThreadsInPool;
                long lStartOffset = 0;
                this.m_objThreadParams = new ThreadParams[p_objScanParams.m_iNumOfThreadsInPool];
                for (int i = 0; i < p_objScanParams.m_iNumOfThreadsInPool; i++)
                {
                    this.m_objThreadParams[i] = new ThreadParams();
                    this.m_objThreadParams[i].m_iThreadContext = i;
                    this.m_objThreadParams[i].m_lTotalFileSize = lFileSize;
                    this.m_objThreadParams[i].m_lStartChunk = lStartOffset;
                    //the last chunk also takes what the division leaves over
                    this.m_objThreadParams[i].m_lEndChunk = (i == p_objScanParams.m_iNumOfThreadsInPool - 1) ? lFileSize : lStartOffset + lChunkSize;
                    // Each search thread gets its own unsignaled done event, set in the finally
                    // block of ThreadProcSearchMails.
                    this.m_objThreadParams[i].m_doneEvent = new ManualResetEvent(false);
                    // Search threads run on the thread pool and share the queue, the stop flag and
                    // m_objQOptimizationEvent.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSearchMails), this.m_objThreadParams[i]);
                    lStartOffset = lStartOffset + lChunkSize;
                }
                // The writer thread gets its own parameter object, not part of m_objThreadParams,
                // so it is not counted by AllThreadsCompleted.
                ThreadParams objThreadParams = new ThreadParams();
                objThreadParams.m_doneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcWriteAllMailsInQ), objThreadParams);


                // Blocks with no timeout; Scan returns only after every search thread has set its
                // done event.
                foreach (ThreadParams objThreadParam in this.m_objThreadParams)
                {
                    objThreadParam.m_doneEvent.WaitOne();
                }

                // The writer's done event is waited for last, after all search threads.
                objThreadParams.m_doneEvent.WaitOne();
                // 100 percent is reported only on the success path.
                if (null != this.eGetPercentage)
                {
                    this.eGetPercentage(100);
                }
                bResult = true;
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                bResult = false;
            }
            finally
            {
                // Runs on success and failure alike, after all waits have returned or an exception
                // was caught.
                System.GC.Collect();
            }
            return bResult;
        }

        /// <summary>
        /// Returns the same GUID that mailbox IDs carry in m_strReaderID.
        /// </summary>
        public Guid GetReaderGuid()
        {
            return this.m_ReaderGuid;
        }

        /// <summary>
        /// Sets the stop flag to the given value directly, unlike StopProcess, which only moves it
        /// from false to true.
        /// </summary>
        public void SetProcessFlag(bool p_bStopProcess)
        {
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SetProcessFlag()");
            this.m_bStopProcess = p_bStopProcess;
        }

        /// <summary>
        /// Returns false when a stop was already requested, true when this call set the flag.
        /// </summary>
        public bool StopProcess()
        {
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> StopProcess()");
            if (this.m_bStopProcess)
            {
                return false;
            }
            this.m_bStopProcess = true;
            return true;
        }
        /// <summary>
        /// Runs ThreadProcGetMailList on a dedicated thread over a copy of the given IDs and blocks
        /// until it signals; the result is whatever the worker leaves in m_uiSuccessMailCnt.
        /// </summary>
        public uint GetMailList(MailID[] p_objMailIds)
        {
            // Counters are cleared before the worker starts, so the returned count covers only
            // this call.
            this.ResetCountVariables();
            GetMailListParams objGetMailListParams = new GetMailListParams();
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetMailListParams.m_objThreadParam = objThreadParam;
            // The IDs are copied, so the caller's array can be changed once the worker runs.
            objGetMailListParams.m_objMailIds = new MailID[p_objMailIds.Length];
            p_objMailIds.CopyTo(objGetMailListParams.m_objMailIds, 0);
            Thread tMailListRetrievalThread = new Thread(new ParameterizedThreadStart(ThreadProcGetMailList));
            tMailListRetrievalThread.Start(objGetMailListParams);
            // Blocks the calling thread until the worker sets its done event.
            objThreadParam.m_doneEvent.WaitOne();
            return this.m_uiSuccessMailCnt;
        }

        /// <summary>
        /// Shared by both GetFolderItems overloads: runs ThreadProcGetFolderItems on its own
        /// thread, waits for it, then raises eFolderItemsCompletion with the folder ID and the mail
        /// count.
        /// </summary>
        private void processFolderParams(GetParams p_oGetParams, FolderID p_objFolderId)
        {
            this.ResetCountVariables();

            GetFolderItemsParams objGetFolderItemsParam = new GetFolderItemsParams();
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetFolderItemsParam.m_oGetParams = p_oGetParams;
            objGetFolderItemsParam.m_objThreadParam = objThreadParam;
            objGetFolderItemsParam.m_objFolderId = p_objFolderId;

            // A dedicated Thread, not the thread pool, carries the folder request and its
            // parameters.
            Thread tMailListRetrievalThread = new Thread(new ParameterizedThreadStart(ThreadProcGetFolderItems));
            tMailListRetrievalThread.Start(objGetFolderItemsParam);
            objThreadParam.m_doneEvent.WaitOne();

            // The completion event is raised only after the worker has signaled, so the reported
            // count is final.
            if (null != this.eFolderItemsCompletion)
            {
                ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                objFolderCompletion.m_objFolderID = p_objFolderId;
                objFolderCompletion.m_uiFolderItemsCnt = this.m_uiSuccessMailCnt;
                this.eFolderItemsCompletion(objFolderCompletion);
            }
        }

        /// <summary>
        /// Same as the GetParams overload with null parameters.
        /// </summary>
        public uint GetFolderItems(FolderID p_objFolderId)
        {
            this.processFolderParams(null, p_objFolderId);
            return this.m_uiSuccessMailCnt;
        }

        /// <summary>
        /// Same pattern as GetMailList for attachment IDs; the returned value is
        /// m_uiSuccessAttachmentCnt after the worker signals.
        /// </summary>
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            this.ResetCountVariables();
            GetAttachmentsFromIdsParams objGetAttachmentsFromIdsParams = new GetAttachmentsFromIdsParams();
            ThreadParams objThreadParam = new ThreadParams();
            objThreadParam.m_doneEvent = new ManualResetEvent(false);
            objGetAttachmentsFromIdsParams.m_objThreadParam = objThreadParam;
            objGetAttachmentsFromIdsParams.m_objAttachmentIds = new AttachmentID[p_objAttachmentIds.Length];
            p_objAttachmentIds.CopyTo(objGetAttachmentsFromIdsParams.m_objAttachmentIds, 0);
            Thread tAttachmentListRetrievalThread = new Thread(new ParameterizedThreadStart(ThreadProcGetAttachmentsFromAttachmentIds));
            tAttachmentListRetrievalThread.Start(objGetAttachmentsFromIdsParams);
            objThreadParam.m_doneEvent.WaitOne();
            return this.m_uiSuccessAttachmentCnt;
        }

        /// <summary>
        /// Reports the one mailbox again; it gives 1 only when a mailbox exists and a handler is
        /// attached, and 0 otherwise.
        /// </summary>
        public uint GetAllMailBoxes()
        {
            if (null != this.m_objMailbox && null != this.eGetMailbox)
            {
                this.eGetMailbox(this.m_objMailbox);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Re-raises eGetFolder for the single folder when the given mailbox ID matches its own;
        /// empty IDs or a null argument give 0 without raising.
        /// </summary>
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            if (null == p_objMailBoxId)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(p_objMailBoxId.m_strMailboxID))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(p_objMailBoxId.m_strReaderID))
            {
                return 0;
            }
            // The folder is raised only when its mailbox ID equals p_objMailBoxId.m_strMailboxID
            // and a handler is attached.
            if (null != this.m_objFolder && this.m_objFolder.m_objFolderID.m_objMailboxId.m_strMailboxID.Equals(p_objMailBoxId.m_strMailboxID) && null != this.eGetFolder)
            {
                this.eGetFolder(this.m_objFolder);
            }
            // Returns 0 on every path; callers learn of the folder only through eGetFolder.
            return 0;
        }

        /// <summary>
        /// This reader reports no subtype, as an empty string.
        /// </summary>
        public String GetReaderSubType()
        {
            return string.Empty;
        }

        /// <summary>
        /// Restores only the mail table from p_strDeSerialiseFilePath; the binder accepts only
        /// Hashtable and MboxMailInfo, and the objects Serialize writes after the table are not
        /// read.
        /// </summary>
        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> DeSerialize()");
            if (string.IsNullOrEmpty(p_strDeSerialiseFilePath))
            {
                return false;
            }
            if (this.m_bStopProcess)
            {
                return false;
            }

            Stream objStream = null;
            try
            {
                if (false == System.IO.File.Exists(p_strDeSerialiseFilePath))
                {
                    return false;
                }
                // Cleared before the file is opened, so a failed read leaves the mail table null
                // rather than holding the old contents.
                this.m_objAllMails = null;
                objStream = System.IO.File.Open(p_strDeSerialiseFilePath, System.IO.FileMode.Open);
                BinaryFormatter objBinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder limits deserialization to the listed types.
                objBinaryFormatter.Binder = new AllowedTypesBinder(typeof(System.Collections.Hashtable), typeof(MboxMailInfo));
                this.m_objAllMails = (System.Collections.Hashtable)objBinaryFormatter.Deserialize(objStream);
                return true;
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (null != objStream)
                {
                    objStream.Close();
                }
            }
        }

        /// <summary>
        /// Writes, in this order, the mail table, reader GUID, source path, destination path,
        /// mailbox and folder; DeSerialize(DeSerialiseParams) reads them back in the same order.
        /// </summary>
        public bool Serialize(string p_strSerialiseFilePath)
        {
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> Serialize()");

            if (string.IsNullOrEmpty(p_strSerialiseFilePath))
            {
                return false;
            }

            Stream objStream = null;
            try
            {
                // FileMode.Create replaces any existing file at that path.
                objStream = System.IO.File.Open(p_strSerialiseFilePath, System.IO.FileMode.Create);
                BinaryFormatter objBinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // Each Serialize call appends one object to the stream, so the order of these
                // calls is the file format.
                objBinaryFormatter.Serialize(objStream, this.m_objAllMails);
                objBinaryFormatter.Serialize(objStream, this.m_ReaderGuid);
                objBinaryFormatter.Serialize(objStream, this.m_objHelperClass.GetSourceFilePath());
                objBinaryFormatter.Serialize(objStream, this.m_objHelperClass.GetDestinationPath());
                objBinaryFormatter.Serialize(objStream, this.m_objMailbox);
                objBinaryFormatter.Serialize(objStream, this.m_objFolder);
                return true;
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }

        /// <summary>
        /// Reads the six objects written by Serialize, in the same order, and uses the stored paths
        /// only where the helper has none yet.
        /// </summary>
        private bool DeSerialize(DeSerialiseParams p_objDeSerialiseParams)
        {
            this.m_objHelperClass.m_objLogFile.Info("MailAnalyser -> DeSerialize()");
            if (string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDeserialiseFilePath))
            {
                return false;
            }
            if (this.m_bStopProcess)
            {
                return false;
            }

            Stream objStream = null;
            try
            {
                if (false == System.IO.File.Exists(p_objDeSerialiseParams.m_strDeserialiseFilePath))
                {
                    return false;
                }
                // Cleared first, so any failure below leaves the mail table null.
                this.m_objAllMails = null;
                objStream = System.IO.File.Open(p_objDeSerialiseParams.m_strDeserialiseFilePath, System.IO.FileMode.Open);
                BinaryFormatter objBinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // Every type written by Serialize is listed for the binder, including the Guid,
                // the path strings' enclosing objects and the folder type.
                objBinaryFormatter.Binder = new AllowedTypesBinder(typeof(System.Collections.Hashtable), typeof(MboxMailInfo), typeof(System.Guid), typeof(Mailbox), typeof(MailboxID), typeof(Folder), typeof(FolderID), typeof(FolderType));
                // Read order must match the write order in Serialize: table, GUID, source,
                // destination, mailbox, folder.
                this.m_objAllMails = (System.Collections.Hashtable)objBinaryFormatter.Deserialize(objStream);
                this.m_ReaderGuid = (System.Guid)objBinaryFormatter.Deserialize(objStream);
                // The helper's paths are read before the stored ones so that paths set by the
                // constructor keep precedence.
                this.m_strSrcFilePath = this.m_objHelperClass.GetSourceFilePath();
                this.m_strDestFolderPath = this.m_objHelperClass.GetDestinationPath();
                String strSrcPath = (String)objBinaryFormatter.Deserialize(objStream);
                // The stored source path is used only when the helper has none.
                if (string.IsNullOrEmpty(this.m_strSrcFilePath))
                {
                    this.m_objHelperClass.SetSourceFilePath(ref strSrcPath);
                    this.m_strSrcFilePath = strSrcPath;
                }
                // The stored destination path is read even when it is not used, so the stream
                // stays aligned for the mailbox and folder that follow.
                String strDestPath = (String)objBinaryFormatter.Deserialize(objStream);
                if (string.IsNullOrEmpty(this.m_strDestFolderPath))
                {
                    this.m_objHelperClass.SetDestinationFilePath(ref strDestPath);
                    this.m_strDestFolderPath = strDestPath;
                }
                // Restoring the mailbox and folder lets GetAllMailBoxes and GetAllFolders answer
                // without a new Scan.
                this.m_objMailbox = (Mailbox)objBinaryFormatter.Deserialize(objStream);
                this.m_objFolder = (Folder)objBinaryFormatter.Deserialize(objStream);
                return true;
            }
            catch (System.Exception ex)
            {
                this.m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }
        /// <summary>
        /// Fetches each requested mail through GetMail(GetParams, MailID) and raises eGetMail for
        /// those that come back; filtered-out or missing mails are skipped.
        /// </summary>
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            uint uiMailCnt = 0;
            Mail objMailForRaisingEvent;
            foreach (MailID objMailId in p_objMailId)
            {
                // A null result means the mail was not found or the filter rejected it.
                objMailForRaisingEvent = this.GetMail(p_objGetParams, objMailId);
                if(null != objMailForRaisingEvent && null != this.eGetMail)
                {
                    this.eGetMail(objMailForRaisingEvent);
                }
            }
            return uiMailCnt;
        }
        /// <summary>
        /// Same as GetFolderItems(FolderID) but passes the given parameters to the worker.
        /// </summary>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            this.processFolderParams(p_objGetParams, p_objFolderIds);
            return this.m_uiSuccessMailCnt;
        }
        /// <summary>
        /// Gets the mail by ID and, when a filter is supplied, applies it through
        /// SysReader2CommanMethods; a rejected mail gives null.
        /// </summary>
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            // Without GetParams or an ObjectFilter the mail is returned unfiltered.
            Mail objMail = this.GetMail(p_objMailId);
            if (null != objMail && null != p_objGetParams && null != p_objGetParams.ObjectFilter)
            {
                try
                {
                    // In forensic mode the mail's EML file is deleted, if present, before the
                    // filter runs.
                    if (p_objGetParams.EnumMode.Equals(Mode.eForensic))
                    {
                        if(File.Exists(objMail.m_strEMLFilePath))
                        {
                            File.Delete(objMail.m_strEMLFilePath);
                        }
                    }

                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    bool bapplyFilter = true;
                    objSysReader2CommanMethods.applyFilter(ref bapplyFilter, p_objGetParams                        
                        , objMail, MailItemType.EMAIL);
                    // applyFilter clears bapplyFilter through its ref parameter when the mail does
                    // not pass.
                    if (false == bapplyFilter)
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                }
            }

            // Exceptions in the filter step are swallowed, so the mail is returned as if it had
            // passed.
            return objMail;
        }
    }
}
