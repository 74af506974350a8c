using System;
using System.IO;

namespace PrinoVex.Recovery
{
    /// <summary>
    /// Read access by offset to a large source file (EDB advance scan, PST carving), shared by
    /// several threads: every read takes the lock of the one open stream.
    /// </summary>
    public class CMemoryMappedFile : IDisposable
    {
        private FileStream m_objFileStream;
        private readonly object m_objLock = new object();

        /// <param name="p_strFilePath">file to read</param>
        /// <param name="p_strMapName">name of the mapping (not needed for a stream)</param>
        public CMemoryMappedFile(string p_strFilePath, string p_strMapName)
        {
            m_objFileStream = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public long Length
        {
            get { return m_objFileStream.Length; }
        }

        /// <summary>
        /// Reads up to p_lLength bytes at p_lOffset (at the end of the file the bytes that are left).
        /// </summary>
        /// <param name="p_lNextOffset">offset after the bytes read</param>
        /// <returns>number of bytes read</returns>
        public int ReadData(out byte[] p_bytData, long p_lOffset, long p_lLength, out long p_lNextOffset)
        {
            lock (m_objLock)
            {
                long lCount = Math.Max(0, Math.Min(p_lLength, m_objFileStream.Length - p_lOffset));
                p_bytData = new byte[lCount];
                m_objFileStream.Seek(p_lOffset, SeekOrigin.Begin);
                int iRead = 0, iCount;
                while (iRead < lCount && (iCount = m_objFileStream.Read(p_bytData, iRead, (int)lCount - iRead)) > 0)
                    iRead += iCount;
                if (iRead < lCount)
                    Array.Resize(ref p_bytData, iRead);
                p_lNextOffset = p_lOffset + iRead;
                return iRead;
            }
        }

        public void Dispose()
        {
            lock (m_objLock)
            {
                if (m_objFileStream != null)
                    m_objFileStream.Close();
                m_objFileStream = null;
            }
        }
    }
}
