/*
 * Base class for IWriter writers. Subclasses supply folder and item handling, the writer ID and
 * Release, while this class owns the success, failure and drive-full events.
 */
using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace HTMLWriter
{
	public abstract class HTMLWriter : IWriter
	{
		public abstract bool AddFolder(Folder p_objFolder);

		public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);

		public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);

		public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);

		public abstract Guid GetWriterID();

		public event ExportSuccess OnExportSuccess;

		public event ExportFailure OnExportFailure;

		public event ExportDriveFull OnExportDriveFull;

		public abstract void Release();

		/// <summary>
		/// Each Raise method invokes its event only when it has a subscriber, so raising an event
		/// with no subscribers does nothing.
		/// </summary>
		public void RaiseOnExportSuccess(ItemInfo p_Info)
		{
			if (this.OnExportSuccess != null)
			{
				this.OnExportSuccess(p_Info);
			}
		}


		public void RaiseOnExportFailure(ItemInfo p_Info)
		{
			if (this.OnExportFailure != null)
			{
				this.OnExportFailure(p_Info);
			}
		}

		public void RaiseOnExportDriveFull()
		{
			if (this.OnExportDriveFull != null)
			{
				this.OnExportDriveFull();
			}
		}
	}
}
