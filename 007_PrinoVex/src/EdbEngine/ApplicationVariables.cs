using System;
using System.Collections;
using TORTEZA.SysReader2Helper;

namespace EdbEngine
{
    /// <summary>
    /// The state of one EDB reader that every EDB object of that reader shares: paths, page geometry,
    /// the catalogue maps (table name to root page, root page to EdbTable), the found mailboxes and
    /// public folders, the item maps and the temporary store of large databases. Serialized with the
    /// reader (the temporary store connection is dropped first).
    /// </summary>
    [Serializable]
    public class ApplicationVariables
    {
        #region Paths
        public string m_strEdbPath = "";
        public string strStmPath = "";
        public string m_strDestFolderPath = "";
        public Guid m_ReaderGuid;
        #endregion

        #region Page geometry
        public int m_intPageSize;
        public int m_intHeaderSize;
        public int m_intPgBodySize;
        #endregion

        #region Catalogue and items
        /// <summary>table name to the root page number of the table</summary>
        public Hashtable m_hshTabNameMap = new Hashtable();
        /// <summary>root page number to the EdbTable</summary>
        public Hashtable m_hshEDBTable = new Hashtable();
        public Hashtable hshMailbox = new Hashtable();
        public Hashtable hshEDBPublicFolder = new Hashtable();
        public Hashtable hshFidDatatableMap = new Hashtable();
        public Hashtable FolderIdToMailboxMap = new Hashtable();
        public Hashtable m_hshMessageMap = new Hashtable();
        public Hashtable m_hshAttachmentMap = new Hashtable();
        public Hashtable m_hshEmbeddedAttachment = new Hashtable();
        /// <summary>root page number to the leaf pages the advance scan found for it</summary>
        public Hashtable m_hshLeafPages = new Hashtable();
        public object lock_hshMessageMap = new object();
        public object lock_hshAttachmentMap = new object();
        #endregion

        #region Scan state
        public scanObject m_oScanObject;
        public bool isStopEventRaised;
        public bool isPublicFolderScan;
        public bool m_generateEmlFile;
        public bool m_bIsAdvanceScan;
        public bool m_isViewTablePopulation;
        public bool VerifyUnicode = true;
        public int m_totalNumThreads = 1;
        #endregion

        #region Temporary store of large databases
        public bool IsPersistSet;
        public bool m_blPersist;
        public bool m_blIsDBCreated;
        public bool IsConnected;
        public string DBPath = "";
        public ArrayList m_arlTables = new ArrayList();
        [NonSerialized]
        public OleDbObjects m_oleDbObjects = new OleDbObjects();
        #endregion
    }
}
