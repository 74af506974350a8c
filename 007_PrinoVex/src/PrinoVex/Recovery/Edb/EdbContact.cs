using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EdbEngine;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one contact record read from the database: the filled ContactItem plus the summary fields
    /// that become one row of the per-folder table (as EdbNote and EdbTask do for their items).
    /// Columns are named by kind letter and MAPI property id (S3001 = display name ...).
    /// </summary>
    public class EdbContact
    {
        EdbEngine.ApplicationVariables m_appVariables;

        #region Members
        public ContactItem m_oContact;
        internal EdbMessageOffset m_edbMessageOffset;
        internal string m_messageID;
        internal ArrayList m_attachOffsetList;
        /// <summary>
        /// Static, so it is shared by all instances and by all databases read in one process.
        /// </summary>
        internal static Hashtable m_hshContactMap = new Hashtable();
        internal string strFolderId;
        internal string strType;
        internal bool boolHasAttachment;
        #endregion

        public EdbContact(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }

        #region Methods
        /// <summary>
        /// Fills the contact from the columns of an Exchange 2000/2003/2007 message table.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool boolRetVal = false;
            try
            {
                m_oContact = new ContactItem();
                foreach (KeyValuePair<string, ArrayList> objEntry in p_dictColVal)
                {
                    if (objEntry.Value == null || objEntry.Value.Count == 0 || objEntry.Value[0] == null)
                        continue;
                    string strValue = objEntry.Value[0].ToString();
                    switch (objEntry.Key)
                    {
                        case "Q6748": strFolderId = strValue; break;
                        case "N67b0": m_messageID = strValue; break;
                        case "S1a": strType = strValue; m_oContact.MessageClass = strValue; break;
                        case "Be1b": boolHasAttachment = strValue == "true"; break;
                        case "S70":
                        case "Se1d": m_oContact.Subject = strValue; break;
                        case "S1000": m_oContact.Body = strValue; break;
                        case "S3001": m_oContact.FullName = strValue; break;
                        case "S3003": m_oContact.Email1Address = strValue; break;
                        case "S3a06": m_oContact.FirstName = strValue; break;
                        case "S3a11": m_oContact.LastName = strValue; break;
                        case "S3a44": m_oContact.MiddleName = strValue; break;
                        case "S3a17": m_oContact.Title = strValue; break;
                        case "S3a16": m_oContact.CompanyName = strValue; break;
                        case "S3a08": m_oContact.BusinessTelephoneNumber = strValue; break;
                        case "S3a24": m_oContact.BusinessFaxNumber = strValue; break;
                        case "S3a27": m_oContact.BusinessAddressCity = strValue; break;
                        case "S3a26": m_oContact.BusinessAddressCountry = strValue; break;
                        case "S3a2a": m_oContact.BusinessAddressPostalCode = strValue; break;
                        case "S3a28": m_oContact.BusinessAddressState = strValue; break;
                        case "S3a29": m_oContact.BusinessAddressStreet = strValue; break;
                        case "S3a51": m_oContact.BusinessHomePage = strValue; break;
                    }
                }
                if (string.IsNullOrEmpty(m_oContact.FullName))
                    m_oContact.FullName = m_oContact.Subject;
                boolRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Exchange 2010 tables use the same column names for these properties.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            return SetMessageTableFields(ref p_dictColVal, ref p_strTableName);
        }

        /// <summary>
        /// Adds the contact as a row of the item table of its folder.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool boolRetVal = false;
            try
            {
                DataTable dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                if (dtabFolderItems == null)
                {
                    dtabFolderItems = new DataTable();
                    foreach (string strColumn in new string[] { "Id", "Has Attachment", "From", "Subject", "Date", "Type", "FolderID", "Posted on" })
                        dtabFolderItems.Columns.Add(strColumn);
                    m_appVariables.hshFidDatatableMap[strFolderId] = dtabFolderItems;
                }
                DataRow dtrTemp = dtabFolderItems.NewRow();
                dtrTemp["Id"] = m_messageID;
                dtrTemp["Subject"] = m_oContact != null ? m_oContact.FullName : null;
                dtrTemp["Type"] = strType;
                dtrTemp["FolderID"] = strFolderId;
                dtrTemp["Has Attachment"] = boolHasAttachment.ToString();
                dtabFolderItems.Rows.Add(dtrTemp);
                boolRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }
        #endregion
    }
}
