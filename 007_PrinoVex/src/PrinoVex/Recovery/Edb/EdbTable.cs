/*
 * Decodes tables of a page-based database whose column types use JET_coltyp names, and turns their
 * records into item objects. GetMSysObjectRecord parses catalog records into EdbTable and
 * EdbColumn metadata. That metadata lives in the shared maps m_hshEDBTable (by table ID) and
 * m_hshTabNameMap (by name), so the catalog must be read before any other table can be decoded.
 * ReadLeafPagesForTable walks whole tables, while FindRecord and getMessageFromOffset reach single
 * records by key or by saved offset; all of them feed GetTableRecord. GetTableRecord splits a
 * record into fixed, variable and tagged columns, follows long-value chunks, and passes a
 * column-name dictionary to CreatePublicObject, which builds and files the items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Oyster.Math;
using System.Diagnostics;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one table's catalog metadata and decodes that table's records. Instances are created
    /// and filled by GetMSysObjectRecord while the catalog is read, and are later looked up from
    /// m_appVariables.m_hshEDBTable by table ID. When a table's m_strTemplateTabName is set, its
    /// records are decoded with the column layout of the table registered under that name.
    /// </summary>
    [Serializable]
    internal class EdbTable
    {
        #region Global Declration
        /// <summary>
        /// Table name taken from the first variable column of the table's catalog record. It
        /// chooses the record parser in ReadLeafPagesForTable, where "MSysObjects" goes to
        /// GetMSysObjectRecord. It also decides which tables ReadTable does not traverse, and it
        /// drives the dispatch switch in CreatePublicObject, where prefixes such as "Folders-" and
        /// "Body-" are matched.
        /// </summary>
        internal string m_strTableName;
        /// <summary>
        /// Set from the third variable column of a table's catalog record when that column exists.
        /// When it is non-null, GetTableRecord decodes records with the columns of the table
        /// registered under this name, and returns false if the name is missing from
        /// m_hshTabNameMap.
        /// </summary>
        internal string m_strTemplateTabName;
        /// <summary>
        /// Key of this table in m_appVariables.m_hshEDBTable, and also the value stored for
        /// m_strTableName in m_hshTabNameMap, so a name lookup gives a table ID and the ID gives
        /// the instance.
        /// </summary>
        internal int m_i32TableId;
        /// <summary>
        /// Count of columns added by GetMSysObjectRecord. GetTableRecord sizes its per-record value
        /// array with it and fills that array by walking m_hshAllColumns, so the two counts have to
        /// stay in step.
        /// </summary>
        internal int m_intColCnt;
        /// <summary>
        /// Incremented for each variable column (column ID 0x80 to 0xFF) attached to this table.
        /// </summary>
        internal int m_i32VarColCnt;
        /// <summary>
        /// Incremented for each tagged column (column ID 0x100 to 0xFFFF) that was added to
        /// m_hshTaggedColumns without a duplicate-key failure.
        /// </summary>
        internal int m_i32TagColCnt;
        /// <summary>
        /// Root page of this table's B+ tree, taken from field 4 of a type-1 catalog record.
        /// ReadTable traverses from it, and FindRecord searches from it when it is not using the
        /// prebuilt leaf index.
        /// </summary>
        internal int m_i32RootPgNo;
        /// <summary>
        /// Root page of the long-value tree, set from field 4 of a type-4 catalog record that
        /// carries this table's ID. GatherLongValueData and GatherLongValueDataArray search chunk
        /// keys starting from this root.
        /// </summary>
        internal int m_i32LongValueRoot;
        /// <summary>
        /// Every EdbColumn attached to the table, in the order their catalog records were read;
        /// GetTableRecord takes its decode order from the sorted m_arlColIdx instead.
        /// </summary>
        internal ArrayList m_arlColumns;
        /// <summary>
        /// Variable columns only, in catalog order; the order in which values are decoded comes
        /// from m_arlVarColIdx.
        /// </summary>
        internal ArrayList m_arlVarColumns;
        internal ArrayList m_arlColIdx;           //Store Column Ids to preserve order of columns
        internal ArrayList m_arlVarColIdx;        //Store Variable Column Ids to preserve order
        /// <summary>
        /// Column ID to EdbColumn for every column. GetTableRecord walks it through the sorted
        /// m_arlColIdx, so fixed IDs (below 0x80) are visited before variable and tagged ones, and
        /// fixed values can be read one after another.
        /// </summary>
        internal Hashtable m_hshAllColumns;
        /// <summary>
        /// Column ID to EdbColumn for variable columns. GetVariableColumnValues indexes it through
        /// m_arlVarColIdx, so the n-th length entry in a record is paired with the n-th smallest
        /// variable column ID.
        /// </summary>
        internal Hashtable m_hshVarColumns;
        /// <summary>
        /// Column ID to EdbColumn for tagged columns. GetTaggedColumnValues decodes only tags whose
        /// ID is found here and skips the bytes of any other tag.
        /// </summary>
        internal Hashtable m_hshTaggedColumns;
        internal Hashtable m_hshLongValLeafPages;
        /// <summary>
        /// Leaf page list handed to Init by ReadTable. The second FindRecord overload calls
        /// ReadTable only while this field is still null.
        /// </summary>
        internal ArrayList m_arlPages;
        /// <summary>
        /// Sender and subject supplied by the first FindRecord overload for the length of one
        /// lookup. CreatePublicObject copies them onto new Mail objects, and FindRecord clears the
        /// field in its finally block.
        /// </summary>
        internal MsgParam m_objParam;
        int m_intItemCount;
        /// <summary>
        /// Flag byte of the tagged value that GetTaggedColumnValues decoded most recently.
        /// GetColumnValue and GetLongValueRecordInBytes read it to decide whether an uncompressed
        /// long binary value is passed to DecompressWin2k3, so it only has meaning while the tag
        /// that set it is being processed.
        /// </summary>
        int m_iColumnFlagId;

        /// <summary>
        /// This contain all application varibles to be availble in any function directly
        /// </summary>
        public EdbEngine.ApplicationVariables m_appVariables;


        #endregion

        #region Constructor

        /// <summary>
        /// EdbTable Constructor
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal EdbTable(EdbEngine.ApplicationVariables p_appVariables)
        {
            // The column lists and hashes stay null here. GetMSysObjectRecord creates them
            // whenever it registers a table, and the decoding methods index them without null
            // checks.
            m_appVariables = p_appVariables;
            m_strTableName = null;
            m_strTemplateTabName = null;
            m_i32TableId = 0;
            m_intColCnt = 0;
            m_i32VarColCnt = 0;
            m_i32TagColCnt = 0;
            m_arlColumns = null;
            m_arlVarColumns = null;
            m_hshLongValLeafPages = (new Hashtable());
            m_arlPages = null;
            // Calls log4net's XmlConfigurator.Configure on every construction, so the logging
            // configuration is loaded again for each EdbTable instance created, including each
            // table found in the catalog.
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Stores the caller's ArrayList reference, not a copy, so when the caller later calls
        /// Clear on that list, m_arlPages is emptied as well. Returns true once the assignment has
        /// run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool Init(ArrayList p_objLeafPgLst)
        {
            bool bResult = false;
            try
            {
                m_arlPages = p_objLeafPgLst;
                bResult = true;
            }
            catch (Exception)
            {
            }
            return bResult;
        }
        #endregion

        #region Methods


        /// <summary>
        /// Turns one decoded record into an item object. The table name picks the kind. "Folders-"
        /// tables give folders and "Mailbox" gives mailboxes. "Body-" tables give messages or
        /// attachments depending on column "L3705". The tables "1-23", "1-24" and "1-A" give
        /// attachments. Any other table is matched to a folder through column "Q6748". Message
        /// records are further split by p_strType, the item class string. Results go either to
        /// static maps on the item classes or to locked maps in m_appVariables. Exceptions are
        /// logged and not rethrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CreatePublicObject(ref EdbTable p_objTable, ref System.Collections.Generic.Dictionary<string, ArrayList> p_dictColVal, ref string p_strType, EdbEngine.EdbMessageOffset p_edbMessageOffset)
        {
            bool bResult = false;
            EdbMailbox edbMailbox = null;
            EdbFolder edbFolder = null;
            EdbMessage edbGn2k14Message = null;
            EdbAttachment edbAttachment = null;
            EdbContact edbContact = null;
            EdbCalendar edbCalendar = null;
            EdbJounal edbJournal = null;
            EdbNote edbNote = null;
            EdbTask edbTask = null;
            TORTEZA.SysMessagingItems.Attachment newAttach = null;
            EmailItemWorker mailItemWorker = null;
            string strID = "";
            string strMimeBody = "";

            try
            {
                // A stop request returns before any object is built or filed.
                if (m_appVariables.isStopEventRaised)
                    return false;

                // strType starts as the full table name and is narrowed only for the two prefixed
                // families, so every other name is matched exactly; for example a table named
                // "Folders-12" is handled as "Folders".
                string strType = p_objTable.m_strTableName;
                if (p_objTable.m_strTableName.StartsWith("Folders-"))
                {
                    strType = "Folders";
                }
                else if (p_objTable.m_strTableName.StartsWith("Body-"))
                {
                    // Column values arrive as lists whose first element holds this table's own
                    // value. In a "Body-" table, a first value of "1" on 32768-byte pages routes
                    // to "2k10_Attach" and a value of "5" routes to "2k10_Attach_Embedded". Any
                    // other value, or a missing "L3705" column, is decoded as a message ("Msg").
                    if (p_dictColVal.ContainsKey("L3705"))
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 present");
                        ArrayList L3705 = (ArrayList)p_dictColVal["L3705"];
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 Value " + L3705[0]);
                        if (L3705[0] != null && L3705[0].ToString() == "1" && m_appVariables.m_intPageSize == 32768)
                        {
                            strType = "2k10_Attach";
                        }
                        else if (L3705[0] != null && L3705[0].ToString() == "5")
                        {
                            strType = "2k10_Attach_Embedded";
                        }
                        else
                        {
                            strType = "Msg";
                        }
                        EdbEngine.ObjectHolder.m_objLogFile.Info("key " + strType);
                    }
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 not present");
                        strType = "Msg";
                    }
                }
                EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 not present");
                EdbEngine.ObjectHolder.m_objLogFile.Info("key " + strType);
                // Only "Mailbox", "Folders", "Msg" and the attachment keys have their own cases;
                // any other table name falls to the folder-based default at the end of this
                // switch.
                switch (strType)
                {
                    case "Mailbox":
                        // Mailbox and folder rows are handed to SetFields on new objects, and
                        // EdbFolder is constructed with false as its first argument. This method
                        // does not store these objects in any map.
                        edbMailbox = new EdbMailbox(m_appVariables);
                        edbMailbox.SetFields(ref p_dictColVal);
                        break;
                    case "Folders":
                        edbFolder = new EdbFolder(false, m_appVariables);
                        edbFolder.SetFields(ref p_dictColVal);
                        break;
                    case "Msg":
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Inner key : " + p_strType);
                        // p_strType is the item class string passed down from GetTableRecord.
                        // Exact values are matched first. Any other value is tested in the default
                        // case by substring, in the order .Note, .StickyNote, .Task, .Journal,
                        // .Appointment, .Contact, with mail handling as the final fallback.
                        switch (p_strType)
                        {
                            case "IPM.Note":
                                mailItemWorker = new EmailItemWorker(m_appVariables);
                                mailItemWorker.m_objMail = new TORTEZA.SysMessagingItems.Mail();
                                mailItemWorker.m_edbMessageOffset = p_edbMessageOffset;
                                // m_objParam is only set while the first FindRecord overload runs,
                                // so sender and subject are copied from it only on that path.
                                // Embedded NUL characters in the subject are turned into spaces.
                                if (m_objParam != null)
                                {
                                    mailItemWorker.m_objMail.SenderEmailAddress = m_objParam.strFrom;
                                    mailItemWorker.m_objMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                }
                                // The first value of column "N67b0" becomes the item's ID and its
                                // map key; when that value is null the worker is not filed.
                                if (p_dictColVal != null && p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];

                                    if (objList[0] == null)
                                        break;

                                    strID = objList[0].ToString();
                                    mailItemWorker.m_messageID = strID;
                                    // SetMessageTableFields fills the Mail object from the column
                                    // values and returns the MIME body text through strMimeBody.
                                    mailItemWorker.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMimeBody, ref mailItemWorker.m_objMail);
                                    int intEntryCnt = 0;
                                    // The message map is shared, so it is read and written under
                                    // lock_hshMessageMap. An existing entry is read as an int.
                                    // When the ID is non-empty and that value is 0, which is also
                                    // the case when the ID is absent, the MIME body string is
                                    // stored. Otherwise the whole worker replaces the entry.
                                    lock (m_appVariables.lock_hshMessageMap)
                                    {
                                        if (m_appVariables.m_hshMessageMap.ContainsKey(strID))
                                        {
                                            intEntryCnt = (int)m_appVariables.m_hshMessageMap[strID];
                                        }

                                        if (strID != "" && intEntryCnt == 0)
                                        {

                                            m_appVariables.m_hshMessageMap[strID] = strMimeBody;
                                        }
                                        else
                                        {

                                            m_appVariables.m_hshMessageMap[strID] = mailItemWorker;
                                        }
                                    }
                                }

                                break;
                            case "IPM.Contact":
                                // Contacts use SetMessageTableFields_2010 on 32768-byte pages and
                                // SetMessageTableFields on every other size. The filled object
                                // goes into the static EdbContact.m_hshContactMap under its ID and
                                // replaces any earlier entry with that ID.
                                edbContact = new EdbContact(m_appVariables);
                                edbContact.m_edbMessageOffset = p_edbMessageOffset;
                                if (p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                    strID = objList[0].ToString();
                                    edbContact.m_messageID = strID;
                                    if (objList[0] == null)
                                        break;
                                    if (m_appVariables.m_intPageSize == 32768)
                                    {
                                        edbContact.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbContact.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    if (strID != "")
                                    {
                                        EdbContact.m_hshContactMap[strID] = edbContact;
                                    }
                                }
                                break;
                            case "IPM.Appointment":
                                // Calendar fields are read by a page-size specific method: 4096
                                // selects SetMessageTableFields_2003, 8192 selects
                                // SetMessageTableFields_2007, and every other size selects
                                // SetMessageTableFields_2010. Results go to
                                // EdbCalendar.m_hshCalendarMap, keyed by ID.
                                edbCalendar = new EdbCalendar(m_appVariables);
                                edbCalendar.m_edbMessageOffset = p_edbMessageOffset;
                                if (p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                    strID = objList[0].ToString();
                                    edbCalendar.m_messageID = strID;
                                    if (objList[0] == null)
                                        break;

                                    if (m_appVariables.m_intPageSize == 4096)
                                    {
                                        edbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else if (m_appVariables.m_intPageSize == 8192)
                                    {
                                        edbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }

                                    if (strID != "")
                                    {
                                        EdbCalendar.m_hshCalendarMap[strID] = edbCalendar;
                                    }
                                }
                                break;
                            case "IPM.Journal":
                                // Journals use SetMessageTableFields for 4096 and 8192-byte pages
                                // and SetMessageTableFields_2010 for all other sizes, then are
                                // stored in EdbJounal.m_hshJournalMap under a non-empty ID.
                                edbJournal = new EdbJounal(m_appVariables);
                                edbJournal.m_edbMessageOffset = p_edbMessageOffset;
                                if (p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                    strID = objList[0].ToString();

                                    if (objList[0] == null)
                                        break;

                                    if (m_appVariables.m_intPageSize == 4096 || m_appVariables.m_intPageSize == 8192)
                                    {
                                        edbJournal.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbJournal.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }


                                    if (strID != "")
                                    {
                                        EdbJounal.m_hshJournalMap[strID] = edbJournal;
                                    }
                                }
                                break;
                            case "IPM.Task":
                                // Tasks switch only on 32768-byte pages, which use
                                // SetMessageTableFields_2010; every other size uses
                                // SetMessageTableFields. The filled task then goes into
                                // EdbTask.m_hshTaskMap under its ID.
                                edbTask = new EdbTask(m_appVariables);
                                edbTask.m_edbMessageOffset = p_edbMessageOffset;
                                if (p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                    strID = objList[0].ToString();
                                    edbTask.m_messageID = strID;

                                    if (objList[0] == null)
                                        break;

                                    if (m_appVariables.m_intPageSize == 32768)
                                    {
                                        edbTask.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbTask.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }


                                    if (strID != "")
                                    {
                                        EdbTask.m_hshTaskMap[strID] = edbTask;
                                    }
                                }
                                break;
                            case "IPM.StickyNote":
                                // Sticky notes follow the same page-size rule as journals and are
                                // filed in EdbNote.f_hshNoteMap under a non-empty ID.
                                edbNote = new EdbNote(m_appVariables);
                                edbNote.m_edbMessageOffset = p_edbMessageOffset;
                                if (p_dictColVal.ContainsKey("N67b0"))
                                {
                                    ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                    strID = objList[0].ToString();
                                    edbNote.m_messageID = strID;

                                    if (objList[0] == null)
                                        break;

                                    if (m_appVariables.m_intPageSize == 4096 || m_appVariables.m_intPageSize == 8192)
                                    {
                                        edbNote.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbNote.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }


                                    if (strID != "")
                                    {
                                        EdbNote.f_hshNoteMap[strID] = edbNote;
                                    }
                                }
                                break;

                            default:
                                // Substring tests handle derived item classes. For example
                                // "IPM.Note.Custom" contains ".Note" and is built as mail.
                                // "IPM.StickyNote" does not contain ".Note", because the character
                                // before "Note" is 'y', so testing for mail first does not capture
                                // sticky notes.
                                if (p_strType.Contains(".Note"))
                                {
                                    mailItemWorker = new EmailItemWorker(m_appVariables);
                                    mailItemWorker.m_objMail = new TORTEZA.SysMessagingItems.Mail();
                                    mailItemWorker.m_edbMessageOffset = p_edbMessageOffset;
                                    if (m_objParam != null)
                                    {
                                        mailItemWorker.m_objMail.SenderEmailAddress = m_objParam.strFrom;
                                        mailItemWorker.m_objMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                    }
                                    if (p_dictColVal != null && p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];

                                        if (objList[0] == null)
                                            break;

                                        strID = objList[0].ToString();
                                        mailItemWorker.m_messageID = strID;
                                        mailItemWorker.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMimeBody, ref mailItemWorker.m_objMail);

                                        int intEntryCnt = 0;
                                        lock (m_appVariables.lock_hshMessageMap)
                                        {
                                            if (m_appVariables.m_hshMessageMap.ContainsKey(strID))
                                            {
                                                intEntryCnt = (int)m_appVariables.m_hshMessageMap[strID];
                                            }
                                            if (strID != "" && intEntryCnt == 0)
                                            {
                                                m_appVariables.m_hshMessageMap[strID] = strMimeBody;
                                            }
                                            else
                                            {
                                                m_appVariables.m_hshMessageMap[strID] = mailItemWorker;
                                            }
                                        }

                                    }
                                }
                                else if (p_strType.Contains(".StickyNote"))
                                {
                                    edbNote = new EdbNote(m_appVariables);
                                    edbNote.m_edbMessageOffset = p_edbMessageOffset;
                                    if (p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                        strID = objList[0].ToString();
                                        edbNote.m_messageID = strID;

                                        if (objList[0] == null)
                                            break;

                                        if (m_appVariables.m_intPageSize == 4096 || m_appVariables.m_intPageSize == 8192)
                                        {
                                            edbNote.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else
                                        {
                                            edbNote.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }


                                        if (strID != "")
                                        {
                                            EdbNote.f_hshNoteMap[strID] = edbNote;
                                        }
                                    }
                                }
                                else if (p_strType.Contains(".Task"))
                                {
                                    edbTask = new EdbTask(m_appVariables);
                                    edbTask.m_edbMessageOffset = p_edbMessageOffset;
                                    if (p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                        strID = objList[0].ToString();
                                        edbTask.m_messageID = strID;

                                        if (objList[0] == null)
                                            break;

                                        if (m_appVariables.m_intPageSize == 32768)
                                        {
                                            edbTask.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else
                                        {
                                            edbTask.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }


                                        if (strID != "")
                                        {
                                            EdbTask.m_hshTaskMap[strID] = edbTask;
                                        }
                                    }
                                }
                                else if (p_strType.Contains(".Journal"))
                                {
                                    // In this branch the journal fields are filled before the ID
                                    // column is checked, so a record without "N67b0" is still
                                    // decoded but is not stored in EdbJounal.m_hshJournalMap.
                                    edbJournal = new EdbJounal(m_appVariables);
                                    edbJournal.m_edbMessageOffset = p_edbMessageOffset;
                                    if (m_appVariables.m_intPageSize == 4096 || m_appVariables.m_intPageSize == 8192)
                                    {
                                        edbJournal.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        edbJournal.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    if (p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                        strID = objList[0].ToString();

                                        if (strID != "")
                                        {
                                            EdbJounal.m_hshJournalMap[strID] = edbJournal;
                                        }
                                    }
                                }
                                else if (p_strType.Contains(".Appointment"))
                                {
                                    edbCalendar = new EdbCalendar(m_appVariables);
                                    edbCalendar.m_edbMessageOffset = p_edbMessageOffset;
                                    if (p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                        strID = objList[0].ToString();
                                        edbCalendar.m_messageID = strID;
                                        if (objList[0] == null)
                                            break;

                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            edbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            edbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else
                                        {
                                            edbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }

                                        if (strID != "")
                                        {
                                            EdbCalendar.m_hshCalendarMap[strID] = edbCalendar;
                                        }
                                    }
                                }
                                else if (p_strType.Contains(".Contact"))
                                {
                                    edbContact = new EdbContact(m_appVariables);
                                    edbContact.m_edbMessageOffset = p_edbMessageOffset;
                                    if (p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];
                                        strID = objList[0].ToString();
                                        edbContact.m_messageID = strID;
                                        if (objList[0] == null)
                                            break;
                                        if (m_appVariables.m_intPageSize == 32768)
                                        {
                                            edbContact.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else
                                        {
                                            edbContact.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        if (strID != "")
                                        {
                                            EdbContact.m_hshContactMap[strID] = edbContact;
                                        }
                                    }
                                }
                                else
                                {
                                    // A class string that matches none of the tests is treated as
                                    // mail, with the same message-map handling as "IPM.Note".
                                    mailItemWorker = new EmailItemWorker(m_appVariables);
                                    mailItemWorker.m_objMail = new TORTEZA.SysMessagingItems.Mail();
                                    mailItemWorker.m_edbMessageOffset = p_edbMessageOffset;
                                    if (m_objParam != null)
                                    {
                                        mailItemWorker.m_objMail.SenderEmailAddress = m_objParam.strFrom;
                                        mailItemWorker.m_objMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                    }
                                    if (p_dictColVal != null && p_dictColVal.ContainsKey("N67b0"))
                                    {
                                        ArrayList objList = (ArrayList)p_dictColVal["N67b0"];

                                        if (objList[0] == null)
                                            break;

                                        strID = objList[0].ToString();
                                        mailItemWorker.m_messageID = strID;
                                        mailItemWorker.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMimeBody, ref mailItemWorker.m_objMail);

                                        int intEntryCnt = 0;
                                        lock (m_appVariables.lock_hshMessageMap)
                                        {
                                            if (m_appVariables.m_hshMessageMap.ContainsKey(strID))
                                            {
                                                intEntryCnt = (int)m_appVariables.m_hshMessageMap[strID];
                                            }
                                            if (strID != "" && intEntryCnt == 0)
                                            {
                                                m_appVariables.m_hshMessageMap[strID] = strMimeBody;
                                            }
                                            else
                                            {
                                                m_appVariables.m_hshMessageMap[strID] = mailItemWorker;
                                            }
                                        }

                                    }
                                }
                                break;
                        }
                        break;
                    // The "1-23", "1-24" and "1-A" attachment tables are decoded by SetFields,
                    // which returns the Attachment through its out parameter. The attachment is
                    // stored in m_hshAttachmentMap under lock_hshAttachmentMap, keyed by the first
                    // value of column "Q3f88".
                    case "1-23":
                        edbAttachment = new EdbAttachment(m_appVariables);
                        newAttach = new TORTEZA.SysMessagingItems.Attachment();
                        edbAttachment.SetFields(ref p_dictColVal, out newAttach);
                        if (p_dictColVal.ContainsKey("Q3f88"))
                        {
                            // A null list or a null first value leaves strID as the empty string
                            // it started with, so nothing is filed.
                            ArrayList objList = (ArrayList)p_dictColVal["Q3f88"];
                            if (objList != null && objList[0] != null)
                            {
                                strID = objList[0].ToString();
                            }
                            if (strID != "")
                            {
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    m_appVariables.m_hshAttachmentMap[strID] = newAttach;
                                }
                            }
                        }
                        break;
                    // "2k10_Attach" rows use SetFields_2010, which also receives this table, and
                    // are keyed by the first value of column "Q674a". An empty ID is logged and
                    // the attachment is not filed.
                    case "2k10_Attach":
                        edbAttachment = new EdbAttachment(m_appVariables);
                        newAttach = new TORTEZA.SysMessagingItems.Attachment();
                        edbAttachment.SetFields_2010(ref p_dictColVal, p_objTable, out newAttach);
                        if (p_dictColVal.ContainsKey("Q674a"))
                        {
                            ArrayList objList = (ArrayList)p_dictColVal["Q674a"];
                            if (objList == null || objList[0] == null)
                                break;

                            strID = objList[0].ToString();
                            if (strID != "")
                            {
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    m_appVariables.m_hshAttachmentMap[strID] = newAttach;
                                }
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Attachment added " + newAttach.FileName);
                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Q674a is empty");
                            }
                        }
                        break;
                    // Embedded attachments are decoded through SetFields_2010 but this case adds
                    // nothing to m_hshAttachmentMap.
                    case "2k10_Attach_Embedded":
                        edbAttachment = new EdbAttachment(m_appVariables);
                        newAttach = new TORTEZA.SysMessagingItems.Attachment();
                        newAttach.IsEmbeded = true;
                        edbAttachment.IsEmbedded = true;
                        edbAttachment.SetFields_2010(ref p_dictColVal, p_objTable, out newAttach);
                        break;
                    case "1-A":
                        edbAttachment = new EdbAttachment(m_appVariables);
                        newAttach = new TORTEZA.SysMessagingItems.Attachment();
                        edbAttachment.SetFields(ref p_dictColVal, out newAttach);
                        if (p_dictColVal.ContainsKey("Q3f88"))
                        {
                            ArrayList objList = (ArrayList)p_dictColVal["Q3f88"];

                            if (objList == null || objList[0] == null)
                                break;

                            strID = objList[0].ToString();

                            // For "1-A" rows nothing is filed when the ID is empty or while
                            // m_appVariables.m_isViewTablePopulation is set.
                            if (string.IsNullOrEmpty(strID) || m_appVariables.m_isViewTablePopulation)
                                break;
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                m_appVariables.m_hshAttachmentMap[strID] = newAttach;
                            }
                        }
                        break;
                    case "1-24":
                        edbAttachment = new EdbAttachment(m_appVariables);
                        newAttach = new TORTEZA.SysMessagingItems.Attachment();
                        edbAttachment.SetFields(ref p_dictColVal, out newAttach);
                        if (p_dictColVal.ContainsKey("Q3f88"))
                        {
                            ArrayList objList = (ArrayList)p_dictColVal["Q3f88"];
                            if (objList != null && objList[0] != null)
                            {
                                strID = objList[0].ToString();
                            }
                            if (strID != "")
                            {
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    m_appVariables.m_hshAttachmentMap[strID] = newAttach;
                                }
                            }
                        }
                        break;
                    // Records of any other table are placed by folder. The first value of column
                    // "Q6748" is a folder ID that must be present in FolderIdToMailboxMap;
                    // otherwise the record is ignored. During a public folder scan the folder
                    // comes from the first public folder set, and otherwise from the owning
                    // mailbox's MailBoxFolders.
                    default:
                        if (p_dictColVal.ContainsKey("Q6748"))
                        {
                            ArrayList objList = (ArrayList)p_dictColVal["Q6748"];
                            string strItemType = "";

                            // Checking objList.Count first keeps an empty value list from being
                            // indexed during the folder lookup.
                            if (objList.Count != 0 && m_appVariables.FolderIdToMailboxMap.Contains(objList[0]))
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    // Public folder scans look up the folder in PublicFolders of
                                    // the EDBPublicFolder stored under key 0, using the same
                                    // folder ID as the key.
                                    EDBPublicFolder objEDBPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                                    edbFolder = (EdbFolder)objEDBPublicFolder.PublicFolders[objList[0]];
                                }
                                else
                                {
                                    object objMailboxID = m_appVariables.FolderIdToMailboxMap[objList[0]];
                                    EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[objMailboxID];
                                    edbFolder = (EdbFolder)objEdbMailbox.MailBoxFolders[objList[0]];
                                }

                                // logCount is a per-folder counter that goes up for each record
                                // processed and only appears in this log line.
                                EdbEngine.ObjectHolder.m_objLogFile.Info("FolderName =" + edbFolder.strFolderName + ", count =" + edbFolder.logCount);
                                edbFolder.logCount++;

                                if (edbFolder.strContainerClass != null)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Container class : " + edbFolder.strContainerClass);

                                    // The folder's container class chooses the item type. Each
                                    // item adds itself to its global map through
                                    // AddItemToGlobalHash. Unknown classes, and folders whose
                                    // class is null, produce an EdbMessage.
                                    switch (edbFolder.strContainerClass)
                                    {
                                        case "IPF.Appointment":
                                            edbCalendar = new EdbCalendar(m_appVariables);
                                            if (m_appVariables.m_intPageSize == 4096)
                                            {
                                                // strItemType is an empty local string; several
                                                // calls in this switch receive it in place of the
                                                // table name.
                                                edbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref strItemType);
                                            }
                                            else if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                edbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                            }
                                            else
                                            {
                                                edbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                            }
                                            edbCalendar.AddItemToGlobalHash();
                                            break;
                                        case "IPF.Contact":
                                            edbContact = new EdbContact(m_appVariables);
                                            if (32768 == m_appVariables.m_intPageSize)
                                            {
                                                edbContact.SetMessageTableFields_2010(ref p_dictColVal, ref strItemType);
                                            }
                                            else
                                            {
                                                edbContact.SetMessageTableFields(ref p_dictColVal, ref strItemType);
                                            }
                                            edbContact.AddItemToGlobalHash();
                                            break;
                                        case "IPF.StickyNote":
                                            edbNote = new EdbNote(m_appVariables);
                                            edbNote.SetMessageTableFields(ref p_dictColVal, ref strItemType);
                                            edbNote.AddItemToGlobalHash();
                                            break;
                                        case "IPF.Note":
                                            // Mail in this branch is decoded with
                                            // EdbMessage.SetFields, not with the EmailItemWorker
                                            // path used for "Msg" records.
                                            edbGn2k14Message = new EdbMessage(m_appVariables);
                                            edbGn2k14Message.SetFields(ref p_dictColVal);
                                            edbGn2k14Message.AddItemToGlobalHash();
                                            break;
                                        case "IPF.Journal":
                                            edbJournal = new EdbJounal(m_appVariables);
                                            edbJournal.SetMessageTableFields(ref p_dictColVal, ref strItemType);
                                            edbJournal.AddItemToGlobalHash();
                                            break;
                                        case "IPF.Task":
                                            edbTask = new EdbTask(m_appVariables);
                                            edbTask.SetMessageTableFields(ref p_dictColVal, ref strItemType);
                                            edbTask.AddItemToGlobalHash();
                                            break;
                                        default:
                                            edbGn2k14Message = new EdbMessage(m_appVariables);
                                            edbGn2k14Message.SetFields(ref p_dictColVal);
                                            edbGn2k14Message.AddItemToGlobalHash();
                                            break;
                                    }
                                }
                                else
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Container class found null..");
                                    edbGn2k14Message = new EdbMessage(m_appVariables);
                                    edbGn2k14Message.SetFields(ref p_dictColVal);
                                    edbGn2k14Message.AddItemToGlobalHash();
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception objException)
            {
                // A failure while building the object is only logged, so GetTableRecord still
                // reports success for the record.
                EdbEngine.ObjectHolder.m_objLogFile.Error(objException.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objException.StackTrace);
            }
            return bResult;
        }
        #region Items Recovery Delegate
        /// <summary>
        /// Function to delegate the Message parsing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void delegateCallToSpecificEdbType(string p_attachmentID, TORTEZA.SysMessagingItems.Attachment p_attachment, EdbEngine.EdbMessageOffset p_edbMessageOffset, EdbEngine.PublicFolderParams p_publicFolderParams)
        {
        }

        #endregion

        #region Scanning Message

        /// <summary>
        /// This function scans a tag and returns the record offset, size and value flag
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ScanPageTag(ref byte[] f_btTag, out short f_i16RecOff, out short f_i16ValFlg, out short f_i16Size, int p_intPageSize)
        {
            // Decodes a 4-byte entry of the page's tag array. On 16384 and 32768-byte pages the
            // offset and size each take 15 bits and the flag output stays 0; the callers read the
            // flag from the record's first word for those sizes. On smaller pages the top 3 bits
            // of byte 3 are the flag and the offset takes the low 13 bits.
            bool fresult = false;
            f_i16RecOff = 0;
            f_i16ValFlg = 0;
            f_i16Size = 0;
            try
            {
                if (p_intPageSize == 32768 || p_intPageSize == 16384)
                {
                    // Example on a large page with tag bytes {0x10, 0x00, 0x34, 0x21}: offset =
                    // (0x21 & 0x7F) << 8 | 0x34 = 0x2134, and size = (0x00 & 0x7F) << 8 | 0x10 =
                    // 16.
                    f_i16RecOff = (short)(f_btTag[3] & 0x7F);
                    f_i16RecOff = (short)(f_i16RecOff << 8);
                    f_i16RecOff = (short)(f_i16RecOff | f_btTag[2]);
                    // Tag Size
                    f_i16Size = (short)(f_btTag[1] & 0x7F);
                    f_i16Size = (short)(f_i16Size << 8);
                    f_i16Size = (short)(f_i16Size | f_btTag[0]);

                    fresult = true;
                }
                else
                {
                    // Record Offset
                    f_i16RecOff = (short)(f_btTag[3] & 0x1F);
                    // The same bytes on a small page give offset = (0x21 & 0x1F) << 8 | 0x34 =
                    // 0x134 (308), flag = (0x21 & 0xE0) >> 5 = 1, and size = 0x0010 = 16.
                    f_i16RecOff = (short)(f_i16RecOff << 8);
                    f_i16RecOff = (short)(f_i16RecOff | f_btTag[2]);
                    // Value Flag
                    f_i16ValFlg = (short)(f_btTag[3] & 0xE0);
                    f_i16ValFlg = (short)(f_i16ValFlg >> 5);		//shift by 5 times to right
                    // Tag Size
                    f_i16Size = f_btTag[1];
                    f_i16Size = (short)(f_i16Size << 8);
                    f_i16Size = (short)(f_i16Size | f_btTag[0]);

                    fresult = true;
                }
            }
            catch (Exception)
            {
            }

            // Returns false when indexing the array throws, for example when ReadBytes returned
            // fewer than 4 bytes near the end of the stream; callers then skip that tag.
            return fresult;
        }

        /// <summary>
        /// This function reads the leaf pages of the particular table and extracts message information from the pages.
        /// </summary>
        /// <param name="p_objLeafPgLst"></param>
        /// <returns>bool</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ReadLeafPagesForTable(ref ArrayList p_objLeafPgLst)
        {
            // Decodes every record on each page in p_objLeafPgLst. Tags sit at the end of the page
            // body, 4 bytes each, with tag n at m_intPgBodySize - 4*(n+1). Starting at offset 8
            // with record 1 skips tag 0, which the key searches treat as the page's common key.
            // "MSysObjects" records go to GetMSysObjectRecord and all other records to
            // GetTableRecord. A failure on one record or page is logged and the walk moves on.
            bool bRead = false;
            string strType = null;
            m_intItemCount = 0;
            Stream objStream;
            BinaryReader objBinRead;
            byte[] pgTag;
            byte[] tmpArray;
            EdbPage strtPage = new EdbPage();
            int idx;

            try
            {
                foreach (object objEdbPgNo in p_objLeafPgLst)
                {
                    objStream = null;
                    objBinRead = null;
                    pgTag = null;
                    tmpArray = null;
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    try
                    {
                        // Each list entry is a boxed page number, and EdbHelper.GetEdbPageInstance
                        // loads that page's header and body.
                        idx = (int)objEdbPgNo;
                        strtPage = EdbHelper.GetEdbPageInstance(idx, m_appVariables);
                        // Pages that report more than 1000 tags are skipped without decoding any
                        // record.
                        if (strtPage.m_pgHead.TagMicFree > 1000)
                        {
                            continue;
                        }
                        int i32PgOff = 8;
                        int intRecNo = 1;
                        short F_i16RecOff = 0;
                        short F_i16Size = 0;
                        short F_i16ValFlg = 0;

                        pgTag = new byte[4];
                        tmpArray = strtPage.pageBody;
                        objStream = new MemoryStream(tmpArray);
                        objBinRead = new BinaryReader(objStream);

                        // TagMicFree is used as the number of tags on the page; for example a page
                        // with TagMicFree 4 has records 1, 2 and 3 read from body offsets size-8,
                        // size-12 and size-16.
                        while (intRecNo < strtPage.m_pgHead.TagMicFree)
                        {
                            try
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                objBinRead.BaseStream.Seek((m_appVariables.m_intPgBodySize - i32PgOff), SeekOrigin.Begin);
                                pgTag = objBinRead.ReadBytes(4);

                                // Tags whose offset is not below the page size are ignored rather
                                // than decoded.
                                if (ScanPageTag(ref pgTag, out F_i16RecOff, out F_i16ValFlg, out F_i16Size, m_appVariables.m_intPageSize) && F_i16RecOff < m_appVariables.m_intPageSize)
                                {
                                    if (m_strTableName == "MSysObjects")
                                    {
                                        GetMSysObjectRecord(ref strtPage, F_i16RecOff, F_i16Size, F_i16ValFlg);
                                    }
                                    else
                                    {
                                        GetTableRecord(ref strtPage, ref F_i16RecOff, ref F_i16ValFlg, ref F_i16Size, ref strType, idx);
                                    }
                                }
                            }
                            catch (Exception objErrEDBGetRec)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info(objErrEDBGetRec.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Info(objErrEDBGetRec.StackTrace.ToString());
                                EdbEngine.ObjectHolder.m_objLogFile.Info("REC_COUNT " + strtPage.m_pgHead.TagMicFree);
                                EdbEngine.ObjectHolder.m_objLogFile.Info("REC_NO " + i32PgOff);
                            }
                            // The tag offset and record counter advance even after a caught error,
                            // so one bad record does not stop the rest of the page.
                            i32PgOff += 4;
                            intRecNo++;
                        }
                    }
                    catch (Exception objErr)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());

                        continue;
                    }
                    finally
                    {
                        pgTag = null;
                        tmpArray = null;
                        if (objStream != null)
                        {
                            objStream.Close();
                            objStream = null;
                        }
                        if (objBinRead != null)
                        {
                            objBinRead.Close();
                            objBinRead = null;
                        }
                        strtPage.pageBody = null;
                    }
                }

                // Returns true even when individual pages failed; it returns false only when the
                // outer loop itself throws, for example on a null page list.
                bRead = true;
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.StackTrace);
            }

            return bRead;
        }

        /// <summary>
        /// This function returns the message from the offset
        /// </summary>
        /// <param name="p_edbMsgOffset"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset)
        {
            // Decodes again a record whose page number, offset, flag, size and item class were
            // saved in an EdbMessageOffset, as built at the end of GetTableRecord. The page is
            // loaded again, and GetTableRecord repeats the full decode and the call to
            // CreatePublicObject for that record.
            bool bResult = false;
            try
            {
                EdbPage objEdbPg = EdbHelper.GetEdbPageInstance(p_edbMsgOffset.m_PageNo, m_appVariables);

                if (GetTableRecord(ref objEdbPg, ref p_edbMsgOffset.m_recOffset, ref p_edbMsgOffset.m_valFlag, ref p_edbMsgOffset.m_recSize, ref p_edbMsgOffset.m_MessageType, p_edbMsgOffset.m_PageNo))
                    bResult = true;
                else
                    bResult = false;
            }
            catch (Exception objexp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objexp.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objexp.StackTrace);
            }
            return bResult;
        }

        /// <summary>
        /// This function collects the leaf pages of the table and optionally reads them
        /// </summary>
        /// <param name="p_blIsDeepRead"></param> 
        /// <returns>bool</returns> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ReadTable(bool p_blIsDeepRead)
        {
            // Collects this table's leaf pages from m_i32RootPgNo with B_PlusTree.TraverseBTree
            // and stores them through Init. When p_blIsDeepRead is true it also decodes every
            // record on those pages. A stop request before or after the traversal returns false.
            bool bResult = false;
            B_PlusTree objTree = null;
            ArrayList arlPageList = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return false;
                }

                objTree = new B_PlusTree(m_appVariables);
                m_intItemCount = 0;
                // Tables named "Msg", "1-23", "1-24" or "1-A", and names starting with "Body-",
                // are not traversed; Init receives null for them.
                if (m_strTableName != "Msg" && m_strTableName != "1-23" && m_strTableName != "1-24" && m_strTableName != "1-A" && !m_strTableName.StartsWith("Body-"))
                {
                    arlPageList = objTree.TraverseBTree(m_i32RootPgNo);
                }
                Init(arlPageList);
                if (m_appVariables.isStopEventRaised)
                {
                    return false;
                }

                if (p_blIsDeepRead)
                {
                    ReadLeafPagesForTable(ref arlPageList);
                }

                bResult = true;
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.StackTrace);
            }
            finally
            {
                // arlPageList is the same instance Init placed in m_arlPages, so clearing it here
                // leaves m_arlPages as an empty, non-null list after a traversal.
                if (arlPageList != null)
                {
                    arlPageList.Clear();
                    arlPageList = null;
                }
            }
            return bResult;
        }

        #endregion

        #region Tag Evaluation

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPageTagFlag(ref ushort p_ui16Tag)
        {
            // Returns the top 3 bits of a 16-bit word, which is the record flag on 16384 and
            // 32768-byte pages. Example: 0x4012 & 0xE000 = 0x4000, shifted right by 13, gives 2,
            // while 0x8012 gives 4.
            ushort i32Flag = 0;
            try
            {
                i32Flag = (ushort)(p_ui16Tag & 0xE000);
                i32Flag = (ushort)(i32Flag >> 13);
            }
            catch (Exception)
            {
            }
            return i32Flag;
        }

        /// <summary>
        /// This function reads the record from the specified offset of the page belonging to System Table (MSysObject)
        /// </summary>
        /// <param name="p_strtPage"></param>
        /// <param name="p_intRecOffset"></param>
        /// <param name="p_intSize"></param>
        /// <param name="p_i16TagFlg"></param>
        /// <returns>bool</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetMSysObjectRecord(ref EdbPage p_strtPage, int p_intRecOffset, int p_intSize, short p_i16TagFlg)
        {
            // Parses one catalog record and updates the shared table registry. The record type in
            // fixed field 2 decides the effect. Type 1 registers or refreshes a table with its
            // root page, name and template name. Type 2 builds an EdbColumn from fields 3 to 7
            // plus its name and default value, and attaches it to the table given by field 1. Type
            // 4 sets a table's long-value root. Returns true when parsing ends without an
            // exception.
            bool bResult = false;
            EdbTable objTable = null;
            EdbColumn objColumn = null;
            byte[] tmparray = p_strtPage.pageBody;		//contains whole page data
            byte[] btRec = null;		//contains Record
            int intOffset = 0;
            short i16ColCount = 0;
            System.IO.Stream objMemStream = new MemoryStream(tmparray);
            System.IO.BinaryReader objBinRead = new BinaryReader(objMemStream);
            string strEdbRec = null;
            short i16FixedSize = 0;
            byte btVarCnt = 0;
            byte btVarOffset = 0;
            short i16VarOffset = 0;
            string[] strArray = null;
            ushort[] iArray = null;
            int i32Val = 0;
            short i16Val = 0;
            int i32Tabid = 0;
            int i32RootPgNo = 0;
            int i32RelationID = 0;
            int i32RelationOffset1 = 0;
            int i32RelationOffset2 = 0;
            byte btFixed1 = 0;
            short btFixed2 = 0;
            int i32Key = 0;
            try
            {
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);

                // On 16384 and 32768-byte pages the tag carries no flag, so the flag is taken from
                // the top 3 bits of the record's first word. The position then moves back 2 bytes
                // because that word is still read next as a length field.
                if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)

                {
                    UInt16 ui16TagFlag = objBinRead.ReadUInt16();

                    p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFlag);
                    objBinRead.BaseStream.Position -= 2;
                }

                // Records with flag bit 2 are not decoded; the reader is closed and false is
                // returned.
                if (((short)(p_i16TagFlg & 2)) == 2)
                {
                    objBinRead.Close();
                    return bResult;
                }
                // Flag bit 4 means a 2-byte common-prefix length comes before the key length, so
                // that word is skipped here and counted later in intOffset.
                if (((short)(p_i16TagFlg & 4)) == 4)
                    objBinRead.ReadInt16();

                // The low 13 bits give the length of the key bytes, which are skipped. The data
                // after the key starts with two count bytes and a 2-byte offset to the
                // variable-length section.
                i16FixedSize = objBinRead.ReadInt16();
                i16FixedSize &= 0x1FFF;
                objBinRead.ReadBytes((int)i16FixedSize);
                btVarCnt = objBinRead.ReadByte();
                btVarOffset = objBinRead.ReadByte();
                // btVarCnt is used as the highest fixed field present and btVarOffset as the
                // highest variable column ID, so the number of variable columns is btVarOffset + 1
                // - 128; for example 0x82 (130) gives 3.
                i16ColCount = (short)(btVarOffset + 1 - 128);
                i16VarOffset = objBinRead.ReadInt16();
                // intOffset is where the two count bytes start, relative to the record: 2 bytes of
                // key length plus the key, or 4 bytes when the prefix length is also present. The
                // variable-section offset is measured from this point.
                if (((short)(p_i16TagFlg & 4)) == 4)
                    intOffset = 4 + i16FixedSize;
                else
                    intOffset = 2 + i16FixedSize;
                int intField = 1;
                // Fixed fields are read in order, so a record with btVarCnt = 7 reads fields 1 to
                // 7 and skips 8 to 10. Field 1 is the owning table ID and field 2 the record type;
                // the meaning of later fields depends on that type.
                for (; intField <= btVarCnt; intField++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    switch (intField)
                    {
                        case 1:
                            // Field 1 stays in i32Val for the rest of the method and names the
                            // table the record belongs to, whatever its type.
                            i32Val = objBinRead.ReadInt32();
                            strEdbRec = i32Val + ",";
                            break;
                        case 2:
                            i16Val = objBinRead.ReadInt16();
                            strEdbRec += i16Val + ",";
                            // A type-1 record registers the table under its ID with empty column
                            // collections, or reuses the instance that an earlier column or
                            // long-value record already created for that ID.
                            if (i16Val == 1)
                            {
                                if (!(m_appVariables.m_hshEDBTable.Contains(i32Val)))
                                {
                                    objTable = new EdbTable(m_appVariables);
                                    objTable.m_i32TableId = i32Val;
                                    objTable.m_arlVarColIdx = new ArrayList();
                                    objTable.m_arlColIdx = new ArrayList();
                                    objTable.m_arlColumns = new ArrayList();
                                    objTable.m_arlVarColumns = new ArrayList();
                                    objTable.m_hshAllColumns = new Hashtable();
                                    objTable.m_hshVarColumns = new Hashtable();
                                    objTable.m_hshTaggedColumns = new Hashtable();
                                    m_appVariables.m_hshEDBTable.Add(objTable.m_i32TableId, objTable);
                                }
                                else
                                {
                                    objTable = (EdbTable)m_appVariables.m_hshEDBTable[i32Val];
                                    objTable.m_i32TableId = i32Val;
                                }
                            }
                            else if (i16Val == 2)
                            {
                                // A type-2 record describes a column. The EdbColumn is filled from
                                // the following fields and attached to its table after the
                                // variable strings are read.
                                objColumn = new EdbColumn();
                            }
                            break;
                        case 3:
                            // For columns, field 3 is the column ID, which later selects fixed,
                            // variable or tagged handling and becomes the key in the table's
                            // hashes.
                            i32Key = objBinRead.ReadInt32();
                            strEdbRec += i32Key + ",";
                            if (i16Val == 2)
                                objColumn.m_i32ColOrder = i32Key;
                            break;
                        case 4:
                            i32RootPgNo = objBinRead.ReadInt32();
                            strEdbRec += i32RootPgNo + ",";
                            if (i16Val == 1)
                                objTable.m_i32RootPgNo = i32RootPgNo;
                            else if (i16Val == 2)
                            {
                                // For columns, field 4 is the type ID, stored both as a number and
                                // as the JET_coltyp name from GetDatatype. Field 5 becomes the
                                // column length, field 6 the flag value and field 7 the locale.
                                objColumn.m_strColType = GetDatatype(i32RootPgNo);
                                objColumn.m_intTypeId = i32RootPgNo;
                            }
                            break;
                        case 5:
                            i32RelationID = objBinRead.ReadInt32();
                            strEdbRec += i32RelationID + ",";
                            if (i16Val == 2)
                                objColumn.m_i32Length = i32RelationID;
                            break;
                        case 6:
                            i32RelationOffset1 = objBinRead.ReadInt32();
                            strEdbRec += i32RelationOffset1 + ",";
                            if (i16Val == 2)
                                objColumn.m_i32Flag = i32RelationOffset1;
                            break;
                        case 7:
                            i32RelationOffset2 = objBinRead.ReadInt32();
                            strEdbRec += i32RelationOffset2 + ",";
                            if (i16Val == 2)
                                objColumn.m_intLocale = i32RelationOffset2;
                            break;
                        case 8:
                            // Fields 8 to 10 are read only to move the position on; their values
                            // go into the trace string and are not stored.
                            btFixed1 = objBinRead.ReadByte();
                            strEdbRec += btFixed1 + ",";
                            break;
                        case 9:
                            btFixed2 = objBinRead.ReadInt16();
                            strEdbRec += btFixed2 + ",";
                            break;
                        case 10:
                            i32Tabid = objBinRead.ReadInt32();
                            strEdbRec += i32Tabid + ",";
                            break;
                        default:
                            break;
                    }
                }

                //add an extra ',' for each missing fixed field
                while (intField <= 10)
                {
                    // Pads the comma-separated trace string so it always holds ten fixed-field
                    // slots.
                    strEdbRec += ",";
                    intField++;
                }
                // Variable lengths are stored as cumulative end offsets. Example with three
                // columns whose entries are 10, 0x800A and 24: column 0 gets 10 bytes, column 1
                // has the high bit set so its length stays 0, and column 2 gets 24 - 10 = 14.
                strArray = new string[i16ColCount];
                iArray = new ushort[i16ColCount];
                // Moves to the variable-section offset table at the record offset in the page plus
                // intOffset plus the stored offset, because this reader works on the whole page.
                objBinRead.BaseStream.Seek(p_intRecOffset + intOffset + i16VarOffset, SeekOrigin.Begin);
                ushort i16TmpLen = 0;
                ushort i16DataLen = 0;
                //Reads out the length of the variable size columns and maintain a seperate array
                for (int i = 0; i < i16ColCount; i++)
                {

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    i16TmpLen = objBinRead.ReadUInt16();
                    if ((ushort)(i16TmpLen & 0x8000) != 0x8000)
                    {
                        if (i != 0)
                        {
                            iArray[i] = (ushort)(i16TmpLen - i16DataLen);
                        }
                        else
                        {
                            iArray[i] = i16TmpLen;
                        }
                        i16DataLen = i16TmpLen;
                    }
                }
                // ASCII decoding turns any byte above 0x7F into '?', so catalog names are expected
                // to be plain ASCII.
                ASCIIEncoding objA = new ASCIIEncoding();
                UnicodeEncoding objU = new UnicodeEncoding();

                for (int j = 0; j < i16ColCount; j++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Values follow the offset table back to back. A null column reads 0 bytes and
                    // ends up as an empty string.
                    btRec = objBinRead.ReadBytes(iArray[j]);

                    // The fourth variable column of a column record, its default value, is decoded
                    // as UTF-16; every other catalog string is decoded as ASCII.
                    if (((int)i16Val == 2) && (j == 3))
                    {
                        strArray[j] = objU.GetString(btRec);
                    }
                    else
                    {
                        strArray[j] = objA.GetString(btRec);
                    }
                }
                strEdbRec += strArray[0];
                // A table record's first string is its name. When three or more variable columns
                // exist, the third is the template table name. If a name repeats, the name-to-ID
                // entry is overwritten.
                if (i16Val == 1)
                {
                    objTable.m_strTableName = strArray[0];
                    if (i16ColCount >= 3)
                        objTable.m_strTemplateTabName = strArray[2];

                    m_appVariables.m_hshTabNameMap[objTable.m_strTableName] = objTable.m_i32TableId;
                }
                else if (i16Val == 2)
                {
                    objColumn.m_strColName = strArray[0];
                    if (i16ColCount >= 4)
                        objColumn.m_strDefualt = strArray[3];

                    // The column ID range decides storage: 0x100 to 0xFFFF is tagged, 0x80 to 0xFF
                    // is variable, and anything lower is fixed. For example 0x85 is variable and
                    // 0x102 is tagged.
                    if (i32Key >= 0x0100 && i32Key <= 0xFFFF)
                        objColumn.m_blIsTagged = true;
                    else if (i32Key >= 0x0080 && i32Key <= 0x00FF)
                        objColumn.m_blIsVariable = true;
                    bool blExit = false;
                    // Runs at most twice. When the owning table is not registered yet, it is
                    // created with empty collections and the next pass attaches the column.
                    while (!blExit)
                    {
                        if (m_appVariables.m_hshEDBTable.Contains(i32Val))
                        {
                            objTable = (EdbTable)m_appVariables.m_hshEDBTable[i32Val];
                            if (!objTable.m_arlColIdx.Contains(i32Key))
                            {
                                objTable.m_arlColIdx.Add(i32Key);
                                // Sorting after each insert keeps m_arlColIdx ascending, which
                                // GetTableRecord relies on to read fixed columns in ID order.
                                objTable.m_arlColIdx.Sort();
                            }

                            objTable.m_arlColumns.Add(objColumn);
                            // m_hshAllColumns keeps one object per column ID, the last one stored,
                            // while m_arlColumns gains an entry on every call.
                            objTable.m_hshAllColumns[i32Key] = objColumn;

                            if (objColumn.m_blIsVariable)
                            {
                                try
                                {
                                    objTable.m_arlVarColumns.Add(objColumn);
                                    objTable.m_hshVarColumns[i32Key] = objColumn;

                                    if (!objTable.m_arlVarColIdx.Contains(i32Key))
                                    {
                                        objTable.m_arlVarColIdx.Add(i32Key);
                                        // Ascending variable IDs line up with the order of the
                                        // length entries in a record's variable section.
                                        objTable.m_arlVarColIdx.Sort();
                                    }

                                    objTable.m_i32VarColCnt += 1;
                                }
                                catch (Exception objException)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.StackTrace);

                                }
                            }
                            else if (objColumn.m_blIsTagged)
                            {
                                try
                                {
                                    // A duplicate tagged ID makes Hashtable.Add throw. The method
                                    // then returns false without updating m_i32TagColCnt or
                                    // m_intColCnt.
                                    objTable.m_hshTaggedColumns.Add(i32Key, objColumn);
                                }
                                catch
                                {
                                    return bResult;
                                }
                                objTable.m_i32TagColCnt += 1;
                            }
                            objTable.m_intColCnt += 1;
                            blExit = true;
                        }
                        else
                        {
                            objTable = new EdbTable(m_appVariables);
                            objTable.m_i32TableId = i32Val;
                            objTable.m_arlColumns = new ArrayList();
                            objTable.m_arlVarColumns = new ArrayList();
                            objTable.m_arlColIdx = new ArrayList();
                            objTable.m_arlVarColIdx = new ArrayList();
                            objTable.m_hshTaggedColumns = new Hashtable();
                            objTable.m_hshAllColumns = new Hashtable();
                            objTable.m_hshVarColumns = new Hashtable();
                            m_appVariables.m_hshEDBTable.Add(objTable.m_i32TableId, objTable);
                        }
                    }
                }
                else if (i16Val == 4)
                {
                    bool blExit = false;
                    // Long-value records set m_i32LongValueRoot on the table with the same ID, and
                    // create that table entry first when it does not exist yet.
                    while (!blExit)
                    {
                        if (m_appVariables.m_hshEDBTable.Contains(i32Val))
                        {
                            objTable = (EdbTable)m_appVariables.m_hshEDBTable[i32Val];
                            objTable.m_i32LongValueRoot = i32RootPgNo;
                            blExit = true;
                        }
                        else
                        {
                            objTable = new EdbTable(m_appVariables);
                            objTable.m_i32TableId = i32Val;
                            objTable.m_arlColumns = new ArrayList();
                            objTable.m_arlVarColumns = new ArrayList();
                            objTable.m_arlColIdx = new ArrayList();
                            objTable.m_arlVarColIdx = new ArrayList();
                            objTable.m_hshTaggedColumns = new Hashtable();
                            objTable.m_hshAllColumns = new Hashtable();
                            objTable.m_hshVarColumns = new Hashtable();
                            m_appVariables.m_hshEDBTable.Add(objTable.m_i32TableId, objTable);
                        }
                    }
                }
                // Any exception, such as one caused by a truncated record, is swallowed and false
                // is returned; the finally block closes the reader and the stream.
                bResult = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                if (objMemStream != null)
                {
                    objMemStream.Close();
                    objMemStream = null;
                }
                tmparray = null;
                btRec = null;
            }
            return bResult;
        }

        /// <summary>
        /// This function returns the column type name for the type id
        /// </summary>
        /// <param name="p_i32TypeId"></param>
        /// <returns>string</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetDatatype(int p_i32TypeId)
        {
            // Maps a stored column type ID to the JET_coltyp name used as the switch key in
            // GetTableRecord, GetVariableColumnValues and GetColumnValue; for example 10 gives
            // "JET_coltypText". IDs outside 0 to 17 give an empty string, which matches none of
            // the named cases in those switches.
            int i32TypeId = p_i32TypeId;
            switch (i32TypeId)
            {
                case 0:
                    return "JET_coltypNil";
                case 1: return "JET_coltypBit";
                case 2: return "JET_coltypUnsignedByte";
                case 3: return "JET_coltypShort";
                case 4: return "JET_coltypLong";
                case 5: return "JET_coltypCurrency";
                case 6: return "JET_coltypIEEESingle";
                case 7: return "JET_coltypIEEEDouble";
                case 8: return "JET_coltypDateTime";
                case 9: return "JET_coltypBinary";
                case 10: return "JET_coltypText";
                case 11: return "JET_coltypLongBinary";
                case 12: return "JET_coltypLongText";
                case 13: return "JET_coltypSLV";
                case 14: return "JET_coltypUnsignedLong";
                case 15: return "JET_coltypLongLong";
                case 16: return "JET_coltypGUID";
                case 17: return "JET_coltypUnsignedShort";
                default: return "";
            }
        }

        #endregion

        /// <summary>
        /// This function reads the record from the specified offset of the page belonging to respective Edb File Table
        /// </summary>
        /// <param name="objEdbPg"></param>
        /// <param name="p_intRecOffset"></param>
        /// <param name="p_i16TagFlg"></param>
        /// <param name="p_i16Size"></param>
        /// <param name="p_strType"></param>
        /// <param name="p_pgNo"></param>
        /// <returns>bool</returns> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetTableRecord(ref EdbPage objEdbPg, ref short p_intRecOffset, ref short p_i16TagFlg, ref short p_i16Size, ref string p_strType, int p_pgNo)
        {
            // Decodes one record of this table into a dictionary from column name to a list of
            // values. It then passes that dictionary, together with an EdbMessageOffset saying
            // where the record lives, to CreatePublicObject. Returns true once CreatePublicObject
            // has been reached. Returns false for an unknown template, for records with flag bit
            // 2, and after exceptions.
            bool bResult = false;
            EdbColumn objColumn = null;
            byte[] tmpArray = null;	//contains Record

            int intOffset = 0;
            int DDHOffset = 0;
            UInt16 i16ColCount = 0;
            System.IO.Stream objMemStream = new MemoryStream(objEdbPg.pageBody);
            System.IO.Stream objMem = null;
            System.IO.BinaryReader objBinRead = new BinaryReader(objMemStream);

            BinaryReader objMemBinRead = null;

            string strEdbRec = null;
            string[] strVarColVal = null;//contains all the variable size columns
            string[] strEdbCols = null;//contains all the columns
            Hashtable hashTagColVal = null;//contains all the tagged columns
            Hashtable hashOrgTable = null;//contains all the tagged columns

            long lTmpOffset = 0;
            EdbTable objTable = null;
            EdbTable objOrgTable = null;
            Dictionary<string, ArrayList> dictColVal = new Dictionary<string, ArrayList>();
            short i16FixedSize = 0;
            byte btVarCnt = 0;
            byte btVarOffset = 0;
            UInt16 u16VarOffset = 0;
            try
            {
                // objTable stays this table, while objOrgTable supplies the column layout and is
                // switched to the template table when m_strTemplateTabName is set.
                objOrgTable = objTable = this;
                if (m_strTemplateTabName != null)
                {
                    // A template name that was never registered makes the record impossible to
                    // decode, so false is returned before any bytes are read.
                    if (!m_appVariables.m_hshTabNameMap.Contains(m_strTemplateTabName))
                    {
                        return bResult;
                    }
                    hashOrgTable = new Hashtable();
                    // The template's EdbTable is found name to ID to instance, through the same
                    // two maps that FindRecord uses.
                    int i32OriginalTableID = (int)m_appVariables.m_hshTabNameMap[m_strTemplateTabName];
                    objOrgTable = (EdbTable)m_appVariables.m_hshEDBTable[i32OriginalTableID];
                }
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                // p_i16Size bytes starting at the record offset are copied out, and every later
                // read works on that copy, so all positions below are relative to the record
                // start.
                tmpArray = objBinRead.ReadBytes(p_i16Size);
                objMem = new MemoryStream(tmpArray);
                objMemBinRead = new BinaryReader(objMem);
                // Same flag recovery as in GetMSysObjectRecord. The recovered flag also flows back
                // to the caller through the ref parameter and into the saved EdbMessageOffset.
                if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)
                {
                    UInt16 ui16TagFlag = objMemBinRead.ReadUInt16();

                    p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFlag);
                    objMemBinRead.BaseStream.Position -= 2;
                }
                if (((short)(p_i16TagFlg & 2)) == 2)
                {
                    objMemBinRead.Close();
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Defunct record");
                    return bResult;
                }
                if (((short)(p_i16TagFlg & 4)) == 4)
                    objMemBinRead.ReadInt16();

                // The key length sits in the low 13 bits; the key bytes are skipped because the
                // column data follows them.
                i16FixedSize = objMemBinRead.ReadInt16();
                i16FixedSize &= 0x1FFF;
                if (i16FixedSize < 0)
                {
                    throw new EdbException(0xE0000004, "Invalid key-size value in record");
                }
                objMemBinRead.ReadBytes((int)i16FixedSize);
                btVarCnt = objMemBinRead.ReadByte();
                btVarOffset = objMemBinRead.ReadByte();
                // Same layout as catalog records: btVarCnt bounds the fixed columns present, and
                // btVarOffset + 1 - 128 gives the number of variable columns, so 0x7F gives none.
                i16ColCount = (ushort)(btVarOffset + 1 - 128);
                u16VarOffset = objMemBinRead.ReadUInt16();
                // DDHOffset is the record-relative start of the two count bytes, and the
                // variable-offset word is measured from there.
                if (((short)(p_i16TagFlg & 4)) == 4)
                    DDHOffset = 4 + i16FixedSize;
                else
                    DDHOffset = 2 + i16FixedSize;
                // lTmpOffset marks the first fixed-column byte, just after the variable-offset
                // word. The column loop seeks back here after the variable and tagged sections
                // have been read.
                lTmpOffset = objMemBinRead.BaseStream.Position;
                // GetVariableColumnValues decodes with objOrgTable's variable columns, so
                // templated tables use the template's layout.
                if (i16ColCount > 0)
                {
                    strVarColVal = GetVariableColumnValues(ref objMemBinRead, ref objOrgTable, ref DDHOffset, ref u16VarOffset, ref i16ColCount);
                }
                // With no variable columns, the tagged section starts at DDHOffset + u16VarOffset;
                // otherwise it starts where GetVariableColumnValues stopped reading.
                if (i16ColCount <= 0)
                {
                    intOffset = DDHOffset + u16VarOffset;
                    objMemBinRead.BaseStream.Position = (long)(intOffset);
                }
                else
                {
                    intOffset = (int)objMemBinRead.BaseStream.Position;
                }
                // Tagged values exist only when bytes remain after that point. For example, a
                // 60-byte record whose tagged section would start at 60 has none, and
                // hashTagColVal then stays null.
                if (intOffset < p_i16Size)
                {
                    hashTagColVal = GetTaggedColumnValues(ref objMemBinRead, ref objOrgTable, ref hashOrgTable, ref p_i16Size);
                }
                // The value array is sized by the layout table's column count, and its indexes
                // follow that table's sorted column ID list.
                strEdbCols = new string[objOrgTable.m_intColCnt];
                objMemBinRead.BaseStream.Seek(lTmpOffset, SeekOrigin.Begin);
                int intVarArrIdx = 0;
                byte btVal;

                // Columns are visited in ascending ID order through m_arlColIdx. The sequential
                // reads below therefore take fixed values in their stored order, then variable
                // values in the order of strVarColVal.
                for (int j = 0; j < objOrgTable.m_hshAllColumns.Count; j++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    objColumn = (EdbColumn)objOrgTable.m_hshAllColumns[objOrgTable.m_arlColIdx[j]];
                    if (objColumn.m_blIsTagged)
                    {
                        // Tagged columns are looked up by column ID. If the record had no tagged
                        // section, every tagged column reads "Null"; a tag missing from an
                        // existing section takes the catalog default.
                        if (hashTagColVal == null)
                        {
                            strEdbCols[j] = "Null";
                        }
                        else if (hashTagColVal.Contains(objColumn.m_i32ColOrder))
                        {
                            strEdbCols[j] = hashTagColVal[objColumn.m_i32ColOrder].ToString();
                        }
                        else
                        {
                            strEdbCols[j] = objColumn.m_strDefualt;
                        }
                    }
                    else if (objColumn.m_i32ColOrder >= 1 && objColumn.m_i32ColOrder < 0x0080 && objColumn.m_i32ColOrder > btVarCnt)
                    {
                        strEdbCols[j] = objColumn.m_strDefualt;
                    }
                    else
                    {
                        switch (objColumn.m_strColType)
                        {
                            case "JET_coltypBit":
                                // Fixed values are read from the current position in ID order, and
                                // each read must match the stored width or every later fixed
                                // column shifts. JET_coltypShort takes 2 bytes, JET_coltypLong 4
                                // and JET_coltypCurrency 8.
                                btVal = (byte)objMemBinRead.ReadByte();
                                if (btVal == 0)
                                    strEdbCols[j] = "false";
                                else
                                    strEdbCols[j] = "true";
                                break;
                            case "JET_coltypUnsignedByte":
                                byte btExtendedVal = (byte)objMemBinRead.ReadByte();
                                strEdbCols[j] = btExtendedVal.ToString();
                                break;
                            case "JET_coltypShort":
                                short i16ExtendedVal = (short)objMemBinRead.ReadInt16();
                                strEdbCols[j] = i16ExtendedVal.ToString();
                                break;
                            case "JET_coltypLong":
                                int i32ExtendedVal = (int)objMemBinRead.ReadInt32();
                                strEdbCols[j] = i32ExtendedVal.ToString();
                                break;
                            case "JET_coltypCurrency":
                                long i64ExtendedVal = (long)objMemBinRead.ReadInt64();
                                strEdbCols[j] = i64ExtendedVal.ToString();
                                break;
                            case "JET_coltypIEEESingle":
                                float f32Val = objMemBinRead.ReadSingle();
                                strEdbCols[j] = f32Val.ToString();
                                break;
                            case "JET_coltypIEEEDouble":
                                double f64Val = objMemBinRead.ReadDouble();
                                strEdbCols[j] = f64Val.ToString();
                                break;
                            case "JET_coltypDateTime":
                                long lVal = objMemBinRead.ReadInt64();
                                // Date values are 64-bit file times, which DateTime.FromFileTime
                                // converts to local time.
                                DateTime dt = DateTime.FromFileTime(lVal);
                                strEdbCols[j] = dt.ToString();
                                break;
                            case "JET_coltypUnsignedLong":
                                uint ui32ExtendedVal = (uint)objMemBinRead.ReadUInt32();
                                strEdbCols[j] = ui32ExtendedVal.ToString();
                                break;
                            case "JET_coltypLongLong":
                                long i64Val = objMemBinRead.ReadInt64();
                                strEdbCols[j] = i64Val.ToString();
                                break;
                            case "JET_coltypGUID":
                                // The GUID width comes from the column's catalog length, and the
                                // Guid constructor accepts only exactly 16 bytes.
                                byte[] btVal2 = objMemBinRead.ReadBytes(objColumn.m_i32Length);
                                Guid guid = new Guid(btVal2);
                                strEdbCols[j] = guid.ToString();
                                break;
                            case "JET_coltypUnsignedShort":
                                UInt16 ui16Val = objMemBinRead.ReadUInt16();
                                strEdbCols[j] = ui16Val.ToString();
                                break;
                            case "JET_coltypBinary":
                            case "JET_coltypText":
                            case "JET_coltypLongBinary":
                            case "JET_coltypLongText":
                            case "JET_coltypSLV":
                                // Fixed binary-like columns take m_i32Length bytes. Binary ones
                                // are returned as hex, while fixed text is skipped without a value
                                // so the following columns stay aligned.
                                if (objColumn.m_i32ColOrder < 0x0080)
                                {
                                    if (objColumn.m_strColType == "JET_coltypLongBinary" || objColumn.m_strColType == "JET_coltypBinary" || objColumn.m_strColType == "JET_coltypSLV")
                                    {
                                        byte[] bin = objMemBinRead.ReadBytes(objColumn.m_i32Length);
                                        strEdbCols[j] = System.BitConverter.ToString(bin).Replace("-", "");
                                    }
                                    else
                                    {
                                        objMemBinRead.BaseStream.Position += objColumn.m_i32Length;
                                    }
                                }
                                else
                                {
                                    // Variable columns take the next decoded entry in turn. When
                                    // more variable columns are defined than the record holds, the
                                    // remaining ones get "Null".
                                    if (intVarArrIdx < i16ColCount)
                                    {
                                        strEdbCols[j] = strVarColVal[intVarArrIdx];
                                        intVarArrIdx++;
                                    }
                                    else
                                    {
                                        strEdbCols[j] = "Null";
                                    }
                                }
                                break;
                        }
                    }

                    // Only the first column with a given name is kept. A tagged long binary value
                    // is stored as byte[] and prints as "System.Byte[]", so that text is
                    // recognised and the raw bytes from hashTagColVal are stored in its place.
                    if (!dictColVal.ContainsKey(objColumn.m_strColName))
                    {
                        ArrayList arlVal = new ArrayList();

                        if (!string.IsNullOrEmpty(strEdbCols[j]) && strEdbCols[j].ToString().ToUpper() == "SYSTEM.BYTE[]")
                        {
                            arlVal.Add(hashTagColVal[objColumn.m_i32ColOrder]);
                        }
                        else
                        {
                            arlVal.Add(strEdbCols[j]);
                        }
                        dictColVal.Add(objColumn.m_strColName, arlVal);
                    }
                }
                string strTemp;
                // For templated tables, a second pass walks this table's own columns. Values that
                // GetTaggedColumnValues placed in hashOrgTable, or else the column default, are
                // added as another element of the list for that column name, or start a new list.
                if (objTable.m_strTemplateTabName != null)
                {
                    strTemp = "";
                    strEdbRec += ",";
                    for (int j = 0; j < objTable.m_hshAllColumns.Count; j++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        objColumn = (EdbColumn)objTable.m_hshAllColumns[objTable.m_arlColIdx[j]];
                        if (hashOrgTable.ContainsKey(objColumn.m_i32ColOrder))
                        {
                            strTemp = hashOrgTable[objColumn.m_i32ColOrder].ToString();
                        }
                        else
                        {
                            strTemp = objColumn.m_strDefualt;
                        }
                        strEdbRec += strTemp;
                        if (dictColVal.ContainsKey(objColumn.m_strColName))
                        {
                            ArrayList arlVal = (ArrayList)dictColVal[objColumn.m_strColName];
                            arlVal.Add(strTemp);
                        }
                        else
                        {
                            ArrayList arlVal = new ArrayList();
                            arlVal.Add(strTemp);
                            dictColVal.Add(objColumn.m_strColName, arlVal);
                        }
                        if (j != (objTable.m_arlColumns.Count - 1))
                        {
                            strEdbRec += ",";
                        }
                    }
                }

                // The saved offset lets getMessageFromOffset decode this record again later from
                // its page, offset, flag, size and item class.
                EdbEngine.EdbMessageOffset objEdbMessageOffset = new EdbEngine.EdbMessageOffset(p_pgNo, p_intRecOffset, p_i16TagFlg, p_i16Size, p_strType, m_strTableName);

                // The return value of CreatePublicObject is not checked; reaching this call is
                // what counts as success.
                CreatePublicObject(ref objTable, ref dictColVal, ref p_strType, objEdbMessageOffset);
                bResult = true;
            }
            catch (EdbException Expdb)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Expdb.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Expdb.StackTrace.ToString());
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.StackTrace);
            }
            finally
            {
                tmpArray = null;

                if (objMem != null)
                {
                    objMem.Close();
                    objMem = null;
                }

                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }


                if (objMemStream != null)
                {
                    objMemStream.Close();
                    objMemStream = null;
                }
                if (objMemBinRead != null)
                {
                    objMemBinRead.Close();
                    objMemBinRead = null;
                }
            }
            return bResult;
        }

        /// <summary>
        /// To get the tagged column values
        /// </summary>
        /// <param name="p_objBinRead"></param>
        /// <param name="p_objTable"></param>
        /// <param name="p_hshOrgTable"></param>
        /// <param name="p_i16Size"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Hashtable GetTaggedColumnValues(ref BinaryReader p_objBinRead, ref EdbTable p_objTable, ref Hashtable p_hshOrgTable, ref short p_i16Size)
        {
            // Reads the tagged section starting at the reader's current position and returns a map
            // from tag ID to value. The section begins with 4-byte entries (tag ID, offset). The
            // first entry's offset, masked to 14 bits, equals the size of that entry array, so
            // dividing it by 4 gives the entry count. Values go to the result, or to p_hshOrgTable
            // when tag IDs arrive out of ascending order or a duplicate appears.
            Hashtable hszResult = null;
            UInt16 i16Key = 0;
            int intTmpOffset = 0;
            try
            {
                // intTmpOffset is the record-relative start of the tagged section, which is needed
                // to compute the length of the last value.
                intTmpOffset = (int)p_objBinRead.BaseStream.Position;
                // The first word is the first entry's tag ID and is skipped to reach its offset.
                p_objBinRead.ReadUInt16();
                i16Key = (UInt16)p_objBinRead.ReadUInt16();
                hszResult = new Hashtable();
                i16Key &= 0x3FFF;
                // Example: a first offset of 0x000C gives 12 / 4 = 3 entries.
                int i32TagArryCnt = i16Key / 4;
                byte[] btGrpRecData;
                // Steps back over the two words just read, so the entry loop reads them again as
                // the first entry.
                p_objBinRead.BaseStream.Seek((p_objBinRead.BaseStream.Position - 4), SeekOrigin.Begin);
                EdbTaggedColumn[] objTaggedColumns = new EdbTaggedColumn[i32TagArryCnt];
                for (int i = 0; i < i32TagArryCnt; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    objTaggedColumns[i] = new EdbTaggedColumn();
                    objTaggedColumns[i].m_ui16TagID = (UInt16)p_objBinRead.ReadUInt16();
                    objTaggedColumns[i].m_ui16Offset = (UInt16)p_objBinRead.ReadUInt16();
                    // Bit 0x4000 of an offset marks a value that begins with a flag byte.
                    if (((UInt16)(objTaggedColumns[i].m_ui16Offset & 0x4000)) == 0x4000)
                    {
                        objTaggedColumns[i].m_blTagFlgPresent = true;
                    }
                    // On pages smaller than 16384 bytes the flag bits are masked off the offset;
                    // on larger pages the offset is kept as read.
                    if (m_appVariables.m_intPageSize != 16384 && m_appVariables.m_intPageSize != 32768)
                    {
                        objTaggedColumns[i].m_ui16Offset = (UInt16)(objTaggedColumns[i].m_ui16Offset & 0x3FFF);
                    }
                }
                int intDatSize = 0;
                string strData = "";
                UInt16 i16Prev = (UInt16)0;
                bool blOrder = false;
                for (int i = 0; i < i32TagArryCnt; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // blOrder turns true as soon as a tag ID is lower than an earlier one and
                    // stays true for the rest of the record, sending every later value to
                    // p_hshOrgTable.
                    if (objTaggedColumns[i].m_ui16TagID > i16Prev)
                    {
                        i16Prev = objTaggedColumns[i].m_ui16TagID;
                    }
                    else if (objTaggedColumns[i].m_ui16TagID < i16Prev)
                    {
                        blOrder = true;
                    }
                    // A value's length is the gap to the next entry's offset, and the last value
                    // runs to the end of the record. Example: offsets 12, 20 and 28 with the
                    // section starting at 40 in an 80-byte record give lengths 8, 8 and 80 - (40 +
                    // 28) = 12.
                    if (i != (i32TagArryCnt - 1))
                    {
                        intDatSize = (objTaggedColumns[i + 1].m_ui16Offset - objTaggedColumns[i].m_ui16Offset);
                    }
                    else
                    {
                        intDatSize = p_i16Size - (intTmpOffset + objTaggedColumns[i].m_ui16Offset);
                    }
                    // Values are read back to back after the entry array, so the computed lengths
                    // must add up for each following value to stay aligned.
                    btGrpRecData = p_objBinRead.ReadBytes(intDatSize);
                    // Tags that the layout table does not define as tagged columns are still read,
                    // which moves the position on, and are then dropped.
                    if (p_objTable.m_hshTaggedColumns.ContainsKey((int)objTaggedColumns[i].m_ui16TagID))
                    {
                        EdbColumn objColumn = (EdbColumn)p_objTable.m_hshTaggedColumns[(int)objTaggedColumns[i].m_ui16TagID];
                        // Values carry a leading flag byte when bit 0x4000 was set, and always on
                        // 32768-byte pages. Flag bit 0x02 marks compressed data. Flag bit 0x04
                        // marks a long value whose remaining bytes begin with a 4-byte ID into the
                        // long-value tree.
                        if ((objTaggedColumns[i].m_blTagFlgPresent == true) || m_appVariables.m_intPageSize == 32768)
                        {
                            //First Byte in data
                            objTaggedColumns[i].m_intTagFlagId = btGrpRecData[0];
                            //copy the data without first byte
                            byte[] btVal = new Byte[btGrpRecData.Length - 1];
                            // btVal holds the value without its flag byte. An empty value makes
                            // these reads throw, and the outer catch then returns the values
                            // gathered so far.
                            Array.Copy(btGrpRecData, 1, btVal, 0, btGrpRecData.Length - 1);
                            bool blIsCompressed = false;
                            // Stored on the instance so that GetColumnValue and
                            // GetLongValueRecordInBytes can check it while this value is being
                            // decoded.
                            this.m_iColumnFlagId = objTaggedColumns[i].m_intTagFlagId;

                            if ((objTaggedColumns[i].m_intTagFlagId & 0x02) == 0x02)
                            {
                                blIsCompressed = true;
                            }

                            if ((objTaggedColumns[i].m_intTagFlagId & 0x04) == 0x04)
                            {
                                //if Long Value
                                UInt64 extID = System.BitConverter.ToUInt32(btVal, 0);
                                // Only the first 4 bytes are read as the long-value ID and widened
                                // to 64 bits. Binary long values are gathered as bytes and stored
                                // directly, first occurrence only; text and other types are
                                // gathered as a string.
                                if (objColumn.m_strColType == "JET_coltypLongBinary" || objColumn.m_strColType == "JET_coltypBinary")
                                {
                                    strData = "";

                                    byte[] longData = this.GatherLongValueDataArray(extID, objColumn.m_strColType, blIsCompressed);
                                    if (!hszResult.ContainsKey((int)objTaggedColumns[i].m_ui16TagID))
                                        hszResult.Add((int)objTaggedColumns[i].m_ui16TagID, longData);
                                }
                                else
                                {
                                    strData = this.GatherLongValueData(extID, objColumn.m_strColType, blIsCompressed);
                                }

                                // Only non-empty strings are stored from this point on; binary
                                // long values leave strData empty because they were already added
                                // above.
                                if (strData != "")
                                {
                                    try
                                    {
                                        // In out-of-order mode the value is decoded again with the
                                        // type of the same-ID column of this table
                                        // (m_hshAllColumns) and stored in p_hshOrgTable. For a
                                        // long value, btVal itself is decoded here, not the
                                        // gathered data.
                                        if (blOrder)
                                        {
                                            try
                                            {
                                                EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                                p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btVal, org.m_strColType, blIsCompressed));
                                            }
                                            catch (Exception e)
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                            }
                                            continue;
                                        }
                                        hszResult.Add((int)objTaggedColumns[i].m_ui16TagID, strData);
                                    }
                                    catch (Exception objErr)
                                    {
                                        // A duplicate tag ID is recognised from the text of
                                        // Hashtable's exception message. The second value then
                                        // goes to p_hshOrgTable if the column is known.
                                        if (objErr.Message.Contains("Item has already been added"))
                                        {
                                            if (p_objTable.m_hshAllColumns.ContainsKey((int)objTaggedColumns[i].m_ui16TagID))
                                            {
                                                try
                                                {
                                                    EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                                    p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btVal, org.m_strColType, blIsCompressed));
                                                }
                                                catch (Exception ex)
                                                {
                                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());

                                        }
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Inline values that carry a flag byte are decoded without it,
                                    // using the compression bit from that byte.
                                    strData = GetColumnValue(btVal, objColumn.m_strColType, blIsCompressed);
                                    if (blOrder)
                                    {
                                        try
                                        {
                                            EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                            p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btVal, org.m_strColType, blIsCompressed));
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                        }
                                        continue;
                                    }
                                    hszResult.Add((int)objTaggedColumns[i].m_ui16TagID, strData);
                                }
                                catch (Exception objErr)
                                {
                                    if (objErr.Message.Contains("Item has already been added"))
                                    {
                                        if (m_hshAllColumns.ContainsKey((int)objTaggedColumns[i].m_ui16TagID))
                                        {
                                            try
                                            {
                                                EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                                p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btVal, org.m_strColType, blIsCompressed));
                                            }
                                            catch (Exception ex)
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // Values without a flag byte are decoded exactly as stored and
                                // never treated as compressed.
                                strData = GetColumnValue(btGrpRecData, objColumn.m_strColType, false);
                                if (blOrder)
                                {
                                    try
                                    {
                                        EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                        p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btGrpRecData, org.m_strColType, false));
                                    }
                                    catch (Exception ex)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                    }
                                    continue;
                                }
                                else
                                {
                                    hszResult.Add((int)objTaggedColumns[i].m_ui16TagID, strData);
                                }
                            }
                            catch (Exception objErr)
                            {
                                if (objErr.Message.Contains("Item has already been added"))
                                {
                                    if (m_hshAllColumns.ContainsKey((int)objTaggedColumns[i].m_ui16TagID))
                                    {
                                        try
                                        {
                                            EdbColumn org = (EdbColumn)m_hshAllColumns[(int)objTaggedColumns[i].m_ui16TagID];
                                            p_hshOrgTable.Add((int)objTaggedColumns[i].m_ui16TagID, GetColumnValue(btGrpRecData, org.m_strColType, false));
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
            }
            return hszResult;
        }

        /// <summary>
        /// To get the variable size record column values
        /// </summary>
        /// <param name="p_objBinRead"></param>
        /// <param name="p_objTable"></param>
        /// <param name="p_i32DDHOff"></param>
        /// <param name="p_i16VarOff"></param>
        /// <param name="p_i16NoOfVarCols"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string[] GetVariableColumnValues(ref BinaryReader p_objBinRead, ref EdbTable p_objTable, ref int p_i32DDHOff, ref UInt16 p_i16VarOff, ref UInt16 p_i16NoOfVarCols)
        {
            // Returns one string per variable column of p_objTable, in ascending column ID order.
            // It seeks to the offset table at p_i32DDHOff + p_i16VarOff and turns cumulative end
            // offsets into lengths, as GetMSysObjectRecord does. It then reads each value in turn,
            // which leaves the reader just past the variable data, where the tagged section
            // begins.
            string[] strResult = null;
            UInt16[] i16Size = null;
            try
            {
                strResult = new string[p_i16NoOfVarCols];
                i16Size = new UInt16[p_i16NoOfVarCols];
                // Each entry of the offset table is a 2-byte cumulative end offset, and the values
                // start right after the last entry.
                p_objBinRead.BaseStream.Seek((p_i32DDHOff + p_i16VarOff), SeekOrigin.Begin);
                UInt16 i16TmpLen = 0;
                UInt16 i16DataLen = 0;

                for (int i = 0; i < p_i16NoOfVarCols; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    i16TmpLen = p_objBinRead.ReadUInt16();
                    // Entries with bit 0x8000 set mark null columns and keep length 0. The next
                    // non-null entry is measured from the last non-null end offset.
                    if ((ushort)(i16TmpLen & 0x8000) != 0x8000)
                    {
                        if (i != 0)
                        {
                            i16Size[i] = (UInt16)(i16TmpLen - i16DataLen);
                        }
                        else
                        {
                            i16Size[i] = i16TmpLen;
                        }
                        i16DataLen = i16TmpLen;
                    }
                }
                UnicodeEncoding objU = new UnicodeEncoding();
                for (int j = 0; j < p_i16NoOfVarCols; j++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Entry j is paired with the j-th smallest variable column ID. A record with
                    // more entries than the table has variable columns throws here, and the catch
                    // returns the values read up to that point.
                    EdbColumn objColumn = (EdbColumn)p_objTable.m_hshVarColumns[p_objTable.m_arlVarColIdx[j]];
                    // Text is decoded as UTF-16 and binary as hex without separators. Long types
                    // and unknown types get placeholder text, and their bytes are skipped so the
                    // position stays correct.
                    if (objColumn.m_strColType == "JET_coltypText")
                    {
                        byte[] btRec = p_objBinRead.ReadBytes(i16Size[j]);
                        strResult[j] = objU.GetString(btRec);
                    }
                    else if (objColumn.m_strColType == "JET_coltypBinary")
                    {
                        byte[] btRec1 = p_objBinRead.ReadBytes(i16Size[j]);
                        strResult[j] = System.BitConverter.ToString(btRec1);
                        strResult[j] = strResult[j].Replace("-", "");
                    }
                    else if (objColumn.m_strColType == "JET_coltypLongBinary" ||
                        objColumn.m_strColType == "JET_coltypLongText" || objColumn.m_strColType == "JET_coltypSLV")
                    {
                        strResult[j] = objColumn.m_strColType + " datain Variable length section";
                        p_objBinRead.BaseStream.Position += i16Size[j];
                    }
                    else
                    {
                        strResult[j] = "Unknown";
                        p_objBinRead.BaseStream.Position += i16Size[j];
                    }
                }
            }
            catch (Exception)
            {
            }
            return strResult;
        }

        #region Convert Data to .Net Datatypes

        /// <summary>
        /// This Function will return converted String data from Byte Array for particuler colume type
        /// </summary>
        /// <param name="p_btColVal"></param>
        /// <param name="f_strType"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetColumnValue(byte[] p_btColVal, string f_strType, bool f_blIsCompressed)
        {
            // Converts the raw bytes of one value to text according to the column type, using
            // little-endian BitConverter reads; for example {0x2A, 0x00, 0x00, 0x00} as
            // JET_coltypLong gives "42". Binary types come back as uppercase hex without
            // separators, and unknown types give "Empty".
            switch (f_strType)
            {
                case "JET_coltypBit":
                    // Booleans read a single byte, and any non-zero byte gives "True".
                    return (BitConverter.ToBoolean(p_btColVal, 0).ToString());
                case "JET_coltypUnsignedByte":
                    return (p_btColVal[0].ToString());
                case "JET_coltypShort":
                    return (BitConverter.ToInt16(p_btColVal, 0).ToString());
                case "JET_coltypLong":
                    return (BitConverter.ToInt32(p_btColVal, 0).ToString());
                case "JET_coltypCurrency":
                    long i64Cur = BitConverter.ToInt64(p_btColVal, 0);
                    return (i64Cur.ToString());
                case "JET_coltypIEEESingle":
                    return (BitConverter.ToSingle(p_btColVal, 0).ToString());
                case "JET_coltypIEEEDouble":
                    return (BitConverter.ToDouble(p_btColVal, 0).ToString());
                case "JET_coltypDateTime":
                    // File times are converted to local time; values out of range throw, and the
                    // callers' try blocks catch that.
                    DateTime dtTime = DateTime.FromFileTime(BitConverter.ToInt64(p_btColVal, 0));
                    return (dtTime.ToString());
                case "JET_coltypUnsignedLong":
                    return (BitConverter.ToUInt32(p_btColVal, 0).ToString());
                case "JET_coltypLongLong":
                    return BitConverter.ToInt64(p_btColVal, 0).ToString();
                case "JET_coltypGUID":
                    // The Guid constructor accepts only exactly 16 bytes.
                    Guid g = new Guid(p_btColVal);
                    return g.ToString();
                case "JET_coltypUnsignedShort":
                    return (BitConverter.ToUInt16(p_btColVal, 0).ToString());
                case "JET_coltypBinary":
                    // For compressed binary data, a first byte of 0x18 sends the data through
                    // DecompressWin2k3. Any other first byte sends it through
                    // AsciiDeCompressionAlgorithm, whose text result is turned back into ASCII
                    // bytes before hex encoding.
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string stValue = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            byte[] ascii = Encoding.ASCII.GetBytes(stValue);
                            return (System.BitConverter.ToString(ascii).Replace("-", ""));
                        }
                        else
                        {
                            byte[] temp = null;
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out temp);
                            return (BitConverter.ToString(temp).Replace("-", ""));
                        }
                    }
                    // Uncompressed binary is returned as hex of the bytes exactly as stored.
                    return (BitConverter.ToString(p_btColVal).Replace("-", ""));
                case "JET_coltypText":
                    if (f_blIsCompressed)
                    {
                        return (EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal));
                    }
                    // With VerifyUnicode set, IsUnicode chooses between UTF-16 and ASCII decoding;
                    // otherwise text is always decoded as UTF-16.
                    if (m_appVariables.VerifyUnicode)
                    {
                        if (IsUnicode(ref p_btColVal))
                        {
                            UnicodeEncoding objUnicode = new UnicodeEncoding();
                            return (objUnicode.GetString(p_btColVal));
                        }
                        ASCIIEncoding objA = new ASCIIEncoding();
                        return (objA.GetString(p_btColVal));
                    }
                    UnicodeEncoding objUnicode1 = new UnicodeEncoding();
                    return (objUnicode1.GetString(p_btColVal));
                case "JET_coltypLongBinary":
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string stValue = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            byte[] ascii = Encoding.ASCII.GetBytes(stValue);
                            return (BitConverter.ToString(ascii).Replace("-", ""));
                        }
                        else
                        {
                            byte[] temp = null;
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out temp);
                            return (BitConverter.ToString(temp).Replace("-", ""));
                        }
                    }
                    else
                    {
                        // Uncompressed long binary data is still passed to DecompressWin2k3 when
                        // three tests hold: the last tag flag byte was 0x05, the first byte is
                        // 0x18, and the 16-bit value at offset 1 is at least the data length. If
                        // decompression fails, the bytes are returned as hex.
                        Int16 i16Len = 0;
                        try
                        {
                            // Arrays shorter than 3 bytes make this read throw. The catch leaves
                            // i16Len at 0, so the length test below fails for any non-empty data.
                            i16Len = BitConverter.ToInt16(p_btColVal, 1);
                        }
                        catch
                        {
                        }
                        if ((this.m_iColumnFlagId == 0x05) && (p_btColVal[0] == 0x18) && (p_btColVal.Length <= i16Len))
                        {
                            byte[] temp;
                            if (EdbHelper.DecompressWin2k3(ref p_btColVal, out temp))
                            {
                                return (BitConverter.ToString(temp).Replace("-", ""));
                            }
                        }
                    }
                    return (BitConverter.ToString(p_btColVal).Replace("-", ""));

                case "JET_coltypLongText":
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string stValue = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            // Decompressed long text is re-encoded as UTF-8, and IsUnicode then
                            // decides whether those bytes are decoded as UTF-16 or ASCII.
                            byte[] ascii = Encoding.UTF8.GetBytes(stValue);
                            if (IsUnicode(ref ascii))
                            {
                                UnicodeEncoding uni = new UnicodeEncoding();
                                return uni.GetString(ascii);
                            }
                            else
                            {
                                ASCIIEncoding ascii1 = new ASCIIEncoding();
                                return (ascii1.GetString(ascii));
                            }
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Assuming Unicode Text DecompressWin2k3");
                            byte[] temp = null;
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out temp);
                            // DecompressWin2k3 output for long text is decoded as UTF-16 without
                            // the IsUnicode test.
                            return (Encoding.Unicode.GetString(temp));
                        }
                    }
                    else
                    {
                        if (m_appVariables.VerifyUnicode)
                        {
                            if (IsUnicode(ref p_btColVal))
                            {
                                UnicodeEncoding objUnicode = new UnicodeEncoding();
                                return (objUnicode.GetString(p_btColVal));
                            }
                            ASCIIEncoding objA = new ASCIIEncoding();
                            return (objA.GetString(p_btColVal));
                        }
                        else
                        {
                            UnicodeEncoding objUnicode = new UnicodeEncoding();
                            return (objUnicode.GetString(p_btColVal));
                        }
                    }
                // SLV values are only hex-encoded and never decompressed.
                case "JET_coltypSLV":
                    return (BitConverter.ToString(p_btColVal).Replace("-", ""));
                default:
                    return ("Empty");
            }
        }

        /// <summary>
        /// This Function will verify whether the data is ASCII or UNICODE
        /// </summary>
        /// <param name="p_objData"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsUnicode(ref byte[] p_objData)
        {
            // Heuristic: data counts as UTF-16 when its length is even and every odd-index byte
            // among the first 15 bytes (or all bytes, when shorter) is zero. Examples: {0x41,
            // 0x00, 0x42, 0x00} gives true, {0x41, 0x42} gives false, any odd length gives false,
            // and an empty array gives true.
            bool b_Result = true;
            if ((p_objData.Length % 2) == 0)
            {
                int intCntr = 0;
                if (p_objData.Length > 15)
                {
                    intCntr = 15;
                }
                else
                {
                    intCntr = p_objData.Length;
                }
                // Starting at index 1 and stepping by 2 checks only the high bytes of
                // little-endian UTF-16 characters, so ASCII text stored as UTF-16 passes the test.
                for (int i = 1; i < intCntr; i += 2)
                {
                    if (p_objData[i] != 0)
                    {
                        b_Result = false;
                        break;
                    }
                }
            }
            else
            {
                b_Result = false;
            }
            return b_Result;
        }

        /// <summary>
        /// This method is used to read Long Value.
        /// </summary>
        /// <param name="p_i64PageKey">Internal Key Value.</param>
        /// <returns>Long Vlues data string.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GatherLongValueData(UInt64 p_i64PageKey, string p_strColType, bool f_blIsCompressed)
        {
            // Rebuilds a long value as a string by following its chunks in the long-value tree
            // rooted at m_i32LongValueRoot. The first chunk key is the ID as 8 hex digits padded
            // with zeros to 16; ID 0x1A gives "0000001A00000000". Each later key is (ID << 32) |
            // bytes read so far, so after an 8000-byte chunk the next key is "0000001A00001F40".
            // The loop stops when no leaf page is found or a chunk reports 0 bytes.
            UInt64 i64ExtId = 0;
            int intLongValSize = 0;
            StringBuilder objBuilder = new StringBuilder();
            i64ExtId = p_i64PageKey;
            string strExtID = p_i64PageKey.ToString("X8");
            strExtID = strExtID.PadRight(16, '0');
            B_PlusTree objTree = new B_PlusTree(m_appVariables);
            int intLeafPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strExtID);
            while (intLeafPgNo != 0)
            {
                try
                {
                    string strData = "";
                    int intByteLength = 0;
                    // A lookup miss is treated as a 0-byte chunk, which ends the loop. The byte
                    // count comes from GetLongValueRecord and must equal the chunk's size for the
                    // next key to be found.
                    if (!GetLongLeafPageRecGivenIdxKey(intLeafPgNo, ref strExtID, ref objTree, ref p_strColType, ref f_blIsCompressed, out intByteLength, out strData))
                    {
                        intByteLength = 0;
                        strData = "";
                    }
                    if (intByteLength == 0)
                        break;
                    intLongValSize += intByteLength;
                    if (!string.IsNullOrEmpty(strData))
                        objBuilder.Append(strData);
                    i64ExtId = 0;
                    i64ExtId = p_i64PageKey << 32;
                    i64ExtId = i64ExtId | (UInt64)intLongValSize;
                    strExtID = i64ExtId.ToString("X16");
                    // Every chunk is located by a fresh tree search from the long-value root.
                    intLeafPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strExtID);
                }
                catch (Exception objException)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.StackTrace.ToString());
                    break;
                }
            }
            return objBuilder.ToString();
        }

        /// <summary>
        /// This method is used to read Long Value.
        /// </summary>
        /// <param name="p_i64PageKey">Internal Key Value.</param>
        /// <returns>Long Vlues data bytes.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] GatherLongValueDataArray(UInt64 p_i64PageKey, string p_strColType, bool f_blIsCompressed)
        {
            // Byte-array counterpart of GatherLongValueData, using the same chunk keys. The
            // current leaf page is reused while chunks stay on it. When a key is not on the page,
            // the page named by NextPageNumber is loaded and tried once before the loop gives up.
            // The collected chunks are then joined into one array.
            UInt64 i64ExtId = 0;
            ArrayList r_arrLongDataChunks = new ArrayList();
            int intLongValSize = 0;

            i64ExtId = p_i64PageKey;
            string strExtID = p_i64PageKey.ToString("X8");
            strExtID = strExtID.PadRight(16, '0');

            B_PlusTree objTree = new B_PlusTree(m_appVariables);
            int intLeafPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strExtID);
            EdbPage oPage = new EdbPage();
            int intCurrentPageNumber = 0;
            byte[] longData = null;
            while (intLeafPgNo != 0)
            {
                try
                {
                    // A page is reloaded only when the leaf page number changes. intLeafPgNo is
                    // not searched again after a chunk, so each next chunk is looked for on the
                    // same page first.
                    if (intCurrentPageNumber != intLeafPgNo)
                    {
                        oPage = EdbHelper.GetEdbPageInstance(intLeafPgNo, m_appVariables);
                    }
                    intCurrentPageNumber = intLeafPgNo;
                    string strData = "";
                    int intByteLenght = 0;
                    if (!GetLongLeafPageRecGivenIdxKey(ref oPage, intLeafPgNo, ref strExtID, ref objTree, ref p_strColType, ref f_blIsCompressed, out intByteLenght, out strData, out longData))
                    {
                        intByteLenght = 0;
                        strData = "";

                        // Moves to the next page in the chain for chunks that continue past the
                        // current leaf; the loop then keeps working from that page.
                        intLeafPgNo = oPage.m_pgHead.NextPageNumber;
                        oPage = EdbHelper.GetEdbPageInstance(intLeafPgNo, m_appVariables);

                        if (!GetLongLeafPageRecGivenIdxKey(ref oPage, intLeafPgNo, ref strExtID, ref objTree, ref p_strColType, ref f_blIsCompressed, out intByteLenght, out strData, out longData))
                        {
                            intByteLenght = 0;
                            strData = "";
                        }
                    }
                    if (intByteLenght == 0)
                    {
                        break;
                    }

                    // The running total becomes the low 32 bits of the next chunk key.
                    intLongValSize += intByteLenght;
                    r_arrLongDataChunks.Add(longData);

                    i64ExtId = 0;
                    i64ExtId = p_i64PageKey << 32;
                    i64ExtId = i64ExtId | (UInt64)intLongValSize;
                    strExtID = i64ExtId.ToString("X16");
                }
                catch (Exception objException)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(objException.StackTrace.ToString());
                    break;
                }
            }
            // Two passes: the first sums the lengths of the non-null chunks, and the second copies
            // them in order. With no chunks the result is an empty array.
            try
            {
                longData = null;
                int lenghtoftotalarray = 0;
                foreach (byte[] chunk in r_arrLongDataChunks)
                {
                    if (chunk != null)
                        lenghtoftotalarray += chunk.Length;
                }
                longData = new byte[lenghtoftotalarray];
                lenghtoftotalarray = 0;
                foreach (byte[] chunk in r_arrLongDataChunks)
                {
                    if (chunk != null)
                    {
                        System.Buffer.BlockCopy(chunk, 0, longData, lenghtoftotalarray, chunk.Length);
                        lenghtoftotalarray += chunk.Length;
                    }
                }
                r_arrLongDataChunks = null;
            }
            catch (Exception)
            {

            }
            return longData;
        }

        /// <summary>
        /// This Function will read the Record and return Long Value Colume Data.
        /// </summary>
        /// <param name="p_objEdbPg">EdbPage Oobject</param>
        /// <param name="p_intRecOffset">Record Offset</param>
        /// <param name="p_i16TagFlg">RecStatus</param>
        /// <param name="p_i16Size">Record size to Read</param>
        /// <param name="p_intRecSize">Size in Sting Length of Long Value</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetLongValueRecord(ref EdbPage p_objEdbPg, ref short p_intRecOffset, ref short p_i16TagFlg, ref short p_i16Size, ref string p_strColtype, ref int p_intRecSize, ref bool p_isCompressed)
        {
            // Decodes one chunk record of the long-value tree. It copies the record out of the
            // page, recovers the flag on large pages, and skips the optional prefix word, the
            // key-length word and the key. All remaining bytes are chunk data, which
            // GetColumnValue converts by column type. p_intRecSize returns the chunk's size for
            // building the next chunk key.
            byte[] btFullPage = null;
            byte[] btRec = null;
            byte[] longDataInByteArray = null;
            System.IO.Stream objMemStream = null;
            System.IO.Stream objMem = null;
            System.IO.BinaryReader objBinRead = null;
            System.IO.BinaryReader objMemBinRead = null;
            string strLongValue = null;
            short i16FixedSize = 0;
            try
            {
                btFullPage = p_objEdbPg.pageBody;
                objMemStream = new MemoryStream(btFullPage);
                objBinRead = new BinaryReader(objMemStream);
                // The chunk record is copied out of the page first, so the header reads below use
                // record-relative positions.
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                btRec = objBinRead.ReadBytes(p_i16Size);
                objMem = new MemoryStream(btRec);
                objMemBinRead = new BinaryReader(objMem);

                if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)
                {
                    UInt16 ui16TagFlag = objMemBinRead.ReadUInt16();
                    p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFlag);
                    objMemBinRead.BaseStream.Position -= 2;
                }

                if (((short)(p_i16TagFlg & 4)) == 4)
                    objMemBinRead.ReadInt16();

                i16FixedSize = objMemBinRead.ReadInt16();
                i16FixedSize &= 0x1FFF;
                objMemBinRead.BaseStream.Position = objMemBinRead.BaseStream.Position + i16FixedSize;
                if (((short)(p_i16TagFlg & 4)) == 4)
                {
                    // The data length is the record size minus the header words and the key; for
                    // example a 120-byte record with a prefix word and a 10-byte key gives 120 - 4
                    // - 10 = 106 bytes.
                    btRec = objMemBinRead.ReadBytes(p_i16Size - 4 - i16FixedSize);
                }
                else
                {
                    btRec = objMemBinRead.ReadBytes(p_i16Size - 2 - i16FixedSize);
                }
                // Binary and text types, long or short, are all converted by GetColumnValue with
                // the compression flag taken from the tag; any other type gives "Unknown".
                if (p_strColtype == "JET_coltypLongBinary" || p_strColtype == "JET_coltypBinary")
                {
                    strLongValue = GetColumnValue(btRec, p_strColtype, p_isCompressed);
                }
                else if (p_strColtype == "JET_coltypLongText" || p_strColtype == "JET_coltypText")
                {
                    strLongValue = GetColumnValue(btRec, p_strColtype, p_isCompressed);
                }
                else
                {
                    strLongValue = "Unknown";
                }
                // For hex output, half the string length is the byte count. Example: "0A1B" gives
                // 2. For text the stored byte count of the chunk is used. This count is added to
                // the next chunk key, so it must match the bytes held in the chunk.
                p_intRecSize = (p_strColtype == "JET_coltypLongText" || p_strColtype == "JET_coltypText") ? btRec.Length : (int)((double)strLongValue.Length / 2);
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());
            }
            finally
            {
                btFullPage = null;
                btRec = null;
                longDataInByteArray = null;

                if (objMemStream != null)
                {
                    objMemStream.Close();
                    objMemStream = null;
                }

                if (objMemBinRead != null)
                {
                    objMemBinRead.Close();
                    objMemBinRead = null;
                }


                if (objMem != null)
                {
                    objMem.Close();
                    objMem = null;
                }

                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }
            return strLongValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetLongValueRecordInBytes(ref EdbPage p_objEdbPg, ref short p_intRecOffset, ref short p_i16TagFlg, ref short p_i16Size, ref string p_strColtype, ref int p_intRecSize, ref bool p_isCompressed, out byte[] p_btLongData)
        {
            // Like GetLongValueRecord, but binary types return their bytes through p_btLongData,
            // with p_intRecSize set to that array's length and an empty string as the result; for
            // compressed data this is the length after decompression. Text types are still
            // returned as strings.
            byte[] btFullPage = null;
            byte[] btRec = null;
            byte[] longDataInByteArray = null;
            System.IO.Stream objMemStream = null;
            System.IO.Stream objMem = null;
            System.IO.BinaryReader objBinRead = null;
            System.IO.BinaryReader objMemBinRead = null;
            p_btLongData = null;
            string strLongValue = null;
            short i16FixedSize = 0;
            try
            {
                btFullPage = p_objEdbPg.pageBody;
                objMemStream = new MemoryStream(btFullPage);
                objBinRead = new BinaryReader(objMemStream);
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                btRec = objBinRead.ReadBytes(p_i16Size);
                objMem = new MemoryStream(btRec);
                objMemBinRead = new BinaryReader(objMem);

                if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)
                {
                    UInt16 ui16TagFlag = objMemBinRead.ReadUInt16();
                    p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFlag);
                    objMemBinRead.BaseStream.Position -= 2;
                }

                if (((short)(p_i16TagFlg & 4)) == 4)
                    objMemBinRead.ReadInt16();

                i16FixedSize = objMemBinRead.ReadInt16();
                i16FixedSize &= 0x1FFF;
                objMemBinRead.BaseStream.Position = objMemBinRead.BaseStream.Position + i16FixedSize;
                if (((short)(p_i16TagFlg & 4)) == 4)
                {
                    btRec = objMemBinRead.ReadBytes(p_i16Size - 4 - i16FixedSize);
                }
                else
                {
                    btRec = objMemBinRead.ReadBytes(p_i16Size - 2 - i16FixedSize);
                }
                // Plain binary chunks are decompressed when flagged, with the same first-byte
                // choice between DecompressWin2k3 and AsciiDeCompressionAlgorithm that
                // GetColumnValue makes, but the bytes are returned instead of hex.
                if (p_strColtype == "JET_coltypBinary")
                {
                    if (p_isCompressed)
                    {
                        if (btRec[0] != 0x18)
                        {
                            string stValue = EdbHelper.AsciiDeCompressionAlgorithm(ref btRec);
                            byte[] ascii = Encoding.ASCII.GetBytes(stValue);
                            p_btLongData = ascii;
                        }
                        else
                        {
                            byte[] temp = null;
                            EdbHelper.DecompressWin2k3(ref btRec, out temp);
                            p_btLongData = temp;
                        }

                    }
                    else
                    {
                        p_btLongData = btRec;
                    }
                    if (p_btLongData != null)
                    {
                        p_intRecSize = p_btLongData.Length;
                    }
                    return "";
                }
                else if (p_strColtype == "JET_coltypLongBinary")
                {
                    if (p_isCompressed)
                    {
                        if (btRec[0] != 0x18)
                        {
                            string stValue = EdbHelper.AsciiDeCompressionAlgorithm(ref btRec);
                            byte[] ascii = Encoding.ASCII.GetBytes(stValue);
                            p_btLongData = ascii;
                        }
                        else
                        {
                            byte[] temp = null;
                            EdbHelper.DecompressWin2k3(ref btRec, out temp);
                            p_btLongData = temp;
                        }

                    }
                    else
                    {
                        byte[] temp = null;
                        Int16 i16Len = 0;
                        try
                        {
                            i16Len = BitConverter.ToInt16(btRec, 1);
                        }
                        catch
                        {

                        }
                        // Same conditional DecompressWin2k3 attempt that GetColumnValue makes for
                        // uncompressed long binary data; when any test fails, the raw chunk bytes
                        // are kept.
                        if ((this.m_iColumnFlagId == 0x05) && (btRec[0] == 0x18) && (btRec.Length <= i16Len) && EdbHelper.DecompressWin2k3(ref btRec, out temp))
                        {
                            p_btLongData = temp;
                        }
                        else
                        {
                            p_btLongData = btRec;
                        }
                    }
                    if (p_btLongData != null)
                    {
                        p_intRecSize = p_btLongData.Length;
                    }
                    return "";
                }
                else if (p_strColtype == "JET_coltypLongText" || p_strColtype == "JET_coltypText")
                {
                    strLongValue = GetColumnValue(btRec, p_strColtype, p_isCompressed);
                }
                else
                {
                    strLongValue = "Unknown";
                }
                // For text, the reported size is half the length of the decoded string; for
                // example a 200-character string reports 100.
                p_intRecSize = (int)((double)strLongValue.Length / 2);
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace.ToString());
            }
            finally
            {
                btFullPage = null;
                btRec = null;
                longDataInByteArray = null;

                if (objMemStream != null)
                {
                    objMemStream.Close();
                    objMemStream = null;
                }

                if (objMemBinRead != null)
                {
                    objMemBinRead.Close();
                    objMemBinRead = null;
                }


                if (objMem != null)
                {
                    objMem.Close();
                    objMem = null;
                }

                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }
            return strLongValue;
        }

        #endregion

        #region Find Message

        /// <summary>
        /// This function is the wrapper provide to search edb data
        /// </summary>
        /// <param name="p_strTableName"></param>
        /// <param name="p_strRecordIndex"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FindRecord(string p_strTableName, string p_strRecordIndex, ref MsgParam p_objParam, ref string p_strType, EdbEngine.ApplicationVariables p_appVariables)
        {
            // Finds one record by key and decodes it. The table name is resolved to a table ID
            // through m_hshTabNameMap, and the ID to the EdbTable. In advance-scan mode a prebuilt
            // leaf index in m_hshLeafPages gives up to two candidate pages. Otherwise
            // ReadTable(false) runs and the B+ tree is searched from the table root. m_objParam is
            // set for the decode and cleared afterwards. Errors are logged and give false.
            bool bResult = false;
            string strKey = "";
            int i32RootPgNo = 0;
            EdbTable objTable = null;
            int intPageNo = 0;
            int intPageNo1 = 0;
            B_PlusTree objTree = null;

            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> leafNode = null;
            EdbEngine.ObjectHolder.m_objLogFile.Info("In Find Record");
            try
            {
                if (p_appVariables.isStopEventRaised)
                {
                    return false;
                }

                // Only a 32768-byte page size leaves out the "08" suffix. For example, index
                // "00000123" gives "7F00000123" on those pages and "7F0000012308" on every other
                // size.
                if (p_appVariables.m_intPageSize == (long)32768 || p_appVariables.m_intPageSize == (long)32768)
                {
                    strKey = "7F" + p_strRecordIndex;
                }
                else
                {
                    strKey = "7F" + p_strRecordIndex + "08";
                }

                EdbEngine.ObjectHolder.m_objLogFile.Info("Find!!!");
                EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper Test Statement");
                EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper " + strKey);

                // An unknown table name is raised as an EdbException, which the catch below logs
                // before false is returned.
                if (!p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                {
                    throw new EdbException(0xE0000097, "Could not find " + p_strTableName + " table");
                }
                // i32RootPgNo receives the table ID from m_hshTabNameMap, which is the key into
                // m_hshEDBTable.
                i32RootPgNo = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                objTable = (EdbTable)p_appVariables.m_hshEDBTable[i32RootPgNo];
                objTree = new B_PlusTree(p_appVariables);
                objTable.m_objParam = p_objParam;
                if (p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                {
                    if (p_appVariables.m_bIsAdvanceScan)
                    {
                        if (p_strTableName == "Msg")
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        }

                        i32RootPgNo = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                        leafNode = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_appVariables.m_hshLeafPages[i32RootPgNo];
                        // The hex key is parsed into an IntX for the search, which returns two
                        // page numbers; the second is tried when the record is not found on the
                        // first.
                        leafNode.Search(Oyster.Math.IntX.Parse(strKey, 16), out intPageNo, out intPageNo1);
                    }
                    else
                    {
                        if (p_strTableName == "Msg")
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        }

                        objTable.ReadTable(false);

                        EdbEngine.ObjectHolder.m_objLogFile.Info("Search root " + objTable.m_i32RootPgNo);
                        // SearchLeafPage returns 0 when no leaf page covers the key, and that is
                        // reported as a missing record.
                        intPageNo = objTree.SearchLeafPage(objTable.m_i32RootPgNo, ref strKey);
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Rec found " + p_strTableName + " page " + intPageNo);
                        if (intPageNo == 0)
                        {
                            throw new EdbException(0xE0000009, "Could not find record with key " + p_strRecordIndex);
                        }
                    }
                    // intPageNo1 is only filled by the advance-scan search; on the other path it
                    // keeps its initial value of 0.
                    bResult = objTable.ReadLeafPageGivenRecordKey(intPageNo, ref strKey, ref objTree, ref p_strType);
                    if (!bResult)
                        bResult = objTable.ReadLeafPageGivenRecordKey(intPageNo1, ref strKey, ref objTree, ref p_strType);
                }
                else
                {
                    switch (p_strTableName)
                    {
                        case "Msg": throw new EdbException(0xE0000097, "Could not find " + p_strTableName + " table");
                        default: throw new EdbException(0xE0000008, "Could not find " + p_strTableName + " table");
                    }
                }

            }
            catch (EdbException expEdb)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.m_uintErrorCode + " : " + expEdb.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.StackTrace.ToString());
            }
            catch (Exception objException)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objException.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objException.StackTrace);
            }
            finally
            {
                // Clears the shared m_objParam so that later decodes of this table do not reuse
                // this sender and subject.
                if (objTable != null)
                {
                    objTable.m_objParam = null;
                }
            }
            return bResult;
        }

        /// <summary>
        /// This function is the wrapper provide to search edb data
        /// </summary>
        /// <param name="p_strTableName"></param>
        /// <param name="p_strRecordIndex"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FindRecord(string p_strTableName, string p_strRecordIndex, ref string p_strType, EdbEngine.ApplicationVariables p_appVariables)
        {
            // Variant without message parameters. It reads the table's pages only while m_arlPages
            // is still null, and it logs when the record is missing from both candidate pages. The
            // table name is looked up without a prior existence check, so an unknown name fails in
            // the cast and is logged by the general catch.
            bool bResult = false;
            string strKey = "";
            int i32RootPgNo = 0;
            EdbTable objTable = null;
            int intPageNo = 0;
            int intPageNo1 = 0;
            B_PlusTree objTree = null;
            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> leafNode = null;

            try
            {
                if (p_appVariables.m_intPageSize == (long)32768 || p_appVariables.m_intPageSize == (long)32768)
                {
                    strKey = "7F" + p_strRecordIndex;
                }
                else
                {
                    strKey = "7F" + p_strRecordIndex + "08";
                }

                i32RootPgNo = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                objTable = (EdbTable)p_appVariables.m_hshEDBTable[i32RootPgNo];

                if (p_strTableName == "Msg")
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper " + strKey);
                }

                if (p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                {
                    objTree = new B_PlusTree(p_appVariables);
                    if (p_appVariables.m_bIsAdvanceScan)
                    {
                        if (p_strTableName == "Msg")
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        }

                        i32RootPgNo = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                        leafNode = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_appVariables.m_hshLeafPages[i32RootPgNo];
                        leafNode.Search(Oyster.Math.IntX.Parse(strKey, 16), out intPageNo, out intPageNo1);
                    }
                    else
                    {
                        if (p_strTableName == "Msg")
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Found!!!");
                        }


                        // m_arlPages stays null for tables that ReadTable does not traverse, so
                        // for those tables this call is repeated on every lookup.
                        if (objTable.m_arlPages == null)
                        {
                            objTable.ReadTable(false);
                        }


                        if (p_strTableName == "Msg")
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Root " + objTable.m_i32RootPgNo);
                        }
                        intPageNo = objTree.SearchLeafPage(objTable.m_i32RootPgNo, ref strKey);

                        if (intPageNo == 0)
                        {
                            throw new EdbException(0xE0000009, "Could not find record with key " + p_strRecordIndex);
                        }
                    }

                    bResult = objTable.ReadLeafPageGivenRecordKey(intPageNo, ref strKey, ref objTree, ref p_strType);

                    if (!bResult)
                    {
                        bResult = objTable.ReadLeafPageGivenRecordKey(intPageNo1, ref strKey, ref objTree, ref p_strType);
                        if (!bResult)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Record not found in second page also...");
                        }
                    }
                }
                else
                {
                    switch (p_strTableName)
                    {
                        case "Msg": throw new EdbException(0xE0000097, "Could not find " + p_strTableName + " table");
                        default: throw new EdbException(0xE0000008, "Could not find " + p_strTableName + " table");
                    }
                }

            }
            catch (EdbException expEdb)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.m_uintErrorCode + " : " + expEdb.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(expEdb.StackTrace.ToString());
            }
            catch (Exception objException)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objException.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objException.StackTrace);
            }
            return bResult;
        }

        /// <summary>
        /// This function reads whole page and verifies all records and moves back to FindRecord for further operations.
        /// </summary>
        /// <param name="f_intPageNo"></param>
        /// <param name="f_strSearchKey"></param>
        /// <param name="p_objTree"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ReadLeafPageGivenRecordKey(int f_intPageNo, ref string f_strSearchKey, ref B_PlusTree p_objTree, ref string f_strType)
        {
            // Scans one leaf page for the record whose full key equals f_strSearchKey, and decodes
            // it with GetTableRecord. Tag 0 holds the page's common key, which
            // B_PlusTree.GetCommonPageKey reads. For each later tag, GetLocalPageKey rebuilds the
            // key from a prefix of that common key plus the record's own key bytes. The scan stops
            // at the first match and returns GetTableRecord's result, or false when nothing
            // matches.
            bool bResult = false;
            EdbPage f_objLeafPg = EdbHelper.GetEdbPageInstance(f_intPageNo, m_appVariables);
            int i32PgOff = 4;
            int intRecNo = 0;
            short F_i16RecOff = 0;
            short F_i16Size = 0;
            short F_i16ValFlg = 0;
            System.IO.Stream objStream = null;
            System.IO.BinaryReader objBinRead = null;
            byte[] pgTag = new byte[4];
            byte[] tmpArray = f_objLeafPg.pageBody;
            string strLeafPgRecKey = "";
            string strKey = "";
            try
            {
                objStream = new MemoryStream(tmpArray);
                objBinRead = new BinaryReader(objStream);

                while (intRecNo < f_objLeafPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // Tag n is read from m_intPgBodySize - 4*(n+1); starting i32PgOff at 4
                        // with intRecNo 0 includes tag 0.
                        objBinRead.BaseStream.Seek((m_appVariables.m_intPgBodySize - i32PgOff), SeekOrigin.Begin);
                        pgTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref pgTag, out F_i16RecOff, out F_i16ValFlg, out F_i16Size, m_appVariables.m_intPageSize) && F_i16RecOff < m_appVariables.m_intPageSize)
                        {
                            if (intRecNo == 0)
                            {
                                strLeafPgRecKey = p_objTree.GetCommonPageKey(ref tmpArray, F_i16RecOff, F_i16ValFlg, F_i16Size);
                            }
                            else
                            {
                                strKey = GetLocalPageKey(ref f_objLeafPg, ref F_i16RecOff, ref F_i16ValFlg, ref F_i16Size, ref strLeafPgRecKey);
                                // Rebuilt keys may lack the trailing "08" that FindRecord appends
                                // on smaller pages, so when the search key is exactly two
                                // characters longer, "08" is added before comparing.
                                if (f_strSearchKey.Length == strKey.Length + 2)
                                {
                                    strKey = strKey + "08";
                                }
                                if (f_strSearchKey == strKey)
                                {
                                    bResult = GetTableRecord(ref f_objLeafPg, ref F_i16RecOff, ref F_i16ValFlg, ref F_i16Size, ref f_strType, f_intPageNo);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception objErr)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
                    }
                    // Offsets advance after caught errors as well, so an unreadable tag is skipped
                    // and the scan goes on.
                    i32PgOff += 4;
                    intRecNo++;
                }
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                    objStream = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                pgTag = null;
                tmpArray = null;
            }
            return bResult;
        }

        #endregion

        #region Helpers Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLocalPageKey(ref EdbPage objEdbPg, ref short p_intRecOffset, ref short p_i16TagFlg, ref short p_i16Size, ref string m_strCommonKey)
        {
            // Builds a record's full key as hex: the first i16CommonSize bytes of the page's
            // common key, at 2 hex characters each, followed by the record's own key bytes.
            // Example: common key "7F0000ABCD" with a prefix length of 3 and own bytes {0x12,
            // 0x34} gives "7F0000" + "1234". Returns an empty string for a zero-length record or
            // on error.
            short i16CommonSize = 0;
            short i16SeperateSize = 0;
            byte[] btKey = null;
            byte[] btTmp = null;
            string strKey = "";
            string strLocalKey = "";
            System.IO.Stream objMemStream = null;
            System.IO.Stream objMem = null;
            System.IO.BinaryReader objBinRead = null;
            System.IO.BinaryReader objMemBinRead = null;
            try
            {
                objMemStream = new MemoryStream(objEdbPg.pageBody);
                objBinRead = new BinaryReader(objMemStream);
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                btTmp = objBinRead.ReadBytes(p_i16Size);
                // A record of size 0 produces an empty key.
                if (btTmp.Length != 0)
                {
                    objMem = new MemoryStream(btTmp);
                    objMemBinRead = new BinaryReader(objMem);

                    if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)
                    {
                        UInt16 ui16TagFlag = objMemBinRead.ReadUInt16();
                        p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFlag);
                        objMemBinRead.BaseStream.Position -= 2;
                    }

                    // The prefix-length word exists only with flag bit 4, and both length words
                    // are masked to 13 bits to drop the flag bits.
                    if (((short)(p_i16TagFlg & 4)) == 4)
                        i16CommonSize = (short)(objMemBinRead.ReadInt16() & 0x1FFF);
                    i16SeperateSize = (short)(objMemBinRead.ReadInt16() & 0x1FFF);
                    if (i16SeperateSize < 0)
                    {
                        throw new EdbException(0xE0000004, "Invalid key-size value in record");
                    }
                    if (i16SeperateSize != 0)
                    {
                        // The record's own key bytes become uppercase hex without separators; for
                        // example {0x12, 0xAB} gives "12AB".
                        btKey = objMemBinRead.ReadBytes(i16SeperateSize);
                        strKey = BitConverter.ToString(btKey);
                        strKey = strKey.Replace("-", "");
                    }
                    // Substring throws when the common key is shorter than the requested prefix.
                    // The catch then returns the key built so far, which is still empty.
                    if (i16CommonSize != 0)
                        strLocalKey = m_strCommonKey.Substring(0, i16CommonSize * 2);
                    strLocalKey = strLocalKey + strKey;
                }
            }
            catch (EdbException objEdbErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Error :" + objEdbErr.m_uintErrorCode + " " + objEdbErr.m_strErrorMsg);
                //Display stack
                EdbEngine.ObjectHolder.m_objLogFile.Info(objEdbErr.StackTrace.ToString());
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objErr.StackTrace);
            }
            finally
            {
                btKey = null;
                btTmp = null;
                if (objMemStream != null)
                {
                    objMemStream.Close();
                    objMemStream = null;
                }
                if (objMemBinRead != null)
                {
                    objMemBinRead.Close();
                    objMemBinRead = null;
                }
                if (objMem != null)
                {
                    objMem.Close();
                    objMem = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }
            return strLocalKey;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetLongLeafPageRecGivenIdxKey(int p_intPageNo, ref string p_strSearchKey, ref B_PlusTree p_objTree, ref string p_strColType, ref bool p_blIsCompressed, out int p_intLongValSize, out string p_strData)
        {
            // Looks up one long-value chunk on a page by key, the same way
            // ReadLeafPageGivenRecordKey finds records, and returns the chunk's decoded text and
            // size through GetLongValueRecord. Unlike the record search, an exception on any tag
            // ends the scan.
            bool bResult = false;
            p_strData = "";
            p_intLongValSize = 0;
            System.IO.Stream objStream = null;
            System.IO.BinaryReader objBinRead = null;
            byte[] pgTag = null;
            byte[] tmpArray = null;
            try
            {
                EdbPage objLeafPg = EdbHelper.GetEdbPageInstance(p_intPageNo, m_appVariables);
                int i32PgOff = 4;
                int intRecNo = 0;
                short i16RecOff = 0;
                short i16Size = 0;
                short i16ValFlg = 0;
                pgTag = new byte[4];
                tmpArray = objLeafPg.pageBody;
                string strLeafPgRecKey = "";
                string strKey = "";
                objStream = new MemoryStream(tmpArray);
                objBinRead = new BinaryReader(objStream);
                while (intRecNo < objLeafPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        objBinRead.BaseStream.Seek((m_appVariables.m_intPgBodySize - i32PgOff), SeekOrigin.Begin);
                        pgTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref pgTag, out i16RecOff, out i16ValFlg, out i16Size, m_appVariables.m_intPageSize) && i16RecOff < m_appVariables.m_intPageSize)
                        {
                            if (intRecNo == 0)
                            {
                                strLeafPgRecKey = p_objTree.GetCommonPageKey(ref tmpArray, i16RecOff, i16ValFlg, i16Size);
                            }
                            else
                            {
                                strKey = GetLocalPageKey(ref objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strLeafPgRecKey);
                                if (m_strTableName == "1-23")
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Full Key ->" + strKey);
                                }
                                // Rebuilt keys can be shorter than the 16-character search key, so
                                // they are padded on the left with '0'; for example "1A00000000"
                                // becomes "0000001A00000000".
                                if (strKey.Length < p_strSearchKey.Length)
                                {
                                    while (strKey.Length != p_strSearchKey.Length)
                                    {
                                        strKey = "0" + strKey;
                                    }
                                }
                                if (p_strSearchKey == strKey)
                                {
                                    p_strData = GetLongValueRecord(ref objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref p_strColType, ref p_intLongValSize, ref p_blIsCompressed);
                                    bResult = true;
                                    break;
                                }
                            }
                        }
                        i32PgOff += 4;
                        intRecNo += 1;
                    }
                    catch (Exception objErr)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
                        break;
                    }
                }
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                    objStream = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                pgTag = null;
                tmpArray = null;
            }
            return bResult;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetLongLeafPageRecGivenIdxKey(ref EdbPage f_objLeafPg, int p_intPageNo, ref string p_strSearchKey, ref B_PlusTree p_objTree, ref string p_strColType, ref bool p_blIsCompressed, out int p_intLongValSize, out string p_strData, out byte[] p_longData)
        {
            // Overload that takes the page, used by GatherLongValueDataArray so a loaded page can
            // be reused across chunks. Binary and long binary chunks go through
            // GetLongValueRecordInBytes, and their bytes leave through p_longData, which is
            // assigned in the finally block so it is set even after an error. Other types use
            // GetLongValueRecord.
            bool bResult = false;
            p_strData = "";
            p_intLongValSize = 0;
            System.IO.Stream objStream = null;
            System.IO.BinaryReader objBinRead = null;
            byte[] pgTag = null;
            byte[] tmpArray = null;
            byte[] longData = null;

            try
            {

                int i32PgOff = 4;
                int intRecNo = 0;
                short i16RecOff = 0;
                short i16Size = 0;
                short i16ValFlg = 0;
                pgTag = new byte[4];
                tmpArray = f_objLeafPg.pageBody;
                string strLeafPgRecKey = "";
                string strKey = "";
                objStream = new MemoryStream(tmpArray);
                objBinRead = new BinaryReader(objStream);
                while (intRecNo < f_objLeafPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        objBinRead.BaseStream.Seek((m_appVariables.m_intPgBodySize - i32PgOff), SeekOrigin.Begin);
                        pgTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref pgTag, out i16RecOff, out i16ValFlg, out i16Size, m_appVariables.m_intPageSize) && i16RecOff < m_appVariables.m_intPageSize)
                        {
                            if (intRecNo == 0)
                            {
                                strLeafPgRecKey = p_objTree.GetCommonPageKey(ref tmpArray, i16RecOff, i16ValFlg, i16Size);
                            }
                            else
                            {
                                strKey = GetLocalPageKey(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strLeafPgRecKey);
                                if (m_strTableName == "1-23")
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Full Key ->" + strKey);
                                }
                                if (strKey.Length < p_strSearchKey.Length)
                                {
                                    while (strKey.Length != p_strSearchKey.Length)
                                    {
                                        strKey = "0" + strKey;
                                    }
                                }
                                if (p_strSearchKey == strKey)
                                {
                                    if (p_strColType == "JET_coltypBinary" || p_strColType == "JET_coltypLongBinary")
                                    {
                                        p_strData = GetLongValueRecordInBytes(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref p_strColType, ref p_intLongValSize, ref p_blIsCompressed, out longData);
                                    }
                                    else
                                    {
                                        p_strData = GetLongValueRecord(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref p_strColType, ref p_intLongValSize, ref p_blIsCompressed);
                                    }
                                    bResult = true;
                                    break;
                                }
                            }
                        }
                        i32PgOff += 4;
                        intRecNo += 1;
                    }
                    catch (Exception objErr)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
                        break;
                    }
                }
            }
            catch (Exception objErr)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(objErr.StackTrace);
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                    objStream = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                pgTag = null;
                tmpArray = null;
                p_longData = longData;
            }
            return bResult;
        }

        #endregion

        #endregion
    }
}
