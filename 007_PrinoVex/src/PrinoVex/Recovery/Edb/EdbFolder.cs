/*
 * Holds one folder recovered from a database file and fetches the items stored in it. SetFields
 * fills the folder from a decoded record of tagged column values, stores it in the folder map of
 * its mailbox or of the public-folder store, and links it to its parent, creating placeholder
 * parents when a child is seen first. GetFolderItems reads the folder's header view and keeps the
 * rows in m_dtabItems. The item getters later search those rows by Id to copy sender, subject or
 * other view columns onto a recovered item. Each getter picks the body table from the page size
 * and scan mode, calls EdbTable.FindRecord, then takes the recovered result out of a shared map
 * keyed by item index and removes that entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
namespace PrinoVex.Recovery.Edb
{
[Serializable()]
public class EdbFolder
{
/// <summary>
/// Shared scan state passed in by the constructor; lookups here read the page size, scan mode,
/// mailbox and table maps and the stop flag from it.
/// </summary>
public EdbEngine.ApplicationVariables m_appVariables;
#region Informational Properties

        public int logCount = 1;
        #endregion
        #region Fields
        /// <summary>
        /// Random per-instance identifier set in the constructor, separate from the folder ID read
        /// from the database.
        /// </summary>
        private Guid m_guidInternalFolderId;
        private string m_strFolderPath;
        /// <summary>
        /// Rows of the folder's header view, assigned at the end of every GetFolderItems call and
        /// null when that call fails; the item getters search it by Id to copy sender, subject and
        /// other view columns onto a recovered item.
        /// </summary>
        internal DataTable m_dtabItems;
        internal Guid InternalFolderId
        {
            get { return m_guidInternalFolderId; }
            set { m_guidInternalFolderId = value; }
        }
        public string FolderPath
        {
            get { return m_strFolderPath; }
            set { m_strFolderPath = value; }
        }

        /// <summary>
        /// Per-instance table keyed by folder ID that starts empty; within this class only the
        /// two-argument AddChildFolder reads or fills it, adding placeholder parents.
        /// </summary>
        private Hashtable m_hshAllFolderList = new Hashtable();
        public Hashtable hshAllFolderList
        {
            get { return m_hshAllFolderList; }
            internal set { m_hshAllFolderList = value; }
        }

        /// <summary>
        /// IDs of child folders, appended by the AddChildFolder methods on the parent and copied
        /// over from a placeholder when SetFields replaces it.
        /// </summary>
        public ArrayList alistSubFolderIds;


        //---------Header-------------
        private string m_strFolderName;
        private string m_strFolderID;//Q6748
        public string strFolderName
        {
            get { return m_strFolderName; }
            set { m_strFolderName = value; }
        }
        /// <summary>
        /// Key under which SetFields stores this folder in its mailbox or public-folder map; an
        /// empty value makes SetFields fail, and GetFolderTableName needs exactly 16 hex
        /// characters.
        /// </summary>
        public string strFolderID
        {
            get { return m_strFolderID; }
            set { m_strFolderID = value; }
        }

        /// <summary>
        /// Selects the owning mailbox in hshMailbox and, outside public-folder scans, the Body- and
        /// MsgHeader- table names; during a public-folder scan SetFields stores a fixed constant
        /// here instead of the column value.
        /// </summary>
        public string m_strMailboxId;//Q6764
        public string strMailboxId
        {
            get
            {
                return m_strMailboxId;
            }
            set {
                 m_strMailboxId = value;
               }
        }

        //---------Variable-------------
        private int m_intFolderType;//L3601
        /// <summary>
        /// Set by SetFields through Convert.ToInt32; non-numeric text throws, and the exception is
        /// logged before the remaining columns are processed.
        /// </summary>
        public int intFolderType
        {
            get { return m_intFolderType; }
            set { m_intFolderType = value; }
        }

        private string m_strContainerClass;//S3613
        /// <summary>
        /// Set by SetFields with embedded null characters stripped.
        /// </summary>
        public string strContainerClass
        {
            get { return m_strContainerClass; }
            set { m_strContainerClass = value; }
        }

        private int m_intContentCount;
        public int ContentCount
        {
            get { return m_intContentCount; }
            set { m_intContentCount = value; }
        }

        private int m_intContentUnreadCount;
        public int ContentUnreadCount
        {
            get { return m_intContentUnreadCount; }
            set { m_intContentUnreadCount = value; }
        }

        //---------Definable-------------
        private int m_intSubFolderCount;
        public int SubFolderCount
        {
            get { return m_intSubFolderCount; }
            set { m_intSubFolderCount = value; }
        }

        private int m_intDeletedMsgCnt;
        public int DeletedMsgCount
        {
            get { return m_intDeletedMsgCnt; }
            set { m_intDeletedMsgCnt = value; }
        }

        private int m_intDeletedFolderCount;
        public int DeletedFolderCount
        {
            get { return m_intDeletedFolderCount; }
            set { m_intDeletedFolderCount = value; }
        }

        //-------------Internal-------------
       
        private string m_strParentNodeId;//Q6749
        /// <summary>
        /// Parent folder ID from column Q6749; SetFields passes it to the AddChildFolder methods,
        /// which reject an empty value.
        /// </summary>
        public string strParentNodeId
        {
            get { return m_strParentNodeId; }
            set { m_strParentNodeId = value; }
        }

        private UInt64 m_i64RowVersion;

        public UInt64 RowVersion
        {
            get { return m_i64RowVersion; }
            set { m_i64RowVersion = value; }
        }
        /// <summary>
        /// Gets and sets article number 
        /// </summary>
        private int m_intInternetArticleNumber;

        public int InternetArticleNumber
        {
            get { return m_intInternetArticleNumber; }
            set { m_intInternetArticleNumber = value; }
        }

        /// <summary>
        /// True for placeholder parents that AddChildFolder creates when a child appears before its
        /// parent; such a folder has only a Dummy name and child IDs until SetFields stores the
        /// real folder under the same ID.
        /// </summary>
        internal bool m_boolIsDummy = false;
        #endregion

       
        /// <summary>
        /// Backing delegate for PopulateItemCount, invoked by f_objViewTable_PopulateItems.
        /// </summary>
        private PopulateFolderItems m_populateItemCount;
        public event PopulateFolderItems PopulateItemCount
        {
            // Synchronized makes add and remove lock on this instance, so two concurrent
            // subscriptions cannot overwrite each other's combined delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_populateItemCount = (PopulateFolderItems)Delegate.Combine(m_populateItemCount, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_populateItemCount = (PopulateFolderItems)Delegate.Remove(m_populateItemCount, value);
            }
        }
        public delegate void PopulateFolderItems(int count);
        #region Constructor(s)
        /// <summary>
        /// Creates a folder with no database IDs yet; p_boolIsDummy marks placeholder parents. The
        /// child-ID list is created here so AddChildFolder and SetFields can append to it at once.
        /// </summary>
        internal EdbFolder(bool p_boolIsDummy, EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
            m_boolIsDummy = p_boolIsDummy;
            alistSubFolderIds = new ArrayList();
            // The GUID ends up as a fresh random value, so each instance, placeholders included,
            // gets its own.
            InternalFolderId = new Guid();
            InternalFolderId = Guid.NewGuid();
        }
        #endregion Constructor(s)
        #region methods

        /// <summary>
        /// Recovers one message as an EML file and returns its path through p_strEmlPath. The index
        /// is added to the shared m_hshMessageMap with the RECOVER_AS_EML marker before FindRecord
        /// runs. After a successful lookup the entry is read back as the path string, and the entry
        /// is removed whether FindRecord succeeded or not. Returns false with an empty path when
        /// the index is already in the map, when FindRecord fails, or when any step throws.
        /// </summary>
        public bool GetMessageAsEML(string p_strMessageIndex, bool p_blIsPartial, out string p_strEmlPath)
        {
            bool blRetVal = false;
            p_strEmlPath = "";

            // Starts as IPM.Note and is passed by ref, so FindRecord may change it.
            string strMessageClass = "IPM.Note";
 
            string strTableName = "";
            try
            {
            // An index already present in the map is skipped: nothing is looked up, and the method
            // returns false with an empty path.
            if (!m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
            {
                MsgParam objMsgParam = new MsgParam();
                objMsgParam.boolIsPartial = p_blIsPartial;
                DataRow []rows;
                DataRow row;
                // A failure reading the view row is swallowed; the message is still looked up,
                // only without From and Subject taken from the view.
                try
                {
                    if (m_dtabItems != null)
                    {
                        // Matches on both folder ID and item index, and only the first matching
                        // row is used; for folder ID ABC and index 42 the filter is FolderID =
                        // 'ABC' and Id = '42'.
                        rows = m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");
                        if (rows != null)
                        {
                            if (rows.Length != 0)
                            {
                                row = rows[0];
                                objMsgParam.strFrom = row["From"].ToString();
                                objMsgParam.strSubject = row["Subject"].ToString();
                            }
                        }
                    }
                }
                catch (Exception)
                { }

                // Hashtable.Add throws on a duplicate key, so an index inserted by another call
                // after the check above ends in the outer catch, which logs it and returns false.
                lock (m_appVariables.lock_hshMessageMap)
                m_appVariables.m_hshMessageMap.Add(p_strMessageIndex, enmMessageRecoveryAs.RECOVER_AS_EML);

                // With 32768-byte pages the body table is named Body- plus the formatted mailbox
                // ID, or the formatted folder ID in a public-folder scan; every other page size
                // uses the single Msg table.
                if (m_appVariables.m_intPageSize == 32768)
                {
                    if (m_appVariables.isPublicFolderScan)
                    {
                        strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                    }
                    else
                    {
                        strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                    }
                }
                else
                {
                    strTableName = "Msg";
                }
                blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref objMsgParam, ref strMessageClass, m_appVariables);
                // The read-back and the removal share one lock, and removal runs whether
                // FindRecord returned true or false, so the same index can be requested again
                // later.
                lock (m_appVariables.lock_hshMessageMap)
                {
                    if (blRetVal)
                    {
                        if (m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                        {
                            p_strEmlPath = (string)m_appVariables.m_hshMessageMap[p_strMessageIndex];
                        }
                    }
                    m_appVariables.m_hshMessageMap.Remove(p_strMessageIndex);
                }
            }
            }
            catch (Exception ex)
            {
                // Any failure, including a map value that is not a string, is logged with the
                // index and reported as false.
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " MessageIndex : " + p_strMessageIndex);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Recovers one message as an EdbMessage, following the same steps as GetMessageAsEML but
        /// registering the RECOVER_AS_EDB_MESSAGE_OBJ marker. After a successful FindRecord the map
        /// entry is read back as the EdbMessage itself, and the matching view row is applied to it
        /// last. p_objEdbMsg is preset to a new EdbMessage, so callers get a non-null object even
        /// when false is returned.
        /// </summary>
        public bool GetMessageAsObject(string p_strMessageIndex, bool p_blIsPartial, out EdbMessage p_objEdbMsg)
        {
            bool blRetVal = false;
            p_objEdbMsg = new EdbMessage(m_appVariables);
            string strMessageClass = "IPM.Note";
            string strTableName = "";
            DataRow[] rows = null;
            try
            {
            if (!m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
            {
                MsgParam objMsgParam = new MsgParam();
                // Declared outside the try so that the view row is still available after
                // FindRecord, when it is applied to the recovered object.
                DataRow row=null;
                objMsgParam.boolIsPartial = p_blIsPartial;
                try
                {
                    if (m_dtabItems != null)
                    {
                        rows = m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");
                        if (rows != null)
                        {
                            if (rows.Length != 0)
                            {
                                row = rows[0];
                                objMsgParam.strFrom = row["From"].ToString();
                                objMsgParam.strSubject = row["Subject"].ToString();
                            }
                        }
                    }
                }
                catch (Exception)
                { }

                lock (m_appVariables.lock_hshMessageMap)
                m_appVariables.m_hshMessageMap.Add(p_strMessageIndex, enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ);
                if (m_appVariables.m_intPageSize == 32768)
                {
                    if (m_appVariables.isPublicFolderScan)
                    {
                        strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                    }
                    else
                    {
                        strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                    }
                }
                else
                {
                    strTableName = "Msg";
                }
                blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref objMsgParam, ref strMessageClass, m_appVariables);
                // The result is taken only when the entry is still in the map after FindRecord;
                // otherwise the preset empty EdbMessage is returned.
                if (blRetVal && m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                {
                    lock (m_appVariables.lock_hshMessageMap)
                    p_objEdbMsg = (EdbMessage)m_appVariables.m_hshMessageMap[p_strMessageIndex];
                    if (row != null)
                    {
                        p_objEdbMsg.SetPropertiesFromViewTable(row);
                    }
                }

                // Reached on success and on failure alike, so the index never stays registered
                // after a normal return.
                lock (m_appVariables.lock_hshMessageMap)
                m_appVariables.m_hshMessageMap.Remove(p_strMessageIndex);
            }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " MessageIndex : " + p_strMessageIndex);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Recovers one message as an EmailItemWorker by the same steps as the EdbMessage overload,
        /// with two differences. The marker is stored through the indexer, so an existing key is
        /// overwritten instead of throwing. The read-back, the view-row overlay and the removal all
        /// happen under one lock.
        /// </summary>
        public bool GetMessageAsObject(string p_strMessageIndex, bool p_blIsPartial, out EmailItemWorker p_emailItemWorker)
        {
            bool blRetVal = false;
            p_emailItemWorker = new EmailItemWorker(m_appVariables);
            string strMessageClass = "IPM.Note";
            string strTableName = "";
            DataRow[] rows = null;
            try
            {
                if (!m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                {
                    MsgParam objMsgParam = new MsgParam();
                    DataRow row = null;
                    objMsgParam.boolIsPartial = p_blIsPartial;
                    try
                    {
                        if (m_dtabItems != null)
                        {
                            rows = m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");
                            if (rows != null)
                            {
                                if (rows.Length != 0)
                                {
                                    row = rows[0];
                                    objMsgParam.strFrom = row["From"].ToString();
                                    objMsgParam.strSubject = row["Subject"].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    lock (m_appVariables.lock_hshMessageMap)
                        m_appVariables.m_hshMessageMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }


                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref objMsgParam, ref strMessageClass, m_appVariables);
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        if (blRetVal && m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                        {
                            p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strMessageIndex];
                            if (row != null)
                            {
                                p_emailItemWorker.SetPropertiesFromViewTable(row);
                            }

                        }
                        m_appVariables.m_hshMessageMap.Remove(p_strMessageIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " MessageIndex : " + p_strMessageIndex);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Recovers one appointment, starting FindRecord with class IPM.Appointment. It registers
        /// nothing beforehand: it checks the static EdbCalendar.m_hshCalendarMap, reads the result
        /// from it under the item index after a successful FindRecord, and removes that entry. The
        /// view row is matched by Id alone, without the folder filter, and applied only when a
        /// calendar object was recovered.
        /// </summary>
        public bool GetCalendar(string p_strMessageIndex, out EdbCalendar p_objEdbCalendar)
        {
            bool blRetVal = false;
            string strMessageClass = "IPM.Appointment";
            p_objEdbCalendar = null;
            string strTableName = "";
            DataRow[] rows = null;
            try
            {
                // An index already in the calendar map is skipped, leaving the output null and
                // returning false.
                if (!EdbCalendar.m_hshCalendarMap.Contains(p_strMessageIndex))
                {
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }
                    // This FindRecord overload takes no MsgParam, so no sender or subject from the
                    // view is passed in.
                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref strMessageClass, m_appVariables);
                    if (blRetVal && EdbCalendar.m_hshCalendarMap.Contains(p_strMessageIndex))
                    {
                        p_objEdbCalendar = (EdbCalendar)EdbCalendar.m_hshCalendarMap[p_strMessageIndex];
                        EdbCalendar.m_hshCalendarMap.Remove(p_strMessageIndex);
                    }

                    // Runs even when FindRecord failed, but the row is applied only to a non-null
                    // calendar.
                    if (m_dtabItems != null)
                    {
                        rows = m_dtabItems.Select("Id = '" + p_strMessageIndex + "'");

                        if (rows != null && rows.Length != 0)
                        {
                            DataRow row = rows[0];
                            if (p_objEdbCalendar != null)
                            {
                                p_objEdbCalendar.SetPropertiesFromViewTable(row);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return blRetVal;
        }
  
        /// <summary>
        /// Recovers one contact with class IPM.Contact through the static
        /// EdbContact.m_hshContactMap, in the same way as GetCalendar but with no view-table step;
        /// an index already in the map returns false with a null contact.
        /// </summary>
        public bool GetContact(string p_strMessageIndex, out EdbContact p_objEdbContact)
        {
            bool blRetVal = false;
            string strMessageClass = "IPM.Contact";
            p_objEdbContact = null;
            string strTableName = "";
            try
            {
                if (!EdbContact.m_hshContactMap.Contains(p_strMessageIndex))
                {
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }
                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref strMessageClass, m_appVariables);
                    if (blRetVal && EdbContact.m_hshContactMap.Contains(p_strMessageIndex))
                    {
                        p_objEdbContact = (EdbContact)EdbContact.m_hshContactMap[p_strMessageIndex];
                        EdbContact.m_hshContactMap.Remove(p_strMessageIndex);
                    }
                }
            }
            catch(Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            } 
            return blRetVal;
        }

        /// <summary>
        /// Recovers one journal entry through the static journal map and removes the entry as soon
        /// as it is read. The view row, matched by Id alone, is applied only with 32768-byte pages,
        /// so with other page sizes the entry carries only what FindRecord produced.
        /// </summary>
        public bool GetJournal(string p_strMessageIndex, out EdbJounal p_objEdbJournal)
        {

            bool blRetVal = false;
            string strMessageClass = "IPM.Journal";
            string strTableName = "";
            DataRow[] rows = null;
            p_objEdbJournal = null;
            try
            {
                if (!EdbJounal.m_hshJournalMap.Contains(p_strMessageIndex))
                {
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }
                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref strMessageClass, m_appVariables);
                    if (blRetVal && EdbJounal.m_hshJournalMap.Contains(p_strMessageIndex))
                    {
                        p_objEdbJournal = (EdbJounal)EdbJounal.m_hshJournalMap[p_strMessageIndex];
                        EdbJounal.m_hshJournalMap.Remove(p_strMessageIndex);
                        if (m_dtabItems != null && p_objEdbJournal != null)
                        {
                            rows = m_dtabItems.Select("Id = '" + p_strMessageIndex + "'");

                            if (rows != null && rows.Length != 0)
                            {
                                DataRow row = rows[0];
                                if (m_appVariables.m_intPageSize == 32768)
                                {
                                    p_objEdbJournal.SetPropertiesFromViewTable(row);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            } 
            return blRetVal;
        }

        /// <summary>
        /// Recovers one sticky note through EdbNote.f_hshNoteMap, taking the result and removing
        /// its entry after a successful FindRecord; there is no view-table step.
        /// </summary>
        public bool GetNote(string p_strMessageIndex, out EdbNote p_objEdbNote)
        {
            bool blRetVal = false;
            string strMessageClass = "IPM.StickyNote";
            string strTableName = "";
            p_objEdbNote = null;
            try
            {
                if (!EdbNote.f_hshNoteMap.Contains(p_strMessageIndex))
                {
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }
                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref strMessageClass, m_appVariables);
                    if (blRetVal && EdbNote.f_hshNoteMap.Contains(p_strMessageIndex))
                    {
                        p_objEdbNote = (EdbNote)EdbNote.f_hshNoteMap[p_strMessageIndex];
                        EdbNote.f_hshNoteMap.Remove(p_strMessageIndex);
                    }
                }
            }
            catch(Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Recovers one task. The view row is matched by folder ID and Id and applied only with
        /// 32768-byte pages. Unlike the other static-map getters, it removes the map entry whether
        /// or not FindRecord succeeded.
        /// </summary>
        public bool GetTask(string p_strMessageIndex, out EdbTask p_objEdbTask)
        {
            bool blRetVal = false;
            string strMessageClass = "IPM.Task";
            string strTableName = "";
            DataRow[] rows = null;
            p_objEdbTask = null;
            try
            {
                if (!EdbTask.m_hshTaskMap.Contains(p_strMessageIndex))
                {
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            strTableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        strTableName = "Msg";
                    }
                    blRetVal = EdbTable.FindRecord(strTableName, p_strMessageIndex, ref strMessageClass, m_appVariables);
                    if (blRetVal && EdbTask.m_hshTaskMap.Contains(p_strMessageIndex))
                    {
                        p_objEdbTask = (EdbTask)EdbTask.m_hshTaskMap[p_strMessageIndex];
                        if (m_dtabItems != null)
                        {
                           rows = m_dtabItems.Select("FolderID = '" + strFolderID + "' and Id = '" + p_strMessageIndex + "'");
                            if (rows != null && rows.Length != 0 && p_objEdbTask != null)
                            {
                                DataRow row = rows[0];
                                if (m_appVariables.m_intPageSize == 32768)
                                {
                                    p_objEdbTask.SetPropertiesFromViewTable(row);
                                }
                            }
                        }
                    }
                    EdbTask.m_hshTaskMap.Remove(p_strMessageIndex);
                }
            }
            catch(Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return blRetVal;
        }

      
        /// <summary>
        /// Fills this folder from one decoded record whose keys are column tags and whose lists
        /// hold the values, then stores the folder in its owner's folder map and links it to its
        /// parent. Only the first value of each list is used. Returns false when the folder ID is
        /// empty or an unexpected error occurs; a mailbox missing from hshMailbox is only logged
        /// and still returns true.
        /// </summary>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool blRetVal = false;
            try
            {            
                foreach (string strColumnValue in p_dictColVal.Keys)
                {
                    // A stop request ends the column loop early, but the registration below still
                    // runs with whatever fields were set so far.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    ArrayList aliProperty = p_dictColVal[strColumnValue];

                    try
                    {
                        // Null lists and null first values are skipped; an empty list throws
                        // ArgumentOutOfRangeException, which the inner catch logs before moving on
                        // to the next column.
                        if (aliProperty != null && aliProperty[0] != null)
                        {
                            string strValue = null;
                            // Byte arrays become uppercase hex without separators: bytes 01 AB
                            // give 01-AB from BitConverter, then 01AB. Other values use ToString.
                            if (aliProperty[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                            {
                                strValue =BitConverter.ToString((byte[]) aliProperty[0]).Replace("-", "");
                            }
                            else
                            {
                                strValue = aliProperty[0].ToString();
                            }
                            // Column tags not listed in this switch are ignored.
                            switch (strColumnValue)
                            {

                                case "L3601":
                                    this.intFolderType = Convert.ToInt32(strValue);
                                    break;

                                case "S3001":
                                    this.strFolderName = strValue;
                                    // Embedded null characters are removed, so a name read as
                                    // Inbox followed by \0 becomes Inbox.
                                    this.strFolderName = this.strFolderName.Replace("\0", "");
                                    break;

                                case "Q6748":
                                    this.strFolderID = strValue;
                                    break;

                                case "Q6749":
                                    this.strParentNodeId = strValue;
                                    break;

                                case "S3613":
                                    this.strContainerClass = strValue;
                                    this.strContainerClass = this.strContainerClass.Replace("\0", "");
                                    break;

                                case "Q6764":
                                  if (m_appVariables.isPublicFolderScan)
                                    {
                                        this.strMailboxId = "0000000000000000";
                                    }
                                    else
                                    {
                                    this.strMailboxId = strValue;
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace.ToString());
                    }
                }
                
                // An empty folder ID cannot be used as a key, so it raises an EdbException that
                // the catch below logs before returning false.
                if (this.strFolderID != "")
                {
                    if (m_appVariables.isPublicFolderScan)
                    {
                          // The public-folder store sits under key 0 of hshEDBPublicFolder. If a
                          // placeholder or earlier instance already holds this ID, its child IDs
                          // are copied in before this instance replaces it, so children registered
                          // before their parent are kept.
                          EDBPublicFolder objEDBPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (objEDBPublicFolder.PublicFolders.ContainsKey(strFolderID))
                        {

                            EdbFolder objEdbFolder = (EdbFolder)objEDBPublicFolder.PublicFolders[strFolderID];
                            this.alistSubFolderIds.AddRange(objEdbFolder.alistSubFolderIds);
                            objEDBPublicFolder.PublicFolders.Remove(strFolderID);
                        }
                        objEDBPublicFolder.PublicFolders[strFolderID] = this;

                        // Called after this folder is stored, so later lookups by this ID find the
                        // real folder instead of a placeholder.
                        this.AddChildFolderForPublicFolder(this.strParentNodeId, this.strFolderID);
                    }
                    else if (m_appVariables.hshMailbox.Contains(m_strMailboxId))
                    {
                        
                        // The same replacement as for public folders, inside the owning mailbox's
                        // folder map; the three-argument AddChildFolder then looks this folder up
                        // by ID to read its name.
                        EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[m_strMailboxId];
                        if (objEdbMailbox.MailBoxFolders.ContainsKey(this.strFolderID))
                        {

                            EdbFolder objEdbFolder = (EdbFolder)objEdbMailbox.MailBoxFolders[this.strFolderID];
                            this.alistSubFolderIds.AddRange(objEdbFolder.alistSubFolderIds);
                            objEdbMailbox.MailBoxFolders.Remove(this.strFolderID);
                        }
                        objEdbMailbox.MailBoxFolders[this.m_strFolderID] = this;

                        this.AddChildFolder(this.m_strMailboxId, this.m_strParentNodeId, m_strFolderID);
                    }
                    else
                    {
                        // A folder whose mailbox is not yet in hshMailbox is only logged, not
                        // stored or linked.
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Mailbox ID " + this.m_strMailboxId + " not found for folder " + this.strFolderName);
                    }

                }
                else
                {    
                    throw new EdbException(uint.MaxValue - 536870809, "Could not find ID for Folder : " + this.strFolderName);
                }
                blRetVal = true;
                
            }            
            catch (EdbException edbEx)
            {

                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.m_uintErrorCode.ToString() + edbEx.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.StackTrace.ToString());
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blRetVal;
        }
        /// <summary>
        /// Reads the folder's header view and returns its rows, also storing them in m_dtabItems
        /// for the item getters; returns null on failure or when the read left no table for this
        /// folder ID. It places this folder's mailbox ID in FolderIdToMailboxMap before reading,
        /// takes the table the read left in hshFidDatatableMap under this folder ID, and then
        /// removes both entries.
        /// </summary>
        public DataTable GetFolderItems()
        {
            DataTable dtabItems = null;
            string strViewName = "";
            try
            {
                m_appVariables.FolderIdToMailboxMap[strFolderID] = m_strMailboxId;
                if (m_appVariables.m_intPageSize == 32768)
                {
                    if (m_appVariables.isPublicFolderScan)
                    {
                        strViewName = "MsgHeader-" + EdbMailbox.GetFormattedId(strFolderID);
                    }
                    else
                    {
                        strViewName = "MsgHeader-" + EdbMailbox.GetFormattedId(strMailboxId);
                    }
                }
                else
                {
                    // Other page sizes name the view after the folder ID itself; an ID that
                    // GetFolderTableName cannot convert gives an empty name, which is looked up
                    // like any other.
                    strViewName = GetFolderTableName();
                }

                // Traced through GetFolderTableName, folder ID 010000000000000A gives 1-A; for
                // that view name the method returns null without reading anything.
                if ("1-A" == strViewName)
                {
                    return dtabItems;
                }

                EdbEngine.ObjectHolder.m_objLogFile.Info("Converted Folder " + strViewName);

                // m_hshTabNameMap gives the page number of the named table, which then keys
                // m_hshEDBTable; a name missing from the first map throws, while a page number
                // missing from the second just leaves the result null.
                if (m_appVariables.m_hshTabNameMap.ContainsKey(strViewName))
                {
                    int intEDBPageNumber = (int)m_appVariables.m_hshTabNameMap[strViewName];
                    
                    if (m_appVariables.m_hshEDBTable.ContainsKey(intEDBPageNumber))
                    {
                        EdbTable objViewTable = (EdbTable)m_appVariables.m_hshEDBTable[intEDBPageNumber];

                        // Advanced scans read the table's leaf pages through the engine by table
                        // name; otherwise the table object reads itself.
                        if (m_appVariables.m_bIsAdvanceScan)
                        {
                            EdbEngine.ObjectHolder.ReadTableLeafPages(objViewTable.m_strTableName, m_appVariables);
                        }
                        else
                        {
                            objViewTable.ReadTable( true);
                        }
                        // If the read produced no table for this folder ID, the result stays null.
                        if (m_appVariables.hshFidDatatableMap.ContainsKey(strFolderID))
                        {
                            dtabItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderID];
                        }
                    }
                }
                else
                {
                    throw new EdbException(uint.MaxValue - 536870806, "Could not find view table : " + strViewName + "for table name " + strFolderName);
                }

                // These removals run only when nothing above threw and no early return happened.
                m_appVariables.FolderIdToMailboxMap.Remove(strFolderID);
                m_appVariables.hshFidDatatableMap.Remove(strFolderID);
            }
            catch (EdbException edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.StackTrace.ToString());
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                // Runs on every exit, including the early return and caught errors, so m_dtabItems
                // always holds the result of the latest call.
                m_dtabItems = dtabItems;
            }
        
            return dtabItems;
        }
        /// <summary>
        /// Forwards an item count to PopulateItemCount subscribers and does nothing when there are
        /// none.
        /// </summary>
        private void f_objViewTable_PopulateItems(int count)
        {
            if (this.m_populateItemCount != null)
            {
                this.m_populateItemCount.Invoke(count);
            }
        }
        /// <summary>
        /// Turns a 16-character hex folder ID into a view name: the first two characters as
        /// lowercase hex without leading zeros, a dash, then the last twelve characters as
        /// uppercase hex without leading zeros; characters 2 and 3 are ignored. For example
        /// 0A00000000001234 gives a-1234. Any other length, or non-hex text, is logged and yields
        /// an empty string.
        /// </summary>
        private string GetFolderTableName()
        {
            string strTableName = "";
            string strOne = "";
            string strTwo = "";
            
            try
            {
                if (strFolderID.Length == 16)
                {
                    strOne = strFolderID.Substring(0, 2);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Name " + strFolderID);
                    // Twelve hex digits always fit in UInt64, so this parse fails only on non-hex
                    // characters.
                    UInt64 uint64Two = UInt64.Parse(strFolderID.Substring(4, strFolderID.Length - 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 1");

                    strTwo = uint64Two.ToString("X");

                    UInt64 uint64One = UInt64.Parse(strOne, System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 2");
                    strOne = uint64One.ToString("X");

                    // Only the first part is lowercased; the X format already makes the second
                    // part uppercase.
                    strOne = strOne.ToLower();
                    strTableName = strOne + "-" + strTwo;
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Final " + strTableName);

                }
                else
                {
                    throw new EdbException(uint.MaxValue - 536870807, "Folder ID string length size not 16.");
                }
            }
            catch (EdbException edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.StackTrace.ToString());
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return strTableName;
        }

        /// <summary>
        /// Links a child ID to a parent through this instance's hshAllFolderList. When the parent
        /// ID is a mailbox key, the child joins the mailbox's root list only if its name is exactly
        /// Top of Information Store. Otherwise an existing parent gains the child once, and a
        /// missing parent is created as a dummy placeholder holding it. An empty parent ID returns
        /// false; so does a child ID absent from hshAllFolderList in the mailbox branch, whose null
        /// folder throws and is logged.
        /// </summary>
        private bool AddChildFolder(string p_strParentFolderId, string p_strChildFolderId)
        {
            bool blRetVal = false;
            EdbFolder objEdbFolderParent = null;
            try
            {
                if (p_strParentFolderId == "")
                {
                    throw new EdbException(uint.MaxValue - 536870808, "Parent folder Id could not be found");
                }
                else
                {
                    if (m_appVariables.hshMailbox.ContainsKey(p_strParentFolderId))
                    {
                        EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_strParentFolderId];
                        EdbFolder objEdbFolderChild = (EdbFolder)this.hshAllFolderList[p_strChildFolderId];
                        if (objEdbFolderChild.m_strFolderName == "Top of Information Store" && !objEdbMailbox.alistSubFolderIds.Contains(p_strChildFolderId))
                        {
                            objEdbMailbox.alistSubFolderIds.Add(p_strChildFolderId);
                        }
                    }
                    else if (this.hshAllFolderList.ContainsKey(p_strParentFolderId))
                    {
                        objEdbFolderParent = (EdbFolder)this.hshAllFolderList[p_strParentFolderId];
                        if (!objEdbFolderParent.alistSubFolderIds.Contains(p_strChildFolderId))
                        {
                            objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                        }
                    }
                    else
                    {
                        objEdbFolderParent = new EdbFolder(true, m_appVariables);
                        objEdbFolderParent.m_strFolderName = "Dummy" + p_strParentFolderId;
                        objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                        this.hshAllFolderList[p_strParentFolderId] = objEdbFolderParent;
                    }
                    blRetVal = true;
                }

            }
            catch (EdbException edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.m_uintErrorCode.ToString() + edbEx.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(edbEx.StackTrace.ToString());
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Public-folder form of AddChildFolder, working in the PublicFolders map of the store at
        /// key 0 of hshEDBPublicFolder. Two fixed child IDs join the store's root list whatever
        /// their parent. Any other child is added once to its parent's list, and an unknown parent
        /// becomes a dummy placeholder. Returns false on a stop request or an empty parent ID.
        /// </summary>
        private bool AddChildFolderForPublicFolder(string p_strParentFolderId, string p_strChildFolderId)
        {
            bool blRetVal = false;
            EdbFolder objEdbFolderParent = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return blRetVal;
                }
                if (p_strParentFolderId == "")
                {
                    throw new EdbException(uint.MaxValue - 536870808, "Parent folder Id could not be found");
                }
                else
                {
                    EDBPublicFolder objEDBPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];

                    if (p_strChildFolderId == "0100000000000006" || p_strChildFolderId == "0100000000000009")
                    {
                        // These two IDs are added without a containment check, so each call for
                        // them appends them again.
                        objEDBPublicFolder.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                    else if (objEDBPublicFolder.PublicFolders.ContainsKey(p_strParentFolderId))
                    {
                        objEdbFolderParent = (EdbFolder)objEDBPublicFolder.PublicFolders[p_strParentFolderId];
                        if (!objEdbFolderParent.alistSubFolderIds.Contains(p_strChildFolderId))
                        {
                            objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                        }
                    }
                    else
                    {
                        objEdbFolderParent = new EdbFolder(true, m_appVariables);
                        objEdbFolderParent.m_strFolderName = "Dummy" + p_strParentFolderId;
                        objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                        objEDBPublicFolder.PublicFolders[p_strParentFolderId] = objEdbFolderParent;
                    }
                    blRetVal = true;
                }

            }
            catch (EdbException edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(edbEx.m_uintErrorCode.ToString() + edbEx.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Error(edbEx.StackTrace.ToString());
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
            return blRetVal;
        }

         /// <summary>
         /// Links a child folder within the given mailbox's MailBoxFolders map. A child named Top
         /// of Information Store, or whose name contains Oberste Ebene des Informationsspeichers,
         /// becomes a root of the mailbox. Otherwise it is added once to its parent's list, and a
         /// parent not yet seen is created as a dummy placeholder, which SetFields later replaces
         /// while carrying its child IDs over. An unknown mailbox leaves everything unchanged but
         /// still returns true.
         /// </summary>
         private bool AddChildFolder(string p_strMailboxId,string p_strParentFolderId, string p_strChildFolderId)
        {
            bool blRetVal = false;
            EdbFolder objEdbFolderParent = null;
            try
            {
                // A stop request returns false before anything is linked.
                if (m_appVariables.isStopEventRaised)
                {
                    return blRetVal;
                }
                if (p_strParentFolderId == "")
                {
                    throw new EdbException(uint.MaxValue - 536870808, "Parent folder Id could not be found");
                }
                else
                {
                  EdbMailbox  objEdbMailbox ;
                    EdbFolder objEdbFolderChild;
                    if (m_appVariables.hshMailbox.ContainsKey(p_strMailboxId))
                    {
                        objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_strMailboxId];
                            // SetFields stores the folder in this map before calling, so the
                            // lookup finds it; a folder with a null name throws here, which is
                            // logged, and false is returned.
                            objEdbFolderChild = (EdbFolder)objEdbMailbox.MailBoxFolders[p_strChildFolderId];
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Folder name " + objEdbFolderChild.m_strFolderName);
                            if (objEdbFolderChild.m_strFolderName == "Top of Information Store" || objEdbFolderChild.m_strFolderName.Contains("Oberste Ebene des Informationsspeichers"))
                            {
                                if (!objEdbMailbox.alistSubFolderIds.Contains(p_strChildFolderId))
                                {
                                    objEdbMailbox.alistSubFolderIds.Add(p_strChildFolderId);
                                }
                            }
                            else if (objEdbMailbox.MailBoxFolders.ContainsKey(p_strParentFolderId))
                            {
                                objEdbFolderParent = (EdbFolder)objEdbMailbox.MailBoxFolders[p_strParentFolderId];
                                if (!objEdbFolderParent.alistSubFolderIds.Contains(p_strChildFolderId))
                                {
                                    objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                                }
                            }
                            else
                            {
                                // The placeholder is named Dummy plus the parent ID, for example
                                // Dummy0100000000000002, until SetFields stores the real parent
                                // under that ID.
                                objEdbFolderParent = new EdbFolder(true, m_appVariables);
                                objEdbFolderParent.m_strFolderName = "Dummy" + p_strParentFolderId;
                                objEdbFolderParent.alistSubFolderIds.Add(p_strChildFolderId);
                                objEdbMailbox.MailBoxFolders[p_strParentFolderId] = objEdbFolderParent;
                        }
                    }
                    blRetVal = true;
                }

            }
            catch (EdbException edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(edbEx.m_uintErrorCode.ToString() + edbEx.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Error(edbEx.StackTrace.ToString());
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
            return blRetVal;
        }
        #endregion

    }
}
