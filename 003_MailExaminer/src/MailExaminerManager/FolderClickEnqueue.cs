using System;
using System.Threading;

using TORTEZA.SysMessagingItems;

namespace MailExaminerManager
{
	#region Helper class for Dequeue thread

	// create a helper class to provide an object for the ThreadStart delegate
	// this class will allow us to provide input parameters to the thread 
	internal class FolderClickDequeueThread
	{
		internal string m_FolderID;
		internal string m_FilePath;

		// default constuctor
		public FolderClickDequeueThread( )
		{
		}

	} // end of class
	#endregion

	#region Helper class for Enqueue thread
	
	// create a helper class to provide an object for the ThreadStart delegate
	// this class will allow us to provide input parameters to the thread 
	internal class FolderClickEnqueueThread
	{
		/// <summary>
		/// Unlike the dequeue holder's string id, this holds a FolderID object, so callers must
		/// build one before starting the enqueue thread.
		/// </summary>
		internal FolderID m_FolderID;
		internal string m_FilePath;

		// default constructor
		public FolderClickEnqueueThread( )
		{
			// Only the path gets a default; m_FolderID stays null until the caller sets it.
			m_FilePath = String.Empty;

		}	
	
	} // end of class
	#endregion
}
