/*
 * Wraps one search engine (an ISearch loaded by SearchFactory from a DLL) behind methods that log
 * failures instead of throwing. CreateInstance must succeed before the other calls, because
 * Search, StopSearch, CreateIndex, Index, CloseIndex and RegisterEvent all go through the
 * m_objISearch field it sets. RegisterEvent then passes the engine's pause, resume, index-complete
 * and attachment-data callbacks on to this class's own events, and deletes each file the engine
 * reports as indexed. GetListOfFieldsForIndexing builds the field-name tables that Index takes,
 * from an encrypted XML file. GetDllNameAndCategoryFromXmlFile looks up a DLL name and category in
 * a readers XML file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using PrinoVex.ISearch;
using TORTEZA.MailExaminerCommon;

namespace MailExaminerManager.Classes
{
    class SearchManager
    {
        /// <summary>
        /// Passed as the first argument of every LogError call in this class, so log entries can be
        /// traced back here.
        /// </summary>
        const string CLASS_NAME = "SearchManager";
        /// <summary>
        /// Static, so all SearchManager instances write through this one logger; it is built with
        /// an empty string argument.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");

        /// <summary>
        /// Null until CreateInstance succeeds, and null again after ResetVariables. Search and
        /// StopSearch check it, but CreateIndex, CloseIndex, Index and RegisterEvent call it
        /// directly, so a null here only shows up as a logged NullReferenceException.
        /// </summary>
        ISearch m_objISearch;
        /// <summary>
        /// Created empty in the constructor and replaced with a new empty dictionary by
        /// ResetVariables.
        /// </summary>
        Dictionary<string, ISearch> m_dictFilePathsAndISearchObjs = null;

        #region Indexing Events

        /// <summary>
        /// indexing pause event
        /// </summary>
        public delegate void PauseIndex();
        /// <summary>
        /// Raised by m_objISearch_eventPauseIndex, but only after RegisterEvent has subscribed that
        /// handler to the engine.
        /// </summary>
        public event PauseIndex eventPauseIndex;

        /// <summary>
        /// indexing resume event
        /// </summary>
        public delegate void ResumeIndex();
        public event ResumeIndex eventResumeIndex;

        /// <summary>
        /// indexing complete event
        /// </summary>
        public delegate void IndexComplete(string f_ID, string f_FilePath);
        /// <summary>
        /// Receives the id and index file path exactly as the engine reports them through
        /// m_objISearch_eventIndexComplete.
        /// </summary>
        public event IndexComplete eventIndexComplete;

        /// <summary>
        /// get index attachment data event
        /// </summary>
        public delegate object GetIndexAttachmentData(object SelectedAttachmentTag);
        /// <summary>
        /// The return value goes back to the engine through
        /// m_objISearch_EventGetIndexAttachmentData. With several subscribers, a multicast delegate
        /// call returns only the last subscriber's result.
        /// </summary>
        public event GetIndexAttachmentData EventGetIndexAttachmentData;


        #endregion

        /// <summary>
        /// initialize SearchManager class
        /// </summary>
        internal SearchManager()
        {
            // create object of Dictionary<string, ISearch>
            m_dictFilePathsAndISearchObjs = new Dictionary<string, ISearch>();            
        }

        /// <summary>
        /// Reset variables of this class
        /// </summary>
        internal void ResetVariables()
        {
            // After this runs, CreateInstance must be called again before any engine call, because
            // the engine reference is dropped.
            try
            {
                m_dictFilePathsAndISearchObjs = null;
                m_dictFilePathsAndISearchObjs = new Dictionary<string, ISearch>();
                // reset object of ISearch
                m_objISearch = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ResetVariables", ex);
            }
        }

        /// <summary>
        /// Called when ever file is indexed.
        /// </summary>
        /// <param name="p_strFilePath"></param>
        private void objISearch_eventFileIndexed(string p_strFilePath)
        {
            // RegisterEvent attaches this to the engine's eventFileIndexed. It deletes whatever
            // path the engine reports, so that file is gone once indexing finishes. A missing file
            // is skipped, and a failed delete is only logged.
            try
            {
                // if file exists delete it the file will be c:// extracted file or -attachment.ceo file.
                // also delete attachment stored in mail items or chat items
                if (File.Exists(p_strFilePath))
                {
                    File.Delete(p_strFilePath);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "objISearch_eventFileIndexed", ex);
            }
        }

        /// <summary>
        /// attempt to stop the search
        /// </summary>
        internal void StopSearch()
        {
            try
            {
                // A missing engine throws inside the try, so the caller gets a log entry rather
                // than an exception.
                if (m_objISearch != null)
                {
                    m_objISearch.StopSearch();
                }
                else
                {
                    throw new Exception("ISearch object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopSearch", ex);
            }
        }

        /// <summary>
        /// Perform search
        /// </summary>
        /// <param name="p_Filter">filter</param>
        /// <returns>list of result</returns>
        internal ISearch.Result[] Search(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_Filter,string IndexPath)
        {
            // Stays null when the filter is null, the engine is missing, or the engine throws.
            // Callers must treat null as failure, which is different from an empty result array.
            ISearch.Result[] objSearchResult = null;
            try
            {
                if (p_Filter == null)
                {
                    throw new Exception("Filter object is null.");
                }

                if (m_objISearch != null)
                {
                    // IndexPath is passed on each call, apart from the IndexPath property that
                    // CreateInstance set on the engine.
                    objSearchResult = m_objISearch.Search(p_Filter, IndexPath);
                }
                else
                {
                    throw new Exception("ISearch object is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Search", ex);
            }
            return objSearchResult;
        }

        /// <summary>
        /// Create instance of ISearch Class
        /// </summary>
        /// <param name="DllPath">dll path</param>
        /// <param name="IndexFolderPath">index folder path</param>
        internal void CreateInstance(string DllPath, string IndexFolderPath)
        {
            try
            {
                // A missing DLL throws before the assignment below, so m_objISearch keeps whatever
                // engine it held before.
                if (!File.Exists(DllPath))
                {
                    throw new Exception("Unable to find dll at location '" + DllPath + "'");
                }

                // The index folder is created first, so the factory and the IndexPath property
                // always receive a folder that exists.
                if (!Directory.Exists(IndexFolderPath))
                {
                    Directory.CreateDirectory(IndexFolderPath);
                }
                // If GetSearcher throws, the old engine stays in place. If it returns null, the
                // next line throws a NullReferenceException, which is logged, and m_objISearch is
                // left null.
                m_objISearch = SearchFactory.GetSearcher(DllPath, IndexFolderPath);
                m_objISearch.IndexPath = IndexFolderPath;
                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
        }

        /// <summary>
        /// Create index file
        /// </summary>
        /// <param name="objWorkercount">objWorkercount</param>
        /// <param name="IndexPath">folder path</param>
        internal void CreateIndex(string IndexPath, string folder_ID, string f_FilePath, out WorkerCounter objWorkercount)
        {
            string strFunctionName = "CreateIndex";

            // An out parameter must be assigned before the try, so if the engine throws, the
            // caller receives null.
            objWorkercount = null;
            try
            {
                // folder_ID is passed twice, as the second argument and as the last one.
                m_objISearch.CreateIndex(IndexPath, folder_ID, f_FilePath, out objWorkercount, folder_ID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Close index file
        /// </summary>
        /// <param name="objWorkercount">object of WorkerCounter</param>
        internal void CloseIndex(WorkerCounter objWorkercount, string FolderID, string filePath)
        {
            string strFunctionName = "CloseIndex";

            try
            {
                // Expects the WorkerCounter that CreateIndex produced, together with the same
                // folder id and file path.
                m_objISearch.CloseIndex(objWorkercount, FolderID,filePath);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
            finally
            {
                // Nulling a by-value parameter changes only the local copy; the caller's
                // WorkerCounter reference is unaffected.
                objWorkercount = null;
            }
        }

        /// <summary>
        /// Index the specified file
        /// </summary>
        /// <param name="FilePath">file path</param>
        /// <param name="ID">id</param>
        /// <param name="fields">indexing fields</param>
        /// <param name="DateTimeFields">column name,value of type date time</param>
        /// <param name="AttachObj">attachment field for each indexed file</param>
        /// <param name="objWorkerCount">object of WorkerCounter to avoid same worker file being indexed in more than one folder</param>
        /// <param name="f_FolderID">folder id</param>
        internal void Index(string FilePath, object ID, Hashtable fields, Hashtable DateTimeFields, ISearch.AttachField[] AttachObj, WorkerCounter objWorkerCount, string f_FolderID)
        {
            try
            {
                // The argument order differs from this method's signature: ID goes to the engine
                // after the two field tables.
                m_objISearch.Index(FilePath, fields, DateTimeFields, ID, AttachObj, objWorkerCount, f_FolderID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Index", ex);
            }
            finally
            {
                // These assignments clear only the local parameter copies; the caller's
                // Hashtables, attachment array and WorkerCounter stay as they were.
                AttachObj = null;
                fields = null;
                AttachObj = null;
                DateTimeFields = null;
                objWorkerCount = null;
            }
        }

        /// <summary>
        /// Register event for pause, resume, index complete and get index attachment data event
        /// </summary>
        internal void RegisterEvent()
        {
            string strFunctionName = "RegisterEvent";
            try
            {
                // Each handler is removed before it is added, so calling RegisterEvent more than
                // once does not double-subscribe. Delegates for the same method on the same
                // instance compare equal, and removing one that was never attached does nothing.
                m_objISearch.eventFileIndexed -= new ISearch.FileIndexed(objISearch_eventFileIndexed);
                m_objISearch.eventPauseIndex -= new ISearch.PauseIndex(m_objISearch_eventPauseIndex);
                m_objISearch.eventResumeIndex -= new ISearch.ResumeIndex(m_objISearch_eventResumeIndex);
                m_objISearch.eventIndexComplete -= new ISearch.IndexComplete(m_objISearch_eventIndexComplete);
                m_objISearch.EventGetIndexAttachmentData -= new ISearch.GetIndexAttachmentData(m_objISearch_EventGetIndexAttachmentData);

                // These subscriptions belong to the current engine instance. After CreateInstance
                // replaces the engine, RegisterEvent has to be called again or the relays stay
                // silent.
                m_objISearch.EventGetIndexAttachmentData += new ISearch.GetIndexAttachmentData(m_objISearch_EventGetIndexAttachmentData);
                m_objISearch.eventFileIndexed += new ISearch.FileIndexed(objISearch_eventFileIndexed);
                m_objISearch.eventPauseIndex += new ISearch.PauseIndex(m_objISearch_eventPauseIndex);
                m_objISearch.eventResumeIndex += new ISearch.ResumeIndex(m_objISearch_eventResumeIndex);
                m_objISearch.eventIndexComplete += new ISearch.IndexComplete(m_objISearch_eventIndexComplete);                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
        }

        /// <summary>
        /// Event occurs when request to get index attachment data is resolved.
        /// </summary>
        /// <param name="SelectedAttachmentTag">attachment id</param>
        /// <returns>attachment object</returns>
        private object m_objISearch_EventGetIndexAttachmentData(object SelectedAttachmentTag)
        {
            // Returns null to the engine when no subscriber is attached, or when the subscriber
            // throws, since the exception is logged here.
            object objAttachmentData = null;
            string strFunctionName = "m_objISearch_EventGetIndexAttachmentData";
            try
            {
                if (EventGetIndexAttachmentData != null)
                {
                    objAttachmentData = EventGetIndexAttachmentData(SelectedAttachmentTag);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFunctionName, ex);
            }
            return objAttachmentData;
        }

        /// <summary>
        /// Event handler of index complete
        /// </summary>
        /// <param name="f_ID">id</param>
        /// <param name="f_FilePath">index file path</param>
        private void m_objISearch_eventIndexComplete(string f_ID, string f_FilePath)
        {
            // The null check avoids invoking an empty event. There is no try/catch here, so an
            // exception from a subscriber propagates back into the engine's raising code.
            if (eventIndexComplete != null)
            {
                eventIndexComplete(f_ID, f_FilePath);
            }
        }

        /// <summary>
        /// Event handler of Resume
        /// </summary>
        private void m_objISearch_eventResumeIndex()
        {
            if (eventResumeIndex != null)
            {
                eventResumeIndex();
            }
        }

        /// <summary>
        /// Event handler of Pause
        /// </summary>
        private void m_objISearch_eventPauseIndex()
        {
            if (eventPauseIndex != null)
            {
                eventPauseIndex();
            }
        }

        /// <summary>
        /// Check whether instance of ISearch is created or not.
        /// </summary>
        /// <returns>if true objISearch is not null else false</returns>
        internal bool IsSearchObjectInstantiated()
        {
            bool blnReturnValue = false;
            try
            {
                // The result depends only on whether CreateInstance has assigned an engine; it
                // does not say whether that engine works.
                if (m_objISearch == null)
                {
                    blnReturnValue = false;
                }
                else
                {
                    blnReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsSearchObjectInstantiated", ex);
            }
            return blnReturnValue;
        }

        /// <summary>
        /// Name,Value collection for indexing
        /// </summary>
        /// <param name="IndexingFieldsXmlFilePath">indexing xml file path</param>
        /// <param name="tagName">tag from which to read indexing fields</param>
        /// <param name="DateTimeFields">fields on which date range need to applied</param>
        /// <returns>collection of name and value</returns>
        internal Hashtable GetListOfFieldsForIndexing(string IndexingFieldsXmlFilePath, string tagName, out Hashtable DateTimeFields)
        {
            // Both tables hold field names as keys and null as every value. Whatever has been
            // added before a failure is still returned, and an early failure returns empty tables,
            // never null.
            Hashtable hashFields = new Hashtable();
            DateTimeFields = new Hashtable();
            XmlDocument doc = null;
            try
            {
                if (!File.Exists(IndexingFieldsXmlFilePath))
                {
                    // A missing file is logged in the outer catch, and the caller gets empty
                    // tables.
                    throw new Exception("Indexing fields xml file could not be found at locaiton '" + IndexingFieldsXmlFilePath + "'");
                }
                FileProtection objFIle = new FileProtection();
                // The file is decrypted to XML text in memory. A null or empty result skips
                // parsing, so both tables come back empty without any log entry.
                string strDecryptedFile = objFIle.DecryptXMLFile(IndexingFieldsXmlFilePath);
                if (!string.IsNullOrEmpty(strDecryptedFile))
                {
                    doc = new XmlDocument();
                    doc.LoadXml(strDecryptedFile);
                    XmlNodeList node = doc.GetElementsByTagName(tagName);
                    if (node == null || node.Count == 0)
                    {
                        // No element with the requested tag name counts as an error and is logged,
                        // leaving both tables empty.
                        throw new Exception("Unable to find tag '" + tagName + "' in xml file.");
                    }
                    foreach (XmlNode n in node)
                    {
                        // Each element has its own try, so a failure on one is logged with the
                        // "foreach" marker and the loop goes on to the next element.
                        try
                        {
                            if (n != null)
                            {
                                // Elements without a Name attribute are skipped entirely.
                                if (n.Attributes["Name"] != null)
                                {
                                    if (n.Attributes["Type"] != null)
                                    {
                                        // Type is compared in upper case, so Type="DateTime" or
                                        // "datetime" sends the name to DateTimeFields. Any other
                                        // Type, or no Type at all, sends it to hashFields. For
                                        // example, Name="Sent" Type="datetime" goes to
                                        // DateTimeFields, and Name="Subject" with no Type goes to
                                        // hashFields.
                                        if (n.Attributes["Type"] != null && n.Attributes["Type"].Value.ToString().ToUpper() == "DATETIME")
                                        {
                                            // When a name repeats, the first occurrence wins and
                                            // later ones are ignored, so Add never throws on a
                                            // duplicate key.
                                            if (!DateTimeFields.ContainsKey(n.Attributes["Name"].Value))
                                            {
                                                DateTimeFields.Add(n.Attributes["Name"].Value, null);
                                            }
                                        }
                                        else
                                        {
                                            if (!hashFields.ContainsKey(n.Attributes["Name"].Value))
                                            {
                                                hashFields.Add(n.Attributes["Name"].Value, null);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!hashFields.ContainsKey(n.Attributes["Name"].Value))
                                        {
                                            hashFields.Add(n.Attributes["Name"].Value, null);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "GetListOfFieldsForIndexing", "foreach", e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetListOfFieldsForIndexing", ex);
            }
            finally
            {
                doc = null;
            }
            return hashFields;
        }

        /// <summary>
        /// Get dll name and category from xml file
        /// </summary>
        /// <param name="p_Name">fieldname in xml file - contains the name from civil to which dll is to be mapped.</param>
        /// <param name="Category">out through which to get dll category. server and local support dll category. if category is server then server side plugin is required
        /// to read the file</param>
        /// <param name="Status">true if name mapped for p_Name found in xml else false</param>
        /// <returns>name of dll</returns>
        private string GetDllNameAndCategoryFromXmlFile(string p_Name, out string Category, out bool Status)
        {
            // Reads the readers XML location, tag name and attribute names from the Message.Reader
            // constants instead of taking them as parameters.
            string strReturnValue = null;
            XmlDocument doc = null;
            Status = false;
            Category = null;
            try
            {
                if (string.IsNullOrEmpty(p_Name))
                {
                    throw new Exception("dll name is empty.");
                }
                if (File.Exists(Message.Reader.XML_File_PATH))
                {
                    doc = new XmlDocument();
                    // Loads the readers file straight from disk, without going through the
                    // FileProtection decryption used for the indexing fields file.
                    doc.Load(Message.Reader.XML_File_PATH);

                    XmlNodeList node = doc.GetElementsByTagName(Message.Reader.TAG_NAME);
                    if (node != null && node.Count > 0)
                    {
                        foreach (XmlNode n in node)
                        {
                            // Both the element name and the Name attribute are compared
                            // case-insensitively; the first element that matches ends the search.
                            if (n != null && n.Name.ToLower() == Message.Reader.TAG_NAME.ToLower()
                                && n.Attributes[Message.Reader.NAME] != null && n.Attributes[Message.Reader.DLL] != null)
                            {
                                string strTemp = n.Attributes[Message.Reader.NAME].Value;
                                if (p_Name.ToLower() == strTemp.ToLower())
                                {
                                    strReturnValue = n.Attributes[Message.Reader.DLL].Value;
                                    Status = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty tag list is logged as an error, and null is returned with
                        // Status still false.
                        throw new Exception("Unable to find tag '" + Message.Reader.TAG_NAME + "' in readers xml file.");
                    }

                    // Category is looked up only after a match. It comes from the first category
                    // element in the whole document, not from the matched reader element, so every
                    // matched name gets the same category.
                    if (Status)
                    {
                        XmlNodeList list = doc.GetElementsByTagName(Message.Reader.CATEGORY_TAG_NAME);
                        if (list != null && list.Count > 0)
                        {
                            if (list[0].Name == Message.Reader.CATEGORY_TAG_NAME && list[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME] != null)
                            {
                                Category = list[0].Attributes[Message.Reader.CATEGORY_ATTR_NAME].Value;
                            }
                            else
                            {
                                // Reached after Status has already been set to true, so the caller
                                // can get a DLL name with Status true but Category null.
                                throw new Exception("Unable to find attribute '" + Message.Reader.CATEGORY_ATTR_NAME + "' for tag '" + Message.Reader.CATEGORY_TAG_NAME + "' in readers xml file.");
                            }
                        }
                        else
                        {
                            throw new Exception("Unable to find tag '" + Message.Reader.CATEGORY_TAG_NAME + "' in readers xml file.");
                        }
                    }
                }
                else
                {
                    throw new Exception("unable to find readers xml file at location '" + Message.Reader.XML_File_PATH + "'");
                }
            }
            catch (Exception ex)
            {
                // Because strReturnValue is set before the category lookup, a failure there still
                // returns the matched DLL name. A missing p_Name or a missing file returns null
                // with Status false.
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryFromXmlFile", ex);
            }
            return strReturnValue;
        }

    }
}
