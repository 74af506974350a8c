using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
        public bool m_isPublicStore;

        public Mailbox()
        {
        }

        public Mailbox(MailboxID p_objMailboxID, string p_strMailboxName)
        {
            m_objMailboxID = p_objMailboxID;
            m_strMailboxName = p_strMailboxName;
        }
    }
}
