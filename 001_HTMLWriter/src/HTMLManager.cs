/*
 * Exports messaging items and folder trees as HTML files beneath one destination folder, as an
 * HTMLWriter implementation. The constructor builds a shared helper and one converter per item
 * kind, and routes each one's drive-full event to the base class's drive-full notification.
 * AddFolder recreates a folder path segment by segment under the destination. AddItem and
 * AddFolderItems pass each item through Add, which picks the converter by the item's runtime type
 * name and fills an ItemInfo for the success or failure event raised afterwards. GetWriterID
 * returns a GUID fixed at construction.
 */
using System;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
using TORTEZA.SysMessagingItems;
using log4net;
using System.Windows.Forms;

namespace HTMLWriter
{
    class HTMLManager : HTMLWriter
    {
        private const string CLASS_NAME = "HTMLManager";

        /// <summary>
        /// Shared helper that AddFolder uses to clean names and create folders, and that Add uses
        /// to build a contact's display name; its drive-full event is forwarded like the
        /// converters'.
        /// </summary>
        HtmlWriter.Methods m_objMethods = null;
        HtmlWriter.MailToHtmlConverter m_objMailToHtmlConverter = null;
        CalendarToHtmlConverter m_objCalendarToHtmlConverter = null;
        ContactToHtmlConverter m_objContactToHtmlCOnverter = null;
        TaskToHtmlConverter m_objTaskToHtmlConverter = null;
        JournalToHtmlConverter m_objJournalToHtmlConverter = null;
        StickyNotesToHtmlConverter m_objStickyNotesToHtmlConverter = null;
        /// <summary>
        /// Root under which AddFolder builds folder paths; set once in the constructor and read
        /// with any trailing backslashes removed.
        /// </summary>
        private string m_DestinationFolderPath = null;
        /// <summary>
        /// Generated once per instance and returned unchanged by GetWriterID, so each manager keeps
        /// its own identity for its lifetime.
        /// </summary>
        private Guid m_guid;

        public HTMLManager(string DestinationFolderPath)
        {
            // Any exception here is logged and swallowed, so a failure partway through leaves the
            // later converters null and m_guid at its default value.
            try
            {
                // XmlConfigurator.Configure() without arguments loads log4net settings from the
                // application's configuration file, and it runs again on every construction.
                log4net.Config.XmlConfigurator.Configure();
                m_DestinationFolderPath = DestinationFolderPath;

                m_objMethods = new HtmlWriter.Methods();
                // Each subscription here points at a handler that forwards to
                // RaiseOnExportDriveFull, so callers get one drive-full notification whichever
                // component ran out of space.
                m_objMethods.eDriveFullInfo += new HtmlWriter.Methods.ExportDriveFullInfo(m_objMethods_eDriveFullInfo);

                m_objMailToHtmlConverter = new HtmlWriter.MailToHtmlConverter();
                m_objMailToHtmlConverter.eDriveFullInfo += new HtmlWriter.MailToHtmlConverter.ExportDriveFullInfo(m_objMailToHtmlConverter_eDriveFullInfo);

                m_objCalendarToHtmlConverter = new CalendarToHtmlConverter();
                m_objCalendarToHtmlConverter.eDriveFullInfo += new CalendarToHtmlConverter.ExportDriveFullInfo(m_objCalendarToHtmlConverter_eDriveFullInfo);

                m_objContactToHtmlCOnverter = new ContactToHtmlConverter();
                m_objContactToHtmlCOnverter.eDriveFullInfo += new ContactToHtmlConverter.ExportDriveFullInfo(m_objContactToHtmlCOnverter_eDriveFullInfo);

                m_objTaskToHtmlConverter = new TaskToHtmlConverter();
                m_objTaskToHtmlConverter.eDriveFullInfo += new TaskToHtmlConverter.ExportDriveFullInfo(m_objTaskToHtmlConverter_eDriveFullInfo);

                m_objJournalToHtmlConverter = new JournalToHtmlConverter();
                m_objJournalToHtmlConverter.eDriveFullInfo += new JournalToHtmlConverter.ExportDriveFullInfo(m_objJournalToHtmlConverter_eDriveFullInfo);

                m_objStickyNotesToHtmlConverter = new StickyNotesToHtmlConverter();
                m_objStickyNotesToHtmlConverter.eDriveFullInfo += new StickyNotesToHtmlConverter.ExportDriveFullInfo(m_objStickyNotesToHtmlConverter_eDriveFullInfo);

                // The writer ID is created last, so it is only assigned if every converter was
                // built and subscribed without an exception.
                m_guid = Guid.NewGuid();
            }
            catch (Exception ex)
            {
                HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->HTMLManager :: " + ex.Message);
                HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Like the other forwarders except the mail one, this does not catch, so an exception
        /// thrown while raising RaiseOnExportDriveFull propagates back into the converter that
        /// raised the event.
        /// </summary>
        void m_objStickyNotesToHtmlConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }

        void m_objJournalToHtmlConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }

        void m_objTaskToHtmlConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }

        void m_objCalendarToHtmlConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }

        void m_objContactToHtmlCOnverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }


        void m_objMethods_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }

        void m_objMailToHtmlConverter_eDriveFullInfo()
        {
            // Only the mail forwarder catches, so an exception thrown during the drive-full
            // notification for a mail export is logged here instead of reaching the mail
            // converter.
            try
            {
                RaiseOnExportDriveFull();
            }
            catch (Exception ex)
            {
                HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->m_objMailToHtmlConverter_eDriveFullInfo :: " + ex.Message);
                HtmlWriter.MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        #region Implementation of abstract Functions

        /// <summary>
        /// Returns the creation status reported for the last path segment only, because each
        /// segment overwrites it. It returns false when the folder is null or its path is null or
        /// empty, since those cases are only logged.
        /// </summary>
        public override bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string f_strFunName = "AddFolder";
            bool f_blnFolderCreateStatus = false;
            string[] f_arrsplittedFolderPath = null;
            string f_strPathWithoutStartSpaceCharacter = null;
            string f_strBasePath;

            try
            {
                if (p_objFolder != null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(p_objFolder.m_folderPath))
                        {
                            // Leading and trailing backslashes are stripped so the split yields no
                            // empty first or last segment: "\Inbox\Work\" becomes "Inbox\Work" and
                            // splits into "Inbox" and "Work". Doubled backslashes inside the path
                            // still yield empty segments, which go through the loop like any
                            // other.
                            f_strPathWithoutStartSpaceCharacter = p_objFolder.m_folderPath.Trim('\\');

                            f_arrsplittedFolderPath = f_strPathWithoutStartSpaceCharacter.Split('\\');
                            f_strBasePath = m_DestinationFolderPath;
                            // Trimming the root's trailing backslash puts it in the same form
                            // whether or not the caller ended the destination path with one.
                            f_strBasePath = f_strBasePath.TrimEnd('\\');

                            // Each segment is cleaned of characters invalid in file names and
                            // created under the path returned for the previous segment. With root
                            // "C:\Out", the segments "Inbox" and "Work" produce Work inside Inbox
                            // inside the root. If a segment throws, the error is logged and
                            // f_strBasePath keeps its previous value. The loop then moves on, so
                            // the next segment is created one level higher than the path implies.
                            for (int f_iCounter = 0; f_iCounter < f_arrsplittedFolderPath.Length; f_iCounter++)
                            {
                                try
                                {
                                    string newPathPart = m_objMethods.RemoveInvalidCharsFromFileName(f_arrsplittedFolderPath[f_iCounter]);
                                    f_strBasePath = m_objMethods.CreateFolder(f_strBasePath, newPathPart, out f_blnFolderCreateStatus);
                                }
                                catch (Exception)
                                {
                                    HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + HtmlWriter.MessageClass.ErrMsg_FolderCreation_Failed);
                                }
                            }
                        }
                        else
                        {
                            HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + HtmlWriter.MessageClass.ErrMsg_FolderPath_Is_Null);
                        }
                    }
                    catch (Exception ex)
                    {
                        HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + ex.Message);
                    }
                }
                else
                {
                    HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + HtmlWriter.MessageClass.ErrMsg_FolderObject_Is_Null);
                }
            }
            catch (Exception ex)
            {
                HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + ex.Message);
                HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                // Setting parameters and locals to null here changes only this method's copies;
                // the caller's Folder reference is unaffected.
                p_objFolder = null;
                f_arrsplittedFolderPath = null;
                f_strPathWithoutStartSpaceCharacter = null;
            }
            return (f_blnFolderCreateStatus);
        }//	end of AddFolder

        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems)
        {
            // This overload takes raw GenericMessageItem objects and always throws, so callers
            // have to use the CreateParams overload.
            throw new NotSupportedException();
        }//	end of AddFolderItems

        /// <summary>
        /// Exports one item and raises one success or failure event for it. If Add throws, only a
        /// log entry is written, and the method returns whatever Add had already stored in the
        /// status flag.
        /// </summary>
        public override bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams p_Params)
        {
            bool f_blnToThrowExportSuccessEvent = false;
            ItemInfo f_objInfo = new ItemInfo();
            bool f_blnExportStatus = false;

            try
            {
                // Add's first flag receives the converter's result, which decides the event and
                // becomes the return value. The second flag is only cleared on failure and is not
                // read afterwards.
                Add(p_Params, ref f_blnExportStatus, ref f_blnToThrowExportSuccessEvent, ref f_objInfo);
                if (f_blnExportStatus)
                {
                    RaiseOnExportSuccess(f_objInfo);
                }
                else
                {
                    // The ItemInfo fields that Add filled in, such as subject and saved path,
                    // travel with the failure event alongside this message.
                    f_objInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(f_objInfo);
                }
            }
            catch (Exception ex)
            {
                HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->AddItem :: " + ex.Message);
                HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                p_objFolder = null;
                p_Params = null;
                f_objInfo = null;
            }
            return (f_blnExportStatus);
        }//	end of AddItem

        /// <summary>
        /// Exports each item in order and returns true only if every item succeeded; one failing
        /// item does not stop the rest.
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams[] p_Params)
        {
            string f_strFunName = "AddFolderItems";
            string f_strCreateStateMeg = string.Empty;
            // Starts true and is only ever cleared, by Add on a failed save and by the finally
            // block when an item gets no success event. It therefore accumulates an all-succeeded
            // result across the batch.
            bool f_blnExportStatus = true;
            ItemInfo f_objInfo = null;
            bool f_blnToThrowExportSuccessEvent = false;

            try
            {
                for (int f_iItemCount = 0; f_iItemCount < p_Params.Length; f_iItemCount++)
                {
                    try
                    {
                        // A fresh ItemInfo and a cleared success flag for every item keep one
                        // item's details or result from carrying into the next item's event.
                        f_objInfo = new ItemInfo();
                        f_blnToThrowExportSuccessEvent = false;
                        if (p_Params[f_iItemCount].objGenericMsgItem != null)
                        {
                            // The argument order is swapped relative to AddItem. Here Add's
                            // per-item result goes to the event flag, and its failure-clearing
                            // flag goes to the batch status.
                            Add(p_Params[f_iItemCount], ref f_blnToThrowExportSuccessEvent, ref f_blnExportStatus, ref f_objInfo);
                        }
                        else
                        {
                            HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + HtmlWriter.MessageClass.ErrMsg_GenericMsgClassObj_Is_Null);
                        }
                    }
                    catch (Exception ex)
                    {
                        HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + ex.Message);
                        HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
                    }
                    finally
                    {
                        // This finally runs for every item, so an item with a null generic
                        // message, or one whose export threw, still raises a failure event and
                        // clears the batch status.
                        if (f_blnToThrowExportSuccessEvent)
                        {
                            RaiseOnExportSuccess(f_objInfo);
                        }
                        else
                        {
                            f_blnExportStatus = false;
                            f_objInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(f_objInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when p_Params itself is null, because reading Length throws before the
                // loop starts, or when raising an event throws, which ends the loop early.
                f_blnExportStatus = false;
                HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->" + f_strFunName + " :: " + ex.Message);
                HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                p_objFolder = null;
                p_Params = null;
            }
            return (f_blnExportStatus);
        }//	end of AddFolderItems

        /// <summary>
        /// Chooses the converter from the lower-cased full name of the item's runtime type, so only
        /// these exact classes match and a subclass of any of them falls to the default branch. A
        /// null p_Params or null item throws a NullReferenceException to the caller. itemCreated
        /// receives the save result, created is only ever set to false, and f_InfoObj is filled in
        /// place.
        /// </summary>
        private void Add(CreateParams p_Params, ref bool itemCreated, ref bool created, ref ItemInfo f_InfoObj)
        {
            string savedPath = null;

            string strType = p_Params.objGenericMsgItem.GetType().ToString().ToLower();

            switch (strType)
            {
                case "torteza.sysmessagingitems.mail":
                    {
                        itemCreated = m_objMailToHtmlConverter.SaveMail(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        // Item details are copied even when the save failed, so the failure event
                        // still identifies the item. The reader ID is read through the item's
                        // folder and mailbox IDs.
                        Mail p_Mail = (Mail)p_Params.objGenericMsgItem;
                        f_InfoObj.Subject = p_Mail.Subject;
                        f_InfoObj.Type = ItemType.mail;
                        f_InfoObj.EmlPath = p_Mail.m_strEMLFilePath;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_Mail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                case "torteza.sysmessagingitems.appointmentitem":
                    {
                        itemCreated = m_objCalendarToHtmlConverter.SaveCalendar(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        AppointmentItem p_Mail = (AppointmentItem)p_Params.objGenericMsgItem;
                        f_InfoObj.Subject = p_Mail.Subject;
                        f_InfoObj.Type = ItemType.mail;
                        // Only the mail branch sets an EML path; every other kind sets it to null.
                        f_InfoObj.EmlPath = null;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_Mail.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                case "torteza.sysmessagingitems.contactitem":
                    {
                        itemCreated = m_objContactToHtmlCOnverter.SaveContact(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        ContactItem p_Contact = (ContactItem)p_Params.objGenericMsgItem;
                        // For contacts, the event subject comes from the helper's
                        // GetContactFileName result.
                        f_InfoObj.Subject = m_objMethods.GetContactFileName(p_Contact);
                        f_InfoObj.Type = ItemType.mail;
                        f_InfoObj.EmlPath = null;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_Contact.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                case "torteza.sysmessagingitems.journalitem":
                    {
                        itemCreated = m_objJournalToHtmlConverter.SaveJournal(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        JournalItem p_Journal = (JournalItem)p_Params.objGenericMsgItem;
                        f_InfoObj.Subject = p_Journal.Subject;
                        f_InfoObj.Type = ItemType.mail;
                        f_InfoObj.EmlPath = null;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_Journal.Journal_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                case "torteza.sysmessagingitems.noteitem":
                    {
                        itemCreated = m_objStickyNotesToHtmlConverter.SaveStickyNotes(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        NoteItem p_StickyNotes = (NoteItem)p_Params.objGenericMsgItem;
                        f_InfoObj.Subject = p_StickyNotes.Subject;
                        f_InfoObj.Type = ItemType.mail;
                        f_InfoObj.EmlPath = null;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_StickyNotes.Note_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                case "torteza.sysmessagingitems.taskitem":
                    {
                        itemCreated = m_objTaskToHtmlConverter.SaveTask(p_Params, out savedPath);
                        if (!itemCreated)
                        {
                            created = false;
                        }

                        TaskItem p_Task = (TaskItem)p_Params.objGenericMsgItem;
                        f_InfoObj.Subject = p_Task.Subject;
                        f_InfoObj.Type = ItemType.mail;
                        f_InfoObj.EmlPath = null;
                        f_InfoObj.SavedFilePath = savedPath;
                        f_InfoObj.ReaderID = p_Task.Task_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    }
                    break;

                // Unknown types leave f_InfoObj's fields unset, so the failure event carries just
                // the error text that the caller adds.
                default:
                    itemCreated = false;
                    created = false;
                    HtmlWriter.MessageClass.ObjLogger.Error("HTMLManager->Add :: " + HtmlWriter.MessageClass.ErrMsg_Invalid_GenericItem);
                    break;
            }
        }//	end of Add

        /// <summary>
        /// Returns the same GUID on every call for this instance.
        /// </summary>
        public override Guid GetWriterID()
        {
            return m_guid;
        }

        /// <summary>
        /// Any call throws NotSupportedException, so code that releases writers must expect it.
        /// </summary>
        public override void Release()
        {
            throw new NotSupportedException();
        }

        #endregion Implementation of abstract Functions

    }//End of Class HTMLManager
}//End of namespace
