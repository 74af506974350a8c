/*
 * Holds process-wide constants, option strings and the shared logger for the HTML writer. All of
 * them are static fields set once in the static constructor before first use, which suits values
 * that read like constants but are assigned at run time. Nested classes hold the lowercase
 * item-type and property-name strings that converters compare against lowercased input. A single
 * helper, CompressFileNameLength, shortens over-long file paths.
 */
using System;
using log4net;

namespace HtmlWriter
{
    internal static class MessageClass
    {
        #region Declarations
        internal static string PageOption;
        internal static string CommonOption;
        internal static string Rfcheader;
        internal static string HeaderFooteroff;
        internal static string[] UpdateInfo;
        internal static string RegName;
        internal static string RegKey;
        /// <summary>
        /// One logger shared by all writer classes; each message carries its own class and method
        /// prefix, since the logger does not tell them apart.
        /// </summary>
        internal static ILog ObjLogger;
        internal static string HTMLString;
        internal static string OptionString;
        internal static string CSSString;
        internal static string IssueFilePath;
        internal static string IssueFileFolderName;
        internal static string FileExtension;
        internal static int LongFilePathLimit;
        internal static string NoName;
        internal static string CalendarPropertiesXmlFileName;
        internal static string ContactPropertiesXmlFileName;
        internal static string TaskPropertiesXmlFileName;
        internal static string JournalPropertiesXmlFileName;
        internal static string StickyNotePropertiesXmlFileName;
        internal static string Attribute_Name;
        internal static string Attribute_DisplayName;
        internal static string Attribute_ShowInPDF;
        internal static string ValueNotSet;
        internal static string ErrMsg_DestinationFolderPath_Is_Null;
        internal static string ErrMsg_DestFileName_Is_Null;
        internal static string ErrMsg_GenericMsgClassObj_Is_Null;
        internal static string ErrMsg_FilePath_Is_Long;
        internal static string ErrMsg_SourceFile_Not_Exists;
        internal static string ErrMsg_MailToHtmlConverter_Object_Is_Null;
        internal static string ErrMsg_FolderObject_Is_Null;
        internal static string ErrMsg_Invalid_GenericItem;
        internal static string ErrMsg_FolderPath_Is_Null;
        internal static string ErrMsg_FolderCreation_Failed;
        internal static string ErrMsg_HtmlFormat_Is_Null;
        internal static string ErrMsg_UnableToFindXMLFile;

        /// <summary>
        /// Runs once, before the first access to any member, so every field below is set before any
        /// converter reads it.
        /// </summary>
        static MessageClass()
        {
            PageOption = " -ps A4 -po Landscape";
            CommonOption = " -sender -rcpt -cc -date -attach  -images - msg";
            Rfcheader = " -rfcheaders";
            HeaderFooteroff = " -Head:off -Foot:off";

            // Three entries, each a key line and a value line joined by CRLF.
            UpdateInfo = new string[3] { "InfoKey: Creator\r\nInfoValue: SelriVel Technology", 
                                        "InfoKey: Producer\r\nInfoValue: SelriVel Technology",
                                        "InfoKey: Author\r\nInfoValue: SelriVel Technology"
                                        };
            RegName = @"Sample Licensee";
            RegKey = @"YOUR-REGISTRATION-KEY";
            ObjLogger = LogManager.GetLogger("");

            // Both option strings join the shared option fragments in a fixed order; only the HTML
            // one adds the RFC header and page-layout fragments.
            HTMLString = " -c HTML" + CommonOption + Rfcheader + PageOption;
            OptionString = " -c PDF" + CommonOption;

            // Stylesheet text with a font rule for the body and empty rule blocks for the header,
            // row, caption, text, body and attachment ids.
            CSSString = "body {\r\n  font-family: Calibri, Sans-serif;\r\n}\r\nhr {\r\n  \r\n}\r\n#header_table, #image_table {\r\n\r\n}\r\n#empty_cell {\r\n\r\n}\r\n#from_row, #header_row_odd {\r\n  \r\n}\r\n#to_row, #header_row_even {\r\n\r\n}\r\n#cc_row {\r\n\r\n}\r\n#bcc_row {\r\n\r\n}\r\n#date_row {\r\n\r\n}\r\n#subject_row {\r\n\r\n}\r\n#attach_row {\r\n\r\n}\r\n#from_caption, #to_caption, #cc_caption, #bcc_caption, #date_caption, #subject_caption, #attach_caption {\r\n\r\n}\r\n#from_text, #to_text, #cc_text, #bcc_text, #date_text, #subject_text, #attach_text {\r\n\r\n}\r\n#msg_body {\r\n\r\n}\r\n#attach_table {\r\n\r\n}";

            IssueFilePath = null;
            IssueFileFolderName = @"BRASATRO";
            // Appended to cleaned file names when the destination path is built.
            FileExtension = ".html";

            // Path length limit used as an int; MessageClass itself does not read it.
            LongFilePathLimit = 242;
            NoName = @"NoName.eml";

            // Property XML file names, resolved under the application's XML folder; the calendar
            // converter loads the first.
            CalendarPropertiesXmlFileName = "CalendarProperties.xml";
            ContactPropertiesXmlFileName = "ContactProperties.xml";
            TaskPropertiesXmlFileName = "TaskProperties.xml";
            JournalPropertiesXmlFileName = "JournalProperties.xml";
            StickyNotePropertiesXmlFileName = "StickyNoteProperties.xml";

            // Attribute names expected in the property XML files.
            Attribute_Name = "Name";
            Attribute_DisplayName = "DisplayName";
            Attribute_ShowInPDF = "ShowInPDF";

            // A single space rather than an empty string.
            ValueNotSet = " ";

            // Fixed texts written to the log when a parameter check or a step fails.
            ErrMsg_DestinationFolderPath_Is_Null = "DestinationFolderPath is null.";
            ErrMsg_DestFileName_Is_Null = "DestinationFileName is null.";
            ErrMsg_GenericMsgClassObj_Is_Null = "Generic msg class object is null.";
            ErrMsg_FilePath_Is_Long = "FilePath is long. ShortFolderPath not specified.";
            ErrMsg_SourceFile_Not_Exists = "Source file does not exists.";
            ErrMsg_MailToHtmlConverter_Object_Is_Null = "Mail to html converter object is null.";
            ErrMsg_FolderObject_Is_Null = "Folder object is null.";
            ErrMsg_Invalid_GenericItem = "Invalid generic Item.";
            ErrMsg_FolderPath_Is_Null = "Folder path is null.";
            ErrMsg_FolderCreation_Failed = "Error while creating folder";
            ErrMsg_HtmlFormat_Is_Null = "Html format is null.";
            ErrMsg_UnableToFindXMLFile = "Unable to find xml file";
        }

        /// <summary>
        /// Lowercase item-type strings for matching lowercased type names.
        /// </summary>
        internal static class IPMClassConstants
        {
            public const string Calendar = "torteza.sysmessagingitems.appointmentitem";
            public const string Contact = "torteza.sysmessagingitems.contactitem";
            public const string Task = "torteza.sysmessagingitems.taskitem";
            public const string Journal = "torteza.sysmessagingitems.journalitem";
            public const string StickyNote = "torteza.sysmessagingitems.noteitem";
            public const string Mail = "torteza.sysmessagingitems.mail";
        }

        /// <summary>
        /// Lowercase so they can serve as switch labels against a lowercased XML property name.
        /// </summary>
        internal static class PropertyNames
        {
            //for calendar
            internal const string AppointmentType = "appoinmenttype";
            internal const string Attachments = "attachments";
            internal const string BusyStatus = "busystatus";
            internal const string Importance = "importance";
            internal const string IPMCLASS = "ipmclass";
            internal const string RecurrenceType = "recurrencetype";
            internal const string RTFScript = "rtfscript";
            internal const string RTFBody = "rtfbody";
            internal const string CustomProperties = "m_objCustomPropertiesHash";

            //for task
            internal const string Priority = "priority";
            internal const string BodyFormat = "bodyformat";
            internal const string LogFlags = "logflags";
            internal const string TaskMode = "taskmode";
            internal const string Color = "color";
            internal const string Left = "left";
            internal const string Top = "top";
            internal const string ActualWork = "actualwork";
            internal const string DelegationState = "delegationstate";
            internal const string FlagIcon = "flagicon";
            internal const string Flags = "flags";
            internal const string FlagStatus = "flagstatus";
            internal const string ObjectRecurrence = "objectrecurrence";
            internal const string Ownership = "ownership";
            internal const string Sensitivity = "sensitivity";
            internal const string TaskHistory = "taskhistory";
            internal const string TaskState = "taskstate";
            internal const string RecurrenceObject = "recurrenceobject";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Joins folder and file with a backslash. When the result is longer than 255 characters
        /// only the file name is cut, to 250 characters of path, and the extension is put back. For
        /// example, a 260-character path ending in ".html" in a short folder becomes 255.
        /// </summary>
        public static string CompressFileNameLength(string p_strFilePath, string p_strFileName)
        {
            // Stays null if building the path throws, and is otherwise returned.
            string strFilePath = null;
            string strExtenion = null;
            try
            {
                // The join always inserts one backslash, so a folder that already ends in one
                // gives a doubled separator.
                strFilePath = p_strFilePath + "\\" + p_strFileName;
                if (strFilePath.Length > 255)
                {
                    // The extension is taken from the last dot, so "a.b.html" keeps ".html". A
                    // name with no dot makes Substring throw, and the untrimmed joined path is
                    // returned.
                    strExtenion = p_strFileName.Substring(p_strFileName.LastIndexOf("."));
                    // The name may use 250 minus the folder length minus one separator. A folder
                    // of 249 characters or more still keeps one character of name, and the result
                    // then exceeds 255.
                    int iNameLength = Math.Max(250 - p_strFilePath.Length - 1, 1);
                    string strName = p_strFileName.Substring(0, p_strFileName.LastIndexOf("."));
                    if (strName.Length > iNameLength)
                        strName = strName.Substring(0, iNameLength);
                    // Example: a 10-character folder and a 300-character name plus ".html" make
                    // 316 characters; the name is cut to 239, giving 10+1+239+5 = 255.
                    strFilePath = p_strFilePath + "\\" + strName + strExtenion;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the method never throws to its caller.
                ObjLogger.Error("MessageClass-> CompressFileNameLength():: Message: " + ex.Message);
                ObjLogger.Error("MessageClass-> CompressFileNameLength():: StackTrace: " + ex.StackTrace);
            }
            return strFilePath;
        }

        #endregion
    }
}
