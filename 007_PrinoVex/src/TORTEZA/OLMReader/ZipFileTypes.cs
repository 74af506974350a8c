using System;
using System.Collections;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;

namespace TORTEZA.OLMReader
{
    /// <summary>
    /// Where one entry (an OPF XML file or an attachment) lies in the .olm file.
    /// </summary>
    [Serializable]
    public class ZipEntryOffset
    {
        public string FileName;
        public long StartOffset;
        public long EndOffset;

        public ZipEntryOffset(long p_lStartOffset, long p_lEndOffset)
        {
            StartOffset = p_lStartOffset;
            EndOffset = p_lEndOffset;
        }

        public ZipEntryOffset(string p_strFileName, long p_lStartOffset, long p_lEndOffset)
            : this(p_lStartOffset, p_lEndOffset)
        {
            FileName = p_strFileName;
        }
    }

    /// <summary>
    /// A zip local file header, and where the entry's data starts and ends.
    /// </summary>
    public class ZipLocalHeader
    {
        public int Signature;
        public short Version;
        public short GenPurposeFlag;
        public short CompressionMethod;
        public short LastModFileTime;
        public short LastModFileDate;
        public int Crc;
        public int CompressedSize;
        public int UncompressedSize;
        public short FileNameLength;
        public short ExtraFieldLength;
        public long StartOffset;
        public long EndOffset;
    }

    /// <summary>
    /// A zip entry read from the .olm file: its name and local header.
    /// </summary>
    public class ZipFileEntry
    {
        public string FileName;
        public ZipLocalHeader Header;
        public float CompressRatio;
    }

    /// <summary>
    /// The part of the .olm file one Read thread searches for local headers.
    /// </summary>
    public class ThreadData
    {
        public long StartOffset;
        public long EndOffset;
        public long f_size;
        public string FileName;
        public string PathToSave;
        public object Tag;
        public int ThreadContext;

        public ThreadData(long p_lStartOffset, long p_lEndOffset, string p_strFileName, string p_strPathToSave, object p_objTag, int p_iThreadContext)
        {
            StartOffset = p_lStartOffset;
            EndOffset = p_lEndOffset;
            f_size = p_lEndOffset - p_lStartOffset;
            FileName = p_strFileName;
            PathToSave = p_strPathToSave;
            Tag = p_objTag;
            ThreadContext = p_iThreadContext;
        }
    }

    /// <summary>
    /// An attachment of a mail: where its data lies in the .olm file and the mail it belongs to.
    /// </summary>
    [Serializable]
    public class AttachmentEntry
    {
        public ZipEntryOffset m_objOffsetEntry;
        public AttachmentID m_objId;
        public string m_strRawFilePath;
        public string m_strFileName;
        public string m_sFolderPath;

        public AttachmentEntry(ZipEntryOffset p_objOffsetEntry, AttachmentID p_objId, string p_strRawFilePath, string p_strFileName, string p_sFolderPath)
        {
            m_objOffsetEntry = p_objOffsetEntry;
            m_objId = p_objId;
            m_strRawFilePath = p_strRawFilePath;
            m_strFileName = p_strFileName;
            m_sFolderPath = p_sFolderPath;
        }
    }

    /// <summary>
    /// The mails that refer to one attachment URL of the .olm file.
    /// </summary>
    public class AttachmentObject
    {
        public ArrayList f_objFileNames = new ArrayList();
        public ArrayList f_objsEmailPaths = new ArrayList();
        public ArrayList f_objMailObjects = new ArrayList();
        public string f_sFileExtension;
    }

    /// <summary>
    /// The items of one folder, by kind.
    /// </summary>
    [Serializable]
    public class ObjectList
    {
        public LeafNodeDictionary<string, ZipFileObjectEntry> m_objMailList = new LeafNodeDictionary<string, ZipFileObjectEntry>();
        public LeafNodeDictionary<string, ZipFileObjectEntry> m_objListContact = new LeafNodeDictionary<string, ZipFileObjectEntry>();
        public LeafNodeDictionary<string, ZipFileObjectEntry> m_objListCalendar = new LeafNodeDictionary<string, ZipFileObjectEntry>();
        public LeafNodeDictionary<string, ZipFileObjectEntry> m_objListTask = new LeafNodeDictionary<string, ZipFileObjectEntry>();
        public LeafNodeDictionary<string, ZipFileObjectEntry> m_objListNote = new LeafNodeDictionary<string, ZipFileObjectEntry>();
    }

    /// <summary>
    /// The recurrence values read from an OPF calendar element.
    /// </summary>
    public class RecProperties
    {
        public string StrStartDate;
        public string StrEndDate;
        public bool BNoEndDate;
        public int IntDuration;
        public int IntInterval;
        public string StrOccurrences;
        public string StrMonth;
        public string StrDayOfMonth;
        public string StrWeek;
        public string StrWeekDays;
        public string strWeekDaysNum;
        public string strWeek_day;
    }

    /// <summary>
    /// The recurrence patterns of OPF calendar elements.
    /// </summary>
    public static class RecPattern
    {
        public const string Daily = "Daily";
        public const string Weekly = "Weekly";
        public const string AbsoluteMonthly = "AbsoluteMonthly";
        public const string RelativeMonthly = "RelativeMonthly";
        public const string AbsoluteYearly = "AbsoluteYearly";
        public const string RelativeYearly = "RelativeYearly";
    }
}
