/*
 * Bundles a start offset, an end offset, a memory-mapped file and a ManualResetEvent into one
 * object so they can be passed together as a single parameter; the constructor only stores its
 * four arguments.
 */
using System.Threading;
using PrinoVex.Recovery;
using TORTEZA.Reader;
using System.Runtime.CompilerServices;


namespace PrinoVex.Recovery.Edb
{
    public class AdvScanThreadParam
    {
        /// <summary>
        /// All four fields are public, so the read-only properties below do not stop callers from
        /// reassigning them.
        /// </summary>
        public long m_lngStartOffset;
        public long m_lngEndOffset;
        public CMemoryMappedFile m_fileStream;
        public ManualResetEvent m_objDonEvent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AdvScanThreadParam(long p_lngStartOffset, long p_lngEndOffset, CMemoryMappedFile p_memStream, System.Threading.ManualResetEvent p_objDoneEvent)
        {
            m_lngStartOffset = p_lngStartOffset;
            m_lngEndOffset = p_lngEndOffset;
            m_fileStream = p_memStream;
            m_objDonEvent = p_objDoneEvent;
        }
        public long StartOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_lngStartOffset; }
        }
        public long EndOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_lngEndOffset; }
        }
        public System.Threading.ManualResetEvent DoneEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_objDonEvent; }
        }

    }
}
