using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Enumeration of ScanType
    /// </summary>
    public enum ScanType
    {
        /// <summary>
        /// To Enumerate Quick Scan
        /// </summary>
        QuickScan,
        /// <summary>
        /// To Enumerate Advance Scan
        /// </summary>
        AdvanceScan,
        /// <summary>
        /// The readers' and the examiner's own names for QuickScan.
        /// </summary>
        QUICK = QuickScan,
        /// <summary>
        /// Smart and QUICK equal QuickScan (0), the value an unassigned ScanType field holds.
        /// </summary>
        Smart = QuickScan,
        /// <summary>
        /// The readers' and the examiner's own names for AdvanceScan: the thorough scan
        /// (EDB page carving, Eudora's marker search, the examiner's indexing while scanning).
        /// </summary>
        ADVANCE = AdvanceScan,
        /// <summary>
        /// All these names equal AdvanceScan (1). A switch sees one value for all of them, and
        /// ToString may print any of them.
        /// </summary>
        Advance = AdvanceScan,
        Advance_Scan = AdvanceScan,
        NORMAL = AdvanceScan,
        SearchedOnly = AdvanceScan
    }
    /// <summary>
    /// To hold Parameters for this class
    /// </summary>
    [Serializable]
    public class ScanParams
    {
        #region Public Member Variables
        /// <summary>
        /// To hold the Scan Type
        /// </summary>
        public ScanType m_objScanType;
        /// <summary>
        /// To hold Count of threads in the pool
        /// </summary>
        public int m_iNumOfThreadsInPool;
        /// <summary>
        /// To hold Mode
        /// </summary>
        public Mode m_objMode;
        /// <summary>
        /// To hold Scan Check Item List
        /// </summary>
        public CheckItemType m_ObjScanObjectList;
        /// <summary>
        /// To hold Search Filters
        /// </summary>
        public GetParams m_objGetParams;
        #endregion
        #region Constructor
        /// <summary>
        /// Default Constructor of Scan Param
        /// </summary>
        public ScanParams()
        {
            // Only the mode is set. The scan type stays QuickScan, the thread count stays 0, and
            // both object references stay null.
            m_objMode = Mode.ObjectAndEmlFile;
        }
        /// <summary>
        /// Parameterised Constructor of Scan Param
        /// </summary>
        /// <param name="p_objScanType">Scan Type</param>
        /// <param name="p_iNumOfThreadsInPool">Hread Count</param>
        /// <param name="p_objMode">Mode</param>
        /// <param name="p_ObjScanObjectList">Check Item List</param>
        /// <param name="p_objGetParams">Filter Options</param>
        public ScanParams(ScanType p_objScanType, int p_iNumOfThreadsInPool, Mode p_objMode, CheckItemType p_ObjScanObjectList, GetParams p_objGetParams)
        {
            m_objMode = Mode.ObjectAndEmlFile;
            // The thread count is stored unchecked, so zero or negative values pass through as
            // given.
            m_iNumOfThreadsInPool = p_iNumOfThreadsInPool;
            m_objScanType = p_objScanType;
            m_objMode = p_objMode;
            m_ObjScanObjectList = p_ObjScanObjectList;
            m_objGetParams = p_objGetParams;      
        }
        /// <summary>
        /// Parameterised Constructor of Scan Param
        /// </summary>
        /// <param name="p_objScanType">Scan Type</param>
        /// <param name="p_iNumOfThreadsInPool">Hread Count</param>
        /// <param name="p_objMode">Mode</param>
        /// <param name="p_ObjScanObjectList">Check item List</param>
        public ScanParams(ScanType p_objScanType, int p_iNumOfThreadsInPool, Mode p_objMode, CheckItemType p_ObjScanObjectList)
        {
            // This overload leaves m_objGetParams null, so no filter or attachment options travel
            // with these parameters.
            m_objMode = Mode.ObjectAndEmlFile;
            m_iNumOfThreadsInPool = p_iNumOfThreadsInPool;
            m_objScanType = p_objScanType;
            m_objMode = p_objMode;
            m_ObjScanObjectList = p_ObjScanObjectList;
            
        }
        #endregion
    }
}
