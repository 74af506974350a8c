using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;

namespace TORTEZA.OLMReader
{
    /// <summary>
    /// Factory the examiner's reader catalogue names for Outlook for Mac .olm files: a new OLMMailReader,
    /// or one restored from its state file when the CreateParam names one.
    /// </summary>
    public class OLMReaderFactory : IReaderFactory2
    {
        public override IReader2 CreateInstance(CreateParam p_objCreateParam, string p_strkey)
        {
            if (!string.IsNullOrEmpty(p_objCreateParam.m_strDeSerialiseFilePath))
            {
                DeSerialiseParams objDeSerialiseParams = new DeSerialiseParams();
                objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateParam.m_strDeSerialiseFilePath;
                objDeSerialiseParams.m_strSourcePath = p_objCreateParam.m_strSourcePath;
                objDeSerialiseParams.m_strDestinationPath = p_objCreateParam.m_strDestinationPath;
                objDeSerialiseParams.m_strType = p_objCreateParam.m_strFileType;
                return new OLMMailReader(objDeSerialiseParams, p_strkey);
            }
            return new OLMMailReader(p_objCreateParam.m_strSourcePath, p_objCreateParam.m_strDestinationPath, p_strkey);
        }
    }
}
