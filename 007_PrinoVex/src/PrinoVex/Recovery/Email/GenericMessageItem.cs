using System;
using TORTEZA.Reader;
using System.Data;
using System.Text;
using System.Collections;
using System.IO;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Contains information common to IPM.Note and IPM.Task object types.
    /// All other classes should be derived from this class.
    /// </summary>
    [global::System.Serializable]
    public abstract class GenericMessageItem
    {
        /// <summary>
        /// Message ID.
        /// </summary>
        protected long m_msgID;

        /// <summary>
        /// Contains the attachments descriptor B-Tree dump.
        /// </summary> 
        protected DataTable m_msgAttachments;

        /// <summary>
        /// Contains Descriptors B-Tree dump information, including PR_DISPLAY_TO, PR_DISPLAY_CC and PR_DISPLAY_BCC.
        /// </summary>
        protected DataTable m_msgRecipients;

        /// <summary>
        /// Message type.
        /// </summary>
        ///        
        protected System.String m_IPMClass;


        /// <summary>
        /// True if the item was marked for deletion. 
        /// </summary>        
        protected bool m_IsDeleted;

        /// <summary>
        /// Store the message attachments as a list of Attachment objects.
        /// </summary>       
        protected ArrayList m_Attachments;

        /// <summary>
        /// List of Recipient information.
        /// </summary>
        protected ArrayList m_Recipients;

        #region Public Properties

        /// <summary>
        /// Stores the Message type.
        /// </summary>
        /// 
        public System.String IPMClass
        {
            get
            {
                return this.m_IPMClass;
            }
            set
            {
                this.m_IPMClass = value;
            }
        }

        /// <summary>
        /// True if the item was marked for deletion. 
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return this.m_IsDeleted;
            }
        }

        /// <summary>
        /// Gets the list of message attachments.
        /// </summary>
        public ArrayList Attachments
        {
            get
            {
                return this.m_Attachments;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the attachments into the list of Attachment objects.
        /// </summary>
        /// <param name="p_Attachments">The table containing all the attachment information.</param>
        /// <returns>True if the table holds any attachment rows.</returns>
        protected bool readAttachments(DataTable p_Attachments)
        {
            // A null or empty table returns false and leaves m_Attachments unchanged, which may
            // still be null.
            if (p_Attachments == null || p_Attachments.Rows.Count == 0)
                return false;

            foreach (DataRow a_drAttachment in p_Attachments.Rows)
            {
                Attachment a_oAttachment = new Attachment(a_drAttachment);

                // The list is created lazily, so it stays null if the table has rows but none of
                // them is kept.
                if (this.m_Attachments == null)
                    this.m_Attachments = new ArrayList();

                // only bother to return ACTUAL attachments, not those linked within HTML msgs and such.
                if (a_oAttachment.AsArray != null || a_oAttachment.EmbeddedMessage != null)
                    this.m_Attachments.Add(a_oAttachment);
            }

            // Returns true whenever the table had rows, even if no attachment was kept.
            return true;
        }

        /// <summary>
        /// Detects and gets information about recipient(s)
        /// Can be one, many, or zero recipients (usually for saved messages/drafts)
        /// </summary>
        protected bool readRecipients(DataTable p_Recipients)
        {
            if (p_Recipients == null || p_Recipients.Rows.Count == 0)
                return false;

            // Replaced on every call, so a second call drops the recipients read before.
            this.m_Recipients = new ArrayList();

            foreach (DataRow a_drRecipient in p_Recipients.Rows)
            {
                DistListEntry a_dlEntry = new DistListEntry();

                // Each column is optional and DBNull is skipped, so a missing property leaves the
                // entry field at its default. The direct string casts throw if a present column
                // holds a non-string value.
                if (a_drRecipient.Table.Columns.Contains("3001") && a_drRecipient["3001"] != DBNull.Value)
                    a_dlEntry.Name = (string)a_drRecipient["3001"];
                if (a_drRecipient.Table.Columns.Contains("5FFD") && a_drRecipient["5FFD"] != DBNull.Value)
                    a_dlEntry.flags = (string)a_drRecipient["5FFD"];
                if (a_drRecipient.Table.Columns.Contains("3002") && a_drRecipient["3002"] != DBNull.Value)
                    a_dlEntry.Type = (string)a_drRecipient["3002"];
                if (a_drRecipient.Table.Columns.Contains("3003") && a_drRecipient["3003"] != DBNull.Value)
                    a_dlEntry.EmailID = (string)a_drRecipient["3003"];
                if (a_drRecipient.Table.Columns.Contains("FFF") && a_drRecipient["FFF"] != DBNull.Value)
                    a_dlEntry.EntryID = (string)a_drRecipient["FFF"];

                this.m_Recipients.Add(a_dlEntry);
            }

            return true;
        }

        #endregion

        #region RTF Decompression

        /// <summary>
        /// Decompress the given input compressed RTF data into a string.
        /// </summary>
        /// <param name="p_InBufferArr">A byte array of the input compressed RTF body data.</param>
        /// <param name="p_StrValue">A string containing the decompressed RTF body.</param>
        /// <returns>True if the body is present and is successfully decompressed.</returns>
        /// 
        /// <remarks> 
        /// 
        ///   <p> Compressed RTF has a 16-byte header: </p>
        ///   <list type="">
        ///     <item>
        ///       <term> 0x00-03 </term>
        ///       <description> (cchRawSize + 12) - 4 = (length from 0x08 to filesize) </description>
        ///     </item>
        ///     <item>
        ///       <term> 0x04-07 </term>
        ///       <description> Data length after decompression. </description>
        ///     </item>
        ///     <item>
        ///       <term> 0x08-0x0b </term>
        ///       <description> The compression type. For the LZFu format, this value is "LZFu". </description>
        ///     </item>
        ///     <item>
        ///       <term> 0x0c-0x0f </term>
        ///       <description> A CRC value is 32 bits, and this signature value is different for compressed and uncompressed RTF. </description>
        ///     </item>
        ///     <item>
        ///       <term> 0x10 </term>
        ///       <description> The beginning of the compressed data. </description>
        ///     </item>
        /// </list>
        /// </remarks>
        /// 
        internal static bool LzfuDecoderVersion2(Byte[] p_InBufferArr, out String p_StrValue)
        {
            p_StrValue = null;
            // The decoder is pre-filled with this fixed text, and back-references may point into
            // it. Its exact bytes and length fix every later dictionary offset, so it must not be
            // edited.
            String strDictionary = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss " +
                "\\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier" +
                "{\\colortbl\\red0\\green0\\blue0\n\r\\par \\pard\\plain\\f0\\fs20\\b\\i\\u" +
                "\\tab\\tx";

            MemoryStream memoryStream = new MemoryStream(p_InBufferArr);
            BinaryReader br = new BinaryReader(memoryStream);

            // The first and last header words, the raw size and the CRC, are read only to move
            // past them; the CRC is not checked.
            br.ReadInt32();
            // Despite its name, this is the second header word, the size after decompression, and
            // it is used as the output size.
            int cbSizeCompressedBuffer = br.ReadInt32();
            int dwMagic = br.ReadInt32();
            br.ReadInt32();

            if (dwMagic == 0x75465A4C)//LZFu
            {
                // A compressed token of 2 bytes expands to at most 17 bytes, so the output
                // can never be larger than this, whatever the header claims.
                long cbMaxDecompressedSize = ((long)p_InBufferArr.Length - 16) * 17 / 2;
                // The output is the smaller of the header size and the 17/2 bound, never below
                // zero. For example, a 116-byte input gives at most 100*17/2 = 850 bytes, even if
                // the header claims more.
                int cbDecompressedBufferSize = (int)Math.Max(0L, Math.Min((long)cbSizeCompressedBuffer, cbMaxDecompressedSize));

                Byte[] decompressedBufferArr = new Byte[cbDecompressedBufferSize];
                int cbDecompressedBytes = 0;

                Byte[] dictionaryArr = new Byte[4096];

                try
                {
                    Byte[] strDictionaryBytes = Encoding.UTF8.GetBytes(strDictionary);
                    // strDictionary.Length counts characters; this copy is right only because the
                    // prefix is pure ASCII, where one character is one byte.
                    System.Array.Copy(strDictionaryBytes, 0, dictionaryArr, 0, strDictionary.Length);
                }
                catch (Exception)
                {
                    // Do Nothing
                }
                // Writing into the dictionary continues right after the prefix and wraps at 4096,
                // so old entries get overwritten in ring-buffer fashion.
                int dictionaryWriterPosition = strDictionary.Length;

                int offset = 16;
                // The loop stops two bytes before the end, so a trailing literal in the last two
                // bytes is not decoded.
                while (offset < p_InBufferArr.Length - 2)
                {
                    if (cbDecompressedBytes >= decompressedBufferArr.Length)
                        break;
                    //Read the first 8-Bit control byte(cb) 
                    int controlBits = p_InBufferArr[offset++] & 0X00FF;
                    //8 Operations on compressed buffer is based(cb)
                    for (int count = 0; count < 8 && (cbDecompressedBytes < decompressedBufferArr.Length) && offset < p_InBufferArr.Length; count++)
                    {
                        // Control bits are used from the lowest bit up: a set bit means a 2-byte
                        // dictionary reference, a clear bit means one literal byte.
                        bool isCompressed = ((controlBits & 1) == 1);
                        controlBits >>= 1;

                        if (isCompressed)
                        {
                            if (offset + 1 >= p_InBufferArr.Length)
                                break;
                            int buffer2 = p_InBufferArr[offset++] & 0X00FF;
                            int buffer3 = p_InBufferArr[offset++] & 0X00FF;
                            // A 12-bit offset and a 4-bit length are packed into two bytes. For
                            // example, bytes 0x12 0x34 give offset 0x123 and length 4 + 2 = 6.
                            int dictionaryReaderPosition = (buffer2 << 4) | (buffer3 >> 4);
                            int length = (buffer3 & 0X0F) + 2;
                            try
                            {
                                for (int i = 0; i < length && (cbDecompressedBytes < decompressedBufferArr.Length); i++)
                                {
                                    decompressedBufferArr[cbDecompressedBytes++] = dictionaryArr[dictionaryReaderPosition];

                                    // Each copied byte is written back into the dictionary at
                                    // once, so a reference can overlap the bytes it is producing,
                                    // as in run-length repeats.
                                    dictionaryArr[dictionaryWriterPosition] = dictionaryArr[dictionaryReaderPosition];
                                    dictionaryWriterPosition += 1;
                                    dictionaryWriterPosition %= 4096;
                                    dictionaryReaderPosition += 1;
                                    dictionaryReaderPosition %= 4096;
                                }
                            }
                            catch (Exception)
                            {
                                // Do Nothing
                            }
                        }
                        else
                        {
                            dictionaryArr[dictionaryWriterPosition] = p_InBufferArr[offset];
                            dictionaryWriterPosition += 1;
                            dictionaryWriterPosition %= 4096;
                            decompressedBufferArr[cbDecompressedBytes++] = p_InBufferArr[offset++];
                        }
                    }
                }

                // Decoded as UTF-8 over the whole buffer, so any part the loop did not reach stays
                // as zero bytes at the end of the string.
                p_StrValue = Encoding.UTF8.GetString(decompressedBufferArr);
                return true;
            }
            else if (dwMagic == 0x414c454d)//MELA
            {
                // MELA marks an uncompressed body: the data after the 16-byte header is returned
                // as is. An input shorter than 16 bytes makes the array size negative and throws.
                Byte[] decompressedBytesArr = new Byte[p_InBufferArr.Length - 16];
                System.Array.Copy(p_InBufferArr, 16, decompressedBytesArr, 0, (p_InBufferArr.Length - 16));
                p_StrValue = Encoding.UTF8.GetString(decompressedBytesArr);
                return true;
            }

            // Any other compression type is reported as a failure, with p_StrValue left null.
            return false;
        }
        #endregion
    }
}
