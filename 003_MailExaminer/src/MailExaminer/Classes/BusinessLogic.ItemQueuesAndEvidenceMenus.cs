/*
 * Routes items and menu actions between the item reader and the forms, and keeps the contact
 * evidence list. Dequeue handlers take a BLDequeParam off the queue, skip contact and journal
 * items already handed on, pass contact attachments to processAttachment, and raise the ca or cc
 * callbacks. Receiver functions resolve an ID's reader GUID to a source file path and ask
 * m_objManager for the item. Context-menu clicks are forwarded to subscribers through the ce, cg
 * and ch delegates, while contact rows are copied into m_dTblContactEvidences once per
 * UniqueContactID, and m_dictReaderToTabMap records which evidence tab each reader GUID fills.
 * Send-for-review runs its export, upload and mail on background worker handlers whose DoWork part
 * sets result fields and whose completed part shows the alerts and clears
 * MessageClass.m_bIsExportViaSendForReview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using TORTEZA.SysMessagingItems;

using Logger;

using MailExaminer.Classes;
using MailExaminer.Forms;


using PrinoVex.Gadgets;


namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Members

        #region delegates and events
        //----------------------------------
        internal event OnAddEvidence eOnAddEvidence
        {
            // Custom accessors keep the subscribers in ce, which
            // f_addToEvidenceMenuItem_DropDownItemClicked invokes with the clicked drop-down
            // item's text.
            add { ce += value; }
            remove { ce -= value; }
        }
        internal event ExportCheckedItems e_ExportCheckedItems
        {
            // Subscribers are held in cf; adding or removing a handler only changes that delegate
            // field.
            add { cf += value; }
            remove { cf -= value; }
        }
        internal event ExportSingleItem eExportSingleitem
        {
            // Subscribers are held in cg, which the export menu's "Export current item" choice
            // invokes with an export type.
            add { cg += value; }
            remove { cg -= value; }
        }
        internal event OnSendForReview eOnSendForReview
        {
            // Subscribers are held in ch, which f_sendForReview_DropDownItemClicked invokes with
            // the clicked item's text.
            add { ch += value; }
            remove { ch -= value; }
        }

        #endregion
        //==========
        #endregion

        // ==================================

        #region Functions

        #region Queuer - Dequeuer

        #region Calendar Queuer

        #endregion

        #region Calendar Dequeuer

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DequeueCalendar(object p_obj)
        {
            string strFuncName = "DequeueCalendar";
            try
            {
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
            finally
            {
                p_obj = null;
            }

        }
        #endregion

        #region Contacts Dequeuer

        /// <summary>
        /// Takes a queued BLDequeParam whose objItem must be a ContactItem; a wrong type makes a
        /// cast throw, and that exception is logged rather than passed on. The early return for an
        /// already handed-on contact still runs the finally block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DequeueContact(object p_obj)
        {
            string strFuncName = "DequeueContact";
            ContactItem objItem = null;
            BLDequeParam objParam = null;
            try
            {
                objParam = (BLDequeParam)p_obj;
                objItem = (ContactItem)objParam.objItem;
                // A contact the scan handed on is listed once, as DequeueMail caches a mail once:
                // the contacts folder's click reads the same contact IDs again.
                if (IsHandedOnAlready(objItem.Contact_ID.GetUniqueID()))
                    return;
                if (objItem != null && objItem.Attachments != null && objItem.Attachments.Count > 0)
                {
                    // Attachments are handed on with the Contact class type before the contact
                    // itself is raised, so attachment processing starts first for each contact
                    // that has any.
                    processAttachment(objItem.Attachments, (int)IPMClassType.Contact);
                }

                // ca is called only when something has subscribed; with no subscriber the contact
                // is dropped after its attachments are processed.
                if (ca != null)
                {
                    ca(objItem);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
            finally
            {
                objItem = null;
                objParam = null;
            }
        }

        #endregion

        #region
        /// <summary>
        /// Same path as DequeueContact without attachment handling: the cast BLDequeParam must
        /// carry a JournalItem, a handed-on entry is skipped, and otherwise the entry goes to cc if
        /// subscribed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DequeueJournal(object p_obj)
        {
            string strFuncName = "DequeueJournal";
            JournalItem objItem = null;
            BLDequeParam objParam = null;
            try
            {
                objParam = (BLDequeParam)p_obj;
                objItem = (JournalItem)objParam.objItem;
                // An entry the scan handed on is listed once: its folder's click hands it on again.
                if (IsHandedOnAlready(objItem.Journal_ID.GetUniqueID()))
                    return;
                if (cc != null)
                {
                    cc(objItem);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
            finally
            {
                objItem = null;
                objParam = null;
            }
        }
        #endregion

        #endregion

        #region Receiver Function

        /// <summary>
        /// Fetches one journal item by ID; any failure, including a wrong ID type, is logged and
        /// null is returned, so callers see null for both a missing item and an error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal JournalItem GetJournal(object objJournalID)
        {
            JournalItem objItem = null;
            string strFuncName = "GetJournal";

            JournalID objID = null;

            try
            {
                objID = (JournalID)objJournalID;

                // The source file comes from the reader GUID stored on the ID's mailbox, reached
                // through its folder ID.
                string readerfilePath = GetSourceFilePathFromReaderGUID(objID.m_objFolderID.m_objMailboxId.m_strReaderID);
                TORTEZA.MailExaminerCommon.GetParams objGetParam = new TORTEZA.MailExaminerCommon.GetParams();
                // The item is requested in binary mode; the same parameter set is used in
                // GetContact.
                objGetParam.EnumMode = TORTEZA.MailExaminerCommon.Mode.binary;

                objItem = m_objManager.GetJournal(readerfilePath, objGetParam, objID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }

            return objItem;
        }

        /// <summary>
        /// Mirror of GetJournal for contacts: the ContactID's mailbox reader GUID selects the
        /// source file, binary mode is requested, and errors are logged with null returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ContactItem GetContact(object objContactID)
        {
            ContactItem objItem = null;
            string strFuncName = "GetContact";

            ContactID objID = null;

            try
            {
                objID = (ContactID)objContactID;

                string readerfilePath = GetSourceFilePathFromReaderGUID(objID.m_objFolderID.m_objMailboxId.m_strReaderID);
                TORTEZA.MailExaminerCommon.GetParams objGetParam = new TORTEZA.MailExaminerCommon.GetParams();
                objGetParam.EnumMode = TORTEZA.MailExaminerCommon.Mode.binary;

                objItem = m_objManager.GetContact(readerfilePath, objGetParam, objID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }

            return objItem;
        }

        /// <summary>
        /// Returns the raw bytes of a stored attachment, reading the reader GUID one level deeper
        /// than for items: attachment ID, item ID, folder ID, mailbox.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal byte[] GetAttachment(object objAttachmentID)
        {
            Attachment objAttach = null;
            string strFuncName = "GetAttachment";

            AttachmentID objID = null;
            byte[] returnObj = null;

            try
            {
                objID = (AttachmentID)objAttachmentID;


                string readerfilePath = GetSourceFilePathFromReaderGUID(objID.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID);

                objAttach = (Attachment)m_objManager.GetAttachment(readerfilePath, objID);
                // Null is returned when the manager finds nothing, when the call throws, and when
                // the attachment is embedded, so a null result does not say which of these
                // happened.
                if (objAttach != null)
                {
                    if (!objAttach.IsEmbeded)
                    {
                        returnObj = objAttach.AsArray;
                    }
                    else
                    {
                        returnObj = null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }

            return returnObj;
        }

        #endregion

        #region Context menu methods
        /// <summary>
        /// to show context menu with items as defined
        /// </summary>
        /// <param name="showDeleteMenu"></param>
        /// <param name="showExportMenu"></param>
        /// <param name="showAddToEvidenceMenu"></param>
        /// <param name="sendForReview"></param>
        /// <param name="showAddComments"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ContextMenuStrip GetContextMenuStrip(bool showDeleteMenu, bool showExportMenu, 
            bool showAddToEvidenceMenu, bool sendForReview, bool showAddComments)
        {
            // Builds a ContextMenuStrip showing only the requested entries; null is returned if
            // construction or wiring throws.
            string strFuncName = "GetContextMenuStrip";
            ContextMenuClass f_objMenuClass = null;
            ContextMenuStrip returnObj = null;

            try
            {
                f_objMenuClass = new ContextMenuClass(
                    showDeleteMenu,
                    showExportMenu,
                    showAddToEvidenceMenu,
                    sendForReview,
                    showAddComments);

                // The menu class asks for its icons through this event, which is answered by
                // f_objMenuClass_GetImageEvent from bw.
                f_objMenuClass.GetImageEvent += f_objMenuClass_GetImageEvent;

                // Handlers are attached only for entries that were asked for, so a hidden entry's
                // menu item is never touched here.
                if (showDeleteMenu)
                {
                    f_objMenuClass.f_deleteMenuItem.DropDownItemClicked += f_deleteMenuItem_DropDownItemClicked;
                }
                if (showExportMenu)
                {
                    f_objMenuClass.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                }
                if (showAddToEvidenceMenu)
                {
                    f_objMenuClass.f_addToEvidenceMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_addToEvidenceMenuItem_DropDownItemClicked);
                }
                if (sendForReview)
                {
                    f_objMenuClass.f_sendForReview.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_sendForReview_DropDownItemClicked);
                }
                if (showAddComments)
                {
                    f_objMenuClass.f_addComments.Click += new EventHandler(f_addComments_Click);
                }

                // Images are set only when bw is present, because the image event has nothing to
                // ask otherwise; note the argument order here puts add-comments before
                // send-for-review and add-to-evidence, unlike the constructor.
                if (bw != null)
                {
                    f_objMenuClass.SetContextMenuImage(showDeleteMenu, showExportMenu, showAddComments, sendForReview, showAddToEvidenceMenu);
                }

                // The caller receives the strip itself; the ContextMenuClass wrapper is not
                // returned.
                returnObj = f_objMenuClass.m_objContextMenu;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
            return returnObj;
        }

        /// <summary>
        /// Answers the menu's image requests by calling bw with the requested image; returns null
        /// when bw is absent or throws, leaving that entry without an icon.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Image f_objMenuClass_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            string strFuncName = "f_objMenuClass_GetImageEvent";
            Image returnImage = null;
            try
            {
                if (bw!=null)
                {
                    returnImage = bw(objImageRequired);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
            return returnImage;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void f_addComments_Click(object sender, EventArgs e)
        {
            string strFuncName = "f_addComments_Click";
        }
        /// <summary>
        /// Forwards the chosen send-for-review option as its display text; SendForReview matches on
        /// the texts "Via mail" and "Via shared location".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void f_sendForReview_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strFuncName = "f_sendForReview_DropDownItemClicked";
            try
            {
                if (ch != null)
                {
                    ch(e.ClickedItem.Text);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        #endregion

        #region Mail evidence management

        /// <summary>
        /// Returns the evidence table itself rather than a copy, so changes made by a caller show
        /// in the evidence list; it is null until a contact is first added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal DataTable getContactsEvidenceDTbl()
        {
            return m_dTblContactEvidences;
        }
        /// <summary>
        /// Returns the live mapping dictionary, so callers see and can change later additions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Dictionary<string, string> getReaderToTabMapping()
        {
            return m_dictReaderToTabMap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ClearReaderToTabMapping()
        {
            m_dictReaderToTabMap.Clear();
        }

        /// <summary>
        /// Records the tab for a reader GUID only the first time; returns false for a null or empty
        /// GUID or tab name, a null map, or a GUID already present, so the first tab recorded for a
        /// reader stays.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool AddReaderToTabMapping(string readerGuid,string tabName)
        {
            bool returnVal = false;
            if (!string.IsNullOrEmpty(readerGuid) 
                && !string.IsNullOrEmpty(tabName)
                && m_dictReaderToTabMap != null
                && !m_dictReaderToTabMap.ContainsKey(readerGuid))
            {
                m_dictReaderToTabMap.Add(readerGuid, tabName);
                returnVal = true;
            }
            return returnVal;
        }

        /// <summary>
        /// to add single contact to evidence
        /// </summary>
        /// <param name="contactRow"></param>
        /// <param name="p_objEvidenceType"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int AddSingleContactToEvidence(DataRow contactRow, MessageClass.EvidenceType p_objEvidenceType)
        {
            // Returns 1 when the contact is already in the evidence table and 0 when it was added
            // or when an error was logged, matching AddContactsToEvidence's count of skipped
            // duplicates.
            int returnVal = 0;
            try
            {
                string strFolderName = string.Empty;
                // The evidence table is created on first use and gets its columns from whichever
                // source table is added first.
                if (m_dTblContactEvidences == null)
                {
                    m_dTblContactEvidences = new DataTable();
                }
                // Columns are merged before the lookup so the UniqueContactID and CheckBox columns
                // exist in the evidence table; AddColsToEvidenceTab also adds the reviewer
                // columns.
                AddColsToEvidenceTab(contactRow.Table);
                string strUniqueID = "UniqueContactID";
                // A DBNull or non-string ID makes this cast throw; the contact is then not added
                // and the error is logged.
                string strContactUniqueID = (string)contactRow[strUniqueID];
                DataRow[] arrFilteredRows = null;
                if (m_dTblContactEvidences.Rows.Count > 0)
                {
                    // Single quotes are doubled for the DataTable filter syntax, e.g. an ID O'Neil
                    // becomes the filter UniqueContactID = 'O''Neil'; without this the Select
                    // would throw or match the wrong text.
                    arrFilteredRows = m_dTblContactEvidences.Select(strUniqueID + " = '" + strContactUniqueID.Replace("'", "''") + "'");
                }

                if (arrFilteredRows != null && arrFilteredRows.Length > 0)
                {
                    returnVal++;
                }
                else
                {
                    // Every source column is copied by name, then the copy is unchecked so it does
                    // not enter the evidence list already selected.
                    DataRow Row = m_dTblContactEvidences.NewRow();
                    foreach (DataColumn dtClm in contactRow.Table.Columns)
                    {
                        Row[dtClm.ColumnName] = contactRow[dtClm.ColumnName];
                    }
                    Row["CheckBox"] = false;
                    m_dTblContactEvidences.Rows.Add(Row);

                    #region update tab in evidence tree
                    // The reader GUID is the text before the first underscore, e.g. "A1B2_17_5"
                    // gives "A1B2"; an ID without an underscore is used whole.
                    string readerGuid = strContactUniqueID.Split('_')[0];
                    AddReaderToTabMapping(readerGuid, MessageClass.constants.EvidenceListConstants.ContactsTabName);
                    // ap is told that this reader now has contacts on the contacts tab; it is
                    // called for each newly added contact, while the mapping only changes for the
                    // first.
                    if (ap != null)
                    {
                        ap(readerGuid, MessageClass.constants.EvidenceListConstants.ContactsTabName, true);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The error is logged under the name AddContactToEvidenceList, not this method's
                // name.
                m_objLogFile.LogError(CLASS_NAME, "AddContactToEvidenceList", ex);
            }
            return returnVal;
        }
        /// <summary>
        /// to add multiple contacts to evidence
        /// </summary>
        /// <param name="p_dtblContacts"></param>
        /// <param name="p_objEvidenceType"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int AddContactsToEvidence(DataTable p_dtblContacts, MessageClass.EvidenceType p_objEvidenceType)
        {
            // Returns how many rows were skipped as already present; e.g. three rows with one
            // already listed return 1 and add two. An exception part-way leaves earlier rows added
            // and returns the count so far.
            int returnVal = 0;
            try
            {
                string strFolderName = string.Empty;
                if (m_dTblContactEvidences == null)
                {
                    m_dTblContactEvidences = new DataTable();
                }

                foreach (DataRow dtRow in p_dtblContacts.Rows)
                {
                    // Runs once per row although the schema is the same each time; repeated calls
                    // add nothing because existing columns are skipped.
                    AddColsToEvidenceTab(p_dtblContacts);

                    string strUniqueID = "UniqueContactID";
                    string strContactUniqueID = (string)dtRow[strUniqueID];
                    DataRow[] arrFilteredRows = null;

                    // This unchecks the caller's own source row, not just the evidence copy, so
                    // the source table's selection is cleared for every row processed.
                    dtRow["CheckBox"] = false;
                    if (m_dTblContactEvidences.Rows.Count > 0)
                    {
                        arrFilteredRows = m_dTblContactEvidences.Select(strUniqueID + " = '" + strContactUniqueID.Replace("'", "''") + "'");
                    }

                    if (arrFilteredRows != null && arrFilteredRows.Length > 0)
                    {
                        returnVal++;
                    }
                    else
                    {
                        DataRow Row = m_dTblContactEvidences.NewRow();
                        // The CheckBox value is forced to false in the copy as it is written, in
                        // the same pass as the other columns.
                        foreach (DataColumn dtClm in p_dtblContacts.Columns)
                        {
                            Row[dtClm.ColumnName] = dtRow[dtClm.ColumnName];
                            if (dtClm.ColumnName == "CheckBox")
                            {
                                Row[dtClm.ColumnName] = false;
                            }
                        }
                        m_dTblContactEvidences.Rows.Add(Row);

                        #region update tab in evidence tree
                        string readerGuid = strContactUniqueID.Split('_')[0];
                        AddReaderToTabMapping(readerGuid, MessageClass.constants.EvidenceListConstants.ContactsTabName);
                        if (ap != null)
                        {
                            ap(readerGuid, MessageClass.constants.EvidenceListConstants.ContactsTabName, true);
                        }
                        #endregion
                    }
                }

                // The reviewer columns are ensured again here because with an empty input table
                // the loop never calls AddColsToEvidenceTab.
                AddReviewerCols();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddContactsToEvidence", ex);
            }
            return returnVal;
        }
        /// <summary>
        /// add reviewer columns
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddReviewerCols()
        {
            if (m_dTblContactEvidences == null)
                return;
            try
            {
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.COMMENTS))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.COMMENTS, typeof(string));
                }
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS, typeof(string));
                }
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.IMPORTANCE))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.IMPORTANCE, typeof(bool));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddContactsToEvidence", ex);
            }
        }
        /// <summary>
        /// to add columns to evidence table
        /// </summary>
        /// <param name="p_dtblContacts"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddColsToEvidenceTab(DataTable p_dtblContacts)
        {
            // Adds each source column missing from the evidence table by name with the source
            // column's type; a same-named column already present keeps its type, so a type clash
            // only shows when values are copied.
            if (m_dTblContactEvidences != null && p_dtblContacts != null)
            {
                foreach (DataColumn dtClm in p_dtblContacts.Columns)
                {
                    if (!m_dTblContactEvidences.Columns.Contains(dtClm.ColumnName))
                    {
                        m_dTblContactEvidences.Columns.Add(dtClm.ColumnName, dtClm.DataType);
                    }
                }
                // The reviewer columns follow the source columns so they sit after them in column
                // order.
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.COMMENTS))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.COMMENTS, typeof(string));
                }
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS, typeof(string));
                }
                if (!m_dTblContactEvidences.Columns.Contains(MessageClass.constants.ContactEvidenceCols.IMPORTANCE))
                {
                    m_dTblContactEvidences.Columns.Add(MessageClass.constants.ContactEvidenceCols.IMPORTANCE, typeof(bool));
                }
            }
        }

        /// <summary>
        /// to add a column of given type to the table if it is not present
        /// </summary>
        /// <param name="p_dtblContacts"></param>
        /// <param name="CurrColName"></param>
        /// <param name="objColType"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddColumn(DataTable p_dtblContacts, string CurrColName, Type objColType)
        {
            // No-op when a column of that name exists, whatever its type.
            if (!p_dtblContacts.Columns.Contains(CurrColName))
            {
                p_dtblContacts.Columns.Add(CurrColName, objColType);
            }
        }

        /// <summary>
        /// to get selected contacts rows from evidence contact table
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataRow[] getSelectedContactEvidences()
        {
            // Returns null when there is no table, no rows or no CheckBox column, and otherwise
            // the checked rows, which may be an empty array, so callers must handle both.
            DataRow[] arrSelectedRows = null;
            string selectedColName = "CheckBox";
            if (m_dTblContactEvidences != null && m_dTblContactEvidences.Rows.Count > 0 && m_dTblContactEvidences.Columns.Contains(selectedColName))
            {
                arrSelectedRows = m_dTblContactEvidences.Select(selectedColName + "= true");
            }
            return arrSelectedRows;
        }

        /// <summary>
        /// classify list of ids into categories of ids according to their types
        /// </summary>
        /// <param name="p_arrMixedIDs"></param>
        /// <param name="p_dictClassifiedObjects"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ClassifyIDsByType(ArrayList p_arrMixedIDs,out Dictionary<string,ArrayList> p_dictClassifiedObjects)
        {
            // The dictionary is created before the try, so the out parameter is always assigned,
            // even when the list is null and the loop throws.
            bool returnVal = false;
            p_dictClassifiedObjects = new Dictionary<string, ArrayList>();
            try
            {
                // Each ID goes under a lowercase full type-name key; the else-if chain files it
                // under the first matching type, and IDs of no listed type are left out.
                foreach (object objID in p_arrMixedIDs)
                {
                    if (objID is TORTEZA.SysMessagingItems.AttachmentID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.attachmentid", objID);
                    }
                    else if (objID is TORTEZA.SysMessagingItems.MailID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.mailid", objID);
                    }
                    else if (objID is TORTEZA.SysMessagingItems.ContactID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.contactid", objID);
                    }
                    else if (objID is TORTEZA.SysMessagingItems.AppointmentID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.appointmentid", objID);
                    }
                    else if (objID is TORTEZA.SysMessagingItems.TaskID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.taskid", objID);
                    }
                    else if (objID is TORTEZA.SysMessagingItems.JournalID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.journalid", objID);
                    }
                    // NoteID is tested in its own if rather than in the chain, so an ID that also
                    // matched an earlier type would be filed under both keys.
                    if (objID is TORTEZA.SysMessagingItems.NoteID)
                    {
                        AddtoDict(p_dictClassifiedObjects, "torteza.sysmessagingitems.noteid", objID);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return returnVal;
        }

        /// <summary>
        /// to add a key:value pair of a generic ID type to a dictionary
        /// </summary>
        /// <param name="p_dictClassifiedObjects"></param>
        /// <param name="objID"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddtoDict(Dictionary<string, ArrayList> p_dictClassifiedObjects, string key, object objID)
        {
            // Appends to the list already held for the key, or creates that list, so IDs keep
            // their input order within each type.
            ArrayList arrIDs = null;
            if (p_dictClassifiedObjects.TryGetValue(key, out arrIDs))
            {
                arrIDs.Add(objID);
            }
            else
            {
                arrIDs = new ArrayList();
                arrIDs.Add(objID);
                p_dictClassifiedObjects.Add(key, arrIDs);
            }
        }

        /// <summary>
        /// to get all IDs of a specific ID type from passed dictionary
        /// </summary>
        /// <param name="p_dictClassifiedObjects"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ArrayList GetIDListByTypeFromDict(Dictionary<string, ArrayList> p_dictClassifiedObjects, string key)
        {
            // Returns null when the dictionary is null or empty or has no entry for the key; keys
            // must match the lowercase strings used by ClassifyIDsByType.
            ArrayList arrIDs = null;
            if (p_dictClassifiedObjects != null && p_dictClassifiedObjects.Count > 0)
            {
                p_dictClassifiedObjects.TryGetValue(key, out arrIDs);
            }
            return arrIDs;
        }
        #endregion

        #region Send For review
        /// <summary>
        /// to send selected items in evidence list for review
        /// </summary>
        /// <param name="f_strClickedItemText"></param>
        /// <param name="SelectedRow"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SendForReview(string f_strClickedItemText, DataRow SelectedRow)
        {
            // Without mail settings nothing is exported and the send-for-review flag is left
            // untouched.
            if (!MailSettingsEntered())
            {
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                    MessageClass.constants.UTIL_MSG_MAIL_ENTER_SETTING,
                    Choice.Ok, IconType.Information);
                return;
            }
            // The flag is raised before either path starts; the background workers' completed
            // handlers lower it in their finally blocks.
            MessageClass.m_bIsExportViaSendForReview = true;
            switch (f_strClickedItemText)
            {
                // The option text must match exactly, as it comes from the drop-down item's text.
                case "Via mail":
                    SendForReviewViaMail(SelectedRow);
                    break;
                case "Via shared location":
                    SendForReviewViaSharedLocation();
                    break;
            }
        }

        /// <summary>
        /// Runs after f_objBackGrndWorker_DoWork_SendForReview and reads the two result fields it
        /// set. The upload error is checked first because an upload failure stops DoWork before
        /// mail is attempted, leaving ErrorWhileSendingMail as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_objBackGrndWorker_RunWorkerCompleted_SendForReview(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The progress dialog is closed and disposed before any alert, so the alert is not
                // shown behind it.
                if (m_objUploadPrg != null)
                {
                    m_objUploadPrg.Close();
                    m_objUploadPrg.Dispose();
                    m_objUploadPrg = null;
                }
                if (ErrorWhileUploadingReviewFile)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                    MessageClass.constants.UTIL_MSG_ERROR_UPLOAD_FILE,
                    Choice.Ok, IconType.Information);
                    return;
                }
                if (ErrorWhileSendingMail)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                   MessageClass.constants.UTIL_MSG_ERROR_SENDING_MAIL,
                   Choice.Ok, IconType.Information);
                    return;
                }
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                    MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY,
                    Choice.Ok, IconType.Information);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrndWorker_RunWorkerCompleted_SendForReview", ex);
            }
            finally
            {
                // Lowered in finally so an exception in the alerts still ends send-for-review
                // mode.
                MessageClass.m_bIsExportViaSendForReview = false;
            }
        }

        /// <summary>
        /// Work for the shared-location path: serialize the evidence table, upload the review
        /// files, then send the notification mail. Results are left in
        /// ErrorWhileUploadingReviewFile and ErrorWhileSendingMail rather than shown, as the alerts
        /// are raised in the completed handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_objBackGrndWorker_DoWork_SendForReview(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Set before serializing, so SerializeEvidenceDataTable and the upload see that a
                // review is under way.
                m_blSendForReview = true;
                SerializeEvidenceDataTable();

                if (!UploadFilesForReview())
                {
                    ErrorWhileUploadingReviewFile = true;
                    return;
                }
                else
                {
                    ErrorWhileUploadingReviewFile = false;
                }

                if (!SendMailReviewViaSharedLocation())
                {
                    ErrorWhileSendingMail = true;
                }
                else
                {
                    ErrorWhileSendingMail = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrndWorker_DoWork_SendForReview", ex);
                // Any exception during serializing, uploading or mailing is reported as a
                // mail-sending failure.
                ErrorWhileSendingMail = true;
            }
        }

        /// <summary>
        /// Exports the single selected evidence item as a PDF into the application destination
        /// folder for attaching to a review mail. The argument must be a SendForReviewViaMailInfo;
        /// its ExportItemType picks mail items named by Subject or contacts named by FullName, and
        /// other types leave ExportItem and NamingConvention unset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_BGWrkSndReviewViaMail_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                TORTEZA.MailExaminerCommon.ExportArguments objExportInfo = null;
                string strExpType = "PDF";
                string extension = ".pdf";
                // The PDF type is stored in shared MessageClass state as well as in the export
                // arguments.
                MessageClass.str_SelectedDestFileType = strExpType;

                string strPath = MessageClass.str_AppDestinationPathWithoutCase;

                MessageClass.SendForReviewViaMailInfo objInfo = (MessageClass.SendForReviewViaMailInfo)e.Argument;

                objExportInfo = new TORTEZA.MailExaminerCommon.ExportArguments();
                objExportInfo.ExportType = strExpType;
                objExportInfo.Destination = strPath;
                objExportInfo.Extension = extension;
                // Export destination and temporary storage are the same folder, which the
                // completed handler searches for the finished file.
                objExportInfo.TempStoragePath = strPath;
                switch (objInfo.ExportItemType)
                {
                    case TORTEZA.MailExaminerCommon.exportType.MaiItems:
                        objExportInfo.ExportItem = "mails";
                        objExportInfo.NamingConvention = "Subject";
                        break;
                    case TORTEZA.MailExaminerCommon.exportType.ContactItems:
                        objExportInfo.ExportItem = "contact";
                        objExportInfo.NamingConvention = "FullName";
                        break;
                }
                // The request is passed on as the result before exporting, so the completed
                // handler still gets the recipients and file name when the export throws and is
                // caught here.
                e.Result = e.Argument;
                ExportSingleEvidenceItem(objExportInfo);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_BGWrkSndReviewViaMail_DoWork", ex);
            }
        }
        /// <summary>
        /// Runs when the PDF export finishes: finds the exported file, mails it if it is small
        /// enough, reports the outcome, and removes the file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_BGWrkSndReviewViaMail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                MessageClass.SendForReviewViaMailInfo objInfo = (MessageClass.SendForReviewViaMailInfo)e.Result;

                long fileSize = 0;

                string fileName = objInfo.FileName;
                // Invalid file-name characters are stripped from the stored name to form the path
                // the exported PDF is looked for at, in the app destination folder with a .pdf
                // extension.
                fileName = RemoveInvalidCharsFromFileName(objInfo.FileName);

                if (System.IO.File.Exists(MessageClass.str_AppDestinationPathWithoutCase +
                    "\\" + fileName + ".pdf"))
                {
                    fileSize = new System.IO.FileInfo(MessageClass.str_AppDestinationPathWithoutCase + 
                        "\\" + fileName + ".pdf").Length;
                    // 20971520 bytes is 20 MiB (20 * 1024 * 1024); a larger exported PDF is not
                    // mailed; the progress dialog is closed and the exported file is deleted
                    // before the method returns.
                    if (fileSize > 20971520)
                    {
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_ATTACHMENT_SIZE_EXCEEDS,
                            Choice.Ok, IconType.Information);
                        System.IO.File.Delete(MessageClass.str_AppDestinationPathWithoutCase + "\\" + fileName + ".pdf");
                        return;
                    }

                    // The PDF is attached to a mail using the recipients, subject and message
                    // carried in the request.
                    if (SendMailReviewViaMail(
                        MessageClass.str_AppDestinationPathWithoutCase + "\\" + fileName + ".pdf",
                        objInfo.To, objInfo.Subject, objInfo.Mail_Message))
                    {
                        // The progress dialog is closed and disposed on each branch before the
                        // alert.
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY,
                            Choice.Ok, IconType.Information);
                    }
                    else
                    {
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                            MessageClass.constants.UTIL_MSG_ERROR_SENDING_MAIL,
                            Choice.Ok, IconType.Information);
                    }
                }
                else
                {
                    // A missing file means the export did not produce a PDF under the expected
                    // name, and an export error is reported instead of sending.
                    m_objUploadPrg.Close();
                    m_objUploadPrg.Dispose();
                    m_objUploadPrg = null;
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName,
                             MessageClass.constants.UTIL_MSG_ERROR_EXPOTING_FILE_WHILE_SENDFORREVIEW_VIAMAIL,
                             Choice.Ok, IconType.Information);
                }

                // The exported PDF is removed after a send attempt, whether it succeeded or
                // failed; the oversize early return deletes it before returning.
                System.IO.File.Delete(MessageClass.str_AppDestinationPathWithoutCase + "\\" + fileName + ".pdf");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_BGWrkSndReviewViaMail_RunWorkerCompleted", ex);
            }
            finally
            {
                // Lowered in finally so send-for-review mode ends even after an exception or the
                // oversize early return.
                MessageClass.m_bIsExportViaSendForReview = false;
            }
        }

        /// <summary>
        /// Only closes the progress dialog; unlike the completed handlers it neither disposes it
        /// nor clears m_objUploadPrg, and a failure such as a null dialog is logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseReviewPrgDialog()
        {
            try
            {
                m_objUploadPrg.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CloseReviewPrgDialog", ex);
            }
        }        
        #endregion
        
        #region Menu events

        /// <summary>
        /// Forwards the chosen add-to-evidence option as its display text to ce subscribers;
        /// nothing happens when there are none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_addToEvidenceMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strFuncName = "f_addToEvidenceMenuItem_DropDownItemClicked";
            try
            {
                if (ce != null)
                {
                    ce(e.ClickedItem.Text);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        /// <summary>
        /// Dispatches on the clicked item's text; any other text is ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void f_exportMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strFuncName = "f_exportMenuItem_DropDownItemClicked";
            try
            {
                switch (e.ClickedItem.Text)
                {
                    case "Export current item":
                        // The current-item export is always raised with the contact item type,
                        // whatever kind of list the menu belongs to.
                        cg(TORTEZA.MailExaminerCommon.exportType.ContactItems);
                        break;
                    case "Export selected items":
                        // Selected-item export is run directly here, passing no sender or event
                        // arguments.
                        ExportSelectedItems(null, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        #endregion

        #endregion
    }
}
