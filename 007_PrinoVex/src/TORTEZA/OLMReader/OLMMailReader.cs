using System;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.OLMReader
{
    /// <summary>
    /// The IReader2 reader of Outlook for Mac .olm files: the mailbox of the file, and the scan and
    /// item retrieval of ZipFile, whose events it hands on.
    /// </summary>
    public class OLMMailReader : IReader2
    {
        private ZipFile m_objZipFile;
        private string strSrcFilePath = string.Empty;
        private string strDestFolderPath = string.Empty;
        private Guid m_objReaderGuid;

        public string m_strSrcFilePath
        {
            get { return strSrcFilePath; }
            set { strSrcFilePath = value; }
        }

        public string m_strDestFolderPath
        {
            get { return strDestFolderPath; }
            set { strDestFolderPath = value; }
        }

        public Guid m_ReaderGuid
        {
            get { return m_objReaderGuid; }
            set { m_objReaderGuid = value; }
        }

        #region Events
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

        // This key prevents user to load this Reader explicitly
        public OLMMailReader(string p_strSourcePath, string p_strDestFolderPath, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
                throw new Exception();

            m_objReaderGuid = Guid.NewGuid();
            strSrcFilePath = p_strSourcePath;
            strDestFolderPath = p_strDestFolderPath;
            m_objZipFile = new ZipFile(p_strSourcePath);
            m_objZipFile.m_sPathToSave = p_strDestFolderPath;
            RegisterEvents();
        }

        public OLMMailReader(DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
            : this(p_objDeSerialiseParams.m_strSourcePath, p_objDeSerialiseParams.m_strDestinationPath, p_strkey)
        {
            DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath);
        }

        private void RegisterEvents()
        {
            m_objZipFile.eGetMailBox += o => { if (eGetMailbox != null) eGetMailbox(o); };
            m_objZipFile.eFolder += o => { if (eGetFolder != null) eGetFolder(o); };
            m_objZipFile.eMail += o => { if (eGetMail != null) eGetMail(o); };
            m_objZipFile.eAttachment += o => { if (eGetAttachment != null) eGetAttachment(o); };
            m_objZipFile.ePecentage += i => { if (eGetPercentage != null) eGetPercentage(i); };
            m_objZipFile.eCalendar += o => { if (eventCalendarFound != null) eventCalendarFound((AppointmentItem)o); };
            m_objZipFile.eContact += o => { if (eventContactFound != null) eventContactFound((ContactItem)o); };
            m_objZipFile.eTask += o => { if (eventTaskFound != null) eventTaskFound((TaskItem)o); };
            m_objZipFile.eNote += o => { if (eventNoteFound != null) eventNoteFound((NoteItem)o); };
            m_objZipFile.eJournal += o => { if (eventJournalFound != null) eventJournalFound((JournalItem)o); };
        }

        /// <summary>
        /// Raises the mailbox of the .olm file, then scans the file for its folders and items.
        /// </summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            if (!File.Exists(strSrcFilePath) || new FileInfo(strSrcFilePath).Length == 0)
                return false;
            Mailbox objMailbox = new Mailbox(new MailboxID(m_objReaderGuid.ToString(), Guid.NewGuid().ToString()), Path.GetFileName(strSrcFilePath));
            m_objZipFile.m_objMailbox = objMailbox;
            if (eGetMailbox != null)
                eGetMailbox(objMailbox);
            return m_objZipFile.scan(p_objScanParams);
        }

        public uint GetAllMailBoxes() { return m_objZipFile.GetAllMailBoxes(); }
        public uint GetAllFolders(MailboxID p_objMailBoxId) { return m_objZipFile.GetAllFolders(p_objMailBoxId); }
        public uint GetFolderItems(FolderID p_objFolderId) { return GetFolderItems(null, p_objFolderId); }

        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderId)
        {
            uint uiCount = m_objZipFile.GetFolderItems(p_objGetParams, p_objFolderId);
            if (eFolderItemsCompletion != null)
            {
                ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                objFolderCompletion.m_objFolderID = p_objFolderId;
                objFolderCompletion.m_uiFolderItemsCnt = uiCount;
                eFolderItemsCompletion(objFolderCompletion);
            }
            return uiCount;
        }

        public uint GetMailList(MailID[] p_objMailIds) { return m_objZipFile.GetMailList(p_objMailIds); }
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailIds) { return m_objZipFile.GetMailList(p_objGetParams, p_objMailIds); }
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds) { return m_objZipFile.GetAttachmentsFromAttachmentIds(p_objAttachmentIds); }
        public Mail GetMail(MailID p_objMailId) { return m_objZipFile.GetMail(p_objMailId); }
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId) { return m_objZipFile.GetMail(p_objGetParams, p_objMailId); }
        public Attachment GetAttachment(AttachmentID p_objAttachmentId) { return m_objZipFile.GetAttachment(p_objAttachmentId); }
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs) { return m_objZipFile.GetContactList(p_objContactIDs); }
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs) { return m_objZipFile.GetCalendarList(p_objGetParams, p_objCalendarIDs); }
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNoteIDs) { return m_objZipFile.getNoteList(p_objGetParams, p_objNoteIDs); }
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs) { return m_objZipFile.GetTaskList(p_objGetParams, p_objTaskIDs); }
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs) { return 0; }
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID) { return m_objZipFile.GetContactObject(p_objContactID); }
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID) { return m_objZipFile.GetCalendar(p_objGetParams, p_objCalendarID); }
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID) { return m_objZipFile.getNote(p_objGetParams, p_objNoteID); }
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID) { return m_objZipFile.GetTaskObject(p_objGetParams, p_objTaskID); }
        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID) { return null; }

        public bool Serialize(string p_strSerialiseFilePath) { return m_objZipFile.Serialize(p_strSerialiseFilePath, ref m_objReaderGuid); }

        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            return m_objZipFile.DeSerialize(p_strDeSerialiseFilePath, ref strSrcFilePath, ref strDestFolderPath, ref m_objReaderGuid);
        }

        public bool StopProcess()
        {
            if (m_objZipFile.m_bStopProcess)
                return false;
            m_objZipFile.m_bStopProcess = true;
            return true;
        }

        public void Reset() { m_objZipFile.m_bStopProcess = false; }
        public Guid GetReaderGuid() { return m_objReaderGuid; }
        public string GetReaderSubType() { return string.Empty; }
    }
}
