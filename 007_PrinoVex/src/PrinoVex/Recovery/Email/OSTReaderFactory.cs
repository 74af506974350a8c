using System;
using PrinoVex.Recovery.Email;
using TORTEZA.Reader;
using log4net;
using System.IO;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;

namespace PrinoVex.Recovery.Email
{
    public class OSTReaderFactory : IReaderFactory2
    {
        #region Public Member Variables

        /// <summary>
        /// The file type strings are compared exactly and case-sensitively in the switches below;
        /// any other value falls through and no reader is built.
        /// </summary>
        internal const string STR_FILE_TYPE_ANSI = "ANSI";
        internal const string STR_FILE_TYPE_UNICODE = "UNICODE";
        #endregion

        #region Instance Variables

        /// <summary>
        /// Object associated to log file.
        /// </summary>
        public static ILog m_objLogFile = log4net.LogManager.GetLogger("OSTReaderFactory");
        /// <summary>
        /// Every CreateInstance and GenerateInstance sets this to true before building a reader,
        /// and it is passed to CheckFileFormat when the format is detected.
        /// </summary>
        internal bool m_IsReadersInstance;
        #endregion

        #region Create IReader/IReader2 Instance

        #region Create IReader Instance
        /// <summary>
        /// Create IReader instance
        /// </summary>
        /// <param name="p_strPath">Source File Path</param>
        /// <param name="p_strFileType">FileType ANSI/UNICODE</param>
        /// <param name="p_strDestFolderPath">Temporary Destination folder path</param>
        /// <param name="p_strkey">Decryption Key</param>
        public override IReader CreateInstance(string p_strPath, string p_strFileType, string p_strDestFolderPath, string p_strkey)
        {
            // All errors are logged and swallowed, so callers must treat a null return as failure;
            // no exception reaches them.
            IReader p_objReader = null;
            m_IsReadersInstance = true;
            PSTReaderManager p_objReaderManager = null;
            GenerateInstanceParams p_objGenInstanceParams = null;
            try
            {
                p_objGenInstanceParams = new GenerateInstanceParams();
                p_objGenInstanceParams.m_strSourcePath = p_strPath;
                p_objGenInstanceParams.m_strFileType = p_strFileType;
                p_objGenInstanceParams.m_DestFolderPath = p_strDestFolderPath;
                p_objGenInstanceParams.m_strkey = p_strkey;
                // GenerateInstance returns null when no reader is created, for example for an
                // unrecognised file type, so the result may be null.
                p_objReaderManager = GenerateInstance(ref p_objGenInstanceParams);
                p_objReader = p_objReaderManager;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            finally
            {
                p_objReaderManager = null;
                p_objGenInstanceParams = null;
            }
            return p_objReader;
        }

        #endregion

        #region Create IReader Instance
        /// <summary>
        /// Create IReader instance
        /// </summary>
        /// <param name="p_strPath">Source File Path</param>
        /// <param name="p_strDestFolderPath">Temporary Destination folder path</param>
        /// <param name="p_strkey">Decryption Key</param>
        public override IReader CreateInstance(string p_strPath, string p_strDestFolderPath, string p_strkey)
        {
            // Same as the overload above but with no file type, so GenerateInstance detects the
            // format from the file itself.
            IReader p_objReader = null;
            m_IsReadersInstance = true;
            PSTReaderManager p_objReaderManager = null;
            GenerateInstanceParams p_objGenInstanceParams = null;
            try
            {
                p_objGenInstanceParams = new GenerateInstanceParams();
                p_objGenInstanceParams.m_strSourcePath = p_strPath;
                p_objGenInstanceParams.m_DestFolderPath = p_strDestFolderPath;
                p_objGenInstanceParams.m_strkey = p_strkey;
                p_objReaderManager = GenerateInstance(ref p_objGenInstanceParams);
                p_objReader = p_objReaderManager;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            finally
            {
                p_objReaderManager = null;
                p_objGenInstanceParams = null;
            }
            return p_objReader;
        }

        #endregion

        #region Create IReader Deserialise Instance
        /// <summary>
        /// Create IReader instance
        /// </summary>
        /// <param name="p_objDeSerialiseParams">Parameters to restore the IReader Instance from its deserialise file</param>
        /// <param name="p_strkey">Decryption Key</param>
        public override IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
        {
            // When restoring from a saved state, the reader comes back through m_objReader2 on the
            // parameters and not through the return value of GenerateInstance.
            IReader p_objReader = null;
            GenerateInstanceParams p_objGenInstanceParams = null;
            m_IsReadersInstance = true;
            try
            {
                p_objGenInstanceParams = new GenerateInstanceParams();
                p_objGenInstanceParams.m_objDeSerialiseParams = p_objDeSerialiseParams;
                p_objGenInstanceParams.m_strkey = p_strkey;
                GenerateInstance(ref p_objGenInstanceParams);
                p_objReader = p_objGenInstanceParams.m_objReader2;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            finally
            {
                p_objGenInstanceParams = null;
            }
            return p_objReader;
        }

        #endregion

        #region Create IReader2 Instance
        /// <summary>
        /// Create IReader2 instance
        /// </summary>
        /// <param name="p_objCreateInstanceParams">object of CreateParam class containing parameters to create IReader Instance</param>
        /// <param name="p_strkey">Decryption Key</param>
        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            IReader2 p_objReader2 = null;
            m_IsReadersInstance = true;
            GenerateInstanceParams p_objGenInstanceParams = null;
            PSTReaderManager p_objReaderManager = null;
            try
            {
                // An empty deserialise path means a fresh open from the source file; otherwise the
                // reader is restored from the saved state.
                if (string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDeSerialiseFilePath))
                {
                    // The file type is optional: with it the matching reader is built directly,
                    // without it the format is detected from the file.
                    if (!string.IsNullOrEmpty(p_objCreateInstanceParams.m_strSourcePath) &&
                        !string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDestinationPath) &&
                        !string.IsNullOrEmpty(p_objCreateInstanceParams.m_strFileType))
                    {
                        p_objGenInstanceParams = new GenerateInstanceParams();
                        p_objGenInstanceParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                        p_objGenInstanceParams.m_strFileType = p_objCreateInstanceParams.m_strFileType;
                        p_objGenInstanceParams.m_DestFolderPath = p_objCreateInstanceParams.m_strDestinationPath;
                        p_objGenInstanceParams.m_strkey = p_strkey;
                        p_objReaderManager = GenerateInstance(ref p_objGenInstanceParams);
                        p_objReader2 = p_objReaderManager;
                    }
                    else if (!string.IsNullOrEmpty(p_objCreateInstanceParams.m_strSourcePath) &&
                        !string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDestinationPath))
                    {
                        p_objGenInstanceParams = new GenerateInstanceParams();
                        p_objGenInstanceParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                        p_objGenInstanceParams.m_DestFolderPath = p_objCreateInstanceParams.m_strDestinationPath;
                        p_objGenInstanceParams.m_strkey = p_strkey;
                        p_objReaderManager = GenerateInstance(ref p_objGenInstanceParams);
                        p_objReader2 = p_objReaderManager;
                    }
                }
                else
                {
                    // All four values are copied so GenerateInstance can choose between rebuilding
                    // against the source file and a plain restore from the state file.
                    DeSerialiseParams p_objDeSerialiseParams = new DeSerialiseParams();
                    p_objGenInstanceParams = new GenerateInstanceParams();
                    p_objDeSerialiseParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                    p_objDeSerialiseParams.m_strDestinationPath = p_objCreateInstanceParams.m_strDestinationPath;
                    p_objDeSerialiseParams.m_strType = p_objCreateInstanceParams.m_strFileType;
                    p_objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateInstanceParams.m_strDeSerialiseFilePath;
                    p_objGenInstanceParams.m_objDeSerialiseParams = p_objDeSerialiseParams;
                    p_objGenInstanceParams.m_strkey = p_strkey;
                    p_objReaderManager = GenerateInstance(ref p_objGenInstanceParams);
                    p_objReader2 = p_objGenInstanceParams.m_objReader2;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            finally
            {
                p_objGenInstanceParams = null;
                p_objReaderManager = null;
            }
            return p_objReader2;
        }

        #endregion

        #endregion

        #region Create IReaderManager Instance

        /// <summary>
        /// Branches are tried in order: explicit type, then format detection, then restore from a
        /// saved state. The first match wins.
        /// </summary>
        public PSTReaderManager GenerateInstance(ref GenerateInstanceParams p_objParams)
        {
            PSTReaderManager p_objReaderManager = null;
            m_IsReadersInstance = true;
            IReader2 p_objReader2 = null;
            try
            {
                // The explicit-type branch needs all three values; if the type is missing it falls
                // to the detection branch.
                if (!string.IsNullOrEmpty(p_objParams.m_strSourcePath) && !string.IsNullOrEmpty(p_objParams.m_strFileType) &&
                    !string.IsNullOrEmpty(p_objParams.m_DestFolderPath))
                {
                    switch (p_objParams.m_strFileType)
                    {
                        case STR_FILE_TYPE_ANSI:
                            p_objReaderManager = new PSTReader32Bit(true, p_objParams.m_DestFolderPath, p_objParams.m_strkey);
                            p_objReaderManager.m_StrFileName = p_objParams.m_strSourcePath;
                            // FileInfo.Length throws if the file does not exist; the catch below
                            // then logs it and null is returned.
                            p_objReaderManager.fileSize = new FileInfo(p_objParams.m_strSourcePath).Length;
                            break;
                        case STR_FILE_TYPE_UNICODE:
                            p_objReaderManager = new PSTReader64Bit(true, p_objParams.m_DestFolderPath, p_objParams.m_strkey);
                            p_objReaderManager.m_StrFileName = p_objParams.m_strSourcePath;
                            p_objReaderManager.fileSize = new FileInfo(p_objParams.m_strSourcePath).Length;
                            break;
                    }
                }
                else if (!string.IsNullOrEmpty(p_objParams.m_strSourcePath) && !string.IsNullOrEmpty(p_objParams.m_DestFolderPath))
                {
                    // CheckFileFormat reads the file and sets the out reader; the file name is
                    // only set when it reports success.
                    if (PSTReaderManager.CheckFileFormat(p_objParams.m_strSourcePath, out p_objReaderManager, m_IsReadersInstance, p_objParams.m_DestFolderPath, p_objParams.m_strkey))
                    {
                        p_objReaderManager.m_StrFileName = p_objParams.m_strSourcePath;
                    }
                }
                else if (!string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strDeserialiseFilePath))
                {
                    // With source, destination and type all present, a reader is built against the
                    // source with false as the first argument, and DeSerialize is not called here.
                    if (!string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strDestinationPath) &&
                        !string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strSourcePath) &&
                        !string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strType))
                    {
                        string p_strType = p_objParams.m_objDeSerialiseParams.m_strType;
                        string p_strDestFolderPath = p_objParams.m_objDeSerialiseParams.m_strDestinationPath;
                        switch (p_strType)
                        {
                            case STR_FILE_TYPE_ANSI:
                                p_objReaderManager = new PSTReader32Bit(false, p_strDestFolderPath, p_objParams.m_strkey);
                                p_objReaderManager.m_StrFileName = p_objParams.m_objDeSerialiseParams.m_strSourcePath;
                                p_objReader2 = p_objReaderManager;
                                break;
                            case STR_FILE_TYPE_UNICODE:
                                p_objReaderManager = new PSTReader64Bit(false, p_strDestFolderPath, p_objParams.m_strkey);
                                p_objReaderManager.m_StrFileName = p_objParams.m_objDeSerialiseParams.m_strSourcePath;
                                p_objReader2 = p_objReaderManager;
                                break;
                        }
                    }
                    else if (!string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strDeserialiseFilePath) && !string.IsNullOrEmpty(p_objParams.m_objDeSerialiseParams.m_strType))
                    {
                        // Without source and destination, a reader is built from the key alone and
                        // its state is loaded from the file.
                        string p_strType = p_objParams.m_objDeSerialiseParams.m_strType;
                        bool p_IsReaderInstance = true;
                        if (p_strType != null)
                        {
                            switch (p_strType)
                            {
                                case STR_FILE_TYPE_ANSI:
                                    p_objReaderManager = new PSTReader32Bit(p_IsReaderInstance, p_objParams.m_strkey);
                                    p_objReader2 = p_objReaderManager;
                                    break;
                                case STR_FILE_TYPE_UNICODE:
                                    p_objReaderManager = new PSTReader64Bit(p_IsReaderInstance, p_objParams.m_strkey);
                                    p_objReader2 = p_objReaderManager;
                                    break;
                            }
                        }
                        
                        // If the type is neither ANSI nor UNICODE, p_objReader2 is still null
                        // here; the resulting exception is caught and logged.
                        p_objReader2.DeSerialize(p_objParams.m_objDeSerialiseParams.m_strDeserialiseFilePath);
                    }
                    // The restored reader is handed back through the ref parameter, which is what
                    // the deserialise overloads read.
                    p_objParams.m_objReader2 = p_objReader2;
                    p_objReader2 = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                p_objReaderManager = null;
            }
            return p_objReaderManager;
        }
        #endregion


    }

    public class GenerateInstanceParams
    {
        /// <summary>
        /// Variable Contain PST Source Path 
        /// </summary>
        internal string m_strSourcePath;

        /// <summary>
        /// Variable to Define FileTYpe ANSI/Unicode
        /// </summary>
        internal string m_strFileType;

        /// <summary>
        /// Variable Contain TempDestinationfolderpath
        /// </summary>
        internal string m_DestFolderPath;

        /// <summary>
        /// Variable Contain Path of DeSerialise File (Xml) Path
        /// </summary>
        internal DeSerialiseParams m_objDeSerialiseParams;

        /// <summary>
        /// Variable to Contain Create Param Object
        /// </summary>
        internal CreateParam m_objCreateParams;

        /// <summary>
        /// Variable to Define Main Reader (Multiple Processor/Single Processor)
        /// </summary>
        internal IReader2 m_objReader2;

        /// <summary>
        /// Decryption Key
        /// </summary>
        internal string m_strkey;

        /// <summary>
        /// Strings start empty, not null, so the IsNullOrEmpty checks in GenerateInstance treat
        /// unset values the same as blanks. m_objDeSerialiseParams stays null.
        /// </summary>
        internal GenerateInstanceParams()
            :base()
        {
            this.m_strSourcePath = string.Empty;
            this.m_strFileType = string.Empty;
            this.m_DestFolderPath = string.Empty;
            this.m_objCreateParams = null;
            this.m_objReader2 = null;
            this.m_strkey = string.Empty;
        }
    }
}
