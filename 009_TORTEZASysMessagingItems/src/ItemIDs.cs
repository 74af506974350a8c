using System;

namespace TORTEZA.SysMessagingItems
{
    // Unique keys: a folder is "reader_mailbox_folder_foldertype"; an item appends "_item"; an
    // attachment appends "_attachment" to its item's key.

    [Serializable]
    public class MailboxID
    {
        public string m_strMailboxID;
        public string m_strReaderID;

        public MailboxID()
        {
        }

        public MailboxID(string p_strReaderID, string p_strMailboxID)
        {
            m_strReaderID = p_strReaderID;
            m_strMailboxID = p_strMailboxID;
        }

        public string GetUniqueID()
        {
            return m_strReaderID + "_" + m_strMailboxID;
        }
    }

    [Serializable]
    public class FolderID
    {
        public string m_strFolderID;
        public MailboxID m_objMailboxId;
        public int m_FolderType;

        public FolderID()
        {
        }

        public FolderID(FolderID p_objFolderID)
        {
            m_objMailboxId = new MailboxID(p_objFolderID.m_objMailboxId.m_strReaderID, p_objFolderID.m_objMailboxId.m_strMailboxID);
            m_strFolderID = p_objFolderID.m_strFolderID;
            m_FolderType = p_objFolderID.m_FolderType;
        }

        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID)
        {
            m_objMailboxId = new MailboxID(p_strReaderID, p_strMailboxID);
            m_strFolderID = p_strFolderID;
        }

        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, FolderType p_FolderType)
            : this(p_strReaderID, p_strMailboxID, p_strFolderID)
        {
            m_FolderType = (int)p_FolderType;
        }

        public string GetUniqueFolderID()
        {
            return m_objMailboxId.GetUniqueID() + "_" + m_strFolderID + "_" + m_FolderType;
        }

        /// <summary>
        /// Parses a key made by GetUniqueFolderID; null unless it holds exactly four parts, the
        /// last a number.
        /// </summary>
        public static FolderID GetFolderObject(string p_strUniqueFolderID)
        {
            string[] arrstrParts = p_strUniqueFolderID.Split('_');
            int iFolderType;
            if (arrstrParts.Length != 4 || !int.TryParse(arrstrParts[3], out iFolderType))
            {
                return null;
            }
            FolderID lobjFolderID = new FolderID(arrstrParts[0], arrstrParts[1], arrstrParts[2]);
            lobjFolderID.m_FolderType = iFolderType;
            return lobjFolderID;
        }
    }

    [Serializable]
    public class GenericItemID
    {
        public FolderID m_objFolderID;
        public string m_strGenericID;

        public virtual string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + m_strGenericID;
        }

        /// <summary>
        /// Splits an item key into its folder and its item part; false unless the folder part
        /// is a folder key.
        /// </summary>
        internal static bool ParseUniqueID(string p_strUniqueID, GenericItemID p_objItemID)
        {
            int iLast = p_strUniqueID.LastIndexOf('_');
            if (iLast < 0)
            {
                return false;
            }
            p_objItemID.m_objFolderID = FolderID.GetFolderObject(p_strUniqueID.Substring(0, iLast));
            p_objItemID.m_strGenericID = p_strUniqueID.Substring(iLast + 1);
            return p_objItemID.m_objFolderID != null;
        }
    }

    [Serializable]
    public class MailID : GenericItemID
    {
        public string m_strMailID;

        public MailID()
        {
        }

        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strMailID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_strGenericID = m_strMailID = p_strMailID;
        }

        public override string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + m_strMailID;
        }

        public static MailID GetMailIDObject(string p_strUniqueID)
        {
            MailID lobjMailID = new MailID();
            if (!ParseUniqueID(p_strUniqueID, lobjMailID))
            {
                return null;
            }
            lobjMailID.m_strMailID = lobjMailID.m_strGenericID;
            return lobjMailID;
        }
    }

    [Serializable]
    public class ContactID : GenericItemID
    {
        public string strContactID;

        public ContactID()
        {
        }

        public ContactID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strContactID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_objFolderID.m_FolderType = (int)FolderType.Contacts;
            m_strGenericID = strContactID = p_strContactID;
        }

        public override string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + strContactID;
        }

        public static ContactID GetContactIDObject(string p_strUniqueID)
        {
            ContactID lobjID = new ContactID();
            if (!ParseUniqueID(p_strUniqueID, lobjID))
            {
                return null;
            }
            lobjID.strContactID = lobjID.m_strGenericID;
            return lobjID;
        }
    }

    [Serializable]
    public class AppointmentID : GenericItemID
    {
        public string strCalendarID;

        public AppointmentID()
        {
        }

        public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strCalendarID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_objFolderID.m_FolderType = (int)FolderType.Calendar;
            m_strGenericID = strCalendarID = p_strCalendarID;
        }

        public override string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + strCalendarID;
        }

        public static AppointmentID GetAppointmentIDObject(string p_strUniqueID)
        {
            AppointmentID lobjID = new AppointmentID();
            if (!ParseUniqueID(p_strUniqueID, lobjID))
            {
                return null;
            }
            lobjID.strCalendarID = lobjID.m_strGenericID;
            return lobjID;
        }
    }

    [Serializable]
    public class TaskID : GenericItemID
    {
        public string strTaskID;

        public TaskID()
        {
        }

        public TaskID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strTaskID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_objFolderID.m_FolderType = (int)FolderType.Task;
            m_strGenericID = strTaskID = p_strTaskID;
        }

        public override string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + strTaskID;
        }

        public static TaskID GetTaskIDObject(string p_strUniqueID)
        {
            TaskID lobjID = new TaskID();
            if (!ParseUniqueID(p_strUniqueID, lobjID))
            {
                return null;
            }
            lobjID.strTaskID = lobjID.m_strGenericID;
            return lobjID;
        }
    }

    [Serializable]
    public class NoteID : GenericItemID
    {
        public string strNoteID;

        public NoteID()
        {
        }

        public NoteID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strNoteID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_objFolderID.m_FolderType = (int)FolderType.Note;
            m_strGenericID = strNoteID = p_strNoteID;
        }

        public override string GetUniqueID()
        {
            return m_objFolderID.GetUniqueFolderID() + "_" + strNoteID;
        }

        public static NoteID GetNoteIDObject(string p_strUniqueID)
        {
            NoteID lobjID = new NoteID();
            if (!ParseUniqueID(p_strUniqueID, lobjID))
            {
                return null;
            }
            lobjID.strNoteID = lobjID.m_strGenericID;
            return lobjID;
        }
    }

    [Serializable]
    public class AttachmentID
    {
        public string m_strAttachmentID;
        public GenericItemID m_objItemID;
        public IPMClassType m_objItemType;

        public AttachmentID()
        {
        }

        public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID)
            : this(p_strReaderID, p_strMailboxID, p_strFolderID, p_strItemID, p_strAttachmentID, IPMClassType.Mail)
        {
        }

        public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID, IPMClassType p_objItemType)
        {
            m_objItemID = new MailID(p_strReaderID, p_strMailboxID, p_strFolderID, p_strItemID);
            m_strAttachmentID = p_strAttachmentID;
            m_objItemType = p_objItemType;
        }

        public string GetUniqueID()
        {
            return m_objItemID.GetUniqueID() + "_" + m_strAttachmentID;
        }

        /// <summary>
        /// Parses a key made by GetUniqueID: the item key, '_', the attachment ID. Null unless
        /// it holds exactly six parts. The item comes back as a MailID.
        /// </summary>
        public static AttachmentID GetAttachmentIDObject(string p_strUniqueID)
        {
            int iLast = p_strUniqueID.LastIndexOf('_');
            MailID lobjMailID = iLast < 0 ? null : MailID.GetMailIDObject(p_strUniqueID.Substring(0, iLast));
            if (lobjMailID == null)
            {
                return null;
            }
            AttachmentID lobjAttachmentID = new AttachmentID();
            lobjAttachmentID.m_objItemID = lobjMailID;
            lobjAttachmentID.m_strAttachmentID = p_strUniqueID.Substring(iLast + 1);
            return lobjAttachmentID;
        }
    }
}
