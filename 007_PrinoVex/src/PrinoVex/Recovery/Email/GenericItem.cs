using System;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Serializable so it can be written out with the reader state and read back on restore.
    /// </summary>
    [global::System.Serializable]
    internal class GenericItem
    {
        #region Public Members

        internal long Id;
        internal long FileOffset;
        internal int size;
        internal BlockType itemType;
        internal System.Collections.ArrayList ChildNodes;

        #endregion
    }
}
