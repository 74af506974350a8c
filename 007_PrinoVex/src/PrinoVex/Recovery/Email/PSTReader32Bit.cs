/*
 * Recovers message items from a PST file: for each item it looks up the descriptor record, finds
 * the descriptor and list blocks through the index B-tree, and turns what they hold into DataTable
 * rows. recoverMails and recoverContacts walk every entry of m_uniqueDescDictList in one pass.
 * They report progress through ItemFound, add one row per item to m_dTblEmail, and then rename
 * that table's hex tag columns to field names. recoverItem rebuilds a single item through
 * recoverItemBase, falling back first to child nodes and then to the last index record that
 * parsed, which recoverItemBase records in the shared m_TempLastValidObj. Embedded messages are
 * then appended as extra attachment rows. In the bulk passes, descriptor 97 goes to
 * readNameToIDMapping before any item is read, and column renaming runs only after all rows are
 * added.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Data;
using System.Globalization;
using log4net;
using TORTEZA.SysReader2Helper;

#endregion

namespace PrinoVex.Recovery.Email
{
    [Serializable]
    public partial class PSTReader32Bit : PSTReaderManager
    {

        #region Variable Declaration

        /// <summary>
        /// Backing store for AdvSettingsObj, which reads and writes it without any checks.
        /// </summary>
        AdvSettings m_AdvSettingsObj;
         
        private bool m_bNameToIDSuccess;
        private int m_iNoOfThreads;
        private int m_iThreadProgressBar;
        private long m_iThreadBytesRead;
        /// <summary>
        /// Fallback target for recoverItem. recoverItemBase sets Id to 100 (0x64) once an item's
        /// descriptor index record is found, and it records in DescID and ListID the index node Ids
        /// whose blocks actually parsed. recoverItem can then retry from those after every direct
        /// attempt fails.
        /// </summary>
        private BTreeDescLeafNode m_TempLastValidObj;
        private System.Collections.ArrayList m_arrAMapMarkLst;
        private System.Collections.ArrayList m_arrPMapMarkLst;
        private System.Collections.ArrayList m_arrBCTabNormalMarkLst;
        private System.Collections.ArrayList m_arrBCTabCompMarkLst;
        private System.Collections.ArrayList m_arrBCTabHighMarkLst;
        private System.Collections.ArrayList m_arr7CTabNormalMarkLst;
        private System.Collections.ArrayList m_arr7CTabCompMarkLst;
        private System.Collections.ArrayList m_arr7CTabHighMarkLst;
        private System.Collections.ArrayList m_arrXBlockMarkLst;
        private System.Collections.ArrayList m_arrXXBlockMarkLst;
        private System.Collections.ArrayList m_arrSLBlockMarkLst;
        private System.Collections.ArrayList m_arrSIBlockMarkLst;
        /// <summary>
        /// Static, so both buffers are allocated once, at fixed sizes of 16 and 32 bytes, and
        /// shared by every instance of the reader.
        /// </summary>
        static byte[] m_arrHighEncryption1 = new byte[16];
        static byte[] m_arrHighEncryption2 = new byte[32];

        #endregion Variable Declaration

        #region PreRecovery Methods

        /// <summary>
        /// Raised with a percentage as the first argument: 35 before the per-item loop, a rising
        /// value after each item, and 100 at the end. Every call here passes 0 as the second
        /// argument.
        /// </summary>
        public override event OnItemFound ItemFound;
        public override event OnExportProgress ExportProgress;

        public AdvSettings AdvSettingsObj
        {
            get { return m_AdvSettingsObj;}
            set { m_AdvSettingsObj = value;}
        }

        /// <summary>
        /// This method converts the bytes of the given range to a hex string
        /// </summary>
        /// <param name="p_Page"></param>
        private bool hexBytesToString(byte[] p_Page, int p_iStartPos, int p_iLen, out StringBuilder p_strBuilder)
        {
            // Each byte becomes two uppercase hex digits, so bytes 0x0A, 0xFF give "0AFF". p_iLen
            // is compared with the index itself, so it acts as an end position rather than a
            // count. The loop also stops at the array end, and the method always returns true.
            p_strBuilder = new StringBuilder();
            for (int x = p_iStartPos; x < p_iLen && x < p_Page.Length; ++x)
            {
                p_strBuilder.Append(p_Page[x].ToString("X2"));
            }

            return true;
        }

        ///<summary>
        ///<para>Method Name     : readRefValue()</para>
        ///</summary>
        ///<returns>bool.</returns>
        ///<remarks> 
        ///  The method reads ref value and returns the map page and record number
        ///</remarks>
        private bool readRefValue(int p_iRefValue, ref int p_iMapPageNo, ref int p_iMapRecordNo)
        {
            // Both outputs are set to -1 before decoding, so a caller sees -1 for both if the
            // decoding throws.
            p_iMapPageNo = -1;
            p_iMapRecordNo = -1;
            try
            {
                // The high 16 bits hold the map page number. Example: 0x00030060 masked to
                // 0x00030000 and shifted right by 16 gives page 3.
                int iMapPageNo = (int)(p_iRefValue & 0xffff0000L);
                iMapPageNo = (int)iMapPageNo >> 16;
                p_iMapPageNo = iMapPageNo;
                // The low 16 bits, shifted right by 5, give the record number, so 0x0060 gives
                // record 3. Every value from 0x40 through 0x5F lands on record 2, because the low
                // 5 bits are dropped.
                int iMapRecordNo = p_iRefValue & (int)0xffff;
                iMapRecordNo = (int)iMapRecordNo >> 5;
                p_iMapRecordNo = iMapRecordNo;
                return true;
            }
            catch (Exception e)
            {
                if (m_objLogFile != null)
                {
                    m_objLogFile.Fatal("readRefValue : Exception reading ref value(refValue)=" + p_iRefValue.ToString()
                                    + "; Exception : " + e.Message);
                }
                return false;
            }
        }

        ///<summary>
        ///<para>Method Name     : recoverMails()</para>
        ///</summary>
        ///<returns>bool.</returns>
        ///<remarks> 
        ///  The method recovers the emails from the PST file.
        ///</remarks>
        private bool recoverMails()
        {
            BTreeDescLeafNode descNodeObj;
            BTreeIndexLeafNode indexNodeParent, indexNodeChild;
            MessageItem mailItemObj;
            int iItemCnt = 0;
            int iCurProgress = 0;
            int iEncryptionType = 0;
            int iIterRecover = 0;
            long lItemId = 0;
            long lListId = 0;
            try
            {
                // The mail table must exist before any row is added, so a failure here aborts the
                // whole pass.
                if (!initMailTable())
                {
                    return false;
                }
                // Descriptor 97 is handed to readNameToIDMapping before any item is read. If it is
                // absent, the pass continues without that mapping.
                if (SearchDescNodeRecord(97, out descNodeObj))
                {
                    readNameToIDMapping(ref descNodeObj);
                }

                if (ItemFound != null)
                {
                    ItemFound(35, 0);
                }

                // Each unique descriptor is one item: its DescID points to the descriptor block
                // and its ListID to the list block. Each block is looked up in the index and read
                // only when its offset plus size lies within fileSize, so a damaged record cannot
                // send a read past the file end.
                foreach (KeyValuePair<long, BTreeDescLeafNode> item in m_uniqueDescDictList)
                {
                    descNodeObj = item.Value;
                    try
                    {
                        iEncryptionType = 0;
                        lItemId = descNodeObj.DescID;
                        lListId = descNodeObj.ListID;
                        mailItemObj = new MessageItem();
                        if (lItemId > 0 && SearchIndexNodeRecord(lItemId, out indexNodeParent) && indexNodeParent.Offset + indexNodeParent.Size <= fileSize)
                        {
                            // readDescBlock reports the encryption type through iEncryptionType,
                            // which addRowToTable then receives. Its return value is ignored here,
                            // unlike in recoverContacts, so a row is added even if the block read
                            // fails.
                            readDescBlock(ref iEncryptionType, ref iIterRecover, ref indexNodeParent, ref mailItemObj);
                        }
                        if (lListId > 0 && SearchIndexNodeRecord(lListId, out indexNodeChild) && indexNodeChild.Offset + indexNodeChild.Size <= fileSize)
                        {
                            // readListBlock fills this dictionary, so it has to exist before the
                            // call.
                            mailItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();

                            readListBlock(ref iIterRecover, ref indexNodeChild, ref mailItemObj);
                        }
                        addRowToTable(ref mailItemObj, iEncryptionType, m_dTblEmail);
                        // Dropping the raw page bytes once the row is built stops memory from
                        // growing with the number of items.
                        mailItemObj.ByteArrPages = null;
                        if (ItemFound != null)
                        {
                            ++iItemCnt;
                            // Integer division spreads the items over 35 to 100. With 4 items the
                            // reports are 51, 67, 83 and 100. The counter only advances while a
                            // handler is attached.
                            iCurProgress = 35 + (iItemCnt * 65 / m_uniqueDescDictList.Count);
                            ItemFound(iCurProgress, 0);
                        }
                    }
                    catch (Exception e)
                    {
                        if (m_objLogFile != null)
                        {
                            m_objLogFile.Fatal("recoverMails : Exception recovering item(offset)=" + descNodeObj.FileOffset.ToString()
                                             + "; Exception : " + e.Message);
                        }
                        // One failing item ends the whole pass with false; rows already added stay
                        // in m_dTblEmail.
                        return false;
                    }
                }
                if (ItemFound != null)
                {
                    iCurProgress = 100;
                    ItemFound(iCurProgress, 0);
                }

                // Hex tag columns are renamed only after every row exists, using whatever
                // name-to-ID entries are loaded by then.
                getEmailTblActualName();
                reorderEmailTblColumn(new DataTable());
                if (m_objLogFile != null)
                {
                    m_objLogFile.Info("recoverMails : contact recovered successfully; Emails found = " + 0);
                }
                return true;
            }
            catch (Exception e)
            {
                if (m_objLogFile != null)
                {
                    m_objLogFile.Fatal("recoverMails : Exception recovering contacts; Exception : " + e.Message);
                }
                return false;
            }
        }

        ///<summary>
        ///<para>Method Name     : recoverContacts()</para>
        ///</summary>
        ///<returns>bool.</returns>
        ///<remarks> 
        ///  The method recovers the contacts of the PST file.
        ///</remarks>
        private bool recoverContacts()
        {
            BTreeDescLeafNode descNodeObj;
            BTreeIndexLeafNode indexNodeParent, indexNodeChild;
            MessageItem contItemObj;
            int iItemCnt = 0;
            int iCurProgress = 0;
            int iEncryptionType = 0;
            int iIterRecover = 0;
            long lItemId = 0;
            long lListId = 0;
            try
            {
                // Unlike recoverMails, this pass does not call initMailTable; it writes into
                // whatever m_dTblEmail already holds.
                if (SearchDescNodeRecord(97, out descNodeObj))
                {
                    readNameToIDMapping(ref descNodeObj);
                }

                if (ItemFound != null)
                {
                    ItemFound(35, 0);
                }

                foreach (System.Collections.Generic.KeyValuePair<long, BTreeDescLeafNode> item in m_uniqueDescDictList)
                {
                    descNodeObj = item.Value;
                    try
                    {
                        descNodeObj = item.Value;
                        iEncryptionType = 0;
                        lItemId = descNodeObj.DescID;
                        lListId = descNodeObj.ListID;
                        contItemObj = new MessageItem();
                        if (lItemId > 0 && SearchIndexNodeRecord(lItemId, out indexNodeParent) && indexNodeParent.Offset + indexNodeParent.Size <= fileSize)
                        {
                            // A descriptor block that fails to read skips the item entirely: no
                            // row is added and no progress is reported for it. Per-item progress
                            // can therefore stay below 100 until the closing report.
                            if (!readDescBlock(ref iEncryptionType, ref iIterRecover, ref indexNodeParent, ref contItemObj))
                            {
                                continue;
                            }
                        }
                        if (lListId > 0 && SearchIndexNodeRecord(lListId, out indexNodeChild) && indexNodeChild.Offset + indexNodeChild.Size <= fileSize)
                        {
                            contItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();

                            readListBlock(ref iIterRecover, ref indexNodeChild, ref contItemObj);
                        }
                        addRowToTable(ref contItemObj, iEncryptionType, m_dTblEmail);
                        contItemObj.ByteArrPages = null;
                        if (ItemFound != null)
                        {
                            ++iItemCnt;
                            iCurProgress = 35 + (iItemCnt * 65 / m_uniqueDescDictList.Count);
                            ItemFound(iCurProgress, 0);
                        }
                    }
                    catch (Exception e)
                    {
                        if (m_objLogFile != null)
                        {
                            m_objLogFile.Fatal(e.Message);
                            m_objLogFile.Fatal(e.StackTrace);
                        }
                        return false;
                    }
                }
                // Here renaming goes through getContTblActualName on m_dTblEmail. Progress reaches
                // 100 only after renaming and reordering, the reverse of the order in
                // recoverMails.
                getContTblActualName(m_dTblEmail);
                reorderContactTblColumn(new DataTable());
                if (ItemFound != null)
                {
                    iCurProgress = 100;
                    ItemFound(iCurProgress, 0);
                }
                if (m_objLogFile != null)
                {
                    m_objLogFile.Info("recoverContacts : contact recovered successfully; Contacts found = " + 0);
                }
                return true;
            }
            catch (Exception e)
            {
                if (m_objLogFile != null)
                {
                    m_objLogFile.Fatal(e.Message);
                    m_objLogFile.Fatal(e.StackTrace);
                }
                return false;
            }
        }

        /// <summary>
        /// This method recovers an item in 32bit pst.
        /// </summary>
        /// <param name="p_contactObj"></param>
        /// <param name="p_dataRowObj"></param>
        /// <param name="p_allAttachments"></param>
        internal override bool recoverItem(BTreeDescLeafNode p_contactObj,
            ref DataRow p_dataRowObj, out DataTable p_allAttachments, out DataTable p_allRecipient, ref int p_iMailItemType)
        {
            bool bRetVal = false;
            MessageItem p_contItemObj = null;
            p_allAttachments = null; p_allRecipient = null;
            // A fresh marker object on each call, so Ids recorded while recovering a previous item
            // are never retried for this one.
            m_TempLastValidObj = new BTreeDescLeafNode();
            // The node itself is tried first. recoverItemBase returns false when a block fails to
            // parse or the scan settings exclude the item's type.
            if (recoverItemBase(p_contactObj, ref p_dataRowObj, out p_allAttachments, out p_allRecipient, ref p_iMailItemType, ref p_contItemObj))
            {
                bRetVal = true;
            }
            else
            {
                // Child nodes are tried from last to first, stopping at the first one that
                // recovers. With three children, the order is index 2, 1, 0.
                int iIter = p_contactObj.ChildNodes != null ? p_contactObj.ChildNodes.Count : 0;
                BTreeDescLeafNode tempNode = null;
                while (!bRetVal && iIter > 0)
                {
                    tempNode = (BTreeDescLeafNode)p_contactObj.ChildNodes[--iIter];
                    if (tempNode != null)
                    {
                        if (recoverItemBase(tempNode, ref p_dataRowObj, out p_allAttachments, out p_allRecipient, ref p_iMailItemType, ref p_contItemObj))
                        {
                            bRetVal = true;
                        }
                    }
                }
            }
            if (!bRetVal)
            {
                // Last resort: 0x64 means some attempt found an index record. DescID then holds
                // the Id of the index node whose descriptor block parsed, and recoverItemBase
                // masks and looks it up again.
                if (m_TempLastValidObj.Id == 0x64 && m_TempLastValidObj.DescID > 0)
                {
                    if (recoverItemBase(m_TempLastValidObj, ref p_dataRowObj, out p_allAttachments, out p_allRecipient, ref p_iMailItemType, ref p_contItemObj))
                    {
                        bRetVal = true;
                    }
                }
            }
            // Embedded messages are processed whether or not bRetVal is true, using the item
            // object from the last attempt made.
            if (p_contItemObj.m_dictEmbeddedMessagesNodes != null && p_contItemObj.m_dictEmbeddedMessagesNodes.Count > 0)
            {
                p_contItemObj = recoverEmbeddedAttachments(ref p_allAttachments, p_contItemObj);
            }
            return bRetVal;
        }

        /// <summary>
        /// Adds one attachment row per embedded message node of the item. Each row carries a mapped
        /// object of the embedded message, its item type, and an Embedded flag of true. Rows
        /// already in the table are flagged false. Nested embedded messages are handled by
        /// recursion, and the passed item is returned as it was received.
        /// </summary>
        private MessageItem recoverEmbeddedAttachments(ref DataTable p_allAttachments, MessageItem f_contItemObj)
        {

            try
            {
                if (f_contItemObj.m_dictEmbeddedMessagesNodes != null && f_contItemObj.m_dictEmbeddedMessagesNodes.Count > 0)
                {
                    // The comma and type word are part of each column name itself. Existing rows
                    // are set to false so that only the rows added below read as embedded.
                    string strIsEmmbedColName = "Embedded,bool";
                    if (p_allAttachments != null && p_allAttachments.Columns.Contains(strIsEmmbedColName) == false)
                    {
                        p_allAttachments.Columns.Add(strIsEmmbedColName, typeof(Boolean));
                    }
                    if (p_allAttachments.Rows.Count > 0)
                    {
                        for (int iRowInc = 0; iRowInc < p_allAttachments.Rows.Count; iRowInc++)
                        {
                            p_allAttachments.Rows[iRowInc][strIsEmmbedColName] = false;
                        }
                    }
                    string strObjCol = "EmbeddedMessageObj,object";
                    string strDType = "EmbeddedMessageType,int";
                    foreach (var item in f_contItemObj.m_dictEmbeddedMessagesNodes)
                    {
                        BTreeDescLeafNode tempNode = item.Value;
                        MessageItem p_emeddItem = null;
                        DataTable p_emedAllAttachments = null;
                        DataTable p_emedAllRecipients = null;
                        DataRow p_embedRow = null;
                        DataTable p_embedTable = new DataTable();
                        p_embedRow = p_embedTable.NewRow();
                        // 4 stays the row's item type unless recoverItemBase changes it, or
                        // readDescBlock changes it in preview mode, since both receive it by
                        // reference.
                        int iTempItemType = 4;//Default for Embedded Msgs.
                        // Outside preview mode, the embedded message is recovered like a top-level
                        // item, including its attachments, recipients and type filtering. The
                        // result is not checked, so a rejected or failed item still gets a row.
                        if (!PSTReaderManager.IsPreview)
                        {
                            recoverItemBase(tempNode, ref p_embedRow, out p_emedAllAttachments, out p_emedAllRecipients, ref iTempItemType, ref p_emeddItem);
                        }
                        else
                        {
                            // This mask clears both the lowest bit and the sign bit: 0x21 becomes
                            // 0x20, and a negative Id becomes non-negative before the > 0 test.
                            long lItemId = tempNode.DescID & 0x7FFFFFFFFFFFFFFE;
                            long lListId = tempNode.ListID & 0x7FFFFFFFFFFFFFFE;
                            int iEncryptionType = 0;
                            // With scan type 1, FindRecord is called before the lookup, just as in
                            // recoverItemBase.
                            if (m_iScanType == 1)
                            {
                                FindRecord(tempNode.Id, lItemId, lListId);
                            }

                            BTreeIndexLeafNode indexNodeParent;
                            MessageItem previewItemObj = new MessageItem();
                            // In preview mode only the descriptor block is read, and it is read
                            // into a separate item object. No attachments or recipients are
                            // built for the embedded message.
                            if (lItemId > 0 && SearchIndexNodeRecord(lItemId, out indexNodeParent) && indexNodeParent.Offset + indexNodeParent.Size <= fileSize && readDescBlock(ref iTempItemType, ref iEncryptionType, ref indexNodeParent, ref previewItemObj))
                            {
                                ReadDataRowFromMessageItem(ref previewItemObj, ref p_embedRow);
                            }
                        }
                        // The row is added to its own one-row table before MapObjectByItemType
                        // receives it.
                        p_embedTable.Rows.Add(p_embedRow);
                        // Nesting is handled recursively, so inner embedded messages go into the
                        // embedded item's own attachment table, not the outer one. Only
                        // non-preview mode reaches this, because p_emeddItem stays null in preview
                        // mode.
                        if (p_emeddItem != null && p_emeddItem.m_dictEmbeddedMessagesNodes != null && p_emeddItem.m_dictEmbeddedMessagesNodes.Count > 0)
                        {
                            p_emeddItem = recoverEmbeddedAttachments(ref p_emedAllAttachments, p_emeddItem);
                        }
                        object p_objEmbeddItem = null;
                        p_objEmbeddItem = MapObjectByItemType(tempNode, p_emedAllAttachments, p_emedAllRecipients, p_embedRow, iTempItemType, ref p_objEmbeddItem);
                        // The object and type columns are added on the first embedded message.
                        // Rows that existed before hold DBNull in them.
                        if (!p_allAttachments.Columns.Contains(strObjCol))
                        {
                            p_allAttachments.Columns.Add(strObjCol, typeof(System.Object));
                        }
                        if (!p_allAttachments.Columns.Contains(strDType))
                        {
                            p_allAttachments.Columns.Add(strDType, typeof(System.Int32));
                        }
                        DataRow p_dRow = p_allAttachments.NewRow();
                        p_dRow[strObjCol] = p_objEmbeddItem;
                        p_dRow[strDType] = iTempItemType;
                        p_dRow[strIsEmmbedColName] = true;
                        p_allAttachments.Rows.Add(p_dRow);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed. Rows added before it remain, and the item
                // is returned unchanged.
                if (m_objLogFile != null)
                {
                    m_objLogFile.Fatal(e.Message);
                    m_objLogFile.Fatal(e.StackTrace);
                }
            }
            return f_contItemObj;
        }


        /// <summary>
        /// Rebuilds one item from a descriptor node. It reads the descriptor block, applies the
        /// scan-type filter, then reads the list block, and finally fills p_dataRowObj and hands
        /// out the item's attachment and recipient tables. Each block read falls back to the index
        /// node's children. m_TempLastValidObj is updated on the way, so recoverItem can retry from
        /// it.
        /// </summary>
        internal bool recoverItemBase(BTreeDescLeafNode p_contactObj,
            ref DataRow p_dataRowObj, out DataTable p_allAttachments, out DataTable p_allRecipient, ref int p_iMailItemType, ref MessageItem p_contItemObj)
        {
            BTreeIndexLeafNode indexNodeParent, indexNodeChild;
            BTreeIndexLeafNode indexNodeChildTemp = null;
            int iEncryptionType = 0;
            long lItemId = 0;
            long lListId = 0;
            bool bRecovered = false;
            p_allAttachments = null; p_allRecipient = null;
            try
            {
                // Item type starts at 0 and changes only when a descriptor block is read; the type
                // filter below uses whatever value results.
                p_iMailItemType = 0;
                // The lowest bit of each Id is cleared before lookup, so 0x4D becomes 0x4C. The
                // 32-bit mask also drops every bit above bit 31.
                lItemId = p_contactObj.DescID & 0xFFFFFFFE;

                lListId = p_contactObj.ListID & 0xFFFFFFFE;
                p_contItemObj = new MessageItem();
                if (m_iScanType == 1)
                {
                    FindRecord(p_contactObj.Id, lItemId, lListId);
                }
                if (lItemId > 0 && SearchIndexNodeRecord(lItemId, out indexNodeParent) && indexNodeParent.Offset + indexNodeParent.Size <= fileSize)
                {
                    // 100 (0x64) marks that an index record was found, which recoverItem checks
                    // before its last-resort retry.
                    m_TempLastValidObj.Id = 100;
                    if (!readDescBlock_Buffered(ref p_iMailItemType, ref iEncryptionType, ref indexNodeParent, ref p_contItemObj))
                    {
                        bRecovered = false;
                        // If the block itself fails, the children are tried from last to first.
                        // Type and encryption are reset to -1 and a new item object is made each
                        // time, so a half-parsed attempt leaves nothing behind.
                        int iIter = indexNodeParent.ChildNodes != null ? indexNodeParent.ChildNodes.Count : 0;
                        while (!bRecovered && iIter > 0)
                        {
                            indexNodeChildTemp = (BTreeIndexLeafNode)indexNodeParent.ChildNodes[--iIter];
                            p_iMailItemType = -1;
                            iEncryptionType = -1;
                            p_contItemObj = new MessageItem();
                            if (indexNodeChildTemp != null)
                            {
                                if (readDescBlock_Buffered(ref p_iMailItemType, ref iEncryptionType, ref indexNodeChildTemp, ref p_contItemObj))
                                {
                                    // The parent's Id is recorded, not the child's, so a later
                                    // retry looks up the parent again.
                                    m_TempLastValidObj.DescID = indexNodeParent.Id;
                                    bRecovered = true;
                                }
                            }
                        }
                        if (!bRecovered)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        m_TempLastValidObj.DescID = indexNodeParent.Id;
                    }

                    // Whichever attempt succeeded supplies the encryption type stored on the item.
                    p_contItemObj.EnryptionType = iEncryptionType;
                }
                // Setting bAddToDataRow to true means the item is rejected. Each known type is
                // rejected when its scan flag is false: with m_bMail false, mail items return
                // false before their list block is read. Other types pass, and so does every item
                // when m_oScanObj is null.
                bool bAddToDataRow = false;

                if (m_oScanObj != null)
                {
                    switch (p_iMailItemType)
                    {
                        case (int)StorageClass.eMessageType.MailItem:
                            if (m_oScanObj.m_bMail)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        case (int)StorageClass.eMessageType.AppointmentItem:
                            if (m_oScanObj.m_bCalendar)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        case (int)StorageClass.eMessageType.ContactItem:
                            if (m_oScanObj.m_bContact)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        case (int)StorageClass.eMessageType.JournalItem:
                            if (m_oScanObj.m_bJournal)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        case (int)StorageClass.eMessageType.NoteItem:
                            if (m_oScanObj.m_bNote)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        case (int)StorageClass.eMessageType.TaskItem:
                            if (m_oScanObj.m_bTask)
                            {
                            }
                            else
                            {
                                bAddToDataRow = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
                if (bAddToDataRow)
                {
                    return false;
                }
                // The list block gets the same fallback, trying children from last to first. Each
                // attempt gets a fresh dictionary, so entries from a failed attempt are discarded.
                if (lListId > 0 && SearchIndexNodeRecord(lListId, out indexNodeChild)
                    && indexNodeChild.Offset + indexNodeChild.Size <= fileSize)
                {
                    p_contItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                    if (!readListBlock_Buffered(ref iEncryptionType, ref indexNodeChild, ref p_contItemObj))
                    {
                        bRecovered = false;
                        int iIter = indexNodeChild.ChildNodes != null ? indexNodeChild.ChildNodes.Count : 0;
                        while (!bRecovered && iIter > 0)
                        {
                            indexNodeChildTemp = (BTreeIndexLeafNode)indexNodeChild.ChildNodes[--iIter];
                            p_contItemObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                            if (indexNodeChildTemp != null)
                            {
                                if (readListBlock_Buffered(ref iEncryptionType, ref indexNodeChildTemp, ref p_contItemObj))
                                {
                                    m_TempLastValidObj.ListID = indexNodeChild.Id;
                                    bRecovered = true;
                                }
                            }
                        }
                        if (!bRecovered)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        m_TempLastValidObj.ListID = indexNodeChild.Id;
                    }
                }
                // The caller's row is filled only after both blocks have parsed or been skipped.
                // The attachment and recipient tables are handed out as the item built them, and
                // stay null when it built none.
                ReadDataRowFromMessageItem(ref p_contItemObj, ref p_dataRowObj);
                if (p_contItemObj.attachmentObjectTable != null)
                {
                    p_allAttachments = p_contItemObj.attachmentObjectTable;
                }
                if (p_contItemObj.recipientTable != null)
                {
                    p_allRecipient = p_contItemObj.recipientTable;
                }
                // The raw page bytes are released once the row holds the values.
                p_contItemObj.ByteArrPages = null;

                return true;
            }
            catch (Exception e)
            {
                if (m_objLogFile != null)
                {
                    m_objLogFile.Fatal("recoverContacts : Exception recovering contacts; Exception : " + e.Message);
                }
                return false;
            }
        }

        #endregion Recovery Methods

        #region DataTable Methods

        /// <summary>
        /// Renames m_dTblEmail columns whose names parse as hex tags to readable field names. Names
        /// come from the name-to-ID entries first, then from getItemNameFrmItemType, and otherwise
        /// a numbered placeholder is used. Returns false only when the table is null.
        /// </summary>
        private bool getEmailTblActualName()
        {
            int iUnknownColInc = 0;
            int iColValue = 0;
            NameToIDEntry idToNameObj;
            if (m_dTblEmail != null)
            {
                for (int iEmailColInc = 0; iEmailColInc < m_dTblEmail.Columns.Count; ++iEmailColInc)
                {
                    DataColumn dColObj = m_dTblEmail.Columns[iEmailColInc];
                    try
                    {
                        // Column names are parsed as hex, so "8005" becomes 0x8005. Names that are
                        // not hex, such as a column already renamed, are skipped.
                        iColValue = int.Parse(dColObj.ColumnName, System.Globalization.NumberStyles.AllowHexSpecifier);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    string strFieldName = string.Empty;
                    // An entry either redirects the tag to another numeric id (iValue not -1),
                    // which is then named by getItemNameFrmItemType, or supplies the name string
                    // directly.
                    if (m_IDToNameDictList.TryGetValue(iColValue, out idToNameObj))
                    {
                        if (idToNameObj.iValue != -1)
                        {
                            iColValue = idToNameObj.iValue;      //convert to id type
                        }
                        else
                        {
                            strFieldName = idToNameObj.data;     //name directly found
                        }
                    }
                    if (strFieldName == string.Empty)
                    {
                        if (getItemNameFrmItemType(iColValue, ref strFieldName) == false)
                        {
                            ++iUnknownColInc;
                            // An unnamed tag gets a numbered placeholder: the first unknown tag
                            // 0x8005 becomes "#PrinoVex_Recovered_Field_#1-8005". After a
                            // redirect, the hex part shows the redirected id.
                            strFieldName = "#PrinoVex_Recovered_Field_#" + iUnknownColInc.ToString()
                                            + "-" + iColValue.ToString("x");
                        }
                    }
                    // A column is renamed only if no column already has that name. A second column
                    // resolving to the same name keeps its hex name, although the placeholder
                    // counter may already have advanced for it.
                    if (m_dTblEmail.Columns.IndexOf(strFieldName) == -1)
                    {
                        dColObj.ColumnName = strFieldName;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same renaming as getEmailTblActualName to the given table. Returns false
        /// only when the table is null.
        /// </summary>
        private bool getContTblActualName(DataTable p_dTblObj)
        {
            int iUnknownColInc = 0;
            int iColValue = 0;
            NameToIDEntry idToNameObj;
            if (p_dTblObj != null)
            {
                for (int iEmailColInc = 0; iEmailColInc < p_dTblObj.Columns.Count; ++iEmailColInc)
                {
                    DataColumn dColObj = p_dTblObj.Columns[iEmailColInc];
                    try
                    {
                        iColValue = int.Parse(dColObj.ColumnName, System.Globalization.NumberStyles.AllowHexSpecifier);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    string strFieldName = string.Empty;
                    if (m_IDToNameDictList.TryGetValue(iColValue, out idToNameObj))
                    {
                        if (idToNameObj.iValue != -1)
                        {
                            iColValue = idToNameObj.iValue;      //convert to id type
                        }
                        else
                        {
                            strFieldName = idToNameObj.data;     //name directly found
                        }
                    }
                    if (strFieldName == string.Empty)
                    {
                        if (getItemNameFrmItemType(iColValue, ref strFieldName) == false)
                        {
                            ++iUnknownColInc;
                            strFieldName = "#PrinoVex_Recovered_Field_#" + iUnknownColInc.ToString()
                                            + "-" + iColValue.ToString("x");
                        }
                    }
                    if (p_dTblObj.Columns.IndexOf(strFieldName) == -1)
                    {
                        dColObj.ColumnName = strFieldName;
                    }
                }
                return true;
            }
            return false;
        }

        #endregion DataTable Methods
    }
}
