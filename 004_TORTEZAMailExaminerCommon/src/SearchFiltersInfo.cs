using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all SearchFilters information.
    /// </summary>
    public class SearchFiltersInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "SearchFilters";
        /// <summary>
        /// FilterID column name.
        /// </summary>
        public const string FilterID = "FilterID";

        /// <summary>
        /// SrcFileID column name.
        /// </summary>
        public const string SrcFileID = "SrcFileID";

        /// <summary>
        /// FilterName column name.
        /// </summary>
        public const string FilterName = "FilterName";

        /// <summary>
        /// Filter column name.
        /// </summary>
        public const string Filter = "Filter";

        /// <summary>
        /// FilterDeleted column name.
        /// </summary>
        public const string FilterDeleted = "FilterDeleted";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the SearchFilters table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithSearchFiltersCols()
        {
            DataTable objInfo = new DataTable();
            try
            {
                // Columns are added by name only, so each is a string column, and FilterDeleted
                // stores its flag as text. Their order fixes the positions in ItemArray.
                objInfo.Columns.Add(SearchFiltersInfo.FilterID);
                objInfo.Columns.Add(SearchFiltersInfo.SrcFileID);
                objInfo.Columns.Add(SearchFiltersInfo.FilterName);
                objInfo.Columns.Add(SearchFiltersInfo.Filter);
                objInfo.Columns.Add(SearchFiltersInfo.FilterDeleted);
            }
            catch (Exception)
            {
            }
            // If an Add throws, the table is still returned holding only the columns added before
            // the failure.
            return objInfo;
        }
        #endregion

    }
}
