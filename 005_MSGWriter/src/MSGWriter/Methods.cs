/*
 * Provides the file-system helpers for the msg conversion: checking inputs, moving or trimming
 * over-long destination paths, replacing invalid characters, finding a free file name, and running
 * the MailBee EML-to-MSG conversion. When a conversion fails with an IOException on a nearly full
 * drive, ConvertEmlToMSG raises eDriveFullInfo on a worker thread. It then blocks on
 * m_objAutoReset until raiseEvent has run the handlers, and retries once. Most methods catch and
 * log their exceptions through MessageClass.ObjLogger and return a fallback value instead of
 * throwing, so callers see failure only in the return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using TORTEZA.SysMessagingItems;
using System.Diagnostics;
using System.Threading;
using TORTEZA.Writer;
using System.Runtime.InteropServices;
using Microsoft.Win32;
namespace MSGWriter
{
    class Methods
    {
        private const string CLASS_NAME = "Methods";

        /// <summary>
        /// Limit used by GetShortFilePathIfExceedsLongPath. A full destination path longer than
        /// this is moved to a shorter folder and its name is trimmed.
        /// </summary>
        private const int MaxTORTEZAPathLen = 242;

        private object m_Lock = new object();

        /// <summary>
        /// Created unsignalled, so ConvertEmlToMSG's wait blocks until raiseEvent calls Set after
        /// the drive-full handlers have returned.
        /// </summary>
        public AutoResetEvent m_objAutoReset = null;

        public static object m_objLock = new object();

        #region Constructor

        public Methods()
        {
            // Loads the log4net settings from the application configuration each time an instance
            // is built.
            log4net.Config.XmlConfigurator.Configure();
            m_objAutoReset = new AutoResetEvent(false);
        }

        #endregion

        #region Common Methods

        /// <summary>
        ///   This will create a txt file at the specified path on the site
        /// </summary>
        /// <param name="FilePath">File path</param>
        /// <param name="Contents">Contents of txt file which are to be created</param>
        /// <param name="OverwriteFileIfExists">True if want to over-write the file</param>
        internal void CreateFile(string FilePath, string Contents, bool OverwriteFileIfExists)
        {
            try
            {

                // Without overwrite, an existing file is left alone and nothing is reported, so
                // the caller cannot tell whether the contents were written.
                if (!OverwriteFileIfExists)
                {
                    if (!File.Exists(FilePath))
                    {
                        File.WriteAllText(FilePath, Contents);
                    }
                }
                else
                {
                    File.WriteAllText(FilePath, Contents);

                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFile :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                // Setting parameters to null only clears this method's local copies of the
                // references.
                FilePath = null;
                Contents = null;

            }
        }

        /// <summary>
        /// if the length of destinatin file path exceeds 242 characters then this method replaces the
        /// folder path with short file path.
        /// </summary>
        /// <param name="ShortFolderPath">short folder path</param>
        /// <param name="DestinationFilePath">destination file path of the msg file</param>
        /// <returns>destination file path of the msg file</returns>
        internal string GetShortFilePathIfExceedsLongPath(string ShortFolderPath, string DestinationFilePath)
        {
            bool IsLongPath = false;
            // Initialized the DestinationFilePath with function parameter.
            // when the path is too long, the DestinationFilePath is modified.
            string RetVal = DestinationFilePath;
            string FileName = null;
            string FileExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(RetVal))
                {
                    #region Find Filename and file extension from file path
                    // The name and extension are cut at the last backslash and the last dot. A
                    // path with no dot makes Substring throw here, and the catch returns the input
                    // path unchanged.
                    FileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('\\') + 1);
                    FileName = FileName.Substring(0, FileName.LastIndexOf('.'));
                    FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                    #endregion
                    // For example, a 243-character path is treated as long, while a 242-character
                    // path is returned as given.
                    if (DestinationFilePath.Length > MaxTORTEZAPathLen)
                    {
                        IsLongPath = true;
                    }
                    if (IsLongPath)
                    {
                        // With no short folder supplied, the file stays in its own folder and only
                        // its name is trimmed below.
                        if (string.IsNullOrEmpty(ShortFolderPath))
                        {
                            ShortFolderPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf('\\'));
                        }
                        else
                        {
                            // Otherwise the file goes into the issue sub-folder under the short
                            // folder, which is created if it does not exist.
                            if (!Directory.Exists(ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName))
                            {
                                Directory.CreateDirectory(ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName);
                            }
                            ShortFolderPath = ShortFolderPath.TrimEnd('\\') + "\\" + MessageClass.IssueFileFolderName;
                        }
                        // RetVal holds folder plus bare name without the extension. The limit is
                        // therefore checked against the name alone and the extension is added
                        // afterwards, so the final path can reach 242 plus the extension length.
                        RetVal = ShortFolderPath.TrimEnd('\\') + "\\" + FileName;
                        int FileNameLen = FileName.Length;
                        if (RetVal.Length > MaxTORTEZAPathLen)
                        {
                            // Drops one character from the end of the name on each pass. Example:
                            // a 20-character folder and a 300-character name give 321 characters.
                            // After 79 passes the name is 221 characters and the path is 242, and
                            // ".msg" then makes 246.
                            while (RetVal.Length > MaxTORTEZAPathLen)
                            {
                                // Trimming stops at a one-character name even when the folder
                                // alone is still over the limit, so the result can stay longer
                                // than 242.
                                if (FileNameLen == 1)
                                {
                                    break;
                                }
                                RetVal = ShortFolderPath.TrimEnd('\\') + "\\" + FileName.Substring(0, FileNameLen - 1);
                                FileNameLen = FileNameLen - 1;
                            }
                        }
                        else
                        {
                            // Moving the file to the short folder was enough, so the full name is
                            // kept.
                            return RetVal + FileExtension;
                        }
                        RetVal += FileExtension;

                    }
                    else
                    {
                        // Paths within the limit are returned exactly as given.
                        RetVal = DestinationFilePath;
                    }
                }
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePathIfExceedsLongPath :: " + e.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
            }
            return RetVal;
        }

        /// <summary>
        /// Validates the parameters passed to the convertMailToMSG method of MailToMSGConverter.
        /// </summary>
        /// <param name="DestinationFolderPath">The folder where the  item will be stored.</param>
        /// <param name="DestinationFileName">The name of the file.</param>
        /// <param name="objGenericMsgItem">The mail object.</param>
        /// <returns>returns false if passed parameters are incorrect else returns true.</returns>
        internal bool ValidateParameters(string DestinationFolderPath, string DestinationFileName, GenericMessageItem objGenericMsgItem)
        {

            // Every check runs even after one fails, so each missing input gets its own log line.
            // Any single failure makes the result false.
            bool bRetVal = true;
            try
            {
                if (string.IsNullOrEmpty(DestinationFolderPath))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_DestinationFolderPath_Is_Null);
                    bRetVal = false;
                }
                if (string.IsNullOrEmpty(DestinationFileName))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_DestFileName_Is_Null);
                    bRetVal = false;
                }
                if (objGenericMsgItem == null)
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_GenericItemObj_Is_Null);
                    bRetVal = false;
                }

            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->ValidateParameters :: ", e);
                MessageClass.ObjLogger.Error("Stack Trace :: " + e.StackTrace);
            }
            finally
            {
                DestinationFolderPath = null;
                DestinationFileName = null;
                objGenericMsgItem = null;
            }

            return bRetVal;
        }

        #region Remove invalid chars

        /// <summary>
        /// Removes extra characters from file path name
        /// </summary>
        /// <param name="p_strFilePath">file path</param>
        /// <returns>file path with invalid characters replaced by '_'</returns>
        public string RemoveInvalidCharsFromFilePath(string p_strFilePath)
        {
            string strFilePathToBeReturned = p_strFilePath;
            string strDrive = null;
            string strRemainingFilePathAfterDrive = null;
            try
            {
                // Splits at the first backslash so the drive part keeps its colon. For example,
                // "C:\a?b.msg" gives "C:" and "\a?b.msg", and the rest is cleaned to "\a_b.msg". A
                // path with no backslash makes Substring throw, and the catch returns the two
                // still-null parts joined, which is an empty string.
                strDrive = p_strFilePath.Substring(0, p_strFilePath.IndexOf("\\", 0));
                strRemainingFilePathAfterDrive = p_strFilePath.Substring(p_strFilePath.IndexOf("\\", 0));
                char[] invalidPathChars = Path.GetInvalidPathChars();
                for (int i = 0; i < invalidPathChars.Length; i++)
                {
                    char invalidChar = invalidPathChars[i];
                    strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace(invalidChar, '_');
                }

                //Replace below mentoned invalid characters also. These are not included in Path.GetInvalidPathChars()
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace("*", "_");
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace("\"", "_");
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace("?", "_");
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace("/", "_");
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace(">", "_");
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace("<", "_");
                // The colon is replaced only after the drive has been split off, so any later
                // colon in the path becomes '_'. Backslashes are in neither replacement set, so
                // the folder structure is kept.
                strRemainingFilePathAfterDrive = strRemainingFilePathAfterDrive.Replace(":", "_");

            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFilePath :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace ::" + e.StackTrace);
            }
            return (strDrive + strRemainingFilePathAfterDrive);
        }

        #endregion Remove invalid chars

        /// <summary>
        /// this method returns us the valid path of a file path.
        /// if the given file path already exists then this methos appends _i to that file.
        /// </summary>
        /// <param name="p_strActualDestPath">destination root folder</param>
        /// <param name="DestinationFilePath">destination file path</param>
        /// <returns>valid, not yet existing file path</returns>
        internal string GetValidPathName(string p_strActualDestPath, string DestinationFilePath)
        {
            string strFileExt = string.Empty;
            string strFileName = string.Empty;
            string strFilePath = string.Empty;
            string strPath = string.Empty;
            string strActualPath = string.Empty;
            string strtempFileName = string.Empty;
            int i = 0;
            try
            {
                // The whole path is cleaned first and then split into folder, name and extension.
                // The bare name is trimmed of spaces and dots and cleaned again with the stricter
                // file-name rules; it is used only as the html sub-folder name below.
                DestinationFilePath = RemoveInvalidCharsFromFilePath(DestinationFilePath);

                strFileExt = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf("."));

                strFileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('\\') + 1);

                strActualPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf("\\"));

                strFilePath = strFileName.Substring(0, strFileName.LastIndexOf('.')).Trim();

                strFilePath = strFilePath.Trim('.');

                strFilePath = RemoveInvalidCharsFromFileName(strFilePath);

                strtempFileName = strFileName;

                // A ".html" file, matched in any case, is placed in a sub-folder named after
                // itself. For example, "D:\out\Report.html" becomes "D:\out\Report\Report.html".
                if (strFileExt.ToLower() == ".html")
                {
                    strPath = strActualPath + "\\" + strFilePath + "\\" + strFileName;
                }
                else
                {
                    strPath = strActualPath + "\\" + strFileName;
                }

                //checking if the path is greater than 255 chars then reduce it.
                if (strPath.Length > 255)
                {
                    //if the path is greater than 255 charachters then saving it to another folder and reducing it

                    MessageClass.IssueFilePath = p_strActualDestPath + "\\" + MessageClass.IssueFileFolderName;
                    // An over-long path is moved into the issue folder under the destination root.
                    // That folder's path is stored in the shared MessageClass.IssueFilePath for
                    // the comparison further down.
                    if (!Directory.Exists(MessageClass.IssueFilePath))
                    {
                        Directory.CreateDirectory(MessageClass.IssueFilePath);
                    }

                    strFileName = strPath.Substring(strPath.LastIndexOf("\\") + 1).Trim();

                    strPath = MessageClass.IssueFilePath + "\\" + strFileName;

                    if (strPath.Length > 255)
                    {
                        // Cutting to 248 characters drops the old extension along with the end of
                        // the name, so the extension is appended again. The result is at most 248
                        // plus the extension length, which is 252 for ".msg".
                        strPath = strPath.Substring(0, 248).Trim();

                        strPath = strPath.Trim('.');

                        strPath = strPath + strFileExt;
                    }

                    // The folder and name are read again from the shortened path so the steps
                    // below use the moved values.
                    strActualPath = strPath.Substring(0, strPath.LastIndexOf("\\")).Trim();

                    strFileName = strPath.Substring(strPath.LastIndexOf("\\") + 1).Trim();
                }

                // Create and store all htm attachments in the same sub-directory along the htm doc to be exported.
                if (strFileExt.Equals(".html") || strFileExt.Equals(".htm"))
                {
                    // For ".html" and ".htm", matched case-sensitively here, a fresh sub-folder is
                    // made unless the file was moved into the issue folder. If the folder already
                    // exists, "(1)", "(2)" and so on are appended until a free name is found, e.g.
                    // "D:\out\Report" then "D:\out\Report(1)".
                    strActualPath = strPath.Substring(0, strPath.LastIndexOf("\\")).Trim();
                    strActualPath = strActualPath.Trim('.');
                    if (!(strActualPath.Equals(MessageClass.IssueFilePath)))
                    {
                        strFilePath = strActualPath;
                        while (Directory.Exists(strActualPath))
                        {
                            i++;
                            strActualPath = strFilePath + "(" + i + ")";
                        }

                        Directory.CreateDirectory(strActualPath);
                        strPath = strActualPath + "\\" + strFileName;
                    }
                }

                // The counter is reset so file numbering starts again at 1, whatever folder
                // numbering was used above.
                i = 0;
                while (true)
                {

                    try
                    {
                        strFilePath = strFileName.Substring(0, strFileName.LastIndexOf("."));

                        // Each existing file adds "_" and the next number after the base name:
                        // "a.msg", then "a_1.msg", then "a_2.msg". The base comes from
                        // strFileName, which does not change, so numbers never stack.
                        // GetNewFileName uses "(1)" instead.
                        if (File.Exists(strPath) == true)
                        {
                            i = i + 1;
                            strtempFileName = strFilePath + "_" + i.ToString();
                            strPath = strPath.Substring(0, strPath.LastIndexOf("\\")) + "\\" + strtempFileName + strFileExt;
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() [while loop for file name]:: " + e.Message);
                        MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
                    }
                }


            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + e.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
            }
            return strPath;
        }

        /// <summary>
        /// This function will convert the .EML file to .msg file using MailBee .net assembly.
        /// </summary>
        /// <param name="EMLFilePath">Absolute path of the .eml file</param>
        /// <param name="MSGFilePath">absolute path of the destination .msg file</param>
        /// <returns>True if the .eml file is successfully convert to .msg file.</returns>
        public bool ConvertEmlToMSG(string EMLFilePath, string MSGFilePath)
        {
            MailBee.Outlook.MsgConvert objMailBee = null;
            string destFilePath = null;
            try
            {
                // A missing source file returns false without writing a log entry.
                if (!File.Exists(EMLFilePath))
                {
                    return false;
                }
                objMailBee = new MailBee.Outlook.MsgConvert();
                // Unicode msg output is requested before any conversion, including the retry
                // below.
                objMailBee.MsgAsUnicode = true;
                try
                {
                    // The target name is checked again against existing files, so a taken name
                    // gets "(1)" and so on. When the caller has already chosen a free name, as
                    // convertMailToMSG does, it normally comes back unchanged.
                    string fileName = GetNewFileName(MSGFilePath);
                    destFilePath = MSGFilePath.Substring(0, MSGFilePath.LastIndexOf("\\"));
                    destFilePath = destFilePath.TrimEnd('\\') + "\\" + fileName;
                   objMailBee.EmlToMsg(EMLFilePath, destFilePath);

                }
                catch (IOException ex)
                {
                    // Free space on the target drive is checked only after an IOException. The
                    // byte count is divided in integer arithmetic to whole megabytes, so 9,999,999
                    // bytes gives 9, which is below 10 and takes the drive-full branch. With 10 MB
                    // or more free, the error is rethrown to the outer catch, which logs it and
                    // returns false.
                    DriveInfo drive = new DriveInfo(Path.GetPathRoot(destFilePath));
                    float FreeSpace = drive.AvailableFreeSpace / (1024 * 1024);
                    if (FreeSpace < 10)
                    {
                        // The handlers run on their own thread while this thread waits on
                        // m_objAutoReset. raiseEvent sets it in a finally block, so the wait is
                        // released even when a handler throws.
                        Thread objThread = new Thread(raiseEvent);
                        objThread.Start();
                        // Waits until raiseEvent has returned from the drive-full handlers.
                        m_objAutoReset.WaitOne();
                        m_objAutoReset.Reset();
                      // The conversion is tried once more. A second IOException is not caught by
                      // the inner handler; it reaches the outer catch, which logs it and returns
                      // false.
                      objMailBee.EmlToMsg(EMLFilePath, destFilePath);
                    }
                    else
                    {
                        throw;
                    }

                }

                // Reached only after either the first attempt or the retry has finished without an
                // exception.
                return true;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MSGConvertor Class -> ConvertEMLToMSG :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                return false;
            }
            finally
            {
                objMailBee = null;
            }
        }

        /// <summary>
        /// Thread body started by ConvertEmlToMSG. It runs the drive-full handlers, logs any
        /// exception they throw, and then releases the waiting conversion. MailToMSGConverter
        /// subscribes to this event and passes it on to its own listeners.
        /// </summary>
        private void raiseEvent()
        {
            try
            {
                // With no subscriber nothing is invoked and the event is set at once, so the
                // conversion retries straight away.
                if (this.eDriveFullInfo != null)
                    this.eDriveFullInfo();
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->raiseEvent :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
            finally
            {
                // The examiner's drive-full handler returns once it has resumed, so the waiting
                // conversion goes on from here.
                m_objAutoReset.Set();
            }
        }

        /// <summary>
        ///Removes invalid charachers from file name
        /// </summary>
        /// <param name="filename">file name</param>
        /// <returns>returns valid filename(without invalid charachers)</returns>
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            string newfilename = filename;
            try
            {
                // Uses the file-name character set, which includes separators such as '\' and ':',
                // so the input must be a bare name and not a path; "a:b?c" becomes "a_b_c". A null
                // input makes Replace throw, and the catch returns null.
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

                for (int i = 0; i < invalidFileNameChars.Length; i++)
                {
                    char invalidChar = invalidFileNameChars[i];
                    newfilename = newfilename.Replace(invalidChar, '_');
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFileName :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return newfilename;
        }


        /// <summary>
        /// Checks whether the path is longer than 254 characters
        /// </summary>
        /// <param name="DestinationFilePath">destination path</param>
        /// <returns>returns true if the path is too long</returns>
        internal bool IsLongFilePath(string DestinationFilePath)
        {
            // A path longer than 254 characters counts as long, so 255 returns true. Null or empty
            // paths count as not long.
            bool longpath = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath))
                {
                    if (DestinationFilePath.Length > 254)
                    {
                        longpath = true;
                    }
                }


            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->IsLongFilePath :: ", e);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return longpath;
        }


        /// <summary>
        /// Gets file name based on file location
        /// </summary>
        /// <param name="FilePath">file path</param>
        /// <returns>file name that does not yet exist in the folder</returns>
        internal string GetNewFileName(string FilePath)
        {
            // Returns only the name with its extension, not the folder. For example,
            // "D:\out\a.msg" gives "a(2).msg" when "a.msg" and "a(1).msg" already exist. A path
            // with no backslash makes the first Substring throw, and null is returned.
            string fileName = null;
            int count = 0;
            string folderpath = null;
            try
            {
                folderpath = FilePath.Substring(0, FilePath.LastIndexOf('\\'));
                folderpath = folderpath.TrimEnd('\\');
                string samplefileName = Path.GetFileNameWithoutExtension(FilePath);
                string FileExtension = Path.GetExtension(FilePath);
                if (!string.IsNullOrEmpty(FileExtension))
                {
                    // Makes sure a non-empty extension begins with a dot. An empty extension stays
                    // empty, giving names such as "a(1)".
                    if (!FileExtension.Contains("."))
                    {
                        FileExtension = "." + FileExtension;
                    }
                }
                string verifyFileName = samplefileName;
                fileName = samplefileName;
                // The check is a single pass over the file system, so a file created by another
                // writer between this check and the write is not detected.
                while (File.Exists(folderpath.TrimEnd('\\') + "\\" + verifyFileName + FileExtension))
                {
                    count = count + 1;
                    verifyFileName = samplefileName + "(" + count + ")";
                }
                fileName = verifyFileName + FileExtension;
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->GetNewFileName :: ", e);
                MessageClass.ObjLogger.Error("StackTrace :: ", e);
            }
            return fileName;
        }



        /// <summary>
        ///Method to create the folder, method return destination path of the folder in which the eml file is to be stored.
        /// </summary>
        /// <param name="PathToCreateFolderIn">parent folder</param>
        /// <param name="FolderName">name of the folder</param>
        /// <param name="FolderCreated">true if the folder exists afterwards</param>
        /// <returns>destination path of the folder in which the eml file is to be stored</returns>
        internal string CreateFolder(string PathToCreateFolderIn, string FolderName, out Boolean FolderCreated)
        {
            string strDestinationPath = null;
            FolderCreated = false;
            try
            {
                // FolderCreated is true both when the folder was made and when it already existed.
                // It stays false, with a null path, only when an exception is caught.
                string strFolderPath = Path.Combine(PathToCreateFolderIn, FolderName);
                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
                    strDestinationPath = strFolderPath;
                    FolderCreated = true;
                }
                else
                {
                    strDestinationPath = strFolderPath;
                    FolderCreated = true;
                }
            }

            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFolder :: ", e);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
            finally
            {
                PathToCreateFolderIn = null;
                FolderName = null;
            }
            return strDestinationPath;
        }


        /// <summary>
        /// Get the location of the application
        /// </summary>
        /// <returns>Application path</returns>
        internal string getApplicationPath()
        {
            string METHOD_NAME = "getApplicationPath";
            try
            {
                // Returns the folder that holds the executing assembly's file.
                return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->getApplicationPath :: " + e.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
            }
            // Reached only after an exception; the text in METHOD_NAME is returned instead of a
            // folder path.
            return METHOD_NAME;

        } //End of getApplicationPath() function


        /// <summary>
        /// Deletes the file
        /// </summary>
        /// <param name="FilePath">File path</param>
        /// <returns>True on success else false.</returns>
        internal bool DeleteFile(string FilePath)
        {
            // Returns true when the file was deleted, when it did not exist, or when the path was
            // null or empty. It returns false only when File.Delete threw, for example for a file
            // in use or marked read-only.
            bool FileDeleted = false;
            try
            {
                if (!String.IsNullOrEmpty(FilePath))
                {
                    if (File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                        FileDeleted = true;
                    }
                    else
                        FileDeleted = true;

                }
                else
                    FileDeleted = true;
            }

            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->DeleteFile :: ", e);
                MessageClass.ObjLogger.Error("StackTrace ::" + e.StackTrace);
            }
            finally
            {
                FilePath = null;
            }
            return FileDeleted;
        }
        #endregion

        /// <summary>
        /// Raised from raiseEvent on a worker thread when a conversion hits an IOException with
        /// less than 10 MB free. Handlers run off the converting thread, and that conversion
        /// resumes only after they have all returned.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;
    }

}
