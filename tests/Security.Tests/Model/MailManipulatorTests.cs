using System.IO;
using System.Linq;
using MimeKit;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Model
{
    public class MailManipulatorTests
    {
        [Fact]
        public void MailWithAttachmentsBecomesAnEmlThatMimeKitReadsBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eml" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Mail inner = new Mail { Subject = "Forwarded", SenderEmailAddress = "carol@example.org", Body = "inner" };
            Mail mail = new Mail
            {
                Subject = "Quarterly report",
                SenderName = "Alice Example",
                SenderEmailAddress = "alice@example.com",
                To = "bob@example.com; Dave <dave@example.com>",
                Body = "See attached."
            };
            mail.Attachments.Add(new Attachment { FileName = "report.csv", AsArray = new byte[] { 49, 44, 50 } });
            mail.Attachments.Add(new Attachment { FileName = "fwd.eml", IsEmbeded = true, EmbeddedMessage = inner });
            string eml = Path.Combine(dir, "out.eml");

            Assert.True(new MailManipulator().convertEmailItemToEml(ref mail, eml, dir));

            Assert.Equal(eml, mail.m_strEMLFilePath);
            MimeMessage read = MimeMessage.Load(eml);
            Assert.Equal("Quarterly report", read.Subject);
            Assert.Equal("alice@example.com", read.From.Mailboxes.Single().Address);
            Assert.Equal(2, read.To.Count);
            MimePart part = read.Attachments.OfType<MimePart>().Single();
            Assert.Equal("report.csv", part.FileName);
            using (MemoryStream data = new MemoryStream())
            {
                part.Content.DecodeTo(data);
                Assert.Equal(new byte[] { 49, 44, 50 }, data.ToArray());
            }
            Assert.Equal("Forwarded", read.Attachments.OfType<MessagePart>().Single().Message.Subject);

            // sender and a recipient known by their display names only (EDB mails without a stored sender column)
            Mail named = new Mail { Subject = "Names only", SenderEmailAddress = "John Smith", To = "Bob Jones; carol@example.org", Body = "x" };
            string namedEml = Path.Combine(dir, "named.eml");
            Assert.True(new MailManipulator().convertEmailItemToEml(ref named, namedEml, dir));
            MimeMessage readNamed = MimeMessage.Load(namedEml);
            Assert.Contains("John Smith", readNamed.Headers[HeaderId.From]);
            Assert.Contains("Bob Jones", readNamed.Headers[HeaderId.To]);
            Assert.Contains("carol@example.org", readNamed.Headers[HeaderId.To]);
        }
    }
}
