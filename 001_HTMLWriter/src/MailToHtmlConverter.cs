/*
 * Converts a mail item described by a CreateParams into an HTML file, leaving the rendering to a
 * shared Methods instance. SaveMail wraps convertMailToHtml. That method validates the parameters,
 * settles the output file name, writes the name back into the parameters and passes the item's EML
 * file path to Methods.convertToHtml. Drive-full notifications from Methods are re-raised through
 * this class's eDriveFullInfo event.
 */
using System;
using System.Collections.Generic;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;

namespace HtmlWriter
{
    class MailToHtmlConverter
    {
        public const string CLASS_NAME = "MailToHtmlConverter";
        /// <summary>
        /// Built once in the constructor. If construction fails before this is set, each conversion
        /// throws inside its try block, is logged and returns false.
        /// </summary>
        private Methods objMethods = null;

        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;

        public MailToHtmlConverter()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToHtmlConverter->MailToHtmlConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// The null check covers having no subscribers. An exception thrown by a subscriber is
        /// logged here instead of reaching Methods.
        /// </summary>
        private void objMethods_eDriveFullInfo()
        {
            try
            {
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToHtmlConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// SavedFilePath stays null unless convertToHtml assigns it. Setting ObjParams to null
        /// clears only this local copy of the reference.
        /// </summary>
        internal bool SaveMail(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            SavedFilePath = null;
            try
            {
                bRetVal = convertMailToHtml(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToHtmlConverter->SaveMail :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
            }
            return bRetVal;
        }
        private bool convertMailToHtml(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            string OutputFileNamePath = null;
            SavedFilePath = null;
            try
            {
                bool bIsValid = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                if (!bIsValid)
                {
                    return bRetVal;
                }

                // The path is the folder, with trailing backslashes trimmed, then a backslash, the
                // name and the extension. For example, folder C:\Out\ and name Report give
                // C:\Out\Report followed by MessageClass.FileExtension. Only the path that
                // GetValidPathName returns is used afterwards.
                OutputFileNamePath = objMethods.GetValidPathName(ObjParams.DestinationFolderPath, ObjParams.DestinationFolderPath.TrimEnd('\\') + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, ObjParams.ShortFolderPath);
                // The name taken from the chosen path replaces the requested one in ObjParams.
                // convertToHtml receives the same object, so it sees the new name, and so does the
                // caller.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.GetFileNameWithoutExtension(OutputFileNamePath);

                bRetVal = objMethods.convertToHtml(((Mail)ObjParams.objGenericMsgItem).m_strEMLFilePath, ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToHtmlConverter->convertMailToHtml :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                OutputFileNamePath = null;
            }
            return bRetVal;
        }
    }
}
