using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.Forms;
using MailExaminer.UserControls;
using Security.Tests.Examiner;
using Security.Tests.Forms;
using Security.Tests.Lists;
using Xunit;

namespace Security.Tests.Reviewer
{
    /// <summary>
    /// Reviewer's window on a review file the examiner wrote (send for review), lying beside the
    /// program, used through its toolbar.
    /// </summary>
    public class ReviewerTests
    {
        private static T Field<T>(object p_objOwner, string p_strName)
        {
            return (T)p_objOwner.GetType().GetField(p_strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_objOwner);
        }

        /// <summary>
        /// The examiner's case with mail "Second" and note.txt in evidence, sent for review by
        /// examiner@example.com to a shared folder; its review file is put beside Reviewer's program.
        /// </summary>
        private static string SendForReview(out BusinessLogicTests.ScannedCase p_objCase)
        {
            p_objCase = BusinessLogicTests.NewScannedCase();
            BusinessLogicTests.AddEvidence(p_objCase);
            string strShare = Directory.CreateDirectory(Path.Combine(p_objCase.Dir, "share")).FullName;
            using (SmtpSink objSink = new SmtpSink())
            using (SendReviewAnswers objAnswers = new SendReviewAnswers { Location = strShare })
            {
                BusinessLogicTests.SetMailSettings(objSink);
                p_objCase.BL.SendForReview("Via shared location", null);
            }
            // the review file and the evidence's mails and attachments, uploaded beside it
            string strUploaded = Directory.GetDirectories(strShare).Single();
            string strReviewFile = Path.Combine(Path.GetDirectoryName(typeof(global::Reviewer.FrmMain).Assembly.Location), "Case_Review.rew");
            File.Copy(Directory.GetFiles(strUploaded, "*.rew").Single(), strReviewFile, true);
            foreach (string strMap in new[] { MessageClass.str_MailMapFileName, MessageClass.str_AttachmentMapFileName })
            {
                File.Copy(Path.Combine(strUploaded, strMap), Path.Combine(Path.GetDirectoryName(strReviewFile), strMap), true);
            }
            return strReviewFile;
        }

        private static global::Reviewer.FrmMain OpenReviewer()
        {
            // a new Reviewer process starts with no mail preview in progress (the flag is static)
            MessageClass.MailPreviewInProgress = false;
            UiPump.Install();
            global::Reviewer.FrmMain objReviewer = new global::Reviewer.FrmMain();
            objReviewer.Show();
            Application.DoEvents();
            return objReviewer;
        }

        [Fact]
        public void SavedCommentOfTheReviewerReachesTheExaminer()
        {
            BusinessLogicTests.ScannedCase objCase;
            string strReviewFile = SendForReview(out objCase);
            try
            {
                using (MessageBoxes objBoxes = new MessageBoxes(DialogResult.Yes))
                using (global::Reviewer.FrmMain objReviewer = OpenReviewer())
                {
                    Assert.Equal("Mail count # 1", Field<Label>(objReviewer, "label_MailCnt").Text);
                    Assert.Equal("Attachment count # 1", Field<Label>(objReviewer, "label_AttachmentCnt").Text);

                    // The reviewer sees the mail in its preview, comments it and saves
                    MailsList objMails = Field<MailsList>(objReviewer, "m_objMailsList");
                    Assert.True(ListsTests.PumpUntil(() => !MessageClass.MailPreviewInProgress));
                    objMails.CallDataGridViewCellClickFor1stRow();
                    Assert.True(ListsTests.PumpUntil(() => !MessageClass.MailPreviewInProgress));
                    Assert.Contains("Second", ListsTests.AllControls(objMails).Single(c => c.Name == "txtMessageHeader").Text);
                    Assert.Contains("See the note", ListsTests.AllControls(objMails).Single(c => c.Name == "txtMessage").Text);
                    AttachmentsList objAttachments = Field<AttachmentsList>(objReviewer, "m_objAttachmentList");
                    objAttachments.dataGridView_AttachmentsItems.Rows[0].Selected = true;
                    objAttachments.CallDataGridViewCellClickFor1stRow();
                    Assert.True(ListsTests.PumpUntil(() => ListsTests.AllControls(objAttachments).Single(c => c.Name == "txtHex").Text.Contains("note text")));
                    objMails.AddCommentsTab();
                    Control[] arrControls = ListsTests.AllControls(objMails).ToArray();
                    arrControls.OfType<GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl>().Single().SelectCommentsView();
                    Application.DoEvents();
                    arrControls.Single(c => c.Name == "txtComments").Text = "not relevant";
                    ((Button)arrControls.Single(c => c is Button && c.Text == "Submit")).PerformClick();
                    Field<ToolStripButton>(objReviewer, "toolStripButton_Save").PerformClick();
                    Assert.True(ListsTests.PumpUntil(() => objBoxes.Texts.Contains("Changes saved successfully.")));
                }

                // The examiner imports the review file, as OutlookView.ImportReview does
                string strMessage;
                Assert.True(objCase.BL.DeserializeReviewFile(strReviewFile, out strMessage));
                Assert.True(objCase.BL.UpdateEvidenceDTWithReviewedDT());
                DataRow drMail = objCase.BL.GetEvidenceListDataTable().Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'").Single();
                Assert.Equal("not relevant", drMail[MessageClass.constants.MailsDTCols.COMMENTS]);
            }
            finally
            {
                File.Delete(strReviewFile);
            }
        }

        [Fact]
        public void ClosingTheReviewMailsTheExaminerThroughSmtp()
        {
            BusinessLogicTests.ScannedCase objCase;
            string strReviewFile = SendForReview(out objCase);
            try
            {
                using (MessageBoxes objBoxes = new MessageBoxes(DialogResult.Yes))
                using (global::Reviewer.FrmMain objReviewer = OpenReviewer())
                using (SmtpSink objSink = new SmtpSink())
                {
                    BusinessLogicTests.SetMailSettings(objSink);
                    Field<ToolStripButton>(objReviewer, "toolStripButton_CloseReview").PerformClick();
                    string strMail = objSink.Message();
                    Assert.Contains("To: examiner@example.com", strMail);
                    Assert.Contains("Review closed", strMail);
                    Assert.False(Field<ToolStripButton>(objReviewer, "toolStripButton_Save").Enabled);
                }
            }
            finally
            {
                File.Delete(strReviewFile);
            }
        }

        [Fact]
        public void ClosingTheReviewIsNotReportedDoneWhenItsMailCannotGo()
        {
            BusinessLogicTests.ScannedCase objCase;
            string strReviewFile = SendForReview(out objCase);
            try
            {
                using (MessageBoxes objBoxes = new MessageBoxes(DialogResult.Yes))
                using (global::Reviewer.FrmMain objReviewer = OpenReviewer())
                {
                    // the mail settings name a server that no longer listens
                    using (SmtpSink objSink = new SmtpSink())
                    {
                        BusinessLogicTests.SetMailSettings(objSink);
                    }
                    Field<ToolStripButton>(objReviewer, "toolStripButton_CloseReview").PerformClick();
                    Assert.DoesNotContain("Review closed successfully.", objBoxes.Texts);
                    Assert.True(Field<ToolStripButton>(objReviewer, "toolStripButton_CloseReview").Enabled);
                }
            }
            finally
            {
                File.Delete(strReviewFile);
            }
        }

        [Fact]
        public void MailSettingsOfTheReviewerAreKeptEncryptedAndReadBack()
        {
            // The handler keeps the settings in the configuration file of the running program
            // (Application.ExecutablePath), in a test the runner's: it is put back afterwards.
            string strConfig = Application.ExecutablePath + ".config";
            string strKept = File.ReadAllText(strConfig);
            BusinessLogicTests.ScannedCase objCase;
            string strReviewFile = SendForReview(out objCase);
            try
            {
                using (OutlookViewTests.Dialogs objDialogs = new OutlookViewTests.Dialogs())
                using (global::Reviewer.FrmMain objReviewer = OpenReviewer())
                {
                    string strPassword = "pw" + System.DateTime.Now.Ticks;
                    objDialogs.Actions[typeof(MailSettings)] = f =>
                    {
                        OutlookViewTests.Set(f, "textBox_SmtpServer", "127.0.0.1");
                        OutlookViewTests.Set(f, "textBox_SenderEmailAddress", "reviewer@example.com");
                        OutlookViewTests.Set(f, "textBox_Password", strPassword);
                        OutlookViewTests.Set(f, "textBox_Port", "2525");
                        OutlookViewTests.Press(f, "button_Save");
                    };
                    OutlookViewTests.Call(objReviewer, "mailSettingsToolStripMenuItem1_Click", objReviewer, System.EventArgs.Empty);
                    Assert.Contains("Mail settings added successfully.", objDialogs.Texts);
                    Assert.DoesNotContain(strPassword, File.ReadAllText(strConfig));

                    // The next opening of the dialog shows the password the configuration file holds.
                    MessageClass.MailSetting.Password = null;
                    string strShown = null;
                    objDialogs.Actions[typeof(MailSettings)] = f =>
                    {
                        strShown = Field<Control>(f, "textBox_Password").Text;
                        OutlookViewTests.Press(f, "button_Cancel");
                    };
                    OutlookViewTests.Call(objReviewer, "mailSettingsToolStripMenuItem1_Click", objReviewer, System.EventArgs.Empty);
                    Assert.Equal(strPassword, strShown);
                }
            }
            finally
            {
                File.Delete(strReviewFile);
                File.WriteAllText(strConfig, strKept);
            }
        }

        [Fact]
        public void ClosingTheReviewWithoutMailSettingsIsRefused()
        {
            BusinessLogicTests.ScannedCase objCase;
            string strReviewFile = SendForReview(out objCase);
            try
            {
                using (MessageBoxes objBoxes = new MessageBoxes(DialogResult.Yes))
                using (global::Reviewer.FrmMain objReviewer = OpenReviewer())
                {
                    MessageClass.MailSetting.SMTPServer = null;
                    Field<ToolStripButton>(objReviewer, "toolStripButton_CloseReview").PerformClick();
                    Assert.True(ListsTests.PumpUntil(() => objBoxes.Texts.Contains("Please enter mail settings before proceeding to close the review.")));
                    Assert.True(Field<ToolStripButton>(objReviewer, "toolStripButton_CloseReview").Enabled);
                }
            }
            finally
            {
                File.Delete(strReviewFile);
            }
        }
    }
}
