/*
 * Builds an in-memory email item from column-value dictionaries read out of an EDB store, then
 * records a one-row summary of it in a per-folder DataTable. SetFields fills header values such as
 * code page, type, sender, subject, dates, size and the folder and index ids.
 * SetMessageTableFields either rebuilds the message from raw EML bytes, when an F6659 locator is
 * present, or takes body, subject, importance, flags, attachments, date, recipients and sender
 * from individual columns. AddItemToGlobalHash appends the summary row to the table kept under the
 * folder id in the shared application variables, creating that table on first use. Most steps
 * catch and swallow or log their own exceptions, so one bad column leaves the rest of the item
 * filled.
 */
namespace PrinoVex.Recovery.Edb
{
    using log4net;
    using PrinoVex;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;

    public class EdbMessage
    {
        /// <summary>
        /// Application state shared with the engine, passed to the constructor. It supplies the Stm
        /// path for EML extraction, the stop flag checked before a row is added, and the map from
        /// folder id to folder DataTable. It is also handed on to each EdbAttachment built from an
        /// EML.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// Class-wide logger assigned once in the static constructor. SetFields logs per-column
        /// failures here, while the other methods log through EdbEngine.ObjectHolder.m_objLogFile.
        /// </summary>
        internal static ILog m_objLogFile;
        private bool f_boolReturn;
        private string m_Size;
        private string m_strSubject;
        private int m_intInternetCodePageID;
        private bool m_boolIsPartial;
        private string m_strSenderDisplayName;
        private string m_strFolderId;
        private EdbRecipient[] m_objTo;
        private EdbRecipient[] m_objCC;
        private EdbRecipient[] m_objBCC;
        private EdbRecipient m_objFrom;
        private string m_strMessageIndexId;
        private string m_strSenderEmail;
        private string m_strMessageID;
        private string m_strTransportHeader;
        private string m_strType;
        private bool m_boolHasAttachment;
        private DateTime m_SentOn;
        private DateTime m_ReceivedTime;
        private string m_strRTFBody;
        private string m_strFlagRequest;
        private string m_strSensitivity;
        private int m_iImportance;
        private int m_iFlagStatus;
        private bool m_boolReadUnread;
        /// <summary>
        /// Raw body bytes taken from the N1013 column. While this stays null, SetMessageTableFields
        /// goes on to try the S1000, N827b and N1009 body fallbacks in that order; once set, all
        /// three are skipped.
        /// </summary>
        internal byte[] m_btMessageBody;
        internal string m_strMessageBody;
        /// <summary>
        /// Attachment array, filled either from the parsed EML or from the N67b3 attachment ids. In
        /// the second case, entries for ids that could not be loaded are left null.
        /// </summary>
        internal EdbAttachment[] objAttachment;

        public string Size
        {
            get { return m_Size; }
            internal set { m_Size = value; }
        }
        public string strSubject
        {
            get { return m_strSubject; }
            internal set { m_strSubject = value; }
        }
        public int InternetCodePageID
        {
            get { return m_intInternetCodePageID; }
            internal set { m_intInternetCodePageID = value; }
        }
        /// <summary>
        /// Passed to EdbAttachment.GetAttachment for every attachment id. It is false after
        /// construction and is not changed by this class itself.
        /// </summary>
        internal bool IsPartial
        {
            get { return m_boolIsPartial; }
            set { m_boolIsPartial = value; }
        }
        public string strSenderDisplayName
        {
            get { return m_strSenderDisplayName; }
            internal set { m_strSenderDisplayName = value; }
        }
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }
        public PrinoVex.Recovery.Edb.EdbRecipient[] To
        {
            get { return m_objTo; }
            internal set { m_objTo = value; }
        }
        public PrinoVex.Recovery.Edb.EdbRecipient[] CC
        {
            get { return m_objCC; }
            internal set { m_objCC = value; }
        }
        public PrinoVex.Recovery.Edb.EdbRecipient[] BCC
        {
            get { return m_objBCC; }
            internal set { m_objBCC = value; }
        }
        public PrinoVex.Recovery.Edb.EdbRecipient From
        {
            get { return m_objFrom; }
            internal set { m_objFrom = value; }
        }
        public string strMessageIndexId
        {
            get { return m_strMessageIndexId; }
            internal set { m_strMessageIndexId = value; }
        }
        public string strSenderEmail
        {
            get { return m_strSenderEmail; }
            internal set { m_strSenderEmail = value; }
        }
        public string strMessageID
        {
            get { return m_strMessageID; }
            internal set { m_strMessageID = value; }
        }
        public string strTransportHeader
        {
            get { return m_strTransportHeader; }
            internal set { m_strTransportHeader = value; }
        }
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }
        public bool boolHasAttachment
        {
            get { return m_boolHasAttachment; }
            internal set { m_boolHasAttachment = value; }
        }
        /// <summary>
        /// Written by the T39 and Te06 columns in SetFields, by T836e in SetMessageTableFields, by
        /// the EML date, and by the view-table Date when the year is below 1950. The last writer
        /// wins.
        /// </summary>
        public DateTime SentOn
        {
            get { return m_SentOn; }
            set { m_SentOn = value; }
        }
        public DateTime ReceivedTime
        {
            get { return m_ReceivedTime; }
            set { m_ReceivedTime = value; }
        }
        public string RTFBody
        {
            get { return m_strRTFBody; }
            set { m_strRTFBody = value; }
        }
        public string FlagRequest
        {
            get { return m_strFlagRequest; }
            internal set { m_strFlagRequest = value; }
        }
        public string strSensitivity
        {
            get { return m_strSensitivity; }
            set { m_strSensitivity = value; }
        }
        /// <summary>
        /// Starts at 1 from the constructor. SetMessageTableFields stores the L26 value plus one,
        /// so this is the stored number shifted up by one.
        /// </summary>
        public int Importance
        {
            get { return m_iImportance; }
            set { m_iImportance = value; }
        }
        public int FlagStatus
        {
            get { return m_iFlagStatus; }
            set { m_iFlagStatus = value; }
        }
        public bool boolReadUnread
        {
            get { return m_boolReadUnread; }
            internal set { m_boolReadUnread = value; }
        }
        public byte[] bytArrMessageBody
        {
            get { return m_btMessageBody; }
            internal set { m_btMessageBody = value; }
        }
        public string MessageBody
        {
            get { return m_strMessageBody; }
            internal set { m_strMessageBody = value; }
        }
        public PrinoVex.Recovery.Edb.EdbAttachment[] Attachments
        {
            get { return objAttachment; }
            internal set { objAttachment = value; }
        }

        /// <summary>
        /// Runs once before first use of the class, so every instance and the static-free paths
        /// share the same "EDB Engine" logger.
        /// </summary>
        static EdbMessage()
        {
            m_objLogFile = LogManager.GetLogger("EDB Engine");
        }

        /// <summary>
        /// Subject, sender name, folder id and index id start as empty strings, not null. The S70
        /// subject fallback applies only while strSubject is still "", and the folder id serves as
        /// the lookup key in AddItemToGlobalHash. A code page of -1 marks "not known", and
        /// importance starts at 1.
        /// </summary>
        public EdbMessage(EdbEngine.ApplicationVariables p_appVariables)
        {
            this.f_boolReturn = true;
            this.m_appVariables = p_appVariables;
            this.strSubject = "";
            this.strSenderDisplayName = "";
            this.strFolderId = "";
            this.strMessageIndexId = "";
            this.InternetCodePageID = -1;
            this.Importance = 1;
            this.IsPartial = false;
        }

        /// <summary>
        /// Takes the Date and MessageID columns of a view-table row. The date is applied only while
        /// SentOn's year is below 1950, for example the default DateTime with year 1. A missing
        /// column or a Date that does not parse throws, and the empty catch ends the method there.
        /// So a bad Date also leaves strMessageID unchanged, since that step comes after it.
        /// </summary>
        internal void SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            try
            {
                if (p_dtRow != null)
                {
                    if ((this.SentOn.Year < 1950) && (p_dtRow["Date"] != null))
                    {
                        this.SentOn = DateTime.Parse(p_dtRow["Date"].ToString());
                    }
                    if (p_dtRow["MessageID"] != null)
                    {
                        this.strMessageID = p_dtRow["MessageID"].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Walks every key of the column dictionary and uses the first element of its list to set
        /// one property; unknown keys are ignored. Each key runs in its own try, so a failure is
        /// logged and the loop moves on to the next key. After the loop, SentOn is checked against
        /// a year range and may be replaced. Returns true unless the enumeration itself throws; the
        /// dictionary is read, not replaced.
        /// </summary>
        internal bool SetFields(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal)
        {
            bool flag = false;
            try
            {
                foreach (string str in p_dictColVal.Keys)
                {
                    ArrayList list = p_dictColVal[str];
                    try
                    {
                        // An empty list makes list[0] throw ArgumentOutOfRangeException, which the
                        // per-key catch logs before moving on to the next key.
                        if ((list != null) && (list[0] != null))
                        {
                            switch (str)
                            {
                                case "L3fde":
                                    // int.Parse throws on non-numeric text. The code page then
                                    // stays at -1 from the constructor and the error is logged.
                                    this.InternetCodePageID = int.Parse(list[0].ToString());
                                    break;
                                case "S1a":
                                    this.strType = list[0].ToString();
                                    break;
                                case "S42":
                                    this.strSenderDisplayName = list[0].ToString();
                                    break;
                                case "S4031":
                                    this.strSenderEmail = list[0].ToString();
                                    break;
                                case "S1035":
                                    this.strMessageID = list[0].ToString();
                                    break;
                                case "Se1d":
                                    // Se1d is appended and S3d is prepended, so the result does
                                    // not depend on which key the dictionary yields first. For
                                    // example, S3d "RE: " with Se1d "Hello" gives "RE: Hello" in
                                    // either order.
                                    this.strSubject = this.strSubject + list[0].ToString();
                                    break;
                                case "Le07":
                                    // Contains(null) scans the whole list, so any null element,
                                    // not only the first, leaves the read state untouched.
                                    if (!list.Contains(null))
                                    {
                                        // object.Equals with a string argument is true only when
                                        // the element is the string "2". That case stores false;
                                        // every other value stores true.
                                        if (list[0].Equals("2"))
                                        {
                                            this.boolReadUnread = false;
                                        }
                                        else
                                        {
                                            this.boolReadUnread = true;
                                        }
                                    }
                                    break;
                                case "S8027":
                                    // Same whole-list null rule as the read state: any null
                                    // element leaves FlagRequest unchanged.
                                    if (!list.Contains(null))
                                    {
                                        this.FlagRequest = list[0].ToString();
                                    }
                                    break;
                                case "Q6748":
                                    this.strFolderId = list[0].ToString();
                                    break;
                                case "N67b0":
                                    this.strMessageIndexId = list[0].ToString();
                                    break;
                                case "Be1b":
                                    // The comparison is exact and case-sensitive, so only the text
                                    // "true" sets the flag and anything else clears it.
                                    if (list[0].ToString() == "true")
                                    {
                                        this.boolHasAttachment = true;
                                    }
                                    else
                                    {
                                        this.boolHasAttachment = false;
                                    }
                                    break;
                                case "T6709":
                                    try
                                    {
                                        // The text is parsed as a 64-bit Windows file time and
                                        // converted to local time by DateTime.FromFileTime.
                                        // Non-numeric or out-of-range values are swallowed,
                                        // leaving ReceivedTime as it was.
                                        string fileTime = list[0].ToString();
                                        this.ReceivedTime = DateTime.FromFileTime(long.Parse(fileTime));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                case "T39":
                                    try
                                    {
                                        // T39 and Te06 both write SentOn, so when both keys are
                                        // present, whichever the dictionary yields later decides
                                        // the value.
                                        string s = list[0].ToString();
                                        this.SentOn = DateTime.FromFileTime(long.Parse(s));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                case "Te06":
                                    try
                                    {
                                        string str4 = list[0].ToString();
                                        this.SentOn = DateTime.FromFileTime(long.Parse(str4));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                case "S3d":
                                    this.strSubject = list[0].ToString() + this.strSubject;
                                    break;
                                case "Le08":
                                    if (list[0] != null)
                                    {
                                        this.Size = list[0].ToString();
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.Error(exception.Message);
                        m_objLogFile.Error(exception.StackTrace);
                    }
                }
                try
                {
                    // The year is checked against 0x76c..0x7ee, that is 1900 to 2030. A SentOn
                    // that was never set has year 1 and is replaced by ReceivedTime, which may
                    // itself still be the default value.
                    int num = int.Parse(this.SentOn.Year.ToString());
                    if ((num < 0x76c) || (num > 0x7ee))
                    {
                        this.SentOn = this.ReceivedTime;
                    }
                }
                catch (Exception)
                {
                }
                // Reached even when individual keys failed, since those failures were caught
                // inside the loop.
                flag = true;
            }
            catch (Exception exception2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception2.StackTrace);
            }
            return flag;
        }

        /// <summary>
        /// Writes the raw bytes to a temporary EML through CreateEml and loads it with
        /// Chilkat.Email. It then copies attachments, Bcc, CC, To, sender, date, subject and bodies
        /// into this object. The temporary file is deleted only when loading succeeded. The
        /// returned path is "" when CreateEml failed, null when an exception hit before that, and
        /// otherwise names the file that has just been deleted.
        /// </summary>
        private string ConvertEmlToEdbMsgObj(object p_objEmldata)
        {
            string strEmlPath = null;
            // num is reused as the loop index, and numAttachments as the count, for attachments,
            // Bcc, CC and To in turn.
            int num = 0;
            int numAttachments = 0;
            try
            {
                strEmlPath = this.CreateEml(p_objEmldata, true);
                Chilkat.Email email = new Chilkat.Email();
                if (email.LoadEml(strEmlPath))
                {
                    numAttachments = email.NumAttachments;
                    if (numAttachments > 0)
                    {
                        // Each array is allocated only when its count is above zero. A collection
                        // with no entries leaves the property as it was, which is null after
                        // construction.
                        this.Attachments = new EdbAttachment[numAttachments];
                        for (num = 0; num < numAttachments; num++)
                        {
                            // Each attachment gets the shared application variables plus its file
                            // name, raw data and content id, taken by index from the parsed email.
                            this.Attachments[num] = new EdbAttachment(this.m_appVariables);
                            this.Attachments[num].m_strAttachmentFileName = email.GetAttachmentFilename(num);
                            this.Attachments[num].m_btAttachmentData = email.GetAttachmentData(num);
                            this.Attachments[num].m_strContentId = email.GetAttachmentContentID(num);
                        }
                    }
                    numAttachments = email.NumBcc;
                    if (numAttachments > 0)
                    {
                        this.BCC = new EdbRecipient[numAttachments];
                        for (num = 0; num < numAttachments; num++)
                        {
                            this.BCC[num] = new EdbRecipient();
                            this.BCC[num].strEmail = email.GetBcc(num);
                        }
                    }
                    numAttachments = email.NumCC;
                    if (numAttachments > 0)
                    {
                        this.CC = new EdbRecipient[numAttachments];
                        for (num = 0; num < numAttachments; num++)
                        {
                            this.CC[num] = new EdbRecipient();
                            this.CC[num].strEmail = email.GetCC(num);
                        }
                    }
                    numAttachments = email.NumTo;
                    if (numAttachments > 0)
                    {
                        this.To = new EdbRecipient[numAttachments];
                        for (num = 0; num < numAttachments; num++)
                        {
                            this.To[num] = new EdbRecipient();
                            this.To[num].strEmail = email.GetTo(num);
                        }
                    }
                    // Both From.strEmail and strSenderEmail receive FromAddress, while the display
                    // name goes only to From.strName. When the From header is empty, both keep
                    // their earlier values.
                    if (!string.IsNullOrEmpty(email.From))
                    {
                        this.From = new EdbRecipient();
                        this.strSenderEmail = this.From.strEmail = email.FromAddress;
                        this.From.strName = email.FromName;
                    }
                    // The EML date is copied only when raw data was supplied.
                    if (p_objEmldata != null)
                    {
                        this.SentOn = email.EmailDate;
                    }
                    this.strSubject = email.Subject;
                    if (email.HasPlainTextBody())
                    {
                        // The plain-text body is stored in RTFBody, and the HTML body in
                        // MessageBody.
                        this.RTFBody = email.GetPlainTextBody();
                    }
                    if (email.HasHtmlBody())
                    {
                        this.MessageBody = email.GetHtmlBody();
                        if (this.MessageBody != null)
                        {
                            // Adds a missing opening or closing tag. For example, "<p>Hi</p>"
                            // becomes "<html><p>Hi</p></html>". The checks are case-sensitive, so
                            // a body holding "<HTML>" still gets the lowercase tags added.
                            if (!this.MessageBody.Contains("<html>"))
                            {
                                this.MessageBody = "<html>" + this.MessageBody;
                            }
                            if (!this.MessageBody.Contains("</html>"))
                            {
                                this.MessageBody = this.MessageBody + "</html>";
                            }
                        }
                    }
                    if (File.Exists(strEmlPath))
                    {
                        File.Delete(strEmlPath);
                    }
                }
            }
            catch (Exception)
            {
            }
            return strEmlPath;
        }

        /// <summary>
        /// Fills the message from one row of a message table in one of two ways. When F6659 yields
        /// a non-empty id, the EML is pulled from the Stm file and parsed, and p_strEmlPath
        /// receives the temp path from ConvertEmlToEdbMsgObj. Otherwise body, subject, importance,
        /// flags, attachments, sent date, recipients and sender are read column by column. The
        /// transport header (S7d) is read in both cases. Returns false only for a null dictionary
        /// or an uncaught failure; p_strTableName selects where attachments are loaded from.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath)
        {
            bool x = false;
            System.Text.ASCIIEncoding objAscii;
            string strHexStmStoId = "";
            p_strEmlPath = "";
            objAscii = new System.Text.ASCIIEncoding();
            ArrayList objColVal = null;
            EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
            if (p_dictColVal == null)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields()");
                return false;
            }
            try
            {
                if (p_dictColVal.ContainsKey("F6659"))
                {
                    objColVal = p_dictColVal["F6659"];
                    if (objColVal != null && objColVal[0] != null)
                    {
                        // Values arrive either as byte arrays or as text, so the runtime type name
                        // is compared case-insensitively with "SYSTEM.BYTE[]". Bytes become
                        // uppercase hex without separators: BitConverter gives "0A-FF" for {0x0A,
                        // 0xFF}, and the Replace turns that into "0AFF".
                        if (objColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                        {
                            strHexStmStoId = System.BitConverter.ToString((byte[])objColVal[0]).Replace("-", "");
                        }
                        else
                        {
                            strHexStmStoId = objColVal[0].ToString();
                        }
                    }
                }
                // A non-empty id selects the Stm path. Every column-based field below is then
                // skipped, so subject, bodies, recipients and attachments come only from the EML.
                if (strHexStmStoId != "")
                {
                    F6659 objF6659 = new F6659();

                    // The F6659 object is initialised from the hex text and passed by ref to
                    // Stm.ExtractEml together with the Stm path from the application variables.
                    // That call yields the raw EML bytes parsed on the next step.
                    objF6659.Init(strHexStmStoId);

                    byte[] p_bytArrEmlData = null;

                    p_dictColVal.TryGetValue("T836e", out objColVal);

                    Stm.ExtractEml(ref objF6659, out p_bytArrEmlData, m_appVariables.strStmPath);
                    p_strEmlPath = this.ConvertEmlToEdbMsgObj(p_bytArrEmlData);

                    EdbEngine.ObjectHolder.m_objLogFile.Info("Message In Stm!!!");
                }
                else
                {
                    // Shared scratch string, reused by the subject, flag and recipient steps
                    // below.
                    string strValue = "";
                    try
                    {
                        // N1013 has the highest body priority. Text values are treated as hex and
                        // turned into bytes by EdbHelper.HexStringToByteArray. A non-null result
                        // blocks the three later body fallbacks.
                        if (p_dictColVal.ContainsKey("N1013"))
                        {
                            ArrayList objTempColVal = null;
                            objTempColVal = p_dictColVal["N1013"];
                            if (objTempColVal[0] != null)
                            {
                                if (objTempColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    this.bytArrMessageBody = (byte[])objTempColVal[0];
                                }
                                else
                                {
                                    this.bytArrMessageBody = EdbHelper.HexStringToByteArray(objTempColVal[0].ToString());
                                }
                            }
                        }

                    }
                    catch (Exception)
                    { }
                    try
                    {
                        if (this.m_btMessageBody == null)
                        {
                            ArrayList objTempColVal = null;
                            // Second body source: S1000 is taken as text into MessageBody, used
                            // only when N1013 produced no bytes. An empty list throws on the index
                            // and is swallowed by the empty catch.
                            if (p_dictColVal.ContainsKey("S1000"))
                            {
                                /*
                                 * Ascii Html  Html Body 
                                 */
                                objTempColVal = p_dictColVal["S1000"];
                                if (objTempColVal[0] != null)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Ascii Html");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(objTempColVal[0].ToString());
                                    this.MessageBody = objTempColVal[0].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (this.m_btMessageBody == null)
                        {
                            // Third body source, tried only when there are no N1013 bytes and
                            // MessageBody is still null or empty after S1000.
                            if (this.MessageBody == null || this.MessageBody == "")
                            {
                                ArrayList objTempColVal = null;
                                if (p_dictColVal.ContainsKey("N827b"))
                                {
                                    objTempColVal = p_dictColVal["N827b"];
                                    if (objTempColVal[0] != null)
                                    {
                                        byte[] abc = null;
                                        try
                                        {
                                            if (objTempColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                abc = (byte[])objTempColVal[0];
                                            }
                                            else
                                            {
                                                abc = EdbHelper.HexStringToByteArray(objTempColVal[0].ToString());
                                            }
                                            if (abc != null)
                                            {
                                                // ASCIIEncoding.GetString replaces every byte above
                                                // 0x7F with '?', so only 7-bit text survives
                                                // unchanged.
                                                this.MessageBody = objAscii.GetString(abc);
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }


                    try
                    {
                        if (this.m_btMessageBody == null)
                        {
                            // Last body source, under the same conditions as the N827b fallback.
                            // Its output goes to RTFBody, not MessageBody, and is kept only when
                            // EdbHelper.LzfuDecoderVersion2 reports success.
                            if (this.MessageBody == null || this.MessageBody == "")
                            {
                                ArrayList objTempColVal = null;
                                if (p_dictColVal.ContainsKey("N1009"))
                                {
                                    objTempColVal = p_dictColVal["N1009"];
                                    if (objTempColVal[0] != null)
                                    {
                                        try
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info("RTF");

                                            byte[] abc = null;
                                            if (objTempColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                abc = (byte[])objTempColVal[0];
                                            }
                                            else
                                            {
                                                abc = EdbHelper.HexStringToByteArray(objTempColVal[0].ToString());
                                            }

                                            string psValue;

                                            if (EdbHelper.LzfuDecoderVersion2(abc, out psValue))
                                            {
                                                this.RTFBody = psValue;
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (p_dictColVal.ContainsKey("S70"))
                        {
                            objColVal = p_dictColVal["S70"];
                            // The subject is filled only while it is still the constructor's empty
                            // string, so a subject already set on this object is kept.
                            if ((objColVal[0] != null) && (this.strSubject == ""))
                            {
                                strValue = objColVal[0].ToString();
                                this.strSubject = strValue;
                                EdbEngine.ObjectHolder.m_objLogFile.Error("subject : " + this.strSubject);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList objArrayListForImportance = null;
                        if (p_dictColVal.TryGetValue("L26", out objArrayListForImportance))// Colunm for Importance 
                        {
                            // The stored value is shifted up by one. For example, L26 "0" becomes
                            // Importance 1 and "2" becomes 3. A null element or non-numeric text
                            // throws, is swallowed, and leaves the default of 1.
                            string strImportance = objArrayListForImportance[0].ToString();
                            if (strImportance != null && strImportance != "")
                            {
                                this.Importance = int.Parse(strImportance);
                                this.Importance = this.Importance + 1;
                            }
                        }
                    }
                    catch (System.Exception Ex)
                    {

                    }
                    try//FollowUp Flag
                    {
                        ArrayList objHasFlagRequest = null;
                        // L8076, L80cb, L8120 and L8146 are read in that order, and each present,
                        // non-empty value overwrites FlagStatus. For example, L8076 "2" followed
                        // by L8146 "1" ends as 1. A value that does not parse is skipped and the
                        // earlier one stays.
                        if (p_dictColVal.TryGetValue("L8076", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagStatus = int.Parse(strValue);
                            }

                        }
                    }

                    catch (Exception)
                    { }
                    try//No-Follow Up Flag
                    {
                        ArrayList objHasFlagRequest = null;
                        if (p_dictColVal.TryGetValue("L80cb", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();

                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagStatus = int.Parse(strValue);
                            }

                        }
                    }

                    catch (Exception)
                    { }
                    try
                    {
                        ArrayList objHasFlagRequest = null;
                        if (p_dictColVal.TryGetValue("L8120", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();

                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagStatus = int.Parse(strValue);
                            }

                        }
                    }
                    catch (Exception)
                    { }
                    try
                    {
                        ArrayList objHasFlagRequest = null;
                        if (p_dictColVal.TryGetValue("L8146", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();

                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagStatus = int.Parse(strValue);
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    try// Follow Up Text
                    {
                        ArrayList objHasFlagRequest = null;
                        // S8027 is read first and S802a second, so S802a wins when both are
                        // present and non-empty.
                        if (p_dictColVal.TryGetValue("S8027", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();

                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagRequest = strValue;

                            }
                        }
                    }
                    catch (Exception)
                    { }
                    try// Follow Up Text
                    {
                        ArrayList objHasFlagRequest = null;
                        if (p_dictColVal.TryGetValue("S802a", out objHasFlagRequest) && objHasFlagRequest[0] != null)
                        {
                            strValue = objHasFlagRequest[0].ToString();

                            if (!string.IsNullOrEmpty(strValue))
                            {
                                this.FlagRequest = strValue;
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    try
                    {
                        if (p_dictColVal.ContainsKey("N67b3"))
                        {
                            ArrayList objTempColVal = null;
                            objTempColVal = p_dictColVal["N67b3"];


                            if (objTempColVal[0] != null)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("N67b3 attachments");
                                strValue = objTempColVal[0].ToString();
                                string[] psAttachmentIds;
                                // The array is sized by the number of ids returned. Rows from the
                                // "Msg" table load their attachments from the fixed source "1-23",
                                // and any other table name is passed through as the source. A null
                                // attachment is logged and still stored in its slot, so callers
                                // must allow null entries. An exception partway through leaves the
                                // later slots null.
                                if (EdbAttachment.GetAttachmentIds(strValue, out psAttachmentIds))
                                {
                                    if (psAttachmentIds != null)
                                    {
                                        this.objAttachment = new EdbAttachment[psAttachmentIds.Length];
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment cnt " + psAttachmentIds.Length.ToString());
                                        for (int i = 0; i < psAttachmentIds.Length; i++)
                                        {
                                            EdbAttachment objAttachment;
                                            if (p_strTableName == "Msg")
                                            {
                                                EdbAttachment.GetAttachment(psAttachmentIds[i], this.IsPartial, "1-23", out objAttachment);
                                            }
                                            else
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("get attachments " + p_strTableName);
                                                EdbAttachment.GetAttachment(psAttachmentIds[i], this.IsPartial, p_strTableName, out objAttachment);
                                            }
                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Iteration");
                                            if (objAttachment == null)
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                            }
                                            this.objAttachment[i] = objAttachment;
                                        }
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Return from attachment");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    // T836e overrides any SentOn set earlier. A year whose text starts with "8" is
                    // only logged; the value is kept either way. On a parse failure, the current
                    // SentOn is logged unchanged.
                    if (p_dictColVal.TryGetValue("T836e", out objColVal))
                    {
                        try
                        {
                            string lsValue = objColVal[0].ToString();
                            this.SentOn = System.DateTime.FromFileTime(Int64.Parse(lsValue));
                            if (this.SentOn.Year.ToString().StartsWith("8"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("wrong date");
                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("date");
                            }
                        }
                        catch (System.Exception Ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Sent on " + this.SentOn.ToString());
                        }
                    }
                    #region To,BCC,CC Recipients
                    if (p_dictColVal.ContainsKey("N67b4"))
                    {
                        try
                        {
                            ArrayList objTempColVal = null;
                            objTempColVal = p_dictColVal["N67b4"];
                            if (objTempColVal[0] != null)
                            {
                                if (objTempColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    strValue = System.BitConverter.ToString((byte[])objTempColVal[0]).Replace("-", "");
                                }
                                else
                                {
                                    strValue = objTempColVal[0].ToString();
                                }

                                // Values starting with "0000", and empty values, are skipped.
                                // Otherwise EdbRecipient.GetRecepients fills the To, CC and BCC
                                // fields by reference.
                                if (!strValue.StartsWith("0000") && strValue != "")
                                {
                                    EdbRecipient.GetRecepients(strValue, ref this.m_objTo, ref this.m_objCC, ref this.m_objBCC);
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    #endregion To,BCC,CC Recipients
                    #region From SenderDisplay
                    try
                    {
                        // Keeps any sender name already on From, so that it can take priority over
                        // the decoded value below.
                        string lsSenderName = "";
                        if (this.From != null)
                        {
                            lsSenderName = this.From.strName;
                        }
                        if (p_dictColVal.ContainsKey("N67b6"))
                        {
                            ArrayList objTempColVal = null;
                            objTempColVal = p_dictColVal["N67b6"];
                            if (objTempColVal[0] != null)
                            {
                                EdbRecipient objFrom = null;
                                ArrayList objArrayListForCodePage = null;
                                Int32 intCodePage = -1;
                                byte[] arrBytes = null;

                                if (objTempColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    arrBytes = (byte[])objTempColVal[0];
                                }
                                else
                                {
                                    arrBytes = EdbHelper.HexStringToByteArray(objTempColVal[0].ToString());
                                }
                                // When L3fde is absent the default code page of -1 is kept.
                                p_dictColVal.TryGetValue("L3fde", out objArrayListForCodePage);
                                if (objArrayListForCodePage != null && objArrayListForCodePage[0] != null)
                                {
                                    intCodePage = Int32.Parse(objArrayListForCodePage[0].ToString());
                                }

                                if (N67b6.GetFromValueWithCodePage(arrBytes, out objFrom, intCodePage))
                                {
                                    if (this.From == null)
                                        this.From = new EdbRecipient();

                                    // strName takes the decoded email when there is one, and the
                                    // decoded name otherwise. A non-empty earlier name that
                                    // differs is then put back. For example, an earlier name N
                                    // with decoded email E ends as strName N and strEmail E.
                                    if (objFrom.strEmail != "")
                                    {
                                        this.From.strName = objFrom.strEmail;
                                    }
                                    else
                                    {
                                        this.From.strName = objFrom.strName;
                                    }
                                    this.From.strEmail = objFrom.strEmail;
                                    if (lsSenderName != "" && lsSenderName != this.From.strName)
                                    {
                                        this.From.strName = lsSenderName;
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception)
                    { }
                    #endregion
                }
                try
                {
                    ArrayList objArrayListFotTransportHeader = null;

                    // The transport header sits outside the Stm/column branch, so it is read for
                    // both kinds of message.
                    if (p_dictColVal.ContainsKey("S7d"))
                    {
                        objArrayListFotTransportHeader = null;
                        objArrayListFotTransportHeader = p_dictColVal["S7d"];
                        if (objArrayListFotTransportHeader[0] != null)
                        {
                            this.strTransportHeader = objArrayListFotTransportHeader[0].ToString();
                        }
                    }
                }
                catch
                { }
                // Set even when every inner step failed, since each of those has its own catch.
                x = true;
            }
            catch (Exception exception)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.StackTrace);
            }
            return x;
        }

        /// <summary>
        /// Asks EdbHelper for a fresh EML path and has ChilkatManager.CreateEml write this message
        /// there. The new path is returned only when that write succeeds; an empty generated path
        /// or a failed write returns the caller's path unchanged.
        /// </summary>
        private string ConvertEdbMsgToEML(string p_strEmlPath)
        {
            string strEmlFileName = EdbHelper.GenerateEmlPath();
            if (strEmlFileName != "")
            {
                if (ChilkatManager.CreateEml(strEmlFileName, this))
                {
                    p_strEmlPath = strEmlFileName;
                }
            }

            return p_strEmlPath;
        }



        /// <summary>
        /// Looks up the folder's table by strFolderId. An existing table gets a new row and is
        /// stored back under the same key. A new table is created with its columns first and is
        /// stored only if both that step and the row step succeed. So when the first item for a
        /// folder fails, no table is kept, and the next item starts over.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool flag = false;
            DataTable p_dtabFolderItems = null;
            try
            {
                if (this.m_appVariables.hshFidDatatableMap.Contains(this.strFolderId))
                {
                    p_dtabFolderItems = (DataTable)this.m_appVariables.hshFidDatatableMap[this.strFolderId];
                    flag = this.SetValues(ref p_dtabFolderItems);
                    if (flag)
                    {
                        this.m_appVariables.hshFidDatatableMap[this.strFolderId] = p_dtabFolderItems;
                    }
                }
                else
                {
                    p_dtabFolderItems = new DataTable();
                    flag = this.InitializeDatatable(ref p_dtabFolderItems);
                    if (flag)
                    {
                        flag = this.SetValues(ref p_dtabFolderItems);
                    }
                    if (flag)
                    {
                        this.m_appVariables.hshFidDatatableMap[this.strFolderId] = p_dtabFolderItems;
                    }
                }
            }
            catch (Exception exception)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.StackTrace.ToString());
            }
            return flag;
        }

        /// <summary>
        /// Adds one summary row built from this item's properties to the given table. It returns
        /// false without adding anything once a stop has been raised. A null table returns true
        /// with no row added. Type, FollowUp, Sensitivity and MessageID are written only when
        /// non-null; Size, Id, From and Subject are written unconditionally.
        /// </summary>
        private bool SetValues(ref DataTable p_dtabFolderItems)
        {
            bool flag = false;
            try
            {
                if (this.m_appVariables.isStopEventRaised)
                {
                    return false;
                }
                if (p_dtabFolderItems != null)
                {
                    DataRow row = p_dtabFolderItems.NewRow();
                    row["Size"] = this.Size;
                    row["Id"] = this.strMessageIndexId;
                    row["From"] = this.strSenderDisplayName;
                    row["Subject"] = this.strSubject;
                    if (this.strType != null)
                    {
                        row["Type"] = this.strType;
                    }
                    row["Date"] = this.SentOn;
                    row["FolderID"] = this.strFolderId;
                    row["Has Attachment"] = this.boolHasAttachment.ToString();
                    row["Read"] = this.boolReadUnread.ToString();
                    if (this.FlagRequest != null)
                    {
                        row["FollowUp"] = this.FlagRequest;
                    }
                    row["Importance"] = this.Importance.ToString();
                    if (this.strSensitivity != null)
                    {
                        row["Sensitivity"] = this.strSensitivity.ToString();
                    }
                    if (this.strMessageID != null)
                    {
                        row["MessageID"] = this.strMessageID;
                    }
                    // A null type is forced to "IPM.Note" on both the row and this object before
                    // the row is added.
                    if (this.strType == null)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Type null : " + this.strType);
                        this.strType = "IPM.Note";
                        row["Type"] = this.strType;
                        p_dtabFolderItems.Rows.Add(row);
                    }
                    else
                    {
                        // Only these exact types, plus any type containing "IPM.Document", are
                        // kept as they are. Any other type, such as
                        // "IPM.Schedule.Meeting.Request", is rewritten to "IPM.Note" before the
                        // row is added, so every non-null table still gains a row.
                        if ((((this.strType == "IPM.Note") || (this.strType == "IPM.Appointment")) || (((this.strType == "IPM.Post") || (this.strType == "IPM.Activity")) || (this.strType == "IPM.Contact"))) || ((((this.strType == "IPM.Task") || (this.strType == "IPM.Journal")) || (this.strType == "IPM.Sharing")) || this.strType.Contains("IPM.Document")))
                        {
                            p_dtabFolderItems.Rows.Add(row);
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Type different : " + this.strType);
                            this.strType = "IPM.Note";
                            row["Type"] = this.strType;
                            p_dtabFolderItems.Rows.Add(row);
                        }
                    }
                }
                flag = true;
            }
            catch (Exception exception)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.StackTrace);
            }
            return flag;
        }

        /// <summary>
        /// Adds the thirteen columns that SetValues writes, and the names must match exactly.
        /// Columns added by name only get the string data type. Calling this twice on the same
        /// table throws DuplicateNameException, which is logged, and false is returned.
        /// </summary>
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool flag = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("Read");
                p_dtabFolderItems.Columns.Add("Importance");
                p_dtabFolderItems.Columns.Add("FollowUp");
                p_dtabFolderItems.Columns.Add("Sensitivity");
                p_dtabFolderItems.Columns.Add("MessageID");
                p_dtabFolderItems.Columns.Add("Size");
                flag = true;
            }
            catch (Exception exception)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.StackTrace);
            }
            return flag;
        }

        /// <summary>
        /// Writes raw EML bytes to a freshly generated path and returns it. Only a p_boolIsRaw of
        /// true does anything; false returns "". A non-byte[] argument throws InvalidCastException,
        /// which is logged, and "" is returned. A null buffer still creates an empty file.
        /// FileMode.Create overwrites any existing file at that path.
        /// </summary>
        private string CreateEml(object p_objEmlData, bool p_boolIsRaw)
        {
            string path = "";
            try
            {
                if (p_boolIsRaw)
                {
                    byte[] buffer = (byte[])p_objEmlData;
                    path = EdbHelper.GenerateEmlPath();
                    FileStream output = new FileStream(path, System.IO.FileMode.Create);
                    BinaryWriter writer = new BinaryWriter(output);
                    if (buffer != null)
                    {
                        writer.Write(buffer);
                    }
                    writer.Close();
                }
            }
            catch (Exception exception)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exception.StackTrace);
                path = "";
            }
            return path;
        }
    }
}
