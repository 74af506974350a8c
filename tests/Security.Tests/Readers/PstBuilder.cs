using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Security.Tests.Readers
{
    /// <summary>
    /// Writes a small PST file by the published format (ANSI or Unicode; blocks unencrypted,
    /// compressible or cyclic encoded): header,
    /// the first AMap and PMap pages, data blocks, and the node and block B-trees. Folders, messages, attachments
    /// and tables are heap-on-node property and table contexts.
    /// </summary>
    internal class PstBuilder
    {
        internal const ushort PT_LONG = 0x0003, PT_BOOLEAN = 0x000B, PT_STRING8 = 0x001E, PT_UNICODE = 0x001F, PT_SYSTIME = 0x0040, PT_BINARY = 0x0102;

        private readonly bool m_bUnicode;
        private readonly byte m_bCryptMethod;

        /// <summary>
        /// mpbbCrypt of the published format: R, S and I (R inverted), as hex.
        /// </summary>
        private const string CRYPT =
            "41361362A8216EBBF416CC047F64E85D1EF2CB2A74C55E35D295479E962D9A884C7D843FDBAC31B6485FF6C4D8398BE7233B388EC8C1DF25B120A546604E9CFB" +
            "AAD35651457C550007C92B9D859B09A08FADB30F63AB894BD7A7155A716642BF264A6B98FAEA7753B270052CFD593A867ECE06EB827857C78D43AFB41CD45BCD" +
            "E2E9274FC3087280CFB0EFF5286DBE304D3492D50E3C2232E5E4F99FC2D10A8112E1EE918376E397E6618A1779A4B7DC907A5C8C02A6CA69DE501A1193B95287" +
            "58FCED1D37491B6AE0293399BD6CD994F340546FF0C673B8D63E6518441FDD6710F10C19ECAE03A1147BA90BFFF8A3C0A201F72EBC2468750DFEBA2FB5D0DA3D" +
            "14530F56B3C87A9CEB65481716159F02CC547C83000D0C0BA262A876DBD9EDC7C5A4DCAC8574D6D0A79BAE9A967166C36399B8DD73928E847DA55ED15D93B157" +
            "5150808952944F4E0A6BBC8D7F6E47464140440111CB033FF7F4E1A98F3C3AF9FBF0193082092EC99DA08649EE6F4D6DC42D813425871B88AAFC06A11238FD4C" +
            "4272641337246A757743FFE6B44B365CE4D8353D45B92CECB7312B290768A30E697B189E2139BE281A5B78F523CA2AB0AF3EFE048CE7E5983295D3F64AE8A6EA" +
            "E9F3D52F7020F21F0567AD5510CECDE3273BDABAD7C226D4911DD21C2233F8FAF15AEFCF90B68BB5BDC0BF08971E6CE261E0C6C159ABBB58DE5FDF60797EB28A" +
            "47F1B4E60B6A7248854E9EEBE2F89453E0BBA002E85A09ABDBE3BAC67CC310DD39059630F53760828CC9134A6B1DF3FB8F2697CA911701C4322D6E3195FFD923" +
            "D1005E79DC443B1A28C5615720903D83B943BE67D2464276C06D5B7EB20F16293CA903540DDA5DDFF6B7C762CD8D06D3695C86D614F7A56675ACB1E94521700C" +
            "879F74A4224C6FBF1F56AA2EB3783350B0A392BCCF191CA763CB1E4D3E4B1B9B4FE7F0EEAD3AB55904EA40552551E57A893868527BFC27AED7BDFA07F4CC8E5F" +
            "EF359C842B15D5773449B6120A7F7188FD9D18417D93D8582CCEFE24AFDEB836C8A180A69998A82F0E816573E4C2A28AD4E111D0088B2AF2ED9A643FC16CF9EC";
        private static readonly byte[] s_bytCrypt = Enumerable.Range(0, 768).Select(i => Convert.ToByte(CRYPT.Substring(i * 2, 2), 16)).ToArray();
        private readonly MemoryStream m_objData = new MemoryStream();
        private readonly List<ulong[]> m_objBlocks = new List<ulong[]>();   // bid, ib, cb
        private readonly List<ulong[]> m_objNodes = new List<ulong[]>();    // nid, bidData, bidSub, nidParent
        private ulong m_ulNextBid = 4;
        private const long FIRST_AMAP = 0x4400;
        private const long DATA_START = FIRST_AMAP + 1024;

        internal PstBuilder(bool p_bUnicode, byte p_bCryptMethod)
        {
            m_bUnicode = p_bUnicode;
            m_bCryptMethod = p_bCryptMethod;
            m_objData.SetLength(DATA_START);
            m_objData.Position = DATA_START;
        }

        internal ushort StringType
        {
            get { return m_bUnicode ? PT_UNICODE : PT_STRING8; }
        }

        #region Values

        internal class Prop
        {
            internal ushort Id, Type;
            internal object Value;
            internal Prop(ushort p_usId, ushort p_usType, object p_objValue) { Id = p_usId; Type = p_usType; Value = p_objValue; }
        }

        internal Prop Str(ushort p_usId, string p_strValue)
        {
            return new Prop(p_usId, StringType, p_strValue);
        }

        internal static Prop Int(ushort p_usId, int p_iValue)
        {
            return new Prop(p_usId, PT_LONG, p_iValue);
        }

        internal static Prop Bin(ushort p_usId, byte[] p_bytValue)
        {
            return new Prop(p_usId, PT_BINARY, p_bytValue);
        }

        internal static Prop Time(ushort p_usId, DateTime p_dtValue)
        {
            return new Prop(p_usId, PT_SYSTIME, p_dtValue);
        }

        private byte[] encode(Prop p_objProp)
        {
            switch (p_objProp.Type)
            {
                case PT_UNICODE: return Encoding.Unicode.GetBytes((string)p_objProp.Value);
                case PT_STRING8: return Encoding.GetEncoding(1252).GetBytes((string)p_objProp.Value);
                case PT_SYSTIME: return BitConverter.GetBytes(((DateTime)p_objProp.Value).ToFileTimeUtc());
                case PT_BINARY: return (byte[])p_objProp.Value;
                case PT_BOOLEAN: return BitConverter.GetBytes((bool)p_objProp.Value ? 1 : 0);
                default: return BitConverter.GetBytes(unchecked((int)Convert.ToInt64(p_objProp.Value)));
            }
        }

        private static bool isInline(Prop p_objProp)
        {
            return p_objProp.Type == PT_LONG || p_objProp.Type == PT_BOOLEAN;
        }

        #endregion

        #region Heap on node

        /// <summary>
        /// A heap-on-node block: header, allocations (HID = index << 5) and the page map.
        /// </summary>
        private static byte[] heap(byte p_bClientSig, List<byte[]> p_objAllocations)
        {
            MemoryStream objStream = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objStream);
            objWriter.Write((ushort)0);                     // ibHnpm, set below
            objWriter.Write((byte)0xEC);
            objWriter.Write(p_bClientSig);
            objWriter.Write((uint)0x20);                    // hidUserRoot: first allocation
            objWriter.Write((uint)0);                       // rgbFillLevel
            List<ushort> objOffsets = new List<ushort>();
            foreach (byte[] bytAllocation in p_objAllocations)
            {
                objOffsets.Add((ushort)objStream.Position);
                objWriter.Write(bytAllocation);
            }
            objOffsets.Add((ushort)objStream.Position);
            if (objStream.Position % 2 != 0)
                objWriter.Write((byte)0);
            ushort usMap = (ushort)objStream.Position;
            objWriter.Write((ushort)p_objAllocations.Count);
            objWriter.Write((ushort)0);
            foreach (ushort usOffset in objOffsets)
                objWriter.Write(usOffset);
            objStream.Position = 0;
            objWriter.Write(usMap);
            return objStream.ToArray();
        }

        private const int MAX_HEAP_ITEM = 3580, MAX_BLOCK = 8176;
        private readonly List<ulong[]> m_objPendingSubnodes = new List<ulong[]>();

        /// <summary>
        /// The subnodes (nid, data, 0) that hold the values too big for the last property contexts' heaps.
        /// </summary>
        internal List<ulong[]> TakeSubnodes()
        {
            List<ulong[]> objSubnodes = new List<ulong[]>(m_objPendingSubnodes);
            m_objPendingSubnodes.Clear();
            return objSubnodes;
        }

        /// <summary>
        /// Data of any size: one block, or data blocks of 8176 bytes listed by an XBLOCK.
        /// </summary>
        internal ulong DataTree(byte[] p_bytData)
        {
            if (p_bytData.Length <= MAX_BLOCK)
                return Block(p_bytData, false);
            MemoryStream objStream = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objStream);
            int iCount = (p_bytData.Length + MAX_BLOCK - 1) / MAX_BLOCK;
            objWriter.Write((byte)0x01);
            objWriter.Write((byte)1);
            objWriter.Write((ushort)iCount);
            objWriter.Write(p_bytData.Length);
            for (int i = 0; i < iCount; i++)
                writeId(objWriter, Block(p_bytData.Skip(i * MAX_BLOCK).Take(MAX_BLOCK).ToArray(), false));
            return Block(objStream.ToArray(), true);
        }

        /// <summary>
        /// A property context: BTH header, its records (key 2, type 2, value or HNID 4) and the values.
        /// </summary>
        internal byte[] PropertyContext(IEnumerable<Prop> p_objProps)
        {
            List<Prop> objProps = p_objProps.OrderBy(p => p.Id).ToList();
            List<byte[]> objAllocations = new List<byte[]> { bthHeader(2, 6, 0x40), null };
            MemoryStream objRecords = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objRecords);
            foreach (Prop objProp in objProps)
            {
                objWriter.Write(objProp.Id);
                objWriter.Write(objProp.Type);
                if (isInline(objProp))
                {
                    objWriter.Write(encode(objProp));
                }
                else if (encode(objProp).Length > MAX_HEAP_ITEM)
                {
                    uint uiNid = (uint)(m_objPendingSubnodes.Count + 1) << 5 | 0x1F;
                    m_objPendingSubnodes.Add(new ulong[] { uiNid, DataTree(encode(objProp)), 0 });
                    objWriter.Write(uiNid);
                }
                else
                {
                    objAllocations.Add(encode(objProp));
                    objWriter.Write((uint)(objAllocations.Count << 5));
                }
            }
            objAllocations[1] = objRecords.ToArray();
            return heap(0xBC, objAllocations);
        }

        private static byte[] bthHeader(byte p_bKey, byte p_bEntry, uint p_uiRoot)
        {
            MemoryStream objStream = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objStream);
            objWriter.Write((byte)0xB5);
            objWriter.Write(p_bKey);
            objWriter.Write(p_bEntry);
            objWriter.Write((byte)0);
            objWriter.Write(p_uiRoot);
            return objStream.ToArray();
        }

        /// <summary>
        /// A table context whose columns are all 4 bytes wide (values, or HNIDs of strings and
        /// binaries); the first two are the row id and row version.
        /// </summary>
        internal byte[] TableContext(Prop[] p_objColumns, List<Dictionary<ushort, object>> p_objRows)
        {
            List<Prop> objColumns = new List<Prop> { new Prop(0x67F2, PT_LONG, null), new Prop(0x67F3, PT_LONG, null) };
            objColumns.AddRange(p_objColumns);
            int iRowSize = objColumns.Count * 4 + (objColumns.Count + 7) / 8;
            List<byte[]> objAllocations = new List<byte[]> { null, null, null, null };
            MemoryStream objMatrix = new MemoryStream();
            MemoryStream objIndex = new MemoryStream();
            BinaryWriter objMatrixWriter = new BinaryWriter(objMatrix);
            BinaryWriter objIndexWriter = new BinaryWriter(objIndex);
            for (int iRow = 0; iRow < p_objRows.Count; iRow++)
            {
                Dictionary<ushort, object> objRow = p_objRows[iRow];
                byte[] bytBitmap = new byte[(objColumns.Count + 7) / 8];
                for (int iCol = 0; iCol < objColumns.Count; iCol++)
                {
                    Prop objColumn = objColumns[iCol];
                    object objValue;
                    if (iCol == 1)
                        objValue = 0;
                    else if (!objRow.TryGetValue(objColumn.Id, out objValue))
                    {
                        objMatrixWriter.Write(0);
                        continue;
                    }
                    bytBitmap[iCol / 8] |= (byte)(0x80 >> (iCol % 8));
                    Prop objCell = new Prop(objColumn.Id, objColumn.Type, objValue);
                    if (isInline(objCell))
                        objMatrixWriter.Write(encode(objCell));
                    else
                    {
                        objAllocations.Add(encode(objCell));
                        objMatrixWriter.Write((uint)(objAllocations.Count << 5));
                    }
                }
                objMatrixWriter.Write(bytBitmap);
                objIndexWriter.Write(Convert.ToUInt32(objRow[0x67F2]));
                if (m_bUnicode)
                    objIndexWriter.Write((uint)iRow);
                else
                    objIndexWriter.Write((ushort)iRow);
            }
            MemoryStream objInfo = new MemoryStream();
            BinaryWriter objInfoWriter = new BinaryWriter(objInfo);
            objInfoWriter.Write((byte)0x7C);
            objInfoWriter.Write((byte)objColumns.Count);
            for (int i = 0; i < 3; i++)
                objInfoWriter.Write((ushort)(objColumns.Count * 4));
            objInfoWriter.Write((ushort)iRowSize);
            objInfoWriter.Write((uint)0x40);                                     // hidRowIndex
            objInfoWriter.Write((uint)(p_objRows.Count > 0 ? 0x80 : 0));         // hnidRows
            objInfoWriter.Write((uint)0);                                        // hidIndex
            for (int iCol = 0; iCol < objColumns.Count; iCol++)
            {
                objInfoWriter.Write((uint)(objColumns[iCol].Id << 16 | objColumns[iCol].Type));
                objInfoWriter.Write((ushort)(iCol * 4));
                objInfoWriter.Write((byte)4);
                objInfoWriter.Write((byte)iCol);
            }
            objAllocations[0] = objInfo.ToArray();
            objAllocations[1] = bthHeader(4, (byte)(m_bUnicode ? 4 : 2), p_objRows.Count > 0 ? 0x60u : 0u);
            objAllocations[2] = objIndex.ToArray();
            objAllocations[3] = objMatrix.ToArray();
            return heap(0x7C, objAllocations);
        }

        #endregion

        #region Blocks and nodes

        /// <summary>
        /// Writes a block (data, padding to 64 bytes, trailer) and returns its id.
        /// </summary>
        internal ulong Block(byte[] p_bytData, bool p_bInternal)
        {
            ulong ulBid = m_ulNextBid | (p_bInternal ? 2UL : 0UL);
            m_ulNextBid += 4;
            long lOffset = m_objData.Position;
            int iTrailer = m_bUnicode ? 16 : 12;
            if (!p_bInternal)
                p_bytData = encrypt(p_bytData, ulBid);
            long lSize = (p_bytData.Length + iTrailer + 63) / 64 * 64;
            byte[] bytBlock = new byte[lSize];
            Array.Copy(p_bytData, bytBlock, p_bytData.Length);
            BinaryWriter objWriter = new BinaryWriter(new MemoryStream(bytBlock));
            objWriter.BaseStream.Position = lSize - iTrailer;
            objWriter.Write((ushort)p_bytData.Length);
            objWriter.Write(signature((ulong)lOffset, ulBid));
            if (m_bUnicode)
            {
                objWriter.Write(Crc(p_bytData, 0, p_bytData.Length));
                objWriter.Write(ulBid);
            }
            else
            {
                objWriter.Write((uint)ulBid);
                objWriter.Write(Crc(p_bytData, 0, p_bytData.Length));
            }
            m_objData.Write(bytBlock, 0, bytBlock.Length);
            m_objBlocks.Add(new ulong[] { ulBid, (ulong)lOffset, (ulong)p_bytData.Length });
            return ulBid;
        }

        /// <summary>
        /// Data blocks encoded as bCryptMethod says: 1 compressible (each byte through R), 2 cyclic
        /// (keyed by the block id; the same steps decode).
        /// </summary>
        private byte[] encrypt(byte[] p_bytData, ulong p_ulBid)
        {
            byte[] bytOut = (byte[])p_bytData.Clone();
            ushort w = (ushort)((uint)p_ulBid ^ ((uint)p_ulBid >> 16));
            for (int i = 0; i < bytOut.Length && m_bCryptMethod != 0; i++)
            {
                byte b = bytOut[i];
                if (m_bCryptMethod == 1)
                {
                    bytOut[i] = s_bytCrypt[b];
                    continue;
                }
                b = s_bytCrypt[(byte)(b + w)];
                b = s_bytCrypt[256 + (byte)(b + (w >> 8))];
                b = (byte)(s_bytCrypt[512 + (byte)(b - (w >> 8))] - w);
                bytOut[i] = b;
                w++;
            }
            return bytOut;
        }

        /// <summary>
        /// A subnode leaf block (SLBLOCK) of (nid, data block, subnode block) entries.
        /// </summary>
        internal ulong SubnodeBlock(List<ulong[]> p_objEntries)
        {
            MemoryStream objStream = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objStream);
            objWriter.Write((byte)0x02);
            objWriter.Write((byte)0);
            objWriter.Write((ushort)p_objEntries.Count);
            if (m_bUnicode)
                objWriter.Write((uint)0);
            foreach (ulong[] ulEntry in p_objEntries.OrderBy(e => e[0]))
            {
                foreach (ulong ulValue in ulEntry)
                {
                    if (m_bUnicode)
                        objWriter.Write(ulValue);
                    else
                        objWriter.Write((uint)ulValue);
                }
            }
            return Block(objStream.ToArray(), true);
        }

        internal void Node(uint p_uiNid, ulong p_ulBidData, ulong p_ulBidSub, uint p_uiParent)
        {
            m_objNodes.Add(new ulong[] { p_uiNid, p_ulBidData, p_ulBidSub, p_uiParent });
        }

        private static ushort signature(ulong p_ulOffset, ulong p_ulBid)
        {
            p_ulOffset ^= p_ulBid;
            return (ushort)((ushort)(p_ulOffset >> 16) ^ (ushort)p_ulOffset);
        }

        /// <summary>
        /// CRC-32 (reflected 0xEDB88320) starting at 0 without a final inversion, as the format uses.
        /// </summary>
        internal static uint Crc(byte[] p_bytData, int p_iOffset, int p_iLength)
        {
            uint uiCrc = 0;
            for (int i = p_iOffset; i < p_iOffset + p_iLength; i++)
            {
                uiCrc ^= p_bytData[i];
                for (int k = 0; k < 8; k++)
                    uiCrc = (uiCrc & 1) != 0 ? (uiCrc >> 1) ^ 0xEDB88320 : uiCrc >> 1;
            }
            return uiCrc;
        }

        #endregion

        #region Pages and header

        private ulong m_ulNextPage = 1;

        /// <summary>
        /// Writes B-tree pages bottom up (leaf pages, then one intermediate level where needed) and
        /// returns the root page (bid, ib).
        /// </summary>
        private ulong[] tree(byte p_bType, List<ulong[]> p_objEntries, int p_iLeafSize)
        {
            int iArea = m_bUnicode ? 488 : 496;
            int iPerLeaf = iArea / p_iLeafSize;
            List<ulong[]> objLevel = new List<ulong[]>();   // key, bid, ib
            for (int i = 0; i < p_objEntries.Count; i += iPerLeaf)
            {
                List<ulong[]> objChunk = p_objEntries.Skip(i).Take(iPerLeaf).ToList();
                ulong[] ulPage = page(p_bType, 0, p_iLeafSize, objChunk, (w, e) => writeLeaf(w, p_bType, e));
                objLevel.Add(new ulong[] { objChunk[0][0], ulPage[0], ulPage[1] });
            }
            int iLevel = 1;
            while (objLevel.Count > 1)
            {
                int iEntry = m_bUnicode ? 24 : 12;
                List<ulong[]> objUpper = new List<ulong[]>();
                for (int i = 0; i < objLevel.Count; i += iArea / iEntry)
                {
                    List<ulong[]> objChunk = objLevel.Skip(i).Take(iArea / iEntry).ToList();
                    ulong[] ulPage = page(p_bType, iLevel, iEntry, objChunk, (w, e) => { foreach (ulong u in e) writeId(w, u); });
                    objUpper.Add(new ulong[] { objChunk[0][0], ulPage[0], ulPage[1] });
                }
                objLevel = objUpper;
                iLevel++;
            }
            return new ulong[] { objLevel[0][1], objLevel[0][2] };
        }

        private void writeId(BinaryWriter p_objWriter, ulong p_ulValue)
        {
            if (m_bUnicode)
                p_objWriter.Write(p_ulValue);
            else
                p_objWriter.Write((uint)p_ulValue);
        }

        private void writeLeaf(BinaryWriter p_objWriter, byte p_bType, ulong[] p_ulEntry)
        {
            if (p_bType == 0x81)
            {
                writeId(p_objWriter, p_ulEntry[0]);
                writeId(p_objWriter, p_ulEntry[1]);
                writeId(p_objWriter, p_ulEntry[2]);
                p_objWriter.Write((uint)p_ulEntry[3]);
                if (m_bUnicode)
                    p_objWriter.Write((uint)0);
            }
            else
            {
                writeId(p_objWriter, p_ulEntry[0]);
                writeId(p_objWriter, p_ulEntry[1]);
                p_objWriter.Write((ushort)p_ulEntry[2]);
                p_objWriter.Write((ushort)2);
                if (m_bUnicode)
                    p_objWriter.Write((uint)0);
            }
        }

        private ulong[] page(byte p_bType, int p_iLevel, int p_iEntrySize, List<ulong[]> p_objEntries, Action<BinaryWriter, ulong[]> p_objWrite)
        {
            if (m_objData.Position % 512 != 0)
                m_objData.SetLength(m_objData.Position = (m_objData.Position + 511) / 512 * 512);
            long lOffset = m_objData.Position;
            ulong ulBid = m_ulNextPage++;
            byte[] bytPage = new byte[512];
            BinaryWriter objWriter = new BinaryWriter(new MemoryStream(bytPage));
            foreach (ulong[] ulEntry in p_objEntries)
                p_objWrite(objWriter, ulEntry);
            int iArea = m_bUnicode ? 488 : 496;
            objWriter.BaseStream.Position = iArea;
            objWriter.Write((byte)p_objEntries.Count);
            objWriter.Write((byte)(iArea / p_iEntrySize));
            objWriter.Write((byte)p_iEntrySize);
            objWriter.Write((byte)p_iLevel);
            trailer(objWriter, bytPage, p_bType, signature((ulong)lOffset, ulBid), ulBid);
            m_objData.Write(bytPage, 0, 512);
            return new ulong[] { ulBid, (ulong)lOffset };
        }

        private void trailer(BinaryWriter p_objWriter, byte[] p_bytPage, byte p_bType, ushort p_usSig, ulong p_ulBid)
        {
            p_objWriter.BaseStream.Position = m_bUnicode ? 496 : 500;
            p_objWriter.Write(p_bType);
            p_objWriter.Write(p_bType);
            p_objWriter.Write(p_usSig);
            uint uiCrc = Crc(p_bytPage, 0, m_bUnicode ? 496 : 500);
            if (m_bUnicode)
            {
                p_objWriter.Write(uiCrc);
                p_objWriter.Write(p_ulBid);
            }
            else
            {
                p_objWriter.Write((uint)p_ulBid);
                p_objWriter.Write(uiCrc);
            }
        }

        /// <summary>
        /// Writes the B-trees, the AMap page and the header; returns the whole file.
        /// </summary>
        internal byte[] ToArray()
        {
            ulong[] ulNbt = tree(0x81, m_objNodes.OrderBy(n => n[0]).ToList(), m_bUnicode ? 32 : 16);
            ulong[] ulBbt = tree(0x80, m_objBlocks.OrderBy(b => b[0]).ToList(), m_bUnicode ? 24 : 12);
            long lEof = m_objData.Length;
            byte[] bytFile = m_objData.ToArray();

            byte[] bytAMap = new byte[512];
            for (int i = 0; i < 496; i++)
                bytAMap[i] = 0xFF;
            trailer(new BinaryWriter(new MemoryStream(bytAMap)), bytAMap, 0x84, 0, FIRST_AMAP);
            Array.Copy(bytAMap, 0, bytFile, FIRST_AMAP, 512);
            trailer(new BinaryWriter(new MemoryStream(bytAMap)), bytAMap, 0x83, 0, FIRST_AMAP + 512);
            Array.Copy(bytAMap, 0, bytFile, FIRST_AMAP + 512, 512);

            BinaryWriter objWriter = new BinaryWriter(new MemoryStream(bytFile));
            objWriter.Write(0x4E444221);
            objWriter.Write(0);
            objWriter.Write((ushort)0x4D53);
            objWriter.Write((ushort)(m_bUnicode ? 23 : 14));
            objWriter.Write((ushort)19);
            objWriter.Write((byte)1);
            objWriter.Write((byte)1);
            objWriter.Write(0);
            objWriter.Write(0);
            if (m_bUnicode)
            {
                objWriter.Write((ulong)0);                  // bidUnused
                objWriter.Write(m_ulNextPage);              // bidNextP
                objWriter.Write(1);                         // dwUnique
                objWriter.BaseStream.Position = 180;
            }
            else
            {
                objWriter.Write((uint)m_ulNextBid);         // bidNextB
                objWriter.Write((uint)m_ulNextPage);        // bidNextP
                objWriter.Write(1);
                objWriter.BaseStream.Position = 164;
            }
            objWriter.Write(0);                             // dwReserved
            writeId(objWriter, (ulong)lEof);                // ibFileEof
            writeId(objWriter, (ulong)FIRST_AMAP);          // ibAMapLast
            writeId(objWriter, 0);                          // cbAMapFree
            writeId(objWriter, 0);                          // cbPMapFree
            writeId(objWriter, ulNbt[0]);
            writeId(objWriter, ulNbt[1]);
            writeId(objWriter, ulBbt[0]);
            writeId(objWriter, ulBbt[1]);
            objWriter.Write((byte)2);                       // fAMapValid
            objWriter.Write((byte)0);
            objWriter.Write((ushort)0);
            int iSentinel = m_bUnicode ? 512 : 460;
            objWriter.BaseStream.Position = iSentinel;
            objWriter.Write((byte)0x80);
            objWriter.Write(m_bCryptMethod);
            if (m_bUnicode)
            {
                objWriter.BaseStream.Position = 516;
                objWriter.Write(m_ulNextBid);               // bidNextB
                objWriter.BaseStream.Position = 4;
                objWriter.Write(Crc(bytFile, 8, 471));
                objWriter.BaseStream.Position = 524;
                objWriter.Write(Crc(bytFile, 8, 516));
            }
            else
            {
                objWriter.BaseStream.Position = 4;
                objWriter.Write(Crc(bytFile, 8, 471));
            }
            return bytFile;
        }

        #endregion

        #region Sample store

        internal const string Attachment = "note.txt";
        /// <summary>
        /// A body too big for a heap: kept in a subnode over several data blocks.
        /// </summary>
        internal static readonly string LongBody = "Second body " + new string('x', 20000);
        internal static readonly DateTime JournalStart = new DateTime(2024, 1, 3, 9, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A store with folders Inbox (two mails, the first with a recipient and an attachment, the
        /// second with a long body) and Contacts (one contact), under the root folder; with p_bJournal
        /// also Journal (two entries, "Call" and "Visit", of one and two hours from JournalStart); with p_bNested
        /// also a mail "Third" in Inbox with the attached message "Outer", which itself has the two attached messages
        /// "Inner one" and "Inner two".
        /// </summary>
        internal static byte[] Sample(bool p_bUnicode, byte p_bCryptMethod, bool p_bJournal = false, bool p_bNested = false)
        {
            PstBuilder objPst = new PstBuilder(p_bUnicode, p_bCryptMethod);
            const uint ROOT = 0x122, INBOX = 0x8022, CONTACTS = 0x8042, MAIL1 = 0x200024, MAIL2 = 0x200044, CONTACT = 0x200064;
            const uint JOURNAL = 0x8062, ENTRY1 = 0x200084, ENTRY2 = 0x2000A4;
            DateTime dtSent = new DateTime(2024, 1, 2, 10, 0, 0, DateTimeKind.Utc);

            objPst.Node(0x21, objPst.Block(objPst.PropertyContext(new[] { objPst.Str(0x3001, "Personal Folders"), Bin(0x0FF9, new byte[16]) }), false), 0, 0);
            byte[] bytGuid = new Guid("00062004-0000-0000-C000-000000000046").ToByteArray();
            byte[] bytEntry = new byte[8];
            BitConverter.GetBytes(0x8083).CopyTo(bytEntry, 0);
            BitConverter.GetBytes((ushort)(3 << 1)).CopyTo(bytEntry, 4);
            objPst.Node(0x61, objPst.Block(objPst.PropertyContext(new[] { Int(0x0001, 251), Bin(0x0002, bytGuid), Bin(0x0003, bytEntry), Bin(0x0004, new byte[4]) }), false), 0, 0);

            List<object[]> objChildren = new List<object[]> { new object[] { INBOX, "Inbox", 2, "IPF.Note" }, new object[] { CONTACTS, "Contacts", 1, "IPF.Contact" } };
            if (p_bJournal)
                objChildren.Add(new object[] { JOURNAL, "Journal", 2, "IPF.Journal" });
            objPst.folder(ROOT, ROOT, "", "IPF.Note", objChildren.ToArray(), new object[0][]);
            List<object[]> objInbox = new List<object[]> { new object[] { MAIL1, "First" }, new object[] { MAIL2, "Second" } };
            if (p_bNested)
            {
                const uint MAIL3 = 0x2000C4;
                objInbox.Add(new object[] { MAIL3, "Third" });
                ulong ulOuter = objPst.Block(objPst.PropertyContext(objPst.mail("IPM.Note", "Outer", "Eve", "eve@example.com", "Outer body", dtSent)), false);
                ulong ulOuterSub = objPst.attachedMessages(new[] { objPst.Block(objPst.PropertyContext(objPst.mail("IPM.Note", "Inner one", "Eve", "eve@example.com", "One", dtSent)), false),
                    objPst.Block(objPst.PropertyContext(objPst.mail("IPM.Note", "Inner two", "Eve", "eve@example.com", "Two", dtSent)), false) }, new ulong[] { 0, 0 });
                objPst.Node(MAIL3, objPst.Block(objPst.PropertyContext(objPst.mail("IPM.Note", "Third", "Eve", "eve@example.com", "Third body", dtSent)), false),
                    objPst.attachedMessages(new[] { ulOuter }, new[] { ulOuterSub }), INBOX);
            }
            objPst.folder(INBOX, ROOT, "Inbox", "IPF.Note", new object[0][], objInbox.ToArray());
            objPst.folder(CONTACTS, ROOT, "Contacts", "IPF.Contact", new object[0][], new[] { new object[] { CONTACT, "Dan Brown" } });

            List<Prop> objMail = objPst.mail("IPM.Note", "First", "Alice", "alice@example.com", "Hello Bob", dtSent);
            objMail.Add(new Prop(0x0E1B, PT_BOOLEAN, true));
            byte[] bytAttachment = Encoding.ASCII.GetBytes("note text");
            ulong ulAttach = objPst.Block(objPst.PropertyContext(new[] { Int(0x0E20, bytAttachment.Length), Int(0x3705, 1), Bin(0x3701, bytAttachment),
                objPst.Str(0x3704, Attachment), objPst.Str(0x3707, Attachment), objPst.Str(0x3001, Attachment) }), false);
            ulong ulAttachTable = objPst.Block(objPst.TableContext(new[] { Int(0x0E20, 0), objPst.Str(0x3704, null), Int(0x3705, 0) },
                new List<Dictionary<ushort, object>> { new Dictionary<ushort, object> { { 0x67F2, 0x8025 }, { 0x0E20, bytAttachment.Length }, { 0x3704, Attachment }, { 0x3705, 1 } } }), false);
            ulong ulRecipients = objPst.Block(objPst.TableContext(new[] { Int(0x0C15, 0), objPst.Str(0x3001, null), objPst.Str(0x3002, null), objPst.Str(0x3003, null), Int(0x5FFD, 0) },
                new List<Dictionary<ushort, object>> { new Dictionary<ushort, object> { { 0x67F2, 0 }, { 0x0C15, 1 }, { 0x3001, "Bob" }, { 0x3002, "SMTP" }, { 0x3003, "bob@example.com" }, { 0x5FFD, 1 } } }), false);
            ulong ulSub = objPst.SubnodeBlock(new List<ulong[]> { new ulong[] { 0x692, ulRecipients, 0 }, new ulong[] { 0x671, ulAttachTable, 0 }, new ulong[] { 0x8025, ulAttach, 0 } });
            objPst.Node(MAIL1, objPst.Block(objPst.PropertyContext(objMail), false), ulSub, INBOX);
            ulong ulMail2 = objPst.Block(objPst.PropertyContext(objPst.mail("IPM.Note", "Second", "Carol", "carol@example.com", LongBody, dtSent.AddHours(1))), false);
            objPst.Node(MAIL2, ulMail2, objPst.SubnodeBlock(objPst.TakeSubnodes()), INBOX);

            List<Prop> objContact = objPst.mail("IPM.Contact", "Dan Brown", null, null, null, dtSent);
            objContact.AddRange(new[] { objPst.Str(0x3001, "Dan Brown"), objPst.Str(0x3A06, "Dan"), objPst.Str(0x3A11, "Brown"), new Prop(0x8000, objPst.StringType, "dan@example.com") });
            objPst.Node(CONTACT, objPst.Block(objPst.PropertyContext(objContact), false), 0, CONTACTS);
            if (p_bJournal)
            {
                objPst.folder(JOURNAL, ROOT, "Journal", "IPF.Journal", new object[0][], new[] { new object[] { ENTRY1, "Call" }, new object[] { ENTRY2, "Visit" } });
                for (int i = 1; i <= 2; i++)
                {
                    List<Prop> objEntry = objPst.mail("IPM.Activity", i == 1 ? "Call" : "Visit", null, null, null, JournalStart);
                    objEntry.AddRange(new[] { Time(0x8706, JournalStart), Time(0x8708, JournalStart.AddHours(i)) });
                    objPst.Node(i == 1 ? ENTRY1 : ENTRY2, objPst.Block(objPst.PropertyContext(objEntry), false), 0, JOURNAL);
                }
            }
            return objPst.ToArray();
        }

        /// <summary>
        /// The subnode block of a message whose attachments (0x8025, 0x8045, ...) each hold one attached message (data and
        /// subnode block given), listed in its attachment table.
        /// </summary>
        private ulong attachedMessages(ulong[] p_ulMessages, ulong[] p_ulMessageSubs)
        {
            List<ulong[]> objEntries = new List<ulong[]>();
            List<Dictionary<ushort, object>> objRows = new List<Dictionary<ushort, object>>();
            for (int i = 0; i < p_ulMessages.Length; i++)
            {
                uint uiAttach = (uint)(0x8025 + 0x20 * i);
                ulong ulAttach = Block(PropertyContext(new[] { Int(0x3705, 5), Str(0x3001, "Message " + i) }), false);
                objEntries.Add(new ulong[] { uiAttach, ulAttach, SubnodeBlock(new List<ulong[]> { new ulong[] { (ulong)(0x2004 + 0x20 * i), p_ulMessages[i], p_ulMessageSubs[i] } }) });
                objRows.Add(new Dictionary<ushort, object> { { 0x67F2, (int)uiAttach }, { 0x3705, 5 } });
            }
            objEntries.Add(new ulong[] { 0x671, Block(TableContext(new[] { Int(0x3705, 0) }, objRows), false), 0 });
            return SubnodeBlock(objEntries);
        }

        private List<Prop> mail(string p_strClass, string p_strSubject, string p_strSender, string p_strAddress, string p_strBody, DateTime p_dtSent)
        {
            List<Prop> objProps = new List<Prop> { Str(0x001A, p_strClass), Str(0x0037, p_strSubject), Time(0x0039, p_dtSent), Time(0x0E06, p_dtSent),
                Int(0x0E07, 1), Int(0x0E08, 100) };
            if (p_strSender != null)
                objProps.AddRange(new[] { Str(0x0042, p_strSender), Str(0x0065, p_strAddress), Str(0x0C1A, p_strSender), Str(0x0C1F, p_strAddress),
                    Str(0x0E04, "Bob"), Str(0x1000, p_strBody) });
            return objProps;
        }

        /// <summary>
        /// A folder node with its property context, hierarchy table (child folders) and contents table (messages).
        /// </summary>
        private void folder(uint p_uiNid, uint p_uiParent, string p_strName, string p_strClass, object[][] p_objChildren, object[][] p_objMessages)
        {
            Node(p_uiNid, Block(PropertyContext(new[] { Str(0x3001, p_strName), Int(0x3602, p_objMessages.Length), Int(0x3603, 0),
                new Prop(0x360A, PT_BOOLEAN, p_objChildren.Length > 0), Str(0x3613, p_strClass) }), false), 0, p_uiParent);
            List<Dictionary<ushort, object>> objRows = p_objChildren.Select(c => new Dictionary<ushort, object> {
                { 0x67F2, c[0] }, { 0x3001, c[1] }, { 0x3602, c[2] }, { 0x3613, c[3] } }).ToList();
            Node(p_uiNid + 0xB, Block(TableContext(new[] { Str(0x3001, null), Int(0x3602, 0), Str(0x3613, null) }, objRows), false), 0, 0);
            objRows = p_objMessages.Select(m => new Dictionary<ushort, object> { { 0x67F2, m[0] }, { 0x0037, m[1] } }).ToList();
            Node(p_uiNid + 0xC, Block(TableContext(new[] { Str(0x0037, null) }, objRows), false), 0, 0);
        }

        #endregion
    }
}
