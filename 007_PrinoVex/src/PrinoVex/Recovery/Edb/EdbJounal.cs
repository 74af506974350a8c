/*
 * Builds a JournalItem from one row of EDB message-table columns and files a summary row for it
 * into a per-folder DataTable. A caller constructs the class with ApplicationVariables and calls
 * SetMessageTableFields or SetMessageTableFields_2010 with a dictionary that maps column names to
 * ArrayLists whose first element is the value. A switch copies each known column into m_oJournal
 * or into wrapper properties; attachments are resolved through EdbAttachment, and the RTF body is
 * decoded only when no plain body was found. AddItemToGlobalHash must come after parsing, because
 * it reads strFolderId and strType to pick and fill the table in
 * m_appVariables.hshFidDatatableMap.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using TORTEZA.SysMessagingItems;
using EdbEngine;
using System.Collections.Generic;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// One instance can be parsed more than once. m_oJournal is rebuilt on each parse call, but
    /// wrapper fields such as strBody, EntryType, strFolderId and strType are not cleared, so a
    /// later call starts from whatever the earlier call left in them.
    /// </summary>
    public class EdbJounal
    {
        /// <summary>
        /// Supplies m_intPageSize, which decides whether many column cases apply. It also holds
        /// hshFidDatatableMap, which AddItemToGlobalHash fills, and it is passed through to
        /// EdbAttachment.GetAttachment.
        /// </summary>
        private ApplicationVariables m_appVariables;
        internal EdbMessageOffset m_edbMessageOffset;

        /// <summary>
        /// Replaced with a new JournalItem at the start of each parse call, so nothing from an
        /// earlier call carries over into the item itself. It stays null until the first parse
        /// call.
        /// </summary>
        public JournalItem m_oJournal;

        /// <summary>
        /// Nothing in this class assigns this field. It is read when each AttachmentOffset is
        /// built, so whatever it holds when parsing runs, including null, is copied into every
        /// offset record.
        /// </summary>
        internal string m_messageID;
        /// <summary>
        /// Recreated only when the attachment column yields a non-null id array. Otherwise it keeps
        /// the list from a previous call, or stays null. Entries are added in step with
        /// m_oJournal.Attachments, so index i in both refers to the same attachment.
        /// </summary>
        internal ArrayList m_attachOffsetList;

        private int m_iDuration;
        private int m_iImportance;
        private string m_strFolderId;
        private string m_strJournalId;
        private string m_strFrom;
        private string m_strSubject;
        private string m_strMessageSize;
        private bool m_boolHasAttachment;
        /// <summary>
        /// Static, so one table is created once for the type and shared by every instance of the
        /// class.
        /// </summary>
        internal static Hashtable m_hshJournalMap = new Hashtable();
        private DateTime m_StartTime;
        private string m_strEndDate;
        private string m_strType;
        /// <summary>
        /// Set by the hex-body and plain-body cases. After the column loop, an empty or null value
        /// here is what triggers the RTF fallback. It is never reset at the start of a parse, so a
        /// body from an earlier call on the same instance suppresses that fallback.
        /// </summary>
        private string m_strBody;
        private string m_strRTFBody;

        private EdbRecipient[] m_objTo;
        private EdbRecipient[] m_objCC;
        private EdbRecipient[] m_objBCC;

        /// <summary>
        /// Filled by the entry-type column cases. If it is still null after a column is handled,
        /// the loop defaults it to "Phone Call". It is never reset between calls.
        /// </summary>
        private string m_strEntryType;
        private string m_strCompanies;
        private string m_strCategories;

        public EdbAttachment[] objJrnlAttachment = null;
        public int Duration
        {
            get { return m_iDuration; }
            internal set { m_iDuration = value; }
        }
        /// <summary>
        /// Unlike the other wrappers, this property has a public setter. The constructor gives it
        /// 1. It is separate from m_oJournal.Importance, which the parse methods fill from the
        /// column value.
        /// </summary>
        public int Importance
        {
            get { return m_iImportance; }
            set { m_iImportance = value; }
        }
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }
        public string strJournalId
        {
            get { return m_strJournalId; }
            internal set { m_strJournalId = value; }
        }
        public string strFrom
        {
            get { return m_strFrom; }
            internal set { m_strFrom = value; }
        }
        public string strSubject
        {
            get { return m_strSubject; }
            internal set { m_strSubject = value; }
        }
        public string strMessageSize
        {
            get { return m_strMessageSize; }
            internal set { m_strMessageSize = value; }
        }
        public bool boolHasAttachment
        {
            get { return m_boolHasAttachment; }
            internal set { m_boolHasAttachment = value; }
        }
        /// <summary>
        /// The parse methods write m_oJournal.Start, not this property. SetDatatableValues reads
        /// this property for the "Start Time" cell, so unless something else sets it, that cell
        /// shows the text of default(DateTime).
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            internal set { m_StartTime = value; }
        }
        public string strEndDate
        {
            get { return m_strEndDate; }
            internal set { m_strEndDate = value; }
        }
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }
        public string strBody
        {
            get { return m_strBody; }
            internal set { m_strBody = value; }
        }
        public string strRTFBody
        {
            get { return m_strRTFBody; }
            internal set { m_strRTFBody = value; }
        }
        public EdbRecipient[] To
        {
            get { return m_objTo; }
            internal set { m_objTo = value; }
        }
        public EdbRecipient[] CC
        {
            get { return m_objCC; }
            internal set { m_objCC = value; }
        }
        public EdbRecipient[] BCC
        {
            get { return m_objBCC; }
            internal set { m_objBCC = value; }
        }
        public string EntryType
        {
            get { return m_strEntryType; }
            internal set { m_strEntryType = value; }
        }
        public string Companies
        {
            get { return m_strCompanies; }
            internal set { m_strCompanies = value; }
        }
        public string Categories
        {
            get { return m_strCategories; }
            internal set { m_strCategories = value; }
        }

        /// <summary>
        /// Only stores the shared variables and sets the wrapper Importance to 1. No JournalItem
        /// exists until a parse method runs, so reading m_oJournal before that gives null.
        /// </summary>
        internal EdbJounal(ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
            Importance = 1;
        }

        /// <summary>
        /// Fills a fresh m_oJournal from p_dictColVal, whose keys are column names and whose
        /// ArrayLists hold the value at index 0. Some keys are honoured only for certain
        /// m_intPageSize values (4096, 8192 or 32768); the rest apply always. p_strTableName is not
        /// reassigned and is only passed to the attachment lookups and offset records. The result
        /// is true unless an exception escapes the per-column handling.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal,ref string p_strTableName)
        {
            bool boolRetVal = false;
            try
            {
                m_oJournal = new JournalItem();
                // The class type is set before any column is read, so every item gets it even when
                // no column matches a case.
                m_oJournal.m_objIPMClassType = IPMClassType.CLASS_NOTE;

                // Each column is handled inside its own try. A bad value is logged, and the loop
                // moves on to the next column. When several keys write the same target, such as
                // Subject, Duration or Start, the value from the key enumerated last is the one
                // that remains.
                foreach (string strColNames in p_dictColVal.Keys)
                {
                    ArrayList list = p_dictColVal[strColNames];
                    try
                    {
                        if (list != null)
                        {
                            // A null list or a null first element skips the column. An empty list
                            // makes list[0] throw ArgumentOutOfRangeException, which the
                            // per-column catch logs as an error before the loop continues.
                            if (list[0] != null)
                            {
                                #region Switch
                                switch (strColNames)
                                {
                                    case "L26":
                                        try
                                        {
                                            // The stored number is shifted up by one: "0" gives 1
                                            // and "2" gives 3. Text that is not an integer throws
                                            // FormatException in int.Parse; that is logged, and
                                            // the item's importance keeps its default.
                                            m_oJournal.Importance = int.Parse(list[0].ToString());
                                            m_oJournal.Importance = m_oJournal.Importance + 1;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    // All seven duration keys parse the same way into
                                    // m_oJournal.Duration: "90" gives 90. A value that fails
                                    // int.Parse, such as "" or "1.5", goes to the catch, whose
                                    // break leaves any Duration an earlier key set.
                                    case "L8227":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8331":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8346":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8236":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8238":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8239":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L823b":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    // Sender address goes straight to the item. The wrapper
                                    // strFrom is not touched, so the "From" cell in the folder
                                    // table does not come from this column.
                                    case "S42":
                                        m_oJournal.SenderEmailAddress = list[0].ToString();
                                        break;
                                    // Both Se1d and S70 overwrite m_oJournal.Subject, so the one
                                    // enumerated later wins. The wrapper strSubject used by the
                                    // folder table is filled only by SetPropertiesFromViewTable.
                                    case "Se1d":
                                        m_oJournal.Subject = list[0].ToString();
                                        break;
                                    case "S70":
                                        m_oJournal.Subject = list[0].ToString();
                                        break;
                                    case "Q6748":
                                        // Stored on the wrapper, not on the item. It becomes the
                                        // key under which AddItemToGlobalHash files this item's
                                        // summary row, so an item without this column has a null
                                        // folder id.
                                        strFolderId = list[0].ToString();
                                        break;
                                    case "N67b0":
                                        // Becomes the "Id" cell of the summary row written by
                                        // SetDatatableValues.
                                        strJournalId = list[0].ToString();
                                        break;
                                    case "N67b3":
                                        // Attachments
                                        {
                                            ArrayList values = null;
                                            string[] strAttachmentIds = null;
                                            TORTEZA.SysMessagingItems.Attachment attachment = null;

                                            // Any exception in this block is swallowed without
                                            // logging. Attachments already added before the
                                            // failure stay in the lists: if the third lookup
                                            // throws, the first two remain.
                                            try
                                            {
                                                // The key is always present here, because the switch
                                                // reached this case by enumerating it. The values
                                                // list is the same one already held in list.
                                                if (p_dictColVal.ContainsKey("N67b3"))
                                                {
                                                    values = p_dictColVal["N67b3"];
                                                    if (values[0] != null)
                                                    {
                                                        string attachmenIds = values[0].ToString();
                                                        strAttachmentIds = null;

                                                        // Both the true result and a non-null array are
                                                        // needed before the lists are replaced. A false
                                                        // result, or true with a null array, leaves
                                                        // Attachments and m_attachOffsetList as they were.
                                                        if (EdbAttachment.GetAttachmentIds(attachmenIds, out strAttachmentIds))
                                                        {
                                                            if (strAttachmentIds != null)
                                                            {
                                                                // Fresh lists discard attachments from any earlier
                                                                // call. An id array of length zero therefore still
                                                                // leaves both lists present but empty.
                                                                m_oJournal.Attachments = new ArrayList();
                                                                m_attachOffsetList = new ArrayList();
                                                                for (int i = 0; i < strAttachmentIds.Length; i++)
                                                                {
                                                                    attachment = null;
                                                                    // The second argument is passed as false. A null
                                                                    // attachment from the out parameter is logged and
                                                                    // skipped, so it adds nothing to either list and the
                                                                    // two lists stay aligned.
                                                                    EdbAttachment.GetAttachment(strAttachmentIds[i], false, p_strTableName, out attachment, m_appVariables);
                                                                    if (attachment != null)
                                                                    {
                                                                        // Only the last of the five AttachmentID arguments
                                                                        // carries data, namely this id; the first four are
                                                                        // empty strings.
                                                                        attachment.Attachment_ID = new AttachmentID("", "", "", "", strAttachmentIds[i]);
                                                                        m_oJournal.Attachments.Add(attachment);

                                                                        // Each offset pairs the table name, the attachment
                                                                        // id, m_messageID and the attachment's FileName. It
                                                                        // is added only alongside a successfully resolved
                                                                        // attachment.
                                                                        AttachmentOffset attOffsetObj = new AttachmentOffset(p_strTableName, strAttachmentIds[i], m_messageID,attachment.FileName);
                                                                        m_attachOffsetList.Add(attOffsetObj);
                                                                    }
                                                                    else
                                                                    {
                                                                        ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        break;
                                    case "S829e":
                                        #region S829e
                                        // This key and S829f set the entry type only when the page
                                        // size is exactly 4096. Both EntryType and
                                        // m_oJournal.EntryID receive the same string.
                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S829f":
                                        #region S829f
                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S801a":
                                        #region S801a
                                        // S801a, S8231, S8036 and S8236 apply only when the page
                                        // size is 8192. For any other size these columns leave
                                        // EntryType untouched.
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S8231":
                                        #region S8231
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S8036":
                                        #region S8036
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S8236":
                                        #region S8236
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "S832b":
                                        #region S832b
                                        
                                            // From this key through S8233, the entry type is taken
                                            // whatever the page size is. Because several keys
                                            // write the same pair of fields, the last one
                                            // enumerated decides the final EntryType and EntryID.
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8221":
                                        #region S8221
                                        
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8341":
                                        #region S8341
                                        
                                            EntryType = list[0].ToString();
                                            m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8340":
                                        #region S8340

                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;

                                    case "S832f":
                                        #region S832f

                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8330":
                                        #region S8330

                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8232":
                                        #region S8232

                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "S8233":
                                        #region S8233

                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        #endregion
                                        break;
                                    case "MS813a":
                                        // MS813a sets Companies for any page size, while MS8028
                                        // and MS800c below set it only at 8192. The item keeps the
                                        // last value written.
                                        m_oJournal.Companies = list[0].ToString();
                                        break;
                                    case "MS8028":
                                        #region MS8028
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            m_oJournal.Companies = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "MS800c":
                                        #region MS800c
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            m_oJournal.Companies = list[0].ToString();
                                        }
                                        #endregion
                                        break;
                                    case "MS8008":
                                        // The Categories wrapper works as scratch space here. The
                                        // column value is loaded only at page size 8192, reshaped
                                        // by GetCommaSeperated, copied to the item and then set
                                        // back to null. At any other page size, GetCommaSeperated
                                        // receives whatever Categories already holds instead of
                                        // this column's value.
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            Categories = list[0].ToString();
                                        }
                                        Categories = GetCommaSeperated(Categories);
                                        m_oJournal.Categories = Categories;
                                        Categories = null;
                                        break;
                                    case "MS8025":
                                        #region MS8025
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            Categories = list[0].ToString();
                                        }
                                        Categories = GetCommaSeperated(Categories);
                                        m_oJournal.Categories = Categories;
                                        Categories = null;
                                        #endregion
                                        break;
                                    case "MS80db":
                                        // Same sequence as the two keys above, but the value is
                                        // loaded at every page size.
                                        Categories = list[0].ToString();
                                        Categories = GetCommaSeperated(Categories);
                                        m_oJournal.Categories = Categories;
                                        Categories = null;
                                        break;
                                    case "Be1b":
                                        // The comparison is exact and case-sensitive, so only the
                                        // text "true" sets the flag. Any other text, including
                                        // "True", sets it false. The value ends up in the "Has
                                        // Attachment" cell.
                                        if (list[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                        {
                                            boolHasAttachment = false;
                                        }
                                        break;
                                    case "N1013":
                                        #region N1013
                                        try
                                        {
                                            string strBodytemp = list[0].ToString();
                                            // The column text goes through
                                            // EdbHelper.HexStringToByteArray before decoding. If
                                            // that call throws, the catch logs it and strBody
                                            // keeps its previous value.
                                            byte[] arrBody = EdbHelper.HexStringToByteArray(strBodytemp);

                                            System.Text.ASCIIEncoding objAscii = new System.Text.ASCIIEncoding();
                                            // ASCIIEncoding turns every byte above 127 into '?',
                                            // so only 7-bit text survives unchanged. The same
                                            // string feeds both the wrapper strBody and the item's
                                            // Body.
                                            strBody = objAscii.GetString(arrBody);
                                            m_oJournal.Body = strBody;
                                            strBodytemp = null;
                                            objAscii = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "S1000":
                                        // The plain body column writes the same two targets as the
                                        // hex case above. When both columns exist, the one
                                        // enumerated later wins.
                                        strBody = list[0].ToString();
                                        m_oJournal.Body = list[0].ToString();
                                        break;
                                    case "T8199": //assign to StartTime
                                        #region T8199
                                        try
                                        {
                                            // Applied only when the page size is 4096.
                                            // DateTime.FromFileTime reads the number as
                                            // 100-nanosecond intervals from the Windows file-time
                                            // epoch and returns local time, so 10,000,000 is one
                                            // second after the epoch. A negative number throws
                                            // ArgumentOutOfRangeException, and non-numeric text
                                            // throws FormatException; both are logged, and Start
                                            // stays unchanged.
                                            if (m_appVariables.m_intPageSize == 4096)
                                            {
                                                long month_01 = Convert.ToInt64(list[0].ToString());
                                                m_oJournal.Start = DateTime.FromFileTime(month_01);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "T81be": //assign to StartTime
                                        #region T81be
                                        try
                                        {
                                            // This key and T81cd below both write
                                            // m_oJournal.Start, and only at page size 8192. The
                                            // conversion and its failure handling match the 4096
                                            // case.
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                long month_02 = Convert.ToInt64(list[0].ToString());
                                                m_oJournal.Start = DateTime.FromFileTime(month_02);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "T81cd": //assign to time
                                        #region T81cd
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                long month_03 = Convert.ToInt64(list[0].ToString());
                                                m_oJournal.Start = DateTime.FromFileTime(month_03);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "T8144": //StartTime- Long Format
                                        #region T8144
                                        try
                                        {
                                            // Applied only at page size 32768. Otherwise the
                                            // column is read and ignored.
                                            if (m_appVariables.m_intPageSize == 32768)
                                            {
                                                long month_04 = Convert.ToInt64(list[0].ToString());
                                                m_oJournal.Start = DateTime.FromFileTime(month_04);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "T8225":
                                        #region T8225
                                        try
                                        {
                                            // Written at every page size. It competes with the
                                            // page-size-specific start keys above, and the key
                                            // enumerated last sets Start.
                                            long month_05 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_05);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "T8226":
                                        #region T8226
                                        try
                                        {
                                            long month_06 = Convert.ToInt64(list[0].ToString());
                                            // The only key here that sets End. It is applied at
                                            // every page size, using the same file-time
                                            // conversion.
                                            m_oJournal.End = DateTime.FromFileTime(month_06);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        #endregion
                                        break;
                                    case "S1a":
                                        #region Type
                                        // strType is kept on the wrapper because
                                        // SetDatatableValues later uses it to decide whether a
                                        // summary row is added at all. MessageClass receives the
                                        // same text.
                                        strType = list[0].ToString();
                                        m_oJournal.MessageClass = list[0].ToString();
                                        #endregion
                                        break;
                                    case "N67b4":
                                        try
                                        {
                                            string strToRecepient = null;
                                            string strCCRecepient = null;
                                            string strBCCRecepient = null;

                                            // GetRecepients fills the three strings through ref
                                            // parameters. They stay null when the column is
                                            // skipped by the check below.
                                            string strArrListReceipent = list[0].ToString();
                                            // Values beginning with "0000", or empty values, are
                                            // treated as having no recipients. The parsed To, CC
                                            // and BCC are assigned to the item, as in the 2010
                                            // variant.
                                            if (!(strArrListReceipent.StartsWith("0000")) && (strArrListReceipent != ""))
                                            {
                                                EdbRecipient.GetRecepients(strArrListReceipent, ref strToRecepient, ref strCCRecepient, ref strBCCRecepient);

                                                // The three strings are assigned exactly as
                                                // GetRecepients left them, which can include null
                                                // for any of To, CC or BCC. An exception from
                                                // GetRecepients skips all three assignments and is
                                                // logged.
                                                m_oJournal.To = strToRecepient;
                                                m_oJournal.CC = strCCRecepient;
                                                m_oJournal.BCC = strBCCRecepient;

                                                strArrListReceipent = null;
                                                strToRecepient = null;
                                                strCCRecepient = null;
                                                strBCCRecepient = null;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                       
                                        break;
                                    default:
                                        break;
                                }
                                // This check runs after every handled column, not once at the end.
                                // Once any column with a non-null value has been processed,
                                // EntryType is at least "Phone Call", and a later entry-type
                                // column still overwrites it. If every column is skipped,
                                // EntryType stays null.
                                if (EntryType == null)
                                    EntryType = "Phone Call";
                                #endregion
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                // The RTF fallback runs only when no plain body was set. Because strBody is an
                // instance field, a body from an earlier call on the same object also prevents it.
                if ((strBody == "" || strBody == null))
                {
                    ArrayList values2 = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        values2 = p_dictColVal["N1009"];
                        if (values2[0] != null)
                        {
                            try
                            {
                                // The hex text becomes bytes, and EdbHelper.LzfuDecoderVersion2
                                // decodes them. RTFBody is set on both the wrapper and the item
                                // only when the decoder reports true. Any exception here is
                                // swallowed without logging.
                                byte[] arrRTFBody = EdbHelper.HexStringToByteArray(values2[0].ToString());

                                string strDecodedRTFBody = "";
                                if (EdbHelper.LzfuDecoderVersion2(arrRTFBody, out strDecodedRTFBody))
                                {
                                    strRTFBody = strDecodedRTFBody;
                                    m_oJournal.RTFBody = strRTFBody;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // This point is reached whenever per-column problems stayed inside their own
                // catches. A false result comes only from an exception outside them, such as one
                // raised while constructing the JournalItem or while enumerating the dictionary.
                boolRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }
       
        /// <summary>
        /// Splits category text into comma-joined pieces, using lengths taken from leading bytes.
        /// For example, with leading bytes 4, 8, 14, 17: the pairs (4,8) and (8,14) give even
        /// differences, so lengths 4/2=2 and 6/2=3; the pair (14,17) gives the odd difference 3,
        /// which stops the scan with iMid=4. Reading restarts at position 3 (the byte 17), takes 2
        /// bytes, then 3 bytes, each followed by a comma, and appends the remaining bytes without a
        /// comma.
        /// </summary>
        private string GetCommaSeperated(string p_strCategories)
        {
            string strReturnCategory = "";
            
            string strCategories = p_strCategories;
            // The scan walks the UTF-8 bytes of the string, not its characters, so any character
            // outside ASCII takes up more than one position.
            Byte[] arrRecords = System.Text.Encoding.UTF8.GetBytes(strCategories);

            byte next = 0;
            byte last = 0;
            int difference = 0;
            int iMid = 0;
            int count = 0;
            
            {
                MemoryStream ms = null;
                BinaryReader binReader = null;
                Byte[] arrLen = null;

                try
                {
                    ms = new MemoryStream(arrRecords);
                    binReader = new BinaryReader(ms);

                    ArrayList arrStrLen = new ArrayList();
                    // The first pass reads two bytes; later passes shift next into last and read
                    // one more byte. The loop ends only at an odd difference. If the stream ends
                    // first, ReadByte throws EndOfStreamException, the catch logs it, and the
                    // method returns the empty string it started with.
                    do
                    {
                        count++;
                        if (binReader.BaseStream.Position == 0)
                        {
                            last = binReader.ReadByte();
                            next = binReader.ReadByte();

                            iMid = iMid + 2;
                        }
                        else
                        {
                            last = next;
                            next = binReader.ReadByte();

                            iMid = iMid + 1;

                            // When the new byte is 194 or more, the byte after it is read and used
                            // as next instead. iMid counts both bytes, so the restart position
                            // still lands on the last byte consumed.
                            if (next >= 194)
                            {
                                next = binReader.ReadByte();
                                iMid = iMid + 1;
                            }
                        }

                        // An even difference is halved into a piece length: a step from 8 to 14
                        // gives 3. A step to a smaller byte gives a negative length, which is
                        // recorded like any other.
                        difference = next - last;
                        if (difference % 2 != 0)
                        {
                            break;
                        }
                        int stringLength = difference / 2;
                        arrStrLen.Add(stringLength);
                    } while (true);

                    bool boolSkipFirst = false;
                    // The flag is set if any recorded length is negative. It does not matter which
                    // entry it is or how many there are.
                    for (int i = 0; i < arrStrLen.Count; i++)
                    {
                        if (int.Parse(arrStrLen[i].ToString()) < 0)
                        {
                            boolSkipFirst = true;

                        }  
                        
                    }

                    // iMid counts the bytes consumed, so iMid-1 is the last byte read, the one
                    // that produced the odd difference. A negative length moves the start one byte
                    // earlier. In the example above, position 3 becomes 2.
                    if (boolSkipFirst)
                    {
                        binReader.BaseStream.Position = iMid-2;
                    }
                    else
                    {
                        binReader.BaseStream.Position = iMid - 1;
                    }

                    for (int i = 0; i < arrStrLen.Count; i++)
                    {
                        int iCatLen = 0;
                        iCatLen = int.Parse(arrStrLen[i].ToString());
                        // Each piece is read as exactly its recorded length from where the
                        // previous piece ended. Every piece then gets a trailing comma, so the
                        // text stays separated from the remainder appended next.
                        arrLen = binReader.ReadBytes(iCatLen);

                        // The bytes are decoded as UTF-8, matching the encoding used above.
                        strReturnCategory = strReturnCategory + System.Text.Encoding.UTF8.GetString(arrLen) + ",";
                    }

                    // Whatever bytes follow the last counted piece become the final segment, with
                    // no comma after it. If the counted pieces already reached the end, this
                    // appends an empty string.
                    arrLen = binReader.ReadBytes((Int32)(binReader.BaseStream.Length - binReader.BaseStream.Position));
                    strReturnCategory = strReturnCategory + System.Text.Encoding.UTF8.GetString(arrLen);
                }
                catch (Exception ex)
                {
                    ObjectHolder.m_objLogFile.Error(ex.Message);
                    ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                }
                finally
                {
                    // Both the stream and the reader are closed even when the scan ended by
                    // exception. The text built before the failure is still returned.
                    arrRecords = null;
                    arrLen = null;
                    if (ms != null)
                    {
                        ms.Close();
                        ms = null;
                    }
                    if (binReader != null)
                    {
                        binReader.Close();
                        binReader = null;
                    }
                }
            }

            return strReturnCategory;
        }

        /// <summary>
        /// Creates an empty file named after the column if none exists, then appends to it. When
        /// the column is present with a non-null value, it writes a blank line and then the value
        /// converted with DateTime.FromFileTime, followed by a comma and the current strSubject.
        /// Nothing here catches exceptions, so a failed file operation or a non-numeric value
        /// reaches the caller.
        /// </summary>
        private void addColValues(String colName,ref Dictionary<string, ArrayList> p_dictColVal)
        {
            ArrayList values = null;
            if (!File.Exists(@"D:\Column  Information\" + colName + ".csv"))
            {
                StreamWriter temp = File.CreateText(@"D:\Column  Information\" + colName + ".csv");
                temp.Close();
            }

            using (StreamWriter w = File.AppendText(@"D:\Column  Information\" + colName + ".csv"))
            {
                // TryGetValue guards the missing key. A present key whose first element is null
                // writes nothing, although the file is still created.
                if (p_dictColVal.TryGetValue(colName, out values) && values[0] != null)
                {
                    w.WriteLine("");
                    string str_T29d = values[0].ToString();
                    DateTime t = DateTime.FromFileTime(long.Parse(str_T29d));
                    w.WriteLine(t.ToString() + "," + strSubject);
                }
                w.Close();
            }
        }

        /// <summary>
        /// Follows the same flow as SetMessageTableFields but with its own column keys and no
        /// page-size checks. Categories are stored as raw text without GetCommaSeperated, and
        /// recipients are parsed without the empty or "0000" filter. The RTF fallback sets only the
        /// item's RTFBody, not the wrapper strRTFBody.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal,ref string p_strTableName)
        {
            bool boolRetVal = false;
            try
            {
                m_oJournal = new JournalItem();
                m_oJournal.m_objIPMClassType = IPMClassType.CLASS_NOTE;
                foreach (string strColNames in p_dictColVal.Keys)
                {
                    ArrayList list = p_dictColVal[strColNames];
                    try
                    {
                        if (list != null)
                        {
                            if (list[0] != null)
                            {
                                #region Switch
                                switch (strColNames)
                                {
                                    case "L26":
                                        try
                                        {
                                            m_oJournal.Importance = int.Parse(list[0].ToString());
                                            m_oJournal.Importance = m_oJournal.Importance + 1;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    // The four duration keys share one target, so the key
                                    // enumerated last sets Duration. A parse failure keeps the
                                    // earlier value, as in the other variant.
                                    case "L8210":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L8130":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                            str_32D = null;
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L811a":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                            str_32D = null;
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "L826a":
                                        try
                                        {
                                            string str_32D = Convert.ToString(list[0]);
                                            m_oJournal.Duration = int.Parse(str_32D);
                                            str_32D = null;
                                        }
                                        catch (Exception)
                                        {
                                            break;
                                        }
                                        break;
                                    case "S42":
                                        m_oJournal.SenderEmailAddress = list[0].ToString();
                                        break;
                                    case "Se1d":
                                        m_oJournal.Subject = list[0].ToString();
                                        break;
                                    case "S70":
                                        m_oJournal.Subject = list[0].ToString();
                                        break;
                                    case "Q6748":
                                        strFolderId = list[0].ToString();
                                        break;
                                    case "N67b0":
                                        strJournalId = list[0].ToString();
                                        break;
                                    // This attachment block behaves like the one in
                                    // SetMessageTableFields: swallowed exceptions, fresh lists
                                    // only for a non-null id array, and offsets kept aligned with
                                    // the attachments.
                                    case "N67b3":
                                        // Attachments
                                        {
                                            ArrayList values = null;
                                            string[] strAttachmentIds = null;
                                            TORTEZA.SysMessagingItems.Attachment attachment = null;

                                            try
                                            {
                                                if (p_dictColVal.ContainsKey("N67b3"))
                                                {
                                                    values = p_dictColVal["N67b3"];
                                                    if (values[0] != null)
                                                    {
                                                        string attachmenIds = values[0].ToString();
                                                        strAttachmentIds = null;

                                                        if (EdbAttachment.GetAttachmentIds(attachmenIds, out strAttachmentIds))
                                                        {
                                                            if (strAttachmentIds != null)
                                                            {
                                                                m_oJournal.Attachments = new ArrayList();
                                                                m_attachOffsetList = new ArrayList();
                                                                for (int i = 0; i < strAttachmentIds.Length; i++)
                                                                {
                                                                    attachment = null;
                                                                    EdbAttachment.GetAttachment(strAttachmentIds[i], false, p_strTableName, out attachment, m_appVariables);
                                                                    if (attachment != null)
                                                                    {
                                                                        attachment.Attachment_ID = new AttachmentID("", "", "", "", strAttachmentIds[i]);
                                                                        m_oJournal.Attachments.Add(attachment);
                                                                        
                                                                        AttachmentOffset attOffsetObj = new AttachmentOffset(p_strTableName, strAttachmentIds[i], m_messageID,attachment.FileName);
                                                                        m_attachOffsetList.Add(attOffsetObj);
                                                                    }
                                                                    else
                                                                    {
                                                                        ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        break;
                                    case "S8015":
                                        // All four entry-type keys apply at every page size and
                                        // write the same text to EntryType and EntryID.
                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        break;
                                    case "S8115":
                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        break;
                                    case "S812d":
                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        break;
                                    case "S801e":
                                        EntryType = list[0].ToString();
                                        m_oJournal.EntryID = list[0].ToString();
                                        break;
                                    case "MS8007":
                                        m_oJournal.Companies = list[0].ToString();
                                        break;
                                    case "MS8010":
                                        m_oJournal.Companies = list[0].ToString();
                                        break;
                                    case "MS8003":
                                        // Both category keys store the column text unchanged, so
                                        // the item gets whatever separators the raw value
                                        // contains, not the comma-joined form.
                                        m_oJournal.Categories = list[0].ToString();
                                        break;
                                    case "MS800e":
                                        m_oJournal.Categories = list[0].ToString();
                                        break;
                                    case "Be1b":
                                        if (list[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                        {
                                            boolHasAttachment = false;
                                        }
                                        break;
                                    case "N1013":
                                        try
                                        {
                                            // A conversion failure is logged, and strBody keeps
                                            // its old value. If strBody is still empty after the
                                            // loop, that lets the RTF fallback run.
                                            string strBodytemp = list[0].ToString();
                                            byte[] arrBody = EdbHelper.HexStringToByteArray(strBodytemp);

                                            System.Text.ASCIIEncoding objAscii = new System.Text.ASCIIEncoding();
                                            strBody = objAscii.GetString(arrBody);
                                            m_oJournal.Body = strBody;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "S1000":
                                        strBody = list[0].ToString();
                                        m_oJournal.Body = strBody;
                                        break;
                                    case "T80a9": //assign to StartTime
                                        try
                                        {
                                            // The start-time keys here are not tied to a page
                                            // size, and all five overwrite m_oJournal.Start. The
                                            // key enumerated last wins, and an invalid number is
                                            // logged while the current Start is kept.
                                            long month_01 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_01);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }

                                        break;
                                    case "T820e": //assign to StartTime
                                        try
                                        {
                                            long month_02 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_02);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "T8094": //assign to time
                                        try
                                        {
                                            long month_03 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_03);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "T8095": //StartTime- Long Format
                                        try
                                        {
                                            long month_04 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_04);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "T8089":
                                        try
                                        {
                                            long month_05 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.Start = DateTime.FromFileTime(month_05);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "T8226":
                                        try
                                        {
                                            long month_06 = Convert.ToInt64(list[0].ToString());
                                            m_oJournal.End = DateTime.FromFileTime(month_06);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    case "S1a":
                                        #region Type
                                        strType = list[0].ToString();
                                        m_oJournal.MessageClass = list[0].ToString();
                                        #endregion
                                        break;
                                    case "N67b4":
                                        try
                                        {
                                            string strToRecepient = null;
                                            string strCCRecepient = null;
                                            string strBCCRecepient = null;

                                            // The value is handed to GetRecepients even when it is
                                            // empty or starts with "0000", and the three results
                                            // are assigned as returned.
                                            string strArrListReceipent = list[0].ToString();

                                            EdbRecipient.GetRecepients(strArrListReceipent, ref strToRecepient, ref strCCRecepient, ref strBCCRecepient);

                                            m_oJournal.To = strToRecepient;
                                            m_oJournal.CC = strCCRecepient;
                                            m_oJournal.BCC = strBCCRecepient;

                                            strArrListReceipent = null;
                                            strToRecepient = null;
                                            strCCRecepient = null;
                                            strBCCRecepient = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;

                                    default:
                                        break;
                                }
                                if (EntryType == null)
                                    EntryType = "Phone Call";
                                #endregion
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                // The fallback depends on strBody, which persists across calls on the same
                // instance. Only the item's RTFBody is written here; the wrapper strRTFBody keeps
                // its previous value.
                if ((strBody == "" || strBody == null))
                {
                    ArrayList values2 = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        values2 = p_dictColVal["N1009"];
                        if (values2[0] != null)
                        {
                            try
                            {
                                string strRTFBodyTemp = "";
                                byte[] arrRTFBody = EdbHelper.HexStringToByteArray(values2[0].ToString());
                                if (EdbHelper.LzfuDecoderVersion2(arrRTFBody, out strRTFBodyTemp))
                                {
                                    m_oJournal.RTFBody = strRTFBodyTemp;
                                }
                                arrRTFBody = null;
                                strRTFBodyTemp = null;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                boolRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Adds the eight summary columns. DataColumnCollection.Add(string) makes each one a string
        /// column. SetDatatableValues never writes "Posted on", so that cell stays DBNull. Calling
        /// this on a table that already has these names throws DuplicateNameException, which is
        /// logged and returns false.
        /// </summary>
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool boolRetValue = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Posted on");
                p_dtabFolderItems.Columns.Add("Start Time");
                boolRetValue = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetValue;
        }

        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            bool boolRetValue = false;
            try
            {
                // Removes every NUL character and stores the result back, so "IPM.Journal\0"
                // becomes "IPM.Journal" for this check and later ones. A null strType throws
                // NullReferenceException here, which is logged and returns false.
                strType = strType.Replace("\0", "");
                // Only these three exact message classes get a summary row. Any other type still
                // returns true, which tells the caller the table is fine even though no row was
                // added.
                if (strType == "IPM.Post" || strType == "IPM.Activity" || strType == "IPM.Journal")
                {
                    // NewRow gives the row this table's columns. Rows.Add then attaches it, and a
                    // row built from a different table would be rejected.
                    DataRow drowFolderItems = p_dtabFolderItems.NewRow();
                    drowFolderItems["Id"] = strJournalId;
                    // From, Subject and Start Time come from the wrapper properties. The parse
                    // methods fill the matching fields on m_oJournal instead, and strSubject is
                    // set only by SetPropertiesFromViewTable.
                    drowFolderItems["From"] = strFrom;
                    drowFolderItems["Subject"] = strSubject;
                    drowFolderItems["Type"] = strType;
                    drowFolderItems["FolderID"] = strFolderId;
                    // bool.ToString writes "True" or "False".
                    drowFolderItems["Has Attachment"] = boolHasAttachment.ToString();
                    drowFolderItems["Start Time"] = StartTime.ToString();
                    p_dtabFolderItems.Rows.Add(drowFolderItems);
                }
                boolRetValue = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetValue;
        }

        /// <summary>
        /// Files this item's summary row under strFolderId in the shared map. An existing folder
        /// table gets the row appended. Otherwise a new table is created, given its columns and
        /// filled, and it is stored only if both steps succeed. A parse call must come first,
        /// because strFolderId and strType are read here.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool boolRetValue = false;
            DataTable m_dtabFolderItems = null;
            try
            {
                // Hashtable.Contains throws ArgumentNullException for a null key. An item whose
                // folder-id column never appeared therefore ends in the catch and returns false.
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    m_dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    boolRetValue = SetDatatableValues(ref m_dtabFolderItems);
                    if (boolRetValue)
                    {
                        // DataTable is a reference type, so the table held in the map is the same
                        // object that just received the row. This store puts back that same
                        // reference.
                        m_appVariables.hshFidDatatableMap[strFolderId] = m_dtabFolderItems;
                    }
                }
                else
                {
                    // If either step fails, the new table is dropped and the map stays unchanged,
                    // so the next item for this folder tries to build a table again.
                    m_dtabFolderItems = new DataTable();
                    boolRetValue = InitializeDatatable(ref m_dtabFolderItems);
                    if (boolRetValue)
                    {
                        boolRetValue = SetDatatableValues(ref m_dtabFolderItems);
                    }
                    if (boolRetValue)
                    {
                        m_appVariables.hshFidDatatableMap[strFolderId] = m_dtabFolderItems;
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return boolRetValue;
        }

        /// <summary>
        /// Copies the "Subject" cell into the wrapper strSubject, which feeds the "Subject" column
        /// of the folder table. DBNull.ToString gives "", so an empty cell yields an empty subject.
        /// A missing column makes the DataRow indexer throw ArgumentException, and the empty catch
        /// discards it, leaving strSubject as it was.
        /// </summary>
        internal bool SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            bool boolretVal = false;
            try
            {
                strSubject = p_dtRow["Subject"].ToString();
            }
            catch { }
            return boolretVal;
        }
    }
}
