/*
 * Reads ZIP local headers straight from a FileStream and turns the entries into mail, calendar,
 * task, contact and note items. An entry's end is not taken from its header sizes; instead the
 * bytes after the header are scanned, as hex text, for the next marker string. DeQueueFileEntry
 * takes queued ZipEntryOffset records, fills their local header through SetLocalHeader and routes
 * each by path through Read_FileEntry to ReadMail, the attachment table or the XML builders,
 * passing calendar, task and contact entries through shared fields. GetXmlData loads an entry's
 * XML and sets the shared folderPath field that ReadMail and ReadMail2 read afterwards, so it must
 * run first in each. m_bStopProcess is checked at the start of each step so a stop request ends
 * work early.
 */
using System;
using TORTEZA.SysMessagingItems;
using System.IO;
using System.Xml;
using TORTEZA.SysReader2Helper;
using System.Text;
using Logger;
using TORTEZA.MailExaminerCommon;
using System.Collections;
using Chilkat;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        /// <summary>
        /// Read ZIpFile Entry
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ZipFileEntry readZipFileEntry(FileStream p_objzipFile)
        {
            // Parses one ZIP local header at the stream's current position and returns a
            // ZipFileEntry whose Header.StartOffset and EndOffset bracket its data. It returns
            // null when neither signature matches or when an error occurs, and errors are logged.
            // The data end is found by scanning forward for the next marker string, not from the
            // header's size fields. Both branches below do the same work; the first accepts a
            // leading 0x08074B50 signature, and only on the very first call.
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;
            const int CHUNKSIZE = ZipFile.CHUNKSIZE;
            // After a chunk with no marker, the stream steps back this many bytes, so consecutive
            // chunks overlap by 7 bytes. A marker of up to 8 bytes that is split across a chunk
            // boundary is then seen whole in the next chunk.
            const int PKFILE_OFFSET = 7;
            byte[] buf = null;
            // Holds each chunk as uppercase hex text. Once the dashes are removed there are two
            // characters per byte, so character index i maps to byte i/2 of the chunk.
            StringBuilder m_sb = new StringBuilder();
            bool eof;
            BinaryReader objBR = null;
            ZipFileEntry objZFileEntry = null;
            try
            {

                int dataRead;

                // The reader is never disposed; the finally block only drops the reference.
                // Disposing a BinaryReader would also close p_objzipFile.
                objBR = new BinaryReader(p_objzipFile);
                // 0x04034B50 is the ZIP local file header signature "PK\x03\x04" read
                // little-endian. 0x08074B50 is the ZIP "PK\x07\x08" signature, handled here only
                // at the first read and only when a local header follows it immediately.
                // ReadUInt32 throws when fewer than four bytes remain, and that exception ends up
                // in the catch below.
                uint pk = objBR.ReadUInt32();
                if (bFirstTime && pk == 0x08074B50)
                {
                    // Cleared on both paths, so a later 0x08074B50 is no longer treated as a
                    // leading signature and yields null.
                    bFirstTime = false;
                    int versionNo = objBR.ReadInt32();
                    if (versionNo == 0x04034B50)
                    {
                        // Get offset entry if file found.
                        objZFileEntry = new ZipFileEntry();
                        // The header has to be read before the name, because the name's length
                        // comes from Header.FileNameLength.
                        initZipLocalHeader(objZFileEntry, objBR);
                        initZipFileName(objZFileEntry, objZFileEntry.Header.FileNameLength, objBR);
                        // Percentage saved by compression. For example, compressed 250 and
                        // uncompressed 1000 give (1 - 0.25) * 100 = 75. The float division does
                        // not throw when the uncompressed size is 0; it produces infinity or NaN
                        // instead.
                        objZFileEntry.CompressRatio = (1 - (float)objZFileEntry.Header.CompressedSize / (float)objZFileEntry.Header.UncompressedSize) * 100;
                        if (objZFileEntry.Header.ExtraFieldLength > 0)
                        {
                            // Skips the extra field so the position lands on the first byte of the
                            // entry's data.
                            objBR.BaseStream.Position = objBR.BaseStream.Position + objZFileEntry.Header.ExtraFieldLength;
                        }
                        // Start of the entry's data, just past the name and extra field; the scan
                        // below begins here.
                        objZFileEntry.Header.StartOffset = p_objzipFile.Position;


                        eof = false;
                        bool bFoundHeader = false;
                        bool bEndOfFile = false;
                        buf = null;
                        while (!bFoundHeader)
                        {
                            // Reads a full chunk only when more than CHUNKSIZE bytes remain.
                            // Otherwise it reads everything left and marks this as the last pass.
                            if ((p_objzipFile.Position + CHUNKSIZE) < p_objzipFile.Length)
                            {
                                buf = objBR.ReadBytes(CHUNKSIZE);
                                // Bytes 50 4B 03 become "50-4B-03", and after the Replace below
                                // "504B03", keeping two characters per byte.
                                m_sb.Append(BitConverter.ToString(buf));
                                dataRead = CHUNKSIZE;
                            }
                            else
                            {
                                // For example, at position 900 in a 1000-byte file this reads the
                                // final 100 bytes.
                                dataRead = (int)(p_objzipFile.Length - p_objzipFile.Position);
                                buf = objBR.ReadBytes(dataRead);
                                m_sb.Append(BitConverter.ToString(buf));
                                bEndOfFile = true;
                            }
                            buf = null;
                            m_sb = m_sb.Replace("-", "");
                            int indexFound = 0;
                            // f_strMarkers holds hex text patterns. When both occur in the chunk,
                            // the lower index wins, so the stream stops at whichever marker comes
                            // first.
                            if (m_sb.ToString().Contains(f_strMarkers[0]) || m_sb.ToString().Contains(f_strMarkers[1]))
                            {
                                if (m_sb.ToString().Contains(f_strMarkers[0]))
                                {
                                    indexFound = m_sb.ToString().IndexOf(f_strMarkers[0]);
                                    bFoundHeader = true;
                                }
                                if (m_sb.ToString().Contains(f_strMarkers[1]))
                                {
                                    if (bFoundHeader)
                                    {
                                        if (indexFound > m_sb.ToString().IndexOf(f_strMarkers[1]))
                                        {
                                            indexFound = m_sb.ToString().IndexOf(f_strMarkers[1]);
                                        }
                                    }
                                    else
                                    {
                                        bFoundHeader = true;
                                        indexFound = m_sb.ToString().IndexOf(f_strMarkers[1]);
                                    }
                                }
                                // Returns to the chunk's first byte, then moves forward by half
                                // the character index. Example: with dataRead = 100 and a marker
                                // at character 40, the seek is -100 + 20 = -80, leaving the
                                // position on byte 20 of the chunk, the marker's first byte.
                                p_objzipFile.Seek((-dataRead + indexFound / 2), SeekOrigin.Current);
                            }
                            // The last chunk ends the scan whether or not a marker was found. With
                            // no marker the position stays at the end of the file, and that
                            // becomes EndOffset.
                            if (bEndOfFile || eof)
                            {
                                break;
                            }
                            if (!bFoundHeader)
                            {
                                // Steps back so the next chunk overlaps this one by PKFILE_OFFSET
                                // bytes.
                                p_objzipFile.Seek((-PKFILE_OFFSET), SeekOrigin.Current);
                            }
                            // Empties the text so each pass searches only its own chunk plus the
                            // overlap.
                            m_sb.Length = 0;
                        }

                        // EndOffset is the first byte of the marker that was found, or the file
                        // length when none was found.
                        objZFileEntry.Header.EndOffset = p_objzipFile.Position;
                        // Returns to the data start, so every entry except an attachment file is
                        // handed back with the stream on its data.
                        p_objzipFile.Seek(objZFileEntry.Header.StartOffset, SeekOrigin.Begin);

                        //[Added In Version 39.0 Migration Related to Extract Attchment liek 8.3 format .
                        if (objZFileEntry.FileName.Contains("com.microsoft.__Attachments") && !objZFileEntry.FileName.EndsWith("/"))
                        {
                            // Files under the attachments folder, that is, names not ending in
                            // "/", are stepped over, leaving the stream at EndOffset for the next
                            // header read.
                            p_objzipFile.Position += (int)(objZFileEntry.Header.EndOffset - objZFileEntry.Header.StartOffset);
                        }
                        return objZFileEntry;
                    }
                }
                else if (pk == 0x04034B50)
                {
                    // Same parsing and scan as the branch above, for a stream that sits directly
                    // on a local header.
                    bFirstTime = false;
                    // Get offset entry if file found.
                    objZFileEntry = new ZipFileEntry();
                    initZipLocalHeader(objZFileEntry, objBR);
                    initZipFileName(objZFileEntry, objZFileEntry.Header.FileNameLength, objBR);
                    objZFileEntry.CompressRatio = (1 - (float)objZFileEntry.Header.CompressedSize / (float)objZFileEntry.Header.UncompressedSize) * 100;
                    if (objZFileEntry.Header.ExtraFieldLength > 0)
                    {
                        objBR.BaseStream.Position = objBR.BaseStream.Position + objZFileEntry.Header.ExtraFieldLength;
                    }
                    objZFileEntry.Header.StartOffset = p_objzipFile.Position;


                    eof = false;
                    bool bFoundHeader = false;
                    bool bEndOfFile = false;
                    m_sb = new StringBuilder();
                    buf = null;
                    while (!bFoundHeader)
                    {
                        if ((p_objzipFile.Position + CHUNKSIZE) < p_objzipFile.Length)
                        {
                            buf = objBR.ReadBytes(CHUNKSIZE);
                            m_sb.Append(BitConverter.ToString(buf));
                            dataRead = CHUNKSIZE;
                        }
                        else
                        {
                            dataRead = (int)(p_objzipFile.Length - p_objzipFile.Position);
                            buf = objBR.ReadBytes(dataRead);
                            m_sb.Append(BitConverter.ToString(buf));
                            bEndOfFile = true;
                        }
                        m_sb = m_sb.Replace("-", "");
                        int indexFound = 0;
                        if (m_sb.ToString().Contains(f_strMarkers[0]) || m_sb.ToString().Contains(f_strMarkers[1]))
                        {
                            if (m_sb.ToString().Contains(f_strMarkers[0]))
                            {
                                indexFound = m_sb.ToString().IndexOf(f_strMarkers[0]);
                                bFoundHeader = true;
                            }
                            if (m_sb.ToString().Contains(f_strMarkers[1]))
                            {
                                if (bFoundHeader)
                                {
                                    if (indexFound > m_sb.ToString().IndexOf(f_strMarkers[1]))
                                    {
                                        indexFound = m_sb.ToString().IndexOf(f_strMarkers[1]);
                                    }
                                }
                                else
                                {
                                    bFoundHeader = true;
                                    indexFound = m_sb.ToString().IndexOf(f_strMarkers[1]);
                                }
                            }
                            p_objzipFile.Seek((-dataRead + indexFound / 2), SeekOrigin.Current);
                        }
                        if (bEndOfFile || eof)
                        {
                            break;
                        }
                        if (!bFoundHeader)
                        {
                            p_objzipFile.Seek((-PKFILE_OFFSET), SeekOrigin.Current);
                        }
                        m_sb.Length = 0;
                    }

                    objZFileEntry.Header.EndOffset = p_objzipFile.Position;
                    p_objzipFile.Seek(objZFileEntry.Header.StartOffset, SeekOrigin.Begin);
                    // Following condition added on 16-Nov-2014 for Migration issue.
                    if (objZFileEntry.FileName.Contains("com.microsoft.__Attachments") && !objZFileEntry.FileName.EndsWith("/"))
                    {
                        p_objzipFile.Position += (int)(objZFileEntry.Header.EndOffset - objZFileEntry.Header.StartOffset);
                    }
                    return objZFileEntry;
                }
            }
            catch (Exception e)
            {
                // Any read or seek failure is logged and ends with a null return.
                m_objLogFile.LogError(
              CLASS_NAME, FUNCTION_NAME,
            e);
            }
            finally
            {
                objBR = null;
                buf = null;
                m_sb = null;
            }
            // Reached when the signature matches neither case, including a leading 0x08074B50 not
            // followed by a local header, or after a logged exception.
            return null;
        }

        /// <summary>
        /// DeQueue the File entry stored in queue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeQueueFileEntry()
        {
            // Worker loop that drains m_objQueue of ZipEntryOffset records and hands each to
            // Read_FileEntry. It uses one read-only FileStream of its own, opened with
            // FileShare.Read and closed in finally. While m_breadQueue is true it processes items,
            // or blocks on m_objDqueueWaitEvent when the queue is empty. Once m_breadQueue turns
            // false it processes whatever is still queued. On exit it signals m_objDqueueEvent.
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;
            FileStream objfs = null;
            ZipEntryOffset objZipEntry = null;
            try
            {
                objfs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                while (m_breadQueue)
                {
                    try
                    {
                        // Checked before each dequeue, so a stop leaves the remaining items in the
                        // queue.
                        if (m_bStopProcess)
                            break;
                        if (m_objQueue != null && m_objQueue.Count > 0)
                        {
                            objZipEntry = null;
                            objZipEntry = (ZipEntryOffset)m_objQueue.Dequeue();
                            if (objZipEntry != null)
                            {
                                Read_FileEntry(objfs, objZipEntry);
                                // Progress is how far into the file the entry's data ends. For
                                // example, EndOffset 512000 in a 1024000-byte file gives 0.5,
                                // reported as 50. Values of 0 or above 100 are not reported.
                                float pct = ((float)objZipEntry.EndOffset / (float)objfs.Length);
                                int p = (int)(pct * 100);
                                if (p > 0 && 100 >= p && ePecentage != null)
                                {
                                    ePecentage(p);
                                }
                            }
                            objZipEntry = null;
                        }
                        else
                        {
                            // Wait for new queue item to be added
                            m_objDqueueWaitEvent.WaitOne();
                            // Reset after waking so the next pass with an empty queue blocks again
                            // rather than passing straight through a still-signalled event.
                            m_objDqueueWaitEvent.Reset();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one entry is logged, and the loop carries on with the next
                        // item.
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[1st while loop] :: ", e);
                        if (objZipEntry.FileName != null)
                            m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, "File Name::" + objZipEntry.FileName);
                    }
                }

                // Needed to increase performance when stopping indexing.
                if (m_objQueue != null && m_objQueue.Count > 0)
                {
                    // Processes entries still queued after m_breadQueue went false, so they are
                    // not left unread unless a stop is requested.
                    while (m_objQueue.Count > 0)
                    {
                        try
                        {
                            if (m_bStopProcess)
                                break;
                            objZipEntry = null;
                            objZipEntry = (ZipEntryOffset)m_objQueue.Dequeue();
                            if (objZipEntry != null)
                            {
                                Read_FileEntry(objfs, objZipEntry);
                                float pct = ((float)objZipEntry.EndOffset / (float)objfs.Length);
                                int p = (int)(pct * 100);
                                if (p > 0 && 100 >= p && ePecentage != null)
                                {
                                    ePecentage(p);
                                }
                            }
                            objZipEntry = null;
                        }
                        catch (Exception e)
                        {
                            m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[2nd while loop]", e);
                            if (objZipEntry.FileName != null)
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, "File Name::" + objZipEntry.FileName);
                        }
                    }
                }
                m_objLogFile.LogInformation("-------------- Migration Stop Time ----------- ::" + DateTime.Now.ToString());
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Main Method]", e);
            }
            finally
            {
                // Reports 100 whenever the run was not stopped, even when an exception ended the
                // method.
                if (ePecentage != null && !m_bStopProcess)
                {
                    ePecentage(100);
                }
                if (objfs != null)
                    objfs.Close();
                objfs = null;

                objZipEntry = null;
                FUNCTION_NAME = null;
                // m_objDqueueEvent is signalled only after the stream is closed. The wait event is
                // reset so a later run starts with it unsignalled.
                m_objDqueueEvent.Set();
                m_objDqueueWaitEvent.Reset();
            }
        }

        /// <summary>
        /// Read File entry from Offset Entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadFileEntry(FileStream p_objZipFileStream, ZipEntryOffset p_objOffsetEntry)
        {
            // Routes one entry to a handler by its path, as Read_FileEntry does, but with some
            // differences. It does not fill the local header first, does not consult the
            // m_objScanObject type flags and has no Notes.xml branch. It also leaves the calendar,
            // task and contact fields set after their builder runs. Each handler's failure is
            // logged and swallowed.
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;
            try
            {
                if (m_bStopProcess)
                    return;
                if (p_objOffsetEntry != null)
                {
                    #region Searching for type of item.
                    try
                    {
                        // Only this cleaned name is used for the message-attachment test; the
                        // later branches test the raw FileName.
                        string strFileName = ReplaceSpecialChar(p_objOffsetEntry.FileName);

                        if (System.IO.Path.GetFileName(strFileName).StartsWith("__message_attachment__"))
                        {
                            try
                            {
                                strFileName = null;
                                ReadMail(p_objZipFileStream, p_objOffsetEntry);
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ In __message_attachment__]", e);
                            }
                        }
                        //Following lines inserted on 19-jul-2009 To identify the files in Attachments Folder.
                        else if (p_objOffsetEntry.FileName.Contains("com.microsoft.__Attachments") && !p_objOffsetEntry.FileName.EndsWith("/"))
                        {
                            try
                            {
                                strFileName = null;
                                // Records the entry, keyed by itself with its path as the value.
                                // No data is read here.
                                m_objAttachmentEntries.Add(p_objOffsetEntry, p_objOffsetEntry.FileName);
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ In com.microsoft.__Attachments]", e);
                            }
                        }
                        // Search for Calendar entry.
                        else if (p_objOffsetEntry.FileName.Contains("Calendar.xml"))
                        {
                            try
                            {
                                strFileName = null;
                                // CreateCalendars receives only the stream, so the entry must be
                                // placed in m_objCalendarXML before the call.
                                m_objCalendarXML = p_objOffsetEntry;
                                CreateCalendars(p_objZipFileStream);
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ In Calendar.xml]", e);
                            }
                        }
                        // Search for Task entry.
                        else if (p_objOffsetEntry.FileName.Contains("Tasks.xml"))
                        {
                            try
                            {
                                strFileName = null;
                                m_objTaskXML = p_objOffsetEntry;
                                CreateTasks(p_objZipFileStream);
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ In Tasks.xml]", e);
                            }
                        }
                        // Search for Contact entry.
                        else if (p_objOffsetEntry.FileName.Contains("Contacts.xml"))
                        {
                            try
                            {
                                strFileName = null;
                                m_objContactXML = p_objOffsetEntry;
                                CreateContacts(p_objZipFileStream);
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ In Contacts.xml]", e);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors for entries under the attachments folder end the method without
                        // being logged.
                        if (p_objOffsetEntry.FileName.Contains("com.microsoft.__Attachments"))
                        {
                            return;
                        }
                        // The entry's file name is appended to the exception text in the log
                        // message.
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Searching for object type]", e + p_objOffsetEntry.FileName);
                    }
                    #endregion
                }
                p_objZipFileStream = null;
                p_objOffsetEntry = null;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Main Method]", e);
            }
        }

        /// <summary>
        /// Set local header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLocalHeader(ref ZipEntryOffset p_objOffsetEntry)
        {
            // Fills the local header details of p_objOffsetEntry through init_ZipLocalHeader. The
            // ZipLocalHeader built here is discarded afterwards. Only what init_ZipLocalHeader
            // writes into p_objOffsetEntry survives, and because it is passed by ref the entry can
            // even be replaced. A failure is logged, and the entry keeps whatever state it had
            // reached.
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;
            try
            {
                ZipLocalHeader objHeader = new ZipLocalHeader();
                init_ZipLocalHeader(ref p_objOffsetEntry, ref objHeader);
                objHeader = null;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[ SetLocalHeader]", e);
            }
        }

        /// <summary>
        /// Read File entry from Offset Entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Read_FileEntry(FileStream p_objZipFileStream, ZipEntryOffset p_objOffsetEntry)
        {

            // Handles one dequeued entry for DeQueueFileEntry. It fills the local header, picks a
            // handler by path, and runs that handler only when the matching m_objScanObject flag
            // (mail, calendar, task, contact or note) is on. Entries matching no branch, such as
            // directory entries or other files, are ignored. A handler's failure is logged and
            // does not stop the queue.
            string p_strCompleteFilePath = string.Empty;
            try
            {
                if (m_bStopProcess)
                    return;
                if (p_objOffsetEntry != null)
                {
                    #region Searching for type of item.
                    try
                    {
                        //Following line is added for setting local header for the object entries.
                        SetLocalHeader(ref p_objOffsetEntry);
                        // Reads the entry as SetLocalHeader left it, since that call can replace
                        // p_objOffsetEntry through its ref parameter.
                        p_strCompleteFilePath = ReplaceSpecialChar(p_objOffsetEntry.FileName);

                        // Branch order decides the handler. A file under the attachments folder
                        // named, for example, Calendar.xml is recorded as an attachment and never
                        // parsed, because that test comes first.
                        if (System.IO.Path.GetFileName(p_strCompleteFilePath).StartsWith("__message_attachment__"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bMail)
                                {
                                    ReadMail(p_objZipFileStream, p_objOffsetEntry);
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In __message_attachment__]", e);
                            }
                        }
                        //Following lines inserted on 19-jul-2009 To identify the files in Attachments Folder.
                        else if (p_objOffsetEntry.FileName.Contains("com.microsoft.__Attachments") && !p_objOffsetEntry.FileName.EndsWith("/"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bMail)
                                {
                                    // Only the entry and its path are recorded; no data is read
                                    // here.
                                    m_objAttachmentEntries.Add(p_objOffsetEntry, p_objOffsetEntry.FileName);
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In com.microsoft.__Attachments]", e);
                            }
                        }
                        // Search for Calendar entry.
                        else if (p_objOffsetEntry.FileName.Contains("Calendar.xml"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bCalendar)
                                {
                                    m_objCalendarXML = p_objOffsetEntry;
                                    CreateCalendars(p_objZipFileStream);
                                    // Cleared once the builder finishes, so a later entry never
                                    // finds a stale calendar entry in the shared field.
                                    m_objCalendarXML = null;
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In Calendar.xml]", e);
                            }

                        }
                        // Search for Task entry.
                        else if (p_objOffsetEntry.FileName.Contains("Tasks.xml"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bTask)
                                {
                                    m_objTaskXML = p_objOffsetEntry;
                                    CreateTasks(p_objZipFileStream);
                                    // Cleared after CreateTasks, like the calendar field above.
                                    m_objTaskXML = null;
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In Tasks.xml]", e);
                            }
                        }
                        // Search for Contact entry.
                        else if (p_objOffsetEntry.FileName.Contains("Contacts.xml"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bContact)
                                {
                                    m_objContactXML = p_objOffsetEntry;
                                    CreateContacts(p_objZipFileStream);
                                    // Cleared after CreateContacts, like the calendar field above.
                                    m_objContactXML = null;
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In Contacts.xml]", e);
                            }
                        }
                        else if (p_objOffsetEntry.FileName.Contains("Notes.xml"))
                        {
                            try
                            {
                                if (m_objScanObject.m_bNote)
                                {
                                    // Unlike the other XML builders, createNote receives the entry
                                    // directly, so no shared field is set.
                                    createNote(p_objZipFileStream, p_objOffsetEntry);
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[ In Notes.xml]", e);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (p_objOffsetEntry.FileName.Contains("com.microsoft.__Attachments"))
                        {
                            return;
                        }
                        // Errors for entries outside the attachments folder are logged with the
                        // file name appended.
                        m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[Searching for object type]", e + p_objOffsetEntry.FileName);
                    }
                    #endregion
                }
                p_objZipFileStream = null;
                p_objOffsetEntry = null;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, MethodBase.GetCurrentMethod().Name + "[Main Method]", e);
            }
            p_strCompleteFilePath = null;
        }

        /// <summary>
        /// Loads an entry's bytes as an XML document and derives the entry's folder path. The range
        /// StartOffset..EndOffset is read whole into memory, decoded as UTF-8, and every "]&gt;" is
        /// rewritten to "]/&gt;". It is parsed with XmlResolver set to null, so no external
        /// resource is fetched. A failed parse is retried once with the same text; a second failure
        /// is counted in m_intErrorCount and returns false. Errors are logged under the name
        /// ReadMail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetXmlData(FileStream p_objZipFileStream, ZipEntryOffset p_oOffsetEntry,
            ref XmlDocument p_oXmlDoc, ref string p_sFolderPath)
        {
            string FUNCTION_NAME = "ReadMail";
            string strMSG = string.Empty;
            BinaryReader headerReader = null;
            byte[] bytesToRead = null;
            bool bReturn = false;
            try
            {
                if (m_bStopProcess)
                    return false;
                p_objZipFileStream.Seek(p_oOffsetEntry.StartOffset, SeekOrigin.Begin);
                headerReader = new BinaryReader(p_objZipFileStream);
                bytesToRead = new byte[p_oOffsetEntry.EndOffset - p_oOffsetEntry.StartOffset];
                bytesToRead = headerReader.ReadBytes((int)(p_oOffsetEntry.EndOffset - p_oOffsetEntry.StartOffset));
                strMSG = System.Text.Encoding.UTF8.GetString(bytesToRead);
                bytesToRead = null;
                strMSG = strMSG.Replace("]>", "]/>");
                p_oXmlDoc.XmlResolver = null;
                try
                {
                    p_oXmlDoc.LoadXml(strMSG);
                }
                catch (Exception)
                {
                    try
                    {
                        p_oXmlDoc.LoadXml(strMSG);
                    }
                    catch (Exception e)
                    {
                        m_intErrorCount++;
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Load XML]", e);
                        bReturn = false;
                        return bReturn;
                    }
                }
                // bReturn is already true here. An exception while deriving the folder path is
                // logged, but the method still returns true with p_sFolderPath unchanged.
                bReturn = true;
                // Keeps the part after "com.microsoft.__Messages" and its following separator; the
                // marker is 24 characters long, hence +25. Example:
                // "Local/com.microsoft.__Messages/Inbox/Sub/1.xml" has the marker at 6, so the
                // substring starts at 31 and gives "Inbox/Sub/1.xml". GetDirectoryName then yields
                // "Inbox\Sub" on Windows.
                folderPath = ReplaceSpecialChar(p_oOffsetEntry.FileName).Substring((p_oOffsetEntry.FileName.IndexOf("com.microsoft.__Messages") + 25), (p_oOffsetEntry.FileName.Length - ((p_oOffsetEntry.FileName.IndexOf("com.microsoft.__Messages") + 25))));
                folderPath = System.IO.Path.GetDirectoryName(folderPath);
                // The result goes to the shared folderPath field, which ReadMail and ReadMail2
                // read after this call, and also to p_sFolderPath.
                p_sFolderPath = folderPath;
                bReturn = true;
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Load XML]", e);
            }
            finally
            {
                bytesToRead = null;
                strMSG = null;
                headerReader = null;
            }
            return bReturn;

        }

        /// <summary>
        /// Turns a message XML entry into a Mail, writes it out as an EML file and announces it
        /// through the eMail event. After GetXmlData loads the document and sets folderPath, the
        /// folder is resolved with FindFolder. A fresh GUID item id is combined with the mailbox
        /// and folder ids into a MailID. createMailItem fills the Mail and the Email object, and
        /// SaveEMLFromChilkat writes the file. The entry is then recorded per folder as a
        /// ZipFileObjectEntry, the type ReadMail2 takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadMail(FileStream p_objZipFileStream, ZipEntryOffset p_oOffsetEntry)
        {
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;

            XmlDocument doc = new XmlDocument();
            MailID objMailID = null;
            ZipFileObjectEntry objItemLevelInfo = null;


            Mail oMail = new Mail();
            ObjectList objFldrList = null;
            Email eml = null;
            string strMailFolderPath = null;
            FolderID objFolderID = null;
            FolderID sourceFolderID = null;
            string strItemId = null;
            string p_strEMLFilePath = null;
            //Added line on 19-Mar-2011 to creat folder path
            ArrayList objAList = null;
            try
            {
                if (m_bStopProcess)
                    return;
                bool bLoadDocument = GetXmlData(p_objZipFileStream, p_oOffsetEntry, ref doc, ref strMailFolderPath);
                if (!bLoadDocument)
                {
                    // Nothing is built, recorded or announced when the XML cannot be loaded.
                    return;
                }
                ((GenericMessageItem)oMail).m_objIPMClassType = IPMClassType.TYPE_MAIL;
                eml = new Email();
                bool isLoaded = false;
                objAList = new ArrayList();


                //Following condition will create folder path as in other migration to resolve the mail rule error
                // in exchange destination.
                if (strMailFolderPath.Contains(@"\"))
                {
                    // GetDirectoryName returns backslash-separated paths on Windows. FindFolder
                    // gets them with "/", while m_strFolderPath below still uses the backslash
                    // form held in folderPath.
                    strMailFolderPath = strMailFolderPath.Replace(@"\", @"/");
                }
                objFolderID = FindFolder(strMailFolderPath, ref sourceFolderID, FolderType.MAIL_TYPE);

                // Each call draws a new GUID, so reading the same entry twice yields two distinct
                // mail ids.
                strItemId = Guid.NewGuid().ToString();
                objMailID = new MailID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, objFolderID.m_strFolderID, strItemId);
                strItemId = null;
                oMail.m_objMailID = objMailID;

                // For example, mailbox "Box" and folderPath "Inbox\Sub" give MAILBOX_PATH_SEP +
                // "Box\Inbox\Sub\".
                oMail.m_strFolderPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + "\\" + folderPath + "\\";
                // createMailItem fills oMail and collects attachment references into objAList. The
                // list is dropped right after; unlike ReadMail2, this method does not look those
                // references up.
                eml = createMailItem(doc, folderPath, p_objZipFileStream, ref oMail, ref objAList, objMailID, m_objScanParams.m_objMode);
                objAList = null;
                p_strEMLFilePath = null;
                //Added code to resolve mail offset entry.
                SaveEMLFromChilkat(eml, folderPath, ref p_strEMLFilePath, p_oOffsetEntry.FileName, ref isLoaded);


                // Size and transport header come from the Email object and are read before the
                // SYSSCAN cleanup below.
                oMail.Size = eml.Size;
                oMail.TransportMessageHeader = eml.Header;
                #region remove item in case of SYSScan
                // In SYSSCAN mode the EML file just written is deleted. A failed delete is ignored
                // and leaves the file in place.
                if (m_objScanParams.m_objMode == Mode.SYSSCAN)
                {
                    try
                    {
                        System.IO.File.Delete(p_strEMLFilePath);
                        eml = null;
                    }
                    catch (Exception)
                    {

                    }
                }
                #endregion
                // Only EXTRACT mode keeps the path of the written EML on the Mail.
                if (m_objScanParams.m_objMode == Mode.EXTRACT)
                {
                    oMail.m_strEMLFilePath = p_strEMLFilePath;
                }
                //Adding ObjectID attribute value to Offset Data Store. (14/12/2009).
                objItemLevelInfo = new ZipFileObjectEntry(p_oOffsetEntry, oMail.m_objMailID, objFolderID, null);
                // Groups item records by folder id, and the first mail in a folder creates its
                // ObjectList. Within a folder, records are keyed by the new GUID-based mail id.
                if (m_objFolderWiseList.ContainsKey(objFolderID.m_strFolderID))
                {
                    m_objFolderWiseList[objFolderID.m_strFolderID].m_objMailList.Add(objMailID.m_strMailID, objItemLevelInfo);
                }
                else
                {
                    objFldrList = new ObjectList();
                    objFldrList.m_objMailList.Add(objMailID.m_strMailID, objItemLevelInfo);
                    m_objFolderWiseList.Add(objFolderID.m_strFolderID, objFldrList);
                    objFldrList = null;
                }

                // The eMail event is raised last, after the record is stored, and only when a
                // handler is attached.
                if (this.eMail != null)
                {
                    this.eMail(oMail);
                }
            }
            catch (Exception e)
            {
                // Errors are counted in m_intErrorCount, and no event is raised for the failed
                // item.
                m_intErrorCount++;
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Main method]", e);
            }
            finally
            {
                doc = null;

                objMailID = null;
                objItemLevelInfo = null;


                p_objZipFileStream = null;

                objFolderID = null;
                objFldrList = null;

                oMail.HTMLBody = null;
                ((GenericMessageItem)oMail).Attachments = null;
                oMail = null;
                // Clears the shared folderPath set by GetXmlData so it does not carry over to the
                // next item.
                folderPath = null;
                eml = null;
                sourceFolderID = null;
                p_strEMLFilePath = null;
                strItemId = null;
                strMailFolderPath = null;
            }


        }

        /// <summary>
        /// Rebuilds a mail previously recorded by ReadMail from its stored offsets and id, reading
        /// through its own FileStream on FileName, which is closed in finally. The item keeps the
        /// stored MailID. It can be rejected by the caller's email filter, which returns null. Its
        /// referenced attachments are read and attached, and it is written out as EML. The mode
        /// comes from p_oGetParams and defaults to EXTRACT when no parameters are given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mail ReadMail2(ZipFileObjectEntry p_objZipFileObject, GetParams p_oGetParams)
        {
            string FUNCTION_NAME = MethodBase.GetCurrentMethod().Name;
            XmlDocument doc = new XmlDocument();
            FileStream f_objZipFileStream = null;
            ArrayList objAList = null;
            FileStream fsAttach = null;
            AttachmentEntry objAttachmentEntry = null;
            Attachment objAttachment = null;
            char[] invalids = null;
            Mail oMail = new Mail();
            Email emlClass = null;
            string strFolderPath = null;
            string strItemId = null;
            bool isLoaded;
            Mode enumMode = Mode.EXTRACT;
            try
            {
                if (m_bStopProcess)
                    return null;
                f_objZipFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                bool bLoadDocument = GetXmlData(f_objZipFileStream, p_objZipFileObject.m_objZipOffsetEntry, ref doc, ref strFolderPath);
                if (!bLoadDocument)
                {
                    // Returns null without building anything when the XML cannot be loaded.
                    return null;
                }
                ((GenericMessageItem)oMail).m_objIPMClassType = IPMClassType.TYPE_MAIL;
                ((GenericMessageItem)oMail).Attachments = new ArrayList();
                objAList = new ArrayList();
                //Added chilkat initialization.
                emlClass = new Email();
                isLoaded = false;
                enumMode = Mode.EXTRACT;
                if (p_oGetParams != null)
                {
                    enumMode = p_oGetParams.EnumMode;
                }
                //Following condition will create folder path as in other migration to resolve the mail rule error
                // in exchange destination.
                oMail.m_strFolderPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + "\\" + strFolderPath + "\\";
                // folderPath is the shared field GetXmlData just set, holding the same value as
                // strFolderPath. The MailID is the stored one, not a new GUID.
                emlClass = createMailItem(doc, folderPath, f_objZipFileStream, ref oMail, ref objAList, (MailID)p_objZipFileObject.m_objId, enumMode);
                //Following code added to attach search filters to the read email.
                #region Apply filter over read mail id
                if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                {
                    //This is filter method called for extracting based On Filter for RMBX.
                    bool status1 = false;
                    SysReader2CommanMethods comnMethodObj = new SysReader2CommanMethods();
                    // applyFilter sets status1. A false value means the mail fails the filter, and
                    // null is returned before any attachment or EML work.
                    comnMethodObj.applyFilter(ref status1, p_oGetParams, oMail, MailItemType.TYPE_MAIL);
                    comnMethodObj = null;
                    if (!status1)
                    {
                        oMail = null;
                        return null;
                    }
                }
                #endregion

                if (m_bStopProcess)
                {
                    return null;
                }
                //Added code to resolve mail offset entry.
                foreach (string sAttachRefId in objAList)
                {
                    try
                    {
                        // Each reference is matched by a linear scan of m_objAttachmentsList on
                        // m_strRawFilePath. The break below stops at the first match, and a
                        // reference with no match is skipped without a log entry.
                        PrinoVexDictEnum<string, AttachmentEntry> tempDict = this.m_objAttachmentsList.GetEnumerator();
                        tempDict.Reset();
                        while (tempDict.MoveNext())
                        {
                            KeyValuePair<string, AttachmentEntry> tempItem = ((KeyValuePair<string, AttachmentEntry>)tempDict.Current);
                            objAttachmentEntry = tempItem.Value;
                            if (objAttachmentEntry.m_strRawFilePath.Equals(sAttachRefId))
                            {
                                objAttachment = new Attachment();
                                ReadAttachment(objAttachmentEntry, ref objAttachment);
                                #region To migrate embedded mail in one level [Active Profile - 1.0.0.0]
                                try
                                {
                                    // Attachments whose extension is .eml or .msg, compared in
                                    // lower case, go through processEmbeddedAttachment. Any
                                    // failure there is ignored, and the attachment is still added.
                                    if (objAttachment.Extension.ToLower().Equals(".eml") || objAttachment.Extension.ToLower().Equals(".msg"))
                                    {
                                        this.processEmbeddedAttachment(ref objAttachment, oMail.m_strFolderPath);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                #endregion
                                //Changed in version 2.0
                                objAttachment.Attachment_ID = objAttachmentEntry.m_objId;
                                ((GenericMessageItem)oMail).Attachments.Add(objAttachment);

                                string sAttachment = null;
                                try
                                {
                                    if (enumMode == Mode.EXTRACT)
                                    {
                                        sAttachment = m_sPathToSave;
                                        string attachFile = objAttachmentEntry.m_strFileName;
                                        // Each invalid file name character is replaced with "_".
                                        // For example, "a:b?.txt" becomes "a_b_.txt" on Windows.
                                        invalids = System.IO.Path.GetInvalidFileNameChars();
                                        foreach (char invalid in invalids)
                                        {
                                            attachFile = attachFile.Replace(invalid, '_');
                                        }
                                        sAttachment += @"\" + attachFile;
                                        // The bytes are written to a file under m_sPathToSave,
                                        // added to the Email object by that path, and the file is
                                        // then deleted, with one retry if the first delete throws.
                                        // FileMode.Create overwrites an existing file of the same
                                        // name.
                                        fsAttach = new FileStream(sAttachment, FileMode.Create);
                                        fsAttach.Write(objAttachment.AsArray, 0, objAttachment.AsArray.Length);
                                        fsAttach.Close();
                                        emlClass.AddFileAttachment(sAttachment);
                                        try
                                        {
                                            System.IO.File.Delete(sAttachment);
                                        }
                                        catch (Exception)
                                        {
                                            System.IO.File.Delete(sAttachment);
                                        }
                                        attachFile = null;
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[Adding attachment to chilkat]" + sAttachment, e);
                                }
                                sAttachment = null;
                                break;
                            }
                        }
                    }
                    catch (Exception efgh)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME + "[For Loop]", efgh);
                    }
                    finally
                    {
                        fsAttach = null;
                        objAttachmentEntry = null;
                        // foreach keeps its own enumerator over the original list, so clearing
                        // objAList here does not end the loop, and the remaining references are
                        // still processed.
                        objAList = null;
                    }
                }

                // strItemId receives the path of the written EML file, not an item id.
                SaveEMLFromChilkat(emlClass, folderPath, ref strItemId, p_objZipFileObject.m_objZipOffsetEntry.FileName, ref isLoaded);

                oMail.Size = emlClass.Size;
                oMail.TransportMessageHeader = emlClass.Header;
                // Clears the shared folderPath so it does not carry over to the next item.
                folderPath = null;
                #region remove item in case of SYSScan
                if (enumMode == Mode.SYSSCAN)
                {
                    try
                    {
                        System.IO.File.Delete(strItemId);
                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion

                // The EML path is kept only in EXTRACT mode, and only when SaveEMLFromChilkat
                // produced one.
                if (enumMode == Mode.EXTRACT && !String.IsNullOrEmpty(strItemId))
                {
                    oMail.m_strEMLFilePath = strItemId;
                }

            }
            catch (Exception e)
            {
                // Errors are counted and logged, and the Mail built so far is still returned below
                // rather than null.
                m_intErrorCount++;
                m_objLogFile.LogError(CLASS_NAME, FUNCTION_NAME, e);
            }
            finally
            {
                // The stream opened above is closed on every exit path, including the early null
                // returns.
                if (f_objZipFileStream != null)
                {
                    f_objZipFileStream.Close();
                }
                f_objZipFileStream = null;
                doc = null;
                objAList = null;
                fsAttach = null;
                objAttachmentEntry = null;
                objAttachment = null;
                FUNCTION_NAME = null;
                invalids = null;
                emlClass = null;
                strItemId = null;
            }
            return oMail;
        }




    }
}
