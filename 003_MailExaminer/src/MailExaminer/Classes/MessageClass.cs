/*
 * Keeps the application's shared state and string tables in one static class. Its fields let forms
 * read and write the open case, the selected tree node, paths and in-progress flags. It also holds
 * fixed file names for serialized case data and XML settings, with the XML paths built once from
 * the executing assembly's folder, image byte arrays built on first use, and nested classes of
 * column keys and localized texts. Every localized property calls LocaleManager.GetString with
 * str_SelectedLanguage on each read, so LocaleManager must be set before the first such read, and
 * a language change applies from the next read on.
 */
namespace MailExaminer.Classes
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.CodeDom.Compiler;
    using Logger;
    using MailExaminer.Properties;
    using SYSLocalLibrary;

    /// <summary>
    /// A static class, so every field below is one process-wide value: a write from any form is
    /// what every later reader sees. The field initializers run once, when the type is first
    /// touched, so the assembly-relative paths are fixed at that moment.
    /// </summary>
    internal static class MessageClass
    {
        /// <summary>
        /// A single backslash used to join Windows path parts; the other path fields in this class
        /// hard-code the same separator inside their literals.
        /// </summary>
        internal static string STR_SLASH = "\\";
        /// <summary>
        /// Stays null until AddSupportedExtension runs successfully; that method stores the same
        /// dictionary it hands back through its out parameter, so both references point at one
        /// shared table.
        /// </summary>
        public static ListDictionary m_objSupportedPrevieFileExtention = null;
        /// <summary>
        /// Null at start, and every localized getter in the nested classes dereferences it, so
        /// reading one of them before this is assigned throws NullReferenceException.
        /// </summary>
        public static ClassResourceManager LocaleManager = null;
        /// <summary>
        /// Culture name passed as the second argument of every LocaleManager.GetString call in this
        /// class; assigning another name changes what each getter returns from its next read on.
        /// </summary>
        public static string str_SelectedLanguage = "en-US";


        /// <summary>
        /// Created with an empty string at type initialization; the catch blocks of
        /// AddSupportedExtension and imageToByteArray both log through this one shared instance.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        /// <summary>
        /// Fixed, non-localized naming texts; the constants class has localized counterparts, such
        /// as UTIL_COMPANY_NAME and UTIL_PRODUCT_NAME, that are read from LocaleManager instead.
        /// </summary>
        internal static string str_CompanyName = "Norvale";
        internal static string str_ProductName = "Norvale MailXaminer";
        internal static string str_ProductVersion = "v1.2";
        /// <summary>
        /// Starts as the text of str_DefaultCaseName. Because that one is a const, its value is
        /// built into this initializer at compile time, so it is already set here even though it is
        /// declared further down the class.
        /// </summary>
        internal static string str_CaseName = str_DefaultCaseName;
        /// <summary>
        /// Starts empty instead of null, so string comparisons and Length checks on it work before
        /// any tab has been chosen.
        /// </summary>
        internal static string SelEvidenceTabPgName = string.Empty;
        internal static bool b_IsFirstNode = false;
        internal static string str_SelectedFilePath = null;
        internal static string str_SelectedFileType = null;
        /// <summary>
        /// Combines the folder of the running assembly with the XML subfolder. For an assembly at
        /// C:\App\MailExaminer.exe this gives C:\App\XML\Reader.xml. The value is computed once and
        /// is not recomputed later.
        /// </summary>
        internal static string str_ReaderXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\Reader.xml";
        /// <summary>
        /// Built the same way as the reader path, and holds the same text as Writer.XML_File_PATH
        /// further down; the two are separate fields, so changing one leaves the other as it was.
        /// </summary>
        internal static string str_WriterXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\Writer.xml";
        internal static string str_AppDestinationPath = "";
        internal static string str_AppDestinationPathWithoutCase = "";
        internal static string str_ExportDestPath = string.Empty;
        /// <summary>
        /// Starts true, unlike the other in-progress flags here, which start false; code that waits
        /// on it sees a finished copy until something sets it false.
        /// </summary>
        internal static bool obj_isCopyDone = true;
        /// <summary>
        /// Zero until a case is chosen; with an int there is no separate "no case" marker, so 0
        /// stands for both "unset" and any case whose ID really is zero.
        /// </summary>
        internal static int i_CurrentCaseID = 0;
        /// <summary>
        /// Plain database file names; the matching path fields start as empty strings and must be
        /// filled in before they are used to reach the files.
        /// </summary>
        internal static string str_DataBaseName = "MailXaminer.mdb";
        internal static string str_DataBasePath = "";
        internal static string str_LogDBName = "MailXaminerLogs.mdb";
        internal static string str_LogDBPath = "";
        internal static string SelectedSearchContextMenuItem = null;
        /// <summary>
        /// Starts false; it is a plain static bool, so code that sets it on one thread and polls it
        /// on another shares the same field with no extra synchronization in this class.
        /// </summary>
        internal static bool IsProcessStopped = false;
        internal static string str_SelectedDestFileType = null;
        /// <summary>
        /// Null until a font is chosen; code that applies it to controls needs to check for null
        /// first, because no default font is set here.
        /// </summary>
        internal static Font m_font = null;
        /// <summary>
        /// Built from the assembly folder like the other XML paths, so it depends on the XML
        /// subfolder sitting next to the executable.
        /// </summary>
        internal static string str_IndexingFieldsXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\IndexAttribute.xml";
        internal static string str_GridViewHeadersXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\GridViewHeaders.xml";
        internal static bool b_ScanGoingOn = false;
        /// <summary>
        /// Has no initializer, so like any static string field it starts as null rather than empty.
        /// </summary>
        internal static string m_strCurrentContext;
        internal static string str_CurrentCaseName = null;
        internal static string str_SelectedTreeNodeFolderID = null;
        internal static string str_SelectedTreeNodeSourceFilePath = null;
        internal static string str_SelectedTreeNodeReaderID = null;
        /// <summary>
        /// Distinguishes an export started for review from an ordinary export, using the same
        /// shared export path fields.
        /// </summary>
        internal static bool m_bIsExportViaSendForReview = false;
        /// <summary>
        /// File names for serialized case structures. Each structure has its own distinct name, so
        /// saving and loading can find each one separately in a case folder. Renaming any of them
        /// means files already saved under the old name are no longer found under the new one.
        /// </summary>
        internal static string str_Serialized_UIDataStructures = "UIDT.dat";
        internal static string str_Serialized_EvidenceList = "EVL.dat";
        internal static string str_Serialized_AllContactDataTable = "ACDT.dat";
        internal static string str_Serialized_SelectedContactDataTable = "SCDT.dat";
        internal static string str_Serialized_FilePathAndFolderDetailsFileName = "FPFD.dat";
        /// <summary>
        /// The "HT" suffix pairs this name with the one above it: one file holds the details and
        /// this one holds the matching hashtable. The attachment and evidence names below follow
        /// the same pairing.
        /// </summary>
        internal static string str_Serialized_FilePathAndFolderDetailshashTableFileName = "FPFDHT.dat";
        internal static string str_Serialized_FilePathAndAttachmentDetailsFileName = "FPAD.dat";
        internal static string str_Serialized_FilePathAndAttachmentDetailsHashTableFileName = "FPADHT.dat";
        internal static string str_Serialized_EvidenceDataTableFileName = "EDT.dat";
        internal static string str_Serialized_EvidenceHashTableFileName = "EDTHT.dat";
        /// <summary>
        /// Lower-case type-name strings for mail and attachment objects. Any comparison against
        /// them matches only if the other side has the same case, unless the comparison ignores
        /// case.
        /// </summary>
        internal static string MailObject_NameSpace = "torteza.sysmessagingitems.mail";
        internal static string AttachmentObject_NameSpace = "torteza.sysmessagingitems.attachment";
        internal static string MailIDObjectNamespace = "torteza.sysmessagingitems.mailid";
        internal static string AttacmentIDObjectNamespace = "torteza.sysmessagingitems.appointmentid";
        /// <summary>
        /// Unlike the lower-case names just above, this value keeps mixed case, so a case-sensitive
        /// comparison against a lower-cased type name would not match it.
        /// </summary>
        internal static string MailBoxObjectNamespace = "TORTEZA.SysMessagingItems.Mailbox";
        /// <summary>
        /// The folder the running assembly was loaded from, used as the place to look for
        /// dynamically loaded libraries; it has no trailing backslash.
        /// </summary>
        internal static string str_DynamicDllsPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        internal static string str_SourceReviewFilePath = null;
        internal static string str_SendForReviewReviewerEmail = null;
        internal static string str_SendForReviewSharedLocation = null;
        internal static string str_SendForReviewMessage = null;
        internal static string str_SendForReviewSubject = null;
        internal static string str_AppFilePreviewPath = null;
        /// <summary>
        /// Bare file names with no folder; a caller has to join them with a directory before
        /// opening them.
        /// </summary>
        internal static string str_MailMapFileName = "MailMapping.xml";
        internal static string str_AttachmentMapFileName = "AttachmentMapping.xml";
        internal static string ContactMap = "ContactMap.xml";

        /// <summary>
        /// The Reviewer subfolder beside the executable, built once with a hard-coded backslash
        /// like the XML paths.
        /// </summary>
        internal static string str_SourceReviewerFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Reviewer";
        internal static string str_DestinationFolderName = "Norvale";
        internal static string str_ReviewFileDestinationFolderPath = null;
        /// <summary>
        /// Names with no extension, unlike the ".dat" serialization names above, so a caller adds
        /// whatever folder or extension it needs.
        /// </summary>
        internal static string str_Serialized_FontFileName = "FD";
        internal static string str_Serialized_LanguageFileName = "LD";

        #region Per Folder Row Selection
        /// <summary>
        /// Per-folder row selection state: the unique folder ID of the selected node, plus two
        /// flags that start false.
        /// </summary>
        internal static string str_SelectedTreeNodeUniqueFolderID = null;
        internal static bool ExportFlag = false;
        internal static bool TreeNodeUnCheck_WO_AnyOperation = false;
        #endregion

        #region CaseExportStatus
        /// <summary>
        /// Starts false, so closing the application before any change needs no save prompt; code
        /// that changes case data is expected to set it true.
        /// </summary>
        internal static bool AreAnyChangesMadeSinceLastSave = false;
        internal static bool IsScanningGoingOn = false;
        #endregion

        #region Library dll names
        /// <summary>
        /// Library file names only, without a folder; they are meant to be resolved against a
        /// directory such as str_DynamicDllsPath.
        /// </summary>
        internal static string str_DSOFramerDllName = "dsoframer.ocx";
        internal static string str_kryptDllName = "Krypt.dll";
        #endregion

        #region Global top checkbox check check
        /// <summary>
        /// One flag for each navigation bar's header checkbox, so each bar's select-all state is
        /// kept on its own and all three start unchecked.
        /// </summary>
        internal static bool MailNavigationBarTopCheckBoxChecked = false;
        internal static bool AttachmentNavigationBarTopCheckBoxChecked = false;
        internal static bool EvidenceNavigationBarTopCheckBoxChecked = false;
        #endregion

        #region Save Case From Close Case
        /// <summary>
        /// When <b>Close Case</b> toolstrip selected, then after <b>closing case</b> case <b>creation page</b>
        /// should not come. So, to stop this we are using this flag with save case.
        /// </summary>
        internal static bool IsSaveCaseCalledFromCloseCase = false;
        #endregion

        #region Prevent save case while Adding to Evidencelist in progress
        /// <summary>
        /// Prevent to save to case while adding items to evidence iteavely.
        /// </summary>
        internal static bool IsAddToEvidenceisGoingOn = false;
        #endregion

        #region Prevent NavigationBar tab switching/saving case while deserialiation is in progress
        /// <summary>
        /// Prevents NavigationBar tab switching/saving case while deserialiation is in progress
        /// </summary>
        internal static bool IsOpenCase = false;
        #endregion

        #region Delete EML File, Open Command Not Worked While Deserialization is in Progress
        /// <summary>
        /// IsDeserializationInProgress flag is used to validate the process while deserialization is in progress.
        /// </summary>
        internal static bool IsDeserializationInProgress = false;
        #endregion

        #region Going to Case Creation Page while Clicking on Open/Close Case option from ToolStrip.
        /// <summary>
        /// Starts false and is read as a plain bool; like the flags above, it stays set until code
        /// assigns it again.
        /// </summary>
        internal static bool isCloseCaseCalledFromCloseCaseToolStrip = false;
        #endregion

        /// <summary>
        /// DemoVersion check
        /// </summary>
        internal static bool IsDemoVersion = false;

        /// <summary>
        /// String added for advance scanning
        /// </summary>
        internal static string NodeDetialsNameSpace = "mailexaminer.classes.businesslogic+nodedetails";

        /// <summary>
        /// -1 means no row is selected, because grid row indexes start at 0; code that restores the
        /// selection has to skip the value -1.
        /// </summary>
        internal static int LastMailListDGVRowIndexSelected = -1;

        /// <summary>
        /// Starts false; a plain flag with no locking, shared the same way as the other in-progress
        /// flags.
        /// </summary>
        internal static bool MailPreviewInProgress = false;

        #region Reviewer
        /// <summary>
        /// Header text of the icon and check box columns.
        /// </summary>
        internal static string INDICATOR_BLANK = string.Empty;
        /// <summary>
        /// True once the review has been saved; previewing depends on it.
        /// </summary>
        internal static bool ReviewSaved = false;
        /// <summary>
        /// Counts are kept as strings, not numbers, so they go into display text without
        /// conversion, but arithmetic on them needs parsing first.
        /// </summary>
        internal static string str_MailCnt = null;
        internal static string str_AttachmentCnt = null;
        internal static string str_ReviewFileName = null;
        internal static string str_StoragePath = null;
        #endregion

        /// <summary>
        /// Builds a new extension table of 38 upper-case, dot-prefixed extensions, each mapped to
        /// itself, and returns it through the out parameter. ListDictionary compares keys with
        /// Equals, so lookups are case-sensitive: ".pdf" is not found, while ".PDF" is, which means
        /// callers must upper-case an extension before looking it up. The list scan is linear,
        /// which suits a list of this size.
        /// </summary>
        internal static void AddSupportedExtension(out ListDictionary p_objListDictionaryExtension)
        {
            // Assigned before the try block, so the caller always receives a non-null dictionary,
            // even if a later Add throws.
            p_objListDictionaryExtension = new ListDictionary();
            try
            {
                // ListDictionary.Add throws ArgumentException on a key it already holds, so each
                // extension may appear only once in this list; adding a repeat would jump to the
                // catch block and stop the remaining entries from being added.
                p_objListDictionaryExtension.Add(".TXT", ".TXT");
                p_objListDictionaryExtension.Add(".INI", ".INI");
                p_objListDictionaryExtension.Add(".XML", ".XML");
                p_objListDictionaryExtension.Add(".CONFIG", ".CONFIG");
                p_objListDictionaryExtension.Add(".LOG", ".LOG");
                p_objListDictionaryExtension.Add(".RTF", ".RTF");
                p_objListDictionaryExtension.Add(".H", ".H");
                p_objListDictionaryExtension.Add(".C", ".C");
                p_objListDictionaryExtension.Add(".PHP", ".PHP");
                p_objListDictionaryExtension.Add(".CPP", ".CPP");
                p_objListDictionaryExtension.Add(".JSP", ".JSP");
                p_objListDictionaryExtension.Add(".ASPX", ".ASPX");
                p_objListDictionaryExtension.Add(".ASP", ".ASP");
                p_objListDictionaryExtension.Add(".CS", ".CS");
                p_objListDictionaryExtension.Add(".VB", ".VB");
                p_objListDictionaryExtension.Add(".IDL", ".IDL");
                p_objListDictionaryExtension.Add(".JAVA", ".JAVA");
                p_objListDictionaryExtension.Add(".PDF", ".PDF");
                p_objListDictionaryExtension.Add(".CSS", ".CSS");
                p_objListDictionaryExtension.Add(".HTML", ".HTML");
                p_objListDictionaryExtension.Add(".HTM", ".HTM");
                p_objListDictionaryExtension.Add(".HTA", ".HTA");
                p_objListDictionaryExtension.Add(".JS", ".JS");
                p_objListDictionaryExtension.Add(".PNG", ".PNG");
                p_objListDictionaryExtension.Add(".ICO", ".ICO");
                p_objListDictionaryExtension.Add(".INF", ".INF");
                p_objListDictionaryExtension.Add(".GIF", ".GIF");
                p_objListDictionaryExtension.Add(".JPG", ".JPG");
                p_objListDictionaryExtension.Add(".BMP", ".BMP");
                p_objListDictionaryExtension.Add(".JPEG", ".JPEG");
                p_objListDictionaryExtension.Add(".EML", ".EML");
                p_objListDictionaryExtension.Add(".PPT", ".PPT");
                p_objListDictionaryExtension.Add(".PPTX", ".PPTX");
                p_objListDictionaryExtension.Add(".DOCX", ".DOCX");
                p_objListDictionaryExtension.Add(".DOC", ".DOC");
                p_objListDictionaryExtension.Add(".XLSX", ".XLSX");
                p_objListDictionaryExtension.Add(".CSV", ".CSV");
                p_objListDictionaryExtension.Add(".XLS", ".XLS");
                // Published only after every Add has succeeded, so if an exception occurs the
                // shared field keeps its earlier value while the out parameter holds a partly
                // filled table.
                m_objSupportedPrevieFileExtention = p_objListDictionaryExtension;
            }
            catch (Exception exception1)
            {
                // Logs under CLASS_NAME with an empty method name and returns normally, so the
                // caller cannot tell a failure from success except by the table's contents.
                m_objLogFile.LogError(MessageClass.CLASS_NAME, "", exception1);
            }

        }
        #region "Form Level Const Declaration"
        /// <summary>
        /// The class label passed to every log call in this file; its text does not match the class
        /// name, so log entries from here appear under this label.
        /// </summary>
        public const string CLASS_NAME = "OutlookView";
        /// <summary>
        /// A const, so its text is built into each place that uses it at compile time; this is what
        /// lets str_CaseName, declared earlier, start with this value.
        /// </summary>
        internal const string str_DefaultCaseName = "Untitled Case";
        /// <summary>
        /// A library file name with no folder part, to be resolved against a directory such as
        /// str_DynamicDllsPath.
        /// </summary>
        internal const string str_SearchDllName = "PrinoVex.ISearch.EMLSearch.dll";
        /// <summary>
        /// Relative paths that begin with a backslash, meant to be appended to a folder that has no
        /// trailing backslash: for example, C:\App plus \XML\ReadersAndTheirIcons.xml gives
        /// C:\App\XML\ReadersAndTheirIcons.xml.
        /// </summary>
        internal const string str_AttachmentCategoryIconMappingFilePath = @"\XML\AttachmentCategoryIconMapping.xml";
        internal const string str_ReadersAndIconsFilePath = @"\XML\ReadersAndTheirIcons.xml";
        internal const string str_WritersAndIconsFilePath = @"\XML\WritersAndTheirIcons.xml";
        internal const string str_StorageFolderName = "MailXaminer";
        /// <summary>
        /// Another relative path with a leading backslash; NoPreviewAvailableBytes below takes its
        /// image from embedded resources instead of from this file.
        /// </summary>
        internal const string str_Image_NoPreviewAvailableFilePath = @"\Images\NoPreviewAvailable.gif";
        internal const string str_RootStorageFolderName = "BRASATRO";
        internal const int updateQuickScanGridCount = 50;
        #endregion
        /// <summary>
        /// A plain holder for one send-for-review-by-mail request; all fields start null, and
        /// ExportItemType starts at the first value of its enum.
        /// </summary>
        internal class SendForReviewViaMailInfo
        {
            internal string FileName;
            internal string To;
            internal string Subject;
            internal string Mail_Message;
            internal TORTEZA.MailExaminerCommon.exportType ExportItemType;
        }
        /// <summary>
        /// Review state labels. constants.ReviewStatus further down holds the same two strings in a
        /// separate class, so editing one does not change the other.
        /// </summary>
        internal class ReviewStatus
        {
            internal static string ReviewOpen = "Review";
            internal static string ReviewClose = "Reviewed";
        }

        internal class DllAttributes
        {
            internal static string COMPANY_NAME = "SelriVel";
        }
        /// <summary>
        /// Converts the attachment resource image to bytes on the first read and caches the array.
        /// Later reads return the same array instance, so a caller that changes its bytes changes
        /// them for everyone. If the conversion returns null, the cache stays null and the next
        /// read tries again.
        /// </summary>
        internal static byte[] AttachmentImageBytes
        {
            get
            {
                if (AttachmentsByteArr == null)
                {
                    // PNG is the fallback format and is used only if the resource's own format is
                    // none of those tested in imageToByteArray.
                    AttachmentsByteArr = imageToByteArray(Resources.Attachment, System.Drawing.Imaging.ImageFormat.Png);
                }
                return AttachmentsByteArr;
            }
        }

        /// <summary>
        /// Same caching as AttachmentImageBytes, but with Icon as the fallback format when the
        /// email resource's raw format is not one of the recognized ones.
        /// </summary>
        internal static byte[] MailImageBytes
        {
            get
            {
                if (MailImageArr == null)
                {
                    MailImageArr = imageToByteArray(Resources.email, System.Drawing.Imaging.ImageFormat.Icon);
                }
                return MailImageArr;
            }
        }

        /// <summary>
        /// Same caching pattern with a PNG fallback; a failed conversion leaves the field null, so
        /// every read retries until one succeeds.
        /// </summary>
        internal static byte[] NoPreviewAvailableBytes
        {
            get
            {
                if (NoPreviewAvailableArr == null)
                {
                    NoPreviewAvailableArr = imageToByteArray(Resources.no_preview_available, System.Drawing.Imaging.ImageFormat.Png);
                }
                return NoPreviewAvailableArr;
            }
        }

        /// <summary>
        /// Backing caches for the three properties above. Null means either not built yet or the
        /// last attempt failed, and the properties treat both the same way.
        /// </summary>
        private static byte[] AttachmentsByteArr = null;
        private static byte[] NoPreviewAvailableArr = null;
        private static byte[] MailImageArr = null;

        /// <summary>
        /// Saves the image into a memory stream and returns the bytes. The image keeps its own
        /// RawFormat when that format is one of those tested, and DefaultFormat is used otherwise;
        /// for example, an image built in memory has RawFormat MemoryBmp, matches none of the
        /// tests, and is saved in DefaultFormat. It returns null for null input or when Save
        /// throws, after logging the error.
        /// </summary>
        private static byte[] imageToByteArray(System.Drawing.Image imageIn, System.Drawing.Imaging.ImageFormat DefaultFormat)
        {
            try
            {
                if (imageIn != null)
                {
                    MemoryStream ms = new MemoryStream();
                    // ImageFormat.Equals compares format GUIDs, so this test matches any
                    // PNG-loaded image no matter which ImageFormat instance is used. This branch
                    // runs first, so PNG images are written with their own RawFormat object.
                    if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        imageIn.Save(ms, imageIn.RawFormat);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Emf);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Exif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Icon);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Tiff);
                    }
                    else
                    {
                        // The only branch that uses the caller's format, reached when RawFormat
                        // matches none of the listed formats.
                        imageIn.Save(ms, DefaultFormat);
                    }
                    // ToArray copies only the bytes written, not the stream's whole internal
                    // buffer, so the array length equals the encoded size.
                    return ms.ToArray();
                }
                // Null input gives null without logging; the caching properties then leave their
                // field null, so each read tries again.
                return null;
            }
            catch (Exception ex)
            {
                // The method name is passed to the log here, unlike the empty name in
                // AddSupportedExtension; execution then falls through to return null.
                m_objLogFile.LogError(MessageClass.CLASS_NAME, "imageToByteArray", ex);
            }
            return null;
        }

        /// <summary>
        /// XML element and attribute names for the reader definition file, plus its path and the
        /// image folder. Static initializers run in the order they are written, so XML_File_NAME
        /// must stay above XML_File_PATH. If it were moved below, the path would be built while the
        /// name was still null, which concatenates as an empty string and leaves only the folder
        /// path.
        /// </summary>
        internal class Reader
        {
            internal static string TAG_NAME = "Reader";
            internal static string NAME = "Name";
            internal static string EXTENSIONS = "Extensions";
            internal static string DLL = "Dll";
            internal static string ICON = "Icon";
            internal static string VERSION = "Version";
            internal static string Description = "Description";
            internal static string XML_File_NAME = "Reader.xml";
            internal static string XML_File_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\" + XML_File_NAME;
            /// <summary>
            /// Ends in a backslash, so an icon file name read from the XML can be appended directly
            /// to it.
            /// </summary>
            internal static string ICON_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Images\";

        }

        /// <summary>
        /// Same layout as Reader, for the writer definition file, and with the same rule that
        /// XML_File_NAME must be initialized before XML_File_PATH.
        /// </summary>
        internal class Writer
        {
            internal static string TAG_NAME = "Writer";
            internal static string NAME = "Name";
            internal static string EXTENSIONS = "Extensions";
            internal static string DLL = "Dll";
            internal static string ICON = "Icon";
            internal static string VERSION = "Version";
            internal static string Description = "Description";
            internal static string XML_File_NAME = "Writer.xml";
            internal static string XML_File_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\" + XML_File_NAME;
            internal static string ICON_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Images\";

        }

        /// <summary>
        /// The values follow declaration order: Mails is 0, Attachment 1 and Contacts 2. Inserting
        /// a member would renumber the ones after it for any code that stores or compares the
        /// numbers.
        /// </summary>
        internal enum EvidenceType
        {
            Mails,
            Attachment,
            Contacts
        }

        /// <summary>
        /// Bundles an evidence table with the ID of the reader that produced it, so the two can be
        /// passed around as one object.
        /// </summary>
        internal class ReaderContactEvidenceArgument
        {
            internal DataTable DataTableEvidence;
            internal string ReaderID;

            #region Constructor
            /// <summary>
            /// Stores the DataTable reference that is passed in, not a copy, so later changes to
            /// that table through either reference are seen through both.
            /// </summary>
            public ReaderContactEvidenceArgument(DataTable EvidenceTable, string readerID)
            {
                this.ReaderID = string.Empty;
                this.DataTableEvidence = EvidenceTable;
                this.ReaderID = readerID;
            }
            #endregion
        }

        /// <summary>
        /// Names and path for the attachment category XML, following the same rule as Reader:
        /// XML_File_NAME is declared above XML_File_PATH so that it is already set when the path is
        /// built.
        /// </summary>
        internal class Attachment
        {
            internal static string TAG_NAME = "Attachment";
            internal static string Extension = "Extension";
            internal static string Category = "Category";
            internal static string XML_File_NAME = "Attachment.xml";
            internal static string XML_File_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\" + XML_File_NAME;
            internal static string NAME_SPACE = "http://schemas.selrivel.com/mailxaminer/soap/directory/";

            /// <summary>
            /// Category labels stored as static strings rather than consts, so they are read at run
            /// time and cannot be used as switch case labels.
            /// </summary>
            internal static string CATEGORY_WORD = "Word";
            internal static string CATEGORY_EXCEL = "Excel";
            internal static string CATEGORY_POWERPOINT = "PowerPoint";
            internal static string CATEGORY_ACCESS = "Access";
            internal static string CATEGORY_IMAGES = "Images";
            internal static string CATEGORY_COMPRESSED = "Compressed";
            internal static string CATEGORY_PDF = "PDF";
            internal static string CATEGORY_XML = "XML";
            internal static string CATEGORY_TEXT_DOCUMENT = "Text Document";
            internal static string CATEGORY_EMAILS = "Emails";
            internal static string CATEGORY_EXECUTABLE = "Executable";
        }

        /// <summary>
        /// Holds the user-facing texts and the nested tables of column names. Each text property
        /// fetches its string again from LocaleManager on every read, with no caching, so it
        /// follows the current str_SelectedLanguage. Text already copied into other objects is not
        /// refreshed by this class.
        /// </summary>
        internal class constants
        {
            /// <summary>
            /// A const, unlike most strings here, so it can serve as a switch case label or an
            /// attribute argument.
            /// </summary>
            internal const string ReviewFileSharedLocationName = "ReviewFileSharedLocation";

            #region StatusMessage
            /// <summary>
            /// A fixed English literal, not looked up through LocaleManager like the properties
            /// around it, so it does not change when the language changes.
            /// </summary>
            internal static string UTIL_MSG_STOP_SCANNING = "Are you sure, you want to stop scanning process ?";
            /// <summary>
            /// Looks up its key in the current language. Keeping the key text identical to the
            /// property name makes the resource entry easy to find, and a key that differs from the
            /// resource file would show up only when the property is read.
            /// </summary>
            internal static string UTIL_MSG_FILE_SIZE_ZERO
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_FILE_SIZE_ZERO", str_SelectedLanguage);
                }
            }

            /// <summary>
            /// Localized company text; the str_CompanyName field near the top is a separate fixed
            /// string and is not tied to this lookup.
            /// </summary>
            internal static string UTIL_COMPANY_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_COMPANY_NAME", str_SelectedLanguage);
                }
            }

            internal static string UTIL_MSG_ALREADY_RUNNING_INSTANCE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ALREADY_RUNNING_INSTANCE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ADDED_TO_EVIDENCE_LIST_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ADDED_TO_EVIDENCE_LIST_SUCCESSFULLY", str_SelectedLanguage);
                }
            }

            internal static string UTIL_MSG_ANOTHER_RESULT_OPEN
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ANOTHER_RESULT_OPEN", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_CASE_ALREADY_EXISTS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CASE_ALREADY_EXISTS", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_CASE_CREATED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CASE_CREATED_SUCCESSFULLY", str_SelectedLanguage);
                }

            }

            internal static string UTIL_MSG_CASE_SAVED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CASE_SAVED_SUCCESSFULLY", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_CLOSE_APP
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CLOSE_APP", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_DUPLICATE_RESULT_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_DUPLICATE_RESULT_NAME", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ENTER_CASENAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_CASENAME", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ENTER_EMAILID
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_EMAILID", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ENTER_RESULT_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_RESULT_NAME", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_FILE_OPENING_ERROR
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_FILE_OPENING_ERROR", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_IMPORT_FAIL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_IMPORT_FAIL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_IMPORT_SUCCESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_IMPORT_SUCCESS", str_SelectedLanguage);
                }

            }

            internal static string UTIL_MSG_LOADING
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_LOADING", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_NO_RESULT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_NO_RESULT", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_NO_SAVE_RESULT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_NO_SAVE_RESULT", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_OPEN_CASE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_OPEN_CASE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_PREV_INSTANCE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_PREV_INSTANCE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SAVE_FAIL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SAVE_FAIL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SAVE_SUCCESSFULL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SAVE_SUCCESSFULL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SCAN_COMPLETE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCAN_COMPLETE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SEARCH_BUSY_MESSAGE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SEARCH_BUSY_MESSAGE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SELECT_DLL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_DLL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_EXPORT_ITEMS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_EXPORT_ITEMS", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_FILE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_FILE_TYPE_TOADD
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_FILE_TYPE_TOADD", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_SCAN_MODE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_SCAN_MODE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_XML_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_XML_FILE", str_SelectedLanguage);
                }

            }
            /// <summary>
            /// Localized counterparts of str_ProductName and str_ProductVersion; those fields and
            /// these properties can hold different texts.
            /// </summary>
            internal static string UTIL_PRODUCT_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_PRODUCT_NAME", str_SelectedLanguage);
                }

            }
            internal static string UTIL_PRODUCT_VERSION
            {
                get
                {
                    return LocaleManager.GetString("UTIL_PRODUCT_VERSION", str_SelectedLanguage);
                }

            }
            internal static string UTIL_SYSTOOL_BRAND
            {
                get
                {
                    return LocaleManager.GetString("UTIL_SYSTOOL_BRAND", str_SelectedLanguage);
                }

            }
            internal static string UTIL_VERSION_TYPE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_SYSTOOL_BRAND", str_SelectedLanguage);
                }

            }

            internal static string UTIL_MSG_COMMENTS_ADDED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_COMMENTS_ADDED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_EXPORT_COMPLETION
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_EXPORT_COMPLETION", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_DRIVE_FULL_INFO
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_DRIVE_FULL_INFO", str_SelectedLanguage);
                }
            }

            internal static string UTIL_MSG_CASE_SAVED_FAILED
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CASE_SAVED_FAILED", str_SelectedLanguage);
                }
            }

            internal static string UTIL_MSG_SCAN_ERROR
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCAN_ERROR", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SCAN_ERROR_FOR_ADVANCE_SCAN
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCAN_ERROR_FOR_ADVANCE_SCAN", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_CASE_ADDED_TO_EVIDENCELIST
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_COMMENTS_ADDED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SELECT_ITEMS_TO_EXPORT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_ITEMS_TO_EXPORT", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ERROR_OPENING_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ERROR_OPENING_FILE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ASK_SAVE_CHANGE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ASK_SAVE_CHANGE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_INVALID_ID
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_INVALID_ID", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_MAIL_SETTING_SUCCSSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_MAIL_SETTING_SUCCSSFULLY", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_MAIL_ENTER_SETTING
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_MAIL_ENTER_SETTING", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ERROR_UPLOAD_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ERROR_UPLOAD_FILE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ERROR_EXPOTING_FILE_WHILE_SENDFORREVIEW_VIAMAIL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ERROR_EXPOTING_FILE_WHILE_SENDFORREVIEW_VIAMAIL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ERROR_SENDING_MAIL
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ERROR_SENDING_MAIL", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_MAIL_SENT_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_MAIL_SENT_SUCCESSFULLY", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_ATTACHMENT_SIZE_EXCEEDS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ATTACHMENT_SIZE_EXCEEDS", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_INVALID_EMAIL_ADDRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_INVALID_EMAIL_ADDRESS", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_EXPORT_TYPE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_EXPORT_TYPE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SELECT_DESTINATION
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_DESTINATION", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ASK_TO_STOP_EXPORT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ASK_TO_STOP_EXPORT", str_SelectedLanguage);
                }
            }

            internal static string UTIL_MSG_ASK_PASSWORD
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ASK_PASSWORD", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ASK_SMTP_SERVER
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ASK_SMTP_SERVER", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SENDER_MAIL_ADDRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SENDER_MAIL_ADDRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_UNABLE_ADD_CASE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_UNABLE_ADD_CASE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SELECT_CASE_TO_OPEN
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_CASE_TO_OPEN", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SELECT_DESTINATION_EMAIL_ADDRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_DESTINATION_EMAIL_ADDRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ENTER_REVIEWER_EMAIL_ADDRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_REVIEWER_EMAIL_ADDRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ENTER_HOST_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_HOST_NAME", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ENTER_USER_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_USER_NAME", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_FILE_ALREADY_ADDED
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_FILE_ALREADY_ADDED", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_WRONG_FILE_ADDED
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_WRONG_FILE_ADDED", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_WRONG_FILE_EXTENTION
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_WRONG_FILE_EXTENTION", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SCAN_FAILED
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCAN_FAILED", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_PROCESS_GOING_ON
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_PROCESS_GOING_ON", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_FONT_APPLIED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_FONT_APPLIED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_LANGUAGE_APPLIED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_LANGUAGE_APPLIED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_INDEXING_RUNNING
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_INDEXING_RUNNING", str_SelectedLanguage);
                }
            }
            /// <summary>
            /// A count message text; any number is inserted by the caller, since this getter
            /// returns only the stored text.
            /// </summary>
            internal static string UTIL_MSG_DUPLICATE_COUNT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_DUPLICATE_COUNT", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_NEWLY_ADDED_COUNT
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_NEWLY_ADDED_COUNT", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_EMPTY_EVIDENCE_LIST
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_EMPTY_EVIDENCE_LIST", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SCANING_GOING_ON
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCANING_GOING_ON", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_INDEXING_RUNNING_AND_SAVE_CLICKED
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_INDEXING_RUNNING_AND_SAVE_CLICKED", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_INVALID_CHARS_IN_CASE_NAME
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_INVALID_CHARS_IN_CASE_NAME", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_LICENSE_REGISTERED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_LICENSE_REGISTERED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            /// <summary>
            /// Keys for the mail settings values; they are consts, so they can be used in switch
            /// statements or as dictionary keys at compile time.
            /// </summary>
            internal class MailSettingsNames
            {
                internal const string SMTPServer = "SMTPServer";
                internal const string SendersEmailAddress = "SendersEmailAddress";
                internal const string Password = "Password";
                internal const string Port = "Port";
            }
            /// <summary>
            /// Column names that contain spaces, such as "Export Status". In a DataTable.Select or
            /// DataColumn expression they must be written in brackets, for example [Export Status]
            /// = 'Done', or the expression fails to parse.
            /// </summary>
            internal class ExportReportDtColNames
            {
                internal const string FileName = "Exported File";
                internal const string ExportStatus = "Export Status";
                internal const string Subject = "Subject";
                internal const string SrcFileName = "Source File";
            }
            internal static string UTIL_MSG_SELECT_ITEMS_TO_DELETE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_ITEMS_TO_DELETE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_SELECT_LICENSE_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SELECT_LICENSE_FILE", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_WILL_GET_LICENSE_AFTER_VERIFICATION
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_WILL_GET_LICENSE_AFTER_VERIFICATION", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_UNABLE_TO_SEND_DEMO_LICENSE_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_UNABLE_TO_SEND_DEMO_LICENSE_FILE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ENTER_ALL_DETAILS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ENTER_ALL_DETAILS", str_SelectedLanguage);
                }
            }
            #endregion

            /// <summary>
            /// These texts come after the end of the StatusMessage region, but they read their
            /// strings the same way, through LocaleManager and str_SelectedLanguage.
            /// </summary>
            internal static string UTIL_MSG_CANCEL_CURRENT_ACTIVITY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CANCEL_CURRENT_ACTIVITY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_EXPORT_CLICKED_WHILE_SCANNING
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_EXPORT_CLICKED_WHILE_SCANNING", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_DELETE_SELECTED_ITEMS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_DELETE_SELECTED_ITEMS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_DELETE_CURRENT_ITEM
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_DELETE_CURRENT_ITEM", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_CLOSE_APP_SCANNING_IN_PROGRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CLOSE_APP_SCANNING_IN_PROGRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_CLOSE_APP_INDEXING_IN_PROGRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CLOSE_APP_INDEXING_IN_PROGRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_CLOSE_APP_SCAN_INDEXING_PROGRESS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CLOSE_APP_SCAN_INDEXING_PROGRESS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_CSV_EXPORTED_SUCCESSFULLY
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CSV_EXPORTED_SUCCESSFULLY", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_FILE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_PLEASE_ADD_COMMENTS
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_PLEASE_ADD_COMMENTS", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_SCANNING_OF_FILE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_SCANNING_OF_FILE", str_SelectedLanguage);
                }
            }
            internal static string UTIL_MSG_ABORTED_BY_USER
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_ABORTED_BY_USER", str_SelectedLanguage);
                }

            }
            internal static string UTIL_MSG_CLOSE_CASE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_MSG_CLOSE_CASE", str_SelectedLanguage);
                }

            }
            /// <summary>
            /// The same lookup pattern as the UTIL_MSG_ properties, although this key has no MSG_
            /// part.
            /// </summary>
            internal static string UTIL_PLEASE_CLOSE_EXISTING_CASE
            {
                get
                {
                    return LocaleManager.GetString("UTIL_PLEASE_CLOSE_EXISTING_CASE", str_SelectedLanguage);

                }
            }


            #region "Sub-Classes"

            #region Contact & Evidence Column Names & Values
            /// <summary>
            /// Used for Evidence List DataTable.
            /// </summary>
            internal static class EvidenceListDTCols
            {
                /// <summary>
                /// For all(Mail & Attachment), filter with this constant.
                /// </summary>
                internal const string TYPE = "EvidenceType";
                /// <summary>
                /// Only for Mails.
                /// </summary>
                internal const string TYPE_MAIL = "mails";
                /// <summary>
                /// Only for Attachments.
                /// </summary>
                internal const string TYPE_ATTACHMENT = "attachment";
            }
            #endregion

            #region EvidenceListConstants
            /// <summary>
            /// EvidenceListConstants.
            /// </summary>
            internal class EvidenceListConstants
            {
                /// <summary>
                /// Text of <b>Mail</b> tab in <b>EvidenceList</b>.
                /// </summary>
                internal static string MailTabName = string.Empty;

                /// <summary>
                /// Text of <b>Attachment</b> tab in <b>EvidenceList</b>.
                /// </summary>
                internal static string AttachmentTabName = string.Empty;

                /// <summary>
                /// Text of <b>Contacts</b> tab in <b>EvidenceList</b>.
                /// </summary>
                internal static string ContactsTabName = string.Empty;

                /// <summary>
                /// <para>Shows <b>End Date</b> & <b>Time</b> of node/tab when any scanning has been done.</para>
                /// <para><b>"All"</b> Shows the <b>Cumulative End</b> Date, when scanning for multiple files has been done.</para>
                /// </summary>
                internal static string AllNodeName = "All";

                /// <summary>
                /// Tag file path of the <b>"All"</b> node.
                /// </summary>
                internal static string AllNodeTagFilePath = "$All";
            }
            #endregion

            #region Cases (DataBase) Column names & Values
            /// <summary>
            /// Lists the columns of a case
            /// </summary>
            internal static class CaseDTCols
            {
                /// <summary>
                /// Column names of the case table. CaseNameAndIDDTCols and RecentCasesDTCols repeat
                /// some of these strings in other classes, so the same column can be reached from
                /// either place as long as the texts stay identical.
                /// </summary>
                internal const string ID = "CaseID";

                internal const string AGENCY = "Agency";

                internal const string CREATION_DATE = "CaseCreationDate";

                internal const string DESCTIPTION = "CaseDescription";

                internal const string INVESTIGATOR = "CaseInvestigator";

                internal const string NAME = "CaseName";

                internal const string OPEN = "CaseOpen";

                internal const string EMAIL = "Email";

                internal const string EVIDENCE_ID = "EvidenceId";

                internal const string FAX = "Fax";

                internal const string LAST_MODIFIED_DATE = "LastModifiedDate";

                internal const string PHONE = "Phone";
            }

            /// <summary>
            /// Status values stored as text; the RecentCasesDTCols.Status column is the kind of
            /// field values like these are compared against.
            /// </summary>
            internal static class Case
            {
                internal static string CASE_STATUS_DELETED = "Deleted";
                internal static string CASE_STATUS_OPEN = "Open";
            }

            /// <summary>
            /// Static strings with the same values as CaseDTCols.NAME and CaseDTCols.ID, but not
            /// consts, so they cannot be used in switch case labels.
            /// </summary>
            internal static class CaseNameAndIDDTCols
            {
                internal static string CASE_NAME = "CaseName";
                internal static string CASE_ID = "CaseID";
            }
            #endregion

            #region Attachment Category And Icon Mapping Column Names And Values
            /// <summary>
            /// This class and AttachmentCategoriesAndIconDTCols hold the same three column names,
            /// so a table built with either set of names can be read with the other.
            /// </summary>
            internal static class CategoryAndIconDTCols
            {
                internal const string CATEGORY = "Category";
                internal const string ICON_PATH = "IconPath";
                internal const string IMAGE_INDEX = "ImageIndex";
            }

            internal static class AttachmentCategoriesAndIconDTCols
            {
                internal const string CATEGORY = "Category";
                internal const string ICON_PATH = "IconPath";
                internal const string IMAGE_INDEX = "ImageIndex";
            }

            #endregion

            #region Readers And Icons Column Names And Values
            /// <summary>
            /// Column names for the reader-to-icon table; Type stands in for the Category column of
            /// the attachment icon tables.
            /// </summary>
            internal static class ReadersAndIconDTCols
            {
                internal const string Type = "Type";
                internal const string ICON_PATH = "IconPath";
                internal const string IMAGE_INDEX = "ImageIndex";
            }
            #endregion

            #region ContextMenuStrip & Export Constants
            /// <summary>
            /// Menu texts written as fixed English consts and not localized. They match the
            /// corresponding ContextMenuClassConstants strings character for character, so a
            /// comparison against either one finds the same item.
            /// </summary>
            internal static class SearchContextMenu
            {
                #region ContextMenus
                internal const string AddToEvidenceList = "Add to evidence list";
                internal const string AddSelectedItemsToEvidenceList = "Add selected items to evidence list";
                internal const string AddCurrentItemToEvidenceList = "Add current item to evidence list";
                #endregion

                #region Export ToolStrip Menustrip
                internal const string Export = "Export";
                internal const string ExportCurrentItem = "Export current item";
                internal const string ExportSelectedItems = "Export selected items";
                #endregion
            }



            /// <summary>
            /// A separate set of menu texts as consts; being consts, they can be used as switch
            /// case labels when deciding which menu item was clicked.
            /// </summary>
            internal class ContextMenuClassConstants
            {
                internal const string deleteMenuName = "Delete";
                internal const string deleteCurrentItem = "Delete current item";
                internal const string deleteSelectedItems = "Delete selected items";
                internal const string addToEvidenceMenuName = "Add to evidence list";
                internal const string exportMenuItem = "Export";
                internal const string exportCurrentItem = "Export current item";
                internal const string exportSelectedItems = "Export selected items";
                internal const string sendForReview = "Send for review";
                internal const string sendForReviewViaMail = "Via mail";
                internal const string sendForReviewViaSharedLocation = "Via shared location";
                internal const string addComments = "Add comments";
                internal const string addCurrentItemToEvidenceList = "Add current item to evidence list";
                internal const string addSelectedItemsToEvidenceList = "Add selected items to evidence list";
            }

            /// <summary>
            /// Tab identifiers. Mail and Attachment hold the same text as ExportItem.Mails and
            /// ExportItem.Attachments, but Evidences here is "evidences" while ExportItem.Evidence
            /// is "evidence", so those two never compare equal.
            /// </summary>
            internal static class ExportTab
            {

                internal const string Mail = "mails";
                internal const string Attachment = "attachment";
                internal const string Evidences = "evidences";
                internal const string Search = "search";
                internal const string Contact = "contact";
            }

            /// <summary>
            /// Both consts hold the same message, so either one gives the same text.
            /// </summary>
            internal static class ExportMsg
            {
                internal const string eml = "Support for all mail type file(s).";
                internal const string msg = "Support for all mail type file(s).";
            }

            /// <summary>
            /// Panel identifiers as consts, all sharing one fixed prefix; the same text has to be
            /// used wherever a panel is looked up by name.
            /// </summary>
            internal static class NavigationBar
            {
                internal const string Mails = "exNavigationPanel_Mails";
                internal const string Evidence = "exNavigationPanel_EvidenceList";
                internal const string Attachments = "exNavigationPanel_Attachments";
                internal const string Search = "exNavigationPanel_Search";
                internal const string Contacts = "exNavigationPanel_Contacts";
                internal const string Calendar = "exNavigationPanel_Calendar";
                internal const string Journal = "exNavigationPanel_Journal";
                internal const string Notes = "exNavigationPanel_Notes";
            }
            #endregion


            #region  Attributes of Config file.

            /// <summary>
            /// Key names for configuration settings; the path key matches the purpose of
            /// str_AppDestinationPath near the top.
            /// </summary>
            internal static class ConfigAttributes
            {
                internal static string NUMBER_OF_RECENT_CASES_TO_SHOW = "NumberOfRecentCasesToShow";
                internal static string APP_DESTINATION_PATH = "StrDestinationPath";
                internal static string INDEXING_IN_PROCESS = "IndexingInProcess";
                internal static string RELEASE_BUILD = "ReleaseBuild";
            }
            #endregion



            #region RecentCases GridView ColumnHeader DisplayName

            /// <summary>
            /// Grid header texts looked up in the current language. The column keys in
            /// RecentCasesDTCols do not change with language, so translating a header does not
            /// affect column lookups.
            /// </summary>
            internal class RecentCasesGridColDispNames
            {
                internal static string CASE_NAME
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_CASE_NAME", str_SelectedLanguage);
                    }

                }

                internal static string CASE_DESCRIPTION
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_CASE_DESCRIPTION", str_SelectedLanguage);
                    }

                }

                internal static string CASE_CREATED
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_CASE_CREATED", str_SelectedLanguage);
                    }

                }

                internal static string CASE_MODIFIED
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_CASE_MODIFIED", str_SelectedLanguage);
                    }

                }

                internal static string INVESTIGATOR
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_INVESTIGATOR", str_SelectedLanguage);
                    }

                }

                internal static string ViewOrEdit
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_VIEWOREDIT", str_SelectedLanguage);
                    }

                }
                internal static string DELETE
                {
                    get
                    {
                        return LocaleManager.GetString("CS_RECENTCASEGRIDCOLDISPNAME_DELETE", str_SelectedLanguage);
                    }

                }
            }

            /// <summary>
            /// Repeats the CaseDTCols constants and adds columns for the grid's action buttons,
            /// status and search results. The first group are consts; the last four are static
            /// strings and cannot be used in switch statements.
            /// </summary>
            internal class RecentCasesDTCols
            {
                internal const string ID = "CaseID";

                internal const string AGENCY = "Agency";

                internal const string CREATION_DATE = "CaseCreationDate";

                internal const string DESCTIPTION = "CaseDescription";

                internal const string INVESTIGATOR = "CaseInvestigator";

                internal const string NAME = "CaseName";

                internal const string OPEN = "CaseOpen";

                internal const string EMAIL = "Email";

                internal const string EVIDENCE_ID = "EvidenceId";

                internal const string FAX = "Fax";

                internal const string LAST_MODIFIED_DATE = "LastModifiedDate";

                internal const string PHONE = "Phone";

                /// <summary>
                /// These two have the same member names as the ViewOrEdit and DELETE properties in
                /// RecentCasesGridColDispNames, but hold fixed column keys rather than localized
                /// header text.
                /// </summary>
                internal static string ViewOrEdit = "ViewOrEdit";

                internal static string DELETE = "DeleteCase";

                internal static string Status = "CaseStatus";

                internal static string SEARCH_RESULTS_FILE_ID = "SearchResultsFileID";

            }
            #endregion

            #region Mails GridView ColumnHeader DisplayName

            /// <summary>
            /// Localized header texts for the mail grid; MAIL_ID reads the key for the complete
            /// mail ID column.
            /// </summary>
            internal class MailsGridColDispNames
            {
                internal static string MAIL_ID
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_COMPLETEMAILID", str_SelectedLanguage);
                    }

                }

                internal static string SELECT_ALL
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_SELECTALL", str_SelectedLanguage);
                    }

                }

                internal static string ATTACHMENT
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_ATTACHMENT", str_SelectedLanguage);
                    }

                }

                internal static string SUBJECT
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_SUBJECT", str_SelectedLanguage);
                    }

                }

                internal static string FROM
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_FROM", str_SelectedLanguage);
                    }

                }

                internal static string TO
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_TO", str_SelectedLanguage);
                    }

                }
                internal static string SENT
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_SENT", str_SelectedLanguage);
                    }

                }

                internal static string RECEIVED
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_RECEIVED", str_SelectedLanguage);
                    }

                }

                internal static string LAST_MODIFIED
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_LASTMODIFIED", str_SelectedLanguage);
                    }

                }



                internal static string SIZE
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_SIZEKB", str_SelectedLanguage);
                    }

                }
                internal static string CREATED
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_CREATED", str_SelectedLanguage);
                    }

                }
                internal static string REVIEW_STATUS
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_REVIEW_STATUS", str_SelectedLanguage);
                    }

                }
                internal static string COMMENTS
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_COMMENTS", str_SelectedLanguage);
                    }

                }
                internal static string IMPORTANCE
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MAILSGRIDCOLDISPNAME_IMPORTANCE", str_SelectedLanguage);
                    }

                }
            }

            /// <summary>
            /// Column keys for the mail table. TYPE is the same text as EvidenceListDTCols.TYPE,
            /// and MAILS matches EvidenceListDTCols.TYPE_MAIL, so mail rows filtered by type in the
            /// evidence list use the same strings.
            /// </summary>
            internal class MailsDTCols
            {

                internal static string TYPE = "EvidenceType";

                internal static string ID = "MailIDClassObj";

                internal static string SELECT_ALL = "SelectAll";

                internal static string ATTACHMENT = "Attachment";

                internal static string SUBJECT = "Subject";

                internal static string FROM = "From";

                internal static string TO = "To";

                internal static string CREATED = "Created";

                internal static string SENT = "Sent";

                internal static string RECEIVED = "Received";

                internal static string LAST_MODIFIED = "LastModified";

                /// <summary>
                /// The parentheses in this column name mean that DataColumn expressions must write
                /// it in brackets, as [Size(KB)].
                /// </summary>
                internal static string SIZE = "Size(KB)";

                internal static string COMPLETE_MAIL_ID = "CompleteMailID";

                internal static string READER_ID = "ReaderID";

                internal static string MAIL = "Mail";

                /// <summary>
                /// Value of the TYPE column for mails.
                /// </summary>
                internal const string MAILS = "mails";

                /// <summary>
                /// Mail review columns have no prefix, while attachments use "Attach" and contacts
                /// use "Contact", so all of them can sit in one table without a name clash. The
                /// exception is IMPORTANCE: mails and contacts both use "IsImportant".
                /// </summary>
                internal static string REVIEW_STATUS = "ReviewStatus";

                internal static string COMMENTS = "Comments";

                internal static string IMPORTANCE = "IsImportant";
            }

            /// <summary>
            /// Contact-specific column names; only IMPORTANCE shares its text with the mail table.
            /// </summary>
            internal class ContactEvidenceCols
            {
                internal static string REVIEW_STATUS = "ContactReviewStatus";

                internal static string COMMENTS = "ContactComments";

                internal static string IMPORTANCE = "IsImportant";
            }

            /// <summary>
            /// Column keys for review mail tables; COMPLETE_MAIL_ID has the same text as
            /// MailsDTCols.COMPLETE_MAIL_ID.
            /// </summary>
            internal class ReviewMailsDtCols
            {
                internal static string COMPLETE_MAIL_ID = "CompleteMailID";

                internal static string FilePath = "FilePath";

                internal static string MailObject = "MailObject";

                internal static string Comments = "Comments";

                internal static string IsImportant = "IsImportant";
            }

            #endregion

            #region Attachment GridView ColumnHeader DisplayName

            /// <summary>
            /// Localized header texts for the attachment grid, in the same pattern as the mail
            /// grid.
            /// </summary>
            internal class AttachmentsGridColDispNames
            {
                internal static string ATTACHMENT_NAME
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_ATTACH_NAME", str_SelectedLanguage);
                    }

                }

                internal static string FOLDER_PATH
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_FOLDER_PATH", str_SelectedLanguage);
                    }

                }

                internal static string MAIL_SUBJECT
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_MAIL_SUBJECT", str_SelectedLanguage);
                    }

                }



                internal static string SOURCE_FILE_NAME
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_SOURCE_FILE_NAME", str_SelectedLanguage);
                    }

                }


                internal static string ATTACHMENT_SIZE
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_ATTACH_SIZE", str_SelectedLanguage);
                    }

                }


                internal static string DATE_TIME
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_DATE_TIME", str_SelectedLanguage);
                    }

                }

                internal static string REVIEW_STATUS
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_REVIEW_STATUS", str_SelectedLanguage);
                    }

                }
                internal static string COMMENTS
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_COMMENTS", str_SelectedLanguage);
                    }

                }
                internal static string IMPORTANCE
                {
                    get
                    {
                        return LocaleManager.GetString("CS_ATTACHMENTGRIDCOLDISPNAME_IMPORTANCE", str_SelectedLanguage);
                    }

                }
            }

            /// <summary>
            /// Column keys for the attachment table. Most start with "Attach", or are names that do
            /// not occur in the mail table, so the two sets can be combined in one table.
            /// </summary>
            internal class AttachmentsDTCols
            {

                internal static string SOURCE_FILE_NAME = "SourceFileName";

                internal static string SELECT_ALL = "SelectAll";

                internal static string SELECT = "Select";

                /// <summary>
                /// "Name" and "Size" are unprefixed here, while the mail table uses "Size(KB)", so
                /// the two size columns stay separate.
                /// </summary>
                internal static string ATTACHMENT_NAME = "Name";

                internal static string FOLDER_PATH = "FolderPath";

                /// <summary>
                /// Contains a space, so DataColumn expressions must write it as [Sent Time].
                /// </summary>
                internal static string DATE_TIME = "Sent Time";

                internal static string ATTACHMENT_ID_CLASS_OBJECT = "AttachmentIDClassObject";

                internal static string EXTENSION = "Extension";

                internal static string MAIL_SUBJECT = "AttachSubject";

                internal static string COMPLETE_MAIl_ID = "AttachCompleteMailID";

                internal static string ATTACHMENT_ICON = "AttachmentIcon";

                internal static string COMPLETE_ATTACHMENT_ID = "CompleteAttachID";

                internal static string REVIEW_STATUS = "AttachReviewStatus";

                internal static string COMMENTS = "AttachComments";

                internal static string IMPORTANCE = "AttachIsImportant";

                internal static string ATTACHMENT_SIZE = "Size";

                /// <summary>
                /// Keep the misspelling as it stands: the column is found only by this exact text.
                /// </summary>
                internal static string EMBEDED_ATTACHMENT = "EmbededAttachment";

                /// <summary>
                /// Value of the EvidenceType column for attachments.
                /// </summary>
                internal const string ATTACHMENTS = "attachment";
            }

            #endregion

            /// <summary>
            /// Tab Headers Of Mail View
            /// </summary>
            internal class MailViewTabs
            {
                /// <summary>
                /// Localized tab titles for the mail viewer, read again on every access like the
                /// other localized texts.
                /// </summary>
                internal static string NORMAL_VIEW 
                {
                   get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_NORMAL_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string HEX_VIEW 
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_HEX_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string PROPERTIES_VIEW 
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_PROPERTIES_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string MESSAGE_HEADER_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_MESSAGE_HEADER_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string MIME_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_MIME_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string HTML_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_HTML_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string RTF_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_MailViewTabs_RTF_VIEW", str_SelectedLanguage);
                    }

                }
            }

            /// <summary>
            /// Tab Headers Of Attachment View
            /// </summary>
            internal static class AttachmentViewTabs
            {
                /// <summary>
                /// Localized tab titles for the attachment viewer, including tabs that show the
                /// parent mail's properties and body.
                /// </summary>
                internal static string NORMAL_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_AttachmentViewTabs_NORMAL_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string HEX_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_AttachmentViewTabs_HEX_VIEW", str_SelectedLanguage);
                    }

                }
                internal static string ATTACHMENT_PROPERTIES
                {
                    get
                    {
                        return LocaleManager.GetString("CS_AttachmentViewTabs_ATTACHMENT_PROPERTIES", str_SelectedLanguage);
                    }

                }
                internal static string MAIL_PROPERTIES
                {
                    get
                    {
                        return LocaleManager.GetString("CS_AttachmentViewTabs_MAIL_PROPERTIES", str_SelectedLanguage);
                    }

                }
                internal static string NORMAL_MAIL_VIEW
                {
                    get
                    {
                        return LocaleManager.GetString("CS_AttachmentViewTabs_NORMAL_MAIL_VIEW", str_SelectedLanguage);
                    }

                }
            }

            /// <summary>
            /// Fixed labels for the search tabs; unlike the viewer tab titles, these are not
            /// localized.
            /// </summary>
            internal class SearchTabs
            {
                internal static string Mails = "Mail";
                internal static string Attachment = "Attachment";
            }

            /// <summary>
            /// The same two strings as the top-level ReviewStatus class, nested inside constants;
            /// each copy has to be edited separately.
            /// </summary>
            internal class ReviewStatus
            {
                internal static string ReviewOpen = "Review";
                internal static string ReviewClose = "Reviewed";
            }

            #region IPM Message item Class ID's
            /// <summary>
            /// Item class-ID strings as consts; Mail has the same text as MailIDObjectNamespace, so
            /// either one can be used to match mail items.
            /// </summary>
            internal static class IPMClassIdConstants
            {
                public const string Calendar = "torteza.sysmessagingitems.appointmentid";
                public const string Contact = "torteza.sysmessagingitems.contactid";
                public const string Task = "torteza.sysmessagingitems.taskid";
                public const string Journal = "torteza.sysmessagingitems.journalid";
                public const string StickyNote = "torteza.sysmessagingitems.noteid";
                public const string Mail = "torteza.sysmessagingitems.mailid";
                public const string Attachment = "torteza.sysmessagingitems.attachmentid";
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Per-reader scan capability flags; both start false, so a reader supports no scan mode
        /// until they are set.
        /// </summary>
        internal class ReaderSupportedScanModes
        {
            internal bool QuickScan;
            internal bool AdvanceScan;
        }

        /// <summary>
        /// Implicit values 0 to 3 in the order written.
        /// </summary>
        internal enum FolderType
        {
            Mails,
            Calendar,
            Contacts,
            Tasks
        }

        /// <summary>
        /// Export item type strings. Mails and Attachments match ExportTab.Mail and
        /// ExportTab.Attachment, while Evidence is singular here.
        /// </summary>
        internal class ExportItem
        {
            internal static string Mails = "mails";
            internal static string Attachments = "attachment";
            internal static string Evidence = "evidence";
        }


        /// <summary>
        /// Smart and Standard are the older names of the Quick scan that AddFile sets.
        /// </summary>
        internal enum ScanType
        {
            /// <summary>
            /// Quick is 0, Advance 1, FullScan 2 and Basic 3; Smart and Standard are only other
            /// names for 0. A switch cannot list both Quick and Smart as cases, because their
            /// values are equal. Enum.Parse("Smart") returns the same value as Quick, and ToString
            /// on that value gives just one of the three names.
            /// </summary>
            Quick,
            Advance,
            FullScan,
            Basic,
            Smart = Quick,
            Standard = Quick
        }
        /// <summary>
        /// Quick is the default; any of its aliases leaves this value the same.
        /// </summary>
        internal static ScanType objSelectedScanType = ScanType.Quick;

        /// <summary>
        /// Values read back from a review file. The ints start at 0 and the references start null
        /// until they are assigned; being static, they hold only one review file's values at a
        /// time.
        /// </summary>
        internal static class DeserializedReviewFileValues
        {
            internal static int CaseID;
            internal static string ReviewStatus;
            internal static string SendersEmailAddress;
            internal static string SharedLocation;
            internal static DataTable EvidenceDT;
            internal static int MailCount;
            internal static int AttachmentCount;
            internal static Hashtable EvidenceHT;
        }

        /// <summary>
        /// The current mail settings as strings, all null until assigned. Port is kept as text, so
        /// it has to be parsed before use as a number.
        /// </summary>
        internal static class MailSetting
        {
            internal static string SMTPServer;
            internal static string SenderEmailAddress;
            internal static string Password;
            internal static string Port;
        }
    }
}
