/*
 * Renders a sticky-note item as an HTML page: a heading from the subject, then a bordered table
 * with one row per property that the property-details XML marks for display. The constructor loads
 * those details once into m_dictPropertyDetails. Each SaveStickyNotes call validates the
 * parameters, cleans the file name and builds the HTML string through GetPropertiesInHtmlFormat
 * and AppendPropertyNameAndValueInHtmlFormat. It then writes the string with Methods.SaveToHtml.
 * Each method catches and logs its own exceptions and reports failure as false or null. Drive-full
 * notifications from Methods are re-raised through eDriveFullInfo.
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
    class StickyNotesToHtmlConverter
    {
        public const string CLASS_NAME = "StickyNotesToHtmlConverter";
        /// <summary>
        /// Shared helper for validation, path handling, HTML fragments and file output. It is built
        /// in the constructor and used by every conversion.
        /// </summary>
        private HtmlWriter.Methods objMethods = null;
        /// <summary>
        /// Maps a property name to its display details, loaded from the sticky-note properties XML.
        /// GetPropertiesInHtmlFormat walks it to decide which rows are emitted and in what order.
        /// </summary>
        private Dictionary<string, HtmlWriter.Methods.PropertyDetails> m_dictPropertyDetails = null;

        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;

        public StickyNotesToHtmlConverter()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new HtmlWriter.Methods();
                objMethods.eDriveFullInfo += new HtmlWriter.Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // The empty dictionary assigned here stays in place if the XML load below throws.
                // Conversions then still run and produce a page with a heading but no property
                // rows.
                m_dictPropertyDetails = new Dictionary<string, HtmlWriter.Methods.PropertyDetails>();
                // The file is looked up in an XML folder under the application path. A null result
                // is tolerated later by the null check in GetPropertiesInHtmlFormat.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + MessageClass.StickyNotePropertiesXmlFileName);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->StickyNotesToHtmlConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Re-raises the Methods drive-full event to this class's subscribers. With none attached
        /// the event is null and nothing happens; a subscriber's exception is logged instead of
        /// reaching Methods.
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
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns whatever convertStickyNoteToHTML returns. SavedFilePath is null unless
        /// SaveToHtml assigned it, and nulling ObjParams only clears the local reference.
        /// </summary>
        internal bool SaveStickyNotes(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            SavedFilePath = null;
            try
            {
                bRetVal = convertStickyNoteToHTML(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->SaveStickyNotes :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
            }
            return bRetVal;
        }
        private bool convertStickyNoteToHTML(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bRetVal = false;
            string strHtmlFormat = null;
            string strRtfFormat = null;
            string strHtmlFilePath = null;
            SavedFilePath = null;

            try
            {
                // Rejected parameters end the conversion before any name cleaning or casting, and
                // the method returns false.
                var bIsValid = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                if (!bIsValid)
                {
                    return bRetVal;
                }

                // The cleaned name is stored back into ObjParams, so the caller's CreateParams
                // object carries the cleaned name after the call.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                // Trailing backslashes are trimmed from the folder, so C:\Notes\ and C:\Notes both
                // give C:\Notes\ followed by the name and extension. The path returned here is
                // used both as the save target and as the base for attachment links.
                strHtmlFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd('\\') + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension);
                // The cast throws when the item is not a NoteItem. The catch below logs it and the
                // method returns false.
                strHtmlFormat = GetPropertiesInHtmlFormat(((NoteItem)ObjParams.objGenericMsgItem), strHtmlFilePath, ObjParams.CssStyleSheetFilePath, ObjParams.TempStorageFolderPath);

                // GetPropertiesInHtmlFormat returns null when building the page throws. That case
                // is logged here as its own error and stops the save with false.
                if (string.IsNullOrEmpty(strHtmlFormat))
                {
                    MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->convertStickyNoteToHTML :: " + MessageClass.ErrMsg_HtmlFormat_Is_Null);
                    return bRetVal;
                }
                // Only this call sets the return value and assigns the saved path.
                bRetVal = objMethods.SaveToHtml(strHtmlFormat, strHtmlFilePath, out SavedFilePath);
                objMethods.DeleteFile(strRtfFormat);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->convertStickyNoteToHTML :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                strHtmlFormat = null;
                strRtfFormat = null;
                strHtmlFilePath = null;
            }
            return bRetVal;
        }
        /// <summary>
        /// Builds the whole page in memory: the header from the CSS path, an encoded subject
        /// heading, the opened table, one call per displayed property, then the footer. Returns
        /// null if any step throws.
        /// </summary>
        private string GetPropertiesInHtmlFormat(NoteItem objNoteItem, string DestinationHtmlFilePath, string CSSFilePath, string TempStoragePath)
        {
            StringBuilder strBuilder = new StringBuilder();
            System.IO.StringReader sr = null;
            System.IO.StringWriter sw = null;
            try
            {
                objMethods.AddHtmlHeaderDetails(CSSFilePath, ref strBuilder);
                // The subject is HTML-encoded, so characters such as < or & in it show as text
                // instead of breaking the markup.
                strBuilder.Append("<h1 align=center>" + System.Net.WebUtility.HtmlEncode(objNoteItem.Subject) + "</h1>");
                strBuilder.Append("<table border=1 align=center>");
                // With a null or empty dictionary the table gets no rows, but the page is still
                // produced.
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var objPropDetails in m_dictPropertyDetails)
                    {
                        // Properties whose ShowInHtml is false are skipped entirely, so the XML
                        // alone decides which rows appear.
                        if (objPropDetails.Value.ShowInHtml)
                        {
                            AppendPropertyNameAndValueInHtmlFormat(objNoteItem, objPropDetails.Value, ref strBuilder, DestinationHtmlFilePath, TempStoragePath);
                        }
                    }
                }
                objMethods.AddHtmlFooterDetails(ref strBuilder);

                // Every line of the built text is written again followed by <br>. ReadLine drops
                // line terminators, so the text a\nb becomes a<br>b<br>.
                sr = new System.IO.StringReader(strBuilder.ToString()); 
                sw = new System.IO.StringWriter();
                // Peek returns -1 only once the reader has no characters left, which ends the
                // loop.
                while (sr.Peek() > -1)
                {
                    string str1 = sr.ReadLine();
                    sw.Write(str1 + "<br>");
                }
                return sw.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                strBuilder = null;
                objNoteItem = null;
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
        /// Appends one property of the note to sb. Cases that set bIsValueAssigned produce a single
        /// name-and-value row after the switch; the other cases write into sb through Methods
        /// themselves or write nothing. Exceptions are logged here, so the loop in
        /// GetPropertiesInHtmlFormat carries on with the next property.
        /// </summary>
        private void AppendPropertyNameAndValueInHtmlFormat(NoteItem objNoteItem, HtmlWriter.Methods.PropertyDetails objPropDetails, ref StringBuilder sb, string DestinationHtmlFilePath, string TempStoragePath)
        {
            string strValue = null;
            bool bIsValueAssigned = false;
            Object objValue = null;

            try
            {
                // Matching uses the lower-cased name, so Top and TOP both reach the top case. The
                // default case still passes the original Name to GetFieldValue.
                switch (objPropDetails.Name.ToLower())
                {
                    // Position and color values are integers shown with ToString; a Top of 120
                    // becomes the text 120.
                    case "top":
                        {
                            bIsValueAssigned = true;
                            int iTop = objNoteItem.Top;
                            strValue = iTop.ToString();
                            break;
                        }
                    case "taskmode":
                        {
                            bIsValueAssigned = true;
                            int iProp = objNoteItem.TaskMode;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "priority":
                        {
                            bIsValueAssigned = true;
                            int iProp = objNoteItem.Priority;
                            strValue = iProp.ToString();
                            break;
                        }

                    case "left":
                        {
                            bIsValueAssigned = true;
                            int iLvl = objNoteItem.Left;
                            strValue = iLvl.ToString();
                            break;
                        }

                    case "color":
                        {
                            bIsValueAssigned = true;
                            int iColor = objNoteItem.Color;
                            strValue = iColor.ToString();
                            break;
                        }
                    // bIsValueAssigned stays false, so no row is written for this name.
                    case "recipients":
                        {
                            // there is no recipient column for Notes
                            break;
                        }

                    // AppendHyperLink writes the attachments itself, using the destination HTML
                    // path and the temp storage path. No second row follows because
                    // bIsValueAssigned is false.
                    case "attachments":
                        {
                            bIsValueAssigned = false;
                            objMethods.AppendHyperLink(objPropDetails.DisplayName, objNoteItem.Attachments, ref sb, DestinationHtmlFilePath, TempStoragePath);
                            break;
                        }

                    // Custom properties are appended as a block by AppendCustomProperties rather
                    // than as one row.
                    case "m_objcustompropertieshash":
                        {
                            bIsValueAssigned = false;
                            objMethods.AppendCustomProperties(objNoteItem.m_objCustomPropertiesHash, ref sb);
                            break;
                        }

                    case "importance":
                        {
                            strValue = objMethods.GetImportanceString(objNoteItem.Importance);
                            bIsValueAssigned = true;
                            break;
                        }
                    case "ipmclass":
                        {
                            strValue = objMethods.GetIPMClassString(objNoteItem.IPMClass);
                            bIsValueAssigned = true;
                            break;
                        }

                    // The RTF body is converted to HTML. When that gives null or empty text, the
                    // plain text extracted from the same RTF is shown instead.
                    case "rtfbody":
                        {
                            bIsValueAssigned = true;
                            strValue = objMethods.ConvertRtfToHtml(objNoteItem.RTFBody);
                            if (string.IsNullOrEmpty(strValue))
                            {
                                strValue = objMethods.GetPlainTextFromRtfScript(objNoteItem.RTFBody);
                            }
                            break;
                        }

                    // Shows the raw RTF text of the body, unconverted.
                    case "rtfscript":
                        {
                            bIsValueAssigned = true;
                            strValue = objNoteItem.RTFBody;
                            break;
                        }

                    // Any other name is read from the note by GetFieldValue, and a null value
                    // produces no row.
                    default:
                        {
                            bIsValueAssigned = false;
                            objValue = objMethods.GetFieldValue(objNoteItem, objPropDetails.Name);
                            if (objValue != null)
                            {
                                objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objValue, ref sb);
                            }
                            break;
                        }
                }
                // The row is appended even when strValue is null, for example for an rtfbody whose
                // conversion and plain-text fallback both return null.
                if (bIsValueAssigned)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strValue, ref sb);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToHtmlConverter->AppendPropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objNoteItem = null;
                objPropDetails = null;
            }
        }
    }
}
