#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using log4net.Config;
using TORTEZA.SysReader2Helper;

#endregion

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Reader of Unicode (64-bit) PST/OST files. Where PSTReader32Bit searches the file for page
    /// markers, this reader walks the node and block B-trees from the header's roots, and reads
    /// folders and items through their heap-on-node property and table contexts. It fills the same
    /// folder table, Folder objects and item rows, so the base class and the mappers serve both.
    /// </summary>
    [Serializable]
    public class PSTReader64Bit : PSTReaderManager
    {
        #region Variable Declaration

        private const int PAGE_TRAILER = 496;
        private const int NBT_ROOT = 216;
        private const int BBT_ROOT = 232;
        private const int CRYPT_METHOD = 513;
        private const int NID_NAME_TO_ID_MAP = 0x61;
        private const int NID_RECIPIENT_TABLE = 0x692;
        private const int NID_ATTACHMENT_TABLE = 0x671;
        private int m_iCryptMethod;
        private int m_iRecoveredFieldCount;

        public override event OnItemFound ItemFound;
        public override event OnExportProgress ExportProgress;

        #endregion

        #region Constructors

        public PSTReader64Bit(bool p_bIsIReadersInstance, string p_strTempFolderPath, string p_strkey)
            : this(p_bIsIReadersInstance, p_strkey)
        {
            m_strTempFolderPath = p_strTempFolderPath;
            if (m_IsReadersInstance)
            {
                m_objInstanceGuid = Guid.NewGuid();
                m_strReaderID = Convert.ToString(m_objInstanceGuid);
            }
        }

        public PSTReader64Bit(bool p_bIsIReadersInstance, string p_strkey)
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
            m_IsReadersInstance = p_bIsIReadersInstance;
            m_StrFileFormat = FileFormat._64BitFormat.ToString();
        }

        #endregion

        #region Open / Close

        /// <summary>
        /// Reads the B-trees, the name-to-id map and the folders; raises the mailbox and folder
        /// events for the examiner.
        /// </summary>
        public override bool Open(string strFileName, bool bThoroughScan, bool bRecoverDeletedItems)
        {
            try
            {
                m_iScanType = 0;
                m_StrFileName = strFileName;
                m_bThoroughScan = bThoroughScan;
                m_bRecoverDeletedItems = bRecoverDeletedItems;
                openFile(strFileName);
                if (m_IsReadersInstance)
                {
                    RaiseMailBoxFoundEvent();
                }
                InitVars();
                byte[] bytHeader;
                if (!getBuffer(0, 564, out bytHeader))
                {
                    return false;
                }
                m_iCryptMethod = bytHeader[CRYPT_METHOD];
                if (!readTree(BitConverter.ToInt64(bytHeader, BBT_ROOT + 8), true, 0) || !readTree(BitConverter.ToInt64(bytHeader, NBT_ROOT + 8), false, 0))
                {
                    return false;
                }
                progress(40);
                readNameToIDMapping();
                if (!readFolders())
                {
                    return false;
                }
                progress(95);
                if (m_IsReadersInstance)
                {
                    raiseAllFolderEvents(true, true);
                }
                ClearVars();
                progress(100);
                m_objLogFile.Info("Read : file " + strFileName + " read successfully");
                return !m_StopFlag;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Closes the file and resets the lists, tables and dictionaries.
        /// </summary>
        public override bool Close()
        {
            closeFile();
            m_FolderObj = null;
            m_StopFlag = false;
            m_allFolderList = new ArrayList();
            m_allMessageList = new ArrayList();
            m_dTblEmail = new DataTable();
            m_dTblFolders = new DataTable();
            m_dTblHierarchy = new DataTable();
            m_dTblMailObj = new DataTable();
            m_uniqueIndexDictList = new LeafNodeDictionary<long, BTreeIndexLeafNode>();
            m_uniqueDescDictList = new LeafNodeDictionary<long, BTreeDescLeafNode>();
            m_genericItemsDictList = new LeafNodeDictionary<long, GenericItem>();
            m_genericConflictItemsDictList = new LeafNodeDictionary<long, GenericItem>();
            m_IDToNameDictList = new LeafNodeDictionary<int, NameToIDEntry>();
            m_StrFileName = string.Empty;
            return true;
        }

        private void progress(int p_iPercentage)
        {
            if (ItemFound != null)
                ItemFound(p_iPercentage, 0);
            updateReaderPercentage(p_iPercentage);
        }

        #endregion

        #region B-trees and blocks

        /// <summary>
        /// Reads a B-tree page (512 bytes: entries, cEnt, cEntMax, cbEnt, cLevel, trailer) and its
        /// children: block entries (bid, ib, cb) into the index list, node entries (nid, bidData,
        /// bidSub, nidParent) into the desc list, folders and messages grouped by parent.
        /// </summary>
        private bool readTree(long p_lOffset, bool p_bBlocks, int p_iDepth)
        {
            byte[] bytPage;
            if (p_iDepth > 16 || !getBuffer(p_lOffset, NODE_PAGE_SIZE, out bytPage))
            {
                m_objLogFile.Fatal("readTree : page outside the file at " + p_lOffset);
                return false;
            }
            int iCount = bytPage[488], iEntrySize = bytPage[490], iLevel = bytPage[491];
            if (bytPage[PAGE_TRAILER] != (p_bBlocks ? 0x80 : 0x81) || iCount * iEntrySize > 488)
            {
                m_objLogFile.Fatal("readTree : no B-tree page at " + p_lOffset);
                return false;
            }
            for (int i = 0; i < iCount; i++)
            {
                int iPos = i * iEntrySize;
                if (iLevel > 0)
                {
                    if (!readTree(BitConverter.ToInt64(bytPage, iPos + 16), p_bBlocks, p_iDepth + 1))
                        return false;
                }
                else if (p_bBlocks)
                {
                    BTreeIndexLeafNode objBlock = new BTreeIndexLeafNode();
                    objBlock.FileOffset = p_lOffset + iPos;
                    objBlock.Id = BitConverter.ToInt64(bytPage, iPos);
                    objBlock.Offset = BitConverter.ToInt64(bytPage, iPos + 8);
                    objBlock.Size = BitConverter.ToInt16(bytPage, iPos + 16);
                    m_uniqueIndexDictList[objBlock.Id & ~1L] = objBlock;
                }
                else
                {
                    BTreeDescLeafNode objNode = new BTreeDescLeafNode();
                    objNode.FileOffset = p_lOffset + iPos;
                    objNode.Id = BitConverter.ToUInt32(bytPage, iPos);
                    objNode.DescID = BitConverter.ToInt64(bytPage, iPos + 8);
                    objNode.ListID = BitConverter.ToInt64(bytPage, iPos + 16);
                    objNode.ParentID = BitConverter.ToInt32(bytPage, iPos + 24);
                    m_uniqueDescDictList[objNode.Id] = objNode;
                    int iType = (int)(objNode.Id & 0x1F);
                    if (iType == (int)NodeIDType.NID_TYPE_NORMAL_FOLDER)
                    {
                        m_allFolderList.Add(objNode);
                    }
                    else if (iType == (int)NodeIDType.NID_TYPE_NORMAL_MESSAGE)
                    {
                        ArrayList arrMessages;
                        if (!m_uniqueFoldersDictList.TryGetValue(objNode.ParentID, out arrMessages))
                        {
                            arrMessages = new ArrayList();
                            m_uniqueFoldersDictList.Add(objNode.ParentID, arrMessages);
                        }
                        arrMessages.Add(objNode);
                        m_allMessageList.Add(objNode.Id);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The data of a node: its data block, or the data blocks an XBLOCK/XXBLOCK lists, decoded.
        /// </summary>
        private List<byte[]> readBlocks(long p_lBid, int p_iDepth)
        {
            List<byte[]> objBlocks = new List<byte[]>();
            BTreeIndexLeafNode objBlock;
            byte[] bytData;
            if (p_lBid == 0 || p_iDepth > 2 || !m_uniqueIndexDictList.TryGetValue(p_lBid & ~1L, out objBlock) || !getBuffer(objBlock.Offset, objBlock.Size, out bytData))
            {
                return objBlocks;
            }
            if ((p_lBid & 2) != 0)
            {
                // Internal block: XBLOCK (level 1) or XXBLOCK (level 2) of block ids; not encrypted.
                int iCount = BitConverter.ToUInt16(bytData, 2);
                for (int i = 0; i < iCount && 8 + i * 8 + 8 <= bytData.Length; i++)
                {
                    objBlocks.AddRange(readBlocks(BitConverter.ToInt64(bytData, 8 + i * 8), p_iDepth + 1));
                }
                return objBlocks;
            }
            if (m_iCryptMethod == 1)
            {
                DecryptCompressibleBlk(ref bytData, bytData.Length);
            }
            else if (m_iCryptMethod == 2)
            {
                DecryptStrongBlk(objBlock.Id, bytData.Length, ref bytData);
            }
            objBlocks.Add(bytData);
            return objBlocks;
        }

        /// <summary>
        /// The subnodes of a node (SLBLOCK entries nid, bidData, bidSub; SIBLOCK entries lead to SLBLOCKs).
        /// </summary>
        private Dictionary<long, long[]> readSubnodes(long p_lBid)
        {
            Dictionary<long, long[]> objSubnodes = new Dictionary<long, long[]>();
            readSubnodes(p_lBid, objSubnodes, 0);
            return objSubnodes;
        }

        private void readSubnodes(long p_lBid, Dictionary<long, long[]> p_objSubnodes, int p_iDepth)
        {
            BTreeIndexLeafNode objBlock;
            byte[] bytData;
            if (p_lBid == 0 || p_iDepth > 2 || !m_uniqueIndexDictList.TryGetValue(p_lBid & ~1L, out objBlock) || !getBuffer(objBlock.Offset, objBlock.Size, out bytData) || bytData[0] != 0x02)
            {
                return;
            }
            int iCount = BitConverter.ToUInt16(bytData, 2);
            int iEntrySize = bytData[1] == 0 ? 24 : 16;
            for (int i = 0; i < iCount && 8 + (i + 1) * iEntrySize <= bytData.Length; i++)
            {
                int iPos = 8 + i * iEntrySize;
                long lNid = BitConverter.ToUInt32(bytData, iPos);
                if (bytData[1] == 0)
                    p_objSubnodes[lNid] = new long[] { BitConverter.ToInt64(bytData, iPos + 8), BitConverter.ToInt64(bytData, iPos + 16) };
                else
                    readSubnodes(BitConverter.ToInt64(bytData, iPos + 8), p_objSubnodes, p_iDepth + 1);
            }
        }

        private static byte[] join(List<byte[]> p_objBlocks)
        {
            MemoryStream objStream = new MemoryStream();
            foreach (byte[] bytBlock in p_objBlocks)
                objStream.Write(bytBlock, 0, bytBlock.Length);
            return objStream.ToArray();
        }

        #endregion

        #region Heap on node, property and table contexts

        /// <summary>
        /// A heap-on-node: its blocks and the subnodes its HNIDs may name.
        /// </summary>
        private class Heap
        {
            internal List<byte[]> Blocks;
            internal Dictionary<long, long[]> Subnodes;
            internal byte ClientSig
            {
                get { return Blocks[0][3]; }
            }
            internal uint UserRoot
            {
                get { return BitConverter.ToUInt32(Blocks[0], 4); }
            }
        }

        private Heap readHeap(long p_lBidData, long p_lBidSub)
        {
            Heap objHeap = new Heap();
            objHeap.Blocks = readBlocks(p_lBidData, 0);
            objHeap.Subnodes = readSubnodes(p_lBidSub);
            if (objHeap.Blocks.Count == 0 || objHeap.Blocks[0].Length < 12 || objHeap.Blocks[0][2] != 0xEC)
                return null;
            return objHeap;
        }

        /// <summary>
        /// The bytes of a heap allocation (HID: index in bits 5-15, block in bits 16-31).
        /// </summary>
        private static byte[] heapItem(Heap p_objHeap, uint p_uiHid)
        {
            int iBlock = (int)(p_uiHid >> 16), iIndex = (int)((p_uiHid >> 5) & 0x7FF);
            if (p_uiHid == 0 || iBlock >= p_objHeap.Blocks.Count)
                return null;
            byte[] bytBlock = p_objHeap.Blocks[iBlock];
            int iMap = BitConverter.ToUInt16(bytBlock, 0);
            if (iIndex < 1 || iIndex > BitConverter.ToUInt16(bytBlock, iMap))
                return null;
            int iStart = BitConverter.ToUInt16(bytBlock, iMap + 4 + (iIndex - 1) * 2);
            int iEnd = BitConverter.ToUInt16(bytBlock, iMap + 4 + iIndex * 2);
            byte[] bytItem = new byte[iEnd - iStart];
            Array.Copy(bytBlock, iStart, bytItem, 0, bytItem.Length);
            return bytItem;
        }

        /// <summary>
        /// The data an HNID names: a heap allocation, or the data of a subnode.
        /// </summary>
        private byte[] hnidData(Heap p_objHeap, uint p_uiHnid)
        {
            if ((p_uiHnid & 0x1F) == 0)
                return heapItem(p_objHeap, p_uiHnid);
            long[] lSubnode;
            return p_objHeap.Subnodes.TryGetValue(p_uiHnid, out lSubnode) ? join(readBlocks(lSubnode[0], 0)) : null;
        }

        /// <summary>
        /// The leaf records (key, data) of a BTH.
        /// </summary>
        private static List<byte[][]> bthRecords(Heap p_objHeap, uint p_uiHid)
        {
            List<byte[][]> objRecords = new List<byte[][]>();
            byte[] bytHeader = heapItem(p_objHeap, p_uiHid);
            if (bytHeader == null || bytHeader[0] != 0xB5)
                return objRecords;
            bthLevel(p_objHeap, BitConverter.ToUInt32(bytHeader, 4), bytHeader[1], bytHeader[2], bytHeader[3], objRecords);
            return objRecords;
        }

        private static void bthLevel(Heap p_objHeap, uint p_uiHid, int p_iKey, int p_iData, int p_iLevel, List<byte[][]> p_objRecords)
        {
            byte[] bytRecords = heapItem(p_objHeap, p_uiHid);
            if (bytRecords == null)
                return;
            int iSize = p_iKey + (p_iLevel > 0 ? 4 : p_iData);
            for (int iPos = 0; iPos + iSize <= bytRecords.Length; iPos += iSize)
            {
                if (p_iLevel > 0)
                {
                    bthLevel(p_objHeap, BitConverter.ToUInt32(bytRecords, iPos + p_iKey), p_iKey, p_iData, p_iLevel - 1, p_objRecords);
                    continue;
                }
                byte[] bytKey = new byte[p_iKey], bytData = new byte[p_iData];
                Array.Copy(bytRecords, iPos, bytKey, 0, p_iKey);
                Array.Copy(bytRecords, iPos + p_iKey, bytData, 0, p_iData);
                p_objRecords.Add(new byte[][] { bytKey, bytData });
            }
        }

        /// <summary>
        /// The value of a property as the readers keep it: text for all types but binaries, which
        /// stay bytes. Null for types not kept (multi-valued, objects).
        /// </summary>
        private static object propValue(int p_iType, byte[] p_bytData)
        {
            if (p_bytData == null)
                return null;
            switch (p_iType)
            {
                case 0x0002: return BitConverter.ToInt16(p_bytData, 0).ToString();
                case 0x0003: return BitConverter.ToInt32(p_bytData, 0).ToString();
                case 0x0004: return BitConverter.ToSingle(p_bytData, 0).ToString(CultureInfo.CurrentCulture);
                case 0x0005: return BitConverter.ToDouble(p_bytData, 0).ToString(CultureInfo.CurrentCulture);
                case 0x000A: return BitConverter.ToInt32(p_bytData, 0).ToString();
                case 0x000B: return p_bytData[0] != 0 ? "1" : "0";
                case 0x0014: return BitConverter.ToInt64(p_bytData, 0).ToString();
                case 0x0040: return DateTime.FromFileTime(BitConverter.ToInt64(p_bytData, 0)).ToString();
                case 0x001E: return Encoding.Default.GetString(p_bytData).TrimEnd('\0');
                case 0x001F: return Encoding.Unicode.GetString(p_bytData).TrimEnd('\0');
                case 0x0048: return p_bytData.Length >= 16 ? new Guid(p_bytData).ToString() : null;
                case 0x0102: return p_bytData;
                default: return null;
            }
        }

        private static bool isFixed(int p_iType, out int p_iSize)
        {
            switch (p_iType)
            {
                case 0x0002: case 0x000B: p_iSize = p_iType == 0x000B ? 1 : 2; return true;
                case 0x0003: case 0x0004: case 0x000A: p_iSize = 4; return true;
                case 0x0005: case 0x0006: case 0x0007: case 0x0014: case 0x0040: p_iSize = 8; return true;
                default: p_iSize = 4; return false;
            }
        }

        /// <summary>
        /// The properties of a property context: id, type and value.
        /// </summary>
        private List<object[]> readProperties(long p_lBidData, long p_lBidSub)
        {
            List<object[]> objProps = new List<object[]>();
            Heap objHeap = readHeap(p_lBidData, p_lBidSub);
            if (objHeap == null || objHeap.ClientSig != 0xBC)
                return objProps;
            foreach (byte[][] bytRecord in bthRecords(objHeap, objHeap.UserRoot))
            {
                int iId = BitConverter.ToUInt16(bytRecord[0], 0), iType = BitConverter.ToUInt16(bytRecord[1], 0), iSize;
                byte[] bytValue = new byte[4];
                Array.Copy(bytRecord[1], 2, bytValue, 0, 4);
                if (!isFixed(iType, out iSize) || iSize > 4)
                    bytValue = hnidData(objHeap, BitConverter.ToUInt32(bytValue, 0));
                object objValue = propValue(iType, bytValue);
                if (objValue != null)
                    objProps.Add(new object[] { iId, iType, objValue });
            }
            return objProps;
        }

        /// <summary>
        /// The rows of a table context, each a list of (id, type, value) for the cells present.
        /// </summary>
        private List<List<object[]>> readTable(long p_lBidData, long p_lBidSub)
        {
            List<List<object[]>> objRows = new List<List<object[]>>();
            Heap objHeap = readHeap(p_lBidData, p_lBidSub);
            byte[] bytInfo = objHeap == null || objHeap.ClientSig != 0x7C ? null : heapItem(objHeap, objHeap.UserRoot);
            if (bytInfo == null || bytInfo[0] != 0x7C)
                return objRows;
            int iCols = bytInfo[1], iRowSize = BitConverter.ToUInt16(bytInfo, 8);
            uint uiRows = BitConverter.ToUInt32(bytInfo, 14);
            List<byte[]> objMatrix = new List<byte[]>();
            if ((uiRows & 0x1F) == 0)
            {
                byte[] bytRows = heapItem(objHeap, uiRows);
                if (bytRows != null)
                    objMatrix.Add(bytRows);
            }
            else
            {
                long[] lSubnode;
                if (objHeap.Subnodes.TryGetValue(uiRows, out lSubnode))
                    objMatrix = readBlocks(lSubnode[0], 0);
            }
            if (iRowSize == 0)
                return objRows;
            foreach (byte[] bytBlock in objMatrix)
            {
                for (int iRow = 0; (iRow + 1) * iRowSize <= bytBlock.Length; iRow++)
                {
                    List<object[]> objRow = new List<object[]>();
                    int iBase = iRow * iRowSize;
                    for (int iCol = 0; iCol < iCols; iCol++)
                    {
                        int iDesc = 22 + iCol * 8;
                        uint uiTag = BitConverter.ToUInt32(bytInfo, iDesc);
                        int iOffset = BitConverter.ToUInt16(bytInfo, iDesc + 4), iSize = bytInfo[iDesc + 6], iBit = bytInfo[iDesc + 7];
                        int iType = (int)(uiTag & 0xFFFF), iFixed;
                        int iBitmap = BitConverter.ToUInt16(bytInfo, 6);
                        if ((bytBlock[iBase + iBitmap + iBit / 8] & (0x80 >> (iBit % 8))) == 0)
                            continue;
                        byte[] bytCell = new byte[Math.Max(iSize, 8)];
                        Array.Copy(bytBlock, iBase + iOffset, bytCell, 0, iSize);
                        if (!isFixed(iType, out iFixed))
                            bytCell = hnidData(objHeap, BitConverter.ToUInt32(bytCell, 0));
                        object objValue = propValue(iType, bytCell);
                        if (objValue != null)
                            objRow.Add(new object[] { (int)(uiTag >> 16), iType, objValue });
                    }
                    objRows.Add(objRow);
                }
            }
            return objRows;
        }

        private static object cell(List<object[]> p_objRow, int p_iId)
        {
            foreach (object[] objCell in p_objRow)
            {
                if ((int)objCell[0] == p_iId)
                    return objCell[2];
            }
            return null;
        }

        /// <summary>
        /// Fills a table from rows or properties: columns named by hex id (or "id,type" for
        /// attachments), bytes for binaries and text for the rest.
        /// </summary>
        private static void addCells(DataRow p_drRow, List<object[]> p_objCells, bool p_bWithType)
        {
            foreach (object[] objCell in p_objCells)
            {
                string strColumn = p_bWithType ? ((int)objCell[0]).ToString("x4") + "," + ((int)objCell[1]).ToString("x4") : ((int)objCell[0]).ToString("x");
                if (!p_drRow.Table.Columns.Contains(strColumn))
                    p_drRow.Table.Columns.Add(strColumn, objCell[2] is byte[] ? typeof(byte[]) : typeof(string));
                if (p_drRow.Table.Columns[strColumn].DataType == objCell[2].GetType())
                    p_drRow[strColumn] = objCell[2];
            }
        }

        #endregion

        #region Name to id map, folders

        /// <summary>
        /// Reads the name-to-id map (entry stream 0x0003: property id or string offset, guid and
        /// kind, index; string stream 0x0004) into the id-to-name list.
        /// </summary>
        private void readNameToIDMapping()
        {
            BTreeDescLeafNode objNode;
            if (!m_uniqueDescDictList.TryGetValue(NID_NAME_TO_ID_MAP, out objNode))
                return;
            List<object[]> objProps = readProperties(objNode.DescID, objNode.ListID);
            byte[] bytEntries = null, bytStrings = new byte[0];
            foreach (object[] objProp in objProps)
            {
                if ((int)objProp[0] == 0x0003)
                    bytEntries = objProp[2] as byte[];
                else if ((int)objProp[0] == 0x0004 && objProp[2] is byte[])
                    bytStrings = (byte[])objProp[2];
            }
            for (int iPos = 0; bytEntries != null && iPos + 8 <= bytEntries.Length; iPos += 8)
            {
                NameToIDEntry objEntry = new NameToIDEntry();
                objEntry.iExtended = (int)BitConverter.ToUInt32(bytEntries, iPos);
                objEntry.iType = BitConverter.ToUInt16(bytEntries, iPos + 4);
                objEntry.iMap = BitConverter.ToUInt16(bytEntries, iPos + 6) + 0x8000;
                objEntry.iValue = objEntry.iExtended;
                if ((objEntry.iType & 1) == 1 && objEntry.iExtended + 4 <= bytStrings.Length)
                {
                    int iLen = BitConverter.ToInt32(bytStrings, objEntry.iExtended);
                    if (iLen > 0 && objEntry.iExtended + 4 + iLen <= bytStrings.Length)
                    {
                        objEntry.iValue = -1;
                        objEntry.data = Encoding.Unicode.GetString(bytStrings, objEntry.iExtended + 4, iLen);
                    }
                }
                m_IDToNameDictList[objEntry.iMap] = objEntry;
            }
        }

        /// <summary>
        /// Builds the folder table (Folder ID, Parent ID, Absolute Path, Is Deleted and the folder's
        /// properties), the Folder objects and their links, as the 32-bit scan does.
        /// </summary>
        private bool readFolders()
        {
            m_dTblFolders = new DataTable();
            foreach (string strColumn in new[] { "Folder ID", "Parent ID", "Absolute Path", "Is Deleted" })
                m_dTblFolders.Columns.Add(strColumn, typeof(string));
            Dictionary<long, string> objNames = new Dictionary<long, string>();
            foreach (BTreeDescLeafNode objNode in m_allFolderList)
            {
                if (m_StopFlag)
                    return false;
                DataRow drFolder = m_dTblFolders.NewRow();
                List<object[]> objProps = readProperties(objNode.DescID, objNode.ListID);
                objProps.RemoveAll(p => p[2] is byte[]);
                addCells(drFolder, objProps, false);
                drFolder["Folder ID"] = objNode.Id.ToString();
                drFolder["Parent ID"] = objNode.ParentID.ToString();
                objNames[objNode.Id] = objNode.Id == IPM_ROOT_ID ? ROOT_NAME : Convert.ToString(cell(objProps, 0x3001)).Replace(@"\", "_").Replace("/", "_");
                if (objNode.Id == IPM_ROOT_ID)
                {
                    m_bIPMRootFound = true;
                    if (m_dTblFolders.Columns.Contains("3001"))
                        drFolder["3001"] = ROOT_NAME;
                }
                m_dTblFolders.Rows.Add(drFolder);
            }
            foreach (DataRow drFolder in m_dTblFolders.Rows)
            {
                long lId = long.Parse((string)drFolder["Folder ID"]);
                drFolder["Absolute Path"] = folderPath(lId, objNames);
                drFolder["Is Deleted"] = lId == IPM_ROOT_ID || listedByParent(lId) ? "0" : "1";
            }
            m_FolderObj = new Folder[m_dTblFolders.Rows.Count];
            for (int i = 0; i < m_FolderObj.Length; i++)
            {
                m_FolderObj[i] = new Folder(m_dTblFolders.Rows[i], this);
                m_FolderObj[i].GetSubFoldersList(ref m_dTblFolders);
                m_FolderObj[i].MapEmailListFromDict();
            }
            for (int i = 0; i < m_FolderObj.Length; i++)
            {
                m_FolderObj[i].GetObjectLinks(ref m_FolderObj);
            }
            m_iTotalFolders = m_FolderObj.Length;
            return true;
        }

        private string folderPath(long p_lId, Dictionary<long, string> p_objNames)
        {
            string strPath = null;
            BTreeDescLeafNode objNode;
            for (int iDepth = 0; iDepth < 64 && m_uniqueDescDictList.TryGetValue(p_lId, out objNode) && p_objNames.ContainsKey(p_lId); iDepth++)
            {
                strPath = strPath == null ? p_objNames[p_lId] : p_objNames[p_lId] + @"\" + strPath;
                if (p_lId == IPM_ROOT_ID || objNode.ParentID == p_lId)
                    break;
                p_lId = objNode.ParentID;
            }
            return strPath;
        }

        /// <summary>
        /// Whether the hierarchy table of the folder's parent lists it (else it was deleted).
        /// </summary>
        private bool listedByParent(long p_lId)
        {
            BTreeDescLeafNode objNode, objTable;
            if (!m_uniqueDescDictList.TryGetValue(p_lId, out objNode) ||
                !m_uniqueDescDictList.TryGetValue((objNode.ParentID & ~0x1FL) | (int)NodeIDType.NID_TYPE_HIERARCHY_TABLE, out objTable))
                return false;
            foreach (List<object[]> objRow in readTable(objTable.DescID, objTable.ListID))
            {
                if (Convert.ToString(cell(objRow, 0x67F2)) == p_lId.ToString())
                    return true;
            }
            return false;
        }

        public override bool GetFolderObject(out Folder p_FolderObj, string p_strFolderID)
        {
            p_FolderObj = null;
            for (int i = 0; m_FolderObj != null && i < m_dTblFolders.Rows.Count; i++)
            {
                if ((string)m_dTblFolders.Rows[i]["Folder ID"] == p_strFolderID)
                {
                    p_FolderObj = m_FolderObj[i];
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Items

        /// <summary>
        /// Reads an item: its properties into the row (named as the 32-bit reader names them), its
        /// recipient table and its attachments (each attachment's properties as "id,type" columns).
        /// </summary>
        internal override bool recoverItem(BTreeDescLeafNode p_contactObj, ref DataRow p_dataRowObj, out DataTable p_allAttachments, out DataTable p_allRecipient, ref int p_iMailItemType)
        {
            p_allAttachments = null;
            p_allRecipient = null;
            try
            {
                List<object[]> objProps = readProperties(p_contactObj.DescID, p_contactObj.ListID);
                if (objProps.Count == 0)
                    return false;
                p_iMailItemType = itemType(Convert.ToString(cell(objProps, 0x001A)));
                if (!wanted(p_iMailItemType))
                    return false;
                addCells(p_dataRowObj, objProps, false);
                nameColumns(p_dataRowObj.Table);
                Dictionary<long, long[]> objSubnodes = readSubnodes(p_contactObj.ListID);
                long[] lTable;
                if (objSubnodes.TryGetValue(NID_RECIPIENT_TABLE, out lTable))
                {
                    p_allRecipient = new DataTable();
                    foreach (List<object[]> objRow in readTable(lTable[0], lTable[1]))
                    {
                        DataRow drRecipient = p_allRecipient.NewRow();
                        addCells(drRecipient, objRow, false);
                        p_allRecipient.Rows.Add(drRecipient);
                    }
                }
                if (objSubnodes.TryGetValue(NID_ATTACHMENT_TABLE, out lTable))
                {
                    p_allAttachments = new DataTable();
                    foreach (List<object[]> objRow in readTable(lTable[0], lTable[1]))
                    {
                        long[] lAttachment;
                        if (!objSubnodes.TryGetValue(Convert.ToInt64(cell(objRow, 0x67F2)), out lAttachment))
                            continue;
                        DataRow drAttachment = p_allAttachments.NewRow();
                        addCells(drAttachment, readProperties(lAttachment[0], lAttachment[1]), true);
                        p_allAttachments.Rows.Add(drAttachment);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("recoverItem : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Item type of a message class, as the 32-bit reader gives it.
        /// </summary>
        private static int itemType(string p_strClass)
        {
            switch (p_strClass)
            {
                case "IPM.Contact": return PSTItemType.CONTACT;
                case "IPM.Appointment": return PSTItemType.CALENDAR;
                case "IPM.Activity": return PSTItemType.JOURNAL;
                case "IPM.DistList": return PSTItemType.DISTLISTITEM;
                case "IPM.StickyNote": return PSTItemType.NOTE;
                case "IPM.Task": return PSTItemType.TASK;
                default: return PSTItemType.MAIL;
            }
        }

        /// <summary>
        /// Whether the scan object asks for items of this type (all when there is none).
        /// </summary>
        private bool wanted(int p_iItemType)
        {
            if (m_oScanObj == null)
                return true;
            switch (p_iItemType)
            {
                case PSTItemType.MAIL: return m_oScanObj.m_bMail;
                case PSTItemType.CALENDAR: return m_oScanObj.m_bCalendar;
                case PSTItemType.CONTACT: return m_oScanObj.m_bContact;
                case PSTItemType.JOURNAL: return m_oScanObj.m_bJournal;
                case PSTItemType.NOTE: return m_oScanObj.m_bNote;
                case PSTItemType.TASK: return m_oScanObj.m_bTask;
                default: return true;
            }
        }

        /// <summary>
        /// Renames the hex columns: named properties through the name-to-id map, then the
        /// property names; unknown ids get a numbered "recovered field" name.
        /// </summary>
        private void nameColumns(DataTable p_dTbl)
        {
            foreach (DataColumn dCol in p_dTbl.Columns)
            {
                int iId;
                if (!int.TryParse(dCol.ColumnName, NumberStyles.AllowHexSpecifier, null, out iId))
                    continue;
                string strName = string.Empty;
                NameToIDEntry objEntry;
                if (m_IDToNameDictList.TryGetValue(iId, out objEntry))
                {
                    if (objEntry.iValue != -1)
                        iId = objEntry.iValue;
                    else
                        strName = objEntry.data;
                }
                if (strName == string.Empty && !getItemNameFrmItemType(iId, ref strName))
                    strName = "##PrinoVex#Recovered#Field##" + (++m_iRecoveredFieldCount) + "-" + iId.ToString("x");
                if (!p_dTbl.Columns.Contains(strName))
                    dCol.ColumnName = strName;
            }
        }

        /// <summary>
        /// All block offsets are known from the block B-tree once the file is open.
        /// </summary>
        internal override bool getDataBlkOffsetsInAdvance(DataTable p_dTblIndexes, ArrayList p_arrRecordIDs)
        {
            return m_uniqueIndexDictList != null && m_uniqueIndexDictList.Count > 0;
        }

        #endregion
    }
}
