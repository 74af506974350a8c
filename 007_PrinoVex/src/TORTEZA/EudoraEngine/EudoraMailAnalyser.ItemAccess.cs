using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using TORTEZA.MboxHelper;
using TORTEZA.MemoryMappedFiles;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.EudoraEngine
{
    /// <summary>
    /// The mail writing, mail/attachment retrieval and folder listing threads of the Eudora reader, the
    /// reading of one mail of a .mbx file that a .toc entry points at, and the .toc records.
    /// </summary>
    public partial class EudoraMailAnalyser
    {
        /// <summary>
        /// Writes every mail the search threads queue as an EML file into the destination folder,
        /// records it under a new mail id and raises eGetMail, until all search threads are done.
        /// </summary>
        private void ThreadProcWriteAllMailsInQ(Object p_objThreadParams)
        {
            ThreadParams objThreadParams = (ThreadParams)p_objThreadParams;
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> WriteAllMailsInQ()");
            long lTotalFileSize = m_objHelperClass.GetFileSize();
            try
            {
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
                    objMailInfo.m_strEmlPath = m_ReaderGuid.ToString() + "_" + objMailInfo.m_lStartMailOffset.ToString() + ".eml";
                    string strDstPath = m_objHelperClass.GetDestinationPath();
                    if (!SaveEMLFile(ref strDstPath, ref objMailInfo))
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
                objThreadParams.m_doneEvent.Set();
            }
        }

        /// <summary>
        /// Reads one mail: writes its EML file again if it is gone and maps it to a Mail object.
        /// In Mode.CREATEMETADATAONLY the EML file is removed once mapped.
        /// </summary>
        public Mail GetMail(MailID p_objMailId)
        {
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> GetMail()");
            if (p_objMailId != null && m_objScanType.Equals(ScanType.QUICK))
                return ProcessMail(p_objMailId);
            if (p_objMailId == null || m_bStopProcess || m_objAllMails == null || !m_objAllMails.ContainsKey(p_objMailId.m_strMailID))
                return null;
            try
            {
                MboxMailInfo objMailInfo = (MboxMailInfo)m_objAllMails[p_objMailId.m_strMailID];
                string strDstPath = m_objHelperClass.GetDestinationPath();
                if (!SaveEMLFile(ref strDstPath, ref objMailInfo))
                    return null;

                return MapMail(p_objMailId, objMailInfo.m_strEmlPath, m_objFolder.m_folderPath);
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Maps an EML file of the destination folder to a Mail with the given id.
        /// </summary>
        private Mail MapMail(MailID p_objMailId, string p_strEmlPath, string p_strFolderPath)
        {
            MailManipulator objMailManipulator = new MailManipulator();
            if (!objMailManipulator.MailHeaderPropertiesMapping(p_strEmlPath, p_strFolderPath, m_objHelperClass.GetDestinationPath()))
                return null;
            Mail objMail = objMailManipulator.m_objMail;
            objMail.m_objMailID = p_objMailId;
                for (int i = 0; objMail.Attachments != null && i < objMail.Attachments.Count; i++)
                {
                    ((Attachment)objMail.Attachments[i]).Attachment_ID = new AttachmentID(p_objMailId.m_objFolderID.m_objMailboxId.m_strReaderID,
                        p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, p_objMailId.m_objFolderID.m_strFolderID, p_objMailId.m_strMailID, i.ToString());
                }

            if (m_Mode == Mode.CREATEMETADATAONLY && File.Exists(p_strEmlPath))
                File.Delete(p_strEmlPath);
            return objMail;
        }

        /// <summary>
        /// The attachment of a mail, by its position among the mail's attachments.
        /// </summary>
        public Attachment GetAttachment(AttachmentID p_objAttachmentId)
        {
            m_objHelperClass.m_objLogFile.Info("EudoraMailAnalyser -> GetAttachment()");
            int iIndex;
            if (p_objAttachmentId == null || p_objAttachmentId.m_objItemID == null || !int.TryParse(p_objAttachmentId.m_strAttachmentID, out iIndex))
                return null;
            Mail objMail = GetMail((MailID)p_objAttachmentId.m_objItemID);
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
        /// Raises eGetMail for every mail of the folder (a single .mbx file scanned NORMAL has one), filtered by the GetParams.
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

        /// <summary>
        /// Reads the mail a .toc entry points at (p_iSize bytes at p_iOffset of the .mbx file), writes it
        /// with its external attachments as an EML file and maps it to a Mail.
        /// </summary>
        private Mail ReadMailFromMBX(MailID p_objMailId, string p_strFolderPath, string p_strFolderName, int p_iOffset, int p_iSize)
        {
            CFile objFile = new CFile(Path.Combine(p_strFolderPath, p_strFolderName));
            try
            {
                byte[] bytMail;
                if (!objFile.OpenFile() || !objFile.ReadData(out bytMail, (ulong)p_iOffset, (uint)p_iSize))
                    return null;
                ArrayList objAttachmentPaths, objEmbededNames;
                GetAttachmentsPath(ref bytMail, out objAttachmentPaths);
                GetEmbededContentNames(ref bytMail, out objEmbededNames);
                string strTempEml = m_objHelperClass.CreateNewFileNameIfFileAlreadyExists(m_objHelperClass.m_strDestinationPath, "Temp_MBOX", ".eml");
                File.WriteAllBytes(strTempEml, bytMail);
                string strEml = m_objHelperClass.m_strDestinationPath + m_ReaderGuid.ToString() + "_" + p_objMailId.m_strMailID + ".eml";
                SaveEmlWithExternalAttachments(strTempEml, strEml, objAttachmentPaths, objEmbededNames);
                Folder objFolder = m_objFolderList.ContainsKey(p_objMailId.m_objFolderID.m_strFolderID) ? m_objFolderList[p_objMailId.m_objFolderID.m_strFolderID].m_oFolder : null;
                return MapMail(p_objMailId, strEml, objFolder != null ? objFolder.m_folderPath : p_strFolderName);
            }
            catch (Exception ex)
            {
                m_objHelperClass.m_objLogFile.Error("[ReadMailFromMBX] " + ex.Message + "\n" + ex.StackTrace);
                return null;
            }
            finally
            {
                objFile.Dispose();
            }
        }

        /// <summary>
        /// Writes p_strEmlPath from the mail text in p_strTempEmlPath with the attachment files Eudora keeps
        /// outside the mail (the paths of its attachment lines, the embedded contents of its "Embedded" folder)
        /// attached, then deletes the temporary file.
        /// </summary>
        private void SaveEmlWithExternalAttachments(string p_strTempEmlPath, string p_strEmlPath, ArrayList p_objAttachmentPaths, ArrayList p_objEmbededNames)
        {
            Chilkat.Email objEmail = new Chilkat.Email();
            if (objEmail.LoadEml(p_strTempEmlPath))
            {
                ArrayList objFiles = new ArrayList(p_objAttachmentPaths ?? new ArrayList());
                foreach (string strName in p_objEmbededNames ?? new ArrayList())
                    objFiles.Add(Path.Combine(Path.Combine(Directory.Exists(m_strSrcFilePath) ? m_strSrcFilePath : Path.GetDirectoryName(m_strSrcFilePath), "Embedded"), strName));
                foreach (string strFile in objFiles)
                {
                    if (File.Exists(strFile.Trim()))
                        objEmail.AddFileAttachment(strFile.Trim());
                }
                objEmail.SaveEml(p_strEmlPath);
            }
            File.Delete(p_strTempEmlPath);
        }
    }

    /// <summary>
    /// A folder of the Eudora tree: its Folder, the directory that holds it and its .mbx file name.
    /// </summary>
    [Serializable]
    internal class FolderObject
    {
        internal Folder m_oFolder;
        internal string m_sFolderPath;
        internal string m_sFileName;

        internal FolderObject(Folder p_oFolder, string p_sFolderPath, string p_sFileName)
        {
            m_oFolder = p_oFolder;
            m_sFolderPath = p_sFolderPath;
            m_sFileName = p_sFileName;
        }
    }

    /// <summary>
    /// Where a mail listed in a .toc file lies in its .mbx file.
    /// </summary>
    [Serializable]
    internal class MessageOffset
    {
        internal MailID mailId;
        internal int MBXOffset;
        internal int MSGSize;
        internal string FolderPath;
        internal string FolderName;

        internal MessageOffset(MailID p_oMailId, int p_iMBXOffset, int p_iMSGSize, string p_sFolderPath, string p_sFolderName)
        {
            mailId = p_oMailId;
            MBXOffset = p_iMBXOffset;
            MSGSize = p_iMSGSize;
            FolderPath = p_sFolderPath;
            FolderName = p_sFolderName;
        }
    }

    /// <summary>
    /// A contact listed in a nickname .toc file.
    /// </summary>
    [Serializable]
    internal class ContactOffset
    {
        internal ContactEntry ContactEntry;
        internal string FolderPath;
        internal string FolderName;
        internal ContactID ContactId;

        internal ContactOffset(ContactEntry p_oContactEntry, string p_sFolderPath, string p_sFolderName, ContactID p_oContactId)
        {
            ContactEntry = p_oContactEntry;
            FolderPath = p_sFolderPath;
            FolderName = p_sFolderName;
            ContactId = p_oContactId;
        }
    }

    /// <summary>
    /// Header of a mailbox .toc file (TOC_HEADER_SIZE bytes); the message count is its last field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 104)]
    internal struct TocFileHeader
    {
        [FieldOffset(102)] internal short NumMsgs;
    }

    /// <summary>
    /// One message entry of a mailbox .toc file (MSG_ENTRY_SIZE bytes), starting with the mail's offset and size in the .mbx file.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 218)]
    internal struct MSGEntry
    {
        [FieldOffset(0)] internal int MBXOffset;
        [FieldOffset(4)] internal int MSGSize;
    }

    /// <summary>
    /// One entry of a nickname .toc file (CONTACT_ENTRY_SIZE bytes): where the address and the note of a nickname lie.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct ContactEntry
    {
        internal int Address_Offset;
        internal int Address_Length;
        internal int Note_Offset;
        internal int Note_Length;
    }
}
