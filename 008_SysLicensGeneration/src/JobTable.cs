/*
 * Stores a job table as XML under the user's roaming application-data folder and reads it back.
 * SaveJobDetail writes a schema file and a DiffGram data file side by side. GetJobDetail rebuilds
 * the table only when both files exist, and otherwise returns an empty table with four untyped
 * columns.
 */
namespace SysLicensGeneration
{
    using System;
    using System.Data;
    using System.IO;

    public class JobTable
    {
        #region ColumnNames

        public const string ID = "Id";
        public const string START_DATE = "StartDate";
        public const string END_DATE = "EndDate";
        public const string CURRENT_DATE = "Current_Date";

        #endregion

        private string strTemp_AppDirectoryPath;

        // Constructor
        public JobTable()
        {
            // The base folder is fixed once here, and both methods build their file paths from it.
            strTemp_AppDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRASATRO");
        }
        #region Functions

        public void SaveJobDetail(DataTable p_DT)
        {
            // A null table is ignored without any error, and nothing is written.
            if (p_DT != null)
            {
                string strJobDetailPath = strTemp_AppDirectoryPath + "\\Jobs\\TORTEZA_Table\\JobExportDetail.xml";
                string strJobDetailSchemaPath = strTemp_AppDirectoryPath + "\\Jobs\\TORTEZA_Table\\JobExportDetailSchema.xml";

                if (!Directory.Exists(Path.GetDirectoryName(strJobDetailPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strJobDetailPath));
                }

                p_DT.TableName = "JobDetail";
                // Accepting changes first makes the DiffGram record every row as unchanged current
                // data, with no before-images of earlier edits or deletions.
                p_DT.AcceptChanges();
                p_DT.WriteXmlSchema(strJobDetailSchemaPath);
                p_DT.WriteXml(strJobDetailPath, System.Data.XmlWriteMode.DiffGram);
            }
        }

        public DataTable GetJobDetail()
        {
            DataTable retValue = null;

            string strJobDetailPath = strTemp_AppDirectoryPath + "\\Jobs\\TORTEZA_Table\\JobExportDetail.xml";
            string strJobDetailSchemaPath = strTemp_AppDirectoryPath + "\\Jobs\\TORTEZA_Table\\JobExportDetailSchema.xml";

            // The schema is read before the data so that column definitions exist when rows load.
            if (File.Exists(strJobDetailPath) && File.Exists(strJobDetailSchemaPath))
            {
                retValue = new DataTable();
                retValue.ReadXmlSchema(strJobDetailSchemaPath);
                retValue.ReadXml(strJobDetailPath);
            }
            else
            {
                // Columns added by name are string-typed, so this fallback has none of the saved
                // column types.
                retValue = GetEmptyJobSummaryDT();
            }

            return retValue;
        }

        public DataTable GetEmptyJobSummaryDT()
        {
            DataTable dt = new DataTable();

            dt.Columns.Add(JobTable.ID);
            dt.Columns.Add(JobTable.START_DATE);
            dt.Columns.Add(JobTable.END_DATE);
            dt.Columns.Add(JobTable.CURRENT_DATE);
            return dt;
        }
        #endregion

    }
}
