/*
 * Walks the per-folder index of zip entries held in m_objFolderWiseList and, for each category
 * enabled in m_objScanObject (mail, contacts, calendar, tasks, notes), builds the items one by
 * one, applies calendar and task filters, raises the matching event and counts the result.
 * DeSerialize refills the shared fields that the folder, mailbox and item methods read:
 * m_objFolderList, m_objAttachmentsList, m_objFolderWiseList, m_objScanObject and m_objMailbox.
 * Those fields must be populated before the enumeration methods are called. m_bStopProcess is
 * checked between entries and at the start of DeSerialize, so a stop request ends work early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using Logger;

namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        #region Delegetes and Events Declaration ...

        /// <summary>
        /// Each item handler receives the built item typed as object, so a subscriber has to cast
        /// it back to the concrete item class.
        /// </summary>
        public delegate void AttachmentFoundDel(object p_obj);
        public delegate void CalendarFoundDel(object p_obj);
        public delegate void ContactFoundDel(object p_obj);
        public delegate void FolderFoundDel(object p_obj);
        public delegate void JournalFoundDel(object p_obj);
        public delegate void MailFoundDel(object p_obj);
        public delegate void NoteFoundDel(object p_obj);
        public delegate void TaskFoundDel(object p_obj);
        /// <summary>
        /// Progress handler that receives a percentage as an int.
        /// </summary>
        public delegate void UpdatePercentage(int p_iPercentatge);
        /// <summary>
        /// Handler that receives the mailbox object; GetAllMailBoxes passes m_objMailbox to it.
        /// </summary>
        public delegate void MailboxFound(object p_objMailbox);


        #endregion Delegetes and Events Declaration


        #region Public Methods

        /// <summary>
        /// Returns how many items were built and counted for one folder. An id missing from
        /// m_objFolderWiseList yields 0. Failures for a single contact, appointment, task or note
        /// id are logged and skipped. Any other exception is logged by the outer handler, which
        /// returns the count reached so far.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private uint ProcessFolderItem(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // Errors are logged under the public name GetFolderItems, plus a bracketed tag that
            // shows which loop failed.
            string METHOD_NAME = "GetFolderItems";
            Mail objMail = null;
            uint iRetValue = 0;
            TORTEZA.SysMessagingItems.AppointmentItem objMeeting = null;
            TORTEZA.SysMessagingItems.ContactItem objContact = null;
            TORTEZA.SysMessagingItems.TaskItem objTask = null;
            TORTEZA.SysMessagingItems.NoteItem objNote = null;
            // Holds the current index entry and is reused by every category loop below.
            ZipFileObjectEntry objIds = null;

            try
            {
                // A folder with no index entry skips every category, so the method returns 0.
                if (m_objFolderWiseList.ContainsKey(p_objFolderIds.m_strFolderID))
                {
                    // through mail list
                    if (m_objScanObject.m_bMail && m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objMailList.Count > 0)
                    {
                        // Reset puts the enumerator before the first entry, so the first MoveNext
                        // lands on it.
                        PrinoVexDictEnum<string, ZipFileObjectEntry> objFolderWiseMailList = m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objMailList.GetEnumerator();
                        objFolderWiseMailList.Reset();

                        // The stop flag is tested before each entry. For contacts, calendar, tasks
                        // and notes, the inner loop over ids still finishes the current entry
                        // before the flag is seen again.
                        while (objFolderWiseMailList.MoveNext() && !m_bStopProcess)
                        {
                            objIds = ((KeyValuePair<string, ZipFileObjectEntry>)objFolderWiseMailList.Current).Value;
                            objMail = null;
                            // A mail entry stands for one message. A null result from ReadMail2 is
                            // skipped and not counted.
                            objMail = ReadMail2(objIds, p_objGetParams);

                            if (objMail != null)
                            {
                                // m_objId must hold a MailID for mail entries. This loop has no
                                // per-item handler, so an exception here reaches the outer catch
                                // and ends all remaining mail and every later category.
                                objMail.m_objMailID = (MailID)objIds.m_objId;
                                if (eMail != null)
                                {
                                    eMail(objMail);
                                }
                                // The count includes mails raised with no subscriber attached.
                                ++iRetValue;
                            }
                            objIds = null;
                        }
                    }

                    // on demand pick up contacts
                    if (m_objScanObject.m_bContact && m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListContact.Count > 0)
                    {
                        PrinoVexDictEnum<string, ZipFileObjectEntry> objFolderWiseContactList = m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListContact.GetEnumerator();
                        objFolderWiseContactList.Reset();

                        while (objFolderWiseContactList.MoveNext() && !m_bStopProcess)
                        {
                            objIds = ((KeyValuePair<string, ZipFileObjectEntry>)objFolderWiseContactList.Current).Value;

                            // A contact entry can carry several ids as keys of m_objIdList, and
                            // each id becomes its own item built from the same entry. Hashtable
                            // key order is not defined, so item order is not defined either.
                            foreach (string strContactId in objIds.m_objIdList.Keys)
                            {
                                try
                                {
                                    // Each id has its own try, so a bad id is logged and the loop
                                    // moves to the next one.
                                    ContactID contactId = ContactID.GetContactIDObject(strContactId);
                                    objContact = new ContactItem();
                                    // The item is passed by ref, so the builder may replace the
                                    // instance it was given. The id is assigned afterwards, so
                                    // whatever the builder set is overwritten.
                                    CreateContactOnDemand(objIds, contactId, ref objContact);

                                    objContact.Contact_ID = contactId;
                                    // The item is counted before the event is raised. If a handler
                                    // throws, the contact stays counted and the error is logged.
                                    ++iRetValue;
                                    if (eContact != null)
                                    {
                                        eContact(objContact);
                                    }
                                }
                                catch (System.Exception objGenExp)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[foreach contact id]", objGenExp);
                                }
                            }
                        }
                    }

                    // on demand const appointments
                    if (m_objScanObject.m_bCalendar && m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListCalendar.Count > 0)
                    {
                        PrinoVexDictEnum<string, ZipFileObjectEntry> objFolderWiseCalendarList = m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListCalendar.GetEnumerator();
                        objFolderWiseCalendarList.Reset();

                        while (objFolderWiseCalendarList.MoveNext() && !m_bStopProcess)
                        {
                            KeyValuePair<string, ZipFileObjectEntry> objKEntry = (KeyValuePair<string, ZipFileObjectEntry>)objFolderWiseCalendarList.Current;
                            objIds = objKEntry.Value;

                            foreach (string strAppointId in objIds.m_objIdList.Keys)
                            {
                                try
                                {
                                    AppointmentID appointId = AppointmentID.GetAppointmentIDObject(strAppointId);
                                    objMeeting = new AppointmentItem();
                                    // With no parameters, as in the GetFolderItems(FolderID)
                                    // overload, calendar items are built in Mode.EXTRACT.
                                    CreateCalendarOnDemand(objIds, appointId, ref objMeeting, p_objGetParams != null ? p_objGetParams.EnumMode : Mode.EXTRACT);
                                    objMeeting.Appointment_ID = appointId;
                                    try
                                    {
                                        // Filtering runs only when a calendar filter is flagged.
                                        // Without one, every built appointment is counted and
                                        // raised.
                                        if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsCalFilter)
                                        {
                                            // Starts false, so the appointment is dropped unless
                                            // applyFilter sets it to true. A dropped appointment
                                            // is neither counted nor raised.
                                            Boolean catch_all = false;
                                            SysReader2CommanMethods objCommonMethods = new SysReader2CommanMethods();
                                            objCommonMethods.applyFilter(ref catch_all, p_objGetParams, objMeeting, MailItemType.kAppointMent);
                                            objCommonMethods = null;
                                            if (catch_all)
                                            {
                                                ++iRetValue;
                                                if (eCalendar != null)
                                                {
                                                    eCalendar(objMeeting);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ++iRetValue;
                                            if (eCalendar != null)
                                            {
                                                eCalendar(objMeeting);
                                            }
                                        }
                                    }
                                    catch (System.Exception objGenExpr2)
                                    {
                                        // Failures while filtering or raising the event are logged
                                        // under the plain method name. Failures while building the
                                        // appointment get the "[For each Appointment id]" tag from
                                        // the outer catch.
                                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objGenExpr2);
                                    }
                                }
                                catch (System.Exception objGenExp)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[For each Appointment id]", objGenExp);
                                }
                            }
                        }
                    }

                    // on demand Task
                    if (m_objScanObject.m_bTask && m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListTask.Count > 0)
                    {
                        // Walks the task list of the folder, entry by entry, in the same way as
                        // the calendar loop.
                        PrinoVexDictEnum<string, ZipFileObjectEntry> objFolderWiseCalendarList = m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListTask.GetEnumerator();
                        objFolderWiseCalendarList.Reset();

                        while (objFolderWiseCalendarList.MoveNext() && !m_bStopProcess)
                        {
                            KeyValuePair<string, ZipFileObjectEntry> objKEntry = (KeyValuePair<string, ZipFileObjectEntry>)objFolderWiseCalendarList.Current;
                            objIds = objKEntry.Value;

                            foreach (string strTaskId in objIds.m_objIdList.Keys)
                            {
                                try
                                {
                                    TaskID taskId = TaskID.GetTaskIDObject(strTaskId);
                                    objTask = new TaskItem();
                                    CreateTaskOnDemand(objIds, taskId, ref objTask);
                                    objTask.Task_ID = taskId;
                                    try
                                    {
                                        // Only a flagged task filter leads to applyFilter, and the
                                        // task is kept only when catch_all comes back true.
                                        if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsTaskFilter)
                                        {
                                            Boolean catch_all = false;
                                            SysReader2CommanMethods objCommonMethods = new SysReader2CommanMethods();
                                            objCommonMethods.applyFilter(ref catch_all, p_objGetParams, objTask, MailItemType.kTask);
                                            objCommonMethods = null;
                                            if (catch_all)
                                            {
                                                if (eTask != null)
                                                {
                                                    // Here the event is raised before counting, unlike
                                                    // the calendar loop. A handler that throws therefore
                                                    // leaves the task uncounted.
                                                    eTask(objTask);
                                                }
                                                ++iRetValue;
                                            }
                                        }
                                        else
                                        {
                                            if (eTask != null)
                                            {
                                                eTask(objTask);
                                            }
                                            ++iRetValue;
                                        }
                                    }
                                    catch (System.Exception objGenExpr2)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objGenExpr2);
                                    }
                                }
                                catch (System.Exception objGenExp)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[foreach task id]", objGenExp);
                                }
                            }
                        }
                    }

                    // notes
                    if (m_objScanObject.m_bNote && m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListNote.Count > 0)
                    {
                        PrinoVexDictEnum<string, ZipFileObjectEntry> objFolderWiseNoteList =
                            m_objFolderWiseList[p_objFolderIds.m_strFolderID].m_objListNote.GetEnumerator();
                        objFolderWiseNoteList.Reset();

                        while (objFolderWiseNoteList.MoveNext() && !m_bStopProcess)
                        {
                            var objKEntry = (KeyValuePair<string, ZipFileObjectEntry>)(objFolderWiseNoteList.Current);
                            objIds = objKEntry.Value;

                            foreach (string strNoteId in objIds.m_objIdList.Keys)
                            {
                                try
                                {
                                    NoteID objNoteId = NoteID.GetNoteIDObject(strNoteId);
                                    objNote = new NoteItem();
                                    // The note is built through a ref parameter, so the builder
                                    // may swap the instance.
                                    createNoteOnDemand(objIds, objNoteId, ref objNote);
                                    objNote.Note_ID = objNoteId;
                                    // Notes are counted only when an eNote subscriber exists and
                                    // the item is non-null. With no subscriber, the return value
                                    // includes no notes, unlike mails, contacts, appointments and
                                    // tasks.
                                    if (eNote != null && objNote != null)
                                    {
                                        eNote(objNote);
                                        ++iRetValue;
                                    }
                                }
                                catch (System.Exception objGenExp)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[foreach task id]", objGenExp);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception objExp)
            {
                // Returns whatever total had been reached before the exception.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[main method]", objExp);
            }
            finally
            {
                // Only locals are cleared here, so the returned count is not affected.
                objMail = null;
                objMeeting = null;
                objContact = null;
                objTask = null;
                objIds = null;
                METHOD_NAME = null;
            }
            return iRetValue;
        }

        /// <param name="p_objFolderIds">Id of the folder from which mail reading has to be done.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            // With null parameters, no calendar or task filter is applied, and calendar items use
            // Mode.EXTRACT.
            uint iRetValue = 0;
            iRetValue = ProcessFolderItem(null, p_objFolderIds);
            return iRetValue;
        }

        /// <summary>
        /// Passes the caller's parameters, so calendar and task filters and the calendar mode come
        /// from p_objGetParams.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            string METHOD_NAME = "GetFolderItems";
            uint iRetValue = 0;

            try
            {
                // If an exception escapes ProcessFolderItem, it is logged here and 0 is returned.
                iRetValue = ProcessFolderItem(p_objGetParams, p_objFolderIds);
            }
            catch (System.Exception objExp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[main method]", objExp);
            }
            finally
            {
                METHOD_NAME = null;
            }
            return iRetValue;
        }

        /// <summary>
        /// Restores reader state from a binary file and returns true on success. The reader Guid,
        /// source file name and destination path go back to the caller through the ref parameters.
        /// Returns false if a stop was requested, the file is missing, or any read fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DeSerialize(string p_strDeSerialiseFilePath, ref string p_sSrcPath, ref string p_sDestPath, ref Guid p_oReaderId)
        {
            string METHOD_NAME = "DeSerialize";
            FileStream objFilestream = null;
            BinaryFormatter objBinFormatter = null;
            string strProcFileName = null;
            string strPathToSave = null;

            try
            {
                if (m_bStopProcess)
                {
                    return false;
                }
                objBinFormatter = new BinaryFormatter();
                // Lists the types that make up the saved graphs, down to the key/value pair types
                // and the string equality comparer that the dictionaries hold.
                objBinFormatter.Binder = new AllowedTypesBinder(typeof(Guid), typeof(LeafNodeDictionary<string, Folder>), typeof(KeyValuePair<string, Folder>), typeof(Folder), typeof(FolderID), typeof(MailboxID), typeof(FolderType),
                    typeof(LeafNodeDictionary<string, AttachmentEntry>), typeof(KeyValuePair<string, AttachmentEntry>), typeof(AttachmentEntry), typeof(ZipEntryOffset), typeof(AttachmentID), typeof(MailID), typeof(IPMClassType),
                    typeof(LeafNodeDictionary<string, ObjectList>), typeof(KeyValuePair<string, ObjectList>), typeof(ObjectList), typeof(LeafNodeDictionary<string, ZipFileObjectEntry>), typeof(KeyValuePair<string, ZipFileObjectEntry>),
                    typeof(ZipFileObjectEntry), typeof(Hashtable), typeof(scanObject), typeof(Mailbox), EqualityComparer<string>.Default.GetType());
                strProcFileName = p_strDeSerialiseFilePath;

                // A missing file returns before any field is cleared, so the state already loaded
                // stays untouched.
                if (!File.Exists(strProcFileName))
                {
                    return false;
                }

                // Fields are cleared before reading. If a later read throws, the fields read so
                // far stay set, the rest stay null, and false is returned.
                m_objFolderList = null;
                m_objAttachmentsList = null;
                m_objFolderWiseList = null;
                m_objScanObject = null;

                objFilestream = File.Open(strProcFileName, FileMode.Open);
                // The objects are read back in a fixed order: Guid, file name, save path, folder
                // list, attachment list, per-folder list, scan object, mailbox. The file must have
                // been written in exactly this order.
                p_oReaderId = (Guid)objBinFormatter.Deserialize(objFilestream);

                // The stored source name also becomes FileName on this instance.
                FileName = (string)objBinFormatter.Deserialize(objFilestream);
                p_sSrcPath = FileName;

                strPathToSave = (string)objBinFormatter.Deserialize(objFilestream);

                m_objFolderList = (LeafNodeDictionary<string, Folder>)objBinFormatter.Deserialize(objFilestream);
                m_objAttachmentsList = (LeafNodeDictionary<string, AttachmentEntry>)objBinFormatter.Deserialize(objFilestream);
                m_objFolderWiseList = (LeafNodeDictionary<string, ObjectList>)objBinFormatter.Deserialize(objFilestream);
                m_objScanObject = (scanObject)objBinFormatter.Deserialize(objFilestream);

                m_objMailbox = (Mailbox)objBinFormatter.Deserialize(objFilestream);
                // The saved path is used only when this instance has no m_sPathToSave yet. A path
                // already set wins, and p_sDestPath reports whichever path is in effect.
                if (string.IsNullOrEmpty(m_sPathToSave))
                {
                    m_sPathToSave = strPathToSave;
                }
                p_sDestPath = m_sPathToSave;

                return true;
            }
            catch (System.Exception objExp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objExp);
                return false;
            }
            finally
            {
                // The stream is closed on both success and failure once it has been opened.
                if (objFilestream != null)
                {
                    objFilestream.Close();
                }
            }
        }

        /// <summary>
        /// Reports the single mailbox held by this reader. The count is raised before the event, so
        /// it returns 1 even with no subscriber or a null m_objMailbox, and also when the handler
        /// throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetAllMailBoxes()
        {
            string METHOD_NAME = "GetAllMailBoxes";
            uint iRetValue = 0;

            try
            {
                ++iRetValue;
                if (eGetMailBox != null)
                {
                    eGetMailBox(m_objMailbox);
                }
            }
            catch (System.Exception objExp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objExp);
            }
            METHOD_NAME = null;
            return iRetValue;
        }

        /// <summary>
        /// <para>Name: GetAllFolders</para>
        /// <para>Description: This method provides the list of folders in the mailbox</para>
        /// <para>Parameters: MailboxID, The Mailbox ID of the folder which has been enquired.</para>
        /// <para>Return Value: Returns total number of folders found in the mailboxes</para>
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            string METHOD_NAME = "GetAllFolders";
            uint iRetValue = 0;

            try
            {
                // Raises eFolder for every folder whose mailbox id string equals the argument's
                // and returns how many matched. If m_objFolderList is null, for example after a
                // failed DeSerialize, the exception is logged and 0 is returned.
                PrinoVexDictEnum<string, Folder> objFolders = m_objFolderList.GetEnumerator();
                objFolders.Reset();
                while (objFolders.MoveNext())
                {
                    KeyValuePair<string, Folder> objEntry = (KeyValuePair<string, Folder>)objFolders.Current;
                    Folder objFolder = (Folder)objEntry.Value;
                    // The comparison is ordinal and case-sensitive. A null argument throws, which
                    // is logged and ends the walk with the count reached so far.
                    if (objFolder.m_objFolderID.m_objMailboxId.m_strMailboxID.Equals(p_objMailBoxId.m_strMailboxID))
                    {
                        ++iRetValue;
                        if (eFolder != null)
                        {
                            // If a handler throws, the folder is already counted, and the
                            // remaining folders are skipped.
                            eFolder(objFolder);
                        }
                    }
                }
            }
            catch (System.Exception objExp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objExp);
            }
            METHOD_NAME = null;
            return iRetValue;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// One index entry for an item, or for a group of items, stored in the per-folder lists. It
    /// must stay serializable because those lists are written to the state file that DeSerialize
    /// reads back.
    /// </summary>
    [Serializable]
    public class ZipFileObjectEntry
    {
        #region Public Variables

        /// <summary>
        /// Location data for the entry in the archive, kept alongside its ids.
        /// </summary>
        public ZipEntryOffset m_objZipOffsetEntry;
        /// <summary>
        /// Identifier of the item; mail entries are read back by casting this field to MailID.
        /// </summary>
        public object m_objId;
        public FolderID m_objParentFolderId;
        /// <summary>
        /// For contacts, appointments, tasks and notes, the keys are the id strings that each
        /// become one item. The values are not read in this code.
        /// </summary>
        public Hashtable m_objIdList;

        #endregion Public Variables

        #region Constructors

        /// <summary>
        /// Leaves every field null, so a caller must fill them before the entry is enumerated.
        /// </summary>
        public ZipFileObjectEntry()
        {
        }

        /// <summary>
        /// Stores the given references as they are, so the id Hashtable is shared with the caller
        /// rather than copied.
        /// </summary>
        public ZipFileObjectEntry(ZipEntryOffset p_objOffset, object p_objId, FolderID p_objParentId, Hashtable p_objIdList)
        {
            m_objZipOffsetEntry = p_objOffset;
            m_objId = p_objId;
            m_objParentFolderId = p_objParentId;
            m_objIdList = p_objIdList;
        }

        #endregion Constructors
    }
}
