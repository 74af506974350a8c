using System;
using System.Collections;
using System.IO;
using System.Threading;
using TORTEZA.MboxHelper;
using TORTEZA.MemoryMappedFiles;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.MboxEngine
{
    /// <summary>
    /// The mail writing, mail/attachment retrieval and folder listing threads of the mbox reader.
    /// </summary>
    public partial class MailAnalyser
    {
        /// <summary>
        /// Writes every mail the search threads queue as an EML file into the destination folder,
        /// records it under a new mail id and raises eGetMail, until all search threads are done.
        /// </summary>
        private void ThreadProcWriteAllMailsInQ(Object p_objThreadParams)
        {
            ThreadParams objThreadParams = (ThreadParams)p_objThreadParams;
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> WriteAllMailsInQ()");
            CFile objFile = null;
            long lTotalFileSize = m_objHelperClass.GetFileSize();
            try
            {
                objFile = new CFile(m_objHelperClass.GetSourceFilePath());
                if (!objFile.OpenFile())
                    return;

                while (!m_bStopProcess)
                {
                    bool bSearchDone = AllThreadsCompleted();
                    if (m_objQMailObjToWrite.Count == 0)
                    {
                        if (bSearchDone)
                            break;
                        m_objQOptimizationEvent.WaitOne(100, false);
                        m_objQOptimizationEvent.Reset();
                        continue;
                    }

                    MboxMailInfo objMailInfo = (MboxMailInfo)m_objQMailObjToWrite.Dequeue();
                    string strMailId = Guid.NewGuid().ToString();
                    objMailInfo.m_strEmlPath = Path.Combine(m_objHelperClass.GetDestinationPath(), m_ReaderGuid.ToString() + "_" + objMailInfo.m_lStartMailOffset.ToString() + ".eml");
                    if (!SaveEML(objFile, objMailInfo.m_strEmlPath, objMailInfo))
                        continue;
                    m_objAllMails[strMailId] = objMailInfo;

                    Mail objMail = GetMail(new MailID(m_ReaderGuid.ToString(), m_objMailbox.m_objMailboxID.m_strMailboxID, m_objFolder.m_objFolderID.m_strFolderID, strMailId));
                    if (objMail != null)
                    {
                        m_uiSuccessMailCnt++;
                        if (eGetMail != null)
                            eGetMail(objMail);
                    }

                    if (lTotalFileSize > 0)
                    {
                        int iPercentage = (int)(objMailInfo.m_lEndMailOffset * 100 / lTotalFileSize);
                        if (iPercentage > m_iPercentage && iPercentage < 100)
                        {
                            m_iPercentage = iPercentage;
                            if (eGetPercentage != null)
                                eGetPercentage(m_iPercentage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (objFile != null)
                    objFile.Dispose();
                objThreadParams.m_doneEvent.Set();
            }
        }

        /// <summary>
        /// Reads one mail: writes its EML file again if it is gone and maps it to a Mail object.
        /// In Mode.ALL the EML file is removed once mapped.
        /// </summary>
        public Mail GetMail(MailID p_objMailId)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> GetMail()");
            if (p_objMailId == null || m_bStopProcess || m_objAllMails == null || !m_objAllMails.ContainsKey(p_objMailId.m_strMailID))
                return null;
            try
            {
                MboxMailInfo objMailInfo = (MboxMailInfo)m_objAllMails[p_objMailId.m_strMailID];
                string strDstPath = m_objHelperClass.GetDestinationPath();
                if (!SaveEMLFile(ref strDstPath, ref objMailInfo))
                    return null;

                MailManipulator objMailManipulator = new MailManipulator();
                if (!objMailManipulator.MailHeaderPropertiesMapping(objMailInfo.m_strEmlPath, m_objFolder.m_folderPath, strDstPath))
                    return null;

                Mail objMail = objMailManipulator.m_objMail;
                objMail.m_objMailID = p_objMailId;
                for (int i = 0; objMail.Attachments != null && i < objMail.Attachments.Count; i++)
                {
                    ((Attachment)objMail.Attachments[i]).Attachment_ID = new AttachmentID(p_objMailId.m_objFolderID.m_objMailboxId.m_strReaderID,
                        p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, p_objMailId.m_objFolderID.m_strFolderID, p_objMailId.m_strMailID, i.ToString());
                }

                if (m_Mode == Mode.ALL && File.Exists(objMailInfo.m_strEmlPath))
                    File.Delete(objMailInfo.m_strEmlPath);
                return objMail;
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// The attachment of a mail, by its position among the mail's attachments.
        /// </summary>
        public Attachment GetAttachment(AttachmentID p_objAttachmentId)
        {
            m_objHelperClass.m_objLogFile.Info("MailAnalyser -> GetAttachment()");
            int iIndex;
            if (p_objAttachmentId == null || p_objAttachmentId.m_objItemID == null || !int.TryParse(p_objAttachmentId.m_strAttachmentID, out iIndex))
                return null;
            MailID objMailId = new MailID(m_ReaderGuid.ToString(), m_objMailbox.m_objMailboxID.m_strMailboxID, m_objFolder.m_objFolderID.m_strFolderID, p_objAttachmentId.m_objItemID.m_strGenericID);
            Mail objMail = GetMail(objMailId);
            if (objMail == null || objMail.Attachments == null || iIndex < 0 || iIndex >= objMail.Attachments.Count)
                return null;
            return (Attachment)objMail.Attachments[iIndex];
        }

        /// <summary>
        /// Raises eGetMail for each mail id of a GetMailList call.
        /// </summary>
        private void ThreadProcGetMailList(Object p_objParams)
        {
            GetMailListParams objParams = (GetMailListParams)p_objParams;
            try
            {
                foreach (MailID objMailId in objParams.m_objMailIds)
                {
                    if (m_bStopProcess)
                        break;
                    Mail objMail = GetMail(objMailId);
                    if (objMail != null)
                    {
                        m_uiSuccessMailCnt++;
                        if (eGetMail != null)
                            eGetMail(objMail);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                objParams.m_objThreadParam.m_doneEvent.Set();
            }
        }

        /// <summary>
        /// Raises eGetMail for every mail of the folder (the mbox file has one), filtered by the GetParams.
        /// </summary>
        private void ThreadProcGetFolderItems(Object p_objParams)
        {
            GetFolderItemsParams objParams = (GetFolderItemsParams)p_objParams;
            try
            {
                if (m_objFolder == null || objParams.m_objFolderId == null || m_objFolder.m_objFolderID.m_strFolderID != objParams.m_objFolderId.m_strFolderID)
                    return;
                ArrayList objMailIds = new ArrayList(m_objAllMails.Keys);
                foreach (string strMailId in objMailIds)
                {
                    if (m_bStopProcess)
                        break;
                    MailID objMailId = new MailID(m_ReaderGuid.ToString(), m_objMailbox.m_objMailboxID.m_strMailboxID, m_objFolder.m_objFolderID.m_strFolderID, strMailId);
                    Mail objMail = GetMail(objParams.m_oGetParams, objMailId);
                    if (objMail != null)
                    {
                        m_uiSuccessMailCnt++;
                        if (eGetMail != null)
                            eGetMail(objMail);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                objParams.m_objThreadParam.m_doneEvent.Set();
            }
        }

        /// <summary>
        /// Raises eGetAttachment for each attachment id of a GetAttachmentsFromAttachmentIds call.
        /// </summary>
        private void ThreadProcGetAttachmentsFromAttachmentIds(Object p_objParams)
        {
            GetAttachmentsFromIdsParams objParams = (GetAttachmentsFromIdsParams)p_objParams;
            try
            {
                foreach (AttachmentID objAttachmentId in objParams.m_objAttachmentIds)
                {
                    if (m_bStopProcess)
                        break;
                    Attachment objAttachment = GetAttachment(objAttachmentId);
                    if (objAttachment != null)
                    {
                        m_uiSuccessAttachmentCnt++;
                        if (eGetAttachment != null)
                            eGetAttachment(objAttachment);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                objParams.m_objThreadParam.m_doneEvent.Set();
            }
        }
    }
}
