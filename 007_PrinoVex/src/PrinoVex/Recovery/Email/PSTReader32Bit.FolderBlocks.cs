/*
 * Turns encrypted table blocks of the store file into parsed pages, and builds the folder,
 * folder-content and folder-hierarchy DataTables that later recovery steps read. The three block
 * readers fill a MessageItem's ByteArrPages and PDataPages and then parse mapping records into the
 * item type. The folder readers add rows keyed by a decimal "Folder ID" string, and create
 * synthetic descriptor nodes and placeholder rows for folders that can't be read. setFolderPath
 * runs over the filled m_dTblFolders and m_dTblHierarchy tables to derive parent IDs, absolute
 * paths and a deleted flag. The remaining methods cross-check index offsets against generic items,
 * scan the raw file for block IDs, write debug CSVs when the debug directory exists, and
 * round-trip objects through XML.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Linq;
using log4net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using PrinoVex.Recovery.Email;
using TORTEZA.SysReader2Helper;


namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Decrypts the leaf node's pages into p_tempTblObj, parses the page metadata and then the
        /// mapping records, which set p_iMailItemType. Each step works on the lists the step before
        /// it filled, so the order can't change. Any step returning false stops the chain with
        /// false. An exception is logged together with the node's file offset and also yields
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readCompressibleBCBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_DIDNodeObj, ref MessageItem p_tempTblObj)
        {
            try
            {
                //-----Decrypt leaf DID node-------------------------------------
                p_tempTblObj.ByteArrPages = new ArrayList();
                // Mode 1 is the decryption mode used for this block kind; readStrongBCBlock runs
                // the same pipeline with mode 2.
                if (!decryptNodePage(1, p_DIDNodeObj, ref p_tempTblObj))
                {
                    return false;
                }
                // PDataPages is replaced only after decryption succeeds, so readPageMetaData
                // starts from an empty list rather than pages left from an earlier block read into
                // the same MessageItem.
                p_tempTblObj.PDataPages = new ArrayList();
                //-----Read the page meta data-----------------------------------
                if (!readPageMetaData(0, ref p_tempTblObj))
                {
                    return false;
                }
                //-----Read mapping records from the table-----------------------
                if (!readMappingRecord(ref p_iMailItemType, ref p_tempTblObj))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ee)
            {
                m_objLogFile.Fatal("readCompressibleBCBlock : Exception recovering Compressible BC block(offset)=" + p_DIDNodeObj.Offset.ToString() + "; Exception : " + ee.Message);
                return false;
            }
        }
        /// <summary>
        /// Works like readStrongBCBlock, except that the caller supplies the raw block bytes
        /// instead of having the node's pages read. The buffer is decrypted in place and becomes
        /// the only page. A null or empty buffer returns false before anything is touched or
        /// logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readStrongBlock_Buffer(ref byte[] p_bytArrStrong, ref int p_iMailItemType, ref BTreeIndexLeafNode p_DIDNodeObj, ref MessageItem p_tempTblObj)
        {
            if (p_bytArrStrong == null || p_bytArrStrong.Length == 0)
            {
                return false;
            }

            try
            {
                p_tempTblObj.ByteArrPages = new ArrayList();
                // Decryption uses the node's Id and Size. Because the buffer is passed by ref, the
                // caller's array holds the decrypted bytes afterwards.
                if (!DecryptStrongBlk(p_DIDNodeObj.Id, p_DIDNodeObj.Size, ref p_bytArrStrong))
                {
                    return false;
                }
                // The page is added after decryption, so it holds plaintext, and it is the same
                // array object the caller owns.
                p_tempTblObj.ByteArrPages.Add(p_bytArrStrong);
                p_tempTblObj.PDataPages = new ArrayList();
                
                //-----Read the page meta data-----------------------------------
                if (!readPageMetaData(0, ref p_tempTblObj))
                {
                    return false;
                }
                
                //-----Read mapping records from the table-----------------------
                if (236 == p_bytArrStrong[2] && 188 == p_bytArrStrong[3])
                {
                    if (!readMappingRecord(ref p_iMailItemType, ref p_tempTblObj))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                // Unlike readCompressibleBCBlock, this logs the message and the stack trace as two
                // entries and leaves out the node offset.
                m_objLogFile.Fatal(ee.Message);
                m_objLogFile.Fatal(ee.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Same decrypt, metadata and mapping-record pipeline as readCompressibleBCBlock, but pages
        /// are decrypted with mode 2. A false from any step, or an exception (logged with its stack
        /// trace), returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readStrongBCBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_DIDNodeObj, ref MessageItem p_tempTblObj)
        {
            try
            {
                //-----Decrypt leaf DID node-------------------------------------
                p_tempTblObj.ByteArrPages = new ArrayList();
                if (!decryptNodePage(2, p_DIDNodeObj, ref p_tempTblObj))
                {
                    return false;
                }
                p_tempTblObj.PDataPages = new ArrayList();
                //-----Read the page meta data-----------------------------------
                if (!readPageMetaData(0, ref p_tempTblObj))
                {
                    return false;
                }
                //-----Read mapping records from the table-----------------------
                if (!readMappingRecord(ref p_iMailItemType, ref p_tempTblObj))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ee)
            {
                m_objLogFile.Fatal(ee.Message);
                m_objLogFile.Fatal(ee.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Writes the folder, email and hierarchy tables to three CSV files, but only when the
        /// debug directory exists. Each table has its own try block, so a failure on one file still
        /// lets the others be written, and every exception is swallowed. Each file has a header of
        /// column names, then one line per row. Every value is followed by a comma, so each line
        /// ends with a trailing comma.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintFolderNEmailDetails()
        {
            try
            {
                if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
                {
                    FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Folder Details.csv");
                    // CreateText replaces any file left by an earlier run.
                    StreamWriter sWriter = fInfo.CreateText();
                    foreach (DataColumn dColumn in m_dTblFolders.Columns)
                    {
                        sWriter.Write("{0},", dColumn.ColumnName);
                    }
                    sWriter.Write("\n");
                    foreach (DataRow dRow in m_dTblFolders.Rows)
                    {
                        foreach (DataColumn dColumn in m_dTblFolders.Columns)
                        {
                            sWriter.Write("{0},", dRow[dColumn.ColumnName]);
                        }
                        sWriter.Write("\n");
                    }
                    sWriter.Close();
                    sWriter = null;
                    fInfo = null;
                }
            }
            catch (Exception)
            { }

            try
            {
                if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
                {
                    FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Email Details.csv");
                    StreamWriter sWriter = fInfo.CreateText();
                    foreach (DataColumn dColumn in m_dTblEmail.Columns)
                    {
                        sWriter.Write("{0},", dColumn.ColumnName);
                    }
                    sWriter.Write("\n");
                    foreach (DataRow dRow in m_dTblEmail.Rows)
                    {
                        foreach (DataColumn dColumn in m_dTblEmail.Columns)
                        {
                            sWriter.Write("{0},", dRow[dColumn.ColumnName]);
                        }
                        sWriter.Write("\n");
                    }
                    sWriter.Close();
                    sWriter = null;
                    fInfo = null;
                }
            }
            catch (Exception)
            { }

            try
            {
                if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
                {
                    FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Hiearachy Details.csv");
                    StreamWriter sWriter = fInfo.CreateText();
                    foreach (DataColumn dColumn in m_dTblHierarchy.Columns)
                    {
                        sWriter.Write("{0},", dColumn.ColumnName);
                    }
                    sWriter.Write("\n");
                    foreach (DataRow dRow in m_dTblHierarchy.Rows)
                    {
                        foreach (DataColumn dColumn in m_dTblHierarchy.Columns)
                        {
                            sWriter.Write("{0},", dRow[dColumn.ColumnName]);
                        }
                        sWriter.Write("\n");
                    }
                    sWriter.Close();
                    sWriter = null;
                    fInfo = null;
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Completes m_dTblFolders after the folder and hierarchy tables have been filled. Each row
        /// gets a cleaned name, a Parent ID from its descriptor node, an Absolute Path built from
        /// its parent's path, and an "Is Deleted" flag. Returns false only when the folders table
        /// is null or the setup throws. A row that throws is skipped and the loop goes on, so the
        /// method can return true with some rows left incomplete.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool setFolderPath()
        {
            if (m_dTblFolders == null)
            {
                return false;
            }

            try
            {
                // All four columns are created as strings, because the code below reads them back
                // with (string) casts.
                if (!m_dTblFolders.Columns.Contains("Parent ID"))
                {
                    m_dTblFolders.Columns.Add("Parent ID", typeof(string));
                }
                if (!m_dTblFolders.Columns.Contains("Absolute Path"))
                {
                    m_dTblFolders.Columns.Add("Absolute Path", typeof(string));
                }
                if (!m_dTblFolders.Columns.Contains("Is Deleted"))
                {
                    m_dTblFolders.Columns.Add("Is Deleted", typeof(string));
                }
                if (!m_dTblFolders.Columns.Contains("3001"))
                {
                    m_dTblFolders.Columns.Add("3001", typeof(string));
                }
                DataRow[] dRows;
                // Rows are processed in ascending Folder ID order so that, where possible, a
                // parent's Absolute Path is already set before its children are built from it. The
                // IDs are ordered by digit count and then by text, so "34" comes before "290".
                dRows = m_dTblFolders.Select("", "[Folder ID] asc").OrderBy(r => r["Folder ID"].ToString().Length).ThenBy(r => r["Folder ID"].ToString(), StringComparer.Ordinal).ToArray();

                for (int i = 0; i < dRows.Length; i++)
                {
                    try
                    {
                        string strFldName;
                        // A DBNull name makes this cast throw. The per-row catch then skips the
                        // whole row, leaving its Parent ID, path and deleted flag unset.
                        strFldName = (string)dRows[i]["3001"];
                        // Characters that would break a path become underscores for reader
                        // instances, and are percent-escaped otherwise. "%" is replaced first so
                        // escapes added later aren't escaped again: "50%/x" becomes "50%25%2Fx",
                        // or "50__x" for a reader instance.
                        if (m_IsReadersInstance)
                        {
                            strFldName = strFldName.Replace("%", "_").Replace("/", "_").Replace(@"\", "_");
                        }
                        else
                        {
                            strFldName = strFldName.Replace("%", "%25").Replace("/", "%2F").Replace(@"\", "%5C");
                        }
                        dRows[i]["3001"] = strFldName;
                        long parentFldID = 0;
                        // Folder IDs are decimal strings, as addDefaultFolderObject writes them. A
                        // non-numeric ID throws here and the row is skipped.
                        long folderFldID = Int64.Parse((string)dRows[i]["Folder ID"]);
                        BTreeDescLeafNode bd;
                        // With no descriptor found, parentFldID stays 0 and Parent ID is left
                        // unset, so the parent lookup below searches for folder 0.
                        if (SearchDescNodeRecord(folderFldID, out bd))
                        {
                            parentFldID = bd.ParentID;
                            dRows[i]["Parent ID"] = parentFldID.ToString();
                        }
                        // Every folder starts as deleted. The flag is cleared only for the root,
                        // or when the parent's hierarchy table still lists the folder.
                        dRows[i]["Is Deleted"] = "1";
                        // Folder 0x122 is the root: its name and path both become ROOT_NAME and it
                        // is never marked deleted. addDefaultFolderObject gives the same ID the
                        // same name.
                        if (folderFldID == (long)0x122)
                        {
                            dRows[i]["3001"] = PSTReaderManager.ROOT_NAME;
                            dRows[i]["Absolute Path"] = PSTReaderManager.ROOT_NAME;
                            dRows[i]["Is Deleted"] = "0";
                        }
                        else
                        {
                            long t_fID, t_pID;
                            long t_tpFldID, fInt;
                            t_fID = folderFldID;
                            t_pID = parentFldID;
                            // Linear search for the parent row. The path is the parent's path, a
                            // backslash, then this folder's name: a parent path "Root" and name
                            // "Inbox" give "Root\Inbox". If the parent's path is still DBNull, it
                            // concatenates as empty and the result is "\Inbox". If no parent row
                            // exists, the path stays unset.
                            for (int j = 0; j < dRows.Length; j++)
                            {
                                fInt = Int64.Parse((string)dRows[j]["Folder ID"]);
                                if (fInt == parentFldID)
                                {
                                    if (dRows[j]["Absolute Path"] != DBNull.Value)
                                    {
                                        string.IsNullOrEmpty((string)dRows[j]["Absolute Path"]);
                                    }
                                    dRows[i]["Absolute Path"] = dRows[j]["Absolute Path"] + @"\" + dRows[i]["3001"];
                                    break;
                                }
                            }
                            // readHiearachyFolderBlock stores the owning folder in "Folder ID" and
                            // each listed child in "67f2". A row whose child is this folder and
                            // whose owner is its parent means the parent still lists the folder,
                            // so it counts as not deleted. A row that fails to parse is skipped on
                            // its own.
                            for (int j = 0; j < m_dTblHierarchy.Rows.Count; j++)
                            {
                                try
                                {
                                    t_tpFldID = Int64.Parse((string)m_dTblHierarchy.Rows[j]["67f2"]);
                                    t_pID = Int64.Parse((string)m_dTblHierarchy.Rows[j]["Folder ID"]);
                                    string strDispName = (string)m_dTblHierarchy.Rows[j]["3001"];
                                    if (t_fID == t_tpFldID && t_pID == parentFldID)
                                    {
                                        dRows[i]["Is Deleted"] = "0";
                                        break;
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                    catch (Exception) { }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Tries to read a folder object from the descriptor node. If that fails, it tries the
        /// node's children from last to first and stops at the first success. When nothing can be
        /// read, addDefaultFolderObject adds a placeholder for the node's Id. The return value
        /// tells whether a real folder object was read. The table is created if null, and the ref
        /// parameter hands it back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readNormalFolderBlock(BTreeDescLeafNode p_FldDescNode, ref DataTable p_dTblFolders)
        {
            BTreeDescLeafNode bTreeTmpFldDescNode;
            bool bIsFetch = false;
            if (p_dTblFolders == null)
            {
                p_dTblFolders = new DataTable();
            }

            // The local copy is what gets passed by ref, so if readFolderObject reassigns it,
            // p_FldDescNode still supplies the original Id for the fallback.
            bTreeTmpFldDescNode = p_FldDescNode;

            //Using Parent Node
            if (readFolderObject(ref bTreeTmpFldDescNode, ref p_dTblFolders))
            {
                bIsFetch = true;
            }
            else
            {
                int iArrLstCnt;
                iArrLstCnt = (bTreeTmpFldDescNode.ChildNodes != null) ? bTreeTmpFldDescNode.ChildNodes.Count : 0;
                BTreeDescLeafNode bTmpFldDescNode = null;
                while (!bIsFetch && iArrLstCnt > 0)
                {
                    // The pre-decrement visits indexes Count-1 down to 0, so the last child is
                    // tried first.
                    bTmpFldDescNode = (BTreeDescLeafNode)bTreeTmpFldDescNode.ChildNodes[--iArrLstCnt];
                    if (readFolderObject(ref bTmpFldDescNode, ref p_dTblFolders))
                    {
                        bIsFetch = true;
                    }
                }
            }

            if (!bIsFetch)
            {
                addDefaultFolderObject(p_FldDescNode.Id, ref p_dTblFolders);
            }
            return bIsFetch;
        }
        /// <summary>
        /// Adds a placeholder row for a folder whose object couldn't be read, creating the Folder
        /// ID and 3001 columns if needed. A folder with a descriptor is named "Recovered folder N",
        /// or dropped without a row when its parent lies outside IPM_ROOT_ID to MAX_FOLDER_ID. A
        /// folder without a descriptor gets a name, a chosen parent and a synthetic descriptor node
        /// in m_uniqueDescDictList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addDefaultFolderObject(Int64 folderID, ref DataTable p_dTblFolders)
        {
            DataRow dRow = p_dTblFolders.NewRow();

            if (!p_dTblFolders.Columns.Contains("Folder ID"))
            {
                p_dTblFolders.Columns.Add("Folder ID", typeof(string));
            }
            if (p_dTblFolders.Columns.Contains("Folder ID"))
            {
                dRow["Folder ID"] = folderID.ToString();
            }
            if (!p_dTblFolders.Columns.Contains("3001"))
            {
                p_dTblFolders.Columns.Add("3001", typeof(string));
            }
            BTreeDescLeafNode bTreeDescLeafNode;
            if (SearchDescNodeRecord(folderID, out bTreeDescLeafNode))
            {
                if (bTreeDescLeafNode.ParentID < PSTReaderManager.IPM_ROOT_ID || bTreeDescLeafNode.ParentID > PSTReaderManager.MAX_FOLDER_ID)
                {
                    // Returns before Rows.Add, so the new row is discarded and
                    // m_RecoveredFolderCount is unchanged.
                    return;
                }
                else
                {
                    if (p_dTblFolders.Columns.Contains("3001"))
                    {
                        // Post-increment: with the counter at 0 the name is "Recovered folder 0",
                        // and the counter becomes 1.
                        dRow["3001"] = "Recovered folder " + (m_RecoveredFolderCount++);
                    }
                }
            }
            else
            {
                if (p_dTblFolders.Columns.Contains("3001"))
                {
                    // Numbered as an orphan first. The special IDs below take fixed names and
                    // decrement the counter, so they don't use up an orphan number.
                    dRow["3001"] = "Orphan folder " + (m_OrphanFolderCount++);
                }
                BTreeDescLeafNode bTreeTmpDescLeafNode;
                BTreeDescLeafNode bTreeTmpDescLeafNode2;
                // Default parent for orphans when none of the cases below picks another.
                Int64 tmpParentID = 0x8022;

                if (folderID == 0x122)
                {
                    tmpParentID = PSTReaderManager.IPM_ROOT_ID;
                    m_OrphanFolderCount--;
                    if (p_dTblFolders.Columns.Contains("3001"))
                    {
                        dRow["3001"] = PSTReaderManager.ROOT_NAME;
                    }
                }
                else if (folderID == 0x20A2)
                {
                    tmpParentID = PSTReaderManager.IPM_ROOT_ID;
                    m_OrphanFolderCount--;
                    if (p_dTblFolders.Columns.Contains("3001"))
                    {
                        dRow["3001"] = "Root - Mailbox";
                    }
                }
                else if (folderID == 0x2142)
                {
                    tmpParentID = 0x20A2;
                    m_OrphanFolderCount--;
                    if (p_dTblFolders.Columns.Contains("3001"))
                    {
                        dRow["3001"] = "IPM_SUBTREE";
                    }
                }
                else if (folderID == 0x8022)
                {
                    // If 0x2142 or 0x20A2 exists, 0x8022 goes under 0x2142 and keeps its orphan
                    // name. Otherwise it becomes a top-level "Top of Personal Folders" under
                    // IPM_ROOT_ID.
                    if (SearchDescNodeRecord(0x2142, out bTreeTmpDescLeafNode) || SearchDescNodeRecord(0x20A2, out bTreeTmpDescLeafNode2))
                    {
                        tmpParentID = 0x2142;
                    }
                    else
                    {
                        tmpParentID = PSTReaderManager.IPM_ROOT_ID;
                        m_OrphanFolderCount--;
                        if (p_dTblFolders.Columns.Contains("3001"))
                        {
                            dRow["3001"] = "Top of Personal Folders";
                        }
                    }
                }
                else if (SearchDescNodeRecord(0x2142, out bTreeTmpDescLeafNode) && bTreeTmpDescLeafNode.ParentID == 0x20A2)
                {
                    tmpParentID = 0x2142;
                }
                else if (SearchDescNodeRecord(0x8022, out bTreeTmpDescLeafNode) && bTreeTmpDescLeafNode.ParentID == PSTReaderManager.IPM_ROOT_ID)
                {
                    tmpParentID = 0x8022;
                }

                // Synthetic descriptor with no file location. Its only meaningful fields are the
                // folder's Id and the chosen ParentID.
                bTreeDescLeafNode = new BTreeDescLeafNode();
                bTreeDescLeafNode.FileOffset = 0;
                bTreeDescLeafNode.Id = folderID;
                bTreeDescLeafNode.DescID = 0;
                bTreeDescLeafNode.ListID = 0;
                bTreeDescLeafNode.Unknown2 = 0;
                bTreeDescLeafNode.ParentID = (int)tmpParentID;
                m_uniqueDescDictList.Add(folderID, bTreeDescLeafNode);
            }
            p_dTblFolders.Rows.Add(dRow);
        }
        /// <summary>
        /// Adds one row to the email table for each row of the content table whose descriptor is
        /// conFID. Each row records the owning folder fID and the row's 67f2 value. Returns false
        /// when the descriptor isn't found or the table context can't be read. The email table may
        /// still have been created by then.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readContentFolderBlock(Int64 fID, Int64 conFID, ref DataTable p_dTblEmail)
        {
            BTreeDescLeafNode bTreeDescLeafNode;
            DataTable dTblContentItm = new DataTable();
            if (p_dTblEmail == null)
            {
                p_dTblEmail = new DataTable();
            }
            // For scan type 1 the node B-tree is searched from its root first. The result isn't
            // used here, so only the call's side effects matter before the descriptor lookup.
            if (m_iScanType == 1)
            {
                //Searching node index from root
                SearchRecord32Bit(conFID, m_BrefNodeBTreeRootNode);
            }
            if (SearchDescNodeRecord(conFID, out bTreeDescLeafNode))
            {
                if (!readFolderTableContext(bTreeDescLeafNode, ref dTblContentItm))
                {
                    return false;
                }
                if (!p_dTblEmail.Columns.Contains("Folder ID"))
                {
                    p_dTblEmail.Columns.Add("Folder ID");
                }
                if (!p_dTblEmail.Columns.Contains("67f2"))
                {
                    p_dTblEmail.Columns.Add("67f2");
                }
                for (int i = 0; i < dTblContentItm.Rows.Count; i++)
                {
                    DataRow dtRow = p_dTblEmail.NewRow();
                    dtRow["Folder ID"] = fID.ToString();
                    if (p_dTblEmail.Columns.Contains("67f2"))
                    {
                        dtRow["67f2"] = dTblContentItm.Rows[i]["67f2"];
                    }
                    p_dTblEmail.Rows.Add(dtRow);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds one row to the hierarchy table for each row of the table whose descriptor is
        /// hierFID. Each row records the owning folder fID, hierFID, and the 67f2 and 3001 values
        /// when those columns exist. setFolderPath later matches these rows to clear a folder's
        /// deleted flag. Returns false when the descriptor is missing or the table can't be read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readHiearachyFolderBlock(Int64 fID, Int64 hierFID, ref DataTable p_dTblHierarchy)
        {
            BTreeDescLeafNode bTreeDescLeafNode;
            DataTable dTblContentItm = new DataTable();
            if (p_dTblHierarchy == null)
            {
                p_dTblHierarchy = new DataTable();
            }
            if (SearchDescNodeRecord(hierFID, out bTreeDescLeafNode))
            {
                if (!readFolderTableContext(bTreeDescLeafNode, ref dTblContentItm))
                {
                    return false;
                }
                if (!p_dTblHierarchy.Columns.Contains("Folder ID"))
                {
                    p_dTblHierarchy.Columns.Add("Folder ID");
                }
                if (!p_dTblHierarchy.Columns.Contains("3001"))
                {
                    p_dTblHierarchy.Columns.Add("3001");
                }
                if (!p_dTblHierarchy.Columns.Contains("Hierarchy Folder ID"))
                {
                    p_dTblHierarchy.Columns.Add("Hierarchy Folder ID");
                }
                if (!p_dTblHierarchy.Columns.Contains("67f2"))
                {
                    p_dTblHierarchy.Columns.Add("67f2");
                }
                for (int i = 0; i < dTblContentItm.Rows.Count; i++)
                {
                    DataRow dtRow = p_dTblHierarchy.NewRow();
                    dtRow["Folder ID"] = fID.ToString();
                    dtRow["Hierarchy Folder ID"] = hierFID.ToString();
                    if (dTblContentItm.Columns.Contains("67f2"))
                    {
                        dtRow["67f2"] = dTblContentItm.Rows[i]["67f2"];
                    }
                    if (dTblContentItm.Columns.Contains("3001"))
                    {
                        dtRow["3001"] = dTblContentItm.Rows[i]["3001"];
                    }
                    p_dTblHierarchy.Rows.Add(dtRow);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compares each index entry's offset with the generic item under the same key. If a child
        /// of the generic item matches, the entry is accepted. If the item has children but none
        /// match, it is recorded as a conflict. If the item has no children, the index offset is
        /// overwritten with the item's offset. Keys missing from the generic items are collected,
        /// and debug CSVs are written. Returns false only on an exception, which is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checkOffsetErrorsNSearchObjects()
        {
            try
            {
                Int64 iKey;
                bool bIsFound = false;
                bool bIsChildFound = false;
                BTreeIndexLeafNode pLeafNode;
                GenericItem p_itmLeafNode;
                UInt64 minFileRef = 0;
                UInt64 maxFileRef = 0;
                ArrayList notFountLst = new ArrayList();
                ArrayList notFountIDLst = new ArrayList();
                int IndexCount = 0;
                foreach (KeyValuePair<Int64, BTreeIndexLeafNode> kvp in m_uniqueIndexDictList)
                {
                    iKey = kvp.Key;
                    pLeafNode = kvp.Value;
                    IndexCount++;
                    if (m_genericItemsDictList.ContainsKey(iKey))
                    {
                        bIsFound = false;
                        bIsChildFound = false;
                        p_itmLeafNode = m_genericItemsDictList[iKey];
                        // When the offsets agree nothing changes; the later branches need this
                        // flag to be false.
                        if (pLeafNode.Offset == p_itmLeafNode.FileOffset)
                        {
                            bIsFound = true;
                        }
                        if (p_itmLeafNode.ChildNodes != null && !bIsFound)
                        {
                            foreach (GenericItem gentmLeadNode in p_itmLeafNode.ChildNodes)
                            {
                                if (pLeafNode.Offset == gentmLeadNode.FileOffset)
                                {
                                    bIsChildFound = true;
                                    break;
                                }
                            }
                            if (!bIsChildFound)
                            {
                                m_genericConflictItemsDictList.Add(iKey, p_itmLeafNode);
                            }
                        }
                        if (!bIsFound && p_itmLeafNode.ChildNodes == null)
                        {
                            // Removing and re-adding writes the changed node back under the same
                            // key.
                            pLeafNode.Offset = p_itmLeafNode.FileOffset;
                            m_uniqueIndexDictList.Remove(iKey);
                            m_uniqueIndexDictList.Add(iKey, pLeafNode);
                        }
                    }
                    else
                    {
                        notFountLst.Add(pLeafNode);
                        notFountIDLst.Add(pLeafNode.Id);
                        // The first missing ID sets both bounds. Later IDs widen them: IDs 40, 12,
                        // 90 give min 12 and max 90.
                        if (notFountIDLst.Count == 1)
                        {
                            minFileRef = (UInt64)pLeafNode.Id;
                            maxFileRef = (UInt64)pLeafNode.Id;
                        }
                        if ((UInt64)pLeafNode.Id < minFileRef)
                        {
                            minFileRef = (UInt64)pLeafNode.Id;
                        }
                        else if ((UInt64)pLeafNode.Id > maxFileRef)
                        {
                            maxFileRef = (UInt64)pLeafNode.Id;
                        }
                    }
                }
                // Three debug dumps, each in its own try block so one failing file doesn't stop
                // the others.
                if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
                {
                    try
                    {
                        FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Not found Indexs.csv");
                        StreamWriter sWrt = fInfo.CreateText();
                        sWrt.WriteLine("ID,file offset,ItemType,Size,No of Childs");
                        foreach (BTreeIndexLeafNode nodeObj in notFountLst)
                        {
                            sWrt.WriteLine("{0},{1},{2},{3}", nodeObj.Id, nodeObj.Offset, nodeObj.Size, (nodeObj.ChildNodes != null) ? nodeObj.ChildNodes.Count : 0);
                            if (nodeObj.ChildNodes != null)
                            {
                                foreach (BTreeIndexLeafNode childNode in nodeObj.ChildNodes)
                                {
                                    sWrt.WriteLine("{0},{1},{2},{3}", nodeObj.Id, nodeObj.Offset, nodeObj.Size, (nodeObj.ChildNodes != null) ? nodeObj.ChildNodes.Count : 0);
                                }
                            }
                        }
                        sWrt.Close();
                        sWrt = null;
                        fInfo = null;
                    }
                    catch (Exception)
                    { }

                    try
                    {
                        FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\Not found Indexs ID.csv");
                        StreamWriter sWrt = fInfo.CreateText();
                        sWrt.WriteLine("ID");
                        // ArrayList.Sort compares the boxed Int64 IDs with the default comparer,
                        // so the IDs are written in ascending order.
                        notFountIDLst.Sort();
                        foreach (Int64 ui64ID in notFountIDLst)
                        {
                            sWrt.WriteLine("{0}", ui64ID);
                        }
                        sWrt.Close();
                        sWrt = null;
                        fInfo = null;
                    }
                    catch (Exception)
                    { }

                    try
                    {
                        FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\generic Conflict Items.csv");
                        StreamWriter sWrt = fInfo.CreateText();
                        sWrt.WriteLine("ID,file offset,ItemType,Size,No of Childs");
                        foreach (KeyValuePair<Int64, GenericItem> kvp in m_genericConflictItemsDictList)
                        {
                            // The conflict key goes on its own line, followed by the item and then
                            // one line per child.
                            sWrt.WriteLine("{0}", kvp.Key);
                            sWrt.WriteLine("{0},{1},{2},{3},{4}", kvp.Value.Id, kvp.Value.FileOffset, kvp.Value.itemType, kvp.Value.size, (kvp.Value.ChildNodes != null) ? kvp.Value.ChildNodes.Count : 0);
                            if (kvp.Value.ChildNodes != null)
                            {
                                foreach (GenericItem gItem in kvp.Value.ChildNodes)
                                {
                                    sWrt.WriteLine("{0},{1},{2},{3},{4}", gItem.Id, gItem.FileOffset, gItem.itemType, gItem.size, 0);
                                }
                            }
                        }
                        sWrt.Close();
                        sWrt = null;
                        fInfo = null;
                    }
                    catch (Exception)
                    { }
                }
                return true;
            }
            catch (Exception ee)
            {
                m_objLogFile.Fatal("checkOffsetErrorsNSearchObjects : Exception : " + ee.Message);
                return false;
            }
        }
        /// <summary>
        /// Scans the whole file in 100000-byte chunks and reads an 8-byte little-endian value at
        /// every byte position. A position is a hit when that value is at most p_MaxID and equals
        /// an ID in p_AlistObj, the UInt16 eight bytes earlier is at most 0x2000, and that UInt16
        /// equals the Size of the ID's index node. Each hit's absolute offset is recorded, the
        /// first as offset and later ones as childOffsets. p_AlistObj must hold boxed Int64 values.
        /// Always returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool findObjectsWithID(ArrayList p_AlistObj, ulong p_MinID, ulong p_MaxID)
        {
            FileStream inFile = null;
            BinaryReader br = null;

            LeafNodeDictionary<Int64, lostObj> uniqueDict = new LeafNodeDictionary<Int64, lostObj>();

            ushort iu8Siz;
            ulong iu64Id;
            byte[] array = null;
            Stream ms = null;
            BinaryReader tempBR = null;

            m_arrDescMarkLst = new System.Collections.ArrayList();
            try
            {
                inFile = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                br = new BinaryReader(inFile);
                inFile.Position = 0;
                int j = 0;
                // fileSize bounds the scan. An empty read also ends it.
                while (inFile.Position <= fileSize)
                {
                    if ((array = br.ReadBytes(100000)).Length <= 0) break; 
                    try
                    {
                        ms = new MemoryStream(array);
                        tempBR = new BinaryReader(ms);
                        j = 0;
                        // Stopping 7 bytes short of the end keeps a full 8-byte read inside the
                        // chunk.
                        for (; j < array.Length - 7; j++)
                        {
                            ms.Position = j;
                            iu64Id = tempBR.ReadUInt64();
                            if (iu64Id >= iu64Id && iu64Id <= p_MaxID)
                            {
                                // Requires j of at least 9, so the size field 8 bytes before the
                                // candidate lies inside the same buffer.
                                if (j - 8 > 0) //Normal block signature
                                {
                                    ms.Position = j - 8;
                                    iu8Siz = tempBR.ReadUInt16();
                                    if (iu8Siz >= 0 && iu8Siz <= 0x2000)
                                    {
                                        // Goes through the wanted IDs from last to first. The
                                        // break below stops after the first ID whose index size
                                        // agrees.
                                        for (int i = p_AlistObj.Count - 1; i >= 0; i--)
                                        {
                                            if ((Int64)iu64Id == (Int64)p_AlistObj[i])
                                            {
                                                if (j - 8 > 0) //Normal block signature
                                                {
                                                    if (m_iScanType == 1)
                                                    {
                                                        SearchRecord32Bit((Int64)p_AlistObj[i], m_BrefBlockBTreeRootNode);
                                                    }
                                                    BTreeIndexLeafNode bTmpTreeLeafNode;
                                                    bTmpTreeLeafNode = new BTreeIndexLeafNode();
                                                    SearchIndexNodeRecord((Int64)p_AlistObj[i], out bTmpTreeLeafNode);
                                                    if (iu8Siz == bTmpTreeLeafNode.Size)
                                                    {
                                                        lostObj obj;
                                                        if (uniqueDict.TryGetValue((Int64)p_AlistObj[i], out obj))
                                                        {
                                                            if (obj.childOffsets == null)
                                                            {
                                                                obj.childOffsets = new ArrayList();
                                                            }
                                                            // Position minus chunk length gives the chunk's file
                                                            // start, so adding j gives the ID's absolute offset.
                                                            // A chunk read from 99985 leaves Position at 199985,
                                                            // and j = 20 gives 100005.
                                                            obj.childOffsets.Add(inFile.Position - array.Length + j);
                                                        }
                                                        else
                                                        {
                                                            obj.offset = inFile.Position - array.Length + j;
                                                            uniqueDict.Add((Int64)p_AlistObj[i], obj);
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }       // block signature
                            }
                        }
                        // Steps back 15 bytes so the next chunk overlaps this one and values that
                        // straddle the boundary are read whole. After the first chunk, Position
                        // 100000 becomes 99985. This is skipped within 15 bytes of the end.
                        if (fileSize - inFile.Position > 15)
                        {
                            inFile.Position = inFile.Position - 15;
                        }
                    }
                    catch (Exception ee)
                    {
                        m_objLogFile.Fatal("findObjectsWithID: Exception at file offset : " + inFile.Position.ToString() +
                            "file size : " + fileSize.ToString() +
                            "; Exception 1: " + ee.Message);
                        // continue re-tests the loop condition, and that fails once Position is
                        // past fileSize, so either branch ends the scan.
                        if (fileSize < inFile.Position)
                        {
                            continue;
                        }
                        break;
                    }
                }
                m_objLogFile.Info("findObjectsWithID: File scanned successfully");
            }
            catch (Exception Exp1)
            {
                m_objLogFile.Fatal("findObjectsWithID: Exception scanning file; Exception 2: " + Exp1.Message);
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                br = null;
                if (inFile != null)
                {
                    inFile.Close();
                }
                inFile = null;
            }
            // Dumps each found ID's first offset, followed by any later offsets, when the debug
            // directory exists. Errors are swallowed.
            if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
            {
                try
                {
                    FileInfo fInfo = new FileInfo(@"c:\Prinovex-Debug-Point-AddressBook\findObjectsWithID.csv");
                    StreamWriter sWrt = fInfo.CreateText();
                    sWrt.WriteLine("offset");
                    foreach (KeyValuePair<Int64, lostObj> kvp in uniqueDict)
                    {
                        sWrt.WriteLine("{0}", kvp.Value.offset);
                        if (kvp.Value.childOffsets != null)
                        {
                            foreach (Int64 i in kvp.Value.childOffsets)
                            {
                                sWrt.Write("{0}", i);
                            }
                        }
                    }
                    sWrt.Close();
                    sWrt = null;
                    fInfo = null;
                }
                catch (Exception)
                { }
            }
            uniqueDict.Clear();
            return true;
        }

        /// <summary>
        /// Writes obj as XML with XmlSerializer, so T must be XML-serializable. FileMode.Create
        /// replaces an existing file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SerializeToXml<T>(T obj, String fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            FileStream fs = new FileStream(fileName, FileMode.Create);
            serializer.Serialize(fs, obj);
            fs.Close();
        }

        /// <summary>
        /// Reads a file written by SerializeToXml back into a T. The reader is closed after
        /// deserializing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T DeserializeFromXml<T>(String xmlFileName)
        {
            T obj = default(T);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            TextReader textReader;

            textReader = new StreamReader(xmlFileName);

            obj = (T)serializer.Deserialize(textReader);

            textReader.Close();
            return obj;
        }

    }
}
