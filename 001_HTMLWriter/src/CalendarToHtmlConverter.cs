/*
 * Turns one calendar appointment into a standalone HTML file. The constructor loads property
 * settings from an XML file into a dictionary, and those settings pick which appointment
 * properties become table rows. SaveCalendar runs a fixed chain: check the inputs, clean the file
 * name, build the destination path, build the HTML, then save it. The shared Methods helper does
 * each step, and it also raises a storage-full notification that this class passes on to its own
 * subscribers. Errors are logged, never thrown; callers see only a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.IO;

using log4net;
using HtmlWriter;

namespace HTMLWriter
{
    internal class CalendarToHtmlConverter
    {
        #region Constructor
        public const string CLASS_NAME = "CalendarToHtmlConverter";

        /// <summary>
        /// Shared helper behind every step of a conversion. If the constructor fails before this is
        /// assigned, it stays null, and any later conversion throws inside its try block and
        /// returns false.
        /// </summary>
        private Methods objMethods;
        /// <summary>
        /// Property settings loaded from the calendar XML file. Only entries whose ShowInHtml flag
        /// is set become rows, in the order the dictionary enumerates them. The whole dictionary is
        /// also handed to the recurrence writer.
        /// </summary>
        private Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarToHtmlConverter()
        {
            objMethods = null;
            m_dictPropertyDetails = null;
            try
            {
                // With no arguments this reads log4net settings from the application configuration
                // file, and it runs again each time a converter is constructed.
                log4net.Config.XmlConfigurator.Configure();
                #region get xml defined properties detail
                objMethods = new Methods();

                // Assigning an Event
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);

                m_dictPropertyDetails = new Dictionary<string, Methods.PropertyDetails>();
                // The path is the application path followed by \XML\ and the calendar properties
                // file name; whatever the helper returns replaces the empty dictionary created
                // just above.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + MessageClass.CalendarPropertiesXmlFileName);
                #endregion
            }
            catch (Exception ex)
            {
                // A failure here still leaves a usable object with null or partly set fields;
                // later calls then log their own errors rather than throw.
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->CalendarToHtmlConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        #endregion Constructor

        #region DriveStorageFullInfo

        /// <summary>
        /// Callers subscribe here to hear about the helper's storage-full notification, since the
        /// helper itself stays private.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;

        void objMethods_eDriveFullInfo()
        {
            try
            {
                // Invoking an event with no subscribers would throw, so it is raised only when
                // there is at least one handler. An exception thrown by a handler is logged and
                // goes no further.
                if (eDriveFullInfo != null)
                {
                    // An interrupt happend, raise the event
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Public entry point that never throws. It returns true only when the file was written,
        /// and SavedFilePath stays null unless the save step sets it.
        /// </summary>
        internal bool SaveCalendar(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            SavedFilePath = null;

            try
            {
                bRetVal = convertCalendarToHtml(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->SaveCalendar :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                // This clears only the local copy of the reference; the caller's object is
                // untouched.
                ObjParams = null;
            }
            return bRetVal;
        }
        #endregion

        #region private methods
        /// <summary>
        /// This methos will convert the Calendar item into Html format
        /// </summary>
        /// <param name="ObjParams"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        private bool convertCalendarToHtml(CreateParams ObjParams, out string SavedFilePath)
        {
            bool b_RetVal = false;
            string l_DestinationHtmlFilePath = null;
            string l_htmlString = null;
            SavedFilePath = null;

            try
            {
                #region validation of parameters
                // Folder, file name and message item are checked before anything else, so an
                // invalid call returns false without touching the file system.
                bool isValidParam = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                if (!isValidParam)
                {
                    return b_RetVal;
                }
                #endregion

                #region remove invalid chars from filename
                // Invalid characters must be stripped before the next step, because the
                // destination path is built from this cleaned name.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                #endregion

                #region get shortfilepathname if longpath exists
                // TrimEnd stops a doubled separator. For example, folder "C:\Out\" and name
                // "Meeting" give "C:\Out\Meeting.html". The helper may then swap in the short
                // folder when the full path is too long.
                l_DestinationHtmlFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd('\\') + @"\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension);
                #endregion

                #region get html format
                // This cast throws if the generic item is not an appointment; the catch below
                // turns that into a false return.
                l_htmlString = GetPropertiesInHtmlFormat((AppointmentItem)ObjParams.objGenericMsgItem, l_DestinationHtmlFilePath, ObjParams.CssStyleSheetFilePath, ObjParams.TempStorageFolderPath);
                // The builder returns null on any internal failure, so a null or empty result is
                // treated as a failed conversion.
                if (string.IsNullOrEmpty(l_htmlString))
                {
                    MessageClass.ObjLogger.Error("CalendarToHtmlConverter->convertCalendarToHtml :: " + MessageClass.ErrMsg_HtmlFormat_Is_Null);
                    return b_RetVal;
                }
                #endregion

                #region save to html file
                b_RetVal = objMethods.SaveToHtml(l_htmlString, l_DestinationHtmlFilePath, out SavedFilePath);
                #endregion
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->convertCalendarToHtml :: ", exp);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
            finally 
            {
                // This finally block also runs on the early returns above, so the locals are
                // cleared on every path out.
                ObjParams = null;
                l_DestinationHtmlFilePath = null;
                l_htmlString = null;
            }

            return b_RetVal;
        }

        /// <summary>
        /// In this function we will get all the properties and their corresponding values with the help of xml file.
        /// those properties which are true for "showinhtml" attribute in xml file will be converted into html, 
        /// using method "AppendPropertyNameAndValueInHtmlFormat"
        /// </summary>
        /// <param name="objAppointItem"></param>
        /// <param name="DestinationHtmlFilePath"></param>
        /// <param name="CSSFilePath"></param>
        /// <param name="TempStoragPath"></param>
        /// <returns></returns>
        private string GetPropertiesInHtmlFormat(AppointmentItem objAppointItem, string DestinationHtmlFilePath, string CSSFilePath, string TempStoragPath)
        {
            StringBuilder sb = new StringBuilder();
            StringReader sr = null;
            StringWriter sw = null;
            try
            {
                #region header details
                // The helper writes the opening markup and stylesheet reference into the same
                // builder that the rows are appended to.
                objMethods.AddHtmlHeaderDetails(CSSFilePath, ref sb);
                // The subject is HTML-encoded so its characters show as text; for example "A<B"
                // becomes "A&lt;B".
                sb.Append("<h1 align=center>" + System.Net.WebUtility.HtmlEncode(objAppointItem.Subject) + "</h1>");
                sb.Append("<table border=1 align=center>");
                #endregion

                #region property names and values
                // With no loaded settings, the page keeps only its header, title and footer, with
                // no property rows.
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count>0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> kv in m_dictPropertyDetails)
                    {
                        // Entries whose ShowInHtml flag is false are skipped without being
                        // evaluated.
                        if (!kv.Value.ShowInHtml)
                            continue;

                        AppendPropertyNameAndValueInHtmlFormat(objAppointItem, kv.Value, ref sb, DestinationHtmlFilePath, TempStoragPath);
                    }//end of foreach
                }
                #endregion

                #region footer details
                objMethods.AddHtmlFooterDetails(ref sb);
                #endregion

                #region stringbuilder to string
                // The finished markup is reread line by line so that line breaks in the text show
                // up in a browser.
                sr = new StringReader(sb.ToString());
                sw = new StringWriter();

                //since the html file is not displaying the cariage returns which are present in string format, 
                //we are appending <br> after each line.
                while (sr.Peek() > -1)
                {
                    string sLine = sr.ReadLine();
                    // Every line gets a break tag, markup lines included; for example "a\r\nb"
                    // becomes "a<br>b<br>".
                    sw.Write(sLine + "<br>");
                }

                // The finally block still closes the reader and writer after this value has been
                // taken.
                return sw.GetStringBuilder().ToString();
                #endregion
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->GetPropertiesInHtmlFormat :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                sb = null;
                objAppointItem = null;
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }

            }
            // Reached only after an exception; the caller treats null as failure.
            return null;
        }


        /// <summary>
        /// In this function we will check the Name of property and call the corresponding function,
        /// For ex: if the name of property is "Importance" then call the function which will append
        /// Importance with corresponding value
        /// </summary>
        /// <param name="objAppointmentItem"></param>
        /// <param name="objPropDetails"></param>
        /// <param name="sb"></param>
        /// <param name="DestinationHtmlFilePath"></param>
        /// <param name="TempStoragePath"></param>
        private void AppendPropertyNameAndValueInHtmlFormat(AppointmentItem objAppointmentItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb, string DestinationHtmlFilePath, string TempStoragePath)
        {
            string strValue = null;
            bool bAppendFlag = false;
            object objValue = null;

            try
            {
                // The XML name is lowercased so it can match the lowercase constants in
                // MessageClass.PropertyNames whatever its case in the file; "BusyStatus" and
                // "busystatus" both match.
                switch (objPropDetails.Name.ToLower())
                {
                    case MessageClass.PropertyNames.AppointmentType:
                        // Enum-like values go through helper formatters so that a readable string
                        // is shown rather than the raw value.
                        strValue = objMethods.GetAppointmentString(objAppointmentItem.AppoinmentType);
                        bAppendFlag = true;
                        break;
                    case MessageClass.PropertyNames.Attachments:
                        bAppendFlag = false;
                        // Attachment links are written straight into the builder, so the shared
                        // row-append step below is turned off for this case.
                        objMethods.AppendHyperLink(objPropDetails.DisplayName, objAppointmentItem.Attachments, ref sb, DestinationHtmlFilePath, TempStoragePath);
                        break;
                    case MessageClass.PropertyNames.BusyStatus:
                        strValue = objMethods.GetBusyString(objAppointmentItem.BusyStatus);
                        bAppendFlag = true;
                        break;
                    case MessageClass.PropertyNames.Importance:
                        strValue = objMethods.GetImportanceString(objAppointmentItem.Importance);
                        bAppendFlag = true;
                        break;
                    case MessageClass.PropertyNames.IPMCLASS:
                        strValue = objMethods.GetIPMClassString(objAppointmentItem.IPMClass);
                        bAppendFlag = true;
                        break;
                    case MessageClass.PropertyNames.RecurrenceType:
                        strValue = objMethods.GetRecurrenceTypeString(objAppointmentItem.RecurrenceType);
                        bAppendFlag = true;
                        break;
                    case MessageClass.PropertyNames.RecurrenceObject:
                        bAppendFlag = false;
                        // Recurrence details may span several rows, and their labels come from the
                        // same settings dictionary.
                        objMethods.AppendRecurrenceProperties(objAppointmentItem.RecurrenceObject, ref sb, m_dictPropertyDetails);
                        break;
                    case MessageClass.PropertyNames.RTFScript:
                        // This case shows the raw RTF text unconverted, while the next case
                        // renders it.
                        bAppendFlag = true;
                        strValue = objAppointmentItem.RTFBody;
                        break;
                    case MessageClass.PropertyNames.RTFBody:
                        bAppendFlag = true;
                        strValue = objMethods.ConvertRtfToHtml(objAppointmentItem.RTFBody);
                        if (string.IsNullOrEmpty(strValue))
                        {
                            // Falls back to plain text when RTF-to-HTML conversion gives nothing,
                            // so the row still shows the body.
                            strValue = objMethods.GetPlainTextFromRtfScript(objAppointmentItem.RTFBody);
                        }

                        break;
                    default:
                        bAppendFlag = false;
                        // Any other property is looked up by its original-case XML name, and a row
                        // is written only when a non-null value comes back.
                        objValue = objMethods.GetFieldValue(objAppointmentItem, objPropDetails.Name);
                        if (objValue != null)
                        {
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objValue, ref sb);
                        }
                        break;
                };

                // A single append point for every case that only set strValue; a null or empty
                // value still produces a row.
                if (bAppendFlag)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strValue, ref sb);
                }
            }
            catch (Exception exp)
            {
                // A failure skips only this property's row; the caller's loop goes on with the
                // next property.
                MessageClass.ObjLogger.Error("CalendarToHtmlConverter->AppendPropertyNameAndValueInHtmlFormat :: ", exp);
            }
            finally
            {
                objAppointmentItem = null;
                objPropDetails = null;
            }
        }
        #endregion
    }//end of class CalendarToHtmlConverter
}//end of namespace HTMLWriter
