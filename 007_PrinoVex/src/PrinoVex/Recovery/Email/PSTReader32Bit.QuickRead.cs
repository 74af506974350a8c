/*
 * Holds the 32-bit PST reader's contact filtering and settings saving, and the B-tree walks used
 * by quick scan and by record lookup. ReadBTrees32Bit reads the header page at file offset 0 and
 * takes the node and block B-tree root references from it. It then walks the node B-tree
 * recursively with readNodeBinaryTree32bit, which hands each descriptor leaf page to
 * validateDescPage and reports progress as it goes. FindRecord drives SearchRecord32Bit, which
 * descends from a root toward one record id, caching index leaf page ranges in m_dTblIndexNodes
 * under m_ObjLock and descriptor entries in m_uniqueDescDictList. Both walks parse the same
 * trailer at byte 496 of each page and reject a page whose level is not below its parent's.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Config;
using PrinoVex;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// This class contains methods to read a PST file created using Outlook 97,98,00,2002 (32 Bit Format).
    /// </summary>
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region "Public Methods"
        /// <summary>
        /// This method returns filtered contact list for the specified search criterion.
        /// </summary>
        /// <param name="p_strFirstNameFilter">firstName for which filter will be applied</param>
        /// <param name="p_strAllFieldFilter">other Field value for which filter will be applied</param>
        /// <param name="m_dTblObj">data table containing contacts</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetContacts(string p_strFirstNameFilter, string p_strAllFieldFilter, DataTable m_dTblObj)
        {
            // Stays empty when either parameter is "#ALL#", so the Select below then returns every
            // row.
            string strContFilter = string.Empty;

            // This column-less table is what comes back when neither filter mode applies, for
            // example when both filters are empty, or when both are non-empty and neither is
            // "#ALL#".
            DataTable m_dnewTableRetVal = new DataTable();

            // All-field mode applies only when no first-name filter is given. It builds one OR
            // chain of contains-matches ('%value%') over the contact columns, so a row matches if
            // any listed column holds the text.
            if (
                (p_strFirstNameFilter == null || p_strFirstNameFilter == string.Empty)
                && (p_strAllFieldFilter != null && p_strAllFieldFilter != string.Empty && p_strAllFieldFilter != "#ALL#")
                )
            {
                // The value is escaped once here and then reused in every LIKE term. Without
                // escaping, a quote would end the string literal early, and a '*' or '%' would act
                // as a wildcard.
                p_strAllFieldFilter = EscapeFilterValue(p_strAllFieldFilter);

                strContFilter = "[First Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Title] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[First Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Nickname] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Job Title] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Profession] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Company Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Department] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Manager Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Assistant Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Business Postal Code] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Home Postal Code] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Other Postal Code] LIKE '%" + p_strAllFieldFilter + "%' OR ";

                strContFilter += "[Business Telephone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Business Phone2] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Assistant Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Company Main Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Home Telephone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Home Phone2] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Mobile Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Car Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Radio Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Pager Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Callback Telephone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Telex Number] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[TTY/TDD Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[ISDN Number] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Other Phone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Primary Telephone] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Business Fax] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Home Fax] LIKE '%" + p_strAllFieldFilter + "%' OR ";

                strContFilter += "[Email Address 1 Address] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Ftp Site] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Business Home Page] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Personal Home Page] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Folder Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Sender Structure Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Sender Access Method] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Sender Address] LIKE '%" + p_strAllFieldFilter + "%' OR ";

                strContFilter += "[Second Sender Structure Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Second Sender Access Method] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Second Sender Address] LIKE '%" + p_strAllFieldFilter + "%' OR ";

                strContFilter += "[Creation Date] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Modification Date] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Contact Account Name] LIKE '%" + p_strAllFieldFilter + "%' OR ";
                strContFilter += "[Anniversary] LIKE '%" + p_strAllFieldFilter + "%' OR ";

                strContFilter += "[Birthday] LIKE '%" + p_strAllFieldFilter + "%'";
            }
            else if (
                p_strFirstNameFilter != null
                && p_strFirstNameFilter != string.Empty
                && (p_strAllFieldFilter == null || p_strAllFieldFilter == string.Empty)
                && p_strFirstNameFilter != "#ALL#"
            )
            {
                // First-name mode turns each character of the filter into a prefix match, joined
                // with OR. For example "AB" gives [First Name] LIKE 'A%' OR [First Name] LIKE
                // 'B%', which selects names starting with either letter.
                char[] arrInitials = p_strFirstNameFilter.ToCharArray();
                for (int iInit = 0; iInit < arrInitials.Length; iInit++)
                {
                    // Each character is escaped on its own, so a filter character such as '%' or
                    // '\'' matches literally rather than as a wildcard or a quote.
                    strContFilter = strContFilter + "[First Name] LIKE '" + EscapeFilterValue(arrInitials[iInit].ToString()) + "%'";

                    // The separator is skipped after the last character, so the expression never
                    // ends in a dangling OR.
                    if (iInit < arrInitials.Length - 1)
                    {
                        strContFilter = strContFilter + " OR ";
                    }
                }
            }
            else if (p_strFirstNameFilter == "#ALL#" || p_strAllFieldFilter == "#ALL#")
            {
                strContFilter = "";
            }
            else
            {
                return m_dnewTableRetVal;
            }

            try
            {
                // This is reset before the copy. If the source table is null, the caller gets an
                // empty table with no columns.
                m_dnewTableRetVal = new DataTable();

                if (m_dTblObj != null)
                {
                    // Clone copies only the schema, so the result has the source's columns and
                    // constraints but none of its rows.
                    m_dnewTableRetVal = m_dTblObj.Clone();
                }

                m_dnewTableRetVal.Rows.Clear();

                if (m_dTblObj != null && m_dTblObj.Rows != null)
                {
                    // An empty filter string selects all rows. The sort string orders the matches
                    // by first name ascending before they are copied.
                    DataRow[] dRowArr = m_dTblObj.Select(strContFilter, "[First Name] ASC");

                    foreach (DataRow dr in dRowArr)
                    {
                        // ImportRow copies each matched row into the new table, so the caller's
                        // table is not modified.
                        m_dnewTableRetVal.ImportRow(dr);
                    }
                }
                return m_dnewTableRetVal;
            }
            catch (Exception Ex_GC)
            {
                // A bad expression lands here, such as a filter naming a column the source table
                // lacks. The caller then receives null rather than an empty table.
                m_objLogFile.Fatal("GetContacts: Exception getting contacts for filter:" + strContFilter + "; Exception : " + Ex_GC.Message);
                m_dnewTableRetVal = null;
                return m_dnewTableRetVal;
            }
        }

        /// <summary>
        /// This method use string filter to filter out the list of email accordngly.
        /// </summary>
        /// <param name="strFilter">string Filter to get mail list</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetEmails(string strFilter)
        {
            //Clone Emails Table
            if (strFilter == null || strFilter == string.Empty || strFilter == "ALL")
            {
                strFilter = "";
            }
            DataTable tblEmails = m_dTblEmail.Clone();
            tblEmails.Rows.Clear();
            return tblEmails;
        }


        /// <summary>
        /// Saves the AdvSettings values into file to read by reader later.
        /// </summary>
        /// <param name="advSet"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveAdvanceSettings(AdvSettings advSet)
        {
            // The current settings object is the fallback. The caller's settings replace it only
            // when they carry a temp directory path, and advSet itself is dereferenced without a
            // null check.
            AdvSettings advSetPass = AdvSettingsObj;

            if (advSet.strTempDirPath != null)
            {
                advSetPass = advSet;
            }

            // The return value is true only when serialization of the chosen settings succeeds.
            if (!serializeAdvanceSetting(advSetPass))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Escapes a value so that it is matched literally inside a LIKE filter expression.
        /// </summary>
        private static string EscapeFilterValue(string p_strValue)
        {
            // The escaping follows DataColumn expression rules: wildcard and bracket characters
            // are wrapped in brackets, and a single quote is doubled. For example "O'Ne%l" becomes
            // "O''Ne[%]l".
            StringBuilder sbEscaped = new StringBuilder();
            foreach (char cValue in p_strValue)
            {
                if (cValue == '*' || cValue == '%' || cValue == '[' || cValue == ']')
                {
                    sbEscaped.Append('[').Append(cValue).Append(']');
                }
                else if (cValue == '\'')
                {
                    sbEscaped.Append("''");
                }
                else
                {
                    sbEscaped.Append(cValue);
                }
            }
            return sbEscaped.ToString();
        }

        #region "Normal Scan"

        /// <summary>
        /// Reads the entries of a descriptor leaf page from the reader's current position, one
        /// 16-byte entry at a time. Ids already in the dictionary get version merging. An id not
        /// yet present is added only when it equals the requested record id. Returns true once that
        /// record id is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchDescIndexLeafNode32bit(LeafNodeDictionary<Int64, BTreeDescLeafNode> p_DictionaryList, BTreeIndexNode p_DNode, Int64 p_lngRecordId, BinaryReader p_binReader)
        {
            BTreeDescLeafNode l_nodeTmp = new BTreeDescLeafNode();
            BTreeDescLeafNode l_nodeFound;
            bool l_boolFound = false;
            // A descriptor leaf page holds at most 31 entries, so a larger count means the page
            // data cannot be trusted and nothing is read.
            if (p_DictionaryList == null || p_binReader == null || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 31)
            {
                m_objLogFile.Fatal("SearchDescIndexLeafNode32bit : Some objects are uninitialized");
                return l_boolFound;
            }

            try
            {
                for (int i = 0; i < 31 && i < p_DNode.ItemCount; i++)
                {
                    BTreeDescLeafNode p_nodeTmp = new BTreeDescLeafNode();
                    p_nodeTmp.Id = p_binReader.ReadInt32();
                    p_nodeTmp.DescID = p_binReader.ReadInt32();
                    p_nodeTmp.ListID = p_binReader.ReadInt32();
                    p_nodeTmp.ParentID = p_binReader.ReadInt32();
                    p_nodeTmp.Unknown2 = 0;
                    p_nodeTmp.ChildNodes = null;

                    // Subtraction binds tighter than '&', so the mask is 0xFFFFFFFE. It keeps the
                    // low 32 bits with bit 0 cleared; for example 0x21 becomes 0x20.
                    p_nodeTmp.DescID = p_nodeTmp.DescID & 0xffffffff - 1;
                    p_nodeTmp.ListID = p_nodeTmp.ListID & 0xffffffff - 1;

                    // Entries outside these lower bounds are skipped entirely. That covers ids
                    // below 33, descriptor ids below 4, and negative list or parent ids.
                    if (p_nodeTmp.Id >= 33 && p_nodeTmp.DescID >= 4 && p_nodeTmp.ListID >= 0 && p_nodeTmp.ParentID >= 0)
                    {
                        // The id was seen before, so this entry may be another version of the same
                        // node. The stored node and its ChildNodes together keep every distinct
                        // (DescID, ListID, ParentID) combination seen.
                        if (p_DictionaryList.TryGetValue(p_nodeTmp.Id, out l_nodeFound))
                        {
                            bool l_boolExist = false;
                            bool l_boolUpdate = false;
                            if (l_nodeFound.DescID == p_nodeTmp.DescID && l_nodeFound.ListID == p_nodeTmp.ListID && l_nodeFound.ParentID == p_nodeTmp.ParentID) //if node already exist
                            {
                                l_boolExist = true;
                            }
                            // A higher DescID wins the primary slot. The incoming values are
                            // staged in l_nodeTmp so they can be swapped into the stored node
                            // below.
                            if (l_nodeFound.DescID < p_nodeTmp.DescID) //the node had different parent
                            {
                                l_nodeTmp = new BTreeDescLeafNode();
                                l_nodeTmp.DescID = p_nodeTmp.DescID;
                                l_nodeTmp.ListID = p_nodeTmp.ListID;
                                l_nodeTmp.ParentID = p_nodeTmp.ParentID;
                                l_nodeTmp.FileOffset = p_nodeTmp.FileOffset;
                                l_nodeTmp.Unknown2 = p_nodeTmp.Unknown2;
                                l_boolUpdate = true;
                            }
                            // This check stops the same version from being appended twice when it
                            // already sits among the stored node's children.
                            if (!l_boolExist && l_nodeFound.ChildNodes != null)
                            {
                                foreach (BTreeDescLeafNode l_tmp in l_nodeFound.ChildNodes)
                                {
                                    if (l_tmp.DescID == p_nodeTmp.DescID && l_tmp.ListID == p_nodeTmp.ListID && l_tmp.ParentID == p_nodeTmp.ParentID)
                                    {
                                        l_boolExist = true;
                                        break;
                                    }
                                }
                            }
                            if (!l_boolExist)
                            {
                                // This swaps the stored and incoming values, so the dictionary
                                // node takes the higher DescID and the older version becomes the
                                // child. For example, stored DescID 8 and incoming 12 leave 12 in
                                // the node and 8 in ChildNodes.
                                if (l_boolUpdate && l_nodeTmp != null) //backup the node info in new node
                                {
                                    p_nodeTmp.DescID = l_nodeFound.DescID;
                                    p_nodeTmp.ListID = l_nodeFound.ListID;
                                    p_nodeTmp.ParentID = l_nodeFound.ParentID;
                                    p_nodeTmp.FileOffset = l_nodeFound.FileOffset;
                                    p_nodeTmp.Unknown2 = l_nodeFound.Unknown2;
                                    l_nodeFound.DescID = l_nodeTmp.DescID; //update the node info
                                    l_nodeFound.ListID = l_nodeTmp.ListID;
                                    l_nodeFound.ParentID = l_nodeTmp.ParentID;
                                    l_nodeFound.FileOffset = l_nodeTmp.FileOffset;
                                    l_nodeFound.Unknown2 = l_nodeTmp.Unknown2;
                                }
                                if (l_nodeFound.ChildNodes == null)
                                {
                                    l_nodeFound.ChildNodes = new ArrayList();
                                }
                                l_nodeFound.ChildNodes.Add(p_nodeTmp);
                            }
                        }
                        else
                        {
                            // Ids not already in the dictionary are collected only when they are
                            // the requested one. Reading stops at that entry, so later entries on
                            // the page are not read.
                            if (p_nodeTmp.Id == p_lngRecordId)
                            {
                                if (!p_DictionaryList.ContainsKey(p_lngRecordId))
                                {
                                    p_DictionaryList.Add(p_nodeTmp.Id, p_nodeTmp);
                                }
                                l_boolFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception Ex_RDLN)
            {
                m_objLogFile.Fatal("readDescLeafNode : Exception reading desc leaf nodes childs; Exception : " + Ex_RDLN.Message);
                return false;
            }
            return l_boolFound;
        }

        /// <summary>
        /// This method searches an 'Index' Btree leaf node page for the specified record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchIndexLeafNode32Bit(LeafNodeDictionary<Int64, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, Int64 p_lngRecordId, BinaryReader p_binReader)
        {
            // An index leaf page holds at most 41 entries of 12 bytes each. A count outside 0..41
            // aborts the search without reading.
            if (p_DictionaryList == null || p_binReader == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 41)
            {
                m_objLogFile.Fatal("SearchIndexLeafNode32Bit : Some objects are uninitialized");
                return false;
            }

            try
            {
                bool l_boolFound = false;
                for (int count = 0; count < 41 && count < p_INode.ItemCount; count++)
                {
                    BTreeIndexLeafNode child = new BTreeIndexLeafNode();
                    child.Id = p_binReader.ReadInt32();
                    // The offset stored in the page is shifted by m_lngOffsetDiff before it is
                    // compared with fileSize.
                    child.Offset = p_binReader.ReadInt32() + (int)m_lngOffsetDiff;
                    child.Size = p_binReader.ReadInt16();
                    child.AllocTableOffset = p_binReader.ReadInt16();
                    child.ChildNodes = null;
                    // An entry is accepted only if its id matches and its shifted offset lies
                    // inside the file. The dictionary keeps the first entry recorded for an id.
                    if (child.Offset < fileSize && child.Id == p_lngRecordId)
                    {
                        if (!p_DictionaryList.ContainsKey(child.Id))
                        {
                            p_DictionaryList.Add(child.Id, child);
                        }
                        l_boolFound = true;
                        break;
                    }
                }
                return l_boolFound;
            }
            catch (Exception Ex_RILN)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Exception reading index leaf nodes childs; Exception : " + Ex_RILN.Message);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchRecord32Bit(Int64 p_lngRecordId, BLKREF p_brefBTree)
        {
            // Passing int.MaxValue as the parent level lets the root page have any level.
            return SearchRecord32Bit(p_lngRecordId, p_brefBTree, int.MaxValue);
        }

        /// <summary>
        /// Descends a B-tree page by page toward the record id, and returns true when the record is
        /// located or an index leaf page is reached and cached. Each recursive call passes the
        /// current page's level, so levels must strictly decrease. That bounds the recursion depth
        /// even on corrupt data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SearchRecord32Bit(Int64 p_lngRecordId, BLKREF p_brefBTree, int p_iParentLevel)
        {
            bool l_boolFound = false;
            bool l_boolIsRoot = false;
            int itemCountOffset = 41;
            int itemSize = 12;
            int level = 0;

            // A zero record id, or a reference with a zero block id or offset, cannot be searched,
            // so the method returns false without reading any page.
            if (p_lngRecordId == 0 || p_brefBTree.iBlockOffset == 0 || p_brefBTree.iBlockId == 0)
            {
                return l_boolFound;
            }

            lock (m_ObjLock)
            {
                if (m_dTblIndexNodes != null && m_dTblIndexNodes.Rows.Count > 0)
                {
                    DataRow[] l_dr = null;
                    // When a cached index leaf page range already covers this record id, the
                    // method returns true without reading the file again.
                    l_dr = getIndexPages(p_lngRecordId);
                    if (l_dr != null && l_dr.Length > 0)
                    {
                        l_boolFound = true;
                        return l_boolFound;
                    }
                }
            }

            MemoryStream memBlockStream = null;
            BinaryReader binBlockReader = null;
            BTreeIndexNode iNode2 = new BTreeIndexNode();
            try
            {
                // Root status decides how a descriptor marker is treated. At a root, it sends the
                // search to SearchDescNodeRecord instead of parsing the page here.
                if (
                    (p_brefBTree.iBlockId == m_BrefBlockBTreeRootNode.iBlockId && p_brefBTree.iBlockOffset == m_BrefBlockBTreeRootNode.iBlockOffset)
                    || (p_brefBTree.iBlockId == m_BrefNodeBTreeRootNode.iBlockId && p_brefBTree.iBlockOffset == m_BrefNodeBTreeRootNode.iBlockOffset)
                )
                {
                    l_boolIsRoot = true;
                }
                getBuffer(p_brefBTree.iBlockOffset, NODE_PAGE_SIZE, out iNode2.Data);
                memBlockStream = new MemoryStream(iNode2.Data);
                binBlockReader = new BinaryReader(memBlockStream);


                // The page trailer starts at byte 496. It holds, in order, the item count, the
                // maximum item count, the entry size, the level, and a two-byte page marker.
                binBlockReader.BaseStream.Seek(496, SeekOrigin.Begin);
                iNode2.ItemCount = binBlockReader.ReadByte();
                itemCountOffset = binBlockReader.ReadByte();
                itemSize = binBlockReader.ReadByte();
                iNode2.Level = binBlockReader.ReadByte();
                level = binBlockReader.ReadUInt16();

                // A child page must sit strictly below its parent's level. Otherwise a corrupt or
                // cyclic reference could recurse forever.
                if (iNode2.Level >= p_iParentLevel)
                {
                    m_objLogFile.Fatal("SearchRecord32Bit : Invalid BTree page level found");
                    return false;
                }

                if (level == 0x8181 && l_boolIsRoot != false)
                {
                    BTreeDescLeafNode l_iDescTopOfTree = null;

                    if (SearchDescNodeRecord(p_lngRecordId, out l_iDescTopOfTree))
                    {
                        l_boolFound = true;
                    }

                }
                else
                {
                    iNode2.Childs = new ArrayList();
                    // Entries start at the beginning of the page, so the reader rewinds from the
                    // trailer before parsing them.
                    binBlockReader.BaseStream.Position = 0;
                    if (iNode2.Level == 0)                                        //Leaf node
                    {
                        if (0x8080 == level)              //Index leaf node Marker.
                        {
                            lock (m_ObjLock)
                            {
                                // Rather than storing every entry, the page is cached as one row
                                // giving its first id, last id, file offset and entry count. A
                                // later search can then match the range through getIndexPages.
                                DataRow _dr = m_dTblIndexNodes.NewRow();

                                _dr[FIRST_ID] = binBlockReader.ReadInt32();
                                Int64 seekPos = 4;
                                // After reading the first id the reader sits at byte 4, so adding
                                // itemSize*(count-1)-4 lands on the start of the last entry. For
                                // example, 12-byte entries with count 41 give 12*40 = 480. A zero
                                // count gives a negative position, which MemoryStream rejects; the
                                // catch then logs it and the method returns false.
                                binBlockReader.BaseStream.Position += (Int64)itemSize * (iNode2.ItemCount - 1) - seekPos;
                                _dr[LAST_ID] = binBlockReader.ReadInt32();
                                _dr[PAGE_OFFSET] = p_brefBTree.iBlockOffset;
                                _dr[USED_REC_CNT] = iNode2.ItemCount;
                                m_dTblIndexNodes.Rows.Add(_dr);
                                l_boolFound = true;
                            }
                        }
                        else if (0x8181 == level)              //Desc leaf node marker.
                        {
                            // Entries of a descriptor leaf are merged into m_uniqueDescDictList.
                            // The search succeeds only if the requested id is among them.
                            if (SearchDescIndexLeafNode32bit(m_uniqueDescDictList, iNode2, p_lngRecordId, binBlockReader))
                            {
                                l_boolFound = true;
                            }
                            else
                            {
                                l_boolFound = false;

                            }
                        }
                    }
                    else if (iNode2.Level > 0)                                      //IndexNode
                    {
                        bool l_boolTest = false;
                        BLKREF l_structBlockRef;
                        BLKREF l_structPrevBlockRef;
                        int ccc = 0;
                        l_structBlockRef = new BLKREF();
                        l_structPrevBlockRef = new BLKREF();
                        // Each 12-byte child reference is an id, a block id and a block offset.
                        // The loop is capped by both the page's maximum count and its actual
                        // count.
                        for (ccc = 0; ccc < itemCountOffset && ccc < iNode2.ItemCount; ccc++)
                        {
                            l_structBlockRef = new BLKREF();
                            l_structBlockRef.Id = binBlockReader.ReadInt32();
                            l_structBlockRef.iBlockId = binBlockReader.ReadInt32();
                            l_structBlockRef.iBlockOffset = binBlockReader.ReadInt32();
                            iNode2.Childs.Add(l_structBlockRef);
                            l_structPrevBlockRef = new BLKREF();
                            if (ccc > 0)
                            {
                                l_structPrevBlockRef = (BLKREF)iNode2.Childs[ccc - 1];
                            }
                            // An exact id match descends into that child first.
                            if (!l_boolFound && l_structBlockRef.Id == p_lngRecordId)
                            {
                                l_boolTest = true;
                                l_boolFound = SearchRecord32Bit(p_lngRecordId, l_structBlockRef, (int)iNode2.Level);
                            }
                            if (!l_boolFound)
                            {
                                // A key above the target, or one equal to the previous key, means
                                // the target falls in the previous child's range. For keys 10, 20,
                                // 30 and target 25, key 30 triggers descent into the child with
                                // key 20.
                                if (l_structPrevBlockRef.Id == l_structBlockRef.Id || l_structBlockRef.Id > p_lngRecordId)
                                {
                                    l_boolTest = true;
                                    l_boolFound = SearchRecord32Bit(p_lngRecordId, l_structPrevBlockRef, (int)iNode2.Level);
                                }
                            }
                            if (l_boolFound)
                            {
                                break;
                            }
                        }
                        // If no child was tried during the loop, every key was below the target.
                        // For keys 10, 20, 30 and target 35, the search descends into the last
                        // child, key 30.
                        if (!l_boolFound && !l_boolTest && l_structPrevBlockRef.Id != l_structBlockRef.Id)
                        {
                            l_boolTest = true;
                            l_boolFound = SearchRecord32Bit(p_lngRecordId, l_structBlockRef, (int)iNode2.Level);
                        }
                        if (!l_boolFound && !l_boolTest && l_structPrevBlockRef.Id == l_structBlockRef.Id)
                        {
                            l_boolTest = true;
                            l_boolFound = SearchRecord32Bit(p_lngRecordId, l_structPrevBlockRef, (int)iNode2.Level);
                        }
                    }
                }
            }
            catch (Exception Ex_RIBT)
            {
                m_objLogFile.Fatal(Ex_RIBT.Message);
                m_objLogFile.Fatal(Ex_RIBT.StackTrace);
            }
            finally
            {
                // The page buffer and readers are released whether the search succeeded, failed or
                // threw.
                if (iNode2.Data != null)
                {
                    iNode2.Data = null;
                }
                if (binBlockReader != null)
                {
                    binBlockReader.Close();
                    binBlockReader = null;
                }
                if (memBlockStream != null)
                {
                    memBlockStream.Close();
                    memBlockStream = null;
                }
            }
            return l_boolFound;
        }
        #endregion

        #region "Quick scan"


        /// <summary>
        /// The result depends only on locating the descriptor key. The list key is searched
        /// afterward just to bring its pages into the caches, and its outcome is ignored. Both
        /// searches start at the block B-tree root.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool FindRecord(Int64 p_i64ObjectId, Int64 p_i64DescSearchKey, Int64 p_i64ListNodeSearchKey)
        {
            bool l_result = false;
            try
            {
                if (p_i64DescSearchKey > 0 && SearchRecord32Bit(p_i64DescSearchKey, m_BrefBlockBTreeRootNode))
                {
                    if (p_i64ListNodeSearchKey > 0)
                    {
                        SearchRecord32Bit(p_i64ListNodeSearchKey, m_BrefBlockBTreeRootNode);
                    }
                    l_result = true;
                }
                else
                {
                    l_result = false;
                }
            }
            catch (Exception Ex_RIBT)
            {
                m_objLogFile.Fatal(Ex_RIBT.Message);
                m_objLogFile.Fatal(Ex_RIBT.StackTrace);
            }

            return l_result;
        }

        /// <summary>
        /// This method read Desc Node as folder object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readFolderObject32BitForQuick(BTreeDescLeafNode p_folderNode)
        {
            // "Parent ID", "Absolute Path", "Is Deleted" and "Folder ID" are columns this method
            // adds to the folder table when missing. The "3001" column holds the folder name that
            // is escaped below.
            bool l_result = false;
            string l_strParentIdCol = "Parent ID";
            string l_strAbsPathCol = "Absolute Path";
            string l_strIsDelCol = "Is Deleted";
            string l_strNameCol = "3001";
            string l_strIdCol = "Folder ID";
            Folder l_FolderParent = null;
            try
            {
                // readFolderObject is expected to append the folder's row, so every step below
                // edits the table's last row.
                if (readFolderObject(ref p_folderNode, ref m_dTblFolders))
                {
                    int l_iRowCnt = m_dTblFolders.Rows.Count;

                    if (!m_dTblFolders.Columns.Contains(l_strParentIdCol))
                    {
                        m_dTblFolders.Columns.Add(l_strParentIdCol, typeof(string));
                    }
                    if (!m_dTblFolders.Columns.Contains(l_strAbsPathCol))
                    {
                        m_dTblFolders.Columns.Add(l_strAbsPathCol, typeof(string));
                    }
                    if (!m_dTblFolders.Columns.Contains(l_strIsDelCol))
                    {
                        m_dTblFolders.Columns.Add(l_strIsDelCol, typeof(string));
                    }
                    if (!m_dTblFolders.Columns.Contains(l_strIdCol))
                    {
                        m_dTblFolders.Columns.Add(l_strIdCol, typeof(string));
                    }
                    if (!m_dTblFolders.Columns.Contains(l_strNameCol))
                    {
                        m_dTblFolders.Columns.Add(l_strNameCol, typeof(string));
                    }

                    m_dTblFolders.Rows[l_iRowCnt - 1][l_strParentIdCol] = p_folderNode.ParentID.ToString();
                    m_dTblFolders.Rows[l_iRowCnt - 1][l_strIdCol] = p_folderNode.Id.ToString();

                    string strNameTemp = (string)m_dTblFolders.Rows[l_iRowCnt - 1][l_strNameCol];
                    // '%' is escaped first so the '%' introduced by the later replacements is not
                    // escaped again. For example "50%/x" becomes "50%25%2Fx". Because slashes and
                    // backslashes are removed, a backslash in the absolute path can only be a
                    // separator.
                    strNameTemp = strNameTemp.Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C");
                    m_dTblFolders.Rows[l_iRowCnt - 1][l_strNameCol] = strNameTemp;

                    //isDelete flag = "0" => Not deleted, "1" => Deleted
                    m_dTblFolders.Rows[l_iRowCnt - 1][l_strIsDelCol] = "0";

                    // Node id 290 is named ROOT_NAME, and that name is also its full path, so it
                    // anchors every other folder's absolute path.
                    if (290 == p_folderNode.Id)
                    {
                        m_dTblFolders.Rows[l_iRowCnt - 1][l_strNameCol] = ROOT_NAME;
                        m_dTblFolders.Rows[l_iRowCnt - 1][l_strAbsPathCol] = ROOT_NAME;
                    }
                    else if (m_uniqueFoldersDictList_QuickScan.TryGetValue(p_folderNode.ParentID, out l_FolderParent))
                    {
                        m_dTblFolders.Rows[l_iRowCnt - 1][l_strAbsPathCol] = l_FolderParent.AbsolutePath + "\\" + (strNameTemp);
                    }
                    Folder l_FolderCurrent = new Folder(m_dTblFolders.Rows[l_iRowCnt - 1], this);
                    if (l_FolderCurrent != null)
                    {
                        if (l_FolderParent != null)
                        {
                            l_FolderParent.AddSubFolderObject(l_FolderCurrent);
                            l_FolderCurrent.SetParentFolderObject(l_FolderParent);
                        }
                        l_FolderCurrent.MapEmailListFromDict();
                        Folder l_FolderTemp = null;
                        // The first folder object registered for an id is kept, and later
                        // duplicates are not stored.
                        if (!m_uniqueFoldersDictList_QuickScan.TryGetValue(p_folderNode.Id, out l_FolderTemp))
                        {
                            m_uniqueFoldersDictList_QuickScan.Add(p_folderNode.Id, l_FolderCurrent);
                        }
                    }
                }
            }
            catch (Exception Ex_RFO)
            {
                m_objLogFile.Fatal(Ex_RFO.Message);
                m_objLogFile.Fatal(Ex_RFO.StackTrace);
            }
            return l_result;
        }
   

   

        /// <summary>
        /// This method read leaf node of desc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readDescLeafNode32bitForQuick(LeafNodeDictionary<Int64, BTreeDescLeafNode> p_DictionaryList, BtreeDescNode p_DNode, BinaryReader p_binReader)
        {
            // Reads up to 31 16-byte descriptor entries from the current reader position. Each
            // entry is sorted into folders or messages and recorded in the dictionary. Returns
            // true unless the arguments are rejected or reading throws.
            bool l_result = false;
            if (p_DictionaryList == null || p_binReader == null || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 31)
            {
                m_objLogFile.Fatal("readDescLeafNode32bitForQuick : Some objects are uninitialized");
                return l_result;
            }

            try
            {
                for (int i = 0; i < 31 && i < p_DNode.ItemCount; i++)
                {
                    BTreeDescLeafNode p_nodeTmp = new BTreeDescLeafNode();
                    p_nodeTmp.Id = p_binReader.ReadInt32();
                    p_nodeTmp.DescID = p_binReader.ReadInt32();
                    p_nodeTmp.ListID = p_binReader.ReadInt32();
                    p_nodeTmp.ParentID = p_binReader.ReadInt32();
                    p_nodeTmp.Unknown2 = 0;
                    p_nodeTmp.ChildNodes = null;


                    // As in the normal scan, the mask 0xFFFFFFFE clears bit 0 and keeps the low 32
                    // bits of the descriptor and list ids.
                    p_nodeTmp.DescID = p_nodeTmp.DescID & 0xffffffff - 1;
                    p_nodeTmp.ListID = p_nodeTmp.ListID & 0xffffffff - 1;



                    // The low five bits of the id choose how the entry is used. A value of 2 with
                    // a parent in [IPM_ROOT_ID, MAX_FOLDER_ID) is read as a folder, and 4 is added
                    // as a mail item of its parent folder.
                    int k = (int)(p_nodeTmp.Id) & 0x1F;
                    if (k == 0x2 && p_nodeTmp.ParentID >= IPM_ROOT_ID && p_nodeTmp.ParentID < MAX_FOLDER_ID)
                    {
                        m_allFolderList.Add(p_nodeTmp);
                        readFolderObject32BitForQuick(p_nodeTmp);
                    }
                    else if (k == 0x4)
                    {
                        Folder l_FolderCurrent = null;
                        // A message is attached only when its parent folder was registered
                        // earlier. Folders therefore have to be read before the messages that
                        // belong to them.
                        if (m_uniqueFoldersDictList_QuickScan != null && m_uniqueFoldersDictList_QuickScan.TryGetValue(p_nodeTmp.ParentID, out l_FolderCurrent))
                        {
                            l_FolderCurrent.AddMail(p_nodeTmp);
                        }
                    }
                    // Every entry is recorded by id whatever its type, and the first entry seen
                    // for an id is kept.
                    if (!p_DictionaryList.ContainsKey(p_nodeTmp.Id))
                    {
                        p_DictionaryList.Add(p_nodeTmp.Id, p_nodeTmp);
                    }
                }
                l_result = true;
            }
            catch (Exception Ex_RDLN)
            {
                m_objLogFile.Fatal("readDescLeafNode : Exception reading desc leaf nodes childs; Exception : " + Ex_RDLN.Message);
                l_result = false;
            }
            return l_result;
        }

        /// <summary>
        /// This method read the Node B Tree Pages. Although this method is written to
        /// process all the BTree pages, but we are interested only to leaf nodes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool readNodeBinaryTree32bit(BLKREF p_structBref)
        {
            // Walks the node B-tree from the given page with no level limit on that first page.
            return readNodeBinaryTree32bit(p_structBref, int.MaxValue);
        }

        /// <summary>
        /// Each page is read into a buffer and checked against its parent's level. Index pages
        /// recurse into each valid child, and descriptor leaf pages are passed to validateDescPage
        /// while progress is updated. The return value is the outcome of the last page or child
        /// processed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readNodeBinaryTree32bit(BLKREF p_structBref, int p_iParentLevel)
        {
            bool boolRetVal = false;
            // A set stop flag ends the walk at the next page, and the child loop also checks it so
            // a running scan can be cancelled.
            if (m_StopFlag)
            {
                return boolRetVal;
            }

            int iItemCountOffset = 41;
            int iItemSize = 12;
            Int64 iNBTOffset = 496;
            int itmpInt16 = 0;
            MemoryStream memBlockStream = null;
            BinaryReader binBlockReader = null;
            try
            {
                BtreeDescNode iNode2 = new BtreeDescNode();
                getBuffer(p_structBref.iBlockOffset, NODE_PAGE_SIZE, out iNode2.Data);
                memBlockStream = new MemoryStream(iNode2.Data);
                binBlockReader = new BinaryReader(memBlockStream);




                binBlockReader.BaseStream.Seek(iNBTOffset, SeekOrigin.Begin);
                iNode2.ItemCount = binBlockReader.ReadByte();
                iItemCountOffset = binBlockReader.ReadByte();
                iItemSize = binBlockReader.ReadByte();
                iNode2.Level = binBlockReader.ReadByte();

                // Levels must strictly decrease from parent to child, which bounds the recursion
                // on a damaged file.
                if (iNode2.Level >= p_iParentLevel)
                {
                    m_objLogFile.Fatal("Reader : Invalid NBT page level found");
                    return false;
                }

                // Only at the root, the progress total is estimated as maxItems^level. For
                // example, 20 entries per page and level 2 give 400 possible objects.
                if (p_structBref.iBlockId == m_BrefNodeBTreeRootNode.iBlockId && p_structBref.iBlockOffset == m_BrefNodeBTreeRootNode.iBlockOffset)
                {
                    m_iTotalPossibleObjects = (int)Math.Pow(iItemCountOffset, iNode2.Level);
                }

                //BTREE node entry
                itmpInt16 = binBlockReader.ReadUInt16();
                if (iNode2.Level == 0)                                        //Leaf node
                {
                    if (0x8181 == itmpInt16)              //Desc leaf node marker.
                    {
                        // Offset 496 plus the four one-byte trailer fields (count, maximum, size,
                        // level) gives 500, the file position of the marker bytes.
                        Int64 l_i64NdPos = p_structBref.iBlockOffset + iNBTOffset + 4;
                        memBlockStream.Position = memBlockStream.Position - 2;                                          //backup the reader pointer to 2 byte before, which contains NBT marker for validation purpose.
                        boolRetVal = validateDescPage(binBlockReader, l_i64NdPos, iNode2.ItemCount, iItemSize, iNode2.Level);

                    }
                    else
                    {
                        boolRetVal = false;
                        m_objLogFile.Fatal("Reader : Invalid NBT Marker Found");
                    }
                    //update percentage according to data read
                    if (m_iObjectsRead == 0)
                    {
                        m_iObjectsRead = iNode2.ItemCount;
                    }
                    else
                    {
                        m_iObjectsRead += iNode2.ItemCount;
                    }
                    // Progress maps objects read onto 0..80. For example, 100 of 400 gives 20. The
                    // reader percentage is updated only when the value rises.
                    int l_iCurPercentage = (m_iObjectsRead * 80) / m_iTotalPossibleObjects; // percentage from 0 to 80
                    if (l_iCurPercentage > 0 && l_iCurPercentage <= 80 && l_iCurPercentage > m_iPrevPercentage)
                    {
                        m_iPrevPercentage = l_iCurPercentage;
                        updateReaderPercentage(l_iCurPercentage);
                    }
                    if (ItemFound != null && l_iCurPercentage > 0)
                    {
                        ItemFound(l_iCurPercentage, 0);
                    }

                    //end of Updating percentage
                }
                else if (iNode2.Level > 0)                                      //IndexNode
                {
                    // Child references start at byte 0, so the reader rewinds after reading the
                    // trailer.
                    binBlockReader.BaseStream.Position = 0;
                    int j = 0;
                    for (j = 0; j < iItemCountOffset && j < iNode2.ItemCount; j++)
                    {
                        if (m_StopFlag)
                        {
                            break;
                        }
                        BLKREF l_structBlockRef;
                        l_structBlockRef = new BLKREF();
                        l_structBlockRef.Id = binBlockReader.ReadUInt32();
                        l_structBlockRef.iBlockId = binBlockReader.ReadUInt32();
                        l_structBlockRef.iBlockOffset = binBlockReader.ReadUInt32();

                        // A child is followed only if its offset leaves room for a whole 512-byte
                        // page before the end of the file and this page carries the descriptor
                        // marker. Each child overwrites boolRetVal, so the last child visited
                        // decides the result.
                        if (l_structBlockRef.iBlockOffset > 0 && l_structBlockRef.iBlockOffset < fileSize - 512 && itmpInt16 == 0x8181) //Desc leaf node marker.
                        {
                            boolRetVal = readNodeBinaryTree32bit(l_structBlockRef, (int)iNode2.Level);
                        }
                        else
                        {
                            boolRetVal = false;
                            if (l_structBlockRef.iBlockOffset > fileSize - 512)
                            {
                                m_objLogFile.Fatal("Reader : Block Offset is greater than file Size.");
                            }
                            if (itmpInt16 != 0x8181)
                            {
                                m_objLogFile.Fatal("Reader : Invalid NBT Marker Found");
                            }

                        }
                    }
                }
            }
            catch (Exception Ex_RIBT)
            {
                m_objLogFile.Fatal(Ex_RIBT.Message);
                m_objLogFile.Fatal(Ex_RIBT.StackTrace);
                boolRetVal = false;
            }
            finally
            {
                if (binBlockReader != null)
                {
                    binBlockReader.Close();
                    binBlockReader = null;
                }
                if (memBlockStream != null)
                {
                    memBlockStream.Close();
                    memBlockStream = null;
                }
            }
            return boolRetVal;
        }

        /// <summary>
        /// This method get the reference of root node from PST file using binary reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool getRootRef32bit(ref Byte[] p_byteArrHeader, Int64 p_iHeaderOffset, out BLKREF p_structBref)
        {
            // Parses an 8-byte root reference from the header buffer at the given offset: a block
            // id, then a block offset. It succeeds only if the offset leaves room for a 512-byte
            // page within the file.
            MemoryStream memBlockStream = null;
            BinaryReader binBlockReader = null;
            bool retVal = false;
            p_structBref = new BLKREF();
            try
            {
                if (m_StopFlag)
                {
                    retVal = false;
                    return retVal;
                }

                memBlockStream = new MemoryStream(p_byteArrHeader);
                binBlockReader = new BinaryReader(memBlockStream);


                memBlockStream.Position = p_iHeaderOffset;

                p_structBref.iBlockId = binBlockReader.ReadUInt32();
                p_structBref.iBlockOffset = binBlockReader.ReadUInt32();
                if (p_structBref.iBlockOffset <= fileSize - 512)
                {
                    retVal = true;
                }
                else
                {
                    m_objLogFile.Fatal("Reader : Root page offset is greater than file Size.");
                    retVal = false;
                }
            }
            catch (Exception Ex_GRR)
            {
                m_objLogFile.Fatal(Ex_GRR.Message);
                m_objLogFile.Fatal(Ex_GRR.StackTrace);
            }
            finally
            {
                if (binBlockReader != null)
                {
                    binBlockReader.Close();
                    binBlockReader = null;
                }
                if (memBlockStream != null)
                {
                    memBlockStream.Close();
                    memBlockStream = null;
                }
            }
            return retVal;
        }

        /// <summary>
        /// This method read initially to fetch the Node and Block Tree Root Reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ReadBTrees32Bit()
        {
            // Reads the header page, parses both root references, then walks the entire node
            // B-tree. The method returns true only when all three steps succeed.
            bool boolRetVal = false;

            /*Node B Tree root reference*/
            Int64 l_iNodeOffset = 184;

            /*Block B Tree root reference*/
            Int64 l_iBlockOffset = 192;
            try
            {
                /*Get the root Information from PST file */
                byte[] pg = null;
                // Short-circuit order matters here. The block tree root is parsed only after the
                // header read and the node root parse succeed, and both roots are set before any
                // tree walk begins.
                if ((getBuffer(0, NODE_PAGE_SIZE, out pg) && getRootRef32bit(ref pg, l_iNodeOffset, out m_BrefNodeBTreeRootNode)) && getRootRef32bit(ref pg, l_iBlockOffset, out m_BrefBlockBTreeRootNode))
                {
                    if (pg != null) pg = null;
                    // Only the node B-tree is walked here. The block B-tree root is kept for later
                    // record searches through FindRecord.
                    if (readNodeBinaryTree32bit(m_BrefNodeBTreeRootNode)) //BtreeElements
                    {
                        boolRetVal = true;
                    }
                    else {
                        boolRetVal = false;
                    }
                }
                else
                {
                    boolRetVal = false;
                }
            }
            catch (Exception Ex_RPPT)
            {
                m_objLogFile.Fatal(Ex_RPPT.Message);
                m_objLogFile.Fatal(Ex_RPPT.StackTrace);
            }
            return boolRetVal;
        }
        #endregion
        #endregion
    }
}
