using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MailExaminerManager.Classes;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;
using Manager = global::MailExaminerManager.MailExaminerManager;

namespace Security.Tests.Storage
{
    /// <summary>A source loaded from the reader catalogue, scanned and exported through MailExaminerManager.</summary>
    public class ManagerExportTests
    {
        [Theory]
        [InlineData("EML", ".eml")]
        [InlineData("HTML", ".html")]
        public void AMailboxIsScannedAndItsMailsExported(string type, string extension)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ex" + Path.GetRandomFileName());
            string source = Path.Combine(dir, "Inbox.mbox"), dest = Path.Combine(dir, "out");
            Directory.CreateDirectory(dest);
            File.WriteAllText(source, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            string baseDir = AppDomain.CurrentDomain.BaseDirectory, xml = Path.Combine(baseDir, "XML", "Reader.xml");
            var manager = new Manager();

            string category, className; bool status;
            string dll = manager.GetDllNameAndCategoryAndClassNameFromXmlFile("MBOX", xml, out category, out className, out status);
            var create = new CreateParam { m_strSourcePath = source, m_strDestinationPath = dir };
            Assert.NotNull(manager.CreateInstance(source, Path.Combine(baseDir, dll), xml, className, new object[] { create, Readers.ReaderHarness.Key }));

            var mails = new List<Mail>();
            Manager.Mail_Found onMail = o => { lock (mails) mails.Add((Mail)o); };
            manager.eGetMail += onMail;
            var check = new CheckItemType { bCkhMail = true };
            Assert.True(manager.Scan("MBOX", source, new ScanParams(ScanType.Smart, 1, Mode.Tree, check, null)));
            manager.eGetMail -= onMail;
            Assert.Equal(2, mails.Count);

            if (type != "EML")
            {
                string writerXml = Path.Combine(baseDir, "XML", "Writer.xml");
                string writerDll = manager.GetDllNameAndCategoryAndClassNameFromXmlFile(type, writerXml, out category, out className, out status);
                Assert.NotNull(manager.CreateInstance(type, Path.Combine(baseDir, writerDll + ".dll"), writerXml, className, new object[] { new TORTEZA.Writer.SysWriterCommon.CreateWriterParams() }));
            }
            var done = new List<WriterExportInfo>();
            manager.eExportStatus += info => { lock (done) done.Add(info); };
            var args = new ExportArguments { ExportType = type, Destination = dest, Extension = extension, TempStoragePath = dir, NamingConvention = "Subject", exportItemType = exportType.mail };
            var selection = new Message.ExportValue { FilePath = source, MailIdList = new ArrayList(mails.Select(m => m.m_objMail_ID).ToList()), ExportType = exportType.mail };
            manager.ExportGenericMsgItem(args, new Dictionary<string, Message.ExportValue> { { mails[0].m_objMail_ID.m_objFolderID.GetUniqueFolderID(), selection } }, true);

            Assert.Equal(2, done.Count(i => i.ExportStatus));
            Assert.Contains("Second", File.ReadAllText(Path.Combine(dest, "Second" + extension)));
            Assert.True(File.Exists(Path.Combine(dest, "First" + extension)));
        }

        [Fact]
        public void APluginOfAnotherCompanyIsNotImported()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory, catalogue = Path.Combine(baseDir, "XML", "Reader.xml");
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "im" + Path.GetRandomFileName())).FullName;
            string dll = Path.Combine(dir, "OtherPlugin.dll"), xml = Path.Combine(dir, "Reader.xml");
            File.Copy(Path.Combine(baseDir, "xunit.assert.dll"), dll);
            File.WriteAllText(xml, "<Readers />");
            string before = File.ReadAllText(catalogue);

            Assert.False(new Manager().ImportDll(dll, xml));
            Assert.Equal(before, File.ReadAllText(catalogue));
            Assert.False(File.Exists(Path.Combine(baseDir, "OtherPlugin.dll")));
        }
    }
}
