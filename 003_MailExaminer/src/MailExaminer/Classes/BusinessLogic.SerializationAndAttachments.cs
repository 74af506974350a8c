/*
 * Persists and restores per-case reader state, drains queued mail items onto thread-pool workers,
 * and records attachment details for display. SerailizeAllReaders writes each in-use reader to a
 * .dat file named by its GUID and stores a ReaderArchive row; DeSerailizeAllReaders walks the same
 * source-file rows to restore them. Font and language choices are kept as plain text files under
 * the case-independent destination folder. DequeueItemThread empties the reader's queue while the
 * folder's flag in m_FolderHT stays true, and DequeueItem runs each item and updates the shared
 * counters. The draining thread waits on those counters before it caches folder tables and raises
 * completion notifications. Most methods log exceptions through m_objLogFile and return a default
 * rather than throwing.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Logger;
using System.Collections.Generic;
using TORTEZA.SysMessagingItems;
using TORTEZA.Reader;
using System.Drawing;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Serialize_DESerialize_Start
        /// <summary>
        /// Restores a reader for each in-use source file of the current case, in database row
        /// order. For each row it fetches the archive info by SrcFileID, sets the selected path and
        /// type in MessageClass, and calls DeserializeReader. The result becomes true once the
        /// dataset has at least one table, even if that table is empty or every row is skipped. It
        /// is false only when no tables come back or an exception occurs first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool DeSerailizeAllReaders()
        {
            bool IsSavedReaderToDateBase = false;
            try
            {
                DataSet ds = getAllSourceFilesForCurrentCase(MessageClass.str_DataBasePath, MessageClass.i_CurrentCaseID);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        // Set per table, not per restored reader, so a case whose table has no
                        // rows still returns true.
                        IsSavedReaderToDateBase = true;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                string filePath = Convert.ToString(dr["SrcFileName"]);
                                int SrcFileID = Convert.ToInt32(dr["SrcFileID"]);
                                string Readername = Convert.ToString(dr["ReaderName"]);
                                // The archive lookup runs before the in-use check, so rows skipped
                                // below still cost a query.
                                DataSet dsReaderArchiveInfo = getReaderArchiveFile(SrcFileID);
                                // Only an explicit "false" (any case) skips the row; a DBNull
                                // converts to an empty string, so such rows are still restored.
                                object ArchiveLockedStatus = dr["SrcIsInUse"];
                                if (ArchiveLockedStatus != null && Convert.ToString(ArchiveLockedStatus).ToLower() == "false")
                                    continue;

                                // This global is overwritten on every row, so after the loop it
                                // holds the last restored file's path.
                                MessageClass.str_SelectedFilePath = filePath;
                                // When the archive dataset is null, the previous
                                // str_SelectedFileType stays in place for this row. An archive
                                // dataset with no tables makes Tables[0] throw, which ends the
                                // whole restore in the catch below.
                                if (dsReaderArchiveInfo != null && dsReaderArchiveInfo.Tables[0] != null)
                                    MessageClass.str_SelectedFileType = Readername;
                                DeserializeReader(Readername, dsReaderArchiveInfo);
                                // Invoked once per restored reader, with its path and reader name,
                                // and only when set.
                                if (bt != null)
                                {
                                    bt(filePath, Readername);
                                }
                            }
                        }
                    }
                    // Invoked once after every table has been walked, and only when the dataset
                    // had tables.
                    if (bu != null)
                    {
                        bu();
                    }
                }
            }
            catch (Exception exp)
            {

                // An exception stops the remaining rows. The return value still reports whether a
                // table was reached.
                m_objLogFile.LogError(CLASS_NAME, "DeSerailizeAllReaders", exp);
            }

            return IsSavedReaderToDateBase;
        }

        /// <summary>
        /// Writes the font only when it is non-null and the destination folder already exists; the
        /// folder is never created here. Any trailing backslash is trimmed before one is added, so
        /// "D:\Out\" and "D:\Out" both give "D:\Out\" plus the font file name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveAppliedFont(Font p_objFont)
        {
            try
            {

                if (p_objFont != null &&
                    Directory.Exists(MessageClass.str_AppDestinationPathWithoutCase))
                {
                    string strSerializeFilePath = MessageClass.str_AppDestinationPathWithoutCase.TrimEnd((char)92) +
                                                                                    "\\" +
                                                                                    MessageClass.
                                                                                    str_Serialized_FontFileName;
                    SerailizeFont(strSerializeFilePath, p_objFont);
                }
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "SaveAppliedFont", exp);
            }
        }


        /// <summary>
        /// Writes MessageClass.str_SelectedLanguage, not the AppliedLanguage argument, so that
        /// global must already hold the value to save. Nothing is written if the destination folder
        /// is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveAppliedLanguage(string AppliedLanguage)
        {
            try
            {
                if (Directory.Exists(MessageClass.str_AppDestinationPathWithoutCase))
                {
                    SerailizeLanguage(MessageClass.str_AppDestinationPathWithoutCase.TrimEnd((char)92) + "\\" + MessageClass.str_Serialized_LanguageFileName, MessageClass.str_SelectedLanguage);
                }
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "SaveAppliedLanguage", exp);
            }
        }


        /// <summary>
        /// FileMode.Create truncates an existing file, so the file always holds only the latest
        /// font. The font is stored as FontConverter's invariant-culture string, so DeserializeFont
        /// can parse it back whatever the current culture.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SerailizeFont(string FilePath, System.Drawing.Font p_objFont)
        {
            FileStream fs = null;
            StreamWriter writer = null;
            try
            {
                fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(fs);
                // The text sits in the StreamWriter's buffer until the writer is closed in the
                // finally block.
                writer.Write(new FontConverter().ConvertToInvariantString(p_objFont));
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerailizeFont", exp);
            }
            finally
            {
                // The writer is closed first because closing it flushes the buffered text. Closing
                // the stream again afterwards has no further effect. If the write failed, the file
                // can be left empty.
                if (writer != null) writer.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Returns null in three cases: the file is missing, the file is empty, or its contents do
        /// not parse as a Font. Callers must handle a null font.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Font DeserializeFont(string FilePath)
        {
            FileStream fs = null;
            Font fontObj = null;
            StreamReader reader = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                    reader = new StreamReader(fs);
                    string strFont = reader.ReadToEnd();
                    if (!string.IsNullOrEmpty(strFont))
                        fontObj = new FontConverter().ConvertFromInvariantString(strFont) as Font;
                }
                else
                {
                    // Thrown inside the try so that the missing-file case is logged by the same
                    // catch. The method then returns null instead of propagating the exception.
                    throw new Exception("File not found at location '" + FilePath + "'");
                }
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "DeserializeFont", exp);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
            return fontObj;
        }

        /// <summary>
        /// Writes the string exactly as given. A null string writes nothing, so the file is
        /// truncated to empty, and DeserializeLanguage later reads that back as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SerailizeLanguage(string FilePath, string p_objLanguage)
        {
            FileStream fs = null;
            StreamWriter writer = null;
            try
            {
                fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(fs);
                writer.Write(p_objLanguage);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerailizeLanguage", exp);
            }
            finally
            {
                if (writer != null) writer.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Returns the whole file verbatim, with no trimming. It returns null when the file is
        /// missing (logged) or empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string DeserializeLanguage(string FilePath)
        {
            FileStream fs = null;
            string LanguageObj = null;
            StreamReader reader = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                    reader = new StreamReader(fs);
                    string strLanguage = reader.ReadToEnd();
                    if (!string.IsNullOrEmpty(strLanguage))
                        LanguageObj = strLanguage;
                }
                else
                {
                    throw new Exception("File not found at location '" + FilePath + "'");
                }
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "DeserializeLanguage", exp);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
            return LanguageObj;
        }

        /// <summary>
        /// For each in-use source file that has a reader mapping, saves the reader to
        /// "&lt;AppDestinationPath&gt;\&lt;ReaderGUID&gt;.dat" and records a ReaderArchive row for
        /// it. An existing .dat file is left as it is, so repeated calls only archive readers that
        /// have no file yet. Returns true if at least one new archive was written and saved.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SerailizeAllReaders()
        {
            bool IsSerializationDone = false;
            try
            {
                DataSet ds = getAllSourceFilesForCurrentCase(MessageClass.str_DataBasePath, MessageClass.i_CurrentCaseID);
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataTable DT in ds.Tables)
                    {

                        if (DT != null && DT.Rows.Count > 0)
                        {
                            foreach (DataRow Dr in DT.Rows)
                            {
                                string FilePath = Convert.ToString(Dr["SrcFileName"]);
                                string Readername = Convert.ToString(Dr["ReaderName"]);
                                // Single quotes are doubled so the path fits the quoted filter
                                // expression; a path such as it's.pst becomes 'it''s.pst'.
                                DataRow rowReaderMapping = m_objManager.GetReaderMapping("FilePath='" + FilePath.Replace("'", "''") + "'");
                                object IsLocked = Dr["SrcIsInUse"];
                                // Same skip rule as the restore: only an explicit "false" skips,
                                // and DBNull rows are processed.
                                if (IsLocked != null && Convert.ToString(IsLocked).ToLower() == "false")
                                    continue;

                                if (rowReaderMapping != null)
                                {
                                    string strTempGUID = Convert.ToString(rowReaderMapping["ReaderGUID"]);
                                    string strTempFile = MessageClass.str_AppDestinationPath + "\\" + strTempGUID + ".dat";
                                    string strReaderSubType = m_objManager.GetReaderSubType(FilePath);
                                    // The existence check comes before Serialize, so an older .dat
                                    // file blocks both rewriting the file and adding another
                                    // database row for it.
                                    if (!File.Exists(strTempFile))
                                    {

                                        // The database row is added only when Serialize reports
                                        // success. A failed serialize leaves no row and does not
                                        // change the result.
                                        if (m_objManager.Serialize(FilePath, strTempFile))
                                        {
                                            DataTable dt = TORTEZA.MailExaminerCommon.ReaderArchiveInfo.getTableWithReaderArchiveCols();
                                            DataRow row = dt.NewRow();
                                            row["ReaderID"] = strTempGUID;
                                            row["SrcFileID"] = Dr["SrcFileID"];
                                            row["ReaderArchiveFile"] = strTempFile;
                                            // The archive row carries XML describing the reader
                                            // name and subtype. It is built by getXmlString.
                                            row["XmlString"] = getXmlString(Readername, strReaderSubType);
                                            row["ReaderArchiveFileDeleted"] = "false";
                                            dt.Rows.Add(row);
                                            // The case ID is passed by ref, so Save may replace
                                            // MessageClass.i_CurrentCaseID. If Save throws, the
                                            // catch ends all remaining rows.
                                            m_objManager.Save(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.ReaderArchive, dt, ref MessageClass.i_CurrentCaseID);
                                            IsSerializationDone = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SerailizeAllReaders", exp);
            }
            return IsSerializationDone;
        }

        /// <summary>
        /// Builds an XML declaration and a ReaderInfo root holding one Reader element. For example,
        /// "R1" and "S1" give &lt;Reader Name ="R1"  SubType="S1" /&gt; inside the root. The values
        /// are inserted exactly as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getXmlString(string readerType, string ReaderSubType)
        {
            StringBuilder sb = null;
            try
            {
                sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                sb.Append("<ReaderInfo> ");
                sb.Append(" <Reader Name =\"" + readerType + "\" ");
                sb.Append(" SubType=\"" + ReaderSubType + "\" />");
                sb.Append(" </ReaderInfo>");
            }
            catch (Exception)
            {

            }
            // Convert.ToString of a null builder gives an empty string, so a failure in the first
            // statement returns "".
            return Convert.ToString(sb);
        }

        /// <summary>
        /// Thin wrapper around m_objManager.Serialize that returns false instead of throwing when
        /// the call fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool SerializeReader(string SelectedFilePath, string SerializeFilePath)
        {
            bool IsSerialized = false;
            try
            {
                IsSerialized = m_objManager.Serialize(SelectedFilePath, SerializeFilePath);
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "SerializeReader", exp);
            }
            return IsSerialized;
        }
        #endregion

        #region Queue_Deque_Logic
        /// <summary>
        /// Returns the queue stored under the key, creating and registering an empty one on first
        /// request. The lock covers only the map lookup and insert, so concurrent callers with the
        /// same key get the same Queue instance. It returns null only if an exception is logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Queue GetQueue(string p_strFolderID)
        {
            Queue queFolderQ = null;
            try
            {
                lock (lockHashTableContainingQueue)
                {
                    if (m_objQueueMap.Contains(p_strFolderID))
                    {
                        queFolderQ = (Queue)m_objQueueMap[p_strFolderID];
                    }
                    else
                    {
                        queFolderQ = new Queue();
                        m_objQueueMap[p_strFolderID] = queFolderQ;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetQueue", exp);
            }
            return queFolderQ;
        }

        /// <summary>
        /// Drains one reader's queue for one folder scan; the object parameter carries a
        /// FolderClickDequeueThread. While m_FolderHT[folderID] reads true, each item goes to
        /// DequeueItem on the thread pool. Between bursts the loop waits up to 20 s on
        /// m_EnqueueDequeueEvent. Once the flag reads false it empties whatever remains, reporting
        /// progress. The finally block then waits for workers, caches the folder table and raises
        /// the completion notifications.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DequeueItemThread(object f_DequeueThObj)
        {
            bool dequeThreadStarted = false;
            object objItem = null;
            FolderClickDequeueThread objDeqThParam = (FolderClickDequeueThread)f_DequeueThObj;
            string folderID = objDeqThParam.m_FolderID;
            string strReaderGUID = objDeqThParam.m_ReaderID;
            // Local to this call, so it counts only the workers started by this drain; drains of
            // other folders keep their own counts.
            WorkerCounter objWorkerCounter = new WorkerCounter();
            FolderQueueParam objQueueParam = null;
            try
            {
                // The queue is keyed by reader GUID, not folder ID, so it is shared with any other
                // drain of the same reader.
                Queue queFolderQ = GetQueue(strReaderGUID);
                if (queFolderQ == null)
                {
                    // Returning here still runs the finally block, so the caching and completion
                    // notifications happen even without a queue.
                    return;
                }

                // If the folder has no flag, dequeThreadStarted stays false: the main loop is
                // skipped and only the final drain below runs.
                if (m_FolderHT.Contains(folderID))
                {
                    dequeThreadStarted = (bool)m_FolderHT[folderID];
                }
                // If the folder has no counter entry, objQueueParam stays null and the finally
                // block waits only on this call's workers.
                if (hshFolderCounter.Contains(folderID))
                {
                    objQueueParam = (FolderQueueParam)hshFolderCounter[folderID];
                }

                // The loop ends only when the flag is read as false; it is re-read at the top of
                // each pass and after every item.
                while (dequeThreadStarted)
                {
                    try
                    {
                        m_objLogFile.LogDebug(("----------- Mail Count ::: ") + queFolderQ.Count);
                        if (m_FolderHT.Contains(folderID))
                        {
                            dequeThreadStarted = (bool)m_FolderHT[folderID];
                        }
                        // Runs at least once per pass and dispatches at most one item per
                        // iteration. It stops when the queue is empty or the flag turns false.
                        do
                        {
                            try
                            {
                                if (queFolderQ.Count > 0)
                                {
                                    objItem = queFolderQ.Dequeue();
                                    if (objItem != null)
                                    {
                                        BLDequeParam p_objBL = new BLDequeParam();
                                        p_objBL.objItem = objItem;
                                        p_objBL.objWorkerCounter = objWorkerCounter;
                                        p_objBL.blDecrementWorkerCounter = true;
                                        p_objBL.FolderID = folderID;
                                        // The counter is raised before the work item is queued.
                                        // Otherwise a fast worker could decrement first, drop the
                                        // count to zero and signal completion while items are
                                        // still being dispatched.
                                        Interlocked.Increment(ref objWorkerCounter.ActiveWorkerCount);
                                        ThreadPool.QueueUserWorkItem(new WaitCallback(DequeueItem), p_objBL);
                                    }
                                }
                            }
                            catch (Exception eDequeue)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", eDequeue);
                            }
                            if (m_FolderHT.Contains(folderID))
                            {
                                dequeThreadStarted = (bool)m_FolderHT[folderID];
                            }
                        }
                        while (queFolderQ.Count > 0 && dequeThreadStarted != false);

                        if (dequeThreadStarted)
                        {
                            // The timeout means the flag and queue are rechecked at least every 20
                            // seconds even when no signal arrives. Reset clears the signal so the
                            // next wait blocks until it is set again.
                            m_EnqueueDequeueEvent.WaitOne(20000, false);
                            m_EnqueueDequeueEvent.Reset();
                        }
                    }
                    catch (Exception eexceeddeque)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", eexceeddeque);
                    }
                }

                #region ***** For Last Deque Items *****
                // Final drain, run once the flag is false. Progress is scaled to 20 units over the
                // queue length taken at intTotalDequeueCount. With 50 items, (n*20)/50 reaches 1
                // at item 3, 2 at item 5, and so on to 20 at item 50. Each increase is reported as
                // its difference from y, so the reports add up to 20.
                int intDequeCount = 0;
                int intCalcPercentage = 0;
                int intTotalDequeueCount = queFolderQ.Count;
                int y = 0;
                int totalValue = 0;
                m_objLogFile.LogDebug(("-------------***** Bfor of Last Condition***** --------------- "));
                // Clears any earlier signal so the one-second waits in the finally block actually
                // block while workers remain.
                objWorkerCounter.AllWorkerCompletedEvent.Reset();
                if (queFolderQ != null && queFolderQ.Count > 0)
                {
                    while (queFolderQ.Count > 0)
                    {
                        try
                        {
                            objItem = queFolderQ.Dequeue();
                            if (objItem != null)
                            {
                                BLDequeParam p_objBL = new BLDequeParam();
                                p_objBL.objItem = objItem;
                                p_objBL.objWorkerCounter = objWorkerCounter;
                                p_objBL.blDecrementWorkerCounter = true;
                                p_objBL.FolderID = folderID;
                                Interlocked.Increment(ref objWorkerCounter.ActiveWorkerCount);
                                ThreadPool.QueueUserWorkItem(new WaitCallback(DequeueItem), p_objBL);
                            }

                            // Counted even when the dequeued item is null, so progress still
                            // reaches its full 20 units.
                            intDequeCount++;
                            intCalcPercentage = (intDequeCount * 20) / intTotalDequeueCount;
                            totalValue = totalValue + intCalcPercentage;
                            // Only a positive step is reported. y keeps the last reported
                            // cumulative value so the next difference is measured from it.
                            if (av != null && (((intCalcPercentage - y) > 0)))
                                av(intCalcPercentage - y);
                            y = intCalcPercentage;
                        }
                        catch (Exception eQueConti)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", eQueConti);
                        }
                    }
                }
                #endregion ***** For Last Deque Items *****
            }
            catch (Exception exp)
            {

                m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", exp);
            }
            finally
            {
                // Reached after the normal end, the early return or a caught exception, so
                // completion handling always runs.
                m_objLogFile.LogDebug("-------------***** Bfor of m_objManager_eventDequeCompleteNotify***** --------------- " + m_intDequeCompletedThreadCount);
                // AdvanceScan waits until every worker started here has finished. Other folders
                // wait until the folder's dequeue count catches up with its enqueue count, and
                // for the workers started here: the reader's queue also hands on the mails a scan
                // queued uncounted, so the count alone can be reached before the folder's rows are
                // all cached.
                if (folderID == "AdvanceScan")
                {
                    // Polls once per second. The event wakes the wait early when the last worker
                    // brings ActiveWorkerCount to zero.
                    while (objWorkerCounter.ActiveWorkerCount != 0)
                    {
                        objWorkerCounter.AllWorkerCompletedEvent.WaitOne(1000, false);
                    };
                }
                else
                {
                    // For example, with 10 enqueued and 8 dequeued, the wait continues even when
                    // no worker is active. The loop ends only when the counts match and the
                    // workers are done.
                    while ((objQueueParam != null && objQueueParam.intEnqeueCounter > objQueueParam.intDeqeueCounter) || objWorkerCounter.ActiveWorkerCount > 0)
                    {
                        objWorkerCounter.AllWorkerCompletedEvent.WaitOne(1000, false);
                    };

                }
                // Logged at error level. The value after "Deque Count" is this call's active
                // worker count, not intDeqeueCounter.
                if (objQueueParam != null)
                    m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", " In Finally!!! Folder ID" + folderID + " Emque Count " + objQueueParam.intEnqeueCounter + " Deque Count " + objWorkerCounter.ActiveWorkerCount);
                string SourceFilePath = GetSourceFilePathFromReaderGUID(strReaderGUID);
                // When processing has been stopped, the folder table is not cached, but the
                // notifications below are still raised.
                if (!MessageClass.IsProcessStopped)
                {
                    if (SourceFilePath != null)
                    {
                        SerializeDataTableInCache(SourceFilePath, folderID);
                    }
                }
                // The AdvanceScan drain raises its own set of notifications and calls
                // m_objManager_eventDequeCompleteNotify directly. Every other folder raises a
                // different set and passes its folder ID.
                if (folderID == "AdvanceScan")
                {
                    m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", "AdvanceScan- Before raising advance scan event.");
                    if (ar != null)
                        ar();
                    if (ax != null)
                        ax(SourceFilePath);
                    if (eventRaiseScanComplete != null)
                        eventRaiseScanComplete();
                    m_objManager_eventDequeCompleteNotify();
                    if (bp != null)
                        bp(folderID);
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", "QuickScan");
                    if (ar != null)
                        ar();
                    if (at != null)
                        at();
                    if (bo != null)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "DequeueItemThread", "QuickScan-Before raising FolderScanningCompletedEvent");
                        bo(folderID);
                    }
                }
                m_objLogFile.LogDebug("-------------***** After of m_objManager_eventDequeCompleteNotify***** --------------- " + m_intDequeCompletedThreadCount);
            }
        }

        /// <summary>
        /// Thread-pool worker for one queued item. It dispatches on the item's IPM class type to
        /// the matching handler. Its finally block always records the item as dequeued for its
        /// folder and releases its worker slot. Types outside the switch are not processed but are
        /// still counted as finished.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DequeueItem(Object f_objBL)
        {
            BLDequeParam p_objBL = null;
            string cfn = "DequeueItem";
            // Stays empty if the cast or ID lookup throws, in which case no folder counter is
            // advanced and only the worker slot is released. The ID is read before the handler
            // runs, so a failing handler still advances its folder's counter.
            string folderID = "";
            try
            {
                p_objBL = (BLDequeParam)f_objBL;
                // An item that is not a GenericMessageItem makes this cast throw. The catch logs
                // it and the finally block still runs.
                switch (((GenericMessageItem)(p_objBL.objItem)).m_objIPMClassType)
                {
                    case IPMClassType.IPM_MESSAGE:
                        // Mail, contacts and journal items set folderID. Appointments leave it
                        // empty, so they never advance a folder's dequeue counter.
                        folderID = ((Mail)(p_objBL.objItem)).m_objMailID.m_objFolderID.GetUniqueFolderID();
                        DequeueMail(p_objBL);
                        break;

                    case IPMClassType.IPM_APPOINTMENT:
                        DequeueCalendar(p_objBL);
                        break;

                    case IPMClassType.CONTACT:
                        folderID = ((ContactItem)(p_objBL.objItem)).Contact_ID.m_objFolderID.GetUniqueFolderID();
                        DequeueContact(p_objBL);
                        break;
                    case IPMClassType.JOURNAL:
                        folderID = ((JournalItem)(p_objBL.objItem)).Journal_ID.m_objFolderID.GetUniqueFolderID();
                        DequeueJournal(p_objBL);
                        break;
                }

            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, cfn, exp);
            }
            finally
            {
                // Both counter updates happen under LockTemp, one item at a time.
                lock (LockTemp)
                {
                    if (hshFolderCounter.Contains(folderID))
                    {
                        FolderQueueParam objQueP = (FolderQueueParam)hshFolderCounter[folderID];
                        // Keyed by the item's own folder, not the drain's folderID, so AdvanceScan
                        // items advance the counters of the folders they belong to.
                        Interlocked.Increment(ref objQueP.intDeqeueCounter);
                    }
                    // "0 >=" also covers a count that went below zero. The completion event is set
                    // for any result that is not positive.
                    if (p_objBL != null && (0 >= Interlocked.Decrement(ref (p_objBL.objWorkerCounter.ActiveWorkerCount))))
                    {
                        p_objBL.objWorkerCounter.AllWorkerCompletedEvent.Set();
                    }
                }

                p_objBL = null;
            }

        }
        #endregion

        #region Cashe_Datatable_Logic
        /// <summary>
        /// This method is to serialize the DataTable from cache
        /// </summary>
        /// <param name="p_strFilePath">file path which the current mail belongs to </param>
        private void SerializeDataTableInCache(string p_strFilePath, string p_strFolderID)
        {
            // For AdvanceScan, every cached folder of the source file is serialized and its
            // ItemCount refreshed. For any other folder, only that folder is serialized, and its
            // rows are then cleared unless it is the folder currently selected in the tree.
            // Exceptions are swallowed without logging.
            Dictionary<string, FolderItemsDataSource> dictFoldersDetails = null;
            try
            {
                if (p_strFolderID == "AdvanceScan")
                {
                    if (m_dictFilePathAndFolderDetails.TryGetValue(p_strFilePath, out dictFoldersDetails))
                    {
                        if (dictFoldersDetails != null)
                        {
                            foreach (KeyValuePair<string, FolderItemsDataSource> pair in dictFoldersDetails)
                            {
                                FolderItemsDataSource curFolderCache = pair.Value;
                                curFolderCache.SerizalizeDataSource();
                                // ItemCount is taken from the row count after serialization, so
                                // the count survives the ClearDataSource call below.
                                curFolderCache.ItemCount = curFolderCache.DataSource.Rows.Count;
                            }
                        }
                    }
                }
                else
                {
                    FolderItemsDataSource curFolderCache = null;
                    if (m_dictFilePathAndFolderDetails.TryGetValue(p_strFilePath, out dictFoldersDetails))
                    {
                        if (dictFoldersDetails.TryGetValue(p_strFolderID, out curFolderCache))
                        {
                            curFolderCache.SerizalizeDataSource();
                            curFolderCache.ItemCount = curFolderCache.DataSource.Rows.Count;
                            // Keeping the selected folder's rows means only the folder on display
                            // holds its table in memory after a scan.
                            if (curFolderCache.m_strFolderId != MessageClass.str_SelectedTreeNodeUniqueFolderID)
                                curFolderCache.ClearDataSource();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Attachments_Processing
        /// <summary>
        /// Normalizes the attachment's extension to lowercase, "" when absent, or ".eml" for an
        /// embedded item without one. A known extension has its tree count bumped. An unknown
        /// extension is added to the "other" node's list and mapped to that node, so later
        /// attachments of the same type take the known path. For example, "a.XYZ" becomes ".xyz",
        /// joins "other" and is counted. Without an "other" node, unknown extensions are not
        /// counted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DequeueAttachment(string attachExt, bool isEmbeded)
        {
            try
            {
                // Returns the extension with its dot, such as ".PDF" for "report.Final.PDF", or ""
                // when there is none.
                string strExtension = System.IO.Path.GetExtension(attachExt);
                strExtension = initialiseExtension(strExtension);
                strExtension = GetExtensionForEmbededFile(isEmbeded, strExtension);
                bool IsExtFound = CheckIfGivenExtensionIsPresentDictionary(strExtension);
                if (IsExtFound)
                {
                    //update count as each attachment is added
                    UpdateAttachmentCountInTreeView(strExtension);
                }
                else
                {
                    //add that extension to others node
                    if (m_dictExtensionsAndTheirTreeNodes != null
                        && m_dictExtensionsAndTheirTreeNodes.ContainsKey("other"))
                    {
                        TreeNode objTreeNode = m_dictExtensionsAndTheirTreeNodes["other"];
                        object oLDNodeDetails = objTreeNode.Tag;
                        if (oLDNodeDetails != null)
                        {
                            // The list is changed in place, and the same list object is placed in
                            // a fresh NodeDetails that keeps the old FilePath.
                            NodeDetails objNewNodeDetails = new NodeDetails();
                            ArrayList alOfOldextensions = (ArrayList)((NodeDetails)oLDNodeDetails).Tag;
                            if (alOfOldextensions != null && alOfOldextensions.Contains(strExtension) == false)
                            {
                                alOfOldextensions.Add(strExtension.ToLower());
                            }
                            objNewNodeDetails.FilePath = ((NodeDetails)oLDNodeDetails).FilePath;
                            objNewNodeDetails.Tag = alOfOldextensions;
                            objTreeNode.Tag = objNewNodeDetails;
                        }

                        //update the dictionary with newly added extension.
                        m_dictExtensionsAndTheirTreeNodes.Add(strExtension.ToLower(), objTreeNode);

                        //update count as each attachment is added
                        UpdateAttachmentCountInTreeView(strExtension);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "DequeueAttachment", exp);
            }
        }

        /// <summary>
        /// Replaces the stored extension list only for node names already present; unknown names
        /// are ignored and never added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateTagOfAttachmentTreeNodeInHashTable(String TreeNodeName, ArrayList Extensions)
        {
            try
            {
                if (m_AttachmentTreeNodeNameAndTag != null && m_AttachmentTreeNodeNameAndTag.ContainsKey(TreeNodeName))
                {
                    m_AttachmentTreeNodeNameAndTag[TreeNodeName] = Extensions;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateTagOfAttachmentTreeNodeInHashTable", exp);
            }
        }

        /// <summary>
        /// Appends one row describing an attachment to the given table. The complete attachment ID
        /// is the mail's complete ID, "_", then the attachment ID, so "M42" and "3" give "M42_3".
        /// Subject, date, source file name, icon, review status and comments are left null. The
        /// table is passed by ref but never reassigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddattachDetailsToDTbl(ref DataTable p_dtblAttach, AttachmentID p_objAttachID, String SourceFilePath, string FileName, string Extension, string p_size, bool isEmbedded, int p_iItemType)
        {
            string strMailCompleteID = null;
            string strCompleteAttachID = null;
            NodeDetails objNodeDetails = null;
            DataRow drAtt;
            try
            {
                // Lowercased; null becomes "", so the extension column never holds null.
                Extension = initialiseExtension(Extension);

                objNodeDetails = new NodeDetails();
                objNodeDetails.FilePath = SourceFilePath;
                objNodeDetails.Tag = p_objAttachID;
                strMailCompleteID = GetCompleteIDFromAttachIDObj(p_objAttachID, p_iItemType);
                strCompleteAttachID = strMailCompleteID + "_" + p_objAttachID.m_strAttachmentID;

                drAtt = p_dtblAttach.NewRow();
                drAtt[MessageClass.constants.AttachmentsDTCols.SELECT_ALL] = false;
                drAtt[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME] = FileName;
                drAtt[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.EXTENSION] = Extension;
                drAtt[MessageClass.constants.AttachmentsDTCols.DATE_TIME] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE] = p_size;
                // NodeDetails pairs the source file path with the AttachmentID object, so a row
                // can later be tied back to its file.
                drAtt[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT] = objNodeDetails;     //holds AttachID & file Path
                drAtt[MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID] = strMailCompleteID;
                drAtt[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID] = strCompleteAttachID;
                drAtt[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.IMPORTANCE] = false;
                drAtt[MessageClass.constants.AttachmentsDTCols.COMMENTS] = null;
                drAtt[MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT] = isEmbedded;
                // The row is added last, so a failure while filling any column leaves the table
                // unchanged.
                p_dtblAttach.Rows.Add(drAtt);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddattachDetailsToDTbl", exp);
            }
        }

        /// <summary>
        /// Keeps one attachment table per source file in m_FilePathAndAttachmentsList, creating a
        /// blank table for the file's first attachment. The lock covers the check-then-add, so two
        /// calls for the same new path cannot both try to add it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CacheAttachmentDetails(AttachmentID objAttachID, string FileName, string Extension, string p_size, bool isEmbedded, int p_iItemType)
        {
            DataTable dtbl = null;
            String SourceFilePath = null;
            lock (m_objPathAttachListLock)
            {
                try
                {
                    // The source path is resolved from the reader GUID reached through the
                    // attachment's item, folder and mailbox IDs.
                    SourceFilePath = GetSourceFilePathFromReaderGUID(objAttachID.m_objItemID.m_objFolderID.m_objMailboxId.m_strReaderID);
                    if (!m_FilePathAndAttachmentsList.ContainsKey(SourceFilePath))
                    {
                        dtbl = GetBlankAttachmentsListDataTable();
                        AddattachDetailsToDTbl(ref dtbl, objAttachID, SourceFilePath, FileName, Extension, p_size, isEmbedded, p_iItemType);
                        m_FilePathAndAttachmentsList.Add(SourceFilePath, dtbl);
                    }
                    else
                    {
                        dtbl = m_FilePathAndAttachmentsList[SourceFilePath];
                        AddattachDetailsToDTbl(ref dtbl, objAttachID, SourceFilePath, FileName, Extension, p_size, isEmbedded, p_iItemType);
                        // AddattachDetailsToDTbl does not reassign the table, so this stores the
                        // same object again; its rows were already added in place.
                        m_FilePathAndAttachmentsList[SourceFilePath] = dtbl;
                    }
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError(CLASS_NAME, "CacheAttachmentDetails", exp);
                }
                finally
                {
                    dtbl = null;
                }
            }
        }
        #endregion

        #region Common_Private_Method
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetFileNameForEmbededFile(Attachment objAttach)
        {
            string str = null;

            try
            {
            }
            finally
            {
                objAttach = null;
            }
            return str;
        }

        /// <summary>
        /// Removes invalid characters and trailing NULs, then makes sure the name ends in ".eml".
        /// With the check on, an existing extension is replaced ("note.txt" becomes "note.eml") and
        /// a bare name gets one ("note" becomes "note.eml"). With the check off, ".eml" is always
        /// appended ("note.txt" becomes "note.txt.eml"). Null or empty names are returned
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string InitializeFileName(string FileName, bool CheckForExtensionInFileName)
        {
            try
            {
                //always check for invalid file name characters, and remove if there are any
                if (!string.IsNullOrEmpty(FileName))
                {
                    FileName = RemoveInvalidCharsFromFileName(FileName);

                    // Trailing NULs are removed before the extension check so GetExtension sees
                    // the real end of the name.
                    FileName = FileName.TrimEnd(new char[] { '\0' });

                    string strExt = null;
                    if (CheckForExtensionInFileName)
                    {
                        strExt = System.IO.Path.GetExtension(FileName);
                        if (!string.IsNullOrEmpty(strExt))
                        {
                            FileName = System.IO.Path.GetFileNameWithoutExtension(FileName);
                            FileName += ".eml";
                        }
                    }
                    else
                        strExt = null;

                    if (string.IsNullOrEmpty(strExt) == true)
                        FileName += ".eml";
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "InitializeFileName", exp);
            }
            return FileName;
        }

        /// <summary>
        /// Only an embedded item with no extension gets ".eml". A non-embedded file without one
        /// keeps "", which DequeueAttachment files under "other" unless "" has a node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetExtensionForEmbededFile(bool Embeded, string Extension)
        {
            try
            {
                if ((Embeded == true) && (String.IsNullOrEmpty(Extension)))
                {
                    Extension = ".eml";
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetExtensionForEmbededFile", exp);
            }
            return Extension;
        }

        /// <summary>
        /// Null and "" both become "", and other values are lowercased with the current culture, so
        /// ".PDF" and ".pdf" map to one key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string initialiseExtension(string Extension)
        {

            //make sure extension is not NULL.
            if (!String.IsNullOrEmpty(Extension))
            {
                //replace if upper case characters are found with lower case.
                Extension = Extension.ToLower();
            }
            else
                Extension = string.Empty;

            return Extension;
        }

        /// <summary>
        /// Returns the size as a string. An embedded item uses its embedded mail's Size, and a
        /// regular attachment uses FileSize. The result is "0" when the embedded message is null or
        /// when anything throws, such as a null attachment or an embedded message that is not a
        /// Mail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string CalCulateSizeOfAttachment(Attachment p_objAttachment)
        {
            Mail objEmbededMail = null;
            try
            {
                if (p_objAttachment.IsEmbeded)
                {
                    objEmbededMail = (Mail)(p_objAttachment.EmbeddedMessage);
                    if (objEmbededMail != null)
                    {
                        return Convert.ToString(objEmbededMail.Size);
                    }
                    else
                        return "0";
                }
                else
                {
                    if (p_objAttachment.FileSize == 0)
                        return "0";
                    else
                        return Convert.ToString(p_objAttachment.FileSize);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "CalCllateSizeOfAttachment", exp);
                return "0";
            }
            finally
            {
                p_objAttachment = null;
                objEmbededMail = null;
            }
        }
        #endregion

        #region Other_Methods
        /// <summary>
        /// StopProcess
        /// </summary>
        /// <param name="SourceFilePath"></param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void StopProcess(string SourceFilePath)
        {
            // Forwards the stop request for one source file to m_objManager. An empty or null path
            // is logged as an error instead of being forwarded, and nothing happens at all when
            // m_objManager is null.
            try
            {
                if (m_objManager != null)
                {
                    if (!String.IsNullOrEmpty(SourceFilePath))
                    {
                        m_objManager.StopProcess(SourceFilePath);
                    }
                    else
                        throw new Exception("SourceFilePath is null.");
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "StopProcess", exp);
            }
        }

        /// <summary>
        /// Returns whatever ImportFile gives for the "Dll|*.dll" filter, or null if it throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string ImportDll()
        {
            string strDllPath = null;
            try
            {
                strDllPath = ImportFile("Dll|*.dll");
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "ImportDll", exp);
            }
            return strDllPath;
        }
        #endregion
    }//class BusinessLogic
}
