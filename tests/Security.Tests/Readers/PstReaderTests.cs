using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Readers
{
    public class PstReaderTests
    {
        private static ReaderHarness scan(bool p_bUnicode, byte p_bCryptMethod, out string p_strName, bool p_bNested = false)
        {
            string strDir = ReaderHarness.NewTempDir();
            p_strName = p_bUnicode ? "Unicode.pst" : "Ansi.pst";
            string strSource = Path.Combine(strDir, p_strName);
            File.WriteAllBytes(strSource, PstBuilder.Sample(p_bUnicode, p_bCryptMethod, false, p_bNested));
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;
            ReaderHarness objHarness = ReaderHarness.Open("PST", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.QuickScan));
            return objHarness;
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 0)]
        public void ScanReadsMailboxFoldersMailsAttachmentAndContact(bool p_bUnicode, byte p_bCryptMethod)
        {
            string strName;
            ReaderHarness objHarness = scan(p_bUnicode, p_bCryptMethod, out strName);
            Assert.Equal(strName, objHarness.Mailboxes.Single().m_strMailboxName);
            Folder objInbox = objHarness.Folders.Single(f => f.m_strFolderName == "Inbox");
            Assert.Contains(objHarness.Folders, f => f.m_strFolderName == "Contacts");
            Mail objMail = objHarness.MailWithSubject("First");
            Assert.Equal("alice@example.com", objMail.SenderEmailAddress);
            Assert.Equal("Alice", objMail.SenderName);
            Assert.Equal("Hello Bob", objMail.Body);
            Assert.Equal(PstBuilder.LongBody, objHarness.MailWithSubject("Second").Body);
            Assert.Contains("Subject: First", File.ReadAllText(objMail.m_strEMLFilePath));
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);
            Assert.Equal("Dan", objHarness.Contacts.Single().FirstName);

            objHarness.Mails.Clear();
            Assert.Equal(2u, ((IReader)objHarness.Reader).GetFolderItems(objInbox.m_objFolderID));
            Attachment objAttachment = (Attachment)objHarness.MailWithSubject("First").Attachments.Cast<object>().Single();
            Assert.Equal(PstBuilder.Attachment, objAttachment.FileName);
            Assert.Equal("note text", Encoding.ASCII.GetString(((IReader)objHarness.Reader).GetAttachment(objAttachment.Attachment_ID).AsArray));
        }
    
        /// <summary>
        /// Blocks encoded compressibly (1) or cyclically (2) are decoded by both readers.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 1)]
        [InlineData(false, 2)]
        [InlineData(true, 2)]
        public void ScanDecodesEncryptedBlocks(bool p_bUnicode, byte p_bCryptMethod)
        {
            string strName;
            ReaderHarness objHarness = scan(p_bUnicode, p_bCryptMethod, out strName);
            Assert.Equal("Hello Bob", objHarness.MailWithSubject("First").Body);
            Assert.Equal(PstBuilder.LongBody, objHarness.MailWithSubject("Second").Body);
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);
        }

        /// <summary>
        /// An attached message with two attached messages of its own lists each of them once.
        /// </summary>
        [Fact]
        public void NestedAttachedMessagesAreListedOnce()
        {
            string strName;
            ReaderHarness objHarness = scan(false, 0, out strName, true);
            Attachment objOuter = objHarness.MailWithSubject("Third").Attachments.Cast<Attachment>().Single(a => a.EmbeddedMessage != null);
            Mail objOuterMail = (Mail)objOuter.EmbeddedMessage;
            Assert.Equal("Outer", objOuterMail.Subject);
            Assert.Equal(new[] { "Inner one", "Inner two" }, objOuterMail.Attachments.Cast<Attachment>().Where(a => a.EmbeddedMessage != null)
                .Select(a => ((Mail)a.EmbeddedMessage).Subject).OrderBy(n => n));
        }

        [Fact]
        public void DeSerialisedReaderGivesTheFolderItemsAgain()
        {
            string strName;
            ReaderHarness objScanned = scan(true, 0, out strName);
            string strState = Path.Combine(ReaderHarness.NewTempDir(), "pst.state");
            Assert.True(((IReader)objScanned.Reader).Serialize(strState));
            CreateParam objParam = new CreateParam();
            objParam.m_strDeSerialiseFilePath = strState;
            objParam.m_strFileType = objScanned.Reader.GetReaderSubType();
            ReaderHarness objRestored = ReaderHarness.Open("PST", objParam);
            Assert.Equal(2u, ((IReader)objRestored.Reader).GetFolderItems(objScanned.Folders.Single(f => f.m_strFolderName == "Inbox").m_objFolderID));
            Assert.Equal("Hello Bob", objRestored.MailWithSubject("First").Body);
        }

        /// <summary>
        /// The reader the catalogue's PST entry gives for a file, as the examiner asks for it.
        /// </summary>
        private static object getReader(string p_strSource)
        {
            string strBase = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument objDoc = new XmlDocument();
            objDoc.LoadXml(new FileProtection().DecryptXMLFile(Path.Combine(strBase, "XML", "Reader.xml")));
            XmlNode objNode = objDoc.GetElementsByTagName("Reader").Cast<XmlNode>().Single(n => n.Attributes["Name"].Value == "PST");
            CreateParam objParam = new CreateParam();
            objParam.m_strSourcePath = p_strSource;
            objParam.m_strDestinationPath = Path.GetDirectoryName(p_strSource);
            return new TORTEZA.ReaderManager.ReaderManager().GetReader(Path.Combine(strBase, objNode.Attributes["Dll"].Value),
                objNode.Attributes["ClassName"].Value, new object[] { objParam, ReaderHarness.Key });
        }

        [Fact]
        public void EmptyFileGetsNoReader()
        {
            string strSource = Path.Combine(ReaderHarness.NewTempDir(), "Empty.pst");
            File.WriteAllBytes(strSource, new byte[0]);
            Assert.Null(getReader(strSource));
        }

        [Fact]
        public void TruncatedFileIsRefused()
        {
            string strSource = Path.Combine(ReaderHarness.NewTempDir(), "Truncated.pst");
            File.WriteAllBytes(strSource, PstBuilder.Sample(false, 0).Take(0x4800).ToArray());
            ReaderHarness objHarness = ReaderHarness.Open("PST", strSource, Path.GetDirectoryName(strSource));
            Assert.False(objHarness.Scan(ScanType.QuickScan));
            Assert.Empty(objHarness.Mails);
        }
    }
}
