namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Reader of Unicode (64-bit) PST/OST files.
    /// </summary>
    public class PSTReader64Bit : PSTReader32Bit
    {
        public PSTReader64Bit(bool p_bIsIReadersInstance, string p_strTempFolderPath, string p_strkey) : base(p_bIsIReadersInstance, p_strTempFolderPath, p_strkey)
        {
            m_StrFileFormat = FileFormat._64BitFormat.ToString();
        }

        public PSTReader64Bit(bool p_bIsIReadersInstance, string p_strkey) : base(p_bIsIReadersInstance, p_strkey)
        {
            m_StrFileFormat = FileFormat._64BitFormat.ToString();
        }

        /// <summary>
        /// Unicode files are not read yet: refused.
        /// </summary>
        public override bool Open(string strFileName, bool bThoroughScan, bool bRecoverDeletedItems)
        {
            m_objLogFile.Error("Open : Unicode PST/OST files are not read yet " + strFileName);
            return false;
        }
    }
}
