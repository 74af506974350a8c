/*
 * Builds and parses string identifiers for journal items, each made of a folder identity (reader,
 * mailbox and folder, typed as a journal folder) plus a journal id. GetUniqueID joins the folder's
 * unique id and the journal id with '_', and GetJournalIDObject splits such a string back into an
 * object, returning null when the shape doesn't match.
 */
using System.Linq;

namespace TORTEZA.SysMessagingItems
{
    [System.SerializableAttribute()]

    public class JournalID:GenericItemID
    {

        public string strJournalID;
        
        #region Default Journal ID
        public JournalID()
        {
        }
        #endregion

        #region Journal ID
        public JournalID(JournalID p_objJournalID)
        {
            m_objFolderID = new FolderID(p_objJournalID.m_objFolderID);
            // The copied folder's type is overwritten, so the result is a journal folder whatever
            // type the source held.
            m_objFolderID.m_FolderType = (int)FolderType.JournalFolder;

            // Keeps the base generic id and strJournalID equal.
            m_strGenericID = strJournalID = p_objJournalID.strJournalID;
        }
        #endregion

        #region Journal ID
        public JournalID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strJournalID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_objFolderID.m_FolderType = (int)FolderType.JournalFolder;

            m_strGenericID = strJournalID = p_strJournalID;
            
        }
        #endregion

        public string GetUniqueID()
        {
            string strUniqueID = string.Empty;

            // For example, folder id "a_b_c_d" and journal "j" give "a_b_c_d_j".
            strUniqueID = m_objFolderID.GetUniqueFolderID() + "_" + strJournalID;

            return strUniqueID;

        }

        public static JournalID GetJournalIDObject(string p_strUniqueID)
        {
            JournalID lobjJournalID = null;

            char ch ='_';
            string strTemp = string.Empty;

            if (p_strUniqueID.Contains(ch.ToString()))
            {
                string[] arrstrUniqueID = p_strUniqueID.Split(ch);
                // Exactly five segments are required; an id containing an extra '_' leaves the
                // result null.
                if (arrstrUniqueID.Length == 5)
                {
                    lobjJournalID = new JournalID();
                    // For "a_b_c_d_j", "a_b_c_d" goes to FolderID.GetFolderObject and "j" becomes
                    // the journal id.
                    strTemp = p_strUniqueID.Substring(0, p_strUniqueID.LastIndexOf(ch));
                    lobjJournalID.m_objFolderID = FolderID.GetFolderObject(strTemp);
                    lobjJournalID.m_strGenericID = lobjJournalID.strJournalID = arrstrUniqueID[arrstrUniqueID.Length - 1];
                }
                
            }

            return lobjJournalID;
        }
    }
}
