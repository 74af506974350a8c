using System;
using System.Collections;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// A column of a table, as the catalogue (MSysObjects) describes it.
    /// </summary>
    [Serializable]
    internal class EdbColumn
    {
        internal string m_strColName;
        /// <summary>JET_coltyp name of the column type</summary>
        internal string m_strColType;
        internal int m_intTypeId;
        /// <summary>column id: 1-127 fixed, 128-255 variable, 256 and up tagged</summary>
        internal int m_i32ColOrder;
        internal int m_i32Length;
        internal int m_i32Flag;
        internal int m_intLocale;
        internal string m_strDefualt;
        internal bool m_blIsVariable;
        internal bool m_blIsTagged;
    }

    /// <summary>
    /// An entry of the tagged-column array of a record: column id and offset of its data.
    /// </summary>
    internal class EdbTaggedColumn
    {
        internal UInt16 m_ui16TagID;
        internal UInt16 m_ui16Offset;
        /// <summary>the offset had bit 0x4000: the data start with a flag byte</summary>
        internal bool m_blTagFlgPresent;
        internal int m_intTagFlagId;
    }

    /// <summary>
    /// The public folder store of a database that has no Mailbox table: its folders by folder id (under the
    /// mailbox id that EdbFolder gives the folders of a public store).
    /// </summary>
    [Serializable]
    public class EDBPublicFolder
    {
        public EdbEngine.ApplicationVariables m_appVariables;
        public ArrayList alistSubFolderIds = new ArrayList();
        public Hashtable PublicFolders = new Hashtable();
        public string strPublicFolderId = "0000000000000000";
        public string Name = "Public Folders";

        public EDBPublicFolder(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }
    }

    /// <summary>
    /// How a message of the message map is to be recovered.
    /// </summary>
    internal enum enmMessageRecoveryAs
    {
        RECOVER_AS_EML,
        RECOVER_AS_EDB_MESSAGE_OBJ
    }

    /// <summary>
    /// Orders keys written in hex by their value (the temporary store gives them back as text).
    /// </summary>
    internal class CustomComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return Oyster.Math.IntX.Parse(x.ToString(), 16).CompareTo(Oyster.Math.IntX.Parse(y.ToString(), 16));
        }
    }
}
