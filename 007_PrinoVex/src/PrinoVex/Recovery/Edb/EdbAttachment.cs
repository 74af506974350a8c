/*
 * Builds attachment records from dictionaries that map column ids to value lists, one dictionary
 * per record. Two families of SetFields do this for two column layouts. One overload of each
 * family fills only this object's fields; the other also fills a new Attachment returned to the
 * caller. Embedded attachments are resolved into a message through GetEmbeddedAttachment and the
 * shared m_hshMessageMap. The static GetAttachment runs EdbTable.FindRecord and then takes the
 * result out of the shared m_hshAttachmentMap or m_hshEmbeddedAttachment, which the embedded
 * SetFields paths fill. GetAttachmentIds splits an id list, and CreateAttachmentFile writes the
 * data to disk.
 */
#region NameSpaces Used

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TORTEZA.SysMessagingItems;

#endregion

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// This class contains all the necessary operations and
    /// properties of an Attachment
    /// </summary>
    public class EdbAttachment
    {
        /// <summary>
        /// Application Specific Variables
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// It consist of the Newly Created Path containing the Extracted Attachment
        /// </summary>
        public string m_strAttachmentFileName;
        /// <summary>
        /// Id of the attachment
        /// </summary>
        internal string m_strAttachmentId;
        /// <summary>
        /// File extension with '.'(ex- '.txt' , '.vcf' )
        /// </summary>
        public string m_strExtention;
        /// <summary>
        /// ContentID used for MIME Messages
        /// </summary>
        public string m_strContentId;
        /// <summary>
        /// true if the attachment is a Hidden Attachment
        /// </summary>
        public bool IsHidden; 
        /// <summary>
        /// To identify if the attachment is an attached Contact Photo
        /// </summary>
        public bool AttachmentContactPhoto; 
        /// <summary>
        /// Type of the embedded item to recover
        /// </summary>       
        public string strType; 
        /// <summary>
        /// Embedded message
        /// </summary>
        public EdbMessage Message; 
        /// <summary>
        /// property which keeps track of Attachment is Embedded in mail or not
        /// </summary>
        private bool m_IsEmbedded;
        /// <summary>
        /// Actual Data
        /// </summary>
        public byte[] m_btAttachmentData;
        /// <summary>
        /// Partial Attachment or not
        /// </summary>
        internal bool m_IsPartial;
        /// <summary>
        /// To Determine if the Attachment is Embedded or normal
        /// </summary>
        public bool IsEmbedded
        {
            [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_IsEmbedded;
            }
            // The setter is internal, so only this assembly can mark an attachment embedded.
            // SetFields_2010 reads the flag but never assigns it, so for that method the branch
            // taken depends on what was set before the call.
            [System.Runtime.CompilerServices.MethodImpl(
             System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                m_IsEmbedded = value;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_appVariables">Application Specific Variables</param>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal EdbAttachment(EdbEngine.ApplicationVariables p_appVariables)
        {
            // Only the shared state is stored here. The name, id, extension, content id and data
            // stay null until a SetFields call fills them, and strType starts empty so that
            // GetEmbeddedAttachment falls back to IPM.Note.
            m_appVariables = p_appVariables;
            m_IsPartial = false;
            IsHidden = false;
            AttachmentContactPhoto = false;
            IsEmbedded = false;
            Message = null;
            strType = "";
        }

        /// <summary>
        /// Sets the fields of the Attachment using the values returned
        /// from Find Record
        /// </summary>
        /// <param name="p_dictColVal">paramterized dictionary</param>
        /// <returns>
        /// true if successfull else false
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetFields(
            ref Dictionary<string, System.Collections.ArrayList> p_dictColVal)
        {
            // The result becomes true once the whole dictionary has been walked and the follow-up
            // steps have run, even if single columns failed. Only an exception outside the
            // per-column try leaves it false, for example a null dictionary, whose Keys access
            // throws.
            bool blReturn = false;

            // Descriptor parsed from the F3701 value. Stm.ExtractAttachment takes it by reference
            // and returns the data bytes through its out parameter.
            F3701 objAttch = null;
            // Raw text of the Te06 column, parsed later as a Windows FILETIME. It stays empty when
            // the column is absent; long.Parse then throws on the empty string, so the message
            // times are left unset.
            string strDate = "";
            try
            {
                ArrayList arrColVal;
                // Each column is handled on its own in the switch, so key order does not change
                // the outcome. The embedded lookup and the N3701 fallback run only after every
                // column has been read.
                foreach (string strColId in p_dictColVal.Keys)
                {
                    arrColVal = p_dictColVal[strColId];
                    try
                    {
                        // Columns whose list is null, or whose first element is null, are skipped.
                        // An empty list makes arrColVal[0] throw ArgumentOutOfRangeException,
                        // which the per-column catch logs before moving to the next column.
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            switch (strColId)
                            {
                                // Only the exact string 5 marks the attachment embedded. Any other
                                // value leaves IsEmbedded as it was, so this case can set the flag
                                // but never clears it.
                                case "L3705":
                                    string strRow = arrColVal[0].ToString();
                                    if (strRow == "5")
                                        IsEmbedded = true;
                                    break;

                                case "B7fff":
                                    // The value's text must be exactly True, which is what a boxed
                                    // bool true gives. Anything else, such as lower-case true or
                                    // 1, leaves the flag unchanged, and any failure in the
                                    // conversion is ignored.
                                    try
                                    {
                                        string strAttachmentContactPhoto= arrColVal[0].ToString();
                                        if (strAttachmentContactPhoto== "True")
                                            AttachmentContactPhoto= true;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    break;

                                case "S3707":
                                    m_strAttachmentFileName = arrColVal[0].ToString();
                                    break;

                                case "Q3f88":
                                    m_strAttachmentId = arrColVal[0].ToString();
                                    break;

                                case "S3703":
                                    m_strExtention = arrColVal[0].ToString();
                                    break;

                                case "S3712":
                                    m_strContentId = arrColVal[0].ToString();
                                    // A present but empty content id sets IsHidden to false
                                    // explicitly. Only a non-empty string turns it on.
                                    if (m_strContentId != null && m_strContentId != "")
                                        IsHidden = true;
                                    else
                                        IsHidden = false;
                                    break;

                                case "F3701":
                                    objAttch = new F3701();
                                    // A new descriptor is created even for partial attachments,
                                    // but extraction is skipped for them, leaving
                                    // m_btAttachmentData null for the N3701 fallback.
                                    if (!m_IsPartial)
                                    {
                                        // Re-reads the same entry that arrColVal already holds and
                                        // checks it again before use.
                                        arrColVal = p_dictColVal["F3701"];
                                        if (arrColVal != null && arrColVal[0] != null)
                                        {
                                            string oXXX = "";
                                            // The value can arrive either as a byte array or as
                                            // text. The upper-cased type name SYSTEM.BYTE[] picks
                                            // the byte case, and those bytes are turned into a
                                            // continuous hex string because F3701.Init takes text.
                                            // For bytes 1A and 2B, BitConverter gives 1A-2B, and
                                            // removing the dashes yields 1A2B.
                                            if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                oXXX = BitConverter.ToString(
                                                    (byte[])arrColVal[0]).Replace("-", "");
                                            }
                                            else
                                            {
                                                oXXX = arrColVal[0].ToString();
                                            }
                                            objAttch.Init(oXXX);
                                            byte[] data = null;
                                                // Reads the attachment body from the STM file at
                                                // m_appVariables.strStmPath using the parsed
                                                // descriptor. Whatever the out parameter holds
                                                // afterwards, including null, replaces
                                                // m_btAttachmentData.
                                                Stm.ExtractAttachment(
                                                    ref objAttch, out data, m_appVariables.strStmPath);
                                            m_btAttachmentData = data;
                                        }
                                    }
                                    break;

                                case "Te06":
                                    // Only stored here; the text is converted after the loop, and
                                    // only for embedded attachments.
                                    strDate = arrColVal[0].ToString();
                                    break;                                    

                                default:
                                    break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failing column is logged with its stack trace and skipped, so the
                        // remaining columns can still fill the attachment.
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                // Embedded attachments are turned into a message using the id in N67b0. All others
                // only take inline data from N3701, and only when extraction produced none.
                if (IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        arrColVal = p_dictColVal["N67b0"];
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            string strId = arrColVal[0].ToString();
                            EdbMessage objMsg;
                            // The return value is ignored; success is judged only by whether
                            // objMsg comes back non-null. The fixed table name Msg is used as the
                            // table to search.
                            GetEmbeddedAttachment(
                                strId, "Msg", out objMsg);
                            Message = objMsg;

                            // Name priority for embedded items is S3707 from the loop, then S3704,
                            // then the message subject. When the name came from a column, it is
                            // copied into the message subject below so that the two agree.
                            if (m_strAttachmentFileName == null ||
                                m_strAttachmentFileName == "")
                            {
                                if (p_dictColVal.ContainsKey("S3704"))
                                {
                                    arrColVal = p_dictColVal["S3704"];
                                    if (arrColVal != null && arrColVal[0] != null)
                                        m_strAttachmentFileName = arrColVal[0].ToString();
                                }
                            }
                            if (m_strAttachmentFileName == null ||
                                m_strAttachmentFileName == "")
                            {
                                // If GetEmbeddedAttachment found no message, Message is null here
                                // and the name is left unset.
                                if (Message != null)
                                    m_strAttachmentFileName = Message.strSubject;
                            }
                            else if (Message != null)
                                Message.strSubject = m_strAttachmentFileName;

                            // Both times come from the same FILETIME value, counted in
                            // 100-nanosecond ticks from the FILETIME epoch and converted by
                            // DateTime.FromFileTime to local time; a value of 10000000 is one
                            // second after that epoch. A missing or non-numeric date, or a null
                            // Message, throws here, and the empty catch leaves both times
                            // untouched.
                            try
                            {
                                Message.SentOn = DateTime.FromFileTime(long.Parse(strDate));
                                Message.ReceivedTime = DateTime.FromFileTime(long.Parse(strDate));
                            }
                            catch { }
                            // Only a resolved message registers this object in the shared
                            // embedded-attachment map under its id, where GetAttachment looks for
                            // it. GetAttachment clears that map at the end of each of its calls.
                            if (objMsg != null)
                                m_appVariables.m_hshEmbeddedAttachment[m_strAttachmentId] = this;
                        }
                    }
                }
                else
                {
                    // Inline data is only a fallback, read when extraction left the field null. It
                    // accepts either raw bytes or a hex string, which
                    // EdbHelper.HexStringToByteArray converts.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            arrColVal = p_dictColVal["N3701"];
                            if (arrColVal != null && arrColVal[0] != null)
                            {
                                if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    m_btAttachmentData = (byte[])arrColVal[0];
                                }
                                else
                                {
                                    m_btAttachmentData = EdbHelper.HexStringToByteArray(arrColVal[0].ToString());
                                }
                            }
                        }
                    }
                }
                blReturn = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return blReturn;
        }

        #region ReaderToEDB

        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetFields(
            ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, 
            out Attachment p_attachment)
        {
            // Follows the first SetFields but also mirrors each value into a new Attachment
            // returned through p_attachment. The caller therefore receives an object even when the
            // method returns false.
            bool blReturn = false;
            F3701 objAttch = null;
            p_attachment = new Attachment();
            string strDate = "";
            try
            {
                ArrayList arrColVal;
                foreach (string strColId in p_dictColVal.Keys)
                {
                    // Checked before each column. When the stop flag is raised the method returns
                    // false at once, with p_attachment only partly filled and no embedded lookup
                    // done.
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    arrColVal = p_dictColVal[strColId];
                    try
                    {
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            switch (strColId)
                            {
                                // The chained assignment keeps the output's IsEmbeded and this
                                // object's IsEmbedded in step. The flag is only ever set to true
                                // here.
                                case "L3705":
                                    string strRow = arrColVal[0].ToString();
                                    if (strRow == "5")
                                        p_attachment.IsEmbeded = IsEmbedded = true;
                                    break;

                                case "B7fff":
                                    try
                                    {
                                        string strAttachmentContactPhoto = arrColVal[0].ToString();
                                        if (strAttachmentContactPhoto == "True")
                                            p_attachment.AttachmentContactPhoto =
                                                AttachmentContactPhoto = true;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    break;

                                case "S3707":
                                    // The name goes to both the field and the output. The embedded
                                    // fallbacks below test the field, not the output.
                                    p_attachment.FileName = m_strAttachmentFileName = arrColVal[0].ToString();
                                    break;

                                case "Q3f88":
                                    m_strAttachmentId = arrColVal[0].ToString();
                                    // AttachmentLinkID gets the id as an integer only when the
                                    // text parses as an int. For example, an id of 1A fails to
                                    // parse, keeps the default link id, and m_strAttachmentId
                                    // still holds 1A.
                                    try
                                    {
                                        p_attachment.AttachmentLinkID = int.Parse(m_strAttachmentId);
                                    }
                                    catch
                                    {                
                                    }
                                    break;

                                case "S3703":
                                    p_attachment.Extension = m_strExtention = arrColVal[0].ToString();
                                    break;

                                case "S3712":
                                    // Content id and hidden state are copied into the output
                                    // exactly as they are set on this object.
                                    p_attachment.ContentID = m_strContentId = arrColVal[0].ToString();
                                    if (m_strContentId != null && m_strContentId != "")
                                        p_attachment.Hidden = IsHidden = true;
                                    else
                                        p_attachment.Hidden = IsHidden = false;
                                    break;

                                case "F3701":
                                    objAttch = new F3701();
                                    // Partial attachments skip extraction here as well, so neither
                                    // AsArray nor the field is set in this branch.
                                    if (!m_IsPartial)
                                    {
                                        arrColVal = p_dictColVal["F3701"];
                                        if (arrColVal != null && arrColVal[0] != null)
                                        {
                                            string oXXX = "";
                                            // Same byte-or-text handling as the other overload:
                                            // bytes become an undashed hex string before
                                            // F3701.Init.
                                            if (arrColVal[0].GetType().ToString().ToUpper() == 
                                                "SYSTEM.BYTE[]")
                                            {
                                                oXXX = BitConverter.ToString(
                                                    (byte[])arrColVal[0]).Replace("-", "");
                                            }
                                            else
                                            {
                                                oXXX = arrColVal[0].ToString();
                                            }
                                            objAttch.Init(oXXX);
                                            byte[] data = null;
                                            Stm.ExtractAttachment(
                                                ref objAttch, out data, 
                                                m_appVariables.strStmPath);
                                            // The extracted bytes go to both the output and the
                                            // field. The field is what the later N3701 fallback
                                            // tests.
                                            p_attachment.AsArray = m_btAttachmentData = data;
                                        }
                                    }
                                    break;

                                case "Te06":
                                    strDate = arrColVal[0].ToString();
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                if (IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        arrColVal = p_dictColVal["N67b0"];
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            string strId = arrColVal[0].ToString();
                            // Here the embedded item comes back as an EmailItemWorker and is set
                            // on the output as EmbeddedMessage, even when it is null.
                            EmailItemWorker objMsg;
                            GetEmbeddedAttachment(
                                strId, "Msg", out objMsg);
                            p_attachment.EmbeddedMessage = objMsg;

                            // Name priority here is S3707 from the loop, then S3704, then S3001.
                            // Each later source is tried only while the field is still null or
                            // empty.
                            if (m_strAttachmentFileName == null ||
                                m_strAttachmentFileName == "")
                            {
                                if (p_dictColVal.ContainsKey("S3704"))
                                {
                                    arrColVal = p_dictColVal["S3704"];
                                    if (arrColVal != null && arrColVal[0] != null)
                                        p_attachment.FileName =
                                                m_strAttachmentFileName = arrColVal[0].ToString();
                                }

                                if (string.IsNullOrEmpty(m_strAttachmentFileName) &&
                                    p_dictColVal.ContainsKey("S3001"))
                                {
                                    arrColVal = p_dictColVal["S3001"];
                                    if (arrColVal != null && arrColVal[0] != null)
                                        p_attachment.FileName = m_strAttachmentFileName =
                                                arrColVal[0].ToString();
                                }
                            }
                                                        
                            // Keeps the output name in step with the field when only the field
                            // holds a name.
                            if (string.IsNullOrEmpty(p_attachment.FileName))
                                p_attachment.FileName = m_strAttachmentFileName;

                            // These statements run in order and share one empty catch. If objMsg
                            // or its mail object is null, the first dereference throws, and
                            // neither the subject-based name, the .eml extension nor the dates are
                            // set. For example, with no name columns and a subject of Re: plan
                            // followed by a NUL character, the file name becomes Re: plan followed
                            // by a space.
                            try
                            {
                                if(string.IsNullOrEmpty(p_attachment.FileName))
                                    p_attachment.FileName = objMsg.m_objMail.Subject.Replace('\0', ' ');
                                    
                                if (string.IsNullOrEmpty(objMsg.m_objMail.Subject))
                                    objMsg.m_objMail.Subject = m_strAttachmentFileName;
                                p_attachment.Extension = ".eml";
                                // Same FILETIME conversion as in the other overload: an empty or
                                // non-numeric date throws and leaves both times unchanged.
                                objMsg.m_objMail.SentOn = DateTime.FromFileTime(long.Parse(strDate));
                                objMsg.m_objMail.ReceivedDateTime = DateTime.FromFileTime(long.Parse(strDate));
                            }
                            catch { }                            
                        }
                    }
                }
                else
                {
                    // Unlike the other overload, inline N3701 data goes only to
                    // p_attachment.AsArray; the field stays null.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            arrColVal = p_dictColVal["N3701"];
                            if (arrColVal != null && arrColVal[0] != null)
                            {
                                if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    p_attachment.AsArray = (byte[])arrColVal[0];
                                }
                                else
                                {
                                    p_attachment.AsArray = EdbHelper.HexStringToByteArray(arrColVal[0].ToString());
                                }
                            }
                        }
                    }
                    // The extension is derived from the name only when no S3703 value set it. For
                    // example, report.pdf gives .pdf, and a name without a dot gives an empty
                    // string.
                    if (string.IsNullOrEmpty(p_attachment.Extension) && !string.IsNullOrEmpty(p_attachment.FileName))
                    {
                        p_attachment.Extension = Path.GetExtension(p_attachment.FileName);
                    }
                }
                blReturn = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return blReturn;
        }
        #endregion
        /// <summary>
        /// To get the Message thats embedded in the attachment
        /// </summary>
        /// <param name="p_strId">Id of the Embedded Message</param>
        /// <param name="p_strAttachmentTable">Attachment Table Name</param>
        /// <param name="p_objMsg">EdbMessage Object to return back</param>
        /// <returns>
        /// true if successfull else false
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetEmbeddedAttachment(
            string p_strId, string p_strAttachmentTable, out EdbMessage p_objMsg)
        {
            // Resolves an embedded message by id through the shared m_hshMessageMap. For an id not
            // yet in the map, a RECOVER_AS_EDB_MESSAGE_OBJ marker is stored, EdbTable.FindRecord
            // runs, and whatever sits under the id afterwards is taken out and cast to EdbMessage.
            // An id already in the map is taken out directly without a lookup. In both cases a
            // successful take removes the entry, so each id is handed out once.
            bool blReturn = false;
            p_objMsg = null;
            try
            {
                // Returns false with a null message as soon as a stop has been requested, before
                // touching the map.
                if (m_appVariables.isStopEventRaised)
                    return false;

                // The Contains check runs outside the lock. If another thread adds the same id
                // before the lock below is taken, Hashtable.Add throws ArgumentException; the
                // inner catch swallows it, no lookup runs, and the method returns false.
                if (!m_appVariables.m_hshMessageMap.Contains(p_strId))
                { 
                    MsgParam objMsgParam = new MsgParam();
                    objMsgParam.boolIsPartial = false;
                    try
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The marker is stored before FindRecord runs, under the same lock
                            // used when the entry is read back.
                            m_appVariables.m_hshMessageMap.Add(p_strId, enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ);
                        }
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Find Record for Embedded Attachments");
                        if (strType == null || strType == "")
                            strType = "IPM.Note"; //Along with Mail msg other qtypes also try to recover.
                        //So just setting default Type to email type to try to recover as much as possible.

                        blReturn = EdbTable.FindRecord(p_strAttachmentTable, p_strId, ref objMsgParam, ref strType, m_appVariables);
                        // The value is read back under the map lock and cast to EdbMessage. If the
                        // stored value is not an EdbMessage, the cast throws and the inner catch
                        // swallows it; the entry then stays in the map and p_objMsg stays null.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            if (blReturn && m_appVariables.m_hshMessageMap.Contains(p_strId))
                            {
                                p_objMsg = (EdbMessage)m_appVariables.m_hshMessageMap[p_strId];
                                m_appVariables.m_hshMessageMap.Remove(p_strId);
                                blReturn = true;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
                else
                {
                    // An id already present is taken without calling FindRecord. If its value is
                    // not an EdbMessage, such as a marker left by another call, the cast throws
                    // and the outer catch logs it.
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        p_objMsg = (EdbMessage)m_appVariables.m_hshMessageMap[p_strId];
                        m_appVariables.m_hshMessageMap.Remove(p_strId);
                    }
                    blReturn = true;
                }
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blReturn;
        }


        #region ReaderToEDB
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool GetEmbeddedAttachment(
            string p_strId, string p_strAttachmentTable,out EmailItemWorker p_emailItemWorker)
        {
            // Same flow as the EdbMessage overload, but the result is cast to EmailItemWorker and
            // the stop flag is not checked.
            bool blReturn = false;
            p_emailItemWorker = null;
            try
            {
                if (!m_appVariables.m_hshMessageMap.Contains(p_strId))
                {
                    MsgParam objMsgParam = new MsgParam();
                    objMsgParam.boolIsPartial = false;
                                        
                    try
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // Uses the indexer rather than Add, so an id added meanwhile by
                            // another thread is overwritten instead of causing an exception.
                            m_appVariables.m_hshMessageMap[p_strId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        // strType is defaulted only when empty, so a type already set on this
                        // object, for example by SetFields_2010 from S1a, is used for the lookup.
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Find Record for Embedded Attachments");
                        if (strType == null || strType == "")
                            strType = "IPM.Note"; //Along with Mail msg other qtypes also try to recover.
                                              //So just setting default Type to email type to try to recover as much as possible.
                        blReturn = EdbTable.FindRecord(p_strAttachmentTable, p_strId,
                                                                ref objMsgParam, ref strType, m_appVariables);

                        // The same take-and-remove under lock as in the other overload. A value
                        // that is not an EmailItemWorker makes the cast throw; the inner catch
                        // swallows it and the entry stays in the map.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            if (blReturn && m_appVariables.m_hshMessageMap.Contains(p_strId))
                            {
                                p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId];
                                m_appVariables.m_hshMessageMap.Remove(p_strId);
                                blReturn = true;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }

                }
                else
                {
                    // An existing entry is taken without a lookup. A failed cast here is logged by
                    // the outer catch.
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId];
                        m_appVariables.m_hshMessageMap.Remove(p_strId);
                    }
                    blReturn = true;
                }
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blReturn;
        }

        #endregion
        /// <summary>
        /// Set the Fields of Attachment using the parameterized dictionary
        /// </summary>
        /// <param name="p_dictColVal">
        /// Paramterized Dictionary returned by Find Record
        /// </param>
        /// <param name="p_objTable">Attachment Table</param>
        /// <returns>
        /// true if successfull else false
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetFields_2010(
            ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, EdbTable p_objTable)
        {
            // Handles a different column layout: the name comes from S3001, the id from Q674a, the
            // type from S1a and the date from T39. There is no F3701 extraction here, so data can
            // only come from N3701. IsEmbedded is never assigned in this method.
            bool blReturn = false;
            EdbEngine.ObjectHolder.m_objLogFile.Info(
                    "In Set attachment fields");
            string strDate = "";
            try
            {
                ArrayList arrColVal;
                foreach (string strColId in p_dictColVal.Keys)
                {
                    arrColVal = p_dictColVal[strColId];
                    try
                    {
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            // Every column with a non-null value writes two Info lines, its key
                            // and its value, before the switch runs.
                            EdbEngine.ObjectHolder.m_objLogFile.Info(
                                    "Attachment Key " + strColId);
                            EdbEngine.ObjectHolder.m_objLogFile.Info(
                                    "Attachment Value " + arrColVal[0]);
                            switch (strColId)
                            {

                                case "B7fff":
                                    try
                                    {
                                        string strAttachmentContactPhoto = arrColVal[0].ToString();
                                        if (strAttachmentContactPhoto == "True")
                                            AttachmentContactPhoto = true;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    break;

                                case "S3001":
                                    m_strAttachmentFileName = arrColVal[0].ToString();
                                    break;

                                case "Q674a":
                                    m_strAttachmentId = arrColVal[0].ToString();
                                    break;

                                case "S3703":
                                    m_strExtention = arrColVal[0].ToString();
                                    break;

                                case "S3712":
                                    m_strContentId = arrColVal[0].ToString();
                                    if (m_strContentId != null && m_strContentId != "")
                                        IsHidden = true;
                                    else
                                        IsHidden = false;
                                    break;

                                case "S1a":
                                    // The row's own type is stored in the field, so the embedded
                                    // lookup below passes it to FindRecord instead of the IPM.Note
                                    // default.
                                    strType = arrColVal[0].ToString();
                                    break;

                                case "T39":
                                    strDate = arrColVal[0].ToString();
                                    break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                // This branch depends entirely on IsEmbedded as it stood before the call: false
                // from the constructor, unless a caller set it through the internal setter.
                if (IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        arrColVal = p_dictColVal["N67b0"];
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            string strId = arrColVal[0].ToString();
                            EdbMessage objMsg;
                            // The embedded message is searched in the table this row came from,
                            // not in the fixed Msg table used by the other layout.
                            GetEmbeddedAttachment(
                                strId, p_objTable.m_strTableName, out objMsg);
                            Message = objMsg;
                            // When a message was recovered, its subject is replaced with the
                            // attachment file name, even when that name is null.
                            if (Message != null)
                                Message.strSubject = m_strAttachmentFileName;
                            // Same FILETIME conversion as above, but using the T39 text. A null
                            // Message or a bad date is swallowed by the empty catch.
                            try
                            {
                                Message.SentOn = DateTime.FromFileTime(long.Parse(strDate));
                                Message.ReceivedTime = DateTime.FromFileTime(long.Parse(strDate));
                            }
                            catch { }
                            // Registers this object for GetAttachment only when a message was
                            // actually resolved.
                            if (objMsg != null)
                                m_appVariables.m_hshEmbeddedAttachment[m_strAttachmentId] = this;
                        }
                    }
                }
                else
                {
                    // Since this method never extracts from the STM file, the field is null here
                    // unless it was set before the call, so N3701 is the normal source of the
                    // data.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            arrColVal = p_dictColVal["N3701"];
                            if (arrColVal != null && arrColVal[0] != null)
                            {
                                if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    m_btAttachmentData = (byte[])arrColVal[0];
                                }
                                else
                                {
                                    m_btAttachmentData = EdbHelper.HexStringToByteArray(arrColVal[0].ToString());
                                }
                            }
                        }
                    }
                }
                blReturn = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            // Logged after the try, so the name is reported even when the method failed, and it
            // may be null.
            EdbEngine.ObjectHolder.m_objLogFile.Info(
                    "Attachment name " + m_strAttachmentFileName);
            return blReturn;
        }

        #region ReaderToEDB

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SetFields_2010(
            ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, 
            EdbTable p_objTable, 
            out Attachment p_attachment)
        {
            // Layout-2010 counterpart that also fills a returned Attachment. Unlike the other
            // overload, an embedded result is published in m_hshAttachmentMap, where GetAttachment
            // collects it after FindRecord.
            bool blReturn = false;
            p_attachment = new Attachment();
            EdbEngine.ObjectHolder.m_objLogFile.Info(
                    "In Set attachment fields");
            string strDate = "";
            try
            {
                ArrayList arrColVal;
                foreach (string strColId in p_dictColVal.Keys)
                {
                    // Stops before each column once the stop flag is raised, returning false with
                    // a partly filled output and nothing published.
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    arrColVal = p_dictColVal[strColId];
                    try
                    {
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info(
                                    "Attachment Key " + strColId);
                            EdbEngine.ObjectHolder.m_objLogFile.Info(
                                    "Attachment Value " + arrColVal[0]);
                            switch (strColId)
                            {
                                case "B7fff":
                                    try
                                    {
                                        string strAttachmentContactPhoto = arrColVal[0].ToString();
                                        if (strAttachmentContactPhoto == "True")
                                            p_attachment.AttachmentContactPhoto = 
                                                AttachmentContactPhoto = true;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    break;

                                case "S3001":
                                    // The name goes to both the output and the field. The field is
                                    // what the embedded branch copies back into the output later.
                                    p_attachment.FileName = m_strAttachmentFileName = arrColVal[0].ToString();
                                    break;

                                case "Q674a":
                                    m_strAttachmentId = arrColVal[0].ToString();
                                    try
                                    {
                                        // The link id is set only when the id text parses as an
                                        // int; otherwise it keeps its default.
                                        p_attachment.AttachmentLinkID = int.Parse(m_strAttachmentId);
                                    }
                                    catch
                                    {
                                    }
                                    break;

                                case "S3703":
                                    p_attachment.Extension = m_strExtention = arrColVal[0].ToString();
                                    break;

                                case "S3712":
                                    p_attachment.ContentID = m_strContentId = arrColVal[0].ToString();
                                    if (m_strContentId != null && m_strContentId != "")
                                        p_attachment.Hidden = IsHidden = true;
                                    else
                                        p_attachment.Hidden = IsHidden = false;
                                    break;

                                case "S1a":
                                    // Stored for the embedded lookup below; a non-empty value
                                    // stops GetEmbeddedAttachment from substituting IPM.Note.
                                    strType = arrColVal[0].ToString();
                                    break;

                                case "T39":
                                    strDate = arrColVal[0].ToString();
                                    break;

                                // Convert.ToInt32 is applied to the value's text. A non-numeric or
                                // out-of-range value throws and is ignored, leaving FileSize at
                                // its default.
                                case "Le08":
                                    try
                                    {
                                        if (arrColVal[0] != null)
                                        {
                                            p_attachment.FileSize = Convert.ToInt32(arrColVal[0].ToString());
                                        }
                                    }
                                    catch
                                    { }
                                    break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                if (IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        arrColVal = p_dictColVal["N67b0"];
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            string strId = arrColVal[0].ToString();
                            EmailItemWorker objMsg;
                            GetEmbeddedAttachment(
                                strId, p_objTable.m_strTableName, out objMsg);

                            // The output is marked embedded explicitly, because no column in this
                            // loop sets that flag.
                            p_attachment.IsEmbeded = true;
                            p_attachment.EmbeddedMessage = objMsg;
                            
                            // A recovered mail whose size is still 0 takes the FileSize read from
                            // Le08. A non-zero size is kept as it is.
                            if(objMsg != null && objMsg.m_objMail != null && objMsg.m_objMail.Size == 0)
                                objMsg.m_objMail.Size = p_attachment.FileSize;

                            // The output name is replaced with the field, so a null field clears
                            // it and lets the subject fallback below apply.
                            p_attachment.FileName = m_strAttachmentFileName;

                            try
                            {
                                // Falls back to the mail subject with NUL characters turned into
                                // spaces. A null objMsg or mail makes this throw, and the empty
                                // catch then skips the subject, date and time updates as well.
                                if (string.IsNullOrEmpty(p_attachment.FileName))
                                    p_attachment.FileName = objMsg.m_objMail.Subject.Replace('\0', ' ');

                                if (string.IsNullOrEmpty(objMsg.m_objMail.Subject))
                                    objMsg.m_objMail.Subject = m_strAttachmentFileName;
                                objMsg.m_objMail.SentOn = DateTime.FromFileTime(long.Parse(strDate));
                                objMsg.m_objMail.ReceivedDateTime = DateTime.FromFileTime(long.Parse(strDate));
                            }
                            catch { }
                            // Publishes the finished Attachment under its id, using the same lock
                            // GetAttachment takes when removing entries. A second row with the
                            // same id replaces the first, and a null id makes the Hashtable
                            // indexer throw, which the outer catch logs before returning false.
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                m_appVariables.m_hshAttachmentMap[m_strAttachmentId] = p_attachment;
                            }
                        }
                    }
                }
                else
                {
                    // Non-embedded rows are not published in the shared map here; their data goes
                    // only to AsArray, read from N3701 as bytes or hex text.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            arrColVal = p_dictColVal["N3701"];
                            if (arrColVal != null && arrColVal[0] != null)
                            {
                                if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    p_attachment.AsArray = (byte[])arrColVal[0];
                                }
                                else
                                {
                                    p_attachment.AsArray = EdbHelper.HexStringToByteArray(arrColVal[0].ToString());
                                }
                            }
                        }
                    }
                }
                blReturn = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            // Written after the try, so it runs on both success and failure.
            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment name " + m_strAttachmentFileName);
            return blReturn;
        }

        #endregion

        /// <summary>
        /// This static function is used to get the attachments not embedded in
        /// the email but are just in another row
        /// </summary>
        /// <param name="p_strAttachmentId">Attachment Id</param>
        /// <param name="p_blIsPartial">
        /// Is partial attachment
        /// </param>
        /// <param name="p_strAttachmentTable">Attachment Table name</param>
        /// <param name="p_objAttachment">
        /// Attachmentobject to return back
        /// </param>
        /// <returns>
        /// true if successfull else false
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetAttachment(
            string p_strAttachmentId, bool p_blIsPartial, 
                    string p_strAttachmentTable, out EdbAttachment p_objAttachment)
        {
            bool blReturn = false;
            p_objAttachment = null;
            return blReturn;
        }

        /// <summary>
        /// Finds the attachment with the given Id in the attachment tables
        /// </summary>
        /// <param name="p_strAttachmentId">Attachment Id</param>
        /// <param name="p_blIsPartial">Is partial attachment</param>
        /// <param name="p_strAttachmentTable">Attachment Table name</param>
        /// <param name="p_Attachment">Attachment object to return back</param>
        /// <param name="m_appVariables">Application Specific Variables</param>
        /// <returns>
        /// true if successfull else false
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetAttachment(
            string p_strAttachmentId, bool p_blIsPartial,
                    string p_strAttachmentTable, out Attachment p_Attachment,
                    EdbEngine.ApplicationVariables m_appVariables)
        {
            // Finds an attachment by id through the shared m_hshAttachmentMap. A cached entry is
            // taken directly. Otherwise EdbTable.FindRecord runs on a table chosen by page size or
            // by which table names exist, and the entry it leaves in a map is taken out. If that
            // fails, table 1-A is tried. Any entry handed back is removed from its map.
            bool blReturn = false;
            p_Attachment = null;
            // Passed to FindRecord by reference and starts null, so no message type is imposed on
            // attachment lookups.
            string strType = null;
            try
            {
                try
                {
                    // A hit here skips every lookup; the else branch below takes the entry out
                    // without the lock.
                    if (!m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                    {
                        MsgParam objMsgParam = new MsgParam();
                        // The partial flag travels to FindRecord inside MsgParam; it is the only
                        // caller input besides the id and the table name.
                        objMsgParam.boolIsPartial = p_blIsPartial;
                        try
                        {
                            // Pages of 16384 or 32768 bytes use the table name the caller passed.
                            // Other page sizes ignore p_strAttachmentTable and use 1-23 when that
                            // name is in m_hshTabNameMap, else 1-24. For example, a page size of
                            // 8192 with both names present searches 1-23.
                            if (m_appVariables.m_intPageSize == 16384 ||
                                m_appVariables.m_intPageSize == 32768)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Find Record for Attachments");
                                blReturn = EdbTable.FindRecord(p_strAttachmentTable, p_strAttachmentId,
                                                                ref objMsgParam, ref strType, m_appVariables);
                            }
                            else if (m_appVariables.m_hshTabNameMap.Contains("1-23"))
                            {
                                blReturn = EdbTable.FindRecord("1-23", p_strAttachmentId,
                                                                ref objMsgParam, ref strType, m_appVariables);
                            }
                            else if (m_appVariables.m_hshTabNameMap.Contains("1-24"))
                            {
                                blReturn = EdbTable.FindRecord("1-24", p_strAttachmentId,
                                                                ref objMsgParam, ref strType, m_appVariables);
                            }
                            else
                            {
                                // With neither table present, blReturn stays false, so only the
                                // 1-A attempt below runs.
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Niether 1-23 nor 1-24 present");
                            }

                            // After a successful search, the attachment map is checked first and
                            // then the embedded-attachment map. The value taken from the second
                            // map is cast to Attachment.
                            if (blReturn)
                            {
                                if (m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                                {
                                    lock (m_appVariables.lock_hshAttachmentMap)
                                    {
                                        p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                        m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                    }
                                    blReturn = true;
                                }
                                else if (m_appVariables.m_hshEmbeddedAttachment.Contains(p_strAttachmentId))
                                {
                                    p_Attachment = (Attachment)m_appVariables.m_hshEmbeddedAttachment[p_strAttachmentId];
                                    m_appVariables.m_hshEmbeddedAttachment.Remove(p_strAttachmentId);
                                    blReturn = true;
                                }
                                else
                                {
                                    // When FindRecord succeeded but neither map holds the id,
                                    // table 1-24 is searched again, even when it was the table
                                    // just searched.
                                    blReturn = EdbTable.FindRecord("1-24", p_strAttachmentId,
                                                                    ref objMsgParam, ref strType, m_appVariables);
                                    lock (m_appVariables.lock_hshAttachmentMap)
                                    {
                                        if (blReturn && m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                                        {
                                            p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                            m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                            blReturn = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }

                        // Runs whenever the steps above left blReturn false, including when they
                        // threw, because the catch above swallows the exception.
                        try
                        {
                            if (!blReturn)
                            {
                                blReturn = EdbTable.FindRecord("1-A", p_strAttachmentId,
                                                                ref objMsgParam, ref strType, m_appVariables);
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    if (blReturn && m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                                    {
                                        p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                        m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                        blReturn = true;
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    else
                    {
                        // A cached entry is returned and removed, so a second request for the same
                        // id goes through the lookups again.
                        p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                        m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                        blReturn = true;
                    }

                    // FileSize is recomputed from the data length whenever data is present,
                    // replacing any size read from a column. For example, a 2048-byte array gives
                    // a FileSize of 2048.
                    if (p_Attachment != null && p_Attachment.AsArray != null)
                        p_Attachment.FileSize = p_Attachment.AsArray.Length;
                }
                catch (System.Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                }
            }
            finally
            {
                try
                {
                    // Runs after every call, found or not, so entries registered by embedded rows
                    // during this lookup do not carry over to the next id.
                    if (m_appVariables.m_hshEmbeddedAttachment.Count > 0)
                        m_appVariables.m_hshEmbeddedAttachment.Clear();
                }
                catch
                {
                }
            }
            return blReturn;
        }

        /// <summary>
        /// This static function is used to extract the Attachment Ids from 
        /// the Property 67B3 of an email
        /// </summary>
        /// <param name="p_strN67b3">Property 67B3</param>
        /// <param name="p_strAttachmentIds">
        /// an array of strings to hold attachment Ids
        /// </param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetAttachmentIds(
            string p_strN67b3, out string[] p_strAttachmentIds)
        {
            // Splits the text into 24-character records and keeps the first 16 characters of each
            // as an id. The length must be a non-zero multiple of 24; otherwise the out array
            // stays null and false is returned. A null string throws inside the try, which logs it
            // and returns false.
            p_strAttachmentIds = null;
            int intLength = 0;
            bool blReturn = false;
            try
            {
                // For example, a 48-character string yields two ids, characters 0 to 15 and 24 to
                // 39. A 50-character string yields none.
                if ((p_strN67b3.Length % 24 == 0) && p_strN67b3.Length != 0)
                {
                    int i = 0;
                    p_strAttachmentIds = new string[p_strN67b3.Length / 24];
                    intLength = p_strN67b3.Length / 24;
                    // i moves by one full 24-character record per id, so the last 8 characters of
                    // each record are dropped.
                    for (int j = 0; j < intLength; j++)
                    {
                        p_strAttachmentIds[j] = p_strN67b3.Substring(i, 24);
                        p_strAttachmentIds[j] = p_strAttachmentIds[j].Substring(0, 16);
                        i += 24;
                    }
                    blReturn = true;
                }
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blReturn;
        }

        /// <summary>
        /// This function creates an attachment given an absolute 
        /// physical path
        /// </summary>
        /// <returns>The absolute path</returns>
        [System.Runtime.CompilerServices.MethodImpl(
         System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string CreateAttachmentFile()
        {
            // Writes m_btAttachmentData to a file named by m_strAttachmentFileName inside a temp2
            // folder under the current directory, and returns the full path. It returns an empty
            // string when the name is empty or when any step before the write throws.
            string strReturn = "";
            string strFileName = "";
            try
            {
                // The folder depends on the process's current directory at call time and is joined
                // with a backslash.
                strFileName = System.Environment.CurrentDirectory + @"\temp2";
                if (m_strAttachmentFileName != "")
                {
                    // Both paths are normalised with Path.GetFullPath before they are compared. A
                    // name such as ..\x.bin resolves to the parent of temp2 and fails the check,
                    // while sub\x.bin stays inside. Appending the separator to the base keeps a
                    // sibling folder such as temp2x from passing, and the comparison ignores case.
                    string strBaseDir = Path.GetFullPath(strFileName);
                    strFileName = Path.GetFullPath(strFileName + @"\" + m_strAttachmentFileName);
                    if (!strFileName.StartsWith(
                            strBaseDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar,
                            StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Attachment file name resolves outside the temp folder: " +
                                              m_strAttachmentFileName);
                    }
                    // FileMode.Create overwrites an existing file of the same name. If temp2 or a
                    // named subfolder does not exist, the constructor throws, the outer catch logs
                    // it, and an empty string is returned.
                    FileStream objFile = new FileStream(strFileName, FileMode.Create);
                    BinaryWriter objBinaryWrite = new BinaryWriter(objFile);
                    try
                    {
                        // A null data array makes Write throw. That is logged here, and the file
                        // is left empty.
                        objBinaryWrite.Write(m_btAttachmentData);
                    }
                    catch (System.Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                    finally
                    {
                        // Closing the writer also closes the FileStream. Because the path is set
                        // in finally, it is returned even when the write above failed.
                        objBinaryWrite.Close();
                        strReturn = strFileName;
                    }
                }
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return strReturn;
        }

    }
}
