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
        private static ReaderHarness scan(bool p_bUnicode, out string p_strName)
        {
            string strDir = ReaderHarness.NewTempDir();
            p_strName = p_bUnicode ? "Unicode.pst" : "Ansi.pst";
            string strSource = Path.Combine(strDir, p_strName);
            File.WriteAllBytes(strSource, PstBuilder.Sample(p_bUnicode));
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;
            ReaderHarness objHarness = ReaderHarness.Open("PST", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.QuickScan));
            return objHarness;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ScanReadsMailboxFoldersMailsAttachmentAndContact(bool p_bUnicode)
        {
            string strName;
            ReaderHarness objHarness = scan(p_bUnicode, out strName);
            Assert.Equal(strName, objHarness.Mailboxes.Single().m_strMailboxName);
            Folder objInbox = objHarness.Folders.Single(f => f.m_strFolderName == "Inbox");
            Assert.Contains(objHarness.Folders, f => f.m_strFolderName == "Contacts");
            Mail objMail = objHarness.MailWithSubject("First");
            Assert.Equal("alice@example.com", objMail.SenderEmailAddress);
            Assert.Equal("Alice", objMail.SenderName);
            Assert.Equal("Hello Bob", objMail.Body);
            Assert.Equal("Second body", objHarness.MailWithSubject("Second").Body);
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);
            Assert.Equal("Dan", objHarness.Contacts.Single().FirstName);

            objHarness.Mails.Clear();
            Assert.Equal(2u, ((IReader)objHarness.Reader).GetFolderItems(objInbox.m_objFolderID));
            Attachment objAttachment = (Attachment)objHarness.MailWithSubject("First").Attachments.Cast<object>().Single();
            Assert.Equal(PstBuilder.Attachment, objAttachment.FileName);
            Assert.Equal("note text", Encoding.ASCII.GetString(((IReader)objHarness.Reader).GetAttachment(objAttachment.Attachment_ID).AsArray));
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
            File.WriteAllBytes(strSource, PstBuilder.Sample(false).Take(0x4800).ToArray());
            ReaderHarness objHarness = ReaderHarness.Open("PST", strSource, Path.GetDirectoryName(strSource));
            Assert.False(objHarness.Scan(ScanType.QuickScan));
            Assert.Empty(objHarness.Mails);
        }
    }
}
