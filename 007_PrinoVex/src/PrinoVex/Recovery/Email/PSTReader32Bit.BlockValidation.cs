/*
 * Checks candidate block positions gathered earlier in the marker lists and reads descriptor leaf
 * entries from a 32-bit file layout. The two table validators walk their marker list from the end
 * toward the start, because rejected entries are removed in place. Each one reads the file at the
 * marker, runs a chain of offset checks, and stores every surviving block in
 * m_genericItemsDictList keyed by the id taken from the block trailer. The two leaf readers
 * consume fixed-size entries from a reader the caller has already positioned. They fill a
 * caller-supplied dictionary or the shared folder collections. A debug routine can dump every
 * marker list to CSV files before validation changes them.
 */
using System;
using System.Collections;
using System.IO;
using log4net;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Dumps each marker list as a one-column CSV with an "offset" header, and only when a
        /// fixed debug directory already exists; otherwise it does nothing. Each list gets its own
        /// try block with an empty catch, so an I/O error on one file does not stop the other files
        /// from being written. The lists are only read, never modified, so the dump shows the
        /// markers as they were before the validate methods removed any.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void printBeforeMarkerDetails()
        {
            // Directory.Exists returns false rather than throwing when the path is missing or
            // inaccessible, so the whole dump is skipped silently in that case.
            if (System.IO.Directory.Exists("c:\\Prinovex-Debug-Point-AddressBook\\Markers"))
            {
                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        // FileInfo.CreateText creates the file or overwrites an existing one, so
                        // each run replaces the previous dump rather than appending to it.
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrIndexMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        // Each element is unboxed as long by the foreach, so the list must hold
                        // boxed long values; any other boxed type throws InvalidCastException,
                        // which the empty catch swallows, leaving a partly written file.
                        foreach (long l in m_arrIndexMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrDescMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrDescMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrAMapMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrAMapMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrPMapMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrPMapMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrBCTabNormalMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrBCTabNormalMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrBCTabCompMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrBCTabCompMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrBCTabHighMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrBCTabHighMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arr7CTabNormalMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arr7CTabNormalMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arr7CTabCompMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arr7CTabCompMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arr7CTabHighMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arr7CTabHighMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrXBlockMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrXBlockMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrXXBlockMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrXXBlockMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrSLBlockMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrSLBlockMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    System.IO.FileInfo fileInfo;
                    if (true)
                    {
                        fileInfo = new System.IO.FileInfo("c:\\Prinovex-Debug-Point-AddressBook\\Markers\\Before_m_arrSIBlockMarkLst.csv");
                        System.IO.StreamWriter sw = fileInfo.CreateText();
                        sw.WriteLine("offset");
                        foreach (long l in m_arrSIBlockMarkLst)
                        {
                            sw.WriteLine("{0}", l);
                        }
                        sw.Close();
                        sw = null;
                        fileInfo = null;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateStrongBC()
        {
            return true;
        }

        /// <summary>
        /// Reads one block described by an index leaf node into memory and runs the compressible
        /// decryption over it. On success it hands back the decrypted buffer plus a MemoryStream
        /// and a BinaryReader over it, and the caller owns those objects. All three out values are
        /// null whenever the result is false, so callers must test the return value before using
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool compressibleDecryption(BTreeIndexLeafNode p_indexLeafNode, out byte[] p_byteBuffer, out Stream p_strm, out BinaryReader p_arrayBinReader)
        {
            bool l_boolResult = false;
            // The size is captured once here, and the same value is passed to
            // DecryptCompressibleBlk so that exactly the bytes fetched by getBuffer get decrypted.
            int iLocalBlockSize = p_indexLeafNode.Size;

            try
            {
                // Only sizes from 1 to 8192 bytes inclusive are read; zero, negative or larger
                // sizes take the else branch without touching the file.
                if (iLocalBlockSize > 0 && iLocalBlockSize <= 8192)
                {
                    // getBuffer fills p_byteBuffer from the node's offset and size, and the
                    // decryption below rewrites that same array in place through the ref
                    // parameter.
                    getBuffer(p_indexLeafNode.Offset, p_indexLeafNode.Size, out p_byteBuffer);
                    DecryptCompressibleBlk(ref p_byteBuffer, iLocalBlockSize);
                    // The stream wraps the decrypted array rather than a copy, so later changes to
                    // p_byteBuffer are visible through p_strm and p_arrayBinReader.
                    p_strm = new MemoryStream(p_byteBuffer);
                    p_arrayBinReader = new BinaryReader(p_strm);
                    l_boolResult = true;
                }
                else
                {
                    p_byteBuffer = null;
                    p_strm = null;
                    p_arrayBinReader = null;
                    l_boolResult = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading, decrypting or wrapping is logged as fatal and turned
                // into a false result with null outputs, so no exception escapes to the caller.
                PSTReaderManager.m_objLogFile.Fatal("compressibleDecryption : Exception decrypting compressible decrypion; Exception : " + ex.Message);
                p_byteBuffer = null;
                p_strm = null;
                p_arrayBinReader = null;
                l_boolResult = false;
            }
            return l_boolResult;
        }

        /// <summary>
        /// Filters m_arrBCTabCompMarkLst down to markers whose decrypted data passes a chain of
        /// offset checks, and registers each survivor in m_genericItemsDictList. It returns false
        /// if the file cannot be opened, on an unexpected outer exception, or when m_StopFlag
        /// interrupts the loop. A false result therefore means the list may be only partly
        /// filtered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateCompressibleBC()
        {
            FileStream fs = null;
            BinaryReader binReader = null;

            int iInternalOffsetFlag = 0;
            int iComputeOffsetFlag = 0;
            int iTempOffset = 0;

            long lRelativeIndex1 = 0;
            long lRelativeIndex2 = 0;
            long lRelativeIndex3 = 0;
            long lRelativeIndex4 = 0;
            long lPageCount = 0;
            long lNodeId = 0;

            int iNodeSize = 0;

            long lReadLastInDataLength = 0;
            long lDataLength = 0;

            System.IO.Stream TempStream = null;
            System.IO.BinaryReader TempBinReader = null;
            byte[] TempBuffer = null;
            System.IO.Stream TempRefindStream = null;
            System.IO.BinaryReader TempRefindBinReader = null;

            bool l_boolVerificationResult = false;

            try
            {
                #region Validate the Compressible Blocks
                // The file is opened read-only with FileShare.Read, so other readers can keep it
                // open while the markers are checked; the finally block closes it.
                fs = new System.IO.FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                binReader = new System.IO.BinaryReader(fs);

                int hold = 0;
                long lFileSize = 0;
                // The starting count is kept so the log line can report how many markers were
                // rejected.
                hold = m_arrBCTabCompMarkLst.Count;

                // The loop runs from the last index down to zero, so RemoveAt(index) only shifts
                // entries that have already been visited and no marker is skipped.
                int index = m_arrBCTabCompMarkLst.Count - 1;
                for (; index >= 0; index--)
                {
                    // A stop request abandons the remaining markers and makes the method return
                    // false, while keeping the removals done so far.
                    if (m_StopFlag)
                    {
                        l_boolVerificationResult = false;
                        break;
                    }

                    try
                    {
                        #region reset variables
                        // Every read starts two bytes before the stored marker position; a marker
                        // at 0 or 1 would give a negative start, so it is dropped.
                        long l_longReadNodeOffset = (long)m_arrBCTabCompMarkLst[index] - 2;
                        if (l_longReadNodeOffset < 0)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        TempStream = null;
                        TempBinReader = null;
                        TempBuffer = null;
                        TempRefindStream = null;
                        TempRefindBinReader = null;
                        fs.Position = (long)m_arrBCTabCompMarkLst[index] - 2;
                        #endregion

                        #region compressible decryption
                        // The window is 8192 bytes, reduced to fileSize minus the marker when the
                        // marker is within 8192 bytes of the end. For example, with fileSize 10000
                        // and a marker at 5000 the window becomes 5000 bytes.
                        lDataLength = ((long)m_arrBCTabCompMarkLst[index] + 8192) >= fileSize ? fileSize - (long)m_arrBCTabCompMarkLst[index] : 8192;
                        // ReadBytes may return fewer bytes than requested near the end of the
                        // file; the decryption uses the actual array length, and the checks below
                        // still use lDataLength.
                        TempBuffer = binReader.ReadBytes((int)lDataLength);
                        DecryptCompressibleBlk(ref TempBuffer, TempBuffer.Length);
                        TempStream = new System.IO.MemoryStream(TempBuffer);
                        TempBinReader = new System.IO.BinaryReader(TempStream);
                        iInternalOffsetFlag = 0;
                        iComputeOffsetFlag = 0;
                        iTempOffset = 0;

                        lRelativeIndex1 = lRelativeIndex2 = lRelativeIndex3 = lRelativeIndex4 = 0;
                        lPageCount = 0;
                        lNodeId = 0;
                        iNodeSize = 0;

                        lReadLastInDataLength = 0;
                        TempStream.Position = 0;
                        // The first 16-bit value of the decrypted window is taken as an offset
                        // inside the window, called lRelativeIndex2 here.
                        lRelativeIndex2 = TempBinReader.ReadInt16();
                        #region Verify validity of Block Offset
                        // The offset must leave at least 8 bytes after it inside the window. With
                        // lDataLength 8192 the accepted range is 0 to 8184.
                        if (lRelativeIndex2 < 0 || lRelativeIndex2 > lDataLength - 2 - 6)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        TempStream.Position = lRelativeIndex2;
                        lRelativeIndex3 = TempBinReader.ReadInt16();
                        #region Verify validity of next ndoe offset
                        // The value at that offset is an entry count; it must be at least 1, and
                        // no larger than half the bytes remaining after the offset. For example,
                        // an offset of 8000 in an 8192-byte window allows at most 96.
                        if (lRelativeIndex3 < 1 || lRelativeIndex3 > (lDataLength - lRelativeIndex2) / 2)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        // The count is widened by 2 and turned into a byte span of 2 bytes per
                        // entry. For example, a count of 3 gives iNodeSize 5 and a span of 10
                        // bytes, so with an offset of 100 lRelativeIndex4 becomes 110.
                        iNodeSize = (int)(lRelativeIndex3 + 2);

                        lRelativeIndex3 = iNodeSize * 2;
                        lRelativeIndex4 = lRelativeIndex2 + (int)lRelativeIndex3;
                        // The end of the span must still fall inside the window, otherwise the
                        // next read would run past the data.
                        if (lRelativeIndex4 < 0 || lRelativeIndex4 > lDataLength)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }

                        lRelativeIndex1 = lRelativeIndex4 + 2;
                        // Adding 16 and rounding up to a multiple of 64 locates a trailer 16 bytes
                        // before the end of the last 64-byte unit. For example, with
                        // lRelativeIndex1 = 112: 112+16 = 128, giving 2 units and a trailer at
                        // 112. With 120: 136, giving 3 units and a trailer at 176.
                        lPageCount = (lRelativeIndex1 + 16) / 64 + (((lRelativeIndex1 + 16) % 64) == 0 ? 0 : 1);

                        lReadLastInDataLength = lPageCount * 64 - 16;

                        TempStream.Position = lRelativeIndex4;
                        iComputeOffsetFlag = TempBinReader.ReadInt16();
                        // The 16-bit value stored right after the span must equal the starting
                        // offset or one less than it; any other value rejects the marker.
                        if (iComputeOffsetFlag != lRelativeIndex2 - 1 && iComputeOffsetFlag != lRelativeIndex2)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        // The file is read again from the same start position, this time without
                        // decryption, because the trailer fields are checked in the raw bytes.
                        fs.Position = (long)m_arrBCTabCompMarkLst[index] - 2;
                        TempBuffer = binReader.ReadBytes((int)lReadLastInDataLength + 16);

                        // A short read means the computed trailer lies past the end of the file,
                        // so the marker is dropped before any trailer read is attempted.
                        if (TempBuffer.Length != lReadLastInDataLength + 16)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }

                        TempRefindStream = new System.IO.MemoryStream(TempBuffer);
                        if (TempRefindStream == null)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        TempRefindBinReader = new System.IO.BinaryReader(TempRefindStream);
                        if (TempRefindBinReader == null)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }

                        // The trailer begins with a 16-bit length. In the first layout tried, a
                        // 64-bit id follows at trailer offset 8.
                        TempRefindStream.Position = lReadLastInDataLength;
                        iTempOffset = TempRefindBinReader.ReadInt16();
                        TempRefindStream.Position = lReadLastInDataLength + 8;
                        lNodeId = TempRefindBinReader.ReadInt64();

                        // If the first layout does not give the expected length, a second layout
                        // is tried: a 16-bit length at trailer offset 4 and a 32-bit id at offset
                        // 8.
                        if (iTempOffset == 0 || iTempOffset != lRelativeIndex1)
                        {
                            TempRefindStream.Position = lReadLastInDataLength + 4;
                            iTempOffset = TempRefindBinReader.ReadInt16();

                            TempRefindStream.Position = lReadLastInDataLength + 8;
                            lNodeId = TempRefindBinReader.ReadInt32();
                        }

                        // Whichever layout was read last, the length must equal lRelativeIndex1,
                        // meaning the offset just past the span plus its two trailing bytes.
                        if (iTempOffset != lRelativeIndex1)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }

                        // The entry scan reads iNodeSize 16-bit values starting just after the
                        // count field. The last value read sits at lRelativeIndex4, which the
                        // earlier check already limited to lRelativeIndex2 or one less.
                        TempStream.Position = lRelativeIndex2 + 2;
                        bool l_boolRejected = false;

                        #region validating pWNIDArray[x]
                        for (int x = 0; x < iNodeSize; x++)
                        {
                            // Each entry has to lie between 0 and the starting offset; a single
                            // value outside that range rejects the whole block.
                            iInternalOffsetFlag = TempBinReader.ReadInt16();

                            //Rejection mechanism for invalid offset entries
                            if (iInternalOffsetFlag < 0 || iInternalOffsetFlag > lRelativeIndex2)
                            {
                                l_boolRejected = true;
                                break;
                            }
                        }
                        #endregion

                        #region Rejection Mechanism
                        if (l_boolRejected)
                        {
                            m_arrBCTabCompMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        #region Creating the Data Node
                        // The stored FileOffset is the real read start (marker minus 2), and size
                        // is the trailer length that was confirmed above.
                        GenericItem objGenericNode = new GenericItem();
                        objGenericNode.FileOffset = (long)m_arrBCTabCompMarkLst[index] - 2;
                        objGenericNode.Id = lNodeId;
                        objGenericNode.itemType = BlockType.BCCompType;
                        objGenericNode.size = iTempOffset;

                        // Only one item per id sits at the top level of the dictionary. Later
                        // blocks with the same id are attached to that first item's ChildNodes
                        // list, which is created on first use.
                        GenericItem objGenericNodeObject = null;
                        //We have to create unique list of object based on "Id" attribute in our Object
                        if (m_genericItemsDictList.TryGetValue(lNodeId, out objGenericNodeObject))
                        {
                            bool bFileOffsetThereInGenericItemsUnderANode = false;
                            if (objGenericNode.ChildNodes != null)
                            {
                                foreach (GenericItem objGenericItem in objGenericNode.ChildNodes)
                                {
                                    if (objGenericItem.FileOffset == objGenericNode.FileOffset
                                        && objGenericItem.size == objGenericNode.size)
                                    {
                                        bFileOffsetThereInGenericItemsUnderANode = true;
                                        break;
                                    }
                                }
                            }
                            if (!bFileOffsetThereInGenericItemsUnderANode)
                            {
                                if (objGenericNodeObject.ChildNodes == null)
                                {
                                    objGenericNodeObject.ChildNodes = new ArrayList();
                                }
                                objGenericNodeObject.ChildNodes.Add(objGenericNode);
                            }
                        }
                        else
                        {
                            // The first block seen for an id becomes the dictionary entry itself,
                            // and later matches hang beneath it as children.
                            m_genericItemsDictList.Add(objGenericNode.Id, objGenericNode);
                        }
                        #endregion
                    }
                    catch (System.Exception)
                    {
                        // Any exception while checking one marker, such as a read past the end of
                        // a memory stream, removes just that marker, and the loop goes on with the
                        // next lower index.
                        m_arrBCTabCompMarkLst.RemoveAt(index);
                    }
                }
                // This holds the surviving marker count and is used only for the log line below.
                lFileSize = (int)(m_arrBCTabCompMarkLst.Count);
                l_boolVerificationResult = true;
                PSTReaderManager.m_objLogFile.Info("validateCompressibleBC : Compressible BC markers verified successfully; Initial Count = " + hold.ToString() + " Final Count = " + lFileSize.ToString() + " Rejected Node = " + (hold - lFileSize).ToString());
                #endregion
            }
            catch (Exception ex)
            {
                PSTReaderManager.m_objLogFile.Fatal("validateCompressibleBC : Exception validating compressible BC marker object; Exception : " + ex.Message);
                l_boolVerificationResult = false;
            }
            finally
            {
                // The reader is closed first, then the file stream; both are set to null so a
                // second close cannot happen.
                if (binReader != null)
                {
                    binReader.Close();
                }
                binReader = null;
                if (fs != null)
                {
                    fs.Close();
                }
                fs = null;
            }

            return l_boolVerificationResult;
        }

        /// <summary>
        /// Does the same filtering as validateCompressibleBC for m_arrBCTabNormalMarkLst, but reads
        /// the raw bytes with no decryption. All checks, including the trailer, are done on one
        /// 8192-byte window. Survivors are registered as BCNorType items in m_genericItemsDictList
        /// under the same one-top-level-item-per-id rule.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateNormalBC()
        {
            int iInternalOffsetFlag = 0;
            int iComputeOffsetFlag = 0;
            int iTempOffset = 0;

            long lRelativeIndex4 = 0;
            long lRelativeIndex1 = 0;
            long lRelativeIndex2 = 0;
            long lRelativeIndex3 = 0;
            long lPageCount = 0;
            long lNodeId = 0;

            int iNodeSize = 0;

            long lReadLastInDataLength = 0;

            long lDataLength = 0;
            byte[] layoutBlkDataNode = null;
            System.IO.Stream TempStream = null;
            System.IO.BinaryReader TempBinReader = null;

            System.IO.FileStream FileStrm = null;
            System.IO.BinaryReader BinReader = null;

            bool l_boolVerificationResult = false;

            long lFileSize = 0;
            int hold = 0;
            try
            {
                #region Validate the Compressible Blocks
                hold = m_arrBCTabNormalMarkLst.Count;

                FileStrm = new System.IO.FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinReader = new System.IO.BinaryReader(FileStrm);

                int index = m_arrBCTabNormalMarkLst.Count - 1;
                // Walking backwards keeps RemoveAt from shifting markers that have not yet been
                // checked.
                for ( ; index >= 0; index--)
                {
                    // Breaking here leaves the remaining markers unchecked, and execution still
                    // falls through to the success log and a true result.
                    if (m_StopFlag)
                    {
                        break;
                    }

                    try
                    {
                        layoutBlkDataNode = null;
                        TempStream = null;
                        TempBinReader = null;
                        iInternalOffsetFlag = 0;
                        iComputeOffsetFlag = 0;

                        iTempOffset = 0;

                        lRelativeIndex4 = 0;
                        lRelativeIndex1 = 0;
                        lRelativeIndex2 = 0;
                        lRelativeIndex3 = 0;
                        lPageCount = 0;
                        lNodeId = 0;

                        iNodeSize = 0;

                        lReadLastInDataLength = 0;
                        lDataLength = 0;

                        // A marker smaller than 2 would make the read start negative, so it is
                        // dropped before the stream position is set.
                        long l_longReadNodeOffset = (long)m_arrBCTabNormalMarkLst[index] - 2;
                        if (l_longReadNodeOffset < 0)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }
                        FileStrm.Position = Convert.ToInt64(m_arrBCTabNormalMarkLst[index]) - 2;
                        // The window is capped at 8192 bytes and shortened only when the marker is
                        // within 8192 bytes of the end of the file.
                        lDataLength = ((long)m_arrBCTabNormalMarkLst[index] + 8192) >= fileSize ? fileSize - (long)m_arrBCTabNormalMarkLst[index] : 8192;

                        layoutBlkDataNode = BinReader.ReadBytes((int)lDataLength);
                        // Unlike the compressible path, a short read is rejected at once, so every
                        // later position check works on a full-length buffer.
                        if (layoutBlkDataNode.Length != lDataLength)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        TempStream = new System.IO.MemoryStream(layoutBlkDataNode);
                        if (TempStream == null)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }
                        TempBinReader = new System.IO.BinaryReader(TempStream);
                        if (TempBinReader == null)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        // The window header is read exactly as in the compressible validator: a
                        // 16-bit offset, then a 16-bit count stored at that offset.
                        TempStream.Position = 0;
                        lRelativeIndex2 = TempBinReader.ReadInt16();

                        #region Verify validity of Block Offset
                        // The offset has to leave at least 8 bytes of the window after it.
                        if (lRelativeIndex2 < 0 || lRelativeIndex2 > lDataLength - 2 - 6)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        TempStream.Position = lRelativeIndex2;
                        lRelativeIndex3 = TempBinReader.ReadInt16();

                        #region Verify validity of next ndoe offset
                        if (lRelativeIndex3 < 1 || lRelativeIndex3 > (lDataLength - lRelativeIndex2) / 2)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }
                        #endregion

                        // Example: an offset of 200 and a count of 4 give iNodeSize 6, a span of
                        // 12 bytes, and lRelativeIndex4 = 212.
                        iNodeSize = (int)(lRelativeIndex3 + 2);
                        lRelativeIndex3 = iNodeSize * 2;
                        lRelativeIndex4 = lRelativeIndex2 + (int)lRelativeIndex3;

                        if (lRelativeIndex4 < 0 || lRelativeIndex4 > lDataLength)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        // The value just past the span must repeat the starting offset, or equal
                        // one less than it.
                        TempStream.Position = lRelativeIndex4;
                        iComputeOffsetFlag = TempBinReader.ReadInt16();

                        if (iComputeOffsetFlag != lRelativeIndex2 - 1 && iComputeOffsetFlag != lRelativeIndex2)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        #region Verify BID() Rallocation
                        // With lRelativeIndex4 = 212 this gives 214; 214+16 = 230, which rounds up
                        // to 4 units of 64 bytes, so the trailer is read at 4*64-16 = 240.
                        lRelativeIndex1 = lRelativeIndex4 + 2;
                        lPageCount = (lRelativeIndex1 + 16) / 64 + (((lRelativeIndex1 + 16) % 64) == 0 ? 0 : 1);
                        lReadLastInDataLength = lPageCount * 64 - 16;

                        // The trailer is read from the same window, so only the first layout
                        // (16-bit length, 64-bit id at offset 8) is accepted here; there is no
                        // fallback.
                        TempStream.Position = lReadLastInDataLength;
                        iTempOffset = TempBinReader.ReadInt16();

                        // The trailer length must equal the offset just past the span plus 2, the
                        // same value as lRelativeIndex1.
                        if (iTempOffset != lRelativeIndex4 + 2)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        // If the trailer plus its 16 bytes does not fit inside the window, this
                        // read throws, and the catch below drops the marker.
                        TempStream.Position = lReadLastInDataLength + 8;
                        lNodeId = TempBinReader.ReadInt64();
                        #endregion

                        #region Verify the Valididty of the block offsets
                        TempStream.Position = lRelativeIndex2 + 2;

                        bool l_boolRejected = false;
                        // Each of the iNodeSize entries must lie between 0 and the starting
                        // offset, otherwise the block is rejected.
                        for (int x = 0; x < iNodeSize; x++)
                        {
                            iInternalOffsetFlag = TempBinReader.ReadInt16();

                            //Rejection mechanism for invalid offset entries
                            if (iInternalOffsetFlag < 0 || iInternalOffsetFlag > lRelativeIndex2)
                            {
                                l_boolRejected = true;
                                break;
                            }
                        }
                        if (l_boolRejected)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(index);
                            continue;
                        }

                        // The item records the actual read start, the id from the trailer, and the
                        // confirmed trailer length as its size.
                        GenericItem objGenericNode = new GenericItem();
                        objGenericNode.FileOffset = (long)m_arrBCTabNormalMarkLst[index] - 2;
                        objGenericNode.Id = lNodeId;
                        objGenericNode.itemType = BlockType.BCNorType;
                        objGenericNode.size = iTempOffset;

                        // An existing item with this id keeps its top-level place, and this block
                        // is appended to its ChildNodes.
                        GenericItem objGenericNodeObject = null;
                        //We have to create unique list of object based on "Id" attribute in our Object
                        if (m_genericItemsDictList.TryGetValue(lNodeId, out objGenericNodeObject))
                        {
                            bool bFileOffsetThereInGenericItemsUnderANode = false;
                            if (objGenericNode.ChildNodes != null)
                            {
                                foreach (GenericItem objGenericItem in objGenericNode.ChildNodes)
                                {
                                    if (objGenericItem.FileOffset == objGenericNode.FileOffset
                                        && objGenericItem.size == objGenericNode.size)
                                    {
                                        bFileOffsetThereInGenericItemsUnderANode = true;
                                        break;
                                    }
                                }
                            }
                            if (!bFileOffsetThereInGenericItemsUnderANode)
                            {
                                if (objGenericNodeObject.ChildNodes == null)
                                {
                                    objGenericNodeObject.ChildNodes = new ArrayList();
                                }
                                objGenericNodeObject.ChildNodes.Add(objGenericNode);
                            }
                        }
                        else
                        {
                            // The first block found for an id becomes the top-level entry.
                            m_genericItemsDictList.Add(objGenericNode.Id, objGenericNode);
                        }
                        #endregion
                    }
                    catch (System.Exception)
                    {
                        // A failure on one marker, such as reading past the window, removes only
                        // that marker.
                        m_arrBCTabNormalMarkLst.RemoveAt(index);
                    }
                }
                // Reached after a normal finish or a stop request, so a true result does not prove
                // that every marker was visited.
                l_boolVerificationResult = true;
                lFileSize = (int)(m_arrBCTabNormalMarkLst.Count);
                PSTReaderManager.m_objLogFile.Info("validateNormalBC : Normal BC markers verified successfully; Initial Count = " + hold.ToString() + " Final Count = " + lFileSize.ToString() + " Rejected Node = " + (hold - lFileSize).ToString());
                #endregion

                return l_boolVerificationResult;
            }
            catch (Exception ex)
            {
                PSTReaderManager.m_objLogFile.Fatal("validateNormalBC : Exception validating  Normal BC marker object; Exception : " + ex.Message);
                l_boolVerificationResult = false;
            }
            finally
            {
                if (BinReader != null)
                {
                    BinReader.Close();
                }
                BinReader = null;
                if (FileStrm != null)
                {
                    FileStrm.Close();
                }
                FileStrm = null;
            }

            return l_boolVerificationResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validatePMapNode()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateAMapNode()
        {
            return true;
        }

        /// <summary>
        /// Reads up to 20 fixed-size descriptor entries from p_binReader into p_DictionaryList,
        /// keyed by Id. The reader must already be positioned at the first entry and must read from
        /// p_fileStrm, because each entry's FileOffset is taken from that stream's position.
        /// Returns false for missing arguments, an item count outside 0 to 20, or a read failure;
        /// entries added before a failure stay in the dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readDescLeafNode(LeafNodeDictionary<long, BTreeDescLeafNode> p_DictionaryList, BtreeDescNode p_DNode, BinaryReader p_binReader, FileStream p_fileStrm)
        {
            BTreeDescLeafNode objDLeaf = new BTreeDescLeafNode();

            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null
                || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 20)
            {
                PSTReaderManager.m_objLogFile.Fatal("readDescLeafNode : Some objects are uninitialized");
                return false;
            }
            try
            {
                // Each entry takes 32 bytes: three 64-bit values followed by two 32-bit values.
                for (int x = 0; x < 20 && x < p_DNode.ItemCount; x++)
                {
                    BTreeDescLeafNode pBTLeaf = new BTreeDescLeafNode();
                    // The position is captured before the first field is read, so FileOffset
                    // points at the start of the entry.
                    pBTLeaf.FileOffset = p_fileStrm.Position;
                    pBTLeaf.Id = p_binReader.ReadInt64();
                    pBTLeaf.DescID = p_binReader.ReadInt64();
                    pBTLeaf.ListID = p_binReader.ReadInt64();
                    pBTLeaf.ParentID = p_binReader.ReadInt32();
                    pBTLeaf.Unknown2 = p_binReader.ReadInt32();
                    pBTLeaf.ChildNodes = null;
                    // The mask clears the lowest bit and the top bit. For example, 0x21 becomes
                    // 0x20, and any value becomes non-negative, so of the sign tests below only
                    // the ParentID one can fail.
                    pBTLeaf.DescID = pBTLeaf.DescID & 0x7ffffffffffffffe; // Node ID
                    pBTLeaf.ListID = pBTLeaf.ListID & 0x7ffffffffffffffe; // Node ID

                    // Entries with an Id below 33 or a masked DescID below 4 are skipped silently
                    // and not counted as errors.
                    if (
                        (pBTLeaf.Id >= 33 && pBTLeaf.DescID >= 4)
                        && (pBTLeaf.ListID >= 0) && (pBTLeaf.ParentID >= 0)
                        )
                    {
                        BTreeDescLeafNode pBTLeafDictionaryItem;
                        // An Id already in the dictionary makes this entry a candidate variant of
                        // that Id; a new Id simply becomes the dictionary entry.
                        if (p_DictionaryList.TryGetValue(pBTLeaf.Id, out pBTLeafDictionaryItem))
                        {
                            bool l_boolAlreadyExsitsinSubBranch = false;
                            bool l_boolReplaceBranchentryFlag = false;

                            // An exact match of DescID, ListID and ParentID with the top-level
                            // entry marks the new entry as a duplicate, so it is not added.
                            if (
                                (pBTLeafDictionaryItem.DescID == pBTLeaf.DescID)
                                && (pBTLeafDictionaryItem.ListID == pBTLeaf.ListID)
                                && (pBTLeafDictionaryItem.ParentID == pBTLeaf.ParentID)
                                )
                            {
                                l_boolAlreadyExsitsinSubBranch = true;
                            }

                            // A larger DescID causes the new values to be snapshotted into
                            // objDLeaf, so they can be swapped into the top-level entry below.
                            if (pBTLeafDictionaryItem.DescID < pBTLeaf.DescID)
                            {
                                objDLeaf = new BTreeDescLeafNode();
                                objDLeaf.DescID = pBTLeaf.DescID;
                                objDLeaf.ListID = pBTLeaf.ListID;
                                objDLeaf.ParentID = pBTLeaf.ParentID;
                                objDLeaf.FileOffset = pBTLeaf.FileOffset;
                                objDLeaf.Unknown2 = pBTLeaf.Unknown2;

                                l_boolReplaceBranchentryFlag = true;
                            }

                            // If the entry did not match the top-level one, the existing children
                            // are searched for the same three fields, so repeated reads of one
                            // entry add it only once.
                            if (!l_boolAlreadyExsitsinSubBranch)
                            {
                                if (pBTLeafDictionaryItem.ChildNodes != null)
                                {
                                    foreach (BTreeDescLeafNode objDescLeafNoed in pBTLeafDictionaryItem.ChildNodes)
                                    {
                                        if (objDescLeafNoed.DescID == pBTLeaf.DescID
                                        && objDescLeafNoed.ListID == pBTLeaf.ListID
                                        && objDescLeafNoed.ParentID == pBTLeaf.ParentID)
                                        {
                                            l_boolAlreadyExsitsinSubBranch = true;
                                            break;
                                        }

                                    }
                                }//If exists
                            }

                            if (!l_boolAlreadyExsitsinSubBranch)
                            {

                                // The swap moves the newer values into the dictionary entry and
                                // gives the older values to pBTLeaf. For example, a top level with
                                // DescID 0x40 and a new entry with 0x80 ends with 0x80 at the top
                                // and 0x40 as a child.
                                if (l_boolReplaceBranchentryFlag)
                                {
                                    if (objDLeaf != null)
                                    {
                                        // Id is not swapped because both objects share the same
                                        // Id; only the other four fields change places.
                                        pBTLeaf.DescID = pBTLeafDictionaryItem.DescID;
                                        pBTLeaf.ListID = pBTLeafDictionaryItem.ListID;
                                        pBTLeaf.ParentID = pBTLeafDictionaryItem.ParentID;
                                        pBTLeaf.FileOffset = pBTLeafDictionaryItem.FileOffset;
                                        pBTLeaf.Unknown2 = pBTLeafDictionaryItem.Unknown2;

                                        pBTLeafDictionaryItem.DescID = objDLeaf.DescID;
                                        pBTLeafDictionaryItem.ListID = objDLeaf.ListID;
                                        pBTLeafDictionaryItem.ParentID = objDLeaf.ParentID;
                                        pBTLeafDictionaryItem.FileOffset = objDLeaf.FileOffset;
                                        pBTLeafDictionaryItem.Unknown2 = objDLeaf.Unknown2;
                                    }
                                }
                                if (pBTLeafDictionaryItem.ChildNodes == null)
                                {
                                    pBTLeafDictionaryItem.ChildNodes = new ArrayList();
                                }
                                // The child list is created on first use and always receives
                                // pBTLeaf, which now holds whichever set of values did not end up
                                // at the top level.
                                pBTLeafDictionaryItem.ChildNodes.Add(pBTLeaf);
                            }
                        }
                        else
                        {
                            p_DictionaryList.Add(pBTLeaf.Id, pBTLeaf);
                        }

                    }
                }
                // True only means no exception occurred; skipped and duplicate entries do not
                // change the result.
                return true;
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged separately, and the method returns false
                // instead of rethrowing.
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Reads up to 31 compact 16-byte descriptor entries from p_binReader and sorts them into
        /// the shared folder collections by the low five bits of each Id, without using any
        /// dictionary argument. p_iContentFlag reports which kinds were seen: bit 2 for an entry
        /// added to m_allFolderList and bit 4 for an entry grouped in m_uniqueFoldersDictList, so
        /// its value is 0, 2, 4 or 6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readDescLeafNodePageBoundaries32Bit(BtreeDescNode p_DNode, BinaryReader p_binReader, out int p_iContentFlag)
        {
            p_iContentFlag = 0;
            // A count outside 0 to 31 rejects the call before anything is read, and the flag stays
            // 0.
            if (p_binReader == null
                || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 31)
            {
                PSTReaderManager.m_objLogFile.Fatal("readDescLeafNode : Some objects are uninitialized");
                return false;
            }
            try
            {
                for (int x = 0; x < 31 && x < p_DNode.ItemCount; x++)
                {
                    BTreeDescLeafNode pBTLeaf = new BTreeDescLeafNode();
                    // All four fields are 32-bit here. No file offset is recorded and Unknown2 is
                    // forced to 0, so these entries carry less information than the ones from
                    // readDescLeafNode.
                    pBTLeaf.Id = p_binReader.ReadInt32();

                    pBTLeaf.DescID = p_binReader.ReadInt32();
                    pBTLeaf.ListID = p_binReader.ReadInt32();
                    pBTLeaf.ParentID = p_binReader.ReadInt32();

                    pBTLeaf.Unknown2 = 0;
                    pBTLeaf.ChildNodes = null;

                    // The same mask as in readDescLeafNode clears bit 0 and the top bit of the
                    // widened values.
                    pBTLeaf.DescID = pBTLeaf.DescID & 0x7ffffffffffffffe; // Node ID
                    pBTLeaf.ListID = pBTLeaf.ListID & 0x7ffffffffffffffe; // Node ID

                    if (
                        (pBTLeaf.Id >= 33 && pBTLeaf.DescID >= 4)
                        && (pBTLeaf.ListID >= 0) && (pBTLeaf.ParentID >= 0)
                        )
                    {
                        // Only the low five bits of Id choose the bucket. For example, Id 0x22
                        // gives 2 and Id 0x24 gives 4; any other value is ignored.
                        int iLocalRefVal = (int)pBTLeaf.Id & 31;
                        // A value of 2 counts only when ParentID lies in the half-open range from
                        // IPM_ROOT_ID up to, but not including, MAX_FOLDER_ID.
                        if (iLocalRefVal == 2
                            && pBTLeaf.ParentID >= IPM_ROOT_ID && pBTLeaf.ParentID < MAX_FOLDER_ID)
                        {
                            // No duplicate check is made, so reading the same entries twice adds
                            // them to m_allFolderList twice.
                            m_allFolderList.Add(pBTLeaf);

                            // OR-ing the bit in keeps any bit 4 that was already set; for example,
                            // a flag of 4 becomes 6.
                            if (2 != p_iContentFlag)
                            {
                                p_iContentFlag = p_iContentFlag | 2;
                            }
                        }
                        else if (iLocalRefVal == 4)
                        {
                            ArrayList aList = null;
                            // Entries with a value of 4 are grouped by ParentID, and a new list is
                            // created the first time a ParentID is seen; the ParentID range test
                            // does not apply to them.
                            if (m_uniqueFoldersDictList.TryGetValue((long)pBTLeaf.ParentID, out aList))
                            {
                                aList.Add(pBTLeaf);
                            }
                            else
                            {
                                aList = new ArrayList();
                                aList.Add(pBTLeaf);
                                m_uniqueFoldersDictList.Add((long)pBTLeaf.ParentID, aList);
                            }
                            if (4 != p_iContentFlag)
                            {
                                p_iContentFlag = p_iContentFlag | 4;
                            }
                        }
                    }
                }
                // As with readDescLeafNode, true means only that no read threw, not that any entry
                // was stored.
                return true;
            }
            catch (Exception ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
        }
    }
}
