/*
 * Builds and fills WinForms folder trees for mail backups and prepares the DataTables and lookup
 * data that other screens bind to. Tree changes go through Control.Invoke into the small AddNode,
 * AddChildNodee and RefreshTreeView methods, so callers on worker threads can add file, mailbox
 * and folder nodes. generateTreeView, addNodeToTreeView and addFolderNode find where a new node
 * belongs by walking the existing nodes by key, by text, or by the mailbox and folder IDs held in
 * each node's TagValue. Several methods write shared fields of the partial class: generateTreeView
 * sets m_treeNode, NewNodeTag and m_ParentNode, addFirstNode sets MessageClass.b_IsFirstNode, and
 * the table and dictionary builders replace m_dtMailsReviewList and
 * m_dictCategoryAndTheirExtensions. Almost every method catches its own exceptions, logs them
 * through m_objLogFile and returns a default value instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Functions

        /// <summary>
        /// This function displays 'Open File' dialog and retruns a selected path
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string  ImportFile(string Filter)
        {
            // Returns the chosen file's full path, or null when the user cancels or anything
            // fails. Filter must use the OpenFileDialog "description|pattern" format; a malformed
            // filter throws on assignment, which is logged and yields null. ShowDialog needs a
            // single-threaded apartment thread such as the UI thread.
            string filePath = null;
            try
            {
                OpenFileDialog ofd1 = new OpenFileDialog();
                ofd1.Filter = Filter;
                DialogResult dr = ofd1.ShowDialog();

                // Only OK counts as a selection; Cancel or closing the dialog leaves filePath
                // null.
                if (dr == DialogResult.OK)
                {
                    filePath = ofd1.FileName;
                }
            }
            catch(Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ImportFile", ex);
            }
            return filePath;
        }


        #region createTreeView
        /// <summary>
        /// Adds the nodes for NodePath below RootNode and redraws the tree. RootNode is copied into
        /// a local before the ref call, and generateTreeView never reassigns its ref argument, so
        /// the caller's RootNode is left unchanged. The node that generateTreeView returns is not
        /// used here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void createTreeView(ref TreeNode  RootNode, string NodeName, object NodePath, object TagValue, MessageClass.FolderType objFoldType, ref TreeView  trvFolder, int imageIndex, int SelectedImageIndex, bool ExpandTreeNode)
        {
            TreeNode tn = null;
            try
            {
                // Convert.ToString turns a null NodePath into an empty string, so that path yields
                // a single node keyed by the empty string.
                string path = Convert.ToString(NodePath);

                tn = RootNode;
                // The tree is expanded before the nodes are added. When ExpandTreeNode is true it
                // is expanded again afterwards so the new branch shows too. ExpandAllTreeNodes
                // marshals itself onto the control's thread.
                ExpandAllTreeNodes(trvFolder);
                generateTreeView(NodeName, path, ref tn, TagValue, objFoldType, ref trvFolder, imageIndex, SelectedImageIndex);
              
                if (ExpandTreeNode)
                {
                    ExpandAllTreeNodes(trvFolder);
                }
                // Refresh always goes through the control's Invoke, so this call blocks until the
                // UI thread has redrawn the tree.
                trvFolder.Invoke((RefreshTreeVieww)RefreshTreeView, new object[] { trvFolder });
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "createTreeView", ex);
            }
        }
        #endregion


        /// <summary>
        /// Maps a folder's type and whether it has been indexed to an image index for its tree
        /// node. Each known type has a pair of values, and the not-indexed value is the larger one:
        /// Calendar 23 or 11, Contacts 25 or 13, Tasks 27 or 17, Mails 20 or 7, Notes 24 or 12, any
        /// other type 21 or 8. For example, a Contacts folder with p_folderIndexed false gets 25.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetImageIndex(TORTEZA.SysMessagingItems.Folder objFolder, bool p_folderIndexed)
        {
            // This starting value is what the method returns if reading objFolder.m_FolderType
            // throws, for example when objFolder is null.
            int strImgIndex = 8;
            try
            {
                switch (objFolder.m_FolderType)
                {
                    //Calendar
                    case TORTEZA.SysMessagingItems.FolderType.Calendar:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 23;
                            }
                            else
                            {
                                strImgIndex = 11;
                            }
                            break;
                        }
                    //Contacts
                    case TORTEZA.SysMessagingItems.FolderType.Contacts:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 25;
                            }
                            else
                            {
                                strImgIndex = 13;
                            }
                            break;
                        }
                    //Task
                    case TORTEZA.SysMessagingItems.FolderType.Tasks:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 27;
                            }
                            else
                            {
                                strImgIndex = 17;
                            }
                            break;
                        }
                    //Mails
                    case TORTEZA.SysMessagingItems.FolderType.Mails:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 20;
                            }
                            else
                            {
                                strImgIndex = 7;
                            }
                            break;
                        }
                    //Note
                    case TORTEZA.SysMessagingItems.FolderType.Notes:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 24;
                            }
                            else
                            {
                                strImgIndex = 12;
                            }
                            break;
                        }
                    default:
                        {
                            if (!p_folderIndexed)
                            {
                                strImgIndex = 21;
                            }
                            else
                            {
                                strImgIndex = 8;
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetImageIndex", ex);
            }
            return strImgIndex;
        }


        /// <summary>
        /// Creates the top-level node for an opened file and appends it to the tree's root
        /// collection on the UI thread. The node's text and key are the file name without folder or
        /// extension, so "C:\cases\archive.pst" becomes "archive". The tag and image index come
        /// from the caller, and SelectedImageIndex keeps its default. The node is returned even if
        /// adding it failed, in which case the error is only logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TreeNode addFirstNode(ref GalneVan.Tools.SysTreeView.SysTreeView trvFolder, string p_strPath, object Tag, int ImageIndex)
        {
            // This empty node is replaced below; it is what gets returned if building the named
            // node throws.
            TreeNode rptTreeNode = new TreeNode();
            try
            {
                rptTreeNode = new TreeNode(System.IO.Path.GetFileNameWithoutExtension(p_strPath));
                rptTreeNode.Name = System.IO.Path.GetFileNameWithoutExtension(p_strPath);
                rptTreeNode.Tag = Tag;
                rptTreeNode.ImageIndex = ImageIndex;
                ExpandAllTreeNodes(trvFolder);
                // Invoke blocks until the node is in the tree, so the expansion that follows
                // already includes it.
                trvFolder.Invoke((AddNodeToTreeView)AddNode, new object[] { trvFolder, rptTreeNode });
                ExpandAllTreeNodes(trvFolder);
                // Records in shared MessageClass state that a first node now exists. It is reached
                // only when none of the steps above threw.
                MessageClass.b_IsFirstNode = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "addFirstNode", ex);
            }
            return rptTreeNode;
        }


       

        /// <summary>
        /// Refresh TreeView
        /// </summary>
        /// <param name="p_objTreeView"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshTreeView(TreeView p_objTreeView)
        {
            // Runs on the control's thread and is reached through the Invoke in createTreeView.
            // Refresh invalidates the control and repaints it at once.
            try
            {
                p_objTreeView.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RefreshTreeView", ex);
            }

        }

        #region ExpandAllTreeNodes

        /// <summary>
        /// Expands every node of the tree from any thread. Off the UI thread the method re-invokes
        /// itself through the control; that second call finds InvokeRequired false and expands
        /// directly. Invoke blocks the caller until the expansion is done.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ExpandAllTreeNodes(TreeView p_treeView)
        {
            try
            {
                // InvokeRequired is true when the calling thread does not own the control's
                // handle.
                if (p_treeView.InvokeRequired)
                {
                    p_treeView.Invoke(
                    (ExpandAllTreView)ExpandAllTreeNodes, new object[] { p_treeView });
                }
                else
                {
                    p_treeView.ExpandAll();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExpandAllTreeNodes", ex);
            }
        }

        #endregion ExpandAllTreeNodes


        /// <summary>
        /// Target of the AddNodeToTreeView delegate used by addFirstNode. It adds the node at the
        /// top level and must run on the control's thread, which the caller's Invoke ensures.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddNode(TreeView trvFolder, TreeNode p_pbjTreeNode)
        {
            try
            {
                trvFolder.Nodes.Add(p_pbjTreeNode);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddNode", ex);
            }
        }

        /// <summary>
        /// Target of the AddChildNode delegate. Every child insert in this file goes through it via
        /// Invoke, so node collections are changed on the thread that owns the tree. Errors are
        /// logged under the name AddChildNode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddChildNodee(TreeNode p_ParentNode, TreeNode p_ChildNode)
        {
            try
            {
                p_ParentNode.Nodes.Add(p_ChildNode);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddChildNode", ex);
            }
        }


        /// <summary>
        /// Removes all nodes directly, without Invoke, so the caller has to be on the thread that
        /// owns the control. The ref parameter is not reassigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ClearTreeViewNodes(ref TreeView treeView)
        {
            try
            {
                treeView.Nodes.Clear();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearTreeViewNodes", ex);
            }
        }



        #region To create path wise tree structure and node class
        /// <summary>
        /// Splits p_strFolderPath on '\' and adds a node for each part below p_FirstNode
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TreeNode generateTreeView(string p_NodeName, string p_strFolderPath, ref TreeNode p_FirstNode, object p_TagValue, MessageClass.FolderType objFolderType, ref TreeView trvFolder, int imageIndex, int SelectedImageIndex)
        {
            // Turns a backslash path into a chain of nodes under p_FirstNode, reusing nodes whose
            // key already exists and creating the rest, and returns the deepest node reached.
            // Worked example with an empty root R: "File\1.pst\Mails" adds File under R, 1.pst
            // under File and Mails under 1.pst, and returns Mails. A later "File\1.pst\Inbox"
            // finds File and 1.pst by key, so only Inbox is added, under 1.pst.
            string[] p_strarFolder = null;
            char[] delimiter = new char[] { '\\' };
            // trmData is the cursor: the node under which the next segment is looked up and added.
            // It starts at p_FirstNode and moves down one level per segment.
            TreeNode trmData = p_FirstNode;
            try
            {
                // Empty segments are dropped by the split, so "\File\\1.pst\" gives just File and
                // 1.pst. A path without a backslash is used whole as one segment, so a plain file
                // name makes exactly one level.
                if (p_strFolderPath.Contains("\\"))
                {
                    p_strarFolder = p_strFolderPath.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);// split path name on '\'.
                }
                else
                {
                    //split not used since p_strPath no need to split because File name will not contain '\'. 
                    p_strarFolder = new string[1];
                    p_strarFolder[0] = p_strFolderPath;
                }

                foreach (string fname in p_strarFolder)
                {
                    // A new node is built for every segment, even when a node with that key
                    // already exists. In that case it is not added to the tree, but m_treeNode
                    // still points to it.
                    TreeNode trmFolder = new TreeNode(fname);
                    m_treeNode = trmFolder;
                    // The TagValue pairing the caller's tag with the folder type text is stored in
                    // the NewNodeTag field, not on the node; the node's own Tag stays null here.
                    TagValue objTagValue = new TagValue();
                    objTagValue.Tag = p_TagValue;
                    objTagValue.FolderType = Convert.ToString(objFolderType);
                    NewNodeTag = objTagValue;
                    // The key is the path segment, while the visible text is p_NodeName for every
                    // node this call creates. Intermediate nodes added in one call therefore all
                    // show the same caption.
                    trmFolder.Name = fname;
                    trmFolder.Text = p_NodeName;
                    trmFolder.ImageIndex = imageIndex;
                    trmFolder.SelectedImageIndex = SelectedImageIndex;
                    if (trmData == null)
                    {
                        //checking anyone child node by using child node name.
                        if (!p_FirstNode.Nodes.ContainsKey(fname))
                        {
                            trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { p_FirstNode, trmFolder });
                        }
                        trmData = p_FirstNode.Nodes[p_FirstNode.Nodes.IndexOfKey(p_NodeName)];
                    }
                    else
                    {
                        // Lookup is by key (Name), not by the displayed text, which is what lets
                        // repeated paths share their existing nodes.
                        if (!trmData.Nodes.ContainsKey(fname))
                        {
                            // The insert runs on the control's thread. The cursor then moves to
                            // the node just added, so the next segment goes beneath it.
                            trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { trmData, trmFolder });

                            //If there is no child node added under trmData then we need to update trmData.
                            //Othewise immediate node added inside trmData will be called.
                            //Ex: File->1.pst
                            //    - 1.pst->Mails (Now trmData will be Pst(File->1.pst) and after
                            //    + Mails->##### (Next Level will be addedd under Mail Folder
                            //    - Mails->Inbox (When Mail is found we need to add it again under Mail Folder
                            //    At this time if no trmData is leftover in condition it has to be added by trmData
                            //    else the immediate node will be added as child. 
                            trmData = trmFolder;
                        }
                        else
                        {
                            // The existing child is reused and also stored in m_ParentNode. After
                            // the loop, m_ParentNode holds the last already-existing node this
                            // call passed through; if the call reused none, it keeps its earlier
                            // value.
                            trmData = trmData.Nodes[trmData.Nodes.IndexOfKey(fname)];
                            m_ParentNode = trmData;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "generateTreeView", ex);               
            }
            // On an exception the cursor at that moment is returned, so the result can be a node
            // above the one the full path names.
            return trmData;

        }

        #endregion


        #region Show Mails/contacts from backup in tree view
        /// <summary>
        /// This function shows mailbox, Contacts, Tasks, Calendar Items in Tree view
        /// </summary>
        /// <param name="trvFolder">Treeview Contorl</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void addNodeToTreeView(TreeView trvFolder, TreeNode Node, string p_mailboxId, string p_folderId, string p_parentFolderId, TreeNode p_newNode, string FileName, MailExaminer.Forms.OutlookView.TreeViewType treeViewType)
        {
            // Places p_newNode in the tree under the node for its parent, searching from Node
            // downward. Items whose parent ID is the mailbox ID go straight under Node. Otherwise
            // the method walks Node's children and matches by the file name text, by the mailbox
            // ID held in a child's tag, or by folder ID through addFolderNode. It recurses into
            // children that are untagged or carry the file name. All inserts go through Invoke.
            try
            {
                //## ADD MAILBOX NODE UNDER ROOT FILE NODE.
                if (p_mailboxId.Equals(p_parentFolderId))
                {
                    // This comparison is ordinal and case-sensitive, unlike the upper-cased
                    // comparisons below. When it matches, the method returns at once without
                    // looking at any children.
                    trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { Node, p_newNode });
                    return;
                }
                if (m_dictFolderIDAndFolderPath.ContainsKey(p_parentFolderId))
                {
                    TORTEZA.SysMessagingItems.Folder objParentFolder = m_dictFolderIDAndFolderPath[p_parentFolderId];
                }
                if (Node.Nodes.Count > 0)
                {
                    foreach (TreeNode NodeChild in Node.Nodes)
                    {
                        // Each child has its own try, so a tag that does not cast to TagValue,
                        // NodeDetails, Mailbox or Folder is logged and the loop moves on to the
                        // next child.
                        try
                        {
                            // A child whose text equals FileName is the node for the backup file
                            // being loaded. If it already has children the search continues inside
                            // it; otherwise its tag decides where the item goes.
                            if (NodeChild.Text == FileName)
                            {
                                //Child Nodes Exists
                                if (NodeChild.Nodes.Count > 0)
                                {
                                    addNodeToTreeView(trvFolder, NodeChild, p_mailboxId, p_folderId, p_parentFolderId, p_newNode, FileName, treeViewType);
                                }
                                else
                                {
                                    //child Nodes Not Exists
                                    if (NodeChild.Tag != null)
                                    {
                                        TagValue tagValue = (TagValue)NodeChild.Tag;
                                        NodeDetails objNodeExplore = (NodeDetails)tagValue.Tag;
                                        // The tag's type is checked by its full type name,
                                        // ignoring case. The mailbox IDs are compared after
                                        // upper-casing, so "ab12" and "AB12" match.
                                        if (objNodeExplore.Tag.GetType().ToString().ToLower() == "TORTEZA.SysMessagingItems.Mailbox".ToLower()
                                            && p_mailboxId.ToUpper() == ((TORTEZA.SysMessagingItems.Mailbox)objNodeExplore.Tag).m_objMailboxID.m_strMailboxID.ToUpper())
                                        {
                                            // An item whose parent is the mailbox itself goes
                                            // directly under this node; any other parent is
                                            // searched for among the mailbox's folder nodes.
                                            // Either way, the loop stops at this child.
                                            if (p_parentFolderId.ToUpper() == ((TORTEZA.SysMessagingItems.Mailbox)objNodeExplore.Tag).m_objMailboxID.m_strMailboxID.ToUpper())
                                            {
                                                trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { NodeChild, p_newNode });
                                                break;
                                            }
                                            else
                                            {
                                                addFolderNode(trvFolder, NodeChild, p_folderId, p_parentFolderId, p_newNode, false);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Children with other texts are examined by their tag. A tag that
                                // does not hold a Folder is cast to Mailbox; any other type throws
                                // there and is logged by the per-child catch.
                                if (NodeChild.Tag != null)
                                {
                                    TagValue tagValue = (TagValue)NodeChild.Tag;
                                    NodeDetails objNodeExplore = (NodeDetails)tagValue.Tag;

                                    if (objNodeExplore.Tag.GetType().ToString().ToLower() != "TORTEZA.SysMessagingItems.Folder".ToLower())
                                    {
                                        // Same placement rule as for the file node above: the
                                        // mailbox whose ID matches takes the item, either directly
                                        // or through its folder tree, and the loop ends.
                                        if (p_mailboxId.ToUpper() == ((TORTEZA.SysMessagingItems.Mailbox)objNodeExplore.Tag).m_objMailboxID.m_strMailboxID.ToUpper())
                                        {
                                            if (p_parentFolderId.ToUpper() == ((TORTEZA.SysMessagingItems.Mailbox)objNodeExplore.Tag).m_objMailboxID.m_strMailboxID.ToUpper())
                                            {
                                                trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { NodeChild, p_newNode });
                                                break;
                                            }
                                            else
                                            {
                                                addFolderNode(trvFolder, NodeChild, p_folderId, p_parentFolderId, p_newNode, false);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For folder children in the Contacts view, the parent
                                        // folder is looked up in m_dictFolderIDAndFolderPath; when
                                        // that dictionary is null or empty, nothing is added for
                                        // this child. Other views hand the search to addFolderNode
                                        // under this child with no break, so every folder child is
                                        // searched in turn.
                                        if (treeViewType == Forms.OutlookView.TreeViewType.Contacts)
                                        {
                                            if (m_dictFolderIDAndFolderPath != null && m_dictFolderIDAndFolderPath.Count > 0)
                                            {
                                                TORTEZA.SysMessagingItems.Folder folder = null;
                                                if (m_dictFolderIDAndFolderPath.ContainsKey(p_parentFolderId))
                                                {
                                                    folder = m_dictFolderIDAndFolderPath[p_parentFolderId];
                                                }
                                                else
                                                {
                                                    TagValue tagvalue = (TagValue)Node.Tag;
                                                    NodeDetails objNodeDetail = (NodeDetails)tagvalue.Tag;
                                                    TORTEZA.SysMessagingItems.Mailbox objMailBox = (TORTEZA.SysMessagingItems.Mailbox)objNodeDetail.Tag;
                                                    // p_parentFolderId is reassigned here, so the
                                                    // addFolderNode call below uses the mailbox ID and
                                                    // not the ID passed in; the node is placed once.
                                                    p_parentFolderId = (((TORTEZA.SysMessagingItems.Mailbox)objNodeDetail.Tag)).m_objMailboxID.GetUniqueID();
                                                    // The item is placed under Node only when that
                                                    // mailbox unique ID equals Node's key. The loop ends
                                                    // whether or not it was placed.
                                                    if (p_parentFolderId == Node.Name)
                                                    {
                                                        addFolderNode(trvFolder, Node, p_folderId, p_parentFolderId, p_newNode,true);
                                                    }
                                                    break;
                                                }
                                                // A parent folder of type Contacts is searched for
                                                // below this child. A parent of any other type sends
                                                // the item straight under the mailbox node:
                                                // p_parentFolderId is set to the mailbox's own
                                                // unique ID, which addFolderNode matches on Node
                                                // itself when Node's tag type name equals
                                                // MessageClass.MailBoxObjectNamespace. No break
                                                // follows, so the loop goes on with the remaining
                                                // children and the changed ID.
                                                if (folder.m_FolderType == TORTEZA.SysMessagingItems.FolderType.Contacts)
                                                {
                                                    addFolderNode(trvFolder, NodeChild, p_folderId, p_parentFolderId, p_newNode, false);
                                                }
                                                else
                                                {
                                                    TagValue tagvalue = (TagValue)Node.Tag;
                                                    NodeDetails objNodeDetail = (NodeDetails)tagvalue.Tag;
                                                    TORTEZA.SysMessagingItems.Mailbox objMailBox = (TORTEZA.SysMessagingItems.Mailbox)objNodeDetail.Tag;
                                                    p_parentFolderId = (((TORTEZA.SysMessagingItems.Mailbox)objNodeDetail.Tag)).m_objMailboxID.GetUniqueID();
                                                    addFolderNode(trvFolder, Node, p_folderId, p_parentFolderId, p_newNode, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            addFolderNode(trvFolder, NodeChild, p_folderId, p_parentFolderId, p_newNode, false);
                                        }
                                    }

                                }
                                else
                                {
                                    // An untagged child acts only as a container. The search goes
                                    // down into it when it has children.
                                    if (NodeChild.Nodes.Count > 0)
                                    {
                                        addNodeToTreeView(trvFolder, NodeChild, p_mailboxId, p_folderId, p_parentFolderId, p_newNode, FileName, treeViewType);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "addNodeToTreeView", ex);                           
                        }
                    }
                }
                else
                {
                    // With no children to search, the node goes directly under Node.
                    trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { Node, p_newNode });
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "addNodeToTreeView", ex);               
            }
        }


        /// <summary>
        /// Searches p_parentNode's subtree for the node whose ID equals p_parentFolderId and adds
        /// p_newNode under it. With ConsiderMailBox true, the starting node's ID is its mailbox
        /// unique ID, used only when its tag's type name equals MessageClass.MailBoxObjectNamespace
        /// ignoring case; otherwise it is the Folder ID. Children are compared by Folder ID and
        /// then searched recursively with the same flag. Example: under folder F1 with child F2, a
        /// parent ID of "F2" puts the new node under F2 and returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool addFolderNode(TreeView trvFolder, TreeNode p_parentNode, string p_folderId, string p_parentFolderId, TreeNode p_newNode, bool ConsiderMailBox)
        {
            // The result is true only when the node was added at this level or under a direct
            // child. The value returned by each recursive call is not read, and the loop keeps
            // going after a deeper match.
            bool Entered = false;
            try
            {
                // This stays null when ConsiderMailBox is true but the tag is not a mailbox, so
                // the comparison below fails for any non-null p_parentFolderId.
                string strUniqueId = null;
                TagValue tagValue = (TagValue)p_parentNode.Tag;
                NodeDetails objNodeExplore = (NodeDetails)tagValue.Tag;
                if (ConsiderMailBox)
                {
                    if (objNodeExplore.Tag.GetType().ToString().ToLower() == MessageClass.MailBoxObjectNamespace.ToLower())
                    {
                        strUniqueId = (((TORTEZA.SysMessagingItems.Mailbox)objNodeExplore.Tag).m_objMailboxID.GetUniqueID());
                    }
                }
                else
                {
                    strUniqueId = ((TORTEZA.SysMessagingItems.Folder)objNodeExplore.Tag).m_objFolderID.m_strFolderID;
                }
                // String equality here is ordinal and case-sensitive, unlike the upper-cased
                // mailbox checks in addNodeToTreeView.
                if (strUniqueId == p_parentFolderId)
                {
                    trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { p_parentNode, p_newNode });
                    Entered = true;
                }
                else
                {
                    foreach (TreeNode NodeChild in p_parentNode.Nodes)
                    {
                        // Children without a tag are skipped entirely, including their subtrees.
                        if (NodeChild.Tag != null)
                        {
                            TagValue tagTemp = (TagValue)NodeChild.Tag;
                            NodeDetails objNodeTemp = (NodeDetails)tagTemp.Tag;
                            // Every tagged child is cast to Folder. A tag holding any other type
                            // throws, which ends the search at this level and in the levels that
                            // called it.
                            if (((TORTEZA.SysMessagingItems.Folder)objNodeTemp.Tag).m_objFolderID.m_strFolderID == p_parentFolderId)
                            {
                                trvFolder.Invoke((AddChildNode)AddChildNodee, new object[] { NodeChild, p_newNode });
                                Entered = true;
                                break;
                            }
                            else
                            {
                                addFolderNode(trvFolder, NodeChild, p_folderId, p_parentFolderId, p_newNode, ConsiderMailBox);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Exceptions are swallowed without logging. A failed search therefore returns false,
            // or true if the add had already happened.
            return Entered;
        }
        #endregion

        #region setImageIndex
        /// <summary>
        /// Picks a node image from the folder's display name. The match is exact and
        /// case-sensitive, so "Inbox" gets 1, while "inbox" or "Sent items" falls to the default 8.
        /// Only ImageIndex is changed; SelectedImageIndex is left alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void setImageIndex(ref TreeNode p_treeNode, string p_FolderName)
        {
            try
            {
                string fName = p_FolderName;
                switch (fName)
                {
                    case "Inbox":
                        p_treeNode.ImageIndex = 1;
                        break;
                    case "Outbox":
                        p_treeNode.ImageIndex = 3;
                        break;
                    case "Sent Items":
                        p_treeNode.ImageIndex = 4;
                        break;
                    case "Deleted Items":
                        p_treeNode.ImageIndex = 5;
                        break;
                    case "Junk E-mail":
                        p_treeNode.ImageIndex = 2;
                        break;
                    case "Drafts":
                        p_treeNode.ImageIndex = 6;
                        break;
                    case "Notes":
                        p_treeNode.ImageIndex = 7;
                        break;
                    case "Search Folders":
                        p_treeNode.ImageIndex = 9;
                        break;
                    case "Calendar":
                        p_treeNode.ImageIndex = 11;
                        break;
                    case "Task":
                        p_treeNode.ImageIndex = 12;
                        break;
                    case "Contact":
                        p_treeNode.ImageIndex = 13;
                        break;
                    default:
                        p_treeNode.ImageIndex = 8;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "setImageIndex", ex);               
            }
        }
        #endregion setImageIndex



        /// <summary>
        /// This function initializes RecentCases datatable containing fields
        /// CaseName,CaseCreationDate,LastModifiedDate,CaseInvestigator,Status
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetBlankRecentCasesDataTable()
        {
            // Builds an empty table for the recent-cases list with five string columns: CaseName,
            // the two date columns, CaseInvestigator, and the status column whose name comes from
            // MessageClass constants. Dates are held as text, which affects the sort in
            // GetRecentNCases. If adding a column throws, the table is returned with the columns
            // added so far.
            DataTable dt_BackUp = new DataTable();
            try
            {
                DataColumn dtColum = new DataColumn();
                dtColum.DataType = System.Type.GetType("System.String");
                dtColum.ColumnName = "CaseName";
                dt_BackUp.Columns.Add(dtColum);

                dtColum = new DataColumn();
                dtColum.DataType = System.Type.GetType("System.String");
                dtColum.ColumnName = "CaseCreationDate";
                dt_BackUp.Columns.Add(dtColum);

                dtColum = new DataColumn();
                dtColum.DataType = System.Type.GetType("System.String");
                dtColum.ColumnName = "LastModifiedDate";
                dt_BackUp.Columns.Add(dtColum);

                dtColum = new DataColumn();
                dtColum.DataType = System.Type.GetType("System.String");
                dtColum.ColumnName = "CaseInvestigator";
                dt_BackUp.Columns.Add(dtColum);

                dtColum = new DataColumn();
                dtColum.DataType = System.Type.GetType("System.String");
                dtColum.ColumnName = MessageClass.constants.RecentCasesDTCols.Status;
                dt_BackUp.Columns.Add(dtColum);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankRecentCasesDataTable", ex);
            }

            return dt_BackUp;
        }


        /// <summary>
        /// Checks whether the database holds any case that is not deleted
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsThereAnySavedCaseInDB()
        {
            // Queries the Case table of the database at MessageClass.str_DataBasePath with two
            // filters: CaseID greater than 0, and CaseStatus not equal to the deleted status. It
            // returns true when that query yields at least one row. False covers a null DataSet,
            // no tables, no rows and any error, which is logged.
            bool bIsSavedCaseExist = false;
            try
            {
                DataSet dsCases = null;
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter CaseIDFilter = GetFilter(
                    "CaseID", TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Operator.GREATERTHAN, 0);

                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter CaseStatusFilter = GetFilter(
                    "CaseStatus", TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Operator.NOTEQUALTO, MessageClass.constants.Case.CASE_STATUS_DELETED);

                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter[] Filters = { CaseIDFilter, CaseStatusFilter };

                dsCases = m_objManager.Get(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, Filters);

                // Only the first table of the result is examined.
                if (dsCases != null && dsCases.Tables.Count > 0)
                {
                    DataTable dtCases = dsCases.Tables[0];

                    if (dtCases != null && dtCases.Rows.Count > 0)
                    {
                        bIsSavedCaseExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsThereAnySavedCaseInDB", ex);
            }

            return bIsSavedCaseExist;
        }

        /// <summary>
        /// This function returns the cases sorted by last modified date, newest first
        /// </summary>
        /// <param name="dt_Cases"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetRecentNCases(int NumberOfRecentCasesToShow, DataTable dt_Cases)
        {
            // Sorts the cases by LastModifiedDate, largest first, and returns all rows as a new
            // table; the row count is not trimmed here. Setting Sort on DefaultView also changes
            // the default view of the caller's table. A null table, or one without a
            // LastModifiedDate column, is logged and gives null.
            DataTable dt_BackUp = null;
            try
            {
                if (dt_Cases == null)
                {
                    throw (new Exception("Cases dataTable is null."));
                }

                DataView dv = dt_Cases.DefaultView;
                // For a string column, as GetBlankRecentCasesDataTable creates, the sort compares
                // text, so "9" ranks above "10" in descending order.
                dv.Sort = "LastModifiedDate DESC";

                dt_BackUp = dv.ToTable();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetRecentNCases", ex);
            }

            return dt_BackUp;
        }


        /// <summary>
        /// Rebuilds m_dictCategoryAndTheirExtensions, a map from category name to a list of
        /// lower-cased extensions, from the encrypted attachment XML file. The dictionary is
        /// replaced first, so a missing file, empty decrypted text or a failure leaves an empty map
        /// rather than the earlier one. Elements missing either attribute are skipped, and a
        /// failure on one element is logged while the rest are still read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadFileExtensionsAndTheirCategory()
        {
            ArrayList objArrList = null;

            try
            {
                m_dictCategoryAndTheirExtensions = new Dictionary<string, ArrayList>();
                if (File.Exists(MessageClass.Attachment.XML_File_PATH))
                {
                    TORTEZA.MailExaminerCommon.FileProtection objFileProtection = new TORTEZA.MailExaminerCommon.FileProtection();
                    string strXmlContent = objFileProtection.DecryptXMLFile(MessageClass.Attachment.XML_File_PATH);

                    if (!string.IsNullOrEmpty(strXmlContent))
                    {
                        XmlDocument xDoc = new XmlDocument();
                        // With XmlResolver set to null, loading the document does not fetch
                        // external entities or DTDs.
                        xDoc.XmlResolver = null;
                        xDoc.LoadXml(strXmlContent);
                        XmlNodeList xAttachmentFilters = xDoc.GetElementsByTagName(MessageClass.Attachment.TAG_NAME);

                        if (xAttachmentFilters != null && xAttachmentFilters.Count > 0)
                        {
                            foreach (XmlNode node in xAttachmentFilters)
                            {
                                try
                                {
                                    if (node != null && node.Name.ToLower() == MessageClass.Attachment.TAG_NAME.ToLower() && node.Attributes[MessageClass.Attachment.Extension] != null
                                        && node.Attributes[MessageClass.Attachment.Category] != null)
                                    {
                                        string strExtension = node.Attributes[MessageClass.Attachment.Extension].Value;
                                        string strCategory = node.Attributes[MessageClass.Attachment.Category].Value;
                                        // Example: elements with extensions ".PDF" and ".Doc" in
                                        // category "Documents" give "Documents" -> [".pdf",
                                        // ".doc"]. Duplicate extensions are not removed.
                                        if (!m_dictCategoryAndTheirExtensions.ContainsKey(strCategory))
                                        {
                                            objArrList = new ArrayList();

                                            // A new category is added even when its first
                                            // extension is empty, giving it an empty list. Later
                                            // empty extensions for an existing category are added
                                            // as empty strings.
                                            if (!String.IsNullOrEmpty(strExtension))
                                            {
                                                objArrList.Add(strExtension.ToLower());
                                            }

                                            m_dictCategoryAndTheirExtensions.Add(strCategory, objArrList);
                                        }
                                        //Update Extension Belong to particular category
                                        else
                                        {
                                            ArrayList arlExtensions = m_dictCategoryAndTheirExtensions[strCategory];
                                            arlExtensions.Add(strExtension.ToLower());
                                            // The list is changed in place, so this assignment
                                            // stores the same reference again.
                                            m_dictCategoryAndTheirExtensions[strCategory] = arlExtensions;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "LoadFileExtensionsAndTheirCategory", "foreach", ex);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "LoadFileExtensionsAndTheirCategory", ex);
            }

        }


        /// <summary>
        /// Creates a fresh review table, stores it in m_dtMailsReviewList and returns that same
        /// instance, so the caller and the field share one table; each call discards the previous
        /// one. The table has 14 columns named by MessageClass.constants.MailsDTCols: an Object ID,
        /// a Boolean selection flag, the mail and attachment columns as byte arrays, and strings
        /// for the rest, including IMPORTANCE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetBlankReviewDataTable()
        {
            try
            {
                m_dtMailsReviewList = new DataTable();
                DataColumn objId = new DataColumn();
                objId.DataType = Type.GetType("System.Object");
                objId.ColumnName = MessageClass.constants.MailsDTCols.ID;
                m_dtMailsReviewList.Columns.Add(objId);


                DataColumn objSelectAll = new DataColumn();
                objSelectAll.DataType = Type.GetType("System.Boolean");
                objSelectAll.ColumnName = MessageClass.constants.MailsDTCols.SELECT_ALL;
                m_dtMailsReviewList.Columns.Add(objSelectAll);

                DataColumn objMailPath = new DataColumn();
                // Type.GetType("System.Byte[]") resolves to the byte array type, so these cells
                // hold raw bytes rather than text.
                objMailPath.DataType = Type.GetType("System.Byte[]");
                objMailPath.ColumnName = MessageClass.constants.MailsDTCols.MAIL;
                m_dtMailsReviewList.Columns.Add(objMailPath);

                DataColumn objAttachmentPath = new DataColumn();
                objAttachmentPath.DataType = Type.GetType("System.Byte[]");
                objAttachmentPath.ColumnName = MessageClass.constants.MailsDTCols.ATTACHMENT;
                m_dtMailsReviewList.Columns.Add(objAttachmentPath);

                DataColumn objSubject = new DataColumn();
                objSubject.DataType = Type.GetType("System.String");
                objSubject.ColumnName = MessageClass.constants.MailsDTCols.SUBJECT;
                m_dtMailsReviewList.Columns.Add(objSubject);

                DataColumn objFrom = new DataColumn();
                objFrom.DataType = Type.GetType("System.String");
                objFrom.ColumnName = MessageClass.constants.MailsDTCols.FROM;
                m_dtMailsReviewList.Columns.Add(objFrom);

                DataColumn objTo = new DataColumn();
                objTo.DataType = Type.GetType("System.String");
                objTo.ColumnName = MessageClass.constants.MailsDTCols.TO;
                m_dtMailsReviewList.Columns.Add(objTo);

                DataColumn objSent = new DataColumn();
                objSent.DataType = Type.GetType("System.String");
                objSent.ColumnName = MessageClass.constants.MailsDTCols.SENT;
                m_dtMailsReviewList.Columns.Add(objSent);

                DataColumn objReceived = new DataColumn();
                objReceived.DataType = Type.GetType("System.String");
                objReceived.ColumnName = MessageClass.constants.MailsDTCols.RECEIVED;
                m_dtMailsReviewList.Columns.Add(objReceived);

                DataColumn objSize = new DataColumn();
                objSize.DataType = Type.GetType("System.String");
                objSize.ColumnName = MessageClass.constants.MailsDTCols.SIZE;
                m_dtMailsReviewList.Columns.Add(objSize);

                DataColumn objCompleteMailID = new DataColumn();
                objCompleteMailID.DataType = Type.GetType("System.String");
                objCompleteMailID.ColumnName = MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID;
                m_dtMailsReviewList.Columns.Add(objCompleteMailID);

                DataColumn objReviewStatus = new DataColumn();
                objReviewStatus.DataType = Type.GetType("System.String");
                objReviewStatus.ColumnName = MessageClass.constants.MailsDTCols.REVIEW_STATUS;
                m_dtMailsReviewList.Columns.Add(objReviewStatus);

                DataColumn objSelRel = new DataColumn();
                objSelRel.DataType = Type.GetType("System.String");
                objSelRel.ColumnName = MessageClass.constants.MailsDTCols.IMPORTANCE;
                m_dtMailsReviewList.Columns.Add(objSelRel);

                DataColumn objComments = new DataColumn();
                objComments.DataType = Type.GetType("System.String");
                objComments.ColumnName = MessageClass.constants.MailsDTCols.COMMENTS;
                m_dtMailsReviewList.Columns.Add(objComments);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankReviewDataTable", ex);
            }

            return m_dtMailsReviewList;
        }


        /// <summary>
        /// This function adds columns related to a mail in DataTable 
        /// like ATTACHEMT, SUBJECT, FROM, etc.
        /// </summary>
        /// <param name="p_dtMails"> DataTable provided</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetBlankMailsDataTable(DataTable p_dtMails)
        {
            // Adds the mail-list columns to p_dtMails, or to a new table when it is null, and
            // returns it. The columns match GetBlankReviewDataTable except IMPORTANCE, which is
            // Boolean here and a string there. If p_dtMails already has one of these column names,
            // Columns.Add throws DuplicateNameException; the error is logged and earlier columns
            // stay. Because ID comes first, a second call on the same table adds nothing.
            try
            {
                if (p_dtMails == null)
                {
                    p_dtMails = new DataTable();
                }

                DataColumn objId = new DataColumn();
                objId.DataType = Type.GetType("System.Object");
                objId.ColumnName = MessageClass.constants.MailsDTCols.ID;
                p_dtMails.Columns.Add(objId);


                DataColumn objSelectAll = new DataColumn();
                objSelectAll.DataType = Type.GetType("System.Boolean");
                objSelectAll.ColumnName = MessageClass.constants.MailsDTCols.SELECT_ALL;
                p_dtMails.Columns.Add(objSelectAll);

                DataColumn objMailPath = new DataColumn();
                objMailPath.DataType = Type.GetType("System.Byte[]");
                objMailPath.ColumnName = MessageClass.constants.MailsDTCols.MAIL;
                p_dtMails.Columns.Add(objMailPath);

                DataColumn objAttachmentPath = new DataColumn();
                objAttachmentPath.DataType = Type.GetType("System.Byte[]");
                objAttachmentPath.ColumnName = MessageClass.constants.MailsDTCols.ATTACHMENT;
                p_dtMails.Columns.Add(objAttachmentPath);

                DataColumn objSubject = new DataColumn();
                objSubject.DataType = Type.GetType("System.String");
                objSubject.ColumnName = MessageClass.constants.MailsDTCols.SUBJECT;
                p_dtMails.Columns.Add(objSubject);

                DataColumn objFrom = new DataColumn();
                objFrom.DataType = Type.GetType("System.String");
                objFrom.ColumnName = MessageClass.constants.MailsDTCols.FROM;
                p_dtMails.Columns.Add(objFrom);

                DataColumn objTo = new DataColumn();
                objTo.DataType = Type.GetType("System.String");
                objTo.ColumnName = MessageClass.constants.MailsDTCols.TO;
                p_dtMails.Columns.Add(objTo);

                DataColumn objSent = new DataColumn();
                objSent.DataType = Type.GetType("System.String");
                objSent.ColumnName = MessageClass.constants.MailsDTCols.SENT;
                p_dtMails.Columns.Add(objSent);

                DataColumn objReceived = new DataColumn();
                objReceived.DataType = Type.GetType("System.String");
                objReceived.ColumnName = MessageClass.constants.MailsDTCols.RECEIVED;
                p_dtMails.Columns.Add(objReceived);

                DataColumn objSize = new DataColumn();
                objSize.DataType = Type.GetType("System.String");
                objSize.ColumnName = MessageClass.constants.MailsDTCols.SIZE;
                p_dtMails.Columns.Add(objSize);

                DataColumn objCompleteMailID = new DataColumn();
                objCompleteMailID.DataType = Type.GetType("System.String");
                objCompleteMailID.ColumnName = MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID;
                p_dtMails.Columns.Add(objCompleteMailID);

                DataColumn objReviewStatus = new DataColumn();
                objReviewStatus.DataType = Type.GetType("System.String");
                objReviewStatus.ColumnName = MessageClass.constants.MailsDTCols.REVIEW_STATUS;
                p_dtMails.Columns.Add(objReviewStatus);

                DataColumn objSelRel = new DataColumn();
                objSelRel.DataType = Type.GetType("System.Boolean");
                objSelRel.ColumnName = MessageClass.constants.MailsDTCols.IMPORTANCE;
                p_dtMails.Columns.Add(objSelRel);

                DataColumn objComments = new DataColumn();
                objComments.DataType = Type.GetType("System.String");
                objComments.ColumnName = MessageClass.constants.MailsDTCols.COMMENTS;
                p_dtMails.Columns.Add(objComments);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetBlankMailsDataTable", ex);
            }

            return p_dtMails;
        }


        /// <summary>
        /// Merges the attachment tables of all files into one table
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable GetAllAttachments()
        {
            // Combines every attachment table in m_FilePathAndAttachmentsList into one new table.
            // By default, DataTable.Merge adds any columns the target lacks, so the result carries
            // the union of the source schemas. With no sources, the result has no columns or rows,
            // and a null collection is logged and also yields that empty table.
            DataTable dtAllAttachments = new DataTable();
            try
            {
                foreach (DataTable dtAttachment in m_FilePathAndAttachmentsList.Values)
                {
                    dtAllAttachments.Merge(dtAttachment);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllAttachments", ex);
            }

            return dtAllAttachments;
        }

        #endregion

    }
}
