/*
 * Holds one mailbox's ID, user names and message count, and registers the mailbox in the shared
 * application state. The constructor sets every string to empty and creates the folder table and
 * the sub-folder list, so SetFields can test the name and ID without null checks. SetFields copies
 * the first value of each recognised property ID from a dictionary of value lists. It then adds
 * this object to m_appVariables.hshMailbox under its mailbox ID, unless the ID is empty or the
 * name matches one of several excluded patterns. GetFormattedId is a separate static helper that
 * rewrites a 16-character hex ID into a lower-dash-higher form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinoVex;
using PrinoVex.Recovery;
using System.Collections;
using System.Runtime.CompilerServices;


namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Represents an Exchange Database MailBox
    /// </summary>
    [Serializable]
    public class EdbMailbox
    {
        /// <summary>
        /// Shared state: SetFields reads its stop flag and adds accepted mailboxes to its
        /// hshMailbox table.
        /// </summary>
        public EdbEngine.ApplicationVariables m_appVariables;
        public ArrayList alistSubFolderIds;

        /// <summary>
        /// Backing store for MailBoxFolders; the constructor assigns a new empty Hashtable through
        /// the internal setter.
        /// </summary>
        private Hashtable m_hshMailBoxFolder;

        public Hashtable MailBoxFolders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_hshMailBoxFolder;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_hshMailBoxFolder = value;
            }
        }
        private string m_strMailBoxId;
        private string m_strMailBoxName;
        private string m_strUserFullName;
        private string m_strUserLastName;
        private string m_strUserFirstName1;
        private string m_strUserFirstName2;
        /// <summary>
        /// Backs intMessageCount; SetFields fills it from the L3602 property.
        /// </summary>
        private int m_strNoOfMsgs;

        /// <summary>
        /// Gets/Sets the Mailbox ID
        /// </summary>
        public string strMailBoxId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strMailBoxId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strMailBoxId = value;
            }
        }
        /// <summary>
        /// Gets/Sets the Mailbox Name
        /// </summary>
        public string strMailBoxName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strMailBoxName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strMailBoxName = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Mailbox user's full name.
        /// </summary>
        public string strUserFullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strUserFullName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strUserFullName = value;
            }
        }
        /// <summary>
        /// Gets/Sets the Mailbox user's surname.
        /// </summary>
        public string strUserLastName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strUserLastName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strUserLastName = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Mailbox user's first name.
        /// </summary>
        public string strUserFirstName1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strUserFirstName1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strUserFirstName1 = value;
            }
        }
        /// <summary>
        /// Gets/Sets the Mailbox user's middle name or initial.
        /// </summary>
        public string strUserFirstName2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strUserFirstName2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strUserFirstName2 = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Total number of messages.
        /// </summary>
        public int intMessageCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strNoOfMsgs;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                m_strNoOfMsgs = value;
            }
        }

        /// <summary>
        /// Every string starts as "" rather than null, and SetFields relies on this. Its final
        /// check calls Contains and StartsWith on strMailBoxName and compares strMailBoxId with "".
        /// Properties absent from the dictionary leave these defaults in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdbMailbox(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
            strMailBoxName = "";
            strUserFullName = "";
            strUserLastName = "";
            strUserFirstName1 = "";
            strUserFirstName2 = "";
            strMailBoxId = "";
            intMessageCount = 0;
            alistSubFolderIds = new ArrayList();
            MailBoxFolders = new Hashtable();
        }
        /// <summary>
        /// Returns true once the loop and the registration check finish, and false if anything
        /// throws; exceptions are logged and not rethrown. A raised stop event only ends the loop
        /// early, so the registration check still runs on whatever fields were filled and the
        /// result is still true. The dictionary is passed by ref but never reassigned here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool bRetValue = false;
            try
            {
                ArrayList alTemp;
                // Each key is a property ID string; keys the switch does not list are ignored.
                foreach (string strPropId in p_dictColVal.Keys)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    alTemp = p_dictColVal[strPropId];
                    // Only the first element of each list is used. A null list or a null first
                    // element skips the key, but an empty list makes alTemp[0] throw, which ends
                    // the method with false before registration.
                    if (alTemp != null && alTemp[0] != null)
                    {
                        switch (strPropId)
                        {
                            case "S3001":
                                strMailBoxName = alTemp[0].ToString();
                                // Removes trailing NUL characters, so "Mailbox - Sales\0\0"
                                // becomes "Mailbox - Sales"; NULs inside the name are kept.
                                strMailBoxName = strMailBoxName.TrimEnd(new Char[] { '\0' });
                                break;
                            case "S6773":
                                strUserFullName = alTemp[0].ToString();
                                break;
                            case "S6775":
                                strUserLastName = alTemp[0].ToString();
                                break;
                            case "S6776":
                                strUserFirstName1 = alTemp[0].ToString();
                                break;
                            case "S6778":
                                strUserFirstName2 = alTemp[0].ToString();
                                break;
                            case "L3602":
                                // Convert.ToInt32 throws on non-numeric text or on values outside
                                // the int range; the handler below catches this and the result is
                                // false.
                                intMessageCount = Convert.ToInt32(alTemp[0]);
                                break;
                            case "Q6764":
                                strMailBoxId = alTemp[0].ToString();
                                break;
                        }
                    }
                }
                // A mailbox is registered only when it has an ID and its name contains neither
                // "Mailbox - System Attendant" nor "Mailbox - SystemMailbox" and does not start
                // with "SMTP" or "Mailbox - /o". All of these checks are case-sensitive, and a
                // rejected mailbox still returns true.
                if (!(strMailBoxId == "" || strMailBoxName.Contains("Mailbox - System Attendant") ||
                    strMailBoxName.Contains("Mailbox - SystemMailbox") ||
                    strMailBoxName.StartsWith("SMTP") ||
                    strMailBoxName.StartsWith("Mailbox - /o")))
                {
                    // Hashtable.Add throws on a key already present, so a second mailbox with the
                    // same ID is caught, logged and makes this call return false, while the table
                    // keeps the first object.
                    m_appVariables.hshMailbox.Add(strMailBoxId, this);
                }
                bRetValue = true;
            }
            catch (Exception objEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objEx.StackTrace);
            }
            return bRetValue;
        }
        
        /// <summary>
        /// Splits a 16-character hex string. Characters 0-1 and 2-3 are swapped into a four-digit
        /// value, and characters 4-15 form the second value; each is parsed as hex and printed
        /// without leading zeros. For "0100000000001A2B" the first part is "0001", giving "1", and
        /// the rest is 0x1A2B, giving "1A2B", so the result is "1-1A2B". Input of any other length,
        /// null input or non-hex input is caught and logged here, and the method returns "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetFormattedId(string p_strId)
        {
            string strFinalId = "";
            string strLowerBits = "";
            string strHigherBits = "";
            string temp = "";
            try
            {
                if (p_strId.Length == 16)
                {
                    strLowerBits = p_strId.Substring(0, 2);
                    temp = p_strId.Substring(2, 2);
                    strLowerBits = temp + strLowerBits;
                    // Twelve hex digits are at most 0xFFFFFFFFFFFF, which fits in a ulong, so this
                    // parse cannot overflow.
                    ulong i1 = ulong.Parse(p_strId.Substring(4, p_strId.Length - 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 1");
                    strHigherBits = i1.ToString("X");
                    ulong i2 = ulong.Parse(strLowerBits, System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 2");
                    strLowerBits = i2.ToString("X");
                    // Only the lower part is lowercased; the higher part keeps the uppercase
                    // digits produced by the "X" format.
                    strLowerBits = strLowerBits.ToLower();
                    strFinalId = strLowerBits + "-" + strHigherBits;
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Final " + strFinalId);
                }
                else
                {
                    // The handler just below catches this exception, so callers get "" and a log
                    // entry rather than the exception.
                    throw new EdbException(0xE0000068u, "Folder ID string length size not 16.");
                }
            }
            catch(Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return strFinalId;
        }
    }
}
