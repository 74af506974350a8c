/*
 * Keeps fixed texts and settings for sending a license request by mail: sender, recipient lists
 * for testing and release, SMTP host, port and password, subject, body and messages shown to the
 * user, plus an activation flag. These are public static fields that are neither const nor
 * readonly, so any code can change them at run time and every reader sees the new value. A small
 * internal class also bundles an item, a WorkerCounter, a flag and a folder ID into one object.
 */
using System;

namespace MailExaminer.Classes
{
    public class MessageClassLic
    {
        public static string m_strErrorMessgae = "Please enter all information.";
        public static String FromAddress = "license@vendor.example";
        /// <summary>
        /// Several recipients are kept in one comma-separated string rather than a list.
        /// </summary>
        public static string ToAddress_Testing = "tester.one@vendor.example,tester.two@vendor.example";
        public static string CCAddress_Testing = "tester.three@vendor.example";
        public static string ToAddress_Release = "support@vendor.example";
        public static string CCAddress_Release = "support@vendor.example";
        public static String Password = "<SMTP_PASSWORD>";
        public static String SmtpHostName = "mail.vendor.example";
        /// <summary>
        /// Port 25 is the standard SMTP port.
        /// </summary>
        public static int SmtpPort = 25;
        public static string BodyMessage = "Please send the full version license file.Following are details of purchase Order ID and Purchase Email ID.\n";
        public static string Subject = "Required License File For Full Version...";
        public static string MailSendSuccessMsg = "Request for full version License has been sent successfully. We will send you the license shortly after verification.";
        public static string FailingMessage = "Unable to send demo license file.Please send the all above details along with demo license file which is present in application startup path extention with .Lic to support@vendor.example";
        public static string ErrorMsg = "Please enter all details!!! ";
        public static string HeaderCaption = "PrinoVex License Generator";
        public static string RegisterSuccessMsg = "License Register Successfully!!! ";
        public static string ErrorForSelectLicenseFile = "Please select the license file first";
        public static string Cancel_Prev = "Are you sure to cancel the current activity and close the application,Click Yes to close else No to continue.";
        public static bool ActivalteLic = false;
        public static string CompanyName = "PrinoVex";        
    }

    /// <summary>
    /// Class to keep the track of parameters passed for BackgroundWorker DoWork
    /// </summary>
    class BLDequeParam
    {
        internal object objItem;
        internal WorkerCounter objWorkerCounter;
        internal bool blDecrementWorkerCounter;
        internal string FolderID;

        /// <summary>
        /// FolderID is not set here, so it starts as null.
        /// </summary>
        internal BLDequeParam()
        {
            objItem = null;
            objWorkerCounter = null;
            blDecrementWorkerCounter = false;
        }
    }
}
