/*
 * Exports mail items, contacts and attachments to files, either by copying an item's EML file
 * directly or by passing the item to a writer object loaded from a DLL. Each result is reported as
 * a WriterExportInfo through the eGetExpPrgInfo event. CreateInstance loads a writer, hooks its
 * drive-full, success and failure events, and stores it in a DataTable keyed by export type.
 * ExportGenericMsgItem builds a file name from the chosen naming convention and an optional
 * cleaned folder hierarchy, then takes the EML copy path or finds the writer for the export type
 * in that table. Writer and naming-convention lists are read on demand from encrypted XML files.
 * StopExport and ResumeDriveWaitOne steer a running ExportEml through a shared flag and an
 * AutoResetEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Logger;
using System.Reflection;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;
using System.Xml;
using TORTEZA.WriterManager;
using TORTEZA.MessagingHelper;
using System.Threading;
namespace MailExaminerManager.Classes
{
    class WriterManager
    {
        #region Variables
        const string CLASS_NAME = "WriterManager";
        /// <summary>
        /// Static, so every instance shares it. Most methods here log the exceptions they catch to
        /// it and carry on instead of rethrowing.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");
        private Dictionary<string, IWriter> m_dictFilePathsAndExportObjs;
        /// <summary>
        /// Raised with one WriterExportInfo per finished item. It comes from the writer callbacks,
        /// from ExportEml and ExportAttachment, and from the error paths of ExportGenericMsgItem.
        /// </summary>
        internal event GetExpPrgInfo eGetExpPrgInfo;
        internal delegate void GetExpPrgInfo(WriterExportInfo p_objWriterExpInfo);
        /// <summary>
        /// Raised when a writer reports a full drive. ExportEml also raises it from a separate
        /// thread when it finds under 10 MB free, and then waits until ResumeDriveWaitOne is
        /// called.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        public delegate void ExportDriveFullInfo();
        private TORTEZA.WriterManager.WriterManager objWriterManager;
        /// <summary>
        /// Has two columns, export type text and writer object. CreateInstance fills it,
        /// ExportGenericMsgItem queries it with DataTable.Select, and ResetVariables empties it.
        /// </summary>
        private DataTable m_dtWriterMapping;
        /// <summary>
        /// Set to the writer chosen for the current item in ExportGenericMsgItem and cleared in
        /// that method's finally block, so it only holds a value during that call.
        /// </summary>
        private IWriter m_objWriter;
        /// <summary>
        /// Starts non-signalled. ExportEml blocks on it after an IOException on a nearly full
        /// drive, and ResumeDriveWaitOne sets it so the copy is retried. Because it is auto-reset,
        /// each Set releases one wait.
        /// </summary>
        public AutoResetEvent m_objAutoResetExport;
        private bool m_blExportEventRegistered;
        /// <summary>
        /// Set by StopExport and read by ExportEml. ExportEml then skips copying the next EML file,
        /// deletes its source and clears the flag again.
        /// </summary>
        private bool m_blStopFlag = false;
        private Object m_objLock = new Object();
        #endregion Variables

        #region Constructor
        public WriterManager()
        {
            m_dictFilePathsAndExportObjs = new Dictionary<string, IWriter>();
            try
            {
                m_objAutoResetExport = new AutoResetEvent(false);
                objWriterManager = new TORTEZA.WriterManager.WriterManager();
                m_dtWriterMapping = GetBlankWriterMappingDataTable();
            }
            catch (Exception ex)
            {
                // On failure the exception is only logged. If objWriterManager stays null,
                // CreateInstance later throws and logs its own null-object message.
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }
        #endregion

        #region register events
        /// <summary>
        /// Ties a writer's drive-full, success and failure events to this class's handlers. Each
        /// handler is removed before it is added, so calling this again for the same writer leaves
        /// one subscription of each rather than reporting results twice. Removing a handler that
        /// was never attached does nothing.
        /// </summary>
        internal void RegisterEvents(ref IWriter p_objIWriter)
        {
            string FunctionName = "RegisterEvents";
            try
            {
                p_objIWriter.OnExportDriveFull -= new ExportDriveFull(objIExport_eDriveFullInfo);
                p_objIWriter.OnExportDriveFull += new ExportDriveFull(objIExport_eDriveFullInfo);
                p_objIWriter.OnExportSuccess -= new ExportSuccess(f_objIExport_eGetWriterExpInfoOnSuccess);
                p_objIWriter.OnExportSuccess += new ExportSuccess(f_objIExport_eGetWriterExpInfoOnSuccess);
                p_objIWriter.OnExportFailure -= new ExportFailure(f_objIExport_eGetWriterExpInfoOnFailure);
                p_objIWriter.OnExportFailure += new ExportFailure(f_objIExport_eGetWriterExpInfoOnFailure);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, FunctionName, ex);
            }
            FunctionName = null; ;
        }

        #endregion register events

        #region IReader Related functions

        /// <summary>
        /// Loads a writer class from a DLL through the writer manager, subscribes to its events and
        /// records it as the writer for ExportType. It returns whatever GetWriter returned. It
        /// returns null when the parameters are null, the DLL file is missing, the manager object
        /// is null or GetWriter returns nothing. These cases are logged, not thrown.
        /// </summary>
        internal object CreateInstance(string ExportType, string p_DllPath, string ClassName, object[] p_objParams)
        {

            object objreturn = null;
            IWriter l_obj = null;
            DataRow drow = null;
            try
            {
                if (objWriterManager != null)
                {
                    // Checked first, so a null parameter array is reported before any file lookup.
                    if (p_objParams == null)
                    {
                        throw new Exception(" Writer parameters = null ");
                    }
                    if (File.Exists(p_DllPath))
                    {
                        objreturn = objWriterManager.GetWriter(p_DllPath, ClassName, p_objParams);
                        if (objreturn != null)
                        {
                            l_obj = (IWriter)objreturn;
                            RegisterEvents(ref l_obj);
                            l_obj.GetWriterID();
                            // Builds a filter of the form <export-type column>='HTML'. No error is
                            // logged when nothing matches, because a missing row is the normal
                            // case for an export type loaded for the first time.
                            drow = GetWriterMapping(Message.WriterMappingDTCols.EXPORT_TYPE + "='" + ExportType + "' ", false);
                            // A new export type gets a new row, and an existing one has its writer
                            // replaced. The table therefore holds at most one row per export type
                            // added this way.
                            if (drow == null)
                            {
                                m_dtWriterMapping.Rows.Add(new Object[] { ExportType, l_obj });
                            }
                            else
                            {
                                drow[Message.WriterMappingDTCols.WRITER_OBJECT] = l_obj;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("unable to find dll at location '" + p_DllPath + "'");
                    }
                }
                else
                {
                    throw new Exception("ReaderManager dlls object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            finally
            {
                drow = null;
                l_obj = null;

            }

            return objreturn;
        }
        /// <summary>
        /// Handles a writer's failure callback. It copies the saved path, reader ID and subject
        /// into a WriterExportInfo marked as failed, removes the item's temporary EML file and
        /// forwards the info. Deletion errors are swallowed, so a locked or missing file does not
        /// stop the report.
        /// </summary>
        private void f_objIExport_eGetWriterExpInfoOnFailure(ItemInfo p_objWriterExpInfo)
        {
            try
            {
               
                WriterExportInfo l_WriterExInfo = new WriterExportInfo();
                l_WriterExInfo.ExportStatus = false;
                l_WriterExInfo.Status = p_objWriterExpInfo.SavedFilePath;
                l_WriterExInfo.ReaderID = p_objWriterExpInfo.ReaderID;
                l_WriterExInfo.Subject = p_objWriterExpInfo.Subject;
                try
                {
                    // The temporary EML at EmlPath is removed on failure as well as on success, so
                    // it does not outlive the export attempt.
                    if (System.IO.File.Exists(p_objWriterExpInfo.EmlPath))
                        System.IO.File.Delete(p_objWriterExpInfo.EmlPath);
                }
                catch (Exception) { }

                // Raised only when something is subscribed. With no subscriber the report is
                // dropped.
                if (eGetExpPrgInfo != null)
                {
                    eGetExpPrgInfo(l_WriterExInfo);
                }
               
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objIExport_eGetWriterExpInfo", ex);
            }
        }
        /// <summary>
        /// Success counterpart of the failure handler. It is identical except that ExportStatus is
        /// true; Status still carries the path the writer saved to, and the temporary EML is
        /// deleted the same way.
        /// </summary>
        private void f_objIExport_eGetWriterExpInfoOnSuccess(ItemInfo p_objWriterExpInfo)
        {
            try
            {
             
                WriterExportInfo l_WriterExInfo = new WriterExportInfo();
                l_WriterExInfo.ExportStatus = true;
                l_WriterExInfo.Status = p_objWriterExpInfo.SavedFilePath;
                l_WriterExInfo.ReaderID = p_objWriterExpInfo.ReaderID;
                l_WriterExInfo.Subject = p_objWriterExpInfo.Subject;

                try
                {
                    if (System.IO.File.Exists(p_objWriterExpInfo.EmlPath))
                        System.IO.File.Delete(p_objWriterExpInfo.EmlPath);
                }
                catch (Exception) { }
                if (eGetExpPrgInfo != null)
                {
                    eGetExpPrgInfo(l_WriterExInfo);
                }
              
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objIExport_eGetWriterExpInfo", ex);
            }
        }
        /// <summary>
        /// Returns the first row matching a DataTable.Select filter, or null. When nothing matches,
        /// Select returns an empty array, so dr[0] throws; the catch turns that into a null return
        /// and logs it only when LogError is true. A malformed filter ends the same way. Select
        /// compares strings without regard to case by default, so 'html' finds a row stored as
        /// 'HTML'.
        /// </summary>
        private DataRow GetWriterMapping(string WhereCondition, bool LogError)
        {
            DataRow[] dr = null;
            DataRow dret = null;
            try
            {
                dr = m_dtWriterMapping.Select(WhereCondition);
                if (dr == null)
                {
                    return dret;
                }
                dret = dr[0];
            }
            catch (Exception ex)
            {
                if (LogError == true)
                {
                    m_objLogFile.LogError(CLASS_NAME, "GetWriterMapping", ex);
                }
            }
            return dret;
        }

        /// <summary>
        /// Reads the encrypted writers XML and returns one WriterDetails for each writer element
        /// that has name, extensions, DLL and version attributes. The category comes from the first
        /// category element and is copied into every entry. A missing file or missing writer
        /// elements is logged and yields an empty list. An empty decrypted text, or a category
        /// element without its attribute, also yields an empty list, but without a log entry.
        /// </summary>
        internal ArrayList GetAllWriters()
        {
            string l_category = null;
            ArrayList readerlist = new ArrayList();
            try
            {
                if (!File.Exists(Message.Writer.XML_File_PATH))
                {
                    throw new Exception("Unable to find writers xml file at location:'" + Message.Writer.XML_File_PATH + "'");
                    
                }
                // The file is encrypted on disk, so it is decrypted to a string and parsed with
                // LoadXml rather than loaded by path.
                FileProtection fileProtection = new FileProtection();
                String strReaderXml = fileProtection.DecryptXMLFile(Message.Writer.XML_File_PATH);
                if (!String.IsNullOrEmpty(strReaderXml))
                {
                    XmlDocument docXml = new XmlDocument();
                    docXml.LoadXml(strReaderXml);
                    XmlNodeList listReaderCategories = docXml.GetElementsByTagName(Message.Writer.CATEGORY_TAG_NAME);
                    if (listReaderCategories != null && listReaderCategories.Count > 0)
                    {
                        // Writers are only read when the first category element carries the
                        // category attribute.
                        if (listReaderCategories[0].Attributes[Message.Writer.CATEGORY_ATTR_NAME] != null)
                        {
                            l_category = listReaderCategories[0].Attributes[Message.Writer.CATEGORY_ATTR_NAME].Value;
                            XmlNodeList listWriters = docXml.GetElementsByTagName(Message.Writer.TAG_NAME);
                            if (listWriters != null && listWriters.Count > 0)
                            {
                                String l_strName = null, l_strExts = null, l_strDllName = null, l_strVersion = null;
                                foreach (XmlNode l_objReader in listWriters)
                                {
                                    // All four attributes must be present. An element missing any
                                    // of them is left out without a log entry.
                                    if (l_objReader != null && l_objReader.Name == Message.Writer.TAG_NAME &&
                                        l_objReader.Attributes[Message.Writer.NAME] != null
                                        && l_objReader.Attributes[Message.Writer.EXTENSIONS] != null &&
                                        l_objReader.Attributes[Message.Writer.DLL] != null &&
                                        l_objReader.Attributes[Message.Writer.VERSION] != null)
                                    {
                                        l_strName = l_objReader.Attributes[Message.Writer.NAME].Value;
                                        l_strExts = l_objReader.Attributes[Message.Writer.EXTENSIONS].Value;
                                        l_strDllName = l_objReader.Attributes[Message.Writer.DLL].Value;
                                        l_strVersion = l_objReader.Attributes[Message.Writer.VERSION].Value;
                                        MailExaminerManager.WriterDetails writerDetail = new MailExaminerManager.WriterDetails();
                                        writerDetail.Name = l_strName;
                                        writerDetail.Extensions = l_strExts;
                                        writerDetail.DllName = l_strDllName;
                                        writerDetail.Version = l_strVersion;
                                        writerDetail.Category = l_category;
                                        readerlist.Add(writerDetail);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("Unable to find tag '" + Message.Writer.TAG_NAME + "' in writers xml file.");
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged under the function name GetReaders, not GetAllWriters.
                m_objLogFile.LogError(CLASS_NAME, "GetReaders", ex);
            }
            return readerlist;

        }

        

        /// <summary>
        /// Follows the same decrypt-and-parse steps as GetAllWriters, but on the naming-convention
        /// XML. It returns only the name attribute of each convention element, and only for
        /// elements that also have a version attribute. The attribute keys come from
        /// Message.Writer, while the file path and tag names come from Message.NamingConvention.
        /// </summary>
        internal ArrayList GetAllNamingConventions()
        {
            ArrayList readerlist = new ArrayList();
            XmlNodeList listReaderCategories = null, listWriters = null;
            XmlDocument docXml = null;
            FileProtection fileProtection = null;
            try
            {
                if (!File.Exists(Message.NamingConvention.XML_File_PATH))
                {
                    throw new Exception("Unable to find Naming Convention xml file at location:'" + Message.NamingConvention.XML_File_PATH + "'");
                   
                }
                fileProtection = new FileProtection();
                String strReaderXml = fileProtection.DecryptXMLFile(Message.NamingConvention.XML_File_PATH);
                if (!String.IsNullOrEmpty(strReaderXml))
                {
                    docXml = new XmlDocument();
                    docXml.LoadXml(strReaderXml);
                    listReaderCategories = docXml.GetElementsByTagName(Message.NamingConvention.CATEGORY_TAG_NAME);
                    if (listReaderCategories != null && listReaderCategories.Count > 0)
                    {
                        if (listReaderCategories[0].Attributes[Message.NamingConvention.CATEGORY_ATTR_NAME] != null)
                        {
                            String l_category = listReaderCategories[0].Attributes[Message.NamingConvention.CATEGORY_ATTR_NAME].Value;
                            listWriters = docXml.GetElementsByTagName(Message.NamingConvention.TAG_NAME);
                            if (listWriters != null && listWriters.Count > 0)
                            {
                                String l_strName = null;
                                foreach (XmlNode l_objReader in listWriters)
                                {
                                    if (l_objReader != null && l_objReader.Name == Message.NamingConvention.TAG_NAME &&
                                        l_objReader.Attributes[Message.Writer.NAME] != null
                                        && l_objReader.Attributes[Message.Writer.VERSION] != null)
                                    {
                                        l_strName = l_objReader.Attributes[Message.Writer.NAME].Value;
                                        readerlist.Add(l_strName);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("Unable to find tag '" + Message.NamingConvention.TAG_NAME + "' in writers xml file.");
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllNamingConventions", ex);
            }
            finally
            {
                listReaderCategories = null;
                listWriters = null; 
                docXml = null;
                fileProtection = null;
            }
            return readerlist;

        }
        #endregion

        #region add writer
        /// <summary>
        /// Installs a writer by copying its DLL next to the running assembly and its XML into the
        /// XML subfolder there, overwriting existing files. It returns true only when both copies
        /// succeed. If the second copy fails, the DLL from the first copy stays in place.
        /// </summary>
        internal bool AddWriter(string WriterPath, string XmlPath)
        {
            bool blreturn = false;
            try
            {
                File.Copy(WriterPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + Path.GetFileName(WriterPath), true);
                File.Copy(XmlPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\" + Path.GetFileName(XmlPath), true);
                blreturn = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddWriter", ex);
            }
            return blreturn;

        }
        #endregion add writer
        #region GetFileNameFromNamingConvention

        /// <summary>
        /// Makes one path segment usable as a file name. Each character from
        /// Path.GetInvalidFileNameChars becomes '_', the result is cut to 250 characters, and then
        /// every '%' is removed, so the result can end up shorter than 250. Example on Windows:
        /// 'Q3: plan/100%' becomes 'Q3_ plan_100'. A null input throws inside the loop; the error
        /// is logged and null is returned.
        /// </summary>
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            string FunctionName = "RemoveInvalidCharsFromFileName";
            // replace invalid characters with underscores:

            string FileName = filename;
            try
            {
                foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                {
                    FileName = FileName.Replace(c, '_');
                }
                //limiting file name to 250 chars only
                if (FileName.Length > 250)
                {
                    FileName = FileName.Substring(0, 250);
                }
                FileName = FileName.Replace("%", "");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, FunctionName, ex);
            }

            return FileName;
        }

        /// <summary>
        /// Builds a file name without extension from the naming fields, following the convention
        /// string, which must match a case label exactly. Parts are joined with '_', and date parts
        /// are plain numbers without padding, so day 5 of month 3 gives '5_3', not '05_03'. Example
        /// for 'From+Subject+Date(DD-MM-YYYY)' with From 'Sales', subject 'Budget', day 5 and month
        /// 3: 'Sales_Budget_5_3_' followed by the year. An unknown convention gives an empty
        /// string.
        /// </summary>
        private string GetFileNameFromNamingConvention(string p_strNamingConv, SaveWithNamingConv p_objNamingFields)
        {
            String l_strfinalpath = String.Empty;
            string l_filename = string.Empty;
            string l_Subject = string.Empty;
            try
            {
                // A null or empty subject becomes 'no subject', so every convention that includes
                // the subject has a non-empty part for it.
                if (!string.IsNullOrEmpty(p_objNamingFields.Subject))
                {
                    l_Subject = p_objNamingFields.Subject;
                }
                else
                {
                    l_Subject = "no subject";
                }
                switch (p_strNamingConv)
                {
                    case "FullName":
                        l_strfinalpath = p_objNamingFields.FullName;

                        break;
                    case "Subject":
                        l_strfinalpath = l_Subject;

                        break;
                    case "Subject+Date(DD-MM-YYYY)":
                        l_strfinalpath = l_Subject;
                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.Date.Day + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Year;
                        }
                        break;
                    // When From is empty the name starts with '_', for example '_Budget_5_3_…'.
                    // The Trim on return strips that leading underscore.
                    case "From+Subject+Date(DD-MM-YYYY)":
                        if (!string.IsNullOrEmpty(p_objNamingFields.From))
                        {
                            l_strfinalpath = p_objNamingFields.From;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.Date.Day + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Year;
                        }
                        break;
                    case "From+Subject+Date(YYYY-MM-DD)":
                        if (!string.IsNullOrEmpty(p_objNamingFields.From))
                        {
                            l_strfinalpath = p_objNamingFields.From;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.Date.Year + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Day;
                        }
                        break;
                    // With no date the name starts with '_', and the final Trim removes it.
                    case "Date(DD-MM-YYYY)+From+Subject":

                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = p_objNamingFields.Date.Day + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Year;
                        }
                        if (!string.IsNullOrEmpty(p_objNamingFields.From))
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.From;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        break;

                    // Unlike the other date-first cases, the subject comes before the sender here.
                    case "Date(MM-DD-YYYY)+Subject+From":

                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Day + "_" + p_objNamingFields.Date.Year;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        if (!string.IsNullOrEmpty(p_objNamingFields.From))
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.From;
                        }
                        break;

                    case "Date(YYYY-MM-DD)+From+Subject":
                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = p_objNamingFields.Date.Year + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Day;

                        }
                        if (!string.IsNullOrEmpty(p_objNamingFields.From))
                        {
                            l_strfinalpath = l_strfinalpath + "_" + p_objNamingFields.From;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        break;
                    case "Date(YYYY-MM-DD)+Subject":
                        if (p_objNamingFields.Date != null)
                        {
                            l_strfinalpath = p_objNamingFields.Date.Year + "_" + p_objNamingFields.Date.Month + "_" + p_objNamingFields.Date.Day;
                        }
                        l_strfinalpath = l_strfinalpath + "_" + l_Subject;
                        break;

                }

                p_objNamingFields = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFileNameFromNamingConvention", ex);
            }
            // Only underscores at the two ends are trimmed. Underscores inside the name, such as
            // those joining the parts, stay.
            return l_strfinalpath.Trim(new char[] { '_' });
        }

        #endregion GetFileNameFromNamingConvention
        #region getFolderStructure
        /// <summary>
        /// Appends the item's mail-folder path to the destination one segment at a time, cleaning
        /// each segment with RemoveInvalidCharsFromFileName. It then cleans the whole path and
        /// creates the directory if it is absent. Example: destination D:\Out and folder
        /// \Inbox\..\Q1\ give D:\Out\Inbox\__\Q1. On any error the path built so far is logged and
        /// still returned, so the caller may receive a folder that was not created.
        /// </summary>
        private string CreateRequiredFolderHierarchyPath(string p_strDestination, string p_strFolderPath)
        {
            string l_path = string.Empty;
            try
            {

                if (String.IsNullOrEmpty(p_strDestination))
                    throw new Exception("Destination path is null or empty");
                if (String.IsNullOrEmpty(p_strFolderPath))
                    throw new Exception("Folder hierarchy path is null or empty");
                // Leading and trailing backslashes are removed first, so Split does not produce an
                // empty first or last segment.
                p_strFolderPath = p_strFolderPath.Trim(new char[] { '\\' });
                string[] arrFolders = p_strFolderPath.Split(new char[] { '\\' });
                string l_DirPath = string.Empty;
                foreach (string l_name in arrFolders)
                {
                    string l_part = RemoveInvalidCharsFromFileName(l_name);
                    // A segment made only of dots, such as '.' or '..', would point at the current
                    // or parent folder. Turning its dots into underscores ('..' becomes '__')
                    // keeps each such segment a real subfolder under the destination.
                    if (l_part.Trim('.').Length == 0)
                    {
                        l_part = l_part.Replace('.', '_');
                    }
                    p_strDestination = p_strDestination + "\\" + l_part;
                }
                p_strDestination = Message.RemoveInvalidCharsFromFilePath(p_strDestination);
                if (!Directory.Exists(p_strDestination))
                {
                    Directory.CreateDirectory(p_strDestination);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateRequiredFolderHierarchyPath", ex);
            }
            l_path = p_strDestination;
            return l_path;

        }
        #endregion

        #region Export with naming convention
        /// <summary>
        /// Only sets a flag. The next ExportEml call sees it, skips that one item and clears it.
        /// The writer path in ExportGenericMsgItem does not read it.
        /// </summary>
        internal void StopExport()
        {
            m_blStopFlag = true;
        }
        /// <summary>
        /// Exports one message item to a file named by its naming convention. It fills the naming
        /// fields from the item, builds and cleans the name, picks the destination folder with or
        /// without the mail-folder hierarchy, and appends the extension. Mail items with export
        /// type EML are copied by ExportEml; everything else except refused EML or MSG requests
        /// goes to the writer registered for the export type. The returned bool is false on every
        /// path; results are reported through eGetExpPrgInfo.
        /// </summary>
        internal bool ExportGenericMsgItem(SaveWithNamingConv p_objSaveWithNameConv, GenericMessageItem p_objGenericMsgItem)
        {
            bool blreturn = false;

            WriterExportInfo l_WriterExInfo = null;
            ExportArguments p_expargs = null;
            string l_filepath = null, namingConv = null, l_destFolder = null;
            DataRow drow = null;
            object objreturn = null;
            CreateParams l_paramsCreate = null;
            String FolderPath = null;

            try
            {
                // A null request still produces a failure report, so the listener hears about this
                // item.
                if (p_objSaveWithNameConv == null)
                {
                    l_WriterExInfo = new WriterExportInfo();
                    l_WriterExInfo.ExportStatus = false;
                    l_WriterExInfo.Status = "Unknown Error";
                    l_WriterExInfo.Subject = "Unknown Error";
                    l_WriterExInfo.ReaderID = "";
                    eGetExpPrgInfo(l_WriterExInfo);
                    return false;
                }
                p_expargs = p_objSaveWithNameConv.ExportArgs;
                // Must run before the name is built. It copies date, sender, subject, reader ID,
                // source EML path and mail folder from the item into the naming fields used below.
                setNamingCovValue(ref p_objSaveWithNameConv, p_objGenericMsgItem);
                namingConv = GetFileNameFromNamingConvention(p_expargs.NamingConvention, p_objSaveWithNameConv);

                // Cleans the generated name. No extension is involved yet; it is added from the
                // export arguments below.
                namingConv = RemoveInvalidCharsFromFileName(namingConv);

                // With the hierarchy kept, the item's mail folder is recreated under the
                // destination, as in <dest>\Inbox\Q1\<name>. Otherwise the item goes directly into
                // the destination folder.
                if (p_expargs.MaintainFolderHierarchy)
                {

                    l_destFolder = CreateRequiredFolderHierarchyPath(p_expargs.Destination, p_objSaveWithNameConv.MailFolder);
                    FolderPath = l_destFolder;
                    l_filepath = l_destFolder + "\\" + namingConv;
                }
                else
                {
                    FolderPath = p_expargs.Destination;
                    l_filepath = p_expargs.Destination + "\\" + namingConv;
                }
                // The extension is appended exactly as given; no dot is added here.
                l_filepath = l_filepath + p_expargs.Extension;


                // The item type is tested by comparing the lower-cased full type name against the
                // Mail type's name. ExportType is compared in upper case, so 'eml' and 'EML' both
                // match. A non-mail item asking for EML or MSG ends in the next branch with false
                // and no progress report.
                if (p_objGenericMsgItem.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail") && p_expargs.ExportType.ToUpper() == "EML")
                    ExportEml(p_objSaveWithNameConv, l_filepath, namingConv);
                else if (!p_objGenericMsgItem.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail") && (p_expargs.ExportType.ToUpper() == "EML" || p_expargs.ExportType.ToUpper() == "MSG"))
                    return false;
                else
                {
                    // Looks up the writer that CreateInstance loaded for this export type. A
                    // missing row or a null writer throws below and is reported as a failure.
                    drow = GetWriterMapping(Message.WriterMappingDTCols.EXPORT_TYPE + "='" + p_expargs.ExportType + "'", true);
                    if (drow != null)
                    {
                        objreturn = drow[Message.WriterMappingDTCols.WRITER_OBJECT];

                        if (objreturn != null)
                        {
                            m_objWriter = (IWriter)objreturn;
                            // Passes the folder, the name without extension, the item itself and
                            // the temporary storage path. This method raises no report on success;
                            // the writer's events, hooked in RegisterEvents, are what reach
                            // eGetExpPrgInfo.
                            l_paramsCreate = new CreateParams();
                            l_paramsCreate.DestinationFolderPath = FolderPath;
                            l_paramsCreate.objGenericMsgItem = p_objGenericMsgItem;
                            l_paramsCreate.DestinationFileNameWithoutExtension = namingConv;
                            l_paramsCreate.TempStorageFolderPath = p_expargs.TempStoragePath;
                            m_objWriter.AddItem(null, l_paramsCreate);
                        }
                        else
                        {
                            throw new Exception("IexportObj object is null.");
                        }
                    }
                    else
                    {
                        throw new Exception("Unable to find ExportType '" + p_expargs.ExportType + "' in writer mapping dataTable.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure above, including a missing writer, raises a generic 'Unknown Error'
                // report with an empty reader ID.
                m_objLogFile.LogError(CLASS_NAME, "ExportGenericMsgItem", ex);
                l_WriterExInfo = new WriterExportInfo();
                l_WriterExInfo.ExportStatus = false;
                l_WriterExInfo.Status = "Unknown Error";
                l_WriterExInfo.Subject = "Unknown Error";
                l_WriterExInfo.ReaderID = "";
                eGetExpPrgInfo(l_WriterExInfo);

            }
            finally
            {
                p_expargs = null;
                FolderPath = null;
                // Clearing m_objWriter means the field does not point at a writer once the call
                // ends.
                m_objWriter = null;
                l_WriterExInfo = null;
                objreturn = null;
                drow = null;
            }
            return blreturn;
        }
        /// <summary>
        /// Moves the item's source EML file to the destination and reports the result. Paths that
        /// are too long are redirected or shortened, and a free name is found by adding _1, _2 and
        /// so on. An IOException with under 10 MB free pauses the export until ResumeDriveWaitOne
        /// is called. Success is finally judged by whether the destination file exists.
        /// </summary>
        private void ExportEml(SaveWithNamingConv p_objSaveWithNameConv, string p_strDestFile, string FileName)
        {
            string FuncName = "ExportEml";
            bool blResult = false;
            WriterExportInfo l_objWriterExpInfo = null;
            ExportArguments p_expargs = null;
            String newFileName = null;
            try
            {
                p_expargs = p_objSaveWithNameConv.ExportArgs;
                if (p_expargs.ExportType.ToUpper() == "EML")
                {
                    // A path over 254 characters is redirected into the issue-file folder under
                    // the destination. This drops the mail-folder hierarchy but keeps the
                    // generated name.
                    if (p_strDestFile.Length > 254)
                    {
                        p_strDestFile = p_expargs.Destination + "\\" + Message.IssueFileFolderName + "\\" + FileName + p_expargs.Extension;
                    }
                    p_strDestFile = Message.RemoveInvalidCharsFromFilePath(p_strDestFile);

                    String p_strDestDrive = String.Empty;
                    String p_Extension = String.Empty;
                    // If the path is still too long, the extension is kept and the rest is cut to
                    // 249 characters, stripped of spaces and dots at its ends, and joined to the
                    // extension again. Example: a 300-character path ending in '.eml' becomes at
                    // most 249 + 4 = 253 characters.
                    if (p_strDestFile.Length > 255)
                    {
                        p_Extension = p_strDestFile.Substring(p_strDestFile.LastIndexOf("."));
                        p_strDestFile = p_strDestFile.Substring(0, 249).Trim();
                        p_strDestFile = p_strDestFile.Trim(new char[] { '.' });
                        p_strDestFile += p_Extension;
                    }

                    // Splits the final path into folder and base name so numbered candidates can
                    // be built. If Out\Budget.eml exists, it tries Out\Budget_1.eml, then
                    // Out\Budget_2.eml, until a name is free. The numbered names use the extension
                    // from the export arguments.
                    int intCnt = 0;
                    newFileName = p_strDestFile.Substring(0, p_strDestFile.LastIndexOf("."));
                    newFileName = newFileName.Substring(newFileName.LastIndexOf("\\") + 1);
                    p_strDestDrive = p_strDestFile.Substring(0, p_strDestFile.LastIndexOf("\\"));
                    while (File.Exists(p_strDestFile))
                    {
                        try
                        {
                            intCnt++;
                            p_strDestFile = p_strDestDrive + "\\" + newFileName + "_" + intCnt.ToString() + p_expargs.Extension;
                        }
                        catch (Exception ex1)
                        {
                            m_objLogFile.LogError(CLASS_NAME, FuncName + "[while loop for file name]", ex1);
                        }
                    }
                    try
                    {
                        // A pending stop skips this item: its source EML is deleted, nothing is
                        // copied, and the flag is cleared, so only this one item is affected.
                        if (m_blStopFlag == true)
                        {
                            try
                            {
                                if (File.Exists(p_objSaveWithNameConv.EmlPathSource))
                                    File.Delete(p_objSaveWithNameConv.EmlPathSource);
                            }
                            catch (Exception) { }
                            m_blStopFlag = false;
                        }
                        else
                        {
                            // The target folder may not exist yet, for example after the redirect
                            // to the issue-file folder above, so it is created before the copy.
                            string newDir = System.IO.Path.GetDirectoryName(p_strDestFile);
                            if (!System.IO.Directory.Exists(newDir))
                            {
                                System.IO.Directory.CreateDirectory(newDir);
                            }
                            // Copy followed by delete acts as a move. File.Copy is called without
                            // overwrite, so it depends on the free-name loop above.
                            File.Copy(p_objSaveWithNameConv.EmlPathSource, p_strDestFile);
                            File.Delete(p_objSaveWithNameConv.EmlPathSource);
                            blResult = true;
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // AvailableFreeSpace is divided by 1048576 in whole-number arithmetic, so
                        // 9.9 MB free gives 9 and counts as full. Under 10 MB, the drive-full
                        // event is raised on another thread, this thread waits for
                        // ResumeDriveWaitOne, and the copy is then tried once more. An IOException
                        // with 10 MB or more free leaves the item unexported.
                        DriveInfo drive = new DriveInfo(System.IO.Path.GetPathRoot(p_strDestFile));
                        float size = drive.AvailableFreeSpace / 1048576;
                        if (size < 10)
                        {
                            Thread thret = new Thread(new ThreadStart(objIExport_eDriveFullInfo));
                            thret.Start();
                            m_objAutoResetExport.WaitOne();
                            m_objAutoResetExport.Reset();
                            File.Copy(p_objSaveWithNameConv.EmlPathSource, p_strDestFile);
                            File.Delete(p_objSaveWithNameConv.EmlPathSource);
                            blResult = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FuncName, ex);
                        blResult = false;
                    }

                    // The outcome comes from whether the destination file exists, not from the
                    // flags set above. An item skipped by StopExport is therefore reported as not
                    // exported.
                    if (File.Exists(p_strDestFile))
                    {
                        blResult = true;
                    }
                    else
                    {
                        blResult = false;
                    }
                    l_objWriterExpInfo = new WriterExportInfo();
                    l_objWriterExpInfo.ExportStatus = blResult;
                    // Status carries the final destination path, including any numbered suffix or
                    // shortening.
                    l_objWriterExpInfo.Status = p_strDestFile;
                    l_objWriterExpInfo.Subject = p_objSaveWithNameConv.Subject;
                    l_objWriterExpInfo.ReaderID = p_objSaveWithNameConv.ReaderId;
                    eGetExpPrgInfo(l_objWriterExpInfo);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, FuncName + "[while loop for file name]", ex);
            }
        }
        /// <summary>
        /// Copies the naming fields from the item into the request, based on the export item type.
        /// Mail items supply sent date, sender address, subject, reader ID, source EML path and
        /// folder path. Contacts supply date, sender, full name, reader ID and folder path, with no
        /// EML path. Other item types leave the request unchanged. An item whose class does not
        /// match the type throws an invalid cast, which is logged.
        /// </summary>
        private void setNamingCovValue(ref SaveWithNamingConv p_objSaveWithNameConv, GenericMessageItem p_objGenericMsgItem)
        {
            string FuncName = "setNamingCovValue";
            try
            {

                switch (p_objSaveWithNameConv.ExportArgs.exportItemType)
                {
                    case exportType.mail: // mail
                        p_objSaveWithNameConv.Date = ((Mail)p_objGenericMsgItem).SentOn;
                        p_objSaveWithNameConv.From = ((Mail)p_objGenericMsgItem).SenderEmailAddress;
                        p_objSaveWithNameConv.Subject = ((Mail)p_objGenericMsgItem).Subject;
                        p_objSaveWithNameConv.ReaderId = ((Mail)p_objGenericMsgItem).m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        p_objSaveWithNameConv.EmlPathSource = ((Mail)p_objGenericMsgItem).m_strEMLFilePath;
                        p_objSaveWithNameConv.MailFolder = ((Mail)p_objGenericMsgItem).m_strFolderPath;
                        p_objSaveWithNameConv.ItemType = Message.ItemType.Mail;

                        break;
                    case exportType.contact: // contact
                        p_objSaveWithNameConv.Date = ((ContactItem)p_objGenericMsgItem).SentOn;
                        p_objSaveWithNameConv.From = ((ContactItem)p_objGenericMsgItem).SenderEmailAddress;
                        p_objSaveWithNameConv.FullName = ((ContactItem)p_objGenericMsgItem).FullName;
                        p_objSaveWithNameConv.ReaderId = ((ContactItem)p_objGenericMsgItem).Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        p_objSaveWithNameConv.MailFolder = ((ContactItem)p_objGenericMsgItem).FoldePath;
                        // Without a full name, the subject is built from title, first, middle and
                        // last name and suffix, with a space before each part except the title.
                        // With only first name 'Jo' and last name 'Lee', the result is ' Jo Lee',
                        // with a leading space.
                        if (String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).FullName))
                        {
                            String LocStrSubject = "";
                            if (!String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).Title))
                                LocStrSubject += ((ContactItem)p_objGenericMsgItem).Title;
                            if (!String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).FirstName))
                                LocStrSubject += " " + ((ContactItem)p_objGenericMsgItem).FirstName;
                            if (!String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).MiddleName))
                                LocStrSubject += " " + ((ContactItem)p_objGenericMsgItem).MiddleName;
                            if (!String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).LastName))
                                LocStrSubject += " " + ((ContactItem)p_objGenericMsgItem).LastName;
                            if (!String.IsNullOrEmpty(((ContactItem)p_objGenericMsgItem).Suffix))
                                LocStrSubject += " " + ((ContactItem)p_objGenericMsgItem).Suffix;
                            p_objSaveWithNameConv.Subject = LocStrSubject;
                            LocStrSubject = null;
                        }
                        else


                            p_objSaveWithNameConv.Subject = ((ContactItem)p_objGenericMsgItem).FullName;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, FuncName, ex);
            }
        }
        #endregion Export with naming convention

        /// <summary>
        /// Releases an ExportEml call that is waiting after an IOException on a nearly full drive,
        /// so it retries the copy. Each Set releases one wait. A Set with nothing waiting leaves
        /// the event signalled, so the next wait returns at once.
        /// </summary>
        internal void ResumeDriveWaitOne()
        {
            string l_objexecutionFunction = "ResumeDriveWaitOne()";

            try
            {
                m_objAutoResetExport.Set();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, l_objexecutionFunction, ex);
            }

        }
        /// <summary>
        /// Forwards a drive-full notice to eDriveFullInfo listeners. It serves both as the writers'
        /// OnExportDriveFull handler and as the thread start used by ExportEml.
        /// </summary>
        private void objIExport_eDriveFullInfo()
        {
            string l_objexecutionFunction = "objIExport_eDriveFullInfo";

            try
            {
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, l_objexecutionFunction, ex);
            }
        }

        /// <summary>
        /// Writes one attachment into the destination folder and reports it. Plain attachments are
        /// written from their byte array, and embedded messages are converted to an EML file. The
        /// name is cleaned, and a free name is found by adding (1), (2) and so on. It returns true
        /// once the file is written. After any error it returns false and sends an 'Unknown Error'
        /// report.
        /// </summary>
        internal bool ExportAttachment(ExportArguments p_objExpArgs, Object p_obj, Message.ExportValue p_objExpVal)
        {
            int LocIntCnt = 0;
            String strFileName = String.Empty;
            String strBaseName = String.Empty;
            String strFileExt = String.Empty;
            String strNewFilePath = String.Empty, LocStrTempPath = "";
            bool exported = false;
            WriterExportInfo l_objWriterExportInfo = null;
            MailManipulator objMailManipultr = null;
            Mail objMail = null;
            string fileName = null;
            try
            {
                // p_obj is cast to Attachment each time it is used. Any other object type throws
                // here and ends in the failure report.
                fileName = ((Attachment)p_obj).FileName;
                if (String.IsNullOrEmpty(((Attachment)p_obj).FileName))
                    fileName = "No Name";

                // Trailing null characters are removed before cleaning, so they do not turn into
                // trailing underscores. A name that is empty or only dots after cleaning becomes
                // 'No Name', so the path cannot resolve to the folder itself or its parent.
                fileName = RemoveInvalidCharsFromFileName(fileName.TrimEnd(new char[] { '\0' }));
                if (fileName.Trim('.').Length == 0)
                    fileName = "No Name";

                strNewFilePath = p_objExpArgs.Destination + "\\" + fileName;

                strNewFilePath = strNewFilePath.TrimEnd(new char[] { '\0' });
                // Base name and extension are split once, so numbered names keep the original
                // extension: report.pdf becomes report(1).pdf, then report(2).pdf.
                strFileName = Path.GetFileNameWithoutExtension(strNewFilePath);
                strBaseName = strFileName;
                strFileExt = Path.GetExtension(strNewFilePath);
                //Rename if already exits.
                while (File.Exists(strNewFilePath) || (((Attachment)p_obj).IsEmbeded && File.Exists(strNewFilePath + ".eml")))
                {
                    LocIntCnt++;
                    strFileName = strBaseName + "(" + LocIntCnt.ToString() + ")" + strFileExt;
                    strNewFilePath = strNewFilePath.Substring(0, strNewFilePath.LastIndexOf("\\") + 1) + strFileName;
                }
                if (((Attachment)p_obj).IsEmbeded == false)
                {
                    // File.Create would overwrite an existing file, but the loop above has already
                    // chosen a name not in use.
                    using (FileStream f = File.Create(strNewFilePath))
                    {
                        f.Write(((Attachment)p_obj).AsArray, 0, ((Attachment)p_obj).AsArray.Length);
                    }
                }
                else
                {
                    // For an embedded message, ".eml" is added to the whole chosen name, so
                    // "Invoice.pdf" becomes "Invoice.pdf.eml". The free-name check above also
                    // covered the name with ".eml".
                    strFileExt = ".eml";
                    strNewFilePath = strNewFilePath + strFileExt;
                    // convertEmailItemToEml writes the embedded message to the .eml path. The
                    // target folder is passed as its third argument.
                    objMailManipultr = new MailManipulator();
                    // The embedded message is cast to Mail. A message of another type throws and
                    // is reported as a failure.
                    objMail = (Mail)((Attachment)p_obj).EmbeddedMessage;
                    LocStrTempPath = Path.GetDirectoryName(strNewFilePath);
                    objMailManipultr.convertEmailItemToEml(ref objMail, strNewFilePath, LocStrTempPath);
                }
                exported = true;

                l_objWriterExportInfo = new WriterExportInfo();
                l_objWriterExportInfo.Status = strNewFilePath;
                l_objWriterExportInfo.ExportStatus = exported;
                l_objWriterExportInfo.ReaderID = p_objExpArgs.ReaderID;
                // The subject comes from the export value when one is given; otherwise it stays
                // unset.
                if (p_objExpVal != null)
                {
                    l_objWriterExportInfo.Subject = p_objExpVal.Subject;
                }
                eGetExpPrgInfo(l_objWriterExportInfo);
                p_obj = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportAttachment", ex);
                l_objWriterExportInfo = new WriterExportInfo();
                l_objWriterExportInfo.ExportStatus = false;
                l_objWriterExportInfo.Status = "Unknown Error";
                l_objWriterExportInfo.Subject = "Unknown Error";
                l_objWriterExportInfo.ReaderID = "";
                eGetExpPrgInfo(l_objWriterExportInfo);
            }
            finally
            {
                l_objWriterExportInfo = null;
                objMailManipultr = null;
                objMail = null;
            }
            return exported;
        }

        /// <summary>
        /// Finds the writer entry whose name matches p_Name, ignoring case, and returns its DLL
        /// name. ClassName comes from the same entry, and Category from the file's first category
        /// element. All outputs start as null or false, and every failure is logged. If the
        /// category element or attribute is missing after a match, Status stays true and Category
        /// stays null.
        /// </summary>
        internal string GetDllNameAndCategoryFromXmlFile(string p_Name, out string Category, out string ClassName, out bool Status)
        {
            XmlDocument l_docXml = null;
            String l_strDllName = null;
            Status = false;
            Category = null;
            ClassName = null;
            try
            {
                if (String.IsNullOrEmpty(p_Name))
                {
                    throw new Exception("dll name is empty.");
                }
                if (File.Exists(Message.Writer.XML_File_PATH))
                {
                    FileProtection fileProtection = new FileProtection();
                    String strReaderXml = fileProtection.DecryptXMLFile(Message.Writer.XML_File_PATH);
                    if (!String.IsNullOrEmpty(strReaderXml))
                    {
                        l_docXml = new XmlDocument();
                        l_docXml.LoadXml(strReaderXml);
                        XmlNodeList list = l_docXml.GetElementsByTagName(Message.Writer.TAG_NAME);
                        if (list != null && list.Count > 0)
                        {
                            foreach (XmlNode l_objReader in list)
                            {
                                // Both the tag name and the writer name are compared in lower
                                // case, and the first matching element wins.
                                if (l_objReader != null && l_objReader.Name.ToLower() == Message.Writer.TAG_NAME.ToLower() && l_objReader.Attributes[Message.Writer.NAME] != null
                                    && l_objReader.Attributes[Message.Writer.DLL] != null)
                                {
                                    String l_strName = l_objReader.Attributes[Message.Writer.NAME].Value;
                                    if (p_Name.ToLower() == l_strName.ToLower())
                                    {
                                        l_strDllName = l_objReader.Attributes[Message.Writer.DLL].Value;
                                        // The class-name attribute key comes from Message.Reader,
                                        // while the other keys come from Message.Writer. Status is
                                        // set only after both the DLL and class names have been
                                        // read.
                                        ClassName = l_objReader.Attributes[Message.Reader.CLASS_NAME].Value;
                                        Status = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Unable to find tag '" + Message.Writer.TAG_NAME + "' in readers xml file.");
                        }
                    }
                }
                else
                {
                    throw new Exception("unable to find readers xml file at location '" + Message.Writer.XML_File_PATH + "'");
                }
                // Category is looked up only after a match, and only from the first category
                // element in the document.
                if (Status)
                {
                    XmlNodeList list = l_docXml.GetElementsByTagName(Message.Writer.CATEGORY_TAG_NAME);
                    if (list != null && list.Count > 0)
                    {
                        if (list[0].Name == Message.Writer.CATEGORY_TAG_NAME && list[0].Attributes[Message.Writer.CATEGORY_ATTR_NAME] != null)
                        {
                            Category = list[0].Attributes[Message.Writer.CATEGORY_ATTR_NAME].Value;
                        }
                        else
                        {
                            throw new Exception("Unable to find attribute '" + Message.Writer.CATEGORY_ATTR_NAME + "' for tag '" + Message.Writer.CATEGORY_TAG_NAME + "' in readers xml file.");
                        }
                    }
                    else
                    {
                        throw new Exception("Unable to find tag '" + Message.Writer.CATEGORY_TAG_NAME + "' in readers xml file.");
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryFromXmlFile", ex);
            }
            return l_strDllName;
        }

        /// <summary>
        /// Empties the export-type mapping, so later exports find no writer until CreateInstance
        /// runs again. The writers' event subscriptions are left as they are.
        /// </summary>
        internal void ResetVariables()
        {
            try
            {
                if (m_dtWriterMapping.Rows.Count > 0)
                {
                    m_dtWriterMapping.Rows.Clear();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetVariables", ex);
            }
        }

        /// <summary>
        /// Builds the empty mapping table: a string column for the export type and an object column
        /// holding the IWriter instance, named by Message.WriterMappingDTCols so the Select filters
        /// and row lookups use the same names. Column order matters, because CreateInstance adds
        /// rows as an array of export type followed by writer.
        /// </summary>
        internal DataTable GetBlankWriterMappingDataTable()
        {
            DataTable m_dtReaderMapping = new DataTable();
            try
            {

                DataColumn dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = Message.WriterMappingDTCols.EXPORT_TYPE;
                m_dtReaderMapping.Columns.Add(dataColumn);
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Object");
                dataColumn.ColumnName = Message.WriterMappingDTCols.WRITER_OBJECT;
                m_dtReaderMapping.Columns.Add(dataColumn);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankReaderMappingDataTable", ex);
            }
            return m_dtReaderMapping;
        }
    }
}
