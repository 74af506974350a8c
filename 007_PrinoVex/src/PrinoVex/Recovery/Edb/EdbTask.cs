/*
 * Maps one task's column values, keyed by property-tag strings, onto a TaskItem and onto fields of
 * an EdbTask, then files a summary row for the task into a DataTable kept per folder. A caller
 * builds an EdbTask with the ApplicationVariables, sets m_messageID, and calls
 * SetMessageTableFields or SetMessageTableFields_2010 with the column dictionary and the table
 * name. Each call creates a fresh TaskItem in m_oTaskItem, runs every key through a switch, and
 * then tries the N1009 column as an RTF body if no plain body was captured. AddItemToGlobalHash
 * must come after that, because it files the row under strFolderId in the hshFidDatatableMap held
 * by the ApplicationVariables. Failures are logged or swallowed one key at a time, so a bad column
 * does not stop the remaining keys.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using TORTEZA;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one task read from the database, in two forms: a TaskItem in m_oTaskItem, filled by
    /// the mapping methods, and this object's own properties, some of which feed the per-folder
    /// DataTable row. The properties have internal setters except the four DateTime start and end
    /// members, so code outside the assembly can only read most of them. Each instance depends on
    /// the ApplicationVariables given to its constructor for the page size and the folder map.
    /// </summary>
    public class EdbTask
    {
        #region Class members to be moved in engine class
        /// <summary>
        /// Public so callers can read the mapped result. It is replaced with a new TaskItem at the
        /// start of each SetMessageTableFields or SetMessageTableFields_2010 call, so values from
        /// an earlier call on the same instance are dropped rather than merged.
        /// </summary>
        public TORTEZA.SysMessagingItems.TaskItem m_oTaskItem; 

        /// <summary>
        /// Supplies m_intPageSize, which decides whether several recurrence, billing and date keys
        /// are applied, and hshFidDatatableMap, the folder-to-DataTable map that
        /// AddItemToGlobalHash writes into.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;

        internal EdbEngine.EdbMessageOffset m_edbMessageOffset;

        /// <summary>
        /// Copied into every AttachmentOffset built while mapping N67b3. It has to be set before a
        /// mapping call for those offsets to carry this task's message id; otherwise they get
        /// whatever value it held at that moment.
        /// </summary>
        internal string m_messageID;

        /// <summary>
        /// Replaced with a new list each time an N67b3 value yields attachment ids. It holds one
        /// EdbEngine.AttachmentOffset for each attachment that GetAttachment returned, in id order.
        /// It keeps its previous contents when no ids are parsed.
        /// </summary>
        internal ArrayList m_attachOffsetList;
        
        /// <summary>
        /// Static, so this single table is shared by every EdbTask in the process rather than
        /// belonging to one task.
        /// </summary>
        internal static Hashtable m_hshTaskMap = new Hashtable();
        #endregion
        
        /// <summary>
        /// SetMessageTableFields_2010 allocates this with one slot for each parsed attachment id.
        /// SetMessageTableFields leaves it as it was.
        /// </summary>
        public EdbAttachment[] objTaskAttachment;

        #region Private Members

        // <summary>
        // Start Date of the Task
        // </summary>
        private DateTime m_StartDate;

        // <summary>
        // End Date of the Task
        // </summary>
        private DateTime m_EndDate;

        // <summary>
        // Billing Information in Task
        // </summary>
        private string m_strBillingInfo;

        // <summary>
        // Categories of Task
        // </summary>
        private string m_strCategories;

        // <summary>
        // Company in Task
        // </summary>
        private string m_strCompany;

        // <summary>
        // Flag Request in Task
        // </summary>
        private string m_strFlagRequest;

        // <summary>
        // Importance in Task
        // </summary>
        private int m_iImportance;

        // <summary>
        // Mileage in Task
        // </summary>
        private string m_strMileage;

        // <summary>
        // Owner in Task
        // </summary>
        private string m_strOwner;

        // <summary>
        // To addreses in Task
        // </summary>
        private EdbRecipient[] m_objTo;

        // <summary>
        // CC addreses in Task
        // </summary>
        private EdbRecipient[] m_objCC;

        // <summary>
        // BCC addreses in Task
        // </summary>
        private EdbRecipient[] m_objBCC;

        // <summary>
        // PercentComplete in Task
        // </summary>
        private int m_iPercentComplete;

        // <summary>
        // TaskStatus in Task
        // </summary>
        private int m_iTaskStatus;

        // <summary>
        // DueDate in Task
        // </summary>
        private DateTime m_dueDate;

        // <summary>
        // Folder ID storing the given Task
        // </summary>
        private string m_strFolderId;

        // <summary>
        // Task ID
        // </summary>
        private string m_strTaskId;

        // <summary>
        // Sender's address
        // </summary>
        private string m_strFrom;

        // <summary>
        // Message Subject
        // </summary>
        private string m_strSubject;

        // <summary>
        // True for message with attachment
        // </summary>
        private bool m_boolHasAttachment;

        // <summary>
        // RTF Body of message
        // </summary>
        private string m_strRTFBody;

        // <summary>
        // Byte array of RTF
        // </summary>
        internal byte[] m_btMessageBody;

        // <summary>
        // HTML Body of the message
        // </summary>
        private string m_strBody;

        // <summary>
        // Send Date of the Task
        // </summary>
        private string m_strSentDate;

        // <summary>
        // Message Class type
        // </summary>
        private string m_strType;

        // <summary>
        // Start date of the Task
        // </summary>
        private string m_strStartDate;

        // <summary>
        // Due date of the task
        // </summary>
        private string m_strDueDate;

        // <summary>
        // Recurrence attribute of the Task
        // </summary>
        private string m_strRecurrence;

        // <summary>
        // Start time of the task
        // </summary>
        private DateTime m_StartTime;

        // <summary>
        // End time of the task
        // </summary>
        private DateTime m_EndTime;

        /// <summary>
        /// Has a public setter, unlike most properties below whose setters are internal. The
        /// mapping methods put start dates on m_oTaskItem.StartDate, not here.
        /// </summary>
        public DateTime StartDate
        {
            // NoInlining stops the JIT from inlining this accessor, so it stays a separate method
            // call. The same attribute is on every accessor and method in this class.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_StartDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_StartDate = value; }
        }

        /// <summary>
        /// Publicly settable. No method in this class writes it; end dates from the columns go to
        /// m_oTaskItem.DueDate instead.
        /// </summary>
        public DateTime EndDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_EndDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_EndDate = value; }
        }

        /// <summary>
        /// The billing keys copy this property's current value into m_oTaskItem.BillingInformation
        /// and never read the column text. The result is therefore whatever was assigned through
        /// the internal setter before the mapping call.
        /// </summary>
        public string BillingInformation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strBillingInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strBillingInfo = value; }
        }

        /// <summary>
        /// The category keys write m_oTaskItem.Categories directly and leave this property
        /// unchanged.
        /// </summary>
        public string Categories
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strCategories; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strCategories = value; }
        }

        /// <summary>
        /// The company keys write m_oTaskItem.Companies directly; this copy is not updated by the
        /// mapping.
        /// </summary>
        public string Companies
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strCompany; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strCompany = value; }
        }

        /// <summary>
        /// S802a fills m_oTaskItem.FlagRequest from the column text; this property is not touched
        /// there.
        /// </summary>
        public string FlagRequest
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strFlagRequest; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strFlagRequest = value; }
        }

        /// <summary>
        /// Set to 1 by the constructor. The L26 key adjusts m_oTaskItem.Importance instead, so this
        /// value and the TaskItem's value can differ.
        /// </summary>
        public int Importance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_iImportance; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_iImportance = value; }
        }

        /// <summary>
        /// SetMessageTableFields copies this value into m_oTaskItem.Mileage for S814a and S816e.
        /// SetMessageTableFields_2010 uses the column text for S8125 and S8196 and ignores this
        /// property.
        /// </summary>
        public string Mileage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strMileage; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strMileage = value; }
        }

        /// <summary>
        /// Owner keys write m_oTaskItem.Owner; this property keeps its own value.
        /// </summary>
        public string Owner
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strOwner; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strOwner = value; }
        }

        /// <summary>
        /// Recipient text from N67b4 goes to m_oTaskItem.To, CC and BCC as strings. These
        /// EdbRecipient arrays are separate and are not filled by the mapping.
        /// </summary>
        public EdbRecipient[] To
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_objTo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_objTo = value; }
        }

        /// <summary>
        /// Separate from the CC string that N67b4 writes onto m_oTaskItem.
        /// </summary>
        public EdbRecipient[] CC
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_objCC; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_objCC = value; }
        }

        /// <summary>
        /// Separate from the BCC string that N67b4 writes onto m_oTaskItem.
        /// </summary>
        public EdbRecipient[] BCC
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_objBCC; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_objBCC = value; }
        }

        /// <summary>
        /// The percent keys write m_oTaskItem.PercentComplete, limited to 0 through 100. This
        /// property is not updated by them.
        /// </summary>
        public int PercentComplete
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_iPercentComplete; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_iPercentComplete = value; }
        }

        /// <summary>
        /// Receives the raw parsed code from each status key before the code is turned into a
        /// Status. It can therefore hold numbers outside 0 to 4, which leave m_oTaskItem.Status
        /// unchanged.
        /// </summary>
        public int TaskStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_iTaskStatus; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_iTaskStatus = value; }
        }

        /// <summary>
        /// Not written by the mapping; end dates from the columns land on m_oTaskItem.DueDate.
        /// </summary>
        public DateTime DueDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dueDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_dueDate = value; }
        }

            /// <summary>
            /// Set from Q6748 in both mapping methods. AddItemToGlobalHash uses it as the key into
            /// hshFidDatatableMap, so a mapping call has to run before filing.
            /// </summary>
            public string strFolderId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strFolderId; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strFolderId = value; }
        }

        /// <summary>
        /// Set from N67b0 in both mapping methods and written to the Id column of the folder table.
        /// </summary>
        public string strTaskId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strTaskId; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strTaskId = value; }
        }

        /// <summary>
        /// The S42 case in SetMessageTableFields sets this and then sets it back to null, so it
        /// holds null after that case runs. SetMessageTableFields_2010 does not touch it.
        /// </summary>
        public string strFrom
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strFrom; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strFrom = value; }
        }

        /// <summary>
        /// Filled by SetPropertiesFromViewTable. The mapping methods put the subject on
        /// m_oTaskItem.Subject instead.
        /// </summary>
        public string strSubject
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strSubject; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strSubject = value; }
        }

        /// <summary>
        /// Set from Be1b in both mapping methods. SetDatatableValues writes it as its ToString
        /// text, "True" or "False".
        /// </summary>
        public bool boolHasAttachment
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_boolHasAttachment; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_boolHasAttachment = value; }
        }

        /// <summary>
        /// The RTF fallback writes m_oTaskItem.RTFBody, not this property.
        /// </summary>
        public string strRTFBody
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strRTFBody; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strRTFBody = value; }
        }

        /// <summary>
        /// The backing field m_btMessageBody is itself internal, so code in the assembly can write
        /// it without going through this setter.
        /// </summary>
        public byte[] bytArrMessageBody
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_btMessageBody; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_btMessageBody = value; }
        }

        /// <summary>
        /// Set by N1013 in both mapping methods and by S1000 in SetMessageTableFields. It is an
        /// instance field that is not reset per call, and any non-empty value skips the RTF
        /// fallback after the key loop.
        /// </summary>
        public string strBody
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strBody; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strBody = value; }
        }

        /// <summary>
        /// Written to the Date column. The T39 key sets m_oTaskItem.SentOn instead of this text.
        /// </summary>
        public string strSentDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strSentDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strSentDate = value; }
        }

        /// <summary>
        /// Set from S1a together with m_oTaskItem.MessageClass, and written to the Type column.
        /// </summary>
        public string strType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strType; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strType = value; }
        }

        /// <summary>
        /// Copied into the Start Date column only when it is non-empty; otherwise that cell stays
        /// DBNull.
        /// </summary>
        public string strStartDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strStartDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strStartDate = value; }
        }

        /// <summary>
        /// Copied into the Due Date column only when it is non-empty; otherwise that cell stays
        /// DBNull.
        /// </summary>
        public string strDueDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strDueDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strDueDate = value; }
        }

        /// <summary>
        /// Holds the raw recurrence column text. The mapping stores it here and not on m_oTaskItem.
        /// SetMessageTableFields accepts only the keys that match the current page size;
        /// SetMessageTableFields_2010 applies no such check.
        /// </summary>
        public string Recurrence
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_strRecurrence; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set { m_strRecurrence = value; }
        }

        /// <summary>
        /// Publicly settable and not written by any method in this class.
        /// </summary>
        public DateTime StartTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_StartTime; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_StartTime = value; }
        }

        /// <summary>
        /// Publicly settable and not written by any method in this class.
        /// </summary>
        public DateTime EndTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_EndTime; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_EndTime = value; }
        }

        #endregion //Private Members

        #region Class Constructor
        /// <summary>
        /// Keeps the ApplicationVariables for later page-size checks and folder filing. It also
        /// starts this object's own Importance at 1, which is separate from m_oTaskItem.Importance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal EdbTask(EdbEngine.ApplicationVariables p_appVariables)
        {
            // Must not be null for the page-size checks and AddItemToGlobalHash; dereferencing a
            // null inside those is caught and logged rather than thrown to the caller.
            m_appVariables = p_appVariables;
            Importance = 1;
        }

        #endregion //Class Constructor

        #region Column Names

        /// <summary>
        /// Appends one column's value, read as a Windows file time, to a CSV file named after the
        /// column in a fixed folder on drive D. The file is created empty if missing and then
        /// opened for append. If the dictionary has the column with a non-null first entry, a blank
        /// line and the date text in local time are written. Example: "864000000000" is exactly one
        /// day of 100-nanosecond ticks, so it gives 1601-01-02 00:00 UTC shown in local time. Parse
        /// and file errors are not caught here and reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void addColValues(string colName, ref Dictionary<string, System.Collections.ArrayList> p_dictColVal)
        {
            // Receives the column's list from TryGetValue; stays null when the column is absent,
            // and the null never gets read because of the short-circuit test below.
            ArrayList dateValue = null;
            StreamWriter sw = null;
            // The folder itself must already exist; creating the file in a missing folder throws
            // DirectoryNotFoundException.
            if (!File.Exists(@"D:\Column  Information\" + colName + ".csv"))
            {
                sw = File.CreateText(@"D:\Column  Information\" + colName + ".csv");
                sw.Close();
            }
            // The using block disposes the writer even when parsing throws partway, so the file
            // handle is released on failure too.
            using (sw = File.AppendText(@"D:\Column  Information\" + colName + ".csv"))
            {
                // TryGetValue guards a missing column. An empty list for the column still makes
                // dateValue[0] throw, and that exception leaves the method.
                if (p_dictColVal.TryGetValue(colName, out dateValue) && dateValue[0] != null)
                {
                    // Each appended date is preceded by an empty line, so the file alternates
                    // between blank lines and date lines.
                    sw.WriteLine("");
                    string filetimetoconvert = dateValue[0].ToString();
                    // Int64.Parse throws FormatException on non-numeric text, and FromFileTime
                    // throws ArgumentOutOfRangeException on a negative count. Either one
                    // propagates out of this method.
                    DateTime d = DateTime.FromFileTime(Int64.Parse(filetimetoconvert));
                    sw.WriteLine(d.ToString());
                }
                sw.Close();
            }
        }

        //Sets appropriate Task stored fields from Message Table based on PropTag values.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetMessageTableFields(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            // Becomes true only after the whole key loop and the RTF fallback finish. An error
            // inside one key is caught by the per-key handler and does not clear it, so false
            // means a failure outside that handling, such as creating the TaskItem or enumerating
            // the dictionary.
            bool isSet = false;
            try
            {
                m_oTaskItem = new TaskItem();
                // The item is marked as a task before any key is read, so even a dictionary whose
                // keys all fail still yields a typed TaskItem.
                m_oTaskItem.m_objIPMClassType = IPMClassType.Task;
                #region Task PropTags
                /*
                Refer : http://msdn.microsoft.com/en-us/library/cc765907.aspx 
                        http://msdn.microsoft.com/en-us/library/aa493922.aspx
                */
                foreach (string prop in p_dictColVal.Keys)
                {
                    // Each column arrives as an ArrayList. Only its first element is read by the
                    // cases below; N67b3 fetches the same list again from the dictionary by name.
                    ArrayList value = p_dictColVal[prop];
                    // Wraps each key separately. An exception that escapes a case is logged as an
                    // Error here, and the loop moves on to the next key.
                    try
                    {
                        // Null lists and null first entries are skipped before the switch, so no
                        // case needs its own null check on value[0]. An empty list makes value[0]
                        // throw, and the per-key catch logs it.
                        if (value != null && value[0] != null)
                        {
                            // Keys with no case do nothing. Several keys write the same target,
                            // and keys are applied in dictionary enumeration order, so when more
                            // than one such key is present the last one enumerated wins.
                            switch (prop)
                            {
                                // The column holds a fraction. It is parsed with float.Parse in
                                // the current culture, multiplied by 100, and truncated by the int
                                // cast. Example: "0.75" gives 75, while "1.5" gives 150, which is
                                // out of range and is reset to 0.
                                case "D8121": //0.08 % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            // Anything below 0 or above 100 is replaced with 0
                                            // rather than clamped to the nearest bound, so 1.2 and
                                            // -0.3 both end as 0.
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same conversion as D8121. A parse failure is swallowed without
                                // logging and leaves PercentComplete at its earlier value.
                                case "D8147": //0.8i % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same conversion. A negative fraction such as "-0.2" gives -20
                                // and is reset to 0.
                                case "D815e": //ba.03 % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Int32.Parse sits outside the inner try. Non-numeric text is
                                // therefore caught by the per-key handler and logged as an Error
                                // instead of being swallowed, and TaskStatus keeps its earlier
                                // value.
                                case "L8120": //0.11 Task Status
                                    {
                                        // TaskStatus keeps the raw code even when no Status below
                                        // matches it.
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            // Codes 0 through 4 each select a Status. Any other
                                            // number, such as 7, leaves m_oTaskItem.Status at
                                            // whatever it already held.
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L8120. When more than one status key
                                // is present, the last one enumerated decides Status and
                                // TaskStatus.
                                case "L8133": //7c.11 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L8120; a non-numeric value is logged
                                // as an Error by the per-key handler.
                                case "L8146": //79.08 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L8120; codes outside 0 to 4 still
                                // overwrite TaskStatus but not Status.
                                case "L815d": //c8.08 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // The stored importance is shifted up by one before use: 0 becomes
                                // 1, 1 becomes 2 and 2 becomes 3. A parse failure is logged at
                                // Info level, and Importance keeps the value it had before this
                                // key.
                                case "L26": //PR_IMPORTANCE (0x00170003)
                                    {
                                        try
                                        {
                                            // The parse result is assigned first and incremented
                                            // on the next line, so a failure here leaves nothing
                                            // half-applied.
                                            m_oTaskItem.Importance = Int32.Parse(value[0].ToString());
                                            m_oTaskItem.Importance = m_oTaskItem.Importance + 1;
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // The column text is copied unchanged, with no splitting of
                                // multiple categories.
                                case "MS80db": //0.29
                                    {
                                        m_oTaskItem.Categories = value[0].ToString();
                                        break;
                                    }
                                // Same copy as MS80db; when several category keys exist, the last
                                // one enumerated decides Categories.
                                case "MS8008": //4b.29
                                    {
                                        m_oTaskItem.Categories = value[0].ToString();
                                        break;
                                    }
                                // Same copy as MS80db into Categories.
                                case "MS8025": //ad.29
                                    {
                                        m_oTaskItem.Categories = value[0].ToString();
                                        break;
                                    }
                                // The text is copied unchanged into Companies.
                                case "MS813a": //7b.13
                                    {
                                        m_oTaskItem.Companies = value[0].ToString();
                                        break;
                                    }
                                // Same copy as MS813a; the later of the two company keys in
                                // enumeration order wins.
                                case "MS800c": //82.13
                                    {
                                        m_oTaskItem.Companies = value[0].ToString();
                                        break;
                                    }
                                // The text is copied unchanged into Owner.
                                case "S8122":
                                    {
                                        m_oTaskItem.Owner = value[0].ToString();
                                        break;
                                    }
                                // Same as S8122; S801b can also set Owner when the page size is
                                // not 4K.
                                case "S8037":
                                    {
                                        m_oTaskItem.Owner = value[0].ToString();
                                        break;
                                    }
                                // Text that starts with "0000", or is empty, is skipped, and To,
                                // CC and BCC stay unset. Otherwise EdbRecipient.GetRecepients
                                // splits it into three strings through its ref parameters, and
                                // each is copied over even if it was left null.
                                case "N67b4": //Recipient Information
                                    {
                                        try
                                        {
                                            string To = null, Cc = null, Bcc = null, MessageRecipient = null;
                                            MessageRecipient = value[0].ToString();
                                            // StartsWith is tested before the empty check; an
                                            // empty string fails StartsWith("0000"), so the second
                                            // test is what rejects it.
                                            if (!MessageRecipient.StartsWith("0000") && MessageRecipient != "")
                                            {
                                                EdbRecipient.GetRecepients(MessageRecipient, ref To, ref Cc, ref Bcc);
                                                m_oTaskItem.To = To;
                                                m_oTaskItem.CC = Cc;
                                                m_oTaskItem.BCC = Bcc;
                                            }
                                            MessageRecipient = null; To = null; Cc = null; Bcc = null;
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Accepted only when the database page size is 4K. Under any other
                                // page size the key is ignored and Recurrence is not touched.
                                case "N8136": //0.33
                                    {
                                        try
                                        {
                                            // m_intPageSize comes from the shared
                                            // ApplicationVariables, so every task read from the
                                            // same database takes the same branch here.
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);

                                        }
                                        break;
                                    }
                                // One of the three recurrence keys accepted only at the 4K page
                                // size; the text goes to Recurrence unchanged.
                                case "N818d": //8d.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Last of the 4K-only recurrence keys; whichever of them is
                                // enumerated last sets Recurrence.
                                case "N818b": //8b.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Accepted only when the page size is 8K. Under a 4K page this key
                                // is ignored, just as the 4K keys above are ignored under 8K.
                                case "N8017": //ec.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // One of the 8K-only recurrence keys; the text goes to Recurrence
                                // unchanged.
                                case "N8172": //3c.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // 8K-only recurrence key, handled the same as N8017.
                                case "N815b": //8b.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Last of the 8K-only recurrence keys; at any other page size it
                                // has no effect.
                                case "N81ae": //8c.33
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_8K)
                                            {
                                                string recur = value[0].ToString();
                                                if (recur != null)
                                                {
                                                    Recurrence = recur;
                                                }
                                                recur = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }

                                // Under a 4K page this copies this object's existing
                                // BillingInformation value. Under any other page size the same
                                // key's text is taken as the Owner.
                                case "S801b": //PidLidBilling
                                    {
                                        // The page size picks the meaning of the column: at 4K
                                        // only the billing copy happens, and the column text is
                                        // never read.
                                        if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_4K)
                                        {
                                            m_oTaskItem.BillingInformation = BillingInformation;
                                        }
                                        else
                                        {
                                            m_oTaskItem.Owner = value[0].ToString();
                                        }
                                        break;
                                    }
                                // Copies this object's BillingInformation rather than value[0];
                                // the column's own text is not read.
                                case "S800b": //08.1f
                                    {
                                        m_oTaskItem.BillingInformation = BillingInformation;
                                        break;
                                    }
                                // The text is copied unchanged into FlagRequest.
                                case "S802a": //2a.2f
                                    {
                                        m_oTaskItem.FlagRequest = value[0].ToString();
                                        break;
                                    }
                                // Copies this object's Mileage, not the column text; the column
                                // only triggers the copy.
                                case "S814a": //0.34
                                    {
                                        m_oTaskItem.Mileage = Mileage;
                                        break;
                                    }
                                // Same as S814a: the existing Mileage property is copied over.
                                case "S816e": //eb.34
                                    {
                                        m_oTaskItem.Mileage = Mileage;
                                        break;
                                    }
                                // The text passes through strFrom into SenderEmailAddress, and
                                // strFrom is then set back to null, so the From column written
                                // later gets null from this key.
                                case "S42": //PR_USER_NAME
                                    {
                                        strFrom = value[0].ToString();
                                        m_oTaskItem.SenderEmailAddress = strFrom;
                                        strFrom = null;
                                        break;
                                    }
                                // Se1d and S70 both set Subject; if both are present, the one
                                // enumerated later overwrites the other.
                                case "Se1d": //ea.37 PR_NORMALIZED_SUBJECT_W 
                                    {
                                        m_oTaskItem.Subject = value[0].ToString();
                                        break;
                                    }
                                // Second subject key; same overwrite rule as Se1d.
                                case "S70":
                                    {
                                        m_oTaskItem.Subject = value[0].ToString();
                                        break;
                                    }
                                // The folder id text becomes the key AddItemToGlobalHash files
                                // this task under, so tasks with the same text share one
                                // DataTable.
                                case "Q6748": //parent folder id
                                    {
                                        strFolderId = value[0].ToString();
                                        break;
                                    }
                                // The id text is stored only on this object and reaches the folder
                                // table's Id column.
                                case "N67b0":
                                    {
                                        strTaskId = value[0].ToString();
                                        break;
                                    }
                                // Only the exact lowercase text "true" sets the flag; "True", "1"
                                // or any other text gives false.
                                case "Be1b": //PidTagHasAttachments
                                    {
                                        if (value[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                        {
                                            boolHasAttachment = false;
                                        }
                                        break;
                                    }
                                // value[0] must be a byte array; any other type throws
                                // InvalidCastException, which is logged at Info level.
                                // ASCIIEncoding turns each byte above 0x7F into '?'.
                                case "N1013":
                                    {
                                        try
                                        {
                                            ASCIIEncoding objAENC = new ASCIIEncoding();
                                            // Setting strBody here is what later suppresses the
                                            // RTF fallback, whenever the decoded text is
                                            // non-empty.
                                            strBody = objAENC.GetString(((byte[])(value[0])));
                                            m_oTaskItem.Body = objAENC.GetString(((byte[])(value[0])));
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Also sets strBody, so a non-empty text body here skips the RTF
                                // fallback as well.
                                case "S1000":
                                    {
                                        strBody = value[0].ToString();
                                        m_oTaskItem.Body = value[0].ToString();
                                        break;
                                    }
                                // The text is a Windows file time: 100-nanosecond ticks since
                                // 1601-01-01 UTC, which FromFileTime returns as local time.
                                // Example: 864000000000 is exactly one day, giving 1601-01-02
                                // 00:00 UTC. Negative or non-numeric values throw, are logged at
                                // Info level, and leave SentOn as it was.
                                case "T39":
                                    {
                                        try
                                        {
                                            // Convert.ToInt64 on a string parses with the current
                                            // culture and throws FormatException or
                                            // OverflowException on bad or oversized text.
                                            long l = System.Convert.ToInt64(value[0].ToString());
                                            m_oTaskItem.SentOn = DateTime.FromFileTime(l);
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // The message class text goes both to strType, for the Type
                                // column, and to m_oTaskItem.MessageClass.
                                case "S1a":
                                    {
                                        strType = value[0].ToString();
                                        m_oTaskItem.MessageClass = strType;
                                        break;
                                    }
                                // Copies this object's BillingInformation, like S800b, without
                                // reading the column.
                                case "S808b": //PidLidBilling - Last Update = 01.22
                                    {
                                        m_oTaskItem.BillingInformation = BillingInformation;
                                        break;
                                    }
                                // Empty text is skipped, and StartDate keeps its earlier value.
                                // Otherwise the same file-time conversion as T39 applies, giving
                                // local time.
                                case "T811e": //0.07
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same start-date conversion as T811e; the last start key
                                // enumerated sets StartDate.
                                case "T8144": //4.07
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same start-date conversion as T811e; parse errors are logged at
                                // Info level.
                                case "T81cd": //cd.07
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // End dates go to DueDate after the same file-time conversion.
                                // Empty text leaves DueDate unchanged.
                                case "T811f": //0.10
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same due-date conversion as T811f; the last end key enumerated
                                // decides DueDate.
                                case "T8145": //11.10
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same due-date conversion as T811f.
                                case "T81cc": //cc.10
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Attachment ids come as one text value. Each resolved attachment
                                // is added to the TaskItem, and its location is recorded for later
                                // reading.
                                case "N67b3": //AttachmentFilenames
                                    {
                                        ArrayList objList = null;
                                        string[] attached_ids = null;
                                        Attachment oAttachment = null;
                                        // Any exception in this block is swallowed without
                                        // logging. Attachments and offsets added before the
                                        // failure stay in place.
                                        try
                                        {
                                            // Reads the list again from the dictionary under
                                            // N67b3; it is the same list that value already holds.
                                            objList = p_dictColVal["N67b3"];
                                            if (objList[0] != null)
                                            {
                                                string attached_str_ids = objList[0].ToString();
                                                attached_ids = null;

                                                // GetAttachmentIds parses the text into an id array.
                                                // Only when it returns true with a non-null array
                                                // are Attachments and m_attachOffsetList replaced
                                                // with empty lists; otherwise both keep their
                                                // earlier contents.
                                                if ((EdbAttachment.GetAttachmentIds(attached_str_ids, out attached_ids)) && (attached_ids != null))
                                                {
                                                    m_oTaskItem.Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    // Each id is looked up by GetAttachment in
                                                    // p_strTableName. A null result is logged and
                                                    // skipped, so both lists can be shorter than the id
                                                    // array but stay in step with each other.
                                                    for (int iAttachCount = 0; iAttachCount < attached_ids.Length; iAttachCount++)
                                                    {
                                                        oAttachment = null;
                                                        EdbAttachment.GetAttachment(attached_ids[iAttachCount], false, p_strTableName, out oAttachment, m_appVariables);
                                                        if (oAttachment != null)
                                                        {
                                                            // The AttachmentID gets four empty strings and the
                                                            // raw id in its last position.
                                                            oAttachment.Attachment_ID = new AttachmentID("", "", "", "", attached_ids[iAttachCount]);
                                                            m_oTaskItem.Attachments.Add(oAttachment);

                                                            // Records where the attachment sits: the table name,
                                                            // the attachment id, this task's m_messageID and the
                                                            // attachment's file name.
                                                            EdbEngine.AttachmentOffset obj = new EdbEngine.AttachmentOffset(p_strTableName, attached_ids[iAttachCount], m_messageID, oAttachment.FileName);
                                                            m_attachOffsetList.Add(obj);
                                                        }
                                                        else
                                                        {
                                                            // Logged at Info level; the loop continues with the
                                                            // next id.
                                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }

                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures that escape a case, such as a bad status number or an empty
                        // value list, are logged as Errors before the next key is read.
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
                    }
                }

                #region To perfrom additional check for HTML and RTF field
                // Runs only when no plain body was captured in strBody. Since the field is not
                // cleared per call, a body from an earlier call on this instance also skips this.
                if ((strBody == null || strBody == ""))
                {
                    ArrayList numVal = null;
                    // N1009 must hold a byte array. A failed cast, or a false return from
                    // lzfuDecoder, leaves RTFBody unset without logging.
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        numVal = p_dictColVal["N1009"];
                        if (numVal[0] != null)
                        {
                            try
                            {
                                string rtfBody = null;
                                // The decoder hands back the text through its out parameter; the
                                // text is used only when the call returns true.
                                if (EdbHelper.lzfuDecoder((byte[])numVal[0], out rtfBody))
                                {
                                    m_oTaskItem.RTFBody = rtfBody;
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }
                    }
                }
                #endregion

                // Reached even when every key failed on its own, since those failures were handled
                // inside the loop.
                isSet = true;
                #endregion
            }
            catch (Exception exc)
            {
                // Only failures outside the per-key handling reach this point, and they leave
                // isSet false.
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            // The caller learns only whether the pass completed; m_oTaskItem holds whatever was
            // mapped up to that point.
            return isSet;
        }

        /// <summary>
        /// Same flow as SetMessageTableFields with a different table of keys. Recurrence keys here
        /// have no page-size check; the T8093 and T8094 dates apply only at the 32K page size; the
        /// RTF fallback uses LzfuDecoderVersion2; and objTaskAttachment is allocated when
        /// attachment ids are found.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetMessageTableFields_2010(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            // Becomes true once the key loop and the RTF fallback finish; failures inside single
            // keys do not clear it.
            bool isSet = false;
            try
            {
                // A new TaskItem per call, so nothing carries over from an earlier mapping on this
                // instance except fields such as strBody and TaskStatus.
                m_oTaskItem = new TaskItem();
                m_oTaskItem.m_objIPMClassType = IPMClassType.Task;
                #region Task PropTags
                // Keys are applied in dictionary enumeration order; when several keys set the same
                // target, the last one enumerated wins.
                foreach (string prop in p_dictColVal.Keys)
                {
                    ArrayList value = p_dictColVal[prop];
                    try
                    {
                        // Null lists and null first entries are skipped; an empty list throws here
                        // and is logged as an Error by the per-key catch.
                        if (value != null && value[0] != null)
                        {
                            switch (prop)
                            {
                                // Only the exact lowercase text "true" sets the flag; any other
                                // text, including "True", gives false.
                                case "Be1b": //PidTagHasAttachments - 27,50
                                    {
                                        if (value[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                        {
                                            boolHasAttachment = false;
                                        }
                                        break;
                                    }
                                // Fraction times 100, truncated: "0.4" gives 40, while "2" gives
                                // 200 and is reset to 0. Parse failures are swallowed without
                                // logging.
                                case "D808d": //08.08 % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            // Values outside 0 through 100 become 0, not the
                                            // nearest bound.
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same fraction-to-percent conversion as D808d.
                                case "D80cd": //cd.09 % Complete - 05.08, 47.08
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same conversion; this key is also handled by
                                // SetMessageTableFields.
                                case "D8147": //0.08 % Complete - 08,11
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same conversion as D808d; the last percent key enumerated sets
                                // PercentComplete.
                                case "D8121": //09.08 % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Same conversion as D808d.
                                case "D8098": //96.08 % Complete
                                    {
                                        try
                                        {
                                            string percent = value[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)(float.Parse(percent) * 100);
                                            if (m_oTaskItem.PercentComplete < 0 || m_oTaskItem.PercentComplete > 100)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                // Int32.Parse sits outside the inner try, so non-numeric text is
                                // logged as an Error by the per-key handler. Codes 0 through 4
                                // select a Status; other codes only change TaskStatus.
                                case "L808b": //8d.08 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L808b.
                                case "L8076": //2e.80 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L808b; the last status key
                                // enumerated decides Status.
                                case "L80cb": //34.80 Task Status, 1f.80 Task Status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same parsing and mapping as L808b.
                                case "L8084": //bf.80 Task status
                                    {
                                        TaskStatus = Int32.Parse(value[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0://Not Started (TodoStatusNoTask)
                                                    {
                                                        m_oTaskItem.Status = Status.NoTask;
                                                        break;
                                                    }
                                                case 1://In Progress (TodoStatusInProgress)
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                        break;
                                                    }
                                                case 2://Complete (TodoStatusDone)
                                                    {
                                                        m_oTaskItem.Status = Status.Done;
                                                        break;
                                                    }
                                                case 3://Waiting on someone else (TodoStatusWaiting)
                                                    {
                                                        m_oTaskItem.Status = Status.Waiting;
                                                        break;
                                                    }
                                                case 4://Deferred (TodoStatusDeferre)
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Importance is shifted up by one: a stored 0 becomes 1 and a
                                // stored 2 becomes 3. Parse failures are logged at Info level.
                                case "L26": //PR_IMPORTANCE (0x00170003)
                                    {
                                        try
                                        {
                                            m_oTaskItem.Importance = Int32.Parse(value[0].ToString());
                                            m_oTaskItem.Importance = m_oTaskItem.Importance + 1;
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // The text is copied unchanged into Categories.
                                case "MS8003": //f3.28
                                    {
                                        m_oTaskItem.Categories = value[0].ToString();
                                        break;
                                    }
                                // Same as MS8003; the later category key in enumeration order
                                // wins.
                                case "MS800e": //67.28
                                    {
                                        m_oTaskItem.Categories = value[0].ToString();
                                        break;
                                    }
                                // The text is copied unchanged into Companies.
                                case "MS8007": //f3.28
                                    {
                                        m_oTaskItem.Companies = value[0].ToString();
                                        break;
                                    }
                                // value[0] must be a byte array, decoded as ASCII with bytes above
                                // 0x7F turned into '?'. A non-empty result also suppresses the RTF
                                // fallback.
                                case "N1013":
                                    {
                                        try
                                        {
                                            ASCIIEncoding objAENC = new ASCIIEncoding();
                                            strBody = objAENC.GetString(((byte[])(value[0])));
                                            m_oTaskItem.Body = objAENC.GetString(((byte[])(value[0])));
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // The id text is stored for the Id column of the folder table.
                                case "N67b0":
                                    {
                                        strTaskId = value[0].ToString();
                                        break;
                                    }
                                // Attachment ids come as one text value. Each id resolved by
                                // GetAttachment is added to Attachments and recorded in
                                // m_attachOffsetList, and any exception is swallowed silently.
                                case "N67b3": //AttachmentFilenames
                                    {
                                        ArrayList objList = null;
                                        string[] arrayAttachmentIds = null;
                                        Attachment oAttachment = null;
                                        try
                                        {
                                            objList = p_dictColVal["N67b3"];
                                            if (objList[0] != null)
                                            {
                                                string attachmentStrId = objList[0].ToString();
                                                arrayAttachmentIds = null;

                                                // Only a true result with a non-null array replaces
                                                // Attachments, objTaskAttachment and
                                                // m_attachOffsetList; otherwise all three keep their
                                                // earlier contents.
                                                if ((EdbAttachment.GetAttachmentIds(attachmentStrId, out arrayAttachmentIds)) && (arrayAttachmentIds != null))
                                                {
                                                    m_oTaskItem.Attachments = new ArrayList();
                                                    // Sized to the number of ids; attachments skipped
                                                    // for a null lookup still take up a slot in this
                                                    // array's length.
                                                    objTaskAttachment = new EdbAttachment[arrayAttachmentIds.Length];
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iAttachCount = 0; iAttachCount < arrayAttachmentIds.Length; iAttachCount++)
                                                    {
                                                        oAttachment = null;
                                                        // A null attachment is logged at Info level and
                                                        // skipped, so Attachments can hold fewer entries
                                                        // than there are ids.
                                                        EdbAttachment.GetAttachment(arrayAttachmentIds[iAttachCount], false, p_strTableName, out oAttachment, m_appVariables);
                                                        if (oAttachment != null)
                                                        {
                                                            oAttachment.Attachment_ID = new AttachmentID("", "", "", "", arrayAttachmentIds[iAttachCount]);
                                                            m_oTaskItem.Attachments.Add(oAttachment);

                                                            // Records the table name, attachment id, m_messageID
                                                            // and file name, so m_messageID should be set before
                                                            // this call.
                                                            EdbEngine.AttachmentOffset obj = new EdbEngine.AttachmentOffset(p_strTableName, arrayAttachmentIds[iAttachCount], m_messageID, oAttachment.FileName);
                                                            m_attachOffsetList.Add(obj);
                                                        }
                                                        else
                                                        {
                                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Text that starts with "0000", or is empty, is skipped. Otherwise
                                // GetRecepients fills three strings that are copied to To, CC and
                                // BCC even if null.
                                case "N67b4": //Recipient Information
                                    {
                                        try
                                        {
                                            string To = null, Cc = null, Bcc = null, MessageRecipient = null;
                                            MessageRecipient = value[0].ToString();
                                            if (!MessageRecipient.StartsWith("0000") && MessageRecipient != "")
                                            {
                                                EdbRecipient.GetRecepients(MessageRecipient, ref To, ref Cc, ref Bcc);
                                                m_oTaskItem.To = To;
                                                m_oTaskItem.CC = Cc;
                                                m_oTaskItem.BCC = Bcc;
                                            }
                                            MessageRecipient = null; To = null; Cc = null; Bcc = null;
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Unlike SetMessageTableFields, no page-size check applies: the
                                // text is stored in Recurrence directly. The try only guards the
                                // ToString call.
                                case "N809d": //9d.31 Recurrence Start Date 
                                    {
                                        try
                                        {
                                            Recurrence = value[0].ToString();
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // Same as N809d; whichever recurrence key is enumerated last sets
                                // Recurrence.
                                case "N80c4": //c4.31 Recurrence Start Date 
                                    {
                                        try
                                        {
                                            Recurrence = value[0].ToString();
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        break;
                                    }
                                // The folder id text later keys the DataTable this task is filed
                                // into.
                                case "Q6748": //parent folder id
                                    {
                                        strFolderId = value[0].ToString();
                                        break;
                                    }
                                // The message class text goes to strType, for the Type column, and
                                // to m_oTaskItem.MessageClass.
                                case "S1a":
                                    {
                                        strType = value[0].ToString();
                                        m_oTaskItem.MessageClass = strType;
                                        break;
                                    }
                                // Copies this object's BillingInformation into the TaskItem
                                // without reading the column text.
                                case "S8006":
                                    {
                                        m_oTaskItem.BillingInformation = BillingInformation;
                                        break;
                                    }
                                // Copies the text straight to SenderEmailAddress; strFrom is not
                                // touched here.
                                case "S42":
                                    {
                                        m_oTaskItem.SenderEmailAddress = value[0].ToString();
                                        break;
                                    }
                                // The text is copied unchanged into Owner.
                                case "S8016":
                                    {
                                        m_oTaskItem.Owner = value[0].ToString();
                                        break;
                                    }
                                // Same as S8016; the later owner key in enumeration order wins.
                                case "S801f":
                                    {
                                        m_oTaskItem.Owner = value[0].ToString();
                                        break;
                                    }
                                // Uses the column text, unlike the Mileage keys in
                                // SetMessageTableFields, which copy this object's property.
                                case "S8125": //25.81
                                    {
                                        m_oTaskItem.Mileage = value[0].ToString();
                                        break;
                                    }
                                // Same as S8125.
                                case "S8196": //96.81
                                    {
                                        m_oTaskItem.Mileage = value[0].ToString();
                                        break;
                                    }
                                // Sets only m_oTaskItem.Body. strBody stays as it was, so a text
                                // body alone does not stop the RTF fallback below.
                                case "S1000":
                                    {
                                        m_oTaskItem.Body = value[0].ToString();
                                        break;
                                    }
                                // Windows file time converted to local time; 864000000000 ticks is
                                // one day after 1601-01-01 UTC. Bad values are logged at Info
                                // level.
                                case "T39":
                                    {
                                        try
                                        {
                                            // Convert.ToInt64 throws on non-numeric or oversized
                                            // text, and FromFileTime throws on negatives; both
                                            // land in the Info log.
                                            long l = System.Convert.ToInt64(value[0].ToString());
                                            m_oTaskItem.SentOn = DateTime.FromFileTime(l);
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Empty text leaves StartDate unchanged; otherwise the file time
                                // becomes a local start date.
                                case "T8081": //81.80 StartTime, 93.80 StartTime
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                                startDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Empty text leaves DueDate unchanged; otherwise the file time
                                // becomes a local due date.
                                case "T8082": //8e.80 EndTime, 96.80 EndTime
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same start-date conversion as T8081, with no page-size check.
                                case "T80aa": //aa.80 StartTime
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                                startDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same due-date conversion as T8082.
                                case "T80a9": //a9.81 EndTime
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same due-date conversion as T8082; the last end key enumerated
                                // decides DueDate.
                                case "T8087": //87.81 EndTime
                                    {
                                        try
                                        {
                                            string endDate = value[0].ToString();
                                            if (endDate != null && endDate != "")
                                            {
                                                m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                endDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Same start-date conversion as T8081.
                                case "T8088": //88.81 StartTime
                                    {
                                        try
                                        {
                                            string startDate = value[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                                startDate = null;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Applied only when the page size is 32K. At other page sizes this
                                // key is ignored even when it holds a valid date.
                                case "T8093": //ab.8f StartTime
                                    {
                                        try
                                        {
                                            // The page-size check comes before the value is read,
                                            // so at other page sizes even malformed text here
                                            // produces no log entry.
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_32K)
                                            {
                                                string startDate = value[0].ToString();
                                                if (startDate != null && startDate != "")
                                                {
                                                    m_oTaskItem.StartDate = DateTime.FromFileTime(Int64.Parse(startDate));
                                                    startDate = null;
                                                }
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                                // Applied only at the 32K page size, like T8093; the value goes to
                                // DueDate.
                                case "T8094": //ee.8f EndTime
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == (int)EdbEngine.PageSize.PAGE_32K)
                                            {
                                                string endDate = value[0].ToString();
                                                if (endDate != null && endDate != "")
                                                {
                                                    m_oTaskItem.DueDate = DateTime.FromFileTime(Int64.Parse(endDate));
                                                    endDate = null;
                                                }
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Per-key failures, such as a non-numeric status, are logged as Errors
                        // here before the next key is read.
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
                    }
                }

                //Added to check RTF if HTML body is not available
                if ((strBody == null || strBody == ""))
                {
                    // Only reached when strBody is null or empty; N1009 must then hold a byte
                    // array for the decode to run.
                    ArrayList numVal = null;
                    // A missing N1009 column leaves RTFBody unset with no log entry.
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        numVal = p_dictColVal["N1009"];
                        if (numVal[0] != null)
                        {
                            try
                            {
                                string rtfBody = null;
                                // LzfuDecoderVersion2 replaces lzfuDecoder here. A false return or
                                // a failed cast leaves RTFBody unset silently.
                                if (EdbHelper.LzfuDecoderVersion2((byte[])numVal[0], out rtfBody))
                                {
                                    m_oTaskItem.RTFBody = rtfBody;
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }
                    }
                }
                // Set even if every individual key failed, because those failures were handled
                // inside the loop.
                isSet = true;
                #endregion
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            // False only when something outside the per-key handling threw.
            return isSet;
        }

        //Initializes the Datatable with appropriate Column Names
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            // Adds the ten columns SetDatatableValues expects, each created by Columns.Add(string)
            // with string as its type. Calling this on a table that already has any of these names
            // throws DuplicateNameException, which is logged, and false is returned.
            bool bIsSet = false;
            try
            {
                // Column names must match the keys used in SetDatatableValues exactly, or setting
                // those cells throws.
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Start Date");
                p_dtabFolderItems.Columns.Add("Due Date");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                // "Posted on" is created, but SetDatatableValues never fills it, so it stays
                // DBNull in every row.
                p_dtabFolderItems.Columns.Add("Posted on");
                // Only reached when every Add succeeded; a failure partway leaves the earlier
                // columns already on the table.
                bIsSet = true;
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            return bIsSet;
        }

        //Sets appropriate Task stored fields in Datatable
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            // Returns true only once the row is actually in the table.
            bool bIsSet = false;
            try
            {
                // NewRow builds a row with the table's schema but does not attach it; Rows.Add
                // below does that.
                DataRow dtRow = p_dtabFolderItems.NewRow();
                // These values come from this object's own properties. Of them, the mapping
                // methods fill strTaskId, strFolderId, strType and boolHasAttachment; the subject,
                // date and start or due text come from whatever those properties already hold.
                dtRow["Id"] = strTaskId;
                dtRow["From"] = strFrom;
                dtRow["Subject"] = strSubject;
                dtRow["Date"] = strSentDate;
                // Start and due dates are set only when non-empty; otherwise those cells stay
                // DBNull.
                if (strStartDate != null && strStartDate != "")
                {
                    dtRow["Start Date"] = strStartDate;
                }
                if (strDueDate != null && strDueDate != "")
                {
                    dtRow["Due Date"] = strDueDate;
                }
                dtRow["Type"] = strType;
                dtRow["FolderID"] = strFolderId;
                // Written as "True" or "False", the ToString form of the bool.
                dtRow["Has Attachment"] = boolHasAttachment.ToString();

                // A missing column name in the table makes one of the assignments above throw
                // before this line, so no partial row is added.
                p_dtabFolderItems.Rows.Add(dtRow);
                bIsSet = true;
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            return bIsSet;
        }

        //Adds Task to the corresponding Datatable hash
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool AddItemToGlobalHash()
        {
            // Returns the result of the last table step that ran; false if any step failed or
            // threw.
            bool bISSet = false;
            DataTable dtTemp = null;
            try
            {
                // Tasks with the same strFolderId text share one DataTable, so rows build up per
                // folder across many EdbTask instances.
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    // The stored value is cast to DataTable; the map is expected to hold only
                    // DataTables under folder-id keys.
                    dtTemp = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    // Adds one row to the existing table, which already has its columns.
                    bISSet = SetDatatableValues(ref dtTemp);
                    if (bISSet)
                    {
                        // DataTable is a reference type, so this reassignment stores the same
                        // table that was just modified.
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtTemp;
                    }
                }
                else
                {
                    // First task for this folder: a new table gets its columns first and then this
                    // task's row.
                    dtTemp = new DataTable();
                    bISSet = InitializeDatatable(ref dtTemp);
                    if (bISSet)
                    {
                        // Skipped when the columns could not be added, so no row is ever written
                        // into a table without its schema.
                        bISSet = SetDatatableValues(ref dtTemp);
                    }
                    if (bISSet)
                    {
                        // Stored only after both steps succeed; a table whose column or row step
                        // failed is dropped.
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtTemp;
                    }
                }

            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace.ToString());
            }
            // True means this task's row is now in the folder's table.
            return bISSet;

        }

        //Sets Task properties for Viewer form view from the viewer table
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            // Nothing below changes this, so the method returns false whether or not the subject
            // was read.
            bool isSet = false;
            try
            {
                // A missing Subject column or a null row throws, and the empty catch below
                // swallows it, leaving strSubject as it was.
                strSubject = p_dtRow["Subject"].ToString();
            }
            catch
            {
            }
            return isSet;
        }
        #endregion
    }
}
