/*
 * Keeps the per-case working state of the mail browser. It serves cached folder mail tables to the
 * UI, runs background threads that load folder items, saves case-level structures to binary files
 * and reads them back, records archive rows in the database, and prepares a review copy on a
 * shared location, with email notice. Serialization writes two files per case. The first holds the
 * folder-details dictionary, a compatibility hashtable and the attachment list. The second holds
 * the evidence table, its compatibility hashtable, contact evidence, the category dictionary and
 * eight export collections. The readers must consume them in exactly that order.
 * UploadFilesForReview sets the review folder that SendMailReviewViaSharedLocation links to, so
 * the upload has to run before that mail is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using MailExaminerManager;
using MailExaminerManager.Classes;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        /// <summary>
        /// Looks up the cached mail table for the selected node's folder in two steps: first by the
        /// node's file path in m_dictFilePathAndFolderDetails, then by the folder's unique ID in
        /// the inner dictionary. The result is null with Status false in several cases: a null tag,
        /// a mailbox node, a file path that is not cached, or a folder not cached while no
        /// processing indicator is shown. A tag that is not a Folder makes the cast throw; that is
        /// logged and gives the same null/false result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetAllMailsOfSelectedFolderFromCache(NodeDetails p_objNodeDetails, out bool Status)
        {
            // Status stays false unless one of the two success branches below sets it, so callers
            // can tell "no data" apart from "empty table".
            Status = false;

            DataTable dt = null;

            try
            {
                if (p_objNodeDetails == null)
                    throw new Exception("Selected Nodes Folder object is null.");

                // The tag's full type name is compared in lower case, so mailbox root nodes are
                // skipped without trying the Folder cast.
                if ((p_objNodeDetails.Tag != null) && p_objNodeDetails.Tag.GetType().ToString().ToLower() != "torteza.sysmessagingitems.mailbox")
                {
                    Folder objFolder = (Folder)p_objNodeDetails.Tag;

                    if ((objFolder == null))
                        throw new Exception("Selected Nodes Folder object is null.");

                    FolderID objFolderID = objFolder.m_objFolderID;

                    /// check if the given albsolute file path is in hash
                    if ((this.m_dictFilePathAndFolderDetails != null) && this.m_dictFilePathAndFolderDetails.ContainsKey(p_objNodeDetails.FilePath))
                    {
                        Dictionary<string, FolderItemsDataSource> foldersHash = null;
                        // The outer dictionary entry is fetched under
                        // lockDictionaryContainingDataTable, a static lock object shared by all
                        // BusinessLogic instances.
                        lock (BusinessLogic.lockDictionaryContainingDataTable)
                        {
                            foldersHash = this.m_dictFilePathAndFolderDetails[p_objNodeDetails.FilePath];
                        }
                        // Inner dictionaries are keyed by GetUniqueFolderID, the same string
                        // GetFolderItems uses as the loading thread's name.
                        string strFolderID = objFolderID.GetUniqueFolderID();
                        if (foldersHash != null && foldersHash.ContainsKey(strFolderID))
                        {
                            FolderItemsDataSource source = foldersHash[strFolderID];
                            dt = source.DataSource;
                            Status = true;
                            
                        }
                        else
                        {
                            // While a folder is still loading and its node shows processing, a
                            // blank mails table is returned with Status true, so the grid can show
                            // an empty list instead of an error.
                            if (p_objNodeDetails.isProcessingShown)
                            {
                                dt = GetBlankMailsDataTable(dt);
                                Status = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(CLASS_NAME, "GetAllMailsOfSelectedFolderFromCache", ex);
            }

            return dt;
        }
        /// <summary>
        /// Thread entry point; it takes object so it can be started with a thread parameter, which
        /// must be a FolderClickEnqueueThread. The current thread is named after the folder's
        /// unique ID and registered in m_hshEnqueueThreadsRunning while m_objManager.GetFolderItems
        /// loads the folder. The entry is removed in finally whether loading succeeds or throws.
        /// Errors are logged under the name GetMailsListFromFolder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GetFolderItems(object FolderClickTh)
        {
            // Starts empty so the finally block has a harmless key to look up if the cast fails
            // before the thread is named.
            string strThreadName = "";

            try
            {
                /// store the absolute file path of the selected node here
                FolderClickEnqueueThread p_objFolderClickThread = (FolderClickEnqueueThread)FolderClickTh;
                string p_objStrFilePath = p_objFolderClickThread.m_FilePath;
                /// store the folder id clicked
                FolderID p_objFolderID = p_objFolderClickThread.m_FolderID;
                Thread p_objThread = Thread.CurrentThread;
                p_objThread.Name = strThreadName = p_objFolderClickThread.m_FolderID.GetUniqueFolderID();
                // The running-thread table is keyed by folder ID, so other code can find the
                // thread that is loading a given folder.
                m_hshEnqueueThreadsRunning[strThreadName] = p_objThread;

                if (p_objFolderID == null)
                    throw new Exception("FolderID object is null.");

                m_objManager.GetFolderItems(p_objStrFilePath, p_objFolderID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailsListFromFolder", ex);
            }
            finally
            {
                // Cleanup has its own empty catch so that a failure while unregistering cannot
                // escape from the thread.
                try
                {
                    if (m_hshEnqueueThreadsRunning.ContainsKey(strThreadName))
                    {
                        m_hshEnqueueThreadsRunning.Remove(strThreadName);
                    }
                }
                catch { }
            }
        }

        /*Methods added for serialization*/
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveEvidenceList()
        {
            try
            {
                // Builds a one-row table with the evidence-list columns and passes it to Save as
                // TableType.EvidenceList against str_DataBasePath. The row holds the current case
                // ID, an empty evidence ID, the archive path and "false" for deleted. The archive
                // path is the case folder plus "\_", the case ID, "_" and the file name; for
                // example, folder C:\Data\Case_7 and case 7 give C:\Data\Case_7\_7_ followed by
                // the name. Any exception is swallowed without logging.
                DataTable dtEvidenceListData = EvidenceListInfo.getTableWithEvidenceListCols();
                DataRow drEvidenceListData = dtEvidenceListData.NewRow();
                drEvidenceListData["CaseID"] = MessageClass.i_CurrentCaseID;
                drEvidenceListData["EvidenceID"] = string.Empty;
                drEvidenceListData["EvidenceArchivePath"] = MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_EvidenceDataTableFileName;
                drEvidenceListData["EvidenceListDeleted"] = "false";
                dtEvidenceListData.Rows.Add(drEvidenceListData);
                int status = 0;
                Save(MessageClass.str_DataBasePath, TableType.EvidenceList, dtEvidenceListData, ref status);
            }
            catch (Exception)
            {
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveUIDataStructuresList()
        {
            try
            {
                // Same pattern for the UI business store. The archive path points at the file that
                // SerializeUIDataStructures writes first, and the row is saved as
                // TableType.UIBusinessStore.
                DataTable dtUIBusinessStoreData = UIBusinessStoreInfo.getTableWithUIBusinessStoreCols();
                DataRow drUIBusinessStoreData = dtUIBusinessStoreData.NewRow();
                drUIBusinessStoreData["CaseID"] = MessageClass.i_CurrentCaseID;
                drUIBusinessStoreData["UIBusinessStoreID"] = string.Empty;
                drUIBusinessStoreData["UIBusinessStoreArchivePath"] = MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_UIDataStructures;
                drUIBusinessStoreData["UIBusinessStoreArchiveDeleted"] = "false";
                dtUIBusinessStoreData.Rows.Add(drUIBusinessStoreData);

                int status = 0;
                Save(MessageClass.str_DataBasePath, TableType.UIBusinessStore, dtUIBusinessStoreData, ref status);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Restores the case structures from the two files that SerializeUIDataStructures writes,
        /// calling the readers in the same order as the writers. BinaryFormatter reads objects one
        /// after another from the current stream position, so any change to the write order or
        /// count must be mirrored here, or the casts in the readers fail. On any failure the open
        /// stream is closed and the error logged, and fields already read keep their restored
        /// values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DeSerializeUIDataStructures()
        {
            FileStream objSerialiseFS = null;
            BinaryFormatter objBinForm = null;
            try
            {
                // FileMode.Open throws if this case has never been saved; that is caught and
                // logged below.
                objSerialiseFS = new FileStream(MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_UIDataStructures, FileMode.Open, FileAccess.Read);
                objBinForm = new BinaryFormatter();

                DeSerializeFilePathAndFolderDetails(ref objSerialiseFS, ref objBinForm);
                DeSerializeFilePathAndAttachmentList(ref objSerialiseFS, ref objBinForm);

                objSerialiseFS.Close();

                // Second file: the evidence-list file. The evidence readers come first, then
                // categories, then export collections, matching SerializeUIDataStructures.
                objSerialiseFS = new FileStream(MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_EvidenceList, FileMode.Open, FileAccess.Read);
                objBinForm = new BinaryFormatter();
                DeSerializeEvidenceDT(ref objSerialiseFS, ref objBinForm);
                DeSerializeCategoryAndTheirNodesDict(ref objSerialiseFS, ref objBinForm);
                DeSerializeExportDataStructures(ref objSerialiseFS, ref objBinForm);
                objSerialiseFS.Close();
            }
            catch (Exception objEx)
            {
                // Closes whichever of the two streams was open when the failure happened.
                if (objSerialiseFS != null)
                {
                    objSerialiseFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeUIDataStructures", objEx);
            }            
        }
        /// <summary>
        /// this method gets the full path by appending current casename 
        /// </summary>
        /// <example>this method assumes that the file is stored in following location: "..\\CurrentApplicination\\CurrentCase\\"+FileName
        /// so when this method is called with only fileName -> then then it would return full path ie wiith the current case</example>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getfullPathFromCurrentCase(string FileName)
        {
            // Builds the same path shape used inline elsewhere in this class, with an underscore
            // and case ID before the name. For example, str_AppDestinationPath D:\Store\Case_3,
            // case 3 and "x.dat" give D:\Store\Case_3\_3_x.dat. An empty string is returned if
            // building fails.
            string operationStatus = string.Empty;

            try
            {
                StringBuilder strBldr = new StringBuilder(MessageClass.str_AppDestinationPath);
                strBldr.Append(@"\_");
                strBldr.Append(MessageClass.i_CurrentCaseID);
                strBldr.Append("_");
                strBldr.Append(FileName);

                operationStatus = strBldr.ToString();
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "getfullPathFromCurrentCase", e);
            }

            return operationStatus;
        }
        /// <summary>
        /// Writes two binary files in the case folder; FileMode.Create replaces any earlier copy.
        /// The first file holds the folder details with their compatibility hashtable, then the
        /// attachment list. The second holds the evidence table, its hashtable and contact evidence
        /// (all written by SerializeEvidenceDataTable), then the category dictionary, then the
        /// export collections. DeSerializeUIDataStructures depends on this exact sequence. On
        /// failure the stream is closed and the error logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SerializeUIDataStructures()
        {
            FileStream objSerialiseFS = null;
            BinaryFormatter objBinForm = null;
            try
            {
                objSerialiseFS = new FileStream(MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_UIDataStructures, FileMode.Create, FileAccess.Write);
                objBinForm = new BinaryFormatter();

                SerializeFilePathAndFolderDetails(ref objSerialiseFS, ref objBinForm);
                SerializeFilePathAndAttachmentList(ref objSerialiseFS, ref objBinForm);

                objSerialiseFS.Close();

                objSerialiseFS = new FileStream(MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_EvidenceList, FileMode.Create, FileAccess.Write);
                objBinForm = new BinaryFormatter();
                SerializeEvidenceDataTable(ref objSerialiseFS, ref objBinForm);
                SerializeCategoryAndTheirTreeNodes(ref objSerialiseFS, ref objBinForm);
                SerializeExportDataStructures(ref objSerialiseFS, ref objBinForm);
                objSerialiseFS.Close();
            }
            catch (Exception objEx)
            {
                if (objSerialiseFS != null)
                {
                    objSerialiseFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "SerializeUIDataStructures", objEx);
            } 
        }
        /// <summary>
        /// Writes eight objects in a fixed order: four export mail dictionaries, three attachment
        /// selections and the evidence contacts. DeSerializeExportDataStructures reads them back by
        /// position, so a new field must be added at the same place in both methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeExportDataStructures(ref FileStream objSerialiseFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                objBinForm.Serialize(objSerialiseFS, m_dicExpMails);
                objBinForm.Serialize(objSerialiseFS, m_dicExpEvidenceMails);
                objBinForm.Serialize(objSerialiseFS, m_dicExpSingleMail);
                objBinForm.Serialize(objSerialiseFS, m_dicExpSearchMails);
                objBinForm.Serialize(objSerialiseFS, m_arrLstSelectedAttachmentItems);
                objBinForm.Serialize(objSerialiseFS, m_arrLstSelectedEvidenceAttachmentList);
                objBinForm.Serialize(objSerialiseFS, m_arrLstSearchAttachmentList);
                objBinForm.Serialize(objSerialiseFS, m_dicExpEvidenceContacts);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeExportDataStructures", ex);
            }
        }
        /// <summary>
        /// Each Deserialize call takes the next object in the stream and casts it to
        /// Dictionary&lt;string, Message.ExportValue&gt;; the position alone decides which field
        /// receives it. If a cast fails, the fields after it keep their previous values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeSerializeExportDataStructures(ref FileStream objSerialiseFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                m_dicExpMails = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_dicExpEvidenceMails = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_dicExpSingleMail = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_dicExpSearchMails = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_arrLstSelectedAttachmentItems = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_arrLstSelectedEvidenceAttachmentList = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_arrLstSearchAttachmentList = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
                m_dicExpEvidenceContacts = (Dictionary<string, Message.ExportValue>)objBinForm.Deserialize(objSerialiseFS);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeExportDataStructures", ex);
            }
        }
        /// <summary>
        /// Writes the folder-details dictionary, then a Hashtable that maps each cached mail's
        /// complete mail ID to its row ID value, built from the rows of every folder table of every
        /// file path. The hashtable is written even when it is empty, so a reader always finds two
        /// objects here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeFilePathAndFolderDetails(ref FileStream objSerialiseFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                objBinForm.Serialize(objSerialiseFS, m_dictFilePathAndFolderDetails);

                /* To make prev data compatible, 
                 * we serialize a hashtable also
                 * containing MID and row Id info only 
                 * Key - MID , Value - Row ID
                 * * */
                Hashtable hash = new Hashtable();
                if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                {
                    foreach (KeyValuePair<string , Dictionary<string , FolderItemsDataSource>> filePathItem in m_dictFilePathAndFolderDetails)
                    {
                        Dictionary<string, FolderItemsDataSource> folderHash = filePathItem.Value;
                        foreach (KeyValuePair<string, FolderItemsDataSource> folderhashItem in folderHash)
                        {
                            DataTable CurrentFolderMailsTable = folderhashItem.Value.DataSource;
                            if (CurrentFolderMailsTable != null && CurrentFolderMailsTable.Rows.Count > 0)
                            {
                                foreach (DataRow dr in CurrentFolderMailsTable.Rows)
                                {
                                    // Each row is handled in its own try, so a row with a missing
                                    // column is logged and skipped without losing the rest of the
                                    // hashtable.
                                    try
                                    {
                                        string key = Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                        object val = dr[MessageClass.constants.MailsDTCols.ID];
                                        // The first row seen for an ID wins. If mail ID "M1"
                                        // appears in two folder tables with row IDs 4 and 9 in
                                        // enumeration order, the hashtable keeps 4.
                                        if (!hash.ContainsKey(key))
                                        {
                                            hash.Add(key, val);
                                        }
                                    }
                                    catch (Exception exi)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, "SerializeFilePathAndFolderDetails", "while adding obj to hashTable", exi);
                                    }
                                }
                            }
                        }
                    }
                }

                objBinForm.Serialize(objSerialiseFS, hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeFilePathAndFolderDetails", ex);
            }
        }
        /// <summary>
        /// Sends the file at p_strAttachment as an attachment. The server, port and credentials
        /// come from MessageClass.MailSetting, and the sender address serves both as From and as
        /// the login name. It returns true only if SmtpClient.Send finishes without throwing. A
        /// missing file, a malformed address, a non-numeric port or a send failure is logged and
        /// gives false. MailSettingsEntered checks that the same four settings are non-empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SendMailReviewViaMail(string p_strAttachment, string p_strTo, string p_strSubject, string p_strMessage)
        {
            bool status = false;

            try
            {
                MailMessage mailMessage = new MailMessage();
                // The Attachment constructor opens the file path, so a bad path fails here, before
                // any connection is made.
                System.Net.Mail.Attachment attachMail = new System.Net.Mail.Attachment(p_strAttachment);
                mailMessage.Attachments.Add(attachMail);

                mailMessage.Body = p_strMessage;
                mailMessage.To.Add(p_strTo);
                mailMessage.Subject = p_strSubject;
                MailAddress sender = new MailAddress(MessageClass.MailSetting.SenderEmailAddress);
                mailMessage.From = sender;
                // The port is stored as a string and converted here; a value such as "25a" throws
                // FormatException, which is caught and gives false.
                SmtpClient smtpClient = new SmtpClient(MessageClass.MailSetting.SMTPServer)
                {
                    Credentials = new NetworkCredential(MessageClass.MailSetting.SenderEmailAddress, MessageClass.MailSetting.Password),
                    Port = Convert.ToInt32(MessageClass.MailSetting.Port),
                    EnableSsl = false,
                    DeliveryMethod = SmtpDeliveryMethod.Network
                };

                smtpClient.Send(mailMessage);
                status = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SendMailReviewViaMail", ex);
                status = false;
            }

            return status;
        }
        /// <summary>
        /// When the case ID is above zero, points str_AppDestinationPath at a Case_&lt;id&gt;
        /// subfolder and creates it if needed. For example, C:\App with case 5 becomes
        /// C:\App\Case_5. Calling again leaves C:\App\Case_5 unchanged, because its last segment
        /// already matches. C:\App\Case_4 with case 5 becomes C:\App\Case_4\Case_5. A case ID of
        /// zero or below leaves the path as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CreateAppStoragePathAccordingToCase()
        {
            try
            {
                /// create dir with name = CaseName
                if (MessageClass.i_CurrentCaseID > 0)
                {
                    string strPathofCaseDir = "Case_" + MessageClass.i_CurrentCaseID;
                    //its checked to handle the infinite loop created the "Case_" dir again & again
                    string strPath = MessageClass.str_AppDestinationPath.TrimEnd('\\');
                    // Trailing backslashes are trimmed only for this comparison. If the last
                    // segment matches, the untrimmed original path is kept, including any trailing
                    // backslash.
                    string strdirName = strPath.Substring(strPath.LastIndexOf('\\') + 1);

                    if (strdirName == strPathofCaseDir)
                    {
                        strPath = MessageClass.str_AppDestinationPath;
                    }
                    else
                    {
                        strPath = MessageClass.str_AppDestinationPath + "\\" + strPathofCaseDir;
                    }

                    // Directory.CreateDirectory also creates any missing parent folders; both
                    // branches end with the global path pointing at the case folder.
                    if (!Directory.Exists(strPath))
                    {
                        Directory.CreateDirectory(strPath);
                        MessageClass.str_AppDestinationPath = strPath;
                    }
                    else
                    {
                        MessageClass.str_AppDestinationPath = strPath;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAppStoragePathAccordingToCase", ex);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SendMailReviewViaSharedLocation()
        {
            bool status = false;

            try
            {
                MailMessage mailMessage = new MailMessage();
                mailMessage.IsBodyHtml = true;
                mailMessage.Body = "Please launch exe from following link : \n  <a href=\"file:///" + MessageClass.str_ReviewFileDestinationFolderPath + @"\MailExaminer.exe" + "\">" + MessageClass.str_ReviewFileDestinationFolderPath + @"\MailExaminer.exe" + "</a>\n";
                // A null review message is left out; an empty one still appends ". ".
                if (MessageClass.str_SendForReviewMessage != null)
                {
                    mailMessage.Body += ". " + MessageClass.str_SendForReviewMessage;
                }

                mailMessage.Subject = MessageClass.str_SendForReviewSubject;
                mailMessage.To.Add(MessageClass.str_SendForReviewReviewerEmail);
                mailMessage.From = new MailAddress(MessageClass.MailSetting.SenderEmailAddress);
                SmtpClient smtpClient = new SmtpClient(MessageClass.MailSetting.SMTPServer)
                {
                    Credentials = new NetworkCredential(MessageClass.MailSetting.SenderEmailAddress, MessageClass.MailSetting.Password),
                    Port = Convert.ToInt32(MessageClass.MailSetting.Port),
                    EnableSsl = false,
                    DeliveryMethod = SmtpDeliveryMethod.Network
                };

               
                smtpClient.Send(mailMessage);
                status = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SendMail", ex);
            }

            return status;
        }
        /// <summary>
        /// Returns true only when the SMTP server, sender address, password and port are all
        /// non-null and non-empty. Whitespace-only values pass, and the port is not checked for
        /// being numeric here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool MailSettingsEntered()
        {
            bool status = false;

            try
            {
                /*
                 * string.IsNullOrEmpty checks for the length, so if its not null on empty,
                 * then the string has some charecters
                 */ 
                if (!string.IsNullOrEmpty(MessageClass.MailSetting.SMTPServer) &&
                    !string.IsNullOrEmpty(MessageClass.MailSetting.SenderEmailAddress) &&
                    !string.IsNullOrEmpty(MessageClass.MailSetting.Password) &&
                    !string.IsNullOrEmpty(MessageClass.MailSetting.Port))
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "MailSettingsEntered", ex);
            }

            return status;
        }
        /// <summary>
        /// Replaces every character from Path.GetInvalidFileNameChars with '_' and then cuts the
        /// result to 250 characters. For example, "a/b:c" becomes "a_b_c". A null input makes
        /// Replace throw; that is logged and null is returned. The method is static, and it logs
        /// through the static m_objLogFile.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string RemoveInvalidCharsFromFileName(string filename)
        {
            string validFilename = filename;
            try
            {
                foreach (char invChar in Path.GetInvalidFileNameChars())
                {
                    validFilename = validFilename.Replace(invChar, '_');
                }
                if (validFilename.Length > 250)
                {
                    /* i am checking for 250 and name folder with 250 charecters only... coz in 
                     * UploadFilesForReview method = in 'p_objWebClient.UploadFile(p_uriFilePath, f);' line - 
                     * The filename or extension is too long, f = Local f path of the attachmnent,
                     * so the problem yet not solved , but this value vold b 260 but i checked for 
                     * 250 charecters only to handle..
                     * */
                    validFilename = validFilename.Substring(0, 250);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveInvalidCharsFromFileName", e);
            }
            return validFilename;
        }
        /// <summary>
        /// copy to shared name
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool UploadFilesForReview()
        {
            // Creates a timestamped review folder under the shared location and copies into it
            // everything needed to run the review there. That covers the serialized review file,
            // the executable with its config and manifest, images, localized resources, supporting
            // libraries, an XML mapping and three map files. Local copies of the review file and
            // the map files are deleted after each upload succeeds. The method returns true only
            // if all direct UploadFile and Delete calls here succeed. Failures inside uploadFile
            // and uploadFileInsideFolder are logged there and do not stop the sequence.
            bool operationStatus = false;
            String destFolderPath = string.Empty;

            try
            {
                try
                {
                    // create new folder name at shared location for review.
                    destFolderPath = MessageClass.str_SendForReviewSharedLocation + @"\" + MessageClass.str_ProductName + "_" + MessageClass.str_CaseName;
                    // The current time is formatted with the current culture and then passed
                    // through RemoveInvalidCharsFromFileName. Separators such as slashes and
                    // colons become underscores, and the next line turns spaces into underscores,
                    // so the timestamp can be used in a folder name.
                    string date = DateTime.Now.ToString();
                    string date2 = BusinessLogic.RemoveInvalidCharsFromFileName(date);
                    destFolderPath = destFolderPath + "_" + date2.Replace(' ', '_');
                    // Stored globally so that SendMailReviewViaSharedLocation can build its link
                    // to this folder.
                    MessageClass.str_ReviewFileDestinationFolderPath = destFolderPath;
                    Directory.CreateDirectory(destFolderPath);
                }
                catch (Exception)
                {
                }

                // upload the serialized file for review
                WebClient wb = new WebClient();
                
                // Substring from the last backslash keeps that backslash, so source C:\T\r.dat
                // appends \r.dat to the folder path. A source path without a backslash makes
                // Substring(-1) throw, which ends the method with false.
                string destFilePath = destFolderPath + MessageClass.str_SourceReviewFilePath.Substring(MessageClass.str_SourceReviewFilePath.LastIndexOf('\\'));
                // A local or UNC path becomes a file: URI, so WebClient writes the file through a
                // file request instead of HTTP.
                Uri p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_SourceReviewFilePath);

                // The shared-location path is passed on before the local source is deleted on the
                // next line.
                AddReviewSharedLocationToConfigFile(destFilePath);

                File.Delete(MessageClass.str_SourceReviewFilePath);

                // upload MailExaminer.exe i.e. application
                destFilePath = destFolderPath + @"\MailExaminer.exe";
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_SourceReviewerFolderPath+@"\MailExaminer.exe");

                // upload MailExaminer.exe.config i.e. XML config settings for application
                destFilePath = destFolderPath + @"\MailExaminer.exe.config";
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_SourceReviewerFolderPath + @"\MailExaminer.exe.config");

                // upload MailExaminer.exe.manifest i.e. Manifest for program
                destFilePath = destFolderPath + @"\MailExaminer.exe.manifest";
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_SourceReviewerFolderPath + @"\MailExaminer.exe.manifest");

                // upload Images/NoPreviewAvailable.gif
                try
                {
                    // Optional assets are wrapped in try blocks. Any error from the helper is
                    // logged as UploadSerializedReviewFile, and the upload moves on.
                    uploadFileInsideFolder(destFolderPath, wb, "Images", "NoPreviewAvailable.gif");
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, "UploadSerializedReviewFile", e);
                }

                //attchments proj
                try
                {
                    uploadFileInsideFolder(destFolderPath, wb, "en-US", "MailPreview.resources.dll");
                    uploadFileInsideFolder(destFolderPath, wb, "en-US", "SysMessagingPreviewList.resources.dll");
                    uploadFileInsideFolder(destFolderPath, wb, "ja", "MailPreview.resources.dll");
                    uploadFileInsideFolder(destFolderPath, wb, "ja", "SysMessagingPreviewList.resources.dll");
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, "UploadSerializedReviewFile", e);
                }

                // Each library name is resolved next to the running assembly by uploadFile; a
                // missing file is logged there and the remaining uploads continue.
                uploadFile(destFolderPath, wb, "Itenso.Rtf.Converter.Html.dll");
                uploadFile(destFolderPath, wb, "Itenso.Rtf.Interpreter.dll");
                uploadFile(destFolderPath, wb, "Itenso.Rtf.Parser.dll");
                uploadFile(destFolderPath, wb, "Itenso.Sys.dll");

                uploadFileInsideFolder(destFolderPath , wb , "XML" , "AttachmentCategoryIconMapping.xml");
                
                uploadFile(destFolderPath, wb, "dsoframer.ocx");
                uploadFile(destFolderPath, wb, "Tarro.Windows.Forms.RichTextBox.dll");
                uploadFile(destFolderPath, wb, "itextsharp.dll");

                uploadFile(destFolderPath, wb, "PDFView.dll");
                uploadFile(destFolderPath, wb, "PdfSharp.dll");
                uploadFile(destFolderPath, wb, "PDFLibNet.dll");

                uploadFile(destFolderPath, wb, "MailPreview.dll");
                uploadFile(destFolderPath, wb, "SYSLocalLibrary.dll");
                uploadFile(destFolderPath, wb, "SysMessagingPreviewList.dll");

                uploadFile(destFolderPath, wb, "MailExaminerCommon.dll");
                uploadFile(destFolderPath, wb, "SysMVPCommon.dll");
                uploadFile(destFolderPath, wb, "AxInterop.DSOFramer.dll");
                uploadFile(destFolderPath, wb, "Be.Windows.Forms.HexBox.dll");
                uploadFile(destFolderPath, wb, "CG.Controls.Grid.dll");
                uploadFile(destFolderPath, wb, "ChilkatDotNet2.dll");
                uploadFile(destFolderPath, wb, "Interop.DSOFramer.dll");
                uploadFile(destFolderPath, wb, "log4net.dll");
                uploadFile(destFolderPath, wb, "Logger.dll");
                uploadFile(destFolderPath, wb, "MessagingHelper.dll");
                uploadFile(destFolderPath, wb, "SysHexEditor.dll");
                uploadFile(destFolderPath, wb, "SysMessagingItems.dll");
                uploadFile(destFolderPath, wb, "UIGadgets.dll");

                //upload mail map file
                destFilePath = destFolderPath + @"\" + MessageClass.str_MailMapFileName;
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_AppDestinationPathWithoutCase +@"\"+ MessageClass.str_MailMapFileName);
                File.Delete(MessageClass.str_AppDestinationPathWithoutCase + @"\" + MessageClass.str_MailMapFileName);

                //AttachmentMap File
                destFilePath = destFolderPath + @"\" + MessageClass.str_AttachmentMapFileName;
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_AppDestinationPathWithoutCase + @"\" + MessageClass.str_AttachmentMapFileName);
                File.Delete(MessageClass.str_AppDestinationPathWithoutCase + @"\" + MessageClass.str_AttachmentMapFileName);

                //upload contact map file
                destFilePath = destFolderPath + @"\" + MessageClass.ContactMap;
                p_uriDestFilePath = new Uri(destFilePath);
                wb.UploadFile(p_uriDestFilePath, MessageClass.str_AppDestinationPathWithoutCase + @"\" + MessageClass.ContactMap);
                File.Delete(MessageClass.str_AppDestinationPathWithoutCase + @"\" + MessageClass.ContactMap);

                // Reached only after the last map file has been uploaded and deleted.
                operationStatus = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UploadSerializedReviewFile", ex);
            }

            return operationStatus;
        }
        /// <summary>
        /// method to upload files inside folders.
        /// this method creats the dir locally as well as uploads file in that dir
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void uploadFileInsideFolder(string p_strDestFolderPath, WebClient p_objWebClient, string p_sourceDirectoryName, string p_fileName)
        {
            // Uploads a file that sits in a subfolder next to the running assembly to the same
            // relative subfolder at the destination. The destination subfolder is created first;
            // that is a no-op if it already exists. Errors are logged and not rethrown, so the
            // caller's own try around this call does not see them.
            String p_strFileName = string.Empty;

            try
            {
                // For example, "en-US" and "MailPreview.resources.dll" give
                // en-US\MailPreview.resources.dll, which uploadFile resolves on both the source
                // and the destination side.
                p_strFileName = Path.Combine(p_sourceDirectoryName, p_fileName);

                /*
                 * here i am creating the remote directory inside this local call..
                 * but this can be changed, may be the local caller can create the dir and
                 * the use this method..
                 * */
                Directory.CreateDirectory(Path.Combine(p_strDestFolderPath, p_sourceDirectoryName));
                uploadFile(p_strDestFolderPath, p_objWebClient, p_strFileName);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "uploadFileInsideFolder", ex);
            }
            finally
            {
                p_strDestFolderPath = null;
                p_objWebClient = null;
                p_sourceDirectoryName = null;
                p_fileName = null;
                p_strFileName = null;
            }
        }
        /// <summary>
        /// upload file to the specified location.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void uploadFile(string p_strDestFolderPath, WebClient p_objWebClient, string p_fileName)
        {
            // Copies one file from the directory of the executing assembly to the destination
            // folder under the same relative name, through WebClient.UploadFile with a file URI.
            // For example, name "a.dll", assembly folder C:\Tool and destination D:\R\Case copy
            // C:\Tool\a.dll to D:\R\Case\a.dll. Failures are logged and swallowed.
            String p_strSourceFilePath;
            Uri p_uriFilePath;
            string strFilePath;

            try
            {
                //since project and exe will be in same dir.. using the location dir path of current dir..
                p_strSourceFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), p_fileName);

                // absolute path on shared location.
                strFilePath = Path.Combine(p_strDestFolderPath, p_fileName);
                p_uriFilePath = new Uri(strFilePath);

                p_objWebClient.UploadFile(p_uriFilePath, p_strSourceFilePath);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "uploadFile", ex);
            }
            finally
            {
                p_strDestFolderPath = null;
                p_objWebClient = null;
                p_fileName = null;
                p_uriFilePath = null;
                strFilePath = null;
            }
        }
        /// <summary>
        /// Writes the case ID, then m_dtMailsReviewList, to "_&lt;caseID&gt;_Review.dat" in the
        /// given folder; any reader must take the int first and the table second. Trailing
        /// backslashes are trimmed, so C:\R\ and C:\R give the same file. A null or empty path is
        /// logged and nothing is written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SerializeMailsReviewDataTable(string Path)
        {
            FileStream objSerialiseFS = null;
            try
            {
                if (string.IsNullOrEmpty(Path))
                    throw new Exception("Path is null.");

                Path = Path.TrimEnd('\\');

                //Serialing multiple entres according to case Id
                objSerialiseFS = new FileStream(Path + @"\_" + MessageClass.i_CurrentCaseID + "_Review.dat", FileMode.Create, FileAccess.Write);
                BinaryFormatter objBinForm = new BinaryFormatter();
                //Storing current case id is seperate to avoid multiple data set exception.
                objBinForm.Serialize(objSerialiseFS, MessageClass.i_CurrentCaseID);
                objBinForm.Serialize(objSerialiseFS, m_dtMailsReviewList);
                objSerialiseFS.Close();
            }
            catch (Exception ex)
            {
                if (objSerialiseFS != null)
                {
                    objSerialiseFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "SerializeReviewDataTable", ex);
            }
        }
        /// <summary>
        /// Writes the evidence table, then a compatibility Hashtable, then contact evidence, all on
        /// the stream that SerializeUIDataStructures opened. Mail rows map the complete mail ID to
        /// the ID column, and attachment rows map the complete attachment ID to the attachment ID
        /// object column. Rows of other evidence types are skipped, and the first entry for an ID
        /// wins. The hashtable is written even when it is empty, so the object count stays fixed
        /// for the reader.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeEvidenceDataTable(ref FileStream objSerialiseFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                objBinForm.Serialize(objSerialiseFS, m_dtEvidenceList);

                /*To make prev file compatible*/
                Hashtable hash = new Hashtable();
                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    string strMailID = null;
                    string strAttID = null;
                    string strEvdType = null;
                    object objRowId = null;
                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        try
                        {
                            strEvdType = null;
                            strMailID = null; strAttID = null;
                            objRowId = null;
                            // Convert.ToString turns a DBNull evidence type into an empty string,
                            // which matches neither type, so such a row is skipped. The comparison
                            // ignores case.
                            strEvdType = Convert.ToString(dr["EvidenceType"]);
                            if (strEvdType.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                            {
                                strMailID = Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                objRowId = dr[MessageClass.constants.MailsDTCols.ID];
                                if (!hash.ContainsKey(strMailID))
                                {
                                    hash.Add(strMailID, objRowId);
                                }
                            }
                            else if (strEvdType.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                            {
                                strAttID = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                                objRowId = dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                                if (!hash.ContainsKey(strAttID))
                                {
                                    hash.Add(strAttID, objRowId);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", "while generating hash table", ex);
                        }
                    }
                }
                objBinForm.Serialize(objSerialiseFS, hash);

                // Contact evidence goes next on the same stream, before SerializeUIDataStructures
                // writes the category dictionary, and the reader follows this order.
                SerializeContactEvidenceDT(ref objSerialiseFS, ref objBinForm);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", ex);
            }
        }
        /// <summary>
        /// Writes the category-to-extension dictionary as a single object. In
        /// DeSerializeUIDataStructures it is read back by DeSerializeCategoryAndTheirNodesDict,
        /// after the evidence data and before the export collections.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeCategoryAndTheirTreeNodes(ref FileStream SerialiseFS, ref BinaryFormatter BinForm)
        {
            try
            {
                BinForm.Serialize(SerialiseFS, m_dictCategoryAndTheirExtensions);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeCategoryAndTheirTreeNodes", ex);
            }
        }
    }
}
