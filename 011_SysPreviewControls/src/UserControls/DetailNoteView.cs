/*
 * A user control that shows a note item's body in a docked rich text box, taking the note as a
 * plain object and casting it only when its runtime type name matches the configured note type
 * name.
 */
using System;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using Logger;
using GalneVan.Tools.SysMVPCommon;
using GalneVan.Tools.SysRichTextBox;
using ExceptionLogger = Logger.ExceptionLogger;

namespace SysPreviewControls.UserControls
{
	public partial class DetailNoteView : MVPUserControlView
	{
		#region DECLARATIONS
		private const string CLASS_NAME = "DetailNoteView";

		/// <summary>
		/// Static, so it is shared by all instances and replaced each time a new view is
		/// constructed.
		/// </summary>
		private static ExceptionLogger m_LogObj;
		#endregion

		#region CONSTRUCTORS
        public DetailNoteView()
		{
			InitializeComponent();

			// Initialize Log Object
			m_LogObj = new ExceptionLogger(CLASS_NAME);
		}
        #endregion

        #region PUBLIC METHODS
		/// <summary>
		/// This method assigns the note body to the view
		/// </summary>
		/// <param name="p_NoteItemObj">p_NoteItemObj	: Object of Note Item</param>
		public void AssignValues(object p_NoteItemObj)
		{
			try
			{
				if (p_NoteItemObj == null)
				{
					m_LogObj.LogError(CLASS_NAME, "AssignValues", "Note object is null");
					return;
				}

				// The full type name is compared without regard to case, and objects of any other
				// type are ignored without logging.
				if (Convert.ToString(p_NoteItemObj.GetType()).ToLower() == SysPreviewControls.Classes.MessageClass.NoteItemNameSpace.ToLower())
				{
					var noteItemClsObj = (NoteItem)p_NoteItemObj;

					// RTF wins over plain text, and if both are empty the box keeps whatever it
					// showed before.
					if (!string.IsNullOrEmpty(noteItemClsObj.RTFBody))
						sysrichTextBox_Note.Rtf = noteItemClsObj.RTFBody; 
					else if (!string.IsNullOrEmpty(noteItemClsObj.Body))
						sysrichTextBox_Note.Text = noteItemClsObj.Body;
				}
			}
			catch (Exception excep)
			{
				// Errors such as malformed RTF are logged here and not passed on to the caller.
				m_LogObj.LogError(CLASS_NAME, "AssignValues", excep);
			}
		}
		#endregion
	}
}
