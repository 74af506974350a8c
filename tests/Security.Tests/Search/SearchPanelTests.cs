using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI;
using SelriVel.Tools.SearchUI.ProcessResultItem;
using TORTEZA.SysMessagingItems;
using Xunit;
using S = PrinoVex.ISearch.ISearch;

namespace Security.Tests.Search
{
    /// <summary>
    /// The Search panel over the three mails EMLSearchTests indexes: the host answers its events
    /// the way OutlookView does (the checked folder, the engine's search, the item of an id).
    /// </summary>
    public class SearchPanelTests
    {
        private static readonly string XmlFolder = Path.Combine(Path.GetDirectoryName(typeof(SearchPanelTests).Assembly.Location), "XML");

        private static void Search(Dictionary<S.SearchFilterItem, S.Filter[]> filters, out S.Result[] results)
        {
            results = EMLSearchTests.Engine.Search(filters, EMLSearchTests.Engine.IndexPath);
        }

        private static object ItemOf(object id)
        {
            return EMLSearchTests.Mails[((MailID)id).m_strMailID];
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void PanelListsTheMailsTheKeywordHits()
        {
            var panel = new SearchUserControl(Path.Combine(XmlFolder, "IndexAttribute.xml"), Path.Combine(XmlFolder, "GridViewHeaders.xml"),
                                              Path.GetTempPath(), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), null, "en");
            panel.OnGetFolderID += (out List<string> ids) => ids = new List<string> { EMLSearchTests.Folder };
            panel.OnSearchClick += Search;
            panel.OnResultRequest += (object id, out object item) => item = ItemOf(id);
            var completed = new ManualResetEvent(false);
            panel.OnSearchCompleted += () => completed.Set();

            var toolStrip = (ToolStrip)panel.Controls.Find("toolStripSearch", true)[0];
            toolStrip.Items["txtSearchWord"].Text = "invoice";
            toolStrip.Items["btnSearch"].PerformClick();

            Assert.True(completed.WaitOne(20000));
            var tabs = (TabControl)panel.Controls.Find("tabResults", true)[0];
            WaitFor(() => tabs.TabPages.ContainsKey("tabPageMail"));
            var grid = tabs.TabPages["tabPageMail"].Controls.Find("Mail", true).OfType<DataGridView>().Single();
            WaitFor(() => grid.Rows.Count == 2);
            Assert.Equal(new[] { "Lunch", "Quarterly invoice" }, grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["Subject"].Value)).OrderBy(x => x));
        }

        [Fact]
        public void ANewDateRowSpansTheLastMonth()
        {
            MessageClass.m_FiltersXMLFileName = Path.Combine(XmlFolder, "IndexAttribute.xml");
            var filters = new FiltersUserControl(null);
            ((ToolStripMenuItem)filters.BtnAddCriteria.DropDownItems["MAIL"]).DropDownItems["SentOn"].PerformClick();
            Assert.Equal(DateTime.Today.AddMonths(-1), ((DateTimePicker)filters.Controls.Find("StartDate", true).Single()).Value);
        }

        [Fact]
        public void SavedSearchReopensWithTheSameHits()
        {
            MessageClass.m_FiltersXMLFileName = Path.Combine(XmlFolder, "IndexAttribute.xml");
            MessageClass.m_SavedResultsFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A "Sent on" row added through Add Criteria, its dates set
            var filters = new FiltersUserControl(null);
            ((ToolStripMenuItem)filters.BtnAddCriteria.DropDownItems["MAIL"]).DropDownItems["SentOn"].PerformClick();
            DateTime from = new DateTime(2020, 1, 2, 8, 30, 0), to = new DateTime(2020, 6, 30, 18, 45, 15);
            ((DateTimePicker)filters.Controls.Find("StartDate", true).Single()).Value = from;
            ((DateTimePicker)filters.Controls.Find("EndDate", true).Single()).Value = to;
            QueryBuilderClass query = filters.StartQueryBuilding();
            query.m_globalFilter = "invoice";
            query.AddFolderFiltersToFiltersList(new List<string> { EMLSearchTests.Folder });

            var tables = new List<DataTableWithPaging>();
            int found = -1;
            var search = new BusinessLogic(MessageClass.m_SavedResultsFileName);
            search.OnSearchClick += Search;
            search.OnGetResultObject += ItemOf;
            search.OnDataTableCreated += (table, columns) => tables.Add(table);
            search.OnUpdateFoundResultItemCount += count => found = count;
            search.StartSearch(query);
            Assert.Equal(2, found);
            WaitFor(() => tables.Count == 1 && !((ProcessResultItem)tables[0]).IsInProcess && ((ProcessResultItem)tables[0]).m_ResultArray != null);
            Assert.True(search.SaveSearchResult("invoices"));

            var reopened = new BusinessLogic(MessageClass.m_SavedResultsFileName);
            var requested = new List<string>();
            QueryBuilderClass reopenedQuery = null;
            reopened.OnGetResultObject += id => { lock (requested) requested.Add(((MailID)id).m_strMailID); return ItemOf(id); };
            reopened.OnLoadFilters += (name, savedQuery) => reopenedQuery = savedQuery;
            reopened.OnUpdateFoundResultItemCount += count => found = count;
            found = -1;
            Assert.Contains("invoices", reopened.getSavedResultsNameList());
            Assert.True(reopened.OpenSearchResult("invoices"));
            Assert.Equal(2, found);
            Assert.Equal("invoice", reopenedQuery.m_globalFilter);
            // the criteria panel shows the row again, with its dates
            var restored = new FiltersUserControl(reopenedQuery);
            Assert.Equal(from, ((DateTimePicker)restored.Controls.Find("StartDate", true).Single()).Value);
            Assert.Equal(to, ((DateTimePicker)restored.Controls.Find("EndDate", true).Single()).Value);
            WaitFor(() => { lock (requested) return requested.Count >= 2; });
            lock (requested) Assert.Equal(new[] { "m1", "m2" }, requested.Distinct().OrderBy(x => x));
        }
    }
}
