using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Readers
{
    public class OlmReaderTests
    {
        /// <summary>
        /// A zip archive with stored (uncompressed) entries, local headers, central directory and end record.
        /// </summary>
        internal static byte[] StoredZip(params KeyValuePair<string, byte[]>[] p_objEntries)
        {
            MemoryStream objZip = new MemoryStream();
            MemoryStream objDirectory = new MemoryStream();
            foreach (KeyValuePair<string, byte[]> objEntry in p_objEntries)
            {
                byte[] bytName = Encoding.UTF8.GetBytes(objEntry.Key);
                uint uiCrc = Crc32(objEntry.Value);
                int iOffset = (int)objZip.Length;
                Write(objZip, 0x04034b50, (short)20, (short)0x0800, (short)0, (short)0, (short)0, (int)uiCrc, objEntry.Value.Length, objEntry.Value.Length, (short)bytName.Length, (short)0);
                objZip.Write(bytName, 0, bytName.Length);
                objZip.Write(objEntry.Value, 0, objEntry.Value.Length);
                Write(objDirectory, 0x02014b50, (short)20, (short)20, (short)0x0800, (short)0, (short)0, (short)0, (int)uiCrc, objEntry.Value.Length, objEntry.Value.Length,
                    (short)bytName.Length, (short)0, (short)0, (short)0, (short)0, 0, iOffset);
                objDirectory.Write(bytName, 0, bytName.Length);
            }
            int iDirectoryOffset = (int)objZip.Length;
            objDirectory.WriteTo(objZip);
            Write(objZip, 0x06054b50, (short)0, (short)0, (short)p_objEntries.Length, (short)p_objEntries.Length, (int)objDirectory.Length, iDirectoryOffset, (short)0);
            return objZip.ToArray();
        }

        private static void Write(Stream p_objStream, params object[] p_objValues)
        {
            foreach (object objValue in p_objValues)
            {
                byte[] bytValue = objValue is short ? BitConverter.GetBytes((short)objValue) : BitConverter.GetBytes((int)objValue);
                p_objStream.Write(bytValue, 0, bytValue.Length);
            }
        }

        private static uint Crc32(byte[] p_bytData)
        {
            uint uiCrc = 0xFFFFFFFF;
            foreach (byte b in p_bytData)
            {
                uiCrc ^= b;
                for (int i = 0; i < 8; i++)
                    uiCrc = (uiCrc & 1) != 0 ? (uiCrc >> 1) ^ 0xEDB88320 : uiCrc >> 1;
            }
            return ~uiCrc;
        }

        private static KeyValuePair<string, byte[]> Entry(string p_strName, string p_strText)
        {
            return new KeyValuePair<string, byte[]>(p_strName, Encoding.UTF8.GetBytes(p_strText));
        }

        /// <summary>
        /// An .olm file: an attachment, a mail of folder Inbox that lists it (sent by p_strSender), an address book and a folder entry.
        /// </summary>
        internal static byte[] Olm(string p_strSender = "Alice", string p_strAttachmentText = "note text")
        {
            const string strAttachment = "Local/com.microsoft.__Attachments/note.txt";
            return StoredZip(
                Entry(strAttachment, p_strAttachmentText),
                Entry("Local/com.microsoft.__Messages/Inbox/__message_attachment__1.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?><emails><email>" +
                    "<OPFMessageCopySubject>First</OPFMessageCopySubject><OPFMessageCopyBody>Hello Bob</OPFMessageCopyBody>" +
                    "<OPFMessageCopySentTime>2024-01-01T10:00:00</OPFMessageCopySentTime>" +
                    "<OPFMessageCopyFromAddresses><emailAddress OPFContactEmailAddressAddress=\"alice@example.com\" OPFContactEmailAddressName=\"" + p_strSender + "\"/></OPFMessageCopyFromAddresses>" +
                    "<OPFMessageCopyToAddresses><emailAddress OPFContactEmailAddressAddress=\"bob@example.com\"/></OPFMessageCopyToAddresses>" +
                    "<OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentURL=\"" + strAttachment + "\" OPFAttachmentName=\"note.txt\" OPFAttachmentContentExtension=\"txt\"/></OPFMessageCopyAttachmentList>" +
                    "</email></emails>"),
                Entry("Local/Address Book/Contacts.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?><contacts><contact><OPFContactCopyFirstName>Dan</OPFContactCopyFirstName>" +
                    "<OPFContactCopyDefaultEmailAddress><contactEmailAddress OPFContactEmailAddressAddress=\"dan@example.com\"/></OPFContactCopyDefaultEmailAddress>" +
                    "</contact></contacts>"),
                Entry("Local/", ""));
        }

        [Fact]
        public void ScanReadsMailboxFolderMailAttachmentAndContact()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Outlook.olm");
            File.WriteAllBytes(strSource, Olm());
            string strDest = Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName;

            ReaderHarness objHarness = ReaderHarness.Open("OLM", strSource, strDest);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal("Outlook.olm", objHarness.Mailboxes.Single().m_strMailboxName);
            Folder objInbox = objHarness.Folders.Single(f => f.m_strFolderName == "Inbox");
            Mail objMail = objHarness.MailWithSubject("First");
            Assert.Equal("alice@example.com", objMail.SenderEmailAddress);
            Assert.Equal("Hello Bob", objMail.Body);
            Assert.Equal("dan@example.com", objHarness.Contacts.Single().Email1Address);

            objHarness.Mails.Clear();
            ((IReader)objHarness.Reader).GetFolderItems(objInbox.m_objFolderID);
            Attachment objAttachment = (Attachment)objHarness.MailWithSubject("First").Attachments.Cast<object>().Single();
            Assert.Equal("note.txt", objAttachment.FileName);
            Assert.Equal("note text", Encoding.UTF8.GetString(((IReader)objHarness.Reader).GetAttachment(objAttachment.Attachment_ID).AsArray));
        }

        /// <summary>
        /// A sender with a display name keeps the rest of the mail, and the header names the sender.
        /// </summary>
        [Fact]
        public void SenderWithDisplayNameKeepsTheMail()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Outlook.olm");
            File.WriteAllBytes(strSource, Olm("Alice Smith"));

            ReaderHarness objHarness = ReaderHarness.Open("OLM", strSource, Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Mail objMail = objHarness.MailWithSubject("First");
            Assert.Equal("Alice Smith", objMail.SenderName);
            Assert.Equal("alice@example.com", objMail.SenderEmailAddress);
            Assert.Equal("bob@example.com", objMail.To);
            Assert.Equal("Hello Bob", objMail.Body);
            Assert.Contains("From: Alice Smith <alice@example.com>", objMail.TransportMessageHeader);
        }

        /// <summary>
        /// The mail's local header lies at the end of the first 1 MB read chunk: at the last byte the
        /// signature check can read there, or just past it.
        /// </summary>
        [Theory]
        [InlineData(1048571)]
        [InlineData(1048572)]
        public void MailWhoseHeaderEndsTheFirstReadChunkIsFound(int p_iHeaderOffset)
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Outlook.olm");
            int iAttachmentLength = p_iHeaderOffset - 30 - "Local/com.microsoft.__Attachments/note.txt".Length;
            File.WriteAllBytes(strSource, Olm("Alice", new string('a', iAttachmentLength)));

            ReaderHarness objHarness = ReaderHarness.Open("OLM", strSource, Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName);
            Assert.True(objHarness.Scan(ScanType.Smart));
            Assert.Equal("Hello Bob", objHarness.MailWithSubject("First").Body);
        }

        /// <summary>
        /// The reader of an .olm file that holds p_objEntries and a folder entry.
        /// </summary>
        private static ReaderHarness OpenOlm(params KeyValuePair<string, byte[]>[] p_objEntries)
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Outlook.olm");
            File.WriteAllBytes(strSource, StoredZip(p_objEntries.Concat(new[] { Entry("Local/", "") }).ToArray()));
            return ReaderHarness.Open("OLM", strSource, Directory.CreateDirectory(Path.Combine(strDir, "dest")).FullName);
        }

        private static KeyValuePair<string, byte[]> MailEntry(int p_iNumber, string p_strSubject, string p_strSentTime)
        {
            return Entry("Local/com.microsoft.__Messages/Inbox/__message_attachment__" + p_iNumber + ".xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><emails><email><OPFMessageCopySubject>" + p_strSubject + "</OPFMessageCopySubject>" +
                "<OPFMessageCopySentTime>" + p_strSentTime + "</OPFMessageCopySentTime></email></emails>");
        }

        /// <summary>
        /// A mail that the reader hands back as none (here: left out by the date filter) does not end
        /// the folder's read: the mail after it still comes.
        /// </summary>
        [Fact]
        public void FolderItemsGoOnAfterAMailThatIsLeftOut()
        {
            ReaderHarness objHarness = OpenOlm(MailEntry(1, "Old", "2020-01-01T10:00:00"), MailEntry(2, "New", "2024-01-01T10:00:00"));
            Assert.True(objHarness.Scan(ScanType.Smart));
            Folder objInbox = objHarness.Folders.Single(f => f.m_strFolderName == "Inbox");
            objHarness.Mails.Clear();
            GetParams objParams = new GetParams();
            objParams.ObjectFilter = new FilterOption();
            objParams.ObjectFilter.bIsEmailFilter = true;
            objParams.ObjectFilter.ObjDateMailFrom = new DateTime(2023, 1, 1);

            Assert.Equal(1u, objHarness.Reader.GetFolderItems(objParams, objInbox.m_objFolderID));
            Assert.Equal("New", objHarness.Mails.Single().Subject);
        }

        /// <summary>
        /// The reader of an .olm file with one appointment, scanned for all item kinds; the scan's
        /// appointments and later ones go to p_objAppointments.
        /// </summary>
        private static ReaderHarness ScanCalendar(List<AppointmentItem> p_objAppointments)
        {
            ReaderHarness objHarness = OpenOlm(Entry("Local/Calendar/Calendar.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><appointments><appointment><OPFCalendarEventCopySummary>Review</OPFCalendarEventCopySummary>" +
                "<OPFCalendarEventCopyStartTime>2024-02-01T09:00:00</OPFCalendarEventCopyStartTime><OPFCalendarEventCopyEndTime>2024-02-01T10:00:00</OPFCalendarEventCopyEndTime>" +
                "</appointment></appointments>"));
            objHarness.Reader.eventCalendarFound += o => p_objAppointments.Add(o);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bChkAll = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Smart, 1, Mode.Tree, objCheck, null)));
            Assert.Equal("Review", p_objAppointments.Single().Subject);
            return objHarness;
        }

        /// <summary>
        /// The folder read that takes no GetParams (the examiner's) hands on the folder's appointment.
        /// </summary>
        [Fact]
        public void FolderItemsWithoutGetParamsGiveTheAppointment()
        {
            List<AppointmentItem> objAppointments = new List<AppointmentItem>();
            ReaderHarness objHarness = ScanCalendar(objAppointments);
            AppointmentID objId = objAppointments.Single().Appointment_ID;
            objAppointments.Clear();

            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objId.m_objFolderID));
            Assert.Equal("Review", objAppointments.Single().Subject);
        }

        /// <summary>
        /// GetCalendar and GetCalendarList without GetParams give the appointment.
        /// </summary>
        [Fact]
        public void CalendarWithoutGetParamsIsGiven()
        {
            List<AppointmentItem> objAppointments = new List<AppointmentItem>();
            ReaderHarness objHarness = ScanCalendar(objAppointments);
            AppointmentID objId = objAppointments.Single().Appointment_ID;
            objAppointments.Clear();

            Assert.Equal("Review", objHarness.Reader.GetCalendar(null, objId).Subject);
            Assert.Equal(1u, objHarness.Reader.GetCalendarList(null, new AppointmentID[] { objId }));
            Assert.Equal("Review", objAppointments.Single().Subject);
        }

        /// <summary>
        /// A scan for notes alone: the folder read hands on the notes folder's note.
        /// </summary>
        [Fact]
        public void FolderItemsOfANotesOnlyScanGiveTheNote()
        {
            ReaderHarness objHarness = OpenOlm(Entry("Local/Notes/Notes.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><notes><note><OPFNoteCopyTitle>Reminder</OPFNoteCopyTitle></note></notes>"));
            List<NoteItem> objNotes = new List<NoteItem>();
            objHarness.Reader.eventNoteFound += o => objNotes.Add(o);
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhNote = true;
            Assert.True(((IReader)objHarness.Reader).Scan(new ScanParams(ScanType.Smart, 1, Mode.Tree, objCheck, null)));
            FolderID objFolderId = objNotes.Single().Note_ID.m_objFolderID;
            objNotes.Clear();

            Assert.Equal(1u, ((IReader)objHarness.Reader).GetFolderItems(objFolderId));
            Assert.Equal("Reminder", objNotes.Single().Subject);
        }

        [Fact]
        public void EmptyFileIsRefused()
        {
            string strDir = ReaderHarness.NewTempDir();
            string strSource = Path.Combine(strDir, "Empty.olm");
            File.WriteAllBytes(strSource, new byte[0]);

            ReaderHarness objHarness = ReaderHarness.Open("OLM", strSource, strDir);
            Assert.False(objHarness.Scan(ScanType.Smart));
            Assert.Empty(objHarness.Mails);
        }
    }
}
