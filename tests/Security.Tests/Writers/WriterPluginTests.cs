using System;
using System.IO;
using System.Text.RegularExpressions;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace Security.Tests.Writers
{
    /// <summary>
    /// Loads the writer plug-ins named in the examiner's XML\Writer.xml through MailExaminerManager (which
    /// hands on to GetWriter) and exports items with IWriter.AddItem(null, CreateParams), as its export does.
    /// </summary>
    public class WriterPluginTests
    {
        private static readonly string AppDir = Path.GetDirectoryName(typeof(WriterPluginTests).Assembly.Location);
        private readonly string m_strDest = Path.Combine(Path.GetTempPath(), "wr" + Path.GetRandomFileName());
        private ItemInfo m_objSuccess, m_objFailure;

        private IWriter LoadWriter(string p_strExportType)
        {
            var manager = new MailExaminerManager.MailExaminerManager();
            string catalogue = Path.Combine(AppDir, "XML", "Writer.xml"), category, className;
            string dll = manager.GetDllNameAndCategoryAndClassNameFromXmlFile(p_strExportType, catalogue, out category, out className, out bool status);
            IWriter writer = (IWriter)manager.CreateInstance(p_strExportType, Path.Combine(AppDir, dll + ".dll"), catalogue, className, new object[] { new CreateWriterParams() });
            writer.OnExportSuccess += info => m_objSuccess = info;
            writer.OnExportFailure += info => m_objFailure = info;
            return writer;
        }

        private void Export(IWriter p_objWriter, GenericMessageItem p_objItem, string p_strName)
        {
            Directory.CreateDirectory(m_strDest);
            p_objWriter.AddItem(null, new CreateParams { DestinationFolderPath = m_strDest, DestinationFileNameWithoutExtension = p_strName, objGenericMsgItem = p_objItem, TempStorageFolderPath = Path.GetTempPath() });
        }

        private Mail MailWithAttachment()
        {
            Mail mail = new Mail
            {
                m_objMailID = new MailID("reader1", "mailbox", "inbox", "mail1"),
                Subject = "Quarterly figures",
                SenderName = "Alice Archer",
                SenderEmailAddress = "alice@example.org",
                To = "bob@example.org",
                Body = "Please see the attached sheet.",
            };
            mail.Attachments.Add(new Attachment { FileName = "figures.csv", AsArray = System.Text.Encoding.ASCII.GetBytes("q1;42") });
            Directory.CreateDirectory(m_strDest);
            Assert.True(new MailManipulator().convertEmailItemToEml(ref mail, Path.Combine(m_strDest, "source.eml"), m_strDest));
            return mail;
        }

        [Fact]
        public void HtmlWriterExportsMailPageWithLinkToSavedAttachment()
        {
            Export(LoadWriter("HTML"), MailWithAttachment(), "mail1");

            Assert.Null(m_objFailure);
            Assert.Equal("reader1", m_objSuccess.ReaderID);
            string page = File.ReadAllText(Path.Combine(m_strDest, "mail1.html"));
            Assert.Contains("alice@example.org", page);
            Assert.Contains("bob@example.org", page);
            Assert.Contains("Quarterly figures", page);
            Assert.Contains("Please see the attached sheet.", page);
            string href = Regex.Match(page, "<a href=\"([^\"]+)\">figures.csv</a>").Groups[1].Value;
            Assert.Equal("q1;42", File.ReadAllText(Path.Combine(m_strDest, Uri.UnescapeDataString(href))));
        }

        [Fact]
        public void MsgWriterExportsMailThatMsgReaderOpens()
        {
            Export(LoadWriter("MSG"), MailWithAttachment(), "mail1");

            Assert.Null(m_objFailure);
            using (var msg = new MsgReader.Outlook.Storage.Message(Path.Combine(m_strDest, "mail1.msg")))
            {
                Assert.Equal("Quarterly figures", msg.Subject);
                Assert.Contains("Please see the attached sheet.", msg.BodyText);
                Assert.Equal("figures.csv", ((MsgReader.Outlook.Storage.Attachment)msg.Attachments[0]).FileName);
            }
        }

        [Fact]
        public void MsgWriterReportsNumberedFileWhenNameIsTaken()
        {
            IWriter writer = LoadWriter("MSG");
            Export(writer, MailWithAttachment(), "mail1");
            Export(writer, MailWithAttachment(), "mail1");

            Assert.Null(m_objFailure);
            Assert.EndsWith("mail1(1).msg", m_objSuccess.SavedFilePath);
            Assert.True(File.Exists(Path.Combine(m_strDest, "mail1(1).msg")));
        }

        [Theory]
        [InlineData("HTML")]
        [InlineData("MSG")]
        public void WriterReportsBatchEntryWithoutItemAsFailed(string p_strExportType)
        {
            IWriter writer = LoadWriter(p_strExportType);
            Mail mail = MailWithAttachment();

            bool status = writer.AddFolderItems(null, new[]
            {
                new CreateParams { DestinationFolderPath = m_strDest, DestinationFileNameWithoutExtension = "mail1", objGenericMsgItem = mail, TempStorageFolderPath = Path.GetTempPath() },
                new CreateParams { DestinationFolderPath = m_strDest, DestinationFileNameWithoutExtension = "mail2", TempStorageFolderPath = Path.GetTempPath() },
            });

            Assert.False(status);
            Assert.Equal("reader1", m_objSuccess.ReaderID);
            Assert.Equal("Fail To Export", m_objFailure.ErrorMsg);
        }

        [Fact]
        public void HtmlWriterExportsContactAndRecurringAppointmentAsPropertyTables()
        {
            IWriter writer = LoadWriter("HTML");
            Export(writer, new ContactItem { Contact_ID = new ContactID("reader1", "mailbox", "contacts", "c1"), FullName = "Carol Chen", Email1Address = "carol@example.org", BusinessTelephoneNumber = "+44 20 7946 0000" }, "contact1");
            Export(writer, new AppointmentItem
            {
                Appointment_ID = new AppointmentID("reader1", "mailbox", "calendar", "a1"),
                Subject = "Budget review",
                Location = "Room 4",
                Start = new DateTime(2026, 3, 2, 10, 0, 0),
                RecurrenceObject = new Recurrence { WeeklyRecurrence = new Weekly { Interval = 2, WeekDays = "Monday" } },
            }, "appointment1");

            Assert.Null(m_objFailure);
            string contact = File.ReadAllText(Path.Combine(m_strDest, "contact1.html"));
            Assert.Contains("Carol Chen", contact);
            Assert.Contains("carol@example.org", contact);
            Assert.Contains("+44 20 7946 0000", contact);
            string appointment = File.ReadAllText(Path.Combine(m_strDest, "appointment1.html"));
            Assert.Contains("Budget review", appointment);
            Assert.Contains("Room 4", appointment);
            Assert.Contains(new DateTime(2026, 3, 2, 10, 0, 0).ToString(), appointment);
            Assert.Contains("Week days</B></td><td>Monday", appointment);
        }

        [Fact]
        public void MsgWriterGivenAContactReportsExportFailure()
        {
            Export(LoadWriter("MSG"), new ContactItem { FullName = "Carol Chen" }, "contact1");

            Assert.Null(m_objSuccess);
            Assert.Equal("Fail To Export", m_objFailure.ErrorMsg);
        }
    }
}
