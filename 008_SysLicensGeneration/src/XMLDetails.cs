/*
 * Finds a license file beside the running assembly, pulls a length-prefixed payload out of its
 * binary header, writes that payload to a temporary file and returns the text that
 * SecurityManager.DecryptXMLFile yields for it. Every failure is logged and gives a null result.
 */
namespace SysLicensGeneration
{
    using System;
    using System.IO;
    using System.Reflection;
    using log4net;

    public class XMLDetails
    {
        public string ReadXMLData()
        {
            string strFileContent = null;
            string _strFilePath = null;
            string strPlatform_exe_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            int nOffset = 0;
            int nDataFileOffset = 0;
            int nFileSize = 0;
            byte[] strData = null;
            try
            {
                string strLMSTempFilePath = strPlatform_exe_path + @"\DecryptTemp";
                // The search covers all subdirectories. The loop keeps only the last path listed,
                // and the order of that list is not guaranteed. With no match the path stays null,
                // File.Exists returns false and the method returns null.
                string[] files = Directory.GetFiles(strLMSTempFilePath, "*.Lic", SearchOption.AllDirectories);
                if (files.Length > 0)
                {
                    foreach (string s in files)
                    {
                        _strFilePath = s;
                    }
                }
                if (File.Exists(_strFilePath))
                {
                    byte[] binFile = File.ReadAllBytes(_strFilePath);
                    byte[] nFileSizebyte = new byte[4];
                    if (null != binFile)
                    {
                        // The header layout works like this. With binFile[0]=35, 35%16=3, so
                        // binFile[3] gives the payload offset, binFile[4] must be 0, bytes 5–8
                        // give the size in the machine's byte order and binFile[9] must be 0.
                        int nStreamLenOffset = (binFile[0] % 16);
                        nOffset = binFile[nStreamLenOffset];
                        int x = binFile[nStreamLenOffset];
                        int startOffset = binFile[nStreamLenOffset + 1];
                        if (startOffset == 0)
                        {
                            int y = nStreamLenOffset + 2;
                            for (int i = 0; i < nFileSizebyte.Length; i++)
                            {
                                nFileSizebyte[i] = binFile[y++];
                            }
                            // If this byte is not zero, the size stays 0 and an empty payload is
                            // copied.
                            if (binFile[y] == 0)
                            {
                                nFileSize = BitConverter.ToInt32(nFileSizebyte, 0);
                            }
                            // This check keeps the copy loop within the file. A negative or
                            // oversized length is rejected and then logged by the outer catch.
                            if (nFileSize < 0 || nFileSize > binFile.Length - nOffset)
                            {
                                throw new InvalidDataException("License data size is out of range.");
                            }
                            strData = new byte[nFileSize];
                            for (int index = nOffset; index < nOffset + nFileSize; index++)
                            {
                                try
                                {
                                    strData[nDataFileOffset] = binFile[index];
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ReadData", "ExtractValue", ex);
                                }
                                nDataFileOffset++;
                            }
                        }
                        // The payload always goes to the same Demo.xml path, and each call
                        // overwrites it.
                        string xmlPath = strPlatform_exe_path + "\\DecryptTemp\\" + "Demo" + ".xml";
                        File.WriteAllBytes(xmlPath, strData);
                        SecurityManager objDecrypt = new SecurityManager();
                        strFileContent = objDecrypt.DecryptXMLFile(xmlPath);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("ReadData::", "ExtractValue", ex);
            }

            return strFileContent;
        }
    }
}
