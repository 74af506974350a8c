using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{    
    /// <summary>
    /// This a non UI class used as storage space for all log information.
    /// </summary>
    public class LogInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "LogTab";
        /// <summary>
        /// CaseID column name.
        /// </summary>
        public const string CaseID = "CaseID";

        /// <summary>
        /// LogID column name.
        /// </summary>
        public const string LogID = "LogID";

        /// <summary>
        /// Description column name.
        /// </summary>
        public const string Description = "LogDescription";

        /// <summary>
        /// StartTime column name.
        /// </summary>
        public const string StartTime = "StartTime";

        /// <summary>
        /// CompleteDate column name.
        /// </summary>
        public const string CompleteDate = "CompleteDate";

        #endregion

        #region Public methods

        /// <summary>
        /// This method initializes the log table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithLogCols()
        {
            // All five columns are added by name only, so they are string columns, and StartTime
            // and CompleteDate hold their times as text.
            DataTable objInfo = new DataTable();
            try
            {
                objInfo.Columns.Add(LogInfo.CaseID);
                objInfo.Columns.Add(LogInfo.LogID);
                objInfo.Columns.Add(LogInfo.Description);
                objInfo.Columns.Add(LogInfo.StartTime);
                objInfo.Columns.Add(LogInfo.CompleteDate);
            }
            catch (Exception)
            {
            }
            // If an Add throws, the table is returned holding only the columns added before the
            // failure.
            return objInfo;
        }
        #endregion
    }
    /// <summary>
    /// This class is used to track the Export Completion Folder Wise
    /// </summary>
    public class ClsFolderCompletion
    {
        /// <summary>
        /// It Holds FolderID against Which the items are being calculated.
        /// </summary>
        public Object m_objFolderID;
        /// <summary>
        /// It Holds no of items in the Foldr that are mentioned by m_objFolderID
        /// </summary>
        public UInt32 m_uiFolderItemsCnt;

    }
}
