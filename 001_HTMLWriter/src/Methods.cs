/*
 * Turns mail items into HTML files, either by running an external mail converter with an option
 * string and a generated stylesheet (convertToHtml) or by building table rows into a StringBuilder
 * that SaveToHtml then writes as UTF-8. The row builders (AddHtmlHeaderDetails,
 * AppendPropertyNameAndValue, AppendRecurrenceProperties, AppendHyperLink, AppendCustomProperties,
 * AddHtmlFooterDetails) take captions from a dictionary read out of an encrypted XML file. Path
 * helpers replace invalid characters, move over-long paths into an issue folder and pick unused
 * names by adding "(n)" suffixes. Most methods catch their own exceptions, log them through
 * MessageClass.ObjLogger and return null, false or a partial result instead of throwing, so
 * callers must check what comes back. Shared state is the per-instance m_Lock around choosing a
 * name and writing to it, the static m_objLock around converter calls, and an AutoResetEvent that
 * pauses a conversion while drive-full handlers run.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using MailConverter;
using System.Text;
using log4net;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;
using Itenso.Rtf;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Converter.Html;
using Itenso.Rtf.Support;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
using System.Threading;


namespace HtmlWriter
{
    /// <summary>
    /// Each instance owns its own m_Lock and AutoResetEvent, so naming and writing are serialized
    /// only among threads that share one instance, while converter calls are serialized across all
    /// instances through the static m_objLock.
    /// </summary>
    class Methods
    {
        #region Declarations

        private const string CLASS_NAME = "Methods";
        /// <summary>
        /// Held while SaveAttachmentToDisk and WriteStringToFile call GetNewFileName and then
        /// write, so two threads using this instance cannot both find the same free name before
        /// either file exists; it does nothing for other instances writing into the same folder.
        /// </summary>
        private Object m_Lock = new object();
        /// <summary>
        /// Starts unsignaled; raiseEvent sets it in its finally block and convertToHtml waits on it
        /// after starting that thread. It is public, so anything else that sets it releases a
        /// waiting conversion early.
        /// </summary>
        public AutoResetEvent m_objAutoReset = null;

        //Delegate and event raised when the drive is full
        public delegate void ExportDriveFullInfo();
        /// <summary>
        /// Raised by raiseEvent on a separate thread, so subscribers run off the converting thread
        /// while that thread stays blocked until every handler has returned.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;

        /// <summary>
        /// Static, so one lock covers every instance: only one converter call made inside the lock
        /// in convertToHtml can run at a time in the whole process.
        /// </summary>
        public static Object m_objLock = new object();

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// This Method will Construct the Class object after 
        /// configuring the Logger.
        /// </summary>
        public Methods()
        {
            // Configure with no arguments reads the log4net settings from the application
            // configuration file; because this is in the constructor, each new instance configures
            // logging again.
            log4net.Config.XmlConfigurator.Configure();
            // False means unsignaled, so the first WaitOne in convertToHtml blocks until
            // raiseEvent calls Set.
            m_objAutoReset = new AutoResetEvent(false);
        }
        #endregion

        #region Methods

        

        /// <summary>
        /// Writes the default stylesheet only when nothing exists at the path yet, because it
        /// passes false for overwriting; convertToHtml calls it with mc.css in the assembly folder,
        /// so a stylesheet already there is kept as it is.
        /// </summary>
        internal void createCSSFile(string path)
        {
            // The only declaration is a font for body; the rule blocks for the header, row,
            // caption, text, message body and attachment ids are all empty.
            string content = "body {\r\n  font-family: Calibri, Sans-serif;\r\n}\r\nhr {\r\n  \r\n}\r\n#header_table, #image_table {\r\n\r\n}\r\n#empty_cell {\r\n\r\n}\r\n#from_row, #header_row_odd {\r\n  \r\n}\r\n#to_row, #header_row_even {\r\n\r\n}\r\n#cc_row {\r\n\r\n}\r\n#bcc_row {\r\n\r\n}\r\n#date_row {\r\n\r\n}\r\n#subject_row {\r\n\r\n}\r\n#attach_row {\r\n\r\n}\r\n#from_caption, #to_caption, #cc_caption, #bcc_caption, #date_caption, #subject_caption, #attach_caption {\r\n\r\n}\r\n#from_text, #to_text, #cc_text, #bcc_text, #date_text, #subject_text, #attach_text {\r\n\r\n}\r\n#msg_body {\r\n\r\n}\r\n#attach_table {\r\n\r\n}";
            // Any failure, such as a read-only folder, is logged inside CreateFile and not
            // reported to this method.
            CreateFile(path, content, false);
        }

        #region Generic Methods

        /// <summary>
        /// This Method will Create the File at the specified path
        /// with the specified contents.
        /// </summary>
        /// <param name="FilePath">The path at which the file is to be 
        /// created</param>
        /// <param name="Contents">The contents of the file to be created</param>
        /// <param name="OverwriteFileIfExists">Control whether a file is to be 
        /// overwritten if it already exists at the specifed path</param>
        internal void CreateFile(string FilePath, string Contents,
            bool OverwriteFileIfExists)
        {
            // Exceptions such as a missing folder or denied access are logged and swallowed, so
            // the caller cannot tell a failed write from a successful one.
            try
            {
                if (OverwriteFileIfExists)
                {
                    File.WriteAllText(FilePath, Contents);
                }
                else
                {
                    // When overwriting is off and the file already exists, the method does nothing
                    // and logs nothing.
                    if (!File.Exists(FilePath))
                        File.WriteAllText(FilePath, Contents);
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFile :: " + Ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + Ex.StackTrace); 
            }
            finally
            {
                // Setting parameters to null only clears this method's own copies; the caller's
                // variables keep their values.
                FilePath = null;
                Contents = null;
            }
        }

        /// <summary>
        /// Get Short File Path If Exceeds Long Path
        /// </summary>
        /// <param name="ShortFolderPath">ShortFolderPath</param>
        /// <param name="DestinationFilePath">DestinationFilePath</param>
        /// <returns>ShortConvertedfilepath</returns>
        internal string GetShortFilePathIfExceedsLongPath(string ShortFolderPath, string DestinationFilePath)
        {
            // Returns DestinationFilePath unchanged unless it is longer than
            // MessageClass.LongFilePathLimit; a longer path is rebuilt in the issue folder with
            // its name cut down by GetShortFilePath. Null or empty input comes back as given, and
            // on any exception the original path is returned.
            bool IsLongPath = false;
            string FilePath = DestinationFilePath;
            string FileNameWithoutExtension = null;
            string FileExtension = null;
            try
            {

                if (!string.IsNullOrEmpty(FilePath))
                {

                    // The name must contain a dot: for "C:\out\mail.html" these lines give "mail"
                    // and ".html", but a name without a dot makes LastIndexOf return -1, Substring
                    // throws, and the original path is returned.
                    FileNameWithoutExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('\\') + 1);
                    FileNameWithoutExtension = FileNameWithoutExtension.Substring(0, FileNameWithoutExtension.LastIndexOf('.'));
                    FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));

                    // The test is strictly greater than, so a path exactly at the limit counts as
                    // short.
                    if (DestinationFilePath.Length > MessageClass.LongFilePathLimit)
                    {
                        IsLongPath = true;
                    }

                    if (IsLongPath)
                    {
                        // With an empty ShortFolderPath the shortened file stays in the
                        // destination's own folder; otherwise it goes into the issue subfolder,
                        // which is created there if missing.
                        ShortFolderPath = CreateIssueFileFolder(ShortFolderPath, DestinationFilePath);
                        FilePath = GetShortFilePath(ShortFolderPath, FileNameWithoutExtension, FileExtension);
                    }
                    else
                    {
                        FilePath = DestinationFilePath;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePathIfExceedsLongPath :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return FilePath;
        }

        /// <summary>
        /// CreateIssueFileFolder
        /// </summary>
        /// <param name="ShortFolderPath">ShortFolderPath</param>
        /// <param name="DestinationFilePath">DestinationFilePath</param>
        /// <returns>ShortFolderPath</returns>
        internal string CreateIssueFileFolder(string ShortFolderPath, string DestinationFilePath)
        {
            // Returns ShortFolderPath plus a backslash and MessageClass.IssueFileFolderName,
            // creating that folder when it does not exist; returns null if anything throws.
            string returnValue = null;
            try
            {
                // An empty ShortFolderPath means no issue folder is made: the folder of
                // DestinationFilePath is returned instead.
                if (String.IsNullOrEmpty(ShortFolderPath))
                {
                    // A DestinationFilePath with no backslash makes LastIndexOf return -1, so
                    // Substring throws and the method returns null.
                    ShortFolderPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf('\\'));
                }
                else
                {
                    // Trailing backslashes are trimmed before joining so there is exactly one
                    // separator: "D:\short\" and "D:\short" both give "D:\short\" followed by the
                    // issue folder name.
                    if (!Directory.Exists(ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName))
                    {
                        Directory.CreateDirectory(ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName);
                        ShortFolderPath = ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName;
                    }
                    else
                    {
                        ShortFolderPath = ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName;
                    }
                }
                returnValue = ShortFolderPath;
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->CreateIssueFileFolder :: " + exp.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return returnValue;
        }
        
        /// <summary>
        /// GetShortFilePath
        /// </summary>
        /// <param name="ShortFolderPath">ShortFolderPath</param>
        /// <param name="FileNameWithoutExtension">FileNameWithoutExtension</param>
        /// <param name="FileExtension">FileExtension</param>
        /// <returns>ShortFilePath</returns>
        internal string GetShortFilePath(string ShortFolderPath, string FileNameWithoutExtension, string FileExtension)
        {
            // Joins folder and name, then removes one character at a time from the end of the name
            // until the joined path is at most 242 characters, and only then adds the extension.
            // The extension is not counted, so the result can exceed 242 by its length: a
            // 230-character folder and a 20-character name give 251, cut to an 11-character name
            // (242), plus ".html" gives 247.
            string ShortFilePath = null;
            int FileNameLength;

            try
            {
                ShortFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + FileNameWithoutExtension;
                FileNameLength = FileNameWithoutExtension.Length;
                // The loop stops at 242 or when the name is down to one character, whichever comes
                // first, so a very long folder still yields a path over 242.
                while (ShortFilePath.Length > 242)
                {
                    // An empty name never reaches length 1, so with a long folder the next
                    // Substring(0, -1) throws; the exception is logged and the path built so far
                    // is returned without the extension.
                    if (FileNameLength == 1)
                    {
                        break;
                    }
                    else
                    {
                        // Each pass cuts from the original name rather than from the previous
                        // result, so the kept part is always the first FileNameLength - 1
                        // characters.
                        ShortFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + FileNameWithoutExtension.Substring(0, FileNameLength - 1);
                        FileNameLength = FileNameLength - 1;
                    }
                }
                // On an exception in the loop this line is skipped and the result has no
                // extension.
                ShortFilePath = ShortFilePath + FileExtension;
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePath :: " + exp.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
            finally
            {
                ShortFolderPath = null;
                FileNameWithoutExtension = null;
                FileExtension = null;
            }
            return ShortFilePath;
        }
        
        /// <summary>
        /// Validate Inout Parameters
        /// <param name="DestinationFolderPath">DestinationFolderPath</param>
        /// <param name="DestinationFileName">DestinationFileName</param>
        /// <param name="objGenericMsgItem">objGenericMsgItem</param>
        /// <returns>bool</returns>
        /// </summary>
        internal bool ValidateParameters(string DestinationFolderPath,
            string DestinationFileName, TORTEZA.SysMessagingItems.GenericMessageItem objGenericMsgItem)
        {
            // The three checks run independently so every missing value is logged, not just the
            // first one; only null and empty are rejected, and whitespace passes.
            bool IsValidationsuccess = true;

            try
            {
                if (string.IsNullOrEmpty(DestinationFolderPath))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: "
                        + MessageClass.ErrMsg_DestinationFolderPath_Is_Null);
                    IsValidationsuccess = false;
                }
                // A failure here does not stop the next check; the flag just stays false.
                if (string.IsNullOrEmpty(DestinationFileName))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: "
                        + MessageClass.ErrMsg_DestFileName_Is_Null);
                    IsValidationsuccess = false;
                }
                if (objGenericMsgItem == null)
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: "
                        + MessageClass.ErrMsg_GenericMsgClassObj_Is_Null);
                    IsValidationsuccess = false;
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error("Methods->ValidateParameters :: ", Ex);
                MessageClass.ObjLogger.Error("Stack Trace :: " + Ex.StackTrace);
            }
            finally
            {
                DestinationFolderPath = null;
                DestinationFileName = null;
                objGenericMsgItem = null;
            }
            return IsValidationsuccess;
        }

        /// <summary>
        /// Remove chars containing Valid file Path name.
        /// </summary>
        /// <param name="p_strFilePath">Orginial File Path</param>
        /// <returns>Valid File Path</returns>
        public string RemoveInvalidCharsFromFilePath(String p_strFilePath)
        {
            // Splits the path at its first backslash, keeps the part before it (for example "C:")
            // as it is, and replaces invalid characters in the rest with '_': "C:\a<b\c?.html"
            // becomes "C:\a_b\c_.html". Backslashes in the rest are kept, so the folder structure
            // survives.
            string outputFilePath = p_strFilePath;
            string driveLetterWithfwdslash = null;
            string filePathWithoutDriveLetter = null;
            try
            {
                // A path with no backslash, or a null path, makes this line throw; both parts are
                // still null then, and the method returns the empty string, since joining two null
                // strings gives "".
                driveLetterWithfwdslash = p_strFilePath.Substring(0, p_strFilePath.IndexOf("\\", 0));
                filePathWithoutDriveLetter = p_strFilePath.Substring(p_strFilePath.IndexOf("\\", 0));
                // The drive part is kept out of this replacement so the colon after the drive
                // letter survives the ':' replacement below.
                char[] invalidCharAry = Path.GetInvalidPathChars();

                for (int i = 0; i < invalidCharAry.Length; i++)
                {
                    char d = invalidCharAry[i];
                    filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace(d, '_');
                }

                // Whatever the platform list holds, these lines also turn '*', '"', '?', '/', '>'
                // and '<' into '_', so a forward slash in the rest of the path cannot act as a
                // separator.
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace("*", "_");
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace("\"", "_");
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace("?", "_");
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace("/", "_");
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace(">", "_");
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace("<", "_");

                // Colon ":" is also not permitted by OS while file creation.
                filePathWithoutDriveLetter = filePathWithoutDriveLetter.Replace(":", "_");
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFilePath :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace ::" + ex.StackTrace);
            }
            // Joining the two parts puts the separator back, because the second part starts at the
            // backslash it was split on.
            return driveLetterWithfwdslash + filePathWithoutDriveLetter;
        }
      
        /// <summary>
        /// Returns valid full file path, by removing invalid file character in file name and 
        /// whereever found, and by correcting destination file name.
        /// </summary>
        /// <param name="DestinationFolderPath"></param>
        /// <param name="DestinationFilePath"></param>
        /// <param name="ShortFolderPath"></param>
        /// <returns></returns>
        internal string GetValidPathName(string DestinationFolderPath,
            string DestinationFilePath, string ShortFolderPath)
        {
            // Cleans the path, then returns a name that is not yet on disk: a path over the limit
            // is moved into the issue folder and truncated, while a shorter one stays in its
            // folder and gets a "(n)" suffix from GetNewFileName when needed. Both .html/.htm
            // branches and the other branches produce the same result. Returns string.Empty if any
            // step throws.
            string FileExtenstionWithDot = string.Empty;
            string FileName = string.Empty;
            string FileNameWithoutExtension = string.Empty;
            string OutputFilePath = string.Empty;
            string Extension = string.Empty;
            string OriginalDocName = string.Empty;
            int Drive_FullErrCounter = 0;
            try
            {
                // If cleaning returns an empty string (a path without a backslash), the next line
                // throws and string.Empty is returned.
                DestinationFilePath = RemoveInvalidCharsFromFilePath(DestinationFilePath);
                // Worked example: "C:\out\Re: Hi.html" is cleaned to "C:\out\Re_ Hi.html", giving
                // extension ".html", FileName "Re_ Hi.html", and "C:\out" in the variable named
                // Extension, which holds everything before the last backslash.
                FileExtenstionWithDot = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf("."));
                FileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('\\') + 1);
                // The variable named Extension holds the folder part here, and it is used as the
                // folder in every path built below.
                Extension = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf("\\"));
                FileNameWithoutExtension = FileName.Substring(0, FileName.LastIndexOf('.')).Trim().Trim('.');
                FileNameWithoutExtension = RemoveInvalidCharsFromFileName(FileNameWithoutExtension); //this line can cause error if file Name is empty.
                OriginalDocName = FileName;
                if (FileExtenstionWithDot.ToLower() == ".html" ||
                FileExtenstionWithDot.ToLower() == ".htm")
                {
                    OutputFilePath = Extension + "\\" + FileName;
                }
                else
                {
                    OutputFilePath = Extension + "\\" + FileName;
                }

                // The length check uses the path as cleaned, before any "(n)" suffix is added, so
                // a suffix can push a path just under the limit over it.
                bool ISFileNameLong = IsLongFilePath(OutputFilePath);
                if (ISFileNameLong)
                {
                    // With an empty ShortFolderPath, CreateIssueFileFolder returns the file's own
                    // folder, so the long-path branch then only renames the file and truncates it
                    // in place.
                    ShortFolderPath = CreateIssueFileFolder(ShortFolderPath, OutputFilePath);
                    FileName = OutputFilePath.Substring(OutputFilePath.LastIndexOf("\\") + 1).Trim();
                    if (FileExtenstionWithDot.Equals(".html") || FileExtenstionWithDot.Equals(".htm"))
                    {
                        // MessageClass.IssueFilePath is set to the unique full path in the issue
                        // folder and keeps that value after this method returns.
                        MessageClass.IssueFilePath = ShortFolderPath + "\\" + FileName;
                        string NewFileName = GetNewFileName(MessageClass.IssueFilePath);
                        MessageClass.IssueFilePath = ShortFolderPath + "\\" + NewFileName;
                    }
                    else
                    {
                        MessageClass.IssueFilePath = ShortFolderPath + "\\" + FileName;
                        string NewFileName = GetNewFileName(MessageClass.IssueFilePath);
                        MessageClass.IssueFilePath = ShortFolderPath + "\\" + NewFileName;
                    }
                    // The name is taken from the unique path, so any "(n)" suffix is kept, and
                    // then truncated by GetShortFilePath, which may cut into that suffix.
                    string FileNameWithoutExt = GetFileNameWithoutExtension(MessageClass.IssueFilePath);
                    OutputFilePath = GetShortFilePath(ShortFolderPath, FileNameWithoutExt, FileExtenstionWithDot);
                }
                else
                {
                    if (FileExtenstionWithDot.ToLower() == ".html" ||
                    FileExtenstionWithDot.ToLower() == ".htm")
                    {
                        // GetNewFileName returns a name only: if "C:\out\a.html" exists this
                        // becomes "C:\out\a(1).html", and if that exists too, "C:\out\a(2).html".
                        string NewFileName = GetNewFileName(OutputFilePath);
                        OutputFilePath = Extension + "\\" + NewFileName;
                    }
                    else
                    {
                        string NewFileName = GetNewFileName(OutputFilePath);
                        OutputFilePath = Extension + "\\" + NewFileName;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return OutputFilePath;
        }
        
        /// <summary>
        /// Returns valid directory name with count in brackets if another directory with same name already exists 
        /// within destination directory.
        /// </summary>
        /// <param name="DestinationDirectoryPath"></param>
        /// <param name="DirectoryName"></param>
        /// <returns></returns>
        internal string GetNewDirNameIfAlreadyExists(string DestinationDirectoryPath, string DirectoryName)
        {
            // Returns a directory name only, not a path: "Inbox" if no "Inbox" folder exists under
            // DestinationDirectoryPath, else the first of "Inbox(1)", "Inbox(2)", ... that is
            // free. On an exception DirectoryName is returned unchanged.
            string DirectoryNameCount = DirectoryName;
            int nCount;
            string DirectoryNameWithCount;

            try
            {
                nCount = 0;
                DirectoryNameWithCount = DestinationDirectoryPath.TrimEnd('\\') + "\\" + DirectoryName;
                // Counting starts at 1 and goes up, so the first gap is used: with "Inbox" and
                // "Inbox(2)" present the result is "Inbox(1)".
                while (Directory.Exists(DirectoryNameWithCount))
                {
                    nCount++;
                    DirectoryNameWithCount = DestinationDirectoryPath.TrimEnd('\\') + "\\" + DirectoryName + "(" + nCount + ")";
                }

                // nCount is 0 only when the plain name was free, so no suffix is added then.
                if (nCount == 0)
                {
                    DirectoryNameCount = DirectoryName;
                }
                else
                {
                    DirectoryNameCount = DirectoryName + "(" + nCount + ")";
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(

                    "MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                DestinationDirectoryPath = null;
                DirectoryName = null;
            }
            return DirectoryNameCount;
        }

        /// <summary>
        /// Method to raise events on drive is full   
        /// </summary>
        private void raiseEvent()
        {
            // Runs on the thread started in convertToHtml; an exception from a handler is logged
            // here, and the finally block still signals the event, so the converting thread is
            // released either way.
            try
            {
                if (eDriveFullInfo != null)
                {
                    // The handlers run one after another on this thread, and Set in the finally
                    // block follows only after the last one has returned.
                    eDriveFullInfo();
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->raiseEvent :: " + exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                // The examiner's drive-full handler returns once it has resumed, so the waiting
                // conversion goes on from here.
                m_objAutoReset.Set();
            }
        }

        /// <summary>
        /// Remove chars containing Valid file name.
        /// </summary>
        /// <param name="filename">Orginial File Name</param>
        /// <returns>Valid File Name</returns>
        public string RemoveInvalidCharsFromFileName(String filename)
        {
            // Replaces every character that the platform reports as invalid in a file name with
            // '_'; on Windows this includes '\', '/', ':' and '?', so "a:b?.txt" becomes
            // "a_b_.txt" and a name cannot add folders. A null name throws, is logged, and null is
            // returned.
            string outputFileName = filename;
            try
            {
                // Unlike the path version, no part is kept back, so this is meant for a bare name,
                // not a full path.
                char[] invalidCharAry = Path.GetInvalidFileNameChars();
                for (int i = 0; i < invalidCharAry.Length; i++)
                {
                    char d = invalidCharAry[i];
                    outputFileName = outputFileName.Replace(d, '_');
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFileName :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            return outputFileName;
        }
       
        /// <summary>
        /// IsLongFilePath
        /// </summary>
        /// <param name="DestinationFilePath">DestinationFilePath</param>
        /// <returns>bool</returns>
        internal bool IsLongFilePath(string DestinationFilePath)
        {
            // Uses the same strictly-greater test against MessageClass.LongFilePathLimit as
            // GetShortFilePathIfExceedsLongPath; null or empty input counts as not long.
            bool ISFileNameLong = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    if (DestinationFilePath.Length > MessageClass.LongFilePathLimit)
                    {
                        ISFileNameLong = true;
                    }
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->IsLongFilePath :: ", exp);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return ISFileNameLong;
        }
        
        /// <summary>
        /// CreateFolder
        /// </summary>
        /// <param name="PathToCreateFolderIn">PathToCreateFolderIn</param>
        /// <param name="FolderName">FolderName</param>
        /// <param name="FolderCreated">FolderCreated</param>
        /// <returns>FolderPath</returns>
        internal string CreateFolder(string PathToCreateFolderIn, string FolderName,
            out bool FolderCreated)
        {
            // Combines the two parts, creates the folder if it does not exist, and returns the
            // combined path. FolderCreated is true both when the folder was created now and when
            // it already existed; it stays false only when an exception is caught.
            string FolderPath = null;
            FolderCreated = false;

            try
            {
                // If FolderName is an absolute path, Path.Combine returns FolderName alone and
                // ignores PathToCreateFolderIn. If Combine throws, for example on null input, the
                // method returns null.
                FolderPath = Path.Combine(PathToCreateFolderIn, FolderName);
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                    FolderPath = FolderPath;
                    FolderCreated = true;
                }
                else
                {
                    FolderPath = FolderPath;
                    // An existing folder is reported the same way as a new one, so the flag tells
                    // the caller that the folder is there, not that this call made it.
                    FolderCreated = true;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFolder :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                PathToCreateFolderIn = null;
                FolderName = null;
            }
            return FolderPath;
        }
     
        /// <summary>
        /// Gets application installation path.
        /// </summary>
        /// <returns></returns>
        internal string getApplicationPath()
        {
            // Returns the folder of the assembly holding this class, which can differ from the
            // process's executable folder; if the lookup throws, the initial string assigned here
            // is returned unchanged.
            string AppPath = "getApplicationPath";

            try
            {
                // convertToHtml puts mc.css in this folder, so writes there need permission on the
                // install location.
                AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error("Methods->getApplicationPath :: " + Ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + Ex.StackTrace);
            }
            return AppPath;
        }
        
        /// <summary>
        /// GetOptionStringForPDFFormat
        /// </summary>
        /// <param name="ConversionFormat">ConversionFormat</param>
        /// <param name="ShowSender">ShowSender</param>
        /// <param name="ShowReceiver">ShowReceiver</param>
        /// <param name="ShowCC">ShowCC</param>
        /// <param name="ShowSubject">ShowSubject</param>
        /// <param name="ShowDate">ShowDate</param>
        /// <param name="ShowAttach">ShowAttach</param>
        /// <param name="ShowImages">ShowImages</param>
        /// <returns>OptionString</returns>
        internal string GetOptionStringForPDFFormat(string ConversionFormat, bool ShowSender, bool ShowReceiver,
            bool ShowCC, bool ShowSubject, bool ShowDate, bool ShowAttach, bool ShowImages,bool ShowRfcHeaders,bool CreateSeperateFolderForAttachments)
        {
            // Builds the option string handed to the converter: each flag gives "-name" when on or
            // "-name:off" when off. With format "-c HTML", every flag on, RFC headers off and no
            // separate folder, the result is "-c HTML -sender -rcpt -cc -date -attach -subject
            // -images - msg -ps A4 -po Landscape -Head:off -Foot:off". Returns null if anything
            // throws.
            string OptionString = null;
            string Option_Sender = null;
            string Option_Receiver = null;
            string Option_CC = null;
            string Option_Date = null;
            string Option_Attach = null;
            string Option_Subject = null;
            string Option_Img = null;
            string Option_Head = null;
            string Option_Rfc = null;
            string Option_Foot = null;
            // Both are fixed at false and both branches below give the same value, so every string
            // produced ends with "-Head:off -Foot:off".
            bool IsHeader = false;
            bool IsFooter = false;
            string SaveAttachmentsToSeperateFolder = null;

            try
            {
                // Every flag except the RFC one and the attachment-folder one yields exactly one
                // token, so the token count and order in the string are fixed.
                if (!ShowSender)
                {
                    Option_Sender = "-sender:off";
                }
                else
                {
                    Option_Sender = "-sender";
                }
                if (!ShowReceiver)
                {
                    Option_Receiver = "-rcpt:off";
                }
                else
                {
                    Option_Receiver = "-rcpt";
                }
                if (!ShowCC)
                {
                    Option_CC = "-cc:off";
                }
                else
                {
                    Option_CC = "-cc";
                }
                if (!ShowDate)
                {
                    Option_Date = "-date:off";
                }
                else
                {
                    Option_Date = "-date";
                }
                if (!ShowAttach)
                {
                    Option_Attach = "-attach:off";
                }
                else
                {
                    Option_Attach = "-attach";
                }
                // The "-sattach" token is only used in the second concatenation below, between the
                // attachment token and the subject token.
                if(CreateSeperateFolderForAttachments)
                {
                    SaveAttachmentsToSeperateFolder = "-sattach";
                }
                
                if (!ShowSubject)
                {
                    Option_Subject = "-subject:off";
                }
                else
                {
                    Option_Subject = "-subject";
                }
                if (!ShowImages)
                {
                    Option_Img = "-images:off";
                }
                else
                {
                    Option_Img = "-images";
                }


                // The RFC token carries its own leading space and is empty when off, so turning it
                // on gives "- msg -rfcheaders -ps ..." and turning it off gives "- msg -ps ..."
                // with no double space.
                if (!ShowRfcHeaders)
                {
                    Option_Rfc = "";
                }
                else
                {
                    Option_Rfc = " -rfcheaders";
                }

                // The page size A4 and Landscape orientation in the string are fixed and are not
                // taken from any parameter.
                if (!IsHeader)
                {
                    Option_Head = "-Head:off";
                }
                else
                {
                    Option_Head = "-Head:off";
                }
                if (!IsFooter)
                {
                    Option_Foot = "-Foot:off";
                }
                else
                {
                    Option_Foot = "-Foot:off";
                }

                // The two strings differ only by the "-sattach" token and its trailing space.
                if (!CreateSeperateFolderForAttachments)
                {
                    // convertToHtml appends the "-css" option after this string, so nothing may
                    // follow the footer token here.
                    OptionString = ConversionFormat + " " + Option_Sender + " " + Option_Receiver + " " +
                    Option_CC + " " + Option_Date + " " + Option_Attach + " " + Option_Subject + " " + Option_Img +
                    " - " + "msg" + Option_Rfc + " -ps A4 -po Landscape " + Option_Head + " " + Option_Foot;
                }
                else
                {
                    OptionString = ConversionFormat + " " + Option_Sender + " " + Option_Receiver + " " +
                    Option_CC + " " + Option_Date + " " + Option_Attach + " " + SaveAttachmentsToSeperateFolder + " " + Option_Subject + " " + Option_Img +
                    " - " + "msg" + Option_Rfc + " -ps A4 -po Landscape " + Option_Head + " " + Option_Foot;
                }
                
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetOptionStringForPDFFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                Option_Sender = null;
                Option_Receiver = null;
                Option_CC = null;
                Option_Date = null;
                Option_Attach = null;
                Option_Subject = null;
                Option_Img = null;
                Option_Head = null;
                Option_Foot = null;
                Option_Rfc = null;
            }
            return OptionString;
        }

        /// <summary>
        /// DeleteFile
        /// </summary>
        /// <param name="FilePath">FilePath</param>
        /// <returns>bool</returns>
        internal bool DeleteFile(string FilePath)
        {
            // Returns true when the file was deleted, when no file exists at the path, and when
            // the path is null or empty, so true means that nothing is left at the path; false
            // only comes from a caught exception such as a locked file or denied access.
            bool IsDeletedSuccessfull = false;
            try
            {
                if (!string.IsNullOrEmpty(FilePath))
                {
                    if (File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                        IsDeletedSuccessfull = true;
                    }
                    else
                    {
                        // A missing file counts as success.
                        IsDeletedSuccessfull = true;
                    }
                }
                else
                {
                    IsDeletedSuccessfull = true;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->DeleteFile :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace ::" + ex.StackTrace);
            }
            finally
            {
                FilePath = null;
            }
            return IsDeletedSuccessfull;
        }

        /// <summary>
        /// GetContactFileName
        /// </summary>
        /// <param name="contactObj">contactObj</param>
        /// <returns>ContactFilename</returns>
        internal string GetContactFileName(ContactItem contactObj)
        {
            // Uses FullName when it is set; otherwise joins Title, FirstName, MiddleName, LastName
            // and Suffix with spaces, skipping the empty ones. Title "T", FirstName "F", LastName
            // "L" gives "T F L"; without a title the result is " F L" with a leading space. All
            // parts empty gives "", and a null contact is logged and gives null.
            string ReturnValue = null;
            string ContactFileName;
            try
            {
                // FullName that is only whitespace is not empty, so it is returned as it is.
                if (string.IsNullOrEmpty(contactObj.FullName))
                {
                    ContactFileName = "";
                    if (!string.IsNullOrEmpty(contactObj.Title))
                    {
                        ContactFileName = ContactFileName + contactObj.Title;
                    }
                    if (!string.IsNullOrEmpty(contactObj.FirstName))
                    {
                        // The space goes before each later part, so only a missing title leaves a
                        // leading space.
                        ContactFileName = ContactFileName + " " + contactObj.FirstName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.MiddleName))
                    {
                        ContactFileName = ContactFileName + " " + contactObj.MiddleName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.LastName))
                    {
                        ContactFileName = ContactFileName + " " + contactObj.LastName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.Suffix))
                    {
                        ContactFileName = ContactFileName + " " + contactObj.Suffix;
                    }
                    ReturnValue = ContactFileName;
                }
                else
                {
                    // FullName is returned without any character cleaning; callers that build a
                    // file name from it must clean it themselves.
                    ReturnValue = contactObj.FullName;
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetContactFileName :: ", Ex);
                MessageClass.ObjLogger.Error("StackTrace ::" + Ex.StackTrace);
            }
            finally
            {
                contactObj = null;
            }
            return ReturnValue;
        }
        
        internal bool convertToHtml(string SourceFilePath,
            CreateParams objParams, out string DestinationHtmlFilePath)
        {
            // Checks the source exists, derives the target as the destination folder plus the name
            // without extension plus ".html", makes sure mc.css exists, builds the options, runs
            // the converter under the static lock and confirms the output file exists. Returns
            // true only if none of these steps fails and the converter reports no error message;
            // the out path is set as soon as it is built, even when conversion later fails.
            string DestinationPath;
            string ApplicationPath = "";
            string CssOptionString = null;
            string OptionString = null;
            string ConversionFormat = "-c HTML";
            DestinationHtmlFilePath = null;
            IMailConverterX objMailConverter = null;
            bool bReturn;

            try
            {
                // File.Exists is false for a null path too, so a null source is logged and the out
                // path stays null.
                if (!File.Exists(SourceFilePath))
                {
                    MessageClass.ObjLogger.Error("Methods->convertToHtml :: "
                        + MessageClass.ErrMsg_SourceFile_Not_Exists + " :: " + SourceFilePath);
                    bReturn = false;
                    return bReturn;
                }

                // A null objParams throws here and ends in the outer catch with false and a null
                // out path. No uniqueness check is made, so the target name is used as given.
                DestinationHtmlFilePath = objParams.DestinationFolderPath.TrimEnd('\\') + "\\" +
                    objParams.DestinationFileNameWithoutExtension + ".html";

                objMailConverter = new MailConverterX();
                // The stylesheet is looked for next to this assembly, not next to the HTML output.
                ApplicationPath = Path.Combine(getApplicationPath(), "mc.css");
                createCSSFile(ApplicationPath);

                // The option is only added when the file exists; the quotes keep a path with
                // spaces as one value: "C:\App Dir\mc.css" gives  -css "C:\App Dir\mc.css".
                if (File.Exists(ApplicationPath))
                {
                    CssOptionString = " -css \"" + ApplicationPath + "\"";
                }
                else
                {
                    CssOptionString = "";
                }

                // The format token here is "-c HTML", so the first token of the option string
                // selects HTML output.
                OptionString = GetOptionStringForPDFFormat(ConversionFormat,objParams.ShowSender,
                    objParams.ShowReceiver,objParams.ShowCC,objParams.ShowSubject,
                    objParams.ShowDate,objParams.ShowAttachment,objParams.ShowImages,objParams.ShowRfcHeaders,
                    objParams.CreateSeperateFolderForAttachment);

                try
                {
                    // Because m_objLock is static, conversions from all instances are serialized,
                    // and a slow conversion delays every other one.
                    lock (m_objLock)
                    {
                        string TempFilePath = DestinationHtmlFilePath.Substring(
                                            0, DestinationHtmlFilePath.LastIndexOf("\\"));
                        // Both branches make the same call, so the converter runs whether or not
                        // the destination folder exists yet.
                        if (Directory.Exists(TempFilePath))
                        {
                            objMailConverter.Convert(SourceFilePath,
                                DestinationHtmlFilePath, OptionString + CssOptionString);
                            // A missing output file means failure even if the converter set no
                            // error message; returning from inside the lock releases it.
                            if (!File.Exists(DestinationHtmlFilePath))
                            {
                                bReturn = false;
                                return bReturn;
                            }
                        }
                        else
                        {
                            objMailConverter.Convert(SourceFilePath,
                                    DestinationHtmlFilePath, OptionString + CssOptionString);
                            if (!File.Exists(DestinationHtmlFilePath))
                            {
                                bReturn = false;
                                return bReturn;
                            }
                        }
                    }
                }
                catch (IOException e)
                {
                    // Free space is measured on the root of the destination path; if building
                    // DriveInfo or any later step in this block throws, the outer catch logs it
                    // and the method returns false.
                    DriveInfo drive = new DriveInfo(Path.GetPathRoot(DestinationHtmlFilePath));
                    // AvailableFreeSpace is a long, so the division is integer division before the
                    // float conversion: 10,485,759 bytes gives 9 and leads to a retry, while
                    // 10,485,760 bytes gives exactly 10 and does not.
                    float AvailableFreeSpace = drive.AvailableFreeSpace / (1024 * 1024);

                    // Only an IOException on a drive with under 10 MB free leads to a retry; any
                    // other IOException is logged and the method returns false.
                    if (AvailableFreeSpace < 10)
                    {
                        // A separate thread is used so the drive-full handlers can run while this
                        // thread waits on the event below.
                        Thread thread = new Thread(new ThreadStart(raiseEvent));
                        thread.Start();
                        // Blocks the converting thread until raiseEvent has returned from the
                        // drive-full handlers.
                        m_objAutoReset.WaitOne();
                        // WaitOne already resets an AutoResetEvent when it releases a waiter; this
                        // Reset also clears a signal set again in the meantime.
                        m_objAutoReset.Reset();

                        // Only one retry is made, and the output file is not checked afterwards;
                        // the error-message check below decides the result, and an exception here
                        // ends in the outer catch with false.
                        objMailConverter.Convert(SourceFilePath,
                            DestinationHtmlFilePath, OptionString + CssOptionString);
                    }
                    else
                    {
                        MessageClass.ObjLogger.Error("Methods->convertToHtml :: " + e.Message);
                        MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
                        bReturn = false;
                        return bReturn;
                    }
                }

                // The converter can fail without throwing and only set ErrorMessage, so any
                // non-empty message turns the result into false.
                if (!string.IsNullOrEmpty(objMailConverter.ErrorMessage))
                {
                    MessageClass.ObjLogger.Error("PDFManager Class -> ConvertFileToPDF :: "
                        + objMailConverter.ErrorMessage);
                    bReturn = false;
                    return bReturn;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(
                    "PDFManager Class -> ConvertFileToPDF :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                bReturn = false;
                return bReturn;
            }
            finally
            {
                objMailConverter = null;
                objParams = null;
                SourceFilePath = null;
            }
            // Reached only when every check above passed.
            bReturn = true;
            return bReturn;
        }
        
        /// <summary>
        /// GetFileNameWithoutExtension
        /// </summary>
        /// <param name="FilePath">FilePath</param>
        /// <returns>FileNameWithoutExtension</returns>
        internal string GetFileNameWithoutExtension(string FilePath)
        {
            // Returns the text after the last backslash with everything from the last dot removed:
            // "C:\a\b.c.html" gives "b.c", a name without a dot comes back whole, and a string
            // without a backslash is treated as a bare name. Null or empty input gives null.
            string FileNameWithoutExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(FilePath))
                {
                    FileNameWithoutExtension = FilePath.Substring(FilePath.LastIndexOf('\\') + 1);
                    // Only the last dot is cut, so "archive.tar.gz" gives "archive.tar".
                    if (FileNameWithoutExtension.Contains("."))
                        FileNameWithoutExtension = FileNameWithoutExtension.Substring(0,
                            FileNameWithoutExtension.LastIndexOf('.'));
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->GetFileNameWithoutExtension :: " + exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            return FileNameWithoutExtension;
        }
        
        internal string ConvertRtfToHtml(string RtfScript)
        {
            // Parses the RTF text with the Itenso interpreter and converts the result to an HTML
            // string; any parsing or conversion error is logged and null is returned.
            IRtfDocument doc = null;
            RtfHtmlConvertSettings settings = null;
            RtfHtmlConverter converter = null;
            string Ouput = null;
            try
            {
                if (!string.IsNullOrEmpty(RtfScript))
                {
                    // NUL characters are stripped before parsing so they do not reach the RTF
                    // interpreter.
                    RtfScript = RtfScript.Replace("\0", "");
                }
                    // Null or empty input is still handed to the interpreter; whatever it throws
                    // is caught below and gives null.
                    doc = RtfInterpreterTool.BuildDoc(RtfScript);
                settings = new RtfHtmlConvertSettings();
                // ConvertScope.All asks the converter to emit every part it can produce, not only
                // the body content.
                settings.ConvertScope = RtfHtmlConvertScope.All;
                converter = new RtfHtmlConverter(doc, settings);
                Ouput = converter.Convert();
            }
            catch (Exception app)
            {
                MessageClass.ObjLogger.Error("Methods->ConvertRtfToHtml :: ", app);
                MessageClass.ObjLogger.Error("StackTrace :: " + app.StackTrace);
            }
            finally
            {
                doc = null;
                settings = null;
                converter = null;
                RtfScript = null;
            }
            return Ouput;
        }
        
        /// <summary>
        /// GetAppointmentString
        /// </summary>
        /// <param name="objAppointment">objAppointment</param>
        /// <returns>AppointmentString</returns>
        internal string GetAppointmentString(AppoinmentType objAppointment)
        {
            // Maps each of the five listed appointment kinds to display text; any other value
            // leaves the result null.
            string appoimentString = null;
            try
            {
                switch (objAppointment)
                {
                    case AppoinmentType.AppoinmentAttribute:
                        appoimentString = "Appoinment";
                        break;
                    case AppoinmentType.ReminderAttribute:
                        appoimentString = "Reminder";
                        break;
                    case AppoinmentType.AnniversaryAttribute:
                        appoimentString = "Anniversary";
                        break;
                    case AppoinmentType.AllDayEvent:
                        appoimentString = "All day event";
                        break;
                    case AppoinmentType.Meeting:
                        appoimentString = "Meeting";
                        break;
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetAppointmentString :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            return appoimentString;
        }
        
        /// <summary>
        /// GetAttachmentNames
        /// </summary>
        /// <param name="Attachments">Attachments</param>
        /// <returns>AttachmentNames</returns>
        internal string GetAttachmentNames(ArrayList Attachments)
        {
            // Joins the FileName of each non-null attachment with a non-empty name. For "a.pdf"
            // and "b.doc" the loop builds ", a.pdf, b.doc"; Trim() removes nothing because the
            // string starts with a comma, and Trim(',') then leaves " a.pdf, b.doc" with a leading
            // space. A null or empty list, or one without names, gives null.
            string AttachmentNames = null;
            try
            {
                if (Attachments != null && Attachments.Count > 0)
                {
                    foreach (Attachment fileAttach in Attachments)
                    {
                        if (fileAttach != null && !string.IsNullOrEmpty(fileAttach.FileName))
                        {
                            // The foreach casts each element to Attachment, so an element of
                            // another type throws; the names gathered so far are then returned
                            // without the trimming below.
                            AttachmentNames = AttachmentNames + ", " + fileAttach.FileName;
                        }
                    }
                }
                // The trims run only when at least one name was added.
                if (!string.IsNullOrEmpty(AttachmentNames))
                {
                    AttachmentNames = AttachmentNames.Trim();
                    AttachmentNames = AttachmentNames.Trim(',');
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetAttachments :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                Attachments = null;
            }
            return AttachmentNames;
        }
        
        /// <summary>
        /// GetBusyString
        /// </summary>
        /// <param name="Busy">Busy</param>
        /// <returns>BusyString</returns>
        internal string GetBusyString(int Busy)
        {
            // Only 1 gives "Busy"; every other value, including 0, 2 and negative numbers, gives
            // "Free".
            string BusyString;

            switch (Busy.ToString())
            {
                case "1":
                    BusyString = "Busy";
                    break;
                default:
                    BusyString = "Free";
                    break;
            }
            return BusyString;
        }
       
        /// <summary>
        /// GetImportanceString
        /// </summary>
        /// <param name="p_Importance">p_Importance</param>
        /// <returns>string</returns>
        internal string GetImportanceString(int p_Importance)
        {
            // 1, 2 and 3 map to High, Normal and Low; any other value gives null.
            string Importance = null;
            try
            {
                switch (p_Importance.ToString())
                {
                    case "1":
                        Importance = "High";
                        break;
                    case "2":
                        Importance = "Normal";
                        break;
                    case "3":
                        Importance = "Low";
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetImportanceString :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return Importance;
        }
        
        /// <summary>
        /// GetIPMClassString
        /// </summary>
        /// <param name="Type">AppointmentItem</param>
        /// <returns>ClassName</returns>
        internal string GetIPMClassString(string Type)
        {
            // The match is exact and case-sensitive against lowercased full type names, so callers
            // must pass the type name already lowercased; any other text gives null.
            switch (Type)
            {
                case "torteza.sysmessagingitems.appointmentitem":
                    return "AppointmentItem";
                case "torteza.sysmessagingitems.contactitem":
                    return "ContactItem";
                case "torteza.sysmessagingitems.journalitem":
                    return "JournalItem";
                case "torteza.sysmessagingitems.mail":
                    return "MailItem";
                case "torteza.sysmessagingitems.noteitem":
                    return "StickyNoteItem";
                case "torteza.sysmessagingitems.taskitem":
                    return "TaskItem";
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// GetRecurrenceTypeString
        /// </summary>
        /// <param name="RecurrenceType">RecurrenceType</param>
        /// <returns>RecurrenceTypeString</returns>
        internal string GetRecurrenceTypeString(int RecurrenceType)
        {
            // Values 0 to 4 map to Daily, Weekly, Monthly, Yearly and Custom; anything else falls
            // through to the null return.
            try
            {
                switch (RecurrenceType.ToString())
                {
                    case "0":
                        return "Daily";

                    case "1":
                        return "Weekly";

                    case "2":
                        return "Monthly";

                    case "3":
                        return "Yearly";

                    case "4":
                        return "Custom";
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetRecurrenceTypeString :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            return null;
        }
        
        /// <summary>
        /// AppendRecurrenceProperties
        /// </summary>
        /// <param name="rec">Recurrence</param>
        /// <param name="sb">StringBuilde</param>
        /// <param name="dict_PropertyDetails">Dictionary-dict_PropertyDetails</param>
        internal void AppendRecurrenceProperties(Recurrence rec, ref StringBuilder sb,
            Dictionary<string, PropertyDetails> dict_PropertyDetails)
        {
            // For each recurrence part that is set (custom, daily, monthly, weekly, yearly)
            // appends one row per value, using the caption stored in the dictionary under a fixed
            // key. Rows are appended in that order, with the move-recurrence row between monthly
            // and weekly. A key missing from the dictionary throws on lookup, the outer catch logs
            // it, and the rows already appended stay in sb while the rest are skipped.
            Custom CustomRecurrence = null;
            Daily DailyRecurrence = null;
            Monthly MonthlyRecurrence = null;
            Weekly WeeklyRecurrence = null;
            Yearly YearlyRecurrence = null;
            try
            {
                if (rec != null)
                {
                    if (rec.CustomRecurrence != null)
                    {
                        CustomRecurrence = rec.CustomRecurrence;
                        // Keys such as "Interval" and "NoEndDate" are shared by several patterns,
                        // so each caption must suit all of them.
                        AppendPropertyNameAndValue(dict_PropertyDetails["Duration"].DisplayName
                            , CustomRecurrence.Duration, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatEndDates"].DisplayName
                            , CustomRecurrence.RepeatEndDates, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatStartDates"].DisplayName
                            , CustomRecurrence.RepeatStartDates, ref sb);
                    }
                    if (rec.DailyRecurrence != null)
                    {
                        DailyRecurrence = rec.DailyRecurrence;
                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName
                            , DailyRecurrence.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName
                            , DailyRecurrence.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName
                            , DailyRecurrence.Occurrence, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName
                            , DailyRecurrence.RepeatforUnit, ref sb);
                    }
                    if (rec.MonthlyRecurrence != null)
                    {
                        MonthlyRecurrence = rec.MonthlyRecurrence;
                        AppendPropertyNameAndValue(dict_PropertyDetails["DayOfMonth"].DisplayName
                            , MonthlyRecurrence.DayOfMonth, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName
                            , MonthlyRecurrence.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName
                            , MonthlyRecurrence.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName
                            , MonthlyRecurrence.Occurrence, ref sb);
                        // Enum-like values are passed as ToString text, while the others keep
                        // their type, so a DateTime among them is formatted by GetDateTimeValue
                        // and left out when it is DateTime.MinValue.
                        AppendPropertyNameAndValue(dict_PropertyDetails["RecSubType"].DisplayName
                            , MonthlyRecurrence.RecSubType.ToString(), ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName
                            , MonthlyRecurrence.RepeatforUnit, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Week_Day"].DisplayName
                            , MonthlyRecurrence.Week_Day, ref sb);

                    }
                    // This row is appended for every non-null rec, whatever pattern it has, so the
                    // dictionary must contain "MoveRecurrence" whenever rec is set.
                    MoveRecurrence MoveRecurrenceValue = rec.MoveRecurrence;
                    AppendPropertyNameAndValue(dict_PropertyDetails["MoveRecurrence"].DisplayName
                        , MoveRecurrenceValue.ToString(), ref sb);
                    // Patterns are not exclusive here: if more than one is set, rows for each are
                    // appended one after another.
                    if (rec.WeeklyRecurrence != null)
                    {
                        WeeklyRecurrence = rec.WeeklyRecurrence;
                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName
                            , WeeklyRecurrence.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName
                            , WeeklyRecurrence.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName
                            , WeeklyRecurrence.Occurrence, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName
                            , WeeklyRecurrence.RepeatforUnit, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["WeekDays"].DisplayName
                            , WeeklyRecurrence.WeekDays, ref sb);
                    }
                    if (rec.YearlyRecurrence != null)
                    {
                        YearlyRecurrence = rec.YearlyRecurrence;
                        AppendPropertyNameAndValue(dict_PropertyDetails["DayOfMonth"].DisplayName
                            , YearlyRecurrence.DayOfMonth, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName
                            , YearlyRecurrence.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["MonthOfYearEnum"].DisplayName
                            , YearlyRecurrence.MonthOfYearEnum.ToString(), ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName
                            , YearlyRecurrence.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName
                            , YearlyRecurrence.Occurrence, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RecSubType"].DisplayName
                            , YearlyRecurrence.RecSubType.ToString(), ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName
                            , YearlyRecurrence.RepeatforUnit, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["WeekDaysEnum"].DisplayName
                            , YearlyRecurrence.WeekDaysEnum.ToString(), ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["WeekEnum"].DisplayName
                            , YearlyRecurrence.WeekEnum.ToString(), ref sb);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->AppendRecurrenceProperties :: ", ex);
                MessageClass.ObjLogger.Error(
                    "StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                rec = null;
                CustomRecurrence = null;
                DailyRecurrence = null;
                MonthlyRecurrence = null;
                WeeklyRecurrence = null;
                YearlyRecurrence = null;
                dict_PropertyDetails = null;
            }
        }
       
        /// <summary>
        /// AppendHyperLink
        /// </summary>
        /// <param name="PropertyName">PropertyName</param>
        /// <param name="Attachment">Attachment</param>
        /// <param name="objStringBuilder">StringBuilder</param>
        /// <param name="DestinationHtmlFilePath">DestinationHtmlFilePath</param>
        /// <param name="TempStoragePath">TempStoragePath</param>
        internal void AppendHyperLink(string PropertyName, ArrayList Attachment,
            ref StringBuilder objStringBuilder, string DestinationHtmlFilePath,
            string TempStoragePath)
        {
            // For a non-empty list, creates a folder beside the HTML file named after it
            // ("C:\out\mail.html" gives "C:\out\mail"), saves each attachment there, and appends
            // one row of links; a null or empty list gives a row holding MessageClass.ValueNotSet.
            // The row is always appended unless an exception escapes the per-attachment handling.
            string PropertyValue = null;
            string AttachmentNames = null;
            string FileName = null;
            string DestinationFolderPath = null;
            string AttachmentFolderPath = null;
            string FileNameWithoutExtension = null;
            string AttachmentFolderName = null;
            bool AttachmentFolderCreated = false;
            string SavedAttachmentFilePath = null;
            bool SuccessFlag = false;
            try
            {
                if (Attachment != null && Attachment.Count > 0)
                {
                    // The folder is taken from the last backslash, so DestinationHtmlFilePath must
                    // be a full path; without a backslash this throws and the outer catch logs it.
                    DestinationFolderPath = DestinationHtmlFilePath.Substring(0,
                        DestinationHtmlFilePath.LastIndexOf('\\'));
                    DestinationFolderPath = DestinationFolderPath.TrimEnd('\\');
                    FileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(DestinationHtmlFilePath);
                    AttachmentFolderPath = CreateFolder(DestinationFolderPath,
                        FileNameWithoutExtension, out AttachmentFolderCreated);

                        objStringBuilder.Append("<tr>");
                        // The caption is HTML-encoded before it goes into the cell.
                        PropertyValue = "<td nowrap><B>" + System.Net.WebUtility.HtmlEncode(PropertyName) + "</B></td><td>";
                        foreach (Attachment objAttach in Attachment)
                        {
                            // Each attachment has its own try, so one failed save is logged and
                            // the remaining attachments are still linked.
                            try
                            {
                                // This name is only the link text; the saved file can have a
                                // different name, since SaveAttachmentToDisk adds "(n)" when a
                                // file with the same name exists.
                                FileName = GetFileNameWithExtension(objAttach.FileName, objAttach.Extension,
                                        objAttach.IsEmbeded);
                                SuccessFlag = SaveAttachmentToDisk(objAttach, AttachmentFolderPath,TempStoragePath,
                                    out SavedAttachmentFilePath);
                                if (SuccessFlag)
                                {
                                    if (!string.IsNullOrEmpty(SavedAttachmentFilePath))
                                    {
                                        // The href is the absolute path of the saved file,
                                        // HTML-encoded; each link is prefixed with "  ,  " and the
                                        // first separator is stripped afterwards.
                                        AttachmentNames = AttachmentNames
                                            + "  ,  <a href= '" + System.Net.WebUtility.HtmlEncode(SavedAttachmentFilePath) + "'>"
                                            + System.Net.WebUtility.HtmlEncode(FileName) + "</a>";
                                    }
                                }
                            }
                            catch (Exception app)
                            {
                                MessageClass.ObjLogger.Error("Methods->AppendHyperLink :: "
                                    + "while addting attachment hyperlink Message::" + app.Message);
                            }
                        }

                        // "  ,  <a ...>x</a>" becomes ",  <a ...>x</a>" after Trim() and "  <a
                        // ...>x</a>" after Trim(','), so only the leading separator is removed.
                        if (!string.IsNullOrEmpty(AttachmentNames))
                        {
                            AttachmentNames = AttachmentNames.Trim();
                            AttachmentNames = AttachmentNames.Trim(',');
                        }
                        // If no attachment was saved, AttachmentNames is still null and the
                        // concatenation treats it as empty, leaving an empty cell.
                        PropertyValue = PropertyValue + AttachmentNames + "</td>";
                        objStringBuilder.Append(PropertyValue);
                        objStringBuilder.Append("</tr>");
                }
                else
                {
                    // MessageClass.ValueNotSet is inserted as it is, without HTML encoding.
                    objStringBuilder.Append("<tr>");
                    PropertyValue = "<td nowrap><B>" + System.Net.WebUtility.HtmlEncode(PropertyName) + "</B></td><td>"
                        + MessageClass.ValueNotSet + "</td>";
                    objStringBuilder.Append(PropertyValue);
                    objStringBuilder.Append("</tr>");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendHyperLink :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                PropertyName = null;
                PropertyValue = null;
                FileName = null;
                DestinationFolderPath = null;
                AttachmentFolderPath = null;
                FileNameWithoutExtension = null;
            }
        }
       
        /// <summary>
        /// AddHtmlFooterDetails
        /// </summary>
        /// <param name="sb"></param>
        internal void AddHtmlFooterDetails(ref StringBuilder sb)
        {
            // Closes a table and the document; AddHtmlHeaderDetails opens neither a table nor a
            // body, so the caller must append the opening table tag and the rows in between for
            // the markup to match.
            try
            {
                sb.Append("</table>");
                sb.Append("</html>");
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->AddHtmlFooterDetails :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
        }
        
        /// <summary>
        /// AddHtmlHeaderDetails
        /// </summary>
        /// <param name="sb"></param>
        internal void AddHtmlHeaderDetails(string CSSFilePath, ref StringBuilder sb)
        {
            // Opens the document and adds a stylesheet link only when CSSFilePath is non-empty and
            // the file exists at call time; otherwise the head is left empty.
            try
            {
                sb.Append("<html>");
                sb.Append("<head>");
                if (!string.IsNullOrEmpty(CSSFilePath))
                {
                    if (File.Exists(CSSFilePath))
                    {
                        // The path is inserted as it is, without encoding, inside single quotes,
                        // and the browser resolves it when the HTML is opened, not when it is
                        // written.
                        sb.Append("<link rel='stylesheet' type='text/css' href='" + CSSFilePath + "'>");
                    }
                }
                sb.Append("</head>");
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->AddHtmlHeaderDetails :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
        }
        
        internal string GetPlainTextFromRtfScript(string RtfScript)
        {
            // Loads the RTF into a Windows Forms RichTextBox and reads its Text; if the RTF is
            // rejected, the exception is logged and the original RtfScript is returned unchanged.
            string PlainText = RtfScript;
            RichTextBox rtfBODY = null;
            try
            {
                rtfBODY = new RichTextBox();
                // Setting Rtf throws on text that is not valid RTF, which is what sends invalid
                // input down the fallback path above.
                rtfBODY.Rtf = RtfScript;
                PlainText = rtfBODY.Text;
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetPlainTextFromRtfScript :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace ::" + exp.StackTrace);
            }
            finally
            {
                rtfBODY = null;
            }
            return PlainText;
        }
 
        /// <summary>
        /// GetFieldValue
        /// </summary>
        /// <param name="objectToCheck">objectToCheck</param>
        /// <param name="PropertyName">PropertyName</param>
        /// <returns>object</returns>
        internal object GetFieldValue(object objectToCheck, string PropertyName)
        {
            // Reads a public property by name through reflection and returns its value; public
            // fields are not looked up. A missing property gives null, as does a null object or an
            // indexed property, both of which throw and are logged.
            object FieldValue = null;
            Type type;

            try
            {
                type = objectToCheck.GetType();
                // The property is looked up twice; an ambiguous name throws on the first lookup
                // and ends as a logged null.
                if (type.GetProperty(PropertyName) != null)
                {
                    FieldValue = type.GetProperty(PropertyName).GetValue(objectToCheck, null);
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetFieldValue :: ", Ex);
                MessageClass.ObjLogger.Error("StackTrace ::" + Ex.StackTrace);
            }
            return FieldValue;
        }

        /// <summary>
        /// AppendPropertyNameAndValue
        /// </summary>
        /// <param name="PropertyName">PropertyName</param>
        /// <param name="objPropertyValue">PropertyValue</param>
        /// <param name="objStringBuilder">StringBuilder</param>
        internal void AppendPropertyNameAndValue(string PropertyName,
            object objPropertyValue, ref StringBuilder objStringBuilder)
        {
            // Appends "<tr><td nowrap><B>name</B></td><td>value</td></tr>" with both parts
            // HTML-encoded: name "A & B" with value 1024 gives a cell "A &amp; B" and a cell
            // "1024". Values that are null or whose text is empty add no row at all.
            try
            {
                if (objPropertyValue != null && !string.IsNullOrEmpty(Convert.ToString(objPropertyValue.ToString())))
                {
                    string StrPropertyValue = null;
                    if (objPropertyValue != null)
                    {
                        // A DateTime is turned into text by GetDateTimeValue first;
                        // DateTime.MinValue becomes null there, so the second check below drops
                        // the row.
                        if (objPropertyValue.GetType().Name.Equals("DateTime"))
                        {
                            objPropertyValue = GetDateTimeValue((DateTime)objPropertyValue);
                        }
                    }
                    // This check is repeated because the DateTime conversion can turn a non-null
                    // value into null.
                    if (objPropertyValue != null && !string.IsNullOrEmpty(Convert.ToString(objPropertyValue.ToString())))
                    {
                        StrPropertyValue = Convert.ToString(objPropertyValue.ToString());
                    }
                    if (!string.IsNullOrEmpty(StrPropertyValue))
                    {
                        objStringBuilder.Append("<tr>");
                        StrPropertyValue = "<td nowrap><B>" + System.Net.WebUtility.HtmlEncode(PropertyName)
                            + "</B></td><td>" + System.Net.WebUtility.HtmlEncode(StrPropertyValue) + "</td>";
                        objStringBuilder.Append(StrPropertyValue);
                        objStringBuilder.Append("</tr>");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendPropertyNameAndValue :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                PropertyName = null;
                objPropertyValue = null;
            }
        }
             
        /// <summary>
        /// GetDateTimeValue
        /// </summary>
        /// <param name="objDateTime">objDateTime</param>
        /// <returns></returns>
        internal string GetDateTimeValue(DateTime objDateTime)
        {
            // DateTime.MinValue is treated as not set and gives null; any other value is formatted
            // by Convert.ToString with the current culture, so the text depends on the machine's
            // regional settings.
            string StrValue = null;
            try
            {
                if (objDateTime == DateTime.MinValue)
                {
                    StrValue = null;
                }
                else
                {
                    // No time zone conversion is made; the value is shown as stored.
                    StrValue = Convert.ToString(objDateTime);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetDateTimeValue :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return StrValue;
        }

        /// <summary>
        /// SaveToHtml
        /// </summary>
        /// <param name="HtmlFormat">HtmlFormat</param>
        /// <param name="DestinationFilePath">DestinationFilePath</param>
        /// <param name="SavedFilePath">SavedFilePath</param>
        /// <returns>bool</returns>
        internal bool SaveToHtml(string HtmlFormat, string DestinationFilePath, out string SavedFilePath)
        {
            // Writes the string through WriteStringToFile, which adds a "(n)" suffix instead of
            // overwriting an existing file, so SavedFilePath is the path actually written and can
            // differ from DestinationFilePath.
            bool IsSavedSuccessfull = WriteStringToFile(HtmlFormat,
                DestinationFilePath, out SavedFilePath);
            return IsSavedSuccessfull;
        }

        /// <summary>
        /// SaveAttachmentToDisk
        /// </summary>
        /// <param name="objAttach">Attachment object</param>
        /// <param name="SavedAttachmentFilePath">out parameter for saved attachment file path</param>
        /// <returns>Bool indicating success or failure of saving attachment to disk</returns>
        private bool SaveAttachmentToDisk(Attachment objAttach, string FolderPathToSaveAttach,
            string TempStoragePath, out string SavedAttachmentFilePath)
        {
            // A plain attachment is written from its bytes; an embedded message is saved only when
            // its runtime type is the mail type, by converting it to EML in TempStoragePath and
            // copying that file's bytes into the folder. The return value is the success flag,
            // while SavedAttachmentFilePath is set even when the write failed, so callers should
            // check the flag first, as AppendHyperLink does.
            SavedAttachmentFilePath = null;
            bool Success = false;
            bool Success1 = false;
            string NewFileName = null;
            object obj = null;
            MailManipulator objMailManup = null;
            Mail Objmessage = null;
            string StrFileName = null;

            try
            {
                NewFileName = FolderPathToSaveAttach;
                // NewFileName holds the target folder here, despite its name, and is used as the
                // folder of the returned path.
                if (!objAttach.IsEmbeded)
                {
                    // Choosing the free name and writing happen under the same lock so another
                    // thread on this instance cannot pick the same name in between.
                    lock (m_Lock)
                    {
                        StrFileName = GetFileNameWithExtension(objAttach.FileName
                           , objAttach.Extension, objAttach.IsEmbeded);
                        StrFileName = GetNewFileName(FolderPathToSaveAttach.TrimEnd('\\') +
                            "\\" + StrFileName);
                        // A failed write is logged and leaves the result false, but the path below
                        // is still built from StrFileName.
                        Success1 = WriteBytesToFile(objAttach.AsArray,
                            FolderPathToSaveAttach.TrimEnd('\\') + "\\" + StrFileName);
                        if (!Success1)
                        {
                            MessageClass.ObjLogger.Error(
                                "Methods->SaveAttachmentToDisk :: unable to save attachment '"
                                + StrFileName + "' at location:'" + NewFileName + "'");
                        }
                    }
                }
                else
                {
                    obj = objAttach.EmbeddedMessage;
                    // The lowercased runtime type name must equal the mail type name exactly, so
                    // subclasses are not treated as mail; a null EmbeddedMessage throws here and
                    // the method returns false with a null path.
                    if (obj.GetType().ToString().ToLower() == "torteza.sysmessagingitems.mail".ToLower())
                    {                        
                        Objmessage = ((Mail)obj);
                        objMailManup = new MailManipulator();
                        // The message is passed by ref with its own EML path, and the file later
                        // read from Objmessage.m_strEMLFilePath is the one this conversion
                        // produced.
                        bool Converted = objMailManup.convertEmailItemToEml(ref Objmessage, Objmessage.m_strEMLFilePath, TempStoragePath);
                        if (Converted)
                        {
                            lock (m_Lock)
                            {

                                StrFileName = GetFileNameWithExtension(objAttach.FileName
                                   , objAttach.Extension, objAttach.IsEmbeded);
                                StrFileName = GetNewFileName(FolderPathToSaveAttach.TrimEnd('\\') +
                                    "\\" + StrFileName);
                                // The EML bytes are copied into the attachment folder under the
                                // unique name chosen just above.
                                WriteBytesToFile(File.ReadAllBytes(
                                    Objmessage.m_strEMLFilePath), NewFileName.TrimEnd('\\') + "\\" + StrFileName);
                                Success1 = true;
                            }
                        }
                    }
                    else
                    {
                        MessageClass.ObjLogger.Error("Methods->SaveAttachmentToDisk :: Attachment type is "
                            + obj.GetType().ToString() + " which is not supported.");
                    }
                }
                // For an unsupported embedded type StrFileName is still null, so this path is the
                // folder followed by a backslash; the flag is false then, so AppendHyperLink adds
                // no link for it.
                SavedAttachmentFilePath = NewFileName.TrimEnd('\\') + "\\" + StrFileName;
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->SaveAttachmentToDisk :: " + Ex.Message);
                MessageClass.ObjLogger.Error(
                    "StackTrace :: " + Ex.StackTrace);
            }
            finally
            {
                NewFileName = null;
                obj = null;
                objMailManup = null;
                Objmessage = null;
                StrFileName = null;
                objAttach = null;
            }
            return Success1;
        }
        
        /// <summary>
        /// GetFileNameWithExtension
        /// </summary>
        /// <param name="FileName">FileName</param>
        /// <param name="Extension">Extension</param>
        /// <param name="Embeded">Embeded</param>
        /// <returns>FinalFileName</returns>
        private string GetFileNameWithExtension(string FileName,
            string Extension,bool Embeded)
        {
            // FinalFileName receives the extension found in FileName, and FileExtension carries
            // the name that is returned. A name that has an extension comes back as it is; one
            // without gets Extension appended as given ("report" with ".pdf" gives "report.pdf").
            // An empty result becomes MessageClass.NoName only for embedded items; for others ""
            // is returned.
            string FinalFileName=null;
            string FileExtension = FileName;
            try
            {
                FinalFileName = Path.GetExtension(FileName);
                // Path.GetExtension returns null for a null name, and null plus Extension is just
                // Extension.
                if (string.IsNullOrEmpty(FinalFileName))
                {
                    FileExtension = FileName + Extension;
                }
                // The check is on the combined name, so an empty FileName with a non-empty
                // Extension is kept as the extension alone.
                if (string.IsNullOrEmpty(FileExtension))
                {
                    if (Embeded)
                    {
                        FileExtension = MessageClass.NoName;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->GetFileNameWithExtension :: " + ex.Message);
                MessageClass.ObjLogger.Error(
                    "StackTrace :: " + ex.StackTrace);
            }
            return FileExtension;
        }
      
        /// <summary>
        /// Write string to file
        /// </summary>
        /// <param name="contents">contents</param>
        /// <param name="FilePath">FilePath</param>
        /// <returns>bool</returns>
        internal bool WriteStringToFile(string contents, string FilePath, out string DestFilePath)
        {
            // Picks a free name in the target folder, writes the text there as UTF-8 and returns
            // true; DestFilePath returns the path actually used. "C:\out\mail.html" with that file
            // present is written as "C:\out\mail(1).html". On failure the result is false and
            // DestFilePath holds whatever path had been built by then.
            bool ReturnValue = false;
            string NewFileName = null;
            DestFilePath = FilePath;
            FileStream fs = null;
            byte[] buffer = null;

            try
            {
                // Name choice and creation happen under one lock so two threads on this instance
                // do not both pick the same free name.
                lock (m_Lock)
                {
                    NewFileName = GetNewFileName(FilePath);
                    DestFilePath = FilePath.Substring(0, FilePath.LastIndexOf('\\'));
                    DestFilePath = DestFilePath + "\\" + NewFileName;
                    // If GetNewFileName failed and returned null, the path here ends with a
                    // backslash, the stream cannot be opened, and the method returns false.
                    fs = new FileStream(DestFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    // Encoding.UTF8.GetBytes writes no byte-order mark, so the file starts
                    // directly with the text.
                    buffer = System.Text.Encoding.UTF8.GetBytes(contents);
                    fs.Write(buffer, 0, buffer.Length);
                    ReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->WriteStringToFile :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                buffer = null;
            }
            return ReturnValue;
        }
        
        internal string GetNewFileName(string FilePath)
        {
            // Returns a file name only, the first of "name.ext", "name(1).ext", "name(2).ext", ...
            // with no file of that name in the folder. The name is not reserved: a file created
            // after the check can still collide, which is why callers hold m_Lock while choosing
            // and writing. A path without a backslash throws and gives null.
            string NewPath = null;
            int NumberIndex = 0;
            string FolderPath = null;
            string FileNameWithoutExtension, Extension, AppendValue;
            try
            {
                // The folder is everything before the last backslash, so the path must contain
                // one.
                FolderPath = FilePath.Substring(0, FilePath.LastIndexOf('\\'));
                FolderPath = FolderPath.TrimEnd('\\');
                FileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(FilePath);
                Extension = System.IO.Path.GetExtension(FilePath);
                if (!string.IsNullOrEmpty(Extension))
                {
                    if (!Extension.Contains("."))
                    {
                        Extension = "." + Extension;
                    }
                }
                AppendValue = FileNameWithoutExtension;
                NewPath = FileNameWithoutExtension;
                // Only files are tested, so the loop ends at the first number with no file of that
                // name.
                while (File.Exists(FolderPath.TrimEnd('\\') + "\\" + AppendValue + Extension))
                {
                    NumberIndex++;
                    AppendValue = FileNameWithoutExtension + "(" + NumberIndex + ")";

                }
                // The result has no folder, and callers join it with the folder themselves.
                NewPath = AppendValue + Extension;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->GetNewFileName :: ", ex);
                MessageClass.ObjLogger.Error(
                    "StackTrace :: ", ex);
            }
            return NewPath;
        }

        /// <summary>
        /// WriteBytesToFile
        /// </summary>
        /// <param name="contents">contents</param>
        /// <param name="FilePath">FilePath</param>
        /// <returns>bool</returns>
        internal bool WriteBytesToFile(Byte[] contents, string FilePath)
        {
            // FileMode.Create replaces an existing file, so callers that must not overwrite choose
            // a free name first; null contents throw and give false.
            bool bReturn = false;
            FileStream fs = null;
            try
            {
                // FileShare.ReadWrite lets other handles read and write the file while it is being
                // written.
                fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                fs.Write(contents, 0, contents.Length);
                bReturn = true;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->WriteBytesToFile :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
            contents = null;
            return bReturn;
        }
        
        /// <summary>
        /// GetPropertyDetailsFromXMLFile
        /// </summary>
        /// <param name="XmlFilePath">XmlFilePath</param>
        /// <returns></returns>
        internal Dictionary<string, PropertyDetails> GetPropertyDetailsFromXMLFile(string XmlFilePath)
        {
            // Decrypts the XML file, parses it and maps each Property element's name attribute to
            // a PropertyDetails with display name and show flag, using the attribute names from
            // MessageClass. Returns an empty dictionary when the file is missing, decryption
            // returns nothing, or parsing fails, so lookups by fixed key in
            // AppendRecurrenceProperties then throw.
            XmlDocument xmlDoc = null;
            Dictionary<string, PropertyDetails> dict_PropertyDetails = new Dictionary<string, PropertyDetails>();
            bool bolShowInHtml = true;
            try
            {
                string FilePathFromRegistry = XmlFilePath;
                // A missing file is logged with its path and gives an empty dictionary.
                if (File.Exists(FilePathFromRegistry))
                {
                    FileProtection objFileProten = new FileProtection();
                    string DecryptedContent = objFileProten.DecryptXMLFile(XmlFilePath);

                    if (!string.IsNullOrEmpty(DecryptedContent))
                    {
                        xmlDoc = new XmlDocument();
                        // With no resolver, external resources named in the document are not
                        // fetched while it is loaded.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(DecryptedContent);

                        // Property elements are found at any depth in the document, not only
                        // directly under the root.
                        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Property");
                        if (!(nodeList == null || nodeList.Count <= 0))
                        {
                            foreach (XmlNode node in nodeList)
                            {
                                try
                                {
                                    // An element missing any of the three attributes is skipped
                                    // silently.
                                    if (!(node.Attributes[MessageClass.Attribute_Name] == null ||
                                    node.Attributes[MessageClass.Attribute_DisplayName] == null ||
                                    node.Attributes[MessageClass.Attribute_ShowInPDF] == null))
                                    {
                                        PropertyDetails objPropertyDetails = new PropertyDetails();
                                        objPropertyDetails.Name = node.Attributes[MessageClass.Attribute_Name].Value;
                                        objPropertyDetails.DisplayName = node.Attributes[MessageClass.Attribute_DisplayName].Value;
                                        // TryParse accepts "true" or "false" in any letter case;
                                        // any other text sets the flag to false, overriding the
                                        // initial true.
                                        Boolean.TryParse(node.Attributes[MessageClass.Attribute_ShowInPDF].Value
                                            , out bolShowInHtml);
                                        objPropertyDetails.ShowInHtml = bolShowInHtml;
                                        // On duplicate names the first element wins and later ones
                                        // are ignored.
                                        if (!dict_PropertyDetails.ContainsKey(
                                            node.Attributes[MessageClass.Attribute_Name].Value))
                                        {
                                            dict_PropertyDetails.Add(node.Attributes[MessageClass.Attribute_Name].Value,
                                                objPropertyDetails);
                                        }
                                        objPropertyDetails = null;
                                    }
                                }
                                catch (Exception app)
                                {
                                    MessageClass.ObjLogger.Error(
                                        "Methods->GetPropertyDetailsFromXMLFile :: while reading property from xml file");
                                }
                            }
                        }
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(
                        "Methods->GetPropertyDetailsFromXMLFile :: " + MessageClass.ErrMsg_UnableToFindXMLFile
                        + " at location " + FilePathFromRegistry);
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("Methods->GetPropertyDetailsFromXMLFile :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            return dict_PropertyDetails;
        }
       
        /// <summary>
        /// AppendCustomProperties
        /// </summary>
        /// <param name="CustomProperties">CustomProperties</param>
        /// <param name="sb">StringBuilder</param>
        internal void AppendCustomProperties(Hashtable CustomProperties, ref StringBuilder sb)
        {
            // Appends one row per key whose value is not null, through AppendPropertyNameAndValue.
            // A Hashtable gives no defined order, so the rows need not follow the order in which
            // the properties were added.
            string[] sKeys = null;
            object objVal = null;
            try
            {
                if (CustomProperties != null && CustomProperties.Count > 0)
                {
                    sKeys = new string[CustomProperties.Count];
                    // Copying into a string array requires every key to be a string; another key
                    // type throws here, the outer catch logs it and no rows are appended.
                    CustomProperties.Keys.CopyTo(sKeys, 0);

                    for (int k = 0; k < sKeys.Length; k++)
                    {
                        try
                        {
                            objVal = CustomProperties[sKeys[k]];
                            // Non-null values that format as empty text are dropped later by
                            // AppendPropertyNameAndValue.
                            if (objVal != null)
                            {
                                AppendPropertyNameAndValue(
                                    sKeys[k], objVal, ref sb);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageClass.ObjLogger.Error(
                                "Methods->AppendCustomProperties :: while appending custom property", ex);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error(
                    "Methods->AppendCustomProperties :: ", exp);
                MessageClass.ObjLogger.Error(
                    "StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                CustomProperties = null;
                sKeys = null;
                objVal = null;
            }
        }

        #endregion


        /// <summary>
        /// One entry from the property XML file: Name is the key used in the dictionary,
        /// DisplayName the caption shown in the HTML rows, and ShowInHtml the parsed show flag.
        /// </summary>
        internal class PropertyDetails
        {
            public string Name;
            public string DisplayName;
            public bool ShowInHtml;

            public PropertyDetails()
            {
                Name = null;
                DisplayName = null;
                // The loader always assigns the parsed flag, so this default only holds for
                // instances built elsewhere.
                ShowInHtml = true;
            }
        }

        #endregion
        //END region Methods
    }
}
