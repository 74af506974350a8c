/*
 * Turns a journal message item into an HTML file on disk. The constructor loads a dictionary of
 * property settings from an XML file under the application folder and forwards the helper's
 * drive-full event through this class's own event. SaveJournal hands off to convertJournalToHTML,
 * which validates the parameters, cleans the file name, builds the target path, renders the HTML
 * and saves it through the helper. Rendering walks the property dictionary and passes each
 * property marked for display to AppendPropertyNameAndValueInHtmlFormat, which adds that
 * property's part of the table. Every method catches and logs its own exceptions, and conversion
 * failures come back as false or null instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using log4net;
using log4net.Config;
using HtmlWriter;

namespace HTMLWriter
{
    internal class JournalToHtmlConverter
    {
        /// <summary>
        /// Prefix for log messages in the conversion methods; the constructor, event handler and
        /// SaveJournal write their own literal prefix instead.
        /// </summary>
        public const string CLASS_NAME = "TaskToHtmlConverter";

        public delegate void ExportDriveFullInfo();

        /// <summary>
        /// Raised when the helper raises its drive-full event, so callers can subscribe here
        /// without touching the helper.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;

        /// <summary>
        /// Helper that does validation, path handling, HTML building and saving; it stays null if
        /// the constructor fails before creating it.
        /// </summary>
        HtmlWriter.Methods objMethods;
        /// <summary>
        /// Property settings from the XML file; table rows are added in the dictionary's
        /// enumeration order.
        /// </summary>
        Dictionary<string, HtmlWriter.Methods.PropertyDetails> m_dictPropertyDetails;

        public JournalToHtmlConverter()
        {
            objMethods = null;
            m_dictPropertyDetails = null;
            try
            {
                // Loads the log4net settings from the application configuration before anything is
                // logged.
                XmlConfigurator.Configure();
                objMethods = new HtmlWriter.Methods();
                objMethods.eDriveFullInfo += new HtmlWriter.Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // If loading the XML file on the next line throws, this empty dictionary remains,
                // and the output then has a title but no property rows.
                m_dictPropertyDetails = new Dictionary<string, HtmlWriter.Methods.PropertyDetails>();
                // Path is the application path, then "\XML\", then the configured journal
                // properties file name.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + HtmlWriter.MessageClass.JournalPropertiesXmlFileName);
            }
            catch (Exception exp)
            {
                // Construction never throws; with a null helper, later conversions hit a
                // NullReferenceException that convertJournalToHTML catches, so they return false.
                HtmlWriter.MessageClass.ObjLogger.Error("TaskToHtmlConverter->JournalToHtmlConverter :: ", exp);
                HtmlWriter.MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }
        }

        void objMethods_eDriveFullInfo()
        {
            try
            {
                // With no subscribers the event is null, and the notice is dropped.
                if (eDriveFullInfo != null)
                    eDriveFullInfo();
            }
            catch (Exception exp)
            {

                HtmlWriter.MessageClass.ObjLogger.Error("TaskToHtmlConverter->objMethods_eDriveFullInfo :: ", exp);
                HtmlWriter.MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }

        }

        /// <summary>
        /// Returns true only when the helper's save succeeds; SavedFilePath stays null when the
        /// work stops before the save.
        /// </summary>
        internal bool SaveJournal(CreateParams ObjParams, out string SavedFilePath)
        {
            bool retVal = false;
            SavedFilePath = null;
            try
            {                
                retVal = convertJournalToHTML(ObjParams, out SavedFilePath);
            }
            catch (Exception exp)
            {
                HtmlWriter.MessageClass.ObjLogger.Error("TaskToHtmlConverter->SaveJournal :: ", exp);
                HtmlWriter.MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }
            finally
            {
                // Only clears the local copy of the reference; the caller's object is not
                // affected.
                ObjParams = null;
            }
            return retVal;
        }

        private bool convertJournalToHTML(TORTEZA.Writer.CreateParams ObjParams, out string SavedFilePath)
        {
            bool retVal = false;
            string HTMLFormatJournal = null;
            string FilePath = null;
            SavedFilePath = null;
            try
            {
                // An invalid folder, name or item ends the call with false, and no file is
                // written.
                bool isValid = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                if (!isValid)
                    return retVal;

                // The cleaned name is written back into the caller's params object, so the caller
                // sees it too. The full path is the folder without trailing backslashes plus "\",
                // the name and the extension, so "C:\Out\\" with name "Log" becomes "C:\Out\Log"
                // plus the extension. The helper also gets the short folder path and returns the
                // path used both for link targets and for the save.
                ObjParams.DestinationFileNameWithoutExtension =
                            objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                //To handle the 256 charcteres path issue
                FilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath,  //This contains the short path (c:\users\test~1\) 
                                                                     
                                                                        ObjParams.DestinationFolderPath.TrimEnd('\\')+ "\\" +
                                                                       (ObjParams.DestinationFileNameWithoutExtension) +
                                                                        HtmlWriter.MessageClass.FileExtension);
                
                // The item is cast through object to JournalItem; any other item type throws
                // InvalidCastException, which the catch below turns into false.
                HTMLFormatJournal = GetPropertiesInHtmlFormat((JournalItem)(object)ObjParams.objGenericMsgItem,
                                                          FilePath,
                                                          ObjParams.CssStyleSheetFilePath,
                                                          ObjParams.TempStorageFolderPath);
                // Null comes back when rendering hit an exception.
                if (string.IsNullOrEmpty(HTMLFormatJournal))
                {
                    HtmlWriter.MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "convertJournalToHTML :: " + HtmlWriter.MessageClass.ErrMsg_HtmlFormat_Is_Null);
                    return retVal;
                }

                //To handle the 256 charcteres path issue
                retVal = objMethods.SaveToHtml(HTMLFormatJournal, FilePath, out SavedFilePath);
            }
            catch (Exception exp)
            {
                HtmlWriter.MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "convertJournalToHTML :: ", exp);
                HtmlWriter.MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
            finally
            {
                // Clears local references only; the HTML string is already passed to the save.
                ObjParams = null;
                HTMLFormatJournal = null;
                FilePath = null;
            }
            return retVal;
        }

        /// <summary>
        /// Builds the page as header, encoded subject title, table, property rows and footer, then
        /// adds "&lt;br&gt;" after each line. For example "a\r\nb" becomes
        /// "a&lt;br&gt;b&lt;br&gt;". Returns null if any step throws.
        /// </summary>
        private string GetPropertiesInHtmlFormat(JournalItem objJournalItem, string DestinationHtmlFilePath
                                                , string CSSFilePath, string TempStoragePath)
        {
            StringBuilder HTMLBuilder = new StringBuilder();
            System.IO.StringReader sr = null;
            System.IO.StringWriter sw = null;
            try
            {
                //*****  Add header details which cotains CSS properties******
                objMethods.AddHtmlHeaderDetails(CSSFilePath,ref HTMLBuilder);

				//Adding the Title in the html file
                HTMLBuilder.Append("<h1 align=center>" + System.Net.WebUtility.HtmlEncode(objJournalItem.Subject) + "</h1>");

                HTMLBuilder.Append("<table border=1 align=center>");

                //*****  Iterate through each property from property xml file and append the property & value ******
                if (m_dictPropertyDetails!=null && m_dictPropertyDetails.Count > 0)
                { 
                    // Properties with ShowInHtml false add nothing.
                    foreach (KeyValuePair<string, HtmlWriter.Methods.PropertyDetails> PropDetails in m_dictPropertyDetails)
                    {
                        if (PropDetails.Value.ShowInHtml)
                        {
                            AppendPropertyNameAndValueInHtmlFormat(objJournalItem, PropDetails.Value,
                                                                    ref HTMLBuilder
                                                                      , DestinationHtmlFilePath
                                                                      , TempStoragePath);
                        }
                    }
                }

                objMethods.AddHtmlFooterDetails(ref HTMLBuilder);

                // Re-reading line by line removes the line breaks and puts a "<br>" after every
                // line, the last one included.
                sr = new StringReader(HTMLBuilder.ToString());
                sw = new StringWriter();

                //Reading Line By Line
                while (sr.Peek() > -1)
                {
                    String line = sr.ReadLine();
                    sw.Write(line + "<br>");
                }

                // The string is built before the finally block closes the reader and writer.
                return sw.GetStringBuilder().ToString();

            }
            catch (Exception exp)
            {
                HtmlWriter.MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "GetPropertiesInHtmlFormat :: ", exp);
                HtmlWriter.MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                HTMLBuilder = null;
                objJournalItem = null;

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
            // Reached only after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Adds one property's HTML to sb. Attachments, custom properties and the default case
        /// write to sb directly. The other cases only set PropertyValue and raise ConvertRTfBody,
        /// and the shared append after the switch writes them.
        /// </summary>
        private void AppendPropertyNameAndValueInHtmlFormat(JournalItem objJournalItem, HtmlWriter.Methods.PropertyDetails objPropDetails
                                                           , ref StringBuilder sb
                                                           , string DestinationHtmlFilePath
                                                           , string TempStoragePath)
        {
            string PropertyValue = null;
            bool ConvertRTfBody = false;
            object FieldValue = null;
            try
            {
                // Lower-casing makes names from the XML match case-insensitively; a null name
                // throws, is logged, and that property is skipped.
                switch (objPropDetails.Name.ToLower())
                {
                    case "attachments":
                        ConvertRTfBody = false;
                        // Attachment links use the destination HTML path and the temporary storage
                        // folder.
                        objMethods.AppendHyperLink(objPropDetails.DisplayName
                                                    , ((GenericMessageItem)objJournalItem).Attachments
                                                    , ref sb
                                                    , DestinationHtmlFilePath
                                                    , TempStoragePath);
                        break;
                    case "importance":
                        ConvertRTfBody = true;
                        // The helper turns the importance value into display text.
                        PropertyValue = objMethods.GetImportanceString(objJournalItem.Importance);
                        break;
                    case "priority":
                        ConvertRTfBody = true;
                        PropertyValue = objJournalItem.Priority.ToString();
                        break;
                    case "bodyformat":
                        ConvertRTfBody = true;
                        PropertyValue = objJournalItem.BodyFormat.ToString();
                        break;
                    case "logflags":
                        ConvertRTfBody = true;
                        PropertyValue = objJournalItem.LogFlags.ToString();
                        break;
                    case "taskmode":
                        ConvertRTfBody = true;
                        PropertyValue = objJournalItem.TaskMode.ToString();
                        break;
                    //Adding Custom Properties
                    case "m_objcustompropertieshash":
                        ConvertRTfBody = false;
                        objMethods.AppendCustomProperties(((GenericMessageItem)objJournalItem).m_objCustomPropertiesHash, ref sb);
                        break;
                    //This function added to convert rtf to html.       
                    case "rtfbody":
                        ConvertRTfBody = true;
                        // If RTF-to-HTML conversion gives null or empty text, the helper's plain
                        // text from the same RTF is shown instead.
                        PropertyValue = objMethods.ConvertRtfToHtml(objJournalItem.RTFBody);
                        if (string.IsNullOrEmpty(PropertyValue))
                        {
                            //If Rtf to Html converter fails then try to
                            //get the plain text from the rtf script
                            PropertyValue = objMethods.GetPlainTextFromRtfScript(objJournalItem.RTFBody);
                        }
                        break;

                    case "rtfscript":
                        ConvertRTfBody = true;
                        // Shows the raw RTF text as it is, without conversion.
                        PropertyValue = objJournalItem.RTFBody;
                        break;
                    default:
                        ConvertRTfBody = false;
                        // Any other name is looked up on the item by the helper; a null result
                        // adds no row.
                        FieldValue = objMethods.GetFieldValue(objJournalItem, objPropDetails.Name);
                        if (FieldValue != null)
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, FieldValue, ref sb);
                        break;
                }
                // Flagged cases always add a row, even when PropertyValue is null or empty.
                if (ConvertRTfBody == true)
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, PropertyValue, ref sb);
            }
            catch (Exception exp)
            {
                // Output already appended before the failure stays in sb, and the caller's loop
                // goes on with the next property.
                HtmlWriter.MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "AppendPropertyNameAndValueInHtmlFormat :: ", exp);
            }
            finally
            {
                // Clears only the local parameters; the caller's objects stay as they are.
                objJournalItem = null;
                objPropDetails = null;
            }
        }
    }
}
