using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// This structure will be used to hold the parameters of Deserialisation
    /// </summary>
    public struct DeSerialiseParams
    {
        /// <summary>
        /// Holds the Deserialisation File Path.
        /// </summary>
        public string m_strDeserialiseFilePath;
        /// <summary>
        /// Holds the source path (.pst/.ost) from which the mails to be extracted from.
        /// </summary>
        public string m_strSourcePath;
        /// <summary>
        /// Stores the path where the extracted mails to be saved.
        /// </summary>
        public string m_strDestinationPath;
        /// <summary>
        /// Type of the task to be performed.
        /// </summary>
        public string m_strType;
    }
    /// <summary>
    /// This class will be used to hold the parameters to create threads.
    /// </summary>
    public class CreateParam
    {
        /// <summary>
        /// Holds the source path (.pst/.ost) from which the mails to be extracted from.
        /// </summary>
        public string m_strSourcePath;
        /// <summary>
        /// Stores the path where the extracted mails to be saved.
        /// </summary>
        public string m_strDestinationPath;
        /// <summary>
        /// Type of the task to be performed.
        /// </summary>
        public string m_strFileType;
        /// <summary>
        /// Holds the Deserialisation File Path.
        /// </summary>
        public string m_strDeSerialiseFilePath;
        /// <summary>
        /// To hold Session Object
        /// </summary>
        public object m_objSession;
        /// <summary>
        /// Constructor for initializing CreateParam instance
        /// </summary>
        public CreateParam()
        {
        }
        /// <summary>
        /// constructor used for initializing 
        /// </summary>
        /// <param name="p_strSourcePath"></param>
        /// <param name="p_strDestinationPath"></param>
        /// <param name="p_strFileType"></param>
        /// <param name="p_strDeSerialiseFilePath"></param>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath)
        {
            // This overload leaves m_objSession null. The paths are stored as given, and nothing
            // here checks them for null or for an existing file.
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType=p_strFileType;
            m_strDeSerialiseFilePath=p_strDeSerialiseFilePath;
        }
        /// <summary>
        /// Construct to Initialize Session Object as Reference.
        /// </summary>
        /// <param name="p_strSourcePath"></param>
        /// <param name="p_strDestinationPath"></param>
        /// <param name="p_strFileType"></param>
        /// <param name="p_strDeSerialiseFilePath"></param>
        /// <param name="p_objSession"></param>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, object p_objSession)
        {
            // The session is stored by reference, so whoever reads m_objSession shares the
            // instance the caller passed, not a copy. Later changes to that object are seen
            // through this field.
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            m_objSession = p_objSession;
        }
    }
}
