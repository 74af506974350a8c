using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Attachment = TORTEZA.SysMessagingItems.Attachment;

namespace MailExaminer.Classes
{
    /// <summary>
    /// The evidence list, export start and review members that the forms, the lists and the
    /// Reviewer call.
    /// </summary>
    public partial class BusinessLogic
    {
        #region Events

        internal event CheckTreeViewNode eHandleCheckingofTreeNode;
        internal event UncheckTreeViewNode eHandleUncheckingofTreeNode;
        public event MailExaminerManager.MailExaminerManager.DequeCompleteNotify eDequeCompleteNotify;
        public event UpdateUIDequePercentage eUpdateDequeForIndexPercent;
        internal event dEnableLoadingToolStrip eShowToolStripProgressOnStatucStrip;
        internal event dDisableLoadingToolStrip eHideToolStripProgressOnStatucStrip;

        private OnLanguageChangeForOtherItem bz;
        private OnGettingContact ca;
        private OnGettingJournal cc;
        private OnEvidenceDelete cd;
        private OnAddEvidence ce;
        private ExportCheckedItems cf;
        private ExportSingleItem cg;
        private OnSendForReview ch;

        #endregion

        /// <summary>
        /// True once the review has been closed in the Reviewer.
        /// </summary>
        internal bool m_blReviewClose = false;

        /// <summary>
        /// In the Reviewer: the evidence's mails and attachments by their unique IDs, read from the
        /// map files that the examiner uploads beside the review file.
        /// </summary>
        private Hashtable m_htblReviewItems = null;

        #region Evidence List

        /// <summary>
        /// Adds the given mail or attachment grid rows to the evidence list.
        /// </summary>
        /// <param name="p_arrRows">DataGridViewRows of the mails or attachments grid</param>
        /// <param name="p_objEvidenceType">Mails or Attachment</param>
        /// <returns>Number of rows that were already in the evidence list</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int AddDataToEvidenceList(ArrayList p_arrRows, MessageClass.EvidenceType p_objEvidenceType)
        {
            int intDupCount = 0;
            try
            {
                foreach (DataGridViewRow objRow in p_arrRows)
                {
                    // The lists' grids run in virtual mode: their rows are the cached table's rows by index.
                    DataRow drRow = objRow.DataBoundItem != null ? ((DataRowView)objRow.DataBoundItem).Row
                        : ((GalneVan.Tools.SysDataGridView.SysDataGridView)objRow.DataGridView).m_dtCacheSource.Rows[objRow.Index];
                    if (!AddRowToEvidenceList(drRow, p_objEvidenceType))
                    {
                        intDupCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddDataToEvidenceList", ex);
            }
            return intDupCount;
        }

        /// <summary>
        /// Adds the mails and attachments found by a search to the evidence list.
        /// </summary>
        /// <param name="p_arrIds">MailID and AttachmentID objects of the search results</param>
        /// <returns>Number of items that were already in the evidence list</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int AddSearchDataToEvidenceList(ArrayList p_arrIds)
        {
            int intDupCount = 0;
            DataTable dtItem = null;
            try
            {
                foreach (object objID in p_arrIds)
                {
                    dtItem = m_dtEvidenceList.Clone();
                    if (objID is MailID)
                    {
                        MailID objMailID = (MailID)objID;
                        string strFilePath = GetSourceFilePathFromReaderGUID(objMailID.m_objFolderID.m_objMailboxId.m_strReaderID);
                        Mail objMail = (Mail)m_objManager.GetMail(strFilePath, objMailID);
                        AddRowsToDataTable(ref dtItem, strFilePath, false, objMailID.GetUniqueID(), objMail);
                        if (dtItem.Rows.Count > 0 && !AddRowToEvidenceList(dtItem.Rows[0], MessageClass.EvidenceType.Mails))
                        {
                            intDupCount++;
                        }
                    }
                    else if (objID is AttachmentID)
                    {
                        AttachmentID objAttachID = (AttachmentID)objID;
                        string strFilePath = GetSourceFilePathFromReaderGUID(objAttachID.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID);
                        Attachment objAttach = (Attachment)m_objManager.GetAttachment(strFilePath, objAttachID);
                        AddattachDetailsToDTbl(ref dtItem, objAttachID, strFilePath, objAttach.FileName,
                            GetExtensionForEmbededFile(objAttach.IsEmbeded, objAttach.Extension), CalCulateSizeOfAttachment(objAttach),
                            objAttach.IsEmbeded, (int)objAttachID.m_objItemType);
                        if (dtItem.Rows.Count > 0 && !AddRowToEvidenceList(dtItem.Rows[0], MessageClass.EvidenceType.Attachment))
                        {
                            intDupCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddSearchDataToEvidenceList", ex);
            }
            return intDupCount;
        }

        /// <summary>
        /// Copies one mail or attachment row into the evidence list unless it is there already,
        /// and counts it on the evidence tree.
        /// </summary>
        /// <returns>false when the item was already in the evidence list</returns>
        private bool AddRowToEvidenceList(DataRow p_drSource, MessageClass.EvidenceType p_objEvidenceType)
        {
            bool blMail = p_objEvidenceType == MessageClass.EvidenceType.Mails;
            string strType = blMail ? MessageClass.constants.MailsDTCols.MAILS : MessageClass.constants.AttachmentsDTCols.ATTACHMENTS;
            string strIDCol = blMail ? MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID : MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID;
            string strID = Convert.ToString(p_drSource[strIDCol]);

            if (m_dtEvidenceList.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='" + strType + "' AND " + strIDCol + "='" + strID.Replace("'", "''") + "'").Length > 0)
            {
                return false;
            }

            DataRow drEvidence = m_dtEvidenceList.NewRow();
            foreach (DataColumn objColumn in p_drSource.Table.Columns)
            {
                if (m_dtEvidenceList.Columns.Contains(objColumn.ColumnName))
                {
                    drEvidence[objColumn.ColumnName] = p_drSource[objColumn];
                }
            }
            NodeDetails objDetails = (NodeDetails)p_drSource[blMail ? MessageClass.constants.MailsDTCols.ID : MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
            string strReaderID = GetReaderGUID(objDetails.FilePath);
            string strTabName = blMail ? MessageClass.constants.EvidenceListConstants.MailTabName : MessageClass.constants.EvidenceListConstants.AttachmentTabName;

            drEvidence[MessageClass.constants.EvidenceListDTCols.TYPE] = strType;
            drEvidence[blMail ? MessageClass.constants.MailsDTCols.SELECT_ALL : MessageClass.constants.AttachmentsDTCols.SELECT] = false;
            drEvidence[MessageClass.constants.MailsDTCols.READER_ID] = strReaderID;
            // An item in evidence counts as important until a reviewer marks it otherwise.
            drEvidence[blMail ? MessageClass.constants.MailsDTCols.IMPORTANCE : MessageClass.constants.AttachmentsDTCols.IMPORTANCE] = true;
            m_dtEvidenceList.Rows.Add(drEvidence);
            MessageClass.AreAnyChangesMadeSinceLastSave = true;

            AddReaderToTabMapping(strReaderID, strTabName);
            if (ap != null)
            {
                ap(strReaderID, strTabName, true);
            }
            return true;
        }

        /// <summary>
        /// Gives the evidence tree node text without its count, e.g. "Mails (3)" gives "Mails".
        /// </summary>
        internal string GetEvidenceTreeNodeTextWithoutCount(string p_strNodeText)
        {
            string strText = p_strNodeText;
            try
            {
                if (!string.IsNullOrEmpty(strText) && strText.LastIndexOf('(') >= 0)
                {
                    strText = strText.Substring(0, strText.LastIndexOf('(')).Trim();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetEvidenceTreeNodeTextWithoutCount", ex);
            }
            return strText;
        }

        /// <summary>
        /// Counts the evidences of one reader under the given evidence tab (mails, attachments
        /// or contacts).
        /// </summary>
        internal int GetTotalEvidencesCountForReaderID(string p_strReaderID, string p_strTabName)
        {
            int intCount = 0;
            try
            {
                if (string.Equals(p_strTabName, MessageClass.constants.EvidenceListConstants.ContactsTabName, StringComparison.OrdinalIgnoreCase))
                {
                    if (m_dTblContactEvidences != null)
                    {
                        intCount = m_dTblContactEvidences.Select("UniqueContactID LIKE '" + p_strReaderID.Replace("'", "''") + "_%'").Length;
                    }
                }
                else
                {
                    string strType = string.Equals(p_strTabName, MessageClass.constants.EvidenceListConstants.MailTabName, StringComparison.OrdinalIgnoreCase)
                        ? MessageClass.constants.MailsDTCols.MAILS : MessageClass.constants.AttachmentsDTCols.ATTACHMENTS;
                    intCount = m_dtEvidenceList.Select(MessageClass.constants.EvidenceListDTCols.TYPE + "='" + strType + "' AND "
                        + MessageClass.constants.MailsDTCols.READER_ID + "='" + p_strReaderID.Replace("'", "''") + "'").Length;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetTotalEvidencesCountForReaderID", ex);
            }
            return intCount;
        }

        /// <summary>
        /// Gives the source file path that the reader with this GUID reads.
        /// </summary>
        internal string GetSourceFilePathFromReaderGUID(string p_strReaderGUID)
        {
            string strFilePath = null;
            try
            {
                DataRow drMapping = m_objManager.GetReaderMapping(MailExaminerManager.Classes.Message.ReaderMappingDTCols.READER_GUID + "='" + p_strReaderGUID + "'");
                if (drMapping != null)
                {
                    strFilePath = Convert.ToString(drMapping[MailExaminerManager.Classes.Message.ReaderMappingDTCols.FILE_PATH]);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSourceFilePathFromReaderGUID", ex);
            }
            return strFilePath;
        }

        #endregion

        #region Export

        /// <summary>
        /// Starts exporting the selected items (mails, attachments, contacts, evidences or search
        /// results) in the background; the progress dialog follows the export events.
        /// </summary>
        internal void Export(ExportArguments p_objExpArgs)
        {
            BackgroundWorker f_objExportBackWorker = new BackgroundWorker();
            f_objExportBackWorker.DoWork += new DoWorkEventHandler(f_objExportBackWorker_DoWork);
            f_objExportBackWorker.RunWorkerAsync(p_objExpArgs);
        }

        /// <summary>
        /// Starts exporting the single item held in m_dicExpSingleMail or
        /// m_arrLstSingleEvidenceAttachmentList in the background.
        /// </summary>
        internal void ExportSinglegenericItem(ExportArguments p_objExpArgs)
        {
            BackgroundWorker f_objExportBackWorker = new BackgroundWorker();
            f_objExportBackWorker.DoWork += new DoWorkEventHandler(f_objExportSinlgeItemBackWorker_DoWork);
            f_objExportBackWorker.RunWorkerAsync(p_objExpArgs);
        }

        #endregion

        #region Send For Review

        /// <summary>
        /// Exports the selected mail (or contact) and mails it to the reviewer.
        /// </summary>
        /// <param name="p_drSelected">Selected row of the mails grid or of the contact evidences</param>
        internal void SendForReviewViaMail(DataRow p_drSelected)
        {
            try
            {
                if (!ShowSendReview(false))
                {
                    return;
                }
                BackgroundWorker f_BGWrkSndReviewViaMail = new BackgroundWorker();
                f_BGWrkSndReviewViaMail.DoWork += new DoWorkEventHandler(f_BGWrkSndReviewViaMail_DoWork);
                f_BGWrkSndReviewViaMail.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_BGWrkSndReviewViaMail_RunWorkerCompleted);
                m_objUploadPrg = new Forms.SendForReviewProgress();
                f_BGWrkSndReviewViaMail.RunWorkerAsync(GetSendForReviewViaMailInfo(p_drSelected));
                m_objUploadPrg.ShowDialog();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SendForReviewViaMail", ex);
            }
        }

        /// <summary>
        /// The reviewer mail of the selected item; puts the item in the single-item export list and
        /// creates the pdf writer the worker exports with.
        /// </summary>
        internal MessageClass.SendForReviewViaMailInfo GetSendForReviewViaMailInfo(DataRow p_drSelected)
        {
            MessageClass.SendForReviewViaMailInfo objInfo = new MessageClass.SendForReviewViaMailInfo();
            objInfo.To = MessageClass.str_SendForReviewReviewerEmail;
            objInfo.Subject = MessageClass.str_SendForReviewSubject;
            objInfo.Mail_Message = MessageClass.str_SendForReviewMessage;

            MailExaminerManager.Classes.Message.ExportValue objExportValue = new MailExaminerManager.Classes.Message.ExportValue();
            objExportValue.MailIdList = new ArrayList();
            if (p_drSelected.Table.Columns.Contains("ContactID"))
            {
                ContactID objContactID = (ContactID)p_drSelected["ContactID"];
                objInfo.ExportItemType = exportType.ContactItems;
                objInfo.FileName = Convert.ToString(p_drSelected["FullName"]);
                objExportValue.FolderID = objContactID.m_objFolderID;
                objExportValue.ExportType = exportType.Contact;
                objExportValue.MailIdList.Add(objContactID);
            }
            else
            {
                NodeDetails objDetails = (NodeDetails)p_drSelected[MessageClass.constants.MailsDTCols.ID];
                MailID objMailID = (MailID)objDetails.Tag;
                objInfo.ExportItemType = exportType.MaiItems;
                objInfo.FileName = Convert.ToString(p_drSelected[MessageClass.constants.MailsDTCols.SUBJECT]);
                objExportValue.FolderID = objMailID.m_objFolderID;
                objExportValue.FilePath = objDetails.FilePath;
                objExportValue.ExportType = exportType.EmailInGrid;
                objExportValue.MailIdList.Add(objMailID);
            }
            m_dicExpSingleMail.Clear();
            m_dicExpSingleMail.Add(objExportValue.FolderID.m_strFolderID, objExportValue);

            // the worker exports as "PDF": the pdf writer of Writer.xml, as the export forms create theirs
            string strCategory, strClassName;
            bool blIsNative;
            string strDll = GetDllNameAndCategoryForWriterFromXmlFile("PDF", out strCategory, out strClassName, out blIsNative);
            CreateInstance("PDF", MessageClass.str_DynamicDllsPath + "\\" + strDll + ".dll", MessageClass.str_WriterXmlFilePath, strClassName,
                new object[] { new TORTEZA.Writer.SysWriterCommon.CreateWriterParams() });
            return objInfo;
        }

        /// <summary>
        /// Shows the send-review form for the reviewer's address, subject and message (and the
        /// shared location); false when it is cancelled, and then nothing is sent.
        /// </summary>
        internal bool ShowSendReview(bool p_blSharedLocation)
        {
            Forms.SendReview objSendReview = new Forms.SendReview(p_blSharedLocation, m_objSYSLocal, this, m_font);
            objSendReview.ShowDialog();
            if (objSendReview.m_blCancel)
            {
                MessageClass.m_bIsExportViaSendForReview = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the review file, uploads it with the Reviewer to the shared location and mails
        /// the reviewer the link.
        /// </summary>
        internal void SendForReviewViaSharedLocation()
        {
            try
            {
                if (!ShowSendReview(true))
                {
                    return;
                }
                if (string.IsNullOrEmpty(MessageClass.str_SendForReviewSharedLocation))
                {
                    MessageClass.str_SendForReviewSharedLocation = GetReviewFileSharedLocationPath();
                }
                BackgroundWorker f_objBackGrndWorker = new BackgroundWorker();
                f_objBackGrndWorker.DoWork += new DoWorkEventHandler(f_objBackGrndWorker_DoWork_SendForReview);
                f_objBackGrndWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objBackGrndWorker_RunWorkerCompleted_SendForReview);
                m_objUploadPrg = new Forms.SendForReviewProgress();
                f_objBackGrndWorker.RunWorkerAsync();
                m_objUploadPrg.ShowDialog();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SendForReviewViaSharedLocation", ex);
            }
        }

        #endregion

        #region Reviewer

        /// <summary>
        /// The types a review file holds: the case id and counts, the evidence table, the tag store
        /// (the NodeDetails of the evidence's mails and attachments and their ids) and the contacts
        /// table, which is written in binary form (its column types as UnitySerializationHolder).
        /// </summary>
        internal static readonly Type[] ReviewFileTypes = { typeof(int), typeof(Hashtable), typeof(DataTable), typeof(Version),
            typeof(NodeDetails), typeof(MailID), typeof(AttachmentID), typeof(ContactID), typeof(FolderID), typeof(MailboxID), typeof(IPMClassType),
            typeof(ArrayList), typeof(BitArray), typeof(PropertyCollection), typeof(SerializationFormat), typeof(MappingType), typeof(DataSetDateTime),
            typeof(object).Assembly.GetType("System.UnitySerializationHolder") };

        /// <summary>
        /// Reads the review file (written by SerializeEvidenceDataTable or SerializeReviewFile)
        /// into the evidence list.
        /// </summary>
        internal void DeSerializeEvidenceDT(string p_strReviewFilePath)
        {
            try
            {
                FileStream objFS = new FileStream(p_strReviewFilePath, FileMode.Open, FileAccess.Read);
                try
                {
                    BinaryFormatter objBinForm = new BinaryFormatter();
                    objBinForm.Binder = new AllowedTypesBinder(ReviewFileTypes);
                    MessageClass.DeserializedReviewFileValues.CaseID = (int)objBinForm.Deserialize(objFS);
                    MessageClass.DeserializedReviewFileValues.ReviewStatus = (string)objBinForm.Deserialize(objFS);
                    MessageClass.DeserializedReviewFileValues.SendersEmailAddress = (string)objBinForm.Deserialize(objFS);
                    MessageClass.DeserializedReviewFileValues.SharedLocation = (string)objBinForm.Deserialize(objFS);
                    m_dtEvidenceList = (DataTable)objBinForm.Deserialize(objFS);
                    MessageClass.str_MailCnt = Convert.ToString(objBinForm.Deserialize(objFS));
                    MessageClass.str_AttachmentCnt = Convert.ToString(objBinForm.Deserialize(objFS));
                    objBinForm.Deserialize(objFS);
                    Hashtable htblTagStore = (Hashtable)objBinForm.Deserialize(objFS);
                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        bool blMail = Convert.ToString(dr[MessageClass.constants.EvidenceListDTCols.TYPE]) == MessageClass.constants.MailsDTCols.MAILS;
                        string strID = Convert.ToString(dr[blMail ? MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID : MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                        if (htblTagStore.ContainsKey(strID))
                        {
                            dr[blMail ? MessageClass.constants.MailsDTCols.ID : MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT] = htblTagStore[strID];
                        }
                    }
                    m_dTblContactEvidences = DeSerializeContactEvidenceDT(ref objFS, ref objBinForm);
                }
                finally
                {
                    objFS.Close();
                }
                m_blReviewClose = MessageClass.DeserializedReviewFileValues.ReviewStatus == MessageClass.ReviewStatus.ReviewClose;
                // the items of the evidence, as SerializeEvidenceDataTable wrote them (a count, then the items)
                m_htblReviewItems = new Hashtable();
                foreach (string strMapFile in new string[] { MessageClass.str_MailMapFileName, MessageClass.str_AttachmentMapFileName })
                {
                    using (FileStream objMapFS = new FileStream(Path.Combine(Path.GetDirectoryName(p_strReviewFilePath), strMapFile), FileMode.Open, FileAccess.Read))
                    {
                        BinaryFormatter objBinForm = new BinaryFormatter();
                        objBinForm.Deserialize(objMapFS);
                        while (objMapFS.Position < objMapFS.Length)
                        {
                            object objItem = objBinForm.Deserialize(objMapFS);
                            if (objItem is Mail)
                                m_htblReviewItems[((Mail)objItem).m_objMailID.GetUniqueID()] = objItem;
                            else if (objItem is Attachment)
                                m_htblReviewItems[((Attachment)objItem).Attachment_ID.GetUniqueID()] = objItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeEvidenceDT", ex);
            }
        }

        /// <summary>
        /// Writes the reviewed evidence list back into the review file, in the layout
        /// SerializeEvidenceDataTable gives it.
        /// </summary>
        internal bool SerializeReviewFile()
        {
            bool blResult = false;
            try
            {
                FileStream objFS = new FileStream(MessageClass.str_SourceReviewFilePath, FileMode.Create, FileAccess.Write);
                try
                {
                    BinaryFormatter objBinForm = new BinaryFormatter();
                    Hashtable htblTagStore = new Hashtable();
                    int intMailCount = 0, intAttachmentCount = 0;
                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        bool blMail = Convert.ToString(dr[MessageClass.constants.EvidenceListDTCols.TYPE]) == MessageClass.constants.MailsDTCols.MAILS;
                        string strID = Convert.ToString(dr[blMail ? MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID : MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                        if (!htblTagStore.ContainsKey(strID))
                        {
                            htblTagStore.Add(strID, dr[blMail ? MessageClass.constants.MailsDTCols.ID : MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT]);
                            if (blMail) intMailCount++; else intAttachmentCount++;
                        }
                    }
                    objBinForm.Serialize(objFS, MessageClass.DeserializedReviewFileValues.CaseID);
                    objBinForm.Serialize(objFS, m_blReviewClose ? MessageClass.ReviewStatus.ReviewClose : MessageClass.ReviewStatus.ReviewOpen);
                    objBinForm.Serialize(objFS, MessageClass.DeserializedReviewFileValues.SendersEmailAddress);
                    objBinForm.Serialize(objFS, MessageClass.DeserializedReviewFileValues.SharedLocation);
                    objBinForm.Serialize(objFS, m_dtEvidenceList);
                    objBinForm.Serialize(objFS, intMailCount);
                    objBinForm.Serialize(objFS, intAttachmentCount);
                    objBinForm.Serialize(objFS, m_dTblContactEvidences == null ? 0 : m_dTblContactEvidences.Rows.Count);
                    objBinForm.Serialize(objFS, htblTagStore);
                    SerializeContactEvidenceDT(ref objFS, ref objBinForm);
                    blResult = true;
                }
                finally
                {
                    objFS.Close();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeReviewFile", ex);
            }
            return blResult;
        }

        /// <summary>
        /// Notes in the Reviewer's .config that the review has been saved.
        /// </summary>
        internal void SaveReviewSavedStatus()
        {
            try
            {
                Configuration objConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (objConfig.AppSettings.Settings["Saved"] == null)
                {
                    objConfig.AppSettings.Settings.Add("Saved", "true");
                }
                else
                {
                    objConfig.AppSettings.Settings["Saved"].Value = "true";
                }
                objConfig.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveReviewSavedStatus", ex);
            }
        }

        /// <summary>
        /// Marks every mail and attachment of the evidence list as reviewed.
        /// </summary>
        internal void ChangeReviewStatusinEvidenceDt()
        {
            try
            {
                foreach (DataRow dr in m_dtEvidenceList.Rows)
                {
                    dr[MessageClass.constants.MailsDTCols.REVIEW_STATUS] = MessageClass.constants.ReviewStatus.ReviewClose;
                    dr[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS] = MessageClass.constants.ReviewStatus.ReviewClose;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ChangeReviewStatusinEvidenceDt", ex);
            }
        }

        /// <summary>
        /// Tells the examiner who sent the review, by mail, that the review is closed and where
        /// the review file lies.
        /// </summary>
        internal bool SendMail()
        {
            bool blStatus = false;
            try
            {
                MailMessage mailMessage = new MailMessage();
                mailMessage.From = new MailAddress(MessageClass.MailSetting.SenderEmailAddress);
                mailMessage.To.Add(MessageClass.DeserializedReviewFileValues.SendersEmailAddress);
                mailMessage.Subject = "Review closed: " + MessageClass.str_ReviewFileName;
                mailMessage.Body = "The review is closed. Review file: " + MessageClass.str_SourceReviewFilePath;
                SmtpClient smtpClient = new SmtpClient(MessageClass.MailSetting.SMTPServer)
                {
                    Credentials = new NetworkCredential(MessageClass.MailSetting.SenderEmailAddress, MessageClass.MailSetting.Password),
                    Port = Convert.ToInt32(MessageClass.MailSetting.Port),
                    EnableSsl = false,
                    DeliveryMethod = SmtpDeliveryMethod.Network
                };
                smtpClient.Send(mailMessage);
                blStatus = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SendMail", ex);
            }
            return blStatus;
        }

        #endregion
    }
}
