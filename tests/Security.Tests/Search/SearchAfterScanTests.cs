using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.Forms;
using SearchUserControl = SelriVel.Tools.SearchUI.SearchUserControl;
using Xunit;
using V = Security.Tests.Forms.OutlookViewTests;

namespace Security.Tests.Search
{
    /// <summary>
    /// The Search panel of the examiner's window, right after Add File (the case not reopened).
    /// </summary>
    [Collection("Examiner")]
    public class SearchAfterScanTests
    {
        [Fact]
        public void SearchRightAfterAddFileFindsTheNewMailsAndSavesOnlyItsOwnHits()
        {
            using (V.Dialogs objDialogs = new V.Dialogs())
            using (OutlookView objView = V.OpenBehindLicenceCheck())
            {
                V.AddMbox(objView, objDialogs);
                // A quick scan indexes a folder's mails when a click on the folder reads them.
                TreeView trvFolder = V.Field<TreeView>(objView, "trvFolder");
                TreeNode objMailFolder = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                trvFolder.SelectedNode = objMailFolder;
                // The click's reading ends by counting the folder and its parent; the window
                // goes only after that (the count waits on the window's thread).
                Assert.True(UiPump.Until(() => objMailFolder.Text.StartsWith("Inbox.mbox (") && objMailFolder.Parent.Text.StartsWith("Inbox.mbox ("), 60), objMailFolder.Text);
                V.ExNavigationBarSelect(objView, "exNavigationPanel_Search");
                // The folder's node in the search tree stays grey (not checkable) until the
                // window hears that its mails are indexed.
                TreeView trvSearch = V.Field<TreeView>(objView, "trv_Search");
                TreeNode objFolderNode = trvSearch.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                Assert.True(UiPump.Until(() => objFolderNode.ForeColor != SystemColors.GrayText, 60), objFolderNode.Text);
                trvSearch.Nodes[0].Checked = true;

                SearchUserControl objPanel = V.Field<SearchUserControl>(objView, "m_objSearchControl");
                ToolStrip objToolStrip = (ToolStrip)objPanel.Controls.Find("toolStripSearch", true)[0];
                TabControl objTabs = (TabControl)objPanel.Controls.Find("tabResults", true)[0];
                Func<string, DataGridView> objGrid = p_strTab => objTabs.TabPages.ContainsKey("tabPage" + p_strTab) ? objTabs.TabPages["tabPage" + p_strTab].Controls.Find(p_strTab, true).OfType<DataGridView>().SingleOrDefault() : null;
                // "text" is only in the second mail's attachment; "Hello" only in the first mail.
                objToolStrip.Items["txtSearchWord"].Text = "text";
                objToolStrip.Items["btnSearch"].PerformClick();
                Assert.True(UiPump.Until(() => objGrid("Attachment") != null && objGrid("Attachment").Rows.Count == 1, 30), string.Join("|", objTabs.TabPages.Cast<TabPage>().Select(t => t.Name)));
                objToolStrip.Items["txtSearchWord"].Text = "Hello";
                objToolStrip.Items["btnSearch"].PerformClick();
                Assert.True(UiPump.Until(() => objGrid("Mail") != null && objGrid("Mail").Rows.Count == 1, 30));
                Assert.Equal("First", Convert.ToString(objGrid("Mail").Rows[0].Cells["Subject"].Value));

                // Saved and opened again, the result holds that mail and no attachment of the search before.
                objToolStrip.Items["cmbResultName"].Text = "hello-2";
                objToolStrip.Items["btnSaveResult"].PerformClick();
                objToolStrip.Items["btnOpenResult"].PerformClick();
                Assert.True(UiPump.Until(() => objGrid("Mail") != null && objGrid("Mail").Rows.Count == 1, 30));
                UiPump.Until(() => false, 3);
                Assert.Equal(0, objGrid("Attachment") == null ? 0 : objGrid("Attachment").Rows.Count);

                BusinessLogic objBL = V.Field<BusinessLogic>(objView, "m_objBusinessLogic");
                objBL.StopProcessOfAllReaders();
                objBL.StopIndexingProcess();
                objBL.TerminateDequeuingOfMails();
                objPanel.Dispose();
            }
        }
    }
}
