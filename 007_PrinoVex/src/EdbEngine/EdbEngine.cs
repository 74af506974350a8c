using System;
using Mono.Data.Sqlite;

namespace EdbEngine
{
    /// <summary>
    /// Marks the EDB readers (Edb2003, Edb2007, Edb2010).
    /// </summary>
    public interface IEDBEngine
    {
    }

    /// <summary>
    /// Page sizes of the Exchange databases.
    /// </summary>
    public enum PageSize
    {
        PAGE_4K = 4096,
        PAGE_8K = 8192,
        PAGE_32K = 32768
    }

    /// <summary>
    /// Where a record of a message (or other item) table stands, so it can be read again later.
    /// </summary>
    [Serializable]
    public class EdbMessageOffset
    {
        public int m_PageNo;
        public short m_recOffset;
        public short m_valFlag;
        public short m_recSize;
        public string m_MessageType;
        public string m_TableName;

        public EdbMessageOffset(int p_intPageNo, short p_i16RecOffset, short p_i16ValFlag, short p_i16RecSize, string p_strMessageType, string p_strTableName)
        {
            m_PageNo = p_intPageNo;
            m_recOffset = p_i16RecOffset;
            m_valFlag = p_i16ValFlag;
            m_recSize = p_i16RecSize;
            m_MessageType = p_strMessageType;
            m_TableName = p_strTableName;
        }
    }

    /// <summary>
    /// An attachment of an item: the table of the item, the attachment id, the item id and the file name.
    /// </summary>
    [Serializable]
    public class AttachmentOffset
    {
        public string m_TableName;
        public string m_attachmentId;
        public string m_messageId;
        public string m_fileName;

        public AttachmentOffset(string p_strTableName, string p_strAttachmentId, string p_strMessageId, string p_strFileName)
        {
            m_TableName = p_strTableName;
            m_attachmentId = p_strAttachmentId;
            m_messageId = p_strMessageId;
            m_fileName = p_strFileName;
        }
    }

    /// <summary>
    /// Parameters of an item of a public folder.
    /// </summary>
    public class PublicFolderParams
    {
    }

    /// <summary>
    /// Connection and command of the temporary store that holds the leaf-page keys of databases of 5 GiB
    /// and more (an SQLite file, as the case database).
    /// </summary>
    public class OleDbObjects
    {
        public SqliteConnection m_objConnection;
        public SqliteCommand m_objCommand;
    }
}
