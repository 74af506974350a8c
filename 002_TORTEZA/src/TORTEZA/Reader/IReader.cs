using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader
{
	#region delegate declarations
	/// <summary>
	/// Raised for each mailbox found (a <see cref="Mailbox"/>).
	/// </summary>
	public delegate void MailboxFound(object p_objMailbox);
	/// <summary>
	/// Raised for each folder found (a <see cref="Folder"/>).
	/// </summary>
	public delegate void FolderFound(object p_objFolder);
	/// <summary>
	/// Raised for each mail found or fetched (a <see cref="Mail"/>).
	/// </summary>
	public delegate void MailFound(object p_objMail);
	/// <summary>
	/// Raised for each attachment fetched (an <see cref="Attachment"/>).
	/// </summary>
	public delegate void AttachmentFound(object p_objAttachment);
	/// <summary>
	/// Raised with the scan progress in percent.
	/// </summary>
	public delegate void UpdatePercentage(int p_iPercentage);
	/// <summary>
	/// Raised when all items of a folder have been handed out.
	/// </summary>
	public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);
	#endregion

	/// <summary>
	/// The common interface which a Reader (a mailbox file parser) has to implement.
	/// Results are handed out through the events.
	/// </summary>
	public interface IReader
	{
		#region Public Events
		event MailboxFound eGetMailbox;
		event FolderFound eGetFolder;
		event MailFound eGetMail;
		event AttachmentFound eGetAttachment;
		event UpdatePercentage eGetPercentage;
		event FolderItemsCompletion eFolderItemsCompletion;
		#endregion

		#region Public Properties
		/// <summary>
		/// The source file the reader reads.
		/// </summary>
		string m_strSrcFilePath { get; set; }
		/// <summary>
		/// The temporary folder where the reader writes its files (EML, ICS).
		/// </summary>
		string m_strDestFolderPath { get; set; }
		/// <summary>
		/// The ID of this reader instance.
		/// </summary>
		Guid m_ReaderGuid { get; set; }
		#endregion

		#region Public Functions
		/// <summary>
		/// Scans the source; the items found are raised through the events.
		/// </summary>
		bool Scan(ScanParams p_objScanParams);
		/// <summary>
		/// Raises eGetMailbox for each mailbox; returns their count.
		/// </summary>
		uint GetAllMailBoxes();
		/// <summary>
		/// Raises eGetFolder for each folder of the mailbox; returns their count.
		/// </summary>
		uint GetAllFolders(MailboxID p_objMailBoxId);
		/// <summary>
		/// Raises the item events for each item of the folder; returns their count.
		/// </summary>
		uint GetFolderItems(FolderID p_objFolderId);
		/// <summary>
		/// Raises eGetMail for each of the mails; returns their count.
		/// </summary>
		uint GetMailList(MailID[] p_objMailIds);
		/// <summary>
		/// Raises eGetAttachment for each of the attachments; returns their count.
		/// </summary>
		uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds);
		Mail GetMail(MailID p_objMailId);
		Attachment GetAttachment(AttachmentID p_objAttachmentId);
		/// <summary>
		/// Saves the reader's state to the file.
		/// </summary>
		bool Serialize(string p_strSerialiseFilePath);
		/// <summary>
		/// Restores the reader's state from the file.
		/// </summary>
		bool DeSerialize(string p_strDeSerialiseFilePath);
		bool StopProcess();
		void Reset();
		Guid GetReaderGuid();
		string GetReaderSubType();
		#endregion
	}
}
