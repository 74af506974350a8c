using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all SourceFiles information.
    /// </summary>
    public class SourceFilesInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "SourceFiles";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// SrcFileID column name.
        /// </summary>
        public const string SrcFileID = "SrcFileID";

        /// <summary>
        /// SrcFileName column name.
        /// </summary>
        public const string SrcFileName = "SrcFileName";

        /// <summary>
        /// ReaderName column name.
        /// </summary>
        public const string ReaderName = "ReaderName";

        /// <summary>
        /// SrcIsInUse column name.
        /// </summary>
        public const string SrcFileInUse = "SrcIsInUse";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the SourceFiles table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithSourceFilesCols()
        {
            DataTable objInfo = new DataTable();
            try
            {
                // Columns are added by name only, so each is a string column. Their order fixes
                // the positions in ItemArray.
                objInfo.Columns.Add(SourceFilesInfo.CaseID);
                objInfo.Columns.Add(SourceFilesInfo.SrcFileID);
                objInfo.Columns.Add(SourceFilesInfo.SrcFileName);
                objInfo.Columns.Add(SourceFilesInfo.ReaderName);
                // The column is named SrcIsInUse, not SrcFileInUse, so lookups by literal name
                // must use the constant's value.
                objInfo.Columns.Add(SourceFilesInfo.SrcFileInUse);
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
