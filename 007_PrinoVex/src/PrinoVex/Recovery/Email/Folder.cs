/*
 * Models one mailbox folder during recovery: its metadata, its place in the folder tree, and the
 * message nodes that belong to it. A folder is built from a folder-table DataRow, either by the
 * row constructor or in batches by GetSubFolders. GetSubFoldersList then collects the ids of its
 * children from the same table, and GetObjectLinks turns the parent id and child ids into object
 * references by searching a flat array of all folders. Message nodes arrive through GetEmailList,
 * MapEmailListFromDict or AddMail. Callers then walk items with GetFirstItem/GetNextItem or
 * GetItem, and subfolders with GetFirstSubFolder/GetNextSubFolder or GetFolder. Every item read
 * goes through the shared PSTReaderManager, whose m_dTblMailObj table these methods create or
 * replace.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.SysReader2Helper;

namespace PrinoVex.Recovery.Email
{
	[Serializable]
    public class Folder
    {
        /// <summary>
        /// Reader shared by every folder of one tree. The item getters call its recoverItem, so
        /// while this is null GetFirstItem, GetNextItem and GetItem return false. GetEmailList and
        /// MapEmailListFromDict also read its tables and dictionaries.
        /// </summary>
        internal PSTReaderManager m_PSTReaderGenericObj;
        /// <summary>
        /// Copied from the folder row's property columns. It is not recomputed from m_allMails, so
        /// it can differ from TotalRecoverableEmails.
        /// </summary>
        private int m_TotalItems;
        private int m_UnreadItems;
        /// <summary>
        /// Position of the next node GetNextItem will recover. Constructors start it at 0 and
        /// GetFirstItem sets it to 1 after reading node 0. GetItem never touches it.
        /// </summary>
        private int m_LastEmailIndex;
        /// <summary>
        /// Index of the subfolder last returned by GetNextSubFolder. It starts at 0, which matches
        /// the folder GetFirstSubFolder returns, and GetFirstSubFolder resets it to 0.
        /// </summary>
        private int m_LastFolderIndex;
        /// <summary>
        /// Set by AddSubFolderObject or copied by the copy constructor. GetSubFoldersList and
        /// GetObjectLinks leave it unchanged even when they find children.
        /// </summary>
        private bool m_HasSubFolder;
        private bool m_isDeleted;
        private long m_FolderID;
        private long m_ParentID;
        private string m_Name;
        private string m_AbsolutePath;
        private string m_Comment;
        private string m_defaultFolderType;
        /// <summary>
        /// Holds BTreeDescLeafNode entries and stays null until a node is added. GetEmailList
        /// replaces the list, while AddMail and MapEmailListFromDict append to it.
        /// </summary>
        private ArrayList m_allMails;
        /// <summary>
        /// Boxed long child ids. GetObjectLinks unboxes each entry with a (long) cast, so only long
        /// values may be stored here; an int would throw and make that call return false.
        /// </summary>
        private ArrayList m_allSubFolders;
        /// <summary>
        /// Filled only by AddSubFolderObject. TotalRecoverableSubfolders and the subfolder
        /// navigation methods read m_allSubFolderObj, not this list.
        /// </summary>
        internal ArrayList m_arrAllSubFolderObj;
        /// <summary>
        /// Parallel by index to m_allSubFolders once GetObjectLinks has run. A slot stays null when
        /// its id had no match in the folder array.
        /// </summary>
        internal Folder[] m_allSubFolderObj;
        /// <summary>
        /// Keeps the first parent it is given. SetParentFolderObject never overwrites it, and
        /// GetObjectLinks assigns it only when the parent id is found.
        /// </summary>
        private Folder m_ParentFolderObj;

        /// <summary>
        /// Counts the nodes actually collected for this folder, in contrast to TotalItems, which is
        /// the count stored in the folder's own properties.
        /// </summary>
        public int TotalRecoverableEmails
        {
            get
            {
                if (m_allMails == null)
                    return (0);

                return (m_allMails.Count);
            }
        }

        /// <summary>
        /// Counts every array slot, including null slots left when a child id could not be
        /// resolved.
        /// </summary>
        public int TotalRecoverableSubfolders
        {
            get
            {
                int iTotal = 0;

                iTotal = m_allSubFolderObj != null ? m_allSubFolderObj.Length : 0;

                return (iTotal);
            }
        }

        public int TotalItems
        {
            get
            {
                return (m_TotalItems);
            }

        }

        public int UnreadItems
        {
            get
            {
                return (m_UnreadItems);
            }
        }

        public bool HasSubFolder
        {
            get
            {
                return (m_HasSubFolder);
            }

        }

        public bool IsDeleted
        {
            get
            {
                return (m_isDeleted);
            }
        }

        public string Name
        {
            get
            {
                return (m_Name);
            }

            set
            {
                m_Name = value;
            }
        }

        public string AbsolutePath
        {
            get
            {
                return (m_AbsolutePath);
            }
        }

        public string Comment
        {
            get
            {
                return (m_Comment);
            }

            set
            {
                m_Comment = value;
            }
        }

        public string DefaultFolderType
        {
            get
            {
                return (m_defaultFolderType);
            }
        }

        public long FolderID
        {
            get
            {
                return (m_FolderID);
            }
            set
            {
                m_FolderID = value;
            }
        }

        public long ParentID
        {
            get
            {
                return (m_ParentID);
            }

            set
            {
                m_ParentID = value;
            }
        }

        /// <summary>
        /// Records the child both as an object and as its id in one step, creating each list on
        /// first use. A null argument returns false and changes nothing. Duplicates are not
        /// checked, so adding the same child twice lists it twice.
        /// </summary>
        internal bool AddSubFolderObject(Folder p_SubFolderObject)
        {
            bool bRetVal = false;

            // Both lists are left untouched here, so an object list and an id list never gain an
            // entry without the other.
            if (p_SubFolderObject == null)
                return (bRetVal);

            try
            {
                if (!m_HasSubFolder)
                    m_HasSubFolder = true;

                if (m_arrAllSubFolderObj == null)
                    m_arrAllSubFolderObj = new ArrayList();


                m_arrAllSubFolderObj.Add(p_SubFolderObject);


                if (m_allSubFolders == null)
                {
                    m_allSubFolders = new ArrayList();
                }


                m_allSubFolders.Add(p_SubFolderObject.m_FolderID);

                bRetVal = true;
            }
            catch (Exception)
            {
                bRetVal = false;
            }

            return (bRetVal);
        }

        /// <summary>
        /// Keeps the first non-null parent it is given. Later calls leave the field as it is, and a
        /// null argument returns before touching anything.
        /// </summary>
        internal bool SetParentFolderObject(Folder p_ParentFolderObject)
        {
            bool bRetVal = false;

            if (p_ParentFolderObject == null)
                return (bRetVal);

            try
            {
                if (m_ParentFolderObj == null)
                    m_ParentFolderObj = p_ParentFolderObject;
            }
            catch (Exception)
            {
            }

            return (bRetVal);
        }

		/// <summary>
		/// Appends one message node, creating the list on first use. A null node is ignored and the
		/// call returns false.
		/// </summary>
		internal bool AddMail(BTreeDescLeafNode  p_MessageNode)
        {
            bool bRetVal = false;

            if (p_MessageNode == null)
                return (bRetVal);

            try
            {
                if (m_allMails == null)
                {
                    m_allMails = new ArrayList();
                }

                m_allMails.Add(p_MessageNode);

                bRetVal = true;
            }
            catch (Exception)
            {
            }

            return (bRetVal);
        }

        /// <summary>
        /// Leaves the reader and every list null. Until they are set, the item getters return false
        /// and both totals report 0. The default content type is the same "IPF.Note" that
        /// initialize uses.
        /// </summary>
        public Folder()
        {
            m_TotalItems = 0;
            m_UnreadItems = 0;
            m_LastEmailIndex = 0;
            m_LastFolderIndex = 0;
            m_HasSubFolder = false;
            m_isDeleted = false;
            m_FolderID = 0;
            m_ParentID = 0;
            m_Name = "";
            m_AbsolutePath = "";
            m_Comment = "";
            m_defaultFolderType = "IPF.Note";
        }


        /// <summary>
        /// Copies the metadata and swaps in the given reader. The mail and id lists are shared by
        /// reference, so appending to one copy's list changes the other's. The subfolder array is
        /// rebuilt by recursive copying instead, so the child Folder objects are new. The parent
        /// link, m_arrAllSubFolderObj and both cursors are not copied, so copied children have no
        /// parent and the cursors start at 0.
        /// </summary>
        public Folder(Folder p_objFldToCopy, PSTReaderManager p_objGenericReader)
        {
            this.m_PSTReaderGenericObj = p_objGenericReader;
            this.m_allSubFolders = p_objFldToCopy.m_allSubFolders;
            this.m_allMails = p_objFldToCopy.m_allMails;
            this.m_FolderID = p_objFldToCopy.m_FolderID;
            this.m_ParentID = p_objFldToCopy.ParentID;
            this.m_AbsolutePath = p_objFldToCopy.AbsolutePath;
            this.m_HasSubFolder = p_objFldToCopy.m_HasSubFolder;
            this.m_isDeleted = p_objFldToCopy.m_isDeleted;
            this.m_Name = p_objFldToCopy.Name;
            this.m_Comment = p_objFldToCopy.Comment;
            this.m_TotalItems = p_objFldToCopy.TotalItems;
            this.m_UnreadItems = p_objFldToCopy.UnreadItems;
            this.m_defaultFolderType = p_objFldToCopy.m_defaultFolderType;

            // default(int) is 0, so only a non-empty source array is rebuilt. A null source slot
            // stays null at the same index, which keeps index positions aligned with
            // m_allSubFolders.
            if (p_objFldToCopy.m_allSubFolderObj != null && p_objFldToCopy.m_allSubFolderObj.Length > default(int))
            {
                this.m_allSubFolderObj = new Folder[p_objFldToCopy.m_allSubFolderObj.Length];

                for (int iFldCounter = default(int); iFldCounter < p_objFldToCopy.m_allSubFolderObj.Length; iFldCounter++)
                {
                    Folder objSubFldToCnpy = p_objFldToCopy.m_allSubFolderObj[iFldCounter];

                    if (objSubFldToCnpy != null)
                    {
                        this.m_allSubFolderObj[iFldCounter] = new Folder();
                        // Each child is copied with the same reader, so the reader passed in
                        // reaches every level of the copied tree.
                        this.m_allSubFolderObj[iFldCounter] = new Folder(objSubFldToCnpy, p_objGenericReader);
                    }
                }
            }
        }

        /// <summary>
        /// initialise folder object.
        /// </summary>
        private void initialize()
        {
            // Resets every scalar to the same defaults as the parameterless constructor and clears
            // the reference fields, including the reader. The row constructor calls this first, so
            // any column it cannot read keeps these defaults.
            m_TotalItems = 0;
            m_UnreadItems = 0;
            m_LastEmailIndex = 0;
            m_LastFolderIndex = 0;
            m_HasSubFolder = false;
            m_isDeleted = false;
            m_FolderID = 0;
            m_ParentID = 0;
            m_Name = "";
            m_AbsolutePath = "";
            m_Comment = "";
            m_defaultFolderType = "IPF.Note";
            m_allMails = null;
            m_allSubFolders = null;
            m_allSubFolderObj = null;
            m_ParentFolderObj = null;
            m_PSTReaderGenericObj = null;
        }

        /// <summary>
        /// construcor
        /// </summary>
        internal Folder(DataRow data, PSTReaderManager p_PSTReaderGenericObj)
        {
            // Reads the row column by column. Four columns with fixed names give the ids, path and
            // deleted flag. Every other column name is parsed as a hex property tag and mapped by
            // getItemNameFrmItemType to an item name. Each column sits in its own try, so a bad
            // value only leaves that one field at its default. For example, "Is Deleted" = "1"
            // gives true, "0" gives false, and "True" throws FormatException and stays false.
            initialize();
            int iTempPropertyTag = 0;
            string strItemName = "";
            string strTempColName = "";
            m_PSTReaderGenericObj = p_PSTReaderGenericObj;

            for (int iCou = 0; iCou < data.Table.Columns.Count; iCou++)
            {
                try
                {
                    strTempColName = data.Table.Columns[iCou].ColumnName;

                    // Values are cast to string, so this path expects a text-typed table. A value
                    // that is not a string throws InvalidCastException and the column is skipped.
                    // Empty text is also skipped, which keeps the defaults, for example
                    // "IPF.Note".
                    if (data[strTempColName] == DBNull.Value || string.IsNullOrEmpty((string)data[strTempColName]))
                        continue;

                    switch (strTempColName)
                    {

                        case "Folder ID":
                            m_FolderID = long.Parse((string)data["Folder ID"]);
                            // continue moves to the next column, so the fixed-name columns are
                            // never parsed as hex tags below.
                            continue;

                        case "Parent ID":
                            m_ParentID = long.Parse((string)data["Parent ID"]);
                            continue;

                        case "Absolute Path":
                            m_AbsolutePath = (string)data["Absolute Path"];
                            continue;

                        case "Is Deleted":
                            m_isDeleted = int.Parse((string)data["Is Deleted"]) == 1 ? true : false;
                            continue;
                        default:
                            break;
                    }
                    // Column names that are not hex, such as any unlisted text name, throw
                    // FormatException here. The catch then skips that column.
                    iTempPropertyTag = int.Parse(strTempColName, System.Globalization.NumberStyles.HexNumber);

                    #region property tags
                    if (PSTReader32Bit.getItemNameFrmItemType(iTempPropertyTag, ref strItemName))
                    {

                        switch (strItemName)
                        {
                            case "Folder Name":
                                // Item names that are not among these five cases are ignored, so
                                // unknown properties do not change the folder.
                                m_Name = (string)data[strTempColName];
                                break;

                            case "Comment":
                                m_Comment = (string)data[strTempColName];
                                break;

                            case "No Of Emails In Folder":
                                m_TotalItems = int.Parse((string)data[strTempColName]);
                                break;

                            case "No Of Unread Emails In Folder":
                                m_UnreadItems = int.Parse((string)data[strTempColName]);
                                break;

                            case "Folder Content Description":
                                m_defaultFolderType = (string)data[strTempColName];
                                break;
                        }
                    }

                    #endregion

                }
                catch (Exception)
                {
                }

            }// end for
        }

        /// <summary>
        /// collects the ids of the sub folders of this folder.
        /// </summary>
        /// <param name="p_FolderTbl"></param>
        /// <returns></returns>
        internal bool GetSubFoldersList(ref  DataTable p_FolderTbl)
        {
            // Rebuilds the child-id list from the table on every call, discarding earlier ids.
            // Returns false with an empty, non-null list when no row names this folder as parent.
            // If a Folder ID fails to parse, the catch returns false and keeps the ids added so
            // far. GetObjectLinks reads this list, so it must run first.
            try
            {
                m_allSubFolders = new ArrayList();

                DataRow[] drFolders;

                // The id is quoted in the filter. With a text column, such as the one the row
                // constructor reads, the match is textual, so a stored "012" does not match id 12.
                drFolders = p_FolderTbl.Select("[Parent ID] = '" + m_FolderID.ToString() + "'");

                if (drFolders == null || drFolders.Length <= 0)
                    return false;

                for (int iFolderCounter = 0; iFolderCounter < drFolders.Length; iFolderCounter++)
                {
                    //to solve the infinite loop issue we only add subfolder in the list of subfolders of recall folders if not equal to msgfolders(290)
                    if ((m_FolderID == 290) && (long.Parse((string)drFolders[iFolderCounter]["Folder ID"]) == 290))
                    {

                    }
                    else
                    {

                        // Ids are stored as boxed long values, matching the (long) unboxing in
                        // GetObjectLinks.
                        m_allSubFolders.Add(long.Parse((string)drFolders[iFolderCounter]["Folder ID"]));
                    }
                }// end for

                return (true);
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// called in recursive loop.
        /// </summary>
        /// <param name="f_folderObjs"></param>
        /// <returns></returns>
        internal bool GetObjectLinks(ref Folder[] f_folderObjs)
        {
            // Resolves this folder's parent and children against f_folderObjs by linear search on
            // m_FolderID. The first match wins when ids repeat. A null entry in the array throws
            // NullReferenceException, which the catch turns into false. The result reports only
            // whether children were resolved: a folder with no child ids returns false even after
            // its parent link was set.
            bool bFound = false;

            try
            {
                int iCou1;

                for (iCou1 = 0; iCou1 < f_folderObjs.Length; iCou1++)
                {
                    if (f_folderObjs[iCou1].m_FolderID == m_ParentID)
                    {
                        // done this since for multi level sub folders parent folders are not getting called
                        if (m_PSTReaderGenericObj != null && m_PSTReaderGenericObj.m_bIPMRootFound && m_FolderID != 290 && f_folderObjs[iCou1].m_ParentFolderObj == null)
                        {
                            // Runs the same linking on the parent before this folder records it,
                            // but only while the parent has no parent yet. The parent's own link
                            // is set inside that call only if its parent id matches an array
                            // entry.
                            f_folderObjs[iCou1].GetObjectLinks(ref f_folderObjs);
                        }
                        bFound = true;
                        break;
                    }
                }// end for

                if (bFound)
                {
                    // iCou1 still holds the matching index because the loop broke on the match.
                    m_ParentFolderObj = f_folderObjs[iCou1];
                }

                bFound = false;

                // The parent link above is already in place when this returns false, so a false
                // result does not mean nothing changed.
                if (m_allSubFolders == null || m_allSubFolders.Count <= 0)
                    return (false);

                // The array is reallocated on each call, and its order follows m_allSubFolders,
                // which follows the row order returned by the table Select.
                m_allSubFolderObj = new Folder[m_allSubFolders.Count];

                if (m_allSubFolderObj == null || m_allSubFolderObj.Length < 0)
                    return (false);

                for (int iIndx = 0; iIndx < m_allSubFolders.Count; iIndx++)
                {
                    bFound = false;

                    int iInnerIndex;

                    for (iInnerIndex = 0; iInnerIndex < f_folderObjs.Length; iInnerIndex++)
                    {
                        // Each child id costs a full scan, so linking n folders in an array of n
                        // entries takes about n squared comparisons.
                        if (f_folderObjs[iInnerIndex].m_FolderID == (long)m_allSubFolders[iIndx])
                        {
                            bFound = true;
                            break;
                        }
                    }// end for

                    if (bFound)
                    {
                        // When no entry matches, the slot stays null. GetFirstSubFolder,
                        // GetNextSubFolder and GetFolder can then return true with a null folder.
                        m_allSubFolderObj[iIndx] = f_folderObjs[iInnerIndex];
                    }
                }
                return (true);
            }
            catch (Exception)
            {
            }

            return false;
        }

        internal void SetPath(string p_strPath)
        {
            // Overwrites the path with no check. It is the only member, other than the
            // constructors, that writes m_AbsolutePath.
            m_AbsolutePath = p_strPath;
        }

        //26-06-2013 To show single message one per conversation index id 
        internal bool MapEmailListFromDict()
        {
            // Looks up this folder's id in the reader's m_uniqueFoldersDictList. The node list
            // found there is passed to GetLatestObjects, and the values of the resulting
            // dictionary are appended to m_allMails. Because it appends rather than replaces,
            // running it twice lists the same nodes twice. It returns false when the reader is
            // null, the dictionary is empty or has no entry for this id. It also returns false
            // when GetLatestObjects leaves the dictionary null, because the foreach then throws
            // and the catch ends the call.
            bool bRetVal = false;

            try
            {
                if (m_PSTReaderGenericObj != null && m_PSTReaderGenericObj.m_uniqueFoldersDictList != null && m_PSTReaderGenericObj.m_uniqueFoldersDictList.Count > 0)
                {
                    ArrayList arBTreeNodes = null;

                    if (m_PSTReaderGenericObj.m_uniqueFoldersDictList.TryGetValue(m_FolderID, out arBTreeNodes))
                    {
                        LeafNodeDictionary<long, BTreeDescLeafNode> uniqueRootNodesList = null;

                        m_PSTReaderGenericObj.GetLatestObjects(ref arBTreeNodes, ref uniqueRootNodesList);

                        if (m_allMails == null)
                        {
                            m_allMails = new ArrayList();
                        }

                        foreach (KeyValuePair<long, BTreeDescLeafNode> kvpairObjs in uniqueRootNodesList)
                        {
                            m_allMails.Add(kvpairObjs.Value);
                        }

                        // Only the temporary dictionary is emptied; the node objects stay
                        // reachable through m_allMails.
                        uniqueRootNodesList.Clear();
                        uniqueRootNodesList = null;

                        bRetVal = true;
                    }
                }

            }
            catch (Exception)
            {

            }

            return (bRetVal);
        }

        /// <summary>
        /// collects the messages of this folder.
        /// </summary>
		/// <param name="p_uniqueDescDictList"></param>
        /// <param name="p_allMessageList"></param>
        /// <returns></returns>
		internal bool GetEmailList(ref LeafNodeDictionary<long, BTreeDescLeafNode> p_uniqueDescDictList, ArrayList p_allMessageList)
        {
            // Replaces m_allMails with the nodes of p_allMessageList that belong to this folder.
            // Each id is looked up in p_uniqueDescDictList. The node itself is added when its
            // ParentID equals this folder, otherwise any child node with that ParentID is added.
            // Example: for folder 40, a node with parent 12 and children with parents 40 and 55
            // adds only the first child. A failure part way leaves the partial list and returns
            // false.
            bool bRetVal = false;
            BTreeDescLeafNode objBTreeNode = null;
            try
            {
				m_allMails = new ArrayList();

				// The foreach unboxes each entry as long, so a list holding other types throws
				// InvalidCastException and ends the call with false.
				foreach (long lTempId in p_allMessageList)
				{
					// When deleted items are not being recovered, an id is kept only if the email
					// table has a row for it whose Folder ID text equals this folder's id. An id
					// with no row, or only rows in other folders, is skipped before the dictionary
					// lookup.
					if (!m_PSTReaderGenericObj.m_bRecoverDeletedItems)
					{
						DataRow[] drDeletedItemRow = m_PSTReaderGenericObj.m_dTblEmail.Select("[67f2] = '" + lTempId.ToString() + "'");

						if (drDeletedItemRow == null || drDeletedItemRow.Length == 0)
							continue;

						bool deletedItem = true;

						foreach (DataRow drTemp in drDeletedItemRow)
						{
							// The comparison is between strings, so "40" matches folder 40 but
							// "040" does not. A non-string Folder ID value throws and ends the
							// whole call.
							if (drTemp.Table.Columns.Contains("Folder ID") && drTemp["Folder ID"] != DBNull.Value && (string)drTemp["Folder ID"] == m_FolderID.ToString())
							{
								deletedItem = false;
								break;
							}
						}
						if (deletedItem)
							continue;
					}

					// Ids missing from the dictionary are skipped silently.
					if (p_uniqueDescDictList.TryGetValue(lTempId, out objBTreeNode))
					{
						if (objBTreeNode.ParentID == m_FolderID)
						{
							m_allMails.Add(objBTreeNode);
						}
						else if (objBTreeNode.ChildNodes != null)
						{
							//for reflected emails
							foreach (BTreeDescLeafNode objTempMsg in objBTreeNode.ChildNodes)
							{
								if (objTempMsg.ParentID == m_FolderID)
								{
									m_allMails.Add(objTempMsg);
								}
							}
						}
					}
				}//end for 

				bRetVal = true;
			}
			catch (Exception)
			{
				bRetVal = false;
			}

            return (bRetVal);
        }

        /// <summary>
        /// get sub folders
        /// </summary>
        /// <param name="p_FolderTbl"></param>
        /// <param name="p_FolderArrObj"></param>
        /// <returns></returns>
        internal bool GetSubFolders(ref DataTable p_FolderTbl, out Folder[] p_FolderArrObj)
        {
            // Builds a new Folder for every row whose Parent ID is this folder's id and returns
            // them in row order. Each child is made with the parameterless constructor, so it has
            // no reader and no parent link until other code sets them. Each column is parsed in
            // its own try, so a bad value keeps that field's default. It returns false with a
            // zero-length array when no rows match.
            DataRow drTempRow;
            int iPropertyTag = 0;
            string strColName = "";
            string strTempColVal = "";
            p_FolderArrObj = new Folder[0];
            // Unlike GetSubFoldersList, the id is not quoted, so the filter compares numerically
            // when the column is numeric.
            DataRow[] drFolders = p_FolderTbl.Select("[Parent ID] = " + m_FolderID.ToString());
			p_FolderArrObj = new Folder[drFolders.Length];
			
			if (drFolders == null || drFolders.Length <= 0)
                return (false);
			

            for (int iIndex = 0; iIndex < drFolders.Length; iIndex++)
            {
                drTempRow = drFolders[iIndex];
                p_FolderArrObj[iIndex] = new Folder();

                for (int iCou = 0; iCou < drTempRow.Table.Columns.Count; iCou++)
                {
                    try
                    {
                        strColName = drTempRow.Table.Columns[iCou].ColumnName;

                        switch (strColName)
                        {

                            case "Folder ID":
                                // The value is converted to long, so the column may hold Int64 or
                                // numeric text. For any other value the conversion throws and
                                // the id stays 0.
                                p_FolderArrObj[iIndex].m_FolderID = Convert.ToInt64(drTempRow["Folder ID"]);
                                continue;

                            case "Parent ID":
                                p_FolderArrObj[iIndex].m_ParentID = Convert.ToInt64(drTempRow["Parent ID"]);
                                continue;

                            case "Absolute Path":
                                // DBNull values are not skipped here as they are in the row
                                // constructor. Casting DBNull to string throws, and the catch
                                // leaves the default empty path.
                                p_FolderArrObj[iIndex].m_AbsolutePath = (string)drTempRow["Absolute Path"];
                                continue;

                            case "Is Deleted":
                                // Boolean.Parse accepts "True" or "false" in any case but throws
                                // on "1", the reverse of the row constructor's int.Parse test, so
                                // the same row can give different flags on the two paths.
                                p_FolderArrObj[iIndex].m_isDeleted = Boolean.Parse((string)drTempRow["Is Deleted"]);
                                continue;
                            default:
                                break;
                        }

                        // Parsed as hex here, as in the row constructor, so "3001" gives 12289.
                        iPropertyTag = int.Parse(strColName, System.Globalization.NumberStyles.HexNumber);

                        #region property tags
                        if (PSTReader32Bit.getItemNameFrmItemType(iPropertyTag, ref strTempColVal))
                        {

                            switch (strTempColVal)
                            {

                                case "Folder Name":
                                    p_FolderArrObj[iIndex].m_Name = (string)drTempRow[strColName];
                                    break;

                                case "Comment":
                                    p_FolderArrObj[iIndex].m_Comment = (string)drTempRow[strColName];
                                    break;

                                case "No Of Emails In Folder":
                                    p_FolderArrObj[iIndex].m_TotalItems = int.Parse((string)drTempRow[strColName]);
                                    break;

                                case "No Of Unread Emails In Folder":
                                    p_FolderArrObj[iIndex].m_UnreadItems = int.Parse((string)drTempRow[strColName]);
                                    break;

                                case "Folder Content Description":
                                    p_FolderArrObj[iIndex].m_defaultFolderType = (string)drTempRow[strColName];
                                    break;
                            }
                        }
                        #endregion

                    }
                    catch (Exception)
                    {
                    }
                }//end for

            }//end for

            return (true);
        }

        /// <summary>
        /// Recovers node 0 and wraps it in the item class that matches the type recoverItem
        /// reports. On success the cursor moves to 1, so GetNextItem continues with node 1. The
        /// reader's m_dTblMailObj is created only when null here, while GetNextItem and GetItem
        /// replace it on every call. An unknown type returns false and leaves the cursor where it
        /// was.
        /// </summary>
        public bool GetFirstItem(out Object p_GenericObj, ref int p_iMailItemType)
        {
            p_GenericObj = null;
            p_iMailItemType = 0;

            if (m_allMails == null || m_allMails.Count <= 0)
                return (false);

            DataTable dTblProperties = null;
            DataTable dTblRecipients = null;
            DataRow drMailRow = null;

            if (m_PSTReaderGenericObj != null)
            {
                if (m_PSTReaderGenericObj.m_dTblMailObj == null)
                    m_PSTReaderGenericObj.m_dTblMailObj = new DataTable();

                drMailRow = m_PSTReaderGenericObj.m_dTblMailObj.NewRow();
				// recoverItem fills drMailRow, both tables and p_iMailItemType. On failure the
				// call returns false before the cursor moves.
				if (!m_PSTReaderGenericObj.recoverItem((BTreeDescLeafNode)m_allMails[0], ref drMailRow, out dTblProperties, out dTblRecipients, ref p_iMailItemType))
					return (false);
            }
            else
                return (false);

            // The cursor is set inside each branch, so it only moves when one of these seven types
            // was recovered.
            if (p_iMailItemType == PSTItemType.MAIL)
            {
                EmailItem objMail = null;

				objMail = new EmailItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties, dTblRecipients);

                m_LastEmailIndex = 1;
                p_GenericObj = objMail;
            }
            else if (p_iMailItemType == PSTItemType.CONTACT)
            {
                ContactItem objContact = null;

				objContact = new ContactItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties);
                m_LastEmailIndex = 1;
                p_GenericObj = objContact;
            }
            else if (p_iMailItemType == PSTItemType.CALENDAR)
            {
                AppointmentItem objAppointment = null;

				objAppointment = new AppointmentItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties, dTblRecipients);

                m_LastEmailIndex = 1;
                p_GenericObj = objAppointment;
            }
            else if (p_iMailItemType == PSTItemType.NOTE)
            {
                NoteItem objNote = null;

				objNote = new NoteItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties);

                m_LastEmailIndex = 1;
                p_GenericObj = objNote;
            }
            else if (p_iMailItemType == PSTItemType.TASK)
            {
                TaskItem objTask = null;

				objTask = new TaskItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties);

                m_LastEmailIndex = 1;
                p_GenericObj = objTask;
            }
            else if (p_iMailItemType == PSTItemType.JOURNAL)
            {
                JournalItem objJournal = null;

				objJournal = new JournalItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties);

                m_LastEmailIndex = 1;
                p_GenericObj = objJournal;
            }
            else if (p_iMailItemType == PSTItemType.DISTLISTITEM)
            {
                DistListItem objDistList = null;

                objDistList = new DistListItem(((BTreeDescLeafNode)m_allMails[0]).Id, drMailRow, dTblProperties);

                m_LastEmailIndex = 1;
                p_GenericObj = objDistList;
            }

            if (p_GenericObj == null)
                return (false);

            return (true);
        }


        /// <summary>
        /// Recovers the node at the cursor and advances it. Example with 3 nodes: after
        /// GetFirstItem the cursor is 1, so the next calls return nodes 1 and 2, and then 3 &lt; 4
        /// returns false. On a folder where GetFirstItem was never called the cursor is 0, so the
        /// first call returns node 0.
        /// </summary>
        public bool GetNextItem(out Object p_GenericObj, ref int p_iMailItemType)
        {
            p_GenericObj = null;
            p_iMailItemType = 0;

            if (m_allMails == null || m_allMails.Count <= 0)
                return (false);

			// Count < index + 1 is the same test as index >= Count, so this stops at the end of
			// the list.
			if (m_allMails.Count < m_LastEmailIndex + 1)
				return (false);

            DataTable dTblProperties = null;
            DataTable dTblRecipients = null;
            DataRow drMailRow = null;

            if (m_PSTReaderGenericObj != null)
            {
                // A fresh empty table replaces the reader's previous one on every call, so a row
                // taken from an earlier table is no longer tied to the current one.
                m_PSTReaderGenericObj.m_dTblMailObj = new DataTable();

                drMailRow = m_PSTReaderGenericObj.m_dTblMailObj.NewRow();
				// The post-increment advances the cursor before the result is checked, so a node
				// that fails to recover is skipped on the next call rather than retried.
				if (!m_PSTReaderGenericObj.recoverItem((BTreeDescLeafNode)m_allMails[m_LastEmailIndex++], ref drMailRow, out dTblProperties, out dTblRecipients, ref p_iMailItemType))
					return (false);
            }
            else
                return (false);

            if (p_iMailItemType == PSTItemType.MAIL)
            {
                EmailItem objMail = null;
				// The cursor was already advanced, so index minus 1 is the node just recovered.
				objMail = new EmailItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties, dTblRecipients);

                p_GenericObj = objMail;
            }
            else if (p_iMailItemType == PSTItemType.CONTACT)
            {
                ContactItem objContact = null;

				objContact = new ContactItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties);

                p_GenericObj = objContact;
            }
            else if (p_iMailItemType == PSTItemType.CALENDAR)
            {
                AppointmentItem objAppointment = null;

				objAppointment = new AppointmentItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties, dTblRecipients);

                p_GenericObj = objAppointment;
            }
            else if (p_iMailItemType == PSTItemType.NOTE)
            {
                NoteItem objNote = null;

				objNote = new NoteItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties);

                p_GenericObj = objNote;
            }
            else if (p_iMailItemType == PSTItemType.TASK)
            {
                TaskItem objTask = null;

				objTask = new TaskItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties);

                p_GenericObj = objTask;
            }
            else if (p_iMailItemType == PSTItemType.JOURNAL)
            {
                JournalItem objJournal = null;

				objJournal = new JournalItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties);

                p_GenericObj = objJournal;
            }
            else if (p_iMailItemType == PSTItemType.DISTLISTITEM)
            {
                DistListItem objDistList = null;

                objDistList = new DistListItem(((BTreeDescLeafNode)m_allMails[(m_LastEmailIndex - 1)]).Id, drMailRow, dTblProperties);

                p_GenericObj = objDistList;
            }

            if (p_GenericObj == null)
                return (false);

            return (true);
        }

        /// <summary>
        /// Returns false for any folder whose parent was never linked by GetObjectLinks or
        /// SetParentFolderObject, such as a root or a folder made by GetSubFolders.
        /// </summary>
        public bool GetParentFolder(out Folder p_FolderObj)
        {
            p_FolderObj = null;

            if (m_ParentFolderObj != null)
            {
                p_FolderObj = m_ParentFolderObj;
            }
            else
                return (false);

            return (true);
        }

        /// <summary>
        /// Resets the subfolder cursor to 0 so the next GetNextSubFolder returns slot 1. The slot
        /// returned may be null if its id was never resolved.
        /// </summary>
        public bool GetFirstSubFolder(out Folder p_FirstSubFolder)
        {
            p_FirstSubFolder = null;

            if (m_allSubFolderObj != null && m_allSubFolderObj.Length > 0)
            {
                p_FirstSubFolder = m_allSubFolderObj[0];
                m_LastFolderIndex = 0;

                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Example with 3 slots: after GetFirstSubFolder the cursor is 0, so calls return slots 1
        /// and 2, then 3 &gt; 3 fails. Without a prior GetFirstSubFolder the cursor starts at 0, so
        /// the first call returns slot 1, not slot 0.
        /// </summary>
        public bool GetNextSubFolder(out Folder p_NextSubFolder)
        {
            p_NextSubFolder = null;

			if (m_allSubFolderObj != null && m_allSubFolderObj.Length > 0 && m_allSubFolderObj.Length > (m_LastFolderIndex + 1))
            {
                p_NextSubFolder = m_allSubFolderObj[++m_LastFolderIndex];

                return (true);
            }
            return (false);
        }

		//Get Folder at index position p_Index
		public bool GetFolder(int p_Index, out Folder p_FirstSubFolder)
		{
			// Random access that neither reads nor moves the subfolder cursor. Out-of-range or
			// negative indexes return false.
			p_FirstSubFolder = null;

			if (m_allSubFolderObj != null && m_allSubFolderObj.Length > 0 && p_Index >= 0 && p_Index < m_allSubFolderObj.Length)
			{
				p_FirstSubFolder = m_allSubFolderObj[p_Index];

				return (true);
			}
			return (false);
		}

        /// <summary>
        /// Random access to one node that leaves the GetNextItem cursor alone. An index equal to
        /// Count passes the first test and is rejected by the second inside the reader branch. When
        /// the reader is flagged m_IsReadersInstance, the Sys mapper classes build the item;
        /// otherwise the same item classes as GetFirstItem are used. Exceptions while building the
        /// item are swallowed and reported as false.
        /// </summary>
        public bool GetItem(int p_Index, out Object p_GenericObj, ref int p_iMailItemType)
        {
            p_GenericObj = null;
            p_iMailItemType = 0;

            if (m_allMails == null || m_allMails.Count <= 0 || p_Index < 0 || p_Index > m_allMails.Count)
                return (false);

            DataTable dTblProperties = null;
            DataTable dTblRecipients = null;
            DataRow drMailRow = null;
			BTreeDescLeafNode objBTreeNode = null;
            if (m_PSTReaderGenericObj != null)
            {
				if (m_allMails != null && p_Index < m_allMails.Count)
				{
					objBTreeNode = (BTreeDescLeafNode)m_allMails[p_Index];
				}
				else
				{
					return false;
				}
				
				// As in GetNextItem, the reader's table is replaced, so each recovered row comes
				// from a new empty table.
				m_PSTReaderGenericObj.m_dTblMailObj = new DataTable();

                drMailRow = m_PSTReaderGenericObj.m_dTblMailObj.NewRow();
				if (!m_PSTReaderGenericObj.recoverItem(objBTreeNode, ref drMailRow, out dTblProperties, out dTblRecipients, ref p_iMailItemType))
					return (false);
            }
            else
                return (false);

            try
            {
                bool bIsReader = false;
                if (m_PSTReaderGenericObj != null && m_PSTReaderGenericObj.m_IsReadersInstance)
                  bIsReader = true;

                switch (p_iMailItemType)
                {
                    case PSTItemType.MAIL:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                // Only the constructor's effect on objItemMapperParams is used;
                                // the mapper object itself is not kept. The result is read from
                                // the matching field of the params object.
                                new SysMessagingMailMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objMail;
                            }
                            else
                            {
                                EmailItem objMail = null;
                                objMail = new EmailItem(objBTreeNode.Id, drMailRow, dTblProperties, dTblRecipients);

                                p_GenericObj = objMail;
                            }
                            break;
                        }

                    case PSTItemType.CONTACT:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                new SysMessagingContactMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objContact;
                            }
                            else
                            {
                                ContactItem objContact = null;

                                objContact = new ContactItem(objBTreeNode.Id, drMailRow, dTblProperties);

                                p_GenericObj = objContact;
                            }
                            break;
                        }

                    case PSTItemType.CALENDAR:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                new SysAppointmentMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objCalendar;
                            }
                            else
                            {
                                AppointmentItem objAppointment = null;

                                objAppointment = new AppointmentItem(objBTreeNode.Id, drMailRow, dTblProperties, dTblRecipients);
                                p_GenericObj = objAppointment;
                            }
                            break;
                        }

                    case PSTItemType.NOTE:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                new SysMessagingNoteMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objNote;
                            }
                            else
                            {
                                NoteItem objNote = null;
                                objNote = new NoteItem(objBTreeNode.Id, drMailRow, dTblProperties);

                                p_GenericObj = objNote;
                            }
                            break;
                        }

                    case PSTItemType.TASK:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                new SysMessagingTaskMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objTask;
                            }
                            else
                            {
                                TaskItem objTask = null;

                                objTask = new TaskItem(objBTreeNode.Id, drMailRow, dTblProperties);
                                p_GenericObj = objTask;
                            }
                            break;
                        }

                    case PSTItemType.JOURNAL:
                        {
                            if (bIsReader)
                            {
                                Recovery.Email.SysItemMapperParams objItemMapperParams =
                                        new Recovery.Email.SysItemMapperParams(drMailRow, dTblProperties, dTblRecipients);

                                new SysMessagingJournalMapper(objItemMapperParams);
                                p_GenericObj = objItemMapperParams.m_objJournal;
                            }
                            else
                            {
                                JournalItem objJournal = null;
                                objJournal = new JournalItem(objBTreeNode.Id, drMailRow, dTblProperties);

                                p_GenericObj = objJournal;
                            }
                            break;
                        }

                    case PSTItemType.DISTLISTITEM:
                        {
                            // Distribution lists take no mapper path and are always wrapped
                            // directly, whatever m_IsReadersInstance holds.
                            DistListItem objDistList = null;

                            objDistList = new DistListItem(objBTreeNode.Id, drMailRow, dTblProperties);

                            p_GenericObj = objDistList;
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }


            // A type outside these seven cases, or a mapper that leaves its field null, ends here
            // as false.
            if (p_GenericObj == null)
                return (false);

            return (true);
        }

        /// <summary>
        /// Merges the index pages the reader returns for one record id into dTblPageIndexes. A page
        /// row is added only when no row already has the same FirstID, LastID, PageOffset and
        /// UsedItemCount. The id is added to arrRecordIDs only when at least one page came back. An
        /// id of 0 or less does nothing. The table must already have those four columns.
        /// </summary>
        private void getRecordsForID(ArrayList arrRecordIDs, DataTable dTblPageIndexes, long lCurrRecordId)
        {
            DataRow[]  drResultPageQ;

            if (lCurrRecordId > 0)
            {
                drResultPageQ = m_PSTReaderGenericObj.getIndexPages(lCurrRecordId);

                if (drResultPageQ != null && drResultPageQ.Length > 0)
                {
                    for (int iRowCounter = 0; iRowCounter < drResultPageQ.Length; iRowCounter++)
                    {
                        DataRow drRowToAdd = dTblPageIndexes.NewRow();
                        string strFirstID = Convert.ToString(drResultPageQ[iRowCounter]["FirstID"]);
                        string strLastID = Convert.ToString(drResultPageQ[iRowCounter]["LastID"]);
                        string strPageOffset = Convert.ToString(drResultPageQ[iRowCounter]["PageOffset"]);
                        string strUsedItemCount = Convert.ToString(drResultPageQ[iRowCounter]["UsedItemCount"]);
                        string strQuery = string.Empty;
                        DataRow[] dRows = null;
                        // With an empty table the Select is skipped and dRows stays null, so the
                        // first page is always added.
                        if (dTblPageIndexes.Rows.Count > 0)
                        {
                            // All four values are compared as quoted text, so rows added earlier
                            // in this same loop are also matched. Two identical pages in one
                            // result therefore add one row.
                            strQuery = "FirstID = '" + strFirstID + "' AND LastID = '" + strLastID + "' AND PageOffset = '" + strPageOffset + "' AND UsedItemCount = '" + strUsedItemCount + "'";
                            dRows = dTblPageIndexes.Select(strQuery);
                        }
                        if (dRows == null || dRows.Length <= 0)
                        {
                            drRowToAdd["FirstID"] = drResultPageQ[iRowCounter]["FirstID"];
                            drRowToAdd["LastID"] = drResultPageQ[iRowCounter]["LastID"];
                            drRowToAdd["PageOffset"] = drResultPageQ[iRowCounter]["PageOffset"];
                            drRowToAdd["UsedItemCount"] = drResultPageQ[iRowCounter]["UsedItemCount"];

                            dTblPageIndexes.Rows.Add(drRowToAdd);
                        }
                    }
                    // The id is recorded even when every page was already present and nothing new
                    // was added.
                    arrRecordIDs.Add(lCurrRecordId);
                }
            }
        }
    }
}
