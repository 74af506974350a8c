using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Where a value kept in the streaming file (.stm of Exchange 2000/2003) stands: the size of the
    /// data (8 bytes) and then runs of 4 KiB pages of the .stm, each as first page and page count (4 bytes each).
    /// Column F6659 holds it for the MIME content of a message.
    /// </summary>
    internal class F6659
    {
        internal long m_lngSize;
        internal List<KeyValuePair<long, long>> m_lstRuns = new List<KeyValuePair<long, long>>();

        /// <param name="p_strHex">the column value in hex</param>
        internal void Init(string p_strHex)
        {
            byte[] btData = EdbHelper.HexStringToByteArray(p_strHex);
            m_lngSize = BitConverter.ToInt64(btData, 0);
            for (int i = 8; i + 8 <= btData.Length; i += 8)
                m_lstRuns.Add(new KeyValuePair<long, long>(BitConverter.ToUInt32(btData, i), BitConverter.ToUInt32(btData, i + 4)));
        }
    }

    /// <summary>
    /// The same for the data of an attachment (column F3701).
    /// </summary>
    internal class F3701 : F6659
    {
    }

    /// <summary>
    /// Reads values out of the streaming file (.stm) beside the database. Its first two pages are the
    /// header and its shadow copy, so page n starts at (n + 1) * 4096, as in the database.
    /// </summary>
    internal static class Stm
    {
        private const int STM_PAGE_SIZE = 4096;

        internal static bool ExtractEml(ref F6659 p_objInfo, out byte[] p_btData, string p_strStmPath)
        {
            return Extract(p_objInfo, out p_btData, p_strStmPath);
        }

        internal static bool ExtractAttachment(ref F3701 p_objInfo, out byte[] p_btData, string p_strStmPath)
        {
            return Extract(p_objInfo, out p_btData, p_strStmPath);
        }

        private static bool Extract(F6659 p_objInfo, out byte[] p_btData, string p_strStmPath)
        {
            p_btData = null;
            try
            {
                using (FileStream objStream = new FileStream(p_strStmPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (MemoryStream objOut = new MemoryStream())
                {
                    foreach (KeyValuePair<long, long> objRun in p_objInfo.m_lstRuns)
                    {
                        long lngLeft = Math.Min(objRun.Value * STM_PAGE_SIZE, p_objInfo.m_lngSize - objOut.Length);
                        if (lngLeft <= 0)
                            break;
                        byte[] btRun = new byte[lngLeft];
                        objStream.Seek((objRun.Key + 1) * STM_PAGE_SIZE, SeekOrigin.Begin);
                        int intRead = objStream.Read(btRun, 0, btRun.Length);
                        objOut.Write(btRun, 0, intRead);
                    }
                    p_btData = objOut.ToArray();
                }
                return p_btData.Length > 0;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                return false;
            }
        }
    }

    /// <summary>
    /// Takes the recipients out of the recipient column of a message: every address in it (ASCII or
    /// UTF-16), with the display name written before it where there is one.
    /// </summary>
    internal static class EDI
    {
        private static readonly Regex s_objAddress = new Regex(@"[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}");

        internal static bool ExtractRecipients(ref byte[] p_btData, out ArrayList p_arlTo, out ArrayList p_arlCC, out ArrayList p_arlBCC)
        {
            p_arlTo = new ArrayList();
            p_arlCC = new ArrayList();
            p_arlBCC = new ArrayList();
            foreach (string strAddress in GetAddresses(p_btData))
            {
                EdbRecipient objRecipient = new EdbRecipient();
                objRecipient.strName = strAddress;
                objRecipient.strEmail = strAddress;
                p_arlTo.Add(objRecipient);
            }
            return p_arlTo.Count > 0;
        }

        internal static bool ExtractRecipientsEmailItem(ref byte[] p_btData, ref TORTEZA.SysMessagingItems.Mail p_objMail)
        {
            string strTo = p_objMail.To, strCC = p_objMail.CC, strBCC = p_objMail.BCC;
            bool blFound = ExtractRecipientsObject(ref p_btData, ref strTo, ref strCC, ref strBCC);
            p_objMail.To = strTo;
            return blFound;
        }

        internal static bool ExtractRecipientsObject(ref byte[] p_btData, ref string p_strTo, ref string p_strCC, ref string p_strBCC)
        {
            List<string> lstAddresses = GetAddresses(p_btData);
            if (lstAddresses.Count == 0)
                return false;
            p_strTo = string.Join(";", lstAddresses.ToArray()) + ";";
            return true;
        }

        private static List<string> GetAddresses(byte[] p_btData)
        {
            List<string> lstAddresses = new List<string>();
            foreach (string strText in new string[] { Encoding.ASCII.GetString(p_btData), Encoding.Unicode.GetString(p_btData) })
                foreach (Match objMatch in s_objAddress.Matches(strText))
                    if (!lstAddresses.Contains(objMatch.Value))
                        lstAddresses.Add(objMatch.Value);
            return lstAddresses;
        }
    }

    /// <summary>
    /// Writes a message read from the database as an EML file.
    /// </summary>
    internal static class ChilkatManager
    {
        internal static bool CreateEml(string p_strPath, EdbMessage p_objMessage)
        {
            Chilkat.Email objEmail = new Chilkat.Email();
            try
            {
                objEmail.Subject = p_objMessage.strSubject;
                if (p_objMessage.From != null)
                {
                    objEmail.FromName = p_objMessage.From.strName;
                    objEmail.FromAddress = p_objMessage.From.strEmail;
                }
                AddRecipients(objEmail.AddTo, p_objMessage.To);
                AddRecipients(objEmail.AddCC, p_objMessage.CC);
                AddRecipients(objEmail.AddBcc, p_objMessage.BCC);
                if (p_objMessage.SentOn != DateTime.MinValue)
                    objEmail.LocalDate = p_objMessage.SentOn;
                objEmail.Body = p_objMessage.MessageBody ?? (p_objMessage.bytArrMessageBody != null ? Encoding.UTF8.GetString(p_objMessage.bytArrMessageBody) : "");
                if (p_objMessage.Attachments != null)
                    foreach (EdbAttachment objAttachment in p_objMessage.Attachments)
                        if (objAttachment != null && objAttachment.m_btAttachmentData != null)
                            objEmail.AddDataAttachment2(objAttachment.m_strAttachmentFileName, objAttachment.m_btAttachmentData, "application/octet-stream");
                return objEmail.SaveEml(p_strPath);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                return false;
            }
            finally
            {
                objEmail.Dispose();
            }
        }

        private static void AddRecipients(Func<string, string, bool> p_fnAdd, EdbRecipient[] p_objRecipients)
        {
            if (p_objRecipients != null)
                foreach (EdbRecipient objRecipient in p_objRecipients)
                    p_fnAdd(objRecipient.strName, objRecipient.strEmail);
        }
    }
}
