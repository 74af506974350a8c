/*
 * Encrypts and decrypts files with RijndaelManaged, using its default 128-bit block, CBC mode and
 * PKCS7 padding, and one 16-byte array as both key and IV. Encryption replaces the file in place.
 * Decryption leaves the source untouched, writes the plaintext into a folder beside the executing
 * assembly and returns that path. EncryptXMLFile, DecryptXMLFile and DecryptParamXMLFile use key.
 * EncryptLicensFile, DecryptLicensFile and DecryptParameterFile use Generalkey. A file can only be
 * decrypted by a method that uses the same field that encrypted it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace SysLicensGeneration
{
    public class SecurityManager
    {

        /// <summary>
        /// The 16 bytes are passed as both key and IV. The IV length must match the 16-byte block,
        /// and the key length gives 128-bit encryption.
        /// </summary>
        private byte[] key = new byte[16] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
        private byte[] Generalkey = new byte[16] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };

        #region EncryptFile
        /// <summary>
        /// Writes ciphertext to a sibling "&lt;name&gt;_Temp&lt;ext&gt;", deletes the original and
        /// renames the temp file onto its path. For example, C:\d\cfg.xml is encrypted to
        /// C:\d\cfg_Temp.xml, which then becomes C:\d\cfg.xml. The method returns true on every
        /// path, including after a caught exception, so a failure is visible only in the log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean EncryptXMLFile(string p_FilePath)
        {
            int bytex;
            string strFOutFile;
            FileStream fout;
            RijndaelManaged rij;
            CryptoStream encStream;
            FileStream fin;
            try
            {
                bytex = 0;
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                // The path is joined with a literal backslash rather than Path.Combine, so it
                // assumes Windows separators.
                strFOutFile = Path.GetDirectoryName(p_FilePath) + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                fout = new FileStream(strFOutFile, FileMode.Create);
                rij = new RijndaelManaged();
                encStream = new CryptoStream(fout, rij.CreateEncryptor(key, key), CryptoStreamMode.Write);
                fin = new FileStream(p_FilePath, FileMode.Open);
                while ((bytex = fin.ReadByte()) != -1)
                {
                    encStream.WriteByte((byte)bytex);
                }
                fin.Close();
                // Closing the CryptoStream flushes the final padded block and closes fout. If the
                // output is closed first, the last block is lost and the file cannot be decrypted.
                encStream.Close();
                fout.Close();
                // The original is deleted before the move because File.Move throws when the
                // destination already exists.
                File.Delete(p_FilePath);
                File.Move(strFOutFile, p_FilePath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "EncrptFile", ex);
            }
            return true;
        }
        #endregion

        #region DecryptFile
        /// <summary>
        /// The output path depends on the assembly location, not on the input folder. For example,
        /// D:\x\settings.xml becomes &lt;assemblyDir&gt;\DecryptTemp\settings_Temp.xml, so
        /// same-named inputs from different folders overwrite each other through FileMode.Create.
        /// The method returns "" if it fails before the path is built. After that point it returns
        /// the path even when decryption failed partway.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptXMLFile(string p_FilePath)
        {
            string strNewFileName = "";
            try
            {
                FileStream fin = new FileStream(p_FilePath, FileMode.Open);
                RijndaelManaged rij = new RijndaelManaged();
                CryptoStream encStream = new CryptoStream(fin, rij.CreateDecryptor(key, key), CryptoStreamMode.Read);
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                strNewFileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strNewFileName = Path.Combine(strNewFileName, "DecryptTemp");
                if (!Directory.Exists(strNewFileName))
                {
                    Directory.CreateDirectory(strNewFileName);
                }
                strNewFileName = strNewFileName + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                FileStream fout = new FileStream(strNewFileName, FileMode.Create);
                BinaryWriter fwriter = new BinaryWriter(fout);
                int ch;
                // ReadByte returns -1 once the padding has been stripped. A wrong key or corrupt
                // data raises a CryptographicException at the final block, and the catch logs it.
                while ((ch = encStream.ReadByte()) != -1)
                {
                    fwriter.Write((byte)ch);
                }
                fout.Close();
                encStream.Close();
                fin.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "DecryptFile", ex);
            }
            return (strNewFileName);
        }
        #endregion

        #region Encrypt License File
        /// <summary>
        /// Uses the same in-place temp-file replacement as EncryptXMLFile, but with Generalkey. It
        /// returns the input path whether or not encryption succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EncryptLicensFile(string p_FilePath)
        {
            int bytex;
            string strFOutFile;
            FileStream fout;
            RijndaelManaged rij;
            CryptoStream encStream;
            FileStream fin;
            try
            {
                bytex = 0;
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                strFOutFile = Path.GetDirectoryName(p_FilePath) + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                fout = new FileStream(strFOutFile, FileMode.Create);
                rij = new RijndaelManaged();
                encStream = new CryptoStream(fout, rij.CreateEncryptor(Generalkey, Generalkey), CryptoStreamMode.Write);
                fin = new FileStream(p_FilePath, FileMode.Open);
                while ((bytex = fin.ReadByte()) != -1)
                {
                    encStream.WriteByte((byte)bytex);
                }
                fin.Close();
                encStream.Close();
                fout.Close();
                File.Delete(p_FilePath);
                File.Move(strFOutFile, p_FilePath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "EncryptOuterFile", ex);
            }
            return (p_FilePath);
        }
        #endregion

        #region Decrypt License File
        /// <summary>
        /// Decrypts with Generalkey into the shared DecryptTemp folder, so it pairs with
        /// EncryptLicensFile, not EncryptXMLFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptLicensFile(string p_FilePath)
        {
            string strNewFileName = "";
            try
            {
                FileStream fin = new FileStream(p_FilePath, FileMode.Open);
                RijndaelManaged rij = new RijndaelManaged();
                CryptoStream encStream = new CryptoStream(fin, rij.CreateDecryptor(Generalkey, Generalkey), CryptoStreamMode.Read);
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                strNewFileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strNewFileName = Path.Combine(strNewFileName, "DecryptTemp");
                if (!Directory.Exists(strNewFileName))
                {
                    Directory.CreateDirectory(strNewFileName);
                }
                strNewFileName = strNewFileName + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                FileStream fout = new FileStream(strNewFileName, FileMode.Create);
                BinaryWriter fwriter = new BinaryWriter(fout);
                int ch;
                while ((ch = encStream.ReadByte()) != -1)
                {
                    fwriter.Write((byte)ch);
                }
                fout.Close();
                encStream.Close();
                fin.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "DecryptLicensFile", ex);
            }
            return (strNewFileName);
        }
        #endregion

        #region DecryptParameterFile
        /// <summary>
        /// Decrypts with Generalkey into DecryptTempParam. Unlike the other decrypt methods, it
        /// first empties and removes that folder, so files decrypted earlier are cleared before the
        /// new one is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptParameterFile(string p_FilePath)
        {
            string strNewFileName = "";
            try
            {
                FileStream fin = new FileStream(p_FilePath, FileMode.Open);
                RijndaelManaged rij = new RijndaelManaged();
                CryptoStream encStream = new CryptoStream(fin, rij.CreateDecryptor(Generalkey, Generalkey), CryptoStreamMode.Read);
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                strNewFileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strNewFileName = Path.Combine(strNewFileName, "DecryptTempParam");
                // The folder must be cleared before the existence check, so that the check below
                // recreates it. If deletion fails, the folder stays and the new file is written
                // into it.
                DeleteDecrptFolder(strNewFileName);
                if (!Directory.Exists(strNewFileName))
                {
                    Directory.CreateDirectory(strNewFileName);
                }
                strNewFileName = strNewFileName + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                FileStream fout = new FileStream(strNewFileName, FileMode.Create);
                BinaryWriter fwriter = new BinaryWriter(fout);
                int ch;
                while ((ch = encStream.ReadByte()) != -1)
                {
                    fwriter.Write((byte)ch);
                }
                fout.Close();
                encStream.Close();
                fin.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "DecryptLicensFile", ex);
            }
            return (strNewFileName);
        }
        #endregion

        #region DecryptParamXMLFile
        /// <summary>
        /// Uses the same DecryptTempParam folder as DecryptParameterFile, but decrypts with key and
        /// does not clear the folder. Its output is left there until the next DecryptParameterFile
        /// call removes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptParamXMLFile(string p_FilePath)
        {
            string strNewFileName = "";
            try
            {
                FileStream fin = new FileStream(p_FilePath, FileMode.Open);
                RijndaelManaged rij = new RijndaelManaged();
                CryptoStream encStream = new CryptoStream(fin, rij.CreateDecryptor(key, key), CryptoStreamMode.Read);
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(p_FilePath);
                strNewFileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strNewFileName = Path.Combine(strNewFileName, "DecryptTempParam");
                if (!Directory.Exists(strNewFileName))
                {
                    Directory.CreateDirectory(strNewFileName);
                }
                strNewFileName = strNewFileName + "\\" + fileNameWithOutExt + "_Temp" + Path.GetExtension(p_FilePath);
                FileStream fout = new FileStream(strNewFileName, FileMode.Create);
                BinaryWriter fwriter = new BinaryWriter(fout);
                int ch;
                while ((ch = encStream.ReadByte()) != -1)
                {
                    fwriter.Write((byte)ch);
                }
                fout.Close();
                encStream.Close();
                fin.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("SecurityManager", "DecryptFile", ex);
            }
            return (strNewFileName);
        }
        #endregion

        #region DeleteDecrptFolder
        /// <summary>
        /// Deletes each top-level file on its own, logging failures one by one, so a single locked
        /// file does not stop the rest from being deleted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteDecrptFolder(string f_strApplicationPath)
        {
            string[] l_file;
            try
            {
                if (Directory.Exists(f_strApplicationPath))
                {
                    l_file = Directory.GetFiles(f_strApplicationPath);
                    for (int l_intIndex = 0; l_intIndex < l_file.Length; l_intIndex++)
                    {
                        try
                        {
                            File.Delete(l_file[l_intIndex]);
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.LogError("LicenseDetails", "DeleteFile", ex);
                        }
                    }

                    // The delete is not recursive. It throws if a file could not be removed or if
                    // a subfolder exists, and the outer catch logs this and leaves the folder in
                    // place.
                    Directory.Delete(f_strApplicationPath);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("LicenseDetails", "DeleteDecrptFolder", ex);
            }
        }
        #endregion
    }
}
