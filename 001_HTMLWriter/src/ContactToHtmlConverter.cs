/*
 * Turns a contact item into an HTML file on disk. The constructor sets up logging, creates the
 * HtmlWriter.Methods helper, subscribes to its drive-full event and loads the property settings
 * from an XML file under the application path. SaveContact then validates the parameters, cleans
 * the file name, builds the HTML text and asks the helper to write it. Property rows follow the
 * dictionary's order: a few names get special handling, and the rest are read through the helper's
 * field lookup. Failures are logged and returned as false or null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using HtmlWriter;

namespace HTMLWriter
{
	internal class ContactToHtmlConverter
	{
		/// <summary>
		/// Raised again here whenever the helper reports that the export drive is full.
		/// </summary>
		public delegate void ExportDriveFullInfo();
		public event ExportDriveFullInfo eDriveFullInfo = null;

		public const string CLASS_NAME = "ContactToHtmlConverter";
		HtmlWriter.Methods objMethods = null;
		/// <summary>
		/// Property settings keyed by name; if loading fails in the constructor this stays null and
		/// no property rows are written.
		/// </summary>
		Dictionary<string, HtmlWriter.Methods.PropertyDetails> m_dictPropertyDetails = null;

		public ContactToHtmlConverter()
		{
			objMethods = null;
			m_dictPropertyDetails = null;

			try
			{
				log4net.Config.XmlConfigurator.Configure();
				objMethods = new HtmlWriter.Methods();
				objMethods.eDriveFullInfo += new HtmlWriter.Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);

				m_dictPropertyDetails = new Dictionary<string, HtmlWriter.Methods.PropertyDetails>();
				
				//Get all List of Property Details
				m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + MessageClass.ContactPropertiesXmlFileName);
				
			}
			catch(Exception ex)
			{
                MessageClass.ObjLogger.Error("ContactToHtmlConverter->ContactToHtmlConverter :: ",ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
			}
            
		}

		/// <summary>
		/// Passes the helper's drive-full notice on to this class's subscribers; an exception from
		/// a handler is logged, not passed up.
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
			catch(Exception ex)
			{
				MessageClass.ObjLogger.Error("ContactToHtmlConverter->objMethods_eDriveFullInfo :: ", ex);
				MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
				
			}
		}

		/// <summary>
		/// Returns true only when the helper reports a successful write; SavedFilePath holds the
		/// path the helper gives back, and stays null if an exception occurs first.
		/// </summary>
		internal bool SaveContact(CreateParams ObjParams, out string SavedFilePath)
		{
			bool blIsSavedSuccesssfully = false;
			SavedFilePath = null;

			try
			{
				blIsSavedSuccesssfully = convertContactToHtml(ObjParams, out SavedFilePath);
			}
			catch (Exception exp)
			{
				MessageClass.ObjLogger.Error("ContactToHtmlConverter->SaveContact :: ",exp);
				MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
			}
			finally
			{
				ObjParams = null;
			}

			return blIsSavedSuccesssfully;
		}

		private bool convertContactToHtml(CreateParams ObjParams, out string SavedFilePath)
		{
			bool blIsSavedSuccesssfully = false;
			string ls_HTMLString = null;
			string ls_FilePath = null;
			SavedFilePath = null;
			try
			{
				// Returns false without writing anything when the helper rejects the folder, the
				// name or the item.
				if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath,
					ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem))
					return blIsSavedSuccesssfully;
				
				ObjParams.DestinationFileNameWithoutExtension =
					objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
				// Trimming trailing backslashes means "C:\Out\" and "C:\Out" both give
				// "C:\Out\name" plus the extension; the helper may swap in a path based on
				// ShortFolderPath.
				ls_FilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath,
						ObjParams.DestinationFolderPath.TrimEnd('\\') + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension);

				// The cast throws if the item is not a ContactItem; the catch below logs it and
				// the method returns false.
				ls_HTMLString =	GetPropertiesInHtmlFormat((ContactItem)ObjParams.objGenericMsgItem,
					ls_FilePath, ObjParams.CssStyleSheetFilePath, ObjParams.TempStorageFolderPath);

				// A null result means GetPropertiesInHtmlFormat hit an exception and logged it.
				if (string.IsNullOrEmpty(ls_HTMLString))
				{
					MessageClass.ObjLogger.Error("ContactToHtmlConverter->convertContactToHtml :: " + MessageClass.ErrMsg_HtmlFormat_Is_Null);
					return blIsSavedSuccesssfully;
				}

				blIsSavedSuccesssfully = objMethods.SaveToHtml(ls_HTMLString, ls_FilePath, out SavedFilePath);
			}
			catch (Exception exp)
			{
				MessageClass.ObjLogger.Error("ContactToHtmlConverter->convertContactToHtml :: ",exp);
				MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
			}
			finally
			{
				ObjParams = null;
				ls_FilePath = null;
			}

			return blIsSavedSuccesssfully;
			
		}

		/// <summary>
		/// Builds the header, an encoded subject heading, a table of rows and the footer, then
		/// rejoins the text line by line. Returns null on any exception.
		/// </summary>
		private string GetPropertiesInHtmlFormat(ContactItem objContactItem, string DestinationHtmlFilePath,
			string CSSFilePath, string TempStoragePath )
		{
			StringBuilder sbContactProperties = new StringBuilder();
			StringReader templn_reader = null;
			StringWriter tlsw = null;

			try
			{
				objMethods.AddHtmlHeaderDetails(CSSFilePath, ref sbContactProperties);

				// Subject and Empty row
				sbContactProperties.Append("<h1 align=center>" + System.Net.WebUtility.HtmlEncode(objContactItem.Subject) + "</h1>");
							
				sbContactProperties.Append("<table border=1 align=center>");
					

				//Get all the Property Name and Display its value into the HTML file
				if (this.m_dictPropertyDetails != null && this.m_dictPropertyDetails.Count > 0)
				{
					// Rows appear in the dictionary's enumeration order; entries whose ShowInHtml
					// is false are skipped.
					foreach (KeyValuePair<string, HtmlWriter.Methods.PropertyDetails> kvp in this.m_dictPropertyDetails)
					{
						if (kvp.Value.ShowInHtml)
							AppendPropertyNameAndValueInHtmlFormat(objContactItem, kvp.Value, ref sbContactProperties,
								DestinationHtmlFilePath, TempStoragePath);
					}
				}

				objMethods.AddHtmlFooterDetails(ref sbContactProperties);

				templn_reader = new StringReader(sbContactProperties.ToString());
				tlsw = new StringWriter();
				
				String ls_line;
				
				// Peek returns -1 at the end of the text. Each line is rewritten with "<br>" and
				// its line break is dropped, so "a\nb" becomes "a<br>b<br>".
				while (templn_reader.Peek() > -1)
				{
						ls_line = templn_reader.ReadLine();
						tlsw.Write(ls_line + "<br>");
				}
				return tlsw.GetStringBuilder().ToString();
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error("ContactToHtmlConverter->GetPropertiesInHtmlFormat :: ",ex);
				MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
			}
			finally
			{
				sbContactProperties = null;
				objContactItem = null;
				if (templn_reader != null)
				{
					templn_reader.Close();
					templn_reader = null;
				}
				if (tlsw != null)
				{
					tlsw.Close();
					tlsw = null;
				}
			}
			return null;
		}

		
		#region Append PropertyName and PropertyValue
		
		/// <summary>
		/// Writes the row or rows for one property. Special names are matched after ToLower, so
		/// "RTFBody" and "rtfbody" take the same case.
		/// </summary>
		private void AppendPropertyNameAndValueInHtmlFormat(ContactItem objContactItem, HtmlWriter.Methods.PropertyDetails objPropDetails, 
            ref StringBuilder sb, string DestinationHtmlFilePath, string TempStoragePath)
		{
			string ls_PropertyValue = null;
			bool blCallAppendPropertyNameAndValue = false;
			object objFieldValue = null;

			try
			{
				switch(objPropDetails.Name.ToLower())
				{
					case "attachments":
						blCallAppendPropertyNameAndValue = false;
						// The helper writes the attachments as links itself, so the flag stays
						// false to avoid a second row.
						objMethods.AppendHyperLink(objPropDetails.DisplayName, objContactItem.Attachments, ref sb, DestinationHtmlFilePath, TempStoragePath);	
						break;

					case "importance":
						ls_PropertyValue = objMethods.GetImportanceString(objContactItem.Importance);
						blCallAppendPropertyNameAndValue = true;	
						break;

					case "ipmclass":
						ls_PropertyValue = objMethods.GetIPMClassString(objContactItem.IPMClass);
						blCallAppendPropertyNameAndValue = true;
						break;

					case "m_objcustompropertieshash":
						blCallAppendPropertyNameAndValue = false;
						// The helper writes the custom properties straight into sb, so no shared
						// row follows.
						objMethods.AppendCustomProperties(objContactItem.m_objCustomPropertiesHash, ref sb);
						break;

					case "rtfbody":
						blCallAppendPropertyNameAndValue = true;
						// Falls back to the plain text of the RTF when the HTML conversion gives
						// null or empty.
						ls_PropertyValue = objMethods.ConvertRtfToHtml(objContactItem.RTFBody);
						if (!string.IsNullOrEmpty(ls_PropertyValue))
						{
							break;
						}
						ls_PropertyValue = objMethods.GetPlainTextFromRtfScript(objContactItem.RTFBody);
						break;

					case "rtfscript":
						blCallAppendPropertyNameAndValue = true;
						// Shows the raw RTFBody text unconverted.
						ls_PropertyValue = objContactItem.RTFBody;
						break;

					default:
						blCallAppendPropertyNameAndValue = false;
						// Looks up the value by property name; a null value skips the row
						// entirely.
						objFieldValue = objMethods.GetFieldValue(objContactItem, objPropDetails.Name);
						if (objFieldValue != null)
						{
							objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objFieldValue, ref sb);
						}
						break;
				}

                if (blCallAppendPropertyNameAndValue)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, ls_PropertyValue, ref sb);
                }
			}
			catch (Exception exp)
			{
				// The failing row is dropped and the caller's loop carries on with the remaining
				// properties.
				MessageClass.ObjLogger.Error("ContactToHtmlConverter->AppendPropertyNameAndValueInHtmlFormat :: ",exp);
			}
			finally
			{
				objContactItem = null;
				objPropDetails = null;
			}
		}
		#endregion
	}
}
