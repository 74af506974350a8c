/*
 * Models a database page as a value type: a fixed set of header integers plus a raw byte array for
 * the body, sized by the constructor.
 */
using System;

using System.Runtime.CompilerServices;


namespace PrinoVex.Recovery.Edb
{
    internal struct EdbPage
    {
        #region Common Page Header
        /// <summary>
        /// The field widths add up to 40 bytes, and new Header() leaves every field zero.
        /// </summary>
        internal struct Header
        {
            internal Int32 CheckSumPriority;
            internal Int32 PageNumber;
            internal Int64 LastModified;//LastModificationTimeAndPageCounter
            internal Int32 PreviousPageNumber;
            internal Int32 NextPageNumber;
            internal Int32 FDPno;
            internal Int16 FreePageSpace;
            internal Int16 PageCommittedSpace;
            internal Int16 MicFree;
            internal Int16 TagMicFree;
            internal Int32 Flags;
        }
        #endregion

        #region Data Members
        internal Header m_pgHead;

        /// <summary>
        /// Because EdbPage is a struct, copies of it share this array, and a default EdbPage has it
        /// null.
        /// </summary>
        internal byte[] pageBody;
        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal EdbPage(int intBodySize)
        {
            pageBody = new byte[intBodySize];
            m_pgHead = new Header();
        }
        #endregion
    }
}
