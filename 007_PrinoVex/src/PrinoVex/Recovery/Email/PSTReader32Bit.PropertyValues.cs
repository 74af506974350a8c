/*
 * Reads an item's property data from a PST file in the 32-bit layout and turns raw bytes into
 * typed values. readXBlock follows an item's block list on disk and passes each block to
 * decryptNodePage. It then builds metadata for every page in ByteArrPages and calls
 * readMappingRecord, which reads fixed 8-byte property entries into DataItems and sets the mail
 * item type through getMailItemType. getItemValue dispatches on a property's RefType to typed
 * readers; each first calls readRefValuefull to find the bytes, either in the item's
 * ListDNodesItemsData cache or as a slice of a loaded page. read7CRows parses a table header, its
 * column descriptors and its fixed-size rows from the same pages, and every reader indexes
 * ByteArrPages and PDataPages by the same page number, so pages and their index arrays must be
 * loaded first.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Loads an item stored as a list of blocks, whose list node sits at p_IndexNodeObj.Offset,
        /// and parses its property map. Returns true only when every listed block id was found, the
        /// encryption value read from the first block is accepted, every block passes
        /// decryptNodePage, every page passes readPageMetaData and readMappingRecord succeeds.
        /// Every other path, including an exception, returns false. p_iMailItemType receives the
        /// type that readMappingRecord derives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private bool readXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            #region Declaration
            BTreeIndexLeafNode nextIndexNodeObj, subNextIndexNodeObj; nextIndexNodeObj = subNextIndexNodeObj = default(BTreeIndexLeafNode);

            ArrayList XNodes = null;
            int numEnt = 0;
            int bSize = 0;
            long nextblockid = 0;
            int index = 0;
            int encryptionData = 0;
            int i = 0;
            #endregion
            try
            {
                // Header layout at the node offset: 2 skipped bytes, a 16-bit entry count, a
                // 32-bit total size, then one 4-byte block id per entry.
                m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16(); 
                // Masking with 0xffff keeps the count unsigned, so a stored 0xFFFF (read as -1)
                // becomes 65535 instead of a negative loop bound.
                numEnt = m_BinaryReader.ReadInt16() & 0xffff;//2-4 numEnt
                bSize = m_BinaryReader.ReadInt32();//4-8 bSize
                p_contItemObj.Size = bSize;

                // An existing list is reused, so ids are appended to whatever DescIDNodes already
                // holds, and the count check below sees those older entries too.
                if (p_contItemObj.DescIDNodes == null) p_contItemObj.DescIDNodes = new ArrayList();
                XNodes = p_contItemObj.DescIDNodes;
                // Stops after numEnt ids or once no more than 4 bytes remain in the file, so a
                // truncated list ends early and then fails the count check below.
                while (index < numEnt && m_fileStream.Position + 4 < m_fileStream.Length)
                {
                    #region Search for leaf node with the BlockId
                    {
                        nextblockid = 0;

                        // A fresh node is created for each id; when the search fails the loop
                        // breaks before that node is added.
                        nextIndexNodeObj = new BTreeIndexLeafNode();

                        // An int masked with a uint constant yields a long, so the id is taken as
                        // an unsigned 32-bit value. Clearing bit 0 next maps 0x1235 and 0x1234 to
                        // the same id, 0x1234.
                        nextblockid = m_BinaryReader.ReadInt32() & 0xffffffff;
                        nextblockid &= 0xfffffffe;

                        // Saved because the searches below move the shared file stream; the
                        // position is restored before the next id is read.
                        long savedpos = m_fileStream.Position;

                        // With scan type 1, SearchRecord32Bit runs against the block B-tree root
                        // before the index lookup; its result is not used here.
                        if (1 == m_iScanType)
                            SearchRecord32Bit(nextblockid, m_BrefBlockBTreeRootNode);

                        // After masking, the id can only be zero here (a stored 0 or 1), and that
                        // ends the list.
                        if (nextblockid <= 0)
                            break;

                        // An id without an index record ends the loop, leaving fewer nodes than
                        // numEnt.
                        if (false == SearchIndexNodeRecord(nextblockid, out nextIndexNodeObj))//fimd attribute record from disk by scanning
                        {
                            break;

                            // Node not found
                        }
                        m_fileStream.Position = savedpos;
                    }
                    #endregion

                    XNodes.Add(nextIndexNodeObj);
                    index++;
                }//while (index < numEnt)

                // Any shortfall from the loop above fails the whole item before decryption is
                // attempted.
                if (XNodes != null && XNodes.Count != numEnt)
                {
                    return false;
                }

                if (XNodes != null && XNodes.Count >= 1)
                {
                    #region Find the Encryption Flags
                    // The encryption value is read from the first block only, stored on the item,
                    // and then applied to every block.
                    subNextIndexNodeObj = (BTreeIndexLeafNode)XNodes[0];
                    getEncryptionType(ref encryptionData, ref subNextIndexNodeObj);
                    p_contItemObj.EnryptionType = encryptionData;
                    #endregion
                }
                else
                {
                    return false;
                }

                // Only the values 0, 1, 2, 8, 9 and 10 are accepted; any other value aborts before
                // a page is decrypted.
                if (encryptionData != 1 &&
                   encryptionData != 2 &&
                   encryptionData != 0 &&
                   encryptionData != 9 &&
                   encryptionData != 10 &&
                   encryptionData != 8)
                {
                    return false;
                }

                if (p_contItemObj.ByteArrPages == null) p_contItemObj.ByteArrPages = new ArrayList();

                if (numEnt == XNodes.Count)
                {
                    foreach (BTreeIndexLeafNode objNode in XNodes)
                    {
                        {
                            // Blocks are handed to decryptNodePage in list order with the same
                            // item; a single failure aborts the item.
                            if (false == decryptNodePage(encryptionData, objNode, ref p_contItemObj))
                                return false;
                        }
                    }
                }
                if (XNodes.Count == numEnt)
                {
                    if (p_contItemObj.PDataPages == null) p_contItemObj.PDataPages = new ArrayList();
                    // Calls readPageMetaData once for each entry of ByteArrPages, passing its
                    // index; any failure aborts before the property map is read.
                    for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                    {
                        #region Read common page data
                        if (false == readPageMetaData(i, ref p_contItemObj))
                            return false;
                        #endregion
                    }
                    // Read 7c header table
                    if (false == readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                        return false;

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from anywhere above, such as a read past the end of the file, are
                // logged with message and stack trace and reported as false.
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }

            return false;
        }

    /// <summary>
    /// Parses a table stored in the item's pages when the item's Type is 0x7CEC. It reads a header
    /// at the position RefValue points to, then its column descriptors, then a 0xB5 header that the
    /// header's row-index reference points to, and finally the row data. On success it fills
    /// _7CHeader, _7CColumns, b5HeaderObj, MapPageNo, MapRecordNo and _7CRows. Each row in _7CRows
    /// is an ArrayList of _7CDataElement values in column order. A bad signature, an unresolvable
    /// reference or an exception returns false, while a zero rows reference returns true with no
    /// rows parsed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private bool read7CRows(ref MessageItem p_contItemObj)
    {
        byte[] arrPageData = null;
        Stream tmpStream = null;
        int startAdd = 0, endAdd = 0, Len = 0;
        BinaryReader arrReader; arrReader = default(BinaryReader);
        Stream arrStream = null;
        BinaryReader readerPage = null;
        int pageno, entryno, rowCount, rowNo;
        int rColDesc;
        MessageItem._7CHeader_Or_TCINFO TMP7CHeader; TMP7CHeader = new MessageItem._7CHeader_Or_TCINFO();
        try
        {
            if (p_contItemObj.Type == 0x7CEC)
            {
                pageno = entryno = 0;
                // readRefValue splits a reference into a page number and an entry number in that
                // page's IndexArray; both are range-checked before use.
                readRefValue(p_contItemObj.RefValue, ref pageno, ref entryno);

                rColDesc = 0; startAdd = 0; Len = 0;
                // The page number is checked against both lists because ByteArrPages holds a
                // page's bytes and PDataPages holds the record offsets for the same page.
                if (pageno >= 0 && pageno < p_contItemObj.ByteArrPages.Count &&
                    pageno < p_contItemObj.PDataPages.Count &&
                    entryno >= 0 && entryno < ((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray.Count)
                {
                    arrPageData = (byte[])p_contItemObj.ByteArrPages[pageno];
                    arrStream = new MemoryStream(arrPageData);
                    arrReader = new BinaryReader(arrStream);

                    p_contItemObj._7CHeader = new MessageItem._7CHeader_Or_TCINFO();
                    TMP7CHeader = p_contItemObj._7CHeader;

                    // The IndexArray entry is the byte offset of the record within the page.
                    arrStream.Position = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno];
                    // The header takes 22 bytes: a signature byte, a column count, four 16-bit
                    // rgib values, then three 32-bit fields (row-index reference, rows reference,
                    // and a last field).
                    TMP7CHeader.Signature = arrReader.ReadByte(); // 124
                    TMP7CHeader.ColsCount = arrReader.ReadByte();
                    TMP7CHeader.rgib = new short[4];
                    TMP7CHeader.rgib[0] = arrReader.ReadInt16();
                    TMP7CHeader.rgib[1] = arrReader.ReadInt16();
                    TMP7CHeader.rgib[2] = arrReader.ReadInt16();
                    TMP7CHeader.rgib[3] = arrReader.ReadInt16();
                    TMP7CHeader.b5Offset_Or_HidRowIndex = arrReader.ReadInt32();
                    TMP7CHeader.Index2Offset_Or_HnidRows = arrReader.ReadInt32();
                    TMP7CHeader.unknown_Or_HidIndex = arrReader.ReadInt32();

                    // A first byte other than 0x7C rejects the record as a table header.
                    if (TMP7CHeader.Signature != 0x7C) 
                        return false;

                    // The column list is replaced on each call, so columns from an earlier table
                    // do not carry over.
                    p_contItemObj._7CColumns = new ArrayList();
                    ArrayList _7CColumns = p_contItemObj._7CColumns;
                    // Each descriptor is 8 bytes: RefType, ItemType, offset within a row, size,
                    // and one more byte. Only descriptors whose DataOffset is at most rgib[2] are
                    // kept, so dropped columns are never read from rows.
                    for (rColDesc = 0; rColDesc < TMP7CHeader.ColsCount; rColDesc++)
                    {
                        MessageItem._7CCol_Or_TCOLDESC column; column = default(MessageItem._7CCol_Or_TCOLDESC);
                        // TCOLDESC structure
                        column.RefType = arrReader.ReadInt16();
                        column.ItemType = arrReader.ReadInt16();
                        column.DataOffset = arrReader.ReadInt16();
                        column.Size = arrReader.ReadByte();
                        column.CEB = arrReader.ReadByte();

                        // Check for validity
                        if (column.DataOffset <= TMP7CHeader.rgib[2])
                            _7CColumns.Add(column);
                    }
                    #region RefrowIndex processing

                    // The row-index reference reuses pageno and entryno; if it does not resolve,
                    // b5HeaderObj keeps what it held and the signature test below decides.
                    readRefValue(TMP7CHeader.b5Offset_Or_HidRowIndex, ref pageno, ref entryno);
                    if (pageno >= 0 && pageno < p_contItemObj.ByteArrPages.Count && entryno >= 0 && entryno < ((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray.Count)
                    {
                        arrPageData = (byte[])p_contItemObj.ByteArrPages[pageno];
                        arrStream = new MemoryStream(arrPageData);
                        arrReader = new BinaryReader(arrStream);
                        arrStream.Position = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno];
                        // This header is 8 bytes: type, identifier size, value size, level, then a
                        // 32-bit reference.
                        p_contItemObj.b5HeaderObj.Type = arrReader.ReadByte();
                        p_contItemObj.b5HeaderObj.IdentifierSize = arrReader.ReadByte();
                        p_contItemObj.b5HeaderObj.ValueSize = arrReader.ReadByte();
                        p_contItemObj.b5HeaderObj.Level = arrReader.ReadByte();
                        p_contItemObj.b5HeaderObj.RefValue = arrReader.ReadInt32();
                    }
                    // The test runs whether or not the reference resolved, so an unresolved
                    // reference fails here unless b5HeaderObj already held type 0xB5.
                    if (p_contItemObj.b5HeaderObj.Type != 0xB5) 
                        return false;

                    #endregion

                    // Clearing these leaves arrPageData null unless the rows reference below
                    // supplies data.
                    pageno = entryno = 0;
                    arrReader = null;
                    arrStream = null;
                    arrPageData = null;

                    // A zero rows reference means there are no rows; _7CRows is left untouched and
                    // true is returned.
                    if (p_contItemObj._7CHeader.Index2Offset_Or_HnidRows == 0)
                    {
                        return true;
                    }
                    #region Index2 Offset processing
                    {
                        // MapPageNo and MapRecordNo on the item are set from the rows reference as
                        // a side effect; they also appear in the exception log text.
                        readRefValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, ref p_contItemObj.MapPageNo, ref p_contItemObj.MapRecordNo);
                        MessageItem.ListDNodeItem listDNodeItem; listDNodeItem = default(MessageItem.ListDNodeItem);
                        // When the low five bits are all set, the reference names a descriptor
                        // node whose bytes were loaded into ListDNodesItemsData; a missing entry
                        // returns false.
                        if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) == 0x1F)
                        {
                            if (p_contItemObj.ListDNodesItemsData.TryGetValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, out listDNodeItem))
                            {
                                arrPageData = listDNodeItem.RawData;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) != 0x1F && p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count
                            && p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count)
                        {
                            // Otherwise the rows are the slice from this entry's offset to the
                            // next entry's offset. For example, offsets 0x40 and 0xA0 give Len 96,
                            // which is copied into a new array. A non-positive Len, or a slice
                            // running past the page, returns false.
                            if (p_contItemObj.MapRecordNo >= 0 && p_contItemObj.MapRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                            {
                                Len = 0;
                                startAdd = endAdd = 0;

                                startAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
                                if (p_contItemObj.MapRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                                {
                                    endAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo + 1];
                                }
                                Len = endAdd - startAdd;
                                if (Len <= 0 || startAdd + Len > ((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo]).Length)
                                {
                                    return false;
                                }
                                arrPageData = new byte[Len];
                                Array.Copy((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo], startAdd, arrPageData, 0, Len);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    #endregion
                }
            }
            // An empty row buffer rejects the table.
            if (arrPageData != null && arrPageData.Length <= 0 ) 
                return false;
            
            arrStream = new MemoryStream(arrPageData);
            arrReader = new BinaryReader(arrStream);

            #region Row processing
            // The row count is the buffer length divided by the row size rgib[3], with a trailing
            // partial row dropped. For example, 120 bytes with rgib[3] = 24 give 5 rows. A zero
            // row size throws and is caught as false.
            rowCount = arrPageData.Length / p_contItemObj._7CHeader.rgib[3];
            // The row list is replaced on each call.
            p_contItemObj._7CRows = new ArrayList();
            ArrayList _7CRows = p_contItemObj._7CRows;
            for (rowNo = 0; rowNo < rowCount; rowNo++)
            {
                ArrayList columns = new ArrayList();
                foreach (MessageItem._7CCol_Or_TCOLDESC column in p_contItemObj._7CColumns)
                {
                    // Each cell sits at its column offset plus the start of its row; with row size
                    // 24, column offset 8 in row 2 is read from byte 56.
                    arrStream.Seek(column.DataOffset +
                                   (rowNo * p_contItemObj._7CHeader.rgib[3]),
                                   SeekOrigin.Begin);
                    MessageItem._7CDataElement data;
                    data = default(MessageItem._7CDataElement);
                    data.RefType = column.RefType;
                    data.ItemType = column.ItemType;
                    // An empty array, not null, marks a cell whose value was not read.
                    data.Data = new Byte[0];

                    // Columns of size 0 add no element, so a row list can be shorter than
                    // _7CColumns and its positions need not line up with it.
                    if (column.Size > 0)
                    {
                        // For these types the cell holds a reference, not the value. Its first 4
                        // bytes go through readRefValue and, when page and entry are in range, are
                        // replaced by the bytes between that entry's offset and the next one. An
                        // unresolved reference leaves the raw cell bytes in Data. A column
                        // narrower than 4 bytes makes BitConverter throw, which the catch turns
                        // into false.
                        if (data.RefType == 0x0D || data.RefType == 30 || data.RefType == 31 ||
                            data.RefType == 72 || data.RefType == 0x0102 ||
                            data.RefType == 0x1003 || data.RefType == 0x1006 ||
                            data.RefType == 0x101E || data.RefType == 0x1102)
                        {
                            pageno = entryno = 0;
                            Len = 0;

                            data.Data = arrReader.ReadBytes(column.Size);
                            Len = BitConverter.ToInt32((byte[])data.Data, 0);
                            readRefValue(Len, ref pageno, ref entryno);
                            if (pageno >= 0 && pageno < p_contItemObj.ByteArrPages.Count && pageno < p_contItemObj.PDataPages.Count)
                            {
                                tmpStream = new MemoryStream((byte[])p_contItemObj.ByteArrPages[pageno]);
                                readerPage = new BinaryReader(tmpStream);
                                //we need to check for index array
                                if (entryno >= 0 && entryno < ((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray.Count)
                                {
                                    startAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno];
                                    endAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno + 1];
                                    Len = endAdd - startAdd;
                                    tmpStream.Seek(startAdd, SeekOrigin.Begin);
                                    data.Data = readerPage.ReadBytes(Len);
                                }
                            }
                        }
                        else if (data.RefType == 0x02 || data.RefType == 0x03 || data.RefType == 0x04 ||
                                 data.RefType == 0x05 || data.RefType == 0x06 || data.RefType == 0x07 ||
                                 data.RefType == 0x0A || data.RefType == 0x0B || data.RefType == 0x14 ||
                                 data.RefType == 0x40)
                        {
                            // These types are read in place; only a cell wider than 8 bytes is
                            // treated as a reference and resolved as above.
                            data.Data = arrReader.ReadBytes(column.Size);
                            if (column.Size > 8)
                            {
                                pageno = 0; entryno = 0; Len = 0;
                                Len = BitConverter.ToInt32((byte[])data.Data, 0);
                                readRefValue(Len, ref pageno, ref entryno);
                                if (pageno >= 0 && pageno < p_contItemObj.ByteArrPages.Count && pageno < p_contItemObj.PDataPages.Count)
                                {
                                    tmpStream = new MemoryStream((byte[])p_contItemObj.ByteArrPages[pageno]);
                                    readerPage = new BinaryReader(tmpStream);

                                    //we need to check for index array
                                    if (entryno >= 0 && entryno < ((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray.Count)
                                    {
                                        startAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno];
                                        endAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageno]).IndexArray[entryno + 1];
                                        Len = endAdd - startAdd;
                                        tmpStream.Seek(startAdd, SeekOrigin.Begin);
                                        data.Data = readerPage.ReadBytes(Len);
                                    }
                                }
                            }
                        }
                        // A type in neither list is still added, with the empty Data set above.
                        columns.Add(data);
                    }// if size
                }//foreach 
                _7CRows.Add(columns);
            }
            #endregion

            return true;
        }
        catch (Exception ex)
        {
            // Any failure, such as a read past the end of a page buffer, is logged with the
            // current MapPageNo and MapRecordNo and returns false.
            m_objLogFile.Fatal("readMappingRecord : Exception reading Map record(MapPageNo,MapRecordNo)=(" + p_contItemObj.MapPageNo.ToString() + "," + p_contItemObj.MapRecordNo.ToString() + "); Exception : " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Reads the property entries of the record that MapPageNo and MapRecordNo point to into a new
    /// DataItems list. Each entry is 8 bytes: a 16-bit ItemType, a 16-bit RefType and a 32-bit
    /// RefValue; ItemNo is the entry's position. Returns false only when MapPageNo lies outside the
    /// page lists or an exception occurs. A record number of 0, or one outside the index, returns
    /// true without touching DataItems.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private bool readMappingRecord(ref int p_iMailItemType, ref MessageItem p_contItemObj)
    {
        #region Declaration
        int startAdd = 0, endAdd = 0;

        byte[] arrPageData;

        Stream arrStream = null;
        BinaryReader arrReader = null;

        int pageNumber = 0, recordNo = 0;
        int rDataCounter = 0;
        #endregion

        try
        {
            if (p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count && p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count)
            {
                pageNumber = p_contItemObj.MapPageNo;
                recordNo = p_contItemObj.MapRecordNo;
                if (pageNumber >= 0 && pageNumber < p_contItemObj.ByteArrPages.Count)
                {
                    if (recordNo > 0 && recordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[pageNumber]).IndexArray.Count)
                    {
                        arrPageData = (byte[])p_contItemObj.ByteArrPages[pageNumber];
                        arrStream = new MemoryStream(arrPageData);
                        arrReader = new BinaryReader(arrStream);

                        startAdd = 0; endAdd = 0; rDataCounter = 0;
                        // Reading starts at the record's offset, and the byte count is the
                        // distance to the next entry's offset.
                        arrStream.Position = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageNumber]).IndexArray[recordNo];
                        startAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageNumber]).IndexArray[recordNo];
                        if (recordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[pageNumber]).IndexArray.Count)
                        {
                            endAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageNumber]).IndexArray[recordNo + 1];
                        }
                        // For example, offsets 100 and 180 hold 80 bytes, which is 10 entries, and
                        // a remainder under 8 bytes is ignored. For the last entry endAdd stays 0,
                        // so the count is negative and no entries are read.
                        rDataCounter = (endAdd - startAdd) / 8;
                        // DataItems is replaced, so entries from an earlier call do not remain.
                        p_contItemObj.DataItems = new ArrayList();
                        // The type is reset before the loop, so an item without an 0x1a entry
                        // reports 0; if several entries match, the last one wins.
                        p_iMailItemType = 0;
                        for (int dataCounter = 0; dataCounter < rDataCounter; dataCounter++)
                        {
                            MessageItem.listdata data; data = default(MessageItem.listdata);
                            data.ItemNo = (short)(dataCounter & 0xffff);
                            data.ItemType = (short)(arrReader.ReadInt16() & 0xffff);
                            data.RefType = (short)(arrReader.ReadInt16() & 0xffff);
                            data.RefValue = (int)(arrReader.ReadInt32() & 0xffffffff);
                            p_contItemObj.DataItems.Add(data);

                            // An entry with ItemType 0x1a is resolved at once through
                            // getMailItemType, which reads its value from the pages already
                            // loaded.
                            if (data.ItemType == 0x1a)
                            {
                                getMailItemType(ref p_iMailItemType, ref p_contItemObj, ref data);
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            m_objLogFile.Fatal("readMappingRecord : Exception reading Map record(MapPageNo,MapRecordNo)=(" + p_contItemObj.MapPageNo.ToString() + "," + p_contItemObj.MapRecordNo.ToString() + "); Exception : " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Maps a property value to a numeric item type: the value comes from getItemValue and is
    /// compared as a string with a fixed set of names; for example, "IPM.Task" gives 6. Matching is
    /// exact and case-sensitive, so "IPM.Note" or "IPM.Contact.Custom" falls to the default 4. A
    /// non-string value, such as a byte array from RefType 0x0102, fails the cast and the empty
    /// catch leaves the type at 0. A null value reaches the default and gives 4.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getMailItemType(ref int p_iMailItemType, ref MessageItem p_contItemObj, ref MessageItem.listdata data)
    {
        string itemtype = string.Empty;
        object value = new object();
        p_iMailItemType = 0;
        try
        {
            getItemValue(ref p_contItemObj, ref data, ref value);
            itemtype = (string)value;

            switch (itemtype)
            {
                case "IPM.Contact":
                    p_iMailItemType = 1;
                    break;
                case "IPM.Appointment":
                    p_iMailItemType = 2;
                    break;
                case "IPM.Activity":
                    p_iMailItemType = 13;
                    break;
                case "IPM.DistList":
                    p_iMailItemType = 3;
                    break;
                case "IPM.StickyNote":
                    p_iMailItemType = 5;
                    break;
                case "IPM.Task":
                    p_iMailItemType = 6;
                    break;
                default:
                    p_iMailItemType = 4;
                    break;
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Converts one property entry to an object by its RefType. Types 2, 3 and 10 give the decimal
    /// text of RefValue itself, and 0x0102 gives a byte array. The other listed types call a typed
    /// reader that locates the bytes through readRefValuefull and returns text. Any RefType with
    /// bit 0x1000 that was not matched earlier goes to getMultiValue, for example 0x101F. An
    /// unlisted type leaves p_Value null; an exception logs the entry's page and offset and sets
    /// p_Value to an empty string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getItemValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref object p_Value)
    {
        string value = string.Empty;
        p_Value = null;
        try
        {
            #region parse int
            if (p_data.RefType == 2)
            {
                p_Value = p_data.RefValue.ToString();
            }
            else if (p_data.RefType == 3)
            {
                p_Value = p_data.RefValue.ToString();
            }
            else if (p_data.RefType == 4) //float
            {
                getFloatSingleValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 5) //double
            {
                getFloatDoubleValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 6) //currency
            {
                getInt64Value(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 7)
            {
                getTimeAppValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 10) //error
            {
                p_Value = p_data.RefValue.ToString();
            }
            else if (p_data.RefType == 11) //boolean
            {
                // Only bit 0 counts, so a RefValue of 0x0100 gives "0" and 0x0101 gives "1".
                if ((p_data.RefValue & 0x01) == 0x01)
                {
                    value = "1";
                }
                else
                {
                    value = "0";
                }
                p_Value = value;
            }
            else if (p_data.RefType == 20) //int64
            {
                getUInt64Value(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 0x1e)
            {
                getStringValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 0x1f) //unicode
            {
                getUnicodeStringValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 0x40)
            {
                getSystemTimeValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 0x48) //GUID
            {
                getGUIDValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            else if (p_data.RefType == 0x0102)//Binary
            {
                byte[] binarydata = new byte[0]; ;
                getBinaryValue(ref p_contItemObj, ref p_data, ref binarydata);
                p_Value = binarydata;
            }
            else if ((p_data.RefType & 0x1000) == 0x1000) //multi
            {
                getMultiValue(ref p_contItemObj, ref p_data, ref value);
                p_Value = value;
            }
            #endregion
        }
        catch (Exception ex)
        {
            // PageNo and BeginOffset hold whatever the typed reader wrote before failing, since
            // p_data is passed by ref.
            string data = "Page No = " + p_data.PageNo.ToString();
            data += ", Begin Offset = " + p_data.BeginOffset.ToString();
            data += ", RefValue = " + p_data.RefValue.ToString("x");

            PSTReaderManager.m_objLogFile.Fatal("getItemValue : Exception reading item value; param(" + data + "); Exception : " + ex.Message);
            PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
            p_Value = string.Empty;
        }
    }

    /// <summary>
    /// Works out where an entry's value bytes are and writes the result back into p_data. A
    /// RefValue whose low four bits are all set is looked up in ListDNodesItemsData; when found,
    /// Data and ItemSize come from that node's RawData, and when not found p_data is left
    /// unchanged. Any other nonzero RefValue is split by readRefValue into page and record, and
    /// BeginOffset and ItemSize describe that record's slice; Data is not touched on this path. A
    /// RefValue of 0 sets Data to null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void readRefValuefull(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data)
    {
        #region Desc Node Value
        if ((p_data.RefValue & 0xF) == 0xF)
        {
            #region if desc node extract it from loaded desc node values
            MessageItem.ListDNodeItem lstItm; lstItm = default(MessageItem.ListDNodeItem);
            if (p_contItemObj.ListDNodesItemsData != null && p_contItemObj.ListDNodesItemsData.TryGetValue(p_data.RefValue, out lstItm))
            {
                // A node with null RawData leaves ItemSize 0 and Data unchanged.
                p_data.ItemSize = 0;
                if (lstItm.RawData != null)
                {
                    p_data.ItemSize = lstItm.RawData.Length;
                    p_data.Data = lstItm.RawData;
                }
                return;
            }
            #endregion
        }
        #endregion

        else if (p_data.RefValue != 0)
        {
            #region if a reference type

            #region Get details
            // With these defaults, an unresolved page leaves PageNo as it was, with BeginOffset 0
            // and ItemSize 0.
            int pageNo = -1;
            int recordNo = -1;
            int startAdd = 0;
            int endAdd = 0;

            readRefValue(p_data.RefValue, ref pageNo, ref recordNo);

            if (pageNo >= 0 && pageNo < p_contItemObj.PDataPages.Count)
            {
                if (recordNo >= 0 && recordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[pageNo]).IndexArray.Count)
                {
                    startAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageNo]).IndexArray[recordNo];
                    // For the last record there is no next offset, so endAdd equals startAdd and
                    // ItemSize becomes 0.
                    endAdd = startAdd;
                    if (recordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[pageNo]).IndexArray.Count)
                    {
                        endAdd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[pageNo]).IndexArray[recordNo + 1];
                    }
                }
                // PageNo is stored as a short, and it is set whenever the page is in range, even
                // if the record is not.
                p_data.PageNo = (short)pageNo;
            }

            p_data.BeginOffset = startAdd;
            // For example, offsets 0x30 and 0x3C give BeginOffset 0x30 and ItemSize 12.
            if (endAdd > startAdd)
            {
                p_data.ItemSize = endAdd - startAdd;
            }
            else
            {
                p_data.ItemSize = 0;
            }

            #endregion
            #endregion
        }
        else
        {
            p_data.Data = null;
            //empty
        }
    }

    /// <summary>
    /// Reads a 4-byte float at BeginOffset of page PageNo. This happens only when Data is null and
    /// BeginOffset + 4 is below the page length; otherwise the result is "0". The text uses the
    /// current culture's number format. Exceptions are logged, leaving p_strValue empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getFloatSingleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        try
        {
            float value = 0;
            p_strValue = string.Empty;
            readRefValuefull(ref p_contItemObj, ref p_data);

            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
               p_data.BeginOffset >= 0 && p_data.BeginOffset + 4 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
            {
                value = BitConverter.ToSingle((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
            }

            p_strValue = value.ToString();
        }
        catch (Exception ex)
        {
            PSTReaderManager.m_objLogFile.Fatal(ex.Message);
            PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
        }
    }

    /// <summary>
    /// Same steps as getFloatSingleValue, but for an 8-byte double, which needs BeginOffset + 8
    /// below the page length.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getFloatDoubleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        try
        {
            double value = 0;
            p_strValue = string.Empty;
            readRefValuefull(ref p_contItemObj, ref p_data);

            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
               p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
            {
                value = BitConverter.ToDouble((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
            }

            p_strValue = value.ToString();
        }
        catch (Exception ex)
        {
            PSTReaderManager.m_objLogFile.Fatal(ex.Message);
            PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
        }
    }

    /// <summary>
    /// Reads 8 bytes as a signed 64-bit integer and returns its decimal text without any scaling;
    /// unreadable bytes give "0". p_strValue is not cleared first, so after a logged exception it
    /// keeps the caller's value, which is an empty string when called from getItemValue.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        try
        {
            long value = 0;
            readRefValuefull(ref p_contItemObj, ref p_data);

            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
               p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
            {
                value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
            }

            p_strValue = value.ToString();
        }
        catch (Exception ex)
        {
            PSTReaderManager.m_objLogFile.Fatal(ex.Message);
            PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
        }
    }

    /// <summary>
    /// Reads an 8-byte FILETIME tick count, converts it with DateTime.FromFileTime to local time,
    /// and formats it with the current culture. With no readable bytes the value is 0, giving the
    /// FILETIME epoch in local time. There is no catch here, so a value FromFileTime rejects throws
    /// into getItemValue's catch.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getTimeAppValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        long value = 0;
        readRefValuefull(ref p_contItemObj, ref p_data);
        if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
           p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
        {
            value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
        }
        DateTime strTime = DateTime.FromFileTime(value);
        p_strValue = strTime.ToString();
    }

    /// <summary>
    /// Unsigned counterpart of getInt64Value, returning "0" when the bytes are not readable; it has
    /// no catch, so failures reach getItemValue's catch.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getUInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        ulong value = 0;
        readRefValuefull(ref p_contItemObj, ref p_data);

        if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
           p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
        {
            value = BitConverter.ToUInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
        }

        p_strValue = value.ToString();
    }

    /// <summary>
    /// Takes the bytes either as the ItemSize slice of the page, when it lies strictly inside it,
    /// or from Data set by a descriptor node. It converts them from ISO-8859-1 to UTF-8 and then
    /// decodes the UTF-8, so each byte becomes the character with that code; for example, 0xE9
    /// gives "é". With neither source available, the result is an empty string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        p_strValue = "";
        byte[] value = new byte[0];
        readRefValuefull(ref p_contItemObj, ref p_data);
        if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
           p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && p_data.BeginOffset + p_data.ItemSize < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
        {
            value = new byte[p_data.ItemSize];
            Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset, value, 0, p_data.ItemSize);
        }
        else if (p_data.Data != null)
        {
            value = (byte[])p_data.Data;
        }
        value = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, value);
        p_strValue = Encoding.UTF8.GetString(value);
    }

    /// <summary>
    /// Decodes UTF-16 little-endian text, either from the page slice of ItemSize bytes or from
    /// Data. For Data, ItemSize is the RawData length that readRefValuefull set. With neither
    /// source available, p_strValue stays empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getUnicodeStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        p_strValue = "";
        readRefValuefull(ref p_contItemObj, ref p_data);
        if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
           p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && p_data.BeginOffset + p_data.ItemSize < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
        {
            p_strValue = Encoding.Unicode.GetString((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset, p_data.ItemSize);
        }
        else if (p_data.Data != null)
        {
            p_strValue = Encoding.Unicode.GetString((byte[])p_data.Data, 0, p_data.ItemSize);
        }
    }

    /// <summary>
    /// Same FILETIME conversion as getTimeAppValue, but inside an empty catch, so a value
    /// FromFileTime rejects leaves p_strValue as the caller passed it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    private void getSystemTimeValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
    {
        try
        {
            long value = 0;
            readRefValuefull(ref p_contItemObj, ref p_data);

            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
               p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length)
            {
                value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], (int)p_data.BeginOffset);
            }
            DateTime strTime = DateTime.FromFileTime(value);
            p_strValue = strTime.ToString();
        }
        catch (Exception) { }
    }
}
}
