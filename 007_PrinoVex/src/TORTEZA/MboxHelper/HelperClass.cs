using System;
using System.IO;
using log4net;

namespace TORTEZA.MboxHelper
{
    /// <summary>
    /// Source and destination paths, file access and log of the mbox, The Bat! and Eudora readers.
    /// </summary>
    public class HelperClass
    {
        public ILog m_objLogFile = LogManager.GetLogger("TORTEZA.MboxHelper");

        /// <summary>
        /// Destination folder, always ending with a directory separator.
        /// </summary>
        public string m_strDestinationPath = string.Empty;

        private string m_strSourceFilePath = string.Empty;
        private FileStream m_objFileStream;

        public void SetSourceFilePath(ref string p_strSourceFilePath)
        {
            m_strSourceFilePath = p_strSourceFilePath;
        }

        public void SetDestinationFilePath(ref string p_strDestinationPath)
        {
            m_strDestinationPath = p_strDestinationPath;
            if (!string.IsNullOrEmpty(m_strDestinationPath) && !m_strDestinationPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                m_strDestinationPath += Path.DirectorySeparatorChar;
        }

        public string GetSourceFilePath()
        {
            return m_strSourceFilePath;
        }

        public string GetDestinationPath()
        {
            return m_strDestinationPath;
        }

        /// <summary>
        /// Size of the source file in bytes, -1 if it does not exist.
        /// </summary>
        public long GetFileSize()
        {
            if (string.IsNullOrEmpty(m_strSourceFilePath) || !File.Exists(m_strSourceFilePath))
                return -1;
            return new FileInfo(m_strSourceFilePath).Length;
        }

        /// <summary>
        /// File name (with extension) of the source file.
        /// </summary>
        public string GetNameFromSourceFilePath()
        {
            return GetNameFromSourceFilePath(ref m_strSourceFilePath);
        }

        /// <summary>
        /// File name (with extension) of the given path.
        /// </summary>
        public string GetNameFromSourceFilePath(ref string p_strPath)
        {
            if (string.IsNullOrEmpty(p_strPath))
                return string.Empty;
            return Path.GetFileName(p_strPath.Replace('\\', Path.DirectorySeparatorChar));
        }

        public bool OpenFile(ref string p_strSourceFilePath)
        {
            CloseFile();
            m_objFileStream = new FileStream(p_strSourceFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            m_strSourceFilePath = p_strSourceFilePath;
            return true;
        }

        public bool CloseFile()
        {
            if (m_objFileStream != null)
                m_objFileStream.Close();
            m_objFileStream = null;
            return true;
        }

        /// <summary>
        /// Reads p_iSize bytes at p_lOffset of the source file, opening it if needed.
        /// </summary>
        public bool ReadData(out byte[] p_bytData, ref long p_lOffset, ref int p_iSize)
        {
            p_bytData = null;
            if (m_objFileStream == null)
                OpenFile(ref m_strSourceFilePath);
            if (p_lOffset < 0 || p_iSize <= 0 || p_lOffset >= m_objFileStream.Length)
                return false;
            p_iSize = (int)Math.Min(p_iSize, m_objFileStream.Length - p_lOffset);
            p_bytData = new byte[p_iSize];
            m_objFileStream.Seek(p_lOffset, SeekOrigin.Begin);
            int iRead = 0;
            while (iRead < p_iSize)
            {
                int iCount = m_objFileStream.Read(p_bytData, iRead, p_iSize - iRead);
                if (iCount <= 0)
                    break;
                iRead += iCount;
            }
            return iRead == p_iSize;
        }

        /// <summary>
        /// A path in p_strFolder for p_strName + p_strExtension that does not exist yet ("name(1).ext" ...).
        /// </summary>
        public string CreateNewFileNameIfFileAlreadyExists(string p_strFolder, string p_strName, string p_strExtension)
        {
            string strPath = Path.Combine(p_strFolder, p_strName + p_strExtension);
            for (int i = 1; File.Exists(strPath); i++)
                strPath = Path.Combine(p_strFolder, p_strName + "(" + i + ")" + p_strExtension);
            return strPath;
        }
    }
}
