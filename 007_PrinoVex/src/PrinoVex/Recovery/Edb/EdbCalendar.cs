using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EdbEngine;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one calendar record read from the database: the filled AppointmentItem plus the summary fields
    /// that become one row of the per-folder table (as EdbNote and EdbTask do for their items).
    /// Columns are named by kind letter and MAPI property id (Se1d = subject, S1000 = body, D/T = dates ...).
    /// </summary>
    public class EdbCalendar
    {
        EdbEngine.ApplicationVariables m_appVariables;

        #region Members
        public AppointmentItem m_oCalendar;
        internal EdbMessageOffset m_edbMessageOffset;
        internal string m_messageID;
        internal ArrayList m_attachOffsetList;
        /// <summary>
        /// Static, so it is shared by all instances and by all databases read in one process.
        /// </summary>
        internal static Hashtable m_hshCalendarMap = new Hashtable();
        internal string strFolderId;
        internal string strType;
        internal bool boolHasAttachment;
        #endregion

        public EdbCalendar(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }

        #region Methods
        /// <summary>
        /// Fills the appointment from the columns of an Exchange 2000/2003/2007 message table.
        /// </summary>
        private bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool boolRetVal = false;
            try
            {
                m_oCalendar = new AppointmentItem();
                foreach (KeyValuePair<string, ArrayList> objEntry in p_dictColVal)
                {
                    if (objEntry.Value == null || objEntry.Value.Count == 0 || objEntry.Value[0] == null)
                        continue;
                    string strValue = objEntry.Value[0].ToString();
                    switch (objEntry.Key)
                    {
                        case "Q6748": strFolderId = strValue; break;
                        case "N67b0": m_messageID = strValue; break;
                        case "S1a": strType = strValue; m_oCalendar.MessageClass = strValue; break;
                        case "Be1b": boolHasAttachment = strValue == "true"; break;
                        case "S70":
                        case "Se1d": m_oCalendar.Subject = strValue; break;
                        case "S1000": m_oCalendar.Body = strValue; break;
                        case "Te06": m_oCalendar.SentOn = DateTime.Parse(strValue); break;
                        case "S42": m_oCalendar.SenderName = strValue; break;
                    }
                }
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
        /// Exchange 2003, 2007 and 2010 tables use the same column names for these properties.
        /// </summary>
        internal bool SetMessageTableFields_2003(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            return SetMessageTableFields(ref p_dictColVal, ref p_strTableName);
        }

        internal bool SetMessageTableFields_2007(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            return SetMessageTableFields(ref p_dictColVal, ref p_strTableName);
        }

        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            return SetMessageTableFields(ref p_dictColVal, ref p_strTableName);
        }

        /// <summary>
        /// Takes the subject from the row of the folder's item table.
        /// </summary>
        internal bool SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            if (m_oCalendar != null && p_dtRow.Table.Columns.Contains("Subject") && string.IsNullOrEmpty(m_oCalendar.Subject))
                m_oCalendar.Subject = p_dtRow["Subject"].ToString();
            return true;
        }

        /// <summary>
        /// Adds the appointment as a row of the item table of its folder.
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
                dtrTemp["Subject"] = m_oCalendar != null ? m_oCalendar.Subject : null;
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
