using System;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// A node with the information of an item in the "Descriptors B-Tree".
    /// </summary>
    [global::System.Serializable]
    internal class BTreeDescLeafNode
    {
        #region Public Members
        
        /// <summary>
        /// Serializable along with the rest of the saved reader state; it locates one descriptor
        /// entry in the file.
        /// </summary>
        internal long FileOffset;
        internal long Id;
        internal long DescID;
        internal long ListID;
        internal int ParentID;
        internal int Unknown2;
        internal System.Collections.ArrayList ChildNodes;

        #endregion
    }
}
