/*
 * Scans a file for two-byte markers and checks candidate block offsets held in member marker
 * lists. Offsets whose bytes fail structural tests are removed from their list; the rest are
 * recorded as GenericItem entries in m_genericItemsDictList, keyed by a 64-bit id read from the
 * block. findObjectsMarker replaces every marker list with a new one and fills the index and
 * descriptor lists. Each of the XXBlock, XBlock and 7C validators opens m_StrFileName read-only,
 * walks its own list from the end and reads a window of up to 8192 bytes at each offset. Those
 * validators find the id the same way: a data length is rounded up so that data plus 16 bytes
 * fills whole 64-byte units, and the 16 bytes ending that area hold a 16-bit length at offset 0
 * and the id at offset 8. A failure on one marker removes only that marker, and m_StopFlag is
 * checked before every marker and every chunk.
 */
using System;
using log4net;
using System.IO;
using System.Collections;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Methods
        /// <summary>
        /// Validates the XXBlock Markers
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateXXBlock()
        {
            // Validates m_arrXXBlockMarkLst in place. The method opens its own read-only stream on
            // m_StrFileName, and the finally block below closes it whether the loop ends normally,
            // the stop flag returns early or an exception escapes. The locals declared here are
            // reset at the top of each iteration.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;

            int i32NumEntries = 0;
            int i32DataSize = 0;
            int i32TotalBytes = 0;

            long i64NumBlocks = 0, i64TotalBytes = 0;
            long i64PaddedHeaderLength = 0;
            long i64EntryId = 0;
            int i32BHPad = 0;
            int i32InitMarker = 0;
            int i32FinalMarker = 0;
            long i64BlockSize = 0;
            byte[] objByteData = null;
            Stream objMemStream = null;
            BinaryReader objMemBinaryReader = null;

            GenericItem objExistingItem, objGenericItem;
            bool bAlreadyAdded;

            try
            {
                // The count is taken before any pruning so that the closing log line can report
                // how many markers the checks rejected.
                i32InitMarker = m_arrXXBlockMarkLst.Count;
                objFStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                objBinaryReader = new BinaryReader(objFStream);

                // Walking from the last index down lets RemoveAt drop the current entry without
                // shifting any entry still to be visited, since those all sit at lower indices.
                for (int i32Index = m_arrXXBlockMarkLst.Count - 1; i32Index >= 0; i32Index--)
                {
                    // Returning here leaves the list partly pruned: entries above the current
                    // index have been checked and entries at or below it have not. The finally
                    // block still closes the file.
                    if (m_StopFlag)
                        return false;

                    try
                    {
                        // Clearing per-marker state keeps values left over from a rejected marker
                        // from reaching the next one.
                        objByteData = null;
                        objMemStream = null;
                        objMemBinaryReader = null;

                        i32NumEntries = 0;
                        i32DataSize = 0;
                        i64NumBlocks = 0;
                        i64TotalBytes = 0;
                        i32TotalBytes = 0;
                        i64PaddedHeaderLength = 0;

                        // Each entry is unboxed as long, so an entry of any other type throws here
                        // and the catch below removes it. Negative offsets cannot be used as a
                        // stream position and are dropped directly.
                        if ((long)m_arrXXBlockMarkLst[i32Index] < 0)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objFStream.Position = (long)m_arrXXBlockMarkLst[i32Index];

                        // The window is 8192 bytes, shortened to what is left of fileSize when the
                        // marker lies within 8192 bytes of the end. For example, a marker at 10000
                        // in a 15000-byte file gets a 5000-byte window.
                        i64BlockSize = (((long)m_arrXXBlockMarkLst[i32Index] + 8192) >= this.fileSize) ?
                            (this.fileSize - ((long)m_arrXXBlockMarkLst[i32Index])) : 8192;

                        // ReadBytes returns fewer bytes at end of stream, so a short array means
                        // the window ran past the real end of the file and the marker is dropped.
                        objByteData = objBinaryReader.ReadBytes((int)i64BlockSize);
                        if (objByteData.Length != i64BlockSize)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream = new MemoryStream(objByteData);
                        if (objMemStream == null)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemBinaryReader = new BinaryReader(objMemStream);
                        if (objMemBinaryReader == null)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // Bytes 2-3 hold a signed 16-bit entry count and bytes 4-7 a 32-bit value
                        // read unsigned. Bytes 0-1 are not examined.
                        objMemStream.Position = 0x0002;

                        i32NumEntries = objMemBinaryReader.ReadInt16();

                        i64TotalBytes = objMemBinaryReader.ReadUInt32();

                        // The count must be at least 2, must fit in the window at 8 bytes per
                        // entry after 24 bytes of overhead, and must not exceed 514. For a full
                        // window the middle bound is (8192 - 24) / 8 + 1 = 1022, so the cap of 514
                        // decides; near end of file the window bound can be the tighter one. A
                        // count that reads negative fails the first test.
                        if ((i32NumEntries < 2) ||
                            (i32NumEntries >
                                    (((i64BlockSize - 8 - 16) / 8) + 1)) ||
                            (i32NumEntries > 514))
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The value at offset 4 must fall within the accepted range. Markers
                        // outside it are dropped before any further reads.
                        if ((i64TotalBytes < 8351781) ||
                            (i64TotalBytes > 835178000))
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The data length is 8 bytes per entry plus 8. With the count capped at
                        // 514 it is at most 4120, so the size test only rejects a marker when a
                        // short window near end of file holds fewer bytes.
                        i32DataSize = (i32NumEntries * 8) + 8;

                        if (i32DataSize < 0 || i32DataSize > i64BlockSize)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        i32TotalBytes = i32DataSize;

                        // Data plus 16 bytes is rounded up to whole 64-byte units. For 3 entries
                        // the data length is 32, and 32 + 16 = 48 needs one unit, so the padded
                        // length is 64 - 16 = 48. For 10 entries, 88 + 16 = 104 needs two units,
                        // so the padded length is 112.
                        i64NumBlocks = ((i32TotalBytes + 16) / 64) +
                            (((i32TotalBytes + 16) % 64) == 0 ? 0 : 1);

                        i64PaddedHeaderLength = (i64NumBlocks * 64) - 16;

                        objMemStream.Position = i64PaddedHeaderLength;

                        // If the padded length leaves fewer than 2 bytes in the window, ReadInt16
                        // throws end-of-stream and the per-marker catch removes the marker.
                        i32BHPad = objMemBinaryReader.ReadInt16();

                        // The 16-bit value at the padded length must equal the length computed
                        // from the entry count. In the 3-entry example, the value at offset 48
                        // must be 32.
                        if (i32BHPad != i32TotalBytes)
                        {
                            m_arrXXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The id lies 8 bytes past the stored length, inside the same 16-byte
                        // area.
                        objMemStream.Position = i64PaddedHeaderLength + 8;

                        i64EntryId = objMemBinaryReader.ReadInt64();

                        // A marker that passes is recorded with its own offset, the id, the
                        // XXBlock type and the stored length as its size.
                        objGenericItem = new GenericItem();
                        objGenericItem.FileOffset = (long)m_arrXXBlockMarkLst[i32Index];
                        objGenericItem.Id = i64EntryId;
                        objGenericItem.itemType = BlockType.XXBlockType;
                        objGenericItem.size = i32BHPad;

                        // Ids are the dictionary key. The first block seen with an id becomes the
                        // entry, and later blocks with the same id are attached to that entry's
                        // ChildNodes rather than replacing it.
                        if (m_genericItemsDictList.TryGetValue(i64EntryId, out objExistingItem))
                        {
                            bAlreadyAdded = false;
                            if (objGenericItem.ChildNodes != null)
                            {
                                foreach (GenericItem objItem1 in objGenericItem.ChildNodes)
                                {
                                    if (objItem1.FileOffset == objGenericItem.FileOffset && objItem1.size == objGenericItem.size)
                                    {
                                        bAlreadyAdded = true;
                                        break;
                                    }

                                }
                            }

                            if (bAlreadyAdded == false)
                            {
                                // ChildNodes is created on first use, so an entry for which no
                                // second block with its id was found keeps it null.
                                if (objExistingItem.ChildNodes == null)
                                {
                                    objExistingItem.ChildNodes = new ArrayList();
                                }

                                objExistingItem.ChildNodes.Add(objGenericItem);
                            }

                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(objGenericItem.Id, objGenericItem);
                        }

                    }
                    catch (Exception)
                    {
                        // Any exception while checking one marker, such as a failed unbox or a
                        // read past the end of the window, removes that marker, and the loop goes
                        // on to the next lower index.
                        m_arrXXBlockMarkLst.RemoveAt(i32Index);
                    }
                }

                // The rejected count in the log is the drop in list size, so it includes markers
                // removed by the catch as well as by the explicit checks.
                i32FinalMarker = m_arrXXBlockMarkLst.Count;
                m_objLogFile.Info("validateXXBlock : " +
                    "XXBlock markers verified successfully; Initial Count = " + i32InitMarker +
                    " Final Count = " + i32FinalMarker + " Rejected Node = " + (i32InitMarker - i32FinalMarker));

                return true;
            }
            catch (Exception ex)
            {
                // An exception outside the per-marker handling, such as failing to open the file,
                // is logged as fatal and reported as false. The list keeps whatever pruning had
                // already been done.
                m_objLogFile.Fatal("validateXXBlock : Exception validating XXBlock marker object; Exception : " +
                    ex.Message);
                return false;
            }
            finally
            {
                // Closing the reader also closes the FileStream it wraps, and closing the stream a
                // second time has no further effect.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                objBinaryReader = null;

                if (objFStream != null)
                    objFStream.Close();
                objFStream = null;
            }
        }

        /// <summary>
        /// Validates the XBlock Markers
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateXBlock()
        {
            // Runs the same steps as validateXXBlock on m_arrXBlockMarkLst. It differs in four
            // places: the value at offset 4 is read signed, the window bound uses 4 bytes per
            // entry, the entry cap is 1021, and the accepted range for the offset-4 value is
            // different. It opens its own file stream, which the finally block closes.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;

            int i32NumEntries = 0;
            int i32DataSize = 0;
            int i32TotalBytes = 0;

            long i64NumBlocks = 0, i64TotalBytes = 0;
            long i64PaddedHeaderLength = 0;
            long i64EntryId = 0;
            int i32BHPad = 0;
            int i32InitMarker = 0;
            int i32FinalMarker = 0;
            long i64BlockSize = 0;
            byte[] objByteData = null;
            Stream objMemStream = null;
            BinaryReader objMemBinaryReader = null;

            GenericItem objExistingItem, objGenericItem;
            bool bAlreadyAdded;

            try
            {
                // The starting count feeds the rejected-marker figure in the closing log line.
                i32InitMarker = m_arrXBlockMarkLst.Count;
                objFStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                objBinaryReader = new BinaryReader(objFStream);

                // Iterating backwards keeps RemoveAt on the current index from disturbing entries
                // not yet checked.
                for (int i32Index = m_arrXBlockMarkLst.Count - 1; i32Index >= 0; i32Index--)
                {
                    // An early return here leaves the entries below the current index unchecked.
                    if (m_StopFlag)
                        return false;

                    try
                    {
                        objByteData = null;
                        objMemStream = null;
                        objMemBinaryReader = null;

                        i32NumEntries = 0;
                        i32DataSize = 0;
                        i64NumBlocks = 0;
                        i64TotalBytes = 0;
                        i32TotalBytes = 0;
                        i64PaddedHeaderLength = 0;

                        // An entry that is not a boxed long throws on this unbox and is removed by
                        // the catch. A negative offset is removed here.
                        if ((long)m_arrXBlockMarkLst[i32Index] < 0)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objFStream.Position = (long)m_arrXBlockMarkLst[i32Index];

                        // The window shrinks to fileSize minus the marker when the marker is
                        // within 8192 bytes of the end of the file.
                        i64BlockSize = (((long)m_arrXBlockMarkLst[i32Index] + 8192) >= this.fileSize) ?
                            (this.fileSize - ((long)m_arrXBlockMarkLst[i32Index])) : 8192;

                        // A short read means the file ended before the window did, and the marker
                        // is dropped.
                        objByteData = objBinaryReader.ReadBytes((int)i64BlockSize);
                        if (objByteData.Length != i64BlockSize)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream = new MemoryStream(objByteData);
                        if (objMemStream == null)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemBinaryReader = new BinaryReader(objMemStream);
                        if (objMemBinaryReader == null)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The entry count is at offset 2 and a signed 32-bit value at offset 4. A
                        // value with its top bit set reads as negative and fails the lower bound
                        // below.
                        objMemStream.Position = 0x0002;

                        i32NumEntries = objMemBinaryReader.ReadInt16();

                        i64TotalBytes = objMemBinaryReader.ReadInt32();

                        // The window bound allows 4 bytes per entry after 20 bytes of overhead.
                        // For a full window that is (8192 - 20) / 4 + 1 = 2044, so the cap of 1021
                        // decides. The length computed below still counts 8 bytes per entry.
                        if ((i32NumEntries < 2) ||
                            (i32NumEntries >
                                    (((i64BlockSize - 8 - 12) / 4) + 1)) ||
                            (i32NumEntries > 1021))
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // This range ends one below where the XXBlock range begins, so a value
                        // cannot pass both the XBlock and the XXBlock range tests.
                        if ((i64TotalBytes < 8193) ||
                            (i64TotalBytes > 8351780))
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // With up to 1021 entries the length reaches 1021 * 8 + 8 = 8176, which
                        // still fits a full 8192-byte window.
                        i32DataSize = (i32NumEntries * 8) + 8;

                        if (i32DataSize < 0 || i32DataSize > i64BlockSize)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        i32TotalBytes = i32DataSize;

                        // At the cap, 8176 + 16 = 8192 is exactly 128 units, so the remainder adds
                        // nothing. The padded length is then 8192 - 16 = 8176, and the 16-bit
                        // value at offset 8176 must equal 8176.
                        i64NumBlocks = ((i32TotalBytes + 16) / 64) +
                            (((i32TotalBytes + 16) % 64) == 0 ? 0 : 1);

                        i64PaddedHeaderLength = (i64NumBlocks * 64) - 16;

                        objMemStream.Position = i64PaddedHeaderLength;

                        // A padded length within 2 bytes of a short window's end makes this read
                        // throw, and the catch drops the marker.
                        i32BHPad = objMemBinaryReader.ReadInt16();

                        // A stored length that differs from the computed length rejects the
                        // marker.
                        if (i32BHPad != i32TotalBytes)
                        {
                            m_arrXBlockMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The id is read from 8 bytes past the stored length.
                        objMemStream.Position = i64PaddedHeaderLength + 8;

                        i64EntryId = objMemBinaryReader.ReadInt64();

                        // All validators write into the same dictionary keyed by id. Blocks of
                        // different types that carry the same id therefore end up under one entry,
                        // with the later ones in its ChildNodes.
                        objGenericItem = new GenericItem();
                        objGenericItem.FileOffset = (long)m_arrXBlockMarkLst[i32Index];
                        objGenericItem.Id = i64EntryId;
                        objGenericItem.itemType = BlockType.XBlockType;
                        objGenericItem.size = i32BHPad;

                        // An existing entry for this id takes the new block as a child instead of
                        // being overwritten.
                        if (this.m_genericItemsDictList.TryGetValue(i64EntryId, out objExistingItem))
                        {
                            bAlreadyAdded = false;
                            if (objGenericItem.ChildNodes != null)
                            {
                                foreach (GenericItem objItem1 in objGenericItem.ChildNodes)
                                {
                                    if (objItem1.FileOffset == objGenericItem.FileOffset && objItem1.size == objGenericItem.size)
                                    {
                                        bAlreadyAdded = true;
                                        break;
                                    }

                                }
                            }

                            if (bAlreadyAdded == false)
                            {
                                // The child list is created only when a second block with this id
                                // turns up.
                                if (objExistingItem.ChildNodes == null)
                                {
                                    objExistingItem.ChildNodes = new ArrayList();
                                }

                                objExistingItem.ChildNodes.Add(objGenericItem);
                            }


                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(objGenericItem.Id, objGenericItem);
                        }

                    }
                    catch (Exception)
                    {
                        // Any exception for this marker removes just this marker and the scan
                        // continues.
                        m_arrXBlockMarkLst.RemoveAt(i32Index);
                    }
                }

                // The final count after pruning gives the rejected figure in the log.
                i32FinalMarker = m_arrXBlockMarkLst.Count;
                m_objLogFile.Info("validateXBlock : " +
                    "XBlock markers verified successfully; Initial Count = " + i32InitMarker +
                    " Final Count = " + i32FinalMarker + " Rejected Node = " + (i32InitMarker - i32FinalMarker));

                return true;
            }
            catch (Exception ex)
            {
                // A failure outside the per-marker try is logged as fatal and returns false,
                // leaving the list partly pruned.
                m_objLogFile.Fatal("validateXBlock : Exception validating XBlock marker object; Exception : " +
                    ex.Message);
                return false;
            }
            finally
            {
                // The finally block releases the file on every exit path, including the stop-flag
                // return.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                objBinaryReader = null;

                if (objFStream != null)
                    objFStream.Close();
                objFStream = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateStrong7C()
        {
            // Reports success without opening the file or touching any marker list.
            return true;
        }

        /// <summary>
        /// Validates the compressible 7C Marker Object
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateCompressible7C()
        {
            // Validates m_arr7CTabCompMarkLst. Each block is taken to start two bytes before its
            // marker, and the window passes through DecryptCompressibleBlk before its row index is
            // parsed. The stored length and id come from a second, raw read of the file. The row
            // index checks match those in validateNormal7C, except that a count of 0 is rejected
            // here.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;

            int i32Ref = 0;
            int i32NumEntries = 0;
            int i32RowIndexOffset = 0;
            int i32IndexOffset = 0;
            int i32DataSize = 0;
            int i32BytesToSkip = 0;

            long i64NumBlocks = 0;

            long i64PaddedHeaderLength = 0;
            long i64EntryId = 0;
            int i32BHPad = 0;
            int i32InitMarker;
            int i32FinalMarker;

            long i64BlockSize = 0;
            byte[] objByteData = null;

            Stream objMemStream = null;
            BinaryReader objMemBinaryReader = null;

            Stream objDataStream;
            BinaryReader objDataReader;

            GenericItem objExistingItem, objGenericItem;
            bool bAlreadyAdded;
            try
            {
                // The list size before pruning is logged against the size after.
                i32InitMarker = m_arr7CTabCompMarkLst.Count;
                objFStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                objBinaryReader = new BinaryReader(objFStream);

                // Walking backwards lets RemoveAt drop the current entry safely.
                for (int i32Index = m_arr7CTabCompMarkLst.Count - 1;
                    i32Index >= 0; i32Index--)
                {
                    if (m_StopFlag)
                        return false;

                    try
                    {
                        // Blocks start two bytes before the marker, so markers at offsets 0 and 1
                        // would need a negative start and are dropped.
                        if ((long)m_arr7CTabCompMarkLst[i32Index] - 2 < 0)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream = null;
                        objMemBinaryReader = null;
                        objByteData = null;
                        objDataStream = null;
                        objDataReader = null;

                        // Reading starts at marker - 2, but the window length is measured from the
                        // marker itself. A full window therefore covers marker - 2 up to marker +
                        // 8190.
                        objFStream.Position = (long)m_arr7CTabCompMarkLst[i32Index] - 2;

                        i64BlockSize = (((long)m_arr7CTabCompMarkLst[i32Index] + 8192) >= this.fileSize) ?
                            (this.fileSize - ((long)m_arr7CTabCompMarkLst[i32Index])) : 8192;

                        i32NumEntries = 0;
                        i32DataSize = 0;
                        i32RowIndexOffset = 0;
                        i32BytesToSkip = 0;
                        i64NumBlocks = 0;
                        i32Ref = 0;

                        // A short read means the file ended inside the window, and the marker is
                        // dropped.
                        objByteData = objBinaryReader.ReadBytes((int)i64BlockSize);
                        if (objByteData.Length != i64BlockSize)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }
                        // The whole window goes by reference to DecryptCompressibleBlk, and the
                        // row index checks below read the array as it stands after that call.
                        DecryptCompressibleBlk(ref objByteData, objByteData.Length);

                        objMemStream = new MemoryStream(objByteData);
                        objMemBinaryReader = new BinaryReader(objMemStream);

                        objMemStream.Position = 0;
                        // Bytes 0-1 of the window give the offset of the row index. It must be
                        // non-negative and leave at least 8 bytes before the window end.
                        i32RowIndexOffset = objMemBinaryReader.ReadInt16();

                        if (i32RowIndexOffset < 0 ||
                            i32RowIndexOffset > i64BlockSize - 2 - 6)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream.Position = i32RowIndexOffset;

                        // The entry count is stored at the row index offset. A compressible block
                        // needs at least 1 entry, and the count must fit the bytes after the row
                        // index at 2 bytes each.
                        i32NumEntries = objMemBinaryReader.ReadInt16();

                        if (i32NumEntries < 1 || i32NumEntries >
                            (i64BlockSize - i32RowIndexOffset) / 2)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // Adding 2 makes the skip and the scan below cover count + 2 two-byte
                        // values. A count of 3 becomes 5 values, or 10 bytes.
                        i32NumEntries += 2;

                        i32BytesToSkip = i32NumEntries * 2;

                        // The value right after those slots is read as the data size. For a row
                        // index offset of 100 and a count of 3, it sits at 100 + 10 = 110.
                        i32IndexOffset = i32RowIndexOffset + i32BytesToSkip;
                        if (i32IndexOffset < 0 ||
                            i32IndexOffset > i64BlockSize)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream.Position = i32IndexOffset;

                        i32DataSize = objMemBinaryReader.ReadInt16();

                        // The data size must equal the row index offset or one less, so in the
                        // example the 16-bit value at 110 must be 99 or 100.
                        if (i32DataSize != i32RowIndexOffset - 1 &&
                            i32DataSize != i32RowIndexOffset)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // Ref is the byte just past the data size, 112 in the example. Since 112 +
                        // 16 = 128 fills two 64-byte units exactly, the padded length is 112.
                        i32Ref = i32IndexOffset + 2;

                        i64NumBlocks = ((i32Ref + 16) / 64) +
                            (((i32Ref + 16) % 64) == 0 ? 0 : 1);

                        i64PaddedHeaderLength = (i64NumBlocks * 64) - 16;

                        // The file is reread from marker - 2 without decryption, for the padded
                        // length plus 16 bytes. The stored length and id therefore come from the
                        // bytes as they sit on disk, while the row index checks used the decrypted
                        // copy.
                        objFStream.Position = (long)m_arr7CTabCompMarkLst[i32Index] - 2;

                        objByteData = objBinaryReader.ReadBytes((int)i64PaddedHeaderLength + 0x10);
                        // If the file ends before the padded area and its 16 bytes, the marker is
                        // dropped.
                        if (objByteData.Length != (i64PaddedHeaderLength + 0x10))
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objDataStream = new MemoryStream(objByteData);
                        if (objDataStream == null)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objDataReader = new BinaryReader(objDataStream);
                        if (objDataReader == null)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The stored length is taken as read and becomes the item size; it is not
                        // matched against Ref here.
                        objDataStream.Position = i64PaddedHeaderLength;

                        i32BHPad = objDataReader.ReadInt16();

                        objDataStream.Position = i64PaddedHeaderLength + 8;

                        i64EntryId = objDataReader.ReadInt64();

                        // The scan reads count + 2 values starting right after the count, the last
                        // one being the data size checked above. Each value must lie between 0 and
                        // the row index offset; in the example these are the values at 102 through
                        // 110.
                        objMemStream.Position = i32RowIndexOffset + 0x2;

                        bool bIsIndexCorrupt = false;
                        for (int i32Temp = 0; i32Temp < i32NumEntries; i32Temp++)
                        {
                            i32IndexOffset = objMemBinaryReader.ReadInt16();
                            if (i32IndexOffset < 0 || i32IndexOffset > i32RowIndexOffset)
                            {
                                bIsIndexCorrupt = true;
                                break;
                            }
                        }

                        // A single value out of range rejects the whole marker.
                        if (bIsIndexCorrupt)
                        {
                            m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                            continue; ;
                        }

                        // The item is recorded at marker - 2, where the block starts, with the
                        // _7CCompType type.
                        objGenericItem = new GenericItem();
                        objGenericItem.FileOffset = (long)m_arr7CTabCompMarkLst[i32Index] - 2;
                        objGenericItem.Id = i64EntryId;
                        objGenericItem.itemType = BlockType._7CCompType;
                        objGenericItem.size = i32BHPad;

                        // A block whose id is already present becomes a child of the existing
                        // entry.
                        if (m_genericItemsDictList.TryGetValue(i64EntryId, out objExistingItem))
                        {
                            bAlreadyAdded = false;
                            if (objGenericItem.ChildNodes != null)
                            {
                                foreach (GenericItem objItem1 in objGenericItem.ChildNodes)
                                {
                                    if (objItem1.FileOffset == objGenericItem.FileOffset && objItem1.size == objGenericItem.size)
                                    {
                                        bAlreadyAdded = true;
                                        break;
                                    }

                                }
                            }

                            if (bAlreadyAdded == false)
                            {
                                // The child list is created only when a second block with this id
                                // is found.
                                if (objExistingItem.ChildNodes == null)
                                {
                                    objExistingItem.ChildNodes = new ArrayList();
                                }

                                objExistingItem.ChildNodes.Add(objGenericItem);
                            }


                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(objGenericItem.Id, objGenericItem);
                        }


                    }
                    catch (Exception)
                    {
                        // An exception such as an out-of-window read removes only this marker.
                        m_arr7CTabCompMarkLst.RemoveAt(i32Index);
                    }
                }

                // The log compares the final count with the count taken before the loop.
                i32FinalMarker = m_arr7CTabCompMarkLst.Count;
                m_objLogFile.Info("validateCompressible7C : " +
                    "Compressible 7C markers verified successfully; Initial Count = " + i32InitMarker +
                    " Final Count = " + i32FinalMarker + " Rejected Node = " + (i32InitMarker - i32FinalMarker));
            }
            catch (Exception ex)
            {
                // A failure outside the loop, such as failing to open the file, is logged as fatal
                // and returns false.
                m_objLogFile.Fatal("validateCompressible7C : Exception validating compressible 7C "
                    + "marker object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                // Closing the reader also closes the file stream, on every exit path.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                objBinaryReader = null;

                if (objFStream != null)
                    objFStream.Close();
                objFStream = null;
            }

            // The success return comes after the try block. The stop-flag return inside the loop
            // still yields false.
            return true;
        }

        /// <summary>
        /// Validates the Normal 7C Marker Object
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateNormal7C()
        {
            // Validates m_arr7CTabNormalMarkLst with the same row index checks as
            // validateCompressible7C, on bytes as read with no decryption pass. A count of 0 is
            // accepted here, and the stored length and id come from the same window. The stored
            // length must equal Ref.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;

            int i32Ref = 0;
            int i32NumEntries = 0;
            int i32RowIndexOffset = 0;
            int i32IndexOffset = 0;
            int i32DataSize = 0;
            int i32BytesToSkip = 0;

            long i64NumBlocks = 0;

            long i64PaddedHeaderLength = 0;
            long i64EntryId = 0;
            int i32BHPad = 0;
            int i32InitMarker;
            int i32FinalMarker;

            long i64BlockSize = 0;
            byte[] objByteData = null;
            Stream objMemStream = null;
            BinaryReader objMemBinaryReader = null;

            GenericItem objExistingItem, objGenericItem;
            bool bAlreadyAdded;

            try
            {
                // The starting count feeds the rejected figure in the log.
                i32InitMarker = m_arr7CTabNormalMarkLst.Count;
                objFStream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                objBinaryReader = new BinaryReader(objFStream);

                // Iterating from the end keeps RemoveAt from shifting entries still to be checked.
                for (int i32Index = m_arr7CTabNormalMarkLst.Count - 1;
                    i32Index >= 0; i32Index--)
                {
                    // An early stop leaves the lower part of the list unvalidated.
                    if (m_StopFlag)
                        return false;

                    try
                    {
                        objMemStream = null;
                        objMemBinaryReader = null;
                        objByteData = null;

                        i32NumEntries = 0;
                        i32DataSize = 0;
                        i32RowIndexOffset = 0;
                        i32BytesToSkip = 0;
                        i64NumBlocks = 0;
                        i32Ref = 0;

                        // Blocks start two bytes before the marker, so markers below 2 are
                        // dropped.
                        if ((long)m_arr7CTabNormalMarkLst[i32Index] - 2 < 0)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objFStream.Position = (long)m_arr7CTabNormalMarkLst[i32Index] - 2;

                        // The read starts at marker - 2, but the window length is measured from
                        // the marker and capped at 8192.
                        i64BlockSize = (((long)m_arr7CTabNormalMarkLst[i32Index] + 8192) >= this.fileSize) ?
                            (this.fileSize - ((long)m_arr7CTabNormalMarkLst[i32Index])) : 8192;

                        // A short read means the window passed the end of the file, and the marker
                        // is dropped.
                        objByteData = objBinaryReader.ReadBytes((int)i64BlockSize);
                        if (objByteData.Length != i64BlockSize)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream = new MemoryStream(objByteData);
                        if (objMemStream == null)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemBinaryReader = new BinaryReader(objMemStream);
                        if (objMemBinaryReader == null)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream.Position = 0;
                        // Bytes 0-1 give the row index offset. It must be non-negative and leave
                        // at least 8 bytes before the window end.
                        i32RowIndexOffset = objMemBinaryReader.ReadInt16();

                        if (i32RowIndexOffset < 0 ||
                            i32RowIndexOffset > i64BlockSize - 2 - 6)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream.Position = i32RowIndexOffset;

                        // The entry count is stored at the row index offset and must fit the bytes
                        // after it at 2 bytes each.
                        i32NumEntries = objMemBinaryReader.ReadInt16();

                        // A count of 0 passes here, unlike the compressible check. After the 2 is
                        // added it still leads to two values being scanned.
                        if (i32NumEntries < 0 || i32NumEntries >
                            (i64BlockSize - i32RowIndexOffset) / 2)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        i32NumEntries += 2;

                        i32BytesToSkip = i32NumEntries * 2;

                        // The data size sits just past count + 2 two-byte slots. For a row index
                        // offset of 40 and a count of 0 that is 40 + 4 = 44.
                        i32IndexOffset = i32RowIndexOffset + i32BytesToSkip;
                        if (i32IndexOffset < 0 ||
                            i32IndexOffset > i64BlockSize)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        objMemStream.Position = i32IndexOffset;

                        i32DataSize = objMemBinaryReader.ReadInt16();

                        // The data size must equal the row index offset or one less, so in the
                        // example the value at 44 must be 39 or 40.
                        if (i32DataSize != i32RowIndexOffset - 1 &&
                            i32DataSize != i32RowIndexOffset)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        i32Ref = i32IndexOffset + 2;

                        // Continuing the example, Ref is 46, and 46 + 16 = 62 needs one 64-byte
                        // unit, so the padded length is 48.
                        i64NumBlocks = ((i32Ref + 16) / 64) +
                            (((i32Ref + 16) % 64) == 0 ? 0 : 1);

                        i64PaddedHeaderLength = (i64NumBlocks * 64) - 16;

                        objMemStream.Position = i64PaddedHeaderLength;

                        i32BHPad = objMemBinaryReader.ReadInt16();

                        // The stored length at the padded offset must equal Ref, so in the example
                        // the 16-bit value at 48 must be 46.
                        if (i32BHPad != i32Ref)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue;
                        }

                        // The id is read from the same window, 8 bytes past the stored length.
                        objMemStream.Position = i64PaddedHeaderLength + 8;

                        i64EntryId = objMemBinaryReader.ReadInt64();

                        // The scan covers count + 2 values from just after the count, ending with
                        // the data size. Each must lie between 0 and the row index offset.
                        objMemStream.Position = i32RowIndexOffset + 0x2;

                        bool bIsIndexCorrupt = false;
                        for (int i32Temp = 0; i32Temp < i32NumEntries; i32Temp++)
                        {
                            i32IndexOffset = objMemBinaryReader.ReadInt16();
                            if (i32IndexOffset < 0 || i32IndexOffset > i32RowIndexOffset)
                            {
                                bIsIndexCorrupt = true;
                                break;
                            }
                        }

                        if (bIsIndexCorrupt)
                        {
                            m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                            continue; ;
                        }

                        // The item is recorded at marker - 2 with the _7CNorType type and the
                        // stored length as its size.
                        objGenericItem = new GenericItem();
                        objGenericItem.FileOffset = (long)m_arr7CTabNormalMarkLst[i32Index] - 2;
                        objGenericItem.Id = i64EntryId;
                        objGenericItem.itemType = BlockType._7CNorType;
                        objGenericItem.size = i32BHPad;

                        // A repeated id attaches the block to the existing entry's ChildNodes
                        // instead of replacing it.
                        if (m_genericItemsDictList.TryGetValue(i64EntryId, out objExistingItem))
                        {
                            bAlreadyAdded = false;
                            if (objGenericItem.ChildNodes != null)
                            {
                                foreach (GenericItem objItem1 in objGenericItem.ChildNodes)
                                {
                                    if (objItem1.FileOffset == objGenericItem.FileOffset && objItem1.size == objGenericItem.size)
                                    {
                                        bAlreadyAdded = true;
                                        break;
                                    }

                                }
                            }

                            if (bAlreadyAdded == false)
                            {
                                // The child list is created on first need.
                                if (objExistingItem.ChildNodes == null)
                                {
                                    objExistingItem.ChildNodes = new ArrayList();
                                }

                                objExistingItem.ChildNodes.Add(objGenericItem);
                            }


                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(objGenericItem.Id, objGenericItem);
                        }


                    }
                    catch (Exception)
                    {
                        // Any exception for this marker removes just this marker.
                        m_arr7CTabNormalMarkLst.RemoveAt(i32Index);
                    }
                }

                // The list size after pruning gives the rejected figure in the log.
                i32FinalMarker = m_arr7CTabNormalMarkLst.Count;
                m_objLogFile.Info("validateNormal7C : " +
                    "Normal 7C markers verified successfully; Initial Count = " + i32InitMarker +
                    " Final Count = " + i32FinalMarker + " Rejected Node = " + (i32InitMarker - i32FinalMarker));
                return true;
            }
            catch (Exception ex)
            {
                // A failure outside the loop is logged as fatal and returns false.
                m_objLogFile.Fatal("validateNormal7C : Exception validating Normal 7C "
                    + "marker object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                // The finally block closes the reader and its stream on every exit.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                objBinaryReader = null;

                if (objFStream != null)
                    objFStream.Close();
                objFStream = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool findObjectsMarker()
        {
            // Makes one pass over the whole file in 102400-byte chunks, reading a 16-bit value at
            // every byte offset. Each 0x8080 or 0x8181 found adds a derived file offset to
            // m_arrIndexMarkLst or m_arrDescMarkLst. Progress is reported in the range 0 to 50 as
            // the scan advances.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;

            LeafNodeDictionary<long, long> objDescOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objIndexOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> obj7CTabNormalList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objBCTabNormalList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> obj7CTabCompressList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objBCTabCompressList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objBCTabHighCompList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objBCTabHighCompOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objXBlockOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objXXBlockOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objSLBlockOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objSIBlockOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objAMapOffsetList = new LeafNodeDictionary<long, long>();
            LeafNodeDictionary<long, long> objPMapOffsetList = new LeafNodeDictionary<long, long>();
            int i32ProgressPer = 0;
            int i32LastReportedPer = 0;

            ushort u16Marker = 0x0000;

            byte[] objBuffer = null;
            Stream objMem = null;
            BinaryReader objMemBinRead = null;

            // Every marker list is replaced with a new empty list, so results from an earlier scan
            // are discarded. In this method only the index and descriptor lists receive offsets.
            m_arrDescMarkLst = new ArrayList();
            m_arrIndexMarkLst = new ArrayList();

            m_arrAMapMarkLst = new ArrayList();
            m_arrPMapMarkLst = new ArrayList();

            m_arrBCTabNormalMarkLst = new ArrayList();
            m_arrBCTabCompMarkLst = new ArrayList();
            m_arrBCTabHighMarkLst = new ArrayList();

            m_arr7CTabNormalMarkLst = new ArrayList();
            m_arr7CTabCompMarkLst = new ArrayList();
            m_arr7CTabHighMarkLst = new ArrayList();

            m_arrXBlockMarkLst = new ArrayList();
            m_arrXXBlockMarkLst = new ArrayList();
            m_arrSLBlockMarkLst = new ArrayList();
            m_arrSIBlockMarkLst = new ArrayList();

            try
            {
                objFStream = new FileStream
                    (m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                objBinaryReader = new BinaryReader(objFStream);
                objFStream.Position = 0;

                int i32Temp = 0;
                long i64PosTemp = 0;

                // The loop runs while ReadBytes returns data. After each chunk the position is
                // wound back, so consecutive chunks overlap.
                while (objFStream.Position <= this.fileSize &&
                    (objBuffer = objBinaryReader.ReadBytes
                    (102400)).Length > 0)
                {
                    // A stop request returns false, and the finally block closes the file.
                    if (m_StopFlag)
                        return false;

                    try
                    {
                        objMem = new MemoryStream(objBuffer);
                        objMemBinRead = new BinaryReader(objMem);

                        i32Temp = 0;
                        // The loop stops one byte short of the buffer end so the two-byte read
                        // stays inside the buffer. A pair split across the chunk edge falls inside
                        // the next, overlapping chunk.
                        for (; i32Temp < (objBuffer.Length - 1); i32Temp++)
                        {
                            objMem.Position = i32Temp;
                            u16Marker = objMemBinRead.ReadUInt16();

                            switch (u16Marker)
                            {
                                case 0x8080:
                                    {
                                        // After ReadBytes the stream position is the chunk end, so
                                        // position minus length is the chunk start in the file. A
                                        // hit is recorded 16 bytes earlier when at least 16 bytes
                                        // precede it in the chunk, and at the hit itself
                                        // otherwise. For a chunk starting at 0, a hit at 100 is
                                        // stored as 84 and a hit at 10 as 10.
                                        i64PosTemp = objFStream.Position -
                                        objBuffer.Length + ((i32Temp >= 16)
                                        ? i32Temp - 16 : i32Temp);

                                        m_arrIndexMarkLst.Add(i64PosTemp);
                                    }
                                    break;

                                case 0x8181:
                                    {
                                        // Descriptor hits use the same offset rule as index hits.
                                        i64PosTemp = objFStream.Position -
                                        objBuffer.Length + ((i32Temp >= 16)
                                        ? i32Temp - 16 : i32Temp);

                                        m_arrDescMarkLst.Add(i64PosTemp);
                                    }
                                    break;
                            }
                        } // End of for i32Temp

                        // Progress is position * 50 / fileSize, so a full scan reaches 50. The
                        // callback and updateReaderPercentage run only when ItemFound has a
                        // subscriber and the whole percent has risen.
                        i32ProgressPer = (int)((objFStream.Position * 50) / this.fileSize);
                        if (ItemFound != null && i32ProgressPer > i32LastReportedPer)
                        {
                            ItemFound.Invoke(i32ProgressPer, 0);
                            updateReaderPercentage(i32ProgressPer);
                            i32LastReportedPer = i32ProgressPer;
                        }

                        // Winding back 511 bytes makes chunks overlap, so offsets near a chunk's
                        // end are scanned twice and the same offset can be added to a list twice.
                        // For example, after reading 0 to 102400 the next chunk starts at 101889.
                        // Once 511 or fewer bytes remain there is no rewind, and the next read
                        // reaches the end.
                        if ((this.fileSize - objFStream.Position) > 511)
                        {
                            objFStream.Position = objFStream.Position - 511;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure inside one chunk is logged with the position and file size.
                        // Break ends the scan while the position is still within the file, and
                        // continue returns to the loop test.
                        m_objLogFile.Fatal("findObjectsMarker: Exception at file offset : " + objFStream.Position.ToString()
                            + "file size : " + this.fileSize.ToString() + "; Exception 1: " + ex.Message);
                        if (this.fileSize < objFStream.Position)
                            continue;
                        else
                            break;
                    }
                } // End of While
                m_objLogFile.Info("findObjectsMarker: File scanned successfully");
            }
            catch (Exception ex)
            {
                // A failure outside the chunk loop, such as failing to open the file, is logged,
                // and the method still returns true with whatever lists were filled.
                m_objLogFile.Fatal("findObjectsMarker: Exception scanning file; Exception 2: "
                    + ex.Message);
            }
            finally
            {
                // Closing the reader also closes the file stream.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                objBinaryReader = null;

                if (objFStream != null)
                    objFStream.Close();
                objFStream = null;
            }

            // The local dictionaries are cleared before returning.
            objDescOffsetList.Clear();
            objIndexOffsetList.Clear();
            obj7CTabNormalList.Clear();
            objBCTabNormalList.Clear();
            obj7CTabCompressList.Clear();
            objBCTabCompressList.Clear();
            objBCTabHighCompOffsetList.Clear();
            objBCTabHighCompList.Clear();
            objXBlockOffsetList.Clear();
            objXXBlockOffsetList.Clear();
            objSLBlockOffsetList.Clear();
            objSIBlockOffsetList.Clear();
            objAMapOffsetList.Clear();
            objPMapOffsetList.Clear();
            // True follows both a full scan and a logged failure; only the stop flag returns
            // false.
            return true;
        }

        /// <summary>
        /// To verifies that the given pst file marker is of valid 
        /// </summary>
        /// <param name="p_binRead"> Memory stream containing data</param>
        /// <param name="p_i64MarkerOffset"> Offset of the stream </param> 
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl
            (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool validateNBTreePage(ref BinaryReader p_binRead, long p_i64MarkerOffset)
        {
            bool breturn = false;
            // A null reader returns false without touching any stream.
            if (p_binRead == null)
                return breturn;

            // The caller's position is saved and put back after the checks, so a caller scanning
            // the same stream keeps its place.
            long i64CurPos = p_binRead.BaseStream.Position;

            try
            {
                int i32BlockSigntr = 0;
                int i32Marker = 0;
                int i32SigntrLoc = 0;
                int i32ChildOffset = 0;
                // The accepted pattern is a first byte from 1 to 0x1F, then 0x1F, then 0x10, then
                // 0x00.
                int i32ValidMarker = 0x1F;
                int i32ValidSigntrLoc = 0x10;
                int i32ValidChildOffset = 0x00;

                // Moving back 6 bytes puts the four checked bytes at the current position minus 6
                // through minus 3. When the current position is below 6, setting the position
                // throws and the empty catch swallows it.
                p_binRead.BaseStream.Position -= 0x06;
                i32BlockSigntr = p_binRead.ReadByte();

                //To check block signature
                if (i32BlockSigntr > 0 && i32BlockSigntr <= i32ValidMarker)
                {
                    //To check the marker
                    i32Marker = p_binRead.ReadByte();
                    if (i32Marker == i32ValidMarker)
                    {
                        //To check the signature location
                        i32SigntrLoc = p_binRead.ReadByte();
                        if (i32SigntrLoc == i32ValidSigntrLoc)
                        {
                            //To check the child node offset
                            i32ChildOffset = p_binRead.ReadByte();
                            if (i32ChildOffset == i32ValidChildOffset)
                            {
                                // When all four bytes match, validateDescPage receives the reader,
                                // the marker offset and the first, third and fourth bytes. The
                                // reader is then positioned just after the fourth byte, at the
                                // current position minus 2.
                                validateDescPage(p_binRead, p_i64MarkerOffset,
                                    i32BlockSigntr, i32SigntrLoc, i32ChildOffset);
                            }
                            else
                            {
                                breturn = false;
                            }
                        }
                        else
                        {
                            breturn = false;
                        }
                    }
                    else
                    {
                        breturn = false;
                    }
                }
                else
                {
                    breturn = false;
                }

                //Reset the memory stream
                p_binRead.BaseStream.Position = i64CurPos;
            }
            catch (Exception)
            {
            }

            // The result starts false, and each failed check sets it to false again.
            return breturn;
        }
        #endregion
    }
}
