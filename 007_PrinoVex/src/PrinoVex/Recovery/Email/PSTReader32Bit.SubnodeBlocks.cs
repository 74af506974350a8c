/*
 * Reads tables, subnode lists and block lists from a file whose block ids are 32 bits wide. A
 * table stored in a heap page becomes a DataTable; subnode leaf and intermediate blocks are
 * collected into a MessageItem's SLNodes and SINodes lists; one- or two-level block lists are
 * gathered into DescIDNodes, decoded page by page into ByteArrPages, and handed to
 * readPageMetaData and readMappingRecord. Each reader has a file form, which seeks its own
 * FileStream or the shared m_fileStream, and a _buffer form, which parses bytes already fetched
 * through getBuffer. Block ids are resolved through SearchIndexNodeRecord, and when m_iScanType is
 * 1 each id is first passed to FindRecord or SearchRecord32Bit. The intermediate readers call the
 * leaf readers for each child, so leaf entries accumulate in one list.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;


using PrinoVex.Recovery.Email;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        //Method to read the Content Table and Subnode Leaf from File and store the data into Data Tables
        /// <summary>
        /// Method to read the Content Table and Subnode Leaf from the file into Data Tables
        /// </summary>
        /// <param name="p_iEncryption">Encryption Type</param>
        /// <param name="childNode">Subnode Leaf Entry</param>
        /// <param name="p_dataTable">DataTable which stores the data</param>
        /// <returns>True on success, False on Failure</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readTableContext(int p_iEncryption, SubnodeLeafEntry childNode, out DataTable p_dataTable)
        {
            // Builds p_dataTable from the table held in the heap page of childNode's descriptor
            // block. The page is decoded and its allocation map is read into arrIB. The header at
            // the root reference gives the column descriptors and the row size. The row block is
            // then cut into fixed rows, and each cell is converted to a string by its type. Bounds
            // failures return false. A zero or unknown descriptor id, or a page failing the
            // signature test, returns true with an empty table.
            int wIbHnid = 0, wClientSig = 0;
            byte[] bytHN = null, bytData = null;
            Stream objHN = null;
            BinaryReader objBinReader = null;
            // Assigned first so the out parameter holds an empty table on every early return.
            p_dataTable = new DataTable();
            // Only in scan type 1 are the entry's three ids handed to FindRecord before the
            // lookup.
            if (m_iScanType == 1)
                FindRecord(childNode.Id, childNode.DescID, childNode.ListID);
            BTreeIndexLeafNode desc;
            // A zero descriptor id skips the lookup entirely, and the method falls through to
            // return true.
            if (childNode.DescID > 0 && SearchIndexNodeRecord(childNode.DescID, out desc))
            {
                bytHN = null;
                objHN = null;
                objBinReader = null;
                // decryptNodePageSimple fills bytHN with the decoded page for the given encryption
                // type; a false result ends the method with false.
                if (!decryptNodePageSimple(p_iEncryption, desc, ref bytHN)) return false;
                objHN = new MemoryStream(bytHN);
                objBinReader = new BinaryReader(objHN);
                // The three header reads below need 8 bytes: two 16-bit words and one 32-bit root
                // reference.
                if (bytHN.Length < 8) return false;
                // The AND with 0xffff keeps the value unsigned; wIbHnid is later used as the byte
                // offset where the allocation map is read.
                wIbHnid = ((int)objBinReader.ReadUInt16() & 0xffff);
                wClientSig = ((int)objBinReader.ReadUInt16() & 0xffff);
                // lHID is the reference to the item holding the table header; it is resolved
                // through the allocation map below.
                int lHID = objBinReader.ReadInt32();

                int iOffset = 0;

                // The map offset must lie between 1 and 0x1FFF and the second word must equal
                // 0x7cec; otherwise nothing is parsed and the empty table is returned with true.
                if (wIbHnid > 0 && wIbHnid < 0x2000 && wClientSig == 0x7cec)
                {
                    if (wIbHnid + 2 > bytHN.Length) return false;
                    objHN.Seek(wIbHnid, SeekOrigin.Begin);
                    // iBCount is the first word of the map; the map entries start two bytes after
                    // wIbHnid.
                    int iBCount = ((int)objBinReader.ReadInt16());
                    // Both checks keep the whole map, count word plus iBCount + 2 entries, inside
                    // the page and below 0x2000. Example: wIbHnid 0x100 with iBCount 3 needs 0x100
                    // + 2 + 10 = 0x10C bytes of page. A negative count is rejected too.
                    if (wIbHnid + (iBCount + 2) * 2 > 0x2000) return false;
                    if (iBCount < 0 || wIbHnid + 2 + (iBCount + 2) * 2 > bytHN.Length) return false;
                    int iBOff = 0;
                    ArrayList arrIB = new ArrayList(iBCount + 2);
                    // iBCount + 2 words are read after the count, so arrIB[0] is the word right
                    // after it, and an index i addresses the item spanning arrIB[i] to arrIB[i +
                    // 1]. With iBCount 3, arrIB holds 5 offsets.
                    iBCount += 2;
                    for (iOffset = 0; iOffset < iBCount; iOffset++)
                    {
                        iBOff = ((int)objBinReader.ReadInt16());
                        arrIB.Add(iBOff);
                    }
                    int iHID = 0;
                    int iHidIndex = 0;
                    // readRefValue sets iHID and iHidIndex from lHID. Only iHID 0 with an index
                    // whose end offset exists in arrIB sets the header start; otherwise
                    // _iOffsetStart stays 0 and the header is read from the start of the page.
                    readRefValue(lHID, ref iHID, ref iHidIndex);
                    int _iOffsetStart = 0, _iOffsetEnd = 0, _iLengthData = 0;
                    if (iHID == 0 && iHidIndex >= 0 && iHidIndex + 1 < arrIB.Count)
                    {
                        _iOffsetStart = (int)arrIB[iHidIndex];
                        _iOffsetEnd = (int)arrIB[iHidIndex + 1];
                    }
                    //HN (Heap Node)
                    //Table Context (TC)

                    #region Read the 7C Header

                    MessageItem._7CHeader_Or_TCINFO objTCInfo_or_7CHeader = new MessageItem._7CHeader_Or_TCINFO();

                    // The header read below is 22 bytes: two single bytes, four 16-bit offsets and
                    // three 32-bit values.
                    if (_iOffsetStart < 0 || _iOffsetStart + 22 > bytHN.Length) return false;
                    objHN.Seek(_iOffsetStart, SeekOrigin.Begin);
                    objTCInfo_or_7CHeader.Signature = (byte)objBinReader.ReadByte();
                    objTCInfo_or_7CHeader.ColsCount = (byte)objBinReader.ReadByte();
                    // rgib[2] later bounds the column data offsets, and rgib[3] is used as the
                    // byte length of one row.
                    objTCInfo_or_7CHeader.rgib = new Int16[4];
                    objTCInfo_or_7CHeader.rgib[0] = objBinReader.ReadInt16();
                    objTCInfo_or_7CHeader.rgib[1] = objBinReader.ReadInt16();
                    objTCInfo_or_7CHeader.rgib[2] = objBinReader.ReadInt16();
                    objTCInfo_or_7CHeader.rgib[3] = objBinReader.ReadInt16();

                    objTCInfo_or_7CHeader.b5Offset_Or_HidRowIndex = objBinReader.ReadInt32();
                    // Index2Offset_Or_HnidRows is the reference to the row data block resolved in
                    // the row-index step.
                    objTCInfo_or_7CHeader.Index2Offset_Or_HnidRows = objBinReader.ReadInt32();
                    objTCInfo_or_7CHeader.unknown_Or_HidIndex = (int)objBinReader.ReadUInt32();

                    #endregion

                    #region Read the Array of Col

                    //Read the Rows Data
                    ArrayList rgCols = new ArrayList();
                    // Each column descriptor is 8 bytes. The loop stops early if fewer than 8
                    // bytes remain in the page, so a ColsCount larger than the data yields fewer
                    // columns.
                    for (int i = 0; i < objTCInfo_or_7CHeader.ColsCount && (objHN.Position + 8) <= objHN.Length; i++)
                    {
                        MessageItem._7CCol_Or_TCOLDESC col = new MessageItem._7CCol_Or_TCOLDESC();
                        col.RefType = objBinReader.ReadInt16();
                        col.ItemType = objBinReader.ReadInt16();
                        col.DataOffset = objBinReader.ReadInt16();
                        col.Size = (byte)objBinReader.ReadByte();
                        col.CEB = (byte)objBinReader.ReadByte();
                        // Columns whose data offset is negative or beyond rgib[2] are dropped, so
                        // they get no DataTable column and no cell.
                        if (col.DataOffset >= 0 && col.DataOffset <= objTCInfo_or_7CHeader.rgib[2])
                        {
                            rgCols.Add(col);
                        }
                    }

                    #endregion

                    #region Read Row Index

                    iHID = 0; iHidIndex = 0;
                    // Unlike the header reference, the row reference is used without checking its
                    // type. Any non-negative index with a following entry in arrIB gives the row
                    // block bounds; otherwise the length stays 0.
                    readRefValue(objTCInfo_or_7CHeader.Index2Offset_Or_HnidRows, ref iHID, ref iHidIndex);
                    _iOffsetStart = 0; _iOffsetEnd = 0; _iLengthData = 0;

                    if (iHidIndex >= 0 && iHidIndex + 1 < arrIB.Count)
                    {
                        _iOffsetStart = (int)arrIB[iHidIndex];
                        _iOffsetEnd = (int)arrIB[iHidIndex + 1];
                        _iLengthData = _iOffsetEnd - _iOffsetStart;
                    }

                    #endregion

                    #region Read Row Index Data

                    bytData = null;
                    // A negative start, or a map whose offsets decrease, rejects the table. A zero
                    // length gives an empty row block and so zero rows.
                    if (_iOffsetStart < 0 || _iLengthData < 0) return false;
                    objHN.Seek(_iOffsetStart, SeekOrigin.Begin);
                    // ReadBytes returns fewer bytes at the end of the page; a short read of a
                    // nonzero length fails the method.
                    bytData = objBinReader.ReadBytes(_iLengthData);
                    if (bytData.Length != _iLengthData && _iLengthData > 0)
                    {
                        return false;
                    }

                    #endregion

                    #region Read Row Data

                    Stream rows = null;
                    BinaryReader rowsData = null;
                    rows = new MemoryStream(bytData);
                    rowsData = new BinaryReader(rows);
                    // rgib[3] is the divisor for the row count, so a zero or negative row size
                    // ends with false.
                    if (objTCInfo_or_7CHeader.rgib[3] <= 0) return false;
                    // Integer division drops a trailing partial row. Example: 130 bytes of row
                    // data with a row size of 40 give 3 rows, leaving the last 10 bytes unused.
                    int rowCount = _iLengthData / objTCInfo_or_7CHeader.rgib[3];
                    int iHid = 0;
                    ArrayList rowDataElements = new ArrayList();
                    for (int iRow = 0; iRow < rowCount; iRow++)
                    {
                        ArrayList rowDataPortion = new ArrayList();
                        foreach (MessageItem._7CCol_Or_TCOLDESC col in rgCols)
                        {
                            // The cell sits at the column's offset within its row. Example:
                            // DataOffset 8 in row 2 with a row size of 40 seeks to byte 88 of the
                            // row block.
                            rows.Seek(col.DataOffset + iRow * objTCInfo_or_7CHeader.rgib[3], SeekOrigin.Begin);
                            MessageItem._7CDataElement dataElement = new MessageItem._7CDataElement();
                            dataElement.RefType = col.RefType;
                            dataElement.ItemType = col.ItemType;
                            // The empty array stays for types in neither case list, so such a cell
                            // converts to nothing below.
                            dataElement.Data = new byte[0];
                            // A column of size 0 adds no element, so its DataTable cell stays
                            // empty for that row.
                            if (col.Size > 0)
                            {
                                switch (dataElement.RefType)
                                {
                                    // For these types the cell holds a 4-byte reference. When it
                                    // resolves to a positive index inside the map, the referenced
                                    // heap item replaces the raw cell bytes; otherwise the raw
                                    // col.Size bytes remain.
                                    case 0x000D:
                                    case 0x001E:
                                    case 0x001F:
                                    case 0x0048:
                                    case 0x0102:
                                    case 0x1003:
                                    case 0x1006:
                                    case 0x101E:
                                    case 0x1102:
                                        {
                                            int iIndexType = 0, x = 0;

                                            dataElement.Data = rowsData.ReadBytes(col.Size);
                                            // Cells shorter than 4 bytes cannot hold a reference
                                            // and keep their raw bytes.
                                            if (dataElement.Data.Length < 4)
                                                break;

                                            iHid = BitConverter.ToInt32(dataElement.Data, 0);

                                            readRefValue(iHid, ref iIndexType, ref x);
                                            _iOffsetStart = 0; _iOffsetEnd = 0; _iLengthData = 0;
                                            // Index 0 is rejected here, so arrIB[0] never starts a
                                            // cell value; a non-zero type skips resolution.
                                            if (iIndexType == 0 && x > 0 && x + 1 < arrIB.Count)
                                            {
                                                _iOffsetStart = (int)arrIB[x];
                                                _iOffsetEnd = (int)arrIB[x + 1];
                                                _iLengthData = _iOffsetEnd - _iOffsetStart;

                                                if (_iOffsetStart >= 0 && _iLengthData >= 0)
                                                {
                                                    // The heap item is read from the page stream objHN,
                                                    // not from the row block. Each read from the page
                                                    // starts with its own seek, so moving its position
                                                    // does not disturb the row loop.
                                                    objHN.Seek(_iOffsetStart, SeekOrigin.Begin);
                                                    dataElement.Data = objBinReader.ReadBytes(_iLengthData);
                                                }
                                            }
                                        }
                                        break;
                                    // Fixed-size types are normally read in place. Only when the
                                    // column is wider than 8 bytes are the first 4 bytes treated
                                    // as a heap reference and resolved as above.
                                    case 0x0002:
                                    case 0x0003:
                                    case 0x0004:
                                    case 0x0005:
                                    case 0x0006:
                                    case 0x0007:
                                    case 0x000A:
                                    case 0x000B:
                                    case 0x0014:
                                    case 0x0040:
                                        {
                                            dataElement.Data = rowsData.ReadBytes(col.Size);
                                            if (col.Size > 8 && dataElement.Data.Length >= 4)
                                            {
                                                int iIndexType = 0, x = 0;
                                                iHid = BitConverter.ToInt32(dataElement.Data, 0);
                                                readRefValue(iHid, ref iIndexType, ref x);
                                                _iOffsetStart = 0; _iOffsetEnd = 0; _iLengthData = 0;
                                                if (iIndexType == 0 && x > 0 && x + 1 < arrIB.Count)
                                                {
                                                    _iOffsetStart = (int)arrIB[x];
                                                    _iOffsetEnd = (int)arrIB[x + 1];
                                                    _iLengthData = _iOffsetEnd - _iOffsetStart;

                                                    if (_iOffsetStart >= 0 && _iLengthData >= 0)
                                                    {
                                                        objHN.Seek(_iOffsetStart, SeekOrigin.Begin);
                                                        dataElement.Data = objBinReader.ReadBytes(_iLengthData);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                                // Elements are added in column order, so each row list lines up
                                // with rgCols, minus the size-0 columns.
                                rowDataPortion.Add(dataElement);
                            }
                        }
                        rowDataElements.Add(rowDataPortion);
                    }

                    #endregion

                    #region Copy data to DataTable

                    String sCurColId;
                    ArrayList colDataCol;

                    try
                    {
                        // A fresh table is created here, with columns named by ItemType in
                        // lowercase hex, so ItemType 0x37 becomes "37". Two columns with the same
                        // ItemType make Columns.Add throw, and the catch below leaves the table
                        // with what was built so far.
                        p_dataTable = new DataTable();
                        foreach (MessageItem._7CCol_Or_TCOLDESC col in rgCols)
                        {
                            p_dataTable.Columns.Add((col.ItemType).ToString("x"));
                        }
                        foreach (ArrayList colDataRow in rowDataElements)
                        {
                            // A new row starts with every cell DBNull; cells without a converted
                            // value keep it.
                            DataRow newRow = p_dataTable.NewRow();
                            foreach (MessageItem._7CDataElement colData in colDataRow)
                            {
                                string s = String.Empty;
                                int iIndexType = 0, x = 0;
                                // The cell's column name is rebuilt from ItemType in the same way
                                // the columns were named, so it matches the added column.
                                sCurColId = (colData.ItemType).ToString("x");
                                // Types 0x000D, 0x1003, 0x1006, 0x101E and 0x1102 are resolved
                                // above but have no branch here, so their cells stay empty.
                                if (colData.RefType == 0x0002)
                                {
                                    // Conversions read from the start of Data. A Data shorter than
                                    // the type width throws into the catch, which drops this row
                                    // and every later one.
                                    iOffset = Convert.ToInt16(BitConverter.ToInt16(colData.Data, 0));
                                    newRow[sCurColId] = iOffset.ToString();
                                }
                                else if (colData.RefType == 0x0003)
                                {
                                    iOffset = BitConverter.ToInt32(colData.Data, 0);
                                    newRow[sCurColId] = iOffset.ToString();
                                }
                                else if (colData.RefType == 0x0004)
                                {
                                    newRow[sCurColId] = BitConverter.ToSingle(colData.Data, 0).ToString();
                                }
                                else if (colData.RefType == 0x0005)
                                {
                                    newRow[sCurColId] = BitConverter.ToDouble(colData.Data, 0).ToString();
                                }
                                else if (colData.RefType == 0x0006)
                                {
                                    //Long is read
                                    newRow[sCurColId] = BitConverter.ToInt64(colData.Data, 0).ToString();
                                }
                                else if (colData.RefType == 0x0007)
                                {
                                    // FromFileTime reads the value as 100-nanosecond ticks since
                                    // 1601 UTC and converts it to local time before formatting; a
                                    // negative value throws into the catch.
                                    DateTime dt = DateTime.FromFileTime(BitConverter.ToInt64(colData.Data, 0));
                                    newRow[sCurColId] = dt.ToString();
                                }
                                else if (colData.RefType == 0x000A)
                                {
                                    iOffset = (Int32)BitConverter.ToInt32(colData.Data, 0);
                                    newRow[sCurColId] = iOffset.ToString();
                                }
                                else if (colData.RefType == 0x000B)
                                {
                                    // ToBoolean looks at the first byte only, so any non-zero byte
                                    // becomes "1".
                                    if (BitConverter.ToBoolean(colData.Data, 0))
                                    {
                                        newRow[sCurColId] = "1";
                                    }
                                    else
                                    {
                                        newRow[sCurColId] = "0";
                                    }
                                }
                                else if (colData.RefType == 0x0014)
                                {
                                    // This type is read unsigned, so values with the top bit set
                                    // print as large positive numbers rather than negatives.
                                    newRow[sCurColId] = BitConverter.ToUInt64(colData.Data, 0).ToString();
                                }
                                else if (colData.RefType == 0x0040)
                                {
                                    DateTime dt = DateTime.FromFileTime(BitConverter.ToInt64(colData.Data, 0));
                                    newRow[sCurColId] = dt.ToString();
                                }
                                else if (colData.RefType == 0x001E)
                                {
                                    // Converting ISO-8859-1 bytes to UTF-8 and decoding them as
                                    // UTF-8 gives the same text as decoding the bytes as
                                    // ISO-8859-1, one character per byte.
                                    s = System.Text.Encoding.UTF8.GetString(Encoding.Convert(System.Text.Encoding.GetEncoding("Iso-8859-1"), System.Text.Encoding.UTF8, colData.Data));
                                    newRow[sCurColId] = s;
                                }
                                else if (colData.RefType == 0x001F)
                                {
                                    // Encoding.Unicode decodes the bytes as UTF-16 little-endian,
                                    // two bytes per character.
                                    s = System.Text.Encoding.Unicode.GetString(colData.Data);
                                    newRow[sCurColId] = s;
                                }
                                else if (colData.RefType == 0x0048)
                                {
                                    // Only a 16-byte cell becomes a GUID string; any other length
                                    // leaves the cell empty.
                                    if (colData.Data.Length == 16)
                                    {
                                        Guid gTemp = new Guid(colData.Data);
                                        newRow[sCurColId] = gTemp.ToString();
                                    }
                                }
                                else if (colData.RefType == 0x0102)
                                {
                                    StringBuilder sb;

                                    // hexBytesToString renders the bytes into sb, and the builder
                                    // itself is stored as the cell value.
                                    hexBytesToString(colData.Data, 0, colData.Data.Length, out sb);
                                    newRow[sCurColId] = sb;
                                }
                            }
                            // A row is added only after all its cells convert, so a failing cell
                            // keeps its whole row out of the table.
                            p_dataTable.Rows.Add(newRow);
                        }
                    }
                    catch (Exception ex1)
                    {
                    }

                    #endregion
                }

            }
            // Reached after the table is filled, after a swallowed conversion error, or when no
            // table was parsed at all, so true alone does not mean any rows were read.
            return true;
        }

        //Method to read the Leaf Node Block of Nodes to read the Subnode Leaf blocks
        /// <summary>
        /// Method to read the Leaf Node Block of Nodes to read the Subnode Leaf blocks from the file
        /// </summary>
        /// <param name="p_LIDNode">Leaf Node Block</param>
        /// <param name="p_contTblObj">Message Item Object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readSubnodeLeafBlock_buffer(ref byte[] p_bytArrBuffer, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            // Parses an already fetched leaf block: a 16-bit signature, a 16-bit entry count, then
            // 12-byte entries of id, descriptor id and list id. Entries are appended to
            // p_contTblObj.SLNodes, which is never cleared here, so repeated calls from the
            // intermediate reader collect all leaves in one list. A null or empty buffer returns
            // without touching the item.
            if (p_bytArrBuffer == null || p_bytArrBuffer.Length == 0)
                return;
            MemoryStream fileStream = null;
            BinaryReader reader = null;
            // Any exception is swallowed without logging, and the entries already appended stay in
            // SLNodes.
            try
            {
                int dw16Sig = 0, cLevel = 0;
                fileStream = new MemoryStream(p_bytArrBuffer);
                reader = new BinaryReader(fileStream);
                // The signature is read only to advance past it; it is not checked.
                dw16Sig = reader.ReadInt16();
                // The AND with 0xffff makes the count unsigned, so a stored 0xFFFF means 65535
                // entries, still limited by the buffer length below.
                cLevel = ((Int16)reader.ReadInt16() & 0xffff);
                int iSlNodesCount = 0;

                BTreeIndexLeafNode desc = new BTreeIndexLeafNode();
                BTreeIndexLeafNode list = new BTreeIndexLeafNode();

                if (p_contTblObj.SLNodes == null)
                {
                    p_contTblObj.SLNodes = new ArrayList();
                }
                bool isSearchDescNode = false, isSearchListNode = false;
                // An entry is read only while 12 bytes remain, so a count larger than the buffer
                // stops at the last whole entry.
                for (iSlNodesCount = 0; iSlNodesCount < cLevel && (fileStream.Position + 12) <= fileStream.Length; iSlNodesCount++)
                {
                    SubnodeLeafEntry node;
                    node = new SubnodeLeafEntry();
                    // ReadInt32 & 0xffffffff is evaluated as a long, so an id with the top bit set
                    // stays positive: 0x80000004 becomes 2147483652 rather than a negative number.
                    node.Id = reader.ReadInt32() & 0xffffffff;
                    node.DescID = reader.ReadInt32() & 0xffffffff;
                    node.ListID = reader.ReadInt32() & 0xffffffff;
                    // The lowest bit of both block ids is cleared before lookup, so 0x21 is looked
                    // up as 0x20.
                    node.DescID = node.DescID & ~((long)0x1);
                    node.ListID = node.ListID & ~((long)0x1);
                    if (m_iScanType == 1)
                        FindRecord(node.Id, node.DescID, node.ListID);
                    // An entry is kept only if its descriptor id is non-zero and found. A list id
                    // of 0 counts as found, while a non-zero list id must exist.
                    isSearchDescNode = node.DescID > 0 ? SearchIndexNodeRecord(node.DescID, out desc) : false;
                    isSearchListNode = node.ListID != 0 ? SearchIndexNodeRecord(node.ListID, out list): true;
                    if (isSearchDescNode)
                    {
                        if (isSearchListNode)
                        {
                            p_contTblObj.SLNodes.Add(node);
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }
        }

        /// <summary>
        /// Reads the same leaf layout as the buffer form, but straight from the file at
        /// p_LIDNode.Offset, through its own FileStream rather than the shared one. No decoding
        /// step is applied to the bytes, and each entry records its file position in FileOffset.
        /// Errors are swallowed without logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readSubnodeLeafBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            FileStream fileStream = null;
            BinaryReader reader = null;
            try
            {
                int dw16Sig = 0, cLevel = 0;
                fileStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                reader = new BinaryReader(fileStream);
                fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
                dw16Sig = reader.ReadInt16();
                cLevel = ((short)reader.ReadInt16() & 0xffff);
                int iSlNodesCount = 0;

                BTreeIndexLeafNode desc = new BTreeIndexLeafNode();
                BTreeIndexLeafNode list = new BTreeIndexLeafNode();

                if (p_contTblObj.SLNodes == null)
                {
                    p_contTblObj.SLNodes = new ArrayList();
                }
                ArrayList nodes = p_contTblObj.SLNodes;
                bool isSearchDescNode = false, isSearchListNode = false;
                // Entries start 4 bytes past the block start, after the signature and count words.
                long offset = p_LIDNode.Offset + 4;
                // The loop compares against the fileSize field strictly, so an entry whose last
                // byte is the last byte of the file is not read.
                for (iSlNodesCount = 0; iSlNodesCount < cLevel && (offset + 12) < fileSize; iSlNodesCount++)
                {
                    SubnodeLeafEntry node;
                    // Seeking to the tracked offset before every entry makes the read position
                    // depend only on offset, wherever the lookups below leave things.
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    node = new SubnodeLeafEntry();
                    node.FileOffset = fileStream.Position;
                    node.Id = reader.ReadInt32() & 0xffffffff;
                    node.DescID = reader.ReadInt32() & 0xffffffff;
                    node.ListID = reader.ReadInt32() & 0xffffffff;
                    node.DescID = node.DescID & ~((long)0x1);
                    node.ListID = node.ListID & ~((long)0x1);
                    // offset advances by one 12-byte entry before the lookups, so a rejected entry
                    // is still skipped cleanly.
                    offset += 12;
                    if (m_iScanType == 1)
                        FindRecord(node.Id, node.DescID, node.ListID);
                    isSearchDescNode = node.DescID > 0 ? SearchIndexNodeRecord(node.DescID, out desc) : false;
                    isSearchListNode = node.ListID != 0 ? SearchIndexNodeRecord(node.ListID, out list) : true;
                    if (isSearchDescNode)
                    {
                        if (isSearchListNode)
                        {
                            nodes.Add(node);
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
            }
            finally
            {
                // The reader and the stream are closed even after an exception, releasing the file
                // handle opened above.
                if (reader != null)
                    reader.Close();
                reader = null;
                if (fileStream != null)
                    fileStream.Close();
                fileStream = null;
            }
        }

        //Method to read the Indermediate Node Blocks
        /// <summary>
        /// Method to read the Intermediate Node Blocks
        /// </summary>
        /// <param name="p_LIDNode">Intermediate Node Block</param>
        /// <param name="p_contTblObj">Message Item Object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readSubnodeIntermediateBlock_buffer(ref byte[] p_bytArrBuffer, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            // Parses an already fetched intermediate block: a signature word, a 16-bit count, then
            // 8-byte entries of id and descriptor id. Each entry whose descriptor is found goes
            // into SINodes. That descriptor's block is then fetched with getBuffer and parsed at
            // once by readSubnodeLeafBlock_buffer, so all leaf entries under this block are
            // appended to SLNodes in entry order. Unlike the leaf readers, errors here are logged
            // as fatal.
            MemoryStream fileStream = null;
            BinaryReader reader = null;
            try
            {
                int dw16Sig = 0, cLevel = 0;
                // There is no null check, so a null buffer makes the MemoryStream constructor
                // throw, and the error is logged below.
                fileStream = new MemoryStream(p_bytArrBuffer);
                reader = new BinaryReader(fileStream);
                dw16Sig = (Int16)reader.ReadInt16();
                cLevel = ((Int16)reader.ReadInt16() & 0xffff);
                int iSlNodesCount = 0;

                BTreeIndexLeafNode desc = new BTreeIndexLeafNode();
                BTreeIndexLeafNode list = new BTreeIndexLeafNode();

                if (p_contTblObj.SINodes == null)
                {
                    p_contTblObj.SINodes = new ArrayList();
                }
                bool isSearchDescNode = false;
                byte[] bytArrXX = null;
                // An 8-byte entry is read only while 8 bytes remain in the buffer.
                for (iSlNodesCount = 0; iSlNodesCount < cLevel && (fileStream.Position + 8) <= fileStream.Length; iSlNodesCount++)
                {
                    bytArrXX = null;
                    SubnodeIntermediateEntry node;
                    node = new SubnodeIntermediateEntry();
                    node.FileOffset = m_fileStream.Position;
                    node.Id = reader.ReadInt32() & 0xffffffff;
                    node.DescID = reader.ReadInt32() & 0xffffffff;
                    // Only the descriptor id's lowest bit is cleared; intermediate entries carry
                    // no list id, so FindRecord receives 0 for it.
                    node.DescID = node.DescID & ~((long)0x1);

                    if (m_iScanType == 1)
                        FindRecord(node.Id, node.DescID, 0);
                    isSearchDescNode = node.DescID > 0 ? SearchIndexNodeRecord(node.DescID, out desc) : false;
                    if (isSearchDescNode)
                    {
                        // The entry is added before its leaf block is read, so SINodes keeps it
                        // even if the leaf block yields no entries.
                        p_contTblObj.SINodes.Add(node);
                        // getBuffer fetches desc.Size bytes at desc.Offset; the leaf parser
                        // returns at once on a null or empty result.
                        getBuffer(desc.Offset, desc.Size, out bytArrXX);
                        readSubnodeLeafBlock_buffer(ref bytArrXX, ref desc, ref p_contTblObj); //Read the Subnode LeafBlocks
                        bytArrXX = null;
                    }
                }

                bytArrXX = null;
            }
            catch (Exception ex1)
            {
                // The message and stack trace are logged, and the partly filled SINodes and
                // SLNodes lists are kept.
                m_objLogFile.Fatal(ex1.Message);
                m_objLogFile.Fatal(ex1.StackTrace);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;
                if (fileStream != null)
                    fileStream.Close();
                fileStream = null;
            }
        }

        /// <summary>
        /// File form of the intermediate reader. The same 8-byte entries are read from its own
        /// FileStream at p_LIDNode.Offset + 4, and each found descriptor is passed to
        /// readSubnodeLeafBlock, which opens a second FileStream on the same file. Both are opened
        /// read-only with FileShare.Read, so the nested open is allowed while this one is still
        /// open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readSubnodeIntermediateBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            FileStream fileStream = null;
            BinaryReader reader = null;
            try
            {
                int dw16Sig = 0, cLevel = 0;
                fileStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                reader = new BinaryReader(fileStream);
                fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
                dw16Sig = (Int16)reader.ReadInt16();
                cLevel = ((Int16)reader.ReadInt16() & 0xffff);
                int iSlNodesCount = 0;

                BTreeIndexLeafNode desc = new BTreeIndexLeafNode();
                BTreeIndexLeafNode list = new BTreeIndexLeafNode();

                if (p_contTblObj.SINodes == null)
                {
                    p_contTblObj.SINodes = new ArrayList();
                }
                ArrayList nodes = p_contTblObj.SINodes;
                bool isSearchDescNode = false;
                long offset = p_LIDNode.Offset + 4;
                // The strict comparison with fileSize reads an entry only if at least one byte of
                // the file lies past it.
                for (iSlNodesCount = 0; iSlNodesCount < cLevel && (offset + 8) < fileSize; iSlNodesCount++)
                {
                    SubnodeIntermediateEntry node;
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    node = new SubnodeIntermediateEntry();
                    node.FileOffset = fileStream.Position;
                    node.Id = reader.ReadInt32() & 0xffffffff;
                    node.DescID = reader.ReadInt32() & 0xffffffff;
                    node.DescID = node.DescID & ~((long)0x1);

                    if (m_iScanType == 1)
                        FindRecord(node.Id, node.DescID, 0);
                    // offset moves to the next entry before the lookups and the leaf read, and
                    // each iteration seeks to it, so the sequence does not depend on where other
                    // reads leave any stream.
                    offset += 8;
                    isSearchDescNode = node.DescID > 0 ? SearchIndexNodeRecord(node.DescID, out desc) : false;
                    if (isSearchDescNode)
                    {
                        nodes.Add(node);
                        readSubnodeLeafBlock(ref desc, ref p_contTblObj); //Read the Subnode LeafBlocks
                    }
                }
            }
            catch (Exception ex1)
            {
                m_objLogFile.Fatal(ex1.Message);
                m_objLogFile.Fatal(ex1.StackTrace);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;
                if (fileStream != null)
                    fileStream.Close();
                fileStream = null;
            }
        }

        //Method to read the External Blocks (this will be helpful to find all the parts of the Item)
        /// <summary>
        /// Method to read the External Blocks (this will be helpful to find all the parts of the Item)
        /// </summary>
        /// <param name="p_iMailItemType">Type of the Message Item</param>
        /// <param name="p_IndexNodeObj">No Use</param>
        /// <param name="p_contItemObj">Message Item object</param>
        /// <returns>False on exit, True On Success</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readXXBlock_Buffer(ref byte[] p_bytArrXXBlk, ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            // Handles a two-level block list from a buffer. readXXBlockFromBuffer yields the
            // second-level nodes and the total size, and each of those blocks is fetched and
            // expanded by readXBlockFromBuffer into DescIDNodes. The data blocks are then decoded
            // into ByteArrPages and passed to readPageMetaData and readMappingRecord. The result
            // is true only when readMappingRecord succeeds after the count checks pass.
            bool blRetVal = false;
            if (p_bytArrXXBlk == null || p_bytArrXXBlk.Length == 0)
                return blRetVal;
            byte[] blockBytes = null; //Byte Array to store the block data
            BTreeIndexLeafNode node;
            ArrayList nodes = null;
            int cLevel = 0, i = 0;
            uint TotalSize = 0;
            uint blockSize = 0;
            int iEncryption = 0;
            try
            {
                nodes = new ArrayList();
                // If the top-level parse fails, the method returns false with the item untouched.
                if (readXXBlockFromBuffer(p_bytArrXXBlk, ref nodes, ref TotalSize))
                {
                    p_contItemObj.Size = (int)TotalSize;
                    // p_bytArrXXBlk is passed by ref, so this also clears the caller's variable.
                    p_bytArrXXBlk = null;
                    // DescIDNodes is replaced, not appended to, so data block nodes from an
                    // earlier call are discarded.
                    p_contItemObj.DescIDNodes = new ArrayList();
                    i = 0;
                    int iFinalCount = 0;
                    foreach (BTreeIndexLeafNode n in nodes)
                    {
                        getBuffer(n.Offset, n.Size, out blockBytes);
                        // readXBlockFromBuffer appends the data block nodes of one block and sets
                        // cLevel and TotalSize for it. A failed block stops the loop, and the
                        // count check below then decides the outcome.
                        if (!readXBlockFromBuffer(blockBytes, ref p_contItemObj.DescIDNodes, ref cLevel, ref TotalSize, ref iFinalCount))
                        {
                            break;
                        }
                        // i sums the counts reported by each block. Example: blocks reporting 3
                        // and 4 give i = 7, and DescIDNodes must then hold exactly 7 nodes.
                        i = i + cLevel;
                        blockSize = blockSize + TotalSize;
                        blockBytes = null;
                    }

                    // A mismatch between appended nodes and reported counts makes the result false
                    // without decoding anything.
                    if (p_contItemObj.DescIDNodes != null && p_contItemObj.DescIDNodes.Count != i)
                    {
                        blRetVal = false;
                    }
                    else if (p_contItemObj.DescIDNodes != null && p_contItemObj.DescIDNodes.Count >= 1)
                    {
                        blockBytes = null;
                        node = (BTreeIndexLeafNode)p_contItemObj.DescIDNodes[0];
                        getBuffer(node.Offset, node.Size, out blockBytes);
                        // The encryption type is taken from the first data block only and applied
                        // to every block below.
                        getEncryptionType_Buffer(ref blockBytes, ref iEncryption, ref node);
                        // Only types 0, 1, 2, 8, 9 and 10 are accepted; anything else leaves the
                        // result false.
                        if (iEncryption != 1 && iEncryption != 2 &&
                            iEncryption != 0 && iEncryption != 9 &&
                            iEncryption != 10 && iEncryption != 8)
                        {
                            blRetVal = false;
                        }
                        else
                        {
                            // ByteArrPages is created only when missing, so pages already in it
                            // count toward the page check below.
                            if (p_contItemObj.ByteArrPages == null)
                            {
                                p_contItemObj.ByteArrPages = new ArrayList();
                            }
                            if (i == p_contItemObj.DescIDNodes.Count)
                            {
                                #region Decription of Blocks

                                //Decrypt the Blocks based on Encription Type
                                blockBytes = null;

                                foreach (BTreeIndexLeafNode n in p_contItemObj.DescIDNodes)
                                {
                                    getBuffer(n.Offset, n.Size, out blockBytes);
                                    // Types 1 and 9 go through DecryptCompressibleBlk, and 2 and
                                    // 10 through DecryptStrongBlk with the block id; 0 and 8 keep
                                    // the bytes as fetched.
                                    switch (iEncryption)
                                    {
                                        case 1:
                                        case 9:
                                            {
                                                DecryptCompressibleBlk(ref blockBytes, n.Size);
                                            }
                                            break;
                                        case 2:
                                        case 10:
                                            {
                                                DecryptStrongBlk(n.Id, n.Size, ref blockBytes);
                                            }
                                            break;
                                    }
                                    // Pages are appended in DescIDNodes order, so page index i
                                    // matches data block i.
                                    p_contItemObj.ByteArrPages.Add(blockBytes);
                                    blockBytes = null;
                                }

                                #endregion
                            }
                            // The page count must equal the node count; otherwise no metadata is
                            // read and the result stays false.
                            if (p_contItemObj.ByteArrPages.Count == i)
                            {
                                // PDataPages is replaced before readPageMetaData fills it page by
                                // page.
                                p_contItemObj.PDataPages = new ArrayList();

                                for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                                {
                                    //Read the Meta Data
                                    if (!readPageMetaData(i, ref p_contItemObj))
                                    {
                                        // A failed page sets false, but the loop goes on and the
                                        // readMappingRecord result below overwrites it, so the
                                        // return value follows only the mapping step.
                                        blRetVal = false;
                                    }
                                }
                                if (!readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                                {
                                    blRetVal = false;
                                }
                                else
                                {
                                    blRetVal = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        blRetVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged as fatal and gives false; pages already added stay in
                // the item.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                blRetVal = false;
            }
            finally
            {
                blockBytes = null;
            }
            return blRetVal;
        }

        //Method to read the External Block
        /// <summary>
        /// Method to read the External Block
        /// </summary>
        /// <param name="p_iMailItemType">Type of Message Item</param>
        /// <param name="p_IndexNodeObj">No Use</param>
        /// <param name="p_contItemObj">Message Item Object</param>
        /// <returns>False on exit, True On Success</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readXXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            // File form of the two-level reader, using the shared m_fileStream and m_BinaryReader.
            // The top block lists second-level block ids. Each of those is looked up, and when
            // getEncryptionType reports 3 for it, its own ids are read into DescIDNodes. The data
            // blocks are then decoded with decryptNodePage. The result is true only if every
            // page's metadata and the mapping record are read.
            BTreeIndexLeafNode node, anotherNode;
            ArrayList nodes = null, nodes2 = null;
            int cLevel = 0, i = 0;
            uint TotalSize = 0;
            uint blockSize = 0;
            int iEncryption = 0;
            try
            {
                // The header holds a skipped 16-bit word, the 16-bit id count and a 32-bit total
                // size stored as the item's Size; a size above int.MaxValue turns negative through
                // the unchecked cast.
                m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16();
                cLevel = ((Int16)m_BinaryReader.ReadInt16() & 0xffff);
                TotalSize = (UInt32)m_BinaryReader.ReadUInt32();
                p_contItemObj.Size = (int)TotalSize;
                nodes = new ArrayList();
                //While Reading from XBlock blockHeader will be always 8, so pushing the stream back to 8
                m_fileStream.Seek(p_IndexNodeObj.Offset + 8, SeekOrigin.Begin);
                // Ids are read only while more than 4 bytes remain after the position, so an id
                // ending exactly at the end of the stream is not read.
                for (i = 0; i < cLevel && (m_fileStream.Position + 4) < m_fileStream.Length; i++)
                {
                    long offset = 0;
                    node = new BTreeIndexLeafNode();
                    // Read the Extended Block
                    offset = m_BinaryReader.ReadInt32() & 0xffffffff;
                    offset &= ~((long)0x1);
                    // The position is saved before the lookups and restored after them, so the
                    // next id is read from the right place even if the lookups move the shared
                    // stream.
                    long iLastPos = m_fileStream.Position;
                    if (m_iScanType == 1)
                        SearchRecord32Bit(offset, m_BrefBlockBTreeRootNode);
                    // A zero id or a failed lookup stops the loop; the count check below then
                    // returns false.
                    if (offset <= 0 || !SearchIndexNodeRecord(offset, out node))
                    {
                        break;
                    }
                    nodes.Add(node);
                    m_fileStream.Position = iLastPos;
                }
                // Every listed second-level block must be found, or the method returns false.
                if (nodes != null && nodes.Count != cLevel)
                {
                    return false;
                }
                // cLevel and TotalSize are reused as running sums over the second-level blocks.
                cLevel = 0;
                TotalSize = 0;
                p_contItemObj.DescIDNodes = new ArrayList();
                nodes2 = p_contItemObj.DescIDNodes;
                foreach (BTreeIndexLeafNode n in nodes)
                {
                    m_fileStream.Seek(n.Offset, SeekOrigin.Begin);
                    m_BinaryReader.ReadInt16();
                    int iBlkCount = (m_BinaryReader.ReadInt16() & 0xffff);
                    // cLevel sums each block's id count. Example: blocks with 3 and 4 ids give 7,
                    // and DescIDNodes must end with exactly 7 nodes.
                    cLevel = cLevel + iBlkCount;
                    TotalSize = TotalSize + (m_BinaryReader.ReadUInt32());
                    anotherNode = n;
                    // Only blocks for which getEncryptionType succeeds and reports 3 have their
                    // ids read. Other blocks still add to cLevel but add no nodes, so the count
                    // check below fails.
                    if (getEncryptionType(ref iEncryption, ref anotherNode))
                    {
                        if (iEncryption == 3)
                        {
                            m_fileStream.Seek(n.Offset + 8, SeekOrigin.Begin);
                            // The inner loop reuses i and follows the same bounds, masking and
                            // lookup rules as the top-level loop.
                            for (i = 0; i < iBlkCount && (m_fileStream.Position + 4) < m_fileStream.Length; i++)
                            {
                                long offset = 0;
                                node = new BTreeIndexLeafNode();
                                // Read the Extended Block
                                offset = m_BinaryReader.ReadInt32() & 0xffffffff;
                                offset &= ~((long)0x1);
                                long iLastPos = m_fileStream.Position;
                                if (m_iScanType == 1)
                                    SearchRecord32Bit(offset, m_BrefBlockBTreeRootNode);
                                if (offset <= 0 || !SearchIndexNodeRecord(offset, out node))
                                {
                                    break;
                                }
                                nodes2.Add(node);
                                m_fileStream.Position = iLastPos;
                            }
                        }
                    }
                }
                // Every data block must have been found, and there must be at least one.
                if (nodes2 != null && nodes2.Count != cLevel)
                {
                    return false;
                }
                if (nodes2 != null && nodes2.Count >= 1)
                {
                    node = (BTreeIndexLeafNode)nodes2[0];
                    // The first data block's type decides how every block is decoded; only 0, 1,
                    // 2, 8, 9 and 10 are accepted.
                    getEncryptionType(ref iEncryption, ref node);
                }
                else
                {
                    return false;
                }
                if (iEncryption != 1 &&
                    iEncryption != 2 &&
                    iEncryption != 0 &&
                    iEncryption != 9 &&
                    iEncryption != 10 &&
                    iEncryption != 8)
                {
                    return false;
                }
                if (p_contItemObj.ByteArrPages == null)
                {
                    p_contItemObj.ByteArrPages = new ArrayList();
                }
                #region Decription of Blocks

                // The page check below counts the pages in ByteArrPages; this loop stops at the
                // first block that decryptNodePage rejects.
                if (nodes2 != null && nodes2.Count == cLevel)
                {
                    foreach (BTreeIndexLeafNode n in nodes2)
                    {
                        if (!decryptNodePage(iEncryption, n, ref p_contItemObj))
                        {
                            break;
                        }
                    }
                }

                #endregion
                // With fewer pages than data blocks, or with pages left from an earlier call, the
                // counts differ and the method falls through to false.
                if (p_contItemObj.ByteArrPages.Count == cLevel)
                {
                    //Read all the Meta Data of the Blocks also Merge them into a single Buffer
                    p_contItemObj.PDataPages = new ArrayList();
                    for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                    {
                        //Read the Meta Data
                        if (!readPageMetaData(i, ref p_contItemObj))
                        {
                            // Unlike the buffer readers, the first failing page returns false at
                            // once.
                            return false;
                        }
                    }
                    if (!readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
            // Reached when the page count differs from the data block count.
            return false;
        }

        /// <summary>
        /// Single-level form from a buffer. readXBlockFromBuffer adds the data block nodes of
        /// p_bytArrXBlk to DescIDNodes and reports a count in cLevel. The blocks are then decoded
        /// with the first block's encryption type, appended to ByteArrPages, and passed to
        /// readPageMetaData and readMappingRecord. DescIDNodes and PDataPages are created only when
        /// missing, so entries from earlier calls stay and take part in the count checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readXBlock_Buffer(ref byte[] p_bytArrXBlk, ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            bool blRetVal = false;
            if (p_bytArrXBlk == null || p_bytArrXBlk.Length == 0)
                return blRetVal;
            byte[] blockBytes = null; //Byte Array to store the block data
            BTreeIndexLeafNode node;
            int cLevel = 0, i = 0;
            uint TotalSize = 0;
            int iEncryption = 0;
            int iFinalCount = 0;
            try
            {
                if (p_contItemObj.DescIDNodes == null)
                {
                    p_contItemObj.DescIDNodes = new ArrayList();
                }
                // A failed parse returns false without decoding anything.
                if (readXBlockFromBuffer(p_bytArrXBlk, ref p_contItemObj.DescIDNodes, ref cLevel, ref TotalSize, ref iFinalCount))
                {
                    if (p_contItemObj.DescIDNodes != null && p_contItemObj.DescIDNodes.Count >= 1)
                    {
                        blockBytes = null;
                        node = (BTreeIndexLeafNode)p_contItemObj.DescIDNodes[0];
                        getBuffer(node.Offset, node.Size, out blockBytes);
                        getEncryptionType_Buffer(ref blockBytes, ref iEncryption, ref node);
                        if (iEncryption != 1 &&
                            iEncryption != 2 &&
                            iEncryption != 0 &&
                            iEncryption != 9 &&
                            iEncryption != 10 &&
                            iEncryption != 8)
                        {
                            blRetVal = false;
                        }
                        else
                        {
                            if (p_contItemObj.ByteArrPages == null)
                            {
                                p_contItemObj.ByteArrPages = new ArrayList();
                            }
                            // Blocks are decoded only when the reported count equals the number of
                            // nodes in DescIDNodes after the parse.
                            if (cLevel == p_contItemObj.DescIDNodes.Count)
                            {
                                #region Decription of Blocks

                                //Decrypt the Blocks based on Encription Type
                                blockBytes = null;

                                foreach (BTreeIndexLeafNode n in p_contItemObj.DescIDNodes)
                                {
                                    getBuffer(n.Offset, n.Size, out blockBytes);
                                    // Same mapping as the two-level reader: 1 and 9 use
                                    // DecryptCompressibleBlk, 2 and 10 use DecryptStrongBlk with
                                    // the block id, and 0 and 8 stay unchanged.
                                    switch (iEncryption)
                                    {
                                        case 1:
                                        case 9:
                                            {
                                                DecryptCompressibleBlk(ref blockBytes, n.Size);
                                            }
                                            break;
                                        case 2:
                                        case 10:
                                            {
                                                DecryptStrongBlk(n.Id, n.Size, ref blockBytes);
                                            }
                                            break;
                                    }
                                    p_contItemObj.ByteArrPages.Add(blockBytes);
                                    blockBytes = null;
                                }

                                #endregion
                            }
                            // Metadata is read for every page in ByteArrPages, including any that
                            // were there before this call.
                            if (p_contItemObj.DescIDNodes.Count == cLevel)
                            {
                                if (p_contItemObj.PDataPages == null)
                                {
                                    p_contItemObj.PDataPages = new ArrayList();
                                }
                                for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                                {
                                    //Read the Meta Data
                                    if (!readPageMetaData(i, ref p_contItemObj))
                                    {
                                        // As in the two-level buffer form, a page failure is
                                        // overwritten by the readMappingRecord result.
                                        blRetVal = false;
                                    }
                                }
                                if (!readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                                {
                                    blRetVal = false;
                                }
                                else
                                {
                                    blRetVal = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        blRetVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged as fatal and gives false; nodes and pages already added
                // stay in the item.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                blRetVal = false;
            }
            finally
            {
                blockBytes = null;
            }
            return blRetVal;
        }
    }
}
