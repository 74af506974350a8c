/*
 * Bundles the inputs for mapping one stored item: a data row with its attachment and recipient
 * tables, plus slots for the typed item objects the mapping can fill.
 */
using System;
using System.Data;
using TORTEZA.SysMessagingItems;
using log4net;
using logger = Logger;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Defines the parameters required for Sys mapping
    /// </summary>
    [Serializable]
    internal class SysItemMapperParams
    {
        /// <summary>
        /// Typed item slots; the constructor leaves all of them null.
        /// </summary>
        internal Mail m_objMail;
        internal TORTEZA.SysMessagingItems.ContactItem m_objContact;
        internal TORTEZA.SysMessagingItems.AppointmentItem m_objCalendar;
        internal TORTEZA.SysMessagingItems.TaskItem m_objTask;
        internal TORTEZA.SysMessagingItems.NoteItem m_objNote;
        internal TORTEZA.SysMessagingItems.JournalItem m_objJournal;
        internal DataRow m_objDataRow;
        internal DataTable m_Attachments;
        internal DataTable m_Recipients;
        
        /// <summary>
        /// Constructor for SysItemMapperParams
        /// </summary>
        /// <param name="p_objDataRow"></param>
        /// <param name="p_Attachments"></param>
        /// <param name="p_Recipients"></param>
        internal SysItemMapperParams(DataRow p_objDataRow, DataTable p_Attachments, DataTable p_Recipients)
        {
            // Only the row and the two tables are taken from the caller.
            m_objMail = null;
            m_objDataRow = p_objDataRow;
            m_Attachments = p_Attachments;
            m_Recipients = p_Recipients;
        }
    }//end of SysItemMapperParams

}
