/*
 * Parses leaf pages of two on-disk B-tree indexes into in-memory dictionaries, tolerating damaged
 * or repeated entries. Candidate page positions in m_arrDescMarkLst are checked against fixed
 * header bytes by one of three validators: two run on a worker thread with a caller-supplied
 * stream and signal tp.doneEvent, and one opens its own stream. Pages that pass are parsed into
 * m_uniqueDescDictList, whose keys are then split into m_allFolderList and m_allMessageList by
 * their low five bits. Index leaf entries go into a caller-supplied dictionary keyed by Id, with
 * conflicting repeats kept as ChildNodes of the stored entry. getCorrectOffset32Bit stores a
 * position shift in m_lngOffsetDiff, which readIndexLeafNode32Bit adds to every offset it reads,
 * so it must run first.
 */
#region Imports

using log4net;
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using TORTEZA.SysReader2Helper;

#endregion

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// To handle Outlook 32 bit files
    /// </summary>
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Desc
        /// <summary>
        /// Read the Desc node - leaf node
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readDescLeafNode32bit(BtreeDescNode p_DNode, BinaryReader p_binReader)
        {
            // lnode is a scratch holder for incoming values that may replace the stored head
            // entry; it is reassigned on each swap.
            BTreeDescLeafNode lnode = new BTreeDescLeafNode();

            // ItemCount comes from the page header byte and must lie in 0..31; anything else, or a
            // null reader, logs and returns false without reading anything.
            if (p_binReader == null || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 31)
            {
                m_objLogFile.Fatal("readDescLeafNode32bit : Some objects are uninitialized");
                return false;
            }
            try
            {
                // The reader must already sit at the first entry. Each pass consumes 16 bytes
                // (four Int32 values), so with ItemCount 5 the reader ends 80 bytes further on.
                for (int iMsg = 0; iMsg < 31 && iMsg < p_DNode.ItemCount; iMsg++)
                {
                    BTreeDescLeafNode newnode = new BTreeDescLeafNode();
                    newnode.Id = p_binReader.ReadInt32();
                    newnode.DescID = p_binReader.ReadInt32();
                    newnode.ListID = p_binReader.ReadInt32();
                    newnode.ParentID = p_binReader.ReadInt32();
                    newnode.Unknown2 = 0;
                    newnode.ChildNodes = null;
                    // Bit 0 of DescID and ListID is cleared before comparison and storage, so for
                    // example 0x25 and 0x24 are treated as the same value.
                    newnode.DescID = newnode.DescID & 0xFFFFFFFE;
                    newnode.ListID = newnode.ListID & 0xFFFFFFFE;
                    // Entries below these limits are skipped silently; they are neither stored nor
                    // counted as errors.
                    if (newnode.Id >= 33 && newnode.DescID >= 4 && newnode.ListID >= 0 && newnode.ParentID >= 0)
                    {
                        // An Id seen before, for example on another page, is not overwritten: the
                        // new entry is either recognised as a copy or attached as a child of the
                        // stored one.
                        if (m_uniqueDescDictList.TryGetValue(newnode.Id, out BTreeDescLeafNode node))
                        {
                            bool bfound = false;
                            bool bswapped = false;
                            // A copy is an entry whose DescID, ListID and ParentID all match the
                            // stored head.
                            if (node.DescID == newnode.DescID && node.ListID == newnode.ListID && node.ParentID == newnode.ParentID)
                                bfound = true;

                            // A larger incoming DescID is staged in lnode so the head can later
                            // hold the larger value. Staging can happen even when a matching child
                            // is found below, but the swap runs only when no match exists.
                            if (node.DescID < newnode.DescID)
                            {
                                lnode = new BTreeDescLeafNode();
                                lnode.DescID = newnode.DescID;
                                lnode.ListID = newnode.ListID;
                                lnode.ParentID = newnode.ParentID;
                                lnode.FileOffset = newnode.FileOffset;
                                lnode.Unknown2 = newnode.Unknown2;
                                bswapped = true;
                            }

                            // Children are searched only if the head did not match, using the same
                            // three-field comparison.
                            if (!bfound && node.ChildNodes != null)
                            {
                                foreach (BTreeDescLeafNode nd in node.ChildNodes)
                                {
                                    if (nd.DescID == newnode.DescID && nd.ListID == newnode.ListID && nd.ParentID == newnode.ParentID)
                                    {
                                        bfound = true;
                                        break;
                                    }
                                }
                            }
                            if (!bfound)
                            {
                                // Swap: the head takes the incoming values and newnode takes the
                                // old head values before being stored as a child. Example: head
                                // DescID 0x100, incoming 0x200 with no match; afterwards the head
                                // holds 0x200 and the new child holds 0x100. Id is not copied
                                // because both share the same key.
                                if (bswapped && lnode != null)
                                {
                                    newnode.DescID = node.DescID;
                                    newnode.ListID = node.ListID;
                                    newnode.ParentID = node.ParentID;
                                    newnode.FileOffset = node.FileOffset;
                                    newnode.Unknown2 = node.Unknown2;

                                    node.DescID = lnode.DescID;
                                    node.ListID = lnode.ListID;
                                    node.ParentID = lnode.ParentID;
                                    node.FileOffset = lnode.FileOffset;
                                    node.Unknown2 = lnode.Unknown2;
                                }
                                // ChildNodes is created lazily, so it stays null for an Id seen
                                // only once.
                                if (node.ChildNodes == null)
                                {
                                    node.ChildNodes = new ArrayList();
                                }
                                node.ChildNodes.Add(newnode);
                            }
                        }
                        else
                            m_uniqueDescDictList.Add(newnode.Id, newnode);
                    }
                }

                // True means the loop finished, not that any entry was accepted.
                return true;
            }
            catch (Exception ex)
            {
                // A read past the end of the stream or any other exception stops parsing mid-page;
                // entries already added to m_uniqueDescDictList stay there.
                m_objLogFile.Fatal("readDescLeafNode32bit : Exception reading desc leaf nodes childs; Exception : " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Validate all Desc leaf nodes from the desc leaf node marker list
        /// </summary>        
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateDescNodeThread32Bit(object param)
        {
            int iTemp = 0;
            int iItemCount = 0;
            int iUnknown = 0;
            int iLevel = 0;
            int iCRC = 0;
            int lngpos = 0;
            int lngpos1 = 0;
            int p = 0;

            // param must be a threadParam. Its stream is read through the reader built here, and
            // its doneEvent is set on every exit path so a waiting caller can continue.
            threadParam tp = (threadParam)param;
            FileStream fStrm = tp.fstream;
            // This reader is never closed here; closing a BinaryReader also closes the stream it
            // wraps, which is tp.fstream.
            BinaryReader binReader = new BinaryReader(fStrm);
            try
            {
                // p keeps the starting count for the rejected-node figure in the final log line.
                p = m_arrDescMarkLst.Count;
                // Walks the marker list from the end so RemoveAt(i) only shifts entries that were
                // already visited.
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    // On stop, the done event is set and the folder and message lists are not
                    // rebuilt.
                    if (m_StopFlag)
                    {
                        tp.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The page starts 500 bytes before the marker and the read CRC ends 12
                        // bytes after it; markers whose page would fall outside the file are
                        // dropped. Example: a marker at 300 gives 300 - 500 < 0 and is removed.
                        if ((long)m_arrDescMarkLst[i] - 500 < 0 || (long)m_arrDescMarkLst[i] + 12 > fStrm.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iTemp = 0;
                        iItemCount = 0;
                        iUnknown = 0;
                        iLevel = -1;
                        iCRC = 0;
                        // Four header bytes sit at marker-4: entry count, maximum entries, a byte
                        // that must be 16, and level. Each failed check removes the marker and
                        // moves on.
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 4;
                        iTemp = binReader.ReadByte();
                        // The entry count must be 0..31, the same limit readDescLeafNode32bit
                        // enforces; ReadByte returns a byte, so only the upper bound can fail.
                        if (iTemp < 0 || iTemp > 31)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iItemCount = binReader.ReadByte();
                        // The maximum-entries byte must be exactly 31.
                        if (iItemCount != 31)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iUnknown = binReader.ReadByte();
                        if (iUnknown != 16)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        // The level byte must be 0; pages with any other level are dropped.
                        iLevel = binReader.ReadByte();
                        if (iLevel != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        fStrm.Position = (long)m_arrDescMarkLst[i] + 8;
                        // The Int32 at marker+8 is stored as NodeCRC; it is not compared with the
                        // page contents here.
                        iCRC = binReader.ReadInt32();
                        BtreeDescNode bIndexNode = new BtreeDescNode();
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 500;
                        bIndexNode.FileOffset = fStrm.Position;
                        bIndexNode.Level = iLevel;
                        bIndexNode.ItemCount = iTemp;
                        bIndexNode.NodeCRC = iCRC;
                        bIndexNode.Childs = new ArrayList();
                        // The page is buffered, then the reader is returned to the page start so
                        // that readDescLeafNode32bit parses its entries into m_uniqueDescDictList.
                        bIndexNode.Data = binReader.ReadBytes(NODE_PAGE_SIZE);
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 500;
                        // The boolean result is not used, so a marker whose entries fail to parse
                        // still stays in m_arrDescMarkLst and counts toward the final count.
                        readDescLeafNode32bit(bIndexNode, binReader);
                    }
                    catch (Exception)
                    {
                        // Any read error on this marker drops it and continues with the next.
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }
                    // Progress for this phase is scaled to 8 steps. Example: with 100 markers and
                    // i = 49, (51 * 8) / 100 = 4. The divisor is never 0 because entry i is still
                    // in the list.
                    int perc = ((int)(m_arrDescMarkLst.Count - i) * 8) / m_arrDescMarkLst.Count;
                    // Only the increase since the last reported step is added to the shared
                    // m_iThreadProgressBar, so this loop adds at most 8 in total.
                    if (perc > lngpos1)
                    {
                        // The lock serialises updates to the shared progress counter and the
                        // ItemFound callback across threads.
                        lock (this)
                        {
                            m_iThreadProgressBar += (perc - lngpos1);
                            if (ItemFound != null)
                            {
                                ItemFound(m_iThreadProgressBar, 0);
                            }
                        }
                        lngpos1 = perc;
                    }
                }


                lngpos = m_arrDescMarkLst.Count;

                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + p.ToString() + " Final Count = " + lngpos.ToString() + " Rejected Node = " + (p - lngpos).ToString());
                // The lists are replaced, not appended to, so each run rebuilds them from
                // everything currently in m_uniqueDescDictList.
                m_allFolderList = new ArrayList();
                m_allMessageList = new ArrayList();
                iUnknown = 0;
                // These dictionaries serve only as sets for de-duplicating keys; key and value are
                // always the same.
                LeafNodeDictionary<long, long> ldFolder = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldMsg = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldFolderIDs = new LeafNodeDictionary<long, long>();
                foreach (KeyValuePair<long, BTreeDescLeafNode> kvp in m_uniqueDescDictList)
                {
                    // The low five bits of the key select the kind: 2 goes to the folder list, 4
                    // to the message list, all others are ignored. Example: key 0x122 gives 2
                    // (folder), key 0x124 gives 4 (message).
                    iUnknown = (int)(kvp.Key & 0x1F);
                    switch (iUnknown)
                    {
                        case 2:
                            if (!ldFolder.ContainsKey(kvp.Key))
                            {
                                m_allFolderList.Add(kvp.Key);
                                ldFolder.Add(kvp.Key, kvp.Key);
                                // A folder's parent is remembered only if it lies in [IPM_ROOT_ID,
                                // MAX_FOLDER_ID) and is not already known, so it can be listed as
                                // a folder later.
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID) && !ldFolder.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        case 4:
                            if (!ldMsg.ContainsKey(kvp.Key))
                            {
                                m_allMessageList.Add(kvp.Key);
                                ldMsg.Add(kvp.Key, kvp.Key);
                                // A message's parent in the same range is remembered too, so
                                // folders that appear only as parents of messages are still
                                // listed.
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Runs after all keys are classified, so a parent ID that also exists as a folder
                // key is not listed twice.
                foreach (KeyValuePair<long, long> kvp in ldFolderIDs)
                {
                    if (!ldFolder.ContainsKey(kvp.Key))
                    {
                        ldFolder.Add(kvp.Key, kvp.Key);
                        m_allFolderList.Add(kvp.Key);
                    }
                }
                lock (this)
                {
                    // Classification adds a fixed 2 to the progress counter, bringing this
                    // method's total to at most 10.
                    m_iThreadProgressBar += 2;
                    if (ItemFound != null)
                    {
                        ItemFound(m_iThreadProgressBar, 0);
                    }
                }
                ldFolder.Clear();
                ldMsg.Clear();
                ldFolderIDs.Clear();
            }
            catch (Exception ex)
            {
                // On an error outside the per-marker loop the lists may be only partly rebuilt;
                // the done event is still set.
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + ex.Message);
                tp.doneEvent.Set();
                return;
            }
            tp.doneEvent.Set();
        }

        /// <summary>
        /// Validate all Desc leaf nodes from the desc leaf node marker list through threads
        /// </summary>        
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateDescNodeThread(ref object param)
        {
            int iTemp = 0;
            int iItemCount = 0;
            int iUnknown = 0;
            int iLevel = 0;
            int iCRC = 0;            
            int lngpos = 0;
            int lngpos1 = 0;
            int p = 0;

            // Same flow as validateDescNodeThread32Bit, but for a layout with different header
            // offsets and entries parsed by readDescLeafNode; param is passed by ref but never
            // reassigned.
            threadParam tp = (threadParam)param;
            FileStream fStrm = tp.fstream;
            BinaryReader binReader = new BinaryReader(fStrm);
            try
            {
                p = m_arrDescMarkLst.Count;
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    if (m_StopFlag)
                    {
                        tp.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // Here the page starts 496 bytes before the marker, and the bound requires
                        // 16 bytes after it to be inside the file.
                        if ((long)m_arrDescMarkLst[i] - 496 < 0 || (long)m_arrDescMarkLst[i] + 16 > fStrm.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iTemp = 0;
                        iItemCount = 0;
                        iUnknown = 0;
                        iLevel = -1;
                        iCRC = 0;
                        // Header bytes sit at marker-8: entry count 0..15, maximum entries exactly
                        // 15, a byte that must be 32 and level 0, followed by an Int32 at
                        // marker-4.
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 8;
                        iTemp = binReader.ReadByte();
                        if (iTemp < 0 || iTemp > 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iItemCount = binReader.ReadByte();
                        if (iItemCount != 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iUnknown = binReader.ReadByte();
                        if (iUnknown != 32)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iLevel = binReader.ReadByte();
                        if (iLevel != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iCRC = binReader.ReadInt32();
                        // Unlike the 32-bit variant, that Int32 must be zero; the value stored as
                        // NodeCRC is read from marker+4 instead.
                        if (iCRC != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        fStrm.Position = (long)m_arrDescMarkLst[i] + 4;
                        iUnknown = binReader.ReadInt32();
                        BtreeDescNode bIndexNode = new BtreeDescNode();
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 496;
                        bIndexNode.FileOffset = fStrm.Position;
                        bIndexNode.Level = iLevel;
                        bIndexNode.ItemCount = iTemp;
                        bIndexNode.NodeCRC = iUnknown;
                        bIndexNode.Childs = new ArrayList();
                        bIndexNode.Data = binReader.ReadBytes(NODE_PAGE_SIZE);
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 496;
                        // readDescLeafNode receives the dictionary and stream explicitly; its
                        // result is not checked, so a failed parse keeps the marker.
                        readDescLeafNode(m_uniqueDescDictList, bIndexNode, binReader, fStrm);
                    }
                    catch (Exception)
                    {
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }
                    // Same 8-step progress scaling as the 32-bit variant, with the same guarantee
                    // that Count is at least 1.
                    int perc = ((int)(m_arrDescMarkLst.Count - i) * 8) / m_arrDescMarkLst.Count;
                    if (perc > lngpos1)
                    {
                        lock (this)
                        {
                            m_iThreadProgressBar += (perc - lngpos1);
                            if (ItemFound != null)
                            {
                                ItemFound(m_iThreadProgressBar, 0);
                            }
                            // Besides ItemFound, the counter is passed to updateReaderPercentage
                            // while the lock is still held.
                            updateReaderPercentage(m_iThreadProgressBar);
                        }
                        lngpos1 = perc;
                    }
                }


                lngpos = m_arrDescMarkLst.Count;

                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + p.ToString() + " Final Count = " + lngpos.ToString() + " Rejected Node = " + (p - lngpos).ToString());
                m_allFolderList = new ArrayList();
                m_allMessageList = new ArrayList();

                iUnknown = 0;
                LeafNodeDictionary<long, long> ldFolder = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldMsg = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldFolderIDs = new LeafNodeDictionary<long, long>();
                // Classification into folders and messages is identical to
                // validateDescNodeThread32Bit.
                foreach (KeyValuePair<long, BTreeDescLeafNode> kvp in m_uniqueDescDictList)
                {
                    iUnknown = (int)(kvp.Key & 0x1F);
                    switch (iUnknown)
                    {
                        case 2:
                            if (!ldFolder.ContainsKey(kvp.Key))
                            {
                                m_allFolderList.Add(kvp.Key);
                                ldFolder.Add(kvp.Key, kvp.Key);
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID) && !ldFolder.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        case 4:
                            if (!ldMsg.ContainsKey(kvp.Key))
                            {
                                m_allMessageList.Add(kvp.Key);
                                ldMsg.Add(kvp.Key, kvp.Key);
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                foreach (KeyValuePair<long, long> kvp in ldFolderIDs)
                {
                    if (!ldFolder.ContainsKey(kvp.Key))
                    {
                        ldFolder.Add(kvp.Key, kvp.Key);
                        m_allFolderList.Add(kvp.Key);
                    }
                }
                lock (this)
                {
                    m_iThreadProgressBar += 2;
                    if (ItemFound != null)
                    {
                        ItemFound(m_iThreadProgressBar, 0);
                    }
                    updateReaderPercentage(m_iThreadProgressBar);
                }
                ldFolder.Clear();
                ldMsg.Clear();
                ldFolderIDs.Clear();
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + ex.Message);
                tp.doneEvent.Set();
                return;
            }
            tp.doneEvent.Set();
        }
        /// <summary>
        /// Synchronous counterpart of validateDescNodeThread: it opens its own read-only stream on
        /// m_StrFileName while letting others read, bounds markers by fileSize instead of the
        /// stream length, reports no progress, and returns false on stop or an outer exception. The
        /// finally block closes reader and stream on every exit, including the early stop return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateDescNode()
        {
            FileStream fStrm = null;
            BinaryReader binReader = null;
            try
            {
                int iTemp = 0;
                int iItemCount = 0;
                int iUnknown = 0;
                int iLevel = 0;
                int iCRC = 0;                

                int lngpos = 0;

                int p = m_arrDescMarkLst.Count;
                fStrm = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                binReader = new BinaryReader(fStrm);
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    if (m_StopFlag)
                    {
                        return false;
                    }
                    try
                    {
                        // fileSize, not fStrm.Length, bounds the page; a marker within the last 16
                        // bytes of that size is removed.
                        if ((long)m_arrDescMarkLst[i] - 496 < 0 || (long)m_arrDescMarkLst[i] + 16 > fileSize)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iTemp = 0;
                        iItemCount = 0;
                        iUnknown = 0;
                        iLevel = -1;
                        iCRC = 0;
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 8;
                        iTemp = binReader.ReadByte();
                        if (iTemp < 0 || iTemp > 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iItemCount = binReader.ReadByte();
                        if (iItemCount != 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iUnknown = binReader.ReadByte();
                        if (iUnknown != 32)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iLevel = binReader.ReadByte();
                        if (iLevel != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        iCRC = binReader.ReadInt32();
                        if (iCRC != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        fStrm.Position = (long)m_arrDescMarkLst[i] + 4;
                        iUnknown = binReader.ReadInt32();
                        BtreeDescNode bIndexNode = new BtreeDescNode();
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 496;
                        bIndexNode.FileOffset = fStrm.Position;
                        bIndexNode.Level = iLevel;
                        bIndexNode.ItemCount = iTemp;
                        bIndexNode.NodeCRC = iUnknown;
                        bIndexNode.Childs = new ArrayList();
                        bIndexNode.Data = binReader.ReadBytes(NODE_PAGE_SIZE);
                        fStrm.Position = (long)m_arrDescMarkLst[i] - 496;
                        // Each accepted page is parsed into m_uniqueDescDictList, which is then
                        // classified below exactly as in the threaded variants.
                        readDescLeafNode(m_uniqueDescDictList, bIndexNode, binReader, fStrm);
                    }
                    catch (Exception)
                    {
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }
                }


                lngpos = m_arrDescMarkLst.Count;

                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + p.ToString() + " Final Count = " + lngpos.ToString() + " Rejected Node = " + (p - lngpos).ToString());
                m_allFolderList = new ArrayList();
                m_allMessageList = new ArrayList();
                iUnknown = 0;
                LeafNodeDictionary<long, long> ldFolder = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldMsg = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> ldFolderIDs = new LeafNodeDictionary<long, long>();
                foreach (KeyValuePair<long, BTreeDescLeafNode> kvp in m_uniqueDescDictList)
                {
                    iUnknown = (int)(kvp.Key & 0x1F);
                    switch (iUnknown)
                    {
                        case 2:
                            if (!ldFolder.ContainsKey(kvp.Key))
                            {
                                m_allFolderList.Add(kvp.Key);
                                ldFolder.Add(kvp.Key, kvp.Key);
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID) && !ldFolder.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        case 4:
                            if (!ldMsg.ContainsKey(kvp.Key))
                            {
                                m_allMessageList.Add(kvp.Key);
                                ldMsg.Add(kvp.Key, kvp.Key);
                                if (kvp.Value.ParentID >= IPM_ROOT_ID && kvp.Value.ParentID < MAX_FOLDER_ID && !ldFolderIDs.ContainsKey(kvp.Value.ParentID))
                                {
                                    ldFolderIDs.Add(kvp.Value.ParentID, kvp.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                foreach (KeyValuePair<long, long> kvp in ldFolderIDs)
                {
                    if (!ldFolder.ContainsKey(kvp.Key))
                    {
                        ldFolder.Add(kvp.Key, kvp.Key);
                        m_allFolderList.Add(kvp.Key);
                    }
                }
                ldFolder.Clear();
                ldMsg.Clear();
                ldFolderIDs.Clear();
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                if (binReader != null) { binReader.Close(); } binReader = null;
                if (fStrm != null) { fStrm.Close(); } fStrm = null;
            }
            // Returns true once classification finishes, even when every marker was rejected.
            return true;
        }
        #endregion

        #region Index A
        /// <summary>
        /// Looks for the marker 0x8484 in the first 256000 bytes and stores in m_lngOffsetDiff how
        /// far it sits from its expected position 0x45f4. readIndexLeafNode32Bit adds this
        /// difference to every offset, so this must run before index pages are read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool getCorrectOffset32Bit()
        {
            bool bresult = false;
            // Reset first, so an in-place marker or a failure leaves a difference of 0.
            m_lngOffsetDiff = 0;

            byte[] barrBytes;
            long lngPos = 0x45f4;

            ushort iMarker = 0;
            ulong iExtMarkerAssert = 0;

            Stream streamFile = null;
            BinaryReader binReader = null;
            try
            {
                // Only the start of the file is searched; if the buffer is shorter than 0x45f6
                // bytes the first read throws and the result is false.
                getBuffer(0, 256000, out barrBytes);
                streamFile = new MemoryStream(barrBytes);
                binReader = new BinaryReader(streamFile);
                streamFile.Seek(lngPos, SeekOrigin.Begin);
                iMarker = binReader.ReadUInt16();

                // Marker already at the expected place: no shift, the difference stays 0.
                if (0x8484 == iMarker)
                {
                    bresult = true;
                }
                else
                {
                    // Byte-by-byte scan; the bound keeps the reads at i..i+1 and i+4..i+7 inside
                    // the buffer.
                    for (int i = 0; i < streamFile.Length - 8; i++)
                    {
                        streamFile.Seek(i, SeekOrigin.Begin);
                        iMarker = binReader.ReadUInt16();
                        if (0x8484 == iMarker)
                        {
                            // Skips two bytes so the confirming UInt32 is read at i+4; a 0x8484
                            // without 0x4400 there is ignored and the scan continues.
                            streamFile.Seek(0x2, SeekOrigin.Current);
                            iExtMarkerAssert = binReader.ReadUInt32();
                            // The difference is signed. Example: a confirmed marker at 0x4600
                            // gives 0x4600 - 0x45f4 = 12; one at 0x45e4 gives -16. At i equal to
                            // 0x45f4 neither branch applies, so the scan goes on.
                            if (i < lngPos && iExtMarkerAssert == 0x4400)
                            {
                                m_lngOffsetDiff = i - lngPos;
                                break;
                            }
                            if ((i > lngPos) && iExtMarkerAssert == 0x4400)
                            {
                                m_lngOffsetDiff = i - lngPos;
                                break;
                            }
                        }
                    }

                    // After a break iMarker still holds 0x8484, so a confirmed match returns true;
                    // without a break the result depends on the value read at the last scanned
                    // position, and m_lngOffsetDiff stays 0.
                    if (iMarker == 0x8484)
                    {
                        bresult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is raised before m_lngOffsetDiff is assigned, so it is 0 when
                // false is returned here.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                bresult = false;
            }
            finally
            {
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
                if (streamFile != null)
                {
                    streamFile.Close();
                    streamFile = null;
                }

                barrBytes = null;
            }
            return bresult;
        }

        /// <summary>
        /// Read the index node - leaf node
        /// </summary>
        /// <param name="p_DictionaryList"></param>
        /// <param name="p_INode"></param>
        /// <param name="p_binReader"></param>
        /// <param name="p_fileStrm"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readIndexLeafNode(LeafNodeDictionary<long, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, BinaryReader p_binReader, FileStream p_fileStrm)
        {
            // Some out as object are unstantiate so log it & exit
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 20)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Some objects are uninitialized");
                return false;
            }

            try
            {
                // Loop for maximum 20 times to read all the item from the index nodes
                for (int iMsg = 0; iMsg < 20 && iMsg < p_INode.ItemCount; iMsg++)
                {
                    // Each entry is 24 bytes: Int64 Id, Int64 Offset, Int16 Size, Int16 Unknown
                    // and Int32 AllocTableOffset; the caller must position the stream at the first
                    // entry.
                    BTreeIndexLeafNode newnode = new BTreeIndexLeafNode();
                    // FileOffset records where this entry starts, taken before its fields are
                    // read.
                    newnode.FileOffset = p_fileStrm.Position;
                    newnode.Id = p_binReader.ReadInt64();
                    newnode.Offset = p_binReader.ReadInt64();
                    newnode.Size = p_binReader.ReadInt16();
                    newnode.Unknown = p_binReader.ReadInt16();
                    newnode.AllocTableOffset = p_binReader.ReadInt32();
                    newnode.ChildNodes = null;
                    // Accepted entries need Id >= 4, Offset in [18432, fileSize) and Size in
                    // 4..8192; others are skipped without logging.
                    if (newnode.Offset < fileSize && newnode.Id >= 4 && newnode.Offset >= 18432 && newnode.Size >= 4 && newnode.Size <= 8192)
                    {
                        // For a repeated Id, an entry with the same Offset and Size as the head or
                        // any child is a copy and is dropped; any other becomes a child. Example:
                        // head {Offset 20480, Size 512} and new {Offset 24576, Size 512} make a
                        // child. Unlike the desc leaves, the head is never swapped.
                        if (p_DictionaryList.TryGetValue(newnode.Id, out BTreeIndexLeafNode node))
                        {
                            bool bfound = false;
                            if (node.Offset == newnode.Offset && node.Size == newnode.Size)
                                bfound = true;

                            if (!bfound && node.ChildNodes != null)
                            {
                                foreach (BTreeIndexLeafNode nd in node.ChildNodes)
                                {
                                    if (nd.Offset == newnode.Offset && nd.Size == newnode.Size)
                                    {
                                        bfound = true;
                                        break;
                                    }
                                }
                            }
                            if (!bfound)
                            {
                                if (node.ChildNodes == null)
                                {
                                    node.ChildNodes = new ArrayList();
                                }
                                node.ChildNodes.Add(newnode);
                            }
                        }
                        else
                            p_DictionaryList.Add(newnode.Id, newnode);
                    }
                }

                // True only means the loop completed; how many entries were accepted is not
                // reported.
                return true;
            }
            catch (Exception ex)
            {
                // On a short read, entries already added stay in p_DictionaryList.
                m_objLogFile.Fatal("readIndexLeafNode : Exception reading index leaf nodes childs; Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Read the index node - leaf node
        /// </summary>
        /// <param name="p_DictionaryList"></param>
        /// <param name="p_INode"></param>
        /// <param name="p_binReader"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readIndexLeafNode32Bit(LeafNodeDictionary<long, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, BinaryReader p_binReader)
        {
            // Some out as object are unstantiate so log it & exit
            if (p_DictionaryList == null || p_binReader == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 41)
            {
                m_objLogFile.Fatal("readIndexLeafNode32Bit : Some objects are uninitialized");
                return false;
            }

            try
            {
                // Loop for maximum 41 times to read all the item from the index nodes
                for (int iMsg = 0; iMsg < 41 && iMsg < p_INode.ItemCount; iMsg++)
                {
                    // Entries here are 12 bytes: Int32 Id, Int32 Offset, Int16 Size and Int16
                    // AllocTableOffset; Unknown and FileOffset keep their defaults.
                    BTreeIndexLeafNode newnode = new BTreeIndexLeafNode();
                    newnode.Id = p_binReader.ReadInt32();
                    // The raw offset is shifted by m_lngOffsetDiff. Example: raw 0x5000 with a
                    // difference of 12 becomes 0x500C. The addition is 32-bit, so in an unchecked
                    // context a raw value near int.MaxValue wraps negative and then fails the
                    // Offset >= 18432 check.
                    newnode.Offset = p_binReader.ReadInt32() + (int)m_lngOffsetDiff;
                    newnode.Size = p_binReader.ReadInt16();
                    newnode.AllocTableOffset = p_binReader.ReadInt16();
                    newnode.ChildNodes = null;
                    // The range checks use the shifted offset, so the same raw value can pass or
                    // fail depending on the difference found.
                    if (newnode.Offset < fileSize && newnode.Id >= 4 && newnode.Offset >= 18432 && newnode.Size >= 4 && newnode.Size <= 8192)
                    {
                        if (p_DictionaryList.TryGetValue(newnode.Id, out BTreeIndexLeafNode node))
                        {
                            bool bfound = false;
                            if (node.Offset == newnode.Offset && node.Size == newnode.Size)
                                bfound = true;

                            if (!bfound && node.ChildNodes != null)
                            {
                                foreach (BTreeIndexLeafNode nd in node.ChildNodes)
                                {
                                    if (nd.Offset == newnode.Offset && nd.Size == newnode.Size)
                                    {
                                        bfound = true;
                                        break;
                                    }
                                }
                            }
                            if (!bfound)
                            {
                                // ChildNodes is created before the trailer check, so a head can
                                // end up with an empty child list when the new entry fails
                                // validatePageTrailer32Bit.
                                if (node.ChildNodes == null)
                                {
                                    node.ChildNodes = new ArrayList();
                                }
                                // Only entries whose page passes validatePageTrailer32Bit are
                                // kept, both as children and as new heads; a failed check just
                                // skips the entry.
                                if (validatePageTrailer32Bit(newnode))
                                    node.ChildNodes.Add(newnode);
                            }
                        }
                        else
                        {
                            if (validatePageTrailer32Bit(newnode))
                                p_DictionaryList.Add(newnode.Id, newnode);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions, including any from validatePageTrailer32Bit, log and return false;
                // entries added earlier remain in the dictionary.
                m_objLogFile.Fatal("readIndexLeafNode32Bit : Exception reading index leaf nodes childs; Exception : " + ex.Message);
                return false;
            }
        }
        #endregion
    }
}
