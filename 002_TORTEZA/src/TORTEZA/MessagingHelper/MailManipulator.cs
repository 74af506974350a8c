using System;
using System.IO;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Turns a Mail into an RFC 822 .eml file and an .eml file into a Mail (MimeKit does the MIME work).
    /// </summary>
    public class MailManipulator
    {
        /// <summary>The mail built by MailHeaderPropertiesMapping.</summary>
        public Mail m_objMail;

        #region convertEmailItemToEml
        /// <summary>
        /// Writes p_objMail with its attachments (embedded mails as message/rfc822 parts) to
        /// p_strEmlPath, or to a new file in p_strTempDir when no path is given, and sets the
        /// mail's m_strEMLFilePath to the file written.
        /// </summary>
        public bool convertEmailItemToEml(ref Mail p_objMail, string p_strEmlPath, string p_strTempDir)
        {
            try
            {
                if (string.IsNullOrEmpty(p_strEmlPath))
                {
                    p_strEmlPath = Path.Combine(p_strTempDir, Guid.NewGuid().ToString() + ".eml");
                }
                MimeMessage objMessage = CreateMimeMessage(p_objMail);
                objMessage.WriteTo(p_strEmlPath);
                p_objMail.m_strEMLFilePath = p_strEmlPath;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static MimeMessage CreateMimeMessage(Mail p_objMail)
        {
            MimeMessage objMessage = new MimeMessage();
            MailboxAddress objSender;
            if (MailboxAddress.TryParse(p_objMail.SenderEmailAddress ?? string.Empty, out objSender))
            {
                objMessage.From.Add(new MailboxAddress(p_objMail.SenderName ?? string.Empty, objSender.Address));
            }
            else if (!string.IsNullOrEmpty(p_objMail.SenderEmailAddress) || !string.IsNullOrEmpty(p_objMail.SenderName))
            {
                // a sender known by its display name only (EDB mails without a stored sender column): the name, no address
                objMessage.From.Add(new MailboxAddress(string.IsNullOrEmpty(p_objMail.SenderName) ? p_objMail.SenderEmailAddress : p_objMail.SenderName, string.Empty));
            }
            AddAddresses(objMessage.To, p_objMail.To);
            AddAddresses(objMessage.Cc, p_objMail.CC);
            AddAddresses(objMessage.Bcc, p_objMail.BCC);
            objMessage.Subject = p_objMail.Subject ?? string.Empty;
            if (p_objMail.SentOn != DateTime.MinValue)
            {
                objMessage.Date = p_objMail.SentOn;
            }
            if (!string.IsNullOrEmpty(p_objMail.InternetMessageID))
            {
                objMessage.MessageId = p_objMail.InternetMessageID.Trim('<', '>');
            }

            BodyBuilder objBuilder = new BodyBuilder();
            objBuilder.TextBody = p_objMail.Body;
            objBuilder.HtmlBody = !string.IsNullOrEmpty(p_objMail.HTMLBody) ? p_objMail.HTMLBody
                : p_objMail.ByteArrHtmlBody != null ? System.Text.Encoding.UTF8.GetString(p_objMail.ByteArrHtmlBody) : null;
            if (p_objMail.Attachments != null)
            {
                foreach (object objItem in p_objMail.Attachments)
                {
                    SysMessagingItems.Attachment objAttachment = objItem as SysMessagingItems.Attachment;
                    if (objAttachment == null)
                    {
                        continue;
                    }
                    string strFileName = objAttachment.FileName ?? objAttachment.DisplayName ?? "attachment";
                    if (objAttachment.IsEmbeded && objAttachment.EmbeddedMessage is Mail)
                    {
                        MessagePart objPart = new MessagePart { Message = CreateMimeMessage((Mail)objAttachment.EmbeddedMessage) };
                        objPart.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) { FileName = strFileName };
                        objBuilder.Attachments.Add(objPart);
                    }
                    else if (objAttachment.AsArray != null)
                    {
                        MimeEntity objPart = objBuilder.Attachments.Add(strFileName, objAttachment.AsArray);
                        if (!string.IsNullOrEmpty(objAttachment.ContentID))
                        {
                            objPart.ContentId = objAttachment.ContentID.Trim('<', '>');
                        }
                    }
                }
            }
            objMessage.Body = objBuilder.ToMessageBody();
            return objMessage;
        }

        /// <summary>Adds the addresses of a "a@b; Name &lt;c@d&gt;" list; an entry that is a display name only is added with no address.</summary>
        private static void AddAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            if (string.IsNullOrEmpty(p_strAddresses))
            {
                return;
            }
            foreach (string strEntry in p_strAddresses.Split(';'))
            {
                InternetAddressList objParsed;
                if (InternetAddressList.TryParse(strEntry, out objParsed))
                {
                    p_objList.AddRange(objParsed);
                }
                else if (strEntry.Trim().Length > 0)
                {
                    p_objList.Add(new MailboxAddress(strEntry.Trim(), string.Empty));
                }
            }
        }
        #endregion

        #region MailHeaderPropertiesMapping
        /// <summary>
        /// Reads the .eml at p_strEmlPath into m_objMail. The .eml is copied into p_strDestPath
        /// (the caller may delete its own file), and m_strEMLFilePath names the copy.
        /// </summary>
        public bool MailHeaderPropertiesMapping(string p_strEmlPath, string p_strFolderPath, string p_strDestPath)
        {
            try
            {
                string strCopy = Path.Combine(p_strDestPath, Guid.NewGuid().ToString() + ".eml");
                File.Copy(p_strEmlPath, strCopy);
                m_objMail = CreateMail(MimeMessage.Load(strCopy));
                m_objMail.m_strEMLFilePath = strCopy;
                m_objMail.Size = (int)new FileInfo(strCopy).Length;
                m_objMail.m_strFolderPath = p_strFolderPath;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Mail CreateMail(MimeMessage p_objMessage)
        {
            Mail objMail = new Mail();
            MailboxAddress objFrom = null;
            foreach (MailboxAddress objAddress in p_objMessage.From.Mailboxes)
            {
                objFrom = objAddress;
                break;
            }
            if (objFrom != null)
            {
                objMail.SenderName = objFrom.Name;
                objMail.SenderEmailAddress = objFrom.Address;
            }
            objMail.To = p_objMessage.To.ToString();
            objMail.CC = p_objMessage.Cc.ToString();
            objMail.BCC = p_objMessage.Bcc.ToString();
            objMail.Subject = p_objMessage.Subject;
            objMail.SentOn = p_objMessage.Date.LocalDateTime;
            objMail.ReceivedDateTime = objMail.SentOn;
            objMail.InternetMessageID = p_objMessage.MessageId;
            objMail.Body = p_objMessage.TextBody;
            objMail.HTMLBody = p_objMessage.HtmlBody;
            foreach (MimeEntity objEntity in p_objMessage.Attachments)
            {
                SysMessagingItems.Attachment objAttachment = new SysMessagingItems.Attachment();
                using (MemoryStream objStream = new MemoryStream())
                {
                    if (objEntity is MessagePart)
                    {
                        MimeMessage objInner = ((MessagePart)objEntity).Message;
                        objInner.WriteTo(objStream);
                        objAttachment.IsEmbeded = true;
                        objAttachment.EmbeddedMessage = CreateMail(objInner);
                        objAttachment.FileName = objEntity.ContentDisposition?.FileName ?? objInner.Subject;
                    }
                    else
                    {
                        ((MimePart)objEntity).Content.DecodeTo(objStream);
                        objAttachment.FileName = ((MimePart)objEntity).FileName;
                    }
                    objAttachment.AsArray = objStream.ToArray();
                }
                objAttachment.Extension = Path.GetExtension(objAttachment.FileName ?? string.Empty);
                objAttachment.FileSize = objAttachment.AsArray.Length;
                objAttachment.ContentID = objEntity.ContentId;
                objMail.Attachments.Add(objAttachment);
            }
            objMail.AttachmentCount = objMail.Attachments.Count;
            return objMail;
        }
        #endregion
    }
}
