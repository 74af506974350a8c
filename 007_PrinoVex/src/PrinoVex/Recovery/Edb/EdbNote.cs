/*
 * Turns one note's column values into a NoteItem plus this object's own fields, then files a
 * summary row for the note in a per-folder DataTable held in the shared ApplicationVariables. The
 * values arrive as a dictionary from column key to a list whose first element is the value. A
 * caller builds the object with those variables and runs SetMessageTableFields or
 * SetMessageTableFields_2010, which differ in the keys they recognise. It then calls
 * AddItemToGlobalHash, which finds the table by the folder id that parsing set. Attachment ids
 * under one key are loaded through EdbAttachment and mirrored as offsets in m_attachOffsetList.
 * The parsing and table methods catch their own exceptions, returning false when an error reaches
 * their outer handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using log4net;
using EdbEngine;
using TORTEZA.SysMessagingItems;
using System.Data;
using System.Runtime.CompilerServices;
using System.Data.Odbc;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one parsed note. The parsing methods replace m_oNoteItem on each call but leave the
    /// other fields from an earlier call in place until a key overwrites them.
    /// </summary>
    public class EdbNote
    {
        /// <summary>
        /// Shared state. It is handed to EdbAttachment.GetAttachment for every attachment and holds
        /// hshFidDatatableMap, the folder-id-to-DataTable map that AddItemToGlobalHash fills.
        /// </summary>
        EdbEngine.ApplicationVariables m_appVariables;

        #region Members

        /// <summary>
        /// A new item is created at the start of each parsing call, so a second call drops the
        /// previous item together with its attachments.
        /// </summary>
        public TORTEZA.SysMessagingItems.NoteItem m_oNoteItem;
        internal EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Copied into every AttachmentOffset the parsing methods create. It is only read there, so
        /// the offsets carry whatever value it holds at that moment, or null if it was never
        /// assigned.
        /// </summary>
        internal string m_messageID;
        /// <summary>
        /// Runs parallel to m_oNoteItem.Attachments: one AttachmentOffset per attachment that
        /// loaded, in the same order. It is recreated whenever the attachment key yields an id
        /// array.
        /// </summary>
        internal ArrayList m_attachOffsetList;
        internal static Hashtable f_hshNoteMap = new Hashtable();
        public EdbAttachment[] objNoteAttachment;
        /// <summary>
        /// Backing fields for the properties below. The parsing methods set only the folder id,
        /// note id, attachment flag, date, body and type here; the other parsed values go only to
        /// m_oNoteItem.
        /// </summary>
        private string m_strFolderId = null;
        private int m_iColor =0;
        private string m_strCategories =null;
        private string m_strNoteId = null;
        private string m_strFrom = null;
        private string m_strSubject = null;
        private bool m_boolHasAttachment = false;
        /// <summary>
        /// Kept as the text from DateTime.ToString(), which uses the current culture, rather than
        /// as a DateTime.
        /// </summary>
        private string m_strDate = null;
        /// <summary>
        /// Also the test for the RTF fallback: parsing decodes N1009 only when this is still null
        /// or empty after the key loop.
        /// </summary>
        private string m_strBody = null;
        private string m_strType = null;
        private EdbRecipient[] m_objTo;
        private string m_strRTFBody = null;
        private EdbRecipient[] m_objCC;
        private EdbRecipient[] m_objBCC;
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the shared variables and nothing else, so every field keeps its default until a
        /// parsing method runs.
        /// </summary>
        public EdbNote(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Getters are public while most setters are internal, so outside the assembly these values
        /// are read-only. strSubject is the one property with a public setter.
        /// </summary>
        public string strFolderId { get { return m_strFolderId; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strFolderId = value; } }
        public int Color { get { return m_iColor; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_iColor = value; } }
        public string Categories { get { return m_strCategories; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strCategories = value; } }
        public string strNoteId { get { return m_strNoteId; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strNoteId = value; } }
        public string strFrom { get { return m_strFrom; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strFrom = value; } }
        public string strSubject { get { return m_strSubject; } [MethodImpl(MethodImplOptions.NoInlining)] set { m_strSubject = value; } }
        public bool boolHasAttachment { get { return m_boolHasAttachment; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_boolHasAttachment = value; } }
        public string strDate { get { return m_strDate; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strDate = value; } }
        public string strBody { get { return m_strBody; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strBody = value; } }
        public string strType { get { return m_strType; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strType = value; } }
        public EdbRecipient[] To { get { return m_objTo; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_objTo = value; } }
        public string strRTFBody { get { return m_strRTFBody; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_strRTFBody = value; } }
        public EdbRecipient[] CC { get { return m_objCC; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_objCC = value; } }
        public EdbRecipient[] BCC { get { return m_objBCC; } [MethodImpl(MethodImplOptions.NoInlining)] internal set { m_objBCC = value; } }
        #endregion

        #region Methods

        /// <summary>
        /// Visits every key of p_dictColVal. For each recognised key whose list has a non-null
        /// first element, it copies that element into m_oNoteItem or into this object's fields;
        /// only element 0 of a list is ever read, and unrecognised keys are ignored. Each key runs
        /// in its own try, so one bad value is logged and the rest still apply. The method returns
        /// true once the loop and the body fallback finish, even if single keys failed. It returns
        /// false when an error escapes, for example when the dictionary is null. Both ref
        /// parameters are only read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            Boolean p_boolRetVal = false;
            try
            {

                // Tagged as a note before any key is read, so the type is set even if every key
                // later fails.
                m_oNoteItem = new NoteItem();
                m_oNoteItem.m_objIPMClassType = IPMClassType.Note;
                ArrayList alTemp;
                foreach (String strKey in p_dictColVal.Keys)
                {
                    alTemp = p_dictColVal[strKey];
                    try
                    {
                        // An empty list makes alTemp[0] throw ArgumentOutOfRangeException, which
                        // the per-key catch logs at Error level. A null list or a null first
                        // element is skipped silently.
                        if ((alTemp != null) && (alTemp[0] != null))
                        {
                            switch (strKey)
                            {
                                // Three keys feed the same Color, so when more than one is present
                                // the key enumerated last wins. int.Parse throws on text such as
                                // "" or "12.5", and the per-key catch logs it.
                                case "L8213":
                                    m_oNoteItem.Color = int.Parse(alTemp[0].ToString());
                                    break;
                                case "L8223":
                                    m_oNoteItem.Color = int.Parse(alTemp[0].ToString());
                                    break;
                                case "L8228":
                                    m_oNoteItem.Color = int.Parse(alTemp[0].ToString());
                                    break;
                                case "S42":
                                    m_oNoteItem.SenderEmailAddress = alTemp[0].ToString();
                                    break;
                                // Se1d and S70 both write Subject; as with Color, the key
                                // enumerated later overwrites the earlier one.
                                case "Se1d":
                                    m_oNoteItem.Subject = alTemp[0].ToString();
                                    break;
                                case "S70":
                                    m_oNoteItem.Subject = alTemp[0].ToString();
                                    break;
                                case "Q6748":
                                    // AddItemToGlobalHash uses this value as its map key, so it
                                    // depends on this key having been parsed.
                                    strFolderId = alTemp[0].ToString();
                                    break;
                                case "N67b0":
                                    strNoteId = alTemp[0].ToString();
                                    break;
                                // The comparison is ordinal and case-sensitive: only the exact
                                // text "true" sets the flag, while "True", "1" or any other value
                                // clears it.
                                case "Be1b":
                                    if (alTemp[0].ToString() == "true")
                                        boolHasAttachment = true;
                                    else
                                        boolHasAttachment = false;
                                    break;
                                // The value is turned into bytes by EdbHelper.HexStringToByteArray
                                // and read as ASCII, which gives the same text to strBody and
                                // HTMLBody. ASCII decoding maps each byte above 0x7F to '?', so
                                // bytes 0x48 0x69 give "Hi" while 0xE9 gives "?". A failure is
                                // logged at Info level and does not stop the other keys.
                                case "N1013":
                                    String strHexBody = null;
                                    Byte[] bytHexBody = null;
                                    try
                                    {
                                        strHexBody = alTemp[0].ToString();
                                        bytHexBody = EdbHelper.HexStringToByteArray(strHexBody);
                                        ASCIIEncoding ascii = new ASCIIEncoding();
                                        strBody = ascii.GetString(bytHexBody);
                                        m_oNoteItem.HTMLBody = ascii.GetString(bytHexBody);
                                    }
                                    catch (Exception e)
                                    {

                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    strHexBody = null;
                                    bytHexBody = null;
                                    break;
                                // MS80db, MS8008 and MS8025 all write Categories; the one
                                // enumerated last wins.
                                case "MS80db":
                                    m_oNoteItem.Categories = alTemp[0].ToString();
                                    break;
                                case "MS8008":
                                    m_oNoteItem.Categories = alTemp[0].ToString();
                                    break;
                                case "MS8025":
                                    m_oNoteItem.Categories = alTemp[0].ToString();
                                    break;
                                // Sets both strBody and HTMLBody, so this key also suppresses the
                                // RTF fallback. It and N1013 overwrite each other in enumeration
                                // order.
                                case "S1000":
                                    strBody = alTemp[0].ToString();
                                    m_oNoteItem.HTMLBody = alTemp[0].ToString();
                                    break;
                                // The value is parsed as a 64-bit Windows file time, counted in
                                // 100-nanosecond ticks since 1601-01-01 UTC, and converted to
                                // local time before it is formatted. For example, 864000000000 is
                                // one day of ticks and gives 1601-01-02 00:00 UTC, shown in local
                                // time. Non-numeric text throws FormatException and a negative
                                // number throws ArgumentOutOfRangeException; both are logged at
                                // Info level and leave strDate unchanged.
                                case "T39":
                                    try
                                    {
                                        Int64 i64 = Convert.ToInt64(alTemp[0].ToString());
                                        DateTime dt = DateTime.FromFileTime(i64);
                                        strDate = dt.ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    break;
                                // strType and MessageClass receive the same text; strType is what
                                // the summary row shows under Type.
                                case "S1a":
                                    strType = alTemp[0].ToString();
                                    m_oNoteItem.MessageClass = alTemp[0].ToString();
                                    break;
                                // GetRecepients splits the single value into To, CC and BCC
                                // strings through its ref arguments. They start as null, so any
                                // one it leaves unfilled is stored as null on the NoteItem.
                                case "N67b4":
                                    // Declared in this section but also used by the N67b3 section.
                                    // C# switch sections share one scope, so moving or removing
                                    // this declaration breaks that section.
                                    String tempRec = null;
                                    try
                                    {
                                        string recTo = null;
                                        string recCC = null;
                                        string recBCC = null;
                                        tempRec = null;
                                        tempRec = alTemp[0].ToString();
                                        EdbRecipient.GetRecepients(tempRec, ref recTo, ref recCC, ref recBCC);
                                        m_oNoteItem.To = recTo;
                                        m_oNoteItem.CC = recCC;
                                        m_oNoteItem.BCC = recBCC;
                                        tempRec = null;
                                        recTo = null;
                                        recCC = null;
                                        recBCC = null;
                                    }
                                    catch (Exception e)
                                    {

                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    break;
                                // Reads the list from the dictionary again under the same key, so
                                // alAttachIds is the same list as alTemp. When GetAttachmentIds
                                // returns true with a non-null array, both attachment lists are
                                // replaced by new empty ones and each id is loaded by
                                // GetAttachment against p_strTableName. An id whose load returns
                                // null is logged and skipped. The two lists therefore stay equal
                                // in length and order but can be shorter than the id array: three
                                // ids with the second failing give two attachments and two
                                // offsets.
                                case "N67b3":
                                    ArrayList alAttachIds = null;
                                    String[] arrStrAttachmentsIds = null;
                                    Attachment attachmentTemp = null;
                                    // Exceptions in this section are caught without logging. The
                                    // lists keep whatever attachments were added before the
                                    // failure.
                                    try
                                    {
                                        alAttachIds = p_dictColVal["N67b3"];
                                        if (alAttachIds[0] != null)
                                        {
                                            tempRec = alAttachIds[0].ToString();
                                            arrStrAttachmentsIds = null;

                                            if (EdbAttachment.GetAttachmentIds(tempRec, out arrStrAttachmentsIds))
                                            {
                                                if (arrStrAttachmentsIds != null)
                                                {
                                                    m_oNoteItem.Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iCntr = 0; iCntr < arrStrAttachmentsIds.Length; iCntr++)
                                                    {
                                                        attachmentTemp = null;
                                                        EdbAttachment.GetAttachment(arrStrAttachmentsIds[iCntr], false, p_strTableName, out attachmentTemp, m_appVariables);
                                                        if (attachmentTemp != null)
                                                        {
                                                            // Only the raw id string goes into the fifth
                                                            // argument; the other four are empty.
                                                            attachmentTemp.Attachment_ID = new AttachmentID("", "", "", "", arrStrAttachmentsIds[iCntr]);
                                                            m_oNoteItem.Attachments.Add(attachmentTemp);
                                                            // Records the table name, the id, m_messageID as it
                                                            // stands now and the loaded file name, at the same
                                                            // index as the attachment just added.
                                                            AttachmentOffset objAttachOffset = new AttachmentOffset(p_strTableName, arrStrAttachmentsIds[iCntr], m_messageID, attachmentTemp.FileName);
                                                            m_attachOffsetList.Add(objAttachOffset);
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
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        alAttachIds = null;
                                        arrStrAttachmentsIds = null;
                                        attachmentTemp = null;
                                    }

                                    break;

                            }

                        }//End of if ((alTemp != null) && (alTemp[0] != null))
                    }//End of try
                    catch (Exception exp)
                    {
                        // A failure on one key is logged at Error level, and the loop moves on to
                        // the next key.
                        ObjectHolder.m_objLogFile.Error(exp.Message); ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                    }
                }//End of for each

                // Runs after the loop so that it sees the final strBody from either N1013 or
                // S1000. strBody is not reset at the start of the method, so on an instance that
                // was parsed before, a leftover body also skips this fallback.
                if (strBody == null || strBody == "")
                {
                    ArrayList alRtfBody = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        alRtfBody = p_dictColVal["N1009"];
                        // An empty N1009 list makes this index throw outside the inner try. That
                        // case reaches the outer catch, and the method returns false.
                        if (alRtfBody[0] != null)
                        {
                            try
                            {
                                // The hex text becomes bytes and is passed to
                                // EdbHelper.LzfuDecoderVersion2. RTFBody is set only when that
                                // returns true; any exception is discarded without logging and
                                // leaves RTFBody unset.
                                Byte[] bytRtfBody = EdbHelper.HexStringToByteArray(alRtfBody[0].ToString());
                                String strRtfBody = null;
                                if (EdbHelper.LzfuDecoderVersion2(bytRtfBody, out strRtfBody))
                                {
                                    m_oNoteItem.RTFBody = strRtfBody;
                                    strRtfBody = null;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Reached only when nothing escaped to the outer catch; failures on single keys
                // above do not change this result.
                p_boolRetVal = true;
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message); ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return p_boolRetVal;
        }


        /// <summary>
        /// Uses the same loop, per-key error handling and RTF fallback as SetMessageTableFields,
        /// but recognises a different set of keys. There are no Color keys, Categories comes from
        /// MS8003 alone, and S1000 sets HTMLBody but not strBody. The RTF fallback is therefore
        /// skipped only when N1013 gives a non-empty body or a body is left from an earlier call,
        /// even when S1000 supplied HTML.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            Boolean p_boolRetVal = false;
            try
            {

                m_oNoteItem = new NoteItem();
                m_oNoteItem.m_objIPMClassType = IPMClassType.Note;


                ArrayList alTemp;

                foreach (String strKey in p_dictColVal.Keys)
                {
                    alTemp = p_dictColVal[strKey];
                    try
                    {
                        if ((alTemp != null) && (alTemp[0] != null))
                        {
                            switch (strKey)
                            {
                                case "S42":
                                    m_oNoteItem.SenderEmailAddress = alTemp[0].ToString();
                                    break;
                                case "Se1d":
                                    m_oNoteItem.Subject = alTemp[0].ToString();
                                    break;
                                case "S70":
                                    m_oNoteItem.Subject = alTemp[0].ToString();
                                    break;                                
                                case "Q6748":
                                    strFolderId = alTemp[0].ToString();
                                    break;
                                case "MS8003":
                                    m_oNoteItem.Categories = alTemp[0].ToString();
                                    break;
                                case "N67b0":
                                    strNoteId = alTemp[0].ToString();
                                    break;
                                case "Be1b":
                                    if (alTemp[0].ToString() == "true")
                                        boolHasAttachment = true;
                                    else
                                        boolHasAttachment = false;
                                    break;
                                // Uses the same hex-to-ASCII decoding as the other method, with
                                // '?' for bytes above 0x7F. Here it is the only key that sets
                                // strBody.
                                case "N1013":
                                    String strHexBody = string.Empty;
                                    Byte[] bytHexBody = null;
                                    ASCIIEncoding ascii = null;
                                    try
                                    {
                                        strHexBody = alTemp[0].ToString();
                                        bytHexBody = EdbHelper.HexStringToByteArray(strHexBody);
                                        ascii = new ASCIIEncoding();
                                        strBody = ascii.GetString(bytHexBody);
                                        m_oNoteItem.HTMLBody = ascii.GetString(bytHexBody);
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    finally
                                    {
                                        strHexBody = null;
                                        bytHexBody = null;
                                        ascii = null;
                                    }
                                    break;                                
                                // Only HTMLBody is set, so this value never suppresses the RTF
                                // fallback below.
                                case "S1000":
                                    m_oNoteItem.HTMLBody = alTemp[0].ToString();
                                    break;
                                case "T39":
                                    try
                                    {
                                        Int64 i64 = Convert.ToInt64(alTemp[0].ToString());
                                        DateTime dt = DateTime.FromFileTime(i64);
                                        strDate = dt.ToString();
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    break;
                                case "S1a":
                                    strType = alTemp[0].ToString();
                                    m_oNoteItem.MessageClass = alTemp[0].ToString();
                                    break;
                                case "N67b4":
                                    // As in the other method, this declaration is reused by the
                                    // N67b3 section through the shared switch scope.
                                    String tempRec = null;
                                    try
                                    {
                                        string recTo = null;
                                        string recCC = null;
                                        string recBCC = null;
                                        tempRec = null;
                                        tempRec = alTemp[0].ToString();
                                        EdbRecipient.GetRecepients(tempRec, ref recTo, ref recCC, ref recBCC);
                                        m_oNoteItem.To = recTo;
                                        m_oNoteItem.CC = recCC;
                                        m_oNoteItem.BCC = recBCC;
                                        tempRec = null;
                                        recTo = null;
                                        recCC = null;
                                        recBCC = null;
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Info(e.Message); ObjectHolder.m_objLogFile.Info(e.StackTrace);
                                    }
                                    break;
                                // Loads attachments exactly as SetMessageTableFields does. Loaded
                                // ids fill Attachments and m_attachOffsetList in step, null loads
                                // are logged and skipped, and exceptions are dropped without
                                // logging.
                                case "N67b3":
                                    ArrayList alAttachIds = null;
                                    String[] arrStrAttachmentsIds = null;
                                    Attachment attachmentTemp = null;
                                    try
                                    {
                                        alAttachIds = p_dictColVal["N67b3"];
                                        if (alAttachIds[0] != null)
                                        {
                                            tempRec = alAttachIds[0].ToString();
                                            arrStrAttachmentsIds = null;

                                            if (EdbAttachment.GetAttachmentIds(tempRec, out arrStrAttachmentsIds))
                                            {
                                                if (arrStrAttachmentsIds != null)
                                                {
                                                    m_oNoteItem.Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iCntr = 0; iCntr < arrStrAttachmentsIds.Length; iCntr++)
                                                    {
                                                        attachmentTemp = null;
                                                        EdbAttachment.GetAttachment(arrStrAttachmentsIds[iCntr], false, p_strTableName, out attachmentTemp, m_appVariables);
                                                        if (attachmentTemp != null)
                                                        {
                                                            attachmentTemp.Attachment_ID = new AttachmentID("", "", "", "", arrStrAttachmentsIds[iCntr]);
                                                            m_oNoteItem.Attachments.Add(attachmentTemp);
                                                            AttachmentOffset objAttachOffset = new AttachmentOffset(p_strTableName, arrStrAttachmentsIds[iCntr], m_messageID, attachmentTemp.FileName);
                                                            m_attachOffsetList.Add(objAttachOffset);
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
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        alAttachIds = null;
                                        arrStrAttachmentsIds = null;
                                        attachmentTemp = null;
                                    }

                                    break;

                            }

                        }//End of if ((alTemp != null) && (alTemp[0] != null))
                    }//End of try
                    catch (Exception exp)
                    {
                        ObjectHolder.m_objLogFile.Error(exp.Message); ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                    }
                }//End of for each

                // S1000 does not write strBody here, so a note that has only an S1000 body still
                // gets RTFBody decoded from N1009 when that key is present.
                if (strBody == null || strBody == "")
                {
                    ArrayList alRtfBody = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        alRtfBody = p_dictColVal["N1009"];
                        // As in the other method, an empty N1009 list throws outside the inner
                        // try, and the method then returns false.
                        if (alRtfBody[0] != null)
                        {
                            try
                            {
                                Byte[] bytRtfBody = EdbHelper.HexStringToByteArray(alRtfBody[0].ToString());
                                String strRtfBody = null;
                                if (EdbHelper.LzfuDecoderVersion2(bytRtfBody, out strRtfBody))
                                {
                                    m_oNoteItem.RTFBody = strRtfBody;
                                }
                                bytRtfBody = null;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                p_boolRetVal = true;
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message); ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return p_boolRetVal;
        }


        /// <summary>
        /// Adds the eight summary columns; Columns.Add(name) creates each as a string column. The
        /// names must match the ones SetDatatableValues writes. A table that already has any of
        /// these names makes Columns.Add throw DuplicateNameException, which is logged and returns
        /// false, so this is meant for a new, empty table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            Boolean p_boolRetVal = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                // SetDatatableValues does not write this column, so it stays DBNull in every row
                // this class adds.
                p_dtabFolderItems.Columns.Add("Posted on");
                p_boolRetVal = true;

            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message); ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return p_boolRetVal;
        }

        /// <summary>
        /// Builds one row from this object's property values and appends it. The row is added only
        /// after every assignment succeeds, so a failure leaves the table unchanged. A table
        /// missing any of the seven named columns makes the indexer throw ArgumentException, which
        /// is logged and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            Boolean p_boolRetVal = false;
            try
            {
                DataRow dtrTemp = p_dtabFolderItems.NewRow();
                dtrTemp["Id"] = strNoteId;
                // Neither parsing method assigns strFrom or strSubject; they write
                // SenderEmailAddress and Subject on m_oNoteItem. These two cells hold whatever was
                // set through the properties.
                dtrTemp["From"] = strFrom;
                dtrTemp["Subject"] = strSubject;
                dtrTemp["Type"] = strType;
                dtrTemp["Date"] = strDate;
                dtrTemp["FolderID"] = strFolderId;
                // Stored as the text "True" or "False", matching the string column.
                dtrTemp["Has Attachment"] = boolHasAttachment.ToString();
                p_dtabFolderItems.Rows.Add(dtrTemp);
                p_boolRetVal = true;
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return p_boolRetVal;
        }


        /// <summary>
        /// Appends this note's summary row to its folder's DataTable in the shared map, creating
        /// the table when the folder id is not yet a key. strFolderId comes from parsing, so a
        /// parsing method must run first. Example: the first note with folder id F1 creates a table
        /// with columns and one row; a second note with F1 finds that table and appends to it,
        /// giving two rows. It returns false when column setup, row creation or map access fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Boolean AddItemToGlobalHash()
        {
            Boolean boolRetVal = false;
            DataTable dtabFolderItems = null;
            try
            {
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    // DataTable is a reference type and SetDatatableValues never reassigns its
                    // argument. The row therefore lands in the stored table itself, and the
                    // write-back below stores the same object again.
                    dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    boolRetVal = SetDatatableValues(ref dtabFolderItems);
                    if (boolRetVal)
                    {
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtabFolderItems;
                    }
                }
                else
                {
                    // A new table enters the map only when both column setup and its first row
                    // succeed. This path never stores a table without its columns.
                    dtabFolderItems = new DataTable();
                    boolRetVal = InitializeDatatable(ref dtabFolderItems);

                    if (boolRetVal)
                    {
                        boolRetVal = SetDatatableValues(ref dtabFolderItems);
                    }
                    if (boolRetVal)
                    {
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtabFolderItems;
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            return boolRetVal;
        }
        #endregion
    }

}
