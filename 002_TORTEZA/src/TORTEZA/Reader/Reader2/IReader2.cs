using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader.Reader2
{
	#region delegate declarations
	public delegate void CalendarFound(AppointmentItem p_objAppointment);
	public delegate void ContactFound(ContactItem p_objContact);
	public delegate void TaskFound(TaskItem p_objTask);
	public delegate void NoteFound(NoteItem p_objNote);
	public delegate void JournalFound(JournalItem p_objJournal);
	#endregion

	/// <summary>
	/// The second version of the Reader interface: typed events for the non-mail items and
	/// getters that apply <see cref="GetParams"/> (filter and mode).
	/// </summary>
	public interface IReader2 : IReader
	{
		#region Public Events
		event CalendarFound eventCalendarFound;
		event ContactFound eventContactFound;
		event TaskFound eventTaskFound;
		event NoteFound eventNoteFound;
		event JournalFound eventJournalFound;
		#endregion

		#region Public Functions
		uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderId);
		uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailIds);
		uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs);
		uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs);
		uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNoteIDs);
		uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs);
		uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs);
		Mail GetMail(GetParams p_objGetParams, MailID p_objMailId);
		ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID);
		AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID);
		NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID);
		TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
		JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID);
		#endregion
	}

	/// <summary>
	/// The abstract class which a reader plug-in's factory has to implement; the examiner
	/// creates it through <see cref="TORTEZA.ReaderManager.ReaderManager.GetReader"/>.
	/// </summary>
	public abstract class IReaderFactory2
	{
		#region Public Abstract Functions
		/// <summary>
		/// Creates the reader for a source file (p_objCreateInstanceParams.m_strSourcePath), or
		/// restores it when m_strDeSerialiseFilePath is set.
		/// </summary>
		public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey);
		#endregion

		#region Public Virtual Functions
		/// <summary>
		/// The older ways to create a reader; the examiner does not call them, so a factory
		/// need not override them (null: not created).
		/// </summary>
		public virtual IReader CreateInstance(string p_strPath, string p_strFileType, string p_strDestFolderPath, string p_strkey) { return null; }
		public virtual IReader CreateInstance(string p_strPath, string p_strDestFolderPath, string p_strkey) { return null; }
		public virtual IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strkey) { return null; }
		#endregion
	}
}
