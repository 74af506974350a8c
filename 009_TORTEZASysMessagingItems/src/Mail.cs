using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Mail : GenericMessageItem
    {
        public MailID m_objMailID;
        public string m_strEMLFilePath;
        public string m_strFolderPath;

        /// <summary>The same ID as m_objMailID (an older name of it).</summary>
        public MailID m_objMail_ID
        {
            get { return m_objMailID; }
            set { m_objMailID = value; }
        }

        public byte[] ByteArrHtmlBody { get; set; }
        public string TransportMessageHeader { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public int AttachmentCount { get; set; }
        public string BodyPrefix { get; set; }
        public string InternetMessageID { get; set; }

        public Mail()
        {
            m_objIPMClassType = IPMClassType.Mail;
        }
    }
}
