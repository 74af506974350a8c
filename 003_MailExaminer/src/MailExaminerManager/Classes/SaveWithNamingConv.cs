using System;
using TORTEZA.MailExaminerCommon;

namespace MailExaminerManager.Classes
{
    /// <summary>
    /// One item to export with the fields its file name is built from (the naming convention
    /// chosen in ExportArgs.NamingConvention).
    /// </summary>
    internal class SaveWithNamingConv
    {
        #region Variables
        /// <summary>
        /// The export the item belongs to.
        /// </summary>
        internal ExportArguments ExportArgs;
        internal DateTime Date;
        internal string From;
        internal string Subject;
        internal string FullName;
        internal string ReaderId;
        /// <summary>
        /// The item's EML file (mails), copied as is for an EML export.
        /// </summary>
        internal string EmlPathSource;
        /// <summary>
        /// The item's folder path in its mailbox, kept when the folder hierarchy is maintained.
        /// </summary>
        internal string MailFolder;
        internal Message.ItemType ItemType;
        #endregion
    }
}
