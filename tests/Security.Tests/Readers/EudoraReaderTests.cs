using System;
using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Readers
{
    public class EudoraReaderTests
    {
        /// <summary>
        /// An Eudora data folder: descmap.pce naming the mailbox In (In.mbx + In.TOC: a 104-byte header whose
        /// last two bytes count the 218-byte entries, each starting with the mail's offset and size in In.mbx)
        /// and the nickname file NNdbase.TOC (alias line + four offsets/lengths into NNdbase.txt).
        /// </summary>
        internal static string EudoraFolder(string p_strAttachmentPath)
        {
            string strDir = ReaderHarness.NewTempDir();
            File.WriteAllText(Path.Combine(strDir, "descmap.pce"), "In,In.mbx,S,N\r\n");
            string[] strMails =
            {
                "From ???@??? Mon Jan 01 10:00:00 2024\r\nFrom: Alice <alice@example.com>\r\nTo: bob@example.com\r\nSubject: First\r\n\r\nHello Bob\r\n\r\n",
                "From ???@??? Mon Jan 01 11:00:00 2024\r\nFrom: Carol <carol@example.com>\r\nTo: bob@example.com\r\nSubject: Second\r\n" +
                "X-Attachments: " + p_strAttachmentPath + ";\r\n\r\nSee the note about the report\r\n\r\n"
            };
            MemoryStream objToc = new MemoryStream();
            byte[] bytHeader = new byte[104];
            BitConverter.GetBytes((short)strMails.Length).CopyTo(bytHeader, 102);
            objToc.Write(bytHeader, 0, bytHeader.Length);
            StringBuilder objMbx = new StringBuilder();
            foreach (string strMail in strMails)
            {
                byte[] bytEntry = new byte[218];
                BitConverter.GetBytes(objMbx.Length).CopyTo(bytEntry, 0);
                BitConverter.GetBytes(strMail.Length).CopyTo(bytEntry, 4);
                objToc.Write(bytEntry, 0, bytEntry.Length);
                objMbx.Append(strMail);
            }
            File.WriteAllText(Path.Combine(strDir, "In.mbx"), objMbx.ToString(), Encoding.ASCII);
            File.WriteAllBytes(Path.Combine(strDir, "In.TOC"), objToc.ToArray());

            const string strAddress = "dan@example.com", strNote = "<name:Dan Doe><web:http://dan.example.com>";
            File.WriteAllText(Path.Combine(strDir, "NNdbase.txt"), strAddress + strNote, Encoding.ASCII);
            MemoryStream objNick = new MemoryStream();
            objNick.Write(new byte[2], 0, 2);
            byte[] bytAlias = Encoding.ASCII.GetBytes("dan\r\n");
            objNick.Write(bytAlias, 0, bytAlias.Length);
            foreach (int iValue in new[] { 0, strAddress.Length, strAddress.Length, strNote.Length })
                objNick.Write(BitConverter.GetBytes(iValue), 0, 4);
            File.WriteAllBytes(Path.Combine(strDir, "NNdbase.TOC"), objNick.ToArray());
            return strDir;
        }

        [Fact]
        public void QuickScanReadsFoldersMailsAttachmentAndContact()
        {
            string strAttachment = Path.Combine(ReaderHarness.NewTempDir(), "note.txt");
            File.WriteAllText(strAttachment, "note text");
            string strDir = EudoraFolder(strAttachment);
            string strDest = ReaderHarness.NewTempDir();

            ReaderHarness objHarness = ReaderHarness.Open("Eudora", Path.Combine(strDir, "descmap.pce"), strDest);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal("Eudora", objHarness.Mailboxes.Single().m_strMailboxName);
            Folder objIn = objHarness.Folders.Single(f => f.m_strFolderName == "In");
            Folder objNicknames = objHarness.Folders.Single(f => f.m_strFolderName == "Eudora Nicknames");

            ((IReader)objHarness.Reader).GetFolderItems(objIn.m_objFolderID);
            Assert.Equal(2, objHarness.Mails.Count);
            Assert.Equal("alice@example.com", objHarness.MailWithSubject("First").SenderEmailAddress);
            Mail objSecond = objHarness.MailWithSubject("Second");
            Assert.Equal("See the note about the report", objSecond.Body.Trim());
            Attachment objAttachment = ((IReader)objHarness.Reader).GetAttachment(((Attachment)objSecond.Attachments.Cast<object>().Single()).Attachment_ID);
            Assert.Equal("note.txt", objAttachment.FileName);

            ((IReader)objHarness.Reader).GetFolderItems(objNicknames.m_objFolderID);
            ContactItem objContact = objHarness.Contacts.Single();
            Assert.Equal("dan@example.com", objContact.Email1Address);
            Assert.Equal("Dan Doe", objContact.FullName);
            Assert.Equal("http://dan.example.com", objContact.WebPage);
        }

        [Fact]
        public void ThreadedScanOfMbxGivesEachMailOnceWithItsOwnBody()
        {
            // Nine mails of 144112 bytes: over the 1 MB a scan needs to share the file among its threads,
            // and the chunk ends fall inside mails.
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "In.mbx");
            StringBuilder objMbx = new StringBuilder();
            for (int i = 0; i < 9; i++)
            {
                objMbx.Append("From ???@??? Mon Jan 01 10:00:00 2024\r\nFrom: Alice <alice@example.com>\r\nTo: bob@example.com\r\nSubject: Mail " + i + "\r\n\r\n");
                objMbx.Append(string.Concat(Enumerable.Repeat("Text of mail " + i + "\r\n", 9000)));
            }
            File.WriteAllText(strSource, objMbx.ToString(), Encoding.ASCII);
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("Eudora", strSource, strDest);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Advance, 4, Mode.Tree, objCheck, null)));
            Assert.Equal(Enumerable.Range(0, 9).Select(i => "Mail " + i), objHarness.Mails.Select(m => m.Subject).OrderBy(s => s));
            foreach (Mail objMail in objHarness.Mails)
                Assert.Equal(string.Concat(Enumerable.Repeat("Text of mail " + objMail.Subject.Substring(5) + "\n", 9000)).Trim(), objMail.Body.Replace("\r\n", "\n").Trim());
        }

        [Fact]
        public void RestoredReaderScansItsMbxAgain()
        {
            string strAttachment = Path.Combine(ReaderHarness.NewTempDir(), "note.txt");
            File.WriteAllText(strAttachment, "note text");
            string strSource = Path.Combine(EudoraFolder(strAttachment), "In.mbx");
            string strDest = ReaderHarness.NewTempDir();
            ReaderHarness objHarness = ReaderHarness.Open("Eudora", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.Advance));
            Assert.Equal(2, objHarness.Mails.Count);
            string strState = Path.Combine(strDest, "reader.bin");
            Assert.True(((IReader)objHarness.Reader).Serialize(strState));

            ReaderHarness objRestored = ReaderHarness.Open("Eudora", new CreateParam(strSource, strDest, null, strState));
            Assert.True(objRestored.Scan(ScanType.Advance));
            Assert.Equal(new[] { "First", "Second" }, objRestored.Mails.Select(m => m.Subject).OrderBy(s => s));
        }

        [Fact]
        public void ScanOfMbxFindsTheMailStartingTwelveBytesBeforeAReadEnds()
        {
            // The scan reads 1 MB at a time; the second mail starts 12 bytes before the first read ends.
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "In.mbx");
            const string strHead = "From ???@??? Mon Jan 01 10:00:00 2024\r\nFrom: Alice <alice@example.com>\r\nTo: bob@example.com\r\nSubject: Mail ";
            StringBuilder objMbx = new StringBuilder(strHead + "0\r\n\r\n");
            while (objMbx.Length < 1048564 - 18)
                objMbx.Append("Text of mail 0\r\n");
            objMbx.Append(new string(' ', 1048564 - 2 - objMbx.Length)).Append("\r\n");
            objMbx.Append(strHead + "1\r\n\r\nText of mail 1\r\n");
            File.WriteAllText(strSource, objMbx.ToString(), Encoding.ASCII);

            ReaderHarness objHarness = ReaderHarness.Open("Eudora", strSource, Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName);
            Assert.True(objHarness.Scan(ScanType.Advance));
            Assert.Equal(new[] { "Mail 0", "Mail 1" }, objHarness.Mails.Select(m => m.Subject).OrderBy(s => s));
        }

        [Fact]
        public void FolderWithoutDescmapIsRefused()
        {
            string strDir = ReaderHarness.NewTempDir();
            ReaderHarness objHarness = ReaderHarness.Open("Eudora", strDir, strDir);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Folders);
        }
    }
}
