/*
 * Holds the EDB file header type, which carries no data and whose constructor does nothing.
 */
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Edb
{
    #region FILE HEADER

    internal class EdbFileHeader
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdbFileHeader()
        {
            // Nothing here
        }
    }
    #endregion FILE HEADER

}
