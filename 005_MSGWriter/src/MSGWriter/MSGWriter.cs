/*
 * Abstract base that declares the IWriter export operations for subclasses to implement and owns
 * the success, failure and drive-full events. Subclasses report their results by calling the
 * public Raise methods, which invoke the handlers attached through the matching On events.
 */
namespace MSGWriter
{
    using System;
    using TORTEZA.Writer;

    /// <summary>
    /// MSG writer is responsible for extracting mails and their attachment as MSG file.
    /// </summary>
    public abstract class MSGWriter : IWriter
    {

        #region IWriter Members

        public abstract bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder);

        public abstract bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems);

        public abstract bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams[] p_objParams);

        public abstract bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams p_objParams);

        public abstract Guid GetWriterID();

        public abstract void Release();

        #endregion

        #region Events

        /// <summary>
        /// Explicit add and remove over a private delegate field let the Raise methods below invoke
        /// the handlers; adding the same handler twice makes it run twice per raise.
        /// </summary>
        private ExportSuccess ExportSuccessEvent;
        public event ExportSuccess OnExportSuccess
        {
            add
            {
                ExportSuccessEvent += value;
            }
            remove
            {
                ExportSuccessEvent -= value;
            }
        }

        private ExportFailure ExportFailureEvent;
        public event ExportFailure OnExportFailure
        {
            add
            {
                ExportFailureEvent += value;
            }
            remove
            {
                ExportFailureEvent -= value;
            }
        }

        private ExportDriveFull ExportDriveFullEvent;
        public event ExportDriveFull OnExportDriveFull
        {
            add
            {
                ExportDriveFullEvent += value;
            }
            remove
            {
                ExportDriveFullEvent -= value;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached; handlers run synchronously in the order they
        /// were added, and an exception from one of them skips the rest and reaches the caller.
        /// </summary>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (ExportSuccessEvent != null)
            {
                ExportSuccessEvent(p_Info);
            }
        }

        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (ExportFailureEvent != null)
            {
                ExportFailureEvent(p_Info);
            }
        }

        /// <summary>
        /// Carries no ItemInfo; MSGManager calls it when either of its helpers reports a full
        /// drive.
        /// </summary>
        public void RaiseOnExportDriveFull()
        {
            if (ExportDriveFullEvent != null)
            {
                ExportDriveFullEvent();
            }
          
        }

        #endregion
            

    }
}
