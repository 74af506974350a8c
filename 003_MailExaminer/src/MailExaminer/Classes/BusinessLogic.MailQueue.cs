/*
 * Feeds mail items from an indexing manager through per-reader queues into per-folder DataTables,
 * and keeps the folder tree's counts and the export and review lists in step. Manager callbacks
 * hand over mailboxes, folders, mails and progress. Each mail is cloned and queued by EnqueItem,
 * which waits on m_eventContinueEnqeueOperations (closed by PauseAllEnqeueOperations, reopened by
 * ResumeAllEnqeueOperations) and sets m_EnqueueDequeueEvent after every item and again when
 * progress reaches 100. DequeueMail drops a mail whose unique ID was seen before, caches its
 * attachments, and adds a row to the DataTable keyed by source file path and folder ID. Nearly
 * every method logs its own exceptions to m_objLogFile, so callers get null, false or no effect
 * instead of a throw.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using System.Xml.Serialization;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using Logger;

namespace MailExaminer.Classes
{
    /// <summary>
    /// This class consists of all the functions that are called from UI section.
    /// </summary>
    public partial class BusinessLogic
    {
        /// <summary>
        /// Method to stop dequeuing thread execution
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopDequeuingThread()
        {
            try
            {
                // Only the flag is cleared here. Unlike TerminateDequeuingOfMails, no event is set
                // and no queue is cleared.
                m_QueueStarted = false;
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopDequeuingThread", exp);
            }
        }

        /// <summary>
        /// Method to	add/remove folder being indexed
        /// </summary>
        /// <param name="p_objNode"></param>
        /// <param name="f_blAdd"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddFolderInDictionary(TreeNode p_objNode, bool f_blAdd)
        {
            // Fetch the details out of Tag
            NodeDetails objTreeNodeObject = null;
            TagValue objTreeNodeTag = null;
            try
            {
                // The node must carry a TagValue whose Tag is a NodeDetails. Any other shape
                // throws an invalid cast, which the catch below logs, and the dictionary is left
                // unchanged.
                objTreeNodeTag = (TagValue)p_objNode.Tag;
                objTreeNodeObject = (NodeDetails)objTreeNodeTag.Tag;

                // Looking for mails selection
                if (objTreeNodeTag.Tag != null && objTreeNodeTag.Tag.ToString().ToLower() !=
                    "TORTEZA.SysMessagingItems.Mailbox".ToLower())
                {
                    // A node that passes the Mailbox string check above is taken to hold a Folder
                    // in its NodeDetails Tag. Any other type throws here and is logged.
                    Folder objFolder = (Folder)(objTreeNodeObject.Tag);
                    // The unique folder ID is the dictionary key, so a folder has at most one
                    // export entry however often its node is checked.
                    string UniqueFolderID = objFolder.m_objFolderID.GetUniqueFolderID();
                    // With f_blAdd true the folder is added; with false it is removed. Adding a
                    // folder already present, or removing one that is absent, does nothing and
                    // leaves the unsaved-changes flag as it was.
                    if (f_blAdd)
                    {
                        if (!m_dicExpMails.ContainsKey(UniqueFolderID))
                        {
                            // A new entry starts with an empty MailIdList and records the node's
                            // source file path together with the folder ID.
                            MailExaminerManager.Classes.Message.ExportValue objExportValue = new MailExaminerManager.Classes.Message.ExportValue();
                            objExportValue.FilePath = objTreeNodeObject.FilePath;
                            objExportValue.FolderID = objFolder.m_objFolderID;
                            objExportValue.MailIdList = new System.Collections.ArrayList();
                            m_dicExpMails.Add(UniqueFolderID, objExportValue);
                            // The unsaved-changes flag is raised only when the dictionary really
                            // gained or lost an entry.
                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                        }
                    }
                    else
                    {
                        if (m_dicExpMails.ContainsKey(UniqueFolderID))
                        {
                            MailExaminerManager.Classes.Message.ExportValue objExportValue;
                            m_dicExpMails.TryGetValue(UniqueFolderID, out objExportValue);
                            m_dicExpMails.Remove(UniqueFolderID);
                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                            objExportValue = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddFolderInDictionary", exp);
            }
            finally
            {
                objTreeNodeObject = null;
                objTreeNodeTag = null;
            }
        }

        /// <summary>
        /// Method to get all the available mailboxes
        /// </summary>
        /// <param name="p_obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eGetMailbox(Object p_obj)
        {
            try
            {
                // When ba is null the mailbox is ignored entirely, even if the queue below exists.
                if (ba != null)
                {
                    // The mailbox is queued in m_queueMailBoxIDs only when both the queue and az
                    // are present; otherwise it goes straight to ba. The cast to Mailbox happens
                    // only in the queued branch, so an object of another type throws only there.
                    if (m_queueMailBoxIDs != null && az != null)
                    {
                        Mailbox objMailBox = (Mailbox)p_obj;
                        m_queueMailBoxIDs.Enqueue(objMailBox);
                    }
                    else
                    {
                        this.ba(p_obj);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetMailbox", exp);
            }
        }

        /// <summary>
        /// Method to get all folders from a mailbox
        /// </summary>
        /// <param name="p_obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eGetFolder(Object p_obj)
        {
            try
            {
                // The folder is forwarded only when bb is set; otherwise it is dropped silently.
                if (bb != null)
                {
                    bb(p_obj);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetFolder", exp);
            }
        }

        /// <summary>
        /// Method to report the indexing percentage and signal dequeueing when indexing is complete
        /// </summary>
        /// <param name="p_iPercentatge"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eGetPercentage(int p_iPercentatge)
        {
            try
            {
                m_objLogFile.LogDebug("-------------***** m_objManager_eGetPercentage***** --------------- " + p_iPercentatge.ToString());
                // au receives every reported value, including the final 100.
                if (au != null)
                {
                    au.Invoke(p_iPercentatge);
                }

                // Enqueueing is complete now start dequeueing.
                if (p_iPercentatge == 100)
                {
                    // Exactly 100 marks the end of enqueueing. The stopwatch stops and
                    // m_EnqueueDequeueEvent is set so any thread waiting on it wakes for the last
                    // items. A repeated 100 simply stops the stopwatch and sets the event again.
                    m_objStopWatch.Stop();
                    m_objLogFile.LogDebug("-------------***** 100% m_objManager_eGetPercentage***** --------------- " + p_iPercentatge.ToString());
                    m_EnqueueDequeueEvent.Set();
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetPercentage", exp);
            }
        }

        /// <summary>
        /// Method to release Attachment content bytes.
        /// </summary>
        /// <param name="f_mailObj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void releaseAttachmentByteArray(Object f_mailObj)
        {
            String f_strLocalFunctionName = "releaseAttachmentByteArray";
            try
            {
                // Each attachment's AsArray buffer is dropped, which frees the content bytes while
                // leaving the attachment entries in place. Because the try wraps the whole loop,
                // the first failing attachment ends the loop and the rest keep their bytes.
                Mail objMail = (Mail)f_mailObj;
                if (objMail.Attachments != null && objMail.Attachments.Count > 0)
                {
                    for (int i = 0; i < objMail.Attachments.Count; i++)
                    {
                        ((Attachment)objMail.Attachments[i]).AsArray = null;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
        }

        /// <summary>
        /// Method to	Enqueue temporary data sources created on the basis of folders
        /// </summary>
        /// <param name="p_obj"></param>
        /// <param name="readerID"></param>
        /// <param name="folderID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnqueItem(Object p_obj, string readerID, FolderID folderID)
        {
            try
            {
                // Blocks while enqueueing is paused. After PauseAllEnqeueOperations resets the
                // event, the calling manager thread stalls here until ResumeAllEnqeueOperations
                // sets it again.
                m_eventContinueEnqeueOperations.WaitOne();
                // Each reader ID has its own queue. When GetQueue returns null the item is not
                // queued, but the folder counter and the event below still run.
                Queue objQueue = GetQueue(readerID);
                if (objQueue != null)
                {
                    objQueue.Enqueue(p_obj);
                }
                // The per-folder enqueue counter is raised only for folders already registered in
                // hshFolderCounter. Items from unregistered folders are queued but not counted.
                string uniqueFolderID = folderID.GetUniqueFolderID();
                if (hshFolderCounter.Contains(uniqueFolderID))
                {
                    ((FolderQueueParam)hshFolderCounter[uniqueFolderID]).intEnqeueCounter++;
                }
                // The event is set after every item, not only after the last, so the dequeue side
                // can start while enqueueing is still running.
                m_EnqueueDequeueEvent.Set();
                p_obj = null;
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnqueItem", exp);
            }
        }

        /// <summary>
        /// Method to get all the available mails (only first lvl only)
        /// </summary>
        /// <param name="p_obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eGetMail(Object p_obj)
        {
            try
            {
                // Only a clone that Clone reports as successful is queued, and it is the clone,
                // not p_obj, that goes in. A false result drops the item without logging.
                Mail objMail = new Mail();
                if (objMail.Clone((Mail)p_obj))
                {
                    // The reader ID picks the queue, and the folder ID picks the enqueue counter
                    // inside EnqueItem.
                    string strReaderID = objMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    FolderID objFolderID = objMail.m_objMailID.m_objFolderID;
                    EnqueItem(objMail, strReaderID, objFolderID);

                }
                objMail = null;
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objManager_eGetMail", exp);
            }
        }

        /// <summary>
        /// Method to pause entered mails enqueueing 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eventExaminerPauseIndex()
        {
            String f_strLocalFunctionName = "m_objManager_eventExaminerPauseIndex";
            try
            {
                // The manager's pause event is mapped onto the same gate that EnqueItem waits on.
                PauseAllEnqeueOperations();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
        }

        /// <summary>
        /// Method to resume entered mails enqueueing
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objManager_eventExaminerResumeIndex()
        {
            String f_strLocalFunctionName = "m_objManager_eventExaminerResumeIndex";
            try
            {
                // The manager's resume event reopens the gate that the pause event closed.
                ResumeAllEnqeueOperations();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
        }

        /// <summary>
        /// Method to pause the enqueueing mails
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void PauseAllEnqeueOperations()
        {
            String f_strLocalFunctionName = "PauseAllEnqeueOperations";
            try
            {
                // Resetting closes the gate, so every later EnqueItem call blocks at WaitOne until
                // ResumeAllEnqeueOperations sets the event.
                m_eventContinueEnqeueOperations.Reset();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
        }

        /// <summary>
        /// Method to get Unique Folder ID out of node details object
        /// </summary>
        /// <param name="objNodeDetails"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal String GetUniqueFolderIDFromNodeDetailsObject(NodeDetails objNodeDetails)
        {
            String strUniqueFolderIDString = null;
            try
            {
                // Null input, a null Tag, or a Tag of any type other than the two checked below
                // all return null.
                if (objNodeDetails != null && objNodeDetails.Tag != null)
                {
                    // The Tag's full type name is compared case-insensitively with the names held
                    // in MessageClass. A mail ID gives its own folder's unique ID; an attachment
                    // ID gives the folder of the item that owns it.
                    if (objNodeDetails.Tag.GetType().ToString().ToLower() == MessageClass.MailIDObjectNamespace.ToLower())
                    {
                        MailID MailIDObject = (MailID)(objNodeDetails.Tag);
                        strUniqueFolderIDString = MailIDObject.m_objFolderID.GetUniqueFolderID();
                    }
                    else if (objNodeDetails.Tag.GetType().ToString().ToLower() == MessageClass.AttacmentIDObjectNamespace.ToLower())
                    {
                        AttachmentID objAttID = (AttachmentID)(objNodeDetails.Tag);
                        strUniqueFolderIDString = objAttID.m_objItemID.m_objFolderID.GetUniqueFolderID();
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetUniqueFolderIDFromNodeDetailsObject", exp);
            }
            return strUniqueFolderIDString;
        }

        /// <summary>
        /// Method to stop ENQEUEING data in QUEUES
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopIndexingProcess()
        {
            try
            {
                if (m_objManager != null)
                {
                    m_objManager.StopIndexingProcess();
                }
                else
                {
                    // A null manager is turned into an exception that the catch below logs at
                    // once, so the caller sees no exception in either case.
                    throw new Exception("manager object is null.");
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopIndexingProcess", exp);
            }
        }

        /// <summary>
        /// Method to	register All DLL on the basis of current working folder.
        /// </summary>
        /// <param name="filePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Registar_Dlls(string filePath)
        {
            try
            {
                // The path is quoted so that spaces in it survive as one argument. /s runs
                // regsvr32 without its message boxes.
                string arguments = "/s \"" + filePath + "\"";
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "regsvr32.exe";
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();
                // The caller is blocked until regsvr32 exits, so registration has finished before
                // this method returns.
                proc.WaitForExit();
                proc.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to resume the enqueueing mails
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResumeAllEnqeueOperations()
        {
            String f_strLocalFunctionName = "ResumeAllEnqeueOperations";
            try
            {
                // Setting the event reopens the gate and releases enqueue calls blocked in
                // EnqueItem.
                m_eventContinueEnqeueOperations.Set();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }

        }

        /// <summary>
        /// The unique IDs of the mails, contacts and journal entries already handed on. An item
        /// that a scan handed on comes again with its folder's own items on the first click of
        /// the folder; it is handed on once.
        /// ResetVariables replaces it together with the cache.
        /// </summary>
        private Hashtable m_hshCachedMailIDs = new Hashtable();

        /// <summary>
        /// True when the item of this unique ID was handed on before (mails, contacts and
        /// journal entries alike); else it is noted as handed on now.
        /// </summary>
        private bool IsHandedOnAlready(string p_strUniqueID)
        {
            // The lock makes the check and the insert one step, so two dequeue threads given the
            // same ID cannot both get false.
            lock (m_hshCachedMailIDs)
            {
                if (m_hshCachedMailIDs.ContainsKey(p_strUniqueID))
                    return true;
                // Only the key matters; the stored value is null. For example, the first call with
                // ID "A" stores it and returns false, and every later call with "A" returns true.
                m_hshCachedMailIDs[p_strUniqueID] = null;
                return false;
            }
        }

        /// <summary>
        /// Method to Dequeue enqueued Mail items
        /// </summary>
        /// <param name="p_obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DequeueMail(object p_obj)
        {
            // The cast runs outside the try, so a p_obj of another type throws to the caller
            // instead of being logged. A null p_obj casts to null and is skipped by the check
            // below.
            BLDequeParam objParam = (BLDequeParam)p_obj;
            try
            {
                if (p_obj != null)
                {
                    // The change flag is raised for every non-null parameter, even one whose mail
                    // turns out to be a duplicate.
                    MessageClass.AreAnyChangesMadeSinceLastSave = true;
                    Mail objMail = (Mail)(objParam.objItem);
                    string uniqueID = objMail.m_objMailID.GetUniqueID();
                    // The ID is recorded before attachments and caching run. If a later step
                    // fails, the same mail arriving again is still treated as handed on and is
                    // skipped.
                    if (IsHandedOnAlready(uniqueID))
                        return;
                    string uniqueFolderID = objMail.m_objMailID.m_objFolderID.GetUniqueFolderID();
                    // Get Id to Reader 
                    String readerID = objMail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    // The reader GUID is resolved to the source file path, which becomes the outer
                    // key in CacheFilePathAndFolderDetials.
                    String strSourceFilePath = GetSourceFilePathFromReaderGUID(readerID);
                    if (objMail.Attachments != null && objMail.Attachments.Count > 0)
                    {
                        // The item type 4 is not interpreted here; processAttachment passes it
                        // unchanged to CacheAttachmentDetails for every attachment of this mail.
                        processAttachment(objMail.Attachments, 4);
                    }

                    // The mail becomes one row in the table for its source file and folder,
                    // identified by its unique ID.
                    CacheFilePathAndFolderDetials(strSourceFilePath, objMail, uniqueFolderID, uniqueID);
                    if (ar != null)
                    {
                        // The counter is compared before it is incremented, so ar fires when the
                        // old value is 51. Starting from 0, calls 1 to 51 only count, call 52
                        // fires and resets, giving one refresh per 52 mails. When ar is null the
                        // counter does not move.
                        if (m_updateGridCounter++ > 50)
                        {
                            m_updateGridCounter = 0;
                            ar();
                        }
                    }
                    // The attachment list is dropped once its details have been cached.
                    objMail.Attachments = null;
                    objMail = null;
                }
                p_obj = null;
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueMail", exp);
            }
        }

        /// <summary>
        /// Method to process the each attachment of the mail along with embedded attachment or mails
        /// </summary>
        /// <param name="Attachments">List of attachments</param>
        /// <param name="p_iItemType">Type of attachment (normal, codename or embedded)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void processAttachment(ArrayList Attachments, int p_iItemType)
        {
            // Name and extension are declared outside the loop, but each attachment reassigns both
            // before they are used.
            String f_strFileName = null, f_strFileExtension = null;
            try
            {
                Attachment objAttachment = null;
                if (Attachments != null && Attachments.Count > 0)
                {
                    for (int i = 0; i < Attachments.Count; i++)
                    {
                        // This inner try lets one bad attachment be logged while the loop carries
                        // on with the next one.
                        try
                        {
                            Type f_typEmbededMail = null;
                            objAttachment = (Attachment)(Attachments[i]);
                            // The size starts as the attachment's own FileSize. It is replaced
                            // only when an embedded mail has to supply its name.
                            String f_strFileSize = Convert.ToString(objAttachment.FileSize);
                            f_strFileName = objAttachment.FileName;
                            if (objAttachment.IsEmbeded)
                            {
                                if (objAttachment.EmbeddedMessage != null)
                                {
                                    f_typEmbededMail = objAttachment.EmbeddedMessage.GetType();
                                    // Only the short type name is compared, so any embedded
                                    // message whose class is named Mail takes this path.
                                    if (f_typEmbededMail.Name == "Mail")
                                    {
                                        f_strFileName = InitializeFileName(f_strFileName, true);

                                        //Check FileName is null then assign EmbedMailName.
                                        if (String.IsNullOrEmpty(f_strFileName))
                                        {
                                            Mail embeddedMail = (Mail)(objAttachment.EmbeddedMessage);
                                            f_strFileName = embeddedMail.Subject;
                                            f_strFileName = InitializeFileName(f_strFileName, false);
                                            f_strFileSize = Convert.ToString(embeddedMail.Size);
                                        }//if (String.IsNullOrEmpty(f_strFileName))
                                    }//if (f_typEmbededMail.Name == "Mail")
                                }//if (objAttachment.EmbeddedMessage != null)
                            }

                            // Embedded messages that are not mails are skipped without being
                            // cached. An embedded attachment with a null EmbeddedMessage leaves
                            // the type null and is processed like a plain attachment.
                            if (f_typEmbededMail != null && f_typEmbededMail.Name != "Mail")
                            {
                                continue;
                            }

                            // The extension is chosen by GetExtensionForEmbededFile from the
                            // embedded flag and the raw extension, so embedded and plain
                            // attachments can get different extensions.
                            f_strFileExtension = GetExtensionForEmbededFile(objAttachment.IsEmbeded, objAttachment.Extension);
                            CacheAttachmentDetails(objAttachment.Attachment_ID, f_strFileName, f_strFileExtension, f_strFileSize, objAttachment.IsEmbeded, p_iItemType);

                            // DequeueAttachment runs only after the attachment's details have been
                            // cached.
                            DequeueAttachment(objAttachment.Extension, objAttachment.IsEmbeded);

                            objAttachment = null;
                        }
                        catch (Exception exp)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "processAttachment", exp);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "processAttachment", exp);
            }
        }

        /// <summary>
        /// Method to stop the dequeuing thread
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TerminateDequeuingOfMails()
        {
            try
            {
                if (m_FolderHT != null && m_FolderHT.Count > 0)
                {
                    // The keys are copied to an array first. Assigning into a Hashtable while
                    // enumerating its Keys collection makes the enumerator throw
                    // InvalidOperationException.
                    string[] objkeys = new string[m_FolderHT.Count];

                    //Copy the keys to an array
                    m_FolderHT.Keys.CopyTo(objkeys, 0);

                    //Traverse the array and stop all the threads.
                    for (int i = 0; i < objkeys.Length; i++)
                    {
                        // Every folder's flag becomes false, but the keys stay in the table.
                        m_FolderHT[objkeys[i]] = false;
                    }
                }

                if (m_EnqueueDequeueEvent != null)
                {
                    // The event is set after the flags change, so a thread waiting on it wakes and
                    // finds its folder flag already false.
                    m_EnqueueDequeueEvent.Set();
                }

                if (m_objQueueMap != null)
                {
                    // The queue map is cleared last, after the flags are off and waiters have been
                    // released.
                    m_objQueueMap.Clear();
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "TerminateDequeuingOfMails", exp);
            }
        }

        /// <summary>
        /// Method to	update mail count for a folder Ex.: Inbox(9)
        /// </summary>
        /// <param name="p_strTreeNodePath"></param>
        /// <param name="trvFolder"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateMailCountExec(string p_strTreeNodePath, TreeView trvFolder)
        {
            String f_strLocalFunctionName = "UpdateMailCountExec";
            try
            {
                // An empty or null path does nothing. Otherwise the count is always incremented,
                // never decremented.
                if (!String.IsNullOrEmpty(p_strTreeNodePath))
                {
                    // Only the first matching node is used. If none is found, the null node makes
                    // UpdateTreeNodeMailsCount fail and log, and no count changes.
                    TreeNode objTreeNode = FindTreeNodeByPath(trvFolder, p_strTreeNodePath, true);
                    UpdateTreeNodeMailsCount(objTreeNode, true);
                }//if(!String.IsNullOrEmpty(p_strTreeNodePath))
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
        }

        /// <summary>
        /// Method to	raise the event to add the details to DataTable along with Epmail ID for mail review.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="AttachmentCount"></param>
        /// <param name="Tag"></param>
        /// <param name="Checked"></param>
        /// <param name="Subject"></param>
        /// <param name="SenderEmailAddress"></param>
        /// <param name="To"></param>
        /// <param name="SentOn"></param>
        /// <param name="ReceivedDateTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddRowsToDataTableAndRaiseEvent(ref DataTable dataTable, int AttachmentCount, object Tag, bool Checked, string Subject, string SenderEmailAddress,
                                        string To, string SentOn, string ReceivedDateTime, string Size, string CompleteMailID)
        {
            String f_strLocalFunctionName = "AddRowsToDataTableAndRaiseEvent";
            try
            {
                // The result of am is returned when am is set. Without am, or when it throws, the
                // method returns false. dataTable is passed on but never reassigned here.
                if (am != null)
                {
                    return am(dataTable, AttachmentCount, Tag, Checked, Subject, SenderEmailAddress, To, SentOn, ReceivedDateTime, Size, CompleteMailID);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, f_strLocalFunctionName, exp);
            }
            return false;
        }

        /// <summary>
        /// Method to	add the details to DataTable along with Epmail ID for mail review.
        /// </summary>
        /// <param name="p_dtable"></param>
        /// <param name="SelectedFilePath"></param>
        /// <param name="Checked"></param>
        /// <param name="CompleteMailID"></param>
        /// <param name="objMail"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddRowsToDataTable(ref DataTable p_dtable, string SelectedFilePath, bool Checked, string CompleteMailID, Mail objMail)
        {
            bool add = false;
            NodeDetails nDetails = new NodeDetails();
            string strSenderAddress = string.Empty;
            try
            {
                if (objMail != null)
                {
                    // NewRow uses the table's schema, so every column written below must already
                    // exist; GetBlankMailsDataTable sets them up for tables created in
                    // CacheFilePathAndFolderDetials.
                    DataRow dr = p_dtable.NewRow();

                    // The attachment column holds the shared attachment image bytes only when the
                    // mail has at least one attachment; otherwise it is null.
                    if (objMail.AttachmentCount > 0)
                    {
                        dr[MessageClass.constants.MailsDTCols.ATTACHMENT] = MessageClass.AttachmentImageBytes;
                    }
                    else
                    {
                        dr[MessageClass.constants.MailsDTCols.ATTACHMENT] = null;
                    }

                    strSenderAddress = objMail.SenderEmailAddress;
                    // When the sender address is null or empty, the sender's display name fills
                    // the From column.
                    if (string.IsNullOrEmpty(strSenderAddress))
                    {
                        strSenderAddress = objMail.SenderName;
                    }

                    // The ID column holds the mail ID and the source file path.
                    // AddRecordToReviewDT later reads both from this object to fetch the mail
                    // again.
                    nDetails = new NodeDetails();
                    nDetails.Tag = objMail.m_objMailID;
                    nDetails.FilePath = SelectedFilePath;


                    dr[MessageClass.constants.MailsDTCols.ID] = nDetails;
                    dr[MessageClass.constants.MailsDTCols.SELECT_ALL] = Checked;
                    dr[MessageClass.constants.MailsDTCols.MAIL] = MessageClass.MailImageBytes;
                    dr[MessageClass.constants.MailsDTCols.SUBJECT] = objMail.Subject;
                    dr[MessageClass.constants.MailsDTCols.FROM] = strSenderAddress;
                    dr[MessageClass.constants.MailsDTCols.TO] = objMail.To;
                    dr[MessageClass.constants.MailsDTCols.SENT] = Convert.ToString(objMail.SentOn);
                    dr[MessageClass.constants.MailsDTCols.RECEIVED] = Convert.ToString(objMail.ReceivedDateTime);
                    // Adding 1023 before dividing by 1024 rounds the size up to whole kilobytes
                    // under integer division: 1 byte gives 1, 1024 gives 1, 1025 gives 2, and 0
                    // gives 0.
                    dr[MessageClass.constants.MailsDTCols.SIZE] = Convert.ToString((objMail.Size + 1023) / 1024);
                    dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID] = CompleteMailID;
                    // New rows start with no review status, not marked important and with no
                    // comments.
                    dr[MessageClass.constants.MailsDTCols.REVIEW_STATUS] = null;
                    dr[MessageClass.constants.MailsDTCols.IMPORTANCE] = false;
                    dr[MessageClass.constants.MailsDTCols.COMMENTS] = null;
                    p_dtable.Rows.Add(dr);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddRowsToDataTable", exp);
            }
            finally
            {
                objMail = null;

            }
            return add;
        }

        /// <summary>
        /// Method to	find the tree node on the basis of path given.
        /// </summary>
        /// <param name="p_treeView"></param>
        /// <param name="TreeNodePath"></param>
        /// <param name="SearchAllChildren"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TreeNode FindTreeNodeByPath(TreeView p_treeView, string TreeNodePath, bool SearchAllChildren)
        {
            TreeNode retNode = null;
            try
            {
                // Each of these throws is caught below and logged, so the caller always gets
                // either a node or null.
                if (p_treeView == null)
                {
                    throw new Exception("TreeView object is null.");
                }

                if (String.IsNullOrEmpty(TreeNodePath))
                {
                    throw new Exception("TreeNodePath is null.");
                }

                // TreeNodeCollection.Find matches the node's Name key, not its displayed Text, so
                // a label change such as "Inbox (3)" does not affect the lookup.
                TreeNode[] Nodes = p_treeView.Nodes.Find(TreeNodePath, SearchAllChildren);
                if (Nodes == null)
                {
                    throw new Exception("Node could not be found by path '" + TreeNodePath + "'");
                }

                if (Nodes.Length > 0)
                {
                    // When several nodes share the key, the first one found is used.
                    retNode = Nodes[0];
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "FindTreeNodeByPath", exp);
            }
            return retNode;
        }

        /// <summary>
        /// Method to update the tree node mail count (Inbox(4), Inbox(3) etc)
        /// </summary>
        /// <param name="p_treeNode"></param>
        /// <param name="p_incrementCount"></param>
        [MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
        internal void UpdateTreeNodeMailsCount(TreeNode p_treeNode, bool p_incrementCount)
        {
            // The Synchronized option locks on this instance, so concurrent count updates on the
            // same object run one at a time.
            string strTreeNodeText;
            try
            {
                // Reading Text first makes a null node fail here, before either update runs.
                strTreeNodeText = p_treeNode.Text;
                // The node's own count is changed first, then its qualifying ancestors.
                UpdateMailsCountInTreeNode(p_treeNode, p_incrementCount);
                UpdateParentNodeMailsCount(p_treeNode, p_incrementCount);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateTreeNodeMailsCount", exp);
            }
        }

        /// <summary>
        /// Method to update mails counts within a tree node
        /// </summary>
        /// <param name="p_treeNode"></param>
        /// <param name="p_incrementCount"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateMailsCountInTreeNode(TreeNode p_treeNode, bool p_incrementCount)
        {
            try
            {
                string strMailCount = null;
                string strNewText = p_treeNode.Text;
                string strTextOnly = null;
                int iMailCount = 0;

                if (!String.IsNullOrEmpty(strNewText))
                {
                    // NUL characters are removed before parsing so they do not end up inside the
                    // parsed number or the rebuilt label.
                    strNewText = strNewText.Replace("\0", "");
                    TagValue objTreeNodeTag = (TagValue)p_treeNode.Tag;
                    NodeDetails objTreeNodeObject = (NodeDetails)objTreeNodeTag.Tag;
                    // A node already showing a count has it parsed from the last parentheses and
                    // moved by one. For example, "Inbox (4)" becomes "Inbox (5)" on increment and
                    // "Inbox (3)" on decrement.
                    if (objTreeNodeObject.isCountShown == true)
                    {
                        strMailCount = GetCountFromTreeNodeText(strNewText);
                        // If the text inside the parentheses is not a number, TryParse leaves 0,
                        // so the new count becomes 1 or -1.
                        int.TryParse(strMailCount, out iMailCount);
                        if (p_incrementCount == true)
                        {
                            iMailCount++;
                        }//if(p_incrementCount == true)
                        else
                        {
                            iMailCount--;
                        }//if(p_incrementCount == true)

                        // The label is cut before the last '('. A label with no '(' makes
                        // Substring throw, which is logged, and the node is left unchanged.
                        strTextOnly = strNewText.Substring(0, strNewText.LastIndexOf('('));
                        strTextOnly = strTextOnly.Trim();
                    }//if (objTreeNodeObject.isCountShown == true)
                    else
                    {
                        // A node with no count yet gets " (0)" appended and parsed back, so the
                        // count starts at 0. Increment gives "Inbox (1)"; a decrement leaves
                        // "Inbox (0)".
                        strMailCount = strNewText + " (0)";
                        strMailCount = GetCountFromTreeNodeText(strMailCount);
                        int.TryParse(strMailCount, out iMailCount);
                        if (p_incrementCount == true)
                        {
                            iMailCount++;
                        }
                        strTextOnly = strNewText;
                    }
                    strMailCount = strTextOnly + " (" + iMailCount + ")";
                    // A fresh NodeDetails with isCountShown true is built, so the next update of
                    // this node takes the parsing path above. The node itself is not edited here;
                    // the new text and tag are passed to be.
                    NodeDetails objNDetails = new NodeDetails();
                    objNDetails.FilePath = objTreeNodeObject.FilePath;
                    objNDetails.isCountShown = true;
                    objNDetails.Tag = objTreeNodeObject.Tag;

                    TagValue objTreeVal = new TagValue();
                    objTreeVal.Tag = objNDetails;
                    objTreeVal.FolderType = objTreeNodeTag.FolderType;
                    // When be is null, the new label and tag are built but never applied.
                    if (be != null)
                    {
                        be(p_treeNode, strMailCount, objTreeVal);
                    }//if (be != null)
                }//if (!String.IsNullOrEmpty(strNewText))
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateMailsCountInTreeNode", exp);
            }
        }

        /// <summary>
        /// Method to update mails count within a parent node of tree node
        /// </summary>
        /// <param name="p_objNode"></param>
        /// <param name="p_incrementCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TreeNode UpdateParentNodeMailsCount(TreeNode p_objNode, bool p_incrementCount)
        {
            TreeNode objParentNode = null;
            try
            {
                // Get parent and show mails count
                TreeNode objCurrNode = p_objNode.Parent;

                // The walk stops at a node with no parent, so the topmost node is never updated.
                if (objCurrNode != null && objCurrNode.Parent != null && objCurrNode.Tag != null)
                {
                    TagValue oTV = (TagValue)objCurrNode.Tag;
                    NodeDetails oND = (NodeDetails)oTV.Tag;
                    // Only ancestors whose Tag text matches the Mailbox type name get their count
                    // changed. Other ancestors are passed through, and the walk continues upward
                    // from each of them.
                    if (oND.Tag.ToString().ToLower() == "TORTEZA.SysMessagingItems.Mailbox".ToLower())
                    {
                        UpdateMailsCountInTreeNode(objCurrNode, p_incrementCount);
                        UpdateParentNodeMailsCount(objCurrNode, p_incrementCount);
                    }//if (ND.Tag.ToString().ToLower() == "Mailbox")
                    else
                    {
                        UpdateParentNodeMailsCount(objCurrNode, p_incrementCount);
                    }//if (ND.Tag.ToString().ToLower() == "Mailbox")
                }//if(objCurrNode != null)
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetParentNode", exp);
            }
            return objParentNode;
        }

        /// <summary>
        /// Method to	get count out from tree node text like node text is Inbox(42),		
        /// Then count is the number within bracket. Get Inbox count as 42.
        /// </summary>
        /// <param name="oldText"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetCountFromTreeNodeText(String oldText)
        {
            String strNewCount = null;
            try
            {
                // Everything from the last '(' is taken and the parentheses are trimmed, so "Inbox
                // (42)" gives "(42)" and then "42". With no '(' or a null input, the call throws,
                // is logged, and null is returned.
                strNewCount = oldText.Substring(oldText.LastIndexOf('('));
                strNewCount = strNewCount.TrimStart(new Char[1] { '(' });
                strNewCount = strNewCount.TrimEnd(new Char[1] { ')' });
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCountFromTreeNodeText", exp);
            }
            return strNewCount;
        }

        /// <summary>
        /// Method to	cache the Filepath and Folder IDs for new enqueued mails.
        /// </summary>
        /// <param name="SelectedFilePath"></param>
        /// <param name="objMail"></param>
        /// <param name="p_FolderID"></param>
        /// <param name="CompleteMailID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CacheFilePathAndFolderDetials(string SelectedFilePath, Mail objMail,
                            string p_FolderID, string CompleteMailID)
        {
            try
            {
                // The lock guards the nested dictionaries and the DataTables inside them, so rows
                // from parallel dequeue calls never interleave within one table.
                lock (lockDictionaryContainingDataTable)
                {
                    //try to get the list value
                    Dictionary<string, FolderItemsDataSource> dictFolderPathDetails = null;
                    // The outer dictionary is keyed by source file path and the inner one by
                    // unique folder ID, so each folder of each file has exactly one table.
                    if (m_dictFilePathAndFolderDetails.TryGetValue(SelectedFilePath, out dictFolderPathDetails))
                    {
                        // For a known file and folder, the row is appended to the folder's
                        // existing table.
                        if (dictFolderPathDetails.ContainsKey(p_FolderID))
                        {
                            FolderItemsDataSource objFolderObject = null;
                            objFolderObject = dictFolderPathDetails[p_FolderID];
                            DataTable table = objFolderObject.DataSource;
                            DataTable p_dtable = table;
                            AddRowsToDataTable(ref p_dtable, SelectedFilePath, false, CompleteMailID, objMail);
                            dictFolderPathDetails[p_FolderID] = objFolderObject;
                            // bd is called with the index of the row just added and 1, but only
                            // while a tree folder is selected and bd is set.
                            if (MessageClass.str_SelectedTreeNodeFolderID != null && bd != null)
                                bd(objFolderObject.DataSource.Rows.Count - 1, 1);
                            objFolderObject = null;
                        }//if (dictFolderPathDetails.ContainsKey(p_FolderID))
                        else
                        {
                            //else : If we get PathDetails but not the folder, so we will create a new Dictionary object and add it to the PathDetails.
                            FolderItemsDataSource objFolderObject = new FolderItemsDataSource(p_FolderID);
                            // The new table gets its columns before the first row is added,
                            // because AddRowsToDataTable writes to named columns.
                            GetBlankMailsDataTable(objFolderObject.DataSource);
                            DataTable table = objFolderObject.DataSource;
                            DataTable p_dtable = table;
                            AddRowsToDataTable(ref p_dtable, SelectedFilePath, false, CompleteMailID, objMail);
                            dictFolderPathDetails.Add(p_FolderID, objFolderObject);
                            // The outer entry is written back only after the new folder has been
                            // added to it.
                            m_dictFilePathAndFolderDetails[SelectedFilePath] = dictFolderPathDetails;
                            if (MessageClass.str_SelectedTreeNodeFolderID != null && bd != null)
                                bd(objFolderObject.DataSource.Rows.Count - 1, 1);
                            objFolderObject = null;
                        }//if (dictFolderPathDetails.ContainsKey(p_FolderID))
                    }//if (dictFolderPathDetails != null)
                    else
                    {
                        //else -If we dont have a path detail object, create a new one, and add to Dictionary
                        dictFolderPathDetails = new Dictionary<string, FolderItemsDataSource>();
                        FolderItemsDataSource objFolderObjectAnother = new FolderItemsDataSource(p_FolderID);
                        // For a file path seen for the first time, a new inner dictionary and a
                        // new table are created.
                        GetBlankMailsDataTable(objFolderObjectAnother.DataSource);
                        DataTable table = objFolderObjectAnother.DataSource;
                        DataTable p_dtable = table;
                        AddRowsToDataTable(ref p_dtable, SelectedFilePath, false, CompleteMailID, objMail);
                        // In this branch bd is called before the new entries are stored in the
                        // dictionaries.
                        if (MessageClass.str_SelectedTreeNodeFolderID != null && bd != null)
                            bd(objFolderObjectAnother.DataSource.Rows.Count - 1, 1);
                        dictFolderPathDetails.Add(p_FolderID, objFolderObjectAnother);
                        m_dictFilePathAndFolderDetails[SelectedFilePath] = dictFolderPathDetails;
                        dictFolderPathDetails = null;
                        objFolderObjectAnother = null;
                    }//if (dictFolderPathDetails != null)
                }//lock (lockDictionaryContainingDataTable)
            }//try
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "CacheFilePathAndFolderDetials", exp);
            }
        }

        /// <summary>
        /// Method check the search function correctly instanciated or not.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsSearchObjectInstianted()
        {
            bool f_blRetValue = false;
            try
            {
                // False is returned when the manager is null or the check throws.
                if (m_objManager != null)
                {
                    f_blRetValue = m_objManager.IsSearchObjectInstantiated();
                }//if (m_objManager != null)
            }//try
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "IsSearchObjectInstianted", exp);
            }
            return f_blRetValue;
        }

        /// <summary>
        /// Method to add new record to the mails review list
        /// when selected/deselected 
        /// </summary>
        /// <param name="p_objNdDetails"></param>
        /// <param name="p_blSelectAll"></param>
        /// <param name="p_objMailImg"></param>
        /// <param name="p_objAttachImg"></param>
        /// <param name="p_strSubject"></param>
        /// <param name="p_strFrom"></param>
        /// <param name="p_strTo"></param>
        /// <param name="p_strSent"></param>
        /// <param name="p_strReceived"></param>
        /// <param name="p_strSize"></param>
        /// <param name="p_strCompMailId"></param>
        /// <param name="p_strIsImportant"></param>
        /// <param name="p_strComments"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddRecordToReviewDT(NodeDetails p_objNdDetails, bool p_blSelectAll, Object p_objMailImg, Object p_objAttachImg,
            String p_strSubject, String p_strFrom, String p_strTo, String p_strSent,
            String p_strReceived, String p_strSize, String p_strCompMailId, String p_strIsImportant, String p_strComments)
        {
            String LOCAL_FUNCTION_NAME = "AddRecordToReviewDT";
            try
            {
                Byte[] mailImg, AttachImg;
                // ImageConverter turns each image into a byte array, the form used for the image
                // columns of the review table.
                ImageConverter converter = new ImageConverter();
                mailImg = (Byte[])converter.ConvertTo(p_objMailImg, typeof(Byte[]));
                AttachImg = (Byte[])converter.ConvertTo(p_objAttachImg, typeof(Byte[]));

                // The NodeDetails Tag must be a MailID; the row IDs built in AddRowsToDataTable
                // have this shape.
                MailID f_objMailID = (MailID)(p_objNdDetails.Tag);
                // The review row is added only after GetMail returns. If GetMail throws, the
                // exception is logged and no row is added.
                Mail m_objMailValue = (Mail)m_objManager.GetMail(p_objNdDetails.FilePath, f_objMailID);
                // The 13 values are added by position, so their order must match the column order
                // of m_dtMailsReviewList.
                m_dtMailsReviewList.Rows.Add(new Object[] { p_objNdDetails, p_blSelectAll, mailImg, AttachImg, p_strSubject, p_strFrom, p_strTo, p_strSent,
                    p_strReceived, p_strSize, p_strCompMailId, p_strIsImportant, p_strComments});
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, LOCAL_FUNCTION_NAME, exp);
            }
        }
    }
}
