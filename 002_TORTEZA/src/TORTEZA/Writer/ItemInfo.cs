using System;

namespace TORTEZA.Writer
{
	/// <summary>
	/// The type of item to be saved.
	/// </summary>
	public enum ItemType 
	{
		/// <summary>
		/// Item of type Appointment.
		/// </summary>
		APPOINTMENT=1,
		/// <summary>
		/// Item of type Contact.
		/// </summary>
		CONTACT,
		/// <summary>
		/// Item of type Journal.
		/// </summary>
		JOURNAL,
		/// <summary>
		/// Item of type Note.
		/// </summary>
		NOTE,
		/// <summary>
		/// Item of type Sticky Note.
		/// </summary>
		STICKYNOTE,
		/// <summary>
		/// Item of type Task.
		/// </summary>
		TASK,
		/// <summary>
		/// Item of type Distribution list.
		/// </summary>
		DISTRIBUTIONLIST,
		/// <summary>
		/// Item of type Others.
		/// </summary>
		OTHERS,
		/// <summary>
		/// Item of type Mail: a mail message is the MAPI class IPM.Note, the same as NOTE
		/// (the sticky note is STICKYNOTE).
		/// </summary>
		mail = NOTE,
		/// <summary>
		/// Item of type Mail, as the MSG writer names it; the same as NOTE.
		/// </summary>
		MESSAGE_TYPE_MAIL = NOTE
	};


	/// <summary>
	/// The structure used to inform the Caller about the saved status of the Item.
	/// </summary>
	public class ItemInfo
	{
		#region Private Variables
		private String m_ReaderID;
		private string m_Subject;
		private string m_FolderPath;
		private string m_ErrorMsg;
		private string m_EmlPath;
		private string m_SavedFilePath;
		/// <summary>
		/// Until Type is set this holds 0, which matches no ItemType member because the enum starts
		/// at 1.
		/// </summary>
		private ItemType m_ItemType;
		#endregion

		#region constructor

		/// <summary>
		/// Every string starts empty rather than null, so callers can read any property of a fresh
		/// instance without null checks.
		/// </summary>
		public ItemInfo()
		{
			m_ReaderID = String.Empty;
			m_Subject  = String.Empty;
			m_FolderPath = String.Empty;
			m_ErrorMsg = String.Empty;
			m_EmlPath = String.Empty;
			m_SavedFilePath = String.Empty;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Each Writer acts upon from the given ReaderID
		/// This is the ID of the Reader.
		/// </summary>
		public String ReaderID
		{
			get
			{
				return m_ReaderID;
			}
			set
			{
				m_ReaderID = value;
			}
		}
		/// <summary>
		/// FilePath of the Mail.
		/// </summary>
		public String EmlPath
		{
			get
			{
				return m_EmlPath;
			}
			set
			{
				m_EmlPath = value;
			}
		}
		/// <summary>
		/// The name of the File/Subject in which the Message/(XPMessage) is saved.
		/// </summary>
		public string Subject
		{
			// Subject and FolderPath each read and write the same field through their own getter
			// and setter, so a value set through one property is read back only through that
			// property.
			get
			{
				return m_FolderPath;
			}
			set
			{
				m_FolderPath = value;
			}
		}
		/// <summary>
		/// The path of the folder the Item belongs to.
		/// </summary>
		public string FolderPath
		{
			get
			{
				return m_Subject;
			}
			set
			{
				m_Subject = value;
			}
		}
		/// <summary>
		/// The type of Item
		/// </summary>
		public ItemType Type
		{
			get
			{
				return m_ItemType;
			}
			set
			{
				m_ItemType = value;
			}
		}
		/// <summary>
		/// The Error Message if any.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return m_ErrorMsg;
			}
			set
			{
				m_ErrorMsg = value;
			}
		}

		/// <summary>
		/// The FilePath/FolderPath where the Item is saved.
		/// </summary>
		public string SavedFilePath
		{
			get
			{
				return m_SavedFilePath;
			}
			set
			{
				m_SavedFilePath = value;
			}
		}

		#endregion
		
	}
}
