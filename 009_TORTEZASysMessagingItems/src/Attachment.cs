using System;
using System.IO;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Attachment
    {
        public AttachmentID Attachment_ID { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public bool IsEmbeded { get; set; }
        public byte[] AsArray { get; set; }
        /// <summary>The embedded item (a Mail) when IsEmbeded is set.</summary>
        public object EmbeddedMessage { get; set; }
        public int FileSize { get; set; }
        public string DisplayName { get; set; }
        public string ContentID { get; set; }
        public string ContentBase { get; set; }
        public string ContentLocation { get; set; }
        public string MIMEEncoding { get; set; }
        public string FileNameLong { get; set; }
        public string PathName { get; set; }
        public string PathNameLong { get; set; }
        public bool Hidden { get; set; }
        public bool AttachmentContactPhoto { get; set; }
        public int AttachmentLinkID { get; set; }
        public int AttachmentNo { get; set; }
        public int Type { get; set; }
        public int Position { get; set; }
        public int MIMESeq { get; set; }
        public int EmbeddedMessageType { get; set; }
        public long Flags { get; set; }
        public byte[] AdditionalInfo { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public DateTime ExceptionStartTime { get; set; }
        public DateTime ExceptionEndTime { get; set; }
    }

    /// <summary>Where an attachment's data lie inside the source file.</summary>
    [Serializable]
    public class AttachmentProperties
    {
        public string StrFileName { get; set; }
        public string StrRawFilePath { get; set; }
        public long LngFileLength { get; set; }
        public long LngStartOffset { get; set; }
        public long LngEndOffset { get; set; }
        [NonSerialized]
        public FileStream m_objFileStream;
    }
}
