using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.Forms;
using Xunit;
using V = Security.Tests.Forms.OutlookViewTests;

namespace Security.Tests.Forms
{
    /// <summary>
    /// Add File in the examiner's window, behind the licence check: the scan ends through the
    /// window's own handlers and gives the window back.
    /// </summary>
    [Collection("Examiner")]
    public class ScanTests
    {
        /// <summary>
        /// Add File of p_strSource as the catalogue's type p_strType, with the scan mode the dialog
        /// offers for it; returns whether that mode is Quick.
        /// </summary>
        private static bool AddFile(OutlookView p_objView, V.Dialogs p_objDialogs, string p_strType, string p_strSource)
        {
            bool blQuick = false;
            p_objDialogs.Actions[typeof(AddFile)] = f =>
            {
                foreach (ListViewItem objItem in ((ListView)typeof(AddFile).GetField("listView_SupportedTypes", V.Members).GetValue(f)).Items)
                {
                    objItem.Selected = objItem.Text.StartsWith(p_strType);
                }
                RadioButton objQuick = (RadioButton)typeof(AddFile).GetField("radioButton_Quick", V.Members).GetValue(f);
                blQuick = objQuick.Enabled && objQuick.Checked;
                V.Set(f, "txtSelectedFilePath", p_strSource);
                V.Press(f, "btnAddFile");
            };
            V.Click(p_objView, "toolStripButton_AddFile_Click");
            return blQuick;
        }

        /// <summary>
        /// Waits until the window tells the scan of p_strFile ended and gives back its menus.
        /// </summary>
        private static bool ScanEnded(OutlookView p_objView, V.Dialogs p_objDialogs, string p_strFile)
        {
            return V.PumpUntil(() => p_objDialogs.Texts.Contains(MessageClass.constants.UTIL_MSG_FILE + " \"" + p_strFile + "\" " + MessageClass.constants.UTIL_MSG_SCAN_COMPLETE)
                && V.Field<MenuStrip>(p_objView, "menuStrip1").Enabled && V.Field<ToolStripButton>(p_objView, "toolStripButton_AddFile").Enabled
                && V.Field<ToolStripButton>(p_objView, "toolStripBtn_Export").Enabled, 60);
        }

        private static void NewCase(OutlookView p_objView, V.Dialogs p_objDialogs)
        {
            string strCase = "Case " + DateTime.Now.Ticks;
            p_objDialogs.Actions[typeof(NewCase)] = f => { V.Set(f, "txtCaseName", strCase); V.Press(f, "btnAddCase"); };
            V.Click(p_objView, "toolStrip_NewCase_Click");
            Assert.Equal(strCase, MessageClass.str_CurrentCaseName);
        }

        private static void Stop(OutlookView p_objView)
        {
            V.PumpUntil(() => false, 3);
            V.StopReadersAndDispose(p_objView);
        }

        [Fact]
        public void QuickScanEndsAndASecondFileIsAdded()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "sc" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            File.WriteAllText(Path.Combine(strDir, "Inbox.mbox"), Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            File.WriteAllText(Path.Combine(strDir, "Second.mbox"), Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            using (V.Dialogs objDialogs = new V.Dialogs())
            using (OutlookView objView = V.OpenBehindLicenceCheck())
            {
                NewCase(objView, objDialogs);
                Assert.True(AddFile(objView, objDialogs, "MBOX", Path.Combine(strDir, "Inbox.mbox")));
                Assert.True(ScanEnded(objView, objDialogs, "Inbox.mbox"), string.Join("|", objDialogs.Texts));

                Assert.True(AddFile(objView, objDialogs, "MBOX", Path.Combine(strDir, "Second.mbox")));
                Assert.True(ScanEnded(objView, objDialogs, "Second.mbox"), string.Join("|", objDialogs.Texts));
                TreeView trvFolder = V.Field<TreeView>(objView, "trvFolder");
                Assert.Equal(new[] { "Inbox.mbox", "Second.mbox" }, trvFolder.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Stop(objView);
            }
        }

        [Fact]
        public void OlmWithContactsShowsItsFoldersMailsAndContactsOnce()
        {
            Func<string, KeyValuePair<string, byte[]>> objMail = s => new KeyValuePair<string, byte[]>("Local/com.microsoft.__Messages/" + s + "/__message_attachment__" + s.Length + ".xml",
                Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><emails><email><OPFMessageCopySubject>In " + s + "</OPFMessageCopySubject>" +
                "<OPFMessageCopyBody>Hello</OPFMessageCopyBody><OPFMessageCopySentTime>2024-01-01T10:00:00</OPFMessageCopySentTime>" +
                "<OPFMessageCopyFromAddresses><emailAddress OPFContactEmailAddressAddress=\"alice@example.com\"/></OPFMessageCopyFromAddresses></email></emails>"));
            Func<string, string> objContact = s => "<contact><OPFContactCopyFirstName>" + s + "</OPFContactCopyFirstName><OPFContactCopyDefaultEmailAddress>" +
                "<contactEmailAddress OPFContactEmailAddressAddress=\"" + s.ToLower() + "@example.com\"/></OPFContactCopyDefaultEmailAddress></contact>";
            string strSource = Path.Combine(Path.GetTempPath(), "sc" + Path.GetRandomFileName() + ".olm");
            File.WriteAllBytes(strSource, Readers.OlmReaderTests.StoredZip(objMail("Inbox"), objMail("Sent Items"),
                new KeyValuePair<string, byte[]>("Local/Address Book/Contacts.xml", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><contacts>" + objContact("Dan") + objContact("Eve") + "</contacts>")),
                new KeyValuePair<string, byte[]>("Local/", new byte[0])));
            using (V.Dialogs objDialogs = new V.Dialogs())
            using (OutlookView objView = V.OpenBehindLicenceCheck())
            {
                NewCase(objView, objDialogs);
                Assert.True(AddFile(objView, objDialogs, "OLM", strSource));
                Assert.True(ScanEnded(objView, objDialogs, Path.GetFileName(strSource)), string.Join("|", objDialogs.Texts));

                TreeNode objMailbox = V.Field<TreeView>(objView, "trvFolder").Nodes[0].Nodes[0].Nodes[0];
                Assert.Equal(new[] { "Inbox", "Sent Items", "address book" }, objMailbox.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(new[] { "address book" }, V.Field<TreeView>(objView, "trv_Contact").Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

                // The contacts folder clicked first in the mail tree reads its contacts again while
                // those the scan handed on are still queued.
                V.Field<TreeView>(objView, "trvFolder").SelectedNode = objMailbox.Nodes[2];
                V.PumpUntil(() => false, 3);
                V.Field<TreeView>(objView, "trvFolder").SelectedNode = objMailbox.Nodes[0];
                var objGrid = V.Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").dataGridView_MailItems;
                Assert.True(V.PumpUntil(() => objGrid.RowCount == 1));
                Assert.Equal("In Inbox", Convert.ToString(objGrid.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.SUBJECT]));

                // The contacts folder clicked in the Contacts panel's tree lists the two contacts
                // once each.
                CG.Controls.NavigationBar.ExNavigationBar objBar = V.Field<CG.Controls.NavigationBar.ExNavigationBar>(objView, "exNavigationBar");
                objBar.SelectedPanel = objBar.Controls.OfType<CG.Controls.NavigationBar.ExNavigationPanel>().Single(p => p.Name == "exNavigationPanel_Contacts");
                V.Click(objView, "exNavigationBar_Click");
                TreeNode objContacts = V.Field<TreeView>(objView, "trv_Contact").Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                Assert.True(V.PumpUntil(() => objContacts.ForeColor != System.Drawing.SystemColors.GrayText, 10));
                V.Call(objView, "trv_Contact_AfterSelect", objView, new TreeViewEventArgs(objContacts, TreeViewAction.ByMouse));
                object objContactControl = typeof(MailExaminer.UserControls.ContactList).GetField("m_SysContactControlObj", V.Members).GetValue(V.Field<Control>(objView, "m_objContactList"));
                object objListView = objContactControl.GetType().GetField("m_objListView", V.Members).GetValue(objContactControl);
                DataGridView objContactGrid = (DataGridView)objListView.GetType().GetField("m_dgvContacts", V.Members).GetValue(objListView);
                V.PumpUntil(() => objContactGrid.RowCount > 2, 3);
                Assert.Equal(new[] { "dan@example.com", "eve@example.com" }, objContactGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["Email"].Value)).OrderBy(s => s).ToArray());
                Stop(objView);
            }
        }

        [Fact]
        public void EudoraFolderComesBackOnReopenAndListsItsMails()
        {
            string strAttachment = Path.Combine(Readers.ReaderHarness.NewTempDir(), "note.txt");
            File.WriteAllText(strAttachment, "note text");
            string strSource = Path.Combine(Readers.EudoraReaderTests.EudoraFolder(strAttachment), "descmap.pce");
            using (V.Dialogs objDialogs = new V.Dialogs())
            using (OutlookView objView = V.OpenBehindLicenceCheck())
            {
                NewCase(objView, objDialogs);
                string strCase = MessageClass.str_CurrentCaseName;
                Assert.True(AddFile(objView, objDialogs, "Eudora", strSource));
                Assert.True(ScanEnded(objView, objDialogs, "descmap.pce"), string.Join("|", objDialogs.Texts));

                // Saved, closed and opened again, the case shows the Eudora file; a click on In reads its two
                // mails, the second with its attachment, into the list and the folder ends with their count.
                V.SaveCloseAndReopen(objView, objDialogs, strCase);
                TreeView trvFolder = V.Field<TreeView>(objView, "trvFolder");
                Assert.True(V.PumpUntil(() => !MessageClass.IsDeserializationInProgress && trvFolder.Nodes.Count == 1 && trvFolder.Nodes[0].Nodes.Count == 1
                    && trvFolder.Nodes[0].Nodes[0].Nodes.Count == 1 && trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes.Count > 0), string.Join("|", objDialogs.Texts));
                TreeNode objIn = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("In"));
                trvFolder.SelectedNode = objIn;
                var objGrid = V.Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").dataGridView_MailItems;
                Assert.True(V.PumpUntil(() => objIn.Text == "In (2)" && objGrid.RowCount == 2), objIn.Text);
                Assert.Equal(new[] { "First", "Second+" }, objGrid.m_dtCacheSource.Rows.Cast<System.Data.DataRow>().Select(r => r[MessageClass.constants.MailsDTCols.SUBJECT]
                    + (r[MessageClass.constants.MailsDTCols.ATTACHMENT] is DBNull ? "" : "+")).OrderBy(t => t).ToArray());
                Stop(objView);
            }
        }
    }
}
