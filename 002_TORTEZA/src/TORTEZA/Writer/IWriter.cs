using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
	#region delegate declarations
	/// <summary>
	/// The delegate that will be used to notify the successful finish of 
	/// saving an Item.
	/// </summary>
	/// <param name="p_objItemInfo">the save information.</param>
	public delegate void ExportSuccess(ItemInfo p_objItemInfo);
	/// <summary>
	/// The delegate that will be used to notify that the save unsuccessfull
	/// for an Item.
	/// </summary>
	/// <param name="p_objItemInfo">the save information.</param>
	public delegate void ExportFailure(ItemInfo p_objItemInfo);
	/// <summary>
	/// The delegate that will be used to notify that the drive where the files
	/// are being saved is full.
	/// </summary>
	public delegate void ExportDriveFull();
	#endregion

	/// <summary>
	/// The comman interface which a Writer has to implement.
	/// </summary>
	public interface IWriter 
	{
		#region Public Events
		/// <summary>
		/// The event that will be raised while notifying the successful finish of 
		/// saving an Item.
		/// </summary>
		event ExportSuccess OnExportSuccess;
		/// <summary>
		/// The event that will be raised when the save is unsuccessfull for an Item.
		/// </summary>
		event ExportFailure OnExportFailure;
		/// <summary>
		/// The event that will be raised while notifying that the drive where the files
		/// are being saved is full.
		/// </summary>
		event ExportDriveFull OnExportDriveFull;
		#endregion
		
		#region Public Methods for events
		/// <summary>
		/// The function which raises the OnExportSucceess event.
		/// </summary>
		/// <param name="p_Info">the save information.</param>
		void RaiseOnExportSuccess(ItemInfo p_Info);
		/// <summary>
		/// The function which raises the OnExportFailure event.
		/// </summary>
		/// <param name="p_Info">the save information.</param>
		void RaiseOnExportFailure(ItemInfo p_Info);
		/// <summary>
		/// The function which raises the OnExportDriveFull event.
		/// </summary>
		void RaiseOnExportDriveFull();
		#endregion
	
		#region Public Functions
		/// <summary>
		/// To add a new Folder.
		/// </summary>
		/// <param name="p_objFolder"> Parameter, the new folder.</param>
		/// <returns>true-SUCCESS, else FAILURE.</returns>
		bool AddFolder(Folder p_objFolder);
		/// <summary>
		/// To add a Multiple items .Used when Folders and Items Needs to be added Recursively. 
		/// </summary>
		/// <param name="p_objFolder"> Folder to which the items should be added.</param>
		/// <param name="p_objItems"> Parameter, the Items to be newly added</param>
		/// <returns>true-SUCCESS, else FAILURE.</returns>
        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
		/// <summary>
		/// To Add new item to the given folder.
		/// </summary>
		/// <param name="p_objFolder"> Folder to which item should be added.</param>
		/// <param name="p_objParams"> Parameters required to add an Item.</param>
		/// <returns>true-SUCCESS, else FAILURE.</returns>
		bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        /// <summary>
        /// This overload takes one CreateParams per item, so each item gets its own display options
        /// and destination.
        /// </summary>
        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
		/// <summary>
		/// The ID which has to be unique for each writer.
		/// The ID is used to acknoledge the Reader's for the finish.
		/// </summary>
		/// <returns>GUID</returns>
		Guid GetWriterID();
        /// <summary>
        /// Will be called when the scanner is exiting.
        /// </summary>
		void Release();
        #endregion
	}
}
