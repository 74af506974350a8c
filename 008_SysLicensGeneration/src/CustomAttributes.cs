/*
 * Keeps key/value settings in a single *.prop file beside the executing assembly, bound to the
 * machine by an M_ID entry that holds the disk serial from HDDSerialNumber. SetValue either builds
 * a new appSettings XML or unpacks and decrypts the existing .prop through SecurityManager and
 * GetXmlData, then changes the entry. It then encrypts the XML and has
 * Parameter.GenerateParameterFile write it back as a padded .prop. GetValue unpacks each .prop the
 * same way and returns a value only when M_ID matches the current serial. The plaintext copies sit
 * in temporary folders that the finally blocks remove through DeleteDecrptFolder.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Management;
using System.Runtime.CompilerServices;

namespace SysLicensGeneration
{
    public class CustomAttributes
    {
        private string m_ClassName = "CustomAttributes";
        private string m_strResultPath;
        /// <summary>
        /// Its serial is stored as M_ID when the file is first created and compared with the stored
        /// M_ID on every read.
        /// </summary>
        HDDSerialNumber f_HDDSerialNumber = new HDDSerialNumber();


        /// <summary>
        /// GET AND SET XML FILE PATH - PROPERTY
        /// </summary>
        private string XmlPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strResultPath; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strResultPath = value; }
        }

        /// <summary>
        /// STORE KEY VALUE PAIR IN PROP FILE
        /// </summary>
        /// <param name="p_key">KEY FIELD</param>
        /// <param name="p_value">VALUE FIELD</param>
        /// <returns>VALID - TRUE ELSE FALSE</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetValue(string p_key, string p_value)
        {
            bool l_blnResult = false;
            string[] l_strfiles = null;
            SecurityManager l_objSecurityMan = null;
            string strpathToParam = null;
            try
            {
                // The lookup here and in GetXmlData uses the executing assembly's folder, while
                // Parameter writes next to the entry assembly. The round trip finds its own file
                // only when these are the same folder.
                string l_strApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                l_strfiles = Directory.GetFiles(l_strApplicationPath, "*.prop", SearchOption.TopDirectoryOnly); 

                // More than one .prop counts as ambiguous: false is returned with nothing changed.
                // The finally block then sees a null path and deletes nothing.
                if (l_strfiles.Length > 1)

                {
                    return l_blnResult;
                }

                /*first time to store key value pair*/
                else if (l_strfiles.Length == 0)
                {
                    m_strResultPath = l_strApplicationPath;
                    l_objSecurityMan = new SecurityManager();


                    XmlDocument l_objXmlDoc = new XmlDocument();
                    XmlNode l_xmlRootNode = l_objXmlDoc.CreateElement("appSettings");
                    l_objXmlDoc.AppendChild(l_xmlRootNode);

                    if (null != l_xmlRootNode)
                    {
                        XmlElement l_xmlAddElement = l_objXmlDoc.CreateElement("add");
                        l_xmlAddElement.SetAttribute("key", p_key);
                        l_xmlAddElement.SetAttribute("value", p_value);
                        l_xmlRootNode.AppendChild(l_xmlAddElement);
                    }


                    if (null != l_xmlRootNode)
                    {

                        string l_strMachineKey = "M_ID";
                        // M_ID is recorded only at creation; later calls keep the serial that was
                        // stored then.
                        string l_strMachineValue = f_HDDSerialNumber.getSerialNumber();

                        XmlElement l_xmlAddElement = l_objXmlDoc.CreateElement("add");
                        l_xmlAddElement.SetAttribute("key", l_strMachineKey);
                        l_xmlAddElement.SetAttribute("value", l_strMachineValue);
                        l_xmlRootNode.AppendChild(l_xmlAddElement);
                    }

                    /*DECRIPT FOLDER AND XML DATA*/
                    m_strResultPath = l_strApplicationPath + "\\Test";

                    // Clears leftovers from an earlier run so the folder holds only the new
                    // parameter.xml.
                    DeleteDecrptFolder(m_strResultPath);

                    if (!Directory.Exists(m_strResultPath))
                        Directory.CreateDirectory(m_strResultPath);

                    m_strResultPath = Path.Combine(m_strResultPath, "parameter.xml");
                    strpathToParam = m_strResultPath;
                    l_objXmlDoc.Save(strpathToParam);

                }
                else
                {
                    string l_strExistingParamFile = l_strfiles[0].ToString();
                    l_objSecurityMan = new SecurityManager();
                    // GetXmlData is called after this decrypt and works from the DecryptTempParam
                    // folder, not from the path returned here.
                    string l_strDecreptedFile = l_objSecurityMan.DecryptParameterFile(l_strExistingParamFile);

                    strpathToParam = GetXmlData();

                    if (!string.IsNullOrEmpty(strpathToParam))
                    {
                        XmlDocument l_objXmlDoc = new XmlDocument();
                        l_objXmlDoc.Load(strpathToParam);
                        XmlNode l_xmlRootNode = l_objXmlDoc.SelectSingleNode("appSettings");


                        if (null != l_xmlRootNode)
                        {
                            // The key passes through ToXPathLiteral so that quotes in it cannot
                            // break the query. If several entries share the key, only the first is
                            // updated; if none does, a new add element is appended.
                            XmlNodeList l_xmlKeyNodes = l_objXmlDoc.SelectNodes("/appSettings/add[@key=" + ToXPathLiteral(p_key) + "]");
                            if (l_xmlKeyNodes.Count == 0)
                            {
                                XmlElement l_xmlAddElement = l_objXmlDoc.CreateElement("add");
                                l_xmlAddElement.SetAttribute("key", p_key);
                                l_xmlAddElement.SetAttribute("value", p_value);
                                l_xmlRootNode.AppendChild(l_xmlAddElement);
                            }
                            else
                            {
                                ((XmlElement)l_xmlKeyNodes[0]).SetAttribute("value", p_value);
                            }
                        }

                        l_objXmlDoc.Save(strpathToParam);
                    }
                }


                // Reached from both the create branch and the update branch, and each of them has
                // assigned l_objSecurityMan.
                bool l_blnResultfunc = l_objSecurityMan.EncryptXMLFile(strpathToParam);

                if (true == l_blnResultfunc)
                {
                    Parameter createDemoLicenssobj = new Parameter();
                    // This writes <entry assembly name>.prop. If that name or folder differs from
                    // the file found above, the folder then holds two .prop files, and later
                    // SetValue calls stop at the count check.
                    string l_strgenlicen = createDemoLicenssobj.GenerateParameterFile(strpathToParam);
                    if (!string.IsNullOrEmpty(l_strgenlicen))
                    {
                        string l_strEncrypted = l_objSecurityMan.EncryptLicensFile(l_strgenlicen);
                        // Success is reported once GenerateParameterFile has returned a path.
                        l_blnResult = true;
                    }

                }


            }

            catch (Exception ex)
            {
                l_blnResult = false;
                ExceptionLogger.LogError(m_ClassName, "SetValues", ex);
            }
            finally
            {

                // Removes the folder holding the plaintext XML: Test for a new file, or the folder
                // of the path that DecryptParamXMLFile returned.
                if (Directory.Exists(Path.GetDirectoryName(strpathToParam)))
                    DeleteDecrptFolder(Path.GetDirectoryName(strpathToParam));
            }

            return l_blnResult;
        }


        /// <summary>
        /// GET VALUE FROM KEY VALUE PAIR
        /// </summary>
        /// <param name="p_key">KEY FIELD</param>
        /// <returns>VALUE FIELD</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string p_key)
        {

            string l_strApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string l_strResult = null;


            try
            {
                // Every .prop is examined in turn, and a later matching file overwrites a value
                // found earlier.
                string[] l_strfiles = Directory.GetFiles(l_strApplicationPath, "*.prop", SearchOption.TopDirectoryOnly);

                for (int i = 0; i < l_strfiles.Length; i++)
                {


                    string l_strDecriptedFilePath = l_strfiles[i].ToString();

                    SecurityManager l_objSecurityMan = new SecurityManager();
                    string l_strDecreptedFile = l_objSecurityMan.DecryptParameterFile(l_strDecriptedFilePath);


                    string l_strXmlPath = GetXmlData();

                    XmlDocument l_xmlDoc = new XmlDocument();
                    // If GetXmlData returned null, ToString throws here, and the catch leaves the
                    // result as it was found so far.
                    l_xmlDoc.Load(l_strXmlPath.ToString());
                    // Files without an M_ID entry are skipped without error.
                    XmlNode l_xmlNode = l_xmlDoc.SelectSingleNode("appSettings/add[@key='M_ID']");

                    if (null != l_xmlNode)
                    {

                        string l_Machinekey = null;

                        if (l_xmlNode.Attributes["value"] != null)
                        {
                            l_Machinekey = l_xmlNode.Attributes["value"].Value;
                        }

                        if (null != l_Machinekey)
                        {
                            // Machine binding: on a different disk serial the exception ends the
                            // loop and is logged. The method then returns whatever earlier files
                            // produced, normally null.
                            if (l_Machinekey == f_HDDSerialNumber.getSerialNumber())
                            {
                                XmlNode l_xmlKeyNode = l_xmlDoc.SelectSingleNode("appSettings/add[@key=" + ToXPathLiteral(p_key) + "]");


                                if (null != l_xmlKeyNode)
                                {
                                    if (l_xmlKeyNode.Attributes["value"] != null)
                                    {
                                        l_strResult = l_xmlKeyNode.Attributes["value"].Value;
                                    }
                                }
                            }

                            else
                            {
                                throw new Exception("Invalid Property File");
                            }
                        }
                    }
                }
            }


            catch (Exception ex)
            {

                ExceptionLogger.LogError(m_ClassName, "GetValues", ex);
            }
            finally
            {

                // Runs even on failure, so the decrypted copies in DecryptTempParam are removed
                // once the call ends.
                DeleteDecrptFolder(Path.Combine(l_strApplicationPath, "DecryptTempParam"));
            }
            // Null when there is no .prop, the key is absent, or any step failed.
            return l_strResult;
        }

        /// <summary>
        /// BUILD AN XPATH STRING LITERAL FOR A VALUE
        /// </summary>
        /// <param name="p_value">VALUE</param>
        /// <returns>QUOTED XPATH LITERAL</returns>
        private static string ToXPathLiteral(string p_value)
        {
            // XPath 1.0 has no escape for quotes, so the delimiter is picked from the content: abc
            // gives 'abc', it's gives "it's", and a'b"c gives concat('a',"'",'b"c'). Null is
            // treated as the empty string.
            if (null == p_value)
                p_value = string.Empty;
            if (!p_value.Contains("'"))
                return "'" + p_value + "'";
            if (!p_value.Contains("\""))
                return "\"" + p_value + "\"";
            return "concat('" + p_value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// DELETE DECRPTED FOLDER AND FILE
        /// </summary>
        /// <param name="f_strApplicationPath">DECRPT FOLDER PATH</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteDecrptFolder(string f_strApplicationPath)
        {
            try
            {
                // Only top-level files are removed. The non-recursive Directory.Delete then fails
                // if a subfolder or an undeletable file remains, and that failure is logged rather
                // than thrown.
                if (Directory.Exists(f_strApplicationPath))
                {

                    string[] Filelist = Directory.GetFiles(f_strApplicationPath);

                    for (int i = 0; i < Filelist.Length; i++)
                    {
                        try
                        {
                            File.Delete(Filelist[i]);
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogError("LicenseDetails", "DeleteFile", ex);
                        }
                    }

                    Directory.Delete(f_strApplicationPath);

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("LicenseDetails", "DeleteDecrptFolder", ex);
            }
        }
        /// <summary>
        /// Reverses the padding written by Parameter.GenerateParameterFile. It takes the last
        /// *.prop under DecryptTempParam, extracts the wrapped bytes and writes them to
        /// DecryptTempParam\Parameter.xml. It then returns the path produced by
        /// DecryptParamXMLFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetXmlData()
        {
            string l_strResultFilePath = null;

            string l_strXmlfile = null;

            string l_strAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            int l_intPayLoad, l_intfilesize = 0;
            byte[] l_bytResult = null;
            try
            {
                string l_strDecrpytedFilePath = l_strAppPath + "\\DecryptTempParam";

                // A missing DecryptTempParam folder throws DirectoryNotFoundException, which the
                // catch below turns into a null result.
                string[] l_strDecreptedFiles = Directory.GetFiles(l_strDecrpytedFilePath, "*.prop", SearchOption.AllDirectories);

                if (l_strDecreptedFiles.Length > 0)
                {

                    // When several files are listed, the last one wins.
                    for (int ind = 0; ind < l_strDecreptedFiles.Length; ind++)
                        l_strResultFilePath = l_strDecreptedFiles[ind];
                }

                if (File.Exists(l_strResultFilePath))
                {
                    byte[] l_bytReadAllBytes = File.ReadAllBytes(l_strResultFilePath);

                    byte[] l_bytData = new byte[4];                    

                    if (null != l_bytReadAllBytes)
                    {                      

                        // Example: byte 0 = 35 gives offset 3, and byte 3 holds N = 40, the index
                        // where the data starts. Bytes 4 and 9 must be zero and bytes 5..8 give
                        // the length, so a length of 100 copies bytes 40..139.
                        int l_intOffSet = (l_bytReadAllBytes[0] % 16);
                        l_intPayLoad = l_bytReadAllBytes[l_intOffSet];
                        int l_intRndnum = l_bytReadAllBytes[l_intOffSet];

                        // Despite its name, this is the first zero marker, written right after N.
                        int l_intEmptyBytes = l_bytReadAllBytes[l_intOffSet + 1];

                        if (l_intEmptyBytes == 0)
                        {
                            int l_intDataOffset = l_intOffSet + 2;

                            for (int i = 0; i < l_bytData.Length; i++)
                                l_bytData[i] = l_bytReadAllBytes[l_intDataOffset++];

                            // If the second marker is not zero, the size stays 0 and an empty file
                            // is produced.
                            if (l_bytReadAllBytes[l_intDataOffset] == 0)
                                l_intfilesize = BitConverter.ToInt32(l_bytData, 0);

                            l_bytResult = new byte[l_intfilesize];

                            // An index past the end is logged per byte and leaves that position
                            // zero, so a truncated input gives a zero-filled remainder.
                            for (int j = 0, k = l_intPayLoad; k < l_intPayLoad + l_intfilesize; k++, j++)
                            {
                                try
                                {
                                    l_bytResult[j] = l_bytReadAllBytes[k];
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError(m_ClassName, "GetXmlData", ex);
                                }
                            }
                        }


                        l_strXmlfile = l_strAppPath + "\\DecryptTempParam\\Parameter.xml";
                        File.WriteAllBytes(l_strXmlfile, l_bytResult);

                        SecurityManager l_objSecurityMan = new SecurityManager();
                        // The path from DecryptParamXMLFile replaces the .prop path as the
                        // method's result.
                        l_strResultFilePath = l_objSecurityMan.DecryptParamXMLFile(l_strXmlfile);
                    }
                }
            }
            catch (Exception ex)
            {

                ExceptionLogger.LogError(m_ClassName, "GetXmlData", ex);
            }
            return l_strResultFilePath;
        }

    }
}
