using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Readers
{
    public class BatReaderTests
    {
        /// <summary>
        /// A .tbb file as the reader splits it: the first message at the start, each further message behind the
        /// record marker 21 09 70 19 30 00 00 00 and the rest of a 48-byte record header.
        /// </summary>
        internal static byte[] Tbb(params string[] p_strMessages)
        {
            MemoryStream objStream = new MemoryStream();
            foreach (string strMessage in p_strMessages)
            {
                if (objStream.Length > 0)
                {
                    byte[] bytHeader = new byte[48];
                    new byte[] { 0x21, 0x09, 0x70, 0x19, 0x30, 0, 0, 0 }.CopyTo(bytHeader, 0);
                    objStream.Write(bytHeader, 0, bytHeader.Length);
                }
                byte[] bytMessage = Encoding.ASCII.GetBytes(strMessage);
                objStream.Write(bytMessage, 0, bytMessage.Length);
            }
            return objStream.ToArray();
        }

        [Fact]
        public void ScanReadsMailsAndAttachment()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.tbb");
            File.WriteAllBytes(strSource, Tbb(
                "From: Alice <alice@example.com>\r\nTo: bob@example.com\r\nSubject: First\r\nMessage-ID: <1@example.com>\r\n\r\nHello Bob\r\n",
                "From: Carol <carol@example.com>\r\nTo: bob@example.com\r\nSubject: Second\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n--b1\r\nContent-Type: text/plain\r\n\r\nSee the note\r\n" +
                "--b1\r\nContent-Type: text/plain; name=\"note.txt\"\r\nContent-Disposition: attachment; filename=\"note.txt\"\r\n\r\nnote text\r\n--b1--\r\n"));
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("The Bat!", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.Smart));

            Assert.Equal("Inbox.tbb", objHarness.Mailboxes.Single().m_strMailboxName);
            Assert.Single(objHarness.Folders);
            Assert.Equal(2, objHarness.Mails.Count);
            Assert.Equal("Hello Bob", objHarness.MailWithSubject("First").Body.Trim());
            Mail objSecond = objHarness.MailWithSubject("Second");
            Assert.Equal("carol@example.com", objSecond.SenderEmailAddress);
            Assert.Equal("See the note", objSecond.Body.Trim());
            Attachment objAttachment = ((IReader)objHarness.Reader).GetAttachment(((Attachment)objSecond.Attachments.Cast<object>().Single()).Attachment_ID);
            Assert.Equal("note text", Encoding.ASCII.GetString(objAttachment.AsArray).Trim());
        }

        [Fact]
        public void ScanWithSeveralThreadsGivesEachMailOnce()
        {
            // over 1 MB, so that Scan splits the file between the two threads it is given
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Big.tbb");
            string[] strSubjects = { "First", "Second", "Third" };
            string strLines = string.Concat(Enumerable.Repeat(new string('x', 76) + "\r\n", 4600));
            File.WriteAllBytes(strSource, Tbb(strSubjects.Select(s =>
                "From: alice@example.com\r\nTo: bob@example.com\r\nSubject: " + s + "\r\n\r\nStart " + s + "\r\n" + strLines + "End " + s + "\r\n").ToArray()));
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("The Bat!", strSource, strDest);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Smart, 2, Mode.Tree, objCheck, null)));

            Assert.Equal(3, objHarness.Mails.Count);
            foreach (string strSubject in strSubjects)
            {
                string strBody = objHarness.MailWithSubject(strSubject).Body.Trim();
                Assert.StartsWith("Start " + strSubject, strBody);
                Assert.EndsWith("End " + strSubject, strBody);
            }
        }

        [Fact]
        public void MarkerAtTheEndOfAReadIsFound()
        {
            // the second record's marker takes the last 7 bytes of the first 1 MB read and one byte after it
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.tbb");
            string strFirst = "From: alice@example.com\r\nTo: bob@example.com\r\nSubject: First\r\n\r\nHello Bob\r\n";
            strFirst = strFirst + new string('x', 1048576 - 7 - strFirst.Length - 2) + "\r\n";
            File.WriteAllBytes(strSource, Tbb(strFirst,
                "From: carol@example.com\r\nTo: bob@example.com\r\nSubject: Second\r\n\r\nSee the note\r\n"));
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("The Bat!", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.Smart));

            Assert.Equal(2, objHarness.Mails.Count);
            Assert.StartsWith("Hello Bob", objHarness.MailWithSubject("First").Body.Trim());
            Assert.Equal("See the note", objHarness.MailWithSubject("Second").Body.Trim());
        }

        [Fact]
        public void ReaderRestoredFromItsStateFileScans()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Inbox.tbb");
            File.WriteAllBytes(strSource, Tbb(
                "From: alice@example.com\r\nTo: bob@example.com\r\nSubject: First\r\n\r\nHello Bob\r\n",
                "From: carol@example.com\r\nTo: bob@example.com\r\nSubject: Second\r\n\r\nSee the note\r\n"));
            ReaderHarness objHarness = ReaderHarness.Open("The Bat!", strSource, strDir);
            Assert.True(objHarness.Scan(ScanType.Smart));
            string strState = Path.Combine(strDir, "reader.bin");
            Assert.True(((IReader)objHarness.Reader).Serialize(strState));

            ReaderHarness objRestored = ReaderHarness.Open("The Bat!", new CreateParam(strSource, strDir, null, strState));
            Assert.True(objRestored.Scan(ScanType.Smart));
            Assert.Equal(2, objRestored.Mails.Count);
            Assert.Equal("Hello Bob", objRestored.MailWithSubject("First").Body.Trim());
        }

        [Fact]
        public void EmptyFileGivesNoMails()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Empty.tbb");
            File.WriteAllBytes(strSource, new byte[0]);

            ReaderHarness objHarness = ReaderHarness.Open("The Bat!", strSource, strDir);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Mails);
        }
    }
}
