/*
 * Helpers of the partial BusinessLogic class that connect the WinForms evidence tree, the reader
 * manager m_objManager and the per-file caches of folder data and attachments. Mail, search-item
 * and source-file lookups are passed on to m_objManager. The cache readers take
 * lockDictionaryContainingDataTable around m_dictFilePathAndFolderDetails. After DeserializeReader
 * rebuilds readers from archive files, tree counts are refreshed by walking folder nodes and
 * attachment-extension nodes and raising the numbers in their text. Review files are read back as
 * a fixed sequence of serialized objects. Most methods log any exception through m_objLogFile and
 * return a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using TORTEZA.MailExaminerCommon;
using System.IO;
using TORTEZA.Reader;

using TORTEZA.Reader.Reader2;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using TORTEZA.SysMessagingItems;
using System.Xml;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Configuration;
using System.Drawing.Imaging;
using System.Threading;
using System.Runtime.CompilerServices;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Funtions

        /// <summary>
        /// Searches only the second level of the tree, the children of each root node, for a node
        /// whose NodeDetails.FilePath equals p_filePath, ignoring case through ToUpper. Root nodes
        /// themselves are never compared. Returns null when nothing matches or when an error occurs
        /// before a match.
        /// </summary>
        internal TreeNode findEvidenceTreeNode(TreeView trvEvidence, string p_filePath)
        {
            TreeNode rootNode = null;
            try
            {
                foreach (TreeNode tn in trvEvidence.Nodes)
                {
                    // The break at 43 only leaves this inner loop, so the outer loop goes on
                    // through later roots. A match under a later root replaces one found earlier,
                    // so the last match wins.
                    foreach (TreeNode node in tn.Nodes)
                    {
                        // Assumes every child's Tag is a TagValue wrapping a NodeDetails. Any
                        // other Tag fails here, the error is caught at 49 and logged, and the
                        // whole search ends with whatever was found so far.
                        string strNodeFilePath = ((NodeDetails)((TagValue)node.Tag).Tag).FilePath;
                        // Null stored paths are skipped. A null p_filePath throws on ToUpper as
                        // soon as a non-null path is compared, and the error is logged.
                        if (strNodeFilePath != null && strNodeFilePath.ToUpper() == p_filePath.ToUpper())
                        {
                            rootNode = node;
                            break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "findEvidenceTreeNode", ex);
            }
            return rootNode;
        }

        /// <summary>
        /// Applies f_objFont to every control in the collection and recurses into each control's
        /// own Controls, so a whole subtree of a form gets one font. Errors on a single control are
        /// swallowed by the inner catch, so the remaining siblings are still processed. Nothing is
        /// logged.
        /// </summary>
        internal void SetFont(System.Drawing.Font f_objFont, Control.ControlCollection f_objControls)
        {
            try
            {
                foreach (Control objChildControl in f_objControls)
                {
                    try
                    {
                        string strControlName = objChildControl.Name;
                        // This is an exact type comparison, so a ToolStrip subclass such as
                        // MenuStrip or StatusStrip fails the test and its items are not set here.
                        // ToolStrip items are not part of Controls, which is why they need their
                        // own loop.
                        if (objChildControl.GetType() == typeof(ToolStrip))
                        {
                            List<ToolStripItemCollection> m_ListToolStripCollection = new List<ToolStripItemCollection>();
                            ToolStrip m_ToolStrip = (ToolStrip)objChildControl;
                            foreach (ToolStripItem item in m_ToolStrip.Items)
                            {
                                // Items with an empty Name keep their current font.
                                if (!item.Name.Equals(""))
                                {
                                    item.Font = f_objFont;
                                }
                            }
                        }
                        objChildControl.Font = f_objFont;
                        if (objChildControl.Controls.Count > 0)
                        {
                            SetFont(f_objFont, objChildControl.Controls);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the m_dtEvidenceList reference itself, so changes made by the caller act on the
        /// shared table.
        /// </summary>
        internal DataTable GetEvidenceListDataTable()
        {
            return m_dtEvidenceList;
        }

        /// <summary>
        /// Reads a review file as separately serialized objects in this order: case ID, review
        /// status, sender address, shared location, evidence DataTable, mail count, attachment
        /// count, one discarded object, then a Hashtable. The read order must match the order in
        /// which the file was written. Reading a value out of place fails its cast, and the error
        /// is logged and returns false.
        /// </summary>
        internal bool DeserializeReviewFile(string p_strReviewFilePath, out string p_strerrorMasg)
        {
            bool bResult = false;
            p_strerrorMasg = null;
            FileStream m_objFileStream = null;


            try
            {
                m_objFileStream = new FileStream(p_strReviewFilePath, FileMode.Open, FileAccess.Read);
                BinaryFormatter m_binaryFormatter = new BinaryFormatter();
                // Every type resolved during the Deserialize calls below goes through the
                // AllowedTypesBinder built from ReviewFileTypes.
                m_binaryFormatter.Binder = new AllowedTypesBinder(ReviewFileTypes);

                // The first object must be a boxed int. A file that starts with anything else
                // fails this cast, is logged, and returns false with a null message.
                int caseID = (int)m_binaryFormatter.Deserialize(m_objFileStream);

                // This check runs before anything is stored, so a file from another case leaves
                // DeserializedReviewFileValues untouched. It is the only path that sets
                // p_strerrorMasg, and the finally block still closes the stream on this early
                // return.
                if (caseID != MessageClass.i_CurrentCaseID)
                {
                    p_strerrorMasg = "The reviewed file does not belong to the current case.";
                    return bResult;
                }

                // Values are assigned one at a time. If a later read fails, the fields already set
                // keep their new values while the method returns false with a null message.
                MessageClass.DeserializedReviewFileValues.CaseID = caseID;
                string strReviewStatus = (string)m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.ReviewStatus = strReviewStatus;
                MessageClass.DeserializedReviewFileValues.SendersEmailAddress = (string)m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.SharedLocation = (string)m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.EvidenceDT = (DataTable)m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.MailCount = (int)m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.AttachmentCount = (int)m_binaryFormatter.Deserialize(m_objFileStream);
                // the contacts count, which the review file holds before the tags
                m_binaryFormatter.Deserialize(m_objFileStream);
                MessageClass.DeserializedReviewFileValues.EvidenceHT = (Hashtable)m_binaryFormatter.Deserialize(m_objFileStream);

                bResult = true;
                m_objFileStream.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeserializeReviewFile", ex);
            }
            finally
            {
                if (m_objFileStream != null)
                    m_objFileStream.Close();
            }
            return bResult;
        }

        /// <summary>
        /// Finds the first attachment of p_objMail whose name equals AttachmentName and returns its
        /// Attachment_ID, or null. A null or empty name, a null mail, or a mail without attachments
        /// throws inside the try and is only logged, so callers see null in every failure case.
        /// </summary>
        internal AttachmentID GetAttachmentID(Mail p_objMail, string AttachmentName)
        {
            AttachmentID objAttachID = null;
            try
            {
                if (string.IsNullOrEmpty(AttachmentName))
                {
                    throw new Exception("AttachmentName is null.");
                }
                else if (p_objMail == null)
                {
                    throw new Exception("Mail object is null.");
                }
                ArrayList objAttchmtsAL = p_objMail.Attachments;
                if (objAttchmtsAL == null || objAttchmtsAL.Count == 0)
                {
                    throw new Exception("Unable to retrieve attachments list from Mail object.");
                }
                for (int iCount = 0; iCount < objAttchmtsAL.Count; iCount++)
                {
                    try
                    {
                        // Null entries are skipped. An entry that is not an Attachment fails the
                        // cast, is logged at 190, and the loop moves on to the next index.
                        if (objAttchmtsAL[iCount] != null)
                        {
                            Attachment objAttach = (Attachment)objAttchmtsAL[iCount];
                            string strAttachmentName = objAttach.FileName;
                            // Embedded messages are matched under their FileName plus ".eml". For
                            // example, an embedded item with FileName "Report" matches
                            // "Report.eml" but not "Report". All comparisons are ordinal and
                            // case-sensitive.
                            if (objAttach.IsEmbeded)
                            {
                                strAttachmentName += ".eml";
                                if (strAttachmentName == AttachmentName)
                                {
                                    objAttachID = objAttach.Attachment_ID;
                                    break;
                                }
                            }
                            else if (strAttachmentName == AttachmentName)
                            {
                                objAttachID = objAttach.Attachment_ID;
                                break;
                            }
                        }
                    }
                    catch (Exception ex3)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "GetAttachmentID", "for", ex3);
                    }
                }
            }
            catch (Exception ex2)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachmentID", ex2);
            }
            return objAttachID;
        }

        internal object GetMailList(string p_SelectedFilePath, MailID[] p_objMailID)
        {
            object objArr = null;
            try
            {
                // The path and IDs are passed to m_objManager.GetMailList, and any exception it
                // raises is logged rather than thrown.
                m_objManager.GetMailList(p_SelectedFilePath, p_objMailID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailList", ex);
            }
            return objArr;
        }

        /// <summary>
        /// Turns ByteArrHtmlBody into a string in two passes. The first is a UTF-8 decode used only
        /// to find a "charset=" declaration in the markup. The second is the real decode with the
        /// chosen encoding. Returns null when the mail or its body bytes are missing or empty, or
        /// when the encoding cannot be resolved.
        /// </summary>
        internal string GetHtmlBodyFromByteArr(Mail objMail)
        {
            string strHtml = "";
            string strHtmlBody = null;
            try
            {
                if (objMail != null && objMail.ByteArrHtmlBody != null && objMail.ByteArrHtmlBody.Length > 0)
                {
                    string str = string.Empty;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    str = utf8.GetString(objMail.ByteArrHtmlBody);

                    string strChrSet = "charset=";
                    int iCharSetLoc = str.IndexOf(strChrSet, StringComparison.OrdinalIgnoreCase);

                    int iIndOfDoubleQtEndQt = -1;
                    int iCharLength = 0;
                    Encoding enc = null;

                    if (iCharSetLoc != -1)
                    {
                        iCharSetLoc += strChrSet.Length;
                        // The charset name ends at the first double quote after it, or else the
                        // first semicolon, or else the first space, searching from one character
                        // past the start of the name. For example, content="text/html;
                        // charset=windows-1252"> puts iCharSetLoc at "w" and finds the closing
                        // quote after "1252", so strHtml becomes "windows-1252".
                        iIndOfDoubleQtEndQt = str.IndexOf(@"""", iCharSetLoc + 1);
                        if (iIndOfDoubleQtEndQt == -1)
                            iIndOfDoubleQtEndQt = str.IndexOf(";", iCharSetLoc + 1);
                        if (iIndOfDoubleQtEndQt == -1)
                            iIndOfDoubleQtEndQt = str.IndexOf(" ", iCharSetLoc + 1);

                        // If no terminator is found, strHtml stays empty and decoding falls back
                        // to UTF-8 at 254.
                        if (iIndOfDoubleQtEndQt != -1 && iIndOfDoubleQtEndQt > iCharSetLoc)
                            iCharLength = iIndOfDoubleQtEndQt - iCharSetLoc;

                        if (iCharLength > 0)
                            strHtml = str.Substring(iCharSetLoc, iCharLength);
                    }

                    // A known InternetCodepage always takes precedence over the charset in the
                    // markup. The value -1 means none, and only then is the parsed name used.
                    if (objMail.InternetCodepage != -1)
                        enc = Encoding.GetEncoding(objMail.InternetCodepage);
                    else
                    {
                        // Only lowercase "unicode" matches, because Contains is case-sensitive. A
                        // name that Encoding.GetEncoding does not know throws ArgumentException,
                        // which is logged and yields null.
                        if (strHtml.Contains("unicode") || strHtml.Trim() == "")
                            enc = Encoding.GetEncoding("utf-8");
                        else
                            enc = Encoding.GetEncoding(strHtml);
                    }
                    strHtmlBody = enc.GetString(objMail.ByteArrHtmlBody);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetHtmlBody", ex);
            }
            return strHtmlBody;
        }

        /// <summary>
        /// Returns the ItemCount of the cached FolderItemsDataSource for the file and folder ID. It
        /// returns 0 when the file or folder is not cached, when that folder's DataSource is null,
        /// or when an error occurs, so 0 does not distinguish an empty folder from a missing entry.
        /// </summary>
        internal int GetTotalMailsCountOfFolderFromCache(string SourceFilePath, string UniqueFolderID)
        {
            int iMailsCount = 0;
            try
            {
                // The count and key checks on the outer dictionary run before the lock is taken.
                // The lookup and every read of the inner dictionary happen inside the lock, and
                // Monitor.Exit sits in finally so an exception cannot leave the lock held.
                if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                {
                    if (m_dictFilePathAndFolderDetails.ContainsKey(SourceFilePath))
                    {
                        Dictionary<string, FolderItemsDataSource> f_dictTmp = null;
                        Monitor.Enter(lockDictionaryContainingDataTable);
                        try
                        {
                            f_dictTmp = m_dictFilePathAndFolderDetails[SourceFilePath];

                            if (f_dictTmp != null)
                            {
                                if (f_dictTmp.ContainsKey(UniqueFolderID))
                                {
                                    FolderItemsDataSource objFID = f_dictTmp[UniqueFolderID];
                                    if (objFID.DataSource != null)
                                    {
                                        iMailsCount = objFID.ItemCount;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            Monitor.Exit(lockDictionaryContainingDataTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetTotalMailsCountOfFolderFromCache", ex);
            }
            return iMailsCount;
        }

        /// <summary>
        /// Returns the inner dictionary of folder IDs for the file. It returns null for an empty
        /// path, an unknown path, or an empty cache.
        /// </summary>
        internal Dictionary<string, FolderItemsDataSource> GetFolderIDAndDSDictionary(string SourceFilePath)
        {
            Dictionary<string, FolderItemsDataSource> dictFID_DS = null;
            try
            {
                if (!string.IsNullOrEmpty(SourceFilePath))
                {
                    Monitor.Enter(lockDictionaryContainingDataTable);
                    try
                    {
                        if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                        {
                            if (m_dictFilePathAndFolderDetails.ContainsKey(SourceFilePath))
                            {
                                // The stored Dictionary reference itself is returned, so the
                                // caller works on the cached instance after the lock has been
                                // released.
                                dictFID_DS = m_dictFilePathAndFolderDetails[SourceFilePath];
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(lockDictionaryContainingDataTable);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFolderIDAndDSDictionary", ex);
            }
            return dictFID_DS;
        }

        internal object GetMail(string p_SelectedFilePath, MailID p_objMailID, out bool Status)
        {
            object returnValue = null;
            Status = false;
            try
            {
                // A null ID throws before either source is touched, is logged, and the method
                // returns null. When m_htblReviewItems is set, the key is the ID's GetUniqueID
                // value, and a missing key makes the Hashtable return null rather than throw.
                if (p_objMailID == null)
                {
                    throw new Exception("MailID object is null.");
                }
                // In the Reviewer no reader is loaded: the mail comes from the review's map file
                returnValue = m_htblReviewItems != null ? m_htblReviewItems[p_objMailID.GetUniqueID()] : m_objManager.GetMail(p_SelectedFilePath, p_objMailID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMail", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Copies application paths into static properties of the preview tab control classes, so
        /// every preview control instance shares them. The paths for the no-preview image and for
        /// the attachment icon mapping XML are built from the folder of the executing assembly.
        /// </summary>
        internal void Preview_SetProperties()
        {
            try
            {
                GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.AppDestinationPath = MessageClass.str_AppDestinationPath;
                GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.PreviewFolderPath = MessageClass.str_AppFilePreviewPath;
                GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.Image_NoPreviewAvailableFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif";
                // TrimEnd removes trailing backslashes before Path.Combine, so a DLL folder given
                // as "Dlls\" or as "Dlls" produces the same combined path.
                GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.DSOFramerDllPath = System.IO.Path.Combine(MessageClass.str_DynamicDllsPath.TrimEnd('\\'), MessageClass.str_DSOFramerDllName);
                GalneVan.Widgets.SysMessagingPreviewList.TabControls.SysMailPreviewTabControl.AttachmentIconPathXML = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\XML\AttachmentCategoryIconMapping.xml";
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Preview_SetProperties", ex);
            }
        }

        /// <summary>
        /// Passes the lookup to m_objManager.GetSearchItem. A null ID, or any error from the
        /// manager, is logged and returns null.
        /// </summary>
        internal object GetSearchItem(object p_ItemId)
        {
            object returnValue = null;
            try
            {
                if (p_ItemId == null)
                {
                    throw new Exception("ItemId object is null.");
                }
                returnValue = m_objManager.GetSearchItem(p_ItemId);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSearchItem", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a composite ID of the form reader_mailbox_folder_message from the attachment's
        /// parent item ID. For example, reader "R1", mailbox "M2", folder "F3" and message "7" give
        /// "R1_M2_F3_7". With no item ID, all four parts are empty and the result is "___". A null
        /// folder or mailbox ID inside a non-null item ID throws, is logged, and returns null.
        /// </summary>
        internal string GetCompleteIDFromAttachIDObj(AttachmentID p_objAttachID, int p_iParentIPMType)
        {
            string returnValue = null;
            try
            {
                if (p_objAttachID == null)
                {
                    throw new Exception("Attachment ID  object is null.");
                }
                string strMsgID = string.Empty;
                string strFldrID = string.Empty;
                string strReadrID = string.Empty;
                string strMailboxID = string.Empty;
                GenericItemID objItemID = p_objAttachID.m_objItemID;
                if (objItemID != null)
                {
                    strMsgID = objItemID.m_strGenericID;
                    strFldrID = objItemID.m_objFolderID.m_strFolderID;
                    strReadrID = objItemID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    strMailboxID = objItemID.m_objFolderID.m_objMailboxId.m_strMailboxID;
                }
                returnValue = strReadrID + "_" + strMailboxID + "_" + strFldrID + "_" + strMsgID;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCompleteMailIDFromMaip_objAttachmIDlIDObj", ex);
            }
            return returnValue;
        }

        private void m_objManager_eGetAttachment(object p_obj)
        {
            try
            {
                if (p_obj != null)
                {
                    p_obj = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetAttachment", ex);
            }
        }

        /// <summary>
        /// Thread body started for a folder click. While m_FolderHT holds true for the folder ID,
        /// it keeps discarding queued attachments. Once that flag turns false, or if the folder was
        /// never in the table, it drains whatever remains and reports progress in tenths.
        /// </summary>
        internal void DequeueAttachmentThread(object f_DequeueThObj)
        {
            bool isFolderInDeQueue = false;
            try
            {
                FolderClickDequeueThread objThreadDeqValues = (FolderClickDequeueThread)f_DequeueThObj;
                string strCurrentFolderID = objThreadDeqValues.m_FolderID;
                m_objLogFile.LogDebug("------------- m_QueueStarted val --------------- " + m_QueueStarted);
                if (m_FolderHT.Contains(strCurrentFolderID))
                    isFolderInDeQueue = (bool)m_FolderHT[strCurrentFolderID];

                // The flag is re-read from m_FolderHT on every pass, so this loop ends only after
                // another thread stores false for this folder ID.
                while (isFolderInDeQueue)
                {
                    if (m_FolderHT.Contains(strCurrentFolderID))
                        isFolderInDeQueue = (bool)m_FolderHT[strCurrentFolderID];

                    if (m_AttachmentQueue.Count > 0)
                    {
                        m_AttachmentQueue.Dequeue();
                    }
                }
                int iPercent = 0;
                int i = 0;
                // iTotals is captured before draining begins, so the computed percent reaches
                // exactly 10 on the last item.
                int iTotals = m_AttachmentQueue.Count;
                int iTemp3 = 0;
                int iPercentStatusUpdated = 0;
                if (m_AttachmentQueue != null && m_AttachmentQueue.Count > 0)
                {
                    while (m_AttachmentQueue.Count > 0)
                    {
                        m_AttachmentQueue.Dequeue();
                        i++;
                        // Progress is on a 0 to 10 scale, and only the change since the previous
                        // report is sent. With 4 items, i=1 gives 10/4=2, i=2 gives 5, i=3 gives 7
                        // and i=4 gives 10, so the deltas 2, 3, 2, 3 are reported and sum to 10.
                        // With more than 10 items, steps that do not change the value send
                        // nothing.
                        iPercent = (i * 10) / iTotals;
                        iTemp3 += iPercent;
                        // A report goes out only when av is not null and the delta is nonzero.
                        // iPercentStatusUpdated is updated in either case.
                        if (av != null && (iPercent - iPercentStatusUpdated) != 0)
                        {
                            m_objManager_eventUpdateDequeForIndexPercent(iPercent - iPercentStatusUpdated);
                        }
                        iPercentStatusUpdated = iPercent;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueAttachmentThread", ex);
            }
        }

        /// <summary>
        /// Passes the request to the manager to list the case's source files in the database at
        /// p_DbPath. Errors are logged and null is returned.
        /// </summary>
        internal DataSet getAllSourceFilesForCurrentCase(string p_DbPath, int p_iCurrCaseID)
        {
            DataSet returnValue = null;
            try
            {
                returnValue = m_objManager.getAllSourceFilesForCurrentCase(p_DbPath, p_iCurrCaseID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getAllSourceFilesForCurrentCase", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Fetches ReaderArchive rows whose SrcFileID equals the given ID from the database at
        /// MessageClass.str_DataBasePath, calling ConnectToMasterDB on the same path before
        /// querying. Errors are logged and null is returned.
        /// </summary>
        private DataSet getReaderArchiveFile(int p_iSourceFileID)
        {
            DataSet returnValue = null;
            try
            {
                Filter[] objFilters = new Filter[1];
                objFilters[0] = new Filter("SrcFileID", Operator.EQUALTO, p_iSourceFileID);
                ConnectToMasterDB(MessageClass.str_DataBasePath);
                returnValue = m_objManager.Get(MessageClass.str_DataBasePath, TableType.ReaderArchive, objFilters);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getAllReaderArchive", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Rebuilds readers from archive rows. For each row it resolves the reader DLL from the
        /// reader XML, reads SubType from the row's XmlString, deserializes an IReader2 from the
        /// archive file, and then walks the reader's mailboxes and folders. Returns true once the
        /// DataSet has at least one table, even if no row is processed or a later step fails.
        /// </summary>
        private bool DeserializeReader(string ReaderName, DataSet p_objDataSet)
        {
            bool flag = false;
            try
            {
                if (p_objDataSet != null && p_objDataSet.Tables.Count > 0)
                {
                    foreach (DataTable dt in p_objDataSet.Tables)
                    {
                        flag = true;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                string strReaderArchiveFile = Convert.ToString(dr["ReaderArchiveFile"]);
                                string strCategoryAndClassName = null;
                                string strFilePath = null;
                                bool bIsCategoryDefined = false;
                                // The DLL name, category and class name, and file path depend only
                                // on ReaderName, so every row resolves the same values.
                                string dllName = m_objManager.GetDllNameAndCategoryAndClassNameFromXmlFile(ReaderName, MessageClass.str_ReaderXmlFilePath, out strCategoryAndClassName, out strFilePath, out bIsCategoryDefined);
                                DeSerialiseParams param = new DeSerialiseParams();
                                param.m_strDeserialiseFilePath = strReaderArchiveFile;
                                XmlDocument xmldoc = new XmlDocument();
                                xmldoc.LoadXml((Convert.ToString(dr["XmlString"])));
                                XmlNodeList xmlAttribCollec = xmldoc.GetElementsByTagName("Reader");
                                if (xmlAttribCollec.Count > 0)
                                {
                                    CreateParam objCreateParam = new CreateParam();

                                    // Only the first Reader element is used. A missing SubType
                                    // attribute throws here, and the catch at 591 ends processing
                                    // of all remaining rows.
                                    string f_strType = xmlAttribCollec[0].Attributes["SubType"].Value;
                                    param.m_strType = f_strType;

                                    objCreateParam.m_strDeSerialiseFilePath = param.m_strDeserialiseFilePath;
                                    objCreateParam.m_strDestinationPath = param.m_strDestinationPath;
                                    objCreateParam.m_strFileType = param.m_strType;
                                    objCreateParam.m_strSourcePath = param.m_strSourcePath;
                                    object[] objArr = { objCreateParam, "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}" };
                                    Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                                    string PathToThisDir = uri.LocalPath;
                                    // dllName becomes a path under str_DynamicDllsPath, joined
                                    // with a single backslash.
                                    dllName = MessageClass.str_DynamicDllsPath + "\\" + dllName;
                                    IReader2 objReader = (IReader2)Deserialize(strReaderArchiveFile, dllName, MessageClass.str_ReaderXmlFilePath, strFilePath, objArr);
                                    if (m_queueMailBoxIDs == null)
                                    {
                                        m_queueMailBoxIDs = new Queue();
                                    }
                                    m_uiCurrentReaderMailBoxCount = 0;
                                    {
                                        // GetAllMailBoxes returns the reader's mailbox count,
                                        // which is stored in m_uiCurrentReaderMailBoxCount.
                                        m_uiCurrentReaderMailBoxCount = objReader.GetAllMailBoxes();
                                        // Folders are enumerated only when the queue holds exactly
                                        // as many mailboxes as the reader reported. Otherwise this
                                        // reader's folders are skipped. Each dequeued mailbox is
                                        // passed to az, when set, before GetAllFolders runs on its
                                        // ID.
                                        if (m_queueMailBoxIDs.Count == m_uiCurrentReaderMailBoxCount)
                                        {
                                            while (m_queueMailBoxIDs.Count != 0)
                                            {
                                                Mailbox objMailBox = (Mailbox)m_queueMailBoxIDs.Dequeue();
                                                MailboxID objMailBoxId = objMailBox.m_objMailboxID;
                                                if (az != null)
                                                {
                                                    az(objMailBox);
                                                }
                                                objReader.GetAllFolders(objMailBoxId);
                                            }
                                        }
                                        // The queue is cleared and set to null after every row, so
                                        // the check at 559 creates a fresh queue for the next row.
                                        if (m_queueMailBoxIDs != null)
                                        {
                                            m_queueMailBoxIDs.Clear();
                                            m_queueMailBoxIDs = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeserializeReader", ex);
            }
            return flag;
        }

        /// <summary>
        /// Walks only the first root node's subtree to add cached mail counts to folder nodes, and
        /// does nothing while the folder cache is empty. A tree with no nodes throws on Nodes[0],
        /// and the error is caught and logged.
        /// </summary>
        internal void UpdateMailsCountInTreeViewAfterDeserialization(TreeView p_treeView)
        {
            try
            {
                if (p_treeView == null || p_treeView.Nodes[0] == null)
                {
                    throw new Exception("treeView object is either null or there are no nodes.");
                }
                if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                {
                    IterateChildNodesAndUpdateMailsCount(p_treeView.Nodes[0]);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateMailsCountInTreeView", ex);
            }
        }

        /// <summary>
        /// Extensions are looked up in lowercase, matching how UpdateAttachmentCountInTreeView
        /// reads the same dictionary. A null or empty extension is looked up unchanged. Any lookup
        /// error is logged and returns false.
        /// </summary>
        internal bool CheckIfGivenExtensionIsPresentDictionary(string AttachmentExtension)
        {
            bool bResult = false;
            try
            {
                if (string.IsNullOrEmpty(AttachmentExtension))
                {
                    if (m_dictExtensionsAndTheirTreeNodes != null && m_dictExtensionsAndTheirTreeNodes.ContainsKey(AttachmentExtension))
                    {
                        bResult = true;
                    }
                }
                else
                {
                    if (m_dictExtensionsAndTheirTreeNodes != null && m_dictExtensionsAndTheirTreeNodes.ContainsKey(AttachmentExtension.ToLower()))
                    {
                        bResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckIfGivenExtensionIsPresentDictionary", ex);
            }
            return bResult;
        }

        /// <summary>
        /// For each attachment row cached for the file, raises the count on the tree node for that
        /// row's extension by one. For example, three ".pdf" rows raise the pdf node's number by
        /// three. An unknown path or an empty m_FilePathAndAttachmentsList throws inside the try
        /// and is only logged.
        /// </summary>
        internal void UpdateAttachmentsCountInTreeView(string SourceFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(SourceFilePath))
                {
                    throw new Exception("SourceFilePath is null.");
                }
                else
                {
                    if (m_FilePathAndAttachmentsList != null && m_FilePathAndAttachmentsList.Count > 0)
                    {
                        if (m_FilePathAndAttachmentsList.ContainsKey(SourceFilePath))
                        {
                            DataTable dt = m_FilePathAndAttachmentsList[SourceFilePath];
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                string strAttExtension;
                                foreach (DataRow dr in dt.Rows)
                                {
                                    // Each row has its own try, so a bad row is logged and the
                                    // remaining rows are still counted.
                                    try
                                    {
                                        strAttExtension = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.EXTENSION]);
                                        strAttExtension = strAttExtension.ToLower();

                                        UpdateAttachmentCountInTreeView(strAttExtension);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, "UpdateAttachmentsCountInTreeView", ex);
                                    }
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("SourceFilePath could not be found in FilePathAndAttachmentsList dictionary.");
                        }
                    }
                    else
                    {
                        throw new Exception("FilePathAndAttachmentsList dictionary is either null or count is 0.");
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateAttachmentsCountInTreeView", ex);
            }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized takes a lock on this instance for the whole call, so two
        /// threads cannot read and rewrite the same node text at the same time.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        private void UpdateAttachmentCountInTreeView(string AttachmentExtension)
        {
            try
            {
                if (m_dictExtensionsAndTheirTreeNodes != null && m_dictExtensionsAndTheirTreeNodes.ContainsKey(AttachmentExtension.ToLower()))
                {
                    TreeNode tn = m_dictExtensionsAndTheirTreeNodes[AttachmentExtension.ToLower()];
                    if (tn != null)
                    {
                        // Parses node text of the form "Name (n)". For "PDF (3)", the last "(" is
                        // at index 4, so Substring(0, 3) drops the space before it and gives
                        // "PDF", and the count part "(3)" trims to "3". The new text "PDF (4)" is
                        // passed together with the node to aq when it is set. Text without "("
                        // makes LastIndexOf return -1, and the resulting Substring error is
                        // logged.
                        string _NameOfExtension = tn.Text.Substring(0, tn.Text.LastIndexOf("(") - 1);
                        string strTreeAttachmentCount = tn.Text.Substring(tn.Text.LastIndexOf("("));
                        strTreeAttachmentCount = strTreeAttachmentCount.TrimStart('(');
                        strTreeAttachmentCount = strTreeAttachmentCount.TrimEnd(')');
                        int iTreeAttachmentCount = Convert.ToInt32(strTreeAttachmentCount);
                        iTreeAttachmentCount++;
                        string strAttachmentCategory = _NameOfExtension + " " + "(" + iTreeAttachmentCount + ")";

                        if (this.aq != null)
                        {
                            TreeNode nodeChose = tn;
                            this.aq(ref nodeChose, strAttachmentCategory);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateAttachmentsCountInTreeView", ex);
            }
        }

        /// <summary>
        /// Recursively visits every child of p_TreeNode. For each node whose NodeDetails.Tag is a
        /// folder, it calls UpdateTreeNodeMailsCount once per row in that folder's cached
        /// DataSource, so a folder with 3 cached rows gets 3 calls.
        /// </summary>
        private void IterateChildNodesAndUpdateMailsCount(TreeNode p_TreeNode)
        {
            try
            {
                foreach (TreeNode node in p_TreeNode.Nodes)
                {
                    try
                    {
                        object objTag = node.Tag;
                        if (objTag != null)
                        {
                            TagValue tagV = (TagValue)objTag;
                            if (tagV.Tag != null)
                            {
                                NodeDetails objNodeDetails = (NodeDetails)tagV.Tag;
                                string strSourceFilePath = objNodeDetails.FilePath;
                                object objNode = objNodeDetails.Tag;
                                if (objNode != null)
                                {
                                    // Folder nodes are recognised by comparing ToString() with the
                                    // full type name, ignoring case, rather than by a type test.
                                    if (objNode.ToString().ToLower() == "TORTEZA.SysMessagingItems.Folder".ToLower())
                                    {
                                        Folder objFolder = (Folder)objNode;
                                        // The children of a folder node are not visited when its
                                        // file path is missing from the cache or when the file's
                                        // inner dictionary is null or empty. Every other branch
                                        // recurses.
                                        if (m_dictFilePathAndFolderDetails.ContainsKey(strSourceFilePath))
                                        {
                                            Dictionary<string, FolderItemsDataSource> f_dictTmp = null;
                                            // Only fetching the inner dictionary happens under the
                                            // lock. The ContainsKey check and the reads from it
                                            // below run after the lock has been released.
                                            Monitor.Enter(lockDictionaryContainingDataTable);
                                            try
                                            {
                                                f_dictTmp = m_dictFilePathAndFolderDetails[strSourceFilePath];
                                            }
                                            finally
                                            {
                                                Monitor.Exit(lockDictionaryContainingDataTable);
                                            }
                                            if (f_dictTmp != null && f_dictTmp.Count > 0)
                                            {
                                                string strFolderID = objFolder.m_objFolderID.GetUniqueFolderID();
                                                if (f_dictTmp.ContainsKey(strFolderID))
                                                {
                                                    FolderItemsDataSource objFID = f_dictTmp[strFolderID];
                                                    DataTable dt = objFID.DataSource;
                                                    // A cached entry with a null DataSource throws here.
                                                    // The per-node catch at 793 logs it, and that node's
                                                    // children are then not visited.
                                                    int iTemp = dt.Rows.Count;
                                                    for (int i = 0; i < iTemp; i++)
                                                    {
                                                        UpdateTreeNodeMailsCount(node, true);
                                                    }
                                                    if (node.Nodes.Count > 0)
                                                        IterateChildNodesAndUpdateMailsCount(node);
                                                }
                                                else if (node.Nodes.Count > 0)
                                                {
                                                    IterateChildNodesAndUpdateMailsCount(node);
                                                }
                                            }
                                        }
                                    }
                                    else if (node.Nodes.Count > 0)
                                        IterateChildNodesAndUpdateMailsCount(node);
                                }
                            }
                            else if (node.Nodes.Count > 0)
                                IterateChildNodesAndUpdateMailsCount(node);
                        }
                        else if (node.Nodes.Count > 0)
                            IterateChildNodesAndUpdateMailsCount(node);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "IterateChildNodes", "foreach", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IterateChildNodes", ex);
            }
        }

        #endregion

        #region Unused code
        /// <summary>
        /// Reads ReviewFileSharedLocation from appSettings through the ConfigurationSettings API. A
        /// missing key returns null.
        /// </summary>
        internal string GetReviewFileSharedLocationPath()
        {
            string sharedLocation = null;
            try
            {
                sharedLocation = System.Configuration.ConfigurationSettings.AppSettings["ReviewFileSharedLocation"];
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetReviewFileSharedLocationPath", ex);
            }
            return sharedLocation;
        }

        /// <summary>
        /// Adds the ReviewFileSharedLocation key to the executable's configuration file, or
        /// overwrites its value if the key already exists, and then saves only the modified
        /// sections.
        /// </summary>
        internal bool AddReviewSharedLocationToConfigFile(string p_strSharedLocationPath)
        {
            bool bResult = false;
            try
            {
                Configuration configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
                if (configuration.AppSettings.Settings["ReviewFileSharedLocation"] == null)
                {
                    configuration.AppSettings.Settings.Add("ReviewFileSharedLocation", p_strSharedLocationPath);
                }
                else
                {
                    configuration.AppSettings.Settings["ReviewFileSharedLocation"].Value = p_strSharedLocationPath;
                }
                configuration.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddReviewSharedLocationToConfigFile", ex);
            }
            return bResult;
        }
        #endregion
    }
}
