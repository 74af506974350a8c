/*
 * Marks selected rows in mail and attachment tables, serves filtered or copied attachment tables,
 * adds mail subject and category icons to attachment rows, and relays reader, attachment and
 * search requests to m_objManager. Attachment tables sit in m_FilePathAndAttachmentsList keyed by
 * source file path, while mail tables sit in m_dictFilePathAndFolderDetails keyed by file path and
 * then by unique folder ID, and reads of the latter are made under
 * lockDictionaryContainingDataTable. Attachment rows hold a NodeDetails whose Tag is an
 * AttachmentID, and that ID's folder ID links an attachment back to its mail's row for subject,
 * sent time and source file name. Nearly every method catches its own exceptions, logs them
 * through m_objLogFile and returns null, false or unfilled outputs rather than throwing, so
 * callers must check what comes back. Saved search stores are archived as one database row each
 * and later replayed per case through the bs callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using MailExaminerManager;

using TORTEZA.SysMessagingItems;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using SelriVel.Tools.SearchUI;
namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region public methods

        /// <summary>
        /// This method is used to check if the DataTable containing mails or attachments
        /// needs to have the SelectAll column Checked.
        /// If the row in the Data table contains a NodeDetails object whose tag is contained in the
        /// List of Selected Exportable Items, then select that column in the DataTbale.
        /// </summary>
        /// <param name="f_strType"></param>
        /// <param name="p_objDtTble"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckDataTableCheckedRows(string f_strType, DataTable p_objDtTble)
        {
            // Result stays false unless every row in scope ends up checked; only the "mails" and
            // "attachment" types can set it, and "evidence" or any other type returns false with
            // the table untouched.
            bool isUpdationRequired = false;
            try
            {
                // Counts the rows this call marks as selected; it is later compared with a row
                // total to decide whether the whole set is checked.
                int checkedItemsInDataTable = 0;
                // f_strType is matched exactly, case included, against the literals below.
                switch (f_strType)
                {
                    case "evidence":
                        break;
                    case "mails":
                        #region regions
                        try
                        {
                            MailID objMail = null;
                            // A null or empty table skips both the marking and the all-selected
                            // check, leaving the result false.
                            if (p_objDtTble != null && p_objDtTble.Rows.Count > 0)
                            {
                                String key =null;
                                // i is declared outside the loop so that once the loop ends i
                                // equals Rows.Count, and Rows[i - 1] below addresses the last row.
                                int i = 0;
                                for (; i < p_objDtTble.Rows.Count; i++)
                                {
                                    try
                                    {
                                        // key is cleared per row so a row that fails before its
                                        // folder ID is read does not carry over the previous row's
                                        // folder.
                                        key = null;

                                        // The ID column holds a NodeDetails whose Tag is the row's
                                        // MailID; a row where either cast fails is logged and
                                        // skipped without being counted.
                                        objMail = (MailID)((NodeDetails)p_objDtTble.Rows[i][MessageClass.constants.MailsDTCols.ID]).Tag;
                                        // m_dicExpMails is keyed by the unique folder ID of the
                                        // mail, so all mails of one folder share one ExportValue
                                        // entry.
                                        key = ((GenericItemID)objMail).m_objFolderID.GetUniqueFolderID();
                                        if (m_dicExpMails.ContainsKey(key))
                                        {
                                            MailExaminerManager.Classes.Message.ExportValue objVal = m_dicExpMails[key];
                                            // An empty MailIdList means the folder is exported as
                                            // a whole, so every mail of that folder is marked;
                                            // otherwise only the listed mails are. Example: a list
                                            // of {A, B} with rows A, B and C marks two rows.
                                            if (objVal.MailIdList.Count == 0)
                                            {
                                                // Only true is ever written; rows that are not
                                                // selected keep whatever SELECT_ALL value they
                                                // already had.
                                                p_objDtTble.Rows[i][MessageClass.constants.MailsDTCols.SELECT_ALL] = true;
                                                checkedItemsInDataTable++;
                                            }
                                            else
                                            {
                                                if (objVal.MailIdList.Contains(objMail))
                                                {
                                                    p_objDtTble.Rows[i][MessageClass.constants.MailsDTCols.SELECT_ALL] = true;
                                                    checkedItemsInDataTable++;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CheckDataTableSelectAllColIfSelected", "mails", ex);
                                    }
                                }
                                // the file path is taken from the last row
                                if (m_dictFilePathAndFolderDetails.ContainsKey(((NodeDetails)p_objDtTble.Rows[i - 1][MessageClass.constants.MailsDTCols.ID]).FilePath))
                                {
                                    // The lookup uses the file path of the last row and key, the
                                    // folder of the last row the loop reached; the lock guards
                                    // m_dictFilePathAndFolderDetails, which
                                    // GetMailSubjectAndMailTime also reads under this same lock.
                                    lock (lockDictionaryContainingDataTable)
                                    {
                                        Dictionary<string, FolderItemsDataSource> temp;
                                        m_dictFilePathAndFolderDetails.TryGetValue(((NodeDetails)p_objDtTble.Rows[i - 1][MessageClass.constants.MailsDTCols.ID]).FilePath, out temp);
                                        // The count is compared with the row total of the stored
                                        // folder data source, not of p_objDtTble: a stored folder
                                        // of 40 mails needs all 40 marked here before the result
                                        // becomes true. If key is not in temp the dictionary
                                        // indexer throws and the catch below logs it, leaving the
                                        // result false.
                                        if (temp[key].DataSource.Rows.Count == checkedItemsInDataTable)
                                        {
                                            isUpdationRequired = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CheckDataTableSelectAllColIfSelected", "mails", ex);
                        }
                        #endregion

                        break;
                    case "attachment":
                        #region region
                        try
                        {
                            int iCount = 0;
                            AttachmentID objAttachment = null;
                            string strName = null;
                            if (p_objDtTble != null && p_objDtTble.Rows.Count > 0)
                            {
                                for (iCount = 0; iCount < p_objDtTble.Rows.Count; iCount++)
                                {
                                    // Attachment rows keep their NodeDetails in the
                                    // ATTACHMENT_ID_CLASS_OBJECT column, with the AttachmentID as
                                    // its Tag.
                                    objAttachment =
                                        (AttachmentID)((NodeDetails)
                                                       p_objDtTble.Rows[iCount][
                                                       MessageClass.constants.AttachmentsDTCols.
                                                           ATTACHMENT_ID_CLASS_OBJECT]).Tag;
                                    strName = objAttachment.GetUniqueID();
                                    // Selection is tested by the attachment's unique ID as a key
                                    // of m_arrLstSelectedAttachmentItems, not by object identity.
                                    if (m_arrLstSelectedAttachmentItems.ContainsKey(strName))
                                    {
                                        p_objDtTble.Rows[iCount]
                                            [MessageClass.constants.AttachmentsDTCols.SELECT_ALL] = true;
                                        checkedItemsInDataTable++;
                                    }
                                }
                                // Here the total is the passed table itself: with 3 rows and all 3
                                // IDs selected the result is true, and with 2 of 3 it stays false.
                                // The non-zero test keeps an empty table from counting as fully
                                // selected.
                                if (p_objDtTble.Rows.Count != 0 && p_objDtTble.Rows.Count == checkedItemsInDataTable)
                                {
                                    isUpdationRequired = true;

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CheckDataTableSelectAllColIfSelected", "attachments", ex);
                        }
                        #endregion
                        break;
                }
            }
            catch (Exception ex)
            {
                // An error outside the per-type handlers still returns the value reached so far.
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CheckDataTableSelectAllColIfSelected", ex);
                return isUpdationRequired;
            }
            return isUpdationRequired;
        }

        /// <summary>
        /// this method is used to get the Attachments list associated with the provided extensions list 
        /// from the provided source file path
        /// </summary>
        /// <param name="SelectedFilePath"></param>
        /// <param name="p_objExtensions"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DataTable GetAttachmentsListForGivenExtensions(string SelectedFilePath, ArrayList p_objExtensions)
        {
            // Null is returned when the path has no stored attachment table or on an outer error;
            // otherwise the result is a new table built from the view, so callers can change it
            // without touching the stored one.
            DataTable dt_AttachmentList = null;
            DataView dtView_Atts = null;
            try
            {
                DataTable dtAllAttachmentForSelectedFilePath = null;
                if (m_FilePathAndAttachmentsList.ContainsKey(SelectedFilePath))
                    dtAllAttachmentForSelectedFilePath = m_FilePathAndAttachmentsList[SelectedFilePath];
                if (dtAllAttachmentForSelectedFilePath != null)
                {
                    // DefaultView belongs to the stored table and keeps its RowFilter between
                    // calls, so the filter is cleared first; with no usable extensions the result
                    // then holds every attachment row.
                    dtView_Atts = dtAllAttachmentForSelectedFilePath.DefaultView;
                    dtView_Atts.RowFilter = string.Empty;
                    string strFormatString = null;
                    string _colQuery = null;
                    if (p_objExtensions != null && p_objExtensions.Count > 0)
                    {
                        for (int iCount = 0; iCount < p_objExtensions.Count; iCount++)
                        {
                            try
                            {
                                if (p_objExtensions[iCount] != null)
                                {
                                    // Each extension becomes one equality term with single quotes
                                    // doubled for DataView expression syntax, e.g. "pdf" and "o'x"
                                    // give ='pdf' OR ='o''x' against the column named by
                                    // AttachmentDTCols.EXTENSION. Matching follows the table's own
                                    // case-sensitivity setting.
                                    strFormatString = MailExaminerManager.Classes.Message.AttachmentDTCols.EXTENSION.ToString
                                        () + "='" + p_objExtensions[iCount].ToString().Replace("'", "''") + "'";
                                    _colQuery = _colQuery + strFormatString;
                                    // The separator follows every term except the one at the last
                                    // list position, so terms are joined with OR; null entries add
                                    // nothing.
                                    if ((iCount + 1) != p_objExtensions.Count)
                                    {
                                        _colQuery += " OR ";
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAttachmentsListForGivenExtensions", ex);
                                continue;
                            }
                        }

                        // An empty query leaves the cleared filter in place instead of applying an
                        // empty expression.
                        if (!string.IsNullOrEmpty(_colQuery))
                        {
                            dtView_Atts.RowFilter = _colQuery;
                        }
                    }

                }

                // ToTable copies only the rows visible through the current RowFilter.
                if (dtView_Atts != null)
                    dt_AttachmentList = dtView_Atts.ToTable();
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAttachmentsListForGivenExtensions", ex);
            }
            return dt_AttachmentList;
        }

        /// <summary>
        /// this method is used to get all the source file paths which are in the reader
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ArrayList GetAllSourceFilePathsFromReaderMapping()
        {
            // Null when m_objManager is not set or the call fails, so callers must check for null
            // as well as for an empty list.
            ArrayList arrData_Path = null;
            try
            {
                if (m_objManager != null)
                    arrData_Path = m_objManager.GetAllSourceFilePathsFromReaderMapping();
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAllSourceFilePathsFromReaderMapping", ex);
            }
            return arrData_Path;
        }

        /// <summary>
        /// stops any process for all source file paths if onre is in process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopProcessOfAllReaders()
        {
            try
            {
                // The path list is fetched from the manager on each call, so paths added later are
                // included; a failure to get it is logged by the outer catch and nothing is
                // stopped.
                ArrayList arrPaths = m_objManager.GetAllSourceFilePathsFromReaderMapping();
                if (arrPaths != null && arrPaths.Count > 0)
                {
                    for (int iCount = 0; iCount < arrPaths.Count; iCount++)
                    {
                        try
                        {
                            if (arrPaths[iCount] != null)
                            {
                                // Each path is stopped separately; a failure for one is logged and
                                // the loop moves on to the next.
                                StopProcess(System.Convert.ToString(arrPaths[iCount]));
                            }
                        }
                        catch (Exception ex)
                        {
                            BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "StopProcessOfAllReaders", "for", ex);
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "StopProcessOfAllReaders", ex);
            }
        }

        /// <summary>
        /// Gets all the file paths which where sent for processing
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string[] GetAllFilePaths()
        {
            // The array is sized from the dictionary count before the keys are copied, so with no
            // entries an empty array is returned rather than null.
            string[] arrStr = new string[m_FilePathAndAttachmentsList.Count];
            try
            {
                m_FilePathAndAttachmentsList.Keys.CopyTo(arrStr, 0);
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAllFilePaths", ex);
                return arrStr;
            }
            return arrStr;
        }

        /// <summary>
        /// gets the attachment list for that particular source file path provided
        /// </summary>
        /// <param name="SourceFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DataTable GetAllAttachmentsFromFile(string SourceFilePath)
        {
            DataTable dtSource = null;
            try
            {
                if (m_FilePathAndAttachmentsList.ContainsKey(SourceFilePath))
                {
                    DataTable dt = m_FilePathAndAttachmentsList[SourceFilePath];
                    // Copy returns a separate table with schema and data, so the caller's changes
                    // do not reach the table held in m_FilePathAndAttachmentsList; a path that is
                    // not present gives null.
                    dtSource = dt.Copy();
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAllAttachments", ex);
                return dtSource;
            }
            return dtSource;
        }

        /// <summary>
        /// Saves the search results to the archive database
        /// </summary>
        /// <param name="p_objSearchControl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveSearchResultsArchiveFile(ref SearchUserControl p_objSearchControl)
        {
            try
            {
                // A null control saves nothing.
                if (p_objSearchControl != null)
                {
                    // Builds a one-row table with the search table's columns for the current case;
                    // SearchResultsFilePath holds the store name the search control reports, and
                    // the deleted flag is written as the string "false".
                    DataTable dtSearchesSaved = TORTEZA.MailExaminerCommon.SearchTableInfo.getTableWithSearchTableCols();

                    DataRow dtRowSaved = dtSearchesSaved.NewRow();
                    dtRowSaved["CaseID"] = MessageClass.i_CurrentCaseID;
                    dtRowSaved["SearchResultsFileID"] = string.Empty;
                    dtRowSaved["SearchResultsFilePath"] = p_objSearchControl.GetSavedSearchResultStoreName();
                    dtRowSaved["SearchResultsFileDeleted"] = "false";
                    dtSearchesSaved.Rows.Add(dtRowSaved);

                    int count = 0;
                    // count is passed by reference as Save requires; its value afterwards is not
                    // used here.
                    Save(MessageClass.str_DataBasePath, TableType.SearchTable, dtSearchesSaved, ref count);
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "SaveSearchResultsArchiveFile", ex);
            }
        }

        /// <summary>
        /// Inits the search results from the archive database for the current case
        /// </summary>
        /// <param name="p_DatabasePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitSearchResultsFromDbArchivePath(string p_DatabasePath, int p_iCurrCaseID)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_DatabasePath))
                {
                    // A single filter limits the read to rows whose CaseID equals p_iCurrCaseID.
                    Filter[] colFilter = new Filter[1];
                    colFilter[0] = new Filter("CaseID", p_iCurrCaseID);

                    DataSet objDtBase = m_objManager.Get(p_DatabasePath, TableType.SearchTable, colFilter);

                    if (objDtBase != null)
                    {
                        if (objDtBase.Tables != null && objDtBase.Tables.Count > 0)
                        {
                            DataTable dt_SearchesSaved = objDtBase.Tables[0];
                            if (dt_SearchesSaved.Rows != null && dt_SearchesSaved.Rows.Count > 0)
                            {
                                // Every row with a non-empty file path is passed to bs in table
                                // order; when bs is unset the rows are read but nothing is done
                                // with them.
                                foreach (DataRow drSave in dt_SearchesSaved.Rows)
                                {
                                    string strFilePath = Convert.ToString(drSave["SearchResultsFilePath"]);
                                    if (!string.IsNullOrEmpty(strFilePath))
                                    {
                                        if (bs != null)
                                            bs(strFilePath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "InitSearchResultsFromDbArchivePath", ex);
            }
        }

        /// <summary>
        /// Fills the attachment datatable with the mail subject and the Date Time
        /// </summary>
        /// <param name="dt_Attachments"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void FillAttachmentDTWithMailSubject(ref DataTable dt_Attachments)
        {
            const string strMethodName = "FillAttachmentDTWithMailSubject";
            try
            {
                // Rows are filled in place; a row whose node or tag is null is left unchanged, and
                // a row that fails is logged and skipped.
                if (dt_Attachments != null && dt_Attachments.Rows.Count > 0)
                {
                    string CompleteMailID;
                    object objNodeDetails;
                    NodeDetails nodeDetails;
                    object objTag;
                    AttachmentID objAttachmentID;
                    string strUniqueFolderID;
                    string strMailSubject;
                    string strDateAndTime;
                    string strSourceFileName;
                    foreach (DataRow dr in dt_Attachments.Rows)
                    {
                        try
                        {
                            // The complete mail ID links the attachment to its mail's row in the
                            // mail data source found below.
                            CompleteMailID = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID]);
                            objNodeDetails = dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                            if (objNodeDetails != null)
                            {
                                nodeDetails = (NodeDetails)objNodeDetails;
                                objTag = nodeDetails.Tag;
                                if (objTag != null)
                                {
                                    objAttachmentID = (AttachmentID)objTag;
                                    // The folder ID of the attachment's parent item picks which
                                    // folder data source is searched for the mail.
                                    strUniqueFolderID = objAttachmentID.m_objItemID.m_objFolderID.GetUniqueFolderID();
                                    strSourceFileName = null;
                                    // The outputs stay null when no matching mail row is found, so
                                    // the three columns are then set to null as well.
                                    GetMailSubjectAndMailTime(strUniqueFolderID, CompleteMailID, out strMailSubject, out strDateAndTime, out strSourceFileName);
                                    dr[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT] = strMailSubject;
                                    dr[MessageClass.constants.AttachmentsDTCols.DATE_TIME] = strDateAndTime;
                                    dr[MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME] = strSourceFileName;
                                }
                                nodeDetails = null;
                                objTag = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, strMethodName, "foreach", ex);
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, strMethodName, ex);
            }
        }

        /// <summary>
        /// Fills the AttachmentDataTable with Category Icon.
        /// </summary>
        /// <param name="dt_Attachment"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void FillAttachmentDTWithCategoryIcon(ref DataTable dt_Attachment)
        {
            byte[] _arrByteIcon = null;
            try
            {
                if (dt_Attachment != null && dt_Attachment.Rows.Count > 0)
                {
                    string strExtension;
                    TreeNode nodeTreeNode;
                    foreach (DataRow dr in dt_Attachment.Rows)
                    {
                        try
                        {
                            strExtension = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.EXTENSION]);
                            // Rows without an extension are treated as the "other" category.
                            if (string.IsNullOrEmpty(strExtension))
                                strExtension = "other";
                            // Lookup is by lower-cased extension; the category tree node mapped to
                            // it supplies the name whose lower-cased form selects the icon, e.g.
                            // "PDF" looks up "pdf" and uses the name of that node.
                            if (m_dictExtensionsAndTheirTreeNodes.ContainsKey(strExtension.ToLower()))
                            {
                                nodeTreeNode = m_dictExtensionsAndTheirTreeNodes[strExtension.ToLower()];
                                _arrByteIcon = GetCategoryIconImage(nodeTreeNode.Name.ToLower());
                                dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON] = _arrByteIcon;
                            }
                            else
                            {
                                // Extensions with no category node fall back to the "other" icon.
                                strExtension = "other";
                                _arrByteIcon = GetCategoryIconImage(strExtension.ToLower());
                                dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON] = _arrByteIcon;
                            }
                        }
                        catch (Exception ex)
                        {
                            BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "FillAttachmentDTWithCategoryIcon", "foreach", ex);
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "FillAttachmentDTWithCategoryIcon", ex);
            }

        }

        /// <summary>
        /// removes the entry for reader mapping data table
        /// </summary>
        /// <param name="SourceFilePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveEntryFromReaderMappingDataTable(string SourceFilePath)
        {
            try
            {
                // A missing manager is thrown and caught at once, so it ends as a logged error and
                // the method returns normally with nothing removed.
                if (m_objManager != null)
                    m_objManager.RemoveEntryFromReaderMappingDataTable(SourceFilePath);
                else
                    throw new Exception("Manager object is null.");
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "FillAttachmentDTWithCategoryIcon", ex);
                return;
            }
            return;
        }

        /// <summary>
        /// gets the category icon for the given extension
        /// </summary>
        /// <param name="Extension"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        byte[] GetCategoryIconContents(string Extension)
        {
            byte[] _arrByteIcon = null;
            try
            {
                // Same mapping as FillAttachmentDTWithCategoryIcon for a single extension: empty
                // becomes "other", a mapped extension uses its tree node's lower-cased name, and
                // anything else uses "other"; null is returned on error.
                if (string.IsNullOrEmpty(Extension))
                    Extension = "other";
                if (m_dictExtensionsAndTheirTreeNodes.ContainsKey(Extension.ToLower()))
                {
                    TreeNode nodeTreeNode = m_dictExtensionsAndTheirTreeNodes[Extension.ToLower()];
                    _arrByteIcon = GetCategoryIconImage(nodeTreeNode.Name.ToLower());
                }
                else
                {
                    Extension = "other";
                    _arrByteIcon = GetCategoryIconImage(Extension.ToLower());
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetCategoryIconContents", ex);
            }
            return _arrByteIcon;
        }

        /// <summary>
        /// Gets the file name, date time and the mail subject for a given Mail ID
        /// </summary>
        /// <param name="CompleteMailID"></param>
        /// <param name="MailSubject"></param>
        /// <param name="MailTime"></param>
        /// <param name="SourceFileName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetMailSubjectAndMailTime(string FolderID, string CompleteMailID, out string MailSubject, out string DateAndTime, out string SourceFileName)
        {
            // Outputs are set to null first so that every early exit, including the empty-ID
            // exception, leaves them null.
            MailSubject = null;
            DateAndTime = null;
            SourceFileName = null;
            try
            {
                if (string.IsNullOrEmpty(CompleteMailID))
                    throw new Exception("CompleteMailID is null.");
                Dictionary<string, FolderItemsDataSource> dicMailIDToDataSource;
                DataTable dtSourceMails;
                DataRow[] rows;
                object objMailTag;
                NodeDetails nodeMailNode;

                #region logic
                // The lock is held for the whole scan, so other code taking
                // lockDictionaryContainingDataTable waits until the mail is found or every file
                // has been checked.
                lock (lockDictionaryContainingDataTable)
                {
                    if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                    {
                        // Each entry maps a source file path to its folders' data sources keyed by
                        // unique folder ID; only the folder matching FolderID is searched in each
                        // file.
                        foreach (var item in m_dictFilePathAndFolderDetails)
                        {
                            try
                            {
                                dicMailIDToDataSource = item.Value;
                                if (dicMailIDToDataSource != null && dicMailIDToDataSource.Count > 0)
                                {
                                    if (dicMailIDToDataSource.ContainsKey(FolderID))
                                    {
                                        dtSourceMails = dicMailIDToDataSource[FolderID].DataSource;
                                        if (dtSourceMails != null && dtSourceMails.Rows.Count > 0)
                                        {
                                            // Quotes in the ID are doubled for the Select
                                            // expression, and only the first matching row is used.
                                            rows = dtSourceMails.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + CompleteMailID.Replace("'", "''") + "'");
                                            if (rows != null && rows.Length > 0 && rows[0] != null)
                                            {
                                                MailSubject = Convert.ToString(rows[0][MessageClass.constants.MailsDTCols.SUBJECT]);
                                                DateAndTime = Convert.ToString(rows[0][MessageClass.constants.MailsDTCols.SENT]);
                                                objMailTag = rows[0][MessageClass.constants.MailsDTCols.ID];
                                                nodeMailNode = (NodeDetails)objMailTag;
                                                // The source file name is the file path of the
                                                // mail's NodeDetails without directory or extension,
                                                // e.g. C:\data\box.pst gives box.
                                                SourceFileName = System.IO.Path.GetFileNameWithoutExtension(nodeMailNode.FilePath);
                                                // break leaves the loop over files, so the first
                                                // file whose folder holds the mail wins and later
                                                // files are not searched.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure in one file's entry is logged and the scan continues
                                // with the next file.
                                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetMailSubjectAndMailTime", "foreach", ex);
                                continue;
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetMailSubjectAndMailTime", ex);
                return;
            }
        }

        /// <summary>
        /// get the mail subject and the mail time from the selected tag of the tree
        /// </summary>
        /// <param name="CompleteMailID"></param>
        /// <param name="objTag"></param>
        /// <param name="MailSubject"></param>
        /// <param name="MailTime"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetMailSubjectAndTime(string CompleteMailID, object objAttachmentTag, out string MailSubject, out string MailTime, out string SourceFileName)
        {
            MailSubject = null;
            MailTime = null;
            SourceFileName = null;
            try
            {
                // The tag is cast to NodeDetails and its Tag to AttachmentID; a wrong type ends in
                // the catch with all outputs null.
                NodeDetails nodeDetails = (NodeDetails)objAttachmentTag;
                object objTag = nodeDetails.Tag;
                AttachmentID objAttachmentID = (AttachmentID)objTag;
                string strFolderID = objAttachmentID.m_objItemID.m_objFolderID.GetUniqueFolderID();
                // Delegates with the attachment's folder ID, so the lookup rules of
                // GetMailSubjectAndMailTime apply.
                GetMailSubjectAndMailTime(strFolderID, CompleteMailID, out MailSubject, out MailTime, out SourceFileName);
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetMailSubjectAndTime", ex);
                return;
            }
        }
        #endregion

        #region manager

        /// <summary>
        /// gets the attachment for the given attachment id from the provided source file path
        /// </summary>
        /// <param name="SourceFilePath"></param>
        /// <param name="p_objAttachmentID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object GetAttachment(string SourceFilePath, AttachmentID p_objAttachmentID)
        {
            // When m_htblReviewItems is set it is the only source, keyed by the attachment's
            // unique ID, and the manager is not asked; otherwise the manager reads the attachment
            // from SourceFilePath. Null comes back when neither source is set, the ID is null, or
            // the read fails.
            object objAttachment = null;
            try
            {
                if (p_objAttachmentID == null)
                    throw new Exception("AttachmentID object is null.");
                // In the Reviewer the attachment comes from the review's map file
                if (m_htblReviewItems != null)
                    objAttachment = m_htblReviewItems[p_objAttachmentID.GetUniqueID()];
                else if (m_objManager != null)
                    objAttachment = m_objManager.GetAttachment(SourceFilePath, p_objAttachmentID);
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAttachment", ex);
            }
            return objAttachment;
        }

        /// <summary>
        /// gets the contents of the attachment as hex text, 24 characters per line
        /// </summary>
        /// <param name="p_objAttachment"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetAttachmentHexView(Attachment p_objAttachment)
        {
            const string strMethodName = "GetAttachmentHexView";
            string hexString = null;
            int iLoop = 0;
            StringBuilder sbHexString = new StringBuilder();
            string strHex = null;
            byte[] imageArray = null;
            try
            {
                if (p_objAttachment == null)
                    throw new Exception("Attachment object is null.");
                imageArray = p_objAttachment.AsArray;
                // Empty or unreadable content throws and is logged, and null is returned.
                if (imageArray == null || imageArray.Length == 0)
                    throw new Exception("Unable to read bytes for attachment file '" + p_objAttachment.DisplayName + "'");
                

                // BitConverter writes each byte as two hex digits joined by dashes; swapping
                // dashes for spaces gives 3n - 1 characters for n bytes, e.g. 3 bytes give "0A 1B
                // 2C".
                strHex = BitConverter.ToString(imageArray).Replace("-", " ");
                // Each 24-character slice holds eight bytes, each followed by a space, so every
                // full line shows eight bytes.
                for (iLoop = 0; iLoop < strHex.Length; iLoop += 24)
                { 
                    try
                    {
                        // The loop stops once less than a full slice plus one character remains;
                        // that leftover is added after the loop.
                        if (((iLoop + 24) > (strHex.Length - 1)))
                            break;
                        sbHexString.Append(strHex.Substring(iLoop, 24));
                        sbHexString.Append(Environment.NewLine);
                    }
                    catch (Exception ex)
                    {
                        BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, strMethodName, "for", ex);
                       
                    }
                }

                // As 3n - 1 is never a multiple of 24, the rest from iLoop to the end is always
                // appended. Example: 10 bytes give 29 characters, so one line of 24 is written and
                // then the final 5 characters with the last two bytes, with no newline after them.
                if (strHex.Length % 24 != 0)
                    sbHexString.Append(strHex.Substring(iLoop, strHex.Length - iLoop));
                hexString = sbHexString.ToString();
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "GetAttachmentHexView", ex);
                return hexString;
            }
            return hexString;
        }

        /// <summary>
        /// Passes the DLL path and index folder to the manager to set up its search instance;
        /// failures, including a missing manager, are only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CreateSearchInstance(string DllPath, string IndexFolderPath)
        {
            try
            {
                m_objManager.CreateSearchInstance(DllPath, IndexFolderPath);
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CreateSearchInstance", ex);
            }
        }

        /// <summary>
        /// checks if the source file is already present
        /// </summary>
        /// <param name="SourceFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckIfSourceFileIsAlreadyPresent(string SourceFilePath)
        {
            // False on a missing manager or an error, which looks the same to the caller as "not
            // present".
            bool blnRet = false;
            try
            {
                if (m_objManager != null)
                    blnRet = m_objManager.CheckIfSourceFileIsAlreadyPresent(SourceFilePath);
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "CheckIfSourceFileIsAlreadyPresent", ex);
            }
            return blnRet;
        }

        /// <summary>
        /// Stops the search
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopSearch()
        {
            try
            {
                // As with the other relays, a missing manager is thrown and caught at once, so it
                // is only logged.
                if (m_objManager != null)
                    m_objManager.StopSearch();
                else
                    throw new Exception("Manager object is null.");
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "StopSearch", ex);

            }
        }


        /// <summary>    
        /// this method will invoke individual processing threads as per the number of cores and return the results array
        /// </summary>
        /// <param name="p_Filters"> this will contain the Data corresponding to which Items should be searched</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PrinoVex.ISearch.ISearch.Result[] Search(Dictionary<PrinoVex.ISearch.ISearch.SearchFilterItem, PrinoVex.ISearch.ISearch.Filter[]> p_Filters)
        {
            PrinoVex.ISearch.ISearch.Result[] objSearchResults = null;
            try
            {
                // Results come from the manager unchanged; null on a missing manager or any error,
                // so this value alone does not separate a failure from a search with no results.
                if (m_objManager != null)
                    objSearchResults = m_objManager.Search(p_Filters);
                else
                    throw new Exception("Manager object is null.");
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "Search", ex);
            }
            return objSearchResults;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResetManagerVariables()
        {
            // Asks the manager to reset its state; any error, including a missing manager, is only
            // logged.
            try
            {
                m_objManager.ResetVariables();
            }
            catch (Exception ex)
            {
                BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "ResetManagerVariables", ex);
            }
        }

        /// <summary>
        /// Deep-copies an object by serializing it with BinaryFormatter into a memory stream and
        /// reading it back; the type parameter named Mail stands for any type, which must be marked
        /// serializable. A null source gives default, and a serialization failure is logged and
        /// also gives default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Mail Clone<Mail>(Mail source)
        {
            if (!typeof(Mail).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (System.Object.ReferenceEquals(source, null))
            {
                return default(Mail);
            }

            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                try
                {
                    formatter.Serialize(stream, source);
                    // The stream is rewound to its start so deserialization reads what was just
                    // written.
                    stream.Seek(0, SeekOrigin.Begin);
                    return (Mail)formatter.Deserialize(stream);
                }
                catch (Exception objException)
                {
                    BusinessLogic.m_objLogFile.LogError(BusinessLogic.CLASS_NAME, "Clone", objException);
                }
            }
            return default(Mail);
        }

        #endregion
    }
}
