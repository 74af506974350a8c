/*
 * Saves and restores a case's evidence state with BinaryFormatter. The evidence DataTable is
 * written first, then a Hashtable that maps each complete mail or attachment ID to the object held
 * in that row's ID or attachment-object column, then the contact evidence table. The DeSerialize
 * methods read these back in the same order and copy each hashtable value into the matching rows.
 * Review mode adds header values and counts to a ".rew" file and writes three map files, each
 * starting with an item count. The other methods merge a reviewed evidence table into the current
 * one and report every evidence row's source and tab through the ap delegate.
 */
namespace MailExaminer.Classes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using TORTEZA.SysMessagingItems;
    using MailExaminer;
    using MailExaminerManager;
    using GalneVan.Widgets.SysMessagingPreviewList;
    using GalneVan.Widgets.SysMessagingPreviewList.Contacts;

    public partial class BusinessLogic
    {
        /// <summary>
        /// Writes the evidence list of the current case. When m_blSendForReview is set, it writes a
        /// review package: a ".rew" file with extra header fields and counts, plus mail, attachment
        /// and contact map files holding the items fetched from m_objManager. Errors are logged and
        /// not rethrown, so callers cannot tell whether the files are complete. Per-row failures
        /// are logged inside the loops and do not stop the other rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SerializeEvidenceDataTable()
        {
                // The streams are declared outside the try so that the catch and finally blocks
                // can still reach them.
                FileStream objSerialiseFilestream = null;
                FileStream objSerialiseMailFS = null;
                FileStream EvidContMailFS = null;
                FileStream objSerialiseAttachmentFS = null;
                Hashtable htblTagStore = null;
                BinaryFormatter objSerialiseBinaryFormat = null;
                
            try
            {
                #region "Serailize Evidence list"
                // In review mode, case ID 7 gives "Case_7_Review.rew" under the path without the
                // case folder, and that path is also saved in str_SourceReviewFilePath. Otherwise
                // the file is "_7_" followed by str_Serialized_EvidenceList under
                // str_AppDestinationPath.
                if (m_blSendForReview == true)
                {
                    objSerialiseFilestream = new FileStream(MessageClass.str_AppDestinationPathWithoutCase + "\\" + "Case_" + MessageClass.i_CurrentCaseID + "_" + "Review.rew", FileMode.Create, FileAccess.Write);
                    MessageClass.str_SourceReviewFilePath = MessageClass.str_AppDestinationPathWithoutCase + "\\" + "Case_" + MessageClass.i_CurrentCaseID + "_" + "Review.rew";
                }
                else
                    objSerialiseFilestream = new FileStream(MessageClass.str_AppDestinationPath + "\\" + "_" + MessageClass.i_CurrentCaseID + "_" + MessageClass.str_Serialized_EvidenceList, FileMode.Create, FileAccess.Write);

                objSerialiseBinaryFormat = new BinaryFormatter();

                // The review header is four values in a fixed order: case ID, ReviewOpen status,
                // sender address, shared location. A reader has to consume all four before the
                // evidence table.
                if (m_blSendForReview == true)
                {
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, MessageClass.i_CurrentCaseID);
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, MessageClass.constants.ReviewStatus.ReviewOpen);
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, MessageClass.MailSetting.SenderEmailAddress);
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, MessageClass.str_SendForReviewSharedLocation);
                }

                objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, m_dtEvidenceList);
                // Maps each complete ID to its row's tag object. When an ID appears again, the
                // first row's tag is kept and the counter does not rise, so two rows with mail ID
                // "X" give iMailCount 1.
                htblTagStore = new Hashtable();
                int iMailCount = 0;
                int iAttachmentCount = 0;
                int iContactsCount = 0;
                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    string completeMailID = null;
                    string completeAttachmentID = null;
                    string EvidenceType;
                    object objTagValue = null;
                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        try
                        {
                            
                            // Cleared on every row so that a value from the previous row cannot
                            // carry over if this row fails partway through.
                            EvidenceType = null;
                            completeMailID = null;
                            objTagValue = null;

                            // The type is compared against the enum names without regard to case.
                            // Rows of any other type add nothing to the hashtable or the counts.
                            EvidenceType = Convert.ToString(dr["EvidenceType"]);
                            if (EvidenceType.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                            {
                                completeMailID = Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                objTagValue = dr[MessageClass.constants.MailsDTCols.ID];

                                if (htblTagStore.ContainsKey(completeMailID) == false)
                                {
                                    iMailCount++;
                                    htblTagStore.Add(completeMailID, objTagValue);
                                }
                            }
                            else if (EvidenceType.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                            {
                                completeAttachmentID = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                                objTagValue = dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                                if (htblTagStore.ContainsKey(completeAttachmentID) == false)
                                {
                                    iAttachmentCount++;
                                    htblTagStore.Add(completeAttachmentID, objTagValue);
                                }                                
                            }
                        }
                        catch (Exception objException)
                        {
                            // The error is logged and the loop goes on, so one bad row does not
                            // drop the tags of the rows after it.
                            m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", "while generating hash table", objException);
                        }
                    }
                }

                // Only review files hold these three counts, placed between the evidence table and
                // the hashtable. The contact count is the plain row count of the contact table, or
                // 0 when that table is null, with no check for duplicates.
                if (m_blSendForReview == true)
                {
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, iMailCount);
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, iAttachmentCount);
                    if (m_dTblContactEvidences != null)
                        iContactsCount = m_dTblContactEvidences.Rows.Count;
                    objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, iContactsCount);
                }

                // The hashtable comes right after the table, or after the counts in review mode.
                // DeSerializeEvidenceDT reads it in this position to restore the tag columns.
                objSerialiseBinaryFormat.Serialize(objSerialiseFilestream, htblTagStore);

                htblTagStore.Clear();
                htblTagStore = null;

                // The contact table is the last object in this stream and is written through
                // ContactListView. DeSerializeContactEvidenceDT expects it right after the
                // hashtable.
                SerializeContactEvidenceDT(ref objSerialiseFilestream, ref objSerialiseBinaryFormat);

                // The evidence file is closed before any map file is opened. In non-review mode
                // this is the last step that writes anything.
                objSerialiseFilestream.Close();

                #endregion
                #region "Send for Review"

                // Each of the three map files is created or overwritten in the folder without the
                // case. Mails, and the mail parents of attachments, go to the mail map;
                // attachments go to the attachment map; contacts, and the contact parents of
                // attachments, go to the contact map.
                if (m_blSendForReview == true)
                {
                    objSerialiseMailFS = new FileStream(MessageClass.str_AppDestinationPathWithoutCase + "\\" + MessageClass.str_MailMapFileName, FileMode.Create, FileAccess.Write);
                    objSerialiseAttachmentFS = new FileStream(MessageClass.str_AppDestinationPathWithoutCase + "\\" + MessageClass.str_AttachmentMapFileName, FileMode.Create, FileAccess.Write);
                    EvidContMailFS = new FileStream(MessageClass.str_AppDestinationPathWithoutCase + "\\" + MessageClass.ContactMap, FileMode.Create, FileAccess.Write);

                    string strConvertedString = null;
                    MailID objMailID = null;
                    AttachmentID objAttachmentID = null;
                    BusinessLogic.NodeDetails objNodeDetails = null;
                    Attachment objAttachment = null;
                    DataRow[] results = null;

                    // Rows are counted with a Select on the TYPE column against the lowercased
                    // enum name. These counts are taken once, before the loop below.
                    results = m_dtEvidenceList.Select(MessageClass.constants.MailsDTCols.TYPE + "='" + MessageClass.EvidenceType.Mails.ToString().ToLower() + "'");
                    int mailCount = results.Length;
                    results = null;

                    results = m_dtEvidenceList.Select(MessageClass.constants.MailsDTCols.TYPE + "='" + MessageClass.EvidenceType.Attachment.ToString().ToLower() + "'");
                    int attachCount = results.Length;
                    results = null;

                    // Each map file starts with one int count, written before its items. For
                    // example, 3 mails, 2 attachments and 4 contact rows give 5 for the mail map,
                    // 6 for the contact map and 2 for the attachment map.
                    objSerialiseBinaryFormat.Serialize(objSerialiseMailFS, (mailCount + attachCount));
                    objSerialiseBinaryFormat.Serialize(EvidContMailFS, (attachCount + iContactsCount));
                    objSerialiseBinaryFormat.Serialize(objSerialiseAttachmentFS, attachCount);

                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        try
                        {
                            // The evidence type is read again per row here, with the same
                            // case-insensitive comparison as the hashtable pass above.
                            strConvertedString = Convert.ToString(dr["EvidenceType"]);

                            if (strConvertedString.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                            {
                                objNodeDetails = null;
                                objMailID = null;

                                // The ID column holds a NodeDetails whose Tag is the MailID and
                                // whose FilePath is the source file. A failed cast is caught by
                                // this row's catch and skips only this row.
                                objNodeDetails = (NodeDetails)dr[MessageClass.constants.MailsDTCols.ID];
                                objMailID = (MailID)objNodeDetails.Tag;

                                getItemAndSerialize(ref objSerialiseBinaryFormat, ref objSerialiseMailFS, objMailID, IPMClassType.Mail, objNodeDetails.FilePath);

                            }
                            else if (strConvertedString.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                            {
                                objNodeDetails = null;
                                objAttachmentID = null;
                                objAttachment = null;

                                objNodeDetails = (NodeDetails)dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                                objAttachmentID = (AttachmentID)objNodeDetails.Tag;

                                // The parent's unique ID is used to look up the parent among the
                                // evidence rows. If the parent is already evidence, its own row
                                // writes it, so it is written here only when no such row exists.
                                string strParentUniqueID = ((MailID)objAttachmentID.m_objItemID).GetUniqueID();
                                DataRow[] objDataRow = null;

                                switch (objAttachmentID.m_objItemType)
                                {
                                    // An attachment whose parent is a mail not in the evidence
                                    // list gets that mail written into the mail map first, ahead
                                    // of the attachment itself.
                                    case IPMClassType.Mail:
                                        
                                        objDataRow = m_dtEvidenceList.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + " = '" + strParentUniqueID + "'");

                                        if (objDataRow == null || objDataRow.Length == 0)
                                        {
                                            getItemAndSerialize(ref objSerialiseBinaryFormat, ref objSerialiseMailFS, objAttachmentID.m_objItemID, objAttachmentID.m_objItemType, objNodeDetails.FilePath);
                                        }

                                        break;
                                    case IPMClassType.Contact:
                                        // A contact parent is looked up in the contact evidence
                                        // table through the COMPLETE_MAIL_ID column. If it is
                                        // missing, the contact is written to the contact map.
                                        objDataRow = m_dTblContactEvidences.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + " = '" + strParentUniqueID + "'");

                                        if (objDataRow == null || objDataRow.Length == 0)
                                        {
                                            getItemAndSerialize(ref objSerialiseBinaryFormat, ref EvidContMailFS, objAttachmentID.m_objItemID, objAttachmentID.m_objItemType, objNodeDetails.FilePath);
                                        }
                                        break;
                                }
                                // The attachment is loaded by source path and ID. Its own try
                                // means a failure to write it is logged without undoing the parent
                                // already written above.
                                objAttachment = (Attachment)m_objManager.GetAttachment(objNodeDetails.FilePath, objAttachmentID);
                                try
                                {
                                    objSerialiseBinaryFormat.Serialize(objSerialiseAttachmentFS, objAttachment);
                                }
                                catch (Exception objException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", objException);
                                }
                            }
                        }
                        catch (Exception objException)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", "while generating  table", objException);
                        }

                    }

                    #region "seralize contact evidence"
                    // Contact evidence goes to the contact map. The part of UniqueContactID before
                    // the first '_' is the reader GUID: "abc_12" gives "abc".
                    if (m_dTblContactEvidences != null && m_dTblContactEvidences.Rows.Count > 0)
                    {
                        string strContactFilePath = string.Empty;
                        string strContatcUniqueID = string.Empty;
                        string strPrevContactUniqueID = string.Empty;
                        ContactID objContactId = null;

                        foreach (DataRow drContEvidence in m_dTblContactEvidences.Rows)
                        {
                            strContatcUniqueID = (string)drContEvidence["UniqueContactID"];
                            objContactId = (ContactID)drContEvidence["ContactID"];

                            // Rows with an empty unique ID are skipped and leave
                            // strPrevContactUniqueID unchanged.
                            if (!string.IsNullOrEmpty(strContatcUniqueID))
                            {
                                strContatcUniqueID = strContatcUniqueID.Split('_')[0];
                                //Updating the file path of Reader GUID. 
                                if (!strPrevContactUniqueID.Equals(strContatcUniqueID))
                                {
                                    strContactFilePath = GetSourceFilePathFromReaderGUID(strContatcUniqueID);
                                }

                                // A contact whose source path resolves to empty is not written,
                                // and nothing in the count already at the head of the contact map
                                // changes.
                                if (!string.IsNullOrEmpty(strContactFilePath))
                                    getItemAndSerialize(ref objSerialiseBinaryFormat, ref EvidContMailFS, objContactId, IPMClassType.Contact, strContactFilePath);

                                strPrevContactUniqueID = strContatcUniqueID;
                                strContatcUniqueID = string.Empty;
                                objContactId = null;
                            }
                        }
                    }
                    #endregion 

                    // The three map streams are closed only on this success path.
                    EvidContMailFS.Close();
                    objSerialiseMailFS.Close();
                    objSerialiseAttachmentFS.Close();

                    // The flag is cleared so that the next call writes the plain evidence file
                    // unless review mode is set again.
                    m_blSendForReview = false;
                }
            }
                #endregion
            catch (Exception objException)
            {
                // Only the main evidence stream is closed here. The exception is logged and
                // swallowed.
                if (objSerialiseFilestream != null)
                {
                    objSerialiseFilestream.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "SerializeEvidenceDataTable", objException);
            }
            finally
            {
                // The references are dropped and a full garbage collection is forced after every
                // call, whether it succeeded or failed.
                objSerialiseFilestream = null;
                objSerialiseMailFS = null;
                EvidContMailFS = null;
                objSerialiseAttachmentFS = null;
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Writes the contact evidence table into the caller's stream and formatter through a
        /// temporary ContactListView. When m_dTblContactEvidences is null, the view's own
        /// ContactDataTable is left as it is and serialized instead. The view is disposed after
        /// use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeContactEvidenceDT(ref FileStream obSerialiseFS, ref BinaryFormatter obBinForm)
        {
            ContactListView objContactListView = new ContactListView();
            if (m_dTblContactEvidences != null)
                objContactListView.ContactDataTable = m_dTblContactEvidences;
            objContactListView.SerializeDT(ref obSerialiseFS, ref obBinForm);
            objContactListView.Dispose();
            objContactListView = null;
        }

        /// <summary>
        /// Reads the contact table from the current stream position through a temporary
        /// ContactListView and returns that view's ContactDataTable. It has to be called exactly
        /// where SerializeContactEvidenceDT wrote it, which is right after the tag hashtable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable DeSerializeContactEvidenceDT(ref FileStream obSerialiseFS, ref BinaryFormatter obBinForm)
        {
            DataTable dTblContactEvidence = null;

            ContactListView objContactListView = new ContactListView();
            objContactListView.DeSerializeDT(ref obSerialiseFS, ref obBinForm);
            dTblContactEvidence = objContactListView.ContactDataTable;
            objContactListView.Dispose();
            objContactListView = null;

            return dTblContactEvidence;
        }

        /// <summary>
        /// Builds a MailID or ContactID from the generic ID's folder and ID string, loads the item
        /// from the given source file through m_objManager, and appends it to objfs with
        /// objBinForm. Any other class type writes nothing. A failure is logged, so that item is
        /// missing from the stream while the caller carries on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getItemAndSerialize(ref BinaryFormatter objBinForm, ref FileStream objfs, GenericItemID GenericID, IPMClassType m_AttachParentType, string filePath)
        {
            const string METHOD_NAME = "getItemAndSerialize";
            try
            {
                switch (m_AttachParentType)
                {
                    case IPMClassType.Mail:
                        // A new MailID is filled from the generic ID's fields so that GetMail
                        // receives the mail-specific ID type.
                        MailID objMailID = new MailID();
                        objMailID.m_objFolderID = GenericID.m_objFolderID;
                        objMailID.m_strMailID = GenericID.m_strGenericID;
                        Mail objMail = null;
                        objMail = (Mail)m_objManager.GetMail(filePath, objMailID);
                        objBinForm.Serialize(objfs, objMail);
                        objMail = null;
                        break;

                    case IPMClassType.Contact:
                        // A new ContactID is filled from the generic ID's fields in the same way
                        // before the contact is loaded.
                        ContactID objContactID = new ContactID();

                        objContactID.m_objFolderID = GenericID.m_objFolderID;
                        objContactID.strContactID = GenericID.m_strGenericID;
                        ContactItem objContactItem = m_objManager.GetContact(filePath , null, objContactID);

                        objBinForm.Serialize(objfs, objContactItem);
                        objContactItem = null;
                        break;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, objException);
            }
        }

        /// <summary>
        /// Merges MessageClass.DeserializedReviewFileValues.EvidenceDT into m_dtEvidenceList. An
        /// empty current list is replaced by the reviewed table outright; in that branch blReturn
        /// stays false, so true is returned only when the row-by-row merge ran without an outer
        /// error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool UpdateEvidenceDTWithReviewedDT()
        {
            bool blReturn = false;
            string strConvertedString = string.Empty;
            string completeMailID = string.Empty;
            string completeAttachmentID = string.Empty;
            DataRow[] results = null;

            try
            {
                // This check reads Rows on m_dtEvidenceList directly, so a null list throws here;
                // the outer catch logs it and the method returns false.
                if (m_dtEvidenceList.Rows.Count == 0)
                {
                    m_dtEvidenceList = MessageClass.DeserializedReviewFileValues.EvidenceDT;
                }
                else
                {
                    // Per-row errors are logged and skipped, and blReturn is still set to true
                    // afterwards.
                    foreach (DataRow dr in MessageClass.DeserializedReviewFileValues.EvidenceDT.Rows)
                    {
                        try
                        {
                            strConvertedString = Convert.ToString(dr["EvidenceType"]);
                            if (strConvertedString.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                            {
                                completeMailID = Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);

                                // Rows are matched on the complete ID. On a match, only
                                // importance, comments and review status are copied into the first
                                // matching row. A reviewed row "M1" that exists locally updates
                                // it, while "M9" that does not is appended with ImportRow.
                                results = m_dtEvidenceList.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + completeMailID + "'");

                                if (results != null && results.Length > 0)
                                {
                                    results[0][MessageClass.constants.MailsDTCols.IMPORTANCE] = Convert.ToBoolean(dr[MessageClass.constants.MailsDTCols.IMPORTANCE]);
                                    results[0][MessageClass.constants.MailsDTCols.COMMENTS] = Convert.ToString(dr[MessageClass.constants.MailsDTCols.COMMENTS]);
                                    results[0][MessageClass.constants.MailsDTCols.REVIEW_STATUS] = Convert.ToString(dr[MessageClass.constants.MailsDTCols.REVIEW_STATUS]);
                                }
                                else
                                {
                                    m_dtEvidenceList.ImportRow(dr);
                                }
                            }
                            else if (strConvertedString.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                            {
                                completeAttachmentID = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);

                                // Attachments follow the same rule as mails, keyed by complete
                                // attachment ID and using the attachment column names.
                                results = m_dtEvidenceList.Select(MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "='" + completeAttachmentID + "'");

                                if (results != null && results.Length > 0)
                                {
                                    results[0][MessageClass.constants.AttachmentsDTCols.IMPORTANCE] = Convert.ToBoolean(dr[MessageClass.constants.AttachmentsDTCols.IMPORTANCE]);
                                    results[0][MessageClass.constants.AttachmentsDTCols.COMMENTS] = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMMENTS]);
                                    results[0][MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS] = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS]);
                                }
                                else
                                {
                                    m_dtEvidenceList.ImportRow(dr);
                                }
                            }

                            // Cleared per row so that a failed Select cannot leave the previous
                            // row's matches in place.
                            results = null;
                        }
                        catch (Exception objException)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "UpdateEvidenceDTWithReviewedDT", objException);
                        }
                    }

                    blReturn = true;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateEvidenceDTWithReviewedDT", objException);
            }
            return blReturn;
        }
        /// <summary>
        /// Reads the file-path-to-folder-to-data-source dictionary, then a Hashtable of complete
        /// mail ID to tag. Each data source row whose COMPLETE_MAIL_ID is a key gets that tag put
        /// into its ID column. On any error the shared stream is closed, so the caller's later
        /// reads from it fail as well.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeSerializeFilePathAndFolderDetails(ref FileStream objFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                // The dictionary and the hashtable must be read in this order, since they sit one
                // after the other in the stream.
                m_dictFilePathAndFolderDetails = (Dictionary<string, Dictionary<string, FolderItemsDataSource>>)objBinForm.Deserialize(objFS);

                Hashtable htblMailIdAndTag = (Hashtable)objBinForm.Deserialize(objFS);

                if (m_dictFilePathAndFolderDetails != null && m_dictFilePathAndFolderDetails.Count > 0)
                {

                    Dictionary<string, FolderItemsDataSource> dictFolderItemsDataSource;
                    DataTable dtDataSource;
                    foreach (KeyValuePair<string, Dictionary<string, FolderItemsDataSource>> objInnerDictionary in m_dictFilePathAndFolderDetails)
                    {
                        dictFolderItemsDataSource = objInnerDictionary.Value;
                        foreach (KeyValuePair<string, FolderItemsDataSource> objDataSource in dictFolderItemsDataSource)
                        {
                            dtDataSource = objDataSource.Value.DataSource;
                            for (int iRowIndex = 0; iRowIndex < dtDataSource.Rows.Count; iRowIndex++)
                            {
                                if (dtDataSource.Rows[iRowIndex] != null)
                                {
                                    // Rows whose ID is not a key in the hashtable keep whatever
                                    // the deserialized ID column already holds.
                                    string strID = Convert.ToString(dtDataSource.Rows[iRowIndex][MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                    if (htblMailIdAndTag.ContainsKey(strID))
                                    {
                                        object objTag = htblMailIdAndTag[strID];
                                        dtDataSource.Rows[iRowIndex][MessageClass.constants.MailsDTCols.ID] = objTag;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                if (objFS != null)
                {
                    objFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeFilePathAndFolderDetails", objException);
            }
        }

        /// <summary>
        /// Writes m_FilePathAndAttachmentsList, then a Hashtable of complete attachment ID to
        /// attachment-object column taken from every table in it. The first row seen for an ID wins
        /// across all tables. An empty or null list still writes an empty hashtable, so the reader
        /// always finds two objects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SerializeFilePathAndAttachmentList(ref FileStream objSerialiseFileStream, ref BinaryFormatter objBinaryFormatter)
        {
            try
            {
                objBinaryFormatter.Serialize(objSerialiseFileStream, m_FilePathAndAttachmentsList);

                Hashtable htblMailIDAndTag = new Hashtable();
                if (m_FilePathAndAttachmentsList != null && m_FilePathAndAttachmentsList.Count > 0)
                {
                    DataTable dt;
                    string id;
                    object objTag;
                    foreach (KeyValuePair<string, DataTable> objEntry in m_FilePathAndAttachmentsList)
                    {
                        dt = objEntry.Value;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                try
                                {
                                    // A row without the expected columns throws here. It is logged
                                    // and only that row's entry is left out.
                                    id = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                                    objTag = dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                                    if (!htblMailIDAndTag.ContainsKey(id))
                                    {
                                        htblMailIDAndTag.Add(id, objTag);
                                    }
                                }
                                catch (Exception objException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "SerializeFilePathAndAttachmentList", "while adding obj to hashTable", objException);
                                }
                            }
                        }
                    }
                }
                objBinaryFormatter.Serialize(objSerialiseFileStream, htblMailIDAndTag);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerializeFilePathAndAttachmentList", objException);
            }
        }

        /// <summary>
        /// Counterpart of SerializeFilePathAndAttachmentList. It reads the dictionary and then the
        /// hashtable, and puts each tag back into ATTACHMENT_ID_CLASS_OBJECT for rows whose
        /// complete attachment ID is a key. Null or empty tables are skipped. On error the stream
        /// is closed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeSerializeFilePathAndAttachmentList(ref FileStream objFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                m_FilePathAndAttachmentsList = (Dictionary<string, DataTable>)objBinForm.Deserialize(objFS);

                Hashtable htblMailIdAndTag = (Hashtable)objBinForm.Deserialize(objFS);

                if (m_FilePathAndAttachmentsList != null && m_FilePathAndAttachmentsList.Count > 0)
                {
                    DataTable dtDataSource;
                    foreach (KeyValuePair<string, DataTable> objInnerDictionary in m_FilePathAndAttachmentsList)
                    {
                        dtDataSource = objInnerDictionary.Value;
                        if (dtDataSource != null && dtDataSource.Rows.Count > 0)
                        {
                            for (int iRowIndex = 0; iRowIndex < dtDataSource.Rows.Count; iRowIndex++)
                            {
                                if (dtDataSource.Rows[iRowIndex] != null)
                                {
                                    string strID = Convert.ToString(dtDataSource.Rows[iRowIndex][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                                    if (htblMailIdAndTag.ContainsKey(strID))
                                    {
                                        object objTag = htblMailIdAndTag[strID];
                                        dtDataSource.Rows[iRowIndex][MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT] = objTag;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                if (objFS != null)
                {
                    objFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeFilePathAndAttachmentList", objException);
            }
        }

       /// <summary>
       /// Reads the layout that SerializeEvidenceDataTable writes in non-review mode: evidence
       /// table, tag hashtable, contact table. The review header and counts are not read here. Tags
       /// are put back into the ID column of mail rows or the attachment-object column of
       /// attachment rows.
       /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeSerializeEvidenceDT(ref FileStream objFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                m_dtEvidenceList = (DataTable)objBinForm.Deserialize(objFS);

                Hashtable htblMailIdAndTag = (Hashtable)objBinForm.Deserialize(objFS);

                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    for (int iRowIndex = 0; iRowIndex < m_dtEvidenceList.Rows.Count; iRowIndex++)
                    {
                        try
                        {
                            // The type decides which ID column and tag column a row uses, so rows
                            // of other types keep their deserialized values.
                            string EvidenceType = Convert.ToString(m_dtEvidenceList.Rows[iRowIndex]["EvidenceType"]);
                            if (EvidenceType.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                            {
                                string completeMailID = Convert.ToString(m_dtEvidenceList.Rows[iRowIndex][MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]);
                                if (htblMailIdAndTag.ContainsKey(completeMailID))
                                {
                                    object objTag = htblMailIdAndTag[completeMailID];
                                    m_dtEvidenceList.Rows[iRowIndex][MessageClass.constants.MailsDTCols.ID] = objTag;
                                }
                            }
                            else if (EvidenceType.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                            {
                                string completeAttachmentID = Convert.ToString(m_dtEvidenceList.Rows[iRowIndex][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                                if (htblMailIdAndTag.ContainsKey(completeAttachmentID))
                                {
                                    object objTag = htblMailIdAndTag[completeAttachmentID];
                                    m_dtEvidenceList.Rows[iRowIndex][MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT] = objTag;
                                }
                            }
                        }
                        catch (Exception objException)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "DeSerializeEvidenceDT", "while adding tag from hashtable to EvidenceDT", objException);
                        }
                    }
                }
                // The contact table is read even when the evidence table is empty, because the
                // writer always appends it after the hashtable.
                m_dTblContactEvidences = DeSerializeContactEvidenceDT(ref objFS, ref objBinForm);
            }
            catch (Exception objException)
            {
                if (objFS != null)
                {
                    objFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeEvidenceDT", objException);
            }

        }

        /// <summary>
        /// Reads a single object, the category-to-ArrayList dictionary, into
        /// m_dictCategoryAndTheirExtensions. On failure the stream is closed and the field keeps
        /// its earlier value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeSerializeCategoryAndTheirNodesDict(ref FileStream objFS, ref BinaryFormatter objBinForm)
        {
            try
            {
                m_dictCategoryAndTheirExtensions = (Dictionary<string, ArrayList>)objBinForm.Deserialize(objFS);
            }
            catch (Exception objException)
            {
                if (objFS != null)
                {
                    objFS.Close();
                }
                m_objLogFile.LogError(CLASS_NAME, "DeSerializeCategoryAndTheirNodesDict", objException);
            }
        }

        /// <summary>
        /// Calls ap once per evidence row that has a NodeDetails tag, passing the reader GUID of
        /// its source path, the mail or attachment tab name and true. It then calls ap once per
        /// contact row with the reader ID from the contact's mailbox. Duplicate rows lead to
        /// repeated calls. When ap is null, nothing is called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateEvidenceTreeViewsMailsAndAttachmentCount()
        {
            try
            {
                if (m_dtEvidenceList != null && m_dtEvidenceList.Rows.Count > 0)
                {
                    foreach (DataRow dr in m_dtEvidenceList.Rows)
                    {
                        try
                        {
                            object objTag = null;

                            string EvidenceType = Convert.ToString(dr["EvidenceType"]);
                            // Rows with an empty type are skipped without a call.
                            if (!string.IsNullOrEmpty(EvidenceType))
                            {
                                if (EvidenceType.ToLower() == MessageClass.EvidenceType.Mails.ToString().ToLower())
                                {
                                    objTag = dr[MessageClass.constants.MailsDTCols.ID];
                                    // An empty cell holds DBNull rather than null, so it passes
                                    // this check and the cast below throws; the row's catch logs
                                    // it and moves on.
                                    if (objTag != null)
                                    {
                                        NodeDetails objDetails = (NodeDetails)objTag;
                                        if (ap != null)
                                        {
                                            ap(GetReaderGUID(objDetails.FilePath), MessageClass.constants.EvidenceListConstants.MailTabName, true);
                                        }
                                    }
                                }
                                else if (EvidenceType.ToLower() == MessageClass.EvidenceType.Attachment.ToString().ToLower())
                                {
                                    objTag = dr[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                                    if (objTag != null)
                                    {
                                        NodeDetails objDetails = (NodeDetails)objTag;
                                        if (ap != null)
                                        {
                                            ap(GetReaderGUID(objDetails.FilePath), MessageClass.constants.EvidenceListConstants.AttachmentTabName, true);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception objException)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "UpdateEvidenceTreeViewsMailsAndAttachmentCount", objException);
                        }
                    }
                }

                if (m_dTblContactEvidences != null && m_dTblContactEvidences.Rows.Count > 0)
                {
                    ContactID objContactId;
                    string strContactFilePath;

                    // This loop has no per-row catch, so a bad contact row ends the loop through
                    // the outer catch and the remaining contacts get no call.
                    foreach (DataRow drContEvidence in m_dTblContactEvidences.Rows)
                    {
                        objContactId = (ContactID)drContEvidence["ContactID"];
                        // The contact's reader ID is taken straight from its folder's mailbox ID,
                        // with no lookup from the file path as the mail and attachment rows use.
                        strContactFilePath = objContactId.m_objFolderID.m_objMailboxId.m_strReaderID;

                        if (ap != null)
                        {
                            ap(strContactFilePath, MessageClass.constants.EvidenceListConstants.ContactsTabName, true);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateEvidenceTreeViewsMailsAndAttachmentCount", objException);
            }
        }
    }
}
