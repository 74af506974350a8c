using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Oyster.Math;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Header of an LZFu compressed RTF body.
    /// </summary>
    internal struct lzfuheader
    {
        internal uint cbSize;
        internal uint cbRawSize;
        internal uint dwMagic;
        internal uint dwCRC;
    }

    /// <summary>
    /// Page access of the EDB (ESE) file, the decompressions of column values (7-bit, XPRESS, LZFu)
    /// and the advance scan, which finds the leaf pages of every table by reading all pages of the file.
    /// </summary>
    [Serializable]
    internal class EdbHelper
    {
        internal delegate void ScanStatusUpdateHandler(int p_intPer);
        internal event ScanStatusUpdateHandler updateScanStatus;

        #region Page flags
        internal const int PAGE_FLAG_ROOT = 0x01;
        internal const int PAGE_FLAG_LEAF = 0x02;
        internal const int PAGE_FLAG_EMPTY = 0x08;
        internal const int PAGE_FLAG_SPACE_TREE = 0x20;
        internal const int PAGE_FLAG_INDEX = 0x40;
        internal const int PAGE_FLAG_LONG_VALUE = 0x80;
        /// <summary>object id of the catalogue (MSysObjects)</summary>
        internal const int CATALOG_OBJECT_ID = 2;
        #endregion

        private EdbEngine.ApplicationVariables m_appVariables;
        private int m_intPagesDone;
        private long m_lngTotalPages;

        internal EdbHelper(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }

        #region Page access
        /// <summary>
        /// Reads page p_intPageNo of the database: the page header and the body after it. The first two
        /// pages of the file are the database header and its shadow copy, so page n starts at (n + 1) * page size.
        /// Pages with the 80-byte header (Exchange 2010) keep the page number in the extended header.
        /// </summary>
        internal static EdbPage GetEdbPageInstance(int p_intPageNo, EdbEngine.ApplicationVariables p_appVariables)
        {
            byte[] btPage = new byte[p_appVariables.m_intPageSize];
            using (FileStream objStream = new FileStream(p_appVariables.m_strEdbPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                long lngOffset = ((long)p_intPageNo + 1) * p_appVariables.m_intPageSize;
                if (p_intPageNo < 1 || lngOffset + btPage.Length > objStream.Length)
                    throw new EdbException(0xE0000001, "Page " + p_intPageNo + " is outside the database");
                objStream.Seek(lngOffset, SeekOrigin.Begin);
                int intRead = 0, intCount;
                while (intRead < btPage.Length && (intCount = objStream.Read(btPage, intRead, btPage.Length - intRead)) > 0)
                    intRead += intCount;
            }
            return ParsePage(btPage, p_intPageNo, p_appVariables);
        }

        /// <summary>
        /// Splits a page read from the file into its header and body.
        /// </summary>
        internal static EdbPage ParsePage(byte[] p_btPage, int p_intPageNo, EdbEngine.ApplicationVariables p_appVariables)
        {
            EdbPage objPage = new EdbPage(p_appVariables.m_intPgBodySize);
            objPage.m_pgHead.CheckSumPriority = BitConverter.ToInt32(p_btPage, 0);
            objPage.m_pgHead.PageNumber = p_appVariables.m_intHeaderSize > 40 ? (int)BitConverter.ToInt64(p_btPage, 64) : BitConverter.ToInt32(p_btPage, 4);
            if (objPage.m_pgHead.PageNumber == 0)
                objPage.m_pgHead.PageNumber = p_intPageNo;
            objPage.m_pgHead.LastModified = BitConverter.ToInt64(p_btPage, 8);
            objPage.m_pgHead.PreviousPageNumber = BitConverter.ToInt32(p_btPage, 16);
            objPage.m_pgHead.NextPageNumber = BitConverter.ToInt32(p_btPage, 20);
            objPage.m_pgHead.FDPno = BitConverter.ToInt32(p_btPage, 24);
            objPage.m_pgHead.FreePageSpace = BitConverter.ToInt16(p_btPage, 28);
            objPage.m_pgHead.PageCommittedSpace = BitConverter.ToInt16(p_btPage, 30);
            objPage.m_pgHead.MicFree = BitConverter.ToInt16(p_btPage, 32);
            objPage.m_pgHead.TagMicFree = BitConverter.ToInt16(p_btPage, 34);
            objPage.m_pgHead.Flags = BitConverter.ToInt32(p_btPage, 36);
            Array.Copy(p_btPage, p_appVariables.m_intHeaderSize, objPage.pageBody, 0, p_appVariables.m_intPgBodySize);
            return objPage;
        }
        #endregion

        #region Conversions
        /// <summary>
        /// "0AFF" to { 0x0A, 0xFF }.
        /// </summary>
        internal static byte[] HexStringToByteArray(string p_strHex)
        {
            byte[] btData = new byte[p_strHex.Length / 2];
            for (int i = 0; i < btData.Length; i++)
                btData[i] = Convert.ToByte(p_strHex.Substring(i * 2, 2), 16);
            return btData;
        }

        /// <summary>
        /// A new file name for an EML in the temporary folder.
        /// </summary>
        internal static string GenerateEmlPath()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".eml");
        }
        #endregion

        #region Decompressions
        /// <summary>
        /// 7-bit compression of ESE: the first byte holds the kind in its upper five bits (1 = ASCII,
        /// 2 = Unicode) and in its lower three the number of used bits of the last byte minus one; then
        /// follows one 7-bit character after the other, least significant bits first.
        /// </summary>
        internal static string AsciiDeCompressionAlgorithm(ref byte[] p_btData)
        {
            if (p_btData == null || p_btData.Length < 2)
                return "";
            long lngBits = (long)(p_btData.Length - 2) * 8 + (p_btData[0] & 0x07) + 1;
            int intChars = (int)(lngBits / 7);
            StringBuilder sbText = new StringBuilder(intChars);
            int intBitPos = 0;
            for (int i = 0; i < intChars; i++, intBitPos += 7)
            {
                int intByte = 1 + (intBitPos >> 3);
                int intValue = p_btData[intByte];
                if (intByte + 1 < p_btData.Length)
                    intValue |= p_btData[intByte + 1] << 8;
                sbText.Append((char)((intValue >> (intBitPos & 7)) & 0x7F));
            }
            return sbText.ToString();
        }

        /// <summary>
        /// XPRESS compression of ESE (Exchange 2010): the byte 0x18, the size of the data uncompressed
        /// (2 bytes) and the data in the plain LZ77 form of XPRESS (32 flag bits before each group of
        /// literals and matches; a match is 2 bytes: offset - 1 in the upper 13 bits, length - 3 in the
        /// lower 3, longer lengths in the following nibble, byte, word or double word).
        /// </summary>
        /// <returns>false if the data is not in that form</returns>
        internal static bool DecompressWin2k3(ref byte[] p_btData, out byte[] p_btOut)
        {
            p_btOut = null;
            try
            {
                if (p_btData == null || p_btData.Length < 3 || p_btData[0] != 0x18)
                    return false;
                int intOutSize = BitConverter.ToUInt16(p_btData, 1);
                byte[] btOut = new byte[intOutSize];
                int intIn = 3, intOut = 0, intFlagCount = 0, intLastHalfByte = 0;
                uint uiFlags = 0;
                while (intOut < intOutSize)
                {
                    if (intFlagCount == 0)
                    {
                        if (intIn + 4 > p_btData.Length)
                            break;
                        uiFlags = BitConverter.ToUInt32(p_btData, intIn);
                        intIn += 4;
                        intFlagCount = 32;
                    }
                    intFlagCount--;
                    if ((uiFlags & (1u << intFlagCount)) == 0)
                    {
                        if (intIn >= p_btData.Length)
                            break;
                        btOut[intOut++] = p_btData[intIn++];
                        continue;
                    }
                    if (intIn + 2 > p_btData.Length)
                        break;
                    int intMatch = BitConverter.ToUInt16(p_btData, intIn);
                    intIn += 2;
                    int intLength = intMatch & 7;
                    int intOffset = (intMatch >> 3) + 1;
                    if (intLength == 7)
                    {
                        if (intLastHalfByte == 0)
                        {
                            intLength = p_btData[intIn] & 0x0F;
                            intLastHalfByte = intIn++;
                        }
                        else
                        {
                            intLength = p_btData[intLastHalfByte] >> 4;
                            intLastHalfByte = 0;
                        }
                        if (intLength == 15)
                        {
                            intLength = p_btData[intIn++];
                            if (intLength == 255)
                            {
                                intLength = BitConverter.ToUInt16(p_btData, intIn);
                                intIn += 2;
                                if (intLength == 0)
                                {
                                    intLength = BitConverter.ToInt32(p_btData, intIn);
                                    intIn += 4;
                                }
                                if (intLength < 15 + 7)
                                    return false;
                                intLength -= 15 + 7;
                            }
                            intLength += 15;
                        }
                        intLength += 7;
                    }
                    intLength += 3;
                    if (intOffset > intOut)
                        return false;
                    for (int i = 0; i < intLength && intOut < intOutSize; i++, intOut++)
                        btOut[intOut] = btOut[intOut - intOffset];
                }
                if (intOut < intOutSize)
                    Array.Resize(ref btOut, intOut);
                p_btOut = btOut;
                return true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                return false;
            }
        }

        internal static bool LzfuDecoderVersion2(byte[] p_InBufferArr, out String p_StrValue)
        {
            p_StrValue = null;

            string defaultHeader = @"{\rtf1\ansi\mac\deff0\deftab720{\fonttbl;}{\f0\fnil \froman \fswiss \fmodern \fscript \fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\colortbl\red0\green0\blue0" + "\n\r" + @"\par \pard\plain\f0\fs20\b\i\u\tab\tx";
            byte[] OutBufferArr_v2 = null;
            byte[] DefaultHeaderArr = new byte[4096];
            byte[] sysDefString = null;
            MemoryStream inputStream = new MemoryStream(p_InBufferArr); //stream over the input data
            
            BinaryReader rawUncompressed = new BinaryReader(inputStream); //reader for the header fields

            try
            {
                int compressedSize, magic;

                // read header information
                rawUncompressed.ReadInt32(); // read compressed size (4 bytes)
                // The second header field is taken as the expected output size. It sizes the
                // output buffer and is checked against the bytes written.
                compressedSize = rawUncompressed.ReadInt32();
                magic = rawUncompressed.ReadInt32();  //read magic
                rawUncompressed.ReadInt32(); // read crc (4 bytes)

                if ((uint)magic == 0x75465A4C) //compressed
                {
                    // each two-byte reference expands to at most 17 bytes, so the output
                    // can never exceed nine times the input length
                    OutBufferArr_v2 = new byte[(int)Math.Min((long)compressedSize, (long)p_InBufferArr.Length * 9)];
                    //initialize a dictionary with default header
                    int bytesWritten = 0;
                    try
                    {
                        // The preset header text seeds the dictionary, so the first references can
                        // point into it.
                        sysDefString = System.Text.Encoding.UTF8.GetBytes(defaultHeader);
                        Array.Copy(sysDefString, 0, DefaultHeaderArr, 0, defaultHeader.Length);
                    }
                    catch (Exception Ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
                    }
                    // New dictionary bytes are written right after the preset header text.
                    int dataLength = defaultHeader.Length;

                    int index = 16;
                    // The loop ends when fewer than three input bytes remain or the output buffer
                    // is full. Decoding starts at index 16, after the 16-byte header.
                    while (true == ((index < p_InBufferArr.Length - 2) && bytesWritten < OutBufferArr_v2.Length))
                    {
                        //process a control set of 8 blocks
                        int ctr = ((int)p_InBufferArr[index++]) & 0xFF;
                        for (int block = 0; bytesWritten < OutBufferArr_v2.Length && block < 8 && index < p_InBufferArr.Length; block++)
                        {
                            // The low bit of the control byte marks the next item: 1 means a
                            // two-byte reference and 0 means a literal byte. Shifting right moves
                            // on to the next item's bit.
                            bool isRef = ((ctr & 1) == 1);

                            ctr = (ctr >> 1);

                            if (isRef)
                            {
                                if (index + 1 >= p_InBufferArr.Length)
                                    break;
                                //get the next two bytes
                                int first = ((int)p_InBufferArr[index++]) & 0xFF;
                                int second = ((int)p_InBufferArr[index++]) & 0xFF;

                                //get the starting offset of the dict necesary for copying from
                                int bufferToWrite = (first) << 4 | (second >> 4);
                                // A stored length of 0 means 2 bytes, so one reference copies
                                // between 2 and 17 bytes.
                                int lengthToWrite = (second & 0xF) + 2;

                                int indexForReadingBuffer = bufferToWrite;
                                try
                                {
                                    for (int loop = 0; loop < lengthToWrite && bytesWritten < OutBufferArr_v2.Length; loop++)
                                    {
                                        //write out the byte
                                        OutBufferArr_v2[bytesWritten] = DefaultHeaderArr[indexForReadingBuffer];
                                        ++bytesWritten;

                                        //update the dictionary
                                        DefaultHeaderArr[dataLength] = DefaultHeaderArr[indexForReadingBuffer];
                                        ++dataLength;
                                        // The dictionary is a 4096-byte ring, so the write
                                        // position wraps to 0 after 4095.
                                        dataLength = dataLength % 4096;

                                        //move the reader position up
                                        ++indexForReadingBuffer;
                                        // The read position wraps the same way. A reference that
                                        // starts near the end of the ring continues from its
                                        // beginning.
                                        indexForReadingBuffer = indexForReadingBuffer % 4096;
                                    }
                                }
                                catch (Exception Ex)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
                                }
                            }
                            else
                            {
                                //put in a single byte
                                DefaultHeaderArr[dataLength] = p_InBufferArr[index];
                                ++dataLength;
                                dataLength = dataLength % 4096;

                                OutBufferArr_v2[bytesWritten] = p_InBufferArr[index];
                                ++bytesWritten;
                                ++index;
                            }
                        }
                    }

                    // Validate the result
                    if (bytesWritten != compressedSize)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Expected " + compressedSize + " bytes, got " + bytesWritten + "bytes");
                    }

                    // Convert the data to RTF
                    p_StrValue = Encoding.UTF8.GetString(OutBufferArr_v2);
                    return true;
                }
                if ((uint)magic == 0x414c454d) //uncompressed
                {
                    // Uncompressed data is the input after the 16-byte header, copied unchanged.
                    OutBufferArr_v2 = new byte[p_InBufferArr.Length - 16];
                    Array.Copy(p_InBufferArr, 16, OutBufferArr_v2, 0, p_InBufferArr.Length - 16);
                    p_StrValue = Encoding.UTF8.GetString(OutBufferArr_v2);
                    return true;
                }
            }
            catch (System.Exception Ex)
            { }
            finally
            {
                if (rawUncompressed != null)
                {
                    rawUncompressed.Close();
                    rawUncompressed = null;
                }
                if (inputStream != null)
                {
                    inputStream.Close();
                    inputStream = null;
                }
                OutBufferArr_v2 = null;
                sysDefString = null;
                DefaultHeaderArr = null;
            }
            // Reached when the magic value matches neither form, or when reading the header
            // throws.
            return false;
        }

        /// <summary>
        /// lzfu decoder function. Decodes the given input buffer and returns the RTF
        /// </summary>
        /// <param name="p_InBufferArr">Input Buffer. Must contain the LZFu parameters, such as compressed size</param>
        /// <returns>always true; the output string (RTF) stays null if any error occurs</returns>
        internal static bool lzfuDecoder(byte[] p_InBufferArr, out String p_StrValue)
        {
            p_StrValue = null;
            byte[] dict = new byte[4096];
            uint writeOffset = 0;
            lzfuheader header = new lzfuheader();
            String RTFDefDictHdr = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}";
            RTFDefDictHdr += "{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscrip";
            RTFDefDictHdr += "t \\fdecor MS Sans SerifSymbolArialTimes New Rom";
            RTFDefDictHdr += "anCourier{\\colortbl\\red0\\green0\\blue0\r\n" + "\\p";
            RTFDefDictHdr += "ar \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";
            byte b;

            for (int i = 0; i < RTFDefDictHdr.Length; i++)
            {
                dict[i] = (byte)RTFDefDictHdr[i];
            }
            header.cbSize = BitConverter.ToUInt32(p_InBufferArr, 0);
            header.cbRawSize = BitConverter.ToUInt32(p_InBufferArr, 4);
            header.dwMagic = BitConverter.ToUInt32(p_InBufferArr, 8);
            header.dwCRC = BitConverter.ToUInt32(p_InBufferArr, 12);

            // New bytes go into the dictionary from position 207, after the preset header text.
            writeOffset = 207;


            try
            {
                int flag = 0;
                UInt32 ibRead = 16, dataLength;
                Byte[] rawData;

                // The 0x14 spare bytes leave room for the two closing braces and the terminating
                // zero written after the loop.
                dataLength = (UInt32)Math.Min((long)header.cbRawSize, (long)p_InBufferArr.Length * 9) + 0x14;

                rawData = new Byte[dataLength];

                // The loop stops one byte short of cbSize, so a two-byte reference is never
                // started on the last counted byte.
                while (ibRead + 1 < header.cbSize)
                {

                    b = (byte)p_InBufferArr[ibRead++];

                    // cb walks through 1, 2, 4 … 128. After 128 the shift overflows the byte to 0,
                    // which ends the set of eight items.
                    for (byte cb = 1; cb != 0 && ibRead + 1 < header.cbSize; cb <<= 1)
                    {
                        if ((cb & b) == cb)
                        {
                            int chunk = BitConverter.ToUInt16(p_InBufferArr, (int)ibRead);
                            ibRead += 2;

                            // The two bytes are read little-endian but the reference is stored
                            // big-endian, so they are swapped. A read of 0x3412 becomes 0x1234,
                            // which gives offset 0x123 and length 6.
                            chunk = (((chunk & 0xff00) >> 8) + ((chunk & 0xff) << 8));

                            int offset = (chunk & 0xFFF0) >> 4;
                            int length = (chunk & 0xF) + 2;
                            for (uint i = 0; i < length; i++)
                            {
                                byte bTemp = dict[(offset + i) % 0x1000];
                                dict[writeOffset] = bTemp;
                                writeOffset = ((writeOffset + 1) % 0x1000);
                                rawData[flag++] = bTemp;
                            }
                        }
                        else
                        {

                            byte c = (byte)p_InBufferArr[ibRead];
                            ibRead++;
                            dict[writeOffset] = c;
                            writeOffset = ((writeOffset + 1) % 0x1000);
                            rawData[flag++] = c;
                        }
                    }
                }

                // Two closing braces and a zero are appended. The zero and any unused zero bytes
                // are trimmed below.
                rawData[flag++] = 0x7d; rawData[flag++] = 0x7d; rawData[flag] = 0x00;

                // Bytes are read as ISO-8859-1, so each byte maps to exactly one character before
                // the conversion to UTF-8.
                p_StrValue = Encoding.UTF8.GetString(Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, rawData));
                p_StrValue = p_StrValue.TrimEnd(new Char[] { '\0' });
            }
            catch (System.Exception Ex)
            { }
            return true;
        }
        #endregion

        #region Advance scan
        /// <summary>
        /// Reads every page of the database, whatever the B+-trees say: first the catalogue from the
        /// leaf pages of MSysObjects, then the leaf pages of every table, keyed by the key of their last
        /// record (m_hshLeafPages: table id to LeafNodeDictionaryCollection of key to page number), then
        /// the mailboxes and folders from their tables.
        /// The pages are read by m_totalNumThreads threads, each over its byte range of the file.
        /// </summary>
        /// <returns>true if the catalogue was found</returns>
        internal bool ProcessAdvanceScan()
        {
            PrinoVex.Recovery.CMemoryMappedFile objFile = null;
            try
            {
                objFile = new PrinoVex.Recovery.CMemoryMappedFile(m_appVariables.m_strEdbPath, string.Empty);
                m_lngTotalPages = objFile.Length / m_appVariables.m_intPageSize - 1;
                Dictionary<int, ArrayList> dictLeafPages = ScanAllPages(objFile);

                // The catalogue first: it gives the tables, their ids and columns.
                ArrayList arlCatalog;
                if (!dictLeafPages.TryGetValue(CATALOG_OBJECT_ID, out arlCatalog))
                    return false;
                EdbTable objCatalog = new EdbTable(m_appVariables);
                objCatalog.m_strTableName = "MSysObjects";
                objCatalog.m_i32RootPgNo = 4;
                objCatalog.m_i32TableId = CATALOG_OBJECT_ID;
                objCatalog.ReadLeafPagesForTable(ref arlCatalog);

                foreach (KeyValuePair<int, ArrayList> objEntry in dictLeafPages)
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (objEntry.Key == CATALOG_OBJECT_ID || !m_appVariables.m_hshEDBTable.ContainsKey(objEntry.Key))
                        continue;
                    EdbTable objTable = (EdbTable)m_appVariables.m_hshEDBTable[objEntry.Key];
                    objTable.Init(objEntry.Value);
                    LeafNodeDictionaryCollection<IntX, int> objLeafNodes = new LeafNodeDictionaryCollection<IntX, int>(m_appVariables);
                    foreach (int intPageNo in objEntry.Value)
                    {
                        string strKey = GetLastRecordKey(objTable, intPageNo);
                        if (!string.IsNullOrEmpty(strKey))
                        {
                            IntX objKey = IntX.Parse(strKey, 16);
                            if (!objLeafNodes.ContainsKey(objKey))
                                objLeafNodes.Add(objEntry.Key, objKey, intPageNo);
                        }
                    }
                    objLeafNodes.SortAllArrayLists();
                    m_appVariables.m_hshLeafPages[objEntry.Key] = objLeafNodes;
                }

                // As the normal scan: the mailboxes (a store without a Mailbox table is the public
                // folder store), then the folder tables.
                m_appVariables.isPublicFolderScan = !m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox");
                if (m_appVariables.isPublicFolderScan)
                    m_appVariables.hshEDBPublicFolder[0] = new EDBPublicFolder(m_appVariables);
                else
                    EdbEngine.ObjectHolder.ReadTableLeafPages("Mailbox", m_appVariables);
                foreach (string strTableName in new ArrayList(m_appVariables.m_hshTabNameMap.Keys))
                {
                    if (strTableName == "Folders" || strTableName.StartsWith("Folders-"))
                        EdbEngine.ObjectHolder.ReadTableLeafPages(strTableName, m_appVariables);
                }
                return true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                return false;
            }
            finally
            {
                if (objFile != null)
                    objFile.Dispose();
            }
        }

        /// <summary>
        /// The leaf pages of the file that hold table records (no index, long-value or space-tree pages),
        /// by the object id of the table.
        /// </summary>
        private Dictionary<int, ArrayList> ScanAllPages(PrinoVex.Recovery.CMemoryMappedFile p_objFile)
        {
            Dictionary<int, ArrayList> dictLeafPages = new Dictionary<int, ArrayList>();
            int intThreads = Math.Max(1, m_appVariables.m_totalNumThreads);
            long lngPart = (m_lngTotalPages + intThreads - 1) / intThreads;
            List<ManualResetEvent> lstDone = new List<ManualResetEvent>();
            for (int i = 0; i < intThreads; i++)
            {
                long lngStart = 1 + i * lngPart;
                long lngEnd = Math.Min(m_lngTotalPages, lngStart + lngPart - 1);
                if (lngStart > lngEnd)
                    break;
                int intPageSize = m_appVariables.m_intPageSize;
                AdvScanThreadParam objParam = new AdvScanThreadParam((lngStart + 1) * intPageSize, (lngEnd + 2) * intPageSize, p_objFile, new ManualResetEvent(false));
                lstDone.Add(objParam.DoneEvent);
                ThreadPool.QueueUserWorkItem(delegate(object p_objParam) { ScanPages((AdvScanThreadParam)p_objParam, dictLeafPages); }, objParam);
            }
            foreach (ManualResetEvent objDone in lstDone)
                objDone.WaitOne();
            foreach (ArrayList arlPages in dictLeafPages.Values)
                arlPages.Sort();
            return dictLeafPages;
        }

        private void ScanPages(AdvScanThreadParam p_objParam, Dictionary<int, ArrayList> p_dictLeafPages)
        {
            try
            {
                long lngPage = p_objParam.StartOffset / m_appVariables.m_intPageSize - 1;
                for (long lngOffset = p_objParam.StartOffset; lngOffset < p_objParam.EndOffset && !m_appVariables.isStopEventRaised; lngOffset += m_appVariables.m_intPageSize, lngPage++)
                {
                    byte[] btPage;
                    long lngNext;
                    if (p_objParam.m_fileStream.ReadData(out btPage, lngOffset, m_appVariables.m_intPageSize, out lngNext) < m_appVariables.m_intPageSize)
                        break;
                    EdbPage objPage = ParsePage(btPage, (int)lngPage, m_appVariables);
                    int intFlags = objPage.m_pgHead.Flags;
                    if ((intFlags & PAGE_FLAG_LEAF) != 0 && (intFlags & (PAGE_FLAG_EMPTY | PAGE_FLAG_SPACE_TREE | PAGE_FLAG_INDEX | PAGE_FLAG_LONG_VALUE)) == 0 && objPage.m_pgHead.TagMicFree > 1)
                    {
                        lock (p_dictLeafPages)
                        {
                            ArrayList arlPages;
                            if (!p_dictLeafPages.TryGetValue(objPage.m_pgHead.FDPno, out arlPages))
                                p_dictLeafPages[objPage.m_pgHead.FDPno] = arlPages = new ArrayList();
                            arlPages.Add((int)lngPage);
                        }
                    }
                    int intDone = Interlocked.Increment(ref m_intPagesDone);
                    if (updateScanStatus != null && m_lngTotalPages > 0 && intDone % 1000 == 0)
                        updateScanStatus((int)((long)intDone * 40 / m_lngTotalPages));
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                p_objParam.DoneEvent.Set();
            }
        }

        /// <summary>
        /// The key of the last record of a leaf page (common prefix of tag 0 and the record's own part), in
        /// hex: a record belongs to the first page whose last key is not smaller than its key.
        /// </summary>
        private string GetLastRecordKey(EdbTable p_objTable, int p_intPageNo)
        {
            EdbPage objPage = GetEdbPageInstance(p_intPageNo, m_appVariables);
            short i16RecOff, i16ValFlg, i16Size;
            byte[] btTag = new byte[4];
            Array.Copy(objPage.pageBody, m_appVariables.m_intPgBodySize - 4, btTag, 0, 4);
            string strCommonKey = "";
            if (EdbTable.ScanPageTag(ref btTag, out i16RecOff, out i16ValFlg, out i16Size, m_appVariables.m_intPageSize) && i16Size > 0)
                strCommonKey = BitConverter.ToString(objPage.pageBody, i16RecOff, i16Size).Replace("-", "");
            Array.Copy(objPage.pageBody, m_appVariables.m_intPgBodySize - 4 * objPage.m_pgHead.TagMicFree, btTag, 0, 4);
            if (!EdbTable.ScanPageTag(ref btTag, out i16RecOff, out i16ValFlg, out i16Size, m_appVariables.m_intPageSize))
                return null;
            return p_objTable.GetLocalPageKey(ref objPage, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strCommonKey);
        }

        #endregion
    }
}
