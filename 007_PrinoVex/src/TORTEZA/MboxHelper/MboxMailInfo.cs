using System;

namespace TORTEZA.MboxHelper
{
    /// <summary>
    /// Where one mail lies in the source file, and the EML file written for it.
    /// </summary>
    [Serializable]
    public class MboxMailInfo
    {
        public long m_lStartMailOffset;
        public long m_lEndMailOffset;
        public long m_lSize;
        public string m_strEmlPath;
    }
}
