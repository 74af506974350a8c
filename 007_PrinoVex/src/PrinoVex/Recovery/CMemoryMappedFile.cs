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
        /// Reads up to p_iCount bytes at p_lOffset; at the end of the file the bytes that are left.
        /// </summary>
        public bool ReadData(out byte[] p_bytData, long p_lOffset, int p_iCount, out long p_lRead)
        {
            lock (m_objLock)
            {
                p_bytData = null;
                p_lRead = 0;
                if (m_objFileStream == null || p_lOffset < 0 || p_lOffset >= m_objFileStream.Length)
                    return false;
                int iSize = (int)Math.Min((long)p_iCount, m_objFileStream.Length - p_lOffset);
                p_bytData = new byte[iSize];
                m_objFileStream.Seek(p_lOffset, SeekOrigin.Begin);
                int iRead = 0, iCount;
                while (iRead < iSize && (iCount = m_objFileStream.Read(p_bytData, iRead, iSize - iRead)) > 0)
                    iRead += iCount;
                if (iRead < iSize)
                    Array.Resize(ref p_bytData, iRead);
                p_lRead = iRead;
                return iRead > 0;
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
