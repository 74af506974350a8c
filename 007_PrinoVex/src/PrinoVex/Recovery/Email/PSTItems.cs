using System;
using System.Collections;
using System.Data;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// One recipient or distribution-list member (columns 3001 name, 3002 type, 3003 address,
    /// 5FFD flags, FFF entry id).
    /// </summary>
    [Serializable]
    public class DistListEntry
    {
        public string Name;
        public string EmailID;
        public string EntryID;
        public string Type;
        public string flags;
    }

    /// <summary>
    /// An attachment row of the reader's own items: data (3701) or an embedded message.
    /// </summary>
    [Serializable]
    public class Attachment
    {
        public byte[] AsArray;
        public object EmbeddedMessage;
        public string FileName;

        public Attachment(DataRow p_drAttachment)
        {
            foreach (DataColumn dCol in p_drAttachment.Table.Columns)
            {
                object objValue = p_drAttachment[dCol];
                if (objValue == DBNull.Value)
                    continue;
                string strTag = dCol.ColumnName.Split(',')[0].ToUpperInvariant();
                if (strTag == "3701")
                    AsArray = objValue as byte[];
                else if (strTag == "3707" || (strTag == "3704" && FileName == null))
                    FileName = objValue as string;
                else if (strTag == "EMBEDDEDMESSAGEOBJ")
                    EmbeddedMessage = objValue;
            }
        }
    }

    /// <summary>
    /// The reader's own item of any message class: id, class, attachments and recipients of a row.
    /// </summary>
    [Serializable]
    public class PSTItem : GenericMessageItem
    {
        protected DataRow m_drProperties;

        internal PSTItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments, DataTable p_dTblRecipients)
        {
            m_msgID = p_lId;
            m_drProperties = p_drRow;
            m_msgAttachments = p_dTblAttachments;
            m_msgRecipients = p_dTblRecipients;
            if (p_drRow != null && p_drRow.Table.Columns.Contains("IPM Class") && p_drRow["IPM Class"] != DBNull.Value)
                m_IPMClass = p_drRow["IPM Class"].ToString();
            readAttachments(p_dTblAttachments);
            readRecipients(p_dTblRecipients);
        }

        public long ID
        {
            get { return m_msgID; }
        }

        public DataRow Properties
        {
            get { return m_drProperties; }
        }
    }

    [Serializable]
    public class EmailItem : PSTItem
    {
        internal EmailItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments, DataTable p_dTblRecipients) : base(p_lId, p_drRow, p_dTblAttachments, p_dTblRecipients) { }
    }

    [Serializable]
    public class AppointmentItem : PSTItem
    {
        internal AppointmentItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments, DataTable p_dTblRecipients) : base(p_lId, p_drRow, p_dTblAttachments, p_dTblRecipients) { }
    }

    [Serializable]
    public class ContactItem : PSTItem
    {
        internal ContactItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments) : base(p_lId, p_drRow, p_dTblAttachments, null) { }
    }

    [Serializable]
    public class NoteItem : PSTItem
    {
        internal NoteItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments) : base(p_lId, p_drRow, p_dTblAttachments, null) { }
    }

    [Serializable]
    public class TaskItem : PSTItem
    {
        internal TaskItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments) : base(p_lId, p_drRow, p_dTblAttachments, null) { }
    }

    [Serializable]
    public class JournalItem : PSTItem
    {
        internal JournalItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments) : base(p_lId, p_drRow, p_dTblAttachments, null) { }
    }

    [Serializable]
    public class DistListItem : PSTItem
    {
        internal DistListItem(long p_lId, DataRow p_drRow, DataTable p_dTblAttachments) : base(p_lId, p_drRow, p_dTblAttachments, null) { }
    }
}
