using System;
using System.IO;
using System.Security.Cryptography;


namespace TORTEZA.MailExaminerCommon
{ 
    /// <summary>
    /// This class is used for encrypting the Case/Evidence Files.
    /// </summary>
    //For MailExaminer to decrypt the Case / Evidence XML Files.
    public class FileProtection
    {
        private byte[] key;
        private byte[] Generalkey;

        /// <summary>
        /// Initializes the keys used for encryption and decryption.
        /// </summary>
        public FileProtection()
        {
            // Both arrays are 16 bytes. The same array is passed as key and as IV, and Rijndael's
            // default 128-bit block needs a 16-byte IV, so changing this length breaks both
            // transforms. Encryption and decryption must use identical bytes.
            key = new byte[16];
            Generalkey = new byte[16];
        }

        /// <summary>
        /// This function encrypts the given file and store that to the given path presented in the arguments
        /// </summary>
        /// <param name="p_FilePath">The full path of XML to encrypt</param>
        /// <returns>true after encryption completes</returns>
        public bool EncryptXMLFile(string p_FilePath)
        {
            try
            {
                /* Read the given Xml file into inStream of type FileStream */
                int intRead = 0;

                String strTempFile = Path.GetFileNameWithoutExtension(p_FilePath);
                
                // For C:\cases\a.xml the ciphertext goes first to C:\cases\a_Temp.xml, so the
                // original is replaced only after encryption has finished.
                string strTempEncryptedFilePath = Path.GetDirectoryName(p_FilePath) + "\\"
                                                    + strTempFile + "_" + "Temp" + Path.GetExtension(p_FilePath);

                FileStream outStream = new FileStream(strTempEncryptedFilePath, FileMode.Create);
                RijndaelManaged RMCryptoEncry = new RijndaelManaged();
                /*initialize the crypto stream to write encrypted xml into outstream */
                CryptoStream cryptostreamEncry = new CryptoStream(outStream, RMCryptoEncry.CreateEncryptor(key, key),
                                                     CryptoStreamMode.Write);
                FileStream inStream = new FileStream(p_FilePath, FileMode.Open);
                /* read the file content from instream into outstream
                 *   -- encrypted xml content will be the outcome
                 */
                while ((intRead = inStream.ReadByte()) != -1)
                {
                    // With the default PKCS7 padding, output rounds up to whole 16-byte blocks. A
                    // 100-byte file becomes 112 bytes, and a 32-byte file becomes 48.
                    cryptostreamEncry.WriteByte((byte)intRead);
                }
                inStream.Close();
                // Closing the CryptoStream writes the final padded block, so the temp file is
                // incomplete until this runs.
                cryptostreamEncry.Close();
                outStream.Close();
                // File.Move throws if the target exists, so the original is deleted first. Any
                // exception in this method returns false instead of propagating.
                File.Delete(p_FilePath);
                File.Move(strTempEncryptedFilePath, p_FilePath);
            }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// This will check whether the file is encrypted or not!
        /// </summary>
        /// <param name="p_filePath">Full file path</param>
        /// <param name="xmlString">xml string variable as out parameter</param>
        /// <returns>return false when not encrypted .. true when encrypted</returns>
        internal bool IsXmlEncrypted(string p_filePath, out String xmlString)
        {
            // The flag starts true, so a null, empty or missing path is reported as encrypted with
            // xmlString null. DecryptXMLFile then fails to open it and returns null.
            bool bFlag = true;
            xmlString = null;
            if (!String.IsNullOrEmpty(p_filePath))
            {
                if (File.Exists(p_filePath))
                {
                    xmlString = File.ReadAllText(p_filePath);
                    // Only text that begins with an XML declaration counts as plain. ReadAllText
                    // drops a byte-order mark, but well-formed XML without the declaration is
                    // treated as ciphertext.
                    if (xmlString.StartsWith("<?xml"))
                    {
                        bFlag = false;
                    }                   
                }
            }
            return bFlag;
        }


        /// <summary>
        /// This function decrypts the encrypted file which contains the encrypted xml text
        /// </summary>
        /// <param name="p_FilePath">The full path of the encrypted xml file to decrypt</param>
        /// <returns>The decrypted xml string</returns>
        public string DecryptXMLFile(string p_FilePath)
        {
            string strDecrypt =String.Empty;
            try
            {
                if (IsXmlEncrypted(p_FilePath,out strDecrypt))
                {
                    // FileShare.ReadWrite lets this open succeed while another handle holds the
                    // file for writing.
                    FileStream inStreamDecry = new FileStream(p_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    RijndaelManaged RMCryptoDecry = new RijndaelManaged();
                    CryptoStream cryptostreamDecry = new CryptoStream(inStreamDecry, RMCryptoDecry.CreateDecryptor(key, key),
                                                     CryptoStreamMode.Read);
                    StreamReader streamreaderDecry = new StreamReader(cryptostreamDecry);
                    // If decryption throws, strDecrypt still holds the raw text read by
                    // IsXmlEncrypted, and that raw text is what the method returns.
                    strDecrypt = streamreaderDecry.ReadToEnd();
                    cryptostreamDecry.Close();
                    inStreamDecry.Close();
                   
                }
                else
                {
                    // Plain XML is returned from the text already read, without opening the file a
                    // second time.
                    return strDecrypt;
                }
            }
            catch (Exception) { }
            return strDecrypt;
        }
    }

}
