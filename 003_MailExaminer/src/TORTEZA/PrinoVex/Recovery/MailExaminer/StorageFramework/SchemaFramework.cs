using System;

namespace TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework
{
    /// <summary>
    /// Formats for the YES/NO lookup values.
    /// </summary>
    public class MSAccessYESNO
    {
        /// <summary>The YES value in the database.</summary>
        public const string YES = "-1";

        /// <summary>The NO value in the database.</summary>
        public const string NO = "0";
    }

    /// <summary>
    /// The data structure used for the CaseTab
    /// </summary>
    public class CaseTab
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        public const int COL_COUNT = 13;
        //1
        public int CaseID;
        //2
        public int SearchResultsFileID;
        //3
        public int EvidenceID;
        //4
        public string CaseName;
        //5
        public string CaseInvestigator;
        //6
        public string Agency;
        //7
        public string Phone;
        //8
        public string Fax;
        //9
        public string Email;
        //10
        public DateTime CaseCreationDate;
        //11
        public DateTime LastModifiedDate;
        //12
        public string CaseDescription;
        //13
        public string CaseStatus;
        #endregion
    }

    /// <summary>
    /// The data structure used for the SearchTable
    /// </summary>
    public class SearchTable
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 4;
        //1
        public int CaseID;
        //2
        public int SearchResultsFileID;
        //3
        public string SearchResultsFilePath;
        //4
        public bool SearchResultsFileDeleted;
        #endregion
    }

    /// <summary>
    /// The data structure used for the Source Files table
    /// </summary>
    public class SourceFiles
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 5;
        //1
        public int CaseID;
        //2
        public int SrcFileID;
        //3
        public string SrcFileName;
        //4
        public string ReaderName;
        //5
        public bool SrcIsInUse;
        #endregion
    }

    /// <summary>
    /// The data structure used for the SearchIndex Archive
    /// </summary>
    public class SearchIndexArchive
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 4;
        //1
        public int CaseID;
        //2
        public int SearchIndexFileID;
        //3
        public string SearchIndexFilePath;
        //4
        public bool SearchIndexFileDeleted;
        #endregion
    }

    /// <summary>
    /// The data structure used for the UI BusinessStore Archive
    /// </summary>
    public class UIBusinessStore
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 4;
        //1
        public int CaseID;
        //2
        public int UIBusinessStoreID;
        //3
        public string UIBusinessStoreArchivePath;
        //4
        public bool UIBusinessStoreArchiveDeleted;
        #endregion
    }

    /// <summary>
    /// The data structure used for the EvidenceList
    /// </summary>
    public class EvidenceList
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 4;
        //1
        public int CaseID;
        //2
        public int EvidenceID;
        //3
        public string EvidenceArchivePath;
        //4
        public bool EvidenceListDeleted;
        #endregion
    }

    /// <summary>
    /// The data structure used for the ReaderArchive
    /// </summary>
    public class ReaderArchive
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 5;
        //1
        public string ReaderID;
        //2
        public int SrcFileID;
        //3
        public string XmlString;
        //4
        public string ReaderArchiveFile;
        //5
        public bool ReaderArchiveFileDeleted;
        #endregion
    }

    /// <summary>
    /// The data structure used for the Filters
    /// </summary>
    public class SearchFilters
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 5;
        //1
        public int FilterID;
        //2
        public int SrcFileID;
        //3
        public string FilterName;
        //4
        public string Filter;
        //5
        public bool FilterDeleted;
        #endregion
    }

    /// <summary>
    /// Layout of one log row, with COL_COUNT matching its five fields numbered in column order.
    /// Time fields are DateTime values, which cannot be null, so an unset time reads as
    /// DateTime.MinValue.
    /// </summary>
    public class Log
    {
        #region Schema Structure

        /// <summary>Number of columns in the table.</summary>
        internal const int COL_COUNT = 5;
        //1
        public int CaseID;
        //2
        public int LogID;
        //3
        public string LogDescription;
        //4
        public DateTime StartTime;
        //5
        public DateTime CompleteDate;
        #endregion
    }


    /// <summary>
    /// Describes a filter to be given to the store.
    /// <para>This structure is used to specify the filter criteria to the GetAll function.</para>
    /// </summary>
    public struct Filter
    {
        /// <summary>
        /// Creates a new instance of a Filter.
        /// </summary>
        /// <param name="p_FieldName">The field to filter on</param>
        /// <param name="p_Operator">The operator to use</param>
        /// <param name="p_Value">The value to compare the field to</param>
        public Filter(string p_FieldName, Operator p_Operator, object p_Value)
        {
            // As a struct, all three fields must be assigned before the constructor returns.
            // Copies of a Filter share the same Value object.
            FieldName = p_FieldName;
            Operator = p_Operator;
            Value = p_Value;
        }
        /// <summary>
        /// Creates a new instance of a Filter.
        /// </summary>
        /// <param name="p_FieldName">The field to filter on</param>
        /// <param name="p_Value">The value to compare the field to</param>
        public Filter(string p_FieldName, Object p_Value)
        {
            FieldName = p_FieldName;
            Value = p_Value;
            // Omitting the operator makes the filter an equality match on the field.
            Operator = Operator.EQUALTO;
        }
        /// <summary>The field to apply the filter on.</summary>
        public string FieldName;
        /// <summary>The operator to use in the filter.</summary>
        public Operator Operator;
        /// <summary>The value to compare the field to.</summary>
        public object Value;
    }
}
