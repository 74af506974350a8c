using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// An Enumerator for Export Type
    /// </summary>
    public enum exportType
    {
        /// <summary>
        /// Mail type when exporting.
        /// </summary>
        Mail,
        /// <summary>
        /// Contact type when exporting.
        /// </summary>
        Contact,
        /// <summary>
        /// Calendar type when exporting.
        /// </summary>
        Calender,
        /// <summary>
        /// Task type when exporting.
        /// </summary>
        Task,
        /// <summary>
        /// StickyNote Type when exporting.
        /// </summary>
        StikyNote,
        /// <summary>
        /// Journal Type when exporting.
        /// </summary>
        Journal,
        /// <summary>
        /// No item type (the examiner's mail grid export).
        /// </summary>
        NONE,
        /// <summary>
        /// The examiner's own names for Mail.
        /// </summary>
        mail = Mail,
        /// <summary>
        /// These aliases share Mail's value 0, so Enum.Parse of any of them yields Mail, and
        /// ToString on that value may print any one of these names. Compare enum values, not their
        /// names.
        /// </summary>
        MAIL = Mail,
        message = Mail,
        MaiItems = Mail,
        /// <summary>
        /// The examiner's own names for Contact (EmailInGrid and SelectedItems are contact
        /// exports from the evidence grid and the contact list).
        /// </summary>
        contact = Contact,
        /// <summary>
        /// Every alias here equals Contact (1), so a switch cannot tell EmailInGrid from
        /// SelectedItems or contact. A separate case label for an alias would duplicate Contact and
        /// fail to compile.
        /// </summary>
        CONTACT = Contact,
        ContactItems = Contact,
        EmailInGrid = Contact,
        SelectedItems = Contact
    }
    /// <summary>
    /// Class to store exported Column Content
    /// </summary>
    public class ExportArguments
    {
        /// <summary>
        /// Stores Export Type
        /// </summary>
        public string ExportType;
        /// <summary>
        /// Stores Destination path where Files to be exported.
        /// </summary>
        public string Destination;
        /// <summary>
        /// Stores file extension while exporting.
        /// </summary>
        public string Extension;
        /// <summary>
        /// Atores ExportItem
        /// </summary>
        public string ExportItem;
        /// <summary>
        /// Stores File naming convention while exporting.
        /// </summary>
        public string NamingConvention;
        /// <summary>
        /// Stores Email Subject.
        /// </summary>
        public string Subject;
        /// <summary>
        /// Stores Email ReaderID.
        /// </summary>
        public string ReaderID;
        /// <summary>
        /// Stores Email SourceFile Name.
        /// </summary>
        public string SourceFileName;
        /// <summary>
        /// Demo Version Check Flag
        /// </summary>
        public bool IsDemoVersion;
        /// <summary>
        /// Flag to indicate merging of file while exporting.
        /// </summary>
        public bool MergeExportedFiles;
        /// <summary>
        /// Flag to indicate that need to create System Tools folder while exporting.
        /// </summary>
        public bool CreatePrinoVexFolder;
        /// <summary>
        /// Flag to indicate that whether to Maintain Folder Hierarchy while exporting.
        /// </summary>
        public bool MaintainFolderHierarchy;
        /// <summary>
        /// Stores Export Item TYpe
        /// </summary>
        public exportType exportItemType;
        /// <summary>
        /// Stores Export Temp Storage Path
        /// </summary>
        public string TempStoragePath;
    }
}
