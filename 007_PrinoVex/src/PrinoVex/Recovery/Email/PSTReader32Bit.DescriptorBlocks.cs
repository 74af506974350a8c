/*
 * Turns raw blocks of a 32-bit PST file into MessageItem objects and DataTable rows.
 * readDescBlock_Buffered and readDescBlock detect a block's type code and hand the block to the
 * reader for that code. The reader fills the item's page lists and, for some codes, its mapping
 * records. readListBlock_Buffered then walks the item's sub-node entries and sorts them into
 * attachment, recipient, embedded-message and attachment-object data. readNameToIDMapping fills
 * m_IDToNameDictList, which getActualName later uses to rename the hex-id columns that
 * ReadDataRowFromMessageItem creates. Most failures are logged and become a false result or an
 * empty cell.
 */
namespace PrinoVex.Recovery.Email
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using TORTEZA.SysReader2Helper;

    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Builds one column per entry of _7CColumns, named by its ItemType in unpadded lower-case
        /// hex (0x3001 becomes "3001"). It then adds one DataRow per _7CRows entry, converting each
        /// element to text according to its RefType. An element whose RefType matches no branch
        /// leaves its cell DBNull, as does any element whose conversion or column lookup throws;
        /// the row is still added. A null table or item returns at once with nothing changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Read7CRowsFromMessageItem(ref MessageItem f_contItemObj, ref DataTable f_dataTableObj)
        {
            string strItemValue = null;
            int iItemValue = 0;
            try
            {
                if (f_dataTableObj == null || f_contItemObj == null)
                    return;

                // Columns.Add throws DuplicateNameException when two columns share an ItemType or
                // the table already holds that name. The outer catch then logs it and no rows are
                // read at all.
                foreach (MessageItem._7CCol_Or_TCOLDESC tagColsInfo in f_contItemObj._7CColumns)
                {
                    f_dataTableObj.Columns.Add(tagColsInfo.ItemType.ToString("x"));
                }
                // The columns are kept even when there are no rows, so an empty result still
                // carries the schema.
                if (f_contItemObj._7CRows == null) return;

                Int16 i16ItemValue = 0;
                Int64 i64ItemValue = 0;
                Int32 i32ItemValue = 0;
                Single f32ItemValue = 0;
                Double f64ItemValue = 0;
                DateTime dtItemValue;
                Guid guidItemValue;
                StringBuilder strSfbrItemValue;
                String strDataTypeName = null;
                foreach (ArrayList _7cRow in f_contItemObj._7CRows)
                {
                    // NewRow starts every column as DBNull until a branch below assigns it.
                    DataRow dRow = f_dataTableObj.NewRow();

                    foreach (MessageItem._7CDataElement tag7CDataElement in _7cRow)
                    {
                        // Each element has its own try, so a short Data array, a timestamp out of
                        // range or an ItemType with no matching column costs only that one cell.
                        // The exception is logged and the loop moves on to the next element.
                        try
                        {
                            strItemValue = string.Empty;
                            // Cells are addressed by the element's own ItemType, so an element
                            // whose type was not listed in _7CColumns throws on the indexer and is
                            // skipped by the catch.
                            strDataTypeName = tag7CDataElement.ItemType.ToString("x");
                            if (tag7CDataElement.RefType == 0x0002)//PtypInteger16
                            {
                                // Each numeric branch reads from offset 0 with BitConverter, so
                                // Data must hold at least as many bytes as the type needs: 2 here,
                                // 4 for 0x0003, 8 for 0x0005. Shorter arrays throw and are caught
                                // per element.
                                i16ItemValue = BitConverter.ToInt16(tag7CDataElement.Data, 0);
                                iItemValue = i16ItemValue;
                                dRow[strDataTypeName] = iItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0003)// PtypInteger32
                            {
                                i32ItemValue = BitConverter.ToInt32(tag7CDataElement.Data, 0);
                                iItemValue = i32ItemValue;
                                dRow[strDataTypeName] = iItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0004)//PtypBinaryFloating32
                            {
                                // Single and Double values go through ToString() with the current
                                // culture, so the decimal separator in the cell depends on the
                                // machine's settings.
                                f32ItemValue = BitConverter.ToSingle(tag7CDataElement.Data, 0);
                                dRow[strDataTypeName] = f32ItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0005)//PtypBinaryFloating64
                            {
                                f64ItemValue = BitConverter.ToDouble(tag7CDataElement.Data, 0);
                                dRow[strDataTypeName] = f64ItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0006)//64-bit integer
                            {
                                i64ItemValue = BitConverter.ToInt64(tag7CDataElement.Data, 0);
                                dRow[strDataTypeName] = i64ItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0007)//PtypFloatingTime
                            {
                                // FromFileTime takes the 64-bit value as a Windows file time and
                                // converts it to local time, so the text depends on the machine's
                                // time zone and culture. Negative or too-large values throw
                                // ArgumentOutOfRangeException and leave the cell empty.
                                dtItemValue = DateTime.FromFileTime(BitConverter.ToInt64(tag7CDataElement.Data, 0));
                                dRow[strDataTypeName] = dtItemValue.ToString();
                            }

                            else if (tag7CDataElement.RefType == 0x000a)////PtypErrorCode 32-bit integer
                            {
                                // This is the same 32-bit read as 0x0003, kept as its own branch
                                // for the error-code type.
                                iItemValue = BitConverter.ToInt32(tag7CDataElement.Data, 0);
                                dRow[strDataTypeName] = iItemValue.ToString();
                            }

                            else if (tag7CDataElement.RefType == 0x000b)//PtypBoolean
                            {
                                // ToBoolean looks only at Data[0], so any non-zero first byte
                                // gives "1" and zero gives "0".
                                bool boolItemValue = BitConverter.ToBoolean(tag7CDataElement.Data, 0);
                                if (boolItemValue)
                                    dRow[strDataTypeName] = "1";
                                else
                                    dRow[strDataTypeName] = "0";
                            }
                            else if (tag7CDataElement.RefType == 0x0014)//PtypInteger64
                            {
                                // The value is read as unsigned, whereas RefType 0x0006 above
                                // prints the same bytes as signed. For example, eight 0xFF bytes
                                // give 18446744073709551615 here and -1 there.
                                dRow[strDataTypeName] = (BitConverter.ToUInt64(tag7CDataElement.Data, 0)).ToString();
                            }

                            else if (tag7CDataElement.RefType == 0x0040)// PtypTime
                            {
                                dtItemValue = DateTime.FromFileTime(BitConverter.ToInt64(tag7CDataElement.Data, 0));
                                dRow[strDataTypeName] = dtItemValue.ToString();
                            }

                            else if (tag7CDataElement.RefType == 0x001E)
                            {
                                // The bytes are taken as ISO-8859-1, re-encoded to UTF-8 and
                                // decoded again, so each byte ends up as exactly one character
                                // with the same code point. Any zero byte in Data stays in the
                                // string as a NUL character.
                                strItemValue = Encoding.UTF8.GetString(Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, tag7CDataElement.Data));
                                dRow[strDataTypeName] = strItemValue;
                            }
                            else if (tag7CDataElement.RefType == 0x001F)
                            {
                                // Data is decoded as UTF-16 little-endian, two bytes per
                                // character.
                                strItemValue = Encoding.Unicode.GetString(tag7CDataElement.Data);
                                dRow[strDataTypeName] = strItemValue;
                            }
                            else if (tag7CDataElement.RefType == 0x0048)//PtypGuid
                            {
                                // The Guid constructor needs exactly 16 bytes; any other length
                                // throws and leaves the cell empty.
                                guidItemValue = new Guid(tag7CDataElement.Data);
                                dRow[strDataTypeName] = guidItemValue.ToString();
                            }
                            else if (tag7CDataElement.RefType == 0x0102)// binary data PtypBinary
                            {
                                // hexBytesToString turns the whole array into text, and the
                                // resulting StringBuilder is what goes into the cell.
                                hexBytesToString(tag7CDataElement.Data, 0, tag7CDataElement.Data.Length, out strSfbrItemValue);
                                dRow[strDataTypeName] = strSfbrItemValue;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(ex.StackTrace);
                        }

                    }
                    // The row is added even when some or all of its elements failed.
                    f_dataTableObj.Rows.Add(dRow);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Renames the columns of the row's table from hex property ids to readable names. Each
        /// column name is parsed as hex, and names that do not parse, such as ones already renamed,
        /// are left alone; a repeat call on the same table therefore only touches new hex columns.
        /// A partial set of renames stays in place if an exception is logged mid-loop. It returns
        /// true for a non-null row and false otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool getActualName(ref DataRow f_DataRowObj)
        {
            try
            {
                if (f_DataRowObj != null)
                {
                    // iColCounter numbers only the placeholder names, so it counts unnamed columns
                    // in this call, not all columns.
                    int iColCounter = 0;
                    int iItemID = 0;

                    DataColumn dataColObj = null;
                    string strItemName = string.Empty;
                    for (int iCounter = 0; iCounter < f_DataRowObj.Table.Columns.Count; iCounter++)
                    {
                      
                        // The per-column values are reset so that nothing from the previous column
                        // leaks into this column's lookup.
                        iItemID = 0;
                        dataColObj = null;
                        strItemName = string.Empty;
                        dataColObj = f_DataRowObj.Table.Columns[iCounter];

                        try
                        {
                            // A name such as "3001" parses to 0x3001. A name that is not hex
                            // throws FormatException and the column is skipped unchanged.
                            iItemID = Int32.Parse(dataColObj.ColumnName, NumberStyles.AllowHexSpecifier);
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        NameToIDEntry OutDic;
                        // readNameToIDMapping adds entries keyed by iMap, which is 0x8000 plus the
                        // index stored in each record. If it ran first, ids from 0x8000 up resolve
                        // here; otherwise they fall through to getItemNameFrmItemType or a
                        // placeholder.
                        if (m_IDToNameDictList.TryGetValue(iItemID, out OutDic))
                        {
                            if (OutDic.iValue != -1)
                            {
                                // A numeric mapping replaces the id itself, so the lookup and any
                                // placeholder below use the mapped id, not the column's original
                                // one.
                                iItemID = OutDic.iValue;
                            }
                            else
                            {
                                // A string mapping supplies the final name directly and skips the
                                // lookup below.
                                strItemName = OutDic.data;
                            }
                        }

                        if (strItemName == string.Empty)
                        {
                            // Each unknown id gets a placeholder name with a running counter plus
                            // the hex id. For example, the second unknown id 0x8123 in this row
                            // becomes "##PrinoVex#Recovered#Field##2-8123".
                            if (getItemNameFrmItemType(iItemID, ref strItemName) == false)
                            {
                                iColCounter++;
                                strItemName = "##PrinoVex#Recovered#Field##" + iColCounter + "-" + iItemID.ToString("x");
                            }
                        }
                        
                        // Renaming to a name already present would throw DuplicateNameException,
                        // so such a column keeps its hex name instead. When two ids map to the
                        // same name, only the first column gets it.
                        if (f_DataRowObj.Table.Columns.Contains(strItemName)) continue;

                        dataColObj.ColumnName = strItemName;
                    }
                    // True means the loop finished, not that every column received a readable
                    // name.
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Fills one DataRow from f_contItemObj.DataItems and adds any missing column to the shared
        /// table on the way. RefType 258 (0x0102) gets a byte[] column and every other type a
        /// string column, each named by ItemType in unpadded lower-case hex. The column type is
        /// fixed by the item that first creates it. Adding a column fills rows read earlier with
        /// DBNull for it. Values come from getItemValue; a failed fetch or cast is logged and only
        /// that cell is lost.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void ReadDataRowFromMessageItem(ref MessageItem f_contItemObj, ref DataRow f_DataRowObj)
        {
            string strItemName = string.Empty;
            string strItemValue = string.Empty;
            var byteData = new byte[0];

            object objItemValue = new object();
            MessageItem.listdata dataitemTag;

            dataitemTag = new MessageItem.listdata();
            string strItemId = string.Empty;

            foreach (object objitemTag in f_contItemObj.DataItems)
            {
                strItemName = string.Empty;
                strItemValue = string.Empty;
                dataitemTag = (MessageItem.listdata)objitemTag;
                // With ToString("x") there is no padding, so 0x001a becomes "1a"; these are the
                // names getActualName later parses back as hex.
                strItemId = dataitemTag.ItemType.ToString("x");
                try
                {
                    // 258 is 0x0102, the binary type, and it is the only type stored as raw bytes
                    // rather than text.
                    if (dataitemTag.RefType != 258)
                    {
                        if (f_DataRowObj.Table.Columns.IndexOf(strItemId) == -1)
                        {
                            f_DataRowObj.Table.Columns.Add(strItemId, typeof(string));
                        }

                        if (f_DataRowObj.Table.Columns.IndexOf(strItemId) != -1)
                        {
                            getItemValue(ref f_contItemObj, ref dataitemTag, ref objItemValue);
                            // A result that is not a string makes this cast throw; the catch logs
                            // it and the cell stays DBNull.
                            strItemValue = (string)objItemValue;
                            f_DataRowObj[strItemId] = strItemValue;
                        }
                    }
                    else if (dataitemTag.RefType == 258)
                    {
                        if (f_DataRowObj.Table.Columns.IndexOf(strItemId) == -1)
                        {
                            f_DataRowObj.Table.Columns.Add(strItemId, typeof(byte[]));
                        }
                        if (f_DataRowObj.Table.Columns.IndexOf(strItemId) != -1)
                        {
                            getItemValue(ref f_contItemObj, ref dataitemTag, ref objItemValue);
                            // Binary values are stored as the byte array itself in the byte[]
                            // column.
                            byteData = (byte[])objItemValue;
                            f_DataRowObj[strItemId] = byteData;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(ex.StackTrace);
                }
            }
            // This runs once per row but renames columns of the shared table, so the hex ids a
            // later row adds are renamed when that row is read.
            getActualName(ref f_DataRowObj);
        }

        /// <summary>
        /// Builds the id-to-name map from one node. It reads the node's descriptor block and, when
        /// ListID is non-zero, its list block, then takes the data items with ItemType 0x0003 and
        /// 0x0004 as the entry stream and bArrGuidStream. Each 8-byte entry adds one NameToIDEntry
        /// to m_IDToNameDictList. It returns true only when both streams occur exactly once and
        /// every entry is read. A missing or out-of-file block, a bad stream layout or any
        /// exception gives false, possibly after some entries were already added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readNameToIDMapping(ref BTreeDescLeafNode p_contactObj)
        {
            MessageItem contItemObj;
            BTreeIndexLeafNode indexNode;
            BTreeIndexLeafNode indexNodeLID;
            MessageItem.listdata dataitemTag;
            var bArrEntryStream = new byte[0];
            var bArrGuidStream = new byte[0];

            Stream strmEntryStream = null;
            BinaryReader brEntryStream = null;
            Stream strmGuid = null;
            BinaryReader brGuidStream = null;

            int iEntryStreamCount = 0;
            int iGuidStreamCount = 0;
            int iNoOfRecord = 0;
            int iPtypeBinary = 0;
            int iEncryptionType = 0;

            long lDescID = 0;
            long lListID = 0;
            object objItemValue = new object();
            lDescID = p_contactObj.DescID;
            lListID = p_contactObj.ListID;
            // contItemObj is local, so everything read into it is dropped once the two streams are
            // taken; only m_IDToNameDictList keeps the result.
            contItemObj = new MessageItem();
            bArrEntryStream = new byte[0];
            bArrGuidStream = new byte[0];

            // Scan type 1 adds a FindRecord call on the node's three ids before any block is read.
            if (m_iScanType == 1)
            {
                FindRecord(p_contactObj.Id, p_contactObj.DescID, p_contactObj.ListID);
            }
            // The descriptor block is required. DescID must be positive, present in the index and
            // lie wholly inside the file (Offset + Size <= fileSize); anything else returns false
            // before any reading.
            if (lDescID > 0 && SearchIndexNodeRecord(lDescID, out indexNode) && indexNode.Offset + indexNode.Size <= fileSize)
            {
                if (readDescBlock_Buffered(ref iPtypeBinary, ref iEncryptionType, ref indexNode, ref contItemObj) == false)
                {
                    return false;
                }
                // The detected type code is stored on the item before the list block is read,
                // because readListBlock_Buffered uses EnryptionType to choose how attachment
                // objects are read.
                contItemObj.EnryptionType = iEncryptionType;
            }
            else
            {
                return false;
            }

            // The list block is optional: ListID 0 skips it. A non-zero ListID that cannot be
            // found, or whose block would run past the end of the file, fails the whole mapping.
            if (lListID > 0 && SearchIndexNodeRecord(lListID, out indexNodeLID) && indexNodeLID.Offset + indexNodeLID.Size <= fileSize)
            {
                contItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                if (readListBlock_Buffered(ref iEncryptionType, ref indexNodeLID, ref contItemObj) == false)
                {
                    return false;
                }
            }
            else if (lListID != 0)
            {
                return false;
            }

            // Read directly form DV column
            if (contItemObj.DataItems != null)
            {
                // Only the last item of each type is kept, but the counters record how many were
                // seen, and the check below rejects the node when either type occurs other than
                // exactly once.
                foreach (MessageItem.listdata tagList in contItemObj.DataItems)
                {
                    dataitemTag = (MessageItem.listdata)tagList;

                    if (dataitemTag.ItemType == 0x0003)
                    {
                        getItemValue(ref contItemObj, ref dataitemTag, ref objItemValue);
                        bArrEntryStream = (byte[])objItemValue;
                        ++iEntryStreamCount;
                    }

                    if (dataitemTag.ItemType == 0x0004)
                    {
                        getItemValue(ref contItemObj, ref dataitemTag, ref objItemValue);
                        bArrGuidStream = (byte[])objItemValue;
                        ++iGuidStreamCount;
                    }
                }
            }

            try
            {
                // The entry stream must hold whole 8-byte records, and the string stream must not
                // be empty. For example, 24 bytes give 3 entries, while 20 bytes are rejected.
                if (bArrEntryStream != null && bArrGuidStream != null && bArrEntryStream.Length >= 8 && bArrGuidStream.Length >= 1 && iEntryStreamCount == 1 && iGuidStreamCount == 1 && bArrEntryStream.Length % 8 == 0)
                {
                    iNoOfRecord = bArrEntryStream.Length / 8;
                    strmEntryStream = new MemoryStream(bArrEntryStream);
                    brEntryStream = new BinaryReader(strmEntryStream);
                    strmGuid = new MemoryStream(bArrGuidStream);
                    brGuidStream = new BinaryReader(strmGuid);
                    strmEntryStream.Position = 0;
                    strmGuid.Position = 0;

                    for (int iCounter = 0; iCounter < iNoOfRecord; iCounter++)
                    {
                        NameToIDEntry eachEntry = new NameToIDEntry();
                        // Each record is four little-endian 16-bit fields: iExtended, two skipped
                        // bytes, iType, then the index that becomes iMap.
                        eachEntry.iExtended = brEntryStream.ReadUInt16() & 0xffff;

                        brEntryStream.BaseStream.Position += 2;

                        eachEntry.iType = brEntryStream.ReadUInt16() & 0xffff;
                        // Adding 0x8000 turns the stored index into the id the columns carry. An
                        // index of 3 gives key 0x8003, the same value getActualName parses from a
                        // column named "8003".
                        eachEntry.iMap = ((brEntryStream.ReadUInt16() & 0xffff) + 0x8000);

                        // When the low bit of iType is set, iExtended is an offset into
                        // bArrGuidStream where a 32-bit length precedes a UTF-16 name; otherwise
                        // iExtended itself becomes iValue. Example: iExtended 0x10 with a length
                        // of 12 stored at offset 0x10 decodes the 12 bytes from 0x14 as six
                        // characters.
                        if ((eachEntry.iType & 0x1) == 1)
                        {
                            int iLen = 0;
                            // The length is read only when the four bytes after the offset fit,
                            // tested strictly as offset + 4 < length; otherwise iLen stays 0 and
                            // no name is set.
                            if (eachEntry.iExtended >= 0 && eachEntry.iExtended + 4 < bArrGuidStream.Length)
                            {
                                strmGuid.Position = (long)eachEntry.iExtended;
                                iLen = brGuidStream.ReadInt32();
                            }
                            // The name is taken only when its whole byte range ends inside the
                            // stream; in the example above the stream must be at least 0x10 + 4 +
                            // 12 = 32 bytes. When this test fails, eachEntry keeps whatever iValue
                            // and data NameToIDEntry starts with and is still added.
                            if (iLen > 0 && eachEntry.iExtended >= 0 && (eachEntry.iExtended + iLen + 4) <= bArrGuidStream.Length)
                            {
                                eachEntry.data = string.Empty;
                                // iValue -1 is the marker getActualName checks before it uses data
                                // as the column name.
                                eachEntry.iValue = -1;
                                eachEntry.data = Encoding.Unicode.GetString(bArrGuidStream, eachEntry.iExtended + 4, iLen);
                            }
                        }
                        else
                        {
                            eachEntry.iValue = eachEntry.iExtended;
                        }

                        // Every record is added whether or not a name was decoded. Any exception
                        // in this loop lands in the empty catch below, and the method returns
                        // false while keeping the entries added so far.
                        m_IDToNameDictList.Add(eachEntry.iMap, eachEntry);
                    }
                    //////////////// close streams
                    if (brGuidStream != null)
                    {
                        brGuidStream.Close();
                        brGuidStream = null;
                    }
                    if (strmGuid != null)
                    {
                        strmGuid.Close();
                        strmGuid = null;
                    }
                    if (brEntryStream != null)
                    {
                        brEntryStream.Close();
                        brEntryStream = null;
                    }
                    if (strmEntryStream != null)
                    {
                        strmEntryStream.Close();
                        strmEntryStream = null;
                    }
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Replaces m_dTblEmail with a new empty table named "Email", dropping any earlier table
        /// and its rows. It returns false only if that throws, after logging.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool initMailTable()
        {
            try
            {
                m_dTblEmail = new DataTable("Email");
                m_dTblEmail.Columns.Clear();
                m_dTblEmail.Rows.Clear();

                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("initMailTable : Exception initializing mail table; Exception : " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Reads a descriptor block from an in-memory copy. getBuffer loads Size bytes at Offset,
        /// getEncryptionType_Buffer sets p_iEncryption from that buffer, and the code selects the
        /// reader. Codes 0 and 8, 1 and 9, and 2 and 10 share one reader per pair, unlike
        /// readDescBlock, which splits them. Codes 3 and 4 have their own readers, and any other
        /// code gives false. The detected code is written back through the ref parameter for the
        /// caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readDescBlock_Buffered(ref int p_iMailItemType, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            // isSuccess starts true and each failing step only clears it. The dispatch below
            // therefore runs even after detection reports failure, using whatever value
            // p_iEncryption then holds.
            bool isSuccess = true;
            byte[] byteArrBlock = null;
            try
            {
                getBuffer(p_IndexNodeObj.Offset, p_IndexNodeObj.Size, out byteArrBlock);

                if (getEncryptionType_Buffer(ref byteArrBlock, ref p_iEncryption, ref p_IndexNodeObj) == false)
                {
                    isSuccess = false;
                }

                if ((p_iEncryption == 0) || (8 == p_iEncryption))
                {
                    if (readNormalBlock_Buffer(ref byteArrBlock, ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if ((1 == p_iEncryption) || (9 == p_iEncryption))
                {
                    if (readCompressibleBlock_Buffer(ref byteArrBlock, ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if ((2 == p_iEncryption) || (10 == p_iEncryption))
                {
                    if (readStrongBlock_Buffer(ref byteArrBlock, ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if ((4 == p_iEncryption))
                {
                    if (readXXBlock_Buffer(ref byteArrBlock, ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if ((3 == p_iEncryption))
                {
                    if (readXBlock_Buffer(ref byteArrBlock, ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else
                {
                    isSuccess = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                isSuccess = false;
            }
            finally
            {
                byteArrBlock = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// The unbuffered counterpart of readDescBlock_Buffered. getEncryptionType sets
        /// p_iEncryption from the index node, and each of the codes 0, 1, 2, 3, 4, 8, 9 and 10 has
        /// its own reader: BC-named ones for 0 to 2 and 7C-named ones for 8 to 10. Any other code,
        /// a failing reader or an exception gives false. The logged message includes the block
        /// offset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readDescBlock(ref int p_iMailItemType, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            bool isSuccess = true;
            try
            {
                if (getEncryptionType(ref p_iEncryption, ref p_IndexNodeObj) == false)
                {
                    isSuccess = false;
                }
                if (p_iEncryption == 4)
                {
                    if (readXXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 3)
                {
                    if (readXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 0)
                {
                    if (readNormalBCBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 1)
                {
                    if (readCompressibleBCBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 2)
                {
                    if (readStrongBCBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 8)
                {
                    if (readNormal7CBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 9)
                {
                    if (readCompressible7CBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else if (p_iEncryption == 10)
                {
                    if (readStrong7CBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        isSuccess = false;
                    }
                }
                else
                {
                    isSuccess = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("readDescBlock : Exception recovering item(offset)=" + p_IndexNodeObj.Offset + "; Exception : " + ex.Message);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Resets ByteArrPages and lets decryptNodePage fill it for code 10, then resets PDataPages
        /// and reads page metadata from page 0. The pages must exist before readPageMetaData runs.
        /// Unlike readNormalBCBlock, this reads no mapping records and leaves p_iMailItemType as it
        /// is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readStrong7CBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            try
            {
                p_contItemObj.ByteArrPages = new ArrayList();
                if (decryptNodePage(10, p_IndexNodeObj, ref p_contItemObj) == false)
                {
                    return false;
                }
                p_contItemObj.PDataPages = new ArrayList();
                if (readPageMetaData(0, ref p_contItemObj) == false)
                {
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

        /// <summary>
        /// Same steps as readStrong7CBlock, with code 9 passed to decryptNodePage.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readCompressible7CBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            try
            {
                p_contItemObj.ByteArrPages = new ArrayList();
                if (decryptNodePage(9, p_IndexNodeObj, ref p_contItemObj) == false)
                {
                    return false;
                }
                p_contItemObj.PDataPages = new ArrayList();
                if (readPageMetaData(0, ref p_contItemObj) == false)
                {
                    return false;
                }
                return true;
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal("readCompressibleBCBlock : Exception recovering Compressible BC block(offset)=" + p_IndexNodeObj.Offset + "; Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same steps as readStrong7CBlock, with code 8 passed to decryptNodePage.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readNormal7CBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            try
            {
                p_contItemObj.ByteArrPages = new ArrayList();
                if (decryptNodePage(8, p_IndexNodeObj, ref p_contItemObj) == false)
                {
                    return false;
                }
                p_contItemObj.PDataPages = new ArrayList();
                if (readPageMetaData(0, ref p_contItemObj) == false)
                {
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

        /// <summary>
        /// Treats the already loaded buffer as the item's only page and reads its page metadata.
        /// Mapping records are also read when bytes 2 and 3 are 0xEC and 0xBC. Any other signature
        /// returns true with only the metadata read. A null or empty buffer returns false at once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readNormalBlock_Buffer(ref byte[] p_byteArrBlk, ref int p_iMailItemType, ref BTreeIndexLeafNode p_tempDNode, ref MessageItem p_tempTblObj)
        {
            if (p_byteArrBlk == null || p_byteArrBlk.Length == 0) return false;

            try
            {
                p_tempTblObj.ByteArrPages = new ArrayList();
                // The caller's array object itself is stored as the page, not a copy.
                p_tempTblObj.ByteArrPages.Add(p_byteArrBlk);

                //Read page metadata
                p_tempTblObj.PDataPages = new ArrayList();
                if (readPageMetaData(0, ref p_tempTblObj) == false)
                {
                    return false;
                }
                // Indexing bytes 2 and 3 needs at least four bytes. A shorter block that passes
                // readPageMetaData throws here, and the catch returns false.
                if (0xEC == p_byteArrBlk[2] && 0xBC == p_byteArrBlk[3])
                {
                    if (readMappingRecord(ref p_iMailItemType, ref p_tempTblObj) == false)
                    {
                        return false;
                    }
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

        /// <summary>
        /// Unbuffered reader for code 0. decryptNodePage fills the pages from the node, then page
        /// metadata and mapping records are read in that order, and each step returns false on
        /// failure. Unlike readNormalBlock_Buffer, it reads mapping records without checking a
        /// signature.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readNormalBCBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_tempDNode, ref MessageItem p_tempTblObj)
        {
            try
            {

                p_tempTblObj.ByteArrPages = new ArrayList();
                if (decryptNodePage(0, p_tempDNode, ref p_tempTblObj) == false)
                {
                    return false;
                }

                //Read page metadata
                p_tempTblObj.PDataPages = new ArrayList();
                if (readPageMetaData(0, ref p_tempTblObj) == false)
                {
                    return false;
                }

                if (readMappingRecord(ref p_iMailItemType, ref p_tempTblObj) == false)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("readNormalBCBlock : Exception recovering Normal BC Block(offset)=" + p_tempDNode.Offset + "; Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the list block into memory and uses its 4-byte header to choose between the
        /// intermediate and leaf sub-node readers. It then walks SLNodes and routes each entry by
        /// the low five bits of its Id. Last, it builds attachmentObjectTable rows from
        /// ListDNodesItemsData. It returns true when everything ran, even if the header matched
        /// neither reader. Any exception is logged and gives false, and the reader and stream are
        /// closed in every case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readListBlock_Buffered(ref int p_iEncryption, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            byte[] byteBCBlocks = null;
            MemoryStream mStreamBCBlocks = null;
            BinaryReader brBCBlocks = null;

            bool isSuccess = false;
            try
            {
                getBuffer(p_LIDNode.Offset, p_LIDNode.Size, out byteBCBlocks);
                mStreamBCBlocks = new MemoryStream(byteBCBlocks);
                brBCBlocks = new BinaryReader(mStreamBCBlocks);

                // The dictionary is replaced here, so the attachment-object loop below sees only
                // entries added during this call.
                p_contTblObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();

                // The header is two little-endian 16-bit fields. Identifier 0x0102 with iListType
                // in 1..1021 picks the intermediate reader; 0x0002 with iListType in 1..680 picks
                // the leaf reader.
                int iListDataIdentifier = brBCBlocks.ReadUInt16() & 0xffff;
                int iListType = brBCBlocks.ReadUInt16() & 0xffff;
                if (0x0102 == iListDataIdentifier && iListType > 0 && iListType < 1022)
                {
                    readSubnodeIntermediateBlock_buffer(ref byteBCBlocks, ref p_LIDNode, ref p_contTblObj);
                }

                if (0x0002 == iListDataIdentifier && iListType > 0 && iListType < 681)
                {
                    readSubnodeLeafBlock_buffer(ref byteBCBlocks, ref p_LIDNode, ref p_contTblObj);
                }
                int iTempDataTypeFlag = 0;

                if (p_contTblObj.SLNodes != null)
                {
                    foreach (SubnodeLeafEntry tSLEntry in p_contTblObj.SLNodes)
                    {
                        iTempDataTypeFlag = 0;
                        // Example: Id 0x671 gives 0x671 & 0x1f = 0x11 and goes to the attachment
                        // table reader, while Id 0x8025 gives 0x05 and is read as an attachment
                        // object.
                        iTempDataTypeFlag = (int)tSLEntry.Id & 0x1f;
                        // Only the first entry of each of the two table kinds is read. Later ones
                        // fail the null check and fall through to tests that none of them match.
                        if (iTempDataTypeFlag == 0x11 && p_contTblObj.attachmentTable == null)
                        {
                            readTableContext(p_iEncryption, tSLEntry, out p_contTblObj.attachmentTable);
                            continue;
                        }
                        if (iTempDataTypeFlag == 0x12 && p_contTblObj.recipientTable == null)
                        {
                            readTableContext(p_iEncryption, tSLEntry, out p_contTblObj.recipientTable);
                            continue;
                        }

                        // An entry ending in 0x04 is only recorded, keyed by Id. A second entry
                        // with the same Id makes Dictionary.Add throw, and the whole method then
                        // returns false.
                        if (iTempDataTypeFlag == 0x04)
                        {
                            BTreeDescLeafNode cBTreeDescLeafNode = new BTreeDescLeafNode();
                            cBTreeDescLeafNode.Id = tSLEntry.Id;
                            cBTreeDescLeafNode.DescID = tSLEntry.DescID;
                            cBTreeDescLeafNode.ListID = tSLEntry.ListID;
                            if (p_contTblObj.m_dictEmbeddedMessagesNodes == null)
                                p_contTblObj.m_dictEmbeddedMessagesNodes = new Dictionary<Int64, BTreeDescLeafNode>();
                            p_contTblObj.m_dictEmbeddedMessagesNodes.Add(cBTreeDescLeafNode.Id, cBTreeDescLeafNode);
                            continue;
                        }

                        if (iTempDataTypeFlag == 0x05 || iTempDataTypeFlag == 0x04)
                        {
                            // The item's own type code is passed on when it is 0, 1, 2, 8, 9 or
                            // 10; codes such as 3 or 4 fall back to 1.
                            int iTempEncryptionType = 1;
                            if (p_contTblObj.EnryptionType == 0 || p_contTblObj.EnryptionType == 1 || p_contTblObj.EnryptionType == 2 || p_contTblObj.EnryptionType == 8 || p_contTblObj.EnryptionType == 9 || p_contTblObj.EnryptionType == 10)
                            {
                                iTempEncryptionType = p_contTblObj.EnryptionType;
                            }
                            MessageItem contItemObj = null;
                            contItemObj = new MessageItem();
                            readAttachmentObject(iTempEncryptionType, ref p_contTblObj, tSLEntry, ref contItemObj);
                            // Embedded-message nodes found inside the attachment are merged
                            // upward. A key already present keeps its existing node, so a
                            // duplicate does not throw here.
                            if (contItemObj != null && contItemObj.m_dictEmbeddedMessagesNodes != null && contItemObj.m_dictEmbeddedMessagesNodes.Count > 0)
                            {
                                if (p_contTblObj.m_dictEmbeddedMessagesNodes == null)
                                    p_contTblObj.m_dictEmbeddedMessagesNodes = new Dictionary<Int64, BTreeDescLeafNode>();
                                foreach (KeyValuePair<long, BTreeDescLeafNode> kvpTemp in contItemObj.m_dictEmbeddedMessagesNodes)
                                {
                                    BTreeDescLeafNode cTempBTreeDescLeafNode = null;
                                    if (p_contTblObj.m_dictEmbeddedMessagesNodes.TryGetValue(kvpTemp.Key, out cTempBTreeDescLeafNode) == false)
                                    {
                                        p_contTblObj.m_dictEmbeddedMessagesNodes.Add(kvpTemp.Key, kvpTemp.Value);
                                    }
                                }
                            }
                            continue;
                        }

                        if (iTempDataTypeFlag == 0x1F)
                        {
                            // An entry ending in 0x1F is handed to readLTPDirectData together with
                            // the item itself.
                            readLTPDirectData(ref p_contTblObj, tSLEntry);
                            continue;
                        }

                    }
                }


                // The table is created only once and then kept, so rows from every call on this
                // item accumulate in it.
                if (p_contTblObj.attachmentObjectTable == null)
                    p_contTblObj.attachmentObjectTable = new DataTable();

                if (p_contTblObj.ListDNodesItemsData != null)
                {
                    MessageItem.ListDNodeItem tempListDNodeObj = new MessageItem.ListDNodeItem();
                    foreach (KeyValuePair<long, MessageItem.ListDNodeItem> kvpTemp in p_contTblObj.ListDNodesItemsData)
                    {
                        tempListDNodeObj = kvpTemp.Value;
                        // Only keys ending in 0x05 become rows, the same tag the attachment-object
                        // branch above uses.
                        if ((kvpTemp.Key & 0x1F) == 0x05)
                        {
                            MessageItem tempContItemObj = tempListDNodeObj.ContDNode;
                            string strItemName = string.Empty;
                            string strItemValue = string.Empty;
                            object objItemValue = new object();
                            DataRow drow = p_contTblObj.attachmentObjectTable.NewRow();

                            DataColumn dataColObj = new DataColumn();
                            MessageItem.listdata dataitemTag = new MessageItem.listdata();
                            DataColumn dataColTempObj = new DataColumn();
                            DataRow dataRowObj = null;
                            dataRowObj = p_contTblObj.attachmentObjectTable.NewRow();
                            string strItemIdRefTypeID = string.Empty;
                            foreach (object objitemTag in tempContItemObj.DataItems)
                            {
                                // Each item has its own try with an empty catch, so a failed fetch
                                // or cast silently leaves that cell DBNull while the rest of the
                                // row is still filled.
                                try
                                {
                                    strItemName = string.Empty;
                                    strItemValue = string.Empty;
                                    dataitemTag = (MessageItem.listdata)objitemTag;
                                    // Columns here are keyed by both ids, four hex digits each;
                                    // ItemType 0x3701 with RefType 0x0102 becomes "3701,0102". The
                                    // same property under two types therefore gets two columns.
                                    strItemIdRefTypeID = dataitemTag.ItemType.ToString("x4") + "," + dataitemTag.RefType.ToString("x4");
                                    // Binary (258) columns hold byte arrays and all others hold
                                    // strings; the type is set when the column is first created.
                                    if (p_contTblObj.attachmentObjectTable.Columns.IndexOf(strItemIdRefTypeID) == -1 && dataitemTag.RefType != 258)
                                    {
                                        p_contTblObj.attachmentObjectTable.Columns.Add(strItemIdRefTypeID, typeof(string));
                                    }
                                    else if (p_contTblObj.attachmentObjectTable.Columns.IndexOf(strItemIdRefTypeID) == -1 && dataitemTag.RefType == 258)
                                    {
                                        p_contTblObj.attachmentObjectTable.Columns.Add(strItemIdRefTypeID, typeof(byte[]));
                                    }

                                    if (p_contTblObj.attachmentObjectTable.Columns.IndexOf(strItemIdRefTypeID) != -1)
                                    {
                                        if (dataitemTag.RefType == 258)
                                        {
                                            // For binary items, RefValue is used as a key into the
                                            // attachment item's own ListDNodesItemsData. A hit
                                            // with RawData supplies the bytes, and a miss falls
                                            // back to getItemValue.
                                            int iOffset = dataitemTag.RefValue;
                                            if (m_iScanType == 1)
                                            {
                                                // Scan type 1 also runs SearchRecord32Bit on that
                                                // key from m_BrefBlockBTreeRootNode before the
                                                // lookup.
                                                SearchRecord32Bit(iOffset, m_BrefBlockBTreeRootNode);
                                            }
                                            MessageItem.ListDNodeItem tempListDNodeItemObj = new MessageItem.ListDNodeItem();
                                            if (tempContItemObj.ListDNodesItemsData != null && tempContItemObj.ListDNodesItemsData.TryGetValue(iOffset, out tempListDNodeItemObj) == true)
                                            {
                                                if (tempListDNodeItemObj.RawData != null)
                                                {
                                                    // A hit whose RawData is null leaves the cell
                                                    // DBNull, and getItemValue is not tried in that
                                                    // case.
                                                    dataRowObj[strItemIdRefTypeID] = tempListDNodeItemObj.RawData;
                                                }
                                            }
                                            else
                                            {
                                                getItemValue(ref tempContItemObj, ref dataitemTag, ref objItemValue);
                                                byte[] byteData = (byte[])objItemValue;
                                                dataRowObj[strItemIdRefTypeID] = byteData;

                                            }
                                        }
                                        else
                                        {
                                            getItemValue(ref tempContItemObj, ref dataitemTag, ref objItemValue);
                                            strItemValue = (string)objItemValue;
                                            dataRowObj[strItemIdRefTypeID] = strItemValue;
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }

                            // One row is added per qualifying entry, even if every one of its
                            // cells failed.
                            p_contTblObj.attachmentObjectTable.Rows.Add(dataRowObj);

                        }
                    }
                }

                isSuccess = true;
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                isSuccess = false;
            }
            finally
            {
                // This runs on success and failure alike and closes the reader before its
                // underlying stream.
                if (brBCBlocks != null)
                {
                    brBCBlocks.Close();
                    brBCBlocks = null;
                }
                if (mStreamBCBlocks != null)
                {
                    mStreamBCBlocks.Close();
                    mStreamBCBlocks = null;
                }
                byteBCBlocks = null;
            }
            return isSuccess;
        }
    }
}
