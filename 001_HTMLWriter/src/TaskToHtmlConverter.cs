/*
 * Renders a task item as an HTML page: a heading from the subject, then a bordered table with one
 * row, or block of rows, per property that the task-properties XML marks for display. The
 * constructor loads those property details once. SaveTask validates the parameters, cleans the
 * file name and chooses the output path. It then has GetPropertiesInHtmlFormat assemble the HTML,
 * calling AppendPropertyNameAndValueInHtmlFormat per property, and writes the result through
 * Methods.SaveToHtml. Each method logs its own exceptions and signals failure with false or null.
 * Drive-full notifications from Methods reach subscribers through eDriveFullInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using HtmlWriter;

namespace HTMLWriter
{
    class TaskToHtmlConverter
    {
        public const string CLASS_NAME = "TaskToHtmlConverter";
        /// <summary>
        /// Helper instance shared by all conversions of this converter. It stays null if
        /// construction throws before it is assigned, and later conversions then fail inside their
        /// try blocks and return false.
        /// </summary>
        private HtmlWriter.Methods objMethods = null;
        /// <summary>
        /// Property details read from the task XML, keyed by property name. The table rows follow
        /// its enumeration order, and the objectrecurrence case also hands it to
        /// AppendRecurrenceProperties.
        /// </summary>
        private Dictionary<string, HtmlWriter.Methods.PropertyDetails> m_dictPropertyDetails = null;

        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;

        public TaskToHtmlConverter()
        {
            try
            {
                // Logging is configured before anything else in the constructor, so a failure in
                // the steps below can be recorded by the catch.
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new HtmlWriter.Methods();
                objMethods.eDriveFullInfo += new HtmlWriter.Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // This empty dictionary is what remains if the XML load throws, giving pages with
                // a heading and an empty table.
                m_dictPropertyDetails = new Dictionary<string, HtmlWriter.Methods.PropertyDetails>();
                // The task-properties file is read from the XML folder under the application path.
                // If the loader returns null, GetPropertiesInHtmlFormat skips the rows.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + MessageClass.TaskPropertiesXmlFileName);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->TaskToHtmlConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Forwards the Methods drive-full signal. The null check avoids invoking an event with no
        /// subscribers, and a subscriber's exception is logged rather than propagated back to
        /// Methods.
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
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Thin wrapper that passes convertTaskToHtml's result through. SavedFilePath is null
        /// whenever the save did not assign it.
        /// </summary>
        internal bool SaveTask(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            SavedFilePath = null;
            try
            {
                bRetVal = convertTaskToHtml(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->SaveTask :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
            }
            return bRetVal;
        }
        private bool convertTaskToHtml(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            string strHtmlFormat = null;
            string strHtmlFilePath = null;
            SavedFilePath = null;

            try
            {
                // Validation runs before the cast and the path work. A false result returns false
                // with SavedFilePath still null.
                var bIsValid = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                if (!bIsValid)
                {
                    return bRetVal;
                }
                // The name is replaced in ObjParams, so the caller's CreateParams object holds the
                // cleaned name afterwards.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                // Joins the folder, with trailing backslashes trimmed, to the cleaned name and
                // extension. For example, C:\Tasks\ and Weekly give C:\Tasks\Weekly followed by
                // MessageClass.FileExtension. The returned path becomes both the save target and
                // the base for attachment links.
                strHtmlFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd('\\') + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension);
                // The cast throws when the item is not a TaskItem. The exception is caught below
                // and the method returns false.
                strHtmlFormat = GetPropertiesInHtmlFormat(((TaskItem)ObjParams.objGenericMsgItem), strHtmlFilePath, ObjParams.CssStyleSheetFilePath, ObjParams.TempStorageFolderPath);

                // A null result means building the HTML threw and was already logged there. This
                // logs a second, specific error and stops before saving.
                if (string.IsNullOrEmpty(strHtmlFormat))
                {
                    MessageClass.ObjLogger.Error("TaskToHtmlConverter->convertTaskToHtml :: " + MessageClass.ErrMsg_HtmlFormat_Is_Null);
                    return bRetVal;
                }
                // Only this call makes the method succeed and sets the saved path.
                bRetVal = objMethods.SaveToHtml(strHtmlFormat, strHtmlFilePath, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->convertTaskToHtml :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                strHtmlFormat = null;
                strHtmlFilePath = null;
            }
            return bRetVal;
        }
        /// <summary>
        /// Assembles the full page as a string: the header from the CSS file path, the encoded
        /// subject as a heading, an opened table with the property rows, and the footer. Returns
        /// null if any step throws.
        /// </summary>
        private string GetPropertiesInHtmlFormat(TaskItem objTaskItem, string DestinationHtmlFilePath, string CSSFilePath, string TempStoragePath)
        {
            StringBuilder strBuilder = new StringBuilder();
            System.IO.StringReader sr = null;
            System.IO.StringWriter sw = null;
            try
            {
                objMethods.AddHtmlHeaderDetails(CSSFilePath, ref strBuilder);
                // HTML-encoding the subject keeps characters such as < and & from being read as
                // markup.
                strBuilder.Append("<h1 align=center>" + System.Net.WebUtility.HtmlEncode(objTaskItem.Subject) + "</h1>");
                strBuilder.Append("<table border=1 align=center>");
                // A null or empty dictionary leaves the table empty but still yields a page.
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var objPropDetails in m_dictPropertyDetails)
                    {
                        // Only entries with ShowInHtml set are rendered; all other properties are
                        // skipped.
                        if (objPropDetails.Value.ShowInHtml)
                        {
                            AppendPropertyNameAndValueInHtmlFormat(objTaskItem, objPropDetails.Value, ref strBuilder, DestinationHtmlFilePath, TempStoragePath);
                        }
                    }
                }
                objMethods.AddHtmlFooterDetails(ref strBuilder);

                // Each line of the built text is written out followed by <br>, with ReadLine
                // dropping the line terminators. For example, header\nrow becomes
                // header<br>row<br>.
                sr = new System.IO.StringReader(strBuilder.ToString());
                sw = new System.IO.StringWriter();
                // The loop ends when Peek returns -1, that is, once no characters remain.
                while (sr.Peek() > -1)
                {
                    string str = sr.ReadLine();
                    sw.Write(str + "<br>");
                }
                return sw.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                strBuilder = null;
                objTaskItem = null;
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
            return null;
        }
        /// <summary>
        /// Writes one task property into sb. Cases that set bIsValueAssigned leave a single
        /// display-name and value row to the shared append after the switch. Cases that leave it
        /// false write their own output through Methods, or nothing. An exception for one property
        /// is logged here, so the remaining properties are still rendered.
        /// </summary>
        private void AppendPropertyNameAndValueInHtmlFormat(TaskItem objTaskItem, HtmlWriter.Methods.PropertyDetails objPropDetails, ref StringBuilder sb, string DestinationHtmlFilePath, string TempStoragePath)
        {
            string strValue = null;
            bool bIsValueAssigned = false;
            Object objValue = null;

            try
            {
                // The name is lower-cased before matching, so the XML may use any letter case for
                // these names. The default case keeps the original Name for the field lookup.
                switch (objPropDetails.Name.ToLower())
                {
                    // This and the other integer cases show the raw number through ToString, so an
                    // ActualWork of 90 shows as 90.
                    case "actualwork":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.ActualWork;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "bodyformat":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.BodyFormat;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "delegationstate":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.DelegationState;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "flagicon":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.FlagIcon;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "flags":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.Flags;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "flagstatus":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.FlagStatus;
                            strValue = iProp.ToString();
                            break;
                        }
                    // Recurrence details are appended by AppendRecurrenceProperties, which also
                    // receives the whole property dictionary. No extra row is written here.
                    case "objectrecurrence":
                        {
                            bIsValueAssigned = false;
                            objMethods.AppendRecurrenceProperties(objTaskItem.ObjectRecurrence, ref sb, m_dictPropertyDetails);
                            break;
                        }

                    case "ownership":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.Ownership;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "priority":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.Priority;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "sensitivity":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.Sensitivity;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "taskhistory":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.TaskHistory;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "taskmode":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.TaskMode;
                            strValue = iProp.ToString();
                            break;
                        }
                    case "taskstate":
                        {
                            bIsValueAssigned = true;
                            int iProp = objTaskItem.TaskState;
                            strValue = iProp.ToString();
                            break;
                        }

                    // AppendHyperLink writes the attachments itself, given the destination HTML
                    // path and temp storage path.
                    case "attachments":
                        {
                            bIsValueAssigned = false;
                            objMethods.AppendHyperLink(objPropDetails.DisplayName, objTaskItem.Attachments, ref sb, DestinationHtmlFilePath, TempStoragePath);
                            break;
                        }
                    // The numeric importance is turned into text by GetImportanceString before
                    // being shown.
                    case "importance":
                        {
                            bIsValueAssigned = true;
                            strValue = objMethods.GetImportanceString(objTaskItem.Importance);
                            break;
                        }
                    // The IPM class is turned into text by GetIPMClassString before being shown.
                    case "ipmclass":
                        {
                            bIsValueAssigned = true;
                            strValue = objMethods.GetIPMClassString(objTaskItem.IPMClass);
                            break;
                        }

                    // The custom-properties hash is written as its own block by
                    // AppendCustomProperties.
                    case "m_objcustompropertieshash":
                        {
                            bIsValueAssigned = false;
                            objMethods.AppendCustomProperties(objTaskItem.m_objCustomPropertiesHash, ref sb);
                            break;
                        }

                    // RTF is converted to HTML first. If that gives null or empty text, the plain
                    // text extracted from the RTF is used instead.
                    case "rtfbody":
                        {
                            bIsValueAssigned = true;
                            strValue = objMethods.ConvertRtfToHtml(objTaskItem.RTFBody);
                            if (string.IsNullOrEmpty(strValue))
                            {
                                strValue = objMethods.GetPlainTextFromRtfScript(objTaskItem.RTFBody);
                            }
                            break;
                        }

                    // Shows the body's RTF source text as it is.
                    case "rtfscript":
                        {
                            bIsValueAssigned = true;
                            strValue = objTaskItem.RTFBody;
                            break;
                        }

                    // Unlisted names are read from the task by GetFieldValue. A row is added only
                    // when that value is not null.
                    default:
                        {
                            bIsValueAssigned = false;
                            objValue = objMethods.GetFieldValue(objTaskItem, objPropDetails.Name);
                            if (objValue != null)
                            {
                                objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objValue, ref sb);
                            }
                            break;
                        }
                }
                // A null strValue still produces a row, for example when both the RTF conversion
                // and its plain-text fallback return null.
                if (bIsValueAssigned)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strValue, ref sb);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToHtmlConverter->AppendPropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objTaskItem = null;
                objPropDetails = null;
            }
        }        
    }
}
