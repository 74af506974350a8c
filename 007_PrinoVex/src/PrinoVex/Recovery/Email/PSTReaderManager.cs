#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysReader2Helper;
using Sys = TORTEZA.SysMessagingItems;

#endregion

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Base of the PST/OST readers: file access, block decoding, the node tables the readers fill,
    /// and the IReader2 face the examiner drives (mailbox, folders and items as SysMessagingItems).
    /// </summary>
    [Serializable]
    public abstract class PSTReaderManager : IReader2
    {
        #region Constants and shared state

        public static ILog m_objLogFile = LogManager.GetLogger("PSTReader");
        /// <summary>
        /// Node id of the root folder (NID_ROOT_FOLDER).
        /// </summary>
        internal const int IPM_ROOT_ID = 0x122;
        internal const int MAX_FOLDER_ID = int.MaxValue;
        internal const string ROOT_NAME = "Root";
        /// <summary>
        /// A PST/OST file holds one mailbox.
        /// </summary>
        private const string MAILBOX_ID = "1";
        /// <summary>
        /// When set, embedded messages are not recovered in full.
        /// </summary>
        internal static bool IsPreview = false;
        internal const int NODE_PAGE_SIZE = 512;
        internal const string FIRST_ID = "FirstID";
        internal const string LAST_ID = "LastID";
        internal const string PAGE_OFFSET = "PageOffset";
        internal const string USED_REC_CNT = "UsedRecCnt";
        internal const string CONTENT_FLAG = "ContentFlag";
        internal static readonly object g_ObjLock = new object();

        /// <summary>
        /// The permutation tables of the published PST format (mpbbCrypt: R, S and I = R inverted).
        /// </summary>
        private static readonly byte[] s_mpbbCrypt = new byte[]
        {
            0x41, 0x36, 0x13, 0x62, 0xA8, 0x21, 0x6E, 0xBB, 0xF4, 0x16, 0xCC, 0x04, 0x7F, 0x64, 0xE8, 0x5D,
            0x1E, 0xF2, 0xCB, 0x2A, 0x74, 0xC5, 0x5E, 0x35, 0xD2, 0x95, 0x47, 0x9E, 0x96, 0x2D, 0x9A, 0x88,
            0x4C, 0x7D, 0x84, 0x3F, 0xDB, 0xAC, 0x31, 0xB6, 0x48, 0x5F, 0xF6, 0xC4, 0xD8, 0x39, 0x8B, 0xE7,
            0x23, 0x3B, 0x38, 0x8E, 0xC8, 0xC1, 0xDF, 0x25, 0xB1, 0x20, 0xA5, 0x46, 0x60, 0x4E, 0x9C, 0xFB,
            0xAA, 0xD3, 0x56, 0x51, 0x45, 0x7C, 0x55, 0x00, 0x07, 0xC9, 0x2B, 0x9D, 0x85, 0x9B, 0x09, 0xA0,
            0x8F, 0xAD, 0xB3, 0x0F, 0x63, 0xAB, 0x89, 0x4B, 0xD7, 0xA7, 0x15, 0x5A, 0x71, 0x66, 0x42, 0xBF,
            0x26, 0x4A, 0x6B, 0x98, 0xFA, 0xEA, 0x77, 0x53, 0xB2, 0x70, 0x05, 0x2C, 0xFD, 0x59, 0x3A, 0x86,
            0x7E, 0xCE, 0x06, 0xEB, 0x82, 0x78, 0x57, 0xC7, 0x8D, 0x43, 0xAF, 0xB4, 0x1C, 0xD4, 0x5B, 0xCD,
            0xE2, 0xE9, 0x27, 0x4F, 0xC3, 0x08, 0x72, 0x80, 0xCF, 0xB0, 0xEF, 0xF5, 0x28, 0x6D, 0xBE, 0x30,
            0x4D, 0x34, 0x92, 0xD5, 0x0E, 0x3C, 0x22, 0x32, 0xE5, 0xE4, 0xF9, 0x9F, 0xC2, 0xD1, 0x0A, 0x81,
            0x12, 0xE1, 0xEE, 0x91, 0x83, 0x76, 0xE3, 0x97, 0xE6, 0x61, 0x8A, 0x17, 0x79, 0xA4, 0xB7, 0xDC,
            0x90, 0x7A, 0x5C, 0x8C, 0x02, 0xA6, 0xCA, 0x69, 0xDE, 0x50, 0x1A, 0x11, 0x93, 0xB9, 0x52, 0x87,
            0x58, 0xFC, 0xED, 0x1D, 0x37, 0x49, 0x1B, 0x6A, 0xE0, 0x29, 0x33, 0x99, 0xBD, 0x6C, 0xD9, 0x94,
            0xF3, 0x40, 0x54, 0x6F, 0xF0, 0xC6, 0x73, 0xB8, 0xD6, 0x3E, 0x65, 0x18, 0x44, 0x1F, 0xDD, 0x67,
            0x10, 0xF1, 0x0C, 0x19, 0xEC, 0xAE, 0x03, 0xA1, 0x14, 0x7B, 0xA9, 0x0B, 0xFF, 0xF8, 0xA3, 0xC0,
            0xA2, 0x01, 0xF7, 0x2E, 0xBC, 0x24, 0x68, 0x75, 0x0D, 0xFE, 0xBA, 0x2F, 0xB5, 0xD0, 0xDA, 0x3D,
            0x14, 0x53, 0x0F, 0x56, 0xB3, 0xC8, 0x7A, 0x9C, 0xEB, 0x65, 0x48, 0x17, 0x16, 0x15, 0x9F, 0x02,
            0xCC, 0x54, 0x7C, 0x83, 0x00, 0x0D, 0x0C, 0x0B, 0xA2, 0x62, 0xA8, 0x76, 0xDB, 0xD9, 0xED, 0xC7,
            0xC5, 0xA4, 0xDC, 0xAC, 0x85, 0x74, 0xD6, 0xD0, 0xA7, 0x9B, 0xAE, 0x9A, 0x96, 0x71, 0x66, 0xC3,
            0x63, 0x99, 0xB8, 0xDD, 0x73, 0x92, 0x8E, 0x84, 0x7D, 0xA5, 0x5E, 0xD1, 0x5D, 0x93, 0xB1, 0x57,
            0x51, 0x50, 0x80, 0x89, 0x52, 0x94, 0x4F, 0x4E, 0x0A, 0x6B, 0xBC, 0x8D, 0x7F, 0x6E, 0x47, 0x46,
            0x41, 0x40, 0x44, 0x01, 0x11, 0xCB, 0x03, 0x3F, 0xF7, 0xF4, 0xE1, 0xA9, 0x8F, 0x3C, 0x3A, 0xF9,
            0xFB, 0xF0, 0x19, 0x30, 0x82, 0x09, 0x2E, 0xC9, 0x9D, 0xA0, 0x86, 0x49, 0xEE, 0x6F, 0x4D, 0x6D,
            0xC4, 0x2D, 0x81, 0x34, 0x25, 0x87, 0x1B, 0x88, 0xAA, 0xFC, 0x06, 0xA1, 0x12, 0x38, 0xFD, 0x4C,
            0x42, 0x72, 0x64, 0x13, 0x37, 0x24, 0x6A, 0x75, 0x77, 0x43, 0xFF, 0xE6, 0xB4, 0x4B, 0x36, 0x5C,
            0xE4, 0xD8, 0x35, 0x3D, 0x45, 0xB9, 0x2C, 0xEC, 0xB7, 0x31, 0x2B, 0x29, 0x07, 0x68, 0xA3, 0x0E,
            0x69, 0x7B, 0x18, 0x9E, 0x21, 0x39, 0xBE, 0x28, 0x1A, 0x5B, 0x78, 0xF5, 0x23, 0xCA, 0x2A, 0xB0,
            0xAF, 0x3E, 0xFE, 0x04, 0x8C, 0xE7, 0xE5, 0x98, 0x32, 0x95, 0xD3, 0xF6, 0x4A, 0xE8, 0xA6, 0xEA,
            0xE9, 0xF3, 0xD5, 0x2F, 0x70, 0x20, 0xF2, 0x1F, 0x05, 0x67, 0xAD, 0x55, 0x10, 0xCE, 0xCD, 0xE3,
            0x27, 0x3B, 0xDA, 0xBA, 0xD7, 0xC2, 0x26, 0xD4, 0x91, 0x1D, 0xD2, 0x1C, 0x22, 0x33, 0xF8, 0xFA,
            0xF1, 0x5A, 0xEF, 0xCF, 0x90, 0xB6, 0x8B, 0xB5, 0xBD, 0xC0, 0xBF, 0x08, 0x97, 0x1E, 0x6C, 0xE2,
            0x61, 0xE0, 0xC6, 0xC1, 0x59, 0xAB, 0xBB, 0x58, 0xDE, 0x5F, 0xDF, 0x60, 0x79, 0x7E, 0xB2, 0x8A,
            0x47, 0xF1, 0xB4, 0xE6, 0x0B, 0x6A, 0x72, 0x48, 0x85, 0x4E, 0x9E, 0xEB, 0xE2, 0xF8, 0x94, 0x53,
            0xE0, 0xBB, 0xA0, 0x02, 0xE8, 0x5A, 0x09, 0xAB, 0xDB, 0xE3, 0xBA, 0xC6, 0x7C, 0xC3, 0x10, 0xDD,
            0x39, 0x05, 0x96, 0x30, 0xF5, 0x37, 0x60, 0x82, 0x8C, 0xC9, 0x13, 0x4A, 0x6B, 0x1D, 0xF3, 0xFB,
            0x8F, 0x26, 0x97, 0xCA, 0x91, 0x17, 0x01, 0xC4, 0x32, 0x2D, 0x6E, 0x31, 0x95, 0xFF, 0xD9, 0x23,
            0xD1, 0x00, 0x5E, 0x79, 0xDC, 0x44, 0x3B, 0x1A, 0x28, 0xC5, 0x61, 0x57, 0x20, 0x90, 0x3D, 0x83,
            0xB9, 0x43, 0xBE, 0x67, 0xD2, 0x46, 0x42, 0x76, 0xC0, 0x6D, 0x5B, 0x7E, 0xB2, 0x0F, 0x16, 0x29,
            0x3C, 0xA9, 0x03, 0x54, 0x0D, 0xDA, 0x5D, 0xDF, 0xF6, 0xB7, 0xC7, 0x62, 0xCD, 0x8D, 0x06, 0xD3,
            0x69, 0x5C, 0x86, 0xD6, 0x14, 0xF7, 0xA5, 0x66, 0x75, 0xAC, 0xB1, 0xE9, 0x45, 0x21, 0x70, 0x0C,
            0x87, 0x9F, 0x74, 0xA4, 0x22, 0x4C, 0x6F, 0xBF, 0x1F, 0x56, 0xAA, 0x2E, 0xB3, 0x78, 0x33, 0x50,
            0xB0, 0xA3, 0x92, 0xBC, 0xCF, 0x19, 0x1C, 0xA7, 0x63, 0xCB, 0x1E, 0x4D, 0x3E, 0x4B, 0x1B, 0x9B,
            0x4F, 0xE7, 0xF0, 0xEE, 0xAD, 0x3A, 0xB5, 0x59, 0x04, 0xEA, 0x40, 0x55, 0x25, 0x51, 0xE5, 0x7A,
            0x89, 0x38, 0x68, 0x52, 0x7B, 0xFC, 0x27, 0xAE, 0xD7, 0xBD, 0xFA, 0x07, 0xF4, 0xCC, 0x8E, 0x5F,
            0xEF, 0x35, 0x9C, 0x84, 0x2B, 0x15, 0xD5, 0x77, 0x34, 0x49, 0xB6, 0x12, 0x0A, 0x7F, 0x71, 0x88,
            0xFD, 0x9D, 0x18, 0x41, 0x7D, 0x93, 0xD8, 0x58, 0x2C, 0xCE, 0xFE, 0x24, 0xAF, 0xDE, 0xB8, 0x36,
            0xC8, 0xA1, 0x80, 0xA6, 0x99, 0x98, 0xA8, 0x2F, 0x0E, 0x81, 0x65, 0x73, 0xE4, 0xC2, 0xA2, 0x8A,
            0xD4, 0xE1, 0x11, 0xD0, 0x08, 0x8B, 0x2A, 0xF2, 0xED, 0x9A, 0x64, 0x3F, 0xC1, 0x6C, 0xF9, 0xEC,
        };

        #endregion

        #region Reader state

        internal string m_StrFileName;
        internal long fileSize;
        internal string m_StrFileFormat;
        internal string m_strTempFolderPath;
        internal string m_strReaderID;
        internal Guid m_objInstanceGuid;
        internal bool m_IsReadersInstance;
        internal bool m_StopFlag;
        internal int m_iScanType;
        internal bool m_bThoroughScan;
        internal bool m_bRecoverDeletedItems;
        internal bool m_bIPMRootFound;
        internal string m_RecoveryError;
        internal scanObject m_oScanObj;
        internal Mode m_objMode;

        [NonSerialized]
        internal FileStream m_fileStream;
        [NonSerialized]
        internal BinaryReader m_BinaryReader;
        [NonSerialized]
        internal CMemoryMappedFile m_memMappedFile;
        internal long m_lngOffsetDiff;
        internal readonly object m_ObjLock = new object();

        internal DataTable m_dTblEmail;
        internal DataTable m_dTblFolders;
        internal DataTable m_dTblHierarchy;
        internal DataTable m_dTblIndexNodes;
        internal DataTable m_dTblDescNodes;
        internal DataTable m_dTblMailObj;
        internal ArrayList m_arrIndexMarkLst;
        internal ArrayList m_arrDescMarkLst;
        internal ArrayList m_allFolderList;
        internal ArrayList m_allMessageList;
        internal LeafNodeDictionary<long, BTreeIndexLeafNode> m_uniqueIndexDictList;
        internal LeafNodeDictionary<long, BTreeDescLeafNode> m_uniqueDescDictList;
        internal LeafNodeDictionary<long, ArrayList> m_uniqueFoldersDictList;
        internal LeafNodeDictionary<long, Folder> m_uniqueFoldersDictList_QuickScan;
        internal LeafNodeDictionary<long, GenericItem> m_genericItemsDictList;
        internal LeafNodeDictionary<long, GenericItem> m_genericConflictItemsDictList;
        internal LeafNodeDictionary<int, NameToIDEntry> m_IDToNameDictList;
        internal Folder[] m_FolderObj;
        internal BLKREF m_BrefNodeBTreeRootNode;
        internal BLKREF m_BrefBlockBTreeRootNode;

        internal int m_iPrevPercentage;
        internal int m_iObjectsRead;
        internal int m_iTotalPossibleObjects;
        internal int m_iTotalObjects;
        internal int m_iTotalFolders;
        internal int m_RecoveredFolderCount;
        internal int m_OrphanFolderCount;

        #endregion

        #region Abstract members

        public abstract event OnItemFound ItemFound;
        public abstract event OnExportProgress ExportProgress;
        public abstract bool Open(string strFileName, bool bThoroughScan, bool bRecoverDeletedItems);
        public abstract bool Close();
        public abstract bool GetFolderObject(out Folder p_FolderObj, string p_strFolderID);
        internal abstract bool recoverItem(BTreeDescLeafNode p_contactObj, ref DataRow p_dataRowObj, out DataTable p_allAttachments, out DataTable p_allRecipient, ref int p_iMailItemType);
        internal abstract bool getDataBlkOffsetsInAdvance(DataTable p_dTblIndexes, ArrayList p_arrRecordIDs);

        #endregion

        #region Format detection

        /// <summary>
        /// Reads the file header ("!BDN"; wVer 14/15 = ANSI, 23 and above = Unicode) and builds the matching reader.
        /// </summary>
        public static bool CheckFileFormat(string p_strPath, out PSTReaderManager p_objReader, bool p_bIsReadersInstance, string p_strDestFolderPath, string p_strkey)
        {
            p_objReader = null;
            try
            {
                byte[] bytHeader = new byte[12];
                using (FileStream objStream = new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (objStream.Read(bytHeader, 0, bytHeader.Length) < bytHeader.Length)
                    {
                        m_objLogFile.Error("CheckFileFormat : file too short " + p_strPath);
                        return false;
                    }
                }
                if (BitConverter.ToUInt32(bytHeader, 0) != 0x4E444221)
                {
                    m_objLogFile.Error("CheckFileFormat : not a PST/OST file " + p_strPath);
                    return false;
                }
                int iVersion = BitConverter.ToUInt16(bytHeader, 10);
                if (iVersion == 14 || iVersion == 15)
                {
                    p_objReader = new PSTReader32Bit(p_bIsReadersInstance, p_strDestFolderPath, p_strkey);
                }
                else if (iVersion >= 23)
                {
                    p_objReader = new PSTReader64Bit(p_bIsReadersInstance, p_strDestFolderPath, p_strkey);
                }
                else
                {
                    m_objLogFile.Error("CheckFileFormat : unknown file version " + iVersion);
                    return false;
                }
                p_objReader.fileSize = new FileInfo(p_strPath).Length;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                return false;
            }
        }

        #endregion

        #region File access

        internal void openFile(string p_strFileName)
        {
            closeFile();
            m_fileStream = new FileStream(p_strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            m_BinaryReader = new BinaryReader(m_fileStream);
            m_memMappedFile = new CMemoryMappedFile(p_strFileName, string.Empty);
            fileSize = m_fileStream.Length;
        }

        internal void closeFile()
        {
            if (m_BinaryReader != null)
                m_BinaryReader.Close();
            if (m_memMappedFile != null)
                m_memMappedFile.Dispose();
            m_BinaryReader = null;
            m_fileStream = null;
            m_memMappedFile = null;
        }

        /// <summary>
        /// Reads p_lSize bytes at p_lOffset (fewer at the end of the file).
        /// </summary>
        internal bool getBuffer(long p_lOffset, long p_lSize, out byte[] p_bytBuffer)
        {
            p_bytBuffer = null;
            try
            {
                lock (m_ObjLock)
                {
                    if (m_fileStream == null)
                        openFile(m_StrFileName);
                    long lCount = Math.Max(0, Math.Min(p_lSize, fileSize - p_lOffset));
                    m_fileStream.Position = p_lOffset;
                    p_bytBuffer = m_BinaryReader.ReadBytes((int)lCount);
                }
                return p_bytBuffer.Length == p_lSize;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("getBuffer : " + ex.Message);
                p_bytBuffer = new byte[0];
                return false;
            }
        }

        /// <summary>
        /// A page of p_lSize bytes that ends at p_lPos, as a stream positioned at its end.
        /// </summary>
        internal bool getStreamOnBufBoundary(long p_lPos, long p_lSize, out MemoryStream p_objStream, out BinaryReader p_objReader, out byte[] p_bytBuffer)
        {
            p_objStream = null;
            p_objReader = null;
            if (!getBuffer(p_lPos - p_lSize, NODE_PAGE_SIZE, out p_bytBuffer) || p_bytBuffer.Length < p_lSize)
                return false;
            p_objStream = new MemoryStream(p_bytBuffer);
            p_objReader = new BinaryReader(p_objStream);
            p_objStream.Position = p_lSize;
            return true;
        }

        /// <summary>
        /// Size a block of p_lSize data bytes takes in the file: data and trailer rounded up to 64.
        /// </summary>
        internal long calAllocatedBlockSize(long p_lSize, long p_lTrailerSize)
        {
            return (p_lSize + p_lTrailerSize + 63) / 64 * 64;
        }

        internal long calAllocatedBlockSize(BTreeIndexLeafNode p_objNode, long p_lTrailerSize)
        {
            return calAllocatedBlockSize((long)p_objNode.Size, p_lTrailerSize);
        }

        #endregion

        #region Block decoding

        /// <summary>
        /// Tells from the first bytes of a block how it is stored: 3 XBLOCK, 4 XXBLOCK, 0/1/2 a heap
        /// (BC) block none/compressible/strong, 8/9/10 a table (7C) block, 7 plain data.
        /// </summary>
        internal bool getEncryptionType_Buffer(ref byte[] p_bytBlock, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj)
        {
            if (p_bytBlock == null || p_bytBlock.Length < 4)
                return false;
            int iSig = BitConverter.ToUInt16(p_bytBlock, 0);
            int iType = BitConverter.ToUInt16(p_bytBlock, 2);
            if (iSig == 0x0201)
                p_iEncryption = 4;
            else if (iSig == 0x0101)
                p_iEncryption = 3;
            else if (iType == 0xbcec)
                p_iEncryption = 0;
            else if (iType == 0x93ff)
                p_iEncryption = 1;
            else if (iType == 0x7cec)
                p_iEncryption = 8;
            else if (iType == 0x1cff)
                p_iEncryption = 9;
            else
            {
                byte[] bytHead = new byte[4];
                Array.Copy(p_bytBlock, bytHead, 4);
                StrongBlkDecryption(p_IndexNodeObj.Id, bytHead, 0, bytHead, 0, 4);
                if (bytHead[2] == 0xEC && bytHead[3] == 0xBC)
                    p_iEncryption = 2;
                else if (bytHead[2] == 0xEC && bytHead[3] == 0x7C)
                    p_iEncryption = 10;
                else
                    p_iEncryption = 7;
            }
            return true;
        }

        /// <summary>
        /// Compressible encryption (NDB_CRYPT_PERMUTE): each byte is mapped back through mpbbI.
        /// </summary>
        internal bool DecryptCompressibleBlk(ref byte[] p_bytBlock, int p_iSize)
        {
            if (p_bytBlock == null)
                return false;
            CompressibleBlkDecryption(p_bytBlock, 0, p_bytBlock, 0, Math.Min(p_iSize, p_bytBlock.Length));
            return true;
        }

        internal void CompressibleBlkDecryption(byte[] p_bytSource, int p_iSourceOffset, byte[] p_bytTarget, int p_iTargetOffset, int p_iLength)
        {
            for (int i = 0; i < p_iLength; i++)
            {
                p_bytTarget[p_iTargetOffset + i] = s_mpbbCrypt[512 + p_bytSource[p_iSourceOffset + i]];
            }
        }

        /// <summary>
        /// Cyclic (strong) encryption (NDB_CRYPT_CYCLIC), keyed by the block id.
        /// </summary>
        internal bool DecryptStrongBlk(long p_lBlockId, int p_iSize, ref byte[] p_bytBlock)
        {
            if (p_bytBlock == null)
                return false;
            StrongBlkDecryption(p_lBlockId, p_bytBlock, 0, p_bytBlock, 0, Math.Min(p_iSize, p_bytBlock.Length));
            return true;
        }

        internal void StrongBlkDecryption(long p_lBlockId, byte[] p_bytSource, int p_iSourceOffset, byte[] p_bytTarget, int p_iTargetOffset, int p_iLength)
        {
            uint uiKey = (uint)p_lBlockId;
            ushort w = (ushort)((uiKey ^ (uiKey >> 16)) & 0xFFFF);
            for (int i = 0; i < p_iLength; i++)
            {
                byte b = p_bytSource[p_iSourceOffset + i];
                b = (byte)(b + (byte)w);
                b = s_mpbbCrypt[b];
                b = (byte)(b + (byte)(w >> 8));
                b = s_mpbbCrypt[256 + b];
                b = (byte)(b - (byte)(w >> 8));
                b = s_mpbbCrypt[512 + b];
                b = (byte)(b - (byte)w);
                p_bytTarget[p_iTargetOffset + i] = b;
                w++;
            }
        }

        #endregion

        #region Tables and node lists

        /// <summary>
        /// Creates the node tables the marker search fills and resets the progress counters.
        /// </summary>
        internal void InitVars()
        {
            m_dTblIndexNodes = createNodeTable();
            m_dTblDescNodes = createNodeTable();
            m_uniqueFoldersDictList = new LeafNodeDictionary<long, ArrayList>();
            m_uniqueFoldersDictList_QuickScan = new LeafNodeDictionary<long, Folder>();
            m_iPrevPercentage = 0;
            m_iObjectsRead = 0;
            m_iTotalPossibleObjects = 1;
        }

        private static DataTable createNodeTable()
        {
            DataTable dTbl = new DataTable();
            dTbl.Columns.Add(FIRST_ID, typeof(long));
            dTbl.Columns.Add(LAST_ID, typeof(long));
            dTbl.Columns.Add(PAGE_OFFSET, typeof(long));
            dTbl.Columns.Add(USED_REC_CNT, typeof(int));
            dTbl.Columns.Add(CONTENT_FLAG, typeof(int));
            return dTbl;
        }

        /// <summary>
        /// Drops the lists that are only needed while the file is scanned.
        /// </summary>
        internal void ClearVars()
        {
            m_arrIndexMarkLst = new ArrayList();
            m_arrDescMarkLst = new ArrayList();
        }

        internal void SortIndexTable(ref DataTable p_dTbl, string p_strColumn)
        {
            if (p_dTbl == null || p_dTbl.Rows.Count == 0)
                return;
            DataView dView = p_dTbl.DefaultView;
            dView.Sort = p_strColumn + " ASC";
            p_dTbl = dView.ToTable();
        }

        /// <summary>
        /// The index pages whose id range holds p_lRecordId.
        /// </summary>
        internal DataRow[] getIndexPages(long p_lRecordId)
        {
            lock (g_ObjLock)
            {
                return m_dTblIndexNodes.Select(FIRST_ID + " <= " + p_lRecordId + " AND " + LAST_ID + " >= " + p_lRecordId);
            }
        }

        /// <summary>
        /// Keeps one node per id: the one found last; the earlier copies become its ChildNodes so
        /// that a reader can fall back on them. Entries that are ids are looked up in the desc list.
        /// </summary>
        internal void GetLatestObjects(ref ArrayList p_arrNodes, ref LeafNodeDictionary<long, BTreeDescLeafNode> p_dictNodes)
        {
            if (p_dictNodes == null)
                p_dictNodes = new LeafNodeDictionary<long, BTreeDescLeafNode>();
            if (p_arrNodes == null)
                return;
            foreach (object objEntry in p_arrNodes)
            {
                BTreeDescLeafNode objNode = objEntry as BTreeDescLeafNode;
                if (objNode == null && objEntry is long && m_uniqueDescDictList != null)
                    m_uniqueDescDictList.TryGetValue((long)objEntry, out objNode);
                if (objNode == null)
                    continue;
                BTreeDescLeafNode objOld;
                if (p_dictNodes.TryGetValue(objNode.Id, out objOld))
                {
                    if (objNode.ChildNodes == null)
                        objNode.ChildNodes = new ArrayList();
                    if (objOld.ChildNodes != null)
                        objNode.ChildNodes.AddRange(objOld.ChildNodes);
                    objOld.ChildNodes = null;
                    objNode.ChildNodes.Add(objOld);
                    p_dictNodes[objNode.Id] = objNode;
                }
                else
                {
                    p_dictNodes.Add(objNode.Id, objNode);
                }
            }
        }

        /// <summary>
        /// Rebuilds the absolute path of a folder from its parents, up to the root.
        /// </summary>
        internal bool getPathUsingParent(Folder p_objFolder, out string p_strPath)
        {
            p_strPath = null;
            string strPath = p_objFolder.Name;
            Folder objParent;
            Folder objCurrent = p_objFolder;
            int iDepth = 0;
            while (objCurrent.GetParentFolder(out objParent) && iDepth++ < 256)
            {
                strPath = (objParent.FolderID == IPM_ROOT_ID ? ROOT_NAME : objParent.Name) + @"\" + strPath;
                if (objParent.FolderID == IPM_ROOT_ID)
                {
                    p_strPath = strPath;
                    return true;
                }
                objCurrent = objParent;
            }
            return false;
        }

        internal void addRowToTable(ref MessageItem p_objItem, int p_iEncryption, DataTable p_dTbl)
        {
            if (m_dTblEmail == null)
                m_dTblEmail = new DataTable();
            DataRow drRow = m_dTblEmail.NewRow();
            ReadDataRowFromMessageItem(ref p_objItem, ref drRow);
            m_dTblEmail.Rows.Add(drRow);
        }

        /// <summary>
        /// Fills a row from an item; readers that gather MessageItems (the 32-bit one) provide it,
        /// the 64-bit reader fills its rows straight from the property contexts.
        /// </summary>
        internal virtual void ReadDataRowFromMessageItem(ref MessageItem f_contItemObj, ref DataRow f_DataRowObj)
        {
        }

        internal void reorderEmailTblColumn(DataTable p_dTbl)
        {
            reorderColumns(m_dTblEmail, "Folder ID", "Email Subject");
        }

        internal void reorderContactTblColumn(DataTable p_dTbl)
        {
            reorderColumns(m_dTblEmail, "Folder ID", "Display Name");
        }

        private static void reorderColumns(DataTable p_dTbl, params string[] p_strFirst)
        {
            if (p_dTbl == null)
                return;
            int iPos = 0;
            foreach (string strColumn in p_strFirst)
            {
                if (p_dTbl.Columns.Contains(strColumn))
                    p_dTbl.Columns[strColumn].SetOrdinal(iPos++);
            }
        }

        internal static string TrimString(string p_strToTrim)
        {
            return p_strToTrim == null ? null : p_strToTrim.TrimStart().TrimEnd('\0', ' ');
        }

        #endregion

        #region Item mapping

        /// <summary>
        /// Maps a recovered row to the item object of its type: a SysMessagingItems item for the
        /// examiner, else the reader's own item.
        /// </summary>
        internal object MapObjectByItemType(BTreeDescLeafNode p_objNode, DataTable p_dTblAttachments, DataTable p_dTblRecipients, DataRow p_drRow, int p_iItemType, ref object p_objItem)
        {
            p_objItem = null;
            if (m_IsReadersInstance)
            {
                SysItemMapperParams objParams = new SysItemMapperParams(p_drRow, p_dTblAttachments, p_dTblRecipients);
                switch (p_iItemType)
                {
                    case PSTItemType.MAIL: new SysMessagingMailMapper(objParams); p_objItem = objParams.m_objMail; break;
                    case PSTItemType.CONTACT: new SysMessagingContactMapper(objParams); p_objItem = objParams.m_objContact; break;
                    case PSTItemType.CALENDAR: new SysAppointmentMapper(objParams); p_objItem = objParams.m_objCalendar; break;
                    case PSTItemType.NOTE: new SysMessagingNoteMapper(objParams); p_objItem = objParams.m_objNote; break;
                    case PSTItemType.TASK: new SysMessagingTaskMapper(objParams); p_objItem = objParams.m_objTask; break;
                    case PSTItemType.JOURNAL: new SysMessagingJournalMapper(objParams); p_objItem = objParams.m_objJournal; break;
                }
                return p_objItem;
            }
            switch (p_iItemType)
            {
                case PSTItemType.MAIL: p_objItem = new EmailItem(p_objNode.Id, p_drRow, p_dTblAttachments, p_dTblRecipients); break;
                case PSTItemType.CONTACT: p_objItem = new ContactItem(p_objNode.Id, p_drRow, p_dTblAttachments); break;
                case PSTItemType.CALENDAR: p_objItem = new AppointmentItem(p_objNode.Id, p_drRow, p_dTblAttachments, p_dTblRecipients); break;
                case PSTItemType.NOTE: p_objItem = new NoteItem(p_objNode.Id, p_drRow, p_dTblAttachments); break;
                case PSTItemType.TASK: p_objItem = new TaskItem(p_objNode.Id, p_drRow, p_dTblAttachments); break;
                case PSTItemType.JOURNAL: p_objItem = new JournalItem(p_objNode.Id, p_drRow, p_dTblAttachments); break;
                case PSTItemType.DISTLISTITEM: p_objItem = new DistListItem(p_objNode.Id, p_drRow, p_dTblAttachments); break;
            }
            return p_objItem;
        }

        /// <summary>
        /// Column name of a property id (or of the numeric name a named property maps to).
        /// </summary>
        internal static bool getItemNameFrmItemType(int p_iItemType, ref string p_strItemName)
        {
            return s_dictPropertyNames.TryGetValue(p_iItemType, out p_strItemName);
        }

        private static readonly Dictionary<int, string> s_dictPropertyNames = new Dictionary<int, string>
        {
            { 0x0017, "Importance Level" }, { 0x001A, "IPM Class" }, { 0x0026, "Priority" }, { 0x0036, "Sensitivity" },
            { 0x0037, "Email Subject" }, { 0x0039, "Submit date" }, { 0x0041, "Sender Structure" }, { 0x0042, "Sender Structure Name" },
            { 0x0064, "Sender Access Method" }, { 0x0065, "Sender Address" }, { 0x0070, "Conversation Topic" }, { 0x0071, "Conversation Index" },
            { 0x007D, "Transport Message Headers" }, { 0x0C19, "Second Sender Structure" }, { 0x0C1A, "Second Sender Structure Name" },
            { 0x0C1E, "Second Sender Access Method" }, { 0x0C1F, "Second Sender Address" }, { 0x0E02, "BCC Addresses" }, { 0x0E03, "CC Addresses" },
            { 0x0E04, "Sent To Address" }, { 0x0E06, "Message Delivery Time" }, { 0x0E07, "Flags" }, { 0x0E08, "Message Size" },
            { 0x1000, "Plain Text Email Body" }, { 0x1009, "RTF Compressed Body" }, { 0x1013, "HTML Email Body" }, { 0x1035, "Internet Message ID" },
            { 0x3001, "Folder Name" }, { 0x3004, "Comment" }, { 0x3007, "Creation Date" }, { 0x3008, "Modification Date" },
            { 0x3602, "No Of Emails In Folder" }, { 0x3603, "No Of Unread Emails In Folder" }, { 0x360A, "Has Subfolders" },
            { 0x3613, "Folder Content Description" }, { 0x3A06, "Given Name" }, { 0x3A08, "Business Telephone" }, { 0x3A09, "Home Telephone" },
            { 0x3A11, "Surname" }, { 0x3A16, "Company Name" }, { 0x3A17, "Job Title" }, { 0x3A1C, "Mobile Telephone" },
            { 0x3A44, "Middle Name" }, { 0x3FDE, "Internet Code Page" },
            { 0x8005, "File Under" }, { 0x8080, "Email1 Display Name" }, { 0x8083, "Email1 Address" }, { 0x8093, "Email2 Address" },
            { 0x80A3, "Email3 Address" }, { 0x8205, "Appointment Shows As" }, { 0x8208, "Appointment Location" },
            { 0x820D, "Appointment Start" }, { 0x820E, "Appointment End" }, { 0x8213, "Appointment Duration" },
            { 0x8215, "All Day Appointment" }, { 0x8223, "Appointment Is Recurring" }, { 0x8101, "Task Status" },
            { 0x8102, "Task Percent Complete" }, { 0x8104, "Task Start Date" }, { 0x8105, "Task Due Date" },
            { 0x8700, "Journal Type" }, { 0x8706, "Journal Start" }, { 0x8708, "Journal End" }, { 0x8B00, "Note Color" }
        };

        #endregion

        #region Progress and events

        internal void updateReaderPercentage(int p_iPercentage)
        {
            if (m_IsReadersInstance && eGetPercentage != null)
                eGetPercentage(p_iPercentage);
        }

        private string mailboxName()
        {
            return Path.GetFileName(m_StrFileName);
        }

        private Sys.MailboxID mailboxID()
        {
            return new Sys.MailboxID(m_strReaderID, MAILBOX_ID);
        }

        internal void RaiseMailBoxFoundEvent()
        {
            if (eGetMailbox != null)
                eGetMailbox(new Sys.Mailbox(mailboxID(), mailboxName()));
        }

        private static Sys.FolderType folderType(Folder p_objFolder)
        {
            string strClass = p_objFolder.DefaultFolderType ?? string.Empty;
            if (strClass.StartsWith("IPF.Contact"))
                return Sys.FolderType.Contacts;
            if (strClass.StartsWith("IPF.Appointment"))
                return Sys.FolderType.Calendar;
            if (strClass.StartsWith("IPF.Task"))
                return Sys.FolderType.Task;
            if (strClass.StartsWith("IPF.StickyNote"))
                return Sys.FolderType.Note;
            if (strClass.StartsWith("IPF.Journal"))
                return Sys.FolderType.Journal;
            return Sys.FolderType.Mail;
        }

        private Sys.FolderID folderID(Folder p_objFolder)
        {
            return new Sys.FolderID(m_strReaderID, MAILBOX_ID, p_objFolder.FolderID.ToString(), folderType(p_objFolder));
        }

        /// <summary>
        /// Raises a folder event for every folder found; deleted (hidden) folders only when
        /// p_bWithHidden is set. With p_bWithItems the items of each folder follow.
        /// </summary>
        internal void raiseAllFolderEvents(bool p_bWithHidden, bool p_bWithItems)
        {
            if (m_FolderObj == null)
                return;
            foreach (Folder objFolder in m_FolderObj)
            {
                if (m_StopFlag)
                    return;
                if (objFolder == null || (objFolder.IsDeleted && !p_bWithHidden))
                    continue;
                Folder objParent;
                string strParent = objFolder.GetParentFolder(out objParent) ? objParent.FolderID.ToString() : MAILBOX_ID;
                Sys.Folder objSysFolder = new Sys.Folder(folderID(objFolder), mailboxName(), strParent,
                    objFolder.FolderID == IPM_ROOT_ID ? ROOT_NAME : objFolder.Name);
                objSysFolder.m_folderPath = objFolder.AbsolutePath;
                objSysFolder.m_FolderType = folderType(objFolder);
                if (eGetFolder != null)
                    eGetFolder(objSysFolder);
                if (p_bWithItems)
                    raiseFolderItems(objFolder, null);
            }
        }

        /// <summary>
        /// Recovers each item of a folder and raises it; returns the number raised.
        /// </summary>
        private uint raiseFolderItems(Folder p_objFolder, GetParams p_objGetParams)
        {
            uint uiCount = 0;
            Sys.FolderID objFolderId = folderID(p_objFolder);
            for (int i = 0; i < p_objFolder.TotalRecoverableEmails && !m_StopFlag; i++)
            {
                object objItem = getItem(p_objFolder, i);
                if (objItem == null)
                    continue;
                if (p_objGetParams != null && objItem is Sys.Mail)
                {
                    bool bPass = true;
                    new SysReader2CommanMethods().applyFilter(ref bPass, p_objGetParams, objItem, MailItemType.EMAIL);
                    if (!bPass)
                        continue;
                }
                uiCount++;
                raiseItem(objItem);
            }
            if (eFolderItemsCompletion != null)
            {
                ClsFolderCompletion objCompletion = new ClsFolderCompletion();
                objCompletion.m_objFolderID = objFolderId;
                objCompletion.m_uiFolderItemsCnt = uiCount;
                eFolderItemsCompletion(objCompletion);
            }
            return uiCount;
        }

        private void raiseItem(object p_objItem)
        {
            if (p_objItem is Sys.Mail)
            {
                if (eGetMail != null) eGetMail(p_objItem);
            }
            else if (p_objItem is Sys.ContactItem)
            {
                if (eventContactFound != null) eventContactFound((Sys.ContactItem)p_objItem);
            }
            else if (p_objItem is Sys.AppointmentItem)
            {
                if (eventCalendarFound != null) eventCalendarFound((Sys.AppointmentItem)p_objItem);
            }
            else if (p_objItem is Sys.TaskItem)
            {
                if (eventTaskFound != null) eventTaskFound((Sys.TaskItem)p_objItem);
            }
            else if (p_objItem is Sys.NoteItem)
            {
                if (eventNoteFound != null) eventNoteFound((Sys.NoteItem)p_objItem);
            }
            else if (p_objItem is Sys.JournalItem)
            {
                if (eventJournalFound != null) eventJournalFound((Sys.JournalItem)p_objItem);
            }
        }

        /// <summary>
        /// Item p_iIndex of a folder as a SysMessagingItems item, with its ids set.
        /// </summary>
        private object getItem(Folder p_objFolder, int p_iIndex)
        {
            object objItem;
            int iItemType = 0;
            if (!p_objFolder.GetItem(p_iIndex, out objItem, ref iItemType))
                return null;
            Sys.FolderID objFolderId = folderID(p_objFolder);
            string strItemId = p_iIndex.ToString();
            Sys.GenericMessageItem objGeneric = objItem as Sys.GenericMessageItem;
            if (objGeneric == null)
                return null;
            objGeneric.FolderPath = p_objFolder.AbsolutePath;
            if (objItem is Sys.Mail)
            {
                Sys.Mail objMail = (Sys.Mail)objItem;
                objMail.m_objMailID = new Sys.MailID(m_strReaderID, MAILBOX_ID, objFolderId.m_strFolderID, strItemId);
                objMail.m_strFolderPath = p_objFolder.AbsolutePath;
                // The examiner's tree mode keeps each mail as an .eml file in the destination folder.
                if (m_objMode == Mode.ObjectAndEmlFile && !string.IsNullOrEmpty(m_strTempFolderPath))
                {
                    new TORTEZA.MessagingHelper.MailManipulator().convertEmailItemToEml(ref objMail,
                        Path.Combine(m_strTempFolderPath, m_strReaderID + "_" + objFolderId.m_strFolderID + "_" + strItemId + ".eml"), m_strTempFolderPath);
                }
            }
            else if (objItem is Sys.ContactItem)
                ((Sys.ContactItem)objItem).Contact_ID = new Sys.ContactID(m_strReaderID, MAILBOX_ID, objFolderId.m_strFolderID, strItemId);
            else if (objItem is Sys.JournalItem)
                ((Sys.JournalItem)objItem).Journal_ID = new Sys.JournalID(m_strReaderID, MAILBOX_ID, objFolderId.m_strFolderID, strItemId);
            int iAttachment = 0;
            if (objGeneric.Attachments != null)
            {
                foreach (object objAttachment in objGeneric.Attachments)
                {
                    Sys.Attachment objAttach = objAttachment as Sys.Attachment;
                    if (objAttach != null)
                        objAttach.Attachment_ID = new Sys.AttachmentID(m_strReaderID, MAILBOX_ID, objFolderId.m_strFolderID, strItemId,
                            (iAttachment++).ToString(), objGeneric.m_objIPMClassType);
                }
            }
            return objItem;
        }

        private object getItem(string p_strFolderId, string p_strItemId)
        {
            Folder objFolder;
            int iIndex;
            if (p_strFolderId == null || !int.TryParse(p_strItemId, out iIndex) || !GetFolderObject(out objFolder, p_strFolderId))
                return null;
            return getItem(objFolder, iIndex);
        }

        #endregion

        #region IReader2

        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event AttachmentFound eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;

        public string m_strSrcFilePath
        {
            get { return m_StrFileName; }
            set { m_StrFileName = value; }
        }

        public string m_strDestFolderPath
        {
            get { return m_strTempFolderPath; }
            set { m_strTempFolderPath = value; }
        }

        public Guid m_ReaderGuid
        {
            get { return m_objInstanceGuid; }
            set { m_objInstanceGuid = value; m_strReaderID = Convert.ToString(value); }
        }

        /// <summary>
        /// Opens and scans the file; raises the mailbox, every folder and the items the scan
        /// parameters ask for. False when the file cannot be read or holds no folder.
        /// </summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            m_StopFlag = false;
            m_oScanObj = null;
            if (p_objScanParams != null)
            {
                m_objMode = p_objScanParams.m_objMode;
                if (p_objScanParams.m_ObjScanObjectList != null)
                    new SysReader2CommanMethods().GetScanObject(p_objScanParams.m_ObjScanObjectList, ref m_oScanObj);
            }
            string strFileName = m_StrFileName;
            Close();
            if (!Open(strFileName, false, false))
                return false;
            // A file in which not even the root folder is found (cut short, overwritten) holds nothing to show.
            if (m_FolderObj == null || m_FolderObj.Length == 0)
            {
                m_objLogFile.Error("Scan : no folder found in " + strFileName);
                return false;
            }
            return true;
        }

        public uint GetAllMailBoxes()
        {
            RaiseMailBoxFoundEvent();
            return 1;
        }

        public uint GetAllFolders(Sys.MailboxID p_objMailBoxId)
        {
            if (m_FolderObj == null)
                return 0;
            raiseAllFolderEvents(m_iScanType != 1, false);
            return (uint)m_FolderObj.Length;
        }

        public uint GetFolderItems(Sys.FolderID p_objFolderId)
        {
            return GetFolderItems(null, p_objFolderId);
        }

        public uint GetFolderItems(GetParams p_objGetParams, Sys.FolderID p_objFolderId)
        {
            Folder objFolder;
            if (p_objFolderId == null || !GetFolderObject(out objFolder, p_objFolderId.m_strFolderID))
                return 0;
            m_StopFlag = false;
            return raiseFolderItems(objFolder, p_objGetParams);
        }

        public uint GetMailList(Sys.MailID[] p_objMailIds)
        {
            return GetMailList(null, p_objMailIds);
        }

        public uint GetMailList(GetParams p_objGetParams, Sys.MailID[] p_objMailIds)
        {
            return raiseItems(p_objMailIds);
        }

        private uint raiseItems(Sys.GenericItemID[] p_objIds)
        {
            uint uiCount = 0;
            if (p_objIds == null)
                return 0;
            foreach (Sys.GenericItemID objId in p_objIds)
            {
                object objItem = itemOf(objId);
                if (objItem != null)
                {
                    raiseItem(objItem);
                    uiCount++;
                }
            }
            return uiCount;
        }

        private object itemOf(Sys.GenericItemID p_objId)
        {
            if (p_objId == null || p_objId.m_objFolderID == null)
                return null;
            string[] strParts = p_objId.GetUniqueID().Split('_');
            return getItem(p_objId.m_objFolderID.m_strFolderID, strParts[strParts.Length - 1]);
        }

        public uint GetAttachmentsFromAttachmentIds(Sys.AttachmentID[] p_objAttachmentIds)
        {
            uint uiCount = 0;
            if (p_objAttachmentIds == null)
                return 0;
            foreach (Sys.AttachmentID objId in p_objAttachmentIds)
            {
                Sys.Attachment objAttachment = GetAttachment(objId);
                if (objAttachment != null)
                {
                    uiCount++;
                    if (eGetAttachment != null)
                        eGetAttachment(objAttachment);
                }
            }
            return uiCount;
        }

        public Sys.Mail GetMail(Sys.MailID p_objMailId)
        {
            return itemOf(p_objMailId) as Sys.Mail;
        }

        public Sys.Mail GetMail(GetParams p_objGetParams, Sys.MailID p_objMailId)
        {
            return GetMail(p_objMailId);
        }

        public Sys.Attachment GetAttachment(Sys.AttachmentID p_objAttachmentId)
        {
            if (p_objAttachmentId == null)
                return null;
            Sys.GenericMessageItem objItem = itemOf(p_objAttachmentId.m_objItemID) as Sys.GenericMessageItem;
            int iIndex;
            if (objItem == null || objItem.Attachments == null || !int.TryParse(p_objAttachmentId.m_strAttachmentID, out iIndex) || iIndex >= objItem.Attachments.Count)
                return null;
            return objItem.Attachments[iIndex] as Sys.Attachment;
        }

        public uint GetContactList(GetParams p_objGetParams, Sys.ContactID[] p_objContactIDs) { return raiseItems(p_objContactIDs); }
        public uint GetCalendarList(GetParams p_objGetParams, Sys.AppointmentID[] p_objCalendarIDs) { return raiseItems(p_objCalendarIDs); }
        public uint GetNoteList(GetParams p_objGetParams, Sys.NoteID[] p_objNoteIDs) { return raiseItems(p_objNoteIDs); }
        public uint GetTaskList(GetParams p_objGetParams, Sys.TaskID[] p_objTaskIDs) { return raiseItems(p_objTaskIDs); }
        public uint GetJournalList(GetParams p_objGetParams, Sys.JournalID[] p_objJournalIDs) { return raiseItems(p_objJournalIDs); }
        public Sys.ContactItem GetContact(GetParams p_objGetParams, Sys.ContactID p_objContactID) { return itemOf(p_objContactID) as Sys.ContactItem; }
        public Sys.AppointmentItem GetCalendar(GetParams p_objGetParams, Sys.AppointmentID p_objCalendarID) { return itemOf(p_objCalendarID) as Sys.AppointmentItem; }
        public Sys.NoteItem GetNote(GetParams p_objGetParams, Sys.NoteID p_objNoteID) { return itemOf(p_objNoteID) as Sys.NoteItem; }
        public Sys.TaskItem GetTask(GetParams p_objGetParams, Sys.TaskID p_objTaskID) { return itemOf(p_objTaskID) as Sys.TaskItem; }
        public Sys.JournalItem GetJournal(GetParams p_objGetParams, Sys.JournalID p_objJournalID) { return itemOf(p_objJournalID) as Sys.JournalItem; }

        /// <summary>
        /// Saves what is needed to take the reader up again: file, destination, id and settings.
        /// </summary>
        public bool Serialize(string p_strSerialiseFilePath)
        {
            try
            {
                using (FileStream objStream = new FileStream(p_strSerialiseFilePath, FileMode.Create))
                {
                    new BinaryFormatter().Serialize(objStream, new string[] { m_StrFileName, m_strTempFolderPath, m_strReaderID, m_iScanType.ToString() });
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("Serialize : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes up a saved reader: reads the file again without raising events.
        /// </summary>
        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            try
            {
                string[] strState;
                using (FileStream objStream = new FileStream(p_strDeSerialiseFilePath, FileMode.Open, FileAccess.Read))
                {
                    strState = (string[])new BinaryFormatter { Binder = new AllowedTypesBinder(typeof(string[])) }.Deserialize(objStream);
                }
                bool bIsReader = m_IsReadersInstance;
                m_IsReadersInstance = false;
                bool bOpened = Open(strState[0], false, false);
                m_IsReadersInstance = bIsReader;
                m_strTempFolderPath = strState[1];
                m_ReaderGuid = new Guid(strState[2]);
                m_iScanType = int.Parse(strState[3]);
                return bOpened;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("DeSerialize : " + ex.Message);
                return false;
            }
        }

        public bool StopProcess()
        {
            m_StopFlag = true;
            return true;
        }

        public void Reset()
        {
            m_StopFlag = false;
        }

        public Guid GetReaderGuid()
        {
            return m_objInstanceGuid;
        }

        /// <summary>
        /// The file type the factory takes back when the examiner restores the reader: ANSI or UNICODE.
        /// </summary>
        public string GetReaderSubType()
        {
            return m_StrFileFormat == FileFormat._64BitFormat.ToString() ? OSTReaderFactory.STR_FILE_TYPE_UNICODE : OSTReaderFactory.STR_FILE_TYPE_ANSI;
        }

        #endregion
    }
}
