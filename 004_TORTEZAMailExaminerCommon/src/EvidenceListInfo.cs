using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all EvidenceList information.
    /// </summary>
    public class EvidenceListInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "EvidenceList";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// EvidenceID column name
        /// </summary>
        public const string EvidenceID = "EvidenceID";

        /// <summary>
        /// EvidenceArchivePath column name
        /// </summary>
        public const string EvidenceArchivePath = "EvidenceArchivePath";

        /// <summary>
        /// EvidenceListDeleted column name
        /// </summary>
        public const string EvidenceListDeleted = "EvidenceListDeleted";
        #endregion

        #region Public methods


        /// <summary>
        /// This method initializes the EvidenceList table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithEvidenceListCols()
        {
            // Columns are added by name only, so all four are string columns, and
            // EvidenceListDeleted holds its flag as text rather than as a bool.
            DataTable objInfo = new DataTable();
            try
            {
                objInfo.Columns.Add(EvidenceListInfo.CaseID);
                objInfo.Columns.Add(EvidenceListInfo.EvidenceID);
                objInfo.Columns.Add(EvidenceListInfo.EvidenceArchivePath);
                objInfo.Columns.Add(EvidenceListInfo.EvidenceListDeleted);
            }
            catch (Exception)
            {
            }
            // If an Add throws, the table is still returned with only the columns added before the
            // failure.
            return objInfo;
        }
        #endregion

    }
}
