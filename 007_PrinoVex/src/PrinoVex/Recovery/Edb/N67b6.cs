/*
 * Decodes a sender's display name and email address from a byte buffer into an EdbRecipient. Both
 * methods read the same layout: byte 4 holds the name length, the name starts at byte 5, and the
 * byte after the name either gives the length of an address (values below 0x41) or begins
 * NUL-terminated text. GetFromValue decodes the name and the length-prefixed address as ASCII and
 * swallows errors silently. GetFromValueWithCodePage decodes them with a caller-chosen code page
 * and logs errors. Each returns true only when parsing runs to its end without an exception.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using PrinoVex;
using PrinoVex.Recovery;

using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Edb
{
    internal class N67b6
    {
        /// <summary>
        /// On any exception the result is false, but objFrom may already hold a partly filled
        /// recipient; it stays null only when the buffer is null or too short to read byte 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFromValue(byte[] p_btData, out EdbRecipient objFrom)
        {
            bool retVal = false;
            int lenCount = 0;
            objFrom = null;
            Stream standardOutputStream = null;
            BinaryReader standardOutputReader = null;
            ASCIIEncoding standardASCIIEncoding = null;
            try
            {
                standardOutputStream = new MemoryStream(p_btData);
                standardOutputReader = new BinaryReader(standardOutputStream);
                standardASCIIEncoding = new ASCIIEncoding();
                // Bytes 0-3 are skipped. For a buffer of four bytes followed by 3, 'B', 'o', 'b',
                // the name is "Bob" and reading continues at offset 8.
                standardOutputStream.Position = 4;
                int charStartPos = 5;
                lenCount = standardOutputReader.ReadByte();
                // When the name length is zero, the name is left unset and only the address is read.
                objFrom = new EdbRecipient();
                if (lenCount > 0)
                {
                    objFrom.strName = standardASCIIEncoding.GetString(p_btData, charStartPos, lenCount);
                }
                // GetString above reads from the array, not from the reader, so the stream has to
                // be moved past the name by hand to reach the marker byte.
                standardOutputReader.BaseStream.Position = standardOutputReader.BaseStream.Position + lenCount;
                byte b = standardOutputReader.ReadByte();
                int l = 0;
                // A marker below 0x41 is taken as a byte count, so 0x0C reads the next 12 bytes as
                // the address. A marker of 0x41 or higher is instead the first character of
                // NUL-terminated text.
                if (b < 0x41)
                {
                    l = (int)b;
                    byte[] bt = standardOutputReader.ReadBytes(l);
                    string strTmp = standardASCIIEncoding.GetString(bt);
                    // A candidate lacking either '@' or '.' leaves strEmail unset, and the result
                    // stays true.
                    if (strTmp.Contains("@") && strTmp.Contains("."))
                    {
                        objFrom.strEmail = strTmp;
                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    // Steps back so the marker byte is read again as the first character of the
                    // string.
                    standardOutputReader.BaseStream.Position = standardOutputReader.BaseStream.Position - 1;
                    string sEmail = "";
                    byte bCharD = standardOutputReader.ReadByte();
                    // Stops at a NUL terminator or when the stream runs out.
                    while (bCharD != 0x00 && standardOutputStream.Position < standardOutputStream.Length)
                    {
                        // ConvertFromUtf32 maps each byte to the character with the same code
                        // point, so this text is read as Latin-1.
                        sb.Append(char.ConvertFromUtf32(bCharD));
                        bCharD = standardOutputReader.ReadByte();
                    }
                    sEmail = sb.ToString();
                    if (sEmail.Contains("@") && sEmail.Contains("."))
                    {
                        objFrom.strEmail = sEmail;
                    }
                    // A second NUL-terminated string follows the first; if it contains '@' it
                    // replaces the first result, even without a '.'. If the first string ended at
                    // the end of the buffer, the ReadByte below throws, and the method returns
                    // false with the name and the first address kept.
                    sb.Length = 0;
                    bCharD = standardOutputReader.ReadByte();
                    while (bCharD != 0x00 && standardOutputStream.Position < standardOutputStream.Length)
                    {
                        sb.Append(char.ConvertFromUtf32(bCharD));
                        bCharD = standardOutputReader.ReadByte();
                    }
                    sEmail = sb.ToString();
                    if (sEmail.Contains("@"))
                    {
                        objFrom.strEmail = sEmail;
                    }
                }
                retVal = true;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // The reader wraps the same MemoryStream, so these two calls close one stream.
                if (standardOutputStream != null)
                {
                    standardOutputStream.Close();
                    standardOutputStream = null;
                }
                if (standardOutputReader != null)
                {
                    standardOutputReader.Close();
                    standardOutputReader = null;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Follows the same parse as GetFromValue, but the name and the length-prefixed address are
        /// decoded with the given code page, where -1 means ASCII, and failures are logged. An
        /// unsupported code page makes GetEncoding throw before objFrom is created, so the result
        /// is false with objFrom null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFromValueWithCodePage(byte[] p_btData, out EdbRecipient objFrom, int p_intInternetCodePageId)
        {
            bool retVal = false;
            int lenCount = 0;
            objFrom = null;
            Stream standardOutputStream = null;
            BinaryReader standardOutputReader = null;
            System.Text.Encoding standardASCIIEncoding = null;
            try
            {
                standardOutputStream = new MemoryStream(p_btData);
                standardOutputReader = new BinaryReader(standardOutputStream);
                if (p_intInternetCodePageId != -1)
                {
                    standardASCIIEncoding = System.Text.Encoding.GetEncoding(p_intInternetCodePageId);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Internet code page id : " + p_intInternetCodePageId);
                }
                else
                {
                    standardASCIIEncoding = new System.Text.ASCIIEncoding();
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Using ASCII by default");
                }
                standardOutputStream.Position = 4;
                int charStartPos = 5;
                lenCount = standardOutputReader.ReadByte();
                objFrom = new EdbRecipient();
                if (lenCount > 0)
                {
                    // When the chosen encoding's EncodingName begins with "Unicode", it is
                    // replaced by code page 28591 (ISO-8859-1), which maps each byte to one
                    // character, so lenCount bytes of name decode byte for byte. The swap happens
                    // only for a non-empty name, and the replacement encoding then also decodes
                    // the address below.
                    if (standardASCIIEncoding.EncodingName.StartsWith("Unicode"))
                        standardASCIIEncoding = System.Text.Encoding.GetEncoding(28591);
                    objFrom.strName = standardASCIIEncoding.GetString(p_btData, charStartPos, lenCount);
                }
                standardOutputReader.BaseStream.Position = standardOutputReader.BaseStream.Position + lenCount;
                byte b = standardOutputReader.ReadByte();
                int l = 0;
                if (b < 0x41)
                {
                    l = (int)b;
                    byte[] bt = standardOutputReader.ReadBytes(l);
                    // Decoded with the possibly swapped encoding; the NUL-terminated branch below
                    // ignores the encoding and maps bytes to characters directly.
                    string strTmp = standardASCIIEncoding.GetString(bt);
                    if (strTmp.Contains("@") && strTmp.Contains("."))
                    {
                        objFrom.strEmail = strTmp;
                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    standardOutputReader.BaseStream.Position = standardOutputReader.BaseStream.Position - 1;
                    string sEmail = "";
                    byte bCharD = standardOutputReader.ReadByte();
                    while (bCharD != 0x00 && standardOutputStream.Position < standardOutputStream.Length)
                    {
                        sb.Append(char.ConvertFromUtf32(bCharD));
                        bCharD = standardOutputReader.ReadByte();
                    }
                    sEmail = sb.ToString();
                    if (sEmail.Contains("@") && sEmail.Contains("."))
                    {
                        objFrom.strEmail = sEmail;
                    }
                    sb.Length = 0;
                    bCharD = standardOutputReader.ReadByte();
                    while (bCharD != 0x00 && standardOutputStream.Position < standardOutputStream.Length)
                    {
                        sb.Append(char.ConvertFromUtf32(bCharD));
                        bCharD = standardOutputReader.ReadByte();
                    }
                    sEmail = sb.ToString();
                    if (sEmail.Contains("@"))
                    {
                        objFrom.strEmail = sEmail;
                    }
                }
                retVal = true;
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (standardOutputStream != null)
                {
                    standardOutputStream.Close();
                    standardOutputStream = null;
                }
                if (standardOutputReader != null)
                {
                    standardOutputReader.Close();
                    standardOutputReader = null;
                }
            }
            return retVal;
        }
    }
}
