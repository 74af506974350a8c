/*
 * Opens a 32-bit PST/PAB file, finds its node markers, builds folder tables and Folder objects
 * from the folder nodes it discovers, and offers lookups over the result. Open drives the
 * sequence: it records the file name, opens the file, searches the whole file for markers on the
 * calling thread, sorts the desc and index node tables, and then runs the selected scan.
 * NewfastScan reads each unique folder node into m_dTblFolders, sets folder paths, builds one
 * Folder per row, links the folders, rebuilds paths from parents and loads the name-to-ID mapping.
 * GetFolderObject and GetFolderByFolderPath rely on m_FolderObj being in the same order as the
 * rows of m_dTblFolders. Every constructor checks a fixed key string and then calls Close, so all
 * collections start empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using log4net;
using log4net.Config;
using TORTEZA.SysReader2Helper;


namespace PrinoVex.Recovery.Email
{
    ///<summary>
    ///This class is used to scan any 32bit file format PST/PAB file, and retrieves the 
    ///mails, folders, contacts, journals, calendar items, and other outlook items in it.
    ///</summary>
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Method serializeAdvanceSetting
        /// <summary>
        /// Writes the given settings to one XML path with SerializeToXml, then reads a second path
        /// back and discards the deserialized object. It returns true on the normal path and on the
        /// exception path alike.
        /// </summary>
        private bool serializeAdvanceSetting(AdvSettings tempAdvSet)
        {
            try
            {
                SerializeToXml<AdvSettings>(tempAdvSet, "d:\\list.xml");
                DeserializeFromXml<AdvSettings>("d:\\list22.xml");
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }
        #endregion

        #region Serialize the already scanned Pst Module
        /// <summary>
        /// Writes seven objects one after another into a single stream with BinaryFormatter: the
        /// email, folder and hierarchy tables, then the index, desc, generic-item and ID-to-name
        /// dictionaries. Anything that reads the file back must deserialize them in this same
        /// order. Exceptions are swallowed, the finally block closes the stream even after a
        /// partial write, and the method returns true in every case.
        /// </summary>
        public bool serializeAll()
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create truncates any existing file at this path, so each call replaces
                // the previous output instead of appending to it.
                fs = new FileStream("D:\\abc.sor", FileMode.Create);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Serialize(fs, m_dTblEmail);
                bFormatter.Serialize(fs, m_dTblFolders);
                bFormatter.Serialize(fs, m_dTblHierarchy);
                bFormatter.Serialize(fs, m_uniqueIndexDictList);
                bFormatter.Serialize(fs, m_uniqueDescDictList);
                bFormatter.Serialize(fs, m_genericItemsDictList);
                bFormatter.Serialize(fs, m_IDToNameDictList);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return true;
        }
        #endregion
        #region Method : thoroughScan
        private bool thoroughScan()
        {
            return true;
        }
        #endregion
        #region addMissingRootFolder()
        /// <summary>
        /// Add some Missing root folder here
        /// </summary>
        private void addMissingRootFolder()
        {
            // Makes sure a fixed set of node IDs is in m_allFolderList, checking Contains first so
            // no ID is added twice. 290 and 32802 are always added. 8354 and 8514 are added as a
            // pair, and only when at least one of the two is already present. Each of these IDs
            // has 2 in its low five bits (290 is 0x122, and 0x122 & 0x1F is 2), so NewfastScan's
            // type test treats every one of them as a normal folder.
            if (!m_allFolderList.Contains((long)290))
            {
                m_allFolderList.Add((long)290);
            }
            if (!m_allFolderList.Contains((long)32802))
            {
                m_allFolderList.Add((long)32802);
            }
            if (m_allFolderList.Contains((long)8354) || m_allFolderList.Contains((long)8514))
            {
                if (!m_allFolderList.Contains((long)8354))
                {
                    m_allFolderList.Add((long)8354);
                }
                if (!m_allFolderList.Contains((long)8514))
                {
                    m_allFolderList.Add((long)8514);
                }
            }
        }
        #endregion
        #region Method : NewfastScan
        /// <summary>
        /// Fing the index node for the Parent Folder
        /// get it's Desc node, from the desc node get the other info
        /// </summary>
        private bool NewfastScan()
        {
            // percRangeFolders is the share of overall progress this folder loop may use: reported
            // progress moves from m_iPrevPercentage up to at most ten points above it.
            const int percRangeFolders = 10;
            int percentageFolders;
            // A null folder list makes the scan fail, and Open then reports failure. An empty but
            // non-null list skips folder reading and still runs the path, link and name-map steps
            // on whatever m_dTblFolders holds.
            if (m_allFolderList == null)
            {
                return false;
            }
            int iCount = 0;
            // Both folder counters restart at 1 on each scan instead of carrying over from a
            // previous file.
            m_RecoveredFolderCount = 1;
            m_OrphanFolderCount = 1;
            int iitemtype = 0;
            int iupdateCount = 0;
            LeafNodeDictionary<long, BTreeDescLeafNode> uniqueFolderNodes = new LeafNodeDictionary<long, BTreeDescLeafNode>();
            if (m_allFolderList.Count > 0)
            {
                // GetLatestObjects fills a dictionary keyed by node ID from the folder list, so
                // each ID appears once with one desc leaf node. The list is passed by ref, so the
                // call can replace the list reference.
                GetLatestObjects(ref m_allFolderList, ref uniqueFolderNodes);
                if (null != uniqueFolderNodes && uniqueFolderNodes.Count > 0)
                {
                    // Counts every unique node found, including nodes whose type is not 2 and that
                    // are skipped below.
                    m_iTotalFolders = uniqueFolderNodes.Count;
                    int startPercentage = m_iPrevPercentage;
                    foreach (KeyValuePair<long, BTreeDescLeafNode> kvp in uniqueFolderNodes)
                    {
                        // The stop flag is checked once per node, so a cancellation leaves
                        // m_dTblFolders partly filled and returns false.
                        if (m_StopFlag)
                            return false;
                        try
                        {
                            long idNode = kvp.Key;
                            // The low five bits of a node ID carry its type. For 290 (0x122) they
                            // are 2, so the root node also passes the normal-folder test below.
                            iitemtype = (int)(idNode & 0x1F);
                            # region Root Folder Found here
                            if (idNode == 290)//IPMRoot
                            {
                                // The flag is set before the type test, so it stays set even if
                                // reading that folder's block fails.
                                m_bIPMRootFound = true;
                            }
                            #endregion
                            #region 2 means Normal Folder NBID_TYPE_HID
                            // Only type-2 nodes are read. readNormalFolderBlock receives
                            // m_dTblFolders by ref to fill from the node's block, and each failed
                            // read is counted in iCount.
                            if (2 == iitemtype)
                            {
                                //Get all Normal folder nodes.
                                if (!readNormalFolderBlock(kvp.Value, ref m_dTblFolders))
                                    iCount++;
                            }
                            #endregion
                            // Progress counts every node, whether it is a folder or not. Example:
                            // with a start of 50 and 40 unique nodes, after the 4th node the value
                            // is 50 + (4*10)/40 = 51. Because of integer division, several nodes
                            // can pass before the value rises, and the checks below report only
                            // strictly increasing values inside the 50–60 window.
                            iupdateCount++;
                            percentageFolders = startPercentage + ((iupdateCount * percRangeFolders) / uniqueFolderNodes.Count);
                            if (percentageFolders > startPercentage && percentageFolders <= startPercentage + percRangeFolders)
                            {
                                if (percentageFolders > m_iPrevPercentage)
                                {
                                    m_iPrevPercentage = percentageFolders;
                                    updateReaderPercentage(percentageFolders);
                                }
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The dictionary is cleared and released once folders are read; the rest of
                    // this method works from m_dTblFolders.
                    uniqueFolderNodes.Clear();
                    uniqueFolderNodes = null;
                }
            }

            // ItemFound is raised at fixed milestones (75, 85, 90, 95 here, then 100 in Open) with
            // 0 as the second argument. The null check lets the scan run when no handler is
            // attached.
            if (ItemFound != null)
                ItemFound(75, (int)0);
            // folder path is to be set before items are extracted only then absolute path wilk be proper for outlook items
            setFolderPath();

            // m_iTotalObjects starts as the folder row count. In scan type 0 each folder's
            // recoverable email count is added below, so three folders holding 10, 0 and 5 emails
            // give a total of 3 + 15 = 18.
            if (m_dTblFolders != null)
            {
                m_iTotalObjects = m_dTblFolders.Rows.Count;
            }
            if (m_dTblFolders != null)
            {
                // m_FolderObj is sized and filled in row order, so index i always matches row i of
                // m_dTblFolders; the folder lookup methods depend on this pairing.
                m_FolderObj = new Folder[m_dTblFolders.Rows.Count];
                for (int i = 0; i < m_dTblFolders.Rows.Count; i++)
                {
                    if (m_StopFlag)
                        return false;

                    m_FolderObj[i] = new Folder(m_dTblFolders.Rows[i], (PSTReaderManager)this);
                    // GetSubFoldersList and MapEmailListFromDict run on each Folder right after it
                    // is built, before any links between Folder objects exist.
                    m_FolderObj[i].GetSubFoldersList(ref m_dTblFolders);
                    m_FolderObj[i].MapEmailListFromDict();
                    if (m_iScanType == 0)
                        m_iTotalObjects += m_FolderObj[i].TotalRecoverableEmails;


                }
            }
            //folder path for every folder is set over here after reading all folders completely
            if (m_dTblFolders != null && ItemFound != null)
                ItemFound(85, (int)0);
            // Links are set in a second pass because GetObjectLinks receives the full m_FolderObj
            // array, which is complete only after the previous loop. A folder whose AbsolutePath
            // does not begin with ROOT_NAME gets its path rebuilt through getPathUsingParent, and
            // SetPath is applied only when that call succeeds. Folders with a null path are left
            // unchanged.
            if (m_dTblFolders != null)
            {
                for (int i = 0; i < m_dTblFolders.Rows.Count; i++)
                {
                    m_FolderObj[i].GetObjectLinks(ref m_FolderObj);
                    string tmpAbsPath = null;
                    if (m_FolderObj[i].AbsolutePath != null)
                    {
                        if (!(m_FolderObj[i].AbsolutePath.StartsWith(ROOT_NAME)))
                        {
                            if (getPathUsingParent(m_FolderObj[i], out tmpAbsPath))
                            {
                                m_FolderObj[i].SetPath(tmpAbsPath);
                            }
                        }
                    }
                }
            }

            if (ItemFound != null)
                ItemFound(90, (int)0);

            // A stop request is checked here, before the name-to-ID mapping is read.
            if (m_StopFlag)
                return false;

            //get the entry ids for mail folders here
            m_bNameToIDSuccess = false;
            // Desc node 97 is looked up first. If its own block cannot be read as a name-to-ID
            // map, its child nodes are tried from last to first, stopping at the first one that
            // reads; with three children, indices 2, 1 and 0 are tried in that order. A null
            // ChildNodes counts as zero children, so no fallback is tried.
            BTreeDescLeafNode nameMapNode;
            if (SearchDescNodeRecord(97, out nameMapNode))//  97 is the column name in the table and data type is long there.
            {
                if (readNameToIDMapping(ref nameMapNode))
                {
                    m_bNameToIDSuccess = true;
                }
                else
                {
                    int iCnt = nameMapNode.ChildNodes != null ? nameMapNode.ChildNodes.Count : 0;
                    BTreeDescLeafNode tmpNode = null;
                    while (!m_bNameToIDSuccess && iCnt > 0)
                    {
                        // Each child is passed directly here, so readNameToIDMapping works on the
                        // same object that is stored in ChildNodes.
                        tmpNode = (BTreeDescLeafNode)nameMapNode.ChildNodes[--iCnt];
                        if (readNameToIDMapping(ref tmpNode))
                        {
                            m_bNameToIDSuccess = true;
                        }
                    }
                }
            }
            // A failed mapping is logged as fatal but does not stop the scan; m_bNameToIDSuccess
            // is left false.
            if (!m_bNameToIDSuccess)
            {
                m_objLogFile.Fatal("Reader : Critical data corruption encountered, recovery may not be 100%.");
            }

            if (ItemFound != null)
                ItemFound(95, (int)0);

            //Now raise event for each emails from the folder here....
            if (m_IsReadersInstance)
            {
                // Folder events are raised only for reader instances. Scan type 1 passes false for
                // confirmDownloadForHidden, and every other type passes true.
                bool confirmDownloadForHidden = true;
                if (1 == m_iScanType)
                    confirmDownloadForHidden = false;
                raiseAllFolderEvents(confirmDownloadForHidden, true);
            }

            // Returns true even when some folder blocks failed to read or no name map was found.
            // Within this method, false comes only from a null folder list or a stop request;
            // exceptions outside the loop reach Open's catch.
            return true;
        }
        #endregion
        #region Method : fastScan
        /// <summary>
        /// Fing the index node for the Parent Folder
        /// get it's Desc node, from the desc node get the other info
        /// </summary>
        private bool fastScan()
        {
            // An alternative folder pass: it walks m_allFolderList directly as BTreeDescLeafNode
            // items without removing duplicates, reports no percentage, and fills each Folder with
            // GetEmailList from m_uniqueDescDictList and m_allMessageList instead of
            // MapEmailListFromDict. The remaining steps (paths, links, name map, events) follow
            // the same order as NewfastScan.
            int iCount = 0;
            int iitemtype = 0;
            m_RecoveredFolderCount = 1;
            m_OrphanFolderCount = 1;
            int iOrigContCount = 0;
            if (m_allFolderList == null)
            {
                return false;
            }
            foreach (BTreeDescLeafNode kvp in m_allFolderList)
            {
                if (m_StopFlag)
                    return false;
                try
                {
                    long idStr = kvp.Id;
                    // Uses the same low-five-bit type test as NewfastScan. A node whose read
                    // throws is skipped by the catch, and the loop continues.
                    iitemtype = (int)(idStr & 0x1F);
                    #region 2 means Normal Folder NBID_TYPE_HID
                    if (2 == iitemtype)
                    {
                        //Get all Normal folder nodes.
                        if (!readNormalFolderBlock(kvp, ref m_dTblFolders))
                            iCount++;
                    }
                    #endregion
                    iOrigContCount++;
                }
                catch (Exception)
                {
                }
            }

            // setFolderPath runs before any Folder object is built, in the same order NewfastScan
            // uses.
            setFolderPath();

            if (m_dTblFolders != null)
            {
                m_FolderObj = new Folder[m_dTblFolders.Rows.Count];
                for (int i = 0; i < m_dTblFolders.Rows.Count; i++)
                {
                    if (m_StopFlag)
                        return false;

                    // Rows and Folder objects share an index here as well, and the lookup methods
                    // depend on that.
                    m_FolderObj[i] = new Folder(m_dTblFolders.Rows[i], (PSTReaderManager)this);
                    m_FolderObj[i].GetSubFoldersList(ref m_dTblFolders);
                    m_FolderObj[i].GetEmailList(ref m_uniqueDescDictList, m_allMessageList);
                }
            }

            if (m_dTblFolders != null)
            {
                // A second pass for links and parent-based paths, run only once every Folder
                // exists.
                for (int i = 0; i < m_dTblFolders.Rows.Count; i++)
                {
                    m_FolderObj[i].GetObjectLinks(ref m_FolderObj);
                    string tmpAbsPath = null;
                    if (m_FolderObj[i].AbsolutePath != null)
                    {
                        if (!(m_FolderObj[i].AbsolutePath.StartsWith(ROOT_NAME)))
                        {
                            if (getPathUsingParent(m_FolderObj[i], out tmpAbsPath))
                            {
                                m_FolderObj[i].SetPath(tmpAbsPath);
                            }
                        }
                    }
                }
            }

            if (m_StopFlag)
                return false;

            m_bNameToIDSuccess = false;
            BTreeDescLeafNode nameMapNode;
            // Same desc node 97 search and last-to-first child fallback as in NewfastScan.
            if (SearchDescNodeRecord(97, out nameMapNode))//  97 is the column name in the table and data type is long there.
            {
                if (readNameToIDMapping(ref nameMapNode))
                {
                    m_bNameToIDSuccess = true;
                }
                else
                {
                    int iCnt = nameMapNode.ChildNodes != null ? nameMapNode.ChildNodes.Count : 0;
                    BTreeDescLeafNode tmpNode = null;
                    while (!m_bNameToIDSuccess && iCnt > 0)
                    {
                        // Each child's six fields are copied into a fresh node, so the object
                        // passed by ref to readNameToIDMapping is never the one stored in
                        // ChildNodes. The loop ends on the first child that reads, or after index
                        // 0.
                        tmpNode = new BTreeDescLeafNode();
                        tmpNode.Id = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).Id;
                        tmpNode.DescID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).DescID;
                        tmpNode.ListID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).ListID;
                        tmpNode.ParentID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).ParentID;
                        tmpNode.FileOffset = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).FileOffset;
                        tmpNode.Unknown2 = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).Unknown2;
                        iCnt--;
                        if (readNameToIDMapping(ref tmpNode))
                        {
                            m_bNameToIDSuccess = true;
                        }
                    }
                }
            }
            if (!m_bNameToIDSuccess)
            {
                m_objLogFile.Fatal("Reader : Critical data corruption encountered, recovery may not be 100%.");
            }

            // Only the 95 milestone is raised in this pass; the 75, 85 and 90 milestones are not.
            if (ItemFound != null)
                ItemFound(95, (int)0);
            //Now raise event for each emails from the folder here....
            if (m_IsReadersInstance)
            {
                bool confirmDownloadForHidden = true;
                if (1 == m_iScanType)
                    confirmDownloadForHidden = false;
                raiseAllFolderEvents(confirmDownloadForHidden, true);
            }
            return true;
        }
        #endregion
        #region Method : PSTReader
        /// <summary>
        /// Constructor :Parameters to inititalize the object of the PST Reader
        /// </summary>
        public PSTReader32Bit(string p_strkey)
        {
            // Every constructor first requires a non-empty key equal to a fixed string. A null or
            // empty key throws ArgumentNullException, any other mismatch throws a plain Exception,
            // and in both cases nothing is initialized.
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }
            // XmlConfigurator.Configure loads log4net settings from the application configuration.
            // It runs before Close, which writes an Info entry to m_objLogFile.
            XmlConfigurator.Configure();
            // Close doubles as the initializer: it allocates every list, table and dictionary, so
            // a new reader starts with empty, non-null collections. The three assignments after it
            // repeat values Close already set; m_IsReadersInstance is set only here.
            Close();
            m_AdvSettingsObj = new AdvSettings();
            m_FolderObj = null;
            m_StopFlag = false;
            m_IsReadersInstance = false;
        }
        /// <summary>
        /// Constructor :Parameters to inititalize the object of the PST Reader
        /// </summary>
        public PSTReader32Bit(bool p_bIsIReadersInstance, string p_strTempFolderPath, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }
            XmlConfigurator.Configure();
            Close();
            m_AdvSettingsObj = new AdvSettings();
            m_FolderObj = null;
            m_StopFlag = false;
            m_IsReadersInstance = p_bIsIReadersInstance;
            // This overload also records the 32-bit format name and the temporary folder path. A
            // reader instance gets a fresh GUID whose string form becomes m_strReaderID, so each
            // such instance has a distinct ID.
            m_StrFileFormat = FileFormat._32BitFormat.ToString();
            m_strTempFolderPath = p_strTempFolderPath;
            if (m_IsReadersInstance)
            {
                m_objInstanceGuid = Guid.NewGuid();
                m_strReaderID = Convert.ToString(m_objInstanceGuid);
            }
        }
        /// <summary>
        /// Constructor :Parameters to inititalize the object of the PST Reader
        /// </summary>
        public PSTReader32Bit(bool p_bIsIReadersInstance, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }
            XmlConfigurator.Configure();
            Close();
            m_AdvSettingsObj = new AdvSettings();
            m_FolderObj = null;
            m_StopFlag = false;
            // Like the previous overload, but the file format, temporary path and reader ID are
            // left unset.
            m_IsReadersInstance = p_bIsIReadersInstance;
        }
        /// <summary>
        /// Constructor : initializes the reader and opens the given file
        /// </summary>
        public PSTReader32Bit(string strFileName, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }
            XmlConfigurator.Configure();
            // m_IsReadersInstance is set to false before Open, so Open skips
            // RaiseMailBoxFoundEvent and the folder events. The bool returned by Open is not kept.
            m_IsReadersInstance = false;
            Close();
            Open(strFileName, false, false);
        }
        /// <summary>
        /// Closes the file opened previously and re-initializes the member variables
        /// </summary>
        public override bool Close()
        {
            try
            {
                // Every collection is replaced with a new empty instance rather than cleared.
                // Arrays or tables handed out earlier, for example by GetAllFolders, therefore
                // keep their contents. Both scan flags are reset to false as well.
                m_AdvSettingsObj = new AdvSettings();
                m_FolderObj = null;
                m_StopFlag = false;

                //Array list which stores the first entry of desc index node marker
                m_arrDescMarkLst = new ArrayList();
                //Array list which stores the first entry of index node marker
                m_arrIndexMarkLst = new ArrayList();
                //Initialize to hold mark A/P maps.
                m_arrAMapMarkLst = new ArrayList();
                m_arrPMapMarkLst = new ArrayList();
                //Array list which stores the first entry of marker
                m_arrBCTabNormalMarkLst = new ArrayList();
                //For Compeletely corrupt table stores the first entry of marker
                m_arrBCTabCompMarkLst = new ArrayList();
                //Likewise for High btree node 
                m_arrBCTabHighMarkLst = new ArrayList();
                m_arr7CTabNormalMarkLst = new ArrayList();
                m_arr7CTabCompMarkLst = new ArrayList();
                m_arr7CTabHighMarkLst = new ArrayList();
                m_arrXBlockMarkLst = new ArrayList();
                m_arrXXBlockMarkLst = new ArrayList();
                m_arrSLBlockMarkLst = new ArrayList();
                m_arrSIBlockMarkLst = new ArrayList();
                //list of folder which are discovered
                m_allFolderList = new ArrayList();
                //list of Email which are discoveres
                m_allMessageList = new ArrayList();
                //Email table which stores all the info p.corresponds
                //to each email
                m_dTblEmail = new DataTable();
                //Folder Table which stores all the info p.corresponds
                //to each folder that it has discovered in the pst file
                m_dTblFolders = new DataTable();
                //This contains the heirarchy table for the pst file.
                m_dTblHierarchy = new DataTable();
                m_bThoroughScan = false;
                m_bRecoverDeletedItems = false;
                //Initialize all the Dictionary lists that store the Index/Desc Nodes

                m_uniqueIndexDictList = new LeafNodeDictionary<long, BTreeIndexLeafNode>();
                m_uniqueDescDictList = new LeafNodeDictionary<long, BTreeDescLeafNode>();
                m_genericItemsDictList = new LeafNodeDictionary<long, GenericItem>();
                m_genericConflictItemsDictList = new LeafNodeDictionary<long, GenericItem>();

                m_IDToNameDictList = new LeafNodeDictionary<int, NameToIDEntry>();
                m_dTblMailObj = new DataTable();


                // The log line uses the old file name, so it must come before m_StrFileName is
                // cleared.
                m_objLogFile.Info("Close: File " + m_StrFileName + " closed successfully");
                m_StrFileName = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the file name is still cleared and false is returned.
                // Collections assigned before the failure keep their new values.
                m_StrFileName = string.Empty;
                m_objLogFile.Fatal("Close: Exception Closing file; Exception : " + ex.Message);
                return false;
            }
        }
        #endregion

        #region Pedning Implementations
        #region Method : validatePageTrailer32Bit
        /// <summary>
        /// Helper Function for validating the PageTrailer of Desc Node and Index Nodes
        /// </summary>
        /// <param name="nodeToValidate"></param>
        /// <returns></returns>
        private bool validatePageTrailer32Bit(BTreeIndexLeafNode nodeToValidate)
        {
            MemoryStream str = null;
            BinaryReader bReader = null;
            byte[] outCharArr = null;
            bool bReturn = false;
            // The trailer is the last 12 bytes of the block's allocated size. Only its first 8
            // bytes are read: a 16-bit byte count, 2 skipped bytes, then a 32-bit ID.
            long trailerSize = 12;
            try
            {
                // calAllocatedBlockSize gives the allocated size for the node's data plus the
                // trailer. A block that would run past fileSize fails validation before anything
                // is read.
                long checkTrailerSize = calAllocatedBlockSize((long)nodeToValidate.Size, trailerSize);
                if (nodeToValidate.Offset + checkTrailerSize > fileSize)
                {
                    return false;
                }
                // Example: an Offset of 0x4000 with an allocated size of 512 reads from 0x4000 +
                // 512 - 12 = 0x41F4.
                long checkPos = nodeToValidate.Offset + checkTrailerSize - trailerSize;
                getBuffer(checkPos, 0x8, out outCharArr);
                str = new MemoryStream(outCharArr);
                bReader = new BinaryReader(str);
                short bCount = bReader.ReadInt16();
                str.Position = str.Position + 2;
                // The value from ReadInt32 is widened and masked with 0xFFFFFFFF so the ID
                // compares as unsigned: a stored -1 becomes 4294967295 instead of staying
                // negative.
                long report_ID = bReader.ReadInt32() & 0xFFFFFFFF;
                // The trailer is valid only when the count equals the node's Size and the ID
                // equals its Id; any single mismatch gives false.
                if (report_ID != nodeToValidate.Id || bCount != nodeToValidate.Size)
                {
                    bReturn = false;
                }
                else
                {
                    if (bCount == nodeToValidate.Size && report_ID == nodeToValidate.Id)
                    {
                        bReturn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their stack trace and reported as an invalid trailer.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
            finally
            {
                // The finally block closes the reader and the stream whether validation failed or
                // succeeded.
                outCharArr = null;
                if (bReader != null)
                {
                    bReader.Close();
                    bReader = null;
                }
                if (str != null)
                {
                    str.Close();
                    str = null;
                }
            }
            return bReturn;
        }
        #endregion End method
        #region Method : ProcessNameToIDMapping
        /// <summary>
        /// A standalone form of the name-to-ID step used inside the scans: desc node 97 first, then
        /// copies of its children from last to first until one reads. Any exception is swallowed,
        /// and if it was thrown before a success, m_bNameToIDSuccess stays false.
        /// </summary>
        private void ProcessNameToIDMapping()
        {
            try
            {
                m_bNameToIDSuccess = false;
                BTreeDescLeafNode nameMapNode;
                if (SearchDescNodeRecord(97, out nameMapNode))//  97 is the column name in the table and data type is long there.
                {
                    if (readNameToIDMapping(ref nameMapNode))
                    {
                        m_bNameToIDSuccess = true;
                    }
                    else
                    {
                        int iCnt = nameMapNode.ChildNodes != null ? nameMapNode.ChildNodes.Count : 0;
                        BTreeDescLeafNode tmpNode = null;
                        while (!m_bNameToIDSuccess && iCnt > 0)
                        {
                            tmpNode = new BTreeDescLeafNode();
                            tmpNode.Id = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).Id;
                            tmpNode.DescID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).DescID;
                            tmpNode.ListID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).ListID;
                            tmpNode.ParentID = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).ParentID;
                            tmpNode.FileOffset = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).FileOffset;
                            tmpNode.Unknown2 = ((BTreeDescLeafNode)nameMapNode.ChildNodes[iCnt - 1]).Unknown2;
                            iCnt--;
                            if (readNameToIDMapping(ref tmpNode))
                            {
                                m_bNameToIDSuccess = true;
                            }
                        }
                    }
                }
                if (!m_bNameToIDSuccess)
                {
                    m_objLogFile.Fatal("Reader : Critical data corruption encountered, recovery may not be 100%.");

                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region Method : Open
        /// <summary>
        /// Opens the PST File for Reading and parses the memory mapped file
        /// and for the required information regarding Folder and EMails in memory.
        /// This method is the landing call for all the other hidden method processes
        /// for depending on the call flags of the Reader. 
        /// </summary>
        public override bool Open(string strFileName, bool bThoroughScan, bool bRecoverDeletedItems)
        {
            // bRetVal starts true, and only the chosen scan can turn it false; a false value
            // suppresses the 100% reports at the end.
            bool bRetVal = true;

            try
            {
                // Start and end times are logged at Error level rather than Info.
                m_objLogFile.Error("Start Time " + DateTime.Now.ToString());
                // Open always uses scan type 0, so NewfastScan adds email counts to
                // m_iTotalObjects and passes true for confirmDownloadForHidden.
                m_iScanType = 0;

                m_StrFileName = strFileName;
                // The marker search below uses m_memMappedFile and fileSize, so the file has to be
                // opened first.
                openFile(strFileName);
                if (m_IsReadersInstance)
                {
                    RaiseMailBoxFoundEvent();
                }
                InitVars();
                // If the offset difference cannot be determined, m_lngOffsetDiff is forced to 0
                // and scanning continues without an adjustment.
                if (!getCorrectOffset32Bit())//Find the Difference Offset Value.
                {
                    m_lngOffsetDiff = 0;
                }
                #region Initialise variables to find Node markers
                // The marker search runs on the calling thread over the whole file, from 0 to
                // fileSize, with a 1024*1024-byte buffer; usingThreadsFindObjectMarker is the
                // three-thread form of this search.
                m_iNoOfThreads = 1;
                threadParam tmpThread = new threadParam();
                tmpThread.CmemoryMappedFile = m_memMappedFile;
                tmpThread.startPos = 0;
                tmpThread.endPos = fileSize;
                tmpThread.iBufferSize = 1024 * 1024;
                searchObjectsMarkerThread(tmpThread);
                #endregion
                // The desc and index node tables are both sorted by the FIRST_ID column before any
                // scan runs.
                SortIndexTable(ref m_dTblDescNodes, FIRST_ID);
                SortIndexTable(ref m_dTblIndexNodes, FIRST_ID);

                if (m_StopFlag)
                    return false;

                // Both flags are stored on the instance after the marker search; Close resets them
                // to false.
                m_bThoroughScan = bThoroughScan;
                m_bRecoverDeletedItems = bRecoverDeletedItems;
                if (bThoroughScan)
                {
                    if (bRetVal && !thoroughScan())
                    {
                        bRetVal = false;
                    }
                }
                else if (!bThoroughScan)
                {
                    if (bRetVal && !NewfastScan())
                    {
                        bRetVal = false;
                    }
                }
                //Now we can begin cleaning up on this fellow

                ClearVars();
                // ClearVars runs whether the scan succeeded or failed. The 100% ItemFound event
                // and updateReaderPercentage(100) follow only on success.
                if (bRetVal)
                {
                    if (ItemFound != null)
                        ItemFound(100, (int)0);
                }
                if (bRetVal)
                {
                    updateReaderPercentage(100);
                }
                m_objLogFile.Error("End Time " + DateTime.Now.ToString());
                if (strFileName != null)
                {
                    m_objLogFile.Info("Read : file " + strFileName + "read successfully");
                }
                return bRetVal;
            }
            catch (Exception ex)
            {
                // Any exception from opening, the marker search or the scan is logged and returns
                // false. ClearVars and the end-time log are skipped on this path.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
        }
        #endregion
        #region Method : checkDataPresent
        /// <summary>
        /// Reports whether the scan found enough data to go on. Scan type 1 needs only a non-empty
        /// desc dictionary; every other type also needs a non-empty folder list and a non-empty
        /// index dictionary. When data is missing, it sets m_RecoveryError to the user message and
        /// returns false. A success does not clear an earlier message.
        /// </summary>
        private bool checkDataPresent()
        {
            bool bReturn = true;
            if (1 == m_iScanType)
            {
                if (m_uniqueDescDictList == null || m_uniqueDescDictList.Count == 0)
                {
                    bReturn = false;
                    m_RecoveryError = "File is highly corrupted, Please contact online customer support for assistance.";
                }
            }
            else
            {
                if (m_allFolderList == null || m_allFolderList.Count == 0 ||
                m_uniqueDescDictList == null || m_uniqueDescDictList.Count == 0 ||
                m_uniqueIndexDictList == null || m_uniqueIndexDictList.Count == 0)
                {
                    bReturn = false;
                    m_RecoveryError = "File is highly corrupted, Please contact online customer support for assistance.";
                }
            }
            return bReturn;
        }
        #endregion
        #region Finding Node Markers in File
        private bool usingThreadsFindObjectMarker()
        {
            FileStream[] arrFile;
            ManualResetEvent[] doneMarkEvents;
            ManualResetEvent[] progressEvents;
            try
            {
                // Resets the desc and index marker lists and the progress counters, then searches
                // the file with three pool work items. Each item gets its own read-only FileStream
                // opened with FileShare.Read, so the three streams can be open at the same time.
                m_arrDescMarkLst = new ArrayList();
                m_arrIndexMarkLst = new ArrayList();
                m_iThreadProgressBar = 0;
                m_iThreadBytesRead = 0;
                m_iNoOfThreads = 3;
                arrFile = new FileStream[m_iNoOfThreads];
                doneMarkEvents = new ManualResetEvent[m_iNoOfThreads];
                progressEvents = new ManualResetEvent[m_iNoOfThreads];
                // SetMaxThreads applies to the pool for the whole process, capping worker and
                // completion-port threads at three.
                ThreadPool.SetMaxThreads(m_iNoOfThreads, m_iNoOfThreads);
                //calculate for each thread start position and end posiiton
                long l_total512blocks = fileSize / 512;
                // The file is split on 512-byte multiples. Example: a fileSize of 10,000,000 gives
                // 19531 blocks, 6510 per thread and 3,333,120 bytes per range, so the ranges are
                // 0–3,333,120, 3,333,120–6,666,240 and 6,666,240–10,000,000.
                long l_per512Thread = l_total512blocks / m_iNoOfThreads;
                long l_perThreadSize = l_per512Thread * 512;
                int iIndx;
                for (iIndx = 0; iIndx < m_iNoOfThreads; iIndx++)
                {
                    try
                    {
                        threadParam tmpThread = new threadParam();
                        arrFile[iIndx] = new FileStream(m_StrFileName, FileMode.Open,
                                                                  FileAccess.Read,
                                                                  FileShare.Read);
                        doneMarkEvents[iIndx] = new ManualResetEvent(false);
                        progressEvents[iIndx] = new ManualResetEvent(false);
                        tmpThread.fstream = arrFile[iIndx];
                        tmpThread.doneEvent = doneMarkEvents[iIndx];
                        tmpThread.progressEvent = progressEvents[iIndx];
                        // The last range ends at fileSize and takes in the bytes past the final
                        // whole 512-byte share.
                        if (iIndx == m_iNoOfThreads - 1)
                        {
                            tmpThread.startPos =(long)(iIndx * l_perThreadSize);
                            tmpThread.endPos = fileSize;
                        }
                        else
                        {
                            tmpThread.startPos = (long)(iIndx * l_perThreadSize);
                            tmpThread.endPos = (long)((iIndx + 1) * l_perThreadSize);
                        }
                        ThreadPool.QueueUserWorkItem(new WaitCallback(findObjectsMarkerThread),
                                               tmpThread);
                    }
                    catch (Exception)
                    {
                        // If queuing fails, this thread's done event is set by hand so WaitAll
                        // does not wait for a work item that never runs.
                        doneMarkEvents[iIndx].Set();//Since Thread Failed to start.
                    }
                }
                // WaitAll returns only once all three done events are set. Progress is reported
                // and streams are closed only after that point.
                WaitHandle.WaitAll(doneMarkEvents);

                // The 50% milestone is raised once, after all ranges are done, inside lock(this).
                int iprogress1 = 50;
                lock (this)
                {
                    if (ItemFound != null)
                        ItemFound(iprogress1, (int)0);
                    updateReaderPercentage(iprogress1);
                };
                // Each stream is closed separately, so a failure to close one does not stop the
                // others from closing.
                for (iIndx = 0; iIndx < m_iNoOfThreads; iIndx++)
                {
                    try
                    {
                        if (arrFile[iIndx] != null)
                        {
                            arrFile[iIndx].Close();
                        }
                    }
                    catch (Exception)
                    { }
                }
                // Returns true even if some ranges failed to start. It returns false only when
                // setup outside the per-thread try throws.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region GetAllFolders function Public function used for retriving all folder objects
        /// <summary>
        /// Gets all the folders from the PST/PAB file
        ///See Folder for the definition of the Folder, remember it is not Microsoft Folder
        ///It's our own class defined for simplify/create data structure based processing 
        ///of the folders and Email Messages in them..
        /// </summary>
        /// <returns>List of all the Folders in the file</returns>
        public Folder[] GetAllFolders()
        {
            // Returns the internal m_FolderObj array itself, not a copy, so any changes the caller
            // makes are visible to the reader. It returns null before a scan has built folders and
            // after Close.
            Folder[] nodeFolder = null;
            if (m_FolderObj != null)
            {
                nodeFolder = m_FolderObj;
            }
            return nodeFolder;
        }
        #endregion
        #region GetFolderByFolderID function Public function for retriving the folder object by id
        /// <summary>
        /// for retriving the folder object by id
        /// </summary>
        /// <param name="p_FolderObj">Out parameter in which folder object will be returned</param>
        /// <param name="p_strFolderID">id of the folder whose object is required</param>
        /// <returns>true or false depending upon execution of method </returns>
        public override bool GetFolderObject(out Folder p_FolderObj, string p_strFolderID)
        {
            // A linear search over the folder rows that compares the "Folder ID" column with
            // p_strFolderID using ordinal, case-sensitive equality. DBNull rows are skipped, and
            // the first match wins. When nothing matches, or the table is null or empty, it
            // returns false with a null out value.
            p_FolderObj = null;
            if (m_dTblFolders != null)
            {
                if (0 < m_dTblFolders.Rows.Count)
                {
                    for (int iIndx = 0; iIndx < m_dTblFolders.Rows.Count; iIndx++)
                    {
                        if (m_dTblFolders.Rows[iIndx]["Folder ID"] != System.DBNull.Value)
                        {
                            if ((string)m_dTblFolders.Rows[iIndx]["Folder ID"] == p_strFolderID)
                            {
                                // Uses the row index into m_FolderObj, relying on the scan having
                                // built that array in row order.
                                p_FolderObj = m_FolderObj[iIndx];
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion End method
        #region GetFolderByFolderPath function Public function for retriving the folder object by absolute path
        /// <summary>
        /// for retriving the folder object by absolute path
        /// </summary>
        /// <param name="p_FolderObj">Out parameter in which folder object will be returned</param>
        /// <param name="p_strFolderPath">folder path whose object is required</param>
        /// <returns>true or false depending upon execution of method </returns>
        public bool GetFolderByFolderPath(out Folder p_FolderObj, string p_strFolderPath)
        {
            // The same search as GetFolderObject, but on the "Absolute Path" column, so the path
            // must match exactly, including case.
            p_FolderObj = null;
            if (m_dTblFolders != null)
            {
                if (0 < m_dTblFolders.Rows.Count)
                {
                    for (int iIndx = 0; iIndx < m_dTblFolders.Rows.Count; iIndx++)
                    {
                        if (m_dTblFolders.Rows[iIndx]["Absolute Path"] != System.DBNull.Value)
                        {
                            if ((string)m_dTblFolders.Rows[iIndx]["Absolute Path"] == p_strFolderPath)
                            {
                                p_FolderObj = m_FolderObj[iIndx];
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion End method
        
        #endregion //Pending
    }
}
