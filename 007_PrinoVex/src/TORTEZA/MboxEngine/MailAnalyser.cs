/*
 * Splits a mail store file into separate messages by scanning its bytes for a separator line that
 * a later header marker confirms, and reports what it finds through mailbox, folder, mail and
 * attachment events. Scan raises one mailbox and one folder event for the source file, then gives
 * equal byte ranges to thread-pool search threads; these push MboxMailInfo offset records into a
 * synchronized queue and signal a shared event that the write thread waits on. Scan returns only
 * after every search thread and the write thread have set their done events. The Get methods each
 * run their work on a new thread and block until it finishes, then read the shared success
 * counters. Serialize and the DeSerialize methods keep the mail table, reader GUID, paths, mailbox
 * and folder in one fixed order, and the stop flag is read by every long loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MboxHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using TORTEZA.SysReader2Helper;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.MboxEngine
{
    public partial class MailAnalyser : IReader2, IReader

    {
        /// <summary>
        /// Shared cancel flag: the search loops, ReadMail, SaveEMLFile and DeSerialize check it and
        /// stop or refuse work once it is true; Reset clears it.
        /// </summary>
        private bool m_bStopProcess;

        /// <summary>
        /// Holds the source and destination paths, the log and the open source file that ReadMail
        /// and Scan read through.
        /// </summary>
        private HelperClass m_objHelperClass;
        /// <summary>
        /// Mail table that Serialize writes first and both DeSerialize overloads read back; both
        /// DeSerialize overloads set it to null before reading, so a failed read leaves it null.
        /// </summary>
        private Hashtable m_objAllMails;
        /// <summary>
        /// Backing field for m_ReaderGuid; it becomes the mailbox's reader ID and is persisted next
        /// to the mail table.
        /// </summary>
        private Guid m_MailReaderGuid;

        /// <summary>
        /// Local copy of the source path; the helper keeps its own copy, which is the one the
        /// readers use.
        /// </summary>
        private string strSrcFilePath;

        private string strDestFolderPath;

        /// <summary>
        /// Synchronized queue: search threads enqueue MboxMailInfo records (start, end, size) and
        /// the write thread drains it, so enqueue and dequeue can run on different threads.
        /// </summary>
        private Queue m_objQMailObjToWrite;

        /// <summary>
        /// One entry per search thread of the current Scan, each carrying its byte range and done
        /// event; AllThreadsCompleted polls these events.
        /// </summary>
        private ThreadParams[] m_objThreadParams;

        /// <summary>
        /// Created by RaiseMailBoxFoundEvent during Scan, re-raised by GetAllMailBoxes, and written
        /// by Serialize.
        /// </summary>
        private Mailbox m_objMailbox;

        /// <summary>
        /// Created by RaiseFolderFoundEvent from m_objMailbox, so it exists only after the mailbox
        /// does; GetAllFolders re-raises it.
        /// </summary>
        private Folder m_objFolder;

        private int m_iPercentage;

        /// <summary>
        /// Success counters that ResetCountVariables zeroes before each Get call; the Get methods
        /// return them after their worker thread signals done.
        /// </summary>
        private uint m_uiSuccessMailCnt;

        private uint m_uiSuccessAttachmentCnt;

        /// <summary>
        /// Manual-reset event created anew by each Scan; search threads set it after each enqueue
        /// and again when they finish, to wake the write thread.
        /// </summary>
        private ManualResetEvent m_objQOptimizationEvent;

        /// <summary>
        /// Setting this changes only the local field, not the path held by m_objHelperClass, which
        /// the readers use.
        /// </summary>
        public string m_strSrcFilePath
        {
            get
            {
                return this.strSrcFilePath;
            }
            set
            {
                strSrcFilePath=value;
            }
        }

        /// <summary>
        /// Like m_strSrcFilePath, this does not pass the value on to the helper.
        /// </summary>
        public string m_strDestFolderPath
        {
            get
            {
                return this.strDestFolderPath;
            }
            set
            {
                strDestFolderPath=value;
            }
        }
        /// <summary>
        /// Reader GUID, set to a new value by the path constructors and replaced by the serialized
        /// value when DeSerialize succeeds.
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
        /// Default mode until Scan copies the mode from its ScanParams.
        /// </summary>
        private Mode m_Mode = Mode.NONE_DELETED;

        /// <summary>
        /// Raised once per Scan by RaiseMailBoxFoundEvent, and again by GetAllMailBoxes.
        /// </summary>
        public event MailboxFound                                       eGetMailbox;
        public event FolderFound                                        eGetFolder;
        public event MailFound                                          eGetMail;
        public event AttachmentFound                                    eGetAttachment;
        public event UpdatePercentage                                   eGetPercentage;
        /// <summary>
        /// Raised by processFolderParams after the folder worker finishes, carrying the folder ID
        /// and the success mail count.
        /// </summary>
        public event TORTEZA.Reader.FolderItemsCompletion                   eFolderItemsCompletion;

        /// <summary>
        /// Builds a reader with no paths; a caller must set the source and destination through
        /// other members before Scan can find the file.
        /// </summary>
        public MailAnalyser(string p_strkey)
        {
            this.strSrcFilePath = String.Empty;
            this.strDestFolderPath = String.Empty;

            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            // Any key other than this exact literal makes the constructor throw, so no instance
            // exists without it.
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new System.Exception();
            }

            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_bStopProcess = false;
            m_ReaderGuid = System.Guid.NewGuid();
            m_objHelperClass = new HelperClass();
            m_objAllMails = new Hashtable();
            // Wrapped with Queue.Synchronized because several search threads enqueue while the
            // write thread dequeues.
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }

        /// <summary>
        /// Restores a reader from a serialized file: live paths given in the params win when they
        /// exist on disk, and DeSerialize falls back to the stored ones otherwise.
        /// </summary>
        public MailAnalyser(DeSerialiseParams p_objDeSerialiseParams, String p_strkey)
        {
            this.strSrcFilePath = String.Empty;
            this.strDestFolderPath = String.Empty;

            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new System.Exception();
            }
            m_bStopProcess = false;
            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_objHelperClass = new HelperClass();
            // The source path is passed to the helper only when the file exists; if it is left
            // empty, DeSerialize uses the serialized path instead.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath) && System.IO.File.Exists(p_objDeSerialiseParams.m_strSourcePath))
            {
                m_objHelperClass.SetSourceFilePath(ref p_objDeSerialiseParams.m_strSourcePath);
            }
            // The destination must be an existing directory to be used here; otherwise the
            // serialized destination is used.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath) && System.IO.Directory.Exists(p_objDeSerialiseParams.m_strDestinationPath))
            {
                m_objHelperClass.SetDestinationFilePath(ref p_objDeSerialiseParams.m_strDestinationPath);
            }
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());

            // Runs after the helper paths are set, because DeSerialize reads them back to decide
            // whether the stored paths are needed.
            DeSerialize(p_objDeSerialiseParams);
        }
        /// <summary>
        /// Builds a reader for a given source file and destination folder, storing both paths
        /// locally and in the helper; no check is made that they exist.
        /// </summary>
        public MailAnalyser(string p_strSourcePath, string p_strDestFolderPath,string p_strkey)
        {
            this.strSrcFilePath = String.Empty;
            this.strDestFolderPath = String.Empty;

            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new System.Exception();
            }

            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
            m_bStopProcess = false;
            m_ReaderGuid = System.Guid.NewGuid();
            m_objHelperClass = new HelperClass();
            m_strSrcFilePath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;


            m_objHelperClass.SetSourceFilePath(ref p_strSourcePath);
            m_objHelperClass.SetDestinationFilePath(ref p_strDestFolderPath);
            m_objAllMails = new Hashtable();
            m_objQMailObjToWrite = Queue.Synchronized(new Queue());
        }
        /// <summary>
        /// Called at the start of each Get method so the returned count covers only that call.
        /// </summary>
        private void ResetCountVariables()
        {
            m_uiSuccessAttachmentCnt = 0;
            m_uiSuccessMailCnt = 0;
        }

        /// <summary>
        /// Opens the source file through the helper, then accepts the destination only if it is an
        /// existing directory; it returns false on an empty or missing destination and on any
        /// exception, which it logs.
        /// </summary>
        private bool SysOpen(string p_strSourceFile, string p_strDestinationFilePath)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SysOpen()");

            try
            {
                m_objHelperClass.OpenFile(ref p_strSourceFile);

                if (string.IsNullOrEmpty(p_strDestinationFilePath))
                {
                    m_objHelperClass.m_objLogFile.Info("Destination Folder Path does not Exists!!!");
                    return false;
                }

                if (System.IO.Directory.Exists(p_strDestinationFilePath))
                {
                    m_objHelperClass.SetDestinationFilePath(ref p_strDestinationFilePath);
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Closes the helper's source file and turns any exception into a logged false result.
        /// </summary>
        private bool SysClose()
        {
            bool bResult = false;
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SYSCloseFile()");
            try
            {
                bResult = m_objHelperClass.CloseFile();
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Returns true when an 11-byte pattern starts at p_iIndex: each letter position accepts
        /// either of two byte values (upper or lower case), position 7 must be 0x2D and position 10
        /// must be 0x3A. From index 2 onward it also requires the byte before to be 0x0A or 0x0D;
        /// at index 0 or 1 that byte is not checked. The caller must keep at least 11 bytes after
        /// p_iIndex, and the search loops keep 12.
        /// </summary>
        private bool IsMessageIDMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> IsMessageIDMarkerFound()");
            if ((p_iIndex - 1) > 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 0x0A || p_bytMailData[p_iIndex - 1] == 0x0D) &&
                     (p_bytMailData[p_iIndex] == 0x4D || p_bytMailData[p_iIndex] == 0x6D) &&
                 (p_bytMailData[p_iIndex + 1] == 0x45 || p_bytMailData[p_iIndex + 1] == 0x65) &&
                 (p_bytMailData[p_iIndex + 2] == 0x53 || p_bytMailData[p_iIndex + 2] == 0x73) &&
                 (p_bytMailData[p_iIndex + 3] == 0x53 || p_bytMailData[p_iIndex + 3] == 0x73) &&
                 (p_bytMailData[p_iIndex + 4] == 0x41 || p_bytMailData[p_iIndex + 4] == 0x61) &&
                 (p_bytMailData[p_iIndex + 5] == 0x47 || p_bytMailData[p_iIndex + 5] == 0x67) &&
                 (p_bytMailData[p_iIndex + 6] == 0x45 || p_bytMailData[p_iIndex + 6] == 0x65) &&
                 (p_bytMailData[p_iIndex + 7] == 0x2D) &&
                 (p_bytMailData[p_iIndex + 8] == 0x49 || p_bytMailData[p_iIndex + 8] == 0x69) &&
                 (p_bytMailData[p_iIndex + 9] == 0x44 || p_bytMailData[p_iIndex + 9] == 0x64) &&
                 (p_bytMailData[p_iIndex + 10] == 0x3A))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((p_bytMailData[p_iIndex] == 0x4D || p_bytMailData[p_iIndex] == 0x6D) &&
                 (p_bytMailData[p_iIndex + 1] == 0x45 || p_bytMailData[p_iIndex + 1] == 0x65) &&
                 (p_bytMailData[p_iIndex + 2] == 0x53 || p_bytMailData[p_iIndex + 2] == 0x73) &&
                 (p_bytMailData[p_iIndex + 3] == 0x53 || p_bytMailData[p_iIndex + 3] == 0x73) &&
                 (p_bytMailData[p_iIndex + 4] == 0x41 || p_bytMailData[p_iIndex + 4] == 0x61) &&
                 (p_bytMailData[p_iIndex + 5] == 0x47 || p_bytMailData[p_iIndex + 5] == 0x67) &&
                 (p_bytMailData[p_iIndex + 6] == 0x45 || p_bytMailData[p_iIndex + 6] == 0x65) &&
                 (p_bytMailData[p_iIndex + 7] == 0x2D) &&
                 (p_bytMailData[p_iIndex + 8] == 0x49 || p_bytMailData[p_iIndex + 8] == 0x69) &&
                 (p_bytMailData[p_iIndex + 9] == 0x44 || p_bytMailData[p_iIndex + 9] == 0x64) &&
                 (p_bytMailData[p_iIndex + 10] == 0x3A))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns true when a 13-byte case-insensitive pattern starts at p_iIndex, ending in 0x3A
        /// at position 12; this is the widest check, which is why the search loops stop 12 bytes
        /// before the buffer end. From index 1 onward it also requires a 0x0A or 0x0D byte just
        /// before.
        /// </summary>
        private bool IsMIMEMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> IsMIMEMarkerFound()");
            if ((p_iIndex - 1) >= 0)
            {
                if ((p_bytMailData[p_iIndex - 1] == 0x0A || p_bytMailData[p_iIndex - 1] == 0x0D) &&
                (p_bytMailData[p_iIndex] == 0x4D || p_bytMailData[p_iIndex] == 0x6D) &&
                (p_bytMailData[p_iIndex + 1] == 0x49 || p_bytMailData[p_iIndex + 1] == 0x69) &&
                (p_bytMailData[p_iIndex + 2] == 0x4D || p_bytMailData[p_iIndex + 2] == 0x6D) &&
                (p_bytMailData[p_iIndex + 3] == 0x45 || p_bytMailData[p_iIndex + 3] == 0x65) &&
                (p_bytMailData[p_iIndex + 4] == 0x2D) &&
                (p_bytMailData[p_iIndex + 5] == 0x56 || p_bytMailData[p_iIndex + 5] == 0x76) &&
                (p_bytMailData[p_iIndex + 6] == 0x45 || p_bytMailData[p_iIndex + 6] == 0x65) &&
                (p_bytMailData[p_iIndex + 7] == 0x52 || p_bytMailData[p_iIndex + 7] == 0x72) &&
                (p_bytMailData[p_iIndex + 8] == 0x53 || p_bytMailData[p_iIndex + 8] == 0x73) &&
                (p_bytMailData[p_iIndex + 9] == 0x49 || p_bytMailData[p_iIndex + 9] == 0x69) &&
                (p_bytMailData[p_iIndex + 10] == 0x4F || p_bytMailData[p_iIndex + 10] == 0x6F) &&
                (p_bytMailData[p_iIndex + 11] == 0x4E || p_bytMailData[p_iIndex + 11] == 0x6E) &&
                (p_bytMailData[p_iIndex + 12] == 0x3A))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((p_bytMailData[p_iIndex] == 0x4D || p_bytMailData[p_iIndex] == 0x6D) &&
                (p_bytMailData[p_iIndex + 1] == 0x49 || p_bytMailData[p_iIndex + 1] == 0x69) &&
                (p_bytMailData[p_iIndex + 2] == 0x4D || p_bytMailData[p_iIndex + 2] == 0x6D) &&
                (p_bytMailData[p_iIndex + 3] == 0x45 || p_bytMailData[p_iIndex + 3] == 0x65) &&
                (p_bytMailData[p_iIndex + 4] == 0x2D) &&
                (p_bytMailData[p_iIndex + 5] == 0x56 || p_bytMailData[p_iIndex + 5] == 0x76) &&
                (p_bytMailData[p_iIndex + 6] == 0x45 || p_bytMailData[p_iIndex + 6] == 0x65) &&
                (p_bytMailData[p_iIndex + 7] == 0x52 || p_bytMailData[p_iIndex + 7] == 0x72) &&
                (p_bytMailData[p_iIndex + 8] == 0x53 || p_bytMailData[p_iIndex + 8] == 0x73) &&
                (p_bytMailData[p_iIndex + 9] == 0x49 || p_bytMailData[p_iIndex + 9] == 0x69) &&
                (p_bytMailData[p_iIndex + 10] == 0x4F || p_bytMailData[p_iIndex + 10] == 0x6F) &&
                (p_bytMailData[p_iIndex + 11] == 0x4E || p_bytMailData[p_iIndex + 11] == 0x6E) &&
                (p_bytMailData[p_iIndex + 12] == 0x3A))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Matches the stricter separator form: four case-insensitive letters followed by 0x20 and
        /// 0x2D. From index 2 onward both of the two bytes before must be 0x0A or 0x0D, so a
        /// separator counts only when it follows a line break; at index 0 or 1 no prefix is
        /// checked.
        /// </summary>
        private bool IsStartMailMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> IsStartMailMarkerFound()");
            if ((p_iIndex - 2) >= 0)
            {
                if ((p_bytMailData[p_iIndex - 2] == 0x0A || p_bytMailData[p_iIndex - 2] == 0x0D) &&
                   (p_bytMailData[p_iIndex - 1] == 0x0A || p_bytMailData[p_iIndex - 1] == 0x0D) &&
                (p_bytMailData[p_iIndex] == 0x46 || p_bytMailData[p_iIndex] == 0x66) &&
                (p_bytMailData[p_iIndex + 1] == 0x72 || p_bytMailData[p_iIndex + 1] == 0x52) &&
                (p_bytMailData[p_iIndex + 2] == 0x6F || p_bytMailData[p_iIndex + 2] == 0x4F) &&
                (p_bytMailData[p_iIndex + 3] == 0x4D || p_bytMailData[p_iIndex + 3] == 0x6D) &&
                (p_bytMailData[p_iIndex + 4] == 0x20 && p_bytMailData[p_iIndex + 5] == 0x2D))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((p_bytMailData[p_iIndex] == 0x46 || p_bytMailData[p_iIndex] == 0x66) &&
                (p_bytMailData[p_iIndex + 1] == 0x72 || p_bytMailData[p_iIndex + 1] == 0x52) &&
                (p_bytMailData[p_iIndex + 2] == 0x6F || p_bytMailData[p_iIndex + 2] == 0x4F) &&
                (p_bytMailData[p_iIndex + 3] == 0x4D || p_bytMailData[p_iIndex + 3] == 0x6D) &&
                (p_bytMailData[p_iIndex + 4] == 0x20 && p_bytMailData[p_iIndex + 5] == 0x2D))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Matches the looser separator form: the same four letters and 0x20 as
        /// IsStartMailMarkerFound, without the 0x2D. Any match of the stricter form therefore also
        /// matches this one, so format detection must try the stricter form first.
        /// </summary>
        private bool IsMBOXStartMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> IsStartMailMarkerFound()");
            if ((p_iIndex - 2) >= 0)
            {
                if ((p_bytMailData[p_iIndex - 2] == 0x0A || p_bytMailData[p_iIndex - 2] == 0x0D) &&
                   (p_bytMailData[p_iIndex - 1] == 0x0A || p_bytMailData[p_iIndex - 1] == 0x0D) &&
                (p_bytMailData[p_iIndex] == 0x46 || p_bytMailData[p_iIndex] == 0x66) &&
                (p_bytMailData[p_iIndex + 1] == 0x72 || p_bytMailData[p_iIndex + 1] == 0x52) &&
                (p_bytMailData[p_iIndex + 2] == 0x6F || p_bytMailData[p_iIndex + 2] == 0x4F) &&
                (p_bytMailData[p_iIndex + 3] == 0x4D || p_bytMailData[p_iIndex + 3] == 0x6D) &&
                (p_bytMailData[p_iIndex + 4] == 0x20))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((p_bytMailData[p_iIndex] == 0x46 || p_bytMailData[p_iIndex] == 0x66) &&
                (p_bytMailData[p_iIndex + 1] == 0x72 || p_bytMailData[p_iIndex + 1] == 0x52) &&
                (p_bytMailData[p_iIndex + 2] == 0x6F || p_bytMailData[p_iIndex + 2] == 0x4F) &&
                (p_bytMailData[p_iIndex + 3] == 0x4D || p_bytMailData[p_iIndex + 3] == 0x6D) &&
                (p_bytMailData[p_iIndex + 4] == 0x20))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Reads the bytes from p_lStartOffset up to p_lEndOffset through the helper; it returns
        /// false if the stop flag is set, the file size is unknown, the range is empty or reversed,
        /// or the read fails.
        /// </summary>
        private bool ReadMail(out byte[] p_bytMailData, ref long p_lStartOffset, ref long p_lEndOffset)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> ReadMail()");

            int iSizeToRead = -1;
            long lFileTotalSize = -1;

            p_bytMailData = null;
            try { lFileTotalSize = m_objHelperClass.GetFileSize(); }
            catch(Exception ex)
            { m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace); return false; }

            if (lFileTotalSize < 0 || m_bStopProcess)
                return false;

            // Rejects the range only when both ends lie past the file size; a range that starts
            // inside and ends past the file is passed on to the helper.
            if ((lFileTotalSize < p_lStartOffset) && (lFileTotalSize < p_lEndOffset))
                return false;

            if ((p_lStartOffset < 0) && (p_lEndOffset < 0))
                return false;

            if (p_lEndOffset <= p_lStartOffset)
                return false;

            if ((p_lEndOffset - p_lStartOffset) <= 0)
                return false;

            try
            {
                // Convert.ToInt32 throws OverflowException for a span over int.MaxValue, and the
                // catch below turns that into false.
                iSizeToRead = Convert.ToInt32(p_lEndOffset - p_lStartOffset);

                if (m_objHelperClass.ReadData(out p_bytMailData, ref p_lStartOffset, ref iSizeToRead))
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
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Copies one mail's bytes from the source file into p_strDstPath and records the new path
        /// in p_objMailInfo; it uses its own CFile so it does not share the helper's file position.
        /// </summary>
        private bool SaveEMLFile(ref string p_strDstPath, ref MboxMailInfo p_objMailInfo)
        {
            CFile m_objFile = null;

            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SaveEMLFile()");
            // An existing file at the mail's path counts as already saved, so repeat calls do no
            // work.
            if (System.IO.File.Exists(p_objMailInfo.m_strEmlPath))
                return true;

            if (string.IsNullOrEmpty(p_objMailInfo.m_strEmlPath) || m_bStopProcess)
                return false;

            string strSrcPath = m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSrcPath))
                return false;
            if (!System.IO.File.Exists(strSrcPath))
                return false;

            // Opened per call and disposed in the finally block below, so the source file is not
            // held open between saves.
            m_objFile = new CFile(strSrcPath);

            if (!m_objFile.OpenFile())
                return false;

            // The output file name is taken from the mail's current path, and the saved copy keeps
            // that name under p_strDstPath.
            string strMailFileName = m_objHelperClass.GetNameFromSourceFilePath(ref p_objMailInfo.m_strEmlPath);
            if (string.IsNullOrEmpty(strMailFileName))
                return false;

            byte[] bytBuffer = null;
            try
            {
                // The whole mail is read in one call, so its size must fit in a UInt32; a negative
                // size makes Convert throw, and the catch returns false.
                if (m_objFile.ReadData(out bytBuffer, Convert.ToUInt64(p_objMailInfo.m_lStartMailOffset), Convert.ToUInt32(p_objMailInfo.m_lSize)))
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(p_strDstPath, strMailFileName), bytBuffer);
                    // Updated only after the write succeeds, so on failure the record still points
                    // at the old path.
                    p_objMailInfo.m_strEmlPath = System.IO.Path.Combine(p_strDstPath, strMailFileName);
                }
                else
                {
                    m_objHelperClass.m_objLogFile.Info("Read Error!!!");
                    return false;
                }
            }
            catch (Exception ex)
            { m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace); return false; }
            finally
            {
                if (m_objFile != null)
                    m_objFile.Dispose();
                m_objFile = null;
            }
            return true;
        }

        /// <summary>
        /// Forwards attachment notifications to eGetAttachment when a handler is attached.
        /// </summary>
        private void m_objMailManipulator_eGetAttachment(object p_obj)
        {
            if (eGetAttachment != null)
                eGetAttachment(p_obj);
            
        }

        /// <summary>
        /// Builds the single folder for the source file under m_objMailbox and raises eGetFolder.
        /// It must run after RaiseMailBoxFoundEvent, because it reads the mailbox's ID and name.
        /// </summary>
        private bool RaiseFolderFoundEvent()
        {
            string strSrcPath = m_objHelperClass.GetSourceFilePath();

            if (string.IsNullOrEmpty(strSrcPath))
                return false;

            if (!System.IO.File.Exists(strSrcPath))
                return false;

            string strMailFileName = m_objHelperClass.GetNameFromSourceFilePath();

            if (string.IsNullOrEmpty(strMailFileName))
                return false;

            m_objFolder = new Folder();

            m_objFolder.m_objFolderID = new FolderID();
            m_objFolder.m_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;
            m_objFolder.m_objFolderID.m_strFolderID = System.Guid.NewGuid().ToString();
            m_objFolder.m_strFolderName = strMailFileName;
            // Mailbox and folder both take the source file name, so the path is that name twice,
            // joined by a backslash.
            m_objFolder.m_folderPath = m_objMailbox.m_strMailboxName + @"\" + strMailFileName;
            m_objFolder.m_strMailboxName = m_objMailbox.m_strMailboxName;
            m_objFolder.m_FolderType = FolderType.Mbox;
            m_objFolder.m_parentFolderID = m_objMailbox.m_objMailboxID.m_strMailboxID;
            if (eGetFolder != null)
                eGetFolder(m_objFolder);

            return true;
        }
        /// <summary>
        /// Builds the single mailbox for the source file with a new mailbox GUID and the reader
        /// GUID, then raises eGetMailbox. It returns false without an event if the source path is
        /// empty, the file is missing or no name can be taken from it.
        /// </summary>
        private bool RaiseMailBoxFoundEvent()
        {
            string strSrcPath = m_objHelperClass.GetSourceFilePath();
            if (string.IsNullOrEmpty(strSrcPath))
                return false;

            if (!System.IO.File.Exists(strSrcPath))
                return false;

            string strMailFileName = m_objHelperClass.GetNameFromSourceFilePath();

            if (string.IsNullOrEmpty(strMailFileName))
                return false;

            m_objMailbox = new Mailbox();

            m_objMailbox.m_objMailboxID = new MailboxID();
            m_objMailbox.m_objMailboxID.m_strReaderID = m_ReaderGuid.ToString();
            m_objMailbox.m_objMailboxID.m_strMailboxID = System.Guid.NewGuid().ToString();
            m_objMailbox.m_strMailboxName = strMailFileName;

            if (eGetMailbox != null)
                eGetMailbox(m_objMailbox);

            return true;

        }

        /// <summary>
        /// Polls each search thread's done event with a zero timeout, so it never blocks. It
        /// returns true only when all are set, and false for an empty array, because the flag
        /// starts false.
        /// </summary>
        private bool AllThreadsCompleted()
        {
            bool bAllThreadsCompleted = false;
            for (int jj = 0; jj < m_objThreadParams.Length; jj++)
            {
                if (!(m_objThreadParams[jj].m_doneEvent).WaitOne(0, false))
                {
                    bAllThreadsCompleted = false;
                    break;
                }
                else
                {
                    bAllThreadsCompleted = true;
                }
            }
            return bAllThreadsCompleted;
        }
        /// <summary>
        /// Search thread body: scans its byte range in 1 MiB reads for separators and enqueues one
        /// MboxMailInfo per confirmed mail. A separator starts a mail only if it lies inside this
        /// thread's range. A mail still open at the range end is followed past the end until the
        /// next confirmed separator or the end of the file, so the next thread, whose range starts
        /// later, never needs it.
        /// </summary>
        private void ThreadProcSearchMails(Object p_objThreadParams)
        {
            ThreadParams objThreadParams = (ThreadParams)p_objThreadParams;
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SearchMails()");

            CFile objFile = null;
            // The current file offset; it is kept equal to the file position of bytChunk[iIndex]
            // while the inner loop runs.
            long lOffset = objThreadParams.m_lStartChunk;
            byte[] bytChunk = null;
            int iChunkSize = 1048576;

            // Scan state: false while looking for a mail start; true with bStartMailMarkerFound
            // false while looking for the next separator; true with it set while waiting for a
            // header marker to confirm that separator.
            bool bAreWeTraversingForMailData = false;
            bool bStartMailMarkerFound = false;
            // Start offset of the open mail, and the offset just before the next separator, which
            // ends it; -1 when unset.
            long lStartMailOffset = -1;
            long lEndMailOffset = -1;
            // File offset of the pending separator, kept so the next mail can start there once a
            // header marker confirms it.
            long lTempBoolOffset = -1;
            string strTempMarker = string.Empty;

            MboxMailInfo objMboxMailInfo = null;

            int iCount = 0;
            bool isMBOX = false;
            try
            {
                objFile = new CFile(m_objHelperClass.GetSourceFilePath());
                if (!objFile.OpenFile())
                {
                    return;
                }
                //a later chunk takes the separator form from the file's start
                if (lOffset > 0 && objFile.ReadData(out bytChunk, 0, 6))
                    isMBOX = !IsStartMailMarkerFound(ref bytChunk, ref iCount) && IsMBOXStartMarkerFound(ref bytChunk, ref iCount);

                //Traversing through each chunk
                while (lOffset + 11 <= objThreadParams.m_lEndChunk && !m_bStopProcess)
                {
                    // The outer loop runs while at least 11 bytes of this range remain past
                    // lOffset. Each read after the first starts 10 bytes back, so the two
                    // line-break bytes a separator check looks at are inside the buffer.
                    bytChunk = null;

                    //shift the offset 10 bytes back incase of overlapping
                    if ((lOffset - 10) > 0)
                        lOffset -= 10;

                    // A failed read ends the main scan, and the code after the loop handles any
                    // mail still open.
                    if (objFile.ReadData(out bytChunk, Convert.ToUInt64(lOffset), Convert.ToUInt32(iChunkSize)))
                    {
                        // Only the very first read of the first range starts at offset 0. The
                        // stricter separator is tried first, because its matches also satisfy the
                        // looser check.
                        if (lOffset == 0)
                        {
                            if (IsStartMailMarkerFound(ref bytChunk, ref iCount))
                                isMBOX = false;
                            else if (IsMBOXStartMarkerFound(ref bytChunk, ref iCount))
                                isMBOX = true;
                        }
                        // lOffset moves in step with iIndex, so a marker found at iIndex sits at
                        // file offset lOffset.
                        for (int iIndex = 0; iIndex < bytChunk.Length; iIndex++, lOffset++)
                        {
                            // Stopping 12 bytes early keeps IsMIMEMarkerFound's widest access
                            // (index plus 12) inside the buffer. Example: a full 1,048,576-byte
                            // read at 0 breaks at iIndex 1,048,564 with lOffset 1,048,574, and the
                            // next read starts at 1,048,564.
                            if ((iIndex + 12) >= bytChunk.Length || m_bStopProcess)
                            {
                                //the next read, 10 bytes back, starts at the first byte not checked
                                lOffset += 10;
                                break;
                            }
                            // A mail is open and its end is not yet known: the next separator of
                            // the detected form sets the end to the byte before it.
                            if (bAreWeTraversingForMailData && !bStartMailMarkerFound)
                            {
                                if (!isMBOX && IsStartMailMarkerFound(ref bytChunk, ref iIndex) || (isMBOX && IsMBOXStartMarkerFound(ref bytChunk, ref iIndex)))
                                {
                                    // The end is exclusive in practice: with start 0 and a
                                    // separator at 500, the end is 499 and the size is 499, so
                                    // bytes 0 to 498 are saved and the break byte at 499 is left
                                    // out.
                                    lEndMailOffset = lOffset - 1;
                                    lTempBoolOffset = (lEndMailOffset + 1);

                                    bAreWeTraversingForMailData = true;
                                    bStartMailMarkerFound = true;
                                }
                            }
                            else if (bAreWeTraversingForMailData && (lEndMailOffset > 0))
                            {
                                // A separator counts as a mail boundary only when a header marker
                                // follows it. Until then, further separators are ignored and the
                                // pending end stays where it was.
                                if (IsMessageIDMarkerFound(ref bytChunk, ref iIndex) || IsMIMEMarkerFound(ref bytChunk, ref iIndex))
                                {
                                    bAreWeTraversingForMailData = false;
                                    bStartMailMarkerFound = false;

                                    // Example: separator at 0, header at 40, separator at 500,
                                    // header at 560 gives start 0, end 499 and size 499, and the
                                    // queued record wakes the write thread.
                                    if (lStartMailOffset < lEndMailOffset)
                                    {
                                        objMboxMailInfo = new MboxMailInfo();
                                        objMboxMailInfo.m_lStartMailOffset = lStartMailOffset;
                                        objMboxMailInfo.m_lEndMailOffset = lEndMailOffset;
                                        objMboxMailInfo.m_lSize = (lEndMailOffset - lStartMailOffset);
                                        m_objQMailObjToWrite.Enqueue(objMboxMailInfo);

                                        m_objQOptimizationEvent.Set();
                                    }

                                    // The confirmed separator opens the next mail only inside this
                                    // thread's range; past the range end, the thread that owns
                                    // that range starts it instead.
                                    if (lTempBoolOffset >= 0 && lTempBoolOffset < objThreadParams.m_lEndChunk)
                                    {
                                        bAreWeTraversingForMailData = true;
                                        lStartMailOffset = lTempBoolOffset;
                                        lEndMailOffset = -1;
                                    }
                                    else
                                    {
                                        lEndMailOffset = lStartMailOffset = lTempBoolOffset = -1;
                                    }
                                }
                            }
                            else if (!bAreWeTraversingForMailData && lOffset >= objThreadParams.m_lStartChunk && lOffset < objThreadParams.m_lEndChunk)
                            {
                                // Mail starts are taken only for offsets inside [m_lStartChunk,
                                // m_lEndChunk), so the bytes re-read before the range start cannot
                                // start a mail twice.
                                if (!isMBOX && IsStartMailMarkerFound(ref bytChunk, ref iIndex) || (isMBOX && IsMBOXStartMarkerFound(ref bytChunk, ref iIndex)))
                                {
                                    if (bAreWeTraversingForMailData)
                                    {
                                        if (lTempBoolOffset < 0)
                                            lTempBoolOffset = lOffset - 1;
                                    }
                                    else
                                    {
                                        lTempBoolOffset = -1;
                                        // The start offset is the separator's first letter, so the
                                        // line-break bytes before it belong to the previous mail.
                                        lStartMailOffset = lOffset;

                                        bAreWeTraversingForMailData = true;
                                        bStartMailMarkerFound = false;
                                    }
                                }
                            }

                        }
                    }
                    else
                        break;
                }

                // A mail that was started but has no confirmed end when the range is done is
                // tracked past the range end here.
                if (lStartMailOffset >= 0 && lStartMailOffset < objThreadParams.m_lTotalFileSize && lEndMailOffset == -1)
                {
                    if (bAreWeTraversingForMailData == true)
                    {
                        // Scanning restarts at the open mail's start, and only the end-finding and
                        // confirming states are active, so no new mail starts here.
                        lOffset = lStartMailOffset;
                        bStartMailMarkerFound = false;
                        bool bEOFfound = false;
                        // This loop is bounded by the file size instead of the range end, and it
                        // stops once one mail has been confirmed.
                        while (lOffset + 11 <= objThreadParams.m_lTotalFileSize && !m_bStopProcess && !bEOFfound)
                        {
                            // The same 10-byte step back and 12-byte early break as the main loop
                            // keep the marker checks inside each buffer.
                            if ((lOffset - 10) > 0)
                                lOffset -= 10;

                            if (objFile.ReadData(out bytChunk, Convert.ToUInt64(lOffset), Convert.ToUInt32(iChunkSize)))
                            {
                                // Here lOffset is increased at the bottom of the body, not in the
                                // for header, so a break leaves it at the byte not yet checked
                                // plus 10.
                                for (int iIndex = 0; iIndex < bytChunk.Length; iIndex++)
                                {
                                    if ((iIndex + 12) >= bytChunk.Length || m_bStopProcess || bEOFfound)
                                    {
                                        lOffset += 10;
                                        break;
                                    }

                                    if (bAreWeTraversingForMailData && !bStartMailMarkerFound)
                                    {
                                        if (!isMBOX && IsStartMailMarkerFound(ref bytChunk, ref iIndex) || (isMBOX && IsMBOXStartMarkerFound(ref bytChunk, ref iIndex)))
                                        {
                                            // The first separator after the open start gives the
                                            // end and the possible next start, as in the main
                                            // loop.
                                            lEndMailOffset = lOffset - 1;
                                            lTempBoolOffset = (lEndMailOffset + 1);

                                            bAreWeTraversingForMailData = true;
                                            bStartMailMarkerFound = true;
                                        }
                                    }
                                    else if (bAreWeTraversingForMailData && (lEndMailOffset > 0))
                                    {
                                        // A header after that separator confirms the end; emitting
                                        // that one mail sets bEOFfound, which ends the search for
                                        // this thread.
                                        if (IsMessageIDMarkerFound(ref bytChunk, ref iIndex) || IsMIMEMarkerFound(ref bytChunk, ref iIndex))
                                        {
                                            bAreWeTraversingForMailData = false;
                                            bStartMailMarkerFound = false;

                                            if (lStartMailOffset < lEndMailOffset)
                                            {
                                                objMboxMailInfo = new MboxMailInfo();
                                                objMboxMailInfo.m_lStartMailOffset = lStartMailOffset;
                                                objMboxMailInfo.m_lEndMailOffset = lEndMailOffset;
                                                objMboxMailInfo.m_lSize = (lEndMailOffset - lStartMailOffset);
                                                m_objQMailObjToWrite.Enqueue(objMboxMailInfo);
                                                m_objQOptimizationEvent.Set();
                                                // Set only when the mail had a positive size;
                                                // otherwise scanning continues to look for a later
                                                // boundary.
                                                bEOFfound = true;
                                            }

                                            // This state reset has no further effect once
                                            // bEOFfound is set, because both loops exit on it.
                                            if (lTempBoolOffset >= 0)
                                            {
                                                bAreWeTraversingForMailData = true;
                                                lStartMailOffset = lTempBoolOffset;
                                                lEndMailOffset = -1;
                                                bStartMailMarkerFound = false;
                                            }
                                            else
                                            {
                                                lEndMailOffset = lStartMailOffset = lTempBoolOffset = -1;
                                                bStartMailMarkerFound = false;
                                            }
                                        }
                                    }
                                    // Advanced after the checks, so each check sees lOffset equal
                                    // to the offset of bytChunk[iIndex].
                                    lOffset++;
                                }
                            }
                            else
                                break;
                        }
                        // No confirmed boundary was found before the end of the file, so the open
                        // mail runs to the end of the file.
                        if ((lStartMailOffset < objThreadParams.m_lTotalFileSize) && !bEOFfound)
                        {
                            objMboxMailInfo = new MboxMailInfo();
                            objMboxMailInfo.m_lStartMailOffset = lStartMailOffset;
                            objMboxMailInfo.m_lEndMailOffset = objThreadParams.m_lTotalFileSize;

                            // The size here is measured to the file size, so the last mail keeps
                            // its final byte.
                            objMboxMailInfo.m_lSize = (objThreadParams.m_lTotalFileSize - lStartMailOffset);
                            m_objQMailObjToWrite.Enqueue(objMboxMailInfo);
                            m_objQOptimizationEvent.Set();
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
                // The done event is set even after an exception, so Scan's wait on it always ends.
                if (objFile != null)
                    objFile.Dispose();
                //This process is only till we have all the offsets found. 
                //Write is another thread, later the write method should ensure that all write happens.
                objThreadParams.m_doneEvent.Set();
                // Set after the done event, so the write thread wakes and sees this search thread
                // as finished.
                m_objQOptimizationEvent.Set();
            }
        }

        /// <summary>
        /// Writes one mail from p_objCFile to f_strEMLFileName. Mails of 5 MiB or more are copied
        /// in 1 MiB blocks plus a tail, so no single buffer grows with the mail; smaller mails use
        /// one read and WriteAllBytes. It returns false for null arguments, a failed small read or
        /// any exception.
        /// </summary>
        private bool SaveEML(CFile p_objCFile,string f_strEMLFileName,MboxMailInfo f_objMboxMailInfo)
        {
            byte[] bytBuffer = null;
            uint uiReadSizeOrBufferSize = 1048576;
            System.IO.FileStream m_objFileStream = null;
            long lReadOffset = f_objMboxMailInfo.m_lStartMailOffset;
            long lWriteOffset = 0;

            if (p_objCFile == null || string.IsNullOrEmpty(f_strEMLFileName) || f_objMboxMailInfo == null)
                return false;

            // For example, a 5,500,000-byte mail gets five 1 MiB blocks, with the counter at 1 to
            // 5 MiB each below the size, and then a tail of 257,120 bytes. A mail of exactly 5 MiB
            // gets four blocks and a 1 MiB tail.
            if (f_objMboxMailInfo.m_lSize >= (5 * 1048576))
            {
                try
                {
                    // FileShare.Read lets other readers open the EML file while it is being
                    // written.
                    m_objFileStream = new System.IO.FileStream(f_strEMLFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);

                    // The loop counter runs one block ahead of the bytes written, so the loop
                    // stops while at least one byte and at most one block is left for the tail
                    // read.
                    for (; uiReadSizeOrBufferSize < f_objMboxMailInfo.m_lSize; uiReadSizeOrBufferSize += 1048576)
                    {
                        bytBuffer = null;
                        if (p_objCFile.ReadData(out bytBuffer, Convert.ToUInt64(lReadOffset), 1048576))
                        {
                            m_objFileStream.Write(bytBuffer, 0, 1048576);
                            lWriteOffset += 1048576;
                            lReadOffset += 1048576;
                        }
                    }

                    // The tail covers whatever the full blocks did not, so lWriteOffset reaches
                    // m_lSize when every read succeeds.
                    if (lWriteOffset < f_objMboxMailInfo.m_lSize)
                    {
                        uiReadSizeOrBufferSize = (uint)(f_objMboxMailInfo.m_lSize - lWriteOffset);
                        if (p_objCFile.ReadData(out bytBuffer, Convert.ToUInt64(lReadOffset), uiReadSizeOrBufferSize))
                        {
                            m_objFileStream.Write(bytBuffer, 0, bytBuffer.Length);
                            lWriteOffset += uiReadSizeOrBufferSize;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    m_objHelperClass.m_objLogFile.Error("MailAnalyser : SaveEML() ->" + ex.Message + "\n" + ex.StackTrace);
                    return false;
                }
                finally
                {
                    if (m_objFileStream != null)
                        m_objFileStream.Close();
                    m_objFileStream = null;
                }
            }
            else
            {
                try
                {
                    // Reads the whole mail at once; a size above UInt32.MaxValue or below zero
                    // makes Convert throw, and the catch logs it and returns false.
                    if (p_objCFile.ReadData(out bytBuffer, Convert.ToUInt64(f_objMboxMailInfo.m_lStartMailOffset), Convert.ToUInt32(f_objMboxMailInfo.m_lSize)))
                    {
                        System.IO.File.WriteAllBytes(f_strEMLFileName, bytBuffer);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    m_objHelperClass.m_objLogFile.Error("MailAnalyser : SaveEML() ->" + ex.Message + "\n" + ex.StackTrace);
                    return false;
                }
            }

            return true;
        }

        #region IMetaReader Members

        /// <summary>
        /// Clears the stop flag so a stopped reader can scan or load again.
        /// </summary>
        public void Reset()
        {
            m_bStopProcess = false;
        }

        /// <summary>
        /// Raises the mailbox and folder events, splits the file into one byte range per pool
        /// thread, and starts the search threads plus one write thread. It then blocks until all of
        /// them have signalled. It returns false on empty file, failed events or exception;
        /// otherwise it raises 100 percent and returns true.
        /// </summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> Scan()");

            m_Mode = p_objScanParams.m_objMode;

            // The mailbox must exist before the folder, because RaiseFolderFoundEvent reads it.
            if (!RaiseMailBoxFoundEvent())
                return false;
            if (!RaiseFolderFoundEvent())
                return false;
            long lTotalFileSize = m_objHelperClass.GetFileSize();
            if (lTotalFileSize <= 0) return false;
            // A zero or negative thread count is raised to one, so the division below never
            // divides by zero.
            if (p_objScanParams.m_iNumOfThreadsInPool <= 0) p_objScanParams.m_iNumOfThreadsInPool = 1;

            // A file of 1 MiB or less fits in one read, so it is scanned by a single thread.
            if ((1 * 1048576) >= lTotalFileSize)
                p_objScanParams.m_iNumOfThreadsInPool = 1;

            // Created before any thread is queued, because the search threads set it when they
            // enqueue or finish.
            m_objQOptimizationEvent = new ManualResetEvent(false);

            try
            {

                // Integer division, e.g. 10,000,000 bytes over 4 threads gives 2,500,000 per
                // range; any remainder is left outside the last range and reached only by the scan
                // that follows an open mail to the end of the file.
                long lChunkSize = lTotalFileSize / p_objScanParams.m_iNumOfThreadsInPool;
                long lOffset = 0;
                m_objThreadParams = new ThreadParams[p_objScanParams.m_iNumOfThreadsInPool];
                for (int i = 0; i < p_objScanParams.m_iNumOfThreadsInPool; i++)
                {
                    m_objThreadParams[i] = new ThreadParams();
                    m_objThreadParams[i].m_iThreadContext = i;
                    m_objThreadParams[i].m_lTotalFileSize = lTotalFileSize;
                    m_objThreadParams[i].m_lStartChunk = lOffset;
                    // Ranges are contiguous and do not overlap: each one ends where the next
                    // begins.
                    m_objThreadParams[i].m_lEndChunk = lOffset + lChunkSize;
                    m_objThreadParams[i].m_doneEvent = new ManualResetEvent(false);
                    // Each thread gets its own ThreadParams, so a range and its done event are
                    // never shared between threads.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcSearchMails), m_objThreadParams[i]);
                    lOffset += lChunkSize;
                }

                // The write thread gets its own done event, separate from m_objThreadParams, so
                // AllThreadsCompleted counts only search threads.
                ThreadParams p_objWriteThreadParams = new ThreadParams();
                p_objWriteThreadParams.m_doneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProcWriteAllMailsInQ), p_objWriteThreadParams);

                // The search threads are waited on first and the writer last, so Scan returns only
                // after the writer has finished.
                for (int i = 0; i < m_objThreadParams.Length; i++)
                {
                    m_objThreadParams[i].m_doneEvent.WaitOne();
                }

                p_objWriteThreadParams.m_doneEvent.WaitOne();

                // Raised only after every thread has finished; an exception before this point
                // skips it and returns false.
                if (eGetPercentage != null)
                    eGetPercentage(100);
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                // Forces a collection after each scan whatever the outcome, since the search
                // threads allocate a 1 MiB buffer per read.
                GC.Collect();
            }

            return true;
        }

        public System.Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }


        #endregion

        /// <summary>
        /// Sets the stop flag directly, so it can also clear it like Reset does.
        /// </summary>
        public void SetProcessFlag(bool p_bStopProcess)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> SetProcessFlag()");
            m_bStopProcess = p_bStopProcess;
        }

        /// <summary>
        /// Returns false when the flag was already set and true when this call set it; running
        /// loops stop at their next check.
        /// </summary>
        public bool StopProcess()
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> StopProcess()");

            if (m_bStopProcess == true) //process is already stopped
                return false;
            m_bStopProcess = true;
            return true;
        }
        /// <summary>
        /// Runs ThreadProcGetMailList on a new thread with a copy of the IDs and blocks until that
        /// thread sets its done event, so the call is synchronous. It returns the success mail
        /// count for this call; a null array throws when its Length is read.
        /// </summary>
        public uint GetMailList(MailID[] p_objMailIds)
        {
            ResetCountVariables();
            GetMailListParams objGetMailListParams = new GetMailListParams();
            ThreadParams p_objThreadParam = new ThreadParams();
            p_objThreadParam.m_doneEvent = new ManualResetEvent(false);

            objGetMailListParams.m_objThreadParam = p_objThreadParam;
            // The IDs are copied so later changes to the caller's array do not reach the worker.
            objGetMailListParams.m_objMailIds = new MailID[p_objMailIds.Length];
            p_objMailIds.CopyTo(objGetMailListParams.m_objMailIds, 0);
            Thread p_objGetMailListThread = new Thread(new ParameterizedThreadStart(ThreadProcGetMailList));
            p_objGetMailListThread.Start(objGetMailListParams);

            // Waits with no timeout; the count is read only after the worker signals.
            p_objThreadParam.m_doneEvent.WaitOne();

            return m_uiSuccessMailCnt;
        }
        /// <summary>
        /// Shared by both GetFolderItems overloads: it resets the counters, runs
        /// ThreadProcGetFolderItems on a new thread, waits for its done event, then reports the
        /// folder and mail count through eFolderItemsCompletion.
        /// </summary>
        private void processFolderParams(GetParams p_objGetParams, FolderID p_objFolderId)
        {
            ResetCountVariables();
            GetFolderItemsParams objGetFolderItemsParams = new GetFolderItemsParams();
            ThreadParams p_objThreadParam = new ThreadParams();
            p_objThreadParam.m_doneEvent = new ManualResetEvent(false);

            objGetFolderItemsParams.m_oGetParams = p_objGetParams;
            objGetFolderItemsParams.m_objThreadParam = p_objThreadParam;
            objGetFolderItemsParams.m_objFolderId = p_objFolderId;
            Thread p_objGetFolderItemsThread = new Thread(new ParameterizedThreadStart(ThreadProcGetFolderItems));
            p_objGetFolderItemsThread.Start(objGetFolderItemsParams);

            p_objThreadParam.m_doneEvent.WaitOne();

            // Raised after the wait, so the reported count is final for this call.
            if(eFolderItemsCompletion!=null)
            {
                ClsFolderCompletion cFolderCompletion = new ClsFolderCompletion();
                cFolderCompletion.m_objFolderID = p_objFolderId;
                cFolderCompletion.m_uiFolderItemsCnt = m_uiSuccessMailCnt;
                eFolderItemsCompletion(cFolderCompletion);
            }
        }
        /// <summary>
        /// Passes null GetParams, so the folder worker gets no filter settings.
        /// </summary>
        public uint GetFolderItems(FolderID p_objFolderId)
        {
            processFolderParams(null, p_objFolderId);
          
            return m_uiSuccessMailCnt;
        }
        /// <summary>
        /// Same pattern as GetMailList: copies the IDs, runs the attachment worker on its own
        /// thread, blocks until done and returns the success attachment count.
        /// </summary>
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            ResetCountVariables();
            GetAttachmentsFromIdsParams objGetAttachmentsFromIdsParams = new GetAttachmentsFromIdsParams();
            ThreadParams p_objThreadParam = new ThreadParams();
            p_objThreadParam.m_doneEvent = new ManualResetEvent(false);

            objGetAttachmentsFromIdsParams.m_objThreadParam = p_objThreadParam;
            objGetAttachmentsFromIdsParams.m_objAttachmentIds = new AttachmentID[p_objAttachmentIds.Length];
            p_objAttachmentIds.CopyTo(objGetAttachmentsFromIdsParams.m_objAttachmentIds, 0);
            Thread p_objGetAttachmentsFromAttachmntIdThread = new Thread(new ParameterizedThreadStart(ThreadProcGetAttachmentsFromAttachmentIds));
            p_objGetAttachmentsFromAttachmntIdThread.Start(objGetAttachmentsFromIdsParams);
            p_objThreadParam.m_doneEvent.WaitOne();

            return m_uiSuccessAttachmentCnt;
        }

        /// <summary>
        /// Re-raises the mailbox built by Scan or loaded by DeSerialize, returning 1; it returns 0
        /// if there is no mailbox or no handler.
        /// </summary>
        public uint GetAllMailBoxes()
        {
            if(m_objMailbox != null && (eGetMailbox != null))
            {
                eGetMailbox(m_objMailbox);
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Re-raises the single folder when the given mailbox ID matches the folder's; the IDs must
        /// be non-null and non-empty.
        /// </summary>
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            if (p_objMailBoxId == null)
                return 0;

            if (string.IsNullOrEmpty(p_objMailBoxId.m_strMailboxID))
                return 0;
            if (string.IsNullOrEmpty(p_objMailBoxId.m_strReaderID))
                return 0;

            if (m_objFolder != null && (m_objFolder.m_objFolderID.m_objMailboxId.m_strMailboxID.Equals(p_objMailBoxId.m_strMailboxID)) && (eGetFolder != null))
            {
                eGetFolder(m_objFolder);
            }
            // The result is 0 whether or not the folder event was raised, so callers learn about
            // the folder only through eGetFolder.
            return 0;
        }
        public string GetReaderSubType()
        {
            return String.Empty;
        }
        /// <summary>
        /// Loads only the mail table and reader GUID, which are the first two objects Serialize
        /// writes; the paths, mailbox and folder after them are left unread.
        /// </summary>
        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> DeSerialize()");

            if (string.IsNullOrEmpty(p_strDeSerialiseFilePath))
                return false;

            if (m_bStopProcess)
                return false;

            System.IO.Stream openFileStream = null;
            try
            {
                if (!System.IO.File.Exists(p_strDeSerialiseFilePath))
                    return false;

                // Cleared before reading, so a failed deserialization leaves no mail table.
                m_objAllMails = null;
                openFileStream = System.IO.File.Open(p_strDeSerialiseFilePath, System.IO.FileMode.Open);
                BinaryFormatter binFormatter = new BinaryFormatter();
                // The binder is given only the types these two objects need.
                binFormatter.Binder = new AllowedTypesBinder(typeof(Hashtable), typeof(MboxMailInfo), typeof(Guid));
                m_objAllMails = (Hashtable)binFormatter.Deserialize(openFileStream);
                m_ReaderGuid = (Guid)binFormatter.Deserialize(openFileStream);

                return true;
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (openFileStream != null)
                    openFileStream.Close();
            }
        }


        /// <summary>
        /// Writes six objects in a fixed order: mail table, reader GUID, source path, destination
        /// path, mailbox, folder. The DeSerialize overloads read them back in the same order, so
        /// adding or moving one would break loading of older files.
        /// </summary>
        public bool Serialize(string p_strSerialiseFilePath)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> Serialize()");

            if (string.IsNullOrEmpty(p_strSerialiseFilePath))
                return false;
            
            System.IO.Stream openFileStream = null;
            try
            {
                openFileStream = System.IO.File.Open(p_strSerialiseFilePath, System.IO.FileMode.Create);

                BinaryFormatter binFormatter = new BinaryFormatter();

                // FileMode.Create replaces any existing file, so a failed write can leave a
                // partial file behind.
                binFormatter.Serialize(openFileStream, m_objAllMails);
                binFormatter.Serialize(openFileStream, m_ReaderGuid);

                // Paths are taken from the helper rather than the local fields, since the helper's
                // values are the ones the readers use.
                binFormatter.Serialize(openFileStream, m_objHelperClass.GetSourceFilePath());
                binFormatter.Serialize(openFileStream, m_objHelperClass.GetDestinationPath());

                binFormatter.Serialize(openFileStream, m_objMailbox);
                binFormatter.Serialize(openFileStream, m_objFolder);

                return true;
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (openFileStream != null)
                    openFileStream.Close();
            }
        }


        /// <summary>
        /// Reads all six objects Serialize writes, in the same order. Paths already set on the
        /// helper by the constructor are kept, and the stored paths are used only where the helper
        /// has none.
        /// </summary>
        private bool DeSerialize(DeSerialiseParams p_objDeSerialiseParams)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> DeSerialize()");

            if (string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDeserialiseFilePath))
                return false;

            if (m_bStopProcess)
                return false;
            System.IO.Stream openFileStream = null;
            try
            {
                if (!System.IO.File.Exists(p_objDeSerialiseParams.m_strDeserialiseFilePath))
                    return false;

                // Cleared before reading, so a failed load leaves no mail table.
                m_objAllMails = null;
                openFileStream = System.IO.File.Open(p_objDeSerialiseParams.m_strDeserialiseFilePath, System.IO.FileMode.Open);
                BinaryFormatter binFormatter = new BinaryFormatter();
                // The binder list also includes the mailbox, folder and ID types, because this
                // overload reads those two objects as well.
                binFormatter.Binder = new AllowedTypesBinder(typeof(Hashtable), typeof(MboxMailInfo), typeof(Guid), typeof(Mailbox), typeof(MailboxID), typeof(Folder), typeof(FolderID), typeof(FolderType));


                m_objAllMails = (Hashtable)binFormatter.Deserialize(openFileStream);
                m_ReaderGuid = (Guid)binFormatter.Deserialize(openFileStream);

                // Taken from the helper first; after the constructor this is non-empty only if the
                // live source file existed.
                m_strSrcFilePath = m_objHelperClass.GetSourceFilePath();
                m_strDestFolderPath = m_objHelperClass.GetDestinationPath();

                  // Always read, even when it is not used, so the stream stays in step for the
                  // objects after it.
                  string strSrcFilePath =  (string)binFormatter.Deserialize(openFileStream);
                if (string.IsNullOrEmpty(m_strSrcFilePath))
                {
                    m_objHelperClass.SetSourceFilePath(ref strSrcFilePath);
                    m_strSrcFilePath = strSrcFilePath;
                }

                // The destination is read in sequence for the same reason, and used only when the
                // helper has none.
                string strDstPath = (string)binFormatter.Deserialize(openFileStream);

                if (string.IsNullOrEmpty(m_strDestFolderPath))
                {
                    m_objHelperClass.SetDestinationFilePath(ref strDstPath);
                    m_strDestFolderPath = strDstPath;
                }

                 // Restored so GetAllMailBoxes and GetAllFolders work without a new Scan.
                 m_objMailbox = ((Mailbox)binFormatter.Deserialize(openFileStream));
                 m_objFolder = ((Folder)binFormatter.Deserialize(openFileStream));

                return true;
            }
            catch (System.Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                if (openFileStream != null)
                    openFileStream.Close();
                openFileStream = null;
            }
        }




        public event CalendarFound eventCalendarFound;

        public event ContactFound eventContactFound;

        public event TaskFound eventTaskFound;

        public event NoteFound eventNoteFound;

        public event JournalFound eventJournalFound;

        /// <summary>
        /// These item kinds are not read by this class: list methods return 0 and single-item
        /// getters return null.
        /// </summary>
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            return 0;
        }
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            return 0;
        }
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            return 0;
        }
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            return 0;
        }
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            return 0;
        }
        /// <summary>
        /// Calls GetMail for each ID and raises eGetMail for each non-null result. uiCountm is
        /// never increased, so the method returns 0 and callers count mails through the event.
        /// </summary>
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            uint uiCountm=0;
            foreach(MailID objId in p_objMailId)
            {
                // Each mail goes through the filtering overload, so a filtered-out mail is skipped
                // without an event.
                Mail objResult = GetMail(p_objGetParams, objId);
                if (objResult != null)
                {
                    if (eGetMail != null)
                        eGetMail(objResult);
                }
                
            }
            return uiCountm;
        }
        /// <summary>
        /// Hands the caller's GetParams to the folder worker, unlike the single-argument overload.
        /// </summary>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            processFolderParams(p_objGetParams, p_objFolderIds);
            return m_uiSuccessMailCnt;
        }
        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            return null;
        }
        public NoteItem GetNote(GetParams p_objGetParams,NoteID p_objNoteID)
        {
            return null;
        }
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            return null;
        }
        public ContactItem GetContact(GetParams p_objGetParams,ContactID p_objContactID)
        {
            return null;
        }
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            return null;
        }
        /// <summary>
        /// Gets the mail through GetMail(MailID) and, when a filter is given, applies it and
        /// returns null for a mail the filter rejects. Any exception in this step is swallowed, and
        /// the mail is then returned as if it had passed.
        /// </summary>
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            SysReader2CommanMethods objMailResultFilterandValidator = null;
            Mail objResult = GetMail(p_objMailId);
            if (objResult != null)
            {
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null)
                {
                    try
                    {
                        // In Mode.ALL an existing EML file at the mail's path is deleted before
                        // the filter runs; the returned Mail still carries that path.
                        if (p_objGetParams.EnumMode == Mode.ALL && System.IO.File.Exists(objResult.m_strEMLFilePath))
                            System.IO.File.Delete(objResult.m_strEMLFilePath);

                        objMailResultFilterandValidator = new SysReader2CommanMethods();
                        bool bResult = true;
                        // applyFilter sets bResult through its ref parameter; it starts true, so
                        // the mail is kept unless the filter sets it to false.
                        objMailResultFilterandValidator.applyFilter(ref bResult, p_objGetParams, objResult, SysReader2Helper.MailItemType.Mbox);
                        if (bResult == false)
                            return null;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return objResult;
        }
    }
}
