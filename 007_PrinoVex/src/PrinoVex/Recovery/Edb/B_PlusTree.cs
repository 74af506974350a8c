/*
 * Walks the page tree of an EDB database file to gather page numbers, loading each page through
 * EdbHelper.GetEdbPageInstance and decoding its tag array and branch records from the page body.
 * TraverseBTree first descends recursively from a root page and collects each reachable page whose
 * flags contain both bits of 2050 (0x2 and 0x800), then widens that list by following the previous
 * and next links of the collected pages. SearchLeafPage instead descends along a single path,
 * comparing a hex search key with the key rebuilt from each branch record to choose the child to
 * enter. The recursive walkers share m_setPagesOnPath, which holds the pages on the current
 * descent, so a child link that leads back to an ancestor ends that branch instead of recursing
 * without end.
 */
using System;
using System.Collections.Generic;
using PrinoVex;
using PrinoVex.Recovery.Edb;

using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Recursive calls on one instance share the path set and the application variables, so an
    /// instance should not run two walks at the same time.
    /// </summary>
    class B_PlusTree
    {
        /// <summary>
        /// Supplies the page size, the page body size and the stop flag that the reads and loops
        /// below depend on.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;
        public string m_strEdbPath;
        public bool boolLeafFound;
        internal static log4net.ILog m_objLogFile;
        /// <summary>
        /// Page numbers on the current recursive descent. Each walker adds its page on entry and
        /// removes it in its finally block, and a page already present makes the call return at
        /// once with an empty list or 0.
        /// </summary>
        private HashSet<int> m_setPagesOnPath = new HashSet<int>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        static B_PlusTree()
        {
            m_objLogFile = log4net.LogManager.GetLogger("");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B_PlusTree(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
            boolLeafFound = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal System.Collections.ArrayList TraverseBTree(int p_intRootId)
        {
            System.Collections.ArrayList lstPages = null;

            try
            {
                lstPages = ReadBranchPageAdvance(p_intRootId);
                TraverseLinkList(ref lstPages);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.Error(ex.Message);
                m_objLogFile.Error(ex.StackTrace);
            }

            return lstPages;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList ReadParentOfLeaf(int p_intPage)
        {
            System.Collections.ArrayList lstLeaves = null;
            int intRecCnt = 1;
            try
            {
                lstLeaves = new ArrayList();
                EdbPage pgPage = EdbHelper.GetEdbPageInstance(p_intPage, m_appVariables);

                int intPgBdySkip = 8;

                int intRecSize = 4;
                short i16LclPgKeyOffst = 0;
                short i16TagFlg = 0;
                short i16Size = 0;
                byte[] bytBranchRec = new byte[intRecSize];
                byte[] ptPageBody = pgPage.pageBody;
                System.IO.Stream strmEdbFile = new MemoryStream(ptPageBody);
                System.IO.BinaryReader binReader = new BinaryReader(strmEdbFile);
                // Tags are read backwards from the end of the body, starting at tag 1: tag i lies
                // at bodySize − 4 − 4·i, so tag 1 is at bodySize − 8 and tag 2 is at bodySize −
                // 12.
                for (; intRecCnt < pgPage.m_pgHead.TagMicFree; intRecCnt++)
                {
                    binReader.BaseStream.Seek(m_appVariables.m_intPgBodySize - intPgBdySkip, SeekOrigin.Begin);
                    bytBranchRec = binReader.ReadBytes(intRecSize);
                    i16LclPgKeyOffst = 0;
                    if (EdbTable.ScanPageTag(ref bytBranchRec, out i16LclPgKeyOffst, out i16Size, out i16TagFlg, m_appVariables.m_intPageSize))
                    {
                        if (i16LclPgKeyOffst < m_appVariables.m_intPageSize && i16LclPgKeyOffst > 0)
                        {
                            BranchRecord brRcrd = GetBranchPageRecord(ref  ptPageBody, i16LclPgKeyOffst, ref i16Size, i16TagFlg);
                            EdbPage pgChildPage = EdbHelper.GetEdbPageInstance(brRcrd.m_intChildPgNo, m_appVariables);
                            // Both bits of 2050 must be present. For example, flags 0x802 pass,
                            // while 0x002 or 0x800 alone do not.
                            if ((pgChildPage.m_pgHead.Flags & 2050) == 2050)
                            {
                                lstLeaves.Add(brRcrd.m_intChildPgNo);
                            }
                        }
                    }
                    intPgBdySkip += 4;
                }
            }
            catch (System.Exception ex)
            {
            }
            return lstLeaves;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TraverseLinkList(ref ArrayList p_objPglst)
        {
            EdbPage pgNxtPage = new EdbPage();
            bool boolValue = false;
            try
            {
                if (p_objPglst != null)
                {
                    // Count is read again on every pass, so pages appended during the loop are
                    // also visited and their previous links followed in turn.
                    for (int i = 0; i < p_objPglst.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        pgNxtPage = EdbHelper.GetEdbPageInstance((int)p_objPglst[i], m_appVariables);

                        // The walk stops at page 0 or at a page already in the list. This also
                        // ends any loop in the links, because each visited page is added before
                        // moving on.
                        while (!p_objPglst.Contains(pgNxtPage.m_pgHead.PreviousPageNumber) && pgNxtPage.m_pgHead.PreviousPageNumber != 0 )
                        {
                            if (m_appVariables.isStopEventRaised)
                                break;
                            p_objPglst.Add(pgNxtPage.m_pgHead.PreviousPageNumber);
                            pgNxtPage = EdbHelper.GetEdbPageInstance(pgNxtPage.m_pgHead.PreviousPageNumber, m_appVariables);
                        }
                        // The next-link walk starts only from whichever entry is last when the
                        // loop reaches it, after that entry's previous-link walk has appended its
                        // pages.
                        if (((i + 1) == p_objPglst.Count))
                        {
                            pgNxtPage = EdbHelper.GetEdbPageInstance((int)p_objPglst[i], m_appVariables);

                            while (!p_objPglst.Contains(pgNxtPage.m_pgHead.NextPageNumber) && pgNxtPage.m_pgHead.NextPageNumber != 0)
                            {
                                if (m_appVariables.isStopEventRaised)
                                    break;
                                p_objPglst.Add(pgNxtPage.m_pgHead.NextPageNumber);
                                pgNxtPage = EdbHelper.GetEdbPageInstance(pgNxtPage.m_pgHead.NextPageNumber, m_appVariables);
                            }
                        }
                    }
                }
                // True means no exception occurred. A stop request also returns true, with a
                // partly extended list.
                boolValue = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                pgNxtPage.pageBody = null;
            }
            return boolValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Collections.ArrayList ReadBranchPageAdvance(int p_intNodeId)
        {
            // Both pages start as new objects so that the pageBody resets in the finally block
            // have a target even after an early return.
            EdbPage pgTmpNode = new EdbPage();
            EdbPage pgTmpChildNode = new EdbPage();
            System.Collections.ArrayList lstPageIds = null;
            System.Collections.ArrayList lstInternalPgIds = null;
            int intTagsRdCnt = 1;
            bool boolOnPath = false;
            Stream strmReader = null;
            System.IO.BinaryReader binReader = null;
            byte[] bytBranchRec = null;
            byte[] ptPageBody = null;

            try
            {
                lstPageIds = new ArrayList();
                // HashSet.Add returns false when the page is already on the current descent.
                // Returning an empty list here stops a cycle.
                if (!m_setPagesOnPath.Add(p_intNodeId))
                    return lstPageIds;
                // Marks that this frame owns the path entry, so the early return above does not
                // remove an entry that belongs to an enclosing call.
                boolOnPath = true;
                pgTmpNode = EdbHelper.GetEdbPageInstance(p_intNodeId, m_appVariables);

                int intPgBdySkip = 8;

                short i16LocalPgKeyOffSet = 0;
                short i16TagFlag = 0;
                short i16Size = 0;
                bytBranchRec = new byte[4];
                ptPageBody = pgTmpNode.pageBody;
                strmReader = new MemoryStream(ptPageBody);
                binReader = new BinaryReader(strmReader);
                if ((pgTmpNode.m_pgHead.Flags & 2050) == 2050)
                {
                    lstPageIds.Add(p_intNodeId);
                }
                else
                {
                    // Walks tags 1 to TagMicFree − 1. Tag 0 is never read here.
                    while (intTagsRdCnt < pgTmpNode.m_pgHead.TagMicFree)
                    {
                        binReader.BaseStream.Seek(m_appVariables.m_intPgBodySize - intPgBdySkip, SeekOrigin.Begin);
                        bytBranchRec = binReader.ReadBytes(4);
                        i16LocalPgKeyOffSet = 0;
                        if (EdbTable.ScanPageTag(ref bytBranchRec, out i16LocalPgKeyOffSet, out i16Size, out i16TagFlag, m_appVariables.m_intPageSize))
                        {
                            if (i16LocalPgKeyOffSet < m_appVariables.m_intPageSize && i16LocalPgKeyOffSet > 0)
                            {
                                if (m_appVariables.isStopEventRaised)
                                    break;

                                BranchRecord brRcrd = GetBranchPageRecord(ref  ptPageBody, i16LocalPgKeyOffSet, ref i16Size, i16TagFlag);
                                pgTmpChildNode = EdbHelper.GetEdbPageInstance(brRcrd.m_intChildPgNo, m_appVariables);

                                // The code descends when the child has bit 0x1 set or bit 0x2
                                // clear. For example, flags 0x803 recurse, 0x802 are kept as a
                                // page, and 0x002 match neither branch and are skipped.
                                if ((pgTmpChildNode.m_pgHead.Flags & 1) == 1 || (pgTmpChildNode.m_pgHead.Flags & 2) != 2)
                                {
                                    lstInternalPgIds = ReadBranchPageAdvance(brRcrd.m_intChildPgNo);
                                    // AddRange copies the child's entries, so clearing the child's
                                    // list in the finally block does not remove them from
                                    // lstPageIds.
                                    lstPageIds.AddRange(lstInternalPgIds);
                                }
                                else if ((pgTmpChildNode.m_pgHead.Flags & 2050) == 2050)
                                {
                                    lstPageIds.Add(brRcrd.m_intChildPgNo);
                                }
                            }
                        }
                        intPgBdySkip += 4;
                        intTagsRdCnt++;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                if (strmReader != null)
                {
                    strmReader.Close();
                    strmReader = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
                if (lstInternalPgIds != null)
                {
                    lstInternalPgIds.Clear();
                    lstInternalPgIds = null;
                }
                // Removing the page on the way out lets the same page be reached again through a
                // different parent later, while still blocking it within its own descent.
                if (boolOnPath)
                    m_setPagesOnPath.Remove(p_intNodeId);
                pgTmpNode.pageBody = null;
                pgTmpChildNode.pageBody = null;
                bytBranchRec = null;
                ptPageBody = null;
            }
            return lstPageIds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Collections.ArrayList ReadBranchPage(int p_intNodeId, ref bool p_boolisUnwind)
        {
            System.Collections.ArrayList lstPageIds = null;
            byte[] bytBranchRec = null;
            byte[] ptPageBody = null;
            Stream strmReader = null;
            System.IO.BinaryReader binReader = null;
            int intTagsRdCnt = 1;
            bool boolOnPath = false;
            
            try
            {
                lstPageIds = new System.Collections.ArrayList();
                if (!m_setPagesOnPath.Add(p_intNodeId))
                    return lstPageIds;
                boolOnPath = true;
                EdbPage pgTmpNode = EdbHelper.GetEdbPageInstance(p_intNodeId, m_appVariables);
                int intPgBdySkip = 8;

                short i16LocalPgKeyOffSet = 0;
                short i16TagFlag = 0;
                short i16Size = 0;
                bytBranchRec = new byte[4];

                // Read the parent page and goes till we read a leaf page
                ptPageBody = pgTmpNode.pageBody;
                strmReader = new MemoryStream(ptPageBody);
                binReader = new BinaryReader(strmReader);
                // When the starting page itself has the bits, the code records it and then follows
                // its next links directly, without reading any tags.
                if ((pgTmpNode.m_pgHead.Flags & 2050) == 2050)
                {
                    lstPageIds.Add(p_intNodeId);
                    pgTmpNode = EdbHelper.GetEdbPageInstance(p_intNodeId, m_appVariables);
                    HashSet<int> setSeenPages = new HashSet<int>();
                    setSeenPages.Add(p_intNodeId);
                    while (pgTmpNode.m_pgHead.NextPageNumber != 0 && setSeenPages.Add(pgTmpNode.m_pgHead.NextPageNumber))
                    {
                        if ((pgTmpNode.m_pgHead.Flags & 2050) == 2050)
                            lstPageIds.Add(pgTmpNode.m_pgHead.NextPageNumber);
                        pgTmpNode = EdbHelper.GetEdbPageInstance(pgTmpNode.m_pgHead.NextPageNumber, m_appVariables);
                    }
                    // Tells every caller up the recursion to stop scanning its remaining tags.
                    p_boolisUnwind = true;
                }
                else
                {
                    while (intTagsRdCnt < pgTmpNode.m_pgHead.TagMicFree)
                    {
                        binReader.BaseStream.Seek(m_appVariables.m_intPgBodySize - intPgBdySkip, SeekOrigin.Begin);
                        bytBranchRec = binReader.ReadBytes(4);
                        i16LocalPgKeyOffSet = 0;
                        BranchRecord brRcrd=null;
                        if (EdbTable.ScanPageTag(ref bytBranchRec, out i16LocalPgKeyOffSet, out i16Size, out i16TagFlag, m_appVariables.m_intPageSize))
                        {
                            if (i16LocalPgKeyOffSet < m_appVariables.m_intPageSize && i16LocalPgKeyOffSet > 0)
                            {
                                brRcrd = GetBranchPageRecord(ref  ptPageBody, i16LocalPgKeyOffSet, ref i16Size, i16TagFlag);
                                EdbPage pgChildPage = EdbHelper.GetEdbPageInstance(brRcrd.m_intChildPgNo, m_appVariables);

                                if ((pgChildPage.m_pgHead.Flags & 1) == 1 || (pgChildPage.m_pgHead.Flags & 2) != 2)
                                {
                                    System.Collections.ArrayList lstInternalPageIds = ReadBranchPage(brRcrd.m_intChildPgNo, ref p_boolisUnwind);
                                    lstPageIds.AddRange(lstInternalPageIds);
                                    // A set flag means a chain has already been gathered below, so
                                    // the remaining siblings of this page are not read.
                                    if (p_boolisUnwind)
                                        break;
                                }
                                else if ((pgChildPage.m_pgHead.Flags & 2050) == 2050)
                                {
                                    lstPageIds.Add(brRcrd.m_intChildPgNo);
                                    
                                    pgChildPage = EdbHelper.GetEdbPageInstance(brRcrd.m_intChildPgNo, m_appVariables);

                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Child " + brRcrd.m_intChildPgNo.ToString());

                                    HashSet<int> setSeenChildPages = new HashSet<int>();
                                    setSeenChildPages.Add(brRcrd.m_intChildPgNo);
                                    while (pgChildPage.m_pgHead.NextPageNumber != 0 && setSeenChildPages.Add(pgChildPage.m_pgHead.NextPageNumber))
                                    {
                                        // The Contains check keeps a page that was already added
                                        // from appearing twice in the result.
                                        if ((pgChildPage.m_pgHead.Flags & 2050) == 2050 && !lstPageIds.Contains(pgChildPage.m_pgHead.NextPageNumber))
                                            lstPageIds.Add(pgChildPage.m_pgHead.NextPageNumber);
                                        pgChildPage = EdbHelper.GetEdbPageInstance(pgChildPage.m_pgHead.NextPageNumber, m_appVariables);
                                    }
                                    p_boolisUnwind = true;
                                    break;
                                }
                            }
                        }
                        intPgBdySkip += 4;
                        intTagsRdCnt++;

                    }
                }
            }
            catch (EdbException ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "at page : " + p_intNodeId.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error("Error occurred while reading branch page : " + p_intNodeId.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (boolOnPath)
                    m_setPagesOnPath.Remove(p_intNodeId);
                bytBranchRec = null;
                ptPageBody = null;
                if (strmReader != null)
                {
                    strmReader.Close();
                    strmReader = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return lstPageIds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BranchRecord GetBranchPageRecord(ref byte[] p_btPageBody, int p_intRecOffset, ref short p_i16TagFlg, short p_i16Size)
        {
            System.IO.Stream strmEdbFile = null;
            System.IO.BinaryReader binReader = null;
            BranchRecord brRcrdHdr = null;
            byte[] bytLocalPgKeyOffSet = null;

            try
            {
                strmEdbFile = new MemoryStream(p_btPageBody);
                binReader = new BinaryReader(strmEdbFile);
                brRcrdHdr = new BranchRecord();
                binReader.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                // For 16 KB and 32 KB pages, the tag flag is taken from the record's first UInt16
                // and written back through p_i16TagFlg, so callers see the replaced value.
                if (m_appVariables.m_intPageSize == 32768 || m_appVariables.m_intPageSize == 16384)
                {
                    UInt16 ui16TagFld = binReader.ReadUInt16();
                    p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref ui16TagFld);
                    // Rewinds two bytes, so the same UInt16 is read again below as a size field.
                    binReader.BaseStream.Position = binReader.BaseStream.Position - 2;
                }
                // Only records with flag bit 4 carry a common-key size. Otherwise the field stays
                // 0. The 0x1FFF mask keeps the low 13 bits, so 0xE005 becomes 5.
                if ((short)(p_i16TagFlg & 4) == 4)
                    brRcrdHdr.m_ui16CommonPgKeySize = (ushort)(binReader.ReadUInt16() & 0x1FFF);
                brRcrdHdr.m_ui16LocalPgKeySz = (ushort)(binReader.ReadUInt16() & 0x1FFF);
                bytLocalPgKeyOffSet = new byte[brRcrdHdr.m_ui16LocalPgKeySz];
                bytLocalPgKeyOffSet = binReader.ReadBytes(brRcrdHdr.m_ui16LocalPgKeySz);
                // BitConverter produces dash-separated hex, so bytes 0x0A 0x1B become "0A-1B" and
                // then "0A1B" after the Replace.
                brRcrdHdr.m_strLocalPgKey = BitConverter.ToString(bytLocalPgKeyOffSet);
                brRcrdHdr.m_strLocalPgKey = brRcrdHdr.m_strLocalPgKey.Replace("-", "");
                // The child page number comes directly after the key bytes, so a wrong key size
                // also shifts this value.
                brRcrdHdr.m_intChildPgNo = binReader.ReadInt32();
            }
            catch (System.Exception ex)
            {
                throw new EdbException(0xE0000005, "Error occurred while reading branch record offset : " + p_intRecOffset.ToString() + Environment.NewLine + "Error: " + ex.Message);
            }
            finally
            {
                bytLocalPgKeyOffSet = null;
                if (strmEdbFile != null)
                {
                    strmEdbFile.Close();
                    strmEdbFile = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return brRcrdHdr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private EdbPage GetEdbPageInstance(int p_intPgNum)
        {
            EdbPage edbPage = new EdbPage();
            return edbPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int SearchLeafPage(int p_intBranchPgNo, ref string p_strSearchKey)
        {
            int intLeafPageNo = 0;
            int intTagsCount = 0;
            byte[] bytBranchRec = null;
            byte[] ptPageBody = null;
            Stream strmEdbFile = null;
            BinaryReader binReader = null;
            bool boolOnPath = false;
            try
            {
                if (!m_setPagesOnPath.Add(p_intBranchPgNo))
                    return intLeafPageNo;
                boolOnPath = true;
                EdbPage pgTmpNode = EdbHelper.GetEdbPageInstance(p_intBranchPgNo, m_appVariables);
                // Starting at 4 means tag 0 is read first, at bodySize − 4, unlike the other
                // walkers, which start at tag 1.
                int intPgBdySkip = 4;
                string strCommonPgKey = "";

                short i16LocalPgKeyOffSet = 0;
                short i16TagFlag = 0;
                short i16Size = 0;

                bytBranchRec = new byte[4];

                // Read the parent page and goes till we read a leaf page
                ptPageBody = pgTmpNode.pageBody;
                strmEdbFile = new MemoryStream(ptPageBody);
                binReader = new BinaryReader(strmEdbFile);
                EdbEngine.ObjectHolder.m_objLogFile.Info("In Search Leaf " +pgTmpNode.m_pgHead.TagMicFree);
                // A page that already has both bits of 2050 is the answer, and no tags are read.
                if ((pgTmpNode.m_pgHead.Flags & 2050) == 2050)
                {
                    intLeafPageNo = p_intBranchPgNo;
                    
                }
                else
                {
                    while (intTagsCount < pgTmpNode.m_pgHead.TagMicFree)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        binReader.BaseStream.Seek(m_appVariables.m_intPgBodySize - intPgBdySkip, SeekOrigin.Begin);
                        bytBranchRec = binReader.ReadBytes(4);

                        if (EdbTable.ScanPageTag(ref bytBranchRec, out  i16LocalPgKeyOffSet, out i16TagFlag, out i16Size, m_appVariables.m_intPageSize))
                        {
                            // An offset at or beyond the page size ends the whole scan, not just
                            // this tag.
                            if (i16LocalPgKeyOffSet >= m_appVariables.m_intPageSize)
                                break;
                            BranchRecord brRcrd=null;
                            if (intTagsCount == 0)
                            {
                                // Tag 0 holds the page's common key unless the page has flag bit
                                // 0x1. Later records take their prefix from that key.
                                if ((pgTmpNode.m_pgHead.Flags & 1) != 1)
                                {
                                    strCommonPgKey = GetCommonPageKey(ref ptPageBody, i16LocalPgKeyOffSet, i16TagFlag, i16Size);
                                }
                            }
                            else
                            {
                                string strIndexKeyFrmBranch = "";
                                brRcrd = GetBranchPageRecord(ref  ptPageBody, i16LocalPgKeyOffSet, ref i16TagFlag, i16Size);
                                // An empty local key on the last tag is followed unconditionally,
                                // so a search key greater than every keyed entry still reaches a
                                // child.
                                if(brRcrd.m_strLocalPgKey=="" && intTagsCount == pgTmpNode.m_pgHead.TagMicFree -1)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("**************Key Less entry**********");
                                    intLeafPageNo = SearchLeafPage(brRcrd.m_intChildPgNo, ref p_strSearchKey);
                                    break;
                                }
                                // The prefix is the first m_ui16CommonPgKeySize bytes of the
                                // common key, which is two hex characters per byte. For example,
                                // common key "0A1B2C" with size 2, plus local key "3F", gives
                                // "0A1B3F".
                                if ((short)(i16TagFlag & 4) == 4)
                                    strIndexKeyFrmBranch = strCommonPgKey.Substring(0, brRcrd.m_ui16CommonPgKeySize * 2);
                                strIndexKeyFrmBranch += brRcrd.m_strLocalPgKey;
                                
                                try
                                {
                                    // The descent stops at the first qualifying record, and the
                                    // recursion's result, including 0, becomes this call's result.
                                    // A failed comparison is logged and the scan moves on to the
                                    // next tag.
                                    if (IsSearchKeyGreaterThanLocalPageKey(p_strSearchKey, strIndexKeyFrmBranch))
                                    {
                                        intLeafPageNo=SearchLeafPage(brRcrd.m_intChildPgNo, ref p_strSearchKey);
                                        break;
                                    }
                                }
                                catch (EdbException eEx)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(eEx.m_strErrorMsg);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(eEx.StackTrace.ToString());
                                }
                            }
                        }
                        intTagsCount++;
                        intPgBdySkip += 4;
                    }
                }
            }
            catch (EdbException ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.m_uintErrorCode.ToString() + " : " + ex.m_strErrorMsg + " Page No :" + p_intBranchPgNo.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (boolOnPath)
                    m_setPagesOnPath.Remove(p_intBranchPgNo);
                bytBranchRec = null;
                ptPageBody = null;
                if (strmEdbFile != null)
                {
                    strmEdbFile.Close();
                    strmEdbFile = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }

            return intLeafPageNo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSearchKeyGreaterThanLocalPageKey(string p_strIndexKey, string p_strLocalPgKey)
        {
            bool isGreater = false;
            try
            {
                if (p_strLocalPgKey.Length < p_strIndexKey.Length)
                {
                    // Only a shorter branch key is padded, by appending hex zeros on the right.
                    // For example, "0A1C" against "0A1B3F" becomes "0A1C00", which is greater, so
                    // the result is true. A longer branch key is compared unpadded.
                    for (; p_strLocalPgKey.Length != p_strIndexKey.Length; p_strLocalPgKey += "0")
                    { }
                }

                // Both strings are parsed as base-16 big integers, so keys of any length compare
                // by numeric value.
                Oyster.Math.IntX intIndxKey = Oyster.Math.IntX.Parse(p_strIndexKey, 16);
                Oyster.Math.IntX intBranchKey = Oyster.Math.IntX.Parse(p_strLocalPgKey, 16);
                if (intBranchKey == intIndxKey)
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Keys are equal!!");
                if (intBranchKey > intIndxKey)
                    isGreater = true;
                else
                    isGreater = false;
            }
            catch (System.Exception ex)
            {
                throw new EdbException(0xE0000007, "Error occurred while comparing keys : Idx key - " + p_strIndexKey + " Local Key - " + p_strLocalPgKey + Environment.NewLine + ex.Message);
            }
            return isGreater;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetCommonPageKey(ref byte[] p_btPageBody, int p_intRecOffset, short p_i16TagFlg, short p_i16Size)
        { 
            Stream strmEdbFile = null;
            BinaryReader binReader = null;
            string strCommonPgKey = null;
            byte[] bytCommonPageKey = null;
            try
            {
                strmEdbFile = new MemoryStream(p_btPageBody);
                binReader = new BinaryReader(strmEdbFile);
                binReader.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                bytCommonPageKey = new byte[p_i16Size];
                // BinaryReader.ReadBytes returns fewer bytes when the buffer ends early, so a size
                // reaching past the body yields a shorter key instead of an error.
                bytCommonPageKey = binReader.ReadBytes(p_i16Size);
                strCommonPgKey = BitConverter.ToString(bytCommonPageKey);
                strCommonPgKey = strCommonPgKey.Replace("-", "");
            }
            catch (System.Exception ex)
            {
                throw new EdbException(0xE0000006, "Error occurred while reading common page key.");
            }
            finally
            {
                // Closing the BinaryReader also closes the MemoryStream beneath it.
                if (binReader != null)
                    binReader.Close();
                bytCommonPageKey = null;
            }
            return strCommonPgKey;

        }
    }

    /// <summary>
    /// One decoded branch entry. It is filled by GetBranchPageRecord and read by the walkers to
    /// pick a child page and, in SearchLeafPage, to rebuild its key.
    /// </summary>
    class BranchRecord
    {
        /// <summary>
        /// Byte count of the common-key prefix. It stays 0 unless the record's flag has bit 4.
        /// </summary>
        internal ushort m_ui16CommonPgKeySize;
        internal ushort m_ui16LocalPgKeySz;
        /// <summary>
        /// Local key bytes as an undashed hex string, two characters per byte.
        /// </summary>
        internal string m_strLocalPgKey;
        internal int m_intChildPgNo;
    }
}
