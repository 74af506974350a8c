using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using MailExaminer.Classes;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Security.Tests.Examiner
{
    /// <summary>
    /// The examiner's jobs through BusinessLogic, called the way its forms and lists call it:
    /// case, scan, evidence, export, save/open, review.
    /// </summary>
    [Collection("Examiner")]
    public class BusinessLogicTests
    {
        /// <summary>A case with one scanned mbox (two mails, the second with note.txt).</summary>
        internal class ScannedCase
        {
            internal BusinessLogic BL;
            internal string Dir, Source;
            internal Folder Folder;
            internal BusinessLogic.NodeDetails FolderNode;
            internal DataTable Mails;
        }

        internal static ScannedCase NewScannedCase()
        {
            ScannedCase objCase = new ScannedCase();
            objCase.Dir = Path.Combine(Path.GetTempPath(), "ex" + Path.GetRandomFileName());
            Directory.CreateDirectory(objCase.Dir);
            MessageClass.str_AppDestinationPath = objCase.Dir;
            MessageClass.str_AppDestinationPathWithoutCase = objCase.Dir;
            MessageClass.str_DataBasePath = objCase.Dir + "\\" + MessageClass.str_DataBaseName;
            MessageClass.i_CurrentCaseID = 0;
            // the evidence tabs, as EvidenceList names them
            MessageClass.constants.EvidenceListConstants.MailTabName = "Mails";
            MessageClass.constants.EvidenceListConstants.AttachmentTabName = "Attachments";
            MessageClass.constants.EvidenceListConstants.ContactsTabName = "Contacts";
            objCase.BL = new BusinessLogic();
            Assert.True(objCase.BL.ConnectToMasterDB(MessageClass.str_DataBasePath));

            // New case, as NewCase.GetCaseDetails fills it
            DataTable dtCase = CaseTabInfo.getTableWithCaseCols();
            DataRow drCase = dtCase.NewRow();
            drCase["CaseID"] = 0;
            drCase["CaseName"] = "Case " + Path.GetFileName(objCase.Dir);
            drCase["CaseCreationDate"] = DateTime.Now;
            drCase["LastModifiedDate"] = DateTime.Now;
            drCase["CaseStatus"] = "Open";
            dtCase.Rows.Add(drCase);
            Assert.True(objCase.BL.addCaseDetails(dtCase));
            Assert.True(MessageClass.i_CurrentCaseID > 0);

            // Add file, as AddFile does
            objCase.Source = Path.Combine(objCase.Dir, "Inbox.mbox");
            File.WriteAllText(objCase.Source, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
            MessageClass.str_SelectedFilePath = objCase.Source;
            MessageClass.str_SelectedFileType = "MBOX";
            DataTable dtSource = SourceFilesInfo.getTableWithSourceFilesCols();
            DataRow drSource = dtSource.NewRow();
            drSource["CaseID"] = MessageClass.i_CurrentCaseID;
            drSource["SrcFileID"] = 0;
            drSource["ReaderName"] = "MBOX";
            drSource["SrcIsInUse"] = "0";
            drSource["SrcFileName"] = objCase.Source;
            dtSource.Rows.Add(drSource);
            Assert.True(objCase.BL.addSourceFileDetails(dtSource));

            // Reader and scan, as OutlookView.toolStrip_AddFile_Click and its scan worker do
            string strCategory, strClassName;
            bool blStatus;
            string strDll = objCase.BL.GetDllNameAndCategoryAndClassNameForReaderFromXmlFile(out strCategory, out strClassName, out blStatus);
            CreateParam objCreateParam = new CreateParam();
            objCreateParam.m_strSourcePath = objCase.Source;
            objCreateParam.m_strDestinationPath = objCase.Dir;
            Assert.NotNull(objCase.BL.CreateInstance(objCase.Source, MessageClass.str_DynamicDllsPath + "\\" + strDll, MessageClass.str_ReaderXmlFilePath,
                strClassName, new object[] { objCreateParam, "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" }));

            List<Folder> lstFolders = new List<Folder>();
            List<Mailbox> lstMailboxes = new List<Mailbox>();
            objCase.BL.MailboxFound += o => { lock (lstMailboxes) lstMailboxes.Add((Mailbox)o); };
            objCase.BL.FolderFound += o => { lock (lstFolders) lstFolders.Add((Folder)o); };
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            objCheck.bCkhContact = true;
            bool blScanned = false;
            Thread objScan = new Thread(() => blScanned = objCase.BL.Scan("MBOX", objCase.Source, new ScanParams(TORTEZA.MailExaminerCommon.ScanType.Smart, 1, Mode.Tree, objCheck, null)));
            objScan.Start();
            Assert.True(objScan.Join(30000));
            Assert.True(blScanned);
            Assert.Equal("Inbox.mbox", lstMailboxes.Single().m_strMailboxName);
            objCase.Folder = lstFolders.Single();

            // Folder click, as OutlookView.8 does: the mails come through the folder cache
            objCase.FolderNode = new BusinessLogic.NodeDetails();
            objCase.FolderNode.Tag = objCase.Folder;
            objCase.FolderNode.FilePath = objCase.Source;
            MessageClass.str_SelectedTreeNodeFolderID = objCase.Folder.m_objFolderID.m_strFolderID;
            MessageClass.str_SelectedTreeNodeUniqueFolderID = objCase.Folder.m_objFolderID.GetUniqueFolderID();
            ManualResetEvent objFolderDone = new ManualResetEvent(false);
            objCase.BL.FolderScanningCompletedEvent += f => objFolderDone.Set();
            objCase.BL.GetAllMailsOfSelectedFolder(objCase.FolderNode, null);
            Assert.True(objFolderDone.WaitOne(30000));
            // the rows of the folder cache, once no more come in: the mails the scan reported are
            // dequeued together with the folder's own, and each is listed once
            int intLastCount = -1;
            objCase.Mails = WaitFor(() =>
            {
                try
                {
                    bool blFound;
                    DataTable dt = objCase.BL.GetAllMailsOfSelectedFolderFromCache(objCase.FolderNode, out blFound);
                    int intCount = dt == null ? -1 : dt.Rows.Count;
                    bool blStable = intCount == intLastCount;
                    intLastCount = intCount;
                    return blStable && dt.Select("Subject='First'").Length > 0 && dt.Select("Subject='Second'").Length > 0 ? dt : null;
                }
                catch (Exception)
                {
                    return null;
                }
            });
            return objCase;
        }

        internal static T WaitFor<T>(Func<T> p_objProbe, int p_intSeconds = 30) where T : class
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(p_intSeconds);
            T objResult;
            while ((objResult = p_objProbe()) == null && DateTime.Now < dtEnd)
            {
                Thread.Sleep(250);
            }
            Assert.NotNull(objResult);
            return objResult;
        }

        internal static DataRow MailRow(ScannedCase p_objCase, string p_strSubject)
        {
            return p_objCase.Mails.Rows.Cast<DataRow>().First(r => (string)r[MessageClass.constants.MailsDTCols.SUBJECT] == p_strSubject);
        }

        [Fact]
        public void FurtherFilesScanOnTheSameWorkerThread()
        {
            ScannedCase objCase = NewScannedCase();
            string strCategory, strClassName;
            bool blStatus;
            string strDll = objCase.BL.GetDllNameAndCategoryAndClassNameForReaderFromXmlFile(out strCategory, out strClassName, out blStatus);
            string[] arrFiles = { Path.Combine(objCase.Dir, "Sent.mbox"), Path.Combine(objCase.Dir, "Old.mbox") };
            foreach (string strFile in arrFiles)
            {
                File.WriteAllText(strFile, Readers.MboxReaderTests.Mbox, Encoding.ASCII);
                CreateParam objCreateParam = new CreateParam();
                objCreateParam.m_strSourcePath = strFile;
                objCreateParam.m_strDestinationPath = objCase.Dir;
                Assert.NotNull(objCase.BL.CreateInstance(strFile, MessageClass.str_DynamicDllsPath + "\\" + strDll, MessageClass.str_ReaderXmlFilePath,
                    strClassName, new object[] { objCreateParam, "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" }));
            }
            CheckItemType objCheck = new CheckItemType();
            objCheck.bCkhMail = true;
            // the scan worker of the form runs on pool threads, so one thread scans several files
            bool[] arrScanned = new bool[2];
            Thread objScan = new Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    arrScanned[i] = objCase.BL.Scan("MBOX", arrFiles[i], new ScanParams(TORTEZA.MailExaminerCommon.ScanType.Smart, 1, Mode.Tree, objCheck, null));
                }
            });
            objScan.Start();
            Assert.True(objScan.Join(30000));
            Assert.True(arrScanned[0] && arrScanned[1]);
        }

        /// <summary>The grid rows of a table, as the mails and attachments lists hand them on.</summary>
        private static ArrayList GridRows(DataTable p_dt, Func<DataRow, bool> p_objWhich)
        {
            System.Windows.Forms.DataGridView objGrid = new System.Windows.Forms.DataGridView();
            objGrid.BindingContext = new System.Windows.Forms.BindingContext();
            objGrid.DataSource = p_dt;
            return new ArrayList(objGrid.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
                .Where(r => r.DataBoundItem != null && p_objWhich(((DataRowView)r.DataBoundItem).Row)).ToList());
        }

        /// <summary>Adds mail "Second" and its attachment note.txt to the evidence list.</summary>
        internal static void AddEvidence(ScannedCase p_objCase)
        {
            string strSecond = (string)MailRow(p_objCase, "Second")[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID];
            Assert.Equal(0, p_objCase.BL.AddDataToEvidenceList(GridRows(p_objCase.Mails, r => (string)r[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID] == strSecond).GetRange(0, 1), MessageClass.EvidenceType.Mails));
            DataTable dtAttachments = WaitFor(() =>
            {
                DataTable dt = p_objCase.BL.GetAllAttachmentsFromFile(p_objCase.Source);
                return dt != null && dt.Rows.Count > 0 ? dt : null;
            });
            Assert.Equal(0, p_objCase.BL.AddDataToEvidenceList(GridRows(dtAttachments, r => true).GetRange(0, 1), MessageClass.EvidenceType.Attachment));
        }

        [Fact]
        public void CaseWithAnMboxScansItsMailboxFolderAndMails()
        {
            ScannedCase objCase = NewScannedCase();

            DataSet dsSources = objCase.BL.getAllSourceFilesForCurrentCase(MessageClass.str_DataBasePath, MessageClass.i_CurrentCaseID);
            Assert.Equal(objCase.Source, dsSources.Tables[0].Rows.Cast<DataRow>().Single()["SrcFileName"]);
            Assert.Equal("Inbox.mbox", objCase.Folder.m_strFolderName);
            Assert.Equal(2, objCase.Mails.Rows.Count);
            Assert.Equal("alice@example.com", MailRow(objCase, "First")[MessageClass.constants.MailsDTCols.FROM]);
            Assert.Equal("Second", MailRow(objCase, "Second")[MessageClass.constants.MailsDTCols.SUBJECT]);
        }
    
        [Fact]
        public void MailAndAttachmentAddedToTheEvidenceListAreReadBack()
        {
            ScannedCase objCase = NewScannedCase();
            AddEvidence(objCase);

            DataTable dtEvidence = objCase.BL.GetEvidenceListDataTable();
            DataRow drMail = dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'").Single();
            DataRow drAttachment = dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='attachment'").Single();
            Assert.Equal("Second", drMail[MessageClass.constants.MailsDTCols.SUBJECT]);
            Assert.Equal("note.txt", drAttachment[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME]);
            string strReaderID = objCase.BL.GetReaderGUID(objCase.Source);
            Assert.Equal(1, objCase.BL.GetTotalEvidencesCountForReaderID(strReaderID, objCase.BL.GetEvidenceTreeNodeTextWithoutCount(MessageClass.constants.EvidenceListConstants.MailTabName + " (1)")));

            // the same mail again counts as a duplicate and is not added twice
            Assert.Equal(1, objCase.BL.AddDataToEvidenceList(GridRows(objCase.Mails, r => (string)r[MessageClass.constants.MailsDTCols.SUBJECT] == "Second").GetRange(0, 1), MessageClass.EvidenceType.Mails));
            Assert.Single(dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'"));
        }

        [Fact]
        public void AttachmentCategoryWithNoExtensionsListsEveryAttachmentAfterAFilteredOne()
        {
            ScannedCase objCase = NewScannedCase();
            WaitFor(() =>
            {
                DataTable dt = objCase.BL.GetAllAttachmentsFromFile(objCase.Source);
                return dt != null && dt.Rows.Count > 0 ? dt : null;
            });

            // an attachment category click, as OutlookViewEvents hands on its node's extensions
            Assert.Empty(objCase.BL.GetAttachmentsListForGivenExtensions(objCase.Source, new ArrayList { "pdf" }).Rows);
            DataTable dtAll = objCase.BL.GetAttachmentsListForGivenExtensions(objCase.Source, new ArrayList());
            Assert.Equal("note.txt", dtAll.Rows.Cast<DataRow>().Single()[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME]);
        }

        [Theory]
        [InlineData("EML", "*.eml")]
        [InlineData("HTML", "*.htm*")]
        public void MailIsExportedAsTheChosenType(string p_strType, string p_strPattern)
        {
            ScannedCase objCase = NewScannedCase();
            MessageClass.m_strCurrentContext = "exNavigationPanel_Mails";
            objCase.BL.AddMailIdToSelectedList(MailRow(objCase, "First")[MessageClass.constants.MailsDTCols.ID], true);

            // as OutlookView.ExportOption and StartExport do
            string strCategory, strClassName;
            bool blTemplate;
            string strDll = objCase.BL.GetDllNameAndCategoryForWriterFromXmlFile(p_strType, out strCategory, out strClassName, out blTemplate);
            if (p_strType != "EML")
            {
                objCase.BL.CreateInstance(p_strType, MessageClass.str_DynamicDllsPath + "\\" + strDll + ".dll", MessageClass.str_WriterXmlFilePath, strClassName,
                    new object[] { new TORTEZA.Writer.SysWriterCommon.CreateWriterParams() });
            }
            string strDest = Directory.CreateDirectory(Path.Combine(objCase.Dir, "out" + p_strType)).FullName;
            ExportArguments objArgs = new ExportArguments();
            objArgs.ExportType = p_strType;
            objArgs.Destination = strDest;
            objArgs.Extension = objCase.BL.GetSelectedExportTypeExtension(p_strType);
            objArgs.NamingConvention = "Subject";
            objArgs.ExportItem = "mails";
            objArgs.TempStoragePath = MessageClass.str_AppDestinationPath;
            // the progress dialog closes on the export-complete event, which follows the written file
            WriterExportInfo objDone = null;
            ManualResetEvent objComplete = new ManualResetEvent(false);
            objCase.BL.eExportComplete += i => { objDone = i; objComplete.Set(); };
            objCase.BL.eExportStatus += i => { };
            objCase.BL.Export(objArgs);

            Assert.True(objComplete.WaitOne(30000));
            Assert.Equal(1u, objDone.SuccessExpCnt);
            // the export report lists the mail
            Assert.Equal("First", objCase.BL.m_objExportReportDt.Rows.Cast<DataRow>().Single()["Subject"]);
            string strFile = Directory.GetFiles(strDest, p_strPattern, SearchOption.AllDirectories).Single();
            Assert.Contains(p_strType == "EML" ? "Hello Bob" : "First", File.ReadAllText(strFile));
        }

        [Fact]
        public void AttachmentExportReportsEachAttachmentOnce()
        {
            ScannedCase objCase = NewScannedCase();
            DataTable dtAttachments = WaitFor(() =>
            {
                DataTable dt = objCase.BL.GetAllAttachmentsFromFile(objCase.Source);
                return dt != null && dt.Rows.Count > 0 ? dt : null;
            });

            // as AttachmentsList.f_exportMenuItem_Click and its export worker do
            BusinessLogic.NodeDetails objNode = (BusinessLogic.NodeDetails)dtAttachments.Rows[0][MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
            MailExaminerManager.Classes.Message.ExportValue objAttach = new MailExaminerManager.Classes.Message.ExportValue();
            objAttach.Subject = "Second";
            objCase.BL.m_arrLstSingleEvidenceAttachmentList.Clear();
            objCase.BL.m_arrLstSingleEvidenceAttachmentList.Add(((AttachmentID)objNode.Tag).GetUniqueID(), objAttach);
            ExportArguments objArgs = new ExportArguments();
            objArgs.ExportType = string.Empty;
            objArgs.Destination = Directory.CreateDirectory(Path.Combine(objCase.Dir, "outAttachments")).FullName;
            objArgs.Extension = string.Empty;
            objArgs.ExportItem = "attachment";
            List<WriterExportInfo> lstStatus = new List<WriterExportInfo>();
            objCase.BL.eExportStatus += i => { lock (lstStatus) lstStatus.Add(i); };
            objCase.BL.ExportSingleEvidenceItem(objArgs);

            // one progress status and one report row for the one attachment
            Assert.Single(lstStatus);
            Assert.Equal("Success", objCase.BL.m_objExportReportDt.Rows.Cast<DataRow>().Single()["Export Status"]);
        }
    
        [Fact]
        public void SavedCaseOpensAgainWithTheSameEvidence()
        {
            ScannedCase objCase = NewScannedCase();
            AddEvidence(objCase);

            // Save case, as OutlookView.SaveCase does
            objCase.BL.Update(TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.SourceFiles, new[] { "SrcIsInUse" }, new[] { "-1" }, "CaseID", MessageClass.i_CurrentCaseID.ToString());
            objCase.BL.SerailizeAllReaders();
            objCase.BL.SerializeUIDataStructures();
            objCase.BL.SaveUIDataStructuresList();
            objCase.BL.SaveEvidenceList();

            // Open case in a new session, as OutlookView.OpenCase does
            BusinessLogic objOpened = new BusinessLogic();
            Assert.True(objOpened.ConnectToMasterDB(MessageClass.str_DataBasePath));
            objOpened.DeSerializeUIDataStructures();
            objOpened.DeSerailizeAllReaders();

            DataTable dtEvidence = objOpened.GetEvidenceListDataTable();
            Assert.Equal("Second", dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'").Single()[MessageClass.constants.MailsDTCols.SUBJECT]);
            Assert.Equal("note.txt", dtEvidence.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='attachment'").Single()[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME]);
            Assert.NotNull(objOpened.GetReaderGUID(objCase.Source));
        }

        /// <summary>Mail settings pointing at a listener on this machine.</summary>
        internal static void SetMailSettings(SmtpSink p_objSink)
        {
            MessageClass.MailSetting.SMTPServer = "127.0.0.1";
            MessageClass.MailSetting.Port = p_objSink.Port.ToString();
            MessageClass.MailSetting.SenderEmailAddress = "examiner@example.com";
            MessageClass.MailSetting.Password = "secret";
        }

        [Fact]
        public void ReviewSentToASharedFolderComesBackReviewed()
        {
            ScannedCase objCase = NewScannedCase();
            AddEvidence(objCase);
            string strShare = Directory.CreateDirectory(Path.Combine(objCase.Dir, "share")).FullName;

            using (SmtpSink objSink = new SmtpSink())
            using (SendReviewAnswers objAnswers = new SendReviewAnswers { Location = strShare })
            {
                SetMailSettings(objSink);
                // Send for review > Via shared location, as the evidence list's menu calls it
                objCase.BL.SendForReview("Via shared location", null);
                Assert.True(objAnswers.LocationShown);
                Assert.Equal(new[] { MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY }, objAnswers.Texts);
                string strMail = objSink.Message();
                Assert.Contains("To: reviewer@example.com", strMail);
                Assert.Contains("Subject: Please review", strMail);
            }
            // the review file, its mapping files and the Reviewer, uploaded together
            string strUploaded = Directory.GetDirectories(strShare).Single();
            foreach (string strName in new[] { MessageClass.str_MailMapFileName, MessageClass.str_AttachmentMapFileName, "MailExaminer.exe", "MailExaminer.exe.config", "MailExaminer.exe.manifest" })
            {
                Assert.True(File.Exists(Path.Combine(strUploaded, strName)), strName);
            }
            // the mapping files leave the examiner's data folder once uploaded
            Assert.Empty(new[] { MessageClass.str_MailMapFileName, MessageClass.str_AttachmentMapFileName, MessageClass.ContactMap }.Where(strName => File.Exists(Path.Combine(MessageClass.str_AppDestinationPathWithoutCase, strName))));
            string strReviewFile = Directory.GetFiles(strShare, "*.rew", SearchOption.AllDirectories).Single();

            // the Reviewer marks the mail unimportant, comments it and closes the review
            BusinessLogic objReviewer = new BusinessLogic();
            MessageClass.str_SourceReviewFilePath = strReviewFile;
            objReviewer.DeSerializeEvidenceDT(strReviewFile);
            Assert.Equal("1", MessageClass.str_MailCnt);
            DataRow drMail = objReviewer.GetEvidenceListDataTable().Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'").Single();
            drMail[MessageClass.constants.MailsDTCols.COMMENTS] = "not relevant";
            drMail[MessageClass.constants.MailsDTCols.IMPORTANCE] = false;
            objReviewer.m_blReviewClose = true;
            objReviewer.ChangeReviewStatusinEvidenceDt();
            Assert.True(objReviewer.SerializeReviewFile());

            // the examiner imports the reviewed file, as OutlookView.ImportReview does
            string strMessage;
            Assert.True(objCase.BL.DeserializeReviewFile(strReviewFile, out strMessage));
            Assert.True(objCase.BL.UpdateEvidenceDTWithReviewedDT());
            DataRow drReviewed = objCase.BL.GetEvidenceListDataTable().Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'").Single();
            Assert.Equal("not relevant", drReviewed[MessageClass.constants.MailsDTCols.COMMENTS]);
            Assert.Equal(MessageClass.constants.ReviewStatus.ReviewClose, drReviewed[MessageClass.constants.MailsDTCols.REVIEW_STATUS]);
            Assert.Equal(MessageClass.ReviewStatus.ReviewClose, MessageClass.DeserializedReviewFileValues.ReviewStatus);
        }

        [Fact]
        public void ReviewFileWithAnotherTypeInItsTagsIsRefused()
        {
            ScannedCase objCase = NewScannedCase();
            AddEvidence(objCase);
            string strShare = Directory.CreateDirectory(Path.Combine(objCase.Dir, "share")).FullName;
            using (SmtpSink objSink = new SmtpSink())
            using (SendReviewAnswers objAnswers = new SendReviewAnswers { Location = strShare })
            {
                SetMailSettings(objSink);
                objCase.BL.SendForReview("Via shared location", null);
            }
            string strReviewFile = Directory.GetFiles(strShare, "*.rew", SearchOption.AllDirectories).Single();
            string strMessage;
            Assert.True(objCase.BL.DeserializeReviewFile(strReviewFile, out strMessage));

            // the same review file, with a FileInfo as the tag of its first item
            List<object> lstObjects = new List<object>();
            BinaryFormatter objFormatter = new BinaryFormatter();
            using (FileStream objStream = File.OpenRead(strReviewFile))
            {
                while (objStream.Position < objStream.Length)
                    lstObjects.Add(objFormatter.Deserialize(objStream));
            }
            Hashtable htblTags = (Hashtable)lstObjects[8];
            htblTags[htblTags.Keys.Cast<object>().First()] = new FileInfo(strReviewFile);
            using (FileStream objStream = File.Create(strReviewFile))
            {
                foreach (object objValue in lstObjects)
                    objFormatter.Serialize(objStream, objValue);
            }
            Assert.False(objCase.BL.DeserializeReviewFile(strReviewFile, out strMessage));
        }

        [Fact]
        public void ReviewSentByMailReachesTheReviewerWithTheMailAsPdf()
        {
            ScannedCase objCase = NewScannedCase();
            using (SmtpSink objSink = new SmtpSink())
            using (SendReviewAnswers objAnswers = new SendReviewAnswers())
            {
                SetMailSettings(objSink);
                // Send for review > Via mail on the selected mail, as the mails list's menu calls it
                objCase.BL.SendForReview("Via mail", MailRow(objCase, "First"));
                Assert.False(objAnswers.LocationShown);
                Assert.Equal(new[] { MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY }, objAnswers.Texts);

                string strMail = objSink.Message();
                Assert.Contains("To: reviewer@example.com", strMail);
                Assert.Contains("Subject: Please review", strMail);
                MimeKit.MimePart objPdf = (MimeKit.MimePart)MimeKit.MimeMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(strMail))).Attachments.Single();
                Assert.Equal("First.pdf", objPdf.FileName);
                MemoryStream objBytes = new MemoryStream();
                objPdf.Content.DecodeTo(objBytes);
                using (UglyToad.PdfPig.PdfDocument objDoc = UglyToad.PdfPig.PdfDocument.Open(objBytes.ToArray()))
                {
                    string strText = string.Join(" ", objDoc.GetPage(1).GetWords().Select(w => w.Text));
                    Assert.Contains("alice@example.com", strText);
                    Assert.Contains("Hello Bob", strText);
                }
            }
        }
    }
}
