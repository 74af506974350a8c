/*
 * Builds a mail object from one message row whose columns arrive as a dictionary of value lists.
 * SetMessageTableFields picks one of two paths. If the F6659 column holds data, the message is
 * extracted from the stream, written by CreateEml to a temporary .eml file, parsed with Chilkat in
 * ConvertEmlToEdbMsgObj, and then deleted. Otherwise fields are read column by column, with bodies
 * falling back from HTML to text to ASCII to compressed RTF, which LzfuDecoderVersion2 decodes.
 * SetPropertiesFromViewTable later patches m_objMail from a view row, and most failures are logged
 * or swallowed rather than thrown.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Logger;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds the state for one message extraction: the application settings used for stop checks
    /// and the stream path, the message ID and attachment offsets that SetMessageTableFields
    /// records, and m_objMail, which SetPropertiesFromViewTable updates and which must be assigned
    /// before that call.
    /// </summary>
    public class EmailItemWorker
    {
        #region "PROPERTIES"
        string m_Subject;
        EdbRecipient[] m_objTo;
        EdbRecipient[] m_objCC;
        EdbRecipient[] m_objBCC;
        /// <summary>
        /// Read by SetMessageTableFields to seed the sender name and address before the N67b6
        /// column is decoded.
        /// </summary>
        EdbRecipient m_objFrom;
        string m_strSenderEmail;
        DateTime m_SentOn;
        string m_RTFBody;
        /// <summary>
        /// After the L26 column is read, this holds the stored value plus one, while the Mail
        /// object keeps the value as stored.
        /// </summary>
        int m_Importance;
        internal string m_Body;
        /// <summary>
        /// Starts null, and in this class only the Attachments setter assigns it; the column path
        /// puts attachments on the Mail object instead.
        /// </summary>
        internal EdbAttachment[] objAttachment = null;
        /// <summary>
        /// Supplies isStopEventRaised, which is polled between long steps so that a stop returns
        /// false early, and strStmPath, which is passed to the stream extractor.
        /// </summary>
        EdbEngine.ApplicationVariables m_appVariables = null;
        /// <summary>
        /// Static, so one logger serves every instance; it is assigned once in the static
        /// constructor.
        /// </summary>
        internal static log4net.ILog m_objLogFile;
        /// <summary>
        /// Target of SetPropertiesFromViewTable; if it is null there, the first access throws and
        /// the catch only logs it.
        /// </summary>
        internal TORTEZA.SysMessagingItems.Mail m_objMail;
        internal EdbEngine.EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Rebuilt each time the column path finds attachment IDs, with one AttachmentOffset per
        /// loaded attachment; it is left unchanged on the stream path or when no IDs are parsed.
        /// </summary>
        internal ArrayList m_attachOffsetList;
        /// <summary>
        /// Copied into every AttachmentOffset, so it should be set before SetMessageTableFields
        /// runs.
        /// </summary>
        internal string m_messageID;

        /// <summary>
        /// While this is null or empty, SetMessageTableFields copies both the S70 subject and the
        /// Le08 size; once it is set, both columns are skipped.
        /// </summary>
        public string strSubject
        {
            get
            {
                return m_Subject;
            }
            internal set
            {
                m_Subject = value;
            }
        }
        public EdbRecipient[] To
        {
            get
            {
                return m_objTo;
            }
            internal set
            {
                m_objTo = value;
            }
        }
        public EdbRecipient[] CC
        {
            get
            {
                return m_objCC;
            }
            internal set
            {
                m_objCC = value;
            }
        }
        public EdbRecipient[] BCC
        {
            get
            {
                return m_objBCC;
            }
            internal set
            {
                m_objBCC = value;
            }
        }
        public EdbRecipient From
        {
            get
            {
                return m_objFrom;
            }
            internal set
            {
                m_objFrom = value;
            }
        }
        public string strSenderEmail
        {
            get
            {
                return m_strSenderEmail;
            }
            internal set
            {
                m_strSenderEmail = value;
            }
        }
        /// <summary>
        /// SetMessageTableFields writes dates to the Mail object, not here, but its catch blocks
        /// log this value.
        /// </summary>
        public DateTime SentOn
        {
            get
            {
                return m_SentOn;
            }
            set
            {
                m_SentOn = value;
            }
        }
        public string RTFBody
        {
            get
            {
                return m_RTFBody;
            }
            set
            {
                m_RTFBody = value;
            }
        }
        public int Importance
        {
            get
            {
                return m_Importance;
            }
            set
            {
                m_Importance = value;
            }
        }
        public string MessageBody
        {
            get
            {
                return m_Body;
            }
            internal set
            {
                m_Body = value;
            }
        }
        public EdbAttachment[] Attachments
        {
            get
            {
                return objAttachment;
            }
            internal set
            {
                objAttachment = value;
            }
        }

        /// <summary>
        /// Runs once before the class is first used, so m_objLogFile is ready for every instance.
        /// </summary>
        static EmailItemWorker()
        {
            m_objLogFile = log4net.LogManager.GetLogger("");
        }

        /// <summary>
        /// Keeps only the settings reference; m_messageID, m_objMail and From start at their
        /// defaults and must be assigned before the methods that read them.
        /// </summary>
        public EmailItemWorker(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }

        string m_strMessageID;
        public string strMessageID
        {
            get
            {
                return m_strMessageID;
            }
            internal set
            {
                m_strMessageID = value;
            }
        }
        string m_strTransportHeader;
        public string strTransportHeader
        {
            get
            {
                return m_strTransportHeader;
            }
            internal set
            {
                m_strTransportHeader = value;
            }
        }
        #endregion
        #region "FUNCTIONS"

        /// <summary>
        /// Writes the raw eml data to a physical .Eml file, fills the Mail Object from it and returns the eml path
        /// </summary>
        private string ConvertEmlToEdbMsgObj(object p_objEmldata, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
        {
            // Becomes whatever CreateEml returns, which is an empty string if the write failed;
            // when loading succeeds the file is deleted below, so the returned path then names a
            // file that no longer exists.
            string strFullPath = null;
            // Reused in turn as the count for attachments, BCC, CC and To, with lngTempIndex as
            // the shared loop index.
            int lngAttCount = 0;
            int lngTempIndex = 0;
            try
            {
                // True marks the data as raw bytes; with false, CreateEml would write nothing and
                // return an empty path.
                strFullPath = CreateEml(p_objEmldata, true);

                TORTEZA.SysMessagingItems.Attachment objLocalAtt;

                Chilkat.Email emlLocal = new Chilkat.Email();

                // When LoadEml fails nothing below runs, the Mail object stays as it was, and the
                // temporary file is not removed.
                if (emlLocal.LoadEml(strFullPath))
                {
                    lngAttCount = emlLocal.NumAttachments;

                    if (lngAttCount > 0)
                    {
                        // A fresh list replaces any attachments the Mail object already had, but
                        // only when the message has at least one attachment.
                        p_emailItem.Attachments = new System.Collections.ArrayList();
                        for (lngTempIndex = 0; lngTempIndex < lngAttCount; lngTempIndex++)
                        {             
                            objLocalAtt = new TORTEZA.SysMessagingItems.Attachment();

                            objLocalAtt.FileName = emlLocal.GetAttachmentFilename(lngTempIndex);
                            // Path.GetExtension can throw on characters that are not allowed in
                            // paths; this is ignored, Extension stays unset, and the file name is
                            // still kept.
                            try
                            {
                                if (!string.IsNullOrEmpty(objLocalAtt.FileName))
                                {
                                    objLocalAtt.Extension = Path.GetExtension(objLocalAtt.FileName);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            objLocalAtt.AsArray = emlLocal.GetAttachmentData(lngTempIndex);
                            // FileSize keeps its default when no data comes back.
                            if (objLocalAtt.AsArray != null)
                            {
                                objLocalAtt.FileSize = objLocalAtt.AsArray.Length;
                            }
                            objLocalAtt.ContentID = emlLocal.GetAttachmentContentID(lngTempIndex);
                            p_emailItem.Attachments.Add(objLocalAtt);
                        }
                    }
                    lngAttCount = emlLocal.NumBcc;
                    // Addresses are appended to whatever BCC already holds, each followed by a
                    // semicolon, and the trailing semicolons are trimmed. For example, a@x and b@y
                    // give a@x;b@y; and then a@x;b@y. A null starting value concatenates as empty.
                    if (lngAttCount > 0)
                    {
                        for (lngTempIndex = 0; lngTempIndex < lngAttCount; lngTempIndex++)
                        {
                            p_emailItem.BCC = p_emailItem.BCC + emlLocal.GetBcc(lngTempIndex) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.BCC))
                        {
                            p_emailItem.BCC = p_emailItem.BCC.TrimEnd(';');
                        }
                    }

                    lngAttCount = emlLocal.NumCC;
                    if (lngAttCount > 0)
                    {
                        for (lngTempIndex = 0; lngTempIndex < lngAttCount; lngTempIndex++)
                        {
                            p_emailItem.CC = p_emailItem.CC + emlLocal.GetCC(lngTempIndex) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.CC))
                        {
                            p_emailItem.CC = p_emailItem.CC.TrimEnd(';');
                        }
                    }

                    // Same append-and-trim pattern as BCC, so earlier To text is extended rather
                    // than replaced.
                    lngAttCount = emlLocal.NumTo;
                    if (lngAttCount > 0)
                    {
                        for (lngTempIndex = 0; lngTempIndex < lngAttCount; lngTempIndex++)
                        {
                            p_emailItem.To = p_emailItem.To + emlLocal.GetTo(lngTempIndex) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.To))
                        {
                            p_emailItem.To = p_emailItem.To.TrimEnd(';');
                        }
                    }

                    // Sender address and name are taken from the parsed header only when the raw
                    // From header is non-empty; otherwise any existing values stay.
                    if (!string.IsNullOrEmpty(emlLocal.From))
                    {
                        p_emailItem.SenderEmailAddress = emlLocal.FromAddress;
                        p_emailItem.SenderName = emlLocal.FromName;
                    }

                    // ReceivedDateTime is a plain copy of SentOn here.
                    if (p_objEmldata != null)
                    {
                        p_emailItem.SentOn = emlLocal.EmailDate;
                        p_emailItem.ReceivedDateTime = p_emailItem.SentOn;
                    }
                    // Every embedded null character becomes a space, so the subject keeps its
                    // length.
                    p_emailItem.Subject = emlLocal.Subject.Replace('\0', ' ');

                    // Size is wrapped separately so that a failure here does not skip the body,
                    // header and file-deletion steps that follow.
                    try
                    {
                        p_emailItem.Size = emlLocal.Size;
                    }
                    catch (Exception ex)
                    {
                    }

                    // Both bodies are read when present: plain text goes to Body and HTML to
                    // ByteArrHtmlBody, and neither replaces the other.
                    if (emlLocal.HasPlainTextBody())
                    {
                        p_emailItem.Body = emlLocal.GetPlainTextBody();
                    }
                    if (emlLocal.HasHtmlBody())
                    {                        
                        string strLocalHtmlBody = null;
                        strLocalHtmlBody=emlLocal.GetHtmlBody();
                       
                        if (!string.IsNullOrEmpty(strLocalHtmlBody))
                        {
                            // These are case-sensitive substring checks. For example, <p>hi</p>
                            // becomes <html><p>hi</p></html>, while a body that already holds
                            // <HTML> in upper case still gets the lower-case tags added.
                            if (!strLocalHtmlBody.Contains("<html>"))
                                strLocalHtmlBody = "<html>" + strLocalHtmlBody;
                            if (!strLocalHtmlBody.Contains("</html>"))
                                strLocalHtmlBody += "</html>";
                            // GetBytes writes no byte order mark, so the array holds only the
                            // encoded HTML.
                            p_emailItem.ByteArrHtmlBody = (new UTF8Encoding()).GetBytes(strLocalHtmlBody);
                        }
                    }
                    p_emailItem.TransportMessageHeader = emlLocal.Header;
                    // Deletion happens only on this success path; if an earlier step inside the
                    // loaded branch throws, the catch below leaves the file on disk.
                    if (System.IO.File.Exists(strFullPath))
                    {
                        System.IO.File.Delete(strFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {

            }
            return strFullPath;
        }

        /// <summary>
        /// Fills p_emailItem from one row's columns, where each key maps to a list whose first
        /// element is the value, and returns true when the work runs to the end. If F6659 yields
        /// data, the message is rebuilt from the stream and p_strEmlPath receives the temporary EML
        /// path; otherwise fields are read column by column and p_strEmlPath stays empty. It
        /// returns false for a null dictionary, at a stop checkpoint, or when an exception escapes
        /// the inner handlers. Most per-field errors are swallowed so the remaining fields are
        /// still tried.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
        {
            bool boolResult = false;
            string strLocalTempData = "";
            p_strEmlPath = "";
            ASCIIEncoding objASCII = new ASCIIEncoding();
            UnicodeEncoding objUnicode = new UnicodeEncoding();
            ArrayList objValues = null;
            EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
            if (p_dictColVal == null)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields()");
                return false;
            }
            try
            {                
                // Set before anything else, so the class type holds even when a later step fails.
                p_emailItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.Mail;

                #region "READING STM DATA IF AVAILABLE"
                // A value list with no elements makes objValues[0] throw; that reaches the outer
                // catch, which logs it and returns false.
                if (p_dictColVal.ContainsKey("F6659"))
                {
                    objValues = p_dictColVal["F6659"];

                    if (objValues != null && objValues[0] != null)
                    {
                        // Byte arrays become upper-case hex text without separators, so both
                        // storage forms reach F6659.Init as text; for example, bytes 0A 1B give
                        // 0A1B.
                        if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                        {
                            strLocalTempData = BitConverter.ToString((byte[])objValues[0]).Replace("-", "");
                        }
                        else
                        {
                            strLocalTempData = objValues[0].ToString();
                        }
                    }
                }

                // Any non-empty value selects the stream path; the else branch runs only when
                // F6659 is absent, null or empty.
                if (strLocalTempData != "")
                {
                    F6659 objSingleData = new F6659();
                    objSingleData.Init(strLocalTempData);
                    byte[] newBuffer = null;

                    p_dictColVal.TryGetValue("T836e", out objValues);
                    // The stop flag is checked on both sides of the extraction, so a stop
                    // requested during it takes effect before the EML is written.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    Stm.ExtractEml(ref objSingleData, out newBuffer, m_appVariables.strStmPath);
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    // None of the column fields below are read on this path; every value comes
                    // from the extracted EML.
                    p_strEmlPath=ConvertEmlToEdbMsgObj(newBuffer, ref p_emailItem);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Message In Stm!!!");
                }
                #endregion

                #region "READING TABLE DATA IF NO STM DATA AVAILABLE"
                else
                {
                    //Body
                    strLocalTempData = "";
                    // Bodies are tried in a fixed order, each step running only if the earlier
                    // ones left nothing: HTML bytes from N1013, then S1000 text, then N827b as
                    // ASCII, then N1009 as compressed RTF.
                    try
                    {
                        if (p_dictColVal.ContainsKey("N1013"))
                        {
                            objValues = null;
                            objValues = p_dictColVal["N1013"];
                            if (objValues[0] != null)
                            {
                                // Non-byte values are taken as hex text and converted back to
                                // bytes.
                                if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    p_emailItem.ByteArrHtmlBody = (byte[])objValues[0];
                                }
                                else
                                {
                                    p_emailItem.ByteArrHtmlBody = EdbHelper.HexStringToByteArray(objValues[0].ToString());
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        // S1000 is consulted only when no HTML body was found.
                        if (p_emailItem.ByteArrHtmlBody == null)
                        {
                            objValues = null;
                            if (p_dictColVal.ContainsKey("S1000"))
                            {
                                objValues = p_dictColVal["S1000"];
                                if (objValues[0] != null)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Ascii Html");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(objValues[0].ToString());
                                    // A byte value is stored in Body as its hex text; for example,
                                    // bytes 48 69 give 4869.
                                    if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        p_emailItem.Body = BitConverter.ToString((byte[])objValues[0]).Replace("-", "");
                                    }
                                    else
                                    {
                                        p_emailItem.Body = objValues[0].ToString();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    //if Body has not been set, then only we need to fetch ASCII Body, otherwise it is useless to overwrite Body with ascii body data
                    try
                    {
                        if (p_emailItem.ByteArrHtmlBody == null)
                        {
                            // An empty string counts as missing here, so an empty S1000 value
                            // still lets N827b fill the body.
                            if (p_emailItem.Body == null || p_emailItem.Body == "")
                            {
                                objValues = null;
                                if (p_dictColVal.ContainsKey("N827b"))
                                {
                                    objValues = p_dictColVal["N827b"];
                                    if (objValues[0] != null)
                                    {
                                        try
                                        {
                                            byte[] bytBody = null;

                                            if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                bytBody = (byte[])objValues[0];
                                            }
                                            else
                                            {
                                                bytBody = EdbHelper.HexStringToByteArray(objValues[0].ToString());
                                            }

                                            if (bytBody != null)
                                            {
                                                // ASCIIEncoding turns each byte above 0x7F into a
                                                // question mark.
                                                p_emailItem.Body = objASCII.GetString(bytBody);
                                            }
                                            bytBody = null;
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    { 
                    }
                    try { 
                    // The RTF step runs under the same conditions as the ASCII step, so it is
                    // reached only when neither an HTML body nor a non-empty text body exists.
                    if (p_emailItem.ByteArrHtmlBody == null)
                    {
                        if (p_emailItem.Body == null || p_emailItem.Body == "")
                        {
                            objValues = null;
                            if (p_dictColVal.ContainsKey("N1009"))
                            {
                                objValues = p_dictColVal["N1009"];
                                if (objValues[0] != null)
                                {
                                    try
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("RTF");

                                        byte[] bytData = null;

                                        if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            bytData = (byte[])objValues[0];
                                        }
                                        else
                                        {
                                            bytData = EdbHelper.HexStringToByteArray(objValues[0].ToString());
                                        }

                                        string strBody;
                                        // RTFBody is set only when decoding reports success; on
                                        // false or an exception it keeps its previous value.
                                        if (LzfuDecoderVersion2(bytData, out strBody))
                                        {
                                            p_emailItem.RTFBody = strBody;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    }
                    catch (Exception ex)
                    {

                    }
                    //Subject
                    try
                    {
                        if (p_dictColVal.ContainsKey("S70"))
                        {
                            objValues = p_dictColVal["S70"];
                            if (objValues[0] != null)
                            {
                                // The test uses the worker's own strSubject, not the Mail object's
                                // subject.
                                if (string.IsNullOrEmpty(strSubject))
                                {
                                    strLocalTempData = objValues[0].ToString();
                                    p_emailItem.Subject = strLocalTempData;
                                    #region "NEED TO REPLACE NULL CHARACTERS"
                                    p_emailItem.Subject = p_emailItem.Subject.Replace('\0', ' ');
                                    #endregion
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    //Size
                    try
                    {
                        if (p_dictColVal.ContainsKey("Le08"))
                        {
                            objValues = p_dictColVal["Le08"];
                            if (objValues[0] != null)
                            {
                                // Size is also gated on the worker's strSubject being empty;
                                // Convert.ToInt32 throws on non-numeric or out-of-range text,
                                // which skips only this field.
                                if (string.IsNullOrEmpty(strSubject))
                                {
                                    strLocalTempData = objValues[0].ToString();
                                    p_emailItem.Size = System.Convert.ToInt32(strLocalTempData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    #region HIGH IMPORTANCE 

                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("L26", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                string strHighImportantVal = objValues[0].ToString();
                                if (strHighImportantVal != null && strHighImportantVal != "")
                                {
                                    // Int32.Parse throws on text such as 1.0, leaving Importance
                                    // unchanged; for a stored 2, the Mail object gets 2 and
                                    // this.Importance becomes 3.
                                    this.Importance = Int32.Parse(strHighImportantVal);
                                    p_emailItem.Importance = this.Importance;
                                    this.Importance += 1;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    #endregion

                    #region EMAIL FLAG STATUS
                    // The four flag-status columns are read in the order L8076, L80cb, L8120,
                    // L8146, and each one overwrites FlagStatus, so the last present column with
                    // parsable text wins.
                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("L8076", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagStatus =Int32.Parse(strLocalTempData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("L80cb", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagStatus = Int32.Parse(strLocalTempData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("L8120", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagStatus = Int32.Parse(strLocalTempData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("L8146", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagStatus = Int32.Parse(strLocalTempData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Likewise, S802a overrides S8027 for FlagRequest when both are non-empty.
                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("S8027", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagRequest = strLocalTempData;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        objValues = null;
                        if (p_dictColVal.TryGetValue("S802a", out objValues))
                        {
                            if (objValues[0] != null)
                            {
                                strLocalTempData = objValues[0].ToString();
                                if (!string.IsNullOrEmpty(strLocalTempData))
                                {
                                    p_emailItem.FlagRequest = strLocalTempData;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    #endregion

                    #region attachments
                        //attachments
                        try
                        {
                            // Attachment IDs come from the N67b3 text; an attachment that cannot
                            // be loaded is logged and skipped without stopping the loop.
                            if (p_dictColVal.ContainsKey("N67b3"))
                            {
                                objValues = null;
                                objValues = p_dictColVal["N67b3"];
                                if (objValues[0] != null)                                 
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("N67b3 attachments");
                                    strLocalTempData = objValues[0].ToString();                               
                                    string[] attachments;
                                    
                                    // The lists are replaced only when at least one ID is parsed,
                                    // so a message without IDs keeps any earlier attachments and
                                    // offsets.
                                    if (EdbAttachment.GetAttachmentIds(strLocalTempData, out attachments) && attachments != null && attachments != null && attachments.Length > 0)
                                    {
                                        m_attachOffsetList = new ArrayList();
                                        p_emailItem.Attachments = new System.Collections.ArrayList();
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment cnt " + attachments.Length.ToString());
                                        for (int i = 0; i < attachments.Length; i++)
                                        {
                                            // A stop in mid-loop returns false, with the
                                            // attachments gathered so far already in p_emailItem
                                            // and m_attachOffsetList.
                                            if (m_appVariables.isStopEventRaised)
                                            {
                                                return false;
                                            }
                                            TORTEZA.SysMessagingItems.Attachment attach = null;
                                            #region "MSG 1-23 TABLE HARDCODED"
                                            // Attachments of table Msg are looked up in table
                                            // 1-23, while the AttachmentOffset below still records
                                            // the table name as passed.
                                            if (p_strTableName == "Msg")
                                            {
                                                
                                                EdbAttachment.GetAttachment(attachments[i], false, "1-23", out attach,m_appVariables);
                                            }
                                            else
                                            {
                                                EdbAttachment.GetAttachment(attachments[i], false, p_strTableName, out attach,m_appVariables);
                                            }
                                            #endregion

                                            if (attach != null)
                                            {

                                                // Only the last of the five ID parts is filled, with
                                                // this attachment's ID.
                                                attach.Attachment_ID = new TORTEZA.SysMessagingItems.AttachmentID("", "", "", "", attachments[i]);
                                                p_emailItem.Attachments.Add(attach);
                                                EdbEngine.AttachmentOffset attOffSet = new EdbEngine.AttachmentOffset(p_strTableName, attachments[i], m_messageID, attach.FileName);
                                                m_attachOffsetList.Add(attOffSet);
                                            }
                                            else
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                            }
                                        }
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Return from attachment");
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    #endregion

                    #region "SENT ON DATETIME"
                        // The text is parsed as a 64-bit FILETIME count of 100-nanosecond ticks
                        // and converted to local time by DateTime.FromFileTime; non-numeric text
                        // or a negative number throws and is only logged.
                        if (p_dictColVal.TryGetValue("T836e", out objValues))
                        {                        
                            try
                            {                            
                                if (objValues[0] != null)
                                {
                                    strLocalTempData = objValues[0].ToString();
                                    p_emailItem.SentOn = DateTime.FromFileTime(Int64.Parse(strLocalTempData));
                                    p_emailItem.ReceivedDateTime = p_emailItem.SentOn;
                                    // A year beginning with 8 is only logged; the date is kept
                                    // either way.
                                    if (p_emailItem.SentOn.Year.ToString().StartsWith("8"))
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("wrong date");
                                    }
                                    else
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("date");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Sent on " + SentOn.ToString());
                            }
                        }
                        #endregion
                        #region "Recipient Details Fetch- To, CC, BCC

                        if (p_dictColVal.ContainsKey("N67b4"))
                        {
                            try
                            {
                                objValues = null;
                                objValues = p_dictColVal["N67b4"];

                                if (objValues[0] != null)
                                {
                                    if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        strLocalTempData = BitConverter.ToString((byte[])objValues[0]).Replace("-", "");
                                    }
                                    else
                                    {
                                        strLocalTempData = objValues[0].ToString();
                                    }
                                    // Recipient data is compared as hex text; an empty value, or
                                    // one starting with 0000 such as bytes 00 00, is skipped and
                                    // the recipients stay as they were.
                                    if (!(strLocalTempData.StartsWith("0000")) && (strLocalTempData != ""))
                                    {
                                        EdbRecipient.GetRecepients(strLocalTempData, ref p_emailItem);                                    
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        #endregion

                        #region Sender Details Fetch - PrimaryFrom

                        try
                        {
                        string strFromValue = "";
                        string strFromEmail = "";
                        // Sender name and address start from the worker's From when it is set, and
                        // are overwritten below if N67b6 decodes.
                        if (this.From != null)
                        {
                            strFromValue = From.strName;
                            p_emailItem.SenderName = strFromValue;
                            strFromEmail = this.From.strEmail;
                            p_emailItem.SenderEmailAddress = strFromEmail ;
                        }

                        if (p_dictColVal.ContainsKey("N67b6"))
                        {
                            objValues = null;
                            objValues = p_dictColVal["N67b6"];
                            if (objValues[0] != null)
                            {
                                EdbRecipient objFrom = null;
                                EdbEngine.ObjectHolder.m_objLogFile.Info("From");
                                ArrayList objCodePage = null;
                                EdbEngine.ObjectHolder.m_objLogFile.Info(objValues[0].ToString());
                                byte[] bytValue = null;
                                if (objValues[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    bytValue =(byte[])objValues[0];
                                }
                                else
                                {
                                    bytValue = EdbHelper.HexStringToByteArray(objValues[0].ToString());
                                }
                                // When L3fde is absent the mail's code page is kept.
                                p_dictColVal.TryGetValue("L3fde", out objCodePage);
                                if (objCodePage != null && objCodePage[0] != null)
                                {
                                    // The code page is parsed before decoding so the From bytes
                                    // are read with it; a non-numeric value throws and skips the
                                    // rest of the sender block.
                                    p_emailItem.InternetCodepage = int.Parse(objCodePage[0].ToString());
                                   
                                }
                                    
                                if (N67b6.GetFromValueWithCodePage(bytValue, out objFrom, p_emailItem.InternetCodepage))
                                {
                                    // The address is preferred as the display name, and the name
                                    // is used only when the address is empty; SenderEmailAddress
                                    // gets the address in both cases, even when it is empty.
                                    if (objFrom.strEmail != "")
                                        p_emailItem.SenderName  = objFrom.strEmail;
                                    else
                                        p_emailItem.SenderName = objFrom.strName;
                                    p_emailItem.SenderEmailAddress = objFrom.strEmail;

                                    if (strFromValue != "" && strFromValue != From.strName)
                                    {
                                        p_emailItem.SenderName = strFromValue;
                                    }
                                }

                            }
                        }
                        // Trim removes null characters only at either end, unlike the subject
                        // handling, which replaces every null.
                        if (!string.IsNullOrEmpty(p_emailItem.SenderName))
                        {
                            p_emailItem.SenderName = p_emailItem.SenderName.Trim('\0');
                        }
                        }
                        catch (Exception ex)
                        { }
                    #endregion

                    #region "TransportHeader"

                    // A present, non-null S7d value replaces the transport header.
                    if (p_dictColVal.TryGetValue("S7d", out objValues))
                        {
                            try
                            {
                                if (objValues[0] != null)
                                {
                                    p_emailItem.TransportMessageHeader = objValues[0].ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Info("TransportMessageHeader " + SentOn.ToString());
                            }
                        }

                    #endregion
                }
                #endregion
                // Reached after either branch, so true means the steps ran to the end, not that
                // every field was found.
                boolResult = true;

            }
            catch (Exception ex)
            {
                // Exceptions not caught by the inner handlers, such as those from the stream
                // extraction, are logged here and the method returns false.
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return boolResult;
        }

        /// <summary>
        /// Patches m_objMail from one view-table row. The date is taken only when SentOn's year is
        /// before 1950, the subject always, the sender address only when it is empty, the message
        /// ID only when the address is still empty afterwards, and the size when its cell has text.
        /// A missing column makes the DataRow indexer throw. A DBNull cell is not null, so its
        /// empty text reaches DateTime.Parse or Convert.ToInt32 and throws. In both cases the catch
        /// logs it and the fields after that point are left as they were.
        /// </summary>
        internal void SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            try
            {
                if (p_dtRow != null)
                {
                    // A year before 1950 is treated as an unset date, for example
                    // DateTime.MinValue, whose year is 1.
                    if (m_objMail.SentOn.Year < 1950)
                    {
                        if (p_dtRow["Date"] != null)
                        {
                            m_objMail.SentOn = DateTime.Parse(p_dtRow["Date"].ToString());
                            m_objMail.ReceivedDateTime = m_objMail.SentOn;
                        }
                    }


                    if (p_dtRow["Subject"] != null)
                    {
                        // The view's subject always replaces whatever the column pass produced.
                        m_objMail.Subject = p_dtRow["Subject"].ToString();
                        #region "NEED TO REPLACE NULL CHARACTERS"
                        m_objMail.Subject = m_objMail.Subject.Replace('\0', ' ');
                        #endregion
                    }
                    //in some cases we dont get senderEmailAddress from normal Description , hence we need to take it from View Table.
                    if (string.IsNullOrEmpty(m_objMail.SenderEmailAddress))
                    {
                        if (p_dtRow["From"] != null)
                        {
                            m_objMail.SenderEmailAddress = p_dtRow["From"].ToString();
                        }
                    }
                    //incase even after referring View Table sender details is still empty, we need to provide MessageID.
                    if (string.IsNullOrEmpty(m_objMail.SenderEmailAddress))
                    {
                        // The message ID is filled only as a fallback when neither source gave a
                        // sender address.
                        if (p_dtRow["MessageID"] != null)
                        {
                            m_objMail.InternetMessageID = p_dtRow["MessageID"].ToString();
                        }
                    }

                    if (p_dtRow["Size"] != null && !string.IsNullOrEmpty(p_dtRow["Size"].ToString()))
                    {
                        m_objMail.Size = Convert.ToInt32(p_dtRow["Size"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }
        /// <summary>
        /// Writes the raw bytes to a new file at the path from EdbHelper.GenerateEmlPath and
        /// returns that path; a null buffer still creates an empty file. With p_boolIsRaw false
        /// nothing is written and an empty string is returned, and any exception is logged and also
        /// yields an empty string.
        /// </summary>
        private string CreateEml(object p_objEmlData, bool p_boolIsRaw)
        {
            string strLocalTempPath = "";
            try
            {

                if (p_boolIsRaw)
                {
                    byte[] bytBuffer = (byte[])p_objEmlData;
                    strLocalTempPath= EdbHelper.GenerateEmlPath();
                    // FileMode.Create truncates an existing file of the same name.
                    FileStream objFileStream = new FileStream(strLocalTempPath, FileMode.Create);
                    BinaryWriter objWriter = new BinaryWriter(objFileStream);
                    if (bytBuffer != null)
                    {
                        objWriter.Write(bytBuffer);
                    }
                    // Closing the writer also closes the underlying FileStream, which flushes the
                    // bytes to disk.
                    objWriter.Close();
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                strLocalTempPath = "";
            }
            return strLocalTempPath;
        }
        /// <summary>
        /// Decodes a compressed RTF blob to text. A 16-byte header of four little-endian integers
        /// gives the declared output size and a type, and the type selects either the
        /// dictionary-based loop or a plain copy of everything after the header. It returns true
        /// with p_StrValue set for either known type. It returns false for an unknown type, a
        /// negative size, or any exception inside the try, such as a buffer shorter than the
        /// header.
        /// </summary>
        private bool LzfuDecoderVersion2(byte[] p_InBufferArr, out string p_StrValue)
        {
            p_StrValue = null;
            // Preloaded into the 4096-byte ring dictionary so that back-references at the start of
            // the data can point into this preamble; it is all ASCII, so its UTF-8 byte count
            // equals its length.
            string strHead = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0\\blue0\n\r\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";
            byte[] bOut = null;
            byte[] dict = new byte[4096];
            byte[] hdr = null;
            // The reader is used only for the header; the decoding loop indexes the array directly
            // from offset 0x10.
            var output = new MemoryStream(p_InBufferArr);
            BinaryReader reader = new BinaryReader(output);
            try
            {
                reader.ReadInt32();//CRC
                // The second integer is taken as the output size and bounds the output buffer.
                int lngCompSize = reader.ReadInt32();
                int comptype = reader.ReadInt32();
                reader.ReadInt32();//uncompsize;

                // The third header integer selects the handling; any value other than the two
                // tested falls through to return false.
                if (comptype == 1967544908)
                {
                    if (lngCompSize < 0)
                    {
                        return false;
                    }
                    // each input byte can expand to at most 8 output bytes, so the decoded data never needs more than this
                    long lngMaxOut = (long)p_InBufferArr.Length * 8;
                    // For example, a declared size of 5000 with a 300-byte input allocates 2400
                    // bytes, and decoding stops once they are filled.
                    bOut = new byte[(int)Math.Min((long)lngCompSize, lngMaxOut)];
                    int iOut = 0;

                    try
                    {
                        hdr = System.Text.Encoding.UTF8.GetBytes(strHead);
                        Array.Copy(hdr, 0, dict, 0, strHead.Length);
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                    // New bytes enter the dictionary right after the preamble, and the write
                    // position wraps at 4096.
                    int iDict = strHead.Length;
                    int iOffset = 0x10;
                    // Stops when fewer than three input bytes remain or the output is full.
                    while ((iOffset < p_InBufferArr.Length - 2) && (iOut < bOut.Length))
                    {
                        // Each flag byte controls the next eight items, low bit first: a set bit
                        // means a two-byte back-reference and a clear bit means one literal byte.
                        // For example, 0x05 reads reference, literal, reference, then five
                        // literals.
                        int bTag = p_InBufferArr[iOffset++] & 0xFF;
                        for (int cbitCount = 0; (cbitCount < 8) && (iOut < bOut.Length) && (iOffset < p_InBufferArr.Length); cbitCount++)
                        {
                            Boolean isReference = (bTag & 0x01) == 0x01;
                            bTag >>= 1;

                            if (isReference)
                            {
                                // A reference needs two more bytes; if fewer remain, the loop for
                                // the current flag byte ends.
                                if (iOffset + 1 >= p_InBufferArr.Length)
                                    break;
                                int theByte1 = p_InBufferArr[iOffset++] & 0xFF;
                                int theByte2 = p_InBufferArr[iOffset++] & 0xFF;
                                // The first byte and the high nibble of the second give a 12-bit
                                // dictionary position, and the low nibble plus two gives a length
                                // of 2 to 17; for example, bytes 0x12 0x34 give position 0x123
                                // (291) and length 6.
                                int offset = (theByte1 << 4) | (theByte2 >> 4);
                                int length = (theByte2 & 0x0F) + 2;
                                try
                                {
                                    int iDictRead = offset;
                                    for (int cbLength = 0; (cbLength < length) && (iOut < bOut.Length); cbLength++)
                                    {
                                        bOut[iOut++] = dict[iDictRead];
                                        // Each copied byte is also written at the dictionary's
                                        // write position, so a reference that starts just behind
                                        // that position repeats fresh bytes; for example, position
                                        // 299 with the writer at 300 and length 4 yields the byte
                                        // at 299 four times.
                                        dict[iDict] = dict[iDictRead];
                                        iDict++;
                                        iDict %= 4096;
                                        iDictRead++;
                                        iDictRead %= 4096;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                }
                            }
                            else
                            {
                                // A literal goes into both the dictionary and the output.
                                dict[iDict] = p_InBufferArr[(iOffset)];
                                iDict++;
                                iDict %= 4096;
                                bOut[iOut++] = p_InBufferArr[iOffset++];
                            }
                        }
                    }


                    // A size mismatch is only logged; the result is still returned as a success.
                    if (iOut != lngCompSize)
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Expected " + lngCompSize + " bytes, got " + iOut + "bytes");

                    // The whole buffer is decoded, so if fewer bytes were produced than allocated,
                    // the string ends with null characters from the unused zero bytes.
                    p_StrValue = (System.Text.Encoding.UTF8.GetString(bOut));
                    return true;
                }
                else if (comptype == 1095517517)
                {
                    // This type is handled as uncompressed: everything after the 16-byte header is
                    // copied and decoded as UTF-8.
                    bOut = new byte[p_InBufferArr.Length - 16];
                    System.Array.Copy(p_InBufferArr, 16, bOut, 0, p_InBufferArr.Length - 16);
                    p_StrValue = System.Text.Encoding.UTF8.GetString(bOut);
                    return true;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Closing the reader also closes output; closing output again afterwards has no
                // further effect.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                if (output != null)
                {
                    output.Close();
                    output = null;
                }
                bOut = null;
                hdr = null;
                dict = null;
            }
            return false;
        }
        #endregion
    }
}
