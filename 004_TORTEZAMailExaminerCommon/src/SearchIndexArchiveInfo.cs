using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all SearchIndexArchive information.
    /// </summary>
    public class SearchIndexArchiveInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "SearchIndexArchive";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// SearchIndexFileID column name.
        /// </summary>
        public const string SearchIndexFileID = "SearchIndexFileID";

        /// <summary>
        /// SearchIndexFilePath column name.
        /// </summary>
        public const string SearchIndexFilePath = "SearchIndexFilePath";

        /// <summary>
        /// SearchIndexFileDeleted column name.
        /// </summary>
        public const string SearchIndexFileDeleted = "SearchIndexFileDeleted";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the SearchIndexArchive table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithSearchIndexArchiveCols()
        {
            DataTable objInfo = new DataTable();
            try
            {
                // Each column is added by name only and so is string-typed, and
                // SearchIndexFileDeleted holds its flag as text. This order fixes the ItemArray
                // positions.
                objInfo.Columns.Add(SearchIndexArchiveInfo.CaseID);
                objInfo.Columns.Add(SearchIndexArchiveInfo.SearchIndexFileID);
                objInfo.Columns.Add(SearchIndexArchiveInfo.SearchIndexFilePath);
                objInfo.Columns.Add(SearchIndexArchiveInfo.SearchIndexFileDeleted);
            }
            catch (Exception)
            {
            }
            // If an Add throws, the table is returned with only the columns added before the
            // failure.
            return objInfo;
        }
        #endregion

    }
}
