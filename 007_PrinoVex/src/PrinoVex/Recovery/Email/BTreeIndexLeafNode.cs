using System;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Serializable so a reader holding these nodes can be saved to a state file and restored
    /// later.
    /// </summary>
    [global::System.Serializable]
    internal class BTreeIndexLeafNode
    {
        #region Public Members
        
        internal long FileOffset;
        internal long Id;
        internal long Offset;
        internal short Size;
        internal short Unknown;
        internal int AllocTableOffset;
        internal System.Collections.ArrayList ChildNodes;

        #endregion
    }
}
