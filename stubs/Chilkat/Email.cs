// Stand-in for Chilkat.Email (the outside Chilkat library is not served): only the members the readers
// call, written from their callers; the MIME parsing and writing is done by MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Chilkat
{
    public class Email : IDisposable
    {
        private MimeMessage m_objHeaders = NewMessage();
        private string m_strText;
        private string m_strHtml;
        private List<MimePart> m_objAttachments = new List<MimePart>();
        private List<MessagePart> m_objAttachedMessages = new List<MessagePart>();

        public string LastErrorText { get; private set; } = string.Empty;
        public string Charset { get; set; }
        public string BounceAddress { get; set; }
        public string FileDistList { get; set; }

        /// <summary>
        /// A message without the header fields MimeKit adds on its own: a new Email has none.
        /// </summary>
        private static MimeMessage NewMessage()
        {
            MimeMessage objMessage = new MimeMessage();
            objMessage.Headers.Clear();
            return objMessage;
        }

        #region Load / save
        public bool LoadEml(string p_strPath)
        {
            try
            {
                Load(MimeMessage.Load(p_strPath));
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                return false;
            }
        }

        private void Load(MimeMessage p_objMessage)
        {
            m_objHeaders = p_objMessage;
            m_strText = p_objMessage.TextBody;
            m_strHtml = p_objMessage.HtmlBody;
            TextPart objText = p_objMessage.BodyParts.OfType<TextPart>().FirstOrDefault(p => !p.IsAttachment);
            if (objText != null)
                Charset = objText.ContentType.Charset;
            foreach (MimeEntity objEntity in p_objMessage.Attachments)
            {
                if (objEntity is MessagePart)
                    m_objAttachedMessages.Add((MessagePart)objEntity);
                else if (objEntity is MimePart)
                    m_objAttachments.Add((MimePart)objEntity);
            }
        }

        private MimeMessage Build()
        {
            MimeMessage objMessage = NewMessage();
            foreach (Header objHeader in m_objHeaders.Headers)
            {
                if (objHeader.Field.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) || objHeader.Id == HeaderId.MimeVersion)
                    continue;
                objMessage.Headers.Add(objHeader.Field, objHeader.Value);
            }
            BodyBuilder objBuilder = new BodyBuilder();
            objBuilder.TextBody = m_strText;
            objBuilder.HtmlBody = m_strHtml;
            foreach (MimePart objPart in m_objAttachments)
                objBuilder.Attachments.Add(objPart);
            foreach (MessagePart objPart in m_objAttachedMessages)
                objBuilder.Attachments.Add(objPart);
            objMessage.Body = objBuilder.ToMessageBody() ?? new TextPart("plain") { Text = string.Empty };
            return objMessage;
        }

        public bool SaveEml(string p_strPath)
        {
            try
            {
                Build().WriteTo(p_strPath);
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                return false;
            }
        }

        public byte[] GetMimeBinary()
        {
            using (MemoryStream objStream = new MemoryStream())
            {
                Build().WriteTo(objStream);
                return objStream.ToArray();
            }
        }

        public int Size
        {
            get { return GetMimeBinary().Length; }
        }

        /// <summary>
        /// The header block of the MIME text, as SaveEml writes it.
        /// </summary>
        public string Header
        {
            get { return Regex.Split(Encoding.UTF8.GetString(GetMimeBinary()), "\r?\n\r?\n")[0]; }
        }
        #endregion

        #region Header fields
        public int NumHeaderFields
        {
            get { return m_objHeaders.Headers.Count; }
        }

        public string GetHeaderFieldName(int p_iIndex)
        {
            return m_objHeaders.Headers[p_iIndex].Field;
        }

        public string GetHeaderFieldValue(int p_iIndex)
        {
            return m_objHeaders.Headers[p_iIndex].Value;
        }

        public string GetHeaderField(string p_strName)
        {
            return m_objHeaders.Headers[p_strName];
        }

        public void AddHeaderField(string p_strName, string p_strValue)
        {
            m_objHeaders.Headers.Add(p_strName, p_strValue ?? string.Empty);
        }

        public string Subject
        {
            get { return m_objHeaders.Subject ?? string.Empty; }
            set { m_objHeaders.Subject = value ?? string.Empty; }
        }

        public string Mailer
        {
            get { return m_objHeaders.Headers["X-Mailer"] ?? string.Empty; }
            set { if (!string.IsNullOrEmpty(value)) m_objHeaders.Headers["X-Mailer"] = value; }
        }

        public string ReplyTo
        {
            get { return m_objHeaders.ReplyTo.ToString(); }
            set
            {
                m_objHeaders.ReplyTo.Clear();
                InternetAddressList objList;
                if (!string.IsNullOrEmpty(value) && InternetAddressList.TryParse(value, out objList))
                    m_objHeaders.ReplyTo.AddRange(objList);
            }
        }

        public DateTime LocalDate
        {
            get { return m_objHeaders.Date.LocalDateTime; }
            set { if (value != DateTime.MinValue) m_objHeaders.Date = new DateTimeOffset(value); }
        }

        public DateTime EmailDate
        {
            get { return m_objHeaders.Date.UtcDateTime; }
            set { if (value != DateTime.MinValue) m_objHeaders.Date = new DateTimeOffset(DateTime.SpecifyKind(value, value.Kind == DateTimeKind.Unspecified ? DateTimeKind.Utc : value.Kind)); }
        }
        #endregion

        #region Addresses
        private MailboxAddress Sender
        {
            get { return m_objHeaders.From.Mailboxes.FirstOrDefault(); }
        }

        public string From
        {
            get { return m_objHeaders.From.ToString(); }
            set
            {
                m_objHeaders.From.Clear();
                InternetAddressList objList;
                if (!string.IsNullOrEmpty(value) && InternetAddressList.TryParse(value, out objList))
                    m_objHeaders.From.AddRange(objList);
            }
        }

        public string FromName
        {
            get { return Sender == null ? string.Empty : (Sender.Name ?? string.Empty); }
            set
            {
                if (Sender == null)
                    m_objHeaders.From.Add(new MailboxAddress(value, string.Empty));
                else
                    Sender.Name = value;
            }
        }

        public string FromAddress
        {
            get { return Sender == null ? string.Empty : Sender.Address; }
            set
            {
                MailboxAddress objParsed;
                string strAddress = value ?? string.Empty;
                if (MailboxAddress.TryParse(strAddress, out objParsed))
                    strAddress = objParsed.Address;
                else
                    strAddress = string.Empty;  // not an address (e.g. a display name): taken, the sender keeps no address
                if (Sender == null)
                    m_objHeaders.From.Add(new MailboxAddress(string.Empty, strAddress));
                else
                    Sender.Address = strAddress;
            }
        }

        private static void AddAddresses(InternetAddressList p_objList, string p_strName, string p_strAddresses)
        {
            InternetAddressList objList;
            if (string.IsNullOrEmpty(p_strAddresses) || !InternetAddressList.TryParse(p_strAddresses, out objList))
                return;
            foreach (InternetAddress objAddress in objList)
            {
                if (p_objList.Mailboxes.Any(m => objAddress is MailboxAddress && m.Address == ((MailboxAddress)objAddress).Address))
                    continue;
                if (!string.IsNullOrEmpty(p_strName) && objList.Count == 1)
                    objAddress.Name = p_strName;
                p_objList.Add(objAddress);
            }
        }

        public bool AddTo(string p_strName, string p_strAddress) { AddAddresses(m_objHeaders.To, p_strName, p_strAddress); return true; }
        public bool AddCC(string p_strName, string p_strAddress) { AddAddresses(m_objHeaders.Cc, p_strName, p_strAddress); return true; }
        public bool AddBcc(string p_strName, string p_strAddress) { AddAddresses(m_objHeaders.Bcc, p_strName, p_strAddress); return true; }
        public bool AddMultipleTo(string p_strAddresses) { return AddTo(null, p_strAddresses); }
        public bool AddMultipleCC(string p_strAddresses) { return AddCC(null, p_strAddresses); }

        public int NumTo { get { return m_objHeaders.To.Mailboxes.Count(); } }
        public int NumCC { get { return m_objHeaders.Cc.Mailboxes.Count(); } }
        public int NumBcc { get { return m_objHeaders.Bcc.Mailboxes.Count(); } }
        public string GetTo(int p_iIndex) { return m_objHeaders.To.Mailboxes.ElementAt(p_iIndex).ToString(); }
        public string GetCC(int p_iIndex) { return m_objHeaders.Cc.Mailboxes.ElementAt(p_iIndex).ToString(); }
        public string GetBcc(int p_iIndex) { return m_objHeaders.Bcc.Mailboxes.ElementAt(p_iIndex).ToString(); }
        #endregion

        #region Bodies
        /// <summary>
        /// The plain-text body, or the HTML body where the mail has no plain text.
        /// </summary>
        public string Body
        {
            get { return m_strText ?? m_strHtml ?? string.Empty; }
            set { m_strText = value; }
        }

        public bool HasHtmlBody() { return m_strHtml != null; }
        public bool HasPlainTextBody() { return m_strText != null; }
        public string GetHtmlBody() { return m_strHtml ?? string.Empty; }
        public string GetPlainTextBody() { return m_strText ?? string.Empty; }
        public bool SetHtmlBody(string p_strHtml) { m_strHtml = p_strHtml; return true; }
        public bool AddHtmlAlternativeBody(string p_strHtml) { m_strHtml = p_strHtml; return true; }
        public bool AddPlainTextAlternativeBody(string p_strText) { m_strText = p_strText; return true; }

        public byte[] GetMbHtmlBody(string p_strCharset) { return Encoding.GetEncoding(p_strCharset).GetBytes(GetHtmlBody()); }
        public byte[] GetMbPlainTextBody(string p_strCharset) { return Encoding.GetEncoding(p_strCharset).GetBytes(GetPlainTextBody()); }
        public bool SetMbHtmlBody(string p_strCharset, byte[] p_bytHtml) { m_strHtml = Encoding.GetEncoding(p_strCharset).GetString(p_bytHtml); return true; }
        public bool SetMbPlainTextBody(string p_strCharset, byte[] p_bytText) { m_strText = Encoding.GetEncoding(p_strCharset).GetString(p_bytText); return true; }
        #endregion

        #region Attachments
        public int NumAttachments { get { return m_objAttachments.Count; } }
        public string GetAttachmentFilename(int p_iIndex) { return m_objAttachments[p_iIndex].FileName ?? string.Empty; }
        public string GetAttachmentContentType(int p_iIndex) { return m_objAttachments[p_iIndex].ContentType.MimeType; }
        public string GetAttachmentContentID(int p_iIndex) { return m_objAttachments[p_iIndex].ContentId ?? string.Empty; }

        public byte[] GetAttachmentData(int p_iIndex)
        {
            using (MemoryStream objStream = new MemoryStream())
            {
                m_objAttachments[p_iIndex].Content.DecodeTo(objStream);
                return objStream.ToArray();
            }
        }

        public bool SetAttachmentFilename(int p_iIndex, string p_strName)
        {
            if (p_iIndex >= m_objAttachments.Count)
                return false;
            m_objAttachments[p_iIndex].FileName = p_strName;
            return true;
        }

        /// <summary>Adds a header field to the MIME part of the attachment at that index.</summary>
        public void AddAttachmentHeader(int p_iIndex, string p_strName, string p_strValue) { m_objAttachments[p_iIndex].Headers.Add(p_strName, p_strValue); }

        public bool AddDataAttachment2(string p_strName, byte[] p_bytData, string p_strContentType)
        {
            ContentType objType;
            MimePart objPart = new MimePart(ContentType.TryParse(p_strContentType ?? string.Empty, out objType) ? objType : new ContentType("application", "octet-stream"));
            objPart.Content = new MimeContent(new MemoryStream(p_bytData ?? new byte[0]));
            objPart.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
            objPart.ContentTransferEncoding = ContentEncoding.Base64;
            objPart.FileName = p_strName;
            m_objAttachments.Add(objPart);
            return true;
        }

        public string AddFileAttachment(string p_strPath)
        {
            AddDataAttachment2(Path.GetFileName(p_strPath), File.ReadAllBytes(p_strPath), MimeTypes.GetMimeType(p_strPath));
            return m_objAttachments[m_objAttachments.Count - 1].ContentType.MimeType;
        }

        public int NumAttachedMessages { get { return m_objAttachedMessages.Count; } }

        public string GetAttachedMessageFilename(int p_iIndex)
        {
            MessagePart objPart = m_objAttachedMessages[p_iIndex];
            return objPart.ContentDisposition?.FileName ?? objPart.ContentType.Name ?? (objPart.Message.Subject + ".eml");
        }

        public Email GetAttachedMessage(int p_iIndex)
        {
            Email objEmail = new Email();
            objEmail.Load(m_objAttachedMessages[p_iIndex].Message);
            return objEmail;
        }

        public bool AttachMessage(byte[] p_bytMime)
        {
            m_objAttachedMessages.Add(new MessagePart { Message = MimeMessage.Load(new MemoryStream(p_bytMime)), ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) });
            return true;
        }
        #endregion

        public void Dispose()
        {
        }
    }
}
