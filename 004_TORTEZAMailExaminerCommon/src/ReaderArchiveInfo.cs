using System;
using System.Data;


namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This a non UI class used as storage space for all ReaderArchive information.
    /// </summary>
    public class ReaderArchiveInfo
    {
        #region class variables
        /// <summary>
        /// Table Name
        /// </summary>
        public const string TableName = "ReaderArchive";
        /// <summary>
        /// ReaderID column name.
        /// </summary>
        public const string ReaderID = "ReaderID";

        /// <summary>
        /// SrcFileID column name.
        /// </summary>
        public const string SrcFileID = "SrcFileID";

        /// <summary>
        /// XmlString column name.
        /// </summary>
        public const string XmlString = "XmlString";

        /// <summary>
        /// ReaderArchiveFile column name.
        /// </summary>
        public const string ReaderArchiveFile = "ReaderArchiveFile";

        /// <summary>
        /// ReaderArchiveFileDeleted column name.
        /// </summary>
        public const string ReaderArchiveFileDeleted = "ReaderArchiveFileDeleted";
        #endregion


        #region Public methods

        /// <summary>
        /// This method initializes the ReaderArchive table.
        /// </summary>
        /// <returns>DataTable with all columns</returns>
        public static DataTable getTableWithReaderArchiveCols()
        {
            // Columns are added by name only, so each is a string column. XmlString keeps the XML
            // as text, and ReaderArchiveFileDeleted keeps its flag as text.
            DataTable objInfo = new DataTable();
            try
            {
                objInfo.Columns.Add(ReaderArchiveInfo.ReaderID);
                objInfo.Columns.Add(ReaderArchiveInfo.SrcFileID);
                objInfo.Columns.Add(ReaderArchiveInfo.XmlString);
                objInfo.Columns.Add(ReaderArchiveInfo.ReaderArchiveFile);
                objInfo.Columns.Add(ReaderArchiveInfo.ReaderArchiveFileDeleted);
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
