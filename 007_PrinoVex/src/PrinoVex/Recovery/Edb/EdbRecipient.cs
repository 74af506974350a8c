/*
 * Decodes a hex string into bytes with EdbHelper.HexStringToByteArray and hands the bytes to an
 * EDI extraction call that fills To, CC and BCC recipients. Each of the three GetRecepients
 * overloads gives a different output shape: EdbRecipient arrays, a TORTEZA Mail item, or three
 * plain strings. The Mail and string overloads strip trailing semicolons from each non-empty list
 * after extraction. Exceptions are caught and their message and stack trace are written to
 * EdbEngine.ObjectHolder.m_objLogFile instead of being rethrown.
 */
using System;
using System.Collections;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Simple EDB email class
    /// </summary>
    public class EdbRecipient
    {
        private string m_strName;
        private string m_strEmail;
        public string strName
        {
            get { return m_strName; }
            internal set { m_strName = value; }
        }
        public string strEmail
        {
            get { return m_strEmail; }
            internal set { m_strEmail = value; }
        }
        /// <summary>
        /// Fields start as empty strings rather than null, so strName and strEmail read as "" until
        /// assembly code sets them.
        /// </summary>
        internal EdbRecipient()
        {
            m_strName = "";
            m_strEmail = "";
        }
        internal static bool GetRecepients(string p_strBinData, ref EdbRecipient[] p_objTo, ref EdbRecipient[] p_objCC, ref EdbRecipient[] p_objBCC)
        {
            bool l_bReturn = false;
            // The outputs are reset first, so a failed decode, an exception or an empty list
            // leaves the caller with null rather than an earlier value.
            p_objTo = null;
            p_objCC = null;
            p_objBCC = null;

            ArrayList m_objTo = null, m_objCC = null, m_objBCC = null;
            try
            {
                byte[] l_objBinaryData = EdbHelper.HexStringToByteArray(p_strBinData);
                if (l_objBinaryData != null)
                {
                    EDI.ExtractRecipients(ref l_objBinaryData, out m_objTo, out m_objCC, out m_objBCC);

                    if (m_objTo != null)
                    {
                        // An empty list yields null, not a zero-length array. For example, two To
                        // recipients and no CC give p_objTo length 2 and p_objCC null.
                        if (m_objTo.Count != 0)
                        {
                            // ArrayList.ToArray(Type) throws InvalidCastException if an element is
                            // not an EdbRecipient. The catch below logs it, and any outputs not
                            // yet assigned stay null.
                            p_objTo = (EdbRecipient[])m_objTo.ToArray(typeof(EdbRecipient));
                        }
                    }
                    if (m_objCC != null)
                    {
                        if (m_objCC.Count != 0)
                        {
                            p_objCC = (EdbRecipient[])m_objCC.ToArray(typeof(EdbRecipient));
                        }
                    }
                    if (m_objBCC != null)
                    {
                        if (m_objBCC.Count != 0)
                        {
                            p_objBCC = (EdbRecipient[])m_objBCC.ToArray(typeof(EdbRecipient));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return l_bReturn;
        }
        /// <summary>
        /// The Mail item is not cleared beforehand, so its To, CC and BCC keep their prior values
        /// if decoding yields null or the call throws.
        /// </summary>
        internal static bool GetRecepients(string p_strBinData, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
        {
            bool l_bReturn = false;
            try
            {
                byte[] l_objBinaryData = EdbHelper.HexStringToByteArray(p_strBinData);
                if (l_objBinaryData != null)
                {
                    EDI.ExtractRecipientsEmailItem(ref l_objBinaryData, ref p_emailItem);

                    // TrimEnd removes every trailing semicolon, so "a@x;b@y;;" becomes "a@x;b@y".
                    // The null and empty check avoids calling TrimEnd on null.
                    if (!string.IsNullOrEmpty(p_emailItem.To)) p_emailItem.To = p_emailItem.To.TrimEnd(';');
                    if (!string.IsNullOrEmpty(p_emailItem.CC)) p_emailItem.CC = p_emailItem.CC.TrimEnd(';');
                    if (!string.IsNullOrEmpty(p_emailItem.BCC)) p_emailItem.BCC = p_emailItem.BCC.TrimEnd(';');
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return l_bReturn;
        }
        /// <summary>
        /// The incoming strings are not reset, so they keep the caller's values when decoding
        /// yields null or extraction throws.
        /// </summary>
        internal static bool GetRecepients(string p_strBinData, ref string p_sTo, ref string p_sCC, ref string p_sBCC)
        {
            bool l_bReturn = false;
            try
            {
                byte[] l_objBinaryData = EdbHelper.HexStringToByteArray(p_strBinData);
                if (l_objBinaryData != null)
                {
                    EDI.ExtractRecipientsObject(ref l_objBinaryData, ref p_sTo, ref p_sCC, ref p_sBCC);

                    // As in the Mail overload, only trailing semicolons are removed. Separators
                    // between addresses remain.
                    if (!string.IsNullOrEmpty(p_sTo)) p_sTo = p_sTo.TrimEnd(';');
                    if (!string.IsNullOrEmpty(p_sCC)) p_sCC = p_sCC.TrimEnd(';');
                    if (!string.IsNullOrEmpty(p_sBCC)) p_sBCC = p_sBCC.TrimEnd(';');
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return l_bReturn;
        }
    }
}
