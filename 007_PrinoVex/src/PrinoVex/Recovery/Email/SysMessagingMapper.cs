using System;
using System.Text;
using System.Data;
using TORTEZA.SysMessagingItems;
using System.Text.RegularExpressions;
using System.IO;
using log4net;
using logger = Logger;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Defines the Messaging Mapper methods.
    /// </summary>
    [Serializable]
    public class SysMessagingMapper
    {
        /// <summary>
        ///  Copies the  recipients information to  generic message item.
        /// </summary>
        /// <param name="p_objGenericMsgItem"></param>
        /// <param name="p_Recipients"></param>
        /// <returns></returns>
        protected bool readRecipients(TORTEZA.SysMessagingItems.GenericMessageItem p_objGenericMsgItem, DataTable p_Recipients)
        {
            // Returns false without touching the item when there is nothing to copy, so any
            // existing recipient list is kept on empty input.
            if (null == p_objGenericMsgItem || null == p_Recipients || p_Recipients.Rows.Count == 0)
            {
                return false;
            }

            //Guard against null value
            try
            {
                // Always starts a fresh list, so recipients from an earlier call are dropped
                // rather than added to.
                p_objGenericMsgItem.Recipients = new System.Collections.ArrayList();
            }
            catch (Exception h)
            {
                h = null;
            }
            DistListEntry objEntry;
            foreach (DataRow rowRecipient in p_Recipients.Rows)
            {
                //Get the recipient properties from the data row.
                objEntry = new DistListEntry();
                // Each property column is optional and a DBNull cell leaves the entry field unset.
                // A non-string cell throws an invalid cast, which is not caught here.
                if (rowRecipient.Table.Columns.Contains("3001"))
                {
                    if (rowRecipient["3001"] != System.DBNull.Value)
                        objEntry.Name = (string)rowRecipient["3001"];
                }
                if (rowRecipient.Table.Columns.Contains("5FFD"))
                {
                    if (rowRecipient["5FFD"] != System.DBNull.Value)
                        objEntry.flags = (string)rowRecipient["5FFD"];
                }
                if (rowRecipient.Table.Columns.Contains("3002"))
                {
                    if (rowRecipient["3002"] != System.DBNull.Value)
                        objEntry.Type = (string)rowRecipient["3002"];
                }
                if (rowRecipient.Table.Columns.Contains("3003"))
                {
                    if (rowRecipient["3003"] != System.DBNull.Value)
                        objEntry.EmailID = (string)rowRecipient["3003"];
                }
                if (rowRecipient.Table.Columns.Contains("FFF"))
                {
                    if (rowRecipient["FFF"] != System.DBNull.Value)
                        objEntry.EntryID = (string)rowRecipient["FFF"];
                }
                // Every row adds an entry, even when no known column was present, so the list
                // count always equals the row count.
                p_objGenericMsgItem.Recipients.Add(objEntry);
            }
            return true;
        }//end of readRecipients method.

        /// <summary>
        ///  Copies the attachments information to  generic message item.
        /// </summary>
        /// <param name="p_objGenericMsgItem"></param>
        /// <param name="p_Attachments"></param>
        /// <returns></returns>
        protected bool readAttachments(TORTEZA.SysMessagingItems.GenericMessageItem p_objGenericMsgItem, DataTable p_Attachments)
        {
            // Returns false on a null or empty table. A null item is not checked and fails on the
            // first row.
            if (null == p_Attachments || p_Attachments.Rows.Count == 0)
            {
                return false;
            }

            TORTEZA.SysMessagingItems.Attachment objAttach;
            foreach (DataRow rowAttachment in p_Attachments.Rows)
            {
                //Get the attachment properties from the data row.
                objAttach = null;
                // The constructor fills objAttach through the ref argument, and the created mapper
                // object itself is not kept.
                new SysMessagingAttachmentMapper(ref objAttach, rowAttachment);
                if (p_objGenericMsgItem.Attachments == null)
                {
                    p_objGenericMsgItem.Attachments = new System.Collections.ArrayList();
                }
                // Attachments with neither data bytes nor an embedded message are skipped. The
                // list is still created for them, so the item can end up with an empty list.
                if (objAttach.AsArray != null || objAttach.EmbeddedMessage != null)
                {
                    p_objGenericMsgItem.Attachments.Add(objAttach);
                }
            }
            return true;
        }//end of readAttachments method.

        /// <summary>
        /// Trims the string of non-printable characters.
        /// </summary>
        /// <param name="p_strToTrim"></param>
        /// <returns></returns>
        internal string TrimString(string p_strToTrim)
        {
            int i = 0;
            char[] c = null;

            try
            {
                if (p_strToTrim != null)
                {
                    c = p_strToTrim.ToCharArray();
                    for (; i < c.Length; i++)
                    { if (!Char.IsControl(c[i])) break; }
                    // When every character is a control character, i equals the length and the
                    // result is an empty string.
                    if (i < c.Length)
                        Array.Copy(c, i, c, 0, c.Length - i);
                    return new string(c, 0, c.Length - i);
                }
                else
                    return p_strToTrim;

            }
            catch (Exception p_Exp)
            {
                p_Exp = null;
            }
            
            return p_strToTrim;
        }//end of TrimString method.

        /// <summary>
        /// Returns recipient email address formatted string.
        /// </summary>
        /// <param name="p_objGeneric"></param>
        /// <param name="p_strToUpdate"></param>
        /// <returns></returns>
        protected string getEmailAddrFrmRecipientNames(TORTEZA.SysMessagingItems.GenericMessageItem p_objGeneric, string p_strToUpdate)
        {
            //This function loops through p_strToUpdate and gets the
            //recipient names and email address"

            //First div the recipient names in p_strToUpdate
            string[] striDisplayName = p_strToUpdate.Split(';');

            //Loop through each item of recipnames and find the recipient info in the p_objGeneric 
            //with a matching recipient name.
            StringBuilder strTemp = new StringBuilder();
            bool bMatchFound = false;

            for (int i = 0; i < striDisplayName.Length; ++i)
            {
                string strName = striDisplayName[i].Trim();
                bMatchFound = false;

                for (int j = 0; j < p_objGeneric.Recipients.Count; ++j)
                {
                    //If match found copy the name and email id to strTemp seperating with ";"
                    string strDisplayName = ((DistListEntry)p_objGeneric.Recipients[j]).Name.Trim();
                    string strEmailAddr = ((DistListEntry)p_objGeneric.Recipients[j]).EmailID;
                    // A name is expanded only when a recipient with the same trimmed name has an
                    // address containing "@". The first such recipient wins.
                    if (strDisplayName == strName && -1 != strEmailAddr.IndexOf("@"))
                    {
                        strTemp.Append(strName);
                        if (-1 == strName.IndexOf("@"))
                        {
                            strTemp.Append(" <" + ((DistListEntry)p_objGeneric.Recipients[j]).EmailID + ">;");
                        }
                        else
                        {
                            strTemp.Append(";");
                        }
                        bMatchFound = true;
                        break;
                    }
                }
                //If match not found copy the recipient of pointer i
                if (false == bMatchFound)
                {
                    strTemp.Append(strName + ";");
                }
            }

            // The rebuilt string replaces the input only when it grew longer. This keeps the
            // original spacing when no address was added.
            if (strTemp.Length > p_strToUpdate.Length)
            {
                p_strToUpdate = strTemp.ToString();
            }

            return p_strToUpdate;
        }//end of getEmailAddrFrmRecipientNames method.

        /// <summary>
        /// Converts the binary RTF to corresponding string value
        /// </summary>
        /// <param name="p_InBufferArr">RTF Binary Array</param>
        /// <param name="p_StrValue">RTF String Vlaue</param>
        /// <returns></returns>
        protected bool LzfuDecoderVersion2(byte[] p_InBufferArr, out string p_StrValue)
        {
            p_StrValue = null;
            // This text preloads the 4096-byte sliding window before decoding. Back-references
            // into the window's start resolve to this text, so it must not change.
            String dictionary = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}" +
                "{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript " +
                "\\fdecor MS Sans SerifSymbolArialTimes New RomanCourier" +
                "{\\colortbl\\red0\\green0\\blue0\n\r\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";

            System.IO.MemoryStream ds = new MemoryStream(p_InBufferArr);
            BinaryReader r = new BinaryReader(ds);
            // The 16-byte header is compressed size, raw size, a type tag and a CRC. Only the raw
            // size and the tag are used.
            r.ReadInt32(); //Dummy read
            int UnCompressedSize = r.ReadInt32();        
            int uncompressed_rtf_checksum = r.ReadInt32();
            r.ReadInt32(); //Dummy read
            //Check RTF Type.            
            if ((int)uncompressed_rtf_checksum == 0x75465a4c)
            {
                if (UnCompressedSize < 0)
                {
                    return false;
                }
                //Each input byte can produce at most 9 output bytes, so no larger buffer can be filled.
                long maxUnCompressedSize = (long)p_InBufferArr.Length * 9;
                if (UnCompressedSize > maxUnCompressedSize)
                {
                    UnCompressedSize = (int)maxUnCompressedSize;
                }
                byte[] uncompressed_rtf = new byte[UnCompressedSize];
                int uncompressed_rtf_length = 0;

                byte[] buffer = new byte[4096];
                byte[] initBytea = new byte[4096];
                try
                {
                    //Get the UTF-8 Bytearray.
                    initBytea = System.Text.Encoding.UTF8.GetBytes(dictionary);
                    //Copy the UTF-8 Bytearray to buffer.
                    Array.Copy(initBytea, 0, buffer, 0, dictionary.Length);
                }
                catch (Exception h)
                {
                    h = null;
                }
                int buffer_write_offset = dictionary.Length;

                int j = 16;   //Starting index of the compressed RTF data
                // The last two input bytes are not read as flag bytes. Decoding also stops once
                // the output buffer is full.
                while (j < p_InBufferArr.Length - 2 && uncompressed_rtf_length < uncompressed_rtf.Length) //last 2 index 00 00
                {
                    int flag_byte = ((int)p_InBufferArr[j++]) & 0xff; //Put it in int so we can test bits in the next loop                
                    for (int k = 0; k < 8 && j < p_InBufferArr.Length && uncompressed_rtf_length < uncompressed_rtf.Length; k++)
                    {
                        bool bMatch = (flag_byte & 1) == 1;
                        flag_byte >>= 1;
                        if (bMatch)
                        {   // Match detected
                            if (j + 1 >= p_InBufferArr.Length)
                            {
                                break;
                            }
                            int nodeOffset = ((int)p_InBufferArr[j++]) & 0xff;
                            int nodeLength = ((int)p_InBufferArr[j++]) & 0xff;

                            // A reference is 12 bits of window offset and 4 bits of length plus 2.
                            // For example the bytes 0x12 0x34 give offset 0x123 and length 6.
                            int readOffset = (nodeOffset << 4) | (nodeLength >> 4);
                            int readLength = (nodeLength & 15) + 2;

                            try
                            {
                                int bufferReadOffset = readOffset;
                                for (int u = 0; u < readLength && uncompressed_rtf_length < uncompressed_rtf.Length; u++)
                                {
                                    uncompressed_rtf[uncompressed_rtf_length++] = buffer[bufferReadOffset];
                                    // Each copied byte is written back into the window as it goes,
                                    // so a reference may overlap its own output. Both offsets wrap
                                    // at 4096.
                                    buffer[buffer_write_offset] = buffer[bufferReadOffset];
                                    buffer_write_offset++;
                                    buffer_write_offset %= 4096;
                                    bufferReadOffset++;
                                    bufferReadOffset %= 4096;
                                }
                            }
                            catch (Exception h)
                            {
                                h = null;
                            }
                        }
                        else
                        {// No match; simple copy
                                buffer[buffer_write_offset] = p_InBufferArr[j];
                                buffer_write_offset++;
                                buffer_write_offset %= 4096;
                                uncompressed_rtf[uncompressed_rtf_length++] = p_InBufferArr[j++];
                        }
                    }
                }
                // When the input runs out early, the unfilled tail of the output stays zero bytes
                // and appears in the string.
                p_StrValue = System.Text.Encoding.UTF8.GetString(uncompressed_rtf);
                return true;
            }
            else if ((int)uncompressed_rtf_checksum == 0x414c454d)
            {
                // An uncompressed body is the input after the 16-byte header. An input shorter
                // than 16 bytes throws here.
                byte[] uncompressed_rtf = new byte[p_InBufferArr.Length - 16];
                Array.Copy(p_InBufferArr, 16, uncompressed_rtf, 0, p_InBufferArr.Length - 16);
                p_StrValue = System.Text.Encoding.UTF8.GetString(uncompressed_rtf);
                return true;
            }
            return false;
        }//end of LzfuDecoder method.

    }//end of SysMessagingMapper class.
}
