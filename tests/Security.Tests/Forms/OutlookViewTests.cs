using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.Forms;
using Xunit;

namespace Security.Tests.Forms
{
    /// <summary>
    /// The examiner's main window, created behind the licence check (its Load, which holds the
    /// check, is not run) and driven through its own handlers.
    /// </summary>
    [Collection("Examiner")]
    public class OutlookViewTests
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        internal static T Field<T>(object p_obj, string p_strName)
        {
            return (T)typeof(OutlookView).GetField(p_strName, Members).GetValue(p_obj);
        }

        internal static object Call(object p_obj, string p_strName, params object[] p_objArgs)
        {
            return p_obj.GetType().GetMethod(p_strName, Members).Invoke(p_obj, p_objArgs);
        }

        internal static void Click(OutlookView p_objView, string p_strHandler)
        {
            Call(p_objView, p_strHandler, p_objView, EventArgs.Empty);
        }

        internal static bool PumpUntil(Func<bool> p_objProbe, int p_intSeconds = 30)
        {
            return UiPump.Until(p_objProbe, p_intSeconds);
        }

        /// <summary>
        /// Answers the dialogs the window opens: a message box with p_objAnswer, a dialog of a
        /// type in p_dicActions with its action (run once the dialog is shown).
        /// </summary>
        internal sealed class Dialogs : IDisposable
        {
            internal readonly List<string> Texts = new List<string>();
            internal readonly Dictionary<Type, Action<Form>> Actions = new Dictionary<Type, Action<Form>>();
            internal DialogResult Answer = DialogResult.Yes;
            private readonly System.Windows.Forms.Timer m_objTimer = new System.Windows.Forms.Timer { Interval = 200 };
            private readonly HashSet<Form> m_setDone = new HashSet<Form>();

            internal Dialogs()
            {
                m_objTimer.Tick += delegate
                {
                    foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !m_setDone.Contains(f)).ToList())
                    {
                        if (objForm.GetType().Name == "MessageBoxForm")
                        {
                            m_setDone.Add(objForm);
                            Texts.Add((string)objForm.GetType().GetField("msgbox_text", Members).GetValue(objForm));
                            objForm.DialogResult = Answer;
                        }
                        else if (Actions.ContainsKey(objForm.GetType()))
                        {
                            m_setDone.Add(objForm);
                            Form objDialog = objForm;
                            objDialog.BeginInvoke(new Action(() => Actions[objDialog.GetType()](objDialog)));
                        }
                    }
                };
                m_objTimer.Start();
            }

            public void Dispose()
            {
                m_objTimer.Dispose();
            }
        }

        internal static void Set(object p_objForm, string p_strControl, string p_strText)
        {
            ((Control)p_objForm.GetType().GetField(p_strControl, Members).GetValue(p_objForm)).Text = p_strText;
        }

        internal static void Press(object p_objForm, string p_strButton)
        {
            ((Button)p_objForm.GetType().GetField(p_strButton, Members).GetValue(p_objForm)).PerformClick();
        }

        /// <summary>
        /// The window as its Load leaves it after the licence check: the mail list in place and
        /// the category, reader and writer catalogues loaded.
        /// </summary>
        internal static OutlookView OpenBehindLicenceCheck()
        {
            // A fresh start: no case open yet (earlier tests leave theirs in MessageClass).
            MessageClass.i_CurrentCaseID = 0;
            MessageClass.str_CurrentCaseName = null;
            MessageClass.b_IsFirstNode = false;
            UiPump.Install();
            OutlookView objView = new OutlookView();
            // Load holds the licence check and FormClosing ends every process of the examiner's
            // name; neither runs here.
            typeof(Form).GetEvent("Load").RemoveEventHandler(objView, Delegate.CreateDelegate(typeof(EventHandler), objView, "OutlookView_Load"));
            typeof(Form).GetEvent("FormClosing").RemoveEventHandler(objView, Delegate.CreateDelegate(typeof(FormClosingEventHandler), objView, "OutlookView_FormClosing_1"));
            objView.Show();
            MessageClass.m_strCurrentContext = null;
            Click(objView, "exNavigationBar_Click");
            BusinessLogic objBL = Field<BusinessLogic>(objView, "m_objBusinessLogic");
            typeof(OutlookView).GetField("dt_Mails", Members).SetValue(objView, objBL.GetBlankMailsDataTable(null));
            Call(objView, "AddColumnsToMailListDataGridView");
            Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").BindDataTableToDataGridView(Field<System.Data.DataTable>(objView, "dt_Mails"));
            objBL.LoadFileExtensionsAndTheirCategory();
            string strXml = Path.GetDirectoryName(typeof(OutlookView).Assembly.Location) + "\\XML\\";
            objBL.LoadAttachmentCategoryAndIcon(strXml + "AttachmentCategoryIconMapping.xml");
            objBL.LoadSupportedSourceTypesAndIcon(strXml + "ReadersAndTheirIcons.xml");
            objBL.LoadSupportedDestinationTypesAndIcon(strXml + "WritersAndTheirIcons.xml");
            Application.DoEvents();
            return objView;
        }

        [Fact]
        public void NewCaseAndAddFileFillTheTreesAndTheMailList()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "ov" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            string strCase = "Case " + DateTime.Now.Ticks;
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                objDialogs.Actions[typeof(NewCase)] = f => { Set(f, "txtCaseName", strCase); Press(f, "btnAddCase"); };
                Click(objView, "toolStrip_NewCase_Click");
                Assert.True(strCase == MessageClass.str_CurrentCaseName, string.Join("|", objDialogs.Texts) + " db=" + MessageClass.str_DataBasePath);
                Assert.Equal(strCase, MessageClass.str_CaseName);

                AddFile(objView, objDialogs, "MBOX", strSource);
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                Assert.True(PumpUntil(() => !MessageClass.IsScanningGoingOn && trvFolder.Nodes.Count == 1 && trvFolder.Nodes[0].Nodes.Count == 1
                    && trvFolder.Nodes[0].Nodes[0].Nodes.Count == 1 && trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes.Count == 1, 60), string.Join("|", objDialogs.Texts));
                Assert.StartsWith("Inbox.mbox", trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);
                Assert.Equal(strCase, Field<TreeView>(objView, "trv_Contact").Nodes[0].Text);
                Assert.Equal("Inbox.mbox", Field<TreeView>(objView, "trv_Search").Nodes[0].Nodes[0].Text);
                Assert.Equal("Attachments", Field<TreeView>(objView, "treeView_Attachments").Nodes[0].Text);

                // A click on the folder brings its mails into the mail list.
                trvFolder.SelectedNode = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                var objGrid = Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").dataGridView_MailItems;
                Assert.True(PumpUntil(() => objGrid.RowCount > 0));
                Assert.Contains(Convert.ToString(objGrid.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.SUBJECT]), new[] { "First", "Second" });
                // Once the folder's mails are all in, the folder shows their count.
                TreeNode objFolderNode = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                Assert.True(PumpUntil(() => objFolderNode.Text.StartsWith("Inbox.mbox (")), objFolderNode.Text);

                // The folder is read a second time by the click; its rows are let in before the
                // window goes.
                PumpUntil(() => false, 5);

                StopReadersAndDispose(objView);
            }
        }

        [Fact]
        public void ToolbarNewCaseStartsNoCaseWhileOneIsLoaded()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                string strCase = AddMbox(objView, objDialogs);
                int intCaseID = MessageClass.i_CurrentCaseID;
                objDialogs.Actions[typeof(NewCase)] = f => { Set(f, "txtCaseName", strCase + " second"); Press(f, "btnAddCase"); };
                Click(objView, "toolStrip_NewCase_Click");
                PumpUntil(() => false, 2);
                Assert.Equal(intCaseID, MessageClass.i_CurrentCaseID);
                Assert.Equal(strCase, MessageClass.str_CurrentCaseName);
                Assert.Contains(MessageClass.constants.UTIL_PLEASE_CLOSE_EXISTING_CASE, objDialogs.Texts);
                StopReadersAndDispose(objView);
            }
        }

        /// <summary>
        /// What Close Case stops, so no reader or dequeuing thread outlives the test, and the
        /// window's controls disposed: the lists stay subscribed to BusinessLogic's shared events
        /// and, disposed, no longer wait on this thread when a later test raises them.
        /// </summary>
        internal static void StopReadersAndDispose(OutlookView p_objView)
        {
            BusinessLogic objBL = Field<BusinessLogic>(p_objView, "m_objBusinessLogic");
            objBL.StopProcessOfAllReaders();
            objBL.StopIndexingProcess();
            objBL.TerminateDequeuingOfMails();
            foreach (FieldInfo objField in typeof(OutlookView).GetFields(Members).Where(f => typeof(Control).IsAssignableFrom(f.FieldType)))
            {
                Control objControl = (Control)objField.GetValue(p_objView);
                if (objControl != null)
                {
                    objControl.Dispose();
                }
            }
        }
        [Fact]
        public void NavigationBarShowsTheSearchAndContactsPanels()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                SplitContainer objSplit = Field<SplitContainer>(objView, "splitContainer1");
                ExNavigationBarSelect(objView, "exNavigationPanel_Search");
                Assert.IsType<SelriVel.Tools.SearchUI.SearchUserControl>(objSplit.Panel2.Controls.Cast<Control>().Single());
                Assert.Equal("exNavigationPanel_Search", MessageClass.m_strCurrentContext);
                ExNavigationBarSelect(objView, "exNavigationPanel_Contacts");
                Assert.IsType<MailExaminer.UserControls.ContactList>(objSplit.Panel2.Controls.Cast<Control>().Single());
                // The search panel, no longer on the window, is not disposed with it.
                Field<Control>(objView, "m_objSearchControl").Dispose();
            }
        }

        [Fact]
        public void JapaneseRelabelsTheMenus()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                try
                {
                    Click(objView, "jaToolStripMenuItem_Click");
                    Assert.Equal("ファイル", Field<ToolStripMenuItem>(objView, "fileToolStripMenuItem1").Text);
                    Assert.Equal("新規ケース", Field<ToolStripButton>(objView, "toolStripButton_NewCase").Text);
                }
                finally
                {
                    Click(objView, "enUSToolStripMenuItem_Click");
                }
                Assert.Equal("File", Field<ToolStripMenuItem>(objView, "fileToolStripMenuItem1").Text);
            }
        }

        [Fact]
        public void SavedCaseClosesAndOpensAgainFromRecentCases()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                string strCase = AddMbox(objView, objDialogs);
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                // An OLM and Exchange 2003 and 2007 stores are saved into the case too.
                Func<List<string>> objFolders = () => Nodes(trvFolder.Nodes).Select(n => n.Text.Split(new[] { " (" }, StringSplitOptions.None)[0]).ToList();
                string strOlm = Path.Combine(Path.GetTempPath(), "ov" + Path.GetRandomFileName() + ".olm");
                File.WriteAllBytes(strOlm, Readers.OlmReaderTests.Olm());
                foreach (string strFile in new[] { strOlm, Readers.EdbReaderTests.BuildStore(), Readers.EdbReaderTests.BuildStore(8192, "priv2.edb") })
                {
                    AddFile(objView, objDialogs, strFile.EndsWith(".olm") ? "OLM" : "Exchange EDB", strFile);
                    // The file's folders are in once its last one, address book or Contacts, is.
                    Assert.True(PumpUntil(() => !MessageClass.IsScanningGoingOn && Nodes(trvFolder.Nodes).Any(n => n.Text == Path.GetFileName(strFile)
                        && Nodes(n.Nodes).Any(c => c.Text == (strFile.EndsWith(".olm") ? "address book" : "Contacts"))), 60));
                }
                List<string> lstFolders = objFolders();

                SaveCloseAndReopen(objView, objDialogs, strCase);
                PumpUntil(() => !MessageClass.IsDeserializationInProgress && objFolders().SequenceEqual(lstFolders), 60);
                Assert.Equal(lstFolders, objFolders());
                Assert.Equal(strCase, trvFolder.Nodes[0].Text);
                // Each Inbox of the OLM and the stores, read by its restored reader, lists its mail.
                var objGrid = Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").dataGridView_MailItems;
                foreach (TreeNode objInbox in Nodes(trvFolder.Nodes).Where(n => n.Text.StartsWith("Inbox") && !n.Text.StartsWith("Inbox.mbox")).ToList())
                {
                    trvFolder.SelectedNode = objInbox;
                    Assert.True(PumpUntil(() => objInbox.Text == "Inbox (1)" && objGrid.RowCount == 1
                        && Convert.ToString(objGrid.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.SUBJECT]) == "First"), objInbox.FullPath + " " + objInbox.Text);
                }
                PumpUntil(() => false, 3);
                Field<BusinessLogic>(objView, "m_objBusinessLogic").TerminateDequeuingOfMails();
            }
        }

        [Fact]
        public void CheckedFolderExportsToHtmlWithTheReport()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                AddMbox(objView, objDialogs);
                // A folder is checked once its mails are counted, i.e. after a click has read it.
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                TreeNode objFolderNode = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                trvFolder.SelectedNode = objFolderNode;
                PumpUntil(() => objFolderNode.Text.StartsWith("Inbox.mbox (") && !objFolderNode.Text.Contains("Processing"));
                Assert.Equal("Inbox.mbox (2)", objFolderNode.Text);
                objFolderNode.Checked = true;
                string strDest = Path.Combine(Path.GetTempPath(), "ex" + Path.GetRandomFileName());
                Directory.CreateDirectory(strDest);
                objDialogs.Actions[typeof(ExportOptions)] = f =>
                {
                    foreach (ListViewItem objItem in ((ListView)typeof(ExportOptions).GetField("listView_ExportOptions", Members).GetValue(f)).Items)
                    {
                        objItem.Selected = objItem.Text.Trim() == "HTML";
                    }
                    Set(f, "textBox_Dest", strDest);
                    ((ExportOptions)f).m_strDestPath = strDest;
                    Press(f, "button_OK");
                };
                string strCounts = null;
                objDialogs.Actions[typeof(ExportReport)] = f => { strCounts = ((ExportReport)f).label_Counts.Text; f.Close(); };
                Click(objView, "toolStripBtn_Export_Click");
                Assert.True(PumpUntil(() => strCounts != null, 60), string.Join("|", objDialogs.Texts));
                Assert.Contains("Exported : 2", strCounts);
                Assert.Equal(2, Directory.GetFiles(strDest, "*.htm*", SearchOption.AllDirectories).Length);
                Field<BusinessLogic>(objView, "m_objBusinessLogic").TerminateDequeuingOfMails();
            }
        }

        [Fact]
        public void MailboxNodeShowsItsFileOnceItsFolderIsCounted()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                AddMbox(objView, objDialogs);
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                TreeNode objFolderNode = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                trvFolder.SelectedNode = objFolderNode;
                Assert.True(PumpUntil(() => objFolderNode.Text.StartsWith("Inbox.mbox (") && !objFolderNode.Text.Contains("Processing")));
                Label lblFile = Field<Label>(objView, "lblSelectedFileName");
                // The case node shows no file; its folder's mailbox, its count raised, shows the file again.
                trvFolder.SelectedNode = trvFolder.Nodes[0];
                Assert.True(PumpUntil(() => lblFile.Text == ""));
                trvFolder.SelectedNode = objFolderNode.Parent;
                Assert.True(PumpUntil(() => lblFile.Text == "Inbox.mbox", 10), objFolderNode.Parent.Text);
                PumpUntil(() => false, 3);
                StopReadersAndDispose(objView);
            }
        }

        [Fact]
        public void CaseNodeChosenRightAfterAFolderListsNoMails()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                AddMbox(objView, objDialogs);
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                // the folder, then the case node before the folder's click is done
                trvFolder.SelectedNode = trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                trvFolder.SelectedNode = trvFolder.Nodes[0];
                PumpUntil(() => false, 5);
                Assert.Equal("", Field<Label>(objView, "lblSelectedFileName").Text);
                Assert.Equal(0, Field<MailExaminer.UserControls.MailsList>(objView, "m_objMailsList").dataGridView_MailItems.RowCount);
                StopReadersAndDispose(objView);
            }
        }

        [Fact]
        public void AttachmentsTreeClickLeavesNoLoadingCircle()
        {
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                AddMbox(objView, objDialogs);
                ExNavigationBarSelect(objView, "exNavigationPanel_Attachments");
                TreeView objTree = Field<TreeView>(objView, "treeView_Attachments");
                Control objCircle = Field<Control>(objView, "mgr_loadingCircle");
                // The top node lists every attachment, a file's node the file's own.
                foreach (TreeNode objNode in new[] { objTree.Nodes[0], objTree.Nodes[0].Nodes[0] })
                {
                    objTree.SelectedNode = objNode;
                    PumpUntil(() => false, 3);
                    Assert.False(objCircle.Visible, objNode.Text);
                }
                StopReadersAndDispose(objView);
            }
        }

        [Fact]
        public void MailSettingsAreSavedAndReadBack()
        {
            // The handler keeps the settings in the configuration file of the running program
            // (Application.ExecutablePath), in a test the runner's: it is put back afterwards.
            string strConfig = Application.ExecutablePath + ".config";
            string strKept = File.ReadAllText(strConfig);
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            try
            {
                string strServer = "smtp" + DateTime.Now.Ticks + ".test";
                objDialogs.Actions[typeof(MailSettings)] = f =>
                {
                    Set(f, "textBox_SmtpServer", strServer);
                    Set(f, "textBox_SenderEmailAddress", "examiner@example.com");
                    Set(f, "textBox_Password", "secret");
                    Set(f, "textBox_Port", "2525");
                    Press(f, "button_Save");
                };
                Click(objView, "mailSettingsToolStripMenuItem_Click");
                Assert.Contains(MessageClass.constants.UTIL_MSG_MAIL_SETTING_SUCCSSFULLY, objDialogs.Texts);

                // The next opening of the dialog shows what the configuration file holds.
                MessageClass.MailSetting.SMTPServer = null;
                MessageClass.MailSetting.Port = null;
                string strShown = null;
                objDialogs.Actions[typeof(MailSettings)] = f =>
                {
                    strShown = ((Control)typeof(MailSettings).GetField("textBox_SmtpServer", Members).GetValue(f)).Text + ":"
                        + ((Control)typeof(MailSettings).GetField("textBox_Port", Members).GetValue(f)).Text;
                    Press(f, "button_Cancel");
                };
                Click(objView, "mailSettingsToolStripMenuItem_Click");
                Assert.Equal(strServer + ":2525", strShown);
                Assert.DoesNotContain(strServer, File.ReadAllText(strConfig));
            }
            finally
            {
                File.WriteAllText(strConfig, strKept);
            }
        }

        [Fact]
        public void ChangedFontIsApplied()
        {
            Type typDialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                objDialogs.Actions[typDialogForm] = f =>
                {
                    FontDialog objDialog = (FontDialog)typDialogForm.GetFields(Members).Single(i => i.FieldType == typeof(CommonDialog)).GetValue(f);
                    objDialog.Font = new Font(FontFamily.GenericSerif, 12);
                    ((Button)typeof(FontDialog).GetField("okButton", Members).GetValue(objDialog)).PerformClick();
                };
                try
                {
                    Click(objView, "changeFontToolStripMenuItem_Click");
                    Assert.Contains(MessageClass.constants.UTIL_MSG_FONT_APPLIED_SUCCESSFULLY, objDialogs.Texts);
                    Assert.Equal(12, Field<TreeView>(objView, "trvFolder").Font.Size);
                }
                finally
                {
                    Click(objView, "applyDefaultToolStripMenuItem_Click");
                }
            }
        }

        /// <summary>
        /// New Case and Add File of a two-mail mbox, through the window's dialogs; returns the case name.
        /// </summary>
        internal static string AddMbox(OutlookView p_objView, Dialogs p_objDialogs)
        {
            string strDir = Path.Combine(Path.GetTempPath(), "ov" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            string strSource = Path.Combine(strDir, "Inbox.mbox");
            File.WriteAllText(strSource, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            string strCase = "Case " + DateTime.Now.Ticks;
            p_objDialogs.Actions[typeof(NewCase)] = f => { Set(f, "txtCaseName", strCase); Press(f, "btnAddCase"); };
            Click(p_objView, "toolStrip_NewCase_Click");
            AddFile(p_objView, p_objDialogs, "MBOX", strSource);
            TreeView trvFolder = Field<TreeView>(p_objView, "trvFolder");
            Assert.True(PumpUntil(() => !MessageClass.IsScanningGoingOn && trvFolder.Nodes.Count == 1 && trvFolder.Nodes[0].Nodes.Count == 1
                && trvFolder.Nodes[0].Nodes[0].Nodes.Count == 1 && trvFolder.Nodes[0].Nodes[0].Nodes[0].Nodes.Count == 1, 60));
            return strCase;
        }

        /// <summary>
        /// Add File of p_strSource as a file of type p_strType, Quick scan, through the window's dialog.
        /// </summary>
        internal static void AddFile(OutlookView p_objView, Dialogs p_objDialogs, string p_strType, string p_strSource)
        {
            p_objDialogs.Actions[typeof(AddFile)] = f =>
            {
                ListView objTypes = (ListView)typeof(AddFile).GetField("listView_SupportedTypes", Members).GetValue(f);
                foreach (ListViewItem objItem in objTypes.Items)
                {
                    objItem.Selected = objItem.Text.StartsWith(p_strType);
                }
                Set(f, "txtSelectedFilePath", p_strSource);
                ((RadioButton)typeof(AddFile).GetField("radioButton_Quick", Members).GetValue(f)).Checked = true;
                Press(f, "btnAddFile");
            };
            Click(p_objView, "toolStripButton_AddFile_Click");
        }

        /// <summary>
        /// Save Case, Close Case, and the case opened again from Recent Cases, through the window's handlers.
        /// </summary>
        internal static void SaveCloseAndReopen(OutlookView p_objView, Dialogs p_objDialogs, string p_strCase)
        {
            Click(p_objView, "toolStripButton_SaveCase_Click");
            Assert.Contains(MessageClass.constants.UTIL_MSG_CASE_SAVED_SUCCESSFULLY, p_objDialogs.Texts);
            Click(p_objView, "toolStripButton_CloseCase_Click");
            Assert.True(PumpUntil(() => Field<TreeView>(p_objView, "trvFolder").Nodes.Count == 0));

            p_objDialogs.Actions[typeof(RecentCases)] = f =>
            {
                DataGridView objCases = f.Controls.OfType<DataGridView>().Single();
                objCases.CurrentCell = objCases.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells[0].Value) == p_strCase).Cells[0];
                ((RecentCases)f).OpenSelectedCase();
            };
            Click(p_objView, "toolStripLabel_OpenCase_Click");
        }

        /// <summary>
        /// A tree's nodes, depth first.
        /// </summary>
        internal static IEnumerable<TreeNode> Nodes(TreeNodeCollection p_objNodes)
        {
            return p_objNodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        /// <summary>
        /// A click on a panel's caption in the navigation bar.
        /// </summary>
        internal static void ExNavigationBarSelect(OutlookView p_objView, string p_strPanel)
        {
            CG.Controls.NavigationBar.ExNavigationBar objBar = Field<CG.Controls.NavigationBar.ExNavigationBar>(p_objView, "exNavigationBar");
            objBar.SelectedPanel = objBar.Controls.OfType<CG.Controls.NavigationBar.ExNavigationPanel>().Single(p => p.Name == p_strPanel);
            Click(p_objView, "exNavigationBar_Click");
            Application.DoEvents();
        }

        [Fact]
        public void PstJournalEntriesReachTheJournalPanel()
        {
            string strSource = Path.Combine(Path.GetTempPath(), "ov" + Path.GetRandomFileName() + ".pst");
            File.WriteAllBytes(strSource, Readers.PstBuilder.Sample(true, 0, true));
            using (Dialogs objDialogs = new Dialogs())
            using (OutlookView objView = OpenBehindLicenceCheck())
            {
                objDialogs.Actions[typeof(NewCase)] = f => { Set(f, "txtCaseName", "Case " + DateTime.Now.Ticks); Press(f, "btnAddCase"); };
                Click(objView, "toolStrip_NewCase_Click");
                AddFile(objView, objDialogs, "PST", strSource);
                // A click on Inbox lists its mails (and hands on what the scan queued), a click on Journal reads its entries.
                TreeView trvFolder = Field<TreeView>(objView, "trvFolder");
                TreeNode objJournal = null;
                Assert.True(PumpUntil(() => (objJournal = Nodes(trvFolder.Nodes).FirstOrDefault(n => n.Text.StartsWith("Journal"))) != null, 60), string.Join("|", objDialogs.Texts));
                TreeNode objInbox = Nodes(trvFolder.Nodes).Single(n => n.Text.StartsWith("Inbox"));
                trvFolder.SelectedNode = objInbox;
                Assert.True(PumpUntil(() => objInbox.Text.StartsWith("Inbox (") && !objInbox.Text.Contains("Processing")), objInbox.Text);
                trvFolder.SelectedNode = objJournal;
                ExNavigationBarSelect(objView, "exNavigationPanel_Journal");
                Control objPanel = Field<SplitContainer>(objView, "splitContainer1").Panel2.Controls.Cast<Control>().Single();
                DataGridView objGrid = (DataGridView)objPanel.Controls.Find("sysDataGridViewJournals", true).Single();
                Assert.True(PumpUntil(() => objGrid.RowCount == 2, 60), string.Join("|", objDialogs.Texts));
                Assert.Equal(new[] { "Call", "Visit" }, objGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Subject"].Value).OrderBy(t => t));
                // Each entry's dates stand under their own headers: End is one (Call) or two (Visit) hours after Start.
                foreach (DataGridViewRow objRow in objGrid.Rows)
                {
                    TimeSpan tsLength = (DateTime)objRow.Cells["End"].Value - (DateTime)objRow.Cells["Start"].Value;
                    Assert.Equal((string)objRow.Cells["Subject"].Value == "Call" ? 1 : 2, tsLength.TotalHours);
                }
                // The Journal folder's own reading is let in before the window goes.
                PumpUntil(() => false, 3);
                // The mail list, off the window while the Journal panel shows, is disposed too.
                StopReadersAndDispose(objView);
            }
        }
    }
}