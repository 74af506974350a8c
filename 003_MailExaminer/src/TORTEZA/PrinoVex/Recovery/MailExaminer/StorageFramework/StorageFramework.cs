namespace TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework
{
    /// <summary>
    /// The numeric values may be stored or compared as integers, so existing members should keep
    /// their numbers.
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// Holds the list of .exo files.
        /// </summary>
        Case = 0,

        /// <summary>
        /// Holds all the records from all the migrated files from all cases.
        /// </summary>
        SearchTable = 1,

        /// <summary>
        /// Holds the list of items selected by the user from searchUI.
        /// </summary>
        SourceFiles = 2,

        /// <summary>
        /// Holds the search indexes.
        /// </summary>
        SearchIndexArchive = 3,

        /// <summary>
        /// Holds the list of migration candidates.
        /// </summary>
        EvidenceList = 4,

        /// <summary>
        /// Holds the list of business object collections as blob for persistance across the application sessions.
        /// </summary>
        UIBusinessStore = 5,

        /// <summary>
        /// Holds the list of compressed files archive.
        /// </summary>
        ReaderArchive = 6,

        /// <summary>
        /// Holds the list of filters created by the user.
        /// </summary>
        SearchFilters = 7,

        /// <summary>
        /// Holds the list of logs.
        /// </summary>
        Log = 8
    }

    /// <summary>
    /// This enum defines the comparison operators.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// this option will fetch result proeprty = value.
        /// </summary>
        EQUALTO = 0,

        /// <summary>
        /// This option willl use % at the begining and end of the given value.
        /// </summary>
        LIKE = 1,

        /// <summary>
        /// this option will fetch result from the given dim > value.
        /// </summary>
        GREATERTHAN = 2,

        /// <summary>
        /// this option will fetch result from the given dim lessthan value.
        /// </summary>
        LESSTHAN = 3,

        /// <summary>
        /// this option will fetch result from the given dim where value != the val provided while building query.
        /// </summary>
        NOTEQUALTO = 4,

        /// <summary>
        /// this option willfetch result from the given dim where prop value >= value
        /// </summary>
        GREATERTHANEQUALTO = 5,

        /// <summary>
        /// this option will fetch result from the given dim where prop value &lt;= value
        /// </summary>
        LESSTHANEQUALTO = 6
    }
}
