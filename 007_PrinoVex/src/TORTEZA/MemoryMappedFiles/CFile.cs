using System;
using System.IO;

namespace TORTEZA.MemoryMappedFiles
{
    /// <summary>
    /// Read-only access to a source file by offset, shared by the mbox, The Bat!, Eudora and OLM readers.
    /// </summary>
    public class CFile : IDisposable
    {
        private string m_strFilePath;
        private FileStream m_objFileStream;

        public CFile(string p_strFilePath)
        {
            m_strFilePath = p_strFilePath;
        }

        /// <summary>
        /// Opens the file for shared reading.
        /// </summary>
        /// <returns>true if the file could be opened</returns>
        public bool OpenFile()
        {
            try
            {
                if (m_objFileStream == null)
                    m_objFileStream = new FileStream(m_strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads up to p_uiSize bytes at p_ulOffset; a read at the end of the file gives the bytes that are left.
        /// </summary>
        /// <returns>true if at least one byte was read</returns>
        public bool ReadData(out byte[] p_bytData, ulong p_ulOffset, uint p_uiSize)
        {
            p_bytData = null;
            if (m_objFileStream == null && !OpenFile())
                return false;
            long lLength = m_objFileStream.Length;
            if ((long)p_ulOffset >= lLength)
                return false;
            int iSize = (int)Math.Min((long)p_uiSize, lLength - (long)p_ulOffset);
            p_bytData = new byte[iSize];
            m_objFileStream.Seek((long)p_ulOffset, SeekOrigin.Begin);
            int iRead = 0;
            while (iRead < iSize)
            {
                int iCount = m_objFileStream.Read(p_bytData, iRead, iSize - iRead);
                if (iCount <= 0)
                    break;
                iRead += iCount;
            }
            if (iRead < iSize)
                Array.Resize(ref p_bytData, iRead);
            return iRead > 0;
        }

        public void Dispose()
        {
            if (m_objFileStream != null)
                m_objFileStream.Close();
            m_objFileStream = null;
        }
    }
}
