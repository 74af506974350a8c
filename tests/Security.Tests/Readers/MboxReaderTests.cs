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
    public class MboxReaderTests
    {
        internal const string Mbox =
            "From alice@example.com Mon Jan  1 10:00:00 2024\n" +
            "From: Alice <alice@example.com>\nTo: bob@example.com\nSubject: First\nDate: Mon, 1 Jan 2024 09:58:00 +0000\n" +
            "Message-ID: <1@example.com>\nMIME-Version: 1.0\nContent-Type: text/plain\n\nHello Bob\n\n" +
            "From carol@example.com Mon Jan  1 11:00:00 2024\n" +
            "From: Carol <carol@example.com>\nTo: bob@example.com\nSubject: Second\nDate: Mon, 1 Jan 2024 10:58:00 +0000\n" +
            "Message-ID: <2@example.com>\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b1\"\n\n" +
            "--b1\nContent-Type: text/plain\n\nSee the note\n--b1\nContent-Type: text/plain; name=\"note.txt\"\n" +
            "Content-Disposition: attachment; filename=\"note.txt\"\n\nnote text\n--b1--\n";

        [Fact]
        public void ScanReadsMailboxFolderMailsAndAttachment()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Mbox, Encoding.ASCII);
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.Smart));

            Assert.Equal("Inbox.mbox", objHarness.Mailboxes.Single().m_strMailboxName);
            Assert.Equal("Inbox.mbox", objHarness.Folders.Single().m_strFolderName);
            Assert.Equal(2, objHarness.Mails.Count);
            Mail objFirst = objHarness.MailWithSubject("First");
            Assert.Equal("alice@example.com", objFirst.SenderEmailAddress);
            Assert.Equal("Hello Bob", objFirst.Body.Trim());
            // the sent and received dates the mail list shows
            DateTime dtDate = new DateTimeOffset(2024, 1, 1, 9, 58, 0, TimeSpan.Zero).LocalDateTime;
            Assert.Equal(dtDate, objFirst.SentOn);
            Assert.Equal(dtDate, objFirst.ReceivedDateTime);

            objHarness.Mails.Clear();
            Assert.Equal(2u, ((IReader)objHarness.Reader).GetFolderItems(objHarness.Folders[0].m_objFolderID));
            Mail objSecond = objHarness.MailWithSubject("Second");
            Assert.Equal("Carol", objSecond.SenderName);
            Attachment objAttachment = ((IReader)objHarness.Reader).GetAttachment(((Attachment)objSecond.Attachments.Cast<object>().Single()).Attachment_ID);
            Assert.Equal("note.txt", objAttachment.FileName);
            Assert.Equal("note text", Encoding.ASCII.GetString(objAttachment.AsArray).Trim());
        }

        [Fact]
        public void SerializedReaderIsRestoredByItsFactory()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Mbox, Encoding.ASCII);
            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDir);
            Assert.True(objHarness.Scan(ScanType.Smart));
            string strState = Path.Combine(strDir, "reader.bin");
            Assert.True(((IReader)objHarness.Reader).Serialize(strState));

            CreateParam objParam = new CreateParam(strSource, strDir, null, strState);
            ReaderHarness objRestored = ReaderHarness.Open("MBOX", objParam);
            Assert.Equal(1u, ((IReader)objRestored.Reader).GetAllMailBoxes());
            Assert.Equal(objHarness.Mailboxes[0].m_objMailboxID.m_strMailboxID, objRestored.Mailboxes.Single().m_objMailboxID.m_strMailboxID);
            Assert.Equal(2u, ((IReader)objRestored.Reader).GetFolderItems(objHarness.Folders[0].m_objFolderID));
            Assert.Equal("Hello Bob", objRestored.MailWithSubject("First").Body.Trim());
        }

        [Fact]
        public void EmptyFileGivesNoMails()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Empty.mbox");
            File.WriteAllBytes(strSource, new byte[0]);

            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDir);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Mails);
        }

        [Fact]
        public void ScanWithSeveralThreadsReadsEveryMailOfAPlainMboxOnce()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            // over 1 MB, so the file is shared out among the threads
            StringBuilder objText = new StringBuilder();
            for (int i = 0; i < 300; i++)
                objText.Append("From alice@example.com Mon Jan  1 10:00:00 2024\n" +
                    "From: Alice <alice@example.com>\nTo: bob@example.com\nSubject: Mail " + i + "\n" +
                    "Message-ID: <" + i + "@example.com>\nMIME-Version: 1.0\nContent-Type: text/plain\n\n" + new string('x', 4000) + "\n\n");
            File.WriteAllText(strSource, objText.ToString(), Encoding.ASCII);

            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDir);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Smart, 3, Mode.Tree, objCheck, null)));

            Assert.Equal(Enumerable.Range(0, 300).Select(i => "Mail " + i), objHarness.Mails.Select(m => m.Subject).OrderBy(s => int.Parse(s.Substring(5))));
            Assert.All(objHarness.Mails, m => Assert.Equal(new string('x', 4000), m.Body.Trim()));
        }

        [Fact]
        public void MailStartingTwelveBytesBeforeAReadEndsIsFound()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            string strFirst = "From alice@example.com Mon Jan  1 10:00:00 2024\nFrom: Alice <alice@example.com>\nSubject: First\n" +
                "Message-ID: <1@example.com>\nMIME-Version: 1.0\nContent-Type: text/plain\n\n";
            // the second mail's separator starts 12 bytes before the end of the first 1 MB read
            strFirst += new string('x', 1048576 - 12 - strFirst.Length - 2) + "\n\n";
            File.WriteAllText(strSource, strFirst + Mbox.Substring(Mbox.IndexOf("From carol")), Encoding.ASCII);

            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDir);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal(new[] { "First", "Second" }, objHarness.Mails.Select(m => m.Subject).OrderBy(s => s));
        }

        [Fact]
        public void ReaderRestoredFromItsStateFileScansAgain()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Mbox, Encoding.ASCII);
            ReaderHarness objHarness = ReaderHarness.Open("MBOX", strSource, strDir);
            Assert.True(objHarness.Scan(ScanType.Smart));
            string strState = Path.Combine(strDir, "reader.bin");
            Assert.True(((IReader)objHarness.Reader).Serialize(strState));

            // as the examiner restores a case's reader: only the state file is named
            ReaderHarness objRestored = ReaderHarness.Open("MBOX", new CreateParam(null, null, null, strState));
            Assert.True(objRestored.Scan(ScanType.Smart));
            Assert.Equal(2, objRestored.Mails.Count);
            Assert.Equal("Hello Bob", objRestored.MailWithSubject("First").Body.Trim());
        }
    }
}
