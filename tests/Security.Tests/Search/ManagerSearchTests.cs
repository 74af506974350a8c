using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;
using Manager = global::MailExaminerManager.MailExaminerManager;
using S = PrinoVex.ISearch.ISearch;

namespace Security.Tests.Search
{
    /// <summary>
    /// A small mailbox scanned through MailExaminerManager with the search plug-in loaded: the
    /// manager indexes each mail (fields of XML\IndexAttribute.xml) while scanning, and its Search
    /// answers queries shaped the way the Search panel builds them.
    /// </summary>
    public class ManagerSearchTests
    {
        private const string Mbox =
            "From ann@example.com Fri Jan 10 10:00:00 2020\n" +
            "From: Ann <ann@example.com>\nTo: x@example.com\nSubject: Quarterly invoice\nDate: Fri, 10 Jan 2020 10:00:00 +0000\n" +
            "Message-ID: <1@example.com>\nContent-Type: text/plain\n\nPlease pay the invoice soon.\n\n" +
            "From bob@example.com Thu Mar  5 10:00:00 2020\n" +
            "From: Bob <bob@example.com>\nTo: x@example.com\nSubject: Lunch\nDate: Thu, 5 Mar 2020 10:00:00 +0000\n" +
            "Message-ID: <2@example.com>\nContent-Type: text/plain\n\nThe invoice for lunch is attached.\n\n" +
            "From ann@example.com Tue Jun  1 10:00:00 2021\n" +
            "From: Ann <ann@example.com>\nTo: x@example.com\nSubject: Holiday\nDate: Tue, 1 Jun 2021 10:00:00 +0000\n" +
            "Message-ID: <3@example.com>\nContent-Type: text/plain\n\nSee you next week.\n";

        private static readonly string[] KeywordFields = { "Subject", "Body", "SenderEmailAddress", "To" };

        private static S.Filter F(string field, string value, string operand3, S.Conjuntions conj, S.SearchType type = S.SearchType.STRING)
        {
            return new S.Filter { Operand1 = field, Operand2 = value, Operand3 = operand3, Conjuntion = conj, Type = type };
        }

        [Fact]
        public void ScannedMailsAreIndexedAndFound()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ms" + Path.GetRandomFileName())).FullName;
            string source = Path.Combine(dir, "Inbox.mbox");
            File.WriteAllText(source, Mbox, Encoding.ASCII);
            string baseDir = AppDomain.CurrentDomain.BaseDirectory, xml = Path.Combine(baseDir, "XML", "Reader.xml");
            var manager = new Manager();
            manager.m_IndexingFieldsXmlFilePath = Path.Combine(baseDir, "XML", "IndexAttribute.xml");
            manager.CreateSearchInstance(Path.Combine(baseDir, "PrinoVex.ISearch.EMLSearch.dll"), dir);
            Assert.True(manager.IsSearchObjectInstantiated());

            string category, className; bool status;
            string dll = manager.GetDllNameAndCategoryAndClassNameFromXmlFile("MBOX", xml, out category, out className, out status);
            var create = new CreateParam { m_strSourcePath = source, m_strDestinationPath = dir };
            Assert.NotNull(manager.CreateInstance(source, Path.Combine(baseDir, dll), xml, className, new object[] { create, Readers.ReaderHarness.Key }));
            var indexed = new ManualResetEvent(false);
            manager.eIndexingThreadRunning += (running, folderId, path) => { if (!running) indexed.Set(); };
            var mails = new List<Mail>();
            manager.eGetMail += o => { lock (mails) mails.Add((Mail)o); };
            Assert.True(manager.Scan("MBOX", source, new ScanParams(ScanType.Advance_Scan, 1, Mode.Tree, new CheckItemType { bCkhMail = true }, null)));
            Assert.Equal(3, mails.Count);
            string folder = mails[0].m_objMail_ID.m_objFolderID.GetUniqueFolderID();

            Func<S.Filter[], string[]> search = global =>
            {
                var query = new Dictionary<S.SearchFilterItem, S.Filter[]>
                {
                    { S.SearchFilterItem.GlobalFilter, global },
                    { S.SearchFilterItem.DataFilter, new[] { F("ItemType", S.ItemType.MAIL.ToString(), null, S.Conjuntions.NOT) } },
                    { S.SearchFilterItem.FolderFilter, new[] { F("m_strFolderID", folder, null, S.Conjuntions.OR) } },
                };
                S.Result[] results = manager.Search(query) ?? new S.Result[0];
                return results.Select(r => mails.Single(m => m.m_objMail_ID.GetUniqueID() == ((MailID)r.ItemID).GetUniqueID()).Subject).OrderBy(x => x).ToArray();
            };
            Func<string, S.Filter[]> keyword = word => KeywordFields.Select(f => F(f, word, "", S.Conjuntions.AND)).ToArray();

            // indexing runs on the manager's own thread and reports its end
            Assert.True(indexed.WaitOne(20000));
            Assert.Equal(new[] { "Lunch", "Quarterly invoice" }, search(keyword("invoice")));
            Assert.Empty(search(keyword("submarine")));
            Assert.Equal(new[] { "Holiday", "Lunch" }, search(new[] { F("SentOn", new DateTime(2020, 2, 1).ToString(), new DateTime(2021, 12, 31).ToString(), S.Conjuntions.AND, S.SearchType.DATE) }));
            Assert.Equal(new[] { "Holiday", "Quarterly invoice" }, search(new[] { F("SenderEmailAddress", "ann@example.com", null, S.Conjuntions.AND) }));
        }
    }
}
