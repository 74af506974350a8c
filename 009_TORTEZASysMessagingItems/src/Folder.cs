/*
 * Holds one mailbox folder's names, parent reference and identifier as a serializable record with
 * public fields.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Folder
    {
        public string m_strMailboxName;
        public string m_strFolderName;
        public string m_parentFolderID;
        public string m_folderPath;
        public FolderID m_objFolderID;

        public FolderType m_FolderType;

        /// <summary>
        /// Only three strings become empty; m_folderPath and m_objFolderID stay null.
        /// </summary>
        public Folder()
        {
            m_strMailboxName = string.Empty;
            m_strFolderName = string.Empty;
            m_parentFolderID = string.Empty;
        }

        /// <summary>
        /// Leaves m_folderPath and m_FolderType at their defaults, so callers must assign them
        /// separately.
        /// </summary>
        public Folder(FolderID p_objFolderID, string p_strMailboxName, string p_parentFolderID, string p_strFolderName)
        {
            m_objFolderID = p_objFolderID;
            m_strMailboxName = p_strMailboxName;
            m_parentFolderID = p_parentFolderID;
            m_strFolderName = p_strFolderName;
        }
    }
}
