/*
 * Holds shared settings and two static file-path helpers. The settings are limits, display
 * strings, XML element and attribute names, install-relative file paths, data-table column names
 * and field-name strings, grouped into nested classes by the XML file or table they describe. The
 * path fields in those nested classes are computed from the executing assembly's folder when their
 * class is initialized, so they follow wherever the program is installed. The two helpers are
 * independent and share no state: one replaces unsafe characters after the drive prefix, the other
 * shortens an over-long file name while keeping its folder and extension.
 */
using System;
using System.IO;
using System.Reflection;

namespace MailExaminerManager.Classes
{
    public static class Message
    {
        // set Item count in message default list view collection
        internal const int QueueItemCount = 50;


        internal const string XML_DECRYPTION_KEY = "{00000000-0000-0000-0000-000000000000}";

        internal const uint DemoExportItemCnt = 50;

        /// <summary>
        /// Store Company Name
        /// </summary>
        internal static string CompanyName = "PrinoVex";

        /// <summary>
        /// Store Product Name
        /// </summary>
        internal static string ProductName = "PrinoVex Mail Examiner";

        /// <summary>
        /// Store Product Version
        /// </summary>
        internal static string ProductVersion = "v1.0";

        internal static string MailObject_NameSpace = "torteza.sysmessagingitems.mail";
        internal static string AttachmentObject_NameSpace = "torteza.sysmessagingitems.attachment";

        internal class DllAttributes
        {
            internal static string COMPANY_NAME = "SelriVel";
        }
        //bool which shows whether its demo version or not
        internal static bool IsDemoVersion = false;

        /// <summary>
        /// Starts as null, so code that reads it must cope with null until something assigns a
        /// path.
        /// </summary>
        internal static string IssueFilePath = null;

        internal static string IssueFileFolderName = "BRASATRO";

        internal static string INDEXING_IN_PROCESS = "IndexingInProcess";


        /// <summary>
        /// This function is used to Remove special charecter or invalid characters from file path
        /// </summary>
        /// <param name="p_strFilePath"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
        (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string RemoveInvalidCharsFromFilePath(string p_strFilePath)
        {
            // The input must contain a backslash; everything before the first one, such as "C:",
            // is kept exactly as given. This split happens before the try, so an exception from it
            // reaches the caller.
            string l_DriveLetter = p_strFilePath.Substring(0, p_strFilePath.IndexOf(@"\", 0));
            // The remainder starts with that first backslash, so joining the two parts again needs
            // no extra separator.
            string l_PathWithoutDriveLetter = p_strFilePath.Substring(p_strFilePath.IndexOf(@"\", 0));
            try
            {
                foreach (var item in Path.GetInvalidPathChars())
                {
                    l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace(item, '_');
                }
                // These replacements cover characters that Windows refuses in file and folder
                // names, not only in paths. Because ':' is among them, the drive prefix had to be
                // split off first. Backslashes are never replaced, so the folder structure
                // survives.
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace("*", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace("\"", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace("?", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace("/", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace(">", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace("<", "_");
                l_PathWithoutDriveLetter = l_PathWithoutDriveLetter.Replace(":", "_");
            }
            catch (Exception p_ex)
            {
            }
            // Example: "C:\a:b\c?.txt" splits into "C:" and "\a:b\c?.txt", which becomes
            // "\a_b\c_.txt", so the result is "C:\a_b\c_.txt".
            return l_DriveLetter + l_PathWithoutDriveLetter;
        }


        /// <summary>
        /// This function is used to Create File Name Length for file name length is greater then 255 chars
        /// </summary>
        /// <param name="p_strFilePath"></param>
        /// <param name="p_strFileName"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
        (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string CompressFileNameLength(string p_strFilePath, string p_strFileName)
        {
            string l_strFullFilePath = null;
            string l_strFileExtension = null;
            try
            {
                l_strFullFilePath = p_strFilePath + @"\" + p_strFileName;
                // Full paths of 255 characters or fewer are returned just as joined, with no other
                // change.
                if (l_strFullFilePath.Length > 255)
                {
                    // The extension runs from the last dot, including the dot. If the name has no
                    // dot, LastIndexOf returns -1 and Substring throws; the catch then returns the
                    // joined path without shortening it.
                    l_strFileExtension = p_strFileName.Substring(p_strFileName.LastIndexOf("."));
                    // Cuts only the file name so that 250 characters are kept before the
                    // re-appended extension; a ".eml" name in a short folder becomes 254
                    // characters, while an extension longer than five characters gives a result
                    // still over 255. The folder stays whole.
                    int l_iNameLength = Math.Max(250 - p_strFilePath.Length - 1, 1);
                    // The name part is the text before that same last dot, so "a.b.txt" splits
                    // into "a.b" and ".txt".
                    string l_strName = p_strFileName.Substring(0, p_strFileName.LastIndexOf("."));
                    // Example: for a 260-character folder, 250 - 260 - 1 is negative, so the Max
                    // keeps one character of the name and the result is still longer than 255.
                    if (l_strName.Length > l_iNameLength)
                        l_strName = l_strName.Substring(0, l_iNameLength);
                    l_strFullFilePath = p_strFilePath + @"\" + l_strName + l_strFileExtension;
                }
            }
            catch (Exception p_ex)
            {
            }
            return l_strFullFilePath;
        }

        /// <summary>
        /// Holds the element names, attribute names and locations for loading reader definitions
        /// from XML\Reader.xml under the install folder. ICON_PATH and DLL_PATH end with a
        /// backslash, so a file name can be appended directly.
        /// </summary>
        internal class Reader
        {
            internal static string TAG_NAME = "Reader";
            internal static string CATEGORY_TAG_NAME = "Category";
            internal static string CATEGORY_ATTR_NAME = "Name";
            internal static string NAME = "Name";
            internal static string EXTENSIONS = "Extensions";
            internal static string DLL = "Dll";
            internal static string ICON = "Icon";
            internal static string VERSION = "Version";
            internal static string Description = "Description";
            internal static string Category = "Category";
            internal static string SUPPORTED_SCAN_MODES = "SupportedScanModes";
            internal static string CLASS_NAME = "ClassName";
            internal static string XML_File_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\XML\Reader.xml";
            internal static string ICON_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\Images\";
            internal static string XML_File_NAME = "Reader.xml";
            internal static string DLL_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\";
        }

        /// <summary>
        /// Has the same layout as Reader but points at XML\Writer.xml and has no SupportedScanModes
        /// or DLL_PATH entry.
        /// </summary>
        internal class Writer
        {
            internal static string TAG_NAME = "Writer";
            internal static string CATEGORY_TAG_NAME = "Category";
            internal static string CATEGORY_ATTR_NAME = "Name";
            internal static string NAME = "Name";
            internal static string EXTENSIONS = "Extensions";
            internal static string DLL = "Dll";
            internal static string CLASS_NAME = "ClassName";
            internal static string ICON = "Icon";
            internal static string VERSION = "Version";
            internal static string Description = "Description";
            internal static string Category = "Category";
            internal static string XML_File_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\XML\Writer.xml";
            internal static string ICON_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\Images\";
            internal static string XML_File_NAME = "Writer.xml";
        }

        /// <summary>
        /// Points at XML\NamingConvention.xml, whose Convention elements sit inside Category
        /// elements that carry a Name attribute.
        /// </summary>
        internal class NamingConvention
        {
            internal static string XML_File_PATH = Path.GetDirectoryName(
               Assembly.GetExecutingAssembly().Location) + @"\XML\NamingConvention.xml";

            internal static string CATEGORY_TAG_NAME = "Category";
            internal static string CATEGORY_ATTR_NAME = "Name";
            internal static string TAG_NAME = "Convention";
        }

        /// <summary>
        /// Each string gives the order of the name parts, joined by '+', with the date order shown
        /// in parentheses, so these values must match the stored text exactly.
        /// </summary>
        internal class NamingConventions
        {
            internal const string FullName = "FullName";
            internal const string Subject = "Subject";
            internal const string Subject_Date_DD_MM_YYYY = "Subject+Date(DD-MM-YYYY)";
            internal const string From_Subject_Date_DD_MM_YYYY = "From+Subject+Date(DD-MM-YYYY)";
            internal const string From_Subject_Date_YYYY_MM_DD = "From+Subject+Date(YYYY-MM-DD)";
            internal const string Date_DD_MM_YYYY_From_Subject = "Date(DD-MM-YYYY)+From+Subject";
            internal const string Date_YYYY_MM_DD_From_Subject = "Date(YYYY-MM-DD)+From+Subject";
            internal const string Date_MM_DD_YYYY_Subject_From = "Date(MM-DD-YYYY)+Subject+From";
            internal const string Date_YYYY_MM_DD_Subject = "Date(YYYY-MM-DD)+Subject";
        }


        /// <summary>
        /// Has the same shape as Reader, including DLL_PATH, but points at XML\Search.xml and has
        /// no scan-mode or class-name entries.
        /// </summary>
        internal class Search
        {
            internal static string TAG_NAME = "Search";
            internal static string CATEGORY_TAG_NAME = "Category";
            internal static string CATEGORY_ATTR_NAME = "Name";
            internal static string NAME = "Name";
            internal static string EXTENSIONS = "Extensions";
            internal static string DLL = "Dll";
            internal static string ICON = "Icon";
            internal static string VERSION = "Version";
            internal static string Description = "Description";
            internal static string Category = "Category";
            internal static string XML_File_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\XML\Search.xml";
            internal static string ICON_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\Images\";
            internal static string XML_File_NAME = "Search.xml";
            internal static string DLL_PATH = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + @"\";

        }

       
        /// <summary>
        /// The column names for a data table that maps an export type to its writer object.
        /// </summary>
        public class WriterMappingDTCols
        {
            public static string EXPORT_TYPE = "ExportType";
            public static string WRITER_OBJECT = "WriterObject";
        }
        
        /// <summary>
        /// The column names for an attachment table; each row ties an attachment to its mail ID and
        /// folder path.
        /// </summary>
        public class AttachmentDTCols
        {
            public static string SELECT_ALL = "SelectAll";
            public static string ATTACHMENT_NAME = "AttachmentName";
            public static string EXTENSION = "Extension";
            public static string MAIL_ID = "MailID";
            public static string ATTACHMENT_ID = "AttachmentID";
            public static string FOLDER_PATH = "FolderPath";
            public static string ATTACHMENT_ID_CLASS_OBJECT = "AttachmentIDClassObject";
        }

        /// <summary>
        /// The column names for a table that maps a source file path to the GUID and object of its
        /// reader.
        /// </summary>
        public class ReaderMappingDTCols
        {
            public static string FILE_PATH = "FilePath";
            public static string READER_GUID = "ReaderGUID";
            public static string READER_OBJECT = "ReaderObject";
            public static string FILE_PATH_IN_BYTES = "FilePathInBytes";
        }

        /// <summary>
        /// The values 0 and 1 are set explicitly, so any stored numeric value keeps its meaning
        /// even if the members are reordered.
        /// </summary>
        internal enum ItemType
        {
            Mail = 0,
            Attachment = 1,
        }

        internal class Index
        {
            internal const string NAME = "Name";
            internal const string TAG_NAME = "Index";
            internal const string FIELD_TYPE = "Type";
            internal const string CONTACT_TYPE = "ContactField";
        }

        /// <summary>
        /// Marked Serializable so formatter-based serialization can write the object. Each field's
        /// type must also be serializable, including any element placed in the untyped MailIdList.
        /// </summary>
        [Serializable]
        public class ExportValue
        {
            public string FilePath;
            public System.Collections.ArrayList MailIdList;
            public TORTEZA.SysMessagingItems.FolderID FolderID;
            public string Subject;
            public TORTEZA.MailExaminerCommon.exportType ExportType;
        }

        /// <summary>
        /// Each constant holds a member name beginning with the "m_str" prefix.
        /// </summary>
        public class FieldName
        {
            internal const string READER_ID = "m_strReaderID";
            internal const string Mailbox_ID = "m_strMailboxID";
            internal const string FOLDER_ID = "m_strFolderID";
            internal const string MAIL_ID = "m_strMailID";
            internal const string ATTACHMENT_ID = "m_strAttachmentID";
        }

        public static string FolderIdAdvanceScan = "AdvanceScan";
    }
}
