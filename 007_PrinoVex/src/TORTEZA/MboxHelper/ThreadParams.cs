using System;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MboxHelper
{
    /// <summary>
    /// The part of the source file one search thread covers, and the event it sets when done.
    /// </summary>
    public class ThreadParams
    {
        public int m_iThreadContext;
        public long m_lTotalFileSize;
        public long m_lStartChunk;
        public long m_lEndChunk;
        public ManualResetEvent m_doneEvent;
    }

    /// <summary>
    /// Argument of the thread that raises the mails of GetMailList.
    /// </summary>
    public struct GetMailListParams
    {
        public MailID[] m_objMailIds;
        public ThreadParams m_objThreadParam;
    }

    /// <summary>
    /// Argument of the thread that raises the items of GetFolderItems.
    /// </summary>
    public struct GetFolderItemsParams
    {
        public FolderID m_objFolderId;
        public GetParams m_oGetParams;
        public ThreadParams m_objThreadParam;
    }

    /// <summary>
    /// Argument of the thread that raises the attachments of GetAttachmentsFromAttachmentIds.
    /// </summary>
    public struct GetAttachmentsFromIdsParams
    {
        public AttachmentID[] m_objAttachmentIds;
        public ThreadParams m_objThreadParam;
    }
}
