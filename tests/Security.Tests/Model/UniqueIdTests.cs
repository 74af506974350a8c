using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Model
{
    public class UniqueIdTests
    {
        [Fact]
        public void JournalKeyParsesBackToTheSameJournal()
        {
            JournalID id = new JournalID("9b1c6f2e-reader", "mbx", "fld", "j7");

            JournalID parsed = JournalID.GetJournalIDObject(id.GetUniqueID());

            Assert.Equal("9b1c6f2e-reader", parsed.m_objFolderID.m_objMailboxId.m_strReaderID);
            Assert.Equal("mbx", parsed.m_objFolderID.m_objMailboxId.m_strMailboxID);
            Assert.Equal("fld", parsed.m_objFolderID.m_strFolderID);
            Assert.Equal((int)FolderType.Journal, parsed.m_objFolderID.m_FolderType);
            Assert.Equal("j7", parsed.strJournalID);
            Assert.Equal(id.GetUniqueID(), parsed.GetUniqueID());
        }

        [Fact]
        public void AttachmentKeyParsesBackToTheSameAttachmentOfItsMail()
        {
            AttachmentID id = new AttachmentID("rdr", "mbx", "fld", "m42", "a3");

            AttachmentID parsed = AttachmentID.GetAttachmentIDObject(id.GetUniqueID());

            MailID mail = Assert.IsType<MailID>(parsed.m_objItemID);
            Assert.Equal("rdr", mail.m_objFolderID.m_objMailboxId.m_strReaderID);
            Assert.Equal("fld", mail.m_objFolderID.m_strFolderID);
            Assert.Equal("m42", mail.m_strMailID);
            Assert.Equal("a3", parsed.m_strAttachmentID);
            Assert.Equal(id.GetUniqueID(), parsed.GetUniqueID());
        }
    }
}
