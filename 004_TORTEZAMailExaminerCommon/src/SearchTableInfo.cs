using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all SearchTable information.
    /// </summary>
    public class SearchTableInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "SearchTable";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// SearchResultsFileID column name.
        /// </summary>
        public const string SearchResultsFileID = "SearchResultsFileID";

        /// <summary>
        /// SearchResultsFilePath column name.
        /// </summary>
        public const string SearchResultsFilePath = "SearchResultsFilePath";

        /// <summary>
        /// SearchResultsFileDeleted column name.
        /// </summary>
        public const string SearchResultsFileDeleted = "SearchResultsFileDeleted";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the SearchTable table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithSearchTableCols()
        {
            DataTable objInfo = new DataTable();
            try
            {
                // Columns are added by name only, so all four are strings, and
                // SearchResultsFileDeleted keeps its flag as text. The order fixes ItemArray
                // positions.
                objInfo.Columns.Add(SearchTableInfo.CaseID);
                objInfo.Columns.Add(SearchTableInfo.SearchResultsFileID);
                objInfo.Columns.Add(SearchTableInfo.SearchResultsFilePath);
                objInfo.Columns.Add(SearchTableInfo.SearchResultsFileDeleted);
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
