/*
 * Most of this code sits between the forms and m_objManager, covering reader and writer lookup in
 * XML files beside the executable, plugin instantiation, scanning, database access and
 * temporary-file cleanup. Nearly every method forwards to m_objManager inside a try/catch that
 * logs through m_objLogFile and returns a default (null, false, 0 or a partly built object)
 * instead of throwing, so callers must check what comes back. Scan is the main flow: it validates
 * its input, resolves the reader ID, raises the AdvanceScan flag in m_FolderHT, registers the
 * calling thread, can start a dequeue thread, runs the manager scan synchronously, then clears the
 * flag and signals m_EnqueueDequeueEvent. The blank DataTable builders fix the column layouts that
 * the evidence and attachment lists expect before any rows arrive.
 */
using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;

using log4net;

using TORTEZA;
using TORTEZA.PrinoVex.Recovery;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using Logger;
using MailExaminerManager;
using System.Threading;

namespace MailExaminer.Classes
{
    /// <summary>
    /// class for providing Business Logic Layer for the Application
    /// </summary>
    public partial class BusinessLogic
    {
        #region Events

        /// <summary>
        /// The add and remove accessors are marked Synchronized, which locks on this BusinessLogic
        /// instance, so subscribe and unsubscribe calls coming from different threads run one at a
        /// time instead of overwriting each other's combined delegate.
        /// </summary>
        internal event OnLanguageChangeForOtherItem eOnLanguageChange
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            add
            {
                bz += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            remove
            {
                bz -= value;
            }
        }

        /// <summary>
        /// Uses the same locked accessor pattern as eOnLanguageChange, so subscribing from a worker
        /// thread while another thread unsubscribes is serialized on this instance.
        /// </summary>
        internal event OnGettingContact eOnGettingContact
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            add
            {
                ca += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            remove
            {
                ca -= value;
            }
        }

        /// <summary>
        /// Uses the same locked accessor pattern; handlers must match the OnGettingJournal delegate
        /// signature.
        /// </summary>
        internal event OnGettingJournal eOnGettingJournal
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            add
            {
                cc += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            remove
            {
                cc -= value;
            }
        }

        /// <summary>
        /// Uses the same locked accessor pattern; handlers must match the OnEvidenceDelete delegate
        /// signature.
        /// </summary>
        internal event OnEvidenceDelete eOnDeleteEvidence
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            add
            {
                cd += value;
            }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
            remove
            {
                cd -= value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Property for setting the tag at the time of adding new node to the treeview
        /// </summary>
        internal TagValue NewNodeTag
        {
            // The getter reads the Tag of whatever node m_treeNode currently points to, so its
            // value depends on which node was last assigned there.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns null when there is no current node, when the node has no tag, or when
                // the tag is not a TagValue; in that last case the cast throws
                // InvalidCastException, which is logged before null is returned.
                try
                {
                    if (m_treeNode != null)
                    {
                        if (m_treeNode.Tag != null)
                        {
                            return (TagValue)m_treeNode.Tag;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "NewNodeTag->Get", ex);
                }
                return null;
            }

            // The setter does nothing when m_treeNode is null, so assigning a tag before a node
            // has been chosen is silently dropped.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    if (m_treeNode != null)
                    {
                        m_treeNode.Tag = value;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "NewNodeTag->Set", ex);
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// This function loads a blank evidence list datatable. 
        /// So that evidence list has proper columns and when items will be added to it SelectedIndex Property does not misbehave
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadBlankEvidenceListDataTable()
        {
            // The field is replaced before the try block, so even if adding a column fails,
            // m_dtEvidenceList holds a fresh, partly built table rather than the previous one with
            // its rows.
            m_dtEvidenceList = new DataTable();
            try
            {
                // Mail columns come first, then attachment columns, then READER_ID and the
                // attachment review fields; any code that reads these columns by position depends
                // on this exact order.
                DataColumn dataColumn = new DataColumn();
                // Type.GetType with these core type names resolves to the built-in String, Object,
                // Boolean and byte-array types, so each column gets a strong type and values of
                // the wrong type are rejected when rows are added.
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.TYPE;
                m_dtEvidenceList.Columns.Add(dataColumn);

                // The ID column is typed Object, so rows can store whatever identifier object the
                // reader supplies, not only a string.
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Object");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.ID;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.SELECT_ALL;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Byte[]");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.MAIL;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Byte[]");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.ATTACHMENT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.SUBJECT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.FROM;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.TO;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.SENT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.RECEIVED;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.SIZE;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.REVIEW_STATUS;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.IMPORTANCE;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.COMMENTS;
                m_dtEvidenceList.Columns.Add(dataColumn);

                // From here on the column names come from AttachmentsDTCols rather than
                // MailsDTCols. DataTable column names must be unique, and by default case is
                // ignored, so if a mail constant and an attachment constant held the same text,
                // Add would throw DuplicateNameException. The catch would then leave the table
                // holding only the columns added before that point.
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.SELECT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Byte[]");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON;
                m_dtEvidenceList.Columns.Add(dataColumn);


                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.EXTENSION;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.DATE_TIME;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Object");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID;
                m_dtEvidenceList.Columns.Add(dataColumn);

                // should always be in last for RIM 
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.MailsDTCols.READER_ID;
                m_dtEvidenceList.Columns.Add(dataColumn);

                // This attachment REVIEW_STATUS column is added after READER_ID, separate from the
                // mail REVIEW_STATUS column near the top; the two can only coexist if their
                // constants hold different names.
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.IMPORTANCE;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMMENTS;
                m_dtEvidenceList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT;
                m_dtEvidenceList.Columns.Add(dataColumn);
            }
            catch (System.Exception ex)
            {
                // A failure here is only logged; the caller gets no signal, so a list built on an
                // incomplete schema shows up later as missing-column errors.
                m_objLogFile.LogError(CLASS_NAME, "LoadBlankEvidenceListDataTable", ex);
            }

        }

        /// <summary>
        /// Add Extensions of the reader and Map it to its Corressponding TreeNode
        /// </summary>
        /// <param name="p_Extensions">ArrayList of extensions</param>
        /// <param name="p_CategoryNode">category treenode of mailexaminer that corressponds to the reader</param>
        /// <param name="p_dictExtensionsAndTheirTreeNodes">Output Parameter, Required by the calling function and contains the mapping of the extensions and thier treenodes</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CreateExtensionsAndTheirTreeNodesMapping(ArrayList p_Extensions, ref TreeNode p_CategoryNode, ref Dictionary<string, TreeNode> p_dictExtensionsAndTheirTreeNodes)
        {
            // Fills the caller's dictionary so that each extension, lower-cased, points at the
            // category tree node of the reader that handles it.
            try
            {
                // A null list adds nothing. An empty list maps the empty-string key to the
                // category node, so files can still be routed to the reader even though it
                // declares no extension.
                if (p_Extensions != null && p_Extensions.Count > 0)
                {
                    for (int index = 0; index < p_Extensions.Count; index++)
                    {
                        try
                        {
                            // Keys are lower-cased before the lookup and the insert, and the first
                            // node registered for an extension wins. For example, the list {"PST",
                            // ".ost", "pst"} adds "pst" and ".ost"; the second "pst" is skipped
                            // because that key already exists.
                            if (p_Extensions[index] != null && !p_dictExtensionsAndTheirTreeNodes.ContainsKey(p_Extensions[index].ToString().ToLower()))
                            {
                                p_dictExtensionsAndTheirTreeNodes.Add(p_Extensions[index].ToString().ToLower(), p_CategoryNode);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Each item has its own try, so one bad entry (for example a null
                            // dictionary, which throws on ContainsKey) is logged and the loop
                            // moves on to the next extension.
                            m_objLogFile.LogError(CLASS_NAME, "CreateExtensionsAndTheirTreeNodesMapping", "for", ex);
                        }
                    }
                }
                else if (p_Extensions != null)
                {
                    // Dictionary.Add throws if the empty key is already present, for example when
                    // a second reader with no extensions is mapped into the same dictionary. The
                    // outer catch logs that and the earlier mapping is kept.
                    p_dictExtensionsAndTheirTreeNodes.Add("", p_CategoryNode);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateExtensionsAndTheirTreeNodesMapping", ex);
            }
        }

        /// <summary>
        /// gets the name of the dll from XML file that can process the file type provided
        /// </summary>
        /// <param name="Category">Category Name for relative reader</param>
        /// <param name="ClassName">ClassName Name for relative reader</param>
        /// <param name="Status"> enable/disable status for relative reader</param>
        /// <returns>relative name if dll exists else null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetDllNameAndCategoryAndClassNameForReaderFromXmlFile(out string Category, out string ClassName, out bool Status)
        {
            // The out parameters are set to null and false first because the compiler requires
            // every out parameter to be assigned on all paths, including the path through the
            // catch block.
            string strDllName = null;
            Category = null;
            Status = false;
            ClassName = null;
            try
            {
                // The file type is taken from the shared MessageClass.str_SelectedFileType rather
                // than from a parameter, so it must be set before this call. The XML path is built
                // from the folder of the running assembly plus XML\Reader.xml, so the file is
                // looked up beside the executable whatever the current directory is.
                strDllName = m_objManager.GetDllNameAndCategoryAndClassNameFromXmlFile(MessageClass.str_SelectedFileType, System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\Reader.xml", out Category, out ClassName, out Status);
            }
            catch (System.Exception ex)
            {
                // On failure the DLL name returned is null; the out values hold whatever was
                // assigned before the exception.
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryForReaderFromXmlFile", ex);
            }
            return strDllName;
        }


        /// <summary>
        /// Forwards the indexing flag straight to the manager; any exception from its setter is
        /// logged and the flag may then stay unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetIndexingInProcessPropertyOfManager(bool IndexingInProcess)
        {
            try
            {
                m_objManager.IndexingInProcess = IndexingInProcess;
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetIndexingInProcessPropertyOfManager", ex);
            }
        }
        /// <summary>
        /// Three checks run in order before the manager is called: the DLL exists, the parameter
        /// array is not null, and the DLLs XML file exists. The first check that fails throws, the
        /// exception is logged, and the method returns null, so a null result means either a failed
        /// check or a failure inside the manager.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object CreateInstance(string SelectedFilePath,string p_DllPath, string p_DllsXmlFilePath, string ClassName, object[] p_objParams)
        {
            object objRef = null;
            try
            {
                // A relative path or a null p_DllPath makes File.Exists return false, which also
                // ends up as the "unable to find dll" error.
                if (!File.Exists(p_DllPath))
                {
                    throw new Exception("unable to find dll at location '" + p_DllPath + "'");
                }

                if (p_objParams == null)
                {
                    throw new System.Exception("source and destination path is null.");
                }
                if (!File.Exists(p_DllsXmlFilePath))
                {
                    throw new Exception("Unable to find dlls xml file at location '" + p_DllsXmlFilePath + "'");
                }

                objRef = m_objManager.CreateInstance(SelectedFilePath, p_DllPath, p_DllsXmlFilePath, ClassName, p_objParams);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            return objRef;
        }


        /// <summary>
        /// Does the same validation as CreateInstance, except there is no check that the DLL exists
        /// on disk, and then asks the manager to deserialize a reader instead of creating a fresh
        /// instance. It returns null on any failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object Deserialize(string SelectedFilePath, string p_DllPath, string p_DllsXmlFilePath, string ClassName, object[] p_objParams)
        {
            object objRef = null;
            try
            {
                if (p_objParams == null)
                {
                    throw new System.Exception("source and destination path is null.");
                }
                if (!File.Exists(p_DllsXmlFilePath))
                {
                    throw new Exception("Unable to find dlls xml file at location '" + p_DllsXmlFilePath + "'");
                }

                objRef = m_objManager.DeserializeReader(SelectedFilePath, p_DllPath, p_DllsXmlFilePath, ClassName, p_objParams);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            return objRef;
        }
        /// <summary>
        /// Scans the file from the location specified and puts the evidence found to the Evidence DataTable.
        /// scanning file using the dll name, categoryname , extension names and dll path provided in the xml.
        /// Evidence found contains mails and attachment 
        /// </summary>
        /// <param name="SelectedFileType">file type selected in open combobox</param>
        /// <param name="SelectedFilePath">path for the file to be scanned</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Scan(string SelectedFileType, string SelectedFilePath, ScanParams objScanParameters)
        {
            // blnScan stays false unless the manager scan returns true, so every validation
            // failure and every exception is reported to the caller as false.
            bool blnScan = false;
            string strThreadName = "AdvanceScan";

            try
            {
                // Empty strings are rejected as well as null, because string.IsNullOrEmpty checks
                // both.
                if (string.IsNullOrEmpty(SelectedFileType))
                {
                    throw new System.Exception("Selected file type is null.");
                }
                if (string.IsNullOrEmpty(SelectedFilePath))
                {
                    throw new System.Exception("Selected file path is null.");
                }

                // The reader ID is resolved before any state changes, so the same ID can be passed
                // to the dequeue thread and stored in m_strActiveScanReaderID. If the lookup
                // fails, the ID is null and the scan still goes ahead.
                string strReaderID = GetReaderGUID(SelectedFilePath);
                // The AdvanceScan entry in m_FolderHT is set to true for the whole scan and back
                // to false after the manager returns, so other code can test that flag to know
                // whether this scan is still producing items.
                if (!m_FolderHT.Contains(strThreadName))
                {
                    m_FolderHT.Add(strThreadName, true);
                }
                else
                {
                    m_FolderHT[strThreadName] = true;
                }
                // Only Start is called here, so the stopwatch keeps accumulating time across scans
                // unless other code stops or resets it.
                m_objStopWatch.Start();

                Thread thisThread = Thread.CurrentThread;
                // The calling thread is renamed "AdvanceScan" and registered under that name so
                // other code can find the running enqueue thread. A thread's Name can be set only
                // once, so a thread that already scanned keeps its name.
                if (thisThread.Name == null)
                    thisThread.Name = strThreadName;
                // The registration is removed in the finally block, so m_hshEnqueueThreadsRunning
                // lists this thread only while Scan is actually running, including when the scan
                // throws.
                m_hshEnqueueThreadsRunning[strThreadName] = thisThread;

                // For a SearchedOnly scan, the dequeue thread is started before the manager begins
                // queueing items, so results are consumed while they are produced. Other scan
                // types, and a null parameter object, start no dequeue thread here.
                if (objScanParameters != null && objScanParameters.m_objScanType == ScanType.SearchedOnly)
                {
                    StartDequeueThread(strThreadName, strReaderID);
                }

                // The active reader ID is stored before the blocking manager call, so code that
                // runs during the scan can tell which reader is in use.
                m_strActiveScanReaderID = strReaderID;
                // This call blocks the calling thread until the manager finishes scanning. If it
                // throws, the catch is reached straight away, and the queue flag, the AdvanceScan
                // flag reset and the event signal below are all skipped.
                blnScan = m_objManager.Scan(SelectedFileType, SelectedFilePath, objScanParameters);
                // The queue is marked as not started once the scan returns, whatever the result of
                // the scan.
                m_QueueStarted = false;
                if (m_FolderHT.Contains(strThreadName))
                {
                    // The flag is cleared before the event is set, so a dequeuer woken by that
                    // signal already sees that no more items are coming.
                    m_FolderHT[strThreadName] = false;
                }
                // Set the event in order to dequeue the queue, incase enqueue class misses to send a signal
                m_EnqueueDequeueEvent.Set();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Scan", ex);
            }
			finally
            {
                // The cleanup has its own empty catch, so an error while removing the registration
                // can never hide the result already computed.
                try
                {
                    if (m_hshEnqueueThreadsRunning.ContainsKey(strThreadName))
                    {
                        m_hshEnqueueThreadsRunning.Remove(strThreadName);
                    }
                }
                catch
                {
                }
            }    
            return blnScan;
        }

        /// <summary>
        /// gets the name of the dll from XML file that can process the file type provided
        /// </summary>
        /// <param name="SelectedFileType">gets the corressponding dll name exists for this file type from xml</param>
        /// <param name="Category">Category Name for relative writer</param>
        /// <param name="ClassName">dll CaegoryName for relative writer</param>
        /// <param name="Status">dll Status for relative writer</param>
        /// <returns>relative Name if dll exists for the filetype in xml else null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetDllNameAndCategoryForWriterFromXmlFile(string SelectedFileType, out string Category, out string ClassName, out bool Status)
        {
            // As with the reader lookup, the out parameters get defaults first so they are
            // assigned even when the manager call throws.
            string strDllName = null;
            Category = null;
            Status = false;
            ClassName = null;
            try
            {
                // Unlike the reader lookup, the file type comes from the parameter, and the lookup
                // reads XML\Writer.xml from the folder of the running assembly.
                strDllName = m_objManager.GetDllNameAndCategoryAndClassNameFromXmlFile(SelectedFileType, System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\Writer.xml", out Category, out ClassName, out Status);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetDllNameAndCategoryForWriterFromXmlFile", ex);
            }
            return strDllName;
        }


        /// <summary>
        /// gets FILES tab dategrid
        /// </summary>
        /// <returns>returns the blank Attachments List datatable</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DataTable GetBlankAttachmentsListDataTable()
        {
            // A new table is built on every call, so each caller gets its own schema instance, and
            // it is never null; if adding a column fails, the columns added so far are returned.
            DataTable dtAttachmentsList = new DataTable();
            try
            {
                // The first column here is AttachmentsDTCols.SELECT_ALL, whereas the combined
                // evidence table uses AttachmentsDTCols.SELECT, so the two attachment layouts
                // differ in name and in column order.
                DataColumn dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.SELECT_ALL;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Byte[]");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.EXTENSION;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.DATE_TIME;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Object");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID;
                dtAttachmentsList.Columns.Add(dataColumn);

                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS;
                dtAttachmentsList.Columns.Add(dataColumn);
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.IMPORTANCE;
                dtAttachmentsList.Columns.Add(dataColumn);
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.String");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.COMMENTS;
                dtAttachmentsList.Columns.Add(dataColumn);
                dataColumn = new DataColumn();
                dataColumn.DataType = System.Type.GetType("System.Boolean");
                dataColumn.ColumnName = MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT;
                dtAttachmentsList.Columns.Add(dataColumn);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankAttachmentsListDataTable", ex);
            }
            return dtAttachmentsList;
        }


        /// <summary>
        /// connect to log database using database connection path provided and retains the connection object for future use
        /// </summary>
        /// <param name="DatabaseFilePath">source path for log database</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConnectToLogDB(string DatabaseFilePath)
        {
            // Returns false when the manager reports failure or throws; the exception itself only
            // reaches the log.
            bool bConnect = false;
            try
            {
                bConnect = m_objManager.ConnectToLogDatabase(DatabaseFilePath);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToLogDB", ex);
            }
            return bConnect;
        }
        /// <summary>
        /// Connect To Master Database
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConnectToMasterDB(string DatabaseFilePath)
        {
            // Same contract as ConnectToLogDB, but for the master database; a false result can
            // mean a refused connection or a logged exception.
            bool bConnect = false; try
            {
                bConnect = m_objManager.ConnectToMasterDatabase(DatabaseFilePath);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToMasterDB", ex);
            }
            return bConnect;
        }
        /// <summary>
        /// providing disconnect functionality to the application for opened connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DicsonnectToMasterDB()
        {
            // Closing is delegated to the manager; errors are logged and swallowed, so shutdown
            // code can call this without guarding it.
            try
            {
                m_objManager.DisconnectMasterDatabase();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DicsonnectToMasterDB", ex);
            }
        }
        /// <summary>
        /// Closes the log database connection through the manager in the same way as the master
        /// database, with errors only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DicsonnectToLogDB()
        {
            try
            {
                m_objManager.DisconnectLogDatabase();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DicsonnectToLogDB", ex);
            }

        }

        /// <summary>
        /// updates data to the database with the given varibales and data boject
        /// </summary>
        /// <param name="p_objTableType">TableType for which update is to performed</param>
        /// <param name="p_objFields">fields/column names that are to be updated</param>
        /// <param name="p_objData">Data for the respective fields/column names that is to be updated</param>
        /// <param name="p_ColumnName">column name for filtering the data</param>
        /// <param name="p_objID">id of the data that is to be filtered or updated</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Update(TableType p_objTableType, string[] p_objFields, string[] p_objData, string p_ColumnName, string p_objID)
        {
            // The parallel arrays p_objFields and p_objData are passed to the manager as they are;
            // no length check is made here, and any failure is reported as false.
            bool bUpdated = false;
            try
            {
                bUpdated = m_objManager.Update(p_objTableType, p_objFields, p_objData, p_ColumnName, p_objID);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Update", ex);
            }
            return bUpdated;
        }

        /// <summary>
        /// updates data to the database with the given data object(Cases and Log data Tables Only)
        /// </summary>
        /// <param name="p_DataBasePath">database path for the database that is to be updated</param>
        /// <param name="p_objTableType">TableType for which update is to performed</param>
        /// <param name="p_obj">data that is to be updated for table of type specified</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int Save(string p_DataBasePath, TableType p_objTableType, DataTable p_obj, ref int CurrentCaseID)
        {
            // The result is whatever count or status the manager's Save returns, and 0 when it
            // throws. CurrentCaseID is passed by ref, so the manager can write a case ID back to
            // the caller.
            int bUpdate = 0;
            try
            {
                bUpdate = m_objManager.Save(p_DataBasePath, p_objTableType, p_obj, ref CurrentCaseID);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Save", ex);
            }
            finally
            {
                p_DataBasePath = null;
            }
            return bUpdate;
        }
        /// <summary>
        /// for retriving a particular type of table dataset with the specified filter for a particular type
        /// </summary>
        /// <param name="p_objType">type of dataset that is to be retrived</param>
        /// <param name="p_objFilter">filter for the data set that is to be retrived</param>
        /// <returns>DataSet of type specified and filter provided</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DataSet GetRecordsFromDB(TableType p_objType, Filter[] p_objFilter)
        {
            // Records always come from the database at MessageClass.str_DataBasePath, so that path
            // must be set before calling; the method returns null on failure.
            DataSet dstResult = null;
            try
            {
                dstResult = m_objManager.Get(MessageClass.str_DataBasePath, p_objType, p_objFilter);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetRecordsFromDB", ex);
            }
            return dstResult;
        }



        /// <summary>
        /// insert new log data to the log database
        /// </summary>
        /// <param name="p_CaseID">ID of the case for which log is being added</param>
        /// <param name="Description">description which is to be stored in log table</param>
        /// <param name="StartTime">Start time when the process being logged began</param>
        /// <param name="EndTime">End time when the process being logged comleted</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddLog(int p_CaseID, string Description, string StartTime, string EndTime)
        {
            string FunctionName = "AddLog()";
            try
            {
                // Builds a one-row table with the log schema from LogInfo and saves it to the log
                // database at MessageClass.str_LogDBPath.
                DataTable dtLog = LogInfo.getTableWithLogCols();
                DataRow drLog = dtLog.NewRow();
                drLog["CaseID"] = p_CaseID;
                drLog["LogDescription"] = Description;
                drLog["StartTime"] = StartTime;
                // CompleteDate is the current local time formatted with the current culture at the
                // moment of saving, not a value supplied by the caller.
                drLog["CompleteDate"] = DateTime.Now.ToString();
                dtLog.Rows.Add(drLog);
                // Save takes the case ID by ref, so a local copy is passed and anything the
                // manager writes back is dropped. The return value of Save is not examined, so
                // AddLog never tells the caller whether the row was stored.
                int temp = p_CaseID;
                Save(MessageClass.str_LogDBPath, TableType.Log, dtLog, ref temp);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, FunctionName, ex);
            }
            finally
            {
                Description = null;
                StartTime = null;
                EndTime = null;
            }
        }
        /// <summary>
        /// creates a new filter with the given parameters
        /// </summary>
        /// <param name="ColumnName">Column names for which filter is to be created</param>
        /// <param name="p_operator">operator type that should be used for filtering</param>
        /// <param name="p_Value">data value that should be used for filtering</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter GetFilter(string ColumnName, Operator p_operator, object p_Value)
        {
            // The Filter is created outside the try, so a non-null filter is always returned, even
            // if setting a property throws.
            TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter filter = new TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter();
            try
            {
                filter.FieldName = ColumnName;
                filter.Operator = p_operator;
                filter.Value = p_Value;
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFilter", ex);
            }
            return filter;
        }

        /// <summary>
        /// Checks the provided dataset for the provided case, exists in it or not.
        /// </summary>
        /// <param name="p_dtCases">Dataset containing the list of cases to be searched</param>
        /// <param name="p_CaseName">Case whose existance is to be checked</param>
        /// <returns>True: if CaseName exists in dataset else False</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckIfCaseAlreadyExists(DataTable p_dtCases, string p_CaseName)
        {
            bool blnExixts = false;
            try
            {
                // A null table throws here and ends up logged, and the method then returns false,
                // the same answer as "case not found".
                if (p_dtCases == null)
                {
                    throw new System.Exception("Cases dataTable is null.");
                }
                // Single quotes are doubled so that the name forms a valid DataTable filter
                // literal. For example, A'B becomes CaseName='A''B', and a null name is searched
                // as the empty string. Matching follows the table's CaseSensitive setting.
                DataRow[] drCases = p_dtCases.Select("CaseName='" + (p_CaseName ?? string.Empty).Replace("'", "''") + "'");
                if (drCases == null || drCases.Length == 0)
                {
                    blnExixts = false;
                }
                else
                {
                    blnExixts = true;
                }

            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckIfCaseAlreadyExists", ex);

            }
            return blnExixts;
        }

        /// <summary>
        /// Caches Folder's Full Path with the ofid
        /// </summary>
        /// <param name="p_foldID">_ofid value of the current folder</param>
        /// <param name="p_Folder">current folder</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CacheFolderIDAndFolderPath(FolderID p_foldID, Folder p_Folder)
        {
            try
            {
                // A null FolderID is rejected before the dictionary is touched, and the exception
                // goes only to the log.
                if (p_foldID == null)
                {
                    throw new System.Exception("FolderID object is null.");
                }
                // The first Folder cached for a given folder ID is kept, and later calls with the
                // same ID leave it unchanged. A null p_Folder can still be stored, and a null
                // m_strFolderID makes the dictionary throw, which is logged.
                if (!m_dictFolderIDAndFolderPath.ContainsKey(p_foldID.m_strFolderID))
                {
                    m_dictFolderIDAndFolderPath.Add(p_foldID.m_strFolderID, p_Folder);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CacheFolderIDAndFolderPath", ex);
            }
        }
        /// <summary>
        /// function to delete all the temporary casefiles
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeleteTemporaryCaseFiles()
        {
            try
            {
                // Only .eml files directly inside the destination folder are removed; subfolders
                // and other file types there are left alone.
                if (Directory.Exists(MessageClass.str_AppDestinationPath))
                {
                    string[] filesPath = Directory.GetFiles(MessageClass.str_AppDestinationPath, "*.eml");
                    DeleteFiles(filesPath);
                }
                // Every file directly inside the preview folder is removed, so this method does
                // all the work of DeletePreviewFiles and also clears the .eml files.
                if (Directory.Exists(MessageClass.str_AppFilePreviewPath))
                {
                    string[] filesPath = Directory.GetFiles(MessageClass.str_AppFilePreviewPath, "*.*");
                    DeleteFiles(filesPath);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeleteTemporaryCaseFiles", ex);
            }
        }
        /// <summary>
        /// Function to Delete files in Preview from AppFilePreviewPath
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeletePreviewFiles()
        {
            try
            {
                // Clears only the top level of the preview folder; Directory.GetFiles without a
                // SearchOption does not look into subfolders.
                if (Directory.Exists(MessageClass.str_AppFilePreviewPath))
                {
                    string[] filesPath = Directory.GetFiles(MessageClass.str_AppFilePreviewPath, "*.*");
                    DeleteFiles(filesPath);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeletePreviewFiles", ex);
            }
        }

        /// <summary>
        /// function to delete single file
        /// </summary>
        /// <param name="FilePath">path of the file to be deleted</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeleteFile(string FilePath)
        {
            try
            {
                // File.Exists returns false for a null, empty or invalid path instead of throwing,
                // so those inputs simply do nothing here.
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeleteFile", ex);
            }
        }
        /// <summary>
        /// deletes the files at the given location
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteFiles(string[] FilesPaths)
        {
            // Because the method is static, CLASS_NAME and m_objLogFile must be static members for
            // it to use them.
            try
            {
                if (FilesPaths != null)
                {
                    if (FilesPaths.Length > 0)
                    {
                        for (int index = 0; index < FilesPaths.Length; index++)
                        {
                            // Each delete has its own try with an empty catch, so a locked or
                            // read-only file is skipped silently and the remaining files are still
                            // deleted.
                            try
                            {
                                if (FilesPaths[index] != null)
                                {
                                    File.Delete(FilesPaths[index]);
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DeleteFiles", ex);
            }

        }

        /// <summary>
        /// gets the reader GUID for the file for which scanning is made
        /// </summary>
        /// <param name="SourceFilePath">file for which scan is made using the application and Reader GUID is retrived</param>
        /// <returns>returns the GUID of the reader used for scanning</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetReaderGUID(string SourceFilePath)
        {
            string strReaderGUID = null;
            try
            {
                // The manager determines the reader GUID from the source path; the method returns
                // null on failure, and Scan then continues with that null ID.
                strReaderGUID = m_objManager.GetReaderGUID(SourceFilePath);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetReaderGUID", ex);
            }
            return strReaderGUID;
        }

        #endregion

        #endregion
    }
}
