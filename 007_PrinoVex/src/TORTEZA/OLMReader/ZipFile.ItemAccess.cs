/*
 * Pulls single items out of a ZIP-based mailbox container on demand and hands them to callers or
 * to event handlers. Attachment bytes are found by start and end offsets into the container file
 * and read through readAttachmentBytes. addAttachment and ReadAttachment each replace the shared
 * m_objAttachProp field with a fresh AttachmentProperties before filling it. Local ZIP headers are
 * parsed field by field with BitConverter to find where an entry's data begins. Mails, calendar
 * items, contacts, tasks and notes are looked up by folder id in m_objFolderWiseList, built on
 * demand and optionally filtered; the list methods raise the matching event per item and return a
 * count. Serialize writes the reader's lookup tables in a fixed order, and most methods log
 * exceptions instead of throwing.
 */
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

using TORTEZA.MailExaminerCommon;

namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        /// <summary>
        /// Handles one ZIP entry named p_strFileName that may be an email attachment. Returns true
        /// whenever the name is a key of m_objEmailAttachmentEntries, even if reading its bytes
        /// failed and was only logged. Returns false when the name is unknown or the lookup itself
        /// throws. Bytes go into p_objData only when the attachment's first email path equals
        /// m_strCurrentEMLPath and the attachment filter allows it; otherwise p_objData keeps
        /// whatever the caller passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool addAttachment(FileStream p_objZipFileStream, string p_strFileName, ZipEntryOffset p_objOffsetEntry, ref byte[] p_objData)
        {
            string CURRENT_METHOD = "addAttachment";
            try
            {
                
                //CR#6720 adding attachment properties
                m_objAttachProp = new AttachmentProperties();
                // Entries are keyed by raw ZIP entry name; a name not present skips everything and
                // falls through to the final return false.
                if (m_objEmailAttachmentEntries.Contains(p_strFileName))
                {
                    try
                    {
                        // The cast throws if the stored value is not an AttachmentObject; the
                        // inner catch logs it and the method still returns true.
                        AttachmentObject l_objAttachObject = (AttachmentObject)m_objEmailAttachmentEntries[p_strFileName];
                        int ICount = l_objAttachObject.f_objMailObjects.Count;
                        // Only the first recorded file name is used; an empty f_objFileNames
                        // collection throws here and is logged by the inner catch.
                        string l_sAttachFileName = l_objAttachObject.f_objFileNames[0].ToString();
                        m_objAttachProp.StrFileName = l_sAttachFileName;    //CR#6720 changes
                        m_objAttachProp.StrRawFilePath = p_strFileName;     //CR#6720 changes

                        // Bytes are read and the offset entry is registered in objAttachTemp only
                        // when this attachment belongs to the mail currently being built. For any
                        // other mail, m_objAttachProp gets the names but no stream, length or
                        // offsets.
                        if (l_objAttachObject.f_objsEmailPaths[0].ToString() == m_strCurrentEMLPath)
                        {
                            m_objAttachProp.m_objFileStream = p_objZipFileStream;                                //CR#6720
                            // Length is the span between the offsets, e.g. StartOffset 4096 and
                            // EndOffset 6144 give 2048 bytes.
                            m_objAttachProp.LngFileLength = p_objOffsetEntry.EndOffset - p_objOffsetEntry.StartOffset; //CR#6720
                            m_objAttachProp.LngStartOffset = p_objOffsetEntry.StartOffset;                       //CR#6720
                            m_objAttachProp.LngEndOffset = p_objOffsetEntry.EndOffset;                           //CR#7416
                            // The shared zip stream's position is remembered so it can be put back
                            // after readAttachmentBytes moves it, leaving the caller's read
                            // position unchanged.
                            long saveOldPosition = p_objZipFileStream.Position;

                            //CR#12084 start
                            if (m_objScanParams != null && m_objScanParams.m_objGetParams != null && m_objScanParams.m_objGetParams.AttachFilter != null)
                            {
                                // With a filter present, ExcludeAll blocks both reads below, so
                                // p_objData is not filled; with neither flag set, the bytes are
                                // read here.
                                if (!m_objScanParams.m_objGetParams.AttachFilter.ExcludeAll && !m_objScanParams.m_objGetParams.AttachFilter.ExcludeSpecific)
                                {
                                    readAttachmentBytes(p_objZipFileStream, p_objOffsetEntry, ref p_objData);
                                }
                                
                                // With ExcludeSpecific, the bytes are read only if the
                                // attachment's extension is not found in ExtToExclude. The test is
                                // a case-insensitive substring search over the whole string, so an
                                // ExtToExclude of ".DOCX" also excludes the extension ".doc". This
                                // branch and the one above cannot both read, because the first
                                // requires ExcludeSpecific to be false.
                                if(m_objScanParams.m_objGetParams.AttachFilter.ExcludeSpecific && !(m_objScanParams.m_objGetParams.AttachFilter.ExtToExclude.ToLower().Contains(l_objAttachObject.f_sFileExtension.ToLower())))
                                {
                                    readAttachmentBytes(p_objZipFileStream, p_objOffsetEntry, ref p_objData);
                                }
                            }
                            else
                            {
                                // Without scan parameters, a GetParams object or an attachment
                                // filter, every attachment of the current mail is read.
                                readAttachmentBytes(p_objZipFileStream, p_objOffsetEntry, ref p_objData);
                            }
                            //CR#12084 end

                            p_objZipFileStream.Position = saveOldPosition;
                            objAttachTemp.Add(p_objOffsetEntry);        //CR#3303: Adding offsetEntry for deletion later
                        }
                        l_sAttachFileName = null;
                        l_objAttachObject = null;

                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                    }

                    finally
                    {
                        // GC.Collect runs for every attachment entry found in the table, whether
                        // or not its bytes were read.
                        GC.Collect();
                    }
                    return true;
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            finally
            {
                CURRENT_METHOD = null;
            }
            return false;
        }
        /// <summary>
        /// Loads one attachment in full for GetAttachment. It opens its own read-only FileStream on
        /// FileName rather than using a caller's stream, and copies name, size and extension into
        /// p_objAttachment. It mirrors the offsets into a fresh m_objAttachProp and puts the bytes
        /// from readAttachmentBytes into AsArray. When the stop flag is set, it returns before
        /// touching p_objAttachment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadAttachment(AttachmentEntry p_objZipFileEntry, ref Attachment p_objAttachment)
        {
            string CURRENT_METHOD = "ReadAttachment";
            try
            {
                if (m_bStopProcess)
                {
                    return;
                }
                // The stream is opened before the inner try, so a failure to open the container
                // reaches the outer catch and leaves p_objAttachment unchanged.
                FileStream l_objZipFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                //CR#6720 adding attachment properties
                m_objAttachProp = new AttachmentProperties();
                try
                {
                    
                    //CR#6720 adding attachment properties
                    m_objAttachProp.StrRawFilePath = p_objZipFileEntry.m_strRawFilePath;

                    string l_sAttachFileName = p_objZipFileEntry.m_strFileName;
                    p_objAttachment.FileName = p_objZipFileEntry.m_strFileName;
                    m_objAttachProp.LngFileLength = p_objZipFileEntry.m_objOffsetEntry.EndOffset - p_objZipFileEntry.m_objOffsetEntry.StartOffset;//CR#6720 adding attachment properties
                    try
                    {
                        // FileSize holds an int, so the long difference of the offsets is narrowed
                        // here. Any failure in this block or in GetExtension is swallowed and
                        // leaves FileSize or Extension unset.
                        p_objAttachment.FileSize = (int)(p_objZipFileEntry.m_objOffsetEntry.EndOffset - p_objZipFileEntry.m_objOffsetEntry.StartOffset);
                        p_objAttachment.Extension = Path.GetExtension(p_objZipFileEntry.m_strFileName);
                    }
                    catch (Exception)
                    {

                    }

                    m_objAttachProp.LngStartOffset = p_objZipFileEntry.m_objOffsetEntry.StartOffset; //CR#6720 adding attachment properties
                    m_objAttachProp.LngEndOffset = p_objZipFileEntry.m_objOffsetEntry.EndOffset;     //CR#7416

                    //Retrieve the content of the attachment into a byte buffer 
                    //taken from the attachment's offset in the zip container file

                    long saveOldPosition = l_objZipFileStream.Position;
                    /*CR#6720 Call move Move to ReadBytes method */
                    byte[] objAttachmentData = null;
                    // The local starts as null and is passed by ref, so AsArray receives whatever
                    // buffer readAttachmentBytes assigns, or null if it assigns none.
                    readAttachmentBytes(l_objZipFileStream, p_objZipFileEntry.m_objOffsetEntry, ref objAttachmentData);

                    p_objAttachment.AsArray = objAttachmentData;
                    objAttachmentData = null;

                    l_objZipFileStream.Position = saveOldPosition;
                    l_objZipFileStream.Close();
                }
                catch (Exception Ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                }
                finally
                {
                    // GC.Collect runs whether or not the read succeeded.
                    GC.Collect();
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            finally
            {

            }
            CURRENT_METHOD = null;
        }
        /// <summary>
        /// Attaches the file at p_strFilePath to the Chilkat.Email stored at index p_intCount in
        /// the attachment object's mail list. An index out of range, or a stored value that is not
        /// a Chilkat.Email, throws and is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addAttachmentEMLMail(AttachmentObject p_objAttachObject, int p_intCount, string p_strFilePath)
        {
            string CURRENT_METHOD = "addAttachmentEMLMail";
            try
            {
                
                Chilkat.Email l_objEmail = (Chilkat.Email)p_objAttachObject.f_objMailObjects[(Int32)p_intCount];
                l_objEmail.AddFileAttachment(p_strFilePath);

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            CURRENT_METHOD = null;
        }
        /// <summary>
        /// Reads p_intFileLength bytes from the reader's current position and stores them, decoded
        /// as UTF-8, as the entry's FileName, advancing the reader past the name.
        /// BinaryReader.ReadBytes returns fewer bytes at end of stream, so a truncated name is
        /// decoded from what was read. A negative length throws and is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initZipFileName(ZipFileEntry p_objZipEntry, int p_intFileLength, BinaryReader p_objzipFileBinReader)
        {
            string CURRENT_METHOD = "initZipFileName";
            byte[] bytesFileLength = null;
            try
            {
                bytesFileLength = new byte[p_intFileLength];
                bytesFileLength = p_objzipFileBinReader.ReadBytes(p_intFileLength);
                p_objZipEntry.FileName = Encoding.UTF8.GetString(bytesFileLength);
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            finally
            {
                bytesFileLength = null;
            }
        }
        /// <summary>
        /// Fills p_objZipEntry.Header from the local header fields that follow the signature, read
        /// at the reader's current position. The signature is not read but set to the fixed value,
        /// so the reader must already be past the four signature bytes. LOCAL_HEADER_SIZE bytes are
        /// consumed, and the parsed fields occupy the first 26 of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initZipLocalHeader(ZipFileEntry p_objZipEntry, BinaryReader p_objZipFileBinReader)
        {
            string CURRENT_METHOD = "initZipLocalHeader";
            byte[] temp = null;
            try
            {
                ZipLocalHeader header = new ZipLocalHeader();
                header.Signature = 0x04034b50;

                temp = p_objZipFileBinReader.ReadBytes(LOCAL_HEADER_SIZE);
                //CR#6720 Adding bytes move to local scope to specific
                {
                    try
                    {
                        // Offsets within temp: version 0, flag 2, method 4, time 6, date 8, CRC
                        // 10, compressed size 14, uncompressed size 18, name length 22, extra
                        // length 24.
                        int intLen = 0;
                        header.Version = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.GenPurposeFlag = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.CompressionMethod = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.LastModFileTime = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.LastModFileDate = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.Crc = BitConverter.ToInt32(temp, intLen);
                        intLen += 4;
                        header.CompressedSize = BitConverter.ToInt32(temp, intLen);
                        intLen += 4;
                        header.UncompressedSize = BitConverter.ToInt32(temp, intLen);
                        intLen += 4;
                        header.FileNameLength = BitConverter.ToInt16(temp, intLen);
                        intLen += 2;
                        header.ExtraFieldLength = BitConverter.ToInt16(temp, intLen);
                    }
                    catch (Exception Ex)
                    {
                        // If temp is too short, BitConverter throws inside this block. The error
                        // is logged, and the header is still stored below with only the fields
                        // parsed before the failure.
                        m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                    }
                    finally
                    {
                        temp = null;
                    }

                }

                p_objZipEntry.Header = header;
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
        }
        /// <summary>
        /// Parses the full 30-byte local header at p_objZipEntry.StartOffset, signature included,
        /// then reads the file name and skips the extra field. It then rewrites StartOffset on both
        /// arguments to the position where the entry's data begins. It opens and closes its own
        /// FileStream on FileName. Because StartOffset is overwritten, the entry must still hold
        /// the header offset when this is called; calling it again on the same entry starts from
        /// the data, not the header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void init_ZipLocalHeader(ref ZipEntryOffset p_objZipEntry, ref ZipLocalHeader p_objHeader)
        {
            // Log entries from this method carry the same label as those from initZipLocalHeader.
            string CURRENT_METHOD = "initZipLocalHeader";
            byte[] bytesCurrent = null;
            byte[] temp = null;
            FileStream l_objZipFileStream = null;
            BinaryReader l_objZipFileBinReader = null;
            try
            {
                // Preset so the field holds the expected signature value if the read below fails
                // before replacing it with the value from the file.
                p_objHeader.Signature = 0x04034b50;
                
                l_objZipFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                l_objZipFileStream.Position = p_objZipEntry.StartOffset;    //CR#6720 moved streaming code from main method
                l_objZipFileBinReader = new BinaryReader(l_objZipFileStream);
                bytesCurrent = new byte[30];
                // ReadBytes may return fewer than 30 bytes near the end of the file. In that case
                // a BitConverter call below throws, and the offsets in both arguments are left as
                // they were.
                bytesCurrent = l_objZipFileBinReader.ReadBytes(30);
                //CR#6720 Adding clearence of byte array.
                {

                    try
                    {
                        // Offsets within the 30 bytes: signature 0, version 4, flag 6, method 8,
                        // time 10, date 12, CRC 14, compressed size 18, uncompressed size 22, name
                        // length 26, extra length 28.
                        int intLen = 0;
                        p_objHeader.Signature = BitConverter.ToInt32(bytesCurrent, intLen);
                        intLen += 4;
                        p_objHeader.Version = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.GenPurposeFlag = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.CompressionMethod = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.LastModFileTime = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.LastModFileDate = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.Crc = BitConverter.ToInt32(bytesCurrent, intLen);
                        intLen += 4;
                        p_objHeader.CompressedSize = BitConverter.ToInt32(bytesCurrent, intLen);
                        intLen += 4;
                        p_objHeader.UncompressedSize = BitConverter.ToInt32(bytesCurrent, intLen);
                        intLen += 4;
                        p_objHeader.FileNameLength = BitConverter.ToInt16(bytesCurrent, intLen);
                        intLen += 2;
                        p_objHeader.ExtraFieldLength = BitConverter.ToInt16(bytesCurrent, intLen);

                        //CR#6720 Adding filename read and bin read close on local scope
                        {
                            try
                            {
                                temp = new byte[p_objHeader.FileNameLength];
                                // The name follows the fixed 30 bytes directly, so reading it
                                // advances the stream to the extra field. If this read fails, the
                                // extra field is skipped from wherever the stream stopped.
                                temp = l_objZipFileBinReader.ReadBytes(p_objHeader.FileNameLength);
                                p_objZipEntry.FileName = Encoding.UTF8.GetString(temp);

                            }
                            catch (Exception Ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                            }
                            finally
                            {
                                temp = null;
                            }
                        }

                        float l_sCompressedRatio = (float)p_objHeader.CompressedSize / (float)p_objHeader.UncompressedSize;

                        //Incrementing the ZipReader position by the length originally indicated in the ZIP entry header
                        //min zipentryheader 30 bytes
                        if (p_objHeader.ExtraFieldLength > 0)
                            l_objZipFileBinReader.BaseStream.Position = l_objZipFileBinReader.BaseStream.Position + p_objHeader.ExtraFieldLength;

                        //calculating offset 
                        p_objHeader.StartOffset = l_objZipFileStream.Position;
                        // Worked example: a header at offset 1000 with a 20-byte name and an
                        // 8-byte extra field gives 1000 + 30 + 20 + 8 = 1058, which becomes the
                        // new StartOffset.
                        p_objZipEntry.StartOffset = l_objZipFileStream.Position;
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                    }
                    finally
                    {
                        // This finally runs on every path through the inner try, so the stream is
                        // closed after parse failures as well.
                        l_objZipFileStream.Close();
                        l_objZipFileStream = null;
                        l_objZipFileBinReader = null;
                        bytesCurrent = null;
                        CURRENT_METHOD = null;
                        temp = null;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
        }
#region Methods for processing of mails,attachments,calendar,tasks,notes,contacts
        /// <summary>
        /// Returns the mail for p_objMailId, built by ReadMail2 from the entry stored under its
        /// folder id and mail id. p_objGetParams is passed through and is null from the overloads
        /// without it. Returns null when the stop flag is set, either id is absent from
        /// m_objFolderWiseList, or any step throws. The returned mail carries the caller's MailID
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mail processMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            string CURRENT_METHOD = "processMail";
            Mail mail = null;
            ZipFileObjectEntry l_objOestEntry = null;
            try
            {
                if (m_bStopProcess)
                {
                    return null;
                }
                // The folder key is checked first so the second indexer does not throw for an
                // unknown folder; both keys must be present.
                if (m_objFolderWiseList.ContainsKey(p_objMailId.m_objFolderID.m_strFolderID) && m_objFolderWiseList[p_objMailId.m_objFolderID.m_strFolderID].m_objMailList.ContainsKey(p_objMailId.m_strMailID))
                //Fetching mail from its folderwise list
                {
                    l_objOestEntry = m_objFolderWiseList[p_objMailId.m_objFolderID.m_strFolderID].m_objMailList[p_objMailId.m_strMailID];
                    //Fetching the full mail from offset entries on which ReadMail was called on addEntries
                    mail = ReadMail2(l_objOestEntry, p_objGetParams);
                    l_objOestEntry = null;
                    // If ReadMail2 returns null, this assignment throws and the catch logs it, so
                    // the method still returns null.
                    mail.m_objMailID = p_objMailId; //CR#12903 and other minor issues
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            finally
            {
                l_objOestEntry = null;
            }
            return mail;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mail GetMail(MailID p_objMailID)
        {
            // With no GetParams, ReadMail2 receives null for them.
            Mail l_objMail = processMail(null, p_objMailID);
            return l_objMail;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail l_objMail = processMail(p_objGetParams, p_objMailId);
            return l_objMail;
        }

        //method to Get All Mails
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetMailList(MailID[] p_objMailId)
        {
            // Builds each listed mail without GetParams and raises eMail for it. The count
            // includes every mail that processMail returned, whether or not an eMail handler is
            // attached. The stop flag is checked before the loop and before each id, so a stop
            // returns the count reached so far. A failure for one id is logged and the loop moves
            // on. A null array makes the foreach throw, which is logged, and 0 is returned.
            string CURRENT_METHOD = "GetMailList";
            Mail mail = null;
            uint _NoOfMails = 0;
            try
            {
                if (m_bStopProcess)
                {
                    return _NoOfMails;
                }
                foreach (MailID l_omailid in p_objMailId)
                {
                    try
                    {
                        if (m_bStopProcess)
                        {
                            break;
                        }
                        mail = null;
                        mail = processMail(null, l_omailid);
                        if (mail != null)
                        {
                            // The handler runs synchronously inside the loop, so the next mail is
                            // not built until it returns.
                            if (eMail != null)
                                eMail(mail);
                            _NoOfMails++;
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, e);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            CURRENT_METHOD = null;
            return _NoOfMails;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // Works like the overload above, but passes p_objGetParams to processMail for every
            // id. Per-id failures are logged with a "[foreach mail id]" suffix and skipped.
            string CURRENT_METHOD = "GetMailList";
            m_objLogFile.LogDebug("In: GetMailList with GetParams object");
            uint _NoOfMails = 0;
            Mail mail = null;
            try
            {
                if (m_bStopProcess)
                {
                    return _NoOfMails;
                }
                foreach (MailID l_omailid in p_objMailId)
                {
                    try
                    {
                        if (m_bStopProcess)
                        {
                            break;
                        }
                        mail = null;
                        mail = processMail(p_objGetParams, l_omailid);
                        if (mail != null)
                        {
                            if (eMail != null)
                                eMail(mail);
                            _NoOfMails++;
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[foreach mail id]", e);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                mail = null;
                CURRENT_METHOD = null;
            }
            return _NoOfMails;
        }
        /// <summary>
        /// Returns the attachment stored under the id's m_strAttachmentID, loaded by
        /// ReadAttachment. If its extension is .eml or .msg, compared case-insensitively, it is
        /// passed to processEmbeddedAttachment with the entry's folder path. Null is returned only
        /// when the stop flag is set, the id is unknown, or the lookup throws. Once the id is
        /// found, an Attachment object is returned even if reading its bytes failed, because
        /// ReadAttachment logs those errors itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Attachment GetAttachment(AttachmentID p_objAttachmentId)
        {
            string CURRENT_METHOD = "GetAttachment";
            Attachment l_objAttachment = null;
            AttachmentEntry l_objAttachentry = null;
            try
            {
                if (m_bStopProcess)
                {
                    return null;
                }
                if (m_objAttachmentsList.ContainsKey(p_objAttachmentId.m_strAttachmentID))
                //Fetching attachment list from its attachmentlist
                {
                    l_objAttachentry = m_objAttachmentsList[p_objAttachmentId.m_strAttachmentID];
                    l_objAttachment = new Attachment();
                    ReadAttachment(l_objAttachentry, ref l_objAttachment); //Fetching the full attachment from offset entries on which ReadMail was called on addEntries
                    try
                    {
                        // A null Extension, left when ReadAttachment could not set it, throws in
                        // ToLower, and the embedded-item step is then silently skipped.
                        if (l_objAttachment.Extension.ToLower().Equals(".eml") || l_objAttachment.Extension.ToLower().Equals(".msg"))         //CR#6780 Embedded Attachment
                            processEmbeddedAttachment(ref l_objAttachment, l_objAttachentry.m_sFolderPath);                                     //CR#6720 Adding attachment properties
                    }
                    catch (Exception)
                    {
                    }

                    l_objAttachment.Attachment_ID = p_objAttachmentId;
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                l_objAttachentry = null;
                CURRENT_METHOD = null;
            }
            return l_objAttachment;
        }

        /// <summary>
        /// Loads each listed attachment through GetAttachment and returns how many came back
        /// non-null; this method keeps only the count. It stops early once the stop flag is set,
        /// and a null array is logged and returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentId)
        {
            string CURRENT_METHOD = "GetAttachmentsFromAttachmentIds";
            uint uintResult = 0;
            try
            {
                if (m_bStopProcess)
                {
                    return uintResult;
                }
                foreach (AttachmentID l_oAI in p_objAttachmentId)
                {
                    if (m_bStopProcess)
                    {
                        break;
                    }
                    // Each attachment that comes back non-null is counted.
                    if (GetAttachment(l_oAI) != null)
                        uintResult++;
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main Method]", Ex);
            }
            finally
            {
                CURRENT_METHOD = null;
            }
            return uintResult;
        }
        /// <summary>
        /// Looks for entries in the folder's calendar list whose m_objIdList holds the
        /// appointment's unique id. It builds the item with CreateCalendarOnDemand, using the
        /// GetParams mode or Mode.EXTRACT when GetParams is null, and sets it to null if an enabled
        /// calendar filter rejects it. The loop has no break, so it walks every entry in the
        /// folder. When several entries hold the id, the last match decides the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objAppointmentId)
        {
            string CURRENT_METHOD = "GetCalendar";
            AppointmentItem l_objCalendarItem = null;
            ZipFileObjectEntry l_objOestEntry = null;
            Stopwatch l_objtimer = new Stopwatch();
            try
            {
                l_objtimer.Start();
                if (m_bStopProcess)
                {
                    return null;
                }
                String l_sId = p_objAppointmentId.GetUniqueID();
                if (m_objFolderWiseList.ContainsKey(p_objAppointmentId.m_objFolderID.m_strFolderID))
                {
                    PrinoVexDictEnum<String, ZipFileObjectEntry> l_objEnLPCalendar = m_objFolderWiseList[p_objAppointmentId.m_objFolderID.m_strFolderID].m_objListCalendar.GetEnumerator();
                    l_objEnLPCalendar.Reset();
                    // The stop flag in the loop condition ends the scan early, and the method
                    // returns whatever item was built so far.
                    while (l_objEnLPCalendar.MoveNext() && !m_bStopProcess)
                    {
                        KeyValuePair<String, ZipFileObjectEntry> l_sKVP = (KeyValuePair<String, ZipFileObjectEntry>)l_objEnLPCalendar.Current;
                        l_objOestEntry = (ZipFileObjectEntry)l_sKVP.Value;
                        if (l_objOestEntry.m_objIdList.ContainsKey(l_sId))
                        {
                            // A new item is created for each matching entry, so an earlier match
                            // is replaced when a later one is found.
                            l_objCalendarItem = new AppointmentItem();//CR#6720
                            CreateCalendarOnDemand((ZipFileObjectEntry)l_objOestEntry, p_objAppointmentId, ref l_objCalendarItem, p_objGetParams != null ? p_objGetParams.EnumMode : Mode.EXTRACT);
                            //This method create the calander object when corresponding key found

                            //Applying filters for calander
                            if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsCalFilter)
                            {
                                bool isApplyResult = false;
                                SysReader2CommanMethods l_objCommanMethod = new SysReader2CommanMethods();
                                // applyFilter reports through the ref flag whether the item
                                // passes; false discards the built item.
                                l_objCommanMethod.applyFilter(ref isApplyResult, p_objGetParams, l_objCalendarItem, MailItemType.APPOINTMENT);
                                l_objCommanMethod = null;
                                if (!isApplyResult)
                                {
                                    l_objCalendarItem = null;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Mail method]", Ex);
            }
            CURRENT_METHOD = null;
            return l_objCalendarItem;
        }
        /// <summary>
        /// Finds a contact the same way GetCalendar finds an appointment, but without GetParams or
        /// filtering. It stops at the first entry whose id list holds the contact's unique id and
        /// sets Contact_ID on the built item. An unknown folder, no match, or the stop flag returns
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContactItem GetContactObject(ContactID p_objContactID)
        {
            string CURRENT_METHOD = "GetContactObject";
            ContactItem l_objContact = null;
            ZipFileObjectEntry l_objOestEntry = null;
            String l_sId = null;
            try
            {
                if (m_bStopProcess)
                {
                    return null;
                }
                l_sId = p_objContactID.GetUniqueID();
                if (m_objFolderWiseList.ContainsKey(p_objContactID.m_objFolderID.m_strFolderID))
                {
                    PrinoVexDictEnum<String, ZipFileObjectEntry> l_objEnLPContact = m_objFolderWiseList[p_objContactID.m_objFolderID.m_strFolderID].m_objListContact.GetEnumerator();
                    l_objEnLPContact.Reset();
                    while (l_objEnLPContact.MoveNext() && !m_bStopProcess)
                    {
                        KeyValuePair<String, ZipFileObjectEntry> l_sKVP = (KeyValuePair<String, ZipFileObjectEntry>)l_objEnLPContact.Current;
                        l_objOestEntry = (ZipFileObjectEntry)l_sKVP.Value;
                        if (l_objOestEntry.m_objIdList.ContainsKey(l_sId))
                        {
                            l_objContact = new ContactItem();//CR#6720
                            CreateContactOnDemand((ZipFileObjectEntry)l_objOestEntry, p_objContactID, ref l_objContact);
                            //This method create the Contact object when corresponding key found

                            l_objContact.Contact_ID = p_objContactID;
                            // Breaking at the first match means later entries in the folder
                            // holding the same id are never used.
                            break;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main Method]", Ex);
            }
            finally
            {
            }
            CURRENT_METHOD = null;
            return l_objContact;
        }
        /// <summary>
        /// Finds the first task entry in the folder whose id list holds the task's unique id,
        /// builds it with CreateTaskOnDemand and sets Task_ID. It returns null instead if an
        /// enabled task filter rejects the task. Every branch inside the match ends the scan, so
        /// later entries are never examined.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskItem GetTaskObject(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            string CURRENT_METHOD = "GetTaskObject";
            TaskItem l_objTask = null;
            ZipFileObjectEntry l_objOestEntry = null;
            try
            {
                if (m_bStopProcess)
                {
                    return null;
                }
                String l_sId = p_objTaskID.GetUniqueID();
                if (m_objFolderWiseList.ContainsKey(p_objTaskID.m_objFolderID.m_strFolderID))
                {
                    PrinoVexDictEnum<String, ZipFileObjectEntry> l_objEnLPTask = m_objFolderWiseList[p_objTaskID.m_objFolderID.m_strFolderID].m_objListTask.GetEnumerator();
                    l_objEnLPTask.Reset();
                    while (l_objEnLPTask.MoveNext() && !m_bStopProcess)
                    {
                        KeyValuePair<String, ZipFileObjectEntry> l_sKVP = (KeyValuePair<String, ZipFileObjectEntry>)l_objEnLPTask.Current;
                        l_objOestEntry = (ZipFileObjectEntry)l_sKVP.Value;
                        if (l_objOestEntry.m_objIdList.ContainsKey(l_sId))
                        {
                            l_objTask = new TaskItem();//CR#6720
                            CreateTaskOnDemand(l_objOestEntry, p_objTaskID, ref l_objTask);
                            //This method create the task object when corresponding key found

                            l_objTask.Task_ID = p_objTaskID;

                            //applying filter
                            if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsTaskFilter)
                            {
                                bool isApplyResult = false;
                                SysReader2CommanMethods l_objCommanMethod = new SysReader2CommanMethods();
                                l_objCommanMethod.applyFilter(ref isApplyResult, p_objGetParams, l_objTask, MailItemType.TASK);
                                l_objCommanMethod = null;
                                if (isApplyResult)
                                    break;
                                else
                                {
                                    l_objTask = null;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                l_objOestEntry = null;
                CURRENT_METHOD = null;
            }
            return l_objTask;
        }
        /// <summary>
        /// Builds each listed note through getNote and passes it to eNote. Unlike GetMailList, a
        /// note is counted only when an eNote handler is attached, so with no handler the result is
        /// 0 even if notes were found. There is no stop check here, but getNote returns null once
        /// the stop flag is set, so the remaining ids yield nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 getNoteList(GetParams p_objGetParams, NoteID[] p_objNoteID)
        {
            String CURRENT_METHOD = "getNoteList";
            uint l_uintNotesFound = 0;
            NoteItem l_objNoteItem = null;
            try
            {
                foreach (NoteID l_objNoteId in p_objNoteID)
                {
                    l_objNoteItem = getNote(p_objGetParams, l_objNoteId);
                    if (eNote != null && l_objNoteItem != null)
                    {
                        eNote(l_objNoteItem);
                        l_uintNotesFound++;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
            }
            finally
            {
                l_objNoteItem = null;
            }
            return l_uintNotesFound;
        }
        /// <summary>
        /// Returns the first note in the folder's note list whose entry id list holds the note's
        /// unique id, built with createNoteOnDemand and given Note_ID. An unknown folder, no match,
        /// the stop flag, or an exception returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoteItem getNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            String CURRENT_METHOD = "getNote";
            NoteItem l_objNote = null;
            ZipFileObjectEntry l_objOestEntry = null;
            try
            {
                if (m_bStopProcess)
                {
                    return null;
                }
                String l_sId = p_objNoteID.GetUniqueID();
                if (m_objFolderWiseList.ContainsKey(p_objNoteID.m_objFolderID.m_strFolderID))
                {
                    //CR#5229
                    PrinoVexDictEnum<String, ZipFileObjectEntry> l_objEnLPNote = m_objFolderWiseList[p_objNoteID.m_objFolderID.m_strFolderID].m_objListNote.GetEnumerator();
                    l_objEnLPNote.Reset();
                    while (l_objEnLPNote.MoveNext() && !m_bStopProcess)
                    {
                        KeyValuePair<String, ZipFileObjectEntry> l_sKVP = (KeyValuePair<String, ZipFileObjectEntry>)l_objEnLPNote.Current;
                        l_objOestEntry = (ZipFileObjectEntry)l_sKVP.Value;
                        if (l_objOestEntry.m_objIdList.ContainsKey(l_sId)) //CR#5229
                        {
                            l_objNote = new NoteItem();//CR#6720
                            createNoteOnDemand((ZipFileObjectEntry)l_objOestEntry, p_objNoteID, ref l_objNote);
                            //This method create the note object when corresponding key found

                            l_objNote.Note_ID = p_objNoteID;
                            break;
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            return l_objNote;
        }
        /// <summary>
        /// Calls GetCalendar for each id and raises eCalendar for every non-null item. As in
        /// getNoteList, an item counts only when an eCalendar handler is attached. A null array is
        /// logged and returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalenaderID)
        {
            string CURRENT_METHOD = "GetCalendarList";
            uint l_uintCalendarsFound = 0;
            AppointmentItem l_objCalendarItem = null;
            try
            {
                foreach (AppointmentID l_objCalendarId in p_objCalenaderID)
                {
                    l_objCalendarItem = GetCalendar(p_objGetParams, l_objCalendarId);
                    if (eCalendar != null && l_objCalendarItem != null)
                    {
                        eCalendar(l_objCalendarItem);
                        l_uintCalendarsFound++;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                l_objCalendarItem = null;
            }
            return l_uintCalendarsFound;
        }
        /// <summary>
        /// Calls GetContactObject for each id and raises eContact for every non-null contact. A
        /// contact counts only when an eContact handler is attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 GetContactList(ContactID[] p_objContactID)
        {
            string CURRENT_METHOD = "GetContactList";
            uint l_uintContactsFound = 0;
            ContactItem l_objContactItem = null;
            try
            {
                foreach (ContactID l_objContactId in p_objContactID)
                {
                    l_objContactItem = GetContactObject(l_objContactId);
                    if (eContact != null && l_objContactItem != null)
                    {
                        eContact(l_objContactItem);
                        l_uintContactsFound++;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                l_objContactItem = null;
            }
            return l_uintContactsFound;
        }
        /// <summary>
        /// Calls GetTaskObject with p_objGetParams for each id and raises eTask for every task that
        /// passed any filter. A task counts only when an eTask handler is attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt32 GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskId)
        {
            string CURRENT_METHOD = "GetTaskList";
            uint l_uintTasksFound = 0;
            TaskItem l_objTaskItem = null;
            try
            {
                foreach (TaskID l_objTaskid in p_objTaskId)
                {
                    l_objTaskItem = GetTaskObject(p_objGetParams, l_objTaskid);
                    if (eTask != null && l_objTaskItem != null)
                    {
                        eTask(l_objTaskItem);
                        l_uintTasksFound++;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD + "[Main method]", Ex);
            }
            finally
            {
                l_objTaskItem = null;
            }
            return l_uintTasksFound;
        }
#endregion
#region Serialize and Deserialize
        /// <summary>
        /// Writes the reader's state to p_strSerialiseFilePath with BinaryFormatter as eight
        /// consecutive objects: reader id, FileName, m_sPathToSave, folder list, attachment list,
        /// folder-wise list, scan object and mailbox. Reading the file back must deserialize them
        /// in this same order. Returns false when the stop flag is set, when m_sPathToSave is null
        /// or empty, or when any step throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Serialize(string p_strSerialiseFilePath, ref Guid p_oReaderId)
        {
            string CURRENT_METHOD = "Serialize";
            Stream stream = null;
            BinaryFormatter b = null;
            string l_sPath = null;
            try
            {
                if (m_bStopProcess)
                {
                    return false;
                }
                b = new BinaryFormatter();
                l_sPath = m_sPathToSave;
                // m_sPathToSave must be set even though the output goes to p_strSerialiseFilePath;
                // its value is also written into the stream below.
                if (string.IsNullOrEmpty(l_sPath))
                {
                    return false;
                }
                //CR#6297
                l_sPath = p_strSerialiseFilePath;
                // FileMode.Create replaces any existing file. If a later Serialize call throws,
                // the objects already written stay in the file, which is still closed in finally.
                stream = File.Open(l_sPath, FileMode.Create);
                // Every object graph written here must be serializable by BinaryFormatter;
                // otherwise it throws, and the catch turns that into false.
                b.Serialize(stream, p_oReaderId);
                b.Serialize(stream, FileName);
                b.Serialize(stream, m_sPathToSave);
                b.Serialize(stream, m_objFolderList);
                b.Serialize(stream, m_objAttachmentsList);
                b.Serialize(stream, m_objFolderWiseList);
                b.Serialize(stream, m_objScanObject);
                b.Serialize(stream, m_objMailbox);
                return true;
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CURRENT_METHOD, Ex);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                CURRENT_METHOD = null;
            }
        }
#endregion
    }
}
