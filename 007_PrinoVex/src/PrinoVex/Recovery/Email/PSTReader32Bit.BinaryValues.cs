/*
 * Extracts a property's raw bytes from a MessageItem and turns them into a GUID string, a byte
 * array or a joined multi-value string. Each getter first calls readRefValuefull on the property
 * node. Afterwards the bytes are either held whole in p_data.Data, or they are a slice of one page
 * in ByteArrPages found through PageNo, BeginOffset and ItemSize. getMultiValue builds on
 * getBinaryValue, then splits the buffer into entries using an offset table stored in the buffer
 * itself.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.IO;
using log4net;
using log4net.Config;
using System.Runtime.InteropServices;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Class to read PST v32bit files.
    /// </summary>
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// Values compared against p_data.RefType in getMultiValue; any other RefType yields an
        /// empty string.
        /// </summary>
        private const int RefTypeMultiString8 = 0x101E;
        private const int RefTypeMultiUnicode = 0x101F;
        private const int RefTypeMultiBinary = 0x1102;
        private const int RefTypeMultiInt32 = 0x1003;

        /// <summary>
        /// This function is to get GUID type of property value.
        /// </summary>
        /// <param name="p_contItemObj">MessageItem object.</param>
        /// <param name="p_data">Property node.</param>
        /// <param name="p_strValue">GUID string value.</param>        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getGUIDValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            Guid x;
            byte[] y = new byte[16];
            // Starts empty so that a property that fails the bounds checks yields "" rather than a
            // stale value.
            p_strValue = "";
            readRefValuefull(ref p_contItemObj, ref p_data);
            // Only the page path is read here: when readRefValuefull leaves Data set, no GUID is
            // built and the result stays "".
            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
                p_data.BeginOffset >= 0 && (p_data.BeginOffset + 16) < ((byte[])p_contItemObj.ByteArrPages[(int)p_data.PageNo]).Length)
            {
                Array.Copy(((byte[])p_contItemObj.ByteArrPages[(int)p_data.PageNo]), (int)p_data.BeginOffset, y, 0, 16);
                // The 16 page bytes are passed straight to the Guid constructor, so their order
                // must match its expected layout.
                x = new Guid(y);
                p_strValue = x.ToString();
            }                 
        }

        /// <summary>
        /// This function is to get byte array type of property value.
        /// </summary>
        /// <param name="p_contItemObj">MessageItem object.</param>
        /// <param name="p_data">Property node.</param>
        /// <param name="arrBuffer">Binary value of property</param>        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getBinaryValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref byte[] arrBuffer)
        {
            // The fallback is an empty array, not null, when neither the page slice nor Data is
            // usable.
            arrBuffer = new byte[0];
            readRefValuefull(ref p_contItemObj, ref p_data);

            // The page slice is copied only when the page index, offset and a positive size all
            // fall inside the page, so Array.Copy cannot throw.
            if (p_data.Data == null && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
                p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[(int)p_data.PageNo]).Length)
            {
                arrBuffer = new byte[p_data.ItemSize];
                Array.Copy(((byte[])p_contItemObj.ByteArrPages[(int)p_data.PageNo]), (int)p_data.BeginOffset, arrBuffer, 0, p_data.ItemSize);
            }

            else if (p_data.Data != null)
                arrBuffer = (byte[])p_data.Data;
        }

        /// <summary>
        /// This is to get a Multivalue string.
        /// </summary>
        /// <param name="p_contItemObj">MessageItem object.</param>
        /// <param name="p_data">Property node.</param>
        /// <param name="p_strValue">String value.</param>        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getMultiValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            p_strValue = string.Empty;
            if (p_data.RefType != RefTypeMultiString8 && p_data.RefType != RefTypeMultiUnicode
                && p_data.RefType != RefTypeMultiBinary && p_data.RefType != RefTypeMultiInt32)
                return;
            byte[] p_buffer = null;
            MemoryStream objMemoryStream = null;
            BinaryReader objBinaryReader = null;
            ArrayList objStructArray = null;
            int count = 0;
            int offset = 0;
            int length = 0;
            int lastOffset = 0;
            int lastlength = 0;
            string TempString = string.Empty;
            StringBuilder finalString = new StringBuilder();
            try
            {
                getBinaryValue(ref p_contItemObj, ref p_data, ref p_buffer);

                // Four bytes are the least needed to read the entry count.
                if (p_buffer == null || p_buffer.Length < 4)
                    return;

                if (p_data.RefType == RefTypeMultiBinary || p_data.RefType == RefTypeMultiInt32)
                {
                    // Multi-binary and multi-int32 values are not split: the whole buffer, count
                    // header included, becomes uppercase hex without dashes, e.g. bytes 01 AB give
                    // "01AB".
                    p_strValue = p_buffer != null ? BitConverter.ToString(p_buffer).Replace("-", "") : "";
                    return;
                }

                objMemoryStream = new MemoryStream(p_buffer);
                objBinaryReader = new BinaryReader(objMemoryStream);
                count = (int)objBinaryReader.ReadInt32();
                // Stops unless the count plus count 4-byte offsets fit before the end of the
                // buffer with data left over, e.g. count 2 needs more than 12 bytes.
                if (((count * 4) + 4) >= p_buffer.Length)
                    return;
                objStructArray = new ArrayList();
                for (int i = 0; i < count; i++)
                {
                    // Although named length, each value is used as the start offset of an entry.
                    length = (int)objBinaryReader.ReadInt32();
                    if (length > 0 && (length) < p_buffer.Length)
                    {
                        // Only positive, in-buffer offsets that grow past the previous one are
                        // kept. A rejected entry makes the list shorter than count, and the check
                        // below then returns "".
                        if (length > lastlength || i == 0)
                        {
                            objStructArray.Add(length);
                            lastlength = length;
                        }
                    }
                }

                if (count != objStructArray.Count)
                    return;

                for (int i = 0; i < objStructArray.Count; i++)
                {
                    offset = (int)objStructArray[i];
                    // Each entry runs to the next offset, and the last runs to the buffer end. For
                    // example, a 20-byte buffer with count 2 and offsets 12 and 16 gives [12,16)
                    // and [16,20), each 4 bytes.
                    if (i == objStructArray.Count - 1)
                        length = p_buffer.Length - (int)objStructArray[i];
                    else
                        length = (int)objStructArray[i + 1] - (int)objStructArray[i];

                    if (p_data.RefType == RefTypeMultiString8)
                    {
                        byte[] finalBuffer = new byte[length];
                        Array.Copy(p_buffer, offset, finalBuffer, 0, length);
                        // Single-byte strings are read as ISO-8859-1, converted to UTF-8 bytes and
                        // decoded, so each byte maps to one character.
                        TempString = Encoding.UTF8.GetString(
                                    Encoding.Convert(
                                      Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, finalBuffer));     //iso-8859-1 is ANSI 
                    }
                    else if (p_data.RefType == RefTypeMultiUnicode)
                        TempString = Encoding.Unicode.GetString(p_buffer, offset, length);

                    // Empty entries are skipped, so they add no extra "; " separators.
                    if (!string.IsNullOrEmpty(TempString))
                    {
                        if (finalString.ToString() == "")
                            finalString.Append(TempString);
                        else
                        {
                            finalString.Append("; ");
                            finalString.Append(TempString);
                        }
                    }
                }
                // Set only after every entry decodes, so an exception leaves p_strValue as "".
                p_strValue = finalString.ToString();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers see only an empty value.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }       
    }
}
