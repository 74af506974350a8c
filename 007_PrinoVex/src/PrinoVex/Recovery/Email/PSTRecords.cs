using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace PrinoVex.Recovery.Email
{
    #region Delegates
    /// <summary>
    /// Progress of the scan: percentage and a second value the readers pass as 0.
    /// </summary>
    public delegate void OnItemFound(int p_iProgress, int p_iValue);
    public delegate void OnExportProgress(int p_iProgress, int p_iValue);
    #endregion

    #region Enums
    /// <summary>
    /// Block kinds the marker search records for each found block.
    /// </summary>
    public enum BlockType
    {
        BCNorType, BCCompType, _7CNorType, _7CCompType, XBlockType, XXBlockType, SLBlockType, SIBlockType
    }

    /// <summary>
    /// Codes the readers give a block after looking at its first bytes.
    /// </summary>
    public enum EncryptionType
    {
        NOT_ENCRYPTED = 0, COMPRESSIBLE_ENCRYPTION = 1, STRONG_ENCRYPTION = 2,
        NOT_ENCRYPTED_Y_BLOCK = 3, NOT_ENCRYPTED_XX_BLOCK = 4, INTERNAL_BLOCK = 7,
        NOT_ENCRYPTED_XBLOCK = 8, COMPRESSIBLE_ENCRYPTION_XBLOCK = 9, STRONG_ENCRYPTION_XBLOCK = 10
    }

    /// <summary>
    /// The low five bits of a node id (the published PST format's NID_TYPE values).
    /// </summary>
    public enum NodeIDType
    {
        NID_TYPE_HID = 0x00, NID_TYPE_INTERNAL = 0x01, NID_TYPE_NORMAL_FOLDER = 0x02, NID_TYPE_SEARCH_FOLDER = 0x03,
        NID_TYPE_NORMAL_MESSAGE = 0x04, NID_TYPE_ATTACHMENT = 0x05, NID_TYPE_HIERARCHY_TABLE = 0x0D,
        NID_TYPE_CONTENTS_TABLE = 0x0E, NID_TYPE_RECIPIENT_TABLE = 0x12
    }

    public enum FileFormat
    {
        _32BitFormat, _64BitFormat
    }

    /// <summary>
    /// Item type codes the readers derive from the message class.
    /// </summary>
    public static class PSTItemType
    {
        public const int CONTACT = 1;
        public const int CALENDAR = 2;
        public const int DISTLISTITEM = 3;
        public const int MAIL = 4;
        public const int NOTE = 5;
        public const int TASK = 6;
        public const int JOURNAL = 13;
    }

    public static class StorageClass
    {
        public enum eMessageType
        {
            ContactItem = PSTItemType.CONTACT, AppointmentItem = PSTItemType.CALENDAR, DistListItem = PSTItemType.DISTLISTITEM,
            MailItem = PSTItemType.MAIL, NoteItem = PSTItemType.NOTE, TaskItem = PSTItemType.TASK, JournalItem = PSTItemType.JOURNAL
        }
    }

    /// <summary>
    /// Message flags (PR_MESSAGE_FLAGS) the mappers test.
    /// </summary>
    public enum OlItemFlag
    {
        olRead = 0x01, olUnSent = 0x08
    }
    #endregion

    #region Records
    /// <summary>
    /// A B-tree page reference: key, block id and file offset.
    /// </summary>
    [Serializable]
    internal struct BLKREF
    {
        internal long Id;
        internal long iBlockId;
        internal long iBlockOffset;
    }

    [Serializable]
    internal class BtreeDescNode
    {
        internal ArrayList Childs;
        internal byte[] Data;
        internal long FileOffset;
        internal int ItemCount;
        internal int Level;
        internal int NodeCRC;
    }

    [Serializable]
    internal class BTreeIndexNode
    {
        internal ArrayList Childs;
        internal byte[] Data;
        internal long FileOffset;
        internal int ItemCount;
        internal int Level;
        internal int NodeCRC;
        internal long Offset;
        internal short Size;
    }

    /// <summary>
    /// An entry of a subnode leaf block (SLBLOCK).
    /// </summary>
    [Serializable]
    internal class SubnodeLeafEntry
    {
        internal long FileOffset;
        internal long Id;
        internal long DescID;
        internal long ListID;
    }

    /// <summary>
    /// An entry of a subnode intermediate block (SIBLOCK).
    /// </summary>
    [Serializable]
    internal class SubnodeIntermediateEntry
    {
        internal long FileOffset;
        internal long Id;
        internal long DescID;
    }

    /// <summary>
    /// One entry of the name-to-id map: a numeric name (iValue) or a string name (data, iValue -1).
    /// </summary>
    [Serializable]
    internal class NameToIDEntry
    {
        internal int iValue;
        internal string data;
        internal int iExtended;
        internal int iType;
        internal int iMap;
    }

    /// <summary>
    /// A block found at one offset and the offsets of its later copies.
    /// </summary>
    internal class lostObj
    {
        internal long offset;
        internal ArrayList childOffsets;
    }

    /// <summary>
    /// Range and signals of one marker-search pass.
    /// </summary>
    internal class threadParam
    {
        internal CMemoryMappedFile CmemoryMappedFile;
        internal FileStream fstream;
        internal ManualResetEvent doneEvent;
        internal ManualResetEvent progressEvent;
        internal long startPos;
        internal long endPos;
        internal int iBufferSize;
    }

    /// <summary>
    /// Advanced settings supplied by the caller.
    /// </summary>
    [Serializable]
    public class AdvSettings
    {
        public string strTempDirPath;
    }

    #endregion
}
