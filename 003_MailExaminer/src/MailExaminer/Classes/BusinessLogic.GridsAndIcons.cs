/*
 * Provides grid, list-view and icon helpers for the business-logic class, working on tables and
 * dictionaries it shares with its other partial files. Icon data moves in stages: the Load methods
 * append lower-cased names and image paths to m_dtCategoryAndIcon. AddCategoryImagesToImageList
 * then loads those images into an ImageList and records each image's index, and CopyImageList
 * keeps that list for FillListViewWithSupportedTypes. Other methods set selection and comment
 * columns in the evidence and attachment tables, bind tables to grids on the UI thread, and
 * compare selected-mail counts with grid row counts under a shared lock. Most methods catch and
 * log their own exceptions through m_objLogFile, so callers see null, false or unchanged state
 * rather than a thrown error.
 */
using System;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Drawing;
using TORTEZA.SysMessagingItems;

using System.Windows.Forms;

namespace MailExaminer.Classes
{
    /// <summary>
    /// This class will contain all the methods related to
    /// Business Logic of the application.
    /// </summary>
    public partial class BusinessLogic
    {
        #region Methods

        #region DataGridView Related
        /// <summary>
        /// This function will set the 'SelectAll' column in the attachment Data table
        /// </summary>
        /// <param name="CompleteAttachmentID">Id of the attachment (combination of mail id and attachment id)</param>
        /// <param name="Selected">True or False</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetSelectAllColValueInAttachmentDT(string CompleteAttachmentID, bool Selected)
        {
            // Searches each per-file attachment table in turn, and stops after updating the first
            // matching row it finds in any of them.
            try
            {
                //	We are getting attachment information based on file path
                foreach (DataTable objDT in m_FilePathAndAttachmentsList.Values)
                {
                    // The inner try makes a failure in one file's table, such as a missing column,
                    // skip only that table. Those errors are swallowed without logging, and the
                    // search goes on with the next table.
                    try
                    {
                        if (objDT != null && objDT.Rows.Count > 0)
                        {
                            // The ID is wrapped in single quotes to form a DataTable filter
                            // expression on the complete attachment ID column.
                            DataRow[] dr = objDT.Select(MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "='" + CompleteAttachmentID + "'");
                            //	'DataRow[] length should contains only one element
                            if (dr != null && dr.Length > 0)
                            {
                                // Only the first match is updated; if several rows shared the ID,
                                // the others would keep their old SELECT_ALL value.
                                dr[0][MessageClass.constants.AttachmentsDTCols.SELECT_ALL] = Selected;
                                // Leaving the loop here means tables for later file paths are not
                                // searched once one row has been set.
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //	do nothing
                    }
                }
            }
            catch (Exception e)
            {
                // The outer catch only sees errors from enumerating m_FilePathAndAttachmentsList
                // itself, because per-table errors are handled inside the loop.
                m_objLogFile.LogError(CLASS_NAME, "SetSelectAllColValueInAttachmentDT", e);
            }
        }

        /// <summary>
        /// This function will set the 'SelectAll' column in the mail Data table in EvidenceList.
        /// </summary>
        /// <param name="CompleteMailID">Id of the mail (Combination of Folder ID and mail id</param>
        /// <param name="Selected">True/False</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetSelectAllColValueForMailsInEvidenceDT(string CompleteMailID, bool Selected)
        {
            // A null or empty evidence table makes the method return without changes.
            try
            {
                // The Rows.Count check skips the Select call when the table has no rows, so no row
                // is touched.
                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    //	Select Row in EvidenceList DataTable where EvidenceType="Mails"
                    DataRow[] dr = m_dtEvidenceList.Select("EvidenceType='" + MessageClass.constants.MailsDTCols.MAILS + "' AND " + MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + CompleteMailID + "'");
                    //	 DataRow[] length should contains only one element
                    if (dr != null && dr.Length > 0)
                    {
                        // The row must match both the mail evidence type and the complete mail ID.
                        // Only the first such row gets the new SELECT_ALL value.
                        dr[0][MessageClass.constants.MailsDTCols.SELECT_ALL] = Selected;
                    }
                }
            }
            catch (Exception e)
            {
                // A missing column or a malformed filter lands here and is logged; the table is
                // left as it was.
                m_objLogFile.LogError(CLASS_NAME, "SetSelectAllColValueForMailsInEvidenceDT", e);
            }
        }

        /// <summary>
        /// This function will set the 'SelectAll' column in the Attachment Data table for EvidenceList.
        /// </summary>
        /// <param name="CompleteAttachmentID">Attachment ID+Msg ID</param>
        /// <param name="Selected">True/False</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetSelectAllColValueForAttachmentInEvidenceDT(string CompleteAttachmentID, bool Selected)
        {
            // Mirrors the mail version, but filters on the literal evidence type 'attachment' and
            // writes the SELECT column rather than SELECT_ALL.
            try
            {
                // An empty or null evidence table means nothing is written.
                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    //	Select Row in EvidenceList DataTable where EvidenceType="Attachment"
                    DataRow[] dr = m_dtEvidenceList.Select("EvidenceType='attachment' AND " + MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "='" + CompleteAttachmentID + "'");
                    //	'DataRow[] length should contains only one element
                    if (dr != null && dr.Length > 0)
                    {
                        // Only the first matching attachment row receives the value.
                        dr[0][MessageClass.constants.AttachmentsDTCols.SELECT] = Selected;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not passed on, so the caller cannot tell whether a row was
                // updated.
                m_objLogFile.LogError(CLASS_NAME, "SetSelectAllColValueForAttachmentInEvidenceDT", e);
            }
        }
        #endregion

        /// <summary>
        /// This function will check if invalid chars are present in the string
        /// </summary>
        /// <param name="str">any string</param>
        /// <returns>true or false</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool CheckIfInvalidCharsArePresent(string str)
        {
            // Starts as false, so null, empty input or an exception all yield false.
            bool booExist = false;
            // The checked characters are the double quote and the angle brackets. For example
            // "a<b" returns true, while "abc" returns false.
            string[] strInvalidChars = { "\"", "<", ">" };
            // Any exception is logged and the result seen so far is returned.
            try
            {
                // Null or empty input skips the scan and returns false.
                if (!String.IsNullOrEmpty(str))
                {
                    // Checks each character in turn and stops at the first one found in the input.
                    for (int j = 0; j < strInvalidChars.Length; j++)
                    {
                        // The array is built just above with no null entries, so this check never
                        // skips one here.
                        if (strInvalidChars[j] != null)
                        {
                            // Each array entry is already a string, so the conversion leaves the
                            // text unchanged.
                            string strInvalidCharInLoop = Convert.ToString(strInvalidChars[j]);
                            // String.Contains does an ordinal match anywhere in the input, so a
                            // single occurrence is enough.
                            if (str.Contains(strInvalidCharInLoop))
                            {
                                // One hit is enough to mark the string invalid.
                                booExist = true;
                                // Stops at the first character found, since the remaining checks
                                // cannot change the result.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The catch keeps whatever value booExist held, and the method still returns
                // normally.
                m_objLogFile.LogError(CLASS_NAME, "CheckIfInvalidCharsArePresent", e);
            }
            // Returns false when none of the characters occur.
            return booExist;
        }

        /// <summary>
        /// This function will bind the data table to datagridview
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void BindDataTableToDataGridView(GalneVan.Tools.SysDataGridView.SysDataGridView p_DataGridView, DataTable dataTableToBind)
        {
            // Controls must be changed on the thread that created them, so calls from worker
            // threads are marshalled.
            try
            {
                // InvokeRequired is true when the caller is not on the grid's UI thread.
                if (p_DataGridView.InvokeRequired)
                {
                    // Invoke runs BindDTToGrid synchronously on the UI thread through the
                    // BindDataTable delegate, and blocks the caller until the binding has
                    // finished.
                    p_DataGridView.Invoke(new BindDataTable(BindDTToGrid), p_DataGridView, dataTableToBind);
                }
                else
                {
                    // Already on the UI thread, so the binding runs directly.
                    BindDTToGrid(p_DataGridView, dataTableToBind);
                }
            }
            catch (Exception e)
            {
                // Errors from marshalling the call are logged here; errors raised inside
                // BindDTToGrid are logged by that method itself.
                m_objLogFile.LogError(CLASS_NAME, "BindDataTableToDataGridView", e);
            }
        }

        /// <summary>
        /// This function will bind the daatble to gridview.
        /// </summary>
        /// <param name="p_DataGridView"></param>
        /// <param name="dataTableToBind"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BindDTToGrid(GalneVan.Tools.SysDataGridView.SysDataGridView p_DataGridView, System.Data.DataTable dataTableToBind)
        {
            // Called only on the grid's UI thread, directly or through Invoke from
            // BindDataTableToDataGridView.
            try
            {
                // Clearing DataSource first detaches the previous binding before the new table is
                // attached.
                p_DataGridView.DataSource = null;
                // Update and Refresh force the grid to repaint in its emptied state before the new
                // source is set.
                p_DataGridView.Update();
                p_DataGridView.Refresh();

                // SetVirtualDataSource attaches the new table to the grid's virtual data source,
                // after the old binding was cleared above.
                p_DataGridView.SetVirtualDataSource(dataTableToBind);
            }
            catch (Exception e)
            {
                // A failure here can leave the grid with its DataSource cleared and no new table
                // bound.
                m_objLogFile.LogError(CLASS_NAME, "BindDTToGrid", e);
            }
        }

        /// <summary>
        /// This function will kill the process with the given name
        /// </summary>
        /// <param name="p_strProcessName">Name of the process to kill</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void KillProcessByName(string p_strProcessName)
        {
             // Holds the name used when logging errors; it keeps the trailing parentheses, unlike
             // the other methods in this class.
             string strFunctionName="KillProcessByName()";

             // An exception from any one Kill leaves the loop, so processes later in the array
             // stay running and only the error is logged.
             try
             {
                 // GetProcessesByName matches the process name without its extension, so every
                 // instance with that name is targeted.
                 foreach (Process clsProcess in Process.GetProcessesByName(p_strProcessName))
                 {
                     // Kill asks for termination and returns without waiting for the process to
                     // exit.
                     clsProcess.Kill();
                 }
             }
             catch (Exception e)
             {
                 // Errors are logged, not rethrown, so the caller is not told whether any process
                 // was ended.
                 m_objLogFile.LogError(CLASS_NAME, strFunctionName, e);
             }
        }

        /// <summary>
        /// This function will change the rows font style
        /// </summary>
        /// <param name="row">gridview row</param>
        /// <param name="font">font from gridview style</param>
        /// <param name="objFontstyle">font style</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ChangeDataGridViewRowDefaultCellStyle(DataGridViewRow row, Font font, FontStyle objFontstyle)
        {
            // Any failure, such as a null row or font, is logged and leaves the row's style
            // unchanged.
            try
            {
                // A new style replaces the row's whole DefaultCellStyle, so colours or alignment
                // set earlier on the row style are dropped.
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                // Builds a font with the same family and size as the given font but with the
                // requested style, such as Bold for one row.
                style.Font = new Font(font, objFontstyle);
                // Setting the row's default style changes every cell in the row that has no style
                // of its own.
                row.DefaultCellStyle = style;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the row keeps whatever style it had.
                m_objLogFile.LogError(CLASS_NAME, "ChangeDataGridViewRowDefaultCellStyle", e);
            }
        }

        #region ListView Related
        /// <summary>
        /// This function will load the attachment category and icon in
        /// an internal datatable from an xml file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadAttachmentCategoryAndIcon(string AttachmentCategoryAndIconXmlFilePath)
        {
            // A missing file, or XML with no Category elements, throws into the outer catch below.
            // That logs the problem and leaves m_dtCategoryAndIcon without new rows from this
            // call.
            try
            {
                // Checks the path before reading, so a missing file is reported with its location.
                if (File.Exists(AttachmentCategoryAndIconXmlFilePath))
                {
                    // FileProtection turns the stored file into the XML text parsed below.
                    TORTEZA.MailExaminerCommon.FileProtection objFileProtection = new TORTEZA.MailExaminerCommon.FileProtection();
                    // DecryptXMLFile supplies the XML text that is parsed below.
                    string strXmlContent = objFileProtection.DecryptXMLFile(AttachmentCategoryAndIconXmlFilePath);
                    // Null or empty text ends the method quietly, without any exception or log
                    // entry.
                    if (!String.IsNullOrEmpty(strXmlContent))
                    {
                        // Malformed XML makes LoadXml throw, which is caught by the outer catch
                        // and logged.
                        XmlDocument objDoc = new XmlDocument();
                        objDoc.LoadXml(strXmlContent);
                        // GetElementsByTagName finds Category elements at any depth in the
                        // document.
                        XmlNodeList objNodeList = objDoc.GetElementsByTagName("Category");
                        // Zero Category elements is treated as an error and logged.
                        if (objNodeList == null || objNodeList.Count == 0)
                        {
                            // Thrown here and caught by the outer catch below, so it is logged and
                            // never reaches the caller.
                            throw new Exception("Tag Category could not be found in AttachmentCategoryAndIconXmlFile");
                        }
                        // Each Category element is handled alone, so one bad entry does not stop
                        // the rest.
                        foreach (XmlNode node in objNodeList)
                        {
                            // The inner try logs a failure for one element with the "foreach"
                            // marker and moves on to the next element.
                            try
                            {
                                // Elements lacking either a Name or an Icon attribute are skipped
                                // without logging.
                                if (node.Attributes["Name"] != null && node.Attributes["Icon"] != null)
                                {
                                    // No duplicate check is made, so calling this method twice
                                    // adds each category twice. The other two loaders add their
                                    // rows to this same table.
                                    m_dtCategoryAndIcon.Rows.Add(

                                        Convert.ToString(node.Attributes["Name"].Value).ToLower(),
                                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\" + Convert.ToString(node.Attributes["Icon"].Value));
                                }
                            }
                            catch (Exception e)
                            {
                                // Per-element failures, such as a column type mismatch, are logged
                                // with a "foreach" marker and the loop continues.
                                m_objLogFile.LogError(CLASS_NAME, "LoadAttachmentCategoryAndIcon", "foreach", e);
                            }
                        }
                    }
                }
                else
                {
                    // A missing file is reported through the outer catch, with its path in the
                    // message.
                    throw new Exception("Attachment category and icon file could not be found at location '" + AttachmentCategoryAndIconXmlFilePath + "'");
                }
            }
            catch (Exception e)
            {
                // Every error is swallowed here, so callers must check the table contents to see
                // what was loaded.
                m_objLogFile.LogError(CLASS_NAME, "LoadAttachmentCategoryAndIcon", e);
            }
        }

        /// <summary>
        /// This function will load the Source types and their icon in an internal datatable
        /// </summary>
        /// <param name="SupportedSourceTypesAndIconXmlFilePath"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadSupportedSourceTypesAndIcon(string SupportedSourceTypesAndIconXmlFilePath)
        {
            // Works like LoadAttachmentCategoryAndIcon, but reads Type elements and adds its rows
            // to the same m_dtCategoryAndIcon table.
            try
            {
                // A missing file throws below and is logged.
                if (File.Exists(SupportedSourceTypesAndIconXmlFilePath))
                {
                    // The file is read through FileProtection, so its XML is the text
                    // DecryptXMLFile returns.
                    TORTEZA.MailExaminerCommon.FileProtection objFileProtection = new TORTEZA.MailExaminerCommon.FileProtection();
                    // DecryptXMLFile supplies the XML text to parse.
                    string strXmlContent = objFileProtection.DecryptXMLFile(SupportedSourceTypesAndIconXmlFilePath);
                    // An empty result returns quietly with no rows added.
                    if (!String.IsNullOrEmpty(strXmlContent))
                    {
                        // Parsing errors reach the outer catch and are logged.
                        XmlDocument objDoc = new XmlDocument();
                        objDoc.LoadXml(strXmlContent);
                        // Source types are read from Type elements anywhere in the document.
                        XmlNodeList objNodeList = objDoc.GetElementsByTagName("Type");
                        // A document with no Type elements is logged as an error.
                        if (objNodeList == null || objNodeList.Count == 0)
                        {
                            // Thrown here and logged by the outer catch; the caller never sees it.
                            throw new Exception("Tag Type could not be found in SupportedSourceTypesAndIconXmlFile");
                        }
                        // Each Type element is processed in its own try.
                        foreach (XmlNode node in objNodeList)
                        {
                            // One bad element is logged and skipped without stopping the loop.
                            try
                            {
                                // Both attributes are needed, otherwise the element is ignored.
                                if (node.Attributes["Name"] != null && node.Attributes["Icon"] != null)
                                {
                                    // For example, Name="MBOX" Icon="mbox.png" adds ("mbox", the
                                    // assembly folder followed by \Images\mbox.png). The name is
                                    // lower-cased so it matches lookups made with ToLower.
                                    m_dtCategoryAndIcon.Rows.Add(

                                        Convert.ToString(node.Attributes["Name"].Value).ToLower(),
                                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\" + Convert.ToString(node.Attributes["Icon"].Value));
                                }
                            }
                            catch (Exception e)
                            {
                                // Logs per-element failures with the "foreach" marker.
                                m_objLogFile.LogError(CLASS_NAME, "LoadSupportedSourceTypesAndIcon", "foreach", e);
                            }
                        }
                    }
                }
                else
                {
                    // The message text refers to the attachment category file even though this
                    // loader reads the source-types file.
                    throw new Exception("Attachment category and icon file could not be found at location '" + SupportedSourceTypesAndIconXmlFilePath + "'");
                }
            }
            catch (Exception e)
            {
                // Logs every error from this loader, including the missing-file exception thrown
                // above.
                m_objLogFile.LogError(CLASS_NAME, "LoadSupportedSourceTypesAndIcon", e);
            }
        }

        /// <summary>
        /// This function will load the Supported Export Types and their icon in an internal datatable
        /// </summary>
        /// <remarks>This is used for Display Export Types and their Icons in Export Type Tab page in Export
        /// Mail Settings window</remarks>
        /// <param name="SupportedDestinationTypesAndIconXmlFilePath"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadSupportedDestinationTypesAndIcon(string SupportedDestinationTypesAndIconXmlFilePath)
        {
            // Same steps as the other two loaders: the writer names and icons also go into
            // m_dtCategoryAndIcon, so all three share one table and one set of image keys.
            try
            {
                // A missing file throws below and is logged.
                if (File.Exists(SupportedDestinationTypesAndIconXmlFilePath))
                {
                    // The file is read through FileProtection, like the other two loaders.
                    TORTEZA.MailExaminerCommon.FileProtection objFileProtection = new TORTEZA.MailExaminerCommon.FileProtection();
                    // DecryptXMLFile supplies the XML text to parse.
                    string strXmlContent = objFileProtection.DecryptXMLFile(SupportedDestinationTypesAndIconXmlFilePath);
                    // Empty text means nothing is added and nothing is logged.
                    if (!String.IsNullOrEmpty(strXmlContent))
                    {
                        // Parse failures are logged by the outer catch.
                        XmlDocument objDoc = new XmlDocument();
                        objDoc.LoadXml(strXmlContent);
                        // Writers are also described by Type elements.
                        XmlNodeList objNodeList = objDoc.GetElementsByTagName("Type");
                        // A document with no Type elements is logged as an error.
                        if (objNodeList == null || objNodeList.Count == 0)
                        {
                            // Thrown here and logged by the outer catch; the caller never sees it.
                            throw new Exception("Tag Type could not be found in SupportedDestinationTypesAndIconXmlFile");
                        }
                        // Each element is handled in its own try.
                        foreach (XmlNode node in objNodeList)
                        {
                            // A failure for one element is logged and the next element is tried.
                            try
                            {
                                // Elements lacking Name or Icon are skipped.
                                if (node.Attributes["Name"] != null && node.Attributes["Icon"] != null)
                                {
                                    // The icon file name is joined to the Images folder beside the
                                    // running assembly. The icon file itself is not checked until
                                    // AddCategoryImagesToImageList reads it.
                                    m_dtCategoryAndIcon.Rows.Add(

                                        Convert.ToString(node.Attributes["Name"].Value).ToLower(),
                                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\" + Convert.ToString(node.Attributes["Icon"].Value));
                                }
                            }
                            catch (Exception e)
                            {
                                // Per-element failures are logged with the "foreach" marker.
                                m_objLogFile.LogError(CLASS_NAME, "LoadSupportedDestinationTypesAndIcon", "foreach", e);
                            }
                        }
                    }
                }
                else
                {
                    // A missing file is logged through the outer catch.
                    throw new Exception("Writers and their icons file could not be found at location '" + SupportedDestinationTypesAndIconXmlFilePath + "'");
                }
            }
            catch (Exception e)
            {
                // Every error stops here; nothing is thrown to the caller.
                m_objLogFile.LogError(CLASS_NAME, "LoadSupportedDestinationTypesAndIcon", e);
            }
        }

        /// <summary>
        /// This function will add images to an already created
        /// ImageList, images are taken from the m_dtCategoryAndIcon datatable
        /// </summary>
        /// <param name="p_objImageList">An already created ImageList</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddCategoryImagesToImageList(ref ImageList p_objImageList)
        {
            // Tracks the index of the last image added so it can be written back to each row.
            int ImageIndex = 0;
            try
            {
                // Starting one below the current count means the first new image gets index Count.
                // For example, a list already holding 3 images starts at 2, and the first category
                // gets index 3.
                ImageIndex = p_objImageList.Images.Count - 1;

                // Reads every row that the Load methods added to m_dtCategoryAndIcon, in table
                // order.
                foreach (DataRow row in m_dtCategoryAndIcon.Rows)
                {
                    // A row whose icon file is missing or unreadable is logged and skipped. Its
                    // ImageIndex stays unset and the counter does not advance, so later indexes
                    // still match the list.
                    try
                    {
                        string Category = Convert.ToString(row["Category"]);
                        string IconPath = Convert.ToString(row["IconPath"]);
                        // The file is read fully into memory first, and the image is built from
                        // that MemoryStream rather than from the path.
                        Image objImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(IconPath)));
                        // Each image gets the lower-cased category as its key, so it can also be
                        // looked up by name in the ImageList.
                        p_objImageList.Images.Add(Category.ToLower(), objImage);
                        // The counter is bumped only after Add succeeds, keeping it equal to the
                        // new image's position.
                        ImageIndex += 1;
                        // ImageIndex is stored as text in the row. GetCategoryIconImageIndex later
                        // parses it back with Int32.TryParse.
                        row["ImageIndex"] = Convert.ToString(ImageIndex);
                    }
                    catch (Exception e)
                    {
                        // Logs per-row failures with a "for" marker and moves to the next row.
                        m_objLogFile.LogError(CLASS_NAME, "AddCategoryImagesToImageList", "for", e);
                    }
                }
            }
            catch (Exception e)
            {
                // Reached if the list or table is null; no images are added in that case.
                m_objLogFile.LogError(CLASS_NAME, "AddCategoryImagesToImageList", e);
            }
        }

        /// <summary>
        /// This function will assign the CategoryIconImageList
        /// to m_ImageList so that it can be fetched anywhere.
        /// </summary>
        /// <param name="imgageListToCopy">CategoryIconImageList</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CopyImageList(ImageList imgageListToCopy)
        {
            // Stores the reference, not a copy, so later changes to the passed list are also seen
            // through m_ImageList.
            try
            {
                // FillListViewWithSupportedTypes and GetCategoryIconsImageList both read this
                // field.
                m_ImageList = imgageListToCopy;
            }
            catch (Exception e)
            {
                // Assigning a field cannot normally throw, so this handler is not expected to run.
                m_objLogFile.LogError(CLASS_NAME, "CopyImageList", e);
            }
        }

        /// <summary>
        /// Gets CategoryIconImageList
        /// </summary>
        /// <returns>CategoryIconImageList</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ImageList GetCategoryIconsImageList()
        {
            // Returns null until CopyImageList has been called.
            return m_ImageList;
        }

        /// <summary>
        /// This function will fill the supported readers or types to the
        /// PST, Mbox, EML etc. in a listview.
        /// </summary>
        /// <param name="p_objListView">Listview to fill</param>
        /// <param name="p_ListOfSupportedTypes">Supported Types</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void FillListViewWithSupportedTypes(ref ListView p_objListView, ArrayList p_ListOfSupportedTypes)
        {
            // Errors before the loop, such as a list view with no columns, are logged and no items
            // are added.
            try
            {
                // The Details view is needed for the column width and small icons set below to
                // take effect.
                p_objListView.View = View.Details;
                // m_ImageList is whatever CopyImageList last stored; it is null if that was never
                // called, and then the items show no icons.
                p_objListView.SmallImageList = m_ImageList;
                // Needs at least one column; with none, indexing Columns[0] throws before any item
                // is added.
                p_objListView.Columns[0].Width = p_objListView.Width;
                // Items are added after any already in the list; the list is not cleared first.
                for (int i = 0; i < p_ListOfSupportedTypes.Count; i++)
                {
                    // A bad element is logged and skipped so the remaining readers are still
                    // listed.
                    try
                    {
                        // Null entries are skipped.
                        if (p_ListOfSupportedTypes[i] != null)
                        {
                            // Each element must be a ReaderDetails; any other type throws
                            // InvalidCastException, which is logged with the "for" marker.
                            MailExaminerManager.MailExaminerManager.ReaderDetails objReader = (MailExaminerManager.MailExaminerManager.ReaderDetails)p_ListOfSupportedTypes[i];
                            // Readers with no name are left out of the list.
                            if (objReader != null && !String.IsNullOrEmpty(objReader.Name))
                            {
                                ListViewItem item = new ListViewItem();
                                // For example, Name "PST" with Extensions "*.pst" gives the text
                                // "PST (*.pst )". The same string is used as the item key.
                                item.Text = objReader.Name + " (" + objReader.Extensions + " )";
                                item.Name = objReader.Name + " (" + objReader.Extensions + " )";
                                // The icon index is looked up by reader name and is 404 when no
                                // matching category is found.
                                item.ImageIndex = GetCategoryIconImageIndex(objReader.Name);
                                // The Tag carries the parsed scan-mode flags, so whoever reads the
                                // selected item can see which scan modes the reader supports.
                                item.Tag = GetReaderSupportedScanModesObject(objReader.SupportedScanModes);
                                p_objListView.Items.Add(item);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Per-item failures are logged with the "for" marker.
                        m_objLogFile.LogError(CLASS_NAME, "FillListViewWithSupportedTypes", "for", e);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs errors from setting up the list view before the loop.
                m_objLogFile.LogError(CLASS_NAME, "FillListViewWithSupportedTypes", e);
            }
        }

        /// <summary>
        /// This function will extract supported scan modes from the comma delimited string
        /// and will return in an object of MessageClass.ReaderSupportedScanModes
        /// </summary>
        /// <param name="CommaSeperatedScanModes"></param>
        /// <returns>MessageClass.ReaderSupportedScanModes</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MessageClass.ReaderSupportedScanModes GetReaderSupportedScanModesObject(string CommaSeperatedScanModes)
        {
            // A new object is returned even for empty input, with no flag set by this method.
            MessageClass.ReaderSupportedScanModes objReaderSupportedScanModes = new MessageClass.ReaderSupportedScanModes();
            try
            {
                // Null or empty input skips parsing.
                if (!String.IsNullOrEmpty(CommaSeperatedScanModes))
                {
                    // Leading and trailing commas are removed first, then surrounding whitespace,
                    // before splitting. For example, "Advance,Quick," becomes "Advance,Quick" and
                    // sets both flags.
                    CommaSeperatedScanModes = CommaSeperatedScanModes.Trim(',');
                    CommaSeperatedScanModes = CommaSeperatedScanModes.Trim();
                    string[] SupportedScanModes = CommaSeperatedScanModes.Split(',');
                    if (SupportedScanModes != null && SupportedScanModes.Length > 0)
                    {
                        // Each piece is matched on its own, so the order of modes in the string
                        // does not matter.
                        for (int i = 0; i < SupportedScanModes.Length; i++)
                        {
                            // A failure on one piece is logged and parsing continues with the
                            // next.
                            try
                            {
                                // Empty pieces, such as the one between ",," in "Quick,,Advance",
                                // are skipped.
                                if (!String.IsNullOrEmpty(SupportedScanModes[i]))
                                {
                                    // The comparison ignores case, so "advance" or "ADVANCE" both
                                    // set AdvanceScan.
                                    if (MessageClass.ScanType.Advance.ToString().ToLower() == SupportedScanModes[i].ToLower())
                                    {
                                        objReaderSupportedScanModes.AdvanceScan = true;
                                    }
                                    else if (nameof(MessageClass.ScanType.Quick).ToLower() == SupportedScanModes[i].ToLower())
                                    {
                                        // Any piece that is neither mode name is ignored without
                                        // logging.
                                        objReaderSupportedScanModes.QuickScan = true;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Logged under the name "GetSupportedScanModes" rather than this
                                // method's own name.
                                m_objLogFile.LogError(CLASS_NAME, "GetSupportedScanModes", "for", e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any outer error is logged and the object built so far is returned.
                m_objLogFile.LogError(CLASS_NAME, "GetSupportedScanModes", e);
            }
            return objReaderSupportedScanModes;
        }

        /// <summary>
        /// This function will get the image index of the image which
        /// need to be displayed for the Category
        /// </summary>
        /// <param name="Category">name of the reader, types, etc.</param>
        /// <returns> and image index is returned</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetCategoryIconImageIndex(string Category)
        {
            // 404 is the value returned when no usable index is found.
            int ImageIndex = 404;
            try
            {
                // Looks in m_dtReadersAndIcon, not m_dtCategoryAndIcon, and filters on a Category
                // column, so that table must have the shape made by GetBlankCategoryIconDataTable.
                // The name is lower-cased to match the lower-case names stored by the loaders.
                DataRow[] datarow = m_dtReadersAndIcon.Select("Category='" + Category.ToLower() + "'");
                // No matching row is treated as an error so that it gets logged.
                if (datarow == null || datarow.Length == 0)
                {
                    // Caught below, so the caller still gets 404.
                    throw new Exception("Unable to get imageIndex for category '" + Category + "'");
                }
                // Only the first matching row is used.
                string strImageInedex = Convert.ToString(datarow[0]["ImageIndex"]);

                // TryParse writes 0 into ImageIndex when it fails, which is why the value is reset
                // to 404 below.
                bool DidConvert = Int32.TryParse(strImageInedex, out ImageIndex);

                if (!DidConvert)
                {
                    // Restores 404 after a failed parse, for example when the row's ImageIndex was
                    // never filled in.
                    ImageIndex = 404;
                }

            }
            catch (Exception e)
            {
                // A null Category also ends up here through ToLower, and 404 is returned.
                m_objLogFile.LogError(CLASS_NAME, "GetCategoryIconImageIndex", e);
            }

            // Returns the parsed index or 404.
            return ImageIndex;
        }

        /// <summary>
        /// This function will return an image byte array, by fetching the image
        /// path from the m_dtCategoryAndIcon and reading the contents
        /// from the image into a byte array.
        /// </summary>
        /// <param name="Category">Category whose image bytes are needed.</param>
        /// <returns>Image as byte array</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal byte[] GetCategoryIconImage(string Category)
        {
            // Null is returned when no row matches or the icon file cannot be read.
            byte[] imageAsBytes = null;
            try
            {
                // The name is used as given, without ToLower, while the loaders store lower-case
                // names. So the caller must pass a lower-case category such as "pst".
                DataRow[] datarow = m_dtCategoryAndIcon.Select("Category='" + Category + "'");
                // Uses the first matching row only.
                if (datarow != null && datarow.Length > 0 && datarow[0] != null)
                {
                    // Reads the icon file from disk on each call; nothing is cached.
                    imageAsBytes = File.ReadAllBytes(Convert.ToString(datarow[0]["IconPath"]));
                }
            }
            catch (Exception e)
            {
                // A missing icon file or missing column is logged, and null is returned.
                m_objLogFile.LogError(CLASS_NAME, "GetCategoryIconImage", e);
            }
            // Null means no matching category or a failed read.
            return imageAsBytes;
        }

        /// <summary>
        /// This function will return a blank DataTable with the given
        /// Columns Type and IconPath.
        /// </summary>
        ///<remarks>
        ///This datatable will be used for storing all the reader or
        ///types like PST, Mbox, EML etc with there corresponing icon image path.
        ///This type of datatable will help in adding new readers in future
        ///by just adding new rows in this datatable.
        /// </remarks>
        /// <returns>Blank Datatable with columns Type and IconPath</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetBlankReadersIconDataTable()
        {
            // Each call replaces m_dtReadersAndIcon with a fresh empty table, so rows added before
            // are lost.
            try
            {
                // The returned reference is the field itself, so rows the caller adds also appear
                // in m_dtReadersAndIcon.
                m_dtReadersAndIcon = new System.Data.DataTable();
                DataColumn dcPstAndIconType = new DataColumn();
                // All three columns are strings, which is why ImageIndex values are stored and
                // parsed as text.
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                dcPstAndIconType.ColumnName = "Type";
                // This table's key column is Type, while GetCategoryIconImageIndex filters on
                // Category. A Select on this shape therefore throws and returns 404.
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

                dcPstAndIconType = new DataColumn();
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                dcPstAndIconType.ColumnName = "IconPath";
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

                dcPstAndIconType = new DataColumn();
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                // ImageIndex is defined as text here too, matching what
                // AddCategoryImagesToImageList writes.
                dcPstAndIconType.ColumnName = "ImageIndex";
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

            }
            catch (Exception e)
            {
                // Logged on failure; the field may then hold a table with only some of its
                // columns.
                m_objLogFile.LogError(CLASS_NAME, "GetBlankReadersIconDataTable", e);
            }
            // Whichever of the two blank-table methods ran last decides the layout of
            // m_dtReadersAndIcon.
            return m_dtReadersAndIcon;
        }

        /// <summary>
        /// This function will return a blank DataTable with the given
        /// Columns Category and IconPath.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetBlankCategoryIconDataTable()
        {
            // Also assigns m_dtReadersAndIcon, not m_dtCategoryAndIcon, and replaces any table
            // that was there.
            try
            {
                // The new table starts empty, so it must be filled again after this call.
                m_dtReadersAndIcon = new System.Data.DataTable();
                DataColumn dcPstAndIconType = new DataColumn();
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                // This Category column is the one GetCategoryIconImageIndex filters on.
                dcPstAndIconType.ColumnName = "Category";
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

                dcPstAndIconType = new DataColumn();
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                // IconPath stores the full path to the image file.
                dcPstAndIconType.ColumnName = "IconPath";
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

                dcPstAndIconType = new DataColumn();
                dcPstAndIconType.DataType = System.Type.GetType("System.String");
                // ImageIndex holds the index as text for later parsing.
                dcPstAndIconType.ColumnName = "ImageIndex";
                m_dtReadersAndIcon.Columns.Add(dcPstAndIconType);

            }
            catch (Exception e)
            {
                // On failure the field may be left with only some of its columns.
                m_objLogFile.LogError(CLASS_NAME, "GetBlankCategoryIconDataTable", e);
            }
            // Callers and m_dtReadersAndIcon share this same table instance.
            return m_dtReadersAndIcon;
        }

        /// <summary>
        /// This function will get attachment category and icon in an image list
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ImageList GetAttachmentCategoriesIconImageList()
        {
            // No list is built; the method returns null on every call.
            ImageList p_objImageList = null;
            return p_objImageList;
        }
        #endregion

        /// <summary>
        /// This function will get mail content in RTF format from the mail object.
        /// </summary>
        /// <param name="p_objMail">Mail object</param>
        /// <returns>Mail Content in RTF format</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetRTFView(TORTEZA.SysMessagingItems.Mail p_objMail)
        {
            // Null is returned when the mail is null or reading RTFBody fails.
            string RTFBody = null;

            try
            {
                // A null mail is turned into an exception so that it is logged.
                if (p_objMail == null)
                {
                    throw new Exception("Mail object is null.");
                }
                // Returns the RTFBody property as it is, with no conversion.
                RTFBody = p_objMail.RTFBody;
            }
            catch (Exception e)
            {
                // Errors are logged, and the caller gets null.
                m_objLogFile.LogError(CLASS_NAME, "GetRTFView", e);
            }
            finally
            {
                // Clears only the method's own parameter copy; the caller's reference to the mail
                // is unaffected.
                p_objMail = null;
            }

            // Null means no RTF content was obtained.
            return RTFBody;
        }

        /// <summary>
        /// This function will add image to gridfiewcolumn's header.
        /// </summary>
        /// <remarks> 
        /// Earlier gridview had button column at 0th column and hence attachment column's index was 4
        /// but after enhancement, attachmentload column's index is 0
        /// </remarks>
        /// <param name="dataGridView">gridview object</param>
        /// <param name="ColumnIndex">index of column 0 or default</param>
        /// <param name="objImage">image which need to be added to the gridfiewcolumn's header</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddImageToDataGridViewColumnHeader(System.Windows.Forms.DataGridView dataGridView, int ColumnIndex, Image objImage)
        {
            // Any failure, such as an invalid column index, is logged and no picture box is added.
            try
            {
                // Row index -1 returns the header cell's rectangle, and true cuts it to the
                // visible part. A column scrolled out of view gives an empty rectangle at 0,0.
                Rectangle imgHeaderColumn = dataGridView.GetCellDisplayRectangle(ColumnIndex, -1, true);
                // The image sits in a separate PictureBox control on top of the header, not drawn
                // into the header cell.
                PictureBox pic = new PictureBox();
                pic.Width = 16;
                pic.Height = 16;
                pic.Image = objImage;
                pic.BorderStyle = BorderStyle.None;
                pic.BackColor = System.Drawing.Color.Transparent;
                // Offset 4 pixels right and 3 down from the header cell's top-left corner. For a
                // header at (120, 0), the icon goes to (124, 3).
                pic.Location = new Point(imgHeaderColumn.Location.X + 4,
                    imgHeaderColumn.Location.Y + 3);

                // The position is fixed when this runs and does not follow later column resizing
                // or scrolling. Each call adds another PictureBox.
                dataGridView.Controls.Add(pic);


            }
            catch (Exception e)
            {
                // Logged under the name "addAttachmentImage".
                m_objLogFile.LogError(CLASS_NAME, "addAttachmentImage", e);
            }
        }

        /// <summary>
        /// This function will return all the supported Source types.
        /// </summary>
        /// <returns>All the Supported Source types</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ArrayList GetAllSupportedSourceTypes()
        {
            // Starting with an empty list means a failed fetch leaves the field as an empty list
            // instead of null. The field itself can still be null if the manager returns null.
            m_SupportedSourceTypes = new ArrayList();
            try
            {
                // Replaces the field with the manager's list, which callers share through the
                // return value.
                m_SupportedSourceTypes = m_objManager.GetAllSupportedSourceTypes();
            }
            catch (Exception e)
            {
                // The error is logged and the empty list from above is kept.
                m_objLogFile.LogError(CLASS_NAME, "GetAllSupportedSourceTypes", e);
            }

            // Returns the same list that is stored in m_SupportedSourceTypes.
            return m_SupportedSourceTypes;
        }

        /// <summary>
        ///  This function will provide all the supported destination types.
        /// </summary>
        /// <returns>All the supported destination types.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ArrayList GetDestinationTypes()
        {
            // Unlike GetAllSupportedSourceTypes, this result is not kept in a field, so the
            // manager is queried on every call.
            try
            {
                ArrayList array = new ArrayList();
                // The list created on the line above is replaced right away by the manager's
                // result.
                array = m_objManager.GetAllSupportedDestinationTypes();
                // Returns the manager's list as given.
                return array;
            }
            catch (Exception e)
            {
                // Errors are logged and fall through to the null return.
                m_objLogFile.LogError(CLASS_NAME, "GetDestinationTypes", e);
            }
            // Null means the manager call threw.
            return null;
        }

        /// <summary>
        /// Returns the manager's naming conventions, or null if the call throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ArrayList GetNamingConventions()
        {
            // Follows the same pattern as GetDestinationTypes.
            try
            {
                ArrayList array  = new ArrayList();
                // The empty list from the line above is replaced by the manager's result.
                array = m_objManager.GetNamingConventions();
                // Returns the manager's list as given.
                return array;
            }
            catch (Exception e)
            {
                // Errors are logged under the name "GetDestinationTypes", so log entries from this
                // method carry that label.
                m_objLogFile.LogError(CLASS_NAME, "GetDestinationTypes", e); 
            }
            // Null means the manager call threw.
            return null;
        }
        
        /// <summary>
        /// Looks up the file extension of the writer whose name matches f_strSelExpType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetSelectedExportTypeExtension(string f_strSelExpType)
        {
            // Stays null when no writer matches or the list cannot be read.
            string strExtension = null;
            try
            {
                // Queries the manager again on each call, since GetDestinationTypes does not
                // cache.
                ArrayList DestinationTypes = GetDestinationTypes();

                // A null list, or an element that is not a WriterDetails, throws here, outside the
                // inner try. That ends the search and is logged by the outer catch.
                foreach (MailExaminerManager.MailExaminerManager.WriterDetails objWriter in DestinationTypes)
                {
                    try
                    {
                        // The name match is exact and case-sensitive. The first match wins, so
                        // "PST" does not match "pst".
                        if (objWriter.Name == f_strSelExpType)
                        {
                            // Returns the Extensions text exactly as the writer gives it.
                            strExtension = objWriter.Extensions;
                            // Stops at the first writer with a matching name.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors from a single writer are logged with the "foreach" marker.
                        m_objLogFile.LogError(CLASS_NAME, "GetSelectedExportTypeExtension", "foreach", e);
                    }
                }
            }
            catch (Exception e)
            {
                // A null list from GetDestinationTypes lands here and null is returned.
                m_objLogFile.LogError(CLASS_NAME, "GetSelectedExportTypeExtension", e);
            }
            // Null when nothing matched.
            return strExtension;
        }

        /// <summary>
        /// This function will the get the evidence type?
        /// it will check if the selected evidence node is mail or attachment.
        /// </summary>
        /// <param name="SelectedEvidenceTreeNodeText">Selected Node Text</param>
        /// <returns>evidenceTab</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MailExaminer.UserControls.EvidenceList.evidenceTab GetEvidenceType(string SelectedEvidenceTreeNodeText)
        {
            // Holds the node text after its count has been stripped.
            string NodeTextWithoutCount = null;
            // Default is returned for any node text that matches none of the three names.
            MailExaminer.UserControls.EvidenceList.evidenceTab evidenceTabType = UserControls.EvidenceList.evidenceTab.Default;
            try
            {
                // The count shown on the tree node is removed before comparing, so only the bare
                // label is matched.
                NodeTextWithoutCount = GetEvidenceTreeNodeTextWithoutCount(SelectedEvidenceTreeNodeText);

                // All three comparisons ignore case.
                if (NodeTextWithoutCount.ToLower() == MessageClass.constants.EvidenceListConstants.MailTabName.ToLower())
                {
                    // The node is the mail tab.
                    evidenceTabType = MailExaminer.UserControls.EvidenceList.evidenceTab.Mails;
                }
                else if (NodeTextWithoutCount.ToLower() == MessageClass.constants.EvidenceListConstants.AttachmentTabName.ToLower())
                {
                    // The node is the attachment tab.
                    evidenceTabType = MailExaminer.UserControls.EvidenceList.evidenceTab.Attachment;
                }
                else if (NodeTextWithoutCount.ToLower() == MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower())
                {
                    // The node is the node for all evidence.
                    evidenceTabType = MailExaminer.UserControls.EvidenceList.evidenceTab.All;
                }
            }
            catch (Exception e)
            {
                // A null node text throws in ToLower, is logged here, and Default is returned.
                m_objLogFile.LogError(CLASS_NAME, "GetEvidenceType", e);
            }
            // Returns the matched tab type, or Default.
            return evidenceTabType;
        }

        /// <summary>
        /// Collects the MailID of every row in the given folder's data source, taking it from the
        /// first file path whose folder details contain that folder ID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ArrayList GetMailIdsForFolderIds(string p_strUniqueFolderID)
        {
            // Holds the name used for error logging.
            string FUN_NAME = "GetMailIdsForFolderIds";
            // An empty list is returned when no file contains the folder or an error occurs.
            ArrayList MailIdList = new ArrayList();

            // Reads m_dictFilePathAndFolderDetails without taking
            // lockDictionaryContainingDataTable, unlike the two selection checks below.
            try
            {
                // Files are checked in dictionary order; the first one holding the folder ID is
                // used.
                foreach (string strFilePath in m_dictFilePathAndFolderDetails.Keys)
                {
                    // Only files that hold this folder ID are read.
                    if (m_dictFilePathAndFolderDetails[strFilePath].ContainsKey(p_strUniqueFolderID))
                    {
                        // Each row in the folder's data source is expected to have a NodeDetails
                        // object in its ID column.
                        foreach (DataRow row in m_dictFilePathAndFolderDetails[strFilePath][p_strUniqueFolderID].DataSource.Rows)
                        {
                            // The NodeDetails Tag must be a MailID; any other value throws a cast
                            // error. That stops the collection, and only the IDs gathered so far
                            // are returned.
                            MailIdList.Add((MailID)((NodeDetails)row[MessageClass.constants.MailsDTCols.ID]).Tag);
                        }
                        // Other files are not searched once the folder has been found.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // On error the partly filled list is still returned.
                m_objLogFile.LogError(CLASS_NAME, FUN_NAME, e);
            }
            // The list holds the MailID of each row read.
            return MailIdList;
        }

        /// <summary>
        /// This function will add comments in the existing Evidence datatable
        /// </summary>
        /// <param name="p_strType">Type of comment, mail or attachment</param>
        /// <param name="p_strId">Complete id as folderid+mailid                 
        /// </param>
        /// <param name="p_strComment">Comment</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void addcommentsInEvidenceDataTable(string p_strType, string p_strId, string p_strComment)
        {
            // A missing row makes the [0] index throw IndexOutOfRangeException, which is logged,
            // and no comment is written.
            try
            {
                // Stays null for any type that is neither case below, and then nothing is written.
                DataRow[] evidenceDtRow = null;

                // Only the mail and attachment type constants are handled; any other type does
                // nothing.
                switch (p_strType)
                {
                    // Handles comments on mails.
                    case MessageClass.constants.MailsDTCols.MAILS:
                        // The mail lookup filters only on the complete mail ID, without the
                        // evidence type used by SetSelectAllColValueForMailsInEvidenceDT.
                        evidenceDtRow = m_dtEvidenceList.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + p_strId + "'");
                        // Writes the comment to the first matching row only.
                        evidenceDtRow[0][MessageClass.constants.MailsDTCols.COMMENTS] = p_strComment;
                        // Ends the mail case.
                        break;
                    // Handles comments on attachments.
                    case MessageClass.constants.AttachmentsDTCols.ATTACHMENTS:
                        // Filters on the complete attachment ID and writes to the first match.
                        evidenceDtRow = m_dtEvidenceList.Select(MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "='" + p_strId + "'");
                        // Overwrites any comment the row already holds.
                        evidenceDtRow[0][MessageClass.constants.AttachmentsDTCols.COMMENTS] = p_strComment;
                        // Ends the attachment case.
                        break;
                }
            }
            catch (Exception e)
            {
                // The lookup and write errors above are logged here, so the caller cannot tell
                // whether the comment was stored.
                m_objLogFile.LogError(CLASS_NAME, "addcommentsInEvidenceDataTable", e);
            }
        }

        /// <summary>
        /// This function used to create an instance of the writer
        /// </summary>
        /// <param name="ExportType">Type of writer</param>
        /// <param name="p_DllPath"></param>
        /// <param name="p_DllsXmlFilePath">Xml path of the writer</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal object CreateWriterInstance(string ExportType, string p_DllPath, string p_DllsXmlFilePath)
        {
            // Null is returned when either file is missing or the manager call fails.
            object objectContainingWriterInstance = null;
            try
            {
                // Both paths are checked before creating the instance, so a missing file is
                // reported with its path.
                if (!File.Exists(p_DllPath))
                {
                    // Thrown here and logged below; the caller gets null.
                    throw new Exception("unable to find dll at location '" + p_DllPath + "'");
                }

                // The XML path is checked as well before creating the writer.
                if (!File.Exists(p_DllsXmlFilePath))
                {
                    // Thrown here and logged below; the caller gets null.
                    throw new Exception("Unable to find dlls xml file at location '" + p_DllsXmlFilePath + "'");
                }
                // The last two arguments to CreateInstance are passed as null.
                objectContainingWriterInstance = m_objManager.CreateInstance(ExportType, p_DllPath, p_DllsXmlFilePath, null, null);
            }
            catch (Exception e)
            {
                // Logged under the name "CreateInstance".
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", e);
            }
            // Returns the created writer, or null.
            return objectContainingWriterInstance;
        }

        /// <summary>
        /// This function will check if all the grid items(mails) are selected
        /// </summary>
        /// <param name="p_objFolderID">Folder ID</param>
        /// <returns>true or false</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool AllMailGridItemsSelected(FolderID p_objFolderID, string p_strFilePath)
        {
            // False is returned on any error, such as a folder ID missing from either dictionary.
            bool boolSelected = false;
            // A folder ID missing from any dictionary throws KeyNotFoundException, which is
            // logged, and false is returned.
            try
            {
                string uniqueFolderID = null;
                // The unique folder ID is the key into the selection dictionaries and the folder
                // details.
                uniqueFolderID = p_objFolderID.GetUniqueFolderID();
                // The global current context decides which tables are compared; p_strFilePath is
                // used only outside the evidence list.
                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                {
                    // Counts every mail row in the evidence list, not only those from this folder.
                    DataRow[] drs = m_dtEvidenceList.Select("EvidenceType='" + MessageClass.EvidenceType.Mails.ToString().ToLower() + "'");
                    // True when the number of selected IDs for the folder equals that count. For
                    // example, 10 selected IDs against 10 mail rows gives true, and 9 gives false.
                    if (m_dicExpEvidenceMails[uniqueFolderID].MailIdList.Count == drs.Length)
                    {
                        // Every mail row is counted as selected.
                        boolSelected = true;
                    }
                    else
                    {
                        // Some mail rows are not selected.
                        boolSelected = false;
                    }
                }
                else
                {
                    // The lock guards the folder data tables against changes from other threads
                    // while the row count is read.
                    lock (lockDictionaryContainingDataTable)
                    {
                        // True when the folder's selected IDs equal its row count; for example, 25
                        // selected out of 25 rows gives true.
                        if (m_dicExpMails[uniqueFolderID].MailIdList.Count == m_dictFilePathAndFolderDetails[p_strFilePath][uniqueFolderID].DataSource.Rows.Count)
                        {
                            // Every row in the folder's grid is selected.
                            boolSelected = true;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Logged, and false is returned.
                m_objLogFile.LogError(CLASS_NAME, "AllMailGridItemsSelected", e);
            }
            return boolSelected;
        }

        /// <summary>
        /// This function will check if all the grid items(mails) are unselected
        /// </summary>
        /// <param name="p_objFolderID">FolderID</param>
        /// <returns>true or false</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool AllMailGridItemsUnSelected(FolderID p_objFolderID, string p_strFilePath)
        {
            // False on error, such as a missing folder or file key.
            bool boolUnSelected = false;
            try
            {
                // The same unique folder ID key is used as in AllMailGridItemsSelected.
                string uniqueFolderID = p_objFolderID.GetUniqueFolderID();
                // Uses the same lock as AllMailGridItemsSelected, so the count and rows are read
                // together.
                lock (lockDictionaryContainingDataTable)
                {
                    // Returns true whenever the counts differ. For example, 3 selected out of 10
                    // rows returns true, while 10 out of 10 returns false; it does not check for
                    // zero selections.
                    if (m_dicExpMails[uniqueFolderID].MailIdList.Count != m_dictFilePathAndFolderDetails[p_strFilePath][uniqueFolderID].DataSource.Rows.Count)
                    {
                        // Not every row in the folder is selected.
                        boolUnSelected = true;
                    }
                }
            }
            catch (Exception e)
            {
                // A missing key or other error is logged, and false is returned.
                m_objLogFile.LogError(CLASS_NAME, "AllMailGridItemsUnSelected", e);
            }
            return boolUnSelected;
        }

        #endregion
    }


}
