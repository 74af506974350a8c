using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using Xunit;
using S = PrinoVex.ISearch.ISearch;

namespace Security.Tests.Search
{
    /// <summary>
    /// Three mails indexed through the plug-in the way the examiner's SearchManager hands them
    /// over, and searched with filters shaped the way the Search panel's query builder makes them.
    /// </summary>
    public class EMLSearchTests
    {
        internal const string Folder = "R1_MB1_F1";
        private static readonly string[] Fields = { "Subject", "Body", "SenderEmailAddress" };
        /// <summary>The three mails, by their MailID's m_strMailID, as the host's reader would hand them back.</summary>
        internal static readonly Dictionary<string, Mail> Mails = new Dictionary<string, Mail>();
        internal static readonly S Engine = IndexThreeMails();

        private static S IndexThreeMails()
        {
            string root = Path.Combine(Path.GetTempPath(), "srch" + Path.GetRandomFileName());
            string dll = Path.Combine(Path.GetDirectoryName(typeof(EMLSearchTests).Assembly.Location), "PrinoVex.ISearch.EMLSearch.dll");
            S engine = SearchFactory.GetSearcher(dll, root);
            engine.EventGetIndexAttachmentData += id => new Attachment { Attachment_ID = (AttachmentID)id, FileName = "minutes.pdf", AsArray = Pdf("Minutes: the submarine budget.") };
            WorkerCounter counter;
            engine.CreateIndex(Path.Combine(root, Folder), Folder, "source.pst", out counter, Folder);
            Add(engine, counter, root, "m1", "Quarterly invoice", "Please pay the invoice soon.", "ann@example.com", new DateTime(2020, 1, 10));
            Add(engine, counter, root, "m2", "Lunch", "The invoice for lunch is attached.", "bob@example.com", new DateTime(2020, 3, 5));
            Add(engine, counter, root, "m3", "Holiday", "See you next week.", "ann@example.com", new DateTime(2021, 6, 1));
            engine.CloseIndex(counter, Folder, "source.pst");
            return engine;
        }

        private static void Add(S engine, WorkerCounter counter, string root, string id, string subject, string body, string from, DateTime sent)
        {
            string eml = Path.Combine(root, id + ".eml");
            File.WriteAllText(eml, "From: " + from + "\r\nTo: x@example.com\r\nSubject: " + subject + "\r\n\r\n" + body + "\r\n");
            // IndexAttribute.xml types SentOn "DATE", which the manager's field reader counts as a plain field (its own date table takes "DATETIME" only)
            var fields = new Hashtable { { "Subject", subject }, { "Body", body }, { "SenderEmailAddress", from }, { "SentOn", sent },
                                         { "m_strFolderID", Folder }, { "ItemType", S.ItemType.Mail } };
            var dates = new Hashtable();
            Mails[id] = new Mail { m_objMailID = new MailID("R1", "MB1", "F1", id), Subject = subject, Body = body, SenderEmailAddress = from, SentOn = sent };
            var attachments = id != "m3" ? null : new[] { new S.AttachField { AttachID = new AttachmentID("R1", "MB1", "F1", id, "a1"), AttachName = "minutes.pdf", AttachExt = ".pdf" } };
            engine.Index(eml, fields, dates, new MailID("R1", "MB1", "F1", id), attachments, counter, Folder);
        }

        private static byte[] Pdf(string text)
        {
            var builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder();
            var font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
            builder.AddPage(595, 842).AddText(text, 12, new UglyToad.PdfPig.Core.PdfPoint(50, 700), font);
            return builder.Build();
        }

        private static string[] Search(params S.Filter[] global)
        {
            var query = new Dictionary<S.SearchFilterItem, S.Filter[]>
            {
                { S.SearchFilterItem.GlobalFilter, global },
                { S.SearchFilterItem.DataFilter, new[] { F("ItemType", "MAIL", null, S.Conjuntions.NOT) } },
                { S.SearchFilterItem.FolderFilter, new[] { F("m_strFolderID", Folder, null, S.Conjuntions.OR) } },
            };
            return Engine.Search(query, Engine.IndexPath).Select(r => r.ItemID is MailID ? ((MailID)r.ItemID).m_strMailID : ((AttachmentID)r.ItemID).m_strAttachmentID).OrderBy(x => x).ToArray();
        }

        private static S.Filter F(string field, string value, string operand3, S.Conjuntions conj, S.SearchType type = S.SearchType.STRING)
        {
            return new S.Filter { Operand1 = field, Operand2 = value, Operand3 = operand3, Conjuntion = conj, Type = type };
        }

        /// <summary>The global keyword: one filter per field, any field may hold it.</summary>
        private static S.Filter[] Keyword(string word)
        {
            return Fields.Select(f => F(f, word, "", S.Conjuntions.AND)).ToArray();
        }

        [Fact]
        public void AMailIndexedAgainIsFoundOnce()
        {
            string root = Path.Combine(Path.GetTempPath(), "srch" + Path.GetRandomFileName());
            S engine = SearchFactory.GetSearcher(Path.Combine(Path.GetDirectoryName(typeof(EMLSearchTests).Assembly.Location), "PrinoVex.ISearch.EMLSearch.dll"), root);
            for (int scan = 0; scan < 2; scan++)
            {
                WorkerCounter counter;
                engine.CreateIndex(Path.Combine(root, Folder), Folder, "source.pst", out counter, Folder);
                engine.Index("", new Hashtable { { "Subject", "Quarterly invoice" } }, new Hashtable(), new MailID("R1", "MB1", "F1", "m1"), null, counter, Folder);
                engine.CloseIndex(counter, Folder, "source.pst");
            }
            var query = new Dictionary<S.SearchFilterItem, S.Filter[]> { { S.SearchFilterItem.GlobalFilter, new[] { F("Subject", "invoice", "", S.Conjuntions.AND) } } };
            Assert.Single(engine.Search(query, root));
        }

        [Fact]
        public void ACopyWithOneMoreTrailingLineEndHasTheSameDuplicateKey()
        {
            string root = Path.Combine(Path.GetTempPath(), "srch" + Path.GetRandomFileName());
            S engine = SearchFactory.GetSearcher(Path.Combine(Path.GetDirectoryName(typeof(EMLSearchTests).Assembly.Location), "PrinoVex.ISearch.EMLSearch.dll"), root);
            WorkerCounter counter;
            engine.CreateIndex(Path.Combine(root, Folder), Folder, "source.mbox", out counter, Folder);
            // the MBOX reader gives the last mail of a file one more newline
            foreach (string id in new[] { "m1", "m2" })
            {
                string eml = Path.Combine(root, id + ".eml");
                File.WriteAllText(eml, "From: ann@example.com\nSubject: Quarterly invoice\n\nPlease pay.\n" + (id == "m2" ? "\n" : ""));
                engine.Index(eml, new Hashtable { { "Subject", "Quarterly invoice" } }, new Hashtable(), new MailID("R1", "MB1", "F1", id), null, counter, Folder);
            }
            engine.CloseIndex(counter, Folder, "source.mbox");
            var query = new Dictionary<S.SearchFilterItem, S.Filter[]> { { S.SearchFilterItem.GlobalFilter, new[] { F("Subject", "invoice", "", S.Conjuntions.AND) } } };
            S.Result[] results = engine.Search(query, root);
            Assert.Equal(2, results.Length);
            Assert.Single(results.Select(r => r.EMLHashCode).Distinct());
        }

        [Fact]
        public void PdfAttachmentTextIsFoundByTheAttachmentFilterOnly()
        {
            Assert.Equal(new[] { "a1" }, Search(F("ATTACHMENT", "submarine", null, S.Conjuntions.OR)));
        }

        [Fact]
        public void FieldFilterJoinsTheKeywordByItsConjunction()
        {
            Assert.Equal(new[] { "m1" }, Search(Keyword("invoice").Concat(new[] { F("SenderEmailAddress", "ann@example.com", null, S.Conjuntions.AND) }).ToArray()));
            Assert.Equal(new[] { "m2" }, Search(Keyword("invoice").Concat(new[] { F("SenderEmailAddress", "ann@example.com", null, S.Conjuntions.NOT) }).ToArray()));
            Assert.Equal(new[] { "m1", "m2", "m3" }, Search(Keyword("invoice").Concat(new[] { F("Subject", "holiday", null, S.Conjuntions.OR) }).ToArray()));
        }
    }
}
