/*
 * Keeps a table that maps each opened source file to a live reader object, and sends scan, fetch
 * and export calls to that reader. Readers come from a DLL through the external loader.
 * RegisterEvents subscribes to them so their found-item and progress events are raised again on
 * this class, and each reader is stored in a DataTable row keyed by the hex of the path's UTF-16
 * bytes and by the reader's GUID. Per-file methods find the reader by that path key. The export
 * loops find it by the reader GUID inside each item id, then push results onto shared queues and
 * signal a consumer through ManualResetEvents. The counters, queues and stop flag are shared state
 * that only ResetVariables clears, and most methods log exceptions and return a default (null,
 * false or an empty list) instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Threading;

using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.ReaderManager;

using Logger;

namespace MailExaminerManager.Classes
{
    /// <summary>
    /// One instance holds one mapping table, two queues, three wait events and the running
    /// counters, and all of them carry over between calls until ResetVariables clears them.
    /// </summary>
    class ReaderManager
    {
        //Datamembers
        #region datamembers
        private const string CLASS_NAME = "ReaderManager";
        /// <summary>
        /// Static, so every instance of this class writes through the same logger; LogError
        /// receives the class name, a method name and the exception.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        /// <summary>
        /// Taken only around the DataTable.Select inside GetReaderMapping; the direct Select calls
        /// and the row adds and removes elsewhere in this class do not take it.
        /// </summary>
        private object m_objLock = new object();
        #endregion datamembers

        #region Events

        /// <summary>
        /// Each *_Found event carries an item that a registered reader reported, typed as object;
        /// the private handlers further down raise them again unchanged, and only when at least one
        /// subscriber is attached.
        /// </summary>
        internal delegate void Mailbox_Found(object p_obj);
        internal event Mailbox_Found eGetMailbox;

        internal delegate void Folder_Found(object p_obj);
        internal event Folder_Found eGetFolder;

        /// <summary>
        /// Raised from a reader's eGetMail through p_objIReader_eGetMail; this is the event-driven
        /// path, separate from the mail queue filled by GetMailList(MailID[]).
        /// </summary>
        internal delegate void Mail_Found(object p_obj);
        internal event Mail_Found eGetMail;

        internal delegate void Calendar_Found(object p_obj);
        internal event Calendar_Found eGetCalendar;

        internal delegate void Contact_Found(object p_obj);
        internal event Contact_Found eGetContact;

        internal delegate void Task_Found(object p_obj);
        internal event Task_Found eGetTask;

        internal delegate void Journal_Found(object p_obj);
        internal event Journal_Found eGetJournal;

        internal delegate void Note_Found(object p_obj);
        internal event Note_Found eGetNote;

        /// <summary>
        /// Raised once for each eGetAttachment subscription on the reader, so a reader subscribed
        /// by both RegisterEvents and RegisterAttachmentFoundEvent delivers each attachment here
        /// twice.
        /// </summary>
        internal delegate void Attachment_Found(object p_obj);
        internal event Attachment_Found eGetAttachment;

        internal delegate void UpdatePercent(int p_iPercentatge);
        /// <summary>
        /// Uses the reader library's own UpdatePercentage delegate type, so a reader's progress int
        /// passes straight through p_objIReader_eGetPercentage without conversion.
        /// </summary>
        internal event TORTEZA.Reader.UpdatePercentage eGetPercentage;

        /// <summary>
        /// Raised once per GetMailList(MailID[]) or GetContactList call, right after the first item
        /// is processed. It is invoked without a null check, so a subscriber must be attached
        /// before those calls; otherwise the NullReferenceException is logged and the loop ends.
        /// </summary>
        internal delegate void InitMailExport();
        internal event InitMailExport eStartMailExport;

        /// <summary>
        /// Raised once per GetAttachment(string[]) call after the first id that reaches a reader,
        /// also without a null check.
        /// </summary>
        internal delegate void InitAttachmentExport();
        internal event InitAttachmentExport eStartAttachmentExport;
        /// <summary>
        /// Forwards the reader's folder-completion object unchanged when the reader signals that a
        /// folder's items are done.
        /// </summary>
        internal delegate void Folder_Items_Completed(ClsFolderCompletion p_ClsFolderCompletion);
        internal event Folder_Items_Completed eFolderItemsCompleted;
        #endregion

        #region Methods

        #region Constructors
        /// <summary>
        /// Creates the reader loader, an empty four-column mapping table, both queues and the three
        /// wait events. If any step throws, the later fields stay null, and the methods that use
        /// them then log an exception instead of working.
        /// </summary>
        public ReaderManager()
        {
            try
            {
                objReaderManager = new TORTEZA.ReaderManager.ReaderManager();
                m_dtReaderMapping = GetBlankReaderMappingDataTable();
                m_objMailsQueue = new Queue();
                m_objAttachmentsQueue = new Queue();
                // All three events start unsignaled. The export loops Set the mail and attachment
                // events after queuing an item. The pause event has to be Set from outside this
                // class to release a loop that is blocked on a full mail queue.
                m_objMailManualResetEvt = new ManualResetEvent(false);
                m_objAttachResetEvent = new ManualResetEvent(false);
                m_objExportPauseEvent = new ManualResetEvent(false);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, e);
            }
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Removes only the first row whose path key matches. A second row for the same path, which
        /// CreateInstance adds for a different reader GUID, stays in the table. An empty table or
        /// no match does nothing, and a null or empty path is logged as an error.
        /// </summary>
        internal void RemoveEntryFromReaderMappingDataTable(string SourceFilePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(SourceFilePath))
                {
                    if (m_dtReaderMapping != null && m_dtReaderMapping.Rows.Count > 0)
                    {
                        // Key construction used by every path lookup: GetBytes returns the UTF-16
                        // code units, and BitConverter.ToString prints them as dash-separated hex.
                        // On a little-endian machine "C:" gives "43-00-3A-00", which becomes
                        // "43003A00". The hex holds only 0-9 and A-F, so the path text can never
                        // contain the quote that closes the filter literal.
                        DataRow[] objRows = m_dtReaderMapping.Select(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(SourceFilePath)).Replace("-", "") + "'");
                        if (objRows != null && objRows.Length > 0)
                        {
                            m_dtReaderMapping.Rows.Remove(objRows[0]);
                        }
                    }
                }
                else
                {
                    throw (new Exception("SourceFilePath to remove is null."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveEntryFromReaderMappingDataTable", e);
            }
        }

        /// <summary>
        /// Builds a ReaderDetails for each reader element that carries all six required attributes
        /// and skips the others without logging. Every entry gets the category value of the first
        /// category element. If that element or its attribute is missing, the list comes back empty
        /// with no error. A missing file, a missing reader tag or an XML parse failure is logged
        /// and returns an empty list.
        /// </summary>
        internal ArrayList GetAllReaders()
        {
            ArrayList readerDetailsList = new ArrayList();
            string strCategory = null;
            try
            {
                if (!File.Exists(Message.Reader.XML_File_PATH))
                {
                    throw (new Exception("Unable to find readers xml file at location:'" + Message.Reader.XML_File_PATH + "'"));
                }

                FileProtection protection = new FileProtection();
                // The file is read through FileProtection.DecryptXMLFile instead of being loaded
                // directly; a null or empty result leaves the list empty without any log entry.
                string strDecryptedXMLString = protection.DecryptXMLFile(Message.Reader.XML_File_PATH);
                if (!string.IsNullOrEmpty(strDecryptedXMLString))
                {
                    //Load the readers.xml in memory 
                    XmlDocument objXmlDoc = new XmlDocument();
                    objXmlDoc.LoadXml(strDecryptedXMLString);

                    //Get all Category Node
                    XmlNodeList categoryList = objXmlDoc.GetElementsByTagName(Message.Reader.CATEGORY_TAG_NAME);
                    //If categorynode has items in it
                    if (categoryList != null && categoryList.Count > 0 && categoryList[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME] != null)
                    {
                        strCategory = categoryList[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME].Value;

                        XmlNodeList readersXMLNodes = objXmlDoc.GetElementsByTagName(Message.Reader.TAG_NAME);
                        if (readersXMLNodes != null && readersXMLNodes.Count > 0)
                        {
                            //Iterate through the readers
                            foreach (XmlNode readerNode in readersXMLNodes)
                            {
                                // GetElementsByTagName already selects by this name, so the Name
                                // comparison always holds here; the attribute checks alone decide
                                // which readers are listed.
                                if (readerNode != null && readerNode.Name == Message.Reader.TAG_NAME && readerNode.Attributes[Message.Reader.NAME] != null && readerNode.Attributes[Message.Reader.EXTENSIONS] != null
                                    && readerNode.Attributes[Message.Reader.DLL] != null && readerNode.Attributes[Message.Reader.VERSION] != null && readerNode.Attributes[Message.Reader.SUPPORTED_SCAN_MODES] != null && readerNode.Attributes[Message.Reader.CLASS_NAME] != null)
                                {
                                    //Get details
                                    string strName = readerNode.Attributes[Message.Reader.NAME].Value;
                                    string strExtensions = readerNode.Attributes[Message.Reader.EXTENSIONS].Value;
                                    string strDllName = readerNode.Attributes[Message.Reader.DLL].Value;
                                    string strVersion = readerNode.Attributes[Message.Reader.VERSION].Value;
                                    string strClassName = readerNode.Attributes[Message.Reader.CLASS_NAME].Value;
                                    string strScanMode = readerNode.Attributes[Message.Reader.SUPPORTED_SCAN_MODES].Value;

                                    MailExaminerManager.ReaderDetails readerDetails = new MailExaminerManager.ReaderDetails();
                                    readerDetails.Name = strName;
                                    readerDetails.Extensions = strExtensions;
                                    readerDetails.DllName = strDllName;
                                    readerDetails.Version = strVersion;
                                    readerDetails.Category = strCategory;
                                    readerDetails.SupportedScanModes = strScanMode;
                                    readerDetails.ClassName = strClassName;
                                    readerDetailsList.Add(readerDetails);
                                }
                            }
                        }
                        else
                        {
                            throw (new Exception("Unable to find tag '" + Message.Reader.TAG_NAME + "' in readers xml file."));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllReaders", e);
            }
            return readerDetailsList;
        }

        /// <summary>
        /// Copies the reader DLL next to the running assembly and its XML file into the XML
        /// subfolder there, keeping the file names and overwriting existing copies. Returns true
        /// only when both copies succeed; if the second copy fails, the DLL copy stays in place.
        /// Neither the mapping table nor the readers list is changed.
        /// </summary>
        internal bool AddReader(string ReaderPath, string XmlPath)
        {
            bool bStatus = false;
            try
            {
                File.Copy(ReaderPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + Path.GetFileName(ReaderPath), true);
                File.Copy(XmlPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\" + Path.GetFileName(XmlPath), true);
                bStatus = true;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddReader", e);
            }
            return bStatus;
        }

        /// <summary>
        /// Scan a source file
        /// </summary>
        /// <param name="p_Name">name of reader</param>
        /// <param name="FilePath">source file path</param>
        /// <param name="p_ScanParameters">scan parameters</param>
        /// <returns>true if scanning was successfull, false if not</returns>
        internal bool Scan(string p_Name, string FilePath, TORTEZA.MailExaminerCommon.ScanParams p_ScanParameters)
        {
            // Calls Scan through the IReader interface on the reader stored for this path and
            // returns that reader's result. When the path has no row or the row holds no reader,
            // the exception is logged and false is returned.
            IReader2 objIReader = null;
            bool bScan = false;
            try
            {
                // The per-file methods below all follow this pattern: find the row by path key
                // (LogError true), cast the stored object to IReader2, and call the reader. A
                // missing row or a null object becomes a logged exception, so the method returns
                // its default.
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader = (IReader2)p_obj;
                        bScan = ((IReader)objIReader).Scan(p_ScanParameters);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "Scan", e);
            }
            return bScan;
        }

        /// <summary>
        /// Gets the selected Contact
        /// </summary>
        /// <param name="FilePath">Source FilePath</param>
        /// <param name="objGetParams">Get Paramerters</param>
        /// <param name="contactID">Specifies which Contact to be returned</param>
        /// <returns> Contact object representing the Contact</returns>
        internal ContactItem GetContact(string FilePath, GetParams objGetParams, ContactID contactID)
        {
            // Fetches one contact through IReader2.GetContact, using the caller's GetParams.
            // Returns null when the path has no reader or the reader returns none.
            string strFunctionName = "GetContact";
            IReader2 objIReader = null;
            ContactItem objContact = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader = (IReader2)p_obj;
                        if (objIReader != null)
                        {
                            objContact = objIReader.GetContact(objGetParams, contactID);
                        }
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, e);
            }
            return objContact;
        }

        /// <summary>
        /// Gets the selected Journal
        /// </summary>
        /// <param name="FilePath">Source FilePath</param>
        /// <param name="objGetParams">Get Paramerters</param>
        /// <param name="journalID">Specifies which Journal to be returned</param>
        /// <returns> Journal object representing the Journal</returns>
        internal JournalItem GetJournal(string FilePath, GetParams objGetParams, JournalID journalID)
        {
            // Same lookup as GetContact, but calls IReader2.GetJournal; returns null when the path
            // has no reader or the reader returns none.
            string strFunctionName = "GetJournal";
            IReader2 objIReader = null;
            JournalItem objJournal = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader = (IReader2)p_obj;
                        if (objIReader != null)
                        {
                            objJournal = objIReader.GetJournal(objGetParams, journalID);
                        }
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, e);
            }
            return objJournal;
        }

        /// <summary>
        /// Passes SerailizeFilePath to the Serialize method of the reader mapped to FilePath and
        /// returns its result; returns false if the path has no reader.
        /// </summary>
        internal Boolean Serialize(string FilePath, string SerailizeFilePath)
        {
            IReader2 objReader2 = null;
            bool bStatus = false;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objReader2 = (IReader2)p_obj;
                        // Serialize is declared on IReader, so the stored IReader2 object is cast
                        // to IReader for this call.
                        bStatus = ((IReader)objReader2).Serialize(SerailizeFilePath);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "Serialize", e);
            }
            return bStatus;
        }
        internal bool DeSerialize(string ReaderName, string FilePath)
        {
            bool bStatus = false;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        IReader2 objReader2 = (IReader2)p_obj;
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeSerialize", e);
            }
            return bStatus;
        }

        /// <summary>
        /// Forwards to the reader's StopProcess for this path and returns its result. Unlike
        /// StopExport, it does not touch m_blStopExport.
        /// </summary>
        internal bool StopProcess(string FilePath)
        {
            IReader2 objReader2 = null;
            bool bStatus = false;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objReader2 = (IReader2)p_obj;
                        bStatus = ((IReader)objReader2).StopProcess();
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopProcess", e);
            }
            return bStatus;
        }

        /// <summary>
        /// Only sets the flag. The export loops, GetFolderItems and the attachment event
        /// (un)registration check it, and the first check that sees it clears it and returns, so
        /// one request ends one operation. A request made while nothing is running stays pending
        /// and cancels the next call that checks it.
        /// </summary>
        internal void StopExport()
        {
            m_blStopExport = true;
        }

        /// <summary>
        /// Adds the count returned by the reader's GetFolderItems to m_uintTotalMailCnt, so the
        /// total grows across folders and files until ResetVariables. A pending stop request skips
        /// the reader call and is consumed.
        /// </summary>
        internal void GetFolderItems(string FilePath, FolderID p_objFolderID)
        {
            IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        if (!m_blStopExport)
                        {
                            m_uintTotalMailCnt += ((IReader)objIReader2).GetFolderItems(p_objFolderID);
                        }
                        else
                        {
                            m_blStopExport = false;
                            return;
                        }
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFolderItems", e);
            }
        }



        /// <summary>
        /// Picks the reader by path key when a path is given and by reader GUID otherwise, then
        /// adds one more eGetAttachment subscription on top of the one RegisterEvents made. A
        /// missing row or null reader does nothing, and a pending stop request skips the
        /// subscription and is consumed.
        /// </summary>
        internal void RegisterAttachmentFoundEvent(string p_strFilePath, string p_strReaderID)
        {
            IReader2 objIReader2 = null;
            try
            {
                DataRow objRow;
                if (p_strFilePath != null)
                {
                    objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(p_strFilePath)).Replace("-", "") + "'", true);
                }
                else
                {
                    objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + p_strReaderID + "'", true);
                }
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        if (!m_blStopExport)
                        {
                            ((IReader)objIReader2).eGetAttachment += new AttachmentFound(p_objIReader_eGetAttachment);
                        }
                        else
                        {
                            m_blStopExport = false;
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnregisterAttachmentFoundEvent", e);
            }
        }


        /// <summary>
        /// Removes one eGetAttachment subscription from the reader for this path. Delegate removal
        /// matches on method and target, so it undoes exactly one earlier add, from either
        /// RegisterEvents or RegisterAttachmentFoundEvent; with none present it has no effect.
        /// </summary>
        internal void UnregisterAttachmentFoundEvent(string p_strFilePath)
        {
            IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(p_strFilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        if (!m_blStopExport)
                        {
                            ((IReader)objIReader2).eGetAttachment -= new AttachmentFound(p_objIReader_eGetAttachment);
                        }
                        else
                        {
                            m_blStopExport = false;
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnregisterAttachmentFoundEvent", e);
            }
        }

        /// <summary>
        /// Passes the whole id array to the reader for this path. The method returns nothing, so
        /// anything the reader finds reaches callers only through the forwarded events.
        /// </summary>
        internal void GetAttachmentFromAttachmentIDs(string FilePath, AttachmentID[] p_objAttachmentIDs)
        {
            IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        ((IReader)objIReader2).GetAttachmentsFromAttachmentIds(p_objAttachmentIDs);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachmentFromAttachmentIDs", e);
            }
        }

        internal void GetAttachmentsFromMail(string FilePath, MailID p_objMailID)
        {
            
        }

        /// <summary>
        /// Converts string to byte array
        /// </summary>
        /// <param name="str">string to be converted</param>
        /// <returns>byte array</returns>
        private byte[] GetBytes(string str)
        {
            // Each char becomes two bytes, so "AB" gives four. BlockCopy copies the raw UTF-16
            // code units in machine byte order (41 00 42 00 on little-endian hardware), and no
            // text encoding is applied. A null string throws here, is logged, and null is
            // returned, which then makes BitConverter.ToString throw in the caller.
            try
            {
                byte[] bytes = new byte[str.Length * sizeof(char)];
                System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
                return bytes;
            }

            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBytes", e);
                return null;
            }
        }

        /// <summary>
        /// Converts a byte array to string
        /// </summary>
        /// <param name="bytes">byte array</param>
        /// <returns>string representation of byte array</returns>
        private string GetString(byte[] bytes)
        {
            try
            {
                // Reverses GetBytes: n bytes give n/2 chars. With an odd byte count, BlockCopy
                // would write past the char array and throws, which is logged and returns null.
                char[] chars = new char[bytes.Length / sizeof(char)];
                System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);

                return new string(chars);
            }

            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBytes", e);
                return null;
            }
        }

        /// <summary>
        /// Loads a reader through the loader and registers its events like CreateInstance does, but
        /// skips the DLL existence check and looks up the row by FilePath alone. A new row is keyed
        /// by the reader's own m_strSrcFilePath, not by FilePath, so later lookups by FilePath find
        /// it only when both are the same text. An existing row just receives the new reader object
        /// and keeps its GUID.
        /// </summary>
        internal object DeserializeReader(string FilePath, string p_DllPath, string ClassName, object[] p_objParams)
        {
            object objReader = null;
            TORTEZA.Reader.Reader2.IReader2 objIReader = null;
            try
            {
                if (objReaderManager != null)
                {
                    // p_objParams goes unchanged to the loader's GetReader; a null array is
                    // refused before anything is loaded.
                    if (p_objParams == null)
                    {
                        throw (new Exception("source and destination path is null"));
                    }
                    objReader = objReaderManager.GetReader(p_DllPath, ClassName, p_objParams);
                    if (objReader != null)
                    {
                        // If the loaded type does not implement IReader2, this cast throws. The
                        // exception is logged, no events are registered, no row is written, and
                        // the loaded object is still returned.
                        objIReader = (TORTEZA.Reader.Reader2.IReader2)objReader;
                        RegisterEvents(ref objIReader);
                        Guid objReaderGuid = ((TORTEZA.Reader.IReader)objIReader).GetReaderGuid();
                       
                        DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                        if (objRow == null)
                        {
                            m_dtReaderMapping.Rows.Add(new object[] { ((TORTEZA.Reader.IReader)objIReader).m_strSrcFilePath, objReaderGuid, objIReader, BitConverter.ToString(GetBytes(((TORTEZA.Reader.IReader)objIReader).m_strSrcFilePath)).Replace("-", "") });
                        }
                        else
                        {
                            objRow[Message.ReaderMappingDTCols.READER_OBJECT] = objIReader;
                        }
                         
                    }
                }
                else
                {
                    throw (new Exception("ReaderManager dlls object is null."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", e);
            }
            return objReader;
        }

        /// <summary>
        /// Loads ClassName from the DLL at p_DllPath, registers its events and records it in the
        /// table. The row match uses both the path key and the reader GUID, so one file opened with
        /// readers of different GUIDs gets one row per GUID, and a repeat with the same GUID
        /// replaces only the stored object. Returns the loaded object, or null when the DLL is
        /// missing or loading fails.
        /// </summary>
        internal object CreateInstance(string FilePath, string p_DllPath, string ClassName, object[] p_objParams)
        {
            object objReader = null;
            IReader2 objIReader2 = null;
            try
            {
                if (objReaderManager != null)
                {
                    if (p_objParams == null)
                    {
                        throw (new Exception("source and destination path is null"));
                    }
                    if (File.Exists(p_DllPath) == true)
                    {
                        objReader = objReaderManager.GetReader(p_DllPath, ClassName, p_objParams);
                        if (objReader != null)
                        {
                            objIReader2 = (TORTEZA.Reader.Reader2.IReader2)objReader;
                            RegisterEvents(ref objIReader2);
                            Guid objReaderGuid = ((TORTEZA.Reader.IReader)objIReader2).GetReaderGuid();
                            DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'" + " AND "
                                + Message.ReaderMappingDTCols.READER_GUID + "='" + objReaderGuid + "'", false);
                            // This lookup passes LogError false, so a failed Select here is not
                            // logged and simply leads to a new row.
                            if (objRow == null)
                            {
                                // Values must follow the column order set up in
                                // GetBlankReaderMappingDataTable: path, GUID, reader object, path
                                // key.
                                m_dtReaderMapping.Rows.Add(new object[] { FilePath, objReaderGuid, objIReader2, BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") });
                            }
                            else
                            {
                                objRow[Message.ReaderMappingDTCols.READER_OBJECT] = objIReader2;
                            }
                        }
                    }
                    else
                    {
                        throw (new Exception("unable to find dll at location '" + p_DllPath + "'"));
                    }
                }
                else
                {
                    throw (new Exception("ReaderManager dlls object is null."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", e);
            }
            return objReader;
        }

        /// <summary>
        /// Returns the FILE_PATH text of each row in table order, one entry per row, so a file with
        /// two readers appears twice; an empty table gives an empty list.
        /// </summary>
        internal ArrayList GetAllSourceFilePathsFromReaderMapping()
        {
            ArrayList objSourceFilePaths = new ArrayList();
            try
            {
                if (m_dtReaderMapping != null && m_dtReaderMapping.Rows.Count > 0)
                {
                    foreach (DataRow objRow in m_dtReaderMapping.Rows)
                    {
                        objSourceFilePaths.Add(objRow[Message.ReaderMappingDTCols.FILE_PATH]);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllSourceFilePathsFromReaderMapping", e);
            }
            return objSourceFilePaths;
        }

        /// <summary>
        /// Runs the filter under m_objLock and returns the first matching row, or null. A malformed
        /// filter or a null table throws inside; the error is logged only when LogError is true,
        /// and null is returned either way.
        /// </summary>
        internal DataRow GetReaderMapping(string WhereCondition, bool LogError)
        {
            DataRow[] objRows = null;
            DataRow objRow = null;
            try
            {
                lock (m_objLock)
                {
                    objRows = m_dtReaderMapping.Select(WhereCondition);
                    if (objRows != null && objRows.Length > 0)
                    {
                        objRow = objRows[0];
                    }
                }
            }
            catch (Exception e)
            {
                if (LogError)
                {
                    m_objLogFile.LogError(CLASS_NAME, "GetReaderMapping", e);
                }
            }
            return objRow;
        }

        /// <summary>
        /// Subscribes this instance's forwarding handlers to eleven reader events: six declared on
        /// IReader and five on IReader2. Calling it twice for one reader doubles every forwarded
        /// event. If one subscription throws, the rest are skipped and the failure is logged.
        /// </summary>
        internal void RegisterEvents(ref TORTEZA.Reader.Reader2.IReader2 p_objIReader)
        {
            try
            {
                ((TORTEZA.Reader.IReader)p_objIReader).eGetAttachment += new AttachmentFound(p_objIReader_eGetAttachment);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetMail += new MailFound(p_objIReader_eGetMail);
                p_objIReader.eventContactFound += new TORTEZA.Reader.Reader2.ContactFound(p_objIReader2_eventContactFound);
                p_objIReader.eventCalendarFound += new TORTEZA.Reader.Reader2.CalendarFound(p_objIReader2_eventCalendarFound);
                p_objIReader.eventJournalFound += new TORTEZA.Reader.Reader2.JournalFound(p_objIReader2_eventJournalFound);
                p_objIReader.eventNoteFound += new TORTEZA.Reader.Reader2.NoteFound(p_objIReader2_eventNoteFound);
                p_objIReader.eventTaskFound += new TORTEZA.Reader.Reader2.TaskFound(p_objIReader2_eventTaskFound);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetMailbox += new MailboxFound(p_objIReader_eGetMailbox);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetPercentage += new UpdatePercentage(p_objIReader_eGetPercentage);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetFolder += new FolderFound(p_objIReader_eGetFolder);
                ((TORTEZA.Reader.IReader)p_objIReader).eFolderItemsCompletion += new FolderItemsCompletion(p_objIReader_eFolderItemsCompletion);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "RegisterEvents", e);
            }
        }

        /// <summary>
        /// This handler and the ones below raise a reader event again on the matching event of this
        /// class, and do nothing when nobody subscribes. They run synchronously on whatever thread
        /// the reader raises its event on.
        /// </summary>
        private void p_objIReader2_eventTaskFound(TaskItem p_objTask)
        {
            if (eGetTask != null)
            {
                eGetTask(p_objTask);
            }
        }

        private void p_objIReader2_eventNoteFound(NoteItem p_objNote)
        {
            if (eGetNote != null)
            {
                eGetNote(p_objNote);
            }
        }

        private void p_objIReader2_eventJournalFound(JournalItem p_objJournal)
        {
            if (eGetJournal != null)
            {
                eGetJournal(p_objJournal);
            }
        }

        /// <summary>
        /// Calendar items arrive as AppointmentItem and go out as object on eGetCalendar.
        /// </summary>
        private void p_objIReader2_eventCalendarFound(AppointmentItem p_objAppointment)
        {
            if (eGetCalendar != null)
            {
                eGetCalendar(p_objAppointment);
            }
        }

        private void p_objIReader2_eventContactFound(ContactItem p_objContact)
        {
            if (eGetContact != null)
            {
                eGetContact(p_objContact);
            }
        }

        private void p_objIReader_eFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            if (eFolderItemsCompleted != null)
            {
                eFolderItemsCompleted(p_ClsFolderCompletion);
            }
        }

        private void p_objIReader_eGetFolder(object p_obj)
        {
            if (eGetFolder != null)
            {
                eGetFolder(p_obj);
            }
        }

        /// <summary>
        /// Removes the same eleven handlers that RegisterEvents adds; each removal undoes one
        /// subscription. Removing rows through RemoveEntryFromReaderMappingDataTable or
        /// ResetVariables does not unsubscribe anything, so this must be called with the reader
        /// object to detach it.
        /// </summary>
        internal void UnregisterEvents(TORTEZA.Reader.Reader2.IReader2 p_objIReader)
        {
            try
            {
                ((TORTEZA.Reader.IReader)p_objIReader).eGetAttachment -= new AttachmentFound(p_objIReader_eGetAttachment);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetMail -= new MailFound(p_objIReader_eGetMail);
                p_objIReader.eventContactFound -= new TORTEZA.Reader.Reader2.ContactFound(p_objIReader2_eventContactFound);
                p_objIReader.eventCalendarFound -= new TORTEZA.Reader.Reader2.CalendarFound(p_objIReader2_eventCalendarFound);
                p_objIReader.eventJournalFound -= new TORTEZA.Reader.Reader2.JournalFound(p_objIReader2_eventJournalFound);
                p_objIReader.eventNoteFound -= new TORTEZA.Reader.Reader2.NoteFound(p_objIReader2_eventNoteFound);
                p_objIReader.eventTaskFound -= new TORTEZA.Reader.Reader2.TaskFound(p_objIReader2_eventTaskFound);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetMailbox -= new MailboxFound(p_objIReader_eGetMailbox);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetPercentage -= new UpdatePercentage(p_objIReader_eGetPercentage);
                ((TORTEZA.Reader.IReader)p_objIReader).eGetFolder -= new FolderFound(p_objIReader_eGetFolder);
                ((TORTEZA.Reader.IReader)p_objIReader).eFolderItemsCompletion -= new FolderItemsCompletion(p_objIReader_eFolderItemsCompletion);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnregisterEvents", e);
            }
        }

        /// <summary>
        /// Invoke update percent event
        /// </summary>
        /// <param name="p_iPercentatge">Percent completed</param>
        private void UpdatePercentage(object p_iPercentatge)
        {
            try
            {
                int iPercentatge = (int)p_iPercentatge;
                if (this.eGetPercentage != null)
                {
                    this.eGetPercentage(iPercentatge);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the reader's percentage through as is, with no clamping or conversion.
        /// </summary>
        private void p_objIReader_eGetPercentage(int p_iPercentatge)
        {
            if (this.eGetPercentage != null)
            {
                this.eGetPercentage(p_iPercentatge);
            }
        }

        private void p_objIReader_eGetMailbox(object p_obj)
        {
            if (eGetMailbox != null)
            {
                eGetMailbox(p_obj);
            }
        }

        private void p_objIReader_eGetMail(object p_obj)
        {
            if (eGetMail != null)
            {
                eGetMail(p_obj);
            }
        }

        private void p_objIReader_eGetAttachment(object p_obj)
        {
            if (eGetAttachment != null)
            {
                eGetAttachment(p_obj);
            }
        }

        private void objIReader_eGetFolder(object p_obj)
        {
            if (eGetFolder != null)
            {
                eGetFolder(p_obj);
            }
        }

        /// <summary>
        /// Hands the whole id array to the one reader found by path, which reports mails through
        /// its events. GetMailList(MailID[]) works differently: it routes each id by its own reader
        /// GUID and queues the results here.
        /// </summary>
        internal void GetMailList(string FilePath, MailID[] p_MailIds)
        {
            IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        ((IReader)objIReader2).GetMailList(p_MailIds);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable"));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailList", e);
            }
        }

        /// <summary>
        /// Returns the READER_GUID text of the first row for this path, or null when no row
        /// matches. A null path throws in key building and is logged.
        /// </summary>
        internal string GetReaderGUID(string SourceFilePath)
        {
            string ReaderID = null;
            try
            {
                DataRow[] objRows = m_dtReaderMapping.Select(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(SourceFilePath)).Replace("-", "") + "'");
                if (objRows != null && objRows.Length > 0)
                {
                    ReaderID = Convert.ToString(objRows[0][Message.ReaderMappingDTCols.READER_GUID]);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetReaderGUID", e);
            }
            return ReaderID;
        }

        /// <summary>
        /// Running totals since the last ResetVariables. Mails and contacts are counted by the list
        /// loops and by GetFolderItems; attachments are counted by GetAttachment(string[]). The
        /// demo cap compares against these.
        /// </summary>
        internal uint m_uintTotalMailCnt = 0, m_uintTotalAttachmentCnt = 0;
        /// <summary>
        /// Set by StopExport and cleared by whichever stop check sees it first.
        /// </summary>
        internal bool m_blStopExport = false;

        /// <summary>
        /// The mail event is Set after each queued mail or contact, and the attachment event after
        /// each queued attachment; neither is Reset in this class. The pause event releases a
        /// producer blocked on more than 50 queued mails.
        /// </summary>
        internal ManualResetEvent m_objMailManualResetEvt, m_objAttachResetEvent, m_objExportPauseEvent;
        /// <summary>
        /// Non-generic queues exposed internally for the code that drains them. The mail queue
        /// holds Mail or ContactItem objects; the attachment queue holds whatever the reader's
        /// GetAttachment returns.
        /// </summary>
        internal Queue m_objMailsQueue, m_objAttachmentsQueue;
        /// <summary>
        /// External loader that creates reader objects from a DLL path, a class name and a
        /// parameter array.
        /// </summary>
        private TORTEZA.ReaderManager.ReaderManager objReaderManager;
        /// <summary>
        /// Rows hold source path, reader GUID text, live reader object and hex path key; the table
        /// has no primary key.
        /// </summary>
        private DataTable m_dtReaderMapping;

        /// <summary>
        /// For each id, fetches the contact from the reader named by the GUID in the id's mailbox
        /// id, puts it on the mail queue and counts it. Contacts the reader returns as null are
        /// neither queued nor counted. A missing row or null reader ends the whole loop with a log
        /// entry, and items already queued stay queued. A null array is logged.
        /// </summary>
        internal void GetContactList(ContactID[] p_ContactIds)
        {
            bool bValue = false;
            IReader2 objIReader2 = null;
            try
            {
                for (int i = 0; i < p_ContactIds.Length; i++)
                {
                    if (m_blStopExport)
                    {
                        m_blStopExport = false;
                        return;
                    }
                    // Demo cap: the loop stops once 50 mails and contacts are counted, including
                    // those counted by earlier calls. Example: with 48 already counted, two more
                    // contacts are queued and the third pass breaks.
                    if (Message.IsDemoVersion == true && m_uintTotalMailCnt >= 50)
                    {
                        break;
                    }
                    DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + ((GenericItemID)p_ContactIds[i]).m_objFolderID.m_objMailboxId.m_strReaderID + "'", true);
                    if (objRow != null)
                    {
                        object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                        if (p_obj != null)
                        {
                            objIReader2 = (IReader2)p_obj;
                            if (m_blStopExport)
                            {
                                m_blStopExport = false;
                                return;
                            }
                            // GetParams is passed as null for list export.
                            ContactItem objContactItem = objIReader2.GetContact(null, p_ContactIds[i]);
                            if (objContactItem != null)
                            {
                                m_uintTotalMailCnt++;
                                m_objMailsQueue.Enqueue(objContactItem);
                                m_objMailManualResetEvt.Set();
                                // Back-pressure: when more than 50 items are queued, the loop
                                // blocks until m_objExportPauseEvent is Set, then Resets it for
                                // the next wait. Example: after the 51st enqueue with nothing
                                // drained, Count is 51 and the thread waits; a stop request cannot
                                // end that wait.
                                if (m_objMailsQueue.Count > 50)
                                {
                                    m_objExportPauseEvent.WaitOne();
                                    m_objExportPauseEvent.Reset();
                                }
                            }
                            // bValue makes eStartMailExport fire only once per call. It fires
                            // after the first item the reader was asked for, whether or not that
                            // item was queued.
                            if (!bValue)
                            {
                                bValue = true;
                                if (m_blStopExport)
                                {
                                    m_blStopExport = false;
                                    return;
                                }
                                eStartMailExport();
                            }
                            objContactItem = null;
                        }
                        else
                        {
                            throw (new Exception("IReader2 object is null."));
                        }
                        p_obj = null;
                    }
                    else
                    {
                        throw (new Exception("Unable to find FilePath '" + ((GenericItemID)p_ContactIds[i]).m_objFolderID.m_objMailboxId.m_strReaderID + "' in reader mapping dataTable"));
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetContactList", e);
            }
            finally
            {
                objIReader2 = null;
            }
        }

        /// <summary>
        /// Same flow, cap and back-pressure as GetContactList, but each id is fetched with the
        /// reader's GetMail.
        /// </summary>
        internal void GetMailList(MailID[] p_MailIds)
        {
            bool bValue = false;
            IReader2 objIReader2 = null;
            try
            {
                for (int i = 0; i < p_MailIds.Length; i++)
                {
                    if (m_blStopExport)
                    {
                        m_blStopExport = false;
                        return;
                    }
                    if (Message.IsDemoVersion == true && m_uintTotalMailCnt >= 50)
                    {
                        break;
                    }
                    DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + ((GenericItemID)p_MailIds[i]).m_objFolderID.m_objMailboxId.m_strReaderID + "'", true);
                    if (objRow != null)
                    {
                        object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                        if (p_obj != null)
                        {
                            objIReader2 = (IReader2)p_obj;
                            if (m_blStopExport)
                            {
                                m_blStopExport = false;
                                return;
                            }
                            Mail objMail = ((TORTEZA.Reader.IReader)objIReader2).GetMail(p_MailIds[i]);
                            // A null mail is replaced by an empty Mail with a null EML path. As a
                            // result, each id that reaches the reader adds exactly one queue entry
                            // and one count.
                            if (objMail == null)
                            {
                                objMail = new Mail();
                                objMail.m_strEMLFilePath = null;
                            }
                            if (objMail != null)
                            {
                                m_uintTotalMailCnt++;
                                m_objMailsQueue.Enqueue(objMail);
                                m_objMailManualResetEvt.Set();
                                if (m_objMailsQueue.Count > 50)
                                {
                                    m_objExportPauseEvent.WaitOne();
                                    m_objExportPauseEvent.Reset();
                                }
                            }
                            if (!bValue)
                            {
                                bValue = true;
                                if (m_blStopExport)
                                {
                                    m_blStopExport = false;
                                    return;
                                }
                                eStartMailExport();
                            }
                            objMail = null;
                        }
                        else
                        {
                            throw (new Exception("IReader2 object is null."));
                        }
                        p_obj = null;
                    }
                    else
                    {
                        throw (new Exception("Unable to find FilePath '" + ((GenericItemID)p_MailIds[i]).m_objFolderID.m_objMailboxId.m_strReaderID + "' in reader mapping dataTable"));
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailList", e);
            }
            finally
            {
                objIReader2 = null;
            }
        }


        /// <summary>
        /// Returns the reader's GetMail result for this path as object, or null when the path has
        /// no reader.
        /// </summary>
        internal object GetMail(string FilePath, MailID p_MailId)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            object objMessage = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        objMessage = ((IReader)objIReader2).GetMail(p_MailId);

                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMail", e);
            }
            return objMessage;
        }

        /// <summary>
        /// Finds the reader from the GUID in the item's own mailbox id, not from a path, then
        /// fetches by runtime type: MailID through GetMail, ContactID through GetContact with null
        /// params. Any other GenericItemID type returns null. A null item, or a null folder or
        /// mailbox id inside it, throws and is logged.
        /// </summary>
        internal object GetSearchItem(GenericItemID p_itemId)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            object objMessage = null;
            FolderID folderID = null;
            MailboxID mailboxID = null;
            string strReaderGuid = null;
            DataRow objRow = null;
            object p_obj = null;
            try
            {
                if (p_itemId == null)
                {
                    throw (new Exception("ItemId object is null."));
                }
                folderID = p_itemId.m_objFolderID;
                mailboxID = folderID.m_objMailboxId;
                strReaderGuid = mailboxID.m_strReaderID;
                objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + strReaderGuid + "'", true);
                if (objRow != null)
                {
                    p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        if (p_itemId is MailID)
                        {
                            objMessage = ((IReader)objIReader2).GetMail(p_itemId as MailID);
                        }
                        else if (p_itemId is ContactID)
                        {
                            objMessage = objIReader2.GetContact(null, p_itemId as ContactID);
                        }

                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find reader object for reader guid'" + strReaderGuid + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSearchItem", e);
            }
            finally
            {
                // Setting the parameter and locals to null changes neither the caller's objects
                // nor the value already held for return.
                p_itemId = null;
                objIReader2 = null;
                folderID = null;
                mailboxID = null;
                strReaderGuid = null;
                objRow = null;
                p_obj = null;
            }
            return objMessage;
        }

        /// <summary>
        /// Reaches the reader GUID through the attachment's item id, then its folder id, then its
        /// mailbox id, and returns the reader's attachment object. Returns null when the GUID has
        /// no row or the id chain has a null link.
        /// </summary>
        internal object GetSearchAttachment(AttachmentID p_AttachmentID)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            object objMessage = null;
            try
            {
                if (p_AttachmentID == null)
                {
                    throw (new Exception("AttachmentID object is null."));
                }
                FolderID objFolderID = p_AttachmentID.m_objItemID.m_objFolderID;
                MailboxID objMailboxId = objFolderID.m_objMailboxId;
                string ReaderGuid = objMailboxId.m_strReaderID;
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + ReaderGuid + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        objMessage = ((IReader)objIReader2).GetAttachment(p_AttachmentID);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find reader object for reader guid'" + ReaderGuid + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSearchAttachment", e);
            }
            return objMessage;
        }

        /// <summary>
        /// Same as GetMailList(FilePath, MailID[]): the whole array goes to the one reader for this
        /// path, and results arrive only through events.
        /// </summary>
        internal void GetMailListFromMailIds(string FilePath, MailID[] p_MailsIDs)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        ((IReader)objIReader2).GetMailList(p_MailsIDs);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailListFromMailIds", e);
            }
        }

        /// <summary>
        /// Calls the same reader GetFolderItems as GetFolderItems, but discards its return value
        /// and ignores m_blStopExport, so m_uintTotalMailCnt does not change.
        /// </summary>
        internal void GetMailListFromFolder(string FilePath, FolderID p_objFolderID)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        ((IReader)objIReader2).GetFolderItems(p_objFolderID);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailListFromFolder", e);
            }
        }

        /// <summary>
        /// Returns the reader's attachment object for this path and id, or null when the path has
        /// no reader.
        /// </summary>
        internal object GetAttachment(string FilePath, AttachmentID p_AttachmentId)
        {
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            object objAttachment = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (p_obj != null)
                    {
                        objIReader2 = (IReader2)p_obj;
                        objAttachment = ((IReader)objIReader2).GetAttachment(p_AttachmentId);
                    }
                    else
                    {
                        throw (new Exception("IReader2 object is null."));
                    }
                }
                else
                {
                    throw (new Exception("Unable to find FilePath '" + FilePath + "' in reader mapping dataTable."));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachment", e);
            }
            return objAttachment;
        }

        /// <summary>
        /// Builds the nested MailboxID, FolderID, MailID and AttachmentID chain from the
        /// underscore-joined text. GetAttachment(string[]) does not use this method; it calls the
        /// static AttachmentID.GetAttachmentIDObject.
        /// </summary>
        internal TORTEZA.SysMessagingItems.AttachmentID GetAttachmentIDObject(string p_ID)
        {
            string sReaderGuid, sMailBoxId, sFolderId, sMailId, sAttachmentId;
            MailID objMailID = null;
            TORTEZA.SysMessagingItems.AttachmentID objAttachmentID = null;
            try
            {
                string strID = p_ID;
                // The id (AttachmentID.GetUniqueID) is split on its first five underscores into
                // reader, mailbox, folder, folder type, mail and attachment parts. For example,
                // "g_m_f_0_x_a_b" gives reader "g", mailbox "m", folder "f" of type 0, mail "x" and
                // attachment "a_b". Only the attachment part may contain underscores. With fewer
                // than five, IndexOf returns -1, Substring throws, and null is returned after logging.
                sReaderGuid = strID.Substring(0, strID.IndexOf('_'));
                strID = strID.Substring(strID.IndexOf('_') + 1);
                sMailBoxId = strID.Substring(0, strID.IndexOf('_'));
                strID = strID.Substring(strID.IndexOf('_') + 1);
                sFolderId = strID.Substring(0, strID.IndexOf('_'));
                strID = strID.Substring(strID.IndexOf('_') + 1);
                // If the folder type is not an integer, int.Parse throws FormatException; as with
                // a missing underscore, it is logged and null is returned.
                int iFolderType = int.Parse(strID.Substring(0, strID.IndexOf('_')));
                strID = strID.Substring(strID.IndexOf('_') + 1);
                sMailId = strID.Substring(0, strID.IndexOf('_'));
                strID = strID.Substring(strID.IndexOf('_') + 1);
                sAttachmentId = strID;
                // Only the id strings, the reader GUID and the folder type are set; any other
                // fields of the new objects keep their defaults.
                MailboxID objMailBox = new MailboxID();
                objMailBox.m_strMailboxID = sMailBoxId;
                objMailBox.m_strReaderID = sReaderGuid;
                FolderID objFolder = new FolderID();
                objFolder.m_objMailboxId = objMailBox;
                objFolder.m_strFolderID = sFolderId;
                objFolder.m_FolderType = iFolderType;
                objMailID = new MailID();
                objMailID.m_objFolderID = objFolder;
                objMailID.m_strMailID = sMailId;
                objAttachmentID = new TORTEZA.SysMessagingItems.AttachmentID();
                objAttachmentID.m_objItemID = objMailID;
                objAttachmentID.m_strAttachmentID = sAttachmentId;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachmentIDObject", e);
            }
            return objAttachmentID;
        }

        /// <summary>
        /// Exports attachments given as id strings. Each id is parsed, sent to the reader named by
        /// its GUID, fetched, put on the attachment queue, and m_objAttachResetEvent is Set. Null
        /// results are neither queued nor counted. Unlike the mail loop, this loop never waits on
        /// queue size.
        /// </summary>
        internal void GetAttachment(string[] p_AttachmentId)
        {
            object objMessage = null;
            TORTEZA.Reader.Reader2.IReader2 objIReader2 = null;
            TORTEZA.SysMessagingItems.AttachmentID objAttachmentId;
            bool blValue = false;
            try
            {
                for (int i = 0; i < p_AttachmentId.Length; i++)
                {
                    if (m_blStopExport)
                    {
                        m_blStopExport = false;
                        return;
                    }
                    // The demo cap counts mails and attachments together. Example: with 45 mails
                    // and 4 attachments counted, one more non-null attachment is processed, the
                    // total reaches 50, and the next pass breaks.
                    if (Message.IsDemoVersion == true && (m_uintTotalMailCnt + m_uintTotalAttachmentCnt) >= 50)
                    {
                        break;
                    }
                    // If the parser returns null, reading its m_objItemID on the next line throws,
                    // and the whole loop ends with a log entry.
                    objAttachmentId = TORTEZA.SysMessagingItems.AttachmentID.GetAttachmentIDObject(p_AttachmentId[i]);
                    DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.READER_GUID + "='" + objAttachmentId.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID + "'", true);
                    if (objRow != null)
                    {
                        object p_obj = objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                        if (p_obj != null)
                        {
                            objIReader2 = (IReader2)p_obj;
                            if (m_blStopExport)
                            {
                                m_blStopExport = false;
                                return;
                            }
                            objMessage = ((IReader)objIReader2).GetAttachment(objAttachmentId);
                            if (objMessage != null)
                            {
                                m_uintTotalAttachmentCnt++;
                                // A stop seen after the fetch returns with this attachment counted
                                // but never queued.
                                if (m_blStopExport)
                                {
                                    m_blStopExport = false;
                                    return;
                                }
                                m_objAttachmentsQueue.Enqueue(objMessage);
                                m_objAttachResetEvent.Set();
                            }
                            // Fires eStartAttachmentExport once, after the first id that reaches a
                            // reader, even when that attachment came back null.
                            if (blValue == false)
                            {
                                blValue = true;
                                eStartAttachmentExport();
                            }
                        }
                        else
                        {
                            throw (new Exception("IReader2 object is null."));
                        }
                    }
                    else
                    {
                        throw (new Exception("Unable to find READER_GUID '" + objAttachmentId.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID + "' in reader mapping dataTable."));
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAttachment", e);
            }
        }

        /// <summary>
        /// Finds the first reader element whose name attribute matches p_Name ignoring case, and
        /// returns its DLL attribute with ClassName read from the same element and Status true. The
        /// out values start as null or false, so they are set even when an error is logged.
        /// Example: if the name matches but the category attribute is missing, the error is logged,
        /// yet the DLL name comes back with Status true and Category null.
        /// </summary>
        internal string GetDllNameAndCategoryAndClassNameFromXmlFile(string p_Name, out  string Category, out string ClassName, out bool Status)
        {
            string strDllName = null;
            Status = false;
            Category = null;
            ClassName = null;
            XmlDocument objXmlDoc = null;
            try
            {
                if (String.IsNullOrEmpty(p_Name))
                {
                    throw (new Exception("dll name is empty."));
                }
                if (File.Exists(Message.Reader.XML_File_PATH))
                {
                    FileProtection protection = new FileProtection();
                    string strDecryptedXMLString = protection.DecryptXMLFile(Message.Reader.XML_File_PATH);
                    if (!string.IsNullOrEmpty(strDecryptedXMLString))
                    {
                        objXmlDoc = new XmlDocument();
                        objXmlDoc.LoadXml(strDecryptedXMLString);
                        XmlNodeList objNodeList = objXmlDoc.GetElementsByTagName(Message.Reader.TAG_NAME);
                        if (objNodeList != null && objNodeList.Count > 0)
                        {
                            foreach (XmlNode objNode in objNodeList)
                            {
                                if (objNode != null)
                                {
                                    if (objNode.Name.ToLower() == Message.Reader.TAG_NAME.ToLower() && objNode.Attributes[Message.Reader.NAME] != null && objNode.Attributes[Message.Reader.DLL] != null && objNode.Attributes[Message.Reader.CLASS_NAME] != null)
                                    {
                                        string strName = objNode.Attributes[Message.Reader.NAME].Value;
                                        if (p_Name.ToLower() == strName.ToLower())
                                        {
                                            strDllName = objNode.Attributes[Message.Reader.DLL].Value;
                                            ClassName = objNode.Attributes[Message.Writer.CLASS_NAME].Value;
                                            Status = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            throw (new Exception("Unable to find tag '" + Message.Reader.TAG_NAME + "' in readers xml file."));
                        }
                    }
                }
                else
                {
                    throw (new Exception("unable to find readers xml file at location '" + Message.Reader.XML_File_PATH + "'"));
                }
                // Runs only after a match. With no matching reader, the method returns null with
                // Status false and writes no log entry.
                if (Status == true)
                {
                    XmlNodeList objNodeList1 = objXmlDoc.GetElementsByTagName(Message.Reader.CATEGORY_TAG_NAME);
                    if (objNodeList1 != null && objNodeList1.Count > 0)
                    {
                        if (objNodeList1[0].Name == Message.Reader.CATEGORY_TAG_NAME && objNodeList1[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME] != null)
                        {
                            Category = objNodeList1[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME].Value;
                        }
                        else
                        {
                            throw (new Exception("Unable to find attribute '" + Message.Reader.CATEGORY_ATTR_NAME + "' for tag '" + Message.Reader.CATEGORY_TAG_NAME + "' in readers xml file."));
                        }
                    }
                    else
                    {
                        throw (new Exception("Unable to find tag '" + Message.Reader.CATEGORY_TAG_NAME + "' in readers xml file."));
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryAndClassNameFromXmlFile", e);
            }
            return strDllName;
        }

        /// <summary>
        /// Creates the four-column table with no key or constraints, so duplicate paths are allowed
        /// and only the callers' lookups decide which row is used. This column order is the order
        /// the Rows.Add arrays must follow.
        /// </summary>
        internal DataTable GetBlankReaderMappingDataTable()
        {
            DataTable objReaderMappingDataTable = new DataTable();
            try
            {
                DataColumn objColumn;

                objColumn = new DataColumn();
                objColumn.DataType = System.Type.GetType("System.String");
                objColumn.ColumnName = Message.ReaderMappingDTCols.FILE_PATH;
                objReaderMappingDataTable.Columns.Add(objColumn);

                objColumn = new DataColumn();
                objColumn.DataType = System.Type.GetType("System.String");
                objColumn.ColumnName = Message.ReaderMappingDTCols.READER_GUID;
                objReaderMappingDataTable.Columns.Add(objColumn);

                objColumn = new DataColumn();
                // Holds the live reader object, which every lookup casts back to IReader2.
                objColumn.DataType = System.Type.GetType("System.Object");
                objColumn.ColumnName = Message.ReaderMappingDTCols.READER_OBJECT;
                objReaderMappingDataTable.Columns.Add(objColumn);

                // Hex key built from the path's UTF-16 bytes; every path lookup filters on this
                // column instead of FILE_PATH.
                objColumn = new DataColumn();
                objColumn.DataType = System.Type.GetType("System.String");
                objColumn.ColumnName = Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES;
                objReaderMappingDataTable.Columns.Add(objColumn);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankReaderMappingDataTable", e);
            }
            return objReaderMappingDataTable;
        }

        /// <summary>
        /// Returns true when at least one row has this path's key. An empty table gives false
        /// without building the key, and a null or empty path is logged and gives false.
        /// </summary>
        internal bool CheckIfSourceFileIsAlreadyPresent(string SourceFilePath)
        {
            bool blValue = false;
            try
            {
                if (String.IsNullOrEmpty(SourceFilePath))
                {
                    throw (new Exception("Source file path is null."));
                }
                if (m_dtReaderMapping != null && m_dtReaderMapping.Rows.Count > 0)
                {
                    DataRow[] objRows = m_dtReaderMapping.Select(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(SourceFilePath)).Replace("-", "") + "'");
                    if (objRows == null || objRows.Length == 0)
                    {
                        blValue = false;
                    }
                    else
                    {
                        blValue = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckIfSourceFileIsAlreadyPresent", e);
            }
            return blValue;
        }

        /// <summary>
        /// Method clears values from variables that will be used in different PST file
        /// </summary>
        internal void ResetVariables()
        {
            try
            {
                // Drops every mapping row, but neither unsubscribes nor releases the readers, and
                // leaves the three wait events in their current state.
                if (m_dtReaderMapping.Rows.Count > 0)
                {
                    m_dtReaderMapping.Rows.Clear();
                }
                // New queue objects replace the old ones, so code still holding the old queue
                // references keeps the old contents.
                m_objMailsQueue = null;
                m_objMailsQueue = new Queue();
                m_objAttachmentsQueue = null;
                m_objAttachmentsQueue = new Queue();
                m_uintTotalMailCnt = 0;
                m_uintTotalAttachmentCnt = 0;
                m_blStopExport = false;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetVariables", e);
            }
        }

        /// <summary>
        /// get reader sub type for active file
        /// </summary>
        /// <param name="FilePath">active file path</param>
        /// <returns>reader sub type</returns>
        internal String GetReaderSubType(String FilePath)
        {
            // Returns the reader's sub type for this path, or null when there is no row or no
            // reader. Any exception here is swallowed without logging.
            string strSubType = null;
            try
            {
                DataRow objRow = GetReaderMapping(Message.ReaderMappingDTCols.FILE_PATH_IN_BYTES + "='" + BitConverter.ToString(GetBytes(FilePath)).Replace("-", "") + "'", true);
                if (objRow != null)
                {
                    IReader2 objIReader = (IReader2)objRow[Message.ReaderMappingDTCols.READER_OBJECT];
                    if (objIReader != null)
                    {
                        strSubType = ((IReader)objIReader).GetReaderSubType();
                    }
                }
            }
            catch (Exception)
            {
            }
            return strSubType;
        }

        #endregion Public Methods
        #endregion Methods
    }
}
