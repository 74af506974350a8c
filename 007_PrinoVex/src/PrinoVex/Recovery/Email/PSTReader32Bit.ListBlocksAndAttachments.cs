/*
 * Reads the secondary structures of a 32-bit message store item: the subnode list behind a list
 * ID, the attachment and recipient tables it names, attachment objects with their embedded-message
 * references, and data spread over several blocks. readListBlock walks the subnode entries and
 * dispatches each one by the low five bits of its id. It calls readTableContext,
 * readAttachmentObject and readLTPDirectData_old, and the last two add their results to the item's
 * ListDNodesItemsData. It then turns the attachment entries into rows of attachmentObjectTable.
 * For multi-block data, readXXBlockFromBuffer and readXBlockFromBuffer resolve the block
 * references into node lists, and DecryptIndexNodes concatenates and decrypts the blocks.
 * readFolderTableContext chains descriptor reading, readListBlock and row extraction into a
 * DataTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using PrinoVex;

using TORTEZA.Reader;

using TORTEZA.SysReader2Helper;


namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Tabel Context Object
        /// <summary>
        /// Reads the subnode block at p_LIDNode.Offset and resolves each entry into p_contTblObj:
        /// attachment and recipient table contexts, embedded-message node references, attachment
        /// objects and multi-block direct data. It then builds one attachmentObjectTable row per
        /// attachment. Returns true once the row pass completes. Any exception that escapes the
        /// per-property handler is logged with the item's FileOffset and makes the method return
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readListBlock(ref int p_iEncryption, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            // Uses its own read-only handle on m_StrFileName rather than the shared stream, and
            // closes it in the finally block on every path.
            FileStream blockReader = null;
            BinaryReader BR = null;
            bool bRes = false;

            try
            {
                blockReader = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BR = new BinaryReader(blockReader);

                // Replaces any existing dictionary, so entries a caller placed there beforehand
                // are dropped. readAttachmentObject and readLTPDirectData_old fill it during the
                // subnode loop below, and the row pass reads it afterwards.
                p_contTblObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                blockReader.Seek(p_LIDNode.Offset, SeekOrigin.Begin);

                // The block starts with two 16-bit fields, a block type and cLevels, and cLevels
                // must fall in a bounded range before the block is parsed. A read past the end of
                // the file throws and lands in the outer catch.
                int bType = (BR.ReadUInt16() & 0xFFFF);
                int cLevels = (BR.ReadUInt16() & 0xFFFF);

                // Type 0x0102 is parsed as an intermediate subnode block and type 0x02 as a leaf
                // block. Any other type, or a cLevels of 0 or at or above the limit, parses
                // nothing, and the loop below then works on whatever SLNodes already holds.
                if ((bType == 0x0102) && (cLevels > 0 && cLevels < 0x3FE))
                {
                    readSubnodeIntermediateBlock(ref p_LIDNode, ref p_contTblObj);
                }
                if ((bType == 0x02) && (cLevels > 0 && cLevels < 0x2A9))
                {
                    readSubnodeLeafBlock(ref p_LIDNode, ref p_contTblObj);
                }

                int iType = 0;
                // A null SLNodes skips straight to the row pass, which finds the freshly emptied
                // dictionary and adds no rows.
                if (p_contTblObj.SLNodes != null)
                {
                    foreach (SubnodeLeafEntry childNode in p_contTblObj.SLNodes)
                    {
                        iType = 0;
                        // The low five bits of the subnode id select the handler. For example, an
                        // id of 0x2A5 gives 0x2A5 & 0x1F = 0x05 and goes to the attachment branch.
                        iType = ((int)childNode.Id) & 0x1F;

                        // Only the first 0x11 entry becomes the attachment table and only the
                        // first 0x12 entry becomes the recipient table. Later entries of the same
                        // type match none of the remaining branches and are ignored.
                        if ((iType == 0x11) && (p_contTblObj.attachmentTable == null))
                        {
                            readTableContext(p_iEncryption, childNode, out p_contTblObj.attachmentTable);
                        }
                        else if ((iType == 0x12) && (p_contTblObj.recipientTable == null))
                        {
                            readTableContext(p_iEncryption, childNode, out p_contTblObj.recipientTable);
                        }
                        else if ((iType == 0x04))
                        {
                            // Type 0x04 entries are only recorded as embedded-message node
                            // references keyed by id. Dictionary.Add throws on a repeated id; that
                            // reaches the outer catch and makes the method return false.
                            BTreeDescLeafNode objBbtreeDesLeafNode = new BTreeDescLeafNode();
                            objBbtreeDesLeafNode.Id = childNode.Id;
                            objBbtreeDesLeafNode.DescID = childNode.DescID;
                            objBbtreeDesLeafNode.ListID = childNode.ListID;

                            // fetch embedded blocks
                            if (p_contTblObj.m_dictEmbeddedMessagesNodes == null)
                            {
                                p_contTblObj.m_dictEmbeddedMessagesNodes = new Dictionary<long, BTreeDescLeafNode>();
                            }
                            
                            p_contTblObj.m_dictEmbeddedMessagesNodes.Add(objBbtreeDesLeafNode.Id, objBbtreeDesLeafNode);
                        }
                        else if ((iType == 0x05) || (iType == 0x04))
                        {
                            // The mode defaults to 1 unless the item's EnryptionType is one of the
                            // six listed modes, in which case that mode is passed on.
                            int iEncryption = 1;
                            if (p_contTblObj.EnryptionType == (int)EncryptionType.NOT_ENCRYPTED || p_contTblObj.EnryptionType == (int)EncryptionType.COMPRESSIBLE_ENCRYPTION ||
                                p_contTblObj.EnryptionType == (int)EncryptionType.STRONG_ENCRYPTION || p_contTblObj.EnryptionType == (int)EncryptionType.NOT_ENCRYPTED_XBLOCK ||
                                p_contTblObj.EnryptionType == (int)EncryptionType.COMPRESSIBLE_ENCRYPTION_XBLOCK || p_contTblObj.EnryptionType == (int)EncryptionType.STRONG_ENCRYPTION_XBLOCK)
                            {
                                iEncryption = p_contTblObj.EnryptionType;
                            }

                            MessageItem objAttachItem = null;
                            objAttachItem = new MessageItem();
                            // readAttachmentObject stores the resolved attachment in
                            // p_contTblObj.ListDNodesItemsData under childNode.Id, where the row
                            // pass below picks it up.
                            readAttachmentObject(iEncryption, ref p_contTblObj, childNode, ref objAttachItem);

                            //Fetch embedded Messages blocks
                            if (objAttachItem != null && objAttachItem.m_dictEmbeddedMessagesNodes != null && objAttachItem.m_dictEmbeddedMessagesNodes.Count > 0)
                            {
                                if (p_contTblObj.m_dictEmbeddedMessagesNodes == null)
                                {
                                    p_contTblObj.m_dictEmbeddedMessagesNodes = new Dictionary<long, BTreeDescLeafNode>();
                                }
                                // Embedded-message references found inside the attachment are
                                // merged into the parent. An id already present keeps its existing
                                // node, so duplicates across attachments do not throw here.
                                foreach (KeyValuePair<long, BTreeDescLeafNode> keyValuePair in objAttachItem.m_dictEmbeddedMessagesNodes)
                                {
                                    BTreeDescLeafNode objBTreeLeafNode = null;

                                    // add the node only if its key is not present yet
                                    if (!p_contTblObj.m_dictEmbeddedMessagesNodes.TryGetValue(keyValuePair.Key, out objBTreeLeafNode))
                                    {
                                        p_contTblObj.m_dictEmbeddedMessagesNodes.Add(keyValuePair.Key, keyValuePair.Value);
                                    }
                                }
                            }
                        }
                        else if (iType == 0x1F) //Local Descriptors links to sub-nodes
                        {
                            // The resolved bytes are stored as RawData in ListDNodesItemsData
                            // under the subnode id; the caught-up return value is not used here.
                            readLTPDirectData_old(ref p_contTblObj, childNode);
                        }
                    }
                }
                // An existing table is kept, so repeated calls add rows to the same table.
                if (p_contTblObj.attachmentObjectTable == null)
                {
                    p_contTblObj.attachmentObjectTable = new DataTable();
                }
                {
                    // Rows for every attachment go into this one table, and its columns grow as
                    // new property ids appear. Rows added earlier therefore hold no value in
                    // columns created later.
                    DataTable dTable = p_contTblObj.attachmentObjectTable;
                    {
                        {
                            {
                                {
                                    {
                                        {
                                            {
                                                {
                                                    {
                                                        if (p_contTblObj.ListDNodesItemsData != null)
                                                        {
                                                            foreach (KeyValuePair<long, MessageItem.ListDNodeItem> node in p_contTblObj.ListDNodesItemsData)
                                                            {
                                                                MessageItem.ListDNodeItem childItems = node.Value;
                                                                // Only entries whose key has NID_TYPE_ATTACHMENT in
                                                                // its low five bits become rows; the item in their
                                                                // ContDNode supplies the property records.
                                                                if ((node.Key & 0x1f) == (int)NodeIDType.NID_TYPE_ATTACHMENT)
                                                                {
                                                                    MessageItem dataItem = childItems.ContDNode;
                                                                    _ = string.Empty;
                                                                    string propVal = string.Empty;
                                                                    object Value = new object();

                                                                    // One row is built per attachment, and each property
                                                                    // record below fills one column of it.
                                                                    DataRow dRow = dTable.NewRow();

                                                                    DataColumn column = new DataColumn();
                                                                    MessageItem.listdata childEntries = new MessageItem.listdata();

                                                                    DataRow objRow = dTable.NewRow();

                                                                    string propID = string.Empty;

                                                                    foreach (object dataRecord in dataItem.DataItems)
                                                                    {
                                                                        // A failing record, such as a value whose runtime
                                                                        // type does not match the cast, is swallowed, so
                                                                        // only that column stays unset for this row.
                                                                        try
                                                                        {
                                                                            _ = string.Empty;
                                                                            propVal = string.Empty;

                                                                            childEntries = (MessageItem.listdata)dataRecord;

                                                                            // Each column is named by the record's two 16-bit
                                                                            // fields in four-digit hex; for example, ItemType
                                                                            // 0x3701 with RefType 0x0102 gives "3701,0102". A
                                                                            // new column is typed byte[] when RefType is 0x102
                                                                            // and string otherwise.
                                                                            propID = childEntries.ItemType.ToString("x4") + "," + childEntries.RefType.ToString("x4");
                                                                            if ((dTable.Columns.IndexOf(propID) == -1) && (childEntries.RefType != 0x102))
                                                                            {
                                                                                dTable.Columns.Add(propID, typeof(string));
                                                                            }
                                                                            else if ((dTable.Columns.IndexOf(propID) == -1) && (childEntries.RefType == 0x102))
                                                                            {
                                                                                dTable.Columns.Add(propID, typeof(byte[]));
                                                                            }

                                                                            if (dTable.Columns.IndexOf(propID) != -1)
                                                                            {
                                                                                if (childEntries.RefType == 0x102)
                                                                                {
                                                                                    // For binary properties RefValue is a subnode id.
                                                                                    // Bytes already gathered in the attachment's own
                                                                                    // ListDNodesItemsData are used when present. If the
                                                                                    // entry exists but its RawData is null, the column
                                                                                    // is left unset and getItemValue is not called.
                                                                                    long recordID = childEntries.RefValue;
                                                                                    if (m_iScanType == 1)
                                                                                    {
                                                                                        SearchRecord32Bit(recordID, m_BrefBlockBTreeRootNode);
                                                                                    }
                                                                                    if (dataItem.ListDNodesItemsData != null && dataItem.ListDNodesItemsData.TryGetValue(recordID, out MessageItem.ListDNodeItem listDNode))
                                                                                    {
                                                                                        if (listDNode.RawData != null)
                                                                                        {
                                                                                            dRow[propID] = listDNode.RawData;
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // With no gathered entry, getItemValue resolves the
                                                                                        // value, which must come back as a byte array or
                                                                                        // null.
                                                                                        getItemValue(ref dataItem, ref childEntries, ref Value);
                                                                                        byte[] byValue = (byte[])Value;
                                                                                        dRow[propID] = byValue;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Non-binary values must come back from getItemValue
                                                                                    // as a string.
                                                                                    getItemValue(ref dataItem, ref childEntries, ref Value);
                                                                                    propVal = (string)Value;
                                                                                    dRow[propID] = propVal;
                                                                                }
                                                                            }
                                                                        }
                                                                        catch (Exception excp)
                                                                        {
                                                                            _ = excp.Message;
                                                                        }
                                                                    }
                                                                    // The row is added even when every record failed,
                                                                    // leaving all its columns DBNull.
                                                                    dTable.Rows.Add(dRow);
                                                                }
                                                            }
                                                        }
                                                        // Reached whenever the row pass finishes, even when
                                                        // there were no subnodes or attachments.
                                                        bRes = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // This catch receives unhandled failures, including a duplicate embedded-node id
                // and a header read past the end of the file.
                PSTReaderManager.m_objLogFile.Fatal("recoverMails : Exception recovering item(offset)=" + p_contTblObj.FileOffset + "; Exception : " + Ex.Message);

                bRes = false;
            }
            finally
            {
                if (BR != null)
                {
                    BR.Close();
                }
                BR = null;

                if (blockReader != null)
                {
                    blockReader.Close();
                }
                blockReader = null;
            }

            return bRes;
        }

        /// <summary>
        /// Resolves one attachment subnode into p_attachItemObj: the buffered readers read its
        /// descriptor block and then its subnode list, and the item is registered in
        /// p_contTblObj.ListDNodesItemsData under childNode.Id. A failed descriptor or list read
        /// returns false before registration. A DescID or ListID of 0, or one not found in the
        /// index, just skips that part, so an item with partial content can still be registered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readAttachmentObject(int iEncryptionType, ref MessageItem p_contTblObj, SubnodeLeafEntry childNode, ref MessageItem p_attachItemObj)
        {
            // Callers may pass null; a fresh item is created, and the ref parameter hands it back.
            if (p_attachItemObj == null)
            {
                p_attachItemObj = new MessageItem();
            }
            BTreeIndexLeafNode objBTRec;
            int iEncryption = 0;

            if (m_iScanType == 1)
            {
                FindRecord(childNode.Id, childNode.DescID, childNode.ListID);
            }
            if (childNode.DescID > 0 && SearchIndexNodeRecord(childNode.DescID, out objBTRec))
            {
                // iEncryptionType, as it stands after the descriptor read, is recorded on the
                // attachment item.
                if (!readDescBlock_Buffered(ref iEncryption, ref iEncryptionType, ref objBTRec, ref p_attachItemObj))
                {
                    return false;
                }
                p_attachItemObj.EnryptionType = iEncryptionType;
            }

            // The subnode list is read with the same iEncryptionType variable the descriptor read
            // used.
            if (childNode.ListID > 0 && SearchIndexNodeRecord(childNode.ListID, out BTreeIndexLeafNode objBTRecList))
            {
                if (!readListBlock_Buffered(ref iEncryptionType, ref objBTRecList, ref p_attachItemObj))
                {
                    return false;
                }
            }

            MessageItem.ListDNodeItem listdata = new MessageItem.ListDNodeItem();
            listdata.ContDNode = p_attachItemObj;
            // Requires p_contTblObj.ListDNodesItemsData to be non-null; readListBlock creates it
            // before its subnode loop.
            p_contTblObj.ListDNodesItemsData.Add(childNode.Id, listdata);

            return true;
        }

        #endregion

        #region LargeData

        /// <summary>
        /// Concatenates the payloads of the data blocks in p_arrIndexNodes, in list order, into one
        /// buffer of p_iTotalSize bytes, decrypting each block in place at its position. Blocks
        /// that lie back to back in the file are fetched with one memory-mapped read; a block is
        /// back to back with the next when its offset plus its allocated size equals the next
        /// block's offset. Isolated blocks go through decryptNodePageSimple. Returns true only when
        /// the bytes written exactly fill p_iTotalSize; null or empty input returns false with a
        /// null buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DecryptIndexNodes(int p_iEncryption, ArrayList p_arrIndexNodes, out byte[] p_bytArrNodesData, int p_iTotalSize)
        {
            bool bRes = false;
            p_bytArrNodesData = null;

            byte[] decNodeData = new byte[0];

            if (p_arrIndexNodes == null || p_arrIndexNodes.Count == 0)
            {
                return bRes;
            }

            CMemoryMappedFile mmf = null;

            try
            {
                // p_iTotalSize must be at least the sum of the block sizes. Copying past it
                // throws, which is logged and leaves the result false.
                p_bytArrNodesData = new byte[p_iTotalSize];

                {
                    byte[] bytes;
                    ArrayList tempNodes = new ArrayList();

                    BTreeIndexLeafNode node = null;
                    BTreeIndexLeafNode nextNode = null;

                    int iRead = 0;
                    // The header size is passed to calAllocatedBlockSize when working out each
                    // block's on-disk footprint. The gap between that footprint and node.Size is
                    // skipped as padding.
                    long headerSize = 0x0C;

                    int i = 0;
                    int iPos = 0;
                    for (i = 0; i < p_arrIndexNodes.Count; i++)
                    {
                        node = (BTreeIndexLeafNode)p_arrIndexNodes[i];
                        nextNode = null;

                        if (i + 1 != p_arrIndexNodes.Count)
                        {
                            nextNode = (BTreeIndexLeafNode)p_arrIndexNodes[i + 1];
                        }

                        // Example with blocks A, B and C, where A.Offset + alloc(A) == B.Offset
                        // but B is not adjacent to C. At i = 0, A and B join tempNodes and iRead
                        // spans from A.Offset to the end of B. At i = 1 no next block is adjacent,
                        // so the A-B run is read and copied. At i = 2 tempNodes is empty and C is
                        // decrypted alone. A block that ends a run is copied with the run and not
                        // again on its own.
                        long alloc = calAllocatedBlockSize(node, headerSize);
                        long diff = node.Offset + alloc;

                        if ((nextNode != null) && (diff == nextNode.Offset))
                        {
                            if (!tempNodes.Contains(node))
                            {
                                tempNodes.Add(node);
                            }
                            if (!tempNodes.Contains(nextNode))
                            {
                                tempNodes.Add(nextNode);
                            }

                            // A longer adjacent chain keeps extending iRead; with A, B and C all
                            // adjacent, iRead ends up spanning from A.Offset to the end of C.
                            alloc = calAllocatedBlockSize(nextNode, headerSize);

                            // iRead covers the run from its first block's offset to the end of
                            // the pair's second block.
                            iRead = (int)((diff + alloc) - ((BTreeIndexLeafNode)tempNodes[0]).Offset);
                        }
                        else
                        {
                            // A pending run is flushed whenever the current block has no adjacent
                            // successor, including when it is the last block of the list.
                            if (tempNodes.Count > 0)
                            {
                                BTreeIndexLeafNode iNode = (BTreeIndexLeafNode)tempNodes[0];
                                long iOffset = iNode.Offset;
                                long iSize = 0;
                                if (mmf == null)
                                {
                                    // The memory map is opened on the first run only, reused for
                                    // later runs, and disposed after the loop.
                                    mmf = new CMemoryMappedFile(this.m_StrFileName, string.Empty);
                                }

                                // A run whose span would reach fileSize or beyond is not read, so
                                // none of its bytes are copied.
                                if (iOffset + iRead < fileSize)
                                {
                                    mmf.ReadData(out bytes, iOffset, iRead, out iSize);

                                    MemoryStream bbtMemory = new MemoryStream(bytes);
                                    BinaryReader bbtReader = new BinaryReader(bbtMemory);

                                    decNodeData = new byte[0];

                                    foreach (BTreeIndexLeafNode chldNode in tempNodes)
                                    {
                                        // When the next payload would run past the mapped bytes,
                                        // the view is re-mapped from this block's own offset with
                                        // the same length iRead, so position 0 is that block's
                                        // start. If nextPos is not below fileSize, the run is
                                        // abandoned instead.
                                        long nextPos = bbtMemory.Position + chldNode.Size;
                                        if (nextPos > bbtMemory.Length)
                                        {
                                            bbtReader.Close();
                                            bbtReader = null;

                                            bbtMemory.Close();
                                            bbtMemory = null;

                                            bytes = null;

                                            iOffset = chldNode.Offset;
                                            iSize = 0;

                                            if (nextPos < this.fileSize)
                                            {
                                                mmf.ReadData(out bytes, iOffset, iRead, out iSize);

                                                bbtMemory = new MemoryStream(bytes);
                                                bbtReader = new BinaryReader(bbtMemory);
                                            }
                                            else
                                            {
                                                bRes = false;
                                                break;
                                            }
                                        }

                                        // Copies exactly chldNode.Size bytes to the output at
                                        // iPos; decryption then works in place on that slice.
                                        bbtReader.Read(p_bytArrNodesData, iPos, (int)chldNode.Size);
                                        {
                                            // Modes 1 and 9 use the compressible cipher, and modes
                                            // 2 and 10 use the strong cipher keyed by the block
                                            // id. Any other mode leaves the bytes as read.
                                            switch (p_iEncryption)
                                            {
                                                case 1://CompressibleEncryption
                                                case 9:
                                                    {
                                                        CompressibleBlkDecryption(p_bytArrNodesData, iPos, p_bytArrNodesData, iPos, (int)chldNode.Size);
                                                        break;
                                                    }
                                                case 2://StrongEncryption
                                                case 10:
                                                    {
                                                        StrongBlkDecryption(chldNode.Id, p_bytArrNodesData, iPos, p_bytArrNodesData, iPos, (int)chldNode.Size);
                                                        break;
                                                    }
                                            }
                                        }
                                        iPos += (int)chldNode.Size;

                                        // Skips the allocation padding so the stream sits at the
                                        // next block of the run. For instance, a block with Size
                                        // 100 and an allocated size of 128 moves the position on
                                        // by 28 more bytes.
                                        long lAlloc = calAllocatedBlockSize(chldNode, headerSize);
                                        long lPadding = lAlloc - (long)chldNode.Size;
                                        bbtMemory.Position += lPadding;
                                    }
                                    bbtReader.Close();
                                    bbtReader = null;

                                    bbtMemory.Close();
                                    bbtMemory = null;

                                    bytes = null;

                                    // Resets the run so the next adjacent pair starts a fresh one.
                                    iRead = 0;
                                    tempNodes.Clear();
                                }
                            }
                            else
                            {
                                // For an isolated block, decryptNodePageSimple fills a buffer of
                                // node.Size bytes. A failure stops the whole loop and leaves the
                                // output short of p_iTotalSize.
                                byte[] byNodeData = new byte[node.Size];
                                if (!decryptNodePageSimple(p_iEncryption, node, ref byNodeData))
                                {
                                    break;
                                }
                                System.Array.Copy(byNodeData, 0, p_bytArrNodesData, iPos, byNodeData.Length);
                                iPos += byNodeData.Length;
                            }
                        }
                    }

                    // Success means every expected byte was written: iPos must land exactly on
                    // p_iTotalSize.
                    if (p_bytArrNodesData.Length == iPos)
                    {
                        bRes = true;
                    }
                }

                if (mmf != null)
                {
                    mmf.Dispose();
                    mmf = null;
                }
            }
            catch (Exception exp)
            {
                PSTReaderManager.m_objLogFile.Fatal(exp.Message);
                PSTReaderManager.m_objLogFile.Fatal(exp.StackTrace);
            }
            return bRes;
        }

        /// <summary>
        /// Parses one block of block references from a buffer, appends each referenced data block's
        /// index node to p_arrIndexNodes and adds its Size to p_iCalculatedSize. The layout read
        /// here is a 2-byte type (ignored), a 2-byte entry count returned in p_arrQty, a 4-byte
        /// total data size returned in p_uiDataSize, then 4-byte block ids. Returns true only if
        /// exactly p_arrQty nodes were appended. A buffer under 8 bytes or a null list returns
        /// false without touching the ref arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readXBlockFromBuffer(byte[] p_byteArrBuffer, ref ArrayList p_arrIndexNodes, ref int p_arrQty, ref uint p_uiDataSize, ref int p_iCalculatedSize)
        {
            bool bRet = false;
            int iCnt = 0;
            MemoryStream bbtMemory = null;
            BinaryReader bbtReader = null;

            if (p_byteArrBuffer != null && p_byteArrBuffer.Length >= 8 && p_arrIndexNodes != null)
            {
                // The list is shared across calls, so success is judged against its count on
                // entry. For example, 3 nodes on entry and a header count of 4 must leave 7.
                iCnt = p_arrIndexNodes.Count;
                long bidIndex = 0;
                int i = 0;
                p_arrQty = 0;

                bbtMemory = new MemoryStream(p_byteArrBuffer);
                bbtReader = new BinaryReader(bbtMemory);

                bbtReader.ReadInt16();	// btype
                // The mask keeps the 16-bit count in the range 0 to 65535.
                p_arrQty = (bbtReader.ReadInt16() & 0xFFFF);
                p_uiDataSize = bbtReader.ReadUInt32();

                BTreeIndexLeafNode node = null;
                // Stops early when fewer than 4 bytes remain, so a truncated buffer yields a count
                // mismatch and false.
                for (i = 0; i < p_arrQty && (bbtMemory.Position + 4) <= bbtMemory.Length; i++)
                {
                    bidIndex = 0;
                    node = new BTreeIndexLeafNode();

                    bidIndex = bbtReader.ReadInt32();
                    bidIndex &= 0x7FFFFFFFFFFFFFFE; // parity is masked out

                    if (m_iScanType == 1)
                    {
                        SearchRecord32Bit(bidIndex, m_BrefBlockBTreeRootNode);
                    }
                    // A zero id, or one missing from the index, is logged and ends the scan; the
                    // nodes appended so far stay in the list.
                    if (bidIndex > 0 && SearchIndexNodeRecord(bidIndex, out node))
                    {
                        p_iCalculatedSize = p_iCalculatedSize + node.Size;
                        p_arrIndexNodes.Add(node);
                    }
                    else
                    {
                        PSTReaderManager.m_objLogFile.Error("Reader : Direct data  not found ");
                        break;
                    }
                }
                if (bbtReader != null)
                {
                    bbtReader.Close();
                    bbtReader = null;
                }
                if (bbtMemory != null)
                {
                    bbtMemory.Close();
                    bbtMemory = null;
                }
                if ((iCnt + p_arrQty) != p_arrIndexNodes.Count)
                {
                    bRet = false;
                }
                else { bRet = true; }
            }
            return bRet;
        }

        /// <summary>
        /// Parses a block whose entries reference further blocks of block references, using the
        /// same 8-byte header (type, count, total data size) followed by 4-byte ids. The resolved
        /// nodes go into a new list assigned to p_arrXBlockNodes, replacing the caller's list. The
        /// result is true only when every counted id was found. No sizes are accumulated here;
        /// readXBlockFromBuffer does that for each referenced block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readXXBlockFromBuffer(byte[] p_byteArrBuffer, ref ArrayList p_arrXBlockNodes, ref uint p_uiDataSize)
        {
            bool bResult = false;

            MemoryStream bbtMemory = null;
            BinaryReader bbtReader = null;

            if (p_byteArrBuffer != null && p_byteArrBuffer.Length >= 8)
            {
                long bidIndex = 0;
                int i = 0;
                int iNumXBlocks = 0;

                bbtMemory = new MemoryStream(p_byteArrBuffer);
                bbtReader = new BinaryReader(bbtMemory);

                bbtReader.ReadInt16();	// btype
                iNumXBlocks = (bbtReader.ReadInt16() & 0xFFFF);
                // p_uiDataSize receives the header's total size, which readLTPDirectData stores as
                // the item's Size.
                p_uiDataSize = bbtReader.ReadUInt32();

                p_arrXBlockNodes = new ArrayList();

                BTreeIndexLeafNode node = null;
                for (i = 0; i < iNumXBlocks && (bbtMemory.Position + 4) <= bbtMemory.Length; i++)
                {
                    bidIndex = 0;
                    node = new BTreeIndexLeafNode();

                    bidIndex = bbtReader.ReadInt32();
                    bidIndex &= 0x7FFFFFFFFFFFFFFE; // parity is masked out

                    if (m_iScanType == 1)
                    {
                        SearchRecord32Bit(bidIndex, m_BrefBlockBTreeRootNode);
                    }
                    // The first id that is zero or absent from the index ends the loop and makes
                    // the count check fail.
                    if (bidIndex > 0 && SearchIndexNodeRecord(bidIndex, out node))
                    {
                        p_arrXBlockNodes.Add(node);
                    }
                    else break;
                }
                // A header count of 0 gives an empty list and true.
                if (p_arrXBlockNodes != null && p_arrXBlockNodes.Count != iNumXBlocks)
                {
                    bResult = false;
                }
                else
                {
                    bResult = true;
                }
                if (bbtReader != null)
                {
                    bbtReader.Close();
                    bbtReader = null;
                }
                if (bbtMemory != null)
                {
                    bbtMemory.Close();
                    bbtMemory = null;
                }
            }

            return bResult;
        }


        /// <summary>
        /// Resolves a direct-data subnode into one contiguous decrypted byte array, stored as
        /// RawData under childNode.Id in p_contTblObj.ListDNodesItemsData, fetching blocks through
        /// getBuffer. If getEncryptionType_Buffer classifies the descriptor block as 4, it goes
        /// through readXXBlockFromBuffer. NOT_ENCRYPTED_Y_BLOCK makes the descriptor itself a block
        /// of references. INTERNAL_BLOCK without references decrypts the descriptor block alone.
        /// Returns true only when RawData was stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readLTPDirectData(ref MessageItem p_contTblObj, SubnodeLeafEntry childNode)
        {
            bool bRes = false;
            BTreeIndexLeafNode nodeDesc;
            ArrayList arrIndexNodes = null;
            ArrayList arrXBlockNodes = null;
            int iRecs = 0;
            int iNoofRecs = 0;
            uint dataSize = 0;
            uint dataCalSize = 0;
            int iEncryption = 0;
            int iCalculatedSize = 0;
            byte[] bytArrNodeBuffer = null;

            try
            {
                if (m_iScanType == 1)
                {
                    FindRecord(childNode.Id, childNode.DescID, childNode.ListID);
                }
                if (childNode.DescID > 0 && SearchIndexNodeRecord(childNode.DescID, out nodeDesc))
                {
                    try
                    {
                        // The descriptor's offset and size go to getBuffer, and the resulting
                        // buffer goes to getEncryptionType_Buffer, which sets iEncryption. A false
                        // result leaves bRes false.
                        getBuffer(nodeDesc.Offset, nodeDesc.Size, out bytArrNodeBuffer);
                        if (!getEncryptionType_Buffer(ref bytArrNodeBuffer, ref iEncryption, ref nodeDesc))
                        {
                            bRes = false;
                        }
                        else
                        {
                            if (iEncryption == 4)
                            {
                                if (!readXXBlockFromBuffer(bytArrNodeBuffer, ref arrXBlockNodes, ref dataSize))
                                {
                                    return false;
                                }
                                else
                                {
                                    // The total size from the top-level header becomes the item's
                                    // Size.
                                    p_contTblObj.Size = (int)dataSize;
                                }
                                bytArrNodeBuffer = null;
                            }
                            if ((iEncryption == (int)EncryptionType.NOT_ENCRYPTED_Y_BLOCK) || arrXBlockNodes != null)
                            {
                                // A NOT_ENCRYPTED_Y_BLOCK descriptor has no top-level list, so the
                                // descriptor itself is parsed as the only reference block.
                                if (arrXBlockNodes == null)
                                {
                                    arrXBlockNodes = new ArrayList();
                                    arrXBlockNodes.Add(nodeDesc);
                                }

                                arrIndexNodes = new ArrayList();
                               
                                iNoofRecs = 0;
                                dataCalSize = 0;
                                // Every reference block appends its data-block nodes to the single
                                // arrIndexNodes list and adds their sizes to iCalculatedSize. The
                                // first block that fails to parse ends the loop.
                                foreach (BTreeIndexLeafNode childireDescExtNode in arrXBlockNodes)
                                {
                                    getBuffer(childireDescExtNode.Offset, childireDescExtNode.Size, out bytArrNodeBuffer);
                                    if (!readXBlockFromBuffer(bytArrNodeBuffer, ref arrIndexNodes, ref iRecs, ref dataSize, ref iCalculatedSize))
                                    {
                                        break;
                                    }

                                    iNoofRecs += iRecs;
                                    dataCalSize += dataSize;
                                    bytArrNodeBuffer = null;
                                }

                                // iNoofRecs sums the header counts of the blocks parsed
                                // successfully, so a missing data block in any of them yields
                                // false here.
                                if (arrIndexNodes != null && arrIndexNodes.Count != iNoofRecs)
                                {
                                    return false;
                                }
                            }
                            {
                                if (iEncryption == (int)EncryptionType.INTERNAL_BLOCK || arrIndexNodes != null)
                                {
                                    // The item's own encryption mode is used if it is one of the
                                    // six listed ones; otherwise compressible decryption is
                                    // assumed.
                                    if (p_contTblObj.EnryptionType != (int)EncryptionType.NOT_ENCRYPTED && p_contTblObj.EnryptionType != (int)EncryptionType.COMPRESSIBLE_ENCRYPTION &&
                                        p_contTblObj.EnryptionType != (int)EncryptionType.STRONG_ENCRYPTION && p_contTblObj.EnryptionType != (int)EncryptionType.NOT_ENCRYPTED_XBLOCK &&
                                        p_contTblObj.EnryptionType != (int)EncryptionType.COMPRESSIBLE_ENCRYPTION_XBLOCK && p_contTblObj.EnryptionType != (int)EncryptionType.STRONG_ENCRYPTION_XBLOCK)
                                    {
                                        iEncryption = (int)EncryptionType.COMPRESSIBLE_ENCRYPTION;
                                    }
                                    else
                                    {
                                        iEncryption = p_contTblObj.EnryptionType;
                                    }

                                    // Without reference blocks, the descriptor block is the only
                                    // data block.
                                    if (arrIndexNodes == null)
                                    {
                                        arrIndexNodes = new ArrayList();
                                        arrIndexNodes.Add(nodeDesc);
                                    }
                                    // When no sizes were gathered from reference blocks, or when
                                    // the chosen mode is 7, the output size is the descriptor
                                    // block's own Size.
                                    if (iCalculatedSize == 0 || iEncryption == 7)
                                    {
                                        iCalculatedSize = nodeDesc.Size;
                                    }

                                    byte[] bytArrNodesData;

                                    // The returned flag is not consulted, so RawData receives the
                                    // buffer as DecryptIndexNodes left it, whether or not every
                                    // byte was filled.
                                    DecryptIndexNodes(iEncryption, arrIndexNodes, out bytArrNodesData, iCalculatedSize);

                                    MessageItem.ListDNodeItem listdata = new MessageItem.ListDNodeItem();
                                    listdata.RawData = bytArrNodesData;

                                    // Storing under childNode.Id requires the dictionary to exist
                                    // already.
                                    p_contTblObj.ListDNodesItemsData.Add(childNode.Id, listdata);
                                    bRes = true;
                                }
                            }
                        }
                    }
                    catch (Exception subExp)
                    {
                        // Failures inside the block path are logged with the list sizes reached so
                        // far and leave bRes false.
                        if (arrIndexNodes != null)
                        {
                            PSTReaderManager.m_objLogFile.Fatal("Index Nodes Count =  " + arrIndexNodes.Count);
                        }
                        if (arrXBlockNodes != null)
                        {
                            PSTReaderManager.m_objLogFile.Fatal("XBlock Nodes Count = " + arrXBlockNodes.Count);
                        }
                        PSTReaderManager.m_objLogFile.Fatal(subExp.Message);
                        PSTReaderManager.m_objLogFile.Fatal(subExp.StackTrace);
                    }
                }
            }
            catch (Exception Ex)
            {
                _ = Ex.Message;
            }
            finally
            {
                bytArrNodeBuffer = null;
            }

            return bRes;
        }

        /// <summary>
        /// Resolves the same data as readLTPDirectData, but reads headers and ids straight from the
        /// shared m_fileStream through m_BinaryReader. It decrypts each data block separately with
        /// decryptNodePageSimple before concatenating. Returns false only when the descriptor
        /// cannot be classified or a reference count does not match the nodes found. A missing
        /// descriptor, an unhandled classification and any exception all return true, and the
        /// exception is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readLTPDirectData_old(ref MessageItem p_contTblObj, SubnodeLeafEntry childNode)
        {
            BTreeIndexLeafNode nodeDesc, listNode;
            ArrayList arrIndexNodes = null;
            ArrayList arrXBlockNodes = null;
            int iRecs = 0;
            int iNoofRecs = 0;
            uint dataSize = 0;
            uint dataCalSize = 0;
            long readLength = 0;
            int iEncryption = 0;
            int iCalculatedSize = 0;

            if (m_iScanType == 1)
            {
                FindRecord(childNode.Id, childNode.DescID, childNode.ListID);
            }

            if (childNode.DescID > 0 && SearchIndexNodeRecord(childNode.DescID, out nodeDesc))
            {
                try
                {
                    if (!getEncryptionType(ref iEncryption, ref nodeDesc))
                    {
                        return false;
                    }

                    if (iEncryption == 4)
                    {
                        // Top-level header: a 2-byte type, a 2-byte count of reference blocks and
                        // a 4-byte total data size, followed by 4-byte ids from offset + 8.
                        m_fileStream.Seek(nodeDesc.Offset, SeekOrigin.Begin);

                        m_BinaryReader.ReadInt16();	// btype
                        iNoofRecs = (m_BinaryReader.ReadInt16() & 0xFFFF);
                        dataSize = m_BinaryReader.ReadUInt32();
                        p_contTblObj.Size = (int)dataSize;
                        arrXBlockNodes = new ArrayList();

                        m_fileStream.Seek(nodeDesc.Offset + 8, SeekOrigin.Begin);

                        BTreeIndexLeafNode node = null;
                        // The loop ends when the stream position plus 4 reaches the file length,
                        // or at the first id that is zero or not in the index.
                        for (int i = 0; i < iNoofRecs && (m_fileStream.Position + 4) < m_fileStream.Length; i++)
                        {
                            long bidIndex = 0;
                            node = new BTreeIndexLeafNode();

                            bidIndex = m_BinaryReader.ReadInt32();
                            bidIndex &= 0xFFFFFFFE; // parity is masked out

                            // The position after each id is saved and restored around the lookups,
                            // so the next id is read right after this one whatever those calls do
                            // with the shared stream.
                            readLength = m_fileStream.Position;
                            if (m_iScanType == 1)
                            {
                                SearchRecord32Bit(bidIndex, m_BrefBlockBTreeRootNode);
                            }
                            if (bidIndex > 0 && SearchIndexNodeRecord(bidIndex, out node))
                            {
                                arrXBlockNodes.Add(node);
                            }
                            else
                                break;

                            m_fileStream.Position = readLength;
                        }
                        if (arrXBlockNodes != null && arrXBlockNodes.Count != iNoofRecs)
                        {
                            return false;
                        }
                    }
                    if ((iEncryption == (int)EncryptionType.NOT_ENCRYPTED_Y_BLOCK) || arrXBlockNodes != null)
                    {
                        if (arrXBlockNodes == null)
                        {
                            arrXBlockNodes = new ArrayList();
                            arrXBlockNodes.Add(nodeDesc);
                        }

                        arrIndexNodes = new ArrayList();
                        iNoofRecs = 0;
                        dataCalSize = 0;
                        foreach (BTreeIndexLeafNode childireDescExtNode in arrXBlockNodes)
                        {
                            // Each reference block's header is read first, and its count and size
                            // are added before its entries are checked.
                            m_fileStream.Seek(childireDescExtNode.Offset, SeekOrigin.Begin);
                            m_BinaryReader.ReadInt16();	// btype
                            iRecs = (m_BinaryReader.ReadInt16() & 0xFFFF);
                            dataSize = m_BinaryReader.ReadUInt32();

                            iNoofRecs += iRecs;
                            dataCalSize += dataSize;
                            listNode = childireDescExtNode;

                            // Entries are collected only when the block itself classifies as
                            // NOT_ENCRYPTED_Y_BLOCK. A block of another class still adds its count
                            // but no nodes, which makes the count check below fail unless that
                            // count is 0.
                            if (getEncryptionType(ref iEncryption, ref listNode))
                            {
                                if (iEncryption == (int)EncryptionType.NOT_ENCRYPTED_Y_BLOCK)
                                {
                                    m_fileStream.Seek(childireDescExtNode.Offset + 8, SeekOrigin.Begin);
                                    for (int i = 0; i < iRecs && (m_fileStream.Position + 4) < m_fileStream.Length; i++)
                                    {
                                        long bidIndex = 0;
                                        listNode = new BTreeIndexLeafNode();

                                        bidIndex = m_BinaryReader.ReadInt32();
                                        bidIndex &= 0xFFFFFFFE; // parity is masked out

                                        readLength = m_fileStream.Position;
                                        if (m_iScanType == 1)
                                        {
                                            SearchRecord32Bit(bidIndex, m_BrefBlockBTreeRootNode);
                                        }
                                        if (bidIndex > 0 && SearchIndexNodeRecord(bidIndex, out listNode))
                                        {
                                            arrIndexNodes.Add(listNode);
                                        }
                                        else
                                        {
                                            PSTReaderManager.m_objLogFile.Error("Direct data  not found ");
                                            break;
                                        }

                                        m_fileStream.Position = readLength;
                                    }
                                }
                            }
                        }
                        // The number of collected data blocks must equal the sum of the reference
                        // blocks' header counts.
                        if (arrIndexNodes != null && arrIndexNodes.Count != iNoofRecs)
                        {
                            return false;
                        }
                    }
                    {
                        if (iEncryption == (int)EncryptionType.INTERNAL_BLOCK || arrIndexNodes != null)
                        {
                            if (p_contTblObj.EnryptionType != (int)EncryptionType.NOT_ENCRYPTED && p_contTblObj.EnryptionType != (int)EncryptionType.COMPRESSIBLE_ENCRYPTION &&
                                p_contTblObj.EnryptionType != (int)EncryptionType.STRONG_ENCRYPTION && p_contTblObj.EnryptionType != (int)EncryptionType.NOT_ENCRYPTED_XBLOCK &&
                                p_contTblObj.EnryptionType != (int)EncryptionType.COMPRESSIBLE_ENCRYPTION_XBLOCK && p_contTblObj.EnryptionType != (int)EncryptionType.STRONG_ENCRYPTION_XBLOCK)
                            {
                                iEncryption = (int)EncryptionType.COMPRESSIBLE_ENCRYPTION;
                            }
                            else
                            {
                                iEncryption = p_contTblObj.EnryptionType;
                            }

                            // Without reference blocks, the descriptor block itself is decrypted
                            // as the only data block.
                            if (arrIndexNodes == null)
                            {
                                arrIndexNodes = new ArrayList();
                                arrIndexNodes.Add(nodeDesc);
                            }

                            // The output size is the sum of the data blocks' Size values; for
                            // example, blocks of 8176 and 1200 bytes give 9376.
                            iCalculatedSize = 0;
                            foreach (BTreeIndexLeafNode lstNode in arrIndexNodes)
                            {
                                iCalculatedSize += lstNode.Size;
                            }

                            int curPos = 0;
                            byte[] bytArrNodesData = new byte[iCalculatedSize];
                            byte[] bytArrNodeData = new byte[0];
                            foreach (BTreeIndexLeafNode lstNode in arrIndexNodes)
                            {
                                bytArrNodeData = new byte[lstNode.Size];
                                // A block that fails to decrypt stops the copy. The remaining
                                // bytes of bytArrNodesData stay zero, and the buffer is still
                                // stored.
                                if (!decryptNodePageSimple(iEncryption, lstNode, ref bytArrNodeData))
                                {
                                    break;
                                }
                                System.Array.Copy(bytArrNodeData, 0, bytArrNodesData, curPos, bytArrNodeData.Length);
                                curPos += bytArrNodeData.Length;
                            }
                            MessageItem.ListDNodeItem listdata = new MessageItem.ListDNodeItem();
                            listdata.RawData = bytArrNodesData;

                            p_contTblObj.ListDNodesItemsData.Add(childNode.Id, listdata);
                        }
                    }
                }

                catch (Exception subExp)
                {
                    if (arrIndexNodes != null)
                    {
                        PSTReaderManager.m_objLogFile.Fatal("Index Nodes Count =  " + arrIndexNodes.Count);
                    }
                    if (arrXBlockNodes != null)
                    {
                        PSTReaderManager.m_objLogFile.Fatal("XBlock Nodes Count = " + arrXBlockNodes.Count);
                    }
                    PSTReaderManager.m_objLogFile.Fatal(subExp.Message);
                    PSTReaderManager.m_objLogFile.Fatal(subExp.StackTrace);
                }
            }
            return true;
        }
        #endregion

        #region Get Tasks and Journals Extraction Init()
        /// <summary>
        /// Builds a DataTable from a table node. It reads the node's descriptor block into a new
        /// MessageItem, reads the subnode list with readListBlock, decodes the rows with read7CRows
        /// and copies them into p_dataTable through Read7CRowsFromMessageItem. The descriptor is
        /// read first so that readListBlock receives iEncryptionType as readDescBlock left it.
        /// Returns false when any read fails or throws. A descriptor or list missing from the
        /// index, or extending past fileSize, is skipped rather than treated as a failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readFolderTableContext(BTreeDescLeafNode p_TableNodeObj, ref DataTable p_dataTable)
        {
            BTreeIndexLeafNode node;
            BTreeIndexLeafNode nodeList;

            MessageItem messageItemObj;

            int iMessageSize = 0;
            int iEncryptionType = 0;
            long descID = 0;
            long listID = 0;
            string strDisplayName = string.Empty;

            // A null table is replaced with a new one, and the ref parameter hands it back with
            // the rows.
            if (p_dataTable == null)
            {
                p_dataTable = new DataTable();
            }
            try
            {
                iMessageSize = 0;
                descID = p_TableNodeObj.DescID;
                listID = p_TableNodeObj.ListID;

                messageItemObj = new MessageItem();
                if (m_iScanType == 1)
                {
                    FindRecord(p_TableNodeObj.Id, p_TableNodeObj.DescID, p_TableNodeObj.ListID);
                }

                if ((descID > 0) && SearchIndexNodeRecord(descID, out node))
                {
                    // The block must lie entirely within the file; otherwise the descriptor is
                    // skipped and the item gets nothing from it.
                    if ((node.Offset + node.Size) <= fileSize)
                    {

                        if (!readDescBlock(ref iMessageSize, ref iEncryptionType, ref node, ref messageItemObj))
                        {
                            return false;
                        }
                    }
                }

                if ((listID > 0) && SearchIndexNodeRecord(listID, out nodeList))
                {
                    if ((nodeList.Offset + nodeList.Size) <= fileSize)
                    {
                        // readListBlock replaces this dictionary with a new one when it starts, so
                        // this assignment only guarantees a non-null value until then.
                        messageItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                        if (!readListBlock(ref iEncryptionType, ref nodeList, ref messageItemObj))
                        {
                            return false;
                        }
                    }
                }

                // Row decoding works on the item as filled by the two reads above, and it must
                // succeed before any row is copied.
                if (!read7CRows(ref messageItemObj))
                {
                    return false;
                }

                Read7CRowsFromMessageItem(ref messageItemObj, ref p_dataTable);

                
                // Drops the item's reference to its page buffers once the rows have been copied
                // out.
                messageItemObj.ByteArrPages = null;
                return true;
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal("recoverContacts : Exception recovering contacts; Exception : " + Ex.Message);

                return false;
            }
        }
        #endregion
    }

}
