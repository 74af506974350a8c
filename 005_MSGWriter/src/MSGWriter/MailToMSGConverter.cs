using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using System.Diagnostics;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
namespace MSGWriter
{
    /// <summary>
    /// Wraps Methods for one export: validates the request, builds the target path, converts the
    /// saved mail to a message file and passes on the drive-full notice.
    /// </summary>
    class MailToMSGConverter
    {
        #region Constants & Delegates
        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;

        public const string CLASS_NAME = "MailToMSGConverter";
        #endregion

        private  readonly Methods  objMethods;
       

        #region Constructor

        /// <summary>
        /// Every failure here is only logged, so objMethods can stay null and each later SaveMail
        /// call then fails inside its own catch and returns false.
        /// </summary>
        public MailToMSGConverter()
        {

            objMethods = null;
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                // Subscribe before any conversion runs, so a drive-full notice from Methods always
                // reaches this class's own listeners.
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // The licence key is set once on the static MsgConvert type and applies to every
                // converter made afterwards.
                MailBee.Outlook.MsgConvert.LicenseKey = MessageClass.RegKey;
            }
            catch (Exception e)
            {

                MessageClass.ObjLogger.Error("MailToMSGConverter->MailToMSGConverter :: ", e);
                MessageClass.ObjLogger.Error(" StackTrace:: " + e.StackTrace);
            }

        }

        /// <summary>
        /// Relays the drive-full notice, which arrives on the worker thread Methods starts, not on
        /// the UI thread.
        /// </summary>
        void objMethods_eDriveFullInfo()
        {
            try
            {
                // With no listener nothing is raised.
                if (eDriveFullInfo != null)
                    eDriveFullInfo();
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("MailToMSGConverter->objMethods_eDriveFullInfo :: ", e);
                MessageClass.ObjLogger.Error(" StackTrace:: " + e.StackTrace);
            }
        }

        #endregion


        #region Save

        #region Save email
        /// <summary>
        /// Save the mail 
        /// </summary>
        /// <param name="ObjParams">Create param class</param>
        /// <param name="SavedFilePath">path of the saved msg file</param>
        /// <returns>True if the mail was saved</returns>

        internal bool SaveMail(CreateParams ObjParams, out string SavedFilePath)
        {
            // Returns false and a null path on any failure, and never throws to the caller.
            bool IsSaved = false;
            SavedFilePath = null;
            try
            {
                IsSaved = convertMailToMSG(ObjParams, out SavedFilePath);
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("MailToMSGConverter->SaveMail :: ", e);
                MessageClass.ObjLogger.Error(" StackTrace:: " + e.StackTrace);
            }
            finally
            {
                ObjParams = null;
            }
            return IsSaved;
        }
        #endregion
        #endregion

        #region Common Methods

        /// <summary>
        /// This method converts the mail to msg and saves it in the destination folder
        /// </summary>
        /// <param name="ObjParams">destination folder, file name and mail object</param>
        /// <param name="SavedFilePath">path of the saved msg file</param>
        /// <returns>True if the mail was converted</returns>
        private bool convertMailToMSG(CreateParams ObjParams, out string SavedFilePath)
        {
            bool RetVal = false;
            string DestFileName = null;
            SavedFilePath = null;
            try
            {
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem))
                    return RetVal;
                // The file name is the given name plus ".msg", joined to the folder with a single
                // backslash, then shortened when the whole path is over 242 characters.
                DestFileName = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd('\\') + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension);
                // ConvertEmlToMSG writes to a numbered name such as "a(1).msg" when "a.msg" already
                // exists, so that name is taken here and is the path reported.
                DestFileName = DestFileName.Substring(0, DestFileName.LastIndexOf("\\") + 1) + objMethods.GetNewFileName(DestFileName);
                // The cast assumes the item is a Mail; any other item type throws here and is only
                // logged.
                RetVal = objMethods.ConvertEmlToMSG((((Mail)ObjParams.objGenericMsgItem).m_strEMLFilePath), DestFileName);
                if (RetVal)
                    SavedFilePath = DestFileName;
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("MailToMSGConverter->convertMailToMSG :: ", e);
                MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
            }
            finally
            {
                ObjParams = null;
                DestFileName = null;
            }
            return RetVal;

        }


        #endregion

    }
}
