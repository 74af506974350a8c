/*
 * Holds settings that the writer classes share: item-type name strings, error message texts, the
 * output extension, the folder name used for over-long paths, one logger, and a helper that
 * shortens file names to fit a length limit. Every member is static. A value such as IssueFilePath
 * that one caller sets is therefore seen by all the others.
 */
using System;
using log4net;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MSGWriter
{
    internal class MessageClass
    {
        #region Constants & Variables

        internal static class IPMClassConstants
        {
            public const string Calendar = "torteza.sysmessagingitems.appointmentitem";
            public const string Contact = "torteza.sysmessagingitems.contactitem";
            public const string Task = "torteza.sysmessagingitems.taskitem";
            public const string Journal = "torteza.sysmessagingitems.journalitem";
            public const string StickyNote = "torteza.sysmessagingitems.noteitem";
            public const string Mail = "torteza.sysmessagingitems.mail";
        }

        internal const string ErrMsg_MailToMSGConverterObject_Is_Null = "Mail to msg object is null.";

        internal static string RegKey = "YOUR-MAILBEE-LICENSE-KEY";
        /// <summary>
        /// Stays null until Methods.GetValidPathName handles a path longer than 255 characters.
        /// That method then stores the issue-folder path here and later compares against it to tell
        /// whether a file was moved there.
        /// </summary>
        internal static string IssueFilePath = null;
        /// <summary>
        /// Name of the sub-folder added to a destination root to hold files whose full path would
        /// be too long.
        /// </summary>
        internal static string IssueFileFolderName = "CDTPL";
        internal static string FileExtension = ".msg";
        /// <summary>
        /// One logger that every class in this namespace uses for its error output.
        /// </summary>
        internal static ILog ObjLogger = LogManager.GetLogger("");
        internal static string ErrMsg_FolderPath_Is_Null = "Folder path is null.";
        internal static string ErrMsg_FolderCreation_Failed = "Error while creating folder";
        internal static string ErrMsg_Invalid_GenericItem = "Invalid generic Item.";
        internal static string ErrMsg_FoderObject_Is_Null = "Folder object is null.";
        internal static string ErrMsg_DestinationFolderPath_Is_Null = "DestinationFolderPath is null.";
        internal static string ErrMsg_DestFileName_Is_Null = "DestinationFileName is null.";
        internal static string ErrMsg_GenericItemObj_Is_Null = "Generic item object is null.";
        #endregion

        /// <summary>
        /// Joins folder and file name; above 255 characters it shortens only the file name so the
        /// path keeps at most 250 characters before the file's extension, leaving the folder whole.
        /// </summary>
        public static string CompressFileNameLength(string p_strFilePath, string p_strFileName)
        {
            string strFilePath = null;
            string strFileExt = null;
            try
            {
                // Example: a 300-character path in a short folder becomes 250 characters plus
                // ".msg", 254 in all.
                strFilePath = p_strFilePath + "\\" + p_strFileName;
                if (strFilePath.Length > 255)
                {
                    // If the name has no dot, LastIndexOf gives -1 and Substring throws. The catch
                    // then returns the joined path unshortened.
                    strFileExt = p_strFileName.Substring(p_strFileName.LastIndexOf("."));
                    // Only the file name is cut; the folder stays whole.
                    int iNameLength = Math.Max(250 - p_strFilePath.Length - 1, 1);
                    string strName = p_strFileName.Substring(0, p_strFileName.LastIndexOf("."));
                    // A name that already fits is kept whole. A folder that is itself near or over
                    // the limit can still give a result longer than 255, because only the name is
                    // ever cut.
                    if (strName.Length > iNameLength)
                        strName = strName.Substring(0, iNameLength);
                    strFilePath = p_strFilePath + "\\" + strName + strFileExt;
                }
            }
            catch (Exception ex)
            {
                ObjLogger.Error("MessageClass-> CompressFileNameLength():: Message: " + ex.Message);
                ObjLogger.Error("MessageClass-> CompressFileNameLength():: StackTrace: " + ex.StackTrace);
            }
            return strFilePath;
        }
    }
}
