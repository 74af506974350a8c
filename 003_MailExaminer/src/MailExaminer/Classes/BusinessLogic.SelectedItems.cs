/*
 * Tracks which mails, contacts and attachments are selected for export, and also holds helpers for
 * source types, the attachments tree and folder loading. Tree nodes carry a
 * BusinessLogic.NodeDetails whose Tag holds a MailID, AttachmentID or Folder. Mail and contact
 * selections are grouped by the folder's unique ID into ExportValue entries whose MailIdList holds
 * the items, while attachment selections are keyed by the attachment's unique ID.
 * MessageClass.m_strCurrentContext chooses between the evidence-list dictionaries and the regular
 * ones; the selected-list methods set MessageClass.AreAnyChangesMadeSinceLastSave, while the
 * search-list helpers do not. Folder loading reads a cached table and then starts a dequeue thread
 * followed by a GetFolderItems thread, and most methods catch their own exceptions and log them to
 * m_objLogFile, so callers receive no error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GalneVan.Tools.SysTreeView;
using SYSLocalLibrary;
using System.Data;
using System.Threading;
using Logger;
using System.IO;
using TORTEZA.SysMessagingItems;

using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
namespace MailExaminer.Classes
{
    /// <summary>
    /// This is central switching class. 
    /// </summary>
    public partial class BusinessLogic
    {
        /// <summary>
        /// Adds or removes one mail in m_dicExpEvidenceMails, whatever the current navigation
        /// context: true adds, false removes. The node's Tag is read as a MailID and its folder's
        /// unique ID is the key, so all selected mails of one folder share a single ExportValue
        /// whose MailIdList holds them. Any failure, including a Tag that is not a MailID, is
        /// caught and logged, and the dictionary stays as it was at that point.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddOrDeleteSelectedItemFromEvidenceDict(object p_objNodeDetails, bool p_bAddOrRemove)
        {
            const string METHOD_NAME = "AddOrDeleteSelectedItemFromEvidenceDict";

            try
            {
                BusinessLogic.NodeDetails objNodeDetail = (BusinessLogic.NodeDetails)p_objNodeDetails;
                object b = objNodeDetail.Tag;
                // The key is computed before the add/remove branch so both branches group by the
                // same folder ID.
                string key = ((TORTEZA.SysMessagingItems.MailID)b).m_objFolderID.GetUniqueFolderID();

                if (p_bAddOrRemove)
                {
                    if (b != null)
                    {
                        // An existing folder entry gets the mail appended only when it is not
                        // already listed; ArrayList.Contains compares with Equals, so a repeated
                        // selection leaves both the list and the save flag unchanged.
                        if (m_dicExpEvidenceMails.ContainsKey(key))
                        {
                            MailExaminerManager.Classes.Message.ExportValue ev;
                            m_dicExpEvidenceMails.TryGetValue(key, out ev);
                            if (!ev.MailIdList.Contains(((TORTEZA.SysMessagingItems.MailID)b)))
                            {
                                ev.MailIdList.Add(((TORTEZA.SysMessagingItems.MailID)b));
                                m_dicExpEvidenceMails[key] = ev;

                                MessageClass.AreAnyChangesMadeSinceLastSave = true;
                            }

                        }
                        else
                        {
                            // For the first mail of a folder, a new entry records the node's
                            // FilePath and the FolderID, which then serve every mail later added
                            // to that folder's list.
                            MailExaminerManager.Classes.Message.ExportValue ev = new MailExaminerManager.Classes.Message.ExportValue();
                            ev.FilePath = objNodeDetail.FilePath;
                            ev.FolderID = ((TORTEZA.SysMessagingItems.MailID)b).m_objFolderID;
                            ev.MailIdList = new System.Collections.ArrayList();
                            ev.MailIdList.Add(((TORTEZA.SysMessagingItems.MailID)b));
                            m_dicExpEvidenceMails.Add(key, ev);

                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                        }
                    }
                }
                else
                {
                    // Removing a mail whose folder has no entry does nothing, not even set the
                    // save flag.
                    if (m_dicExpEvidenceMails.ContainsKey(key))
                    {
                        MailExaminerManager.Classes.Message.ExportValue ev;
                        m_dicExpEvidenceMails.TryGetValue(key, out ev);

                        if (ev.MailIdList.Contains(((TORTEZA.SysMessagingItems.MailID)b)))
                        {
                            ev.MailIdList.Remove(((TORTEZA.SysMessagingItems.MailID)b));
                        }

                        // Emptying a folder's list drops the whole key, so no folder is kept with
                        // zero selected mails; e.g. a list holding one mail becomes empty on
                        // removal and the key goes away.
                        if (ev.MailIdList.Count == 0)
                        {
                            m_dicExpEvidenceMails.Remove(key);
                        }

                        // The flag is set whenever the folder entry existed, even if the mail
                        // itself was not in its list.
                        MessageClass.AreAnyChangesMadeSinceLastSave = true;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, e);
            }
        }
        /// <summary>
        /// Uses the same add/remove logic as AddOrDeleteSelectedItemFromEvidenceDict, but picks the
        /// target dictionary from MessageClass.m_strCurrentContext: m_dicExpEvidenceMails in the
        /// evidence list context, m_dicExpMails otherwise. A null argument becomes an exception
        /// that is caught and logged, so the caller gets no error back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddMailIdToSelectedList(object p_objNodeDetails, bool p_blAdd)
        {
            try
            {
                if (p_objNodeDetails == null)
                {
                    throw new Exception("MailID object is null.");
                }

                if (p_blAdd)
                {
                    BusinessLogic.NodeDetails objNodeDetail = (BusinessLogic.NodeDetails)p_objNodeDetails;
                    object b = objNodeDetail.Tag;

                    // On the add path a null Tag is ignored: nothing is added and the flag is not
                    // set.
                    if (b != null)
                    {
                        string key = ((TORTEZA.SysMessagingItems.MailID)b).m_objFolderID.GetUniqueFolderID();
                        // The context is matched by exact, case-sensitive string equality.
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                        {
                            if (m_dicExpEvidenceMails.ContainsKey(key))
                            {
                                MailExaminerManager.Classes.Message.ExportValue ev;
                                m_dicExpEvidenceMails.TryGetValue(key, out ev);
                                if (!ev.MailIdList.Contains(((MailID)b)))
                                {
                                    ev.MailIdList.Add(((MailID)b));
                                    m_dicExpEvidenceMails[key] = ev;

                                    MessageClass.AreAnyChangesMadeSinceLastSave = true;
                                }

                            }
                            else
                            {
                                // objNodeDetail1 and b1 are read again from the same argument, so
                                // they hold the same node and Tag as objNodeDetail and b above.
                                MailExaminerManager.Classes.Message.ExportValue ev = new MailExaminerManager.Classes.Message.ExportValue();
                                BusinessLogic.NodeDetails objNodeDetail1 = (BusinessLogic.NodeDetails)p_objNodeDetails;
                                object b1 = objNodeDetail1.Tag;
                                ev.FilePath = objNodeDetail1.FilePath;
                                ev.FolderID = ((TORTEZA.SysMessagingItems.MailID)b1).m_objFolderID;
                                ev.MailIdList = new System.Collections.ArrayList();
                                ev.MailIdList.Add(((TORTEZA.SysMessagingItems.MailID)b1));
                                m_dicExpEvidenceMails.Add(key, ev);

                                MessageClass.AreAnyChangesMadeSinceLastSave = true;
                            }
                        }
                        else
                        {
                            // Outside the evidence context, selections go to m_dicExpMails with
                            // the same per-folder grouping and duplicate check.
                            if (m_dicExpMails.ContainsKey(key))
                            {
                                MailExaminerManager.Classes.Message.ExportValue ev;
                                m_dicExpMails.TryGetValue(key, out ev);
                                if (!ev.MailIdList.Contains(((MailID)b)))
                                {
                                    ev.MailIdList.Add(((MailID)b));
                                    m_dicExpMails[key] = ev;

                                    MessageClass.AreAnyChangesMadeSinceLastSave = true;
                                }

                            }
                            else
                            {
                                MailExaminerManager.Classes.Message.ExportValue ev = new MailExaminerManager.Classes.Message.ExportValue();
                                BusinessLogic.NodeDetails objNodeDetail1 = (BusinessLogic.NodeDetails)p_objNodeDetails;
                                object b1 = objNodeDetail1.Tag;
                                ev.FilePath = objNodeDetail1.FilePath;
                                ev.FolderID = ((TORTEZA.SysMessagingItems.MailID)b1).m_objFolderID;
                                ev.MailIdList = new System.Collections.ArrayList();
                                ev.MailIdList.Add(((TORTEZA.SysMessagingItems.MailID)b1));
                                m_dicExpMails.Add(key, ev);

                                MessageClass.AreAnyChangesMadeSinceLastSave = true;
                            }
                        }
                    }
                }
                else
                {
                    // A null Tag here makes the key lookup throw; the exception is caught and
                    // logged, and nothing is removed.
                    BusinessLogic.NodeDetails objNodeDetail = (BusinessLogic.NodeDetails)p_objNodeDetails;
                    object b = objNodeDetail.Tag;
                    string key = ((TORTEZA.SysMessagingItems.MailID)b).m_objFolderID.GetUniqueFolderID();

                    if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                    {
                        if (m_dicExpEvidenceMails.ContainsKey(key))
                        {
                            MailExaminerManager.Classes.Message.ExportValue ev;
                            m_dicExpEvidenceMails.TryGetValue(key, out ev);
                            if (ev.MailIdList.Contains(((TORTEZA.SysMessagingItems.MailID)b)))
                            {
                                ev.MailIdList.Remove(((TORTEZA.SysMessagingItems.MailID)b));
                            }

                            if (ev.MailIdList.Count == 0)
                            {
                                m_dicExpEvidenceMails.Remove(key);
                            }

                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                        }
                    }
                    else
                    {
                        // Unlike the evidence branch, here the empty-folder cleanup and the save
                        // flag happen only when the mail was actually in the folder's list.
                        if (m_dicExpMails.ContainsKey(key))
                        {
                            MailExaminerManager.Classes.Message.ExportValue ev = new MailExaminerManager.Classes.Message.ExportValue();
                            m_dicExpMails.TryGetValue(key, out ev);
                            if (ev.MailIdList.Contains(((TORTEZA.SysMessagingItems.MailID)b)))
                            {
                                ev.MailIdList.Remove(((TORTEZA.SysMessagingItems.MailID)b));

                                if (ev.MailIdList.Count == 0)
                                {
                                    m_dicExpMails.Remove(key);
                                }

                                MessageClass.AreAnyChangesMadeSinceLastSave = true;
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddMailIdToSelectedList", e);
            }
        }
        /// <summary>
        /// Sends each ID in the list to the matching search helper by its lowercased full type
        /// name: MailID, ContactID or AttachmentID. Elements of any other type are skipped.
        /// p_bIsAddBulk goes to the mail and contact helpers only; the attachment helper has no
        /// single or bulk mode. A null element makes GetType throw, which ends the whole loop and
        /// is logged, so the IDs after it are not processed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddMailAndAttachmentInSearchExportDic(ArrayList p_arrLstIds, bool p_bIsAddBulk)
        {
            try
            {
                foreach (object a in p_arrLstIds)
                {
                    // Matching on the full type name accepts these exact types only; a derived
                    // type has a different full name and falls through the switch.
                    switch (a.GetType().ToString().ToLower())
                    {
                        case "torteza.sysmessagingitems.mailid":
                            AddMailToSearchList((TORTEZA.SysMessagingItems.MailID)a, p_bIsAddBulk);
                            break;

                        case "torteza.sysmessagingitems.contactid":
                            AddContactToSearchList((TORTEZA.SysMessagingItems.ContactID)a, p_bIsAddBulk);
                            break;

                        case "torteza.sysmessagingitems.attachmentid":
                            addAttachmentIdToSearchList((TORTEZA.SysMessagingItems.AttachmentID)a);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddMailAndAttachmentInSearchExportDic", e);
            }
        }

        /// <summary>
        /// Puts a contact into an export dictionary keyed by its folder's unique ID, together with
        /// the source file path looked up from the mailbox's reader ID. In single mode
        /// (p_bIsAddBulk false) m_dicExpSingleMail ends up holding only this contact; in bulk mode
        /// contacts accumulate in m_dicExpSearchContacts. Contacts go into the MailIdList field,
        /// which as an ArrayList accepts any object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddContactToSearchList(ContactID p_objContactId, bool p_bIsAddBulk)
        {
            string key = null;
            string strMailSrcFilePath = null;
            MailExaminerManager.Classes.Message.ExportValue ev = null;

            try
            {
                key = p_objContactId.m_objFolderID.GetUniqueFolderID();

                strMailSrcFilePath = GetSourceFilePathFromReaderGUID(p_objContactId.m_objFolderID.m_objMailboxId.m_strReaderID);

                if (!p_bIsAddBulk)
                {
                    // Because the dictionary is cleared first, after the call it holds exactly one
                    // folder entry containing exactly this item.
                    m_dicExpSingleMail.Clear();
                    if (!m_dicExpSingleMail.ContainsKey(key))
                    {
                        ev = new MailExaminerManager.Classes.Message.ExportValue();
                        ev.FilePath = strMailSrcFilePath;
                        ev.FolderID = p_objContactId.m_objFolderID;
                        ev.MailIdList = new System.Collections.ArrayList();
                        ev.MailIdList.Add(p_objContactId);
                        m_dicExpSingleMail.Add(key, ev);
                    }
                    else
                    {
                        m_dicExpSingleMail.TryGetValue(key, out ev);
                        ev.MailIdList.Add(p_objContactId);
                        m_dicExpSingleMail[key] = ev;
                    }
                }
                else
                {
                    if (!m_dicExpSearchContacts.ContainsKey(key))
                    {
                        ev = new MailExaminerManager.Classes.Message.ExportValue();
                        ev.FilePath = strMailSrcFilePath;
                        ev.FolderID = p_objContactId.m_objFolderID;
                        ev.MailIdList = new System.Collections.ArrayList();
                        ev.MailIdList.Add(p_objContactId);
                        m_dicExpSearchContacts.Add(key, ev);
                    }
                    else
                    {
                        // Bulk mode appends without a Contains check, so adding the same contact
                        // twice lists it twice.
                        m_dicExpSearchContacts.TryGetValue(key, out ev);
                        ev.MailIdList.Add(p_objContactId);
                        m_dicExpSearchContacts[key] = ev;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddContactToSearchList", e);
            }
            finally
            {
                // The locals are set to null in finally whether or not an exception occurred; the
                // dictionaries are not affected.
                key = null;
                strMailSrcFilePath = null;
                ev = null;
            }

        }
        /// <summary>
        /// Mail counterpart of AddContactToSearchList: same key and the same single or bulk split,
        /// with bulk entries going to m_dicExpSearchMails. Exceptions here are caught without
        /// logging, so a failed lookup means the mail is simply not added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddMailToSearchList(MailID p_objMailId, bool p_bIsAddBulk)
        {
            string key = null;
            string strMailSrcFilePath = null;
            MailExaminerManager.Classes.Message.ExportValue ev = null;

            try
            {
                key = p_objMailId.m_objFolderID.GetUniqueFolderID();

                strMailSrcFilePath = GetSourceFilePathFromReaderGUID(p_objMailId.m_objFolderID.m_objMailboxId.m_strReaderID);

                if (!p_bIsAddBulk)
                {
                    m_dicExpSingleMail.Clear();
                    if (!m_dicExpSingleMail.ContainsKey(key))
                    {
                        ev = new MailExaminerManager.Classes.Message.ExportValue();
                        ev.FilePath = strMailSrcFilePath;
                        ev.FolderID = p_objMailId.m_objFolderID;
                        ev.MailIdList = new System.Collections.ArrayList();
                        ev.MailIdList.Add(p_objMailId);
                        m_dicExpSingleMail.Add(key, ev);
                    }
                    else
                    {
                        m_dicExpSingleMail.TryGetValue(key, out ev);
                        ev.MailIdList.Add(p_objMailId);
                        m_dicExpSingleMail[key] = ev;
                    }
                }
                else
                {
                    if (!m_dicExpSearchMails.ContainsKey(key))
                    {
                        ev = new MailExaminerManager.Classes.Message.ExportValue();
                        ev.FilePath = strMailSrcFilePath;
                        ev.FolderID = p_objMailId.m_objFolderID;
                        ev.MailIdList = new System.Collections.ArrayList();
                        ev.MailIdList.Add(p_objMailId);
                        m_dicExpSearchMails.Add(key, ev);
                    }
                    else
                    {
                        // As with contacts, bulk mode appends on every call; e.g. adding one
                        // MailID twice in bulk mode gives that folder a MailIdList count of 2.
                        m_dicExpSearchMails.TryGetValue(key, out ev);
                        ev.MailIdList.Add(p_objMailId);
                        m_dicExpSearchMails[key] = ev;
                    }
                }
            }
            catch (Exception ) 
            {
            }
            finally
            {
                key = null;
                strMailSrcFilePath = null;
                ev = null;
            }

        }

        /// <summary>
        /// Records an attachment for search export keyed by its unique attachment ID, so each
        /// attachment appears at most once; a repeat call keeps the first entry and skips the
        /// subject lookup. The stored ExportValue carries only the subject of the owning mail,
        /// which is null when no cached folder table holds that mail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void addAttachmentIdToSearchList(AttachmentID p_objAttachmentId)
        {
            string key = null;
            string strMailSubject = null;
            MailExaminerManager.Classes.Message.ExportValue ev = null;

            try
            {
                key = p_objAttachmentId.GetUniqueID();

                if (!m_arrLstSearchAttachmentList.ContainsKey(key))
                {
                    ev = new MailExaminerManager.Classes.Message.ExportValue();
                    strMailSubject = GetMailSubjectFromUniqueAttachmentID(key);
                    ev.Subject = strMailSubject;
                    m_arrLstSearchAttachmentList.Add(key, ev);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "addAttachmentIdToSearchList", e);
            }
            finally
            {
                key = null;
                ev = null;
                strMailSubject = null;
            }
        }
        /// <summary>
        /// Adds an attachment node to the selected-attachments dictionary of the current context:
        /// m_arrLstSelectedEvidenceAttachmentList in the evidence list context,
        /// m_arrLstSelectedAttachmentItems otherwise. The subject comes from the caller rather than
        /// from a lookup. The ExportValue is built before the Tag check, so a null Tag just
        /// discards it and changes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddAttachmentIdToSelectedList(object p_objNodeDetails, string p_strSubject)
        {
            try
            {
                if (p_objNodeDetails == null)
                {
                    throw new Exception("AttachmentID object is null.");
                }

                BusinessLogic.NodeDetails objNodeDetail = (BusinessLogic.NodeDetails)p_objNodeDetails;
                object b = objNodeDetail.Tag;

                MailExaminerManager.Classes.Message.ExportValue ev = new MailExaminerManager.Classes.Message.ExportValue();
                ev.Subject = p_strSubject;

                if (b != null)
                {
                    if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                    {
                        string key = ((TORTEZA.SysMessagingItems.AttachmentID)b).GetUniqueID();

                        // A key already present keeps its original subject; the new subject is
                        // dropped and the save flag is left unchanged.
                        if (!m_arrLstSelectedEvidenceAttachmentList.ContainsKey(key))
                        {
                            m_arrLstSelectedEvidenceAttachmentList.Add(key, ev);
                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                        }
                    }
                    else
                    {
                        string key = ((TORTEZA.SysMessagingItems.AttachmentID)b).GetUniqueID();

                        if (!m_arrLstSelectedAttachmentItems.ContainsKey(key))
                        {
                            m_arrLstSelectedAttachmentItems.Add(key, ev);
                            MessageClass.AreAnyChangesMadeSinceLastSave = true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddAttachmentIdToSelectedList", e);
            }
        }

        /// <summary>
        /// Resolves an attachment's unique ID to the subject of its parent mail using only the
        /// tables already cached in m_dictFilePathAndFolderDetails. Returns null when the ID does
        /// not give an AttachmentID, when either derived ID is empty, or when no cached table has a
        /// matching row; errors are logged and also yield null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetMailSubjectFromUniqueAttachmentID(string UniqueAttachmentID)
        {
            string MailSubject = null;
            try
            {
                TORTEZA.SysMessagingItems.AttachmentID AttID = TORTEZA.SysMessagingItems.AttachmentID.GetAttachmentIDObject(UniqueAttachmentID);

                if (AttID != null)
                {
                    // The attachment's item ID is cast to MailID to get the mail's unique ID, and
                    // the folder ID comes from the same item.
                    string strMailID = ((TORTEZA.SysMessagingItems.MailID)(object)AttID.m_objItemID).GetUniqueID();
                    string strFolderID = AttID.m_objItemID.m_objFolderID.GetUniqueFolderID();

                    if (!string.IsNullOrEmpty(strMailID) && !string.IsNullOrEmpty(strFolderID))
                    {
                        // Holding lockDictionaryContainingDataTable during the scan keeps other
                        // code that takes the same lock from changing the cached dictionary or its
                        // tables mid-loop.
                        lock (lockDictionaryContainingDataTable)
                        {
                            if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                            {
                                // The folder ID is looked up in each source file's folder map in
                                // turn; the first file whose table contains the mail supplies the
                                // subject and ends the loop.
                                foreach (KeyValuePair<string, Dictionary<string, FolderItemsDataSource>> filePath in m_dictFilePathAndFolderDetails)
                                {
                                    // A failure for one file path is logged and the search moves
                                    // on to the next one.
                                    try
                                    {
                                        Dictionary<string, FolderItemsDataSource> dictFolderAndDetails = filePath.Value;
                                        if (dictFolderAndDetails != null && dictFolderAndDetails.Count > 0)
                                        {
                                            if (dictFolderAndDetails.ContainsKey(strFolderID))
                                            {
                                                DataTable dtFolderDetails = dictFolderAndDetails[strFolderID].DataSource;
                                                if (dtFolderDetails != null && dtFolderDetails.Rows.Count > 0)
                                                {
                                                    // DataTable.Select parses a filter expression, so
                                                    // single quotes in the ID are doubled to keep the
                                                    // string literal intact; e.g. an ID a'b is written
                                                    // as the literal 'a''b'.
                                                    DataRow[] drMail = dtFolderDetails.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + strMailID.Replace("'", "''") + "'");
                                                    if (drMail != null && drMail.Length > 0 && drMail[0] != null)
                                                    {
                                                        // Only the first matching row is used;
                                                        // Convert.ToString turns a DBNull subject into an
                                                        // empty string.
                                                        MailSubject = Convert.ToString(drMail[0][MessageClass.constants.MailsDTCols.SUBJECT]);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, "GetMailSubjectFromUniqueAttachmentID", "foreach", e);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetMailSubjectFromUniqueAttachmentID", e);
            }

            return MailSubject;
        }
        /// <summary>
        /// Removes an attachment node's unique ID from the selected-attachments dictionary of the
        /// current context. The argument must be a NodeDetails whose Tag is an AttachmentID;
        /// anything else throws inside the try and is logged. The evidence branch checks
        /// ContainsKey before removing, and the save flag is set on both paths whether or not a key
        /// was removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void RemoveAttachmentIdFromSelectedList(object p_objAttachmentId)
        {
            try
            {
                if (p_objAttachmentId == null)
                {
                    throw new Exception("AttachmentID object is null.");
                }
                object b = ((BusinessLogic.NodeDetails)p_objAttachmentId).Tag;
                string key = ((TORTEZA.SysMessagingItems.AttachmentID)b).GetUniqueID();

                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                {
                    if (m_arrLstSelectedEvidenceAttachmentList.ContainsKey(key))
                    {
                        m_arrLstSelectedEvidenceAttachmentList.Remove(key);
                    }
                    MessageClass.AreAnyChangesMadeSinceLastSave = true;
                }
                else
                {
                    m_arrLstSelectedAttachmentItems.Remove(key);
                }
                MessageClass.AreAnyChangesMadeSinceLastSave = true;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveAttachmentIdFromSelectedList", e);
            }
        }

        /// <summary>
        /// Adds one line per supported reader in the form Name (Extensions ); e.g. a reader named
        /// Alpha with extensions *.abc gives "Alpha (*.abc )". Existing items are not cleared, so a
        /// second call lists every reader again. Null entries and readers with an empty name are
        /// skipped; an entry of another type fails the cast, is logged, and the loop continues. A
        /// null or empty list is logged and adds nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void FillListBoxWithSupportedTypes(ref ListBox listBox_SupportedTypes, ArrayList p_ListOfSupportedTypes)
        {
            try
            {
                if (p_ListOfSupportedTypes == null || p_ListOfSupportedTypes.Count == 0)
                {
                    throw new Exception("supported types arraylist is either null or count is 0.");
                }

                for (int iIndex = 0; iIndex < p_ListOfSupportedTypes.Count; ++iIndex)
                {
                    try
                    {
                        if (p_ListOfSupportedTypes[iIndex] != null)
                        {
                            MailExaminerManager.MailExaminerManager.ReaderDetails objReaderDetails = (MailExaminerManager.MailExaminerManager.ReaderDetails)p_ListOfSupportedTypes[iIndex];

                            if (objReaderDetails != null && !string.IsNullOrEmpty(objReaderDetails.Name))
                            {
                                listBox_SupportedTypes.Items.Add(objReaderDetails.Name + " (" + objReaderDetails.Extensions + " )");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "FillListBoxWithSupportedTypes", "for", e);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "FillListBoxWithSupportedTypes", e);
            }
        }

        /// <summary>
        /// Builds the pattern part of a filter, in the |pattern;pattern form used by Windows Forms
        /// file dialogs, for the reader in m_SupportedSourceTypes whose Name equals SelectedType
        /// ignoring case. Returns null when the type is empty, no reader matches, or the matching
        /// reader has no extensions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetFilterString(string SelectedType)
        {
            string strExtensions = null;
            string[] arrExtensions = null;
            string FilterString = null;
            try
            {
                if (string.IsNullOrEmpty(SelectedType))
                {
                    throw new Exception("Selected type is null.");
                }

                if (m_SupportedSourceTypes == null || m_SupportedSourceTypes.Count == 0)
                {
                    throw new Exception("supported source types arrayList is either null or count is 0.");
                }

                for (int iIndex = 0; iIndex < m_SupportedSourceTypes.Count; ++iIndex)
                {
                    try
                    {
                        if (m_SupportedSourceTypes[iIndex] != null)
                        {
                            MailExaminerManager.MailExaminerManager.ReaderDetails objReaderDetails = (MailExaminerManager.MailExaminerManager.ReaderDetails)m_SupportedSourceTypes[iIndex];

                            // A reader whose Name is null throws on ToLower; the inner catch logs
                            // it and the search continues with the next reader.
                            if (objReaderDetails != null && objReaderDetails.Name.ToLower() == SelectedType.ToLower())
                            {
                                strExtensions = objReaderDetails.Extensions;
                                break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "GetFilterString", "for", e);
                    }
                }

                //Now we split strExtensions
                //and format them as required.

                if (!string.IsNullOrEmpty(strExtensions))
                {
                    // Extensions are split on commas; e.g. "*.abc,*.xyz" gives two parts and the
                    // result "|*.abc;*.xyz". Parts are used as split, so a space after a comma
                    // stays in the pattern.
                    arrExtensions = strExtensions.Split(new char[] { ',' });

                    for (int iIndex = 0; iIndex < arrExtensions.Length; ++iIndex)
                    {
                        if (!string.IsNullOrEmpty(arrExtensions[iIndex]))
                        {
                            // The | is added only for the part at index 0; if that part is empty,
                            // the next part is appended to null, giving ";*.xyz" with no |.
                            if (iIndex == 0)
                            {
                                FilterString = "|" + arrExtensions[iIndex];
                            }
                            else
                            {
                                FilterString = FilterString + ";" + arrExtensions[iIndex];
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(FilterString))
                {
                    // Trim removes leading and trailing semicolons, so in the case above ";*.xyz"
                    // becomes "*.xyz".
                    FilterString = FilterString.Trim(new char[] { ';' });
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetFilterString", e);
            }

            return FilterString;
        }

        /// <summary>
        /// Adds one source file's branch to the attachments tree: a shared root node, a child named
        /// after the file, and under it one node per category in m_dictCategoryAndTheirExtensions.
        /// Each category node's NodeDetails carries the file path and that category's extension
        /// list, and CreateExtensionsAndTheirTreeNodesMapping links the extensions to the node.
        /// m_dictExtensionsAndTheirTreeNodes is replaced on every call, so it only reflects the
        /// most recently loaded file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadTreeViewWithAttachmentCategories(ref SysTreeView p_objTreeview, string FilePath, string SelectedFileType)
        {
            try
            {
                m_dictExtensionsAndTheirTreeNodes = new Dictionary<string, TreeNode>();

                string FileName = Path.GetFileName(FilePath);
                TreeNode trNodeAttachment = null;
                // The first existing root node is reused whatever its name, so repeated loads put
                // every file under one root.
                if (p_objTreeview.Nodes.Count > 0)
                {
                    trNodeAttachment = p_objTreeview.Nodes[0];
                }
                else
                {
                    trNodeAttachment = new TreeNode();
                    trNodeAttachment.Name = "Attachments";
                    trNodeAttachment.Text = "Attachments";
                    trNodeAttachment.ImageIndex = GetCategoryIconImageIndex("attachments");
                    trNodeAttachment.SelectedImageIndex = GetCategoryIconImageIndex("attachments");
                    p_objTreeview.Nodes.Add(trNodeAttachment);
                }

                TreeNode trNode = new TreeNode();

                trNode.Name = FileName;
                trNode.Text = FileName;
                BusinessLogic.NodeDetails objNodeDetail = new BusinessLogic.NodeDetails();
                objNodeDetail.FilePath = FilePath;
                // The string "FileNameNode" in Tag marks the file node, while category nodes carry
                // an ArrayList in their Tag and mail nodes a MailID.
                objNodeDetail.Tag = "FileNameNode";
                trNode.Tag = (Object)objNodeDetail;
                trNode.ImageIndex = GetCategoryIconImageIndex(SelectedFileType);
                trNode.SelectedImageIndex = GetCategoryIconImageIndex(SelectedFileType);
                trNodeAttachment.Nodes.Add(trNode);

                #region code for categorizing extensions

                if (m_dictCategoryAndTheirExtensions != null && m_dictCategoryAndTheirExtensions.Count > 0)
                {
                    foreach (KeyValuePair<string, ArrayList> kvp in m_dictCategoryAndTheirExtensions)
                    {
                        try
                        {
                            TreeNode tr = new TreeNode();
                            tr.Name = kvp.Key;
                            // The text starts with a count of (0), while Name keeps the bare
                            // category name, so a lookup by Name does not depend on the count
                            // shown.
                            tr.Text = kvp.Key + " (" + "0" + ")";
                            BusinessLogic.NodeDetails objNodeDetail2 = new BusinessLogic.NodeDetails();
                            objNodeDetail2.FilePath = FilePath;
                            objNodeDetail2.Tag = kvp.Value;
                            tr.Tag = (Object)objNodeDetail2;

                            // An icon lookup failure is logged on its own, so the node is still
                            // added, keeping its default image indexes.
                            try
                            {
                                tr.ImageIndex = GetCategoryIconImageIndex(kvp.Key.ToLower());
                                tr.SelectedImageIndex = GetCategoryIconImageIndex(kvp.Key.ToLower());
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "LoadTreeViewWithAttachmentCategories", "while assigning image index", e);
                            }
                            trNode.Nodes.Add(tr);

                            // The shared mapping field is filled for this category's extensions; a
                            // failure for one category is logged and the remaining categories are
                            // still added.
                            CreateExtensionsAndTheirTreeNodesMapping(kvp.Value, ref tr, ref m_dictExtensionsAndTheirTreeNodes);
                        }
                        catch (Exception e)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "LoadTreeViewWithAttachmentCategories", "foreach", e);
                        }
                    }
                }
                #endregion code for categorizing extensions
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "LoadTreeViewWithAttachmentCategories", e);
            }
        }

        /// <summary>
        /// Counts how many times p_Ch appears in p_str by plain char equality; e.g. "a.b.c" with
        /// '.' gives 2. A null or empty string is logged as an error and yields 0, the same result
        /// as a string that lacks the character.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetNumberOfOccurancesOfCharInString(string p_str, char p_Ch)
        {
            int numberOfOccurances = 0;

            try
            {
                if (!string.IsNullOrEmpty(p_str))
                {
                    foreach (char ch in p_str)
                    {
                        if (ch == p_Ch)
                        {
                            ++numberOfOccurances;
                        }
                    }
                }
                else
                {
                    throw new Exception("String in which to find number of occurances is null.");
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetNumberOfOccurancesOfCharInString", e);
            }

            return numberOfOccurances;
        }

        /// <summary>
        /// Sets the image list that the nodes' ImageIndex values refer into; a null tree view is
        /// logged and nothing changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void BindImageListToAttachmentsTreeView(TreeView p_treeView, ImageList imageList)
        {
            try
            {
                if (p_treeView == null)
                {
                    throw new Exception("TreeView object is null.");
                }

                p_treeView.ImageList = imageList;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "BindImageListToAttachmentsTreeView", e);
            }
        }

        /// <summary>
        /// Points the manager at the chosen source file and the application storage path, then
        /// saves a source-file record (case ID, file path, reader type, in-use flag) to the
        /// database at MessageClass.str_DataBasePath. MessageClass.i_CurrentCaseID is passed by
        /// ref, so Save can change the current case ID. Without a manager nothing happens apart
        /// from a logged error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetSelectedFilePathPropOfManager(string SelectedFilePath)
        {
            try
            {
                if (m_objManager != null)
                {
                    m_objManager.SelectedFilePath = SelectedFilePath;
                    m_objManager.AppStoragePath = MessageClass.str_AppDestinationPath;

                    // The table comes from SourceFilesInfo, so its columns carry the names
                    // assigned on the row below.
                    DataTable dtTableToSave = TORTEZA.MailExaminerCommon.SourceFilesInfo.getTableWithSourceFilesCols();
                    DataRow drRow = dtTableToSave.NewRow();
                    drRow["CaseID"] = MessageClass.i_CurrentCaseID;
                    drRow["SrcFileName"] = SelectedFilePath;
                    drRow["ReaderName"] = MessageClass.str_SelectedFileType;
                    drRow["SrcIsInUse"] = true;

                    m_objManager.Save(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.SourceFiles, dtTableToSave, ref MessageClass.i_CurrentCaseID);
                }
                else
                {
                    throw new Exception("manager object is null.");
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetSelectedFilePathPropOfManager", e);
            }
        }

        /// <summary>
        /// Starts a new thread running DequeueItemThread, passing the folder and reader IDs in a
        /// FolderClickDequeueThread object. No flag guards this method, so every call starts
        /// another thread, and the Thread object is not kept. Exceptions from creating or starting
        /// the thread reach the caller, since there is no try here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartDequeueThread(string f_strFolderID, string p_strReaderID)
        {
            m_objLogFile.LogDebug("------------- BEFORE CREATING DQ Thread ---------------");

            FolderClickDequeueThread f = new FolderClickDequeueThread();
            f.m_FolderID = f_strFolderID;
            f.m_ReaderID = p_strReaderID;

            Thread t = new Thread(new ParameterizedThreadStart(DequeueItemThread));
            t.Start(f);

            m_objLogFile.LogDebug("------------- AFTER CREATING DQ Thread ---------------");
        }

        /// <summary>
        /// Handles a folder selection: reads the folder's cached table, then starts background work
        /// for it. The node is checked, its Tag cast to Folder, the folder's path and ID passed to
        /// CacheFilePathAndFolderDetials, the cached table fetched and passed to ao when set, the
        /// folder marked in m_FolderHT, its counter reset in hshFolderCounter, and finally two
        /// threads started. Any failure before the threads start is logged and no thread is
        /// started; trvFolder is not used here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GetAllMailsOfSelectedFolder(BusinessLogic.NodeDetails p_objNodeDetails, TreeView trvFolder)
        {
            try
            {
                if (p_objNodeDetails == null)
                {
                    throw new Exception("Selected Nodes Folder object is null.");
                }
                if (p_objNodeDetails.Tag == null)
                {
                    throw new Exception("Selected Nodes tag object is null.");
                }

                // A Tag that is not a Folder throws InvalidCastException here, which is caught and
                // logged.
                TORTEZA.SysMessagingItems.Folder folderForSelectedNodes = (TORTEZA.SysMessagingItems.Folder)p_objNodeDetails.Tag;

                if (folderForSelectedNodes == null)
                {
                    throw new Exception("Selected Nodes Folder object is null.");
                }
                TORTEZA.SysMessagingItems.FolderID FolderID = folderForSelectedNodes.m_objFolderID;

                string strFolderId = FolderID.GetUniqueFolderID();
                string strMailSrcFilePath = GetSourceFilePathFromReaderGUID(FolderID.m_objMailboxId.m_strReaderID);
                CacheFilePathAndFolderDetials(strMailSrcFilePath, null, strFolderId, null);
                bool p_blIsItemCached = false;
                DataTable dtFolderData = GetAllMailsOfSelectedFolderFromCache(p_objNodeDetails, out p_blIsItemCached);

                if (ao != null)
                {
                    ao(dtFolderData);
                }

                // Both tables are keyed by the folder's unique ID; the add-or-overwrite form
                // covers a first and a repeat click alike, and a repeat click gets a fresh
                // FolderQueueParam before either thread starts.
                if (!m_FolderHT.Contains(strFolderId))
                {
                    m_FolderHT.Add(strFolderId, true);
                }
                else
                {
                    m_FolderHT[strFolderId] = true;
                }

                FolderQueueParam f = new FolderQueueParam();
                if (!hshFolderCounter.Contains(strFolderId))
                {
                    hshFolderCounter.Add(strFolderId, f);
                }
                else
                {
                    hshFolderCounter[strFolderId] = f;
                }

                // The dequeue thread is started before the GetFolderItems thread, which receives
                // the source file path and FolderID in a FolderClickEnqueueThread object.
                StartDequeueThread(FolderID.GetUniqueFolderID(), FolderID.m_objMailboxId.m_strReaderID);
                FolderClickEnqueueThread x = new FolderClickEnqueueThread();
                x.m_FilePath = p_objNodeDetails.FilePath;
                x.m_FolderID = FolderID;
                Thread t = new Thread(new ParameterizedThreadStart(GetFolderItems));
                t.Start(x);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetAllMailsOfSelectedFolder", e);
            }
        }

        /// <summary>
        /// Starts at most one dequeue thread for as long as m_MailQueuingInitiated stays true,
        /// keeps it in objDequeueThread, and passes the TreeView as the thread argument, where
        /// StartDequeueThread passes a FolderClickDequeueThread instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartDequeue(TreeView trvFolder)
        {
            if (!m_MailQueuingInitiated)//If the tree is clicked more than one time, Queueing thread will be initialized more than once. To prevent that we will use this flag
            {
                objDequeueThread = new Thread(new ParameterizedThreadStart(DequeueItemThread));
                m_MailQueuingInitiated = true;
                objDequeueThread.Start(trvFolder);
            }
        }
    }
}
