using System;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;

namespace TORTEZA.EudoraEngine
{
    /// <summary>
    /// Factory the examiner's reader catalogue names for Eudora data folders (chosen by their descmap.pce): a new EudoraMailAnalyser,
    /// or one restored from its state file when the CreateParam names one.
    /// </summary>
    public class EudoraReaderFactory : IReaderFactory2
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
                EudoraMailAnalyser objRestored = new EudoraMailAnalyser(objDeSerialiseParams, p_strkey);
                // The examiner finds a restored reader by its source path: the descmap.pce it added, not the data folder read.
                objRestored.m_strSrcFilePath = Path.Combine(objRestored.m_strSrcFilePath, "descmap.pce");
                return objRestored;
            }
            string strSource = p_objCreateParam.m_strSourcePath;
            if (File.Exists(strSource) && Path.GetFileName(strSource).Equals("descmap.pce", StringComparison.OrdinalIgnoreCase))
                strSource = Path.GetDirectoryName(strSource);
            return new EudoraMailAnalyser(strSource, p_objCreateParam.m_strDestinationPath, p_strkey);
        }
    }
}
