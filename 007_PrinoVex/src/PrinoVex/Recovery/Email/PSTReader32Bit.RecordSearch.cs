/*
 * Locates B-tree pages in a file by their two-byte 0x8080 and 0x8181 markers, records each
 * accepted page as a row of first ID, last ID, page offset and used-entry count, and resolves
 * record IDs through those rows. searchObjectsMarkerThread validates pages at each marker into
 * m_dTblIndexNodes and m_dTblDescNodes, while findObjectsMarkerThread only collects marker offsets
 * into shared lists. SearchDescNodeRecord and SearchIndexNodeRecord select rows whose ID range
 * covers a requested ID, re-read those pages and parse their entries; m_iScanType chooses between
 * checking every candidate page (0) and only the last one (1). SearchIndexNodeRecord and
 * getDataBlkOffsetsInAdvance share m_uniqueIndexDictList as a cache of parsed index entries keyed
 * by ID. The remaining methods turn a folder descriptor into a table row, write tables to CSV, and
 * decrypt and parse a single data block.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections;
using TORTEZA.Reader;
using System.Data;
using System.Collections.Generic;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Accepts a descriptor page whose marker the reader has just passed. It steps back 500
        /// bytes to the page start, reads the first entry, jumps to the last entry and, if both
        /// pass an any-of test, adds a row to m_dTblDescNodes. The row holds the ID range, page
        /// offset, used-entry count and the content flags gathered by
        /// readDescLeafNodePageBoundaries32Bit. Returns true only when the row is added; the
        /// reader's position is not restored on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateDescPage(BinaryReader p_binRead, long p_i64MarkerOffset, int iUsedItem, int iItemSize, int iLevel)
        {
            bool _success = false;

            // 500 is treated as the distance from the page start to the marker; the same constant
            // turns the marker offset into PAGE_OFFSET below.
            long PageTrailerSize = 500;

            p_binRead.BaseStream.Position -= PageTrailerSize;

            // Saved page start, so the helper at the end can re-read the page from its first
            // entry.
            long i32CurPosBefore = p_binRead.BaseStream.Position;

            // Create Empty Row Object
            DataRow dr = m_dTblDescNodes.NewRow();

            // Fill Row Object
            dr[FIRST_ID] = p_binRead.ReadInt32();
            Int64 i64LastObjectPageCount = p_binRead.ReadInt32();
            Int64 i64FreeSpaceInPage = p_binRead.ReadInt32();
            Int64 iRootPageRecordCount = p_binRead.ReadInt32();

            // Passing any one of the four tests is enough to go on to the last entry.
            if ((Int64)dr[FIRST_ID] >= 33 || i64LastObjectPageCount >= 4 || i64FreeSpaceInPage >= 0 || iRootPageRecordCount > 0)
            {
                // Sixteen bytes have been consumed, so with 16-byte entries this lands on the last
                // used entry: for iUsedItem 5, 16 + 16*4 - 16 = 64 bytes from the page start, the
                // fifth entry. With iUsedItem 1 it moves back 16 bytes to the first entry.
                p_binRead.BaseStream.Position += iItemSize * (iUsedItem - 1) - iItemSize;

                dr[LAST_ID] = p_binRead.ReadInt32();
                i64LastObjectPageCount = p_binRead.ReadInt64();
                i64FreeSpaceInPage = p_binRead.ReadInt64();
                iRootPageRecordCount = p_binRead.ReadInt32();
                // Stored as the page start, 500 bytes before the marker offset passed in, so later
                // searches can fetch the page with getBuffer from here.
                dr[PAGE_OFFSET] = p_i64MarkerOffset - PageTrailerSize;
                dr[USED_REC_CNT] = iUsedItem;

                if ((Int64)dr[FIRST_ID] >= 33 || i64LastObjectPageCount >= 4 || i64FreeSpaceInPage >= 0 || iRootPageRecordCount > 0)
                {

                    // Rewinds to the first entry so the helper walks the whole page.
                    p_binRead.BaseStream.Position = i32CurPosBefore;

                    BtreeDescNode descNode = new BtreeDescNode();
                    descNode.Level = iLevel;
                    descNode.ItemCount = iUsedItem;
                    descNode.Childs = new ArrayList();

                    Int32 iContentFlags = 0;

                    // Only the content flags are kept from this walk; the node itself is discarded
                    // below and nothing else from it reaches the table.
                    readDescLeafNodePageBoundaries32Bit(descNode, p_binRead, out iContentFlags);

                    dr[CONTENT_FLAG] = iContentFlags;
                    m_dTblDescNodes.Rows.Add(dr);

                    // Releases the children and data gathered for the temporary node, since only
                    // the DataRow outlives this call.
                    if (descNode.Childs != null)
                    {
                        descNode.Childs.Clear();
                        descNode.Childs = null;
                    }

                    if (descNode.Data != null)
                    {
                        descNode.Data = null;
                    }

                    _success = true;
                }
            }

            return _success;
        }

        /// <summary>
        /// Checks the four header bytes in front of a 0x8080 marker and, if they describe a leaf
        /// index page, records its ID range in m_dTblIndexNodes. Entries are 12 bytes: a 4-byte ID,
        /// a 4-byte offset adjusted by m_lngOffsetDiff, a 2-byte size and a 2-byte check value.
        /// Both the first and the last entry must point inside the file, with ID at least 4 and
        /// size 4 to 8192, before the row is added. Exceptions are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateBBTreePage(ref BinaryReader p_binRead, long p_i64MarkerOffset)
        {
            bool _success = false;

            if (p_binRead == null)
                return _success;

            // Saved so the scanning caller's reader is put back where it was once the page has
            // been checked.
            long i64CurrentPos = p_binRead.BaseStream.Position;

            try
            {
                long LeafItemCountOffset = 500;
                int LeafItemCount = 0;
                int LeafItemSize = 0;
                int LeafItemCountDup = 0;
                int LeafPageTypeRepeat = 0;

                // Header values a leaf page must carry: a used count of 1 to 41, a maximum count
                // of exactly 41, an entry size of 12 and a level byte of 0.
                int LeafRecordSize = 41;
                int LeafRecordSizeDup = 12;
                int LeafPageTypeRepeatAssert = 0;

                // On the scan buffer the reader sits two bytes past the marker after ReadUInt16,
                // so stepping back six bytes lands on the four header bytes just before the
                // marker.
                p_binRead.BaseStream.Position -= (2 + 2 + 1 + 1);

                {
                    LeafItemCount = p_binRead.ReadByte();
                    if (LeafItemCount > 0 && LeafItemCount <= LeafRecordSize)
                    {
                        LeafItemCountDup = p_binRead.ReadByte();
                        if (LeafItemCountDup == LeafRecordSize)
                        {
                            LeafItemSize = p_binRead.ReadByte();
                            if (LeafItemSize == LeafRecordSizeDup)
                            {
                                LeafPageTypeRepeat = p_binRead.ReadByte();
                                if (LeafPageTypeRepeat == LeafPageTypeRepeatAssert)
                                {
                                    // After the four header bytes the reader is back at the
                                    // marker, so subtracting 500 gives the page start, where the
                                    // first entry lies.
                                    p_binRead.BaseStream.Position = p_binRead.BaseStream.Position - LeafItemCountOffset;

                                    long i32CurPosBefore = p_binRead.BaseStream.Position;

                                    // Create Empty Row Objec
                                    DataRow dr = m_dTblIndexNodes.NewRow();

                                    // Fill Row Object
                                    dr[FIRST_ID] = p_binRead.ReadInt32();
                                    // Read as a 32-bit value and shifted by m_lngOffsetDiff before
                                    // it is bounded against fileSize.
                                    Int64 i64LastObjectPageOffset = p_binRead.ReadInt32() + m_lngOffsetDiff;
                                    Int16 i16LastObjectPageSize = p_binRead.ReadInt16();
                                    p_binRead.ReadInt16(); // Cyclic Redundancy Check(CRC)
                                    // Sanity test on the first entry; a page that fails it is
                                    // dropped without checking the last entry.
                                    if (i64LastObjectPageOffset > 0 && i64LastObjectPageOffset < fileSize && (Int64)dr[FIRST_ID] >= 4 && i16LastObjectPageSize >= 4 && i16LastObjectPageSize <= 8192)
                                    {
                                        // Twelve bytes have been read, so this lands on the last
                                        // used entry: for LeafItemCount 3, 12 + 24 - 12 = 24 bytes
                                        // from the page start, the third entry.
                                        p_binRead.BaseStream.Position += LeafItemSize * (LeafItemCount - 1) - LeafItemSize;

                                        dr[LAST_ID] = p_binRead.ReadInt32();

                                        i64LastObjectPageOffset = p_binRead.ReadInt32() + m_lngOffsetDiff;
                                        i16LastObjectPageSize = p_binRead.ReadInt16();
                                        p_binRead.ReadInt16(); // Cyclic Redundancy Check(CRC)
                                        // Page start, matching the position the entries were read
                                        // from; later page reads start at PAGE_OFFSET.
                                        dr[PAGE_OFFSET] = p_i64MarkerOffset - LeafItemCountOffset;
                                        dr[USED_REC_CNT] = LeafItemCount;

                                        if (i64LastObjectPageOffset > 0 && i64LastObjectPageOffset < fileSize && (Int64)dr[LAST_ID] >= 4 && i16LastObjectPageSize >= 4 && i16LastObjectPageSize <= 8192)
                                        {
                                            // Several scanner threads add to the same table, so
                                            // the insert is serialised on m_ObjLock.
                                            lock (m_ObjLock)
                                            {
                                                m_dTblIndexNodes.Rows.Add(dr);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    _success = false;
                                }

                            }
                            else
                            {
                                _success = false;
                            }
                        }
                        else
                        {
                            _success = false;
                        }
                    }
                    else
                    {
                        _success = false;
                    }
                }

                // Putting the position back keeps the caller's byte-by-byte marker scan in step.
                p_binRead.BaseStream.Position = i64CurrentPos;
            }
            catch (Exception ex)
            {

            }

            return _success;
        }

        /// <summary>
        /// Finds the descriptor entry with the given ID. It selects the m_dTblDescNodes rows whose
        /// FirstID..LastID range covers the ID, re-reads each page and parses its 16-byte entries
        /// of ID, descriptor ID, list ID and parent ID. If entries with the same ID turn up on more
        /// than one page, GetLatestObjects decides which one is returned. Exceptions are swallowed
        /// and whatever was found so far is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchDescNodeRecord(Int64 p_lRecordId, out BTreeDescLeafNode p_descLeafNode)
        {
            bool _success = false;
            p_descLeafNode = null;
            DataRow[] dr = null;
            // Collects every matching entry across pages, including the first, so duplicates can
            // be resolved afterwards.
            ArrayList removedItems = new ArrayList();

            try
            {

                if (m_dTblDescNodes == null || m_dTblDescNodes.Rows.Count == 0)
                {
                    _success = false;
                }
                else
                {
                    // The Select runs under g_ObjLock; the filter is built from a number, so for
                    // ID 1234 it reads FirstID <= 1234 AND LastID >= 1234.
                    lock (g_ObjLock)
                    {
                        string strRecordId = Convert.ToString(p_lRecordId);
                        string strFilter_DescLID = "FirstID <= " + strRecordId + " AND LastID >= " + strRecordId;
                        dr = m_dTblDescNodes.Select(strFilter_DescLID);
                    }

                    if (dr != null && dr.Length > 0)
                    {
                        int iIndex = 0;

                        MemoryStream memStream = null;
                        BinaryReader binRead = null;
                        byte[] bPagebuffer = null;

                        // In scan type 1 only the last row returned by Select is examined.
                        if (m_iScanType == 1) // search in last page
                        {
                            iIndex = dr.Length - 1;                            
                        }

                        for (; iIndex < dr.Length; iIndex++)
                        {
                            // Each candidate page is fetched as a fresh NODE_PAGE_SIZE buffer and
                            // parsed from its first entry up to the stored used-entry count.
                            getBuffer((Int64)dr[iIndex][PAGE_OFFSET], NODE_PAGE_SIZE, out bPagebuffer);

                            memStream = new MemoryStream(bPagebuffer);
                            binRead = new BinaryReader(memStream);

                            int iRecordCount = (int)dr[iIndex][USED_REC_CNT];

                            for (int i = 0; i < iRecordCount; i++)
                            {
                                BTreeDescLeafNode descLeafNode = new BTreeDescLeafNode();
                                descLeafNode.Id = binRead.ReadInt32();
                                descLeafNode.DescID = binRead.ReadInt32();
                                descLeafNode.ListID = binRead.ReadInt32();
                                descLeafNode.ParentID = binRead.ReadInt32();
                                descLeafNode.Unknown2 = 0;
                                descLeafNode.ChildNodes = null;

                                // Clearing bit 0 (and the sign bit) normalises the IDs before
                                // validation and lookup, e.g. 0x25 becomes 0x24.
                                descLeafNode.DescID = descLeafNode.DescID & 0x7FFFFFFFFFFFFFFE;
                                descLeafNode.ListID = descLeafNode.ListID & 0x7FFFFFFFFFFFFFFE;

                                // Entries outside these bounds are skipped and cannot match.
                                if (descLeafNode.Id >= 33 && descLeafNode.DescID >= 4 && descLeafNode.ListID >= 0 && descLeafNode.ParentID >= 0)
                                {
                                    // In scan type 0 an entry counts only if its descriptor ID,
                                    // and its list ID when nonzero, resolve through
                                    // SearchIndexNodeRecord; otherwise the next entry is tried.
                                    // This runs before the ID comparison, so every valid entry on
                                    // the page is looked up.
                                    if (m_iScanType == 0) // search every page
                                    {
                                        BTreeIndexLeafNode indexLeafNode = null;
                                        if (!SearchIndexNodeRecord(descLeafNode.DescID, out indexLeafNode))
                                            continue;

                                        if (descLeafNode.ListID > 0)
                                        {
                                            indexLeafNode = null;
                                            if (!SearchIndexNodeRecord(descLeafNode.ListID , out indexLeafNode))
                                                continue;
                                        }                                        
                                    }

                                    if (descLeafNode.Id == p_lRecordId)
                                    {
                                        if (p_descLeafNode == null)
                                        {
                                            p_descLeafNode = descLeafNode;
                                            removedItems.Add(descLeafNode);
                                        }
                                        else
                                        {
                                            removedItems.Add(descLeafNode);
                                        }

                                        _success = true;
                                        // Stops reading this page only; the outer loop still
                                        // visits later candidate pages, which is how duplicates of
                                        // the ID are gathered.
                                        break;
                                    }
                                }
                            }

                            binRead.Close();
                            binRead = null;
                            memStream.Close();
                            memStream = null;
                            bPagebuffer = null;
                        }
                    }

                    dr = null;

                    LeafNodeDictionary<Int64, BTreeDescLeafNode> dictLeavesDesc = null;

                    // With two or more matches, the dictionary built by GetLatestObjects supplies
                    // the result in place of the first match.
                    if (removedItems.Count > 1)
                    {
                        GetLatestObjects(ref removedItems, ref dictLeavesDesc);

                        p_descLeafNode = null;
                        dictLeavesDesc.TryGetValue(p_lRecordId, out p_descLeafNode);
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return _success;
        }

        /// <summary>
        /// Prefetches index entries for a batch of record IDs. It walks the page rows in
        /// p_dTblIndexes through a 1 MiB window of the memory-mapped file, parses up to 20 entries
        /// per page, caches each valid entry whose ID is requested in m_uniqueIndexDictList and
        /// removes that ID from p_arrRecordIDs. Both inputs are emptied in the finally block, so
        /// the caller's table and list are consumed by the call. Exceptions are logged as fatal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override bool getDataBlkOffsetsInAdvance(DataTable p_dTblIndexes, ArrayList p_arrRecordIDs)
        {
            bool _returnval = false;
           
            int iOffsetCntr = 0;

            int m_iArrCnt = 0;
            if (p_arrRecordIDs != null)
                m_iArrCnt = p_arrRecordIDs.Count;

            if (p_dTblIndexes == null || p_dTblIndexes.Rows.Count == 0 || p_arrRecordIDs == null || p_arrRecordIDs.Count == 0)
            {
                return _returnval;
            }

            try
            {
                CMemoryMappedFile m_cmPstMapViewFile = new CMemoryMappedFile(m_StrFileName, string.Empty);

                MemoryStream mMappedMemoryStream = null;
                BinaryReader mMappedBinaryReader = null;
                byte[] bBuffer = null;

                // Window size of 1 MiB; it is reduced only when a window would run past fileSize.
                Int32 buflen = 1024 * 1024;
                Int64 totalBytesRead = 0;

                int iCntr = 0;
                MemoryStream memStream = null;
                BinaryReader binReader = null;
                byte[] bPagebuffer = null;

                // tempoffset tracks the file offset where the current window starts; it begins at
                // the first row's page offset, where the first window is mapped.
                string strOffset = System.Convert.ToString(p_dTblIndexes.Rows[iCntr][PAGE_OFFSET]);
                Int64 offset = Int64.Parse(strOffset);
                Int64 tempoffset = offset;

                for (; iCntr < p_dTblIndexes.Rows.Count; iCntr++)
                {
                    strOffset = System.Convert.ToString(p_dTblIndexes.Rows[iCntr][PAGE_OFFSET]);
                    offset = Int64.Parse(strOffset);

                    if (bBuffer == null)
                        m_cmPstMapViewFile.ReadData(out bBuffer, offset, buflen, out totalBytesRead);

                    if (bBuffer != null && bBuffer.Length > 0)
                    {
                        if (mMappedMemoryStream == null)
                        {
                            mMappedMemoryStream = new MemoryStream(bBuffer);
                        }

                        if (mMappedBinaryReader == null)
                        {
                            mMappedBinaryReader = new BinaryReader(mMappedMemoryStream);
                        }

                        // Converts the page offset to a position inside the window, so rows are
                        // expected in ascending offset order from the window start. E.g. with the
                        // window at 100000, a page at 1148000 sits at 1048000, and 1048000 + 512
                        // fits in 1048576 bytes; a page at 1148200 does not fit and triggers a new
                        // window.
                        offset -= tempoffset;

                        if (offset + 512 <= mMappedMemoryStream.Length)
                        {
                            mMappedMemoryStream.Position = offset;
                        }
                        else
                        {
                            mMappedBinaryReader.Close();
                            mMappedBinaryReader = null;
                            mMappedMemoryStream.Close();
                            mMappedMemoryStream = null;
                            bBuffer = null;
                            // Back to an absolute offset, which becomes the start of the next
                            // window.
                            offset += tempoffset;
                            tempoffset = offset;

                            // Clamps the window so it ends at fileSize; e.g. with 300000 bytes
                            // left the window is 300000 bytes.
                            if ((offset + buflen) > fileSize)
                            {
                                buflen = (int)(fileSize - offset);
                            }

                            m_cmPstMapViewFile.ReadData(out bBuffer, offset, buflen, out totalBytesRead);

                            if (mMappedMemoryStream == null)
                            {
                                mMappedMemoryStream = new MemoryStream(bBuffer);
                            }

                            if (mMappedBinaryReader == null)
                            {
                                mMappedBinaryReader = new BinaryReader(mMappedMemoryStream);                            
                            }
                        }

                        bPagebuffer = mMappedBinaryReader.ReadBytes(NODE_PAGE_SIZE);

                        // A short read near the end of a window or of the file fails this length
                        // check, and the row is left unprocessed.
                        if (bPagebuffer != null && bPagebuffer.Length == NODE_PAGE_SIZE)
                        {
                            memStream = new MemoryStream(bPagebuffer);
                            binReader = new BinaryReader(memStream);

                            int iRecordCount = (int)p_dTblIndexes.Rows[iCntr][USED_REC_CNT];

                            // At most 20 entries per page are examined, even when the stored count
                            // is higher.
                            for (int i = 0; i < 20 && i < iRecordCount; i++)
                            {
                                BTreeIndexLeafNode indexLeafNode = new BTreeIndexLeafNode();
                                indexLeafNode.Id = binReader.ReadInt32();
                                indexLeafNode.Offset = binReader.ReadInt32() + m_lngOffsetDiff;
                                indexLeafNode.Size = binReader.ReadInt16();
                                indexLeafNode.Unknown = binReader.ReadInt16();
                                indexLeafNode.AllocTableOffset = 0;
                                indexLeafNode.ChildNodes = null;

                                // Same entry bounds as SearchIndexNodeRecord: ID at least 4,
                                // adjusted offset at least 18432, size 4 to 8192.
                                if (indexLeafNode.Id >= 4 && indexLeafNode.Offset >= 18432 && indexLeafNode.Size >= 4 && indexLeafNode.Size <= 8192)
                                {
                                    // Removing a found ID keeps it from matching again on a later
                                    // page, so the first valid entry seen for an ID wins;
                                    // ContainsKey keeps an entry that is already cached.
                                    if (p_arrRecordIDs.Contains(indexLeafNode.Id))
                                    {
                                        if (!m_uniqueIndexDictList.ContainsKey(indexLeafNode.Id))
                                            m_uniqueIndexDictList.Add(indexLeafNode.Id, indexLeafNode);
                                        iOffsetCntr++;
                                        p_arrRecordIDs.Remove(indexLeafNode.Id);
                                    }
                                }                                
                            }

                            binReader.Close();
                            binReader = null;
                            memStream.Close();
                            memStream = null;
                            bPagebuffer = null;

                            // The processed row is removed and the counter stepped back, so the
                            // next row, which shifts into this index, is not skipped.
                            p_dTblIndexes.Rows.RemoveAt(iCntr);
                            iCntr--;
                        }
                    }
                }

                if (m_cmPstMapViewFile != null)
                {
                    m_cmPstMapViewFile.Dispose();
                    m_cmPstMapViewFile = null;
                }
            }
            catch (Exception ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
            }
            finally
            {
                // Runs on every exit: the caller's table rows and ID list are cleared; nulling the
                // parameters only affects the local references.
                if (p_dTblIndexes != null)
                {
                    p_dTblIndexes.Rows.Clear();
                    p_dTblIndexes = null;
                }

                if (p_arrRecordIDs != null)
                {
                    p_arrRecordIDs.Clear();
                    p_arrRecordIDs = null;
                }
            }

            return _returnval;
        }

        /// <summary>
        /// Resolves an ID to its index entry, first from m_uniqueIndexDictList and otherwise by
        /// reading the pages getIndexPages returns. A cache miss clears the whole cache, and then
        /// every valid entry on each page read is added to it, so neighbouring IDs on the same page
        /// hit the cache on later calls. Exceptions are swallowed, and the result is false unless
        /// the match was recorded before the failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchIndexNodeRecord(Int64 p_lRecordId, out BTreeIndexLeafNode p_IndexLeafNode)
        {
            bool _success = false;
            p_IndexLeafNode = null;

            if (m_uniqueIndexDictList != null && m_uniqueIndexDictList.Count > 0)
            {
                if (m_uniqueIndexDictList.TryGetValue(p_lRecordId, out p_IndexLeafNode))
                {
                    return true;
                }
            }

            try
            {
                if (m_uniqueIndexDictList != null && m_uniqueIndexDictList.Count > 0)
                {
                    m_uniqueIndexDictList.Clear();
                }

                DataRow[] dr = null;

                // getIndexPages runs under m_ObjLock, the lock validateBBTreePage holds when
                // adding index rows.
                lock (m_ObjLock)
                {
                    dr = getIndexPages(p_lRecordId);
                }

                if (dr != null && dr.Length > 0)
                {
                    int iIndex = 0;

                    if (m_iScanType == 1)
                    {
                        // search in last page
                        iIndex = dr.Length - 1;
                    }

                    MemoryStream memStream = null;
                    BinaryReader binRead = null;
                    byte[] bPagebuffer = null; 

                    // The loop ends after the page that yields the match; the remaining entries on
                    // that page are still parsed and cached.
                    for (; iIndex < dr.Length && !_success; iIndex++)
                    {                        
                        getBuffer((Int64)dr[iIndex][PAGE_OFFSET], NODE_PAGE_SIZE, out bPagebuffer);

                        memStream = new MemoryStream(bPagebuffer);
                        binRead = new BinaryReader(memStream);

                        int iRecordCount = (int)dr[iIndex][USED_REC_CNT];

                        for (int i = 0; i < iRecordCount; i++)
                        {
                            BTreeIndexLeafNode indexLeafNode = new BTreeIndexLeafNode();
                            indexLeafNode.Id = binRead.ReadInt32();
                            indexLeafNode.Offset = binRead.ReadInt32() + m_lngOffsetDiff;
                            indexLeafNode.Size = binRead.ReadInt16();
                            // This layout reads the last 2 bytes into AllocTableOffset, while
                            // getDataBlkOffsetsInAdvance reads them into Unknown.
                            indexLeafNode.AllocTableOffset = binRead.ReadInt16();
                            indexLeafNode.ChildNodes = null;

                            // Entries outside these bounds are neither returned nor cached.
                            if (indexLeafNode.Id >= 4 && indexLeafNode.Offset >= 18432 && indexLeafNode.Size >= 4 && indexLeafNode.Size <= 8192)
                            {
                                // In scan type 0 the entry must also pass
                                // validatePageTrailer32Bit; scan type 1 skips that check.
                                if (m_iScanType != 0 || validatePageTrailer32Bit(indexLeafNode))
                                {
                                    // Only the first entry with the requested ID is returned, and
                                    // a later duplicate is not cached because its ID is already a
                                    // key, so the cache also keeps the first one seen.
                                    if (p_IndexLeafNode == null)
                                    {
                                        if (indexLeafNode.Id == p_lRecordId)
                                        {
                                            p_IndexLeafNode = indexLeafNode;
                                            _success = true;
                                        }
                                    }
                                    if (!m_uniqueIndexDictList.ContainsKey(indexLeafNode.Id))
                                    {
                                        m_uniqueIndexDictList.Add(indexLeafNode.Id, indexLeafNode);
                                    }
                                }
                            }
                        }

                        binRead.Close();
                        binRead = null;
                        memStream.Close();
                        memStream = null;
                        bPagebuffer = null;
                    }
                }

                dr = null;
            }
            catch (Exception ex)
            {

            }

            return _success;
        }

        /// <summary>
        /// Scanner thread body that reads the memory-mapped file in chunks of config.iBufferSize
        /// and tests every byte position for a 0x8080 or 0x8181 marker. Each marker goes to
        /// validateBBTreePage or validateNBTreePage, which add accepted pages to the node tables.
        /// Progress is reported as this thread's share of 30 percent, and config.doneEvent is set
        /// when m_StopFlag stops the thread or the loop completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void searchObjectsMarkerThread(object param)
        {
            //initialize here
            threadParam config = (threadParam)param;

            // Rejects a missing mapped file, a start or end outside 0..fileSize, a reversed range
            // and a zero buffer size by returning at once.
            if (config.CmemoryMappedFile == null ||
                config.startPos < 0 || config.startPos > fileSize ||
                config.startPos > config.endPos ||
                config.endPos > fileSize || config.iBufferSize == 0)
                return;

            int iProgress = 0;
            int iPrevProgress = 0;

            int iBufferSize = config.iBufferSize;

            try
            {
                int numBytesInBuffer = 0;
                ushort iPageType;
                Int64 i64CurPos = 0;
                Int64 l_Offset = 0;
                Int64 totalBytesRead = 0;
                byte[] bufferBlock;

                MemoryStream mStream = null;
                BinaryReader mReader = null;

                Int64 PageTrailerSize = 500;

                MemoryStream memStreamSub = null;
                BinaryReader binReadSub = null;
                byte[] bPageBufferSub = null;
                // read the pages from the start 

                for (; (numBytesInBuffer = config.CmemoryMappedFile.ReadData(out bufferBlock, totalBytesRead, iBufferSize, out l_Offset)) > 1 && (numBytesInBuffer + totalBytesRead <= config.endPos); )
                {
                    if (m_StopFlag)
                    {
                        if (config.doneEvent != null)
                            config.doneEvent.Set();
                        return;
                    }

                    try
                    {
                        mStream = new MemoryStream(bufferBlock);
                        mReader = new BinaryReader(mStream);

                        // File offset of the chunk's end, so correctOffset - bufferBlock.Length +
                        // i is the file offset of byte i.
                        Int64 correctOffset = numBytesInBuffer + totalBytesRead;

                        // Stops one byte before the chunk end, since each step reads two bytes,
                        // and only takes markers more than two bytes before config.endPos.
                        for (int i = 0; i < bufferBlock.Length - 1 && (correctOffset - bufferBlock.Length + i) < (config.endPos - 2); i++)
                        {
                            // Every byte position is tried, so markers at odd offsets are found
                            // too.
                            mStream.Position = i;
                            iPageType = mReader.ReadUInt16();

                            if (0x8080 == iPageType || 0x8181 == iPageType)
                                i64CurPos = correctOffset - bufferBlock.Length + i;

                            switch (iPageType)
                            {
                                case 0x8080:
                                    //find pakka BB page   
                                    if (i64CurPos < config.CmemoryMappedFile.Length)
                                    {
                                        // When the marker is within NODE_PAGE_SIZE of the chunk
                                        // start, the 500 bytes before it may lie in the previous
                                        // chunk, so getStreamOnBufBoundary supplies a separate
                                        // stream around the marker. Markers within the first 500
                                        // bytes of the file fall to the chunk reader instead.
                                        if (i < NODE_PAGE_SIZE && i64CurPos > PageTrailerSize)
                                        {
                                            if (getStreamOnBufBoundary(i64CurPos, PageTrailerSize, out memStreamSub, out binReadSub, out bPageBufferSub))
                                            {
                                                validateBBTreePage(ref binReadSub, i64CurPos);
                                                memStreamSub.Close();
                                                binReadSub.Close();
                                                memStreamSub = null;
                                                binReadSub = null;
                                                bPageBufferSub = null;
                                            }
                                        }
                                        else
                                        {
                                        // The chunk reader sits just past the marker, and
                                        // validateBBTreePage puts it back there on normal return,
                                        // so the byte loop is unaffected.
                                        validateBBTreePage(ref mReader, i64CurPos);
                                        }
                                    }
                                    break;

                                case 0x8181:
                                    //check NBTree page                                    
                                    if (i64CurPos < config.CmemoryMappedFile.Length)
                                    {
                                        if (i < NODE_PAGE_SIZE && i64CurPos > PageTrailerSize)
                                        {
                                            if (getStreamOnBufBoundary(i64CurPos, PageTrailerSize, out memStreamSub, out binReadSub, out bPageBufferSub))
                                            {
                                                validateNBTreePage(ref binReadSub, i64CurPos);
                                                memStreamSub.Close();
                                                binReadSub.Close();
                                                memStreamSub = null;
                                                binReadSub = null;
                                                bPageBufferSub = null;
                                            }
                                        }
                                        else
                                        {
                                        validateNBTreePage(ref mReader, i64CurPos);
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }

                        if (mReader != null)
                        {
                            mReader.Close();
                            mReader = null;
                        }

                        if (mStream != null)
                        {
                            mStream.Close();
                            mStream = null;
                        }

                        if (bufferBlock != null)
                            bufferBlock = null;

                        // Share of 30 percent for this thread with integer division: with 4
                        // threads 30 / 4 is 7, so halfway through the range reports 3.
                        iProgress = (int)((long)(((totalBytesRead + numBytesInBuffer - config.startPos) * (30 / m_iNoOfThreads)) / (config.endPos - config.startPos)));

                        // Progress is reported only when the value grows, so a repeated value is
                        // not re-sent to ItemFound or updateReaderPercentage.
                        if (iProgress > iPrevProgress)
                        {
                            if (ItemFound != null)
                                ItemFound(iProgress, (int)m_iThreadBytesRead);
                            this.updateReaderPercentage(iProgress);
                                
                            iPrevProgress = iProgress;
                        }

                        // Advancing by one byte less than was read overlaps consecutive chunks by
                        // one byte, so a marker whose two bytes straddle a chunk boundary is still
                        // read: a 4096-byte chunk at 0 is followed by one starting at 4095.
                        totalBytesRead += numBytesInBuffer - 1;
                    }
                    catch (Exception ex)
                    {
                        // A failing chunk is logged with the offset of its end and the file size.
                        m_objLogFile.Fatal("searchObjectsMarkerThread: Exception at file offset : " + (totalBytesRead + numBytesInBuffer).ToString() + "file size : " + fileSize.ToString() + "; Exception 1: " + ex.Message);
                    }
                }

                if (config.doneEvent != null)
                    config.doneEvent.Set();
            }
            catch (Exception e)
            {
                // Log to file
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
            }
            finally
            {
                // The thread's last progress value is kept in m_iPrevPercentage however the method
                // exits.
                m_iPrevPercentage = iProgress;                
            }
        }

        /// <summary>
        /// Scanner thread body that reads config.fstream in 256 KiB chunks from config.startPos. It
        /// records the file offset of each 0x8080 marker in m_arrIndexMarkLst and each 0x8181
        /// marker in m_arrDescMarkLst without validating any page. The lists and
        /// m_iThreadProgressBar are shared with other threads and updated under lock(this).
        /// config.doneEvent must be non-null, because it is set without a check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void findObjectsMarkerThread(object param)
        {
            ushort i16CurPageType = 0;

            int iProgress = 0;
            int iPrevProgress = 0;

            byte[] bArrPglnFileBytes = null;
            Stream mStream = null;
            BinaryReader mBReader = null;

            threadParam config = (threadParam)param;

            FileStream fstream = config.fstream;

            BinaryReader reader = new BinaryReader(fstream);

            try
            {
                fstream.Position = config.startPos;

                int _FileCnt = 0;

                // Last marker offset this thread recorded; after an exception the stream is
                // rewound here to retry.
                long search_LastPageTraileMarkerOffset = 0;

                // read the pages from the start 

                while (fstream.Position <= config.endPos && (bArrPglnFileBytes = reader.ReadBytes(0x40000)).Length > 0)
                {
                    if (m_StopFlag)
                    {
                        config.doneEvent.Set();
                        return;
                    }

                    try
                    {
                        mStream = new MemoryStream(bArrPglnFileBytes);

                        mBReader = new BinaryReader(mStream);

                        _FileCnt = 0;

                        // Stops one byte short of the chunk end and only takes markers more than
                        // two bytes before config.endPos, as in searchObjectsMarkerThread.
                        for (; _FileCnt < bArrPglnFileBytes.Length - 1 && fstream.Position - bArrPglnFileBytes.Length + _FileCnt < config.endPos - 2; _FileCnt++)
                        {
                            mStream.Position = _FileCnt;
                            i16CurPageType = mBReader.ReadUInt16();

                            switch (i16CurPageType)
                            {
                                case 0x8080: // BB - Block B-Tree - BBT index leaf nodes

                                    lock (this)
                                    {
                                        // fstream.Position is the end of the chunk just read, so
                                        // subtracting its length and adding the index gives the
                                        // marker's file offset.
                                        search_LastPageTraileMarkerOffset = fstream.Position - bArrPglnFileBytes.Length + _FileCnt;
                                        m_arrIndexMarkLst.Add(search_LastPageTraileMarkerOffset);
                                    }

                                    break;

                                case 0x8181: // NBT - Node B-tree - NBD Index Leaves BTree Desc leaves

                                    lock (this)
                                    {
                                        search_LastPageTraileMarkerOffset = fstream.Position - bArrPglnFileBytes.Length + _FileCnt;
                                        m_arrDescMarkLst.Add(search_LastPageTraileMarkerOffset);
                                    }                                    
                                    break;
                            }
                        }

                        // Share of 50 percent for this thread: with 3 threads 50 / 3 is 16, so the
                        // three threads together reach at most 48.
                        iProgress = (int)((long)(((fstream.Position - config.startPos) * (50 / m_iNoOfThreads)) / (config.endPos - config.startPos)));

                        if (iProgress > iPrevProgress)
                        {
                            lock (this)
                            {
                                // Only the increase is added to the shared total, so the total
                                // sums each thread's share.
                                m_iThreadProgressBar += iProgress - iPrevProgress;
                                if (ItemFound != null)
                                    ItemFound(m_iThreadProgressBar, 0);

                                this.updateReaderPercentage(m_iThreadProgressBar);
                            }

                            iPrevProgress = iProgress;
                        }

                        // Steps back one byte so the next chunk overlaps this one and a marker
                        // split across the boundary is seen; skipped within two bytes of
                        // config.endPos.
                        if (config.endPos - (fstream.Position - 1) > 2)
                        {
                            fstream.Position = fstream.Position - 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Fatal("findObjectsMarker: Exception at file offset : " + fstream.Position.ToString() + "file size : " + fileSize.ToString() + "; Exception 1: " + ex.Message);

                        // Retries from the last marker found while the range is unfinished;
                        // otherwise the loop stops.
                        if (fstream.Position < config.endPos)
                        {
                            fstream.Position = search_LastPageTraileMarkerOffset;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                config.doneEvent.Set();

                m_objLogFile.Info("findObjectsMarker: File scanned successfully from " + config.startPos + " to " + config.endPos);
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("findObjectsMarker: Exception scanning file; Exception 2: " + ex.Message);
            }
        }

        /// <summary>
        /// Makes a value fit in one CSV field. Line breaks become ';', a lone carriage return
        /// becomes a space, double and single quotes become a backtick, and commas become ';'.
        /// Environment.NewLine is replaced first, so on Windows a CR LF pair yields one ';' rather
        /// than a space and ';'. For example a,b followed by CR LF and c becomes a;b;c. A null
        /// value throws inside the try, the exception is swallowed, and the value stays null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void removeInvalidCharacters(ref string f_strTempValue)
        {
            try
            {
                if (f_strTempValue.Contains(Environment.NewLine))
                {
                    f_strTempValue = f_strTempValue.Replace(Environment.NewLine, ";");
                }
                if (f_strTempValue.Contains("\n"))
                {
                    f_strTempValue = f_strTempValue.Replace("\n", ";");
                }
                if (f_strTempValue.Contains("\r"))
                {
                    f_strTempValue = f_strTempValue.Replace("\r", " ");
                }
                if (f_strTempValue.Contains("\""))
                {
                    f_strTempValue = f_strTempValue.Replace("\"", "`");
                }
                if (f_strTempValue.Contains("'"))
                {
                    f_strTempValue = f_strTempValue.Replace("'", "`");
                }
                if (f_strTempValue.Contains(","))
                {
                    f_strTempValue = f_strTempValue.Replace(",", ";");
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Writes a DataTable to p_strDestPath as comma-separated text: a header line of column
        /// names, then one line per row, leaving out any column named in p_arrStrIgnoreColNames.
        /// Cell text passes through removeInvalidCharacters, and DBNull cells are left empty.
        /// Returns false for a null table, an empty path or an exception. ExportProgress receives a
        /// percentage after each row and 100 at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool exportDataTableToCSV(DataTable p_dataTableObj, string p_strDestPath, string[] p_arrStrIgnoreColNames)
        {
            int m_iExportCnt = 0;
            int m_iProgressCurrentVal = 0;
            int iTotalCols = 0;
            int iRowIgnoreIndex = -1;
            bool[] arrBRowFlags = null;

            string m_strTemp = "";
            StreamWriter wFile = null;

            // A null path passes this test; the StreamWriter constructor then throws and the catch
            // returns false.
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
            {
                return false;
            }

            try
            {
                // Creates the file, or overwrites an existing one.
                wFile = new StreamWriter(p_strDestPath);

                if (wFile == null)
                {
                    return false;
                }

                iTotalCols = p_dataTableObj.Columns.Count;

                // A table with no columns returns true without writing a line.
                if(iTotalCols <= 0)
                {
                    return true;
                }

                arrBRowFlags = new bool[iTotalCols];
                // Ignore names that are not columns of the table are passed over; matching columns
                // are flagged by index.
                if (p_arrStrIgnoreColNames != null)
                {
                    foreach (string element in p_arrStrIgnoreColNames)
                    {
                        iRowIgnoreIndex = -1;

                        if ((iRowIgnoreIndex = p_dataTableObj.Columns.IndexOf(element)) != -1)
                        {
                            arrBRowFlags[iRowIgnoreIndex] = true;
                        }
                    }
                }

                for (int num = 0; num < iTotalCols; num++)
                {
                    if (!arrBRowFlags[num])
                    {
                        wFile.Write(p_dataTableObj.Columns[num]);

                        // The separator follows every kept column except the table's last one,
                        // judged by column index.
                        if (num < iTotalCols - 1)
                        {
                            wFile.Write(",");
                        }
                    }
                }

                wFile.Write(wFile.NewLine);

                foreach (DataRow row in p_dataTableObj.Rows)
                {
                    try
                    {
                        for (int index = 0; index < iTotalCols; index++)
                        {
                            if (!arrBRowFlags[index])
                            {
                                m_strTemp = "";
                                if (!Convert.IsDBNull(row[index]))
                                {
                                    m_strTemp = row[index].ToString();

                                    removeInvalidCharacters(ref m_strTemp);

                                    wFile.Write(m_strTemp);
                                }
                                if (index < iTotalCols - 1)
                                {
                                    wFile.Write(",");
                                }
                            }
                        }

                        wFile.Write(wFile.NewLine);
                    }
                    catch (Exception ex)
                    {
                        PSTReaderManager.m_objLogFile.Fatal("exportDataTableToCSV: Exception exporting contacts no:" + m_iExportCnt + "; Exception 1: " + ex.Message);
                    }
                    m_iExportCnt++;

                    // E.g. 3 of 8 rows gives 37 percent; with no rows this loop never runs, so
                    // there is no division by zero.
                    m_iProgressCurrentVal = (m_iExportCnt * 100) / p_dataTableObj.Rows.Count;

                    if (ExportProgress != null)
                        ExportProgress(m_iProgressCurrentVal, 0);
                }

                if (wFile != null)
                    wFile.Close();

                m_iProgressCurrentVal = 100;
                if (ExportProgress != null)
                    ExportProgress(m_iProgressCurrentVal, 0);

                return true;
            }
            catch (Exception ex)
            {
                if (wFile != null)
                    wFile.Close();

                PSTReaderManager.m_objLogFile.Fatal("exportDataTableToCSV: Exception exporting contacts no:" + m_iExportCnt + "; Exception 2: " + ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Builds one row of p_dTblFolders from a descriptor entry. It resolves the descriptor ID
        /// to an index entry, reads the block into a MessageItem with readDescBlock, then stores
        /// the entry ID under Folder ID. Each property with RefType 0x1E, 0x1F, 0x3 or 0xB is
        /// stored under a column named by its ItemType in lowercase hex. Columns are added on first
        /// use, so the table's schema grows with the properties met. Returns false when the lookup
        /// fails, the block would run past fileSize, or readDescBlock fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readFolderObject(ref BTreeDescLeafNode p_contactObj, ref DataTable p_dTblFolders)
        {
            MessageItem i = new MessageItem();

            BTreeIndexLeafNode indexLeafObj = null;
            MessageItem.listdata m_oListData;

            int iRowVal = 0;
            int iTotalRows = 0;
            Int64 i64IndexOffset = 0;

            object m_oTpVal = new object();

            //m_lDataID is because of pointer difference of 32 bit and 64 bit files
            i64IndexOffset = p_contactObj.DescID & 0xFFFFFFFE;
            Int64 m_lDataID = p_contactObj.ListID;

            if (1 == m_iScanType)
            {
                // first call in last page mode
                FindRecord(p_contactObj.Id, p_contactObj.DescID, 0);
            }

            // The masked descriptor ID keeps the low 32 bits with bit 0 cleared, e.g. 0x121
            // becomes 0x120; a zero result skips the lookup and returns false.
            if (i64IndexOffset > 0 && SearchIndexNodeRecord(i64IndexOffset, out indexLeafObj))
            {
                // Rejects an index entry whose block would extend past the end of the file.
                if (indexLeafObj.Offset + indexLeafObj.Size <= fileSize)
                {
                    if (!readDescBlock(ref iRowVal, ref iTotalRows, ref indexLeafObj, ref i))
                        return false;
                }
                else
                    return false;
            }
            else
            {
                return false;
            }

            string strTemp = "";
            bool bIsCharValue = false;
            string strColumnName = "";
            
            DataRow dr = p_dTblFolders.NewRow();

            // The ID column is added once and filled for every row, even when no properties are
            // read.
            strColumnName = "Folder ID";            
            if (!p_dTblFolders.Columns.Contains(strColumnName))
            {
                p_dTblFolders.Columns.Add(strColumnName, typeof(string));
            }
            if (p_dTblFolders.Columns.Contains(strColumnName))
            {
                dr[strColumnName] = p_contactObj.Id.ToString();
            }

            try
            {
                foreach (MessageItem.listdata element in i.DataItems)
                {
                    m_oListData = element;
                    strTemp = "";
                    bIsCharValue = false;

                    // Only these property types are read; the value from getItemValue is cast to a
                    // string and stored as text.
                    if (m_oListData.RefType == 0x1E || m_oListData.RefType == 0x1F || m_oListData.RefType == 0x3 || m_oListData.RefType == 0xB)
                    {
                        getItemValue(ref i, ref m_oListData, ref m_oTpVal);

                        strTemp = (string)m_oTpVal;
                        bIsCharValue = true;
                    }

                    if (bIsCharValue)
                    {
                        // The column name is the property type in lowercase hex with no prefix,
                        // e.g. 0x3001 gives 3001.
                        strColumnName = m_oListData.ItemType.ToString("x");
                        if (!p_dTblFolders.Columns.Contains(strColumnName))
                        {
                            p_dTblFolders.Columns.Add(strColumnName, typeof(string));
                        }
                        if (p_dTblFolders.Columns.Contains(strColumnName))
                        {
                            dr[strColumnName] = strTemp;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            // The row is added even if the property loop threw part-way, holding the values set
            // before the failure.
            p_dTblFolders.Rows.Add(dr);

            return true;
        }

        /// <summary>
        /// Writes m_dTblEmail to p_strDestPath as CSV with no columns left out and returns
        /// exportDataTableToCSV's result; an exception outside that call is logged and gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool exportAsCSV(string p_strDestPath)
        {
            try
            {
                bool bret;

                if (exportDataTableToCSV(m_dTblEmail, p_strDestPath, null))
                {
                    bret = true;
                }
                else
                {
                    bret = false;
                }

                return bret;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("exportAsCSV: Exception exporting file : " + p_strDestPath + "; Exception 3: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Turns one raw block into page 0 of p_tempTblObj. DecryptCompressibleBlk decrypts the
        /// buffer for p_DIDNodeObj.Size bytes, the buffer becomes the sole entry of a new
        /// ByteArrPages list, and readPageMetaData(0) parses it. If bytes 2 and 3 are 0xEC and
        /// 0xBC, readMappingRecord also runs and can set p_iMailItemType. A null or empty buffer,
        /// any failing step or an exception gives false; exceptions are logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readCompressibleBlock_Buffer(ref byte[] p_bytArrComprBlk, ref int p_iMailItemType, ref BTreeIndexLeafNode p_DIDNodeObj, ref MessageItem p_tempTblObj)
        {
            if (p_bytArrComprBlk == null || p_bytArrComprBlk.Length == 0)
                return false;

            try
            {
                // Replacing ByteArrPages and PDataPages drops pages from any earlier block, so
                // index 0 below refers to this buffer.
                p_tempTblObj.ByteArrPages = new ArrayList();

                if (!DecryptCompressibleBlk(ref p_bytArrComprBlk, p_DIDNodeObj.Size))
                {
                    return false;
                }

                p_tempTblObj.ByteArrPages.Add(p_bytArrComprBlk);
                p_tempTblObj.PDataPages = new ArrayList();

                if (!readPageMetaData(0, ref p_tempTblObj))
                {
                    return false;
                }

                // Reads the bytes as DecryptCompressibleBlk left them; a buffer shorter than four
                // bytes throws here and the catch returns false.
                if (p_bytArrComprBlk[2] == 0xec && p_bytArrComprBlk[3] == 0xbc)
                {
                    if (!readMappingRecord(ref p_iMailItemType, ref p_tempTblObj))
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);

                return false;
            }
        }
    }
}
