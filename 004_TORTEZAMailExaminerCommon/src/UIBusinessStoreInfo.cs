using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{    
    /// <summary>
    /// This a non UI class used as storage space for all UIBusinessStore information.
    /// </summary>
    public class UIBusinessStoreInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "UIBusinessStore";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// UIBusinessStoreID column name.
        /// </summary>
        public const string UIBusinessStoreID = "UIBusinessStoreID";

        /// <summary>
        /// UIBusinessStoreArchivePath column name.
        /// </summary>
        public const string UIBusinessStoreArchivePath = "UIBusinessStoreArchivePath";

        /// <summary>
        /// UIBusinessStoreArchiveDeleted column name.
        /// </summary>
        public const string UIBusinessStoreArchiveDeleted = "UIBusinessStoreArchiveDeleted";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the UIBusinessStore table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithUIBusinessStoreCols()
        {
            DataTable objInfo = new DataTable();
            try
            {
                // Columns are added by name only, so each is a string column, and
                // UIBusinessStoreArchiveDeleted keeps its flag as text. This order fixes ItemArray
                // positions.
                objInfo.Columns.Add(UIBusinessStoreInfo.CaseID);
                objInfo.Columns.Add(UIBusinessStoreInfo.UIBusinessStoreID);
                objInfo.Columns.Add(UIBusinessStoreInfo.UIBusinessStoreArchivePath);
                objInfo.Columns.Add(UIBusinessStoreInfo.UIBusinessStoreArchiveDeleted);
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
