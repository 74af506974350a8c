using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all case information.
    /// </summary>
    public class CaseTabInfo
    {
        #region class variables
        /// <summary>
        /// Password for opening the EDBMS index file.
        /// </summary>
        public const string DB_PASSWORD = "<DB_PASSWORD>";

        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "CaseTab";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// SearchResultsFileID column name.
        /// </summary>
        public const string SearchResultsFileID = "SearchResultsFileID";

        /// <summary>
        /// EvidenceID column name.
        /// </summary>
        public const string EvidenceID = "EvidenceID";

        /// <summary>
        /// CaseName column name.
        /// </summary>
        public const string CaseName = "CaseName";

        /// <summary>
        /// Investigator column name.
        /// </summary>
        public const string Investigator = "CaseInvestigator";

        /// <summary>
        /// Agency column name.
        /// </summary>
        public const string Agency = "Agency";

        /// <summary>
        /// Phone column name.
        /// </summary>
        public const string Phone = "Phone";

        /// <summary>
        /// Fax column name.
        /// </summary>
        public const string Fax = "Fax";

        /// <summary>
        /// Email column name.
        /// </summary>
        public const string Email = "Email";

        /// <summary>
        /// CreationDate column name.
        /// </summary>
        public const string CreationDate = "CaseCreationDate";

        /// <summary>
        /// ModifiedDate column name.
        /// </summary>
        public const string ModifiedDate = "LastModifiedDate";

        /// <summary>
        /// Description column name.
        /// </summary>
        public const string Description = "CaseDescription";

        /// <summary>
        /// Case Status column Name
        /// </summary>
        public const string CaseStatus = "CaseStatus";
        #endregion
        #region Public methods

        /// <summary>
        /// This method initializes the case table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithCaseCols()
        {
            // Each column is added by name only, so every column is typed as string, and dates
            // such as CaseCreationDate are stored and read back as text.
            DataTable objInfo = new DataTable();
            try
            {
                // Columns are added in this order, which fixes their positions in ItemArray.
                // Description comes fifth, ahead of Investigator, unlike the order of the
                // constants above.
                objInfo.Columns.Add(CaseTabInfo.CaseID);
                objInfo.Columns.Add(CaseTabInfo.SearchResultsFileID);
                objInfo.Columns.Add(CaseTabInfo.EvidenceID);
                objInfo.Columns.Add(CaseTabInfo.CaseName);
                objInfo.Columns.Add(CaseTabInfo.Description);
                objInfo.Columns.Add(CaseTabInfo.Investigator);
                objInfo.Columns.Add(CaseTabInfo.Agency);
                objInfo.Columns.Add(CaseTabInfo.Phone);
                objInfo.Columns.Add(CaseTabInfo.Fax);
                objInfo.Columns.Add(CaseTabInfo.Email);
                objInfo.Columns.Add(CaseTabInfo.CreationDate);
                objInfo.Columns.Add(CaseTabInfo.ModifiedDate);
                objInfo.Columns.Add(CaseTabInfo.CaseStatus);
            }
            catch (Exception)
            {
            }
            // If any Add throws, the table is still returned, holding only the columns added
            // before the failure.
            return objInfo;
        }
        #endregion
    }
}
