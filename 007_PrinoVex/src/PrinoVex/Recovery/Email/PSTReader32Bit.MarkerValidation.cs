/*
 * Filters candidate file offsets found by an earlier scan, keeping only those whose surrounding
 * bytes match fixed header patterns, and registers what survives. Index-node candidates become
 * BTreeIndexNode objects passed to readIndexLeafNode or readIndexLeafNode32Bit. SL and SI block
 * candidates become GenericItem entries keyed by NID in m_genericItemsDictList. Every validator
 * walks its marker list from the end and removes rejected or unreadable entries in place.
 * validateObjectMarker runs the single-threaded validators in sequence, while the usingThread
 * methods run index and descriptor validation on two pool jobs and wait for both done events.
 */
using System;
using System.Collections;
using System.IO;
using log4net;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Validators

        /// <summary>
        /// Thread-pool worker that filters m_arrIndexMarkLst in place using the 32-bit header
        /// layout and passes accepted nodes to readIndexLeafNode32Bit. The threadParam supplies a
        /// FileStream that the caller closes and a done event. This method sets that event on every
        /// exit path (stop request, outer exception or normal end) so the caller's WaitAll can
        /// return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateIndexNodeThread32Bit(object param)
        {
            int level = 0;
            int itemCount = 0;
            int Reserved1 = 0;
            int Reserved2 = 0;
            int reserved3 = 0;

            int iOrgIndexMarkLstCount = 0;
            int iFinalIndexMarkLstCount = 0;

            int ifilePercent = 0;
            int iLastPercent = 0;


            threadParam tparam = (threadParam)param;
            FileStream fstream = tparam.fstream;
            #region ThreadLokalObjects
            // The reader wraps the per-thread stream, so every assignment to fstream.Position
            // below moves where brReader reads next. It is not closed here, which leaves the
            // stream open for the caller.
            BinaryReader brReader = new BinaryReader(fstream);           
            #endregion

            try
            {


                // The starting count is kept only for the summary log line, which reports how many
                // markers were rejected.
                iOrgIndexMarkLstCount = m_arrIndexMarkLst.Count;
                m_lngOffsetDiff = 0;

                // getCorrectOffset32Bit may leave a value in m_lngOffsetDiff. When it returns
                // false, the difference is forced back to zero.
                if (getCorrectOffset32Bit() == false)
                {
                    m_lngOffsetDiff = (long)0;
                }

                // Walking from the last index down means RemoveAt(iIndex) only shifts entries
                // already visited, so no candidate is skipped or checked twice.
                for (int iIndex = m_arrIndexMarkLst.Count - 1; iIndex >= 0; iIndex--)
                {
                    // A stop request still signals the done event before returning; without it,
                    // WaitAll in usingThreadValidateObjectMarker32Bit would not return.
                    if (m_StopFlag == true)
                    {
                        tparam.doneEvent.Set();
                        return;
                    }


                    
                    try
                    {
                        // Rejects a marker unless 500 bytes precede it (where the node page is
                        // taken to start) and 12 bytes follow it within the stream. Example: a
                        // marker at offset 400 gives 400 - 500 = -100 and is dropped.
                        if ((((long)m_arrIndexMarkLst[iIndex] - 500) < 0) || (((long)m_arrIndexMarkLst[iIndex] + 12) > fstream.Length))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        // Reset per candidate; each field is overwritten below before it is
                        // tested.
                        level = 0;
                        itemCount = 0;
                        Reserved1 = 0;
                        Reserved2 = -1;
                        reserved3 = 0;


                        // The header lies in the 8 bytes just before the marker: a 4-byte zero,
                        // then the item count, then two fixed bytes that must be 41 and 12, then a
                        // level that must be 0. A mismatch at any step removes the marker and
                        // moves to the next one.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 8;
                        reserved3 = brReader.ReadInt32();
                        if (reserved3 != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        itemCount = (int)brReader.ReadByte();
                        // Accepts 1 through 41 items; a zero count or a larger one is treated as
                        // noise.
                        if ((itemCount <= 0) || (itemCount > 41))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved1 = (int)brReader.ReadByte();
                        if (Reserved1 != 41)
                        {

                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved2 = (int)brReader.ReadByte();
                        if (Reserved2 != 12)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        level = (int)brReader.ReadByte();
                        // Only level 0 is accepted; nodes at any other level are removed, not
                        // walked.
                        if (level != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }



                        BTreeIndexNode indexNode = new BTreeIndexNode();
                        // The node page is taken to begin 500 bytes before the marker. FileOffset
                        // records that start, and NODE_PAGE_SIZE bytes from there become Data.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 500;
                        indexNode.FileOffset = (long)fstream.Position;
                        indexNode.Level = level;
                        indexNode.ItemCount = itemCount;

                        indexNode.Childs = new ArrayList();//children
                        indexNode.Data = brReader.ReadBytes(NODE_PAGE_SIZE);
                        // Reading Data advanced the stream, so the position is put back to the
                        // page start before readIndexLeafNode32Bit reads through the same
                        // brReader.
                        fstream.Position = (long)m_arrIndexMarkLst[iIndex] - 500;
                        // The lock serializes the call and its writes to m_uniqueIndexDictList
                        // with other code locked on this object, including the progress update
                        // below.
                        lock (this)
                        {
                            readIndexLeafNode32Bit(m_uniqueIndexDictList, indexNode, brReader);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        //if exception occurs we can remove this index node
                        m_arrIndexMarkLst.RemoveAt(iIndex);
                        // This catch also covers failures inside readIndexLeafNode32Bit, so a node
                        // that fails to parse is dropped from the list as well.
                        continue;
                    }


                    // Progress is counted in tenths of the list. With 100 markers and iIndex at
                    // 89, (100 - 89) * 10 / 100 = 1. Count is at least 1 here because the current
                    // entry was kept, so the division never divides by zero. Only the increase
                    // since the last report is added, and the value never exceeds 10, so this
                    // worker adds at most 10 points to the shared bar.
                    ifilePercent = (((m_arrIndexMarkLst.Count - iIndex) * 10 / m_arrIndexMarkLst.Count));
                    if (ifilePercent > iLastPercent)
                    {

                     
                            // m_iThreadProgressBar is shared with the other pool job, so the
                            // read-modify-write, the ItemFound callback and updateReaderPercentage
                            // run under the same lock.
                            lock (this)
                            {
                                m_iThreadProgressBar = m_iThreadProgressBar + (ifilePercent - iLastPercent);
                                if (ItemFound != null)
                                {
                                    ItemFound(m_iThreadProgressBar, 0);
                                }
                                updateReaderPercentage(m_iThreadProgressBar);
                            }
                   
                        iLastPercent = ifilePercent;
                    }
                }

                // Only markers that passed every check remain in m_arrIndexMarkLst; the log line
                // records the counts before and after.
                iFinalIndexMarkLstCount = m_arrIndexMarkLst.Count; ;
                m_objLogFile.Info("validateIndexNode : Index nodes validated successfully; Initial Count = " + iOrgIndexMarkLstCount.ToString() +
                        " Final Count = " + iFinalIndexMarkLstCount.ToString() + " Rejected Node = " + (iOrgIndexMarkLstCount - iFinalIndexMarkLstCount).ToString());

            }
            catch (System.Exception ex)
            {
                // An unexpected failure outside the per-marker catch ends validation early and
                // leaves the list partly filtered, but the done event is still set.
                m_objLogFile.Fatal("validateIndexNode : Exception validating  index ode object; Exception : " + ex.Message);
                tparam.doneEvent.Set();
                return;
            }

            tparam.doneEvent.Set();

        }

        /// <summary>
        /// Same worker for the other layout. The page starts 496 bytes before the marker. The
        /// header order is count, two fixed bytes 20 and 24, level, then a 4-byte zero, and the 4
        /// bytes at marker + 4 are stored as NodeCRC. It signals the done event on every exit the
        /// same way and is queued by usingThreadValidateObjectMarker.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateIndexNodeThread(ref object param)
        {
            int level = 0;
            int itemCount = 0;
            int Reserved1 = 0;
            int Reserved2 = 0;
            int reserved3 = 0;
            int temp = 0;

            int iOrgIndexMarkLstCount = 0;
            int iFinalIndexMarkLstCount = 0;

            int iLastPercent = 0;


            threadParam tparam = (threadParam)param;
            FileStream fstream = tparam.fstream;
            #region ThreadLokalObjects
            // The reader shares the position of the per-thread stream and is left open for the
            // caller to close with the stream.
            BinaryReader brReader = new BinaryReader(fstream);           
            #endregion

            try
            {
                iOrgIndexMarkLstCount = m_arrIndexMarkLst.Count;

                // Backward iteration, so removing the current entry never shifts an unvisited one.
                for (int iIndex = m_arrIndexMarkLst.Count - 1; iIndex >= 0; iIndex--)
                {
                    // The done event is set before returning so WaitAll in
                    // usingThreadValidateObjectMarker can complete.
                    if (m_StopFlag == true)
                    {
                        tparam.doneEvent.Set();
                        return;
                    }

                    try
                    {
                        // Needs 496 bytes before the marker and 16 after it; the trailing margin
                        // covers the 4-byte read at marker + 4.
                        if ((((long)m_arrIndexMarkLst[iIndex] - 496) < 0) || (((long)m_arrIndexMarkLst[iIndex] + 16) > fstream.Length))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        level = 0;
                        itemCount = 0;
                        Reserved1 = 0;
                        Reserved2 = -1;
                        reserved3 = 0;
                        temp = 0;


                        // Header fields follow in the 8 bytes before the marker: count, then 20,
                        // then 24, then level 0, then a zero Int32. Each mismatch removes the
                        // marker.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 8;
                        itemCount = brReader.ReadByte();
                        // 1 through 20 items are accepted.
                        if ((itemCount <= 0) || (itemCount > 20))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved1 = brReader.ReadByte();
                        if (Reserved1 != 20)
                        {

                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved2 = brReader.ReadByte();
                        if (Reserved2 != 24)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        level = brReader.ReadByte();
                        if (level != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        reserved3 = brReader.ReadInt32();
                        if (reserved3 != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }


                        // The Int32 starting 4 bytes past the marker is stored as NodeCRC without
                        // being compared here. temp is reused below for the progress value.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) + 4;
                        temp = brReader.ReadInt32();


                        BTreeIndexNode indexNode = new BTreeIndexNode();
                        // Page start is 496 bytes before the marker; for example, a marker at 1520
                        // gives a node at 1024.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 496;
                        indexNode.FileOffset = (long)fstream.Position;
                        indexNode.Level = level;
                        indexNode.ItemCount = itemCount;
                        indexNode.NodeCRC = temp;


                        indexNode.Childs = new ArrayList();//children
                        indexNode.Data = brReader.ReadBytes(NODE_PAGE_SIZE);
                        // Rewinds to the page start after filling Data so readIndexLeafNode begins
                        // at the same offset; it receives both the reader and the stream.
                        fstream.Position = (long)m_arrIndexMarkLst[iIndex] - 496;
                        readIndexLeafNode(m_uniqueIndexDictList, indexNode, brReader, fstream);




                    }
                    catch (System.Exception ex)
                    {
                        // A read or parse error for this candidate, including one inside
                        // readIndexLeafNode, removes only this marker.
                        m_arrIndexMarkLst.RemoveAt(iIndex);
                        continue;

                    }



                    // Same tenths calculation as the 32-bit worker. For example, Count 50 and
                    // iIndex 20 give (50 - 20) * 10 / 50 = 6.
                    temp = (((m_arrIndexMarkLst.Count - iIndex) * 10 / m_arrIndexMarkLst.Count));
                    if (temp > iLastPercent)
                    {

                     


                            // Both pool jobs add into m_iThreadProgressBar, so the increment and
                            // the callbacks are done under lock(this).
                            lock (this)
                            {
                                m_iThreadProgressBar = m_iThreadProgressBar + (temp - iLastPercent);
                                if (ItemFound != null)
                                {
                                    ItemFound(m_iThreadProgressBar, 0);
                                }
                                updateReaderPercentage(m_iThreadProgressBar);
                            }
                      
                        iLastPercent = temp;
                    }
                    
                }

                iFinalIndexMarkLstCount = m_arrIndexMarkLst.Count; ;
                m_objLogFile.Info("validateIndexNode : Index nodes validated successfully; Initial Count = " + iOrgIndexMarkLstCount.ToString() +
                        " Final Count = " + iFinalIndexMarkLstCount.ToString() + " Rejected Node = " + (iOrgIndexMarkLstCount - iFinalIndexMarkLstCount).ToString());

            }
            catch (System.Exception ex)
            {
                // Logs and signals the done event, leaving markers not yet visited unfiltered.
                m_objLogFile.Fatal("validateIndexNode : Exception validating  index ode object; Exception : " + ex.Message);
                tparam.doneEvent.Set();
                return;
            }


            tparam.doneEvent.Set();

        }

        /// <summary>
        /// Single-threaded form of validateIndexNodeThread, called by validateObjectMarker. It
        /// applies the same 496-byte lead-in and header checks, but opens and closes its own
        /// read-only FileStream, bounds candidates by the fileSize field rather than the stream
        /// length, and reports no progress. It returns false on a stop request or an unexpected
        /// failure, and true otherwise, even if every marker was rejected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateIndexNode()
        {

            FileStream fstream = null;
            BinaryReader brReader = null;

            int level = 0;
            int itemCount = 0;
            int Reserved1 = 0;
            int Reserved2 = 0;
            int reserved3 = 0;

            int iOrgIndexMarkLstCount = 0;
            int iFinalIndexMarkLstCount = 0;
            int iTotalCount = 0;
            try
            {


                iOrgIndexMarkLstCount = m_arrIndexMarkLst.Count;
                // FileShare.Read lets other read-only handles to the same file stay open at the
                // same time.
                fstream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                brReader = new BinaryReader(fstream);

                iTotalCount = m_arrIndexMarkLst.Count - 1;
                // Backward walk, so RemoveAt never disturbs an index still to be visited.
                for (int iIndex = iTotalCount; iIndex >= 0; iIndex--)
                {
                    if (m_StopFlag == true)
                    {
                        // Returning here still runs the finally block, so the stream is closed;
                        // markers not yet visited stay in the list unchecked.
                        return false;
                    }



                    try
                    {
                        // Uses the cached fileSize instead of fstream.Length for the upper bound.
                        if ((((long)m_arrIndexMarkLst[iIndex] - 496) < 0) || (((long)m_arrIndexMarkLst[iIndex] + 16) > fileSize))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        level = 0;
                        itemCount = 0;
                        Reserved1 = 0;
                        Reserved2 = -1;
                        reserved3 = 0;
                        int temp = 0;


                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 8;
                        itemCount = brReader.ReadByte();
                        if ((itemCount <= 0) || (itemCount > 20))
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved1 = brReader.ReadByte();
                        if (Reserved1 != 20)
                        {

                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        Reserved2 = brReader.ReadByte();
                        if (Reserved2 != 24)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        level = brReader.ReadByte();
                        if (level != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        reserved3 = brReader.ReadInt32();
                        if (reserved3 != 0)
                        {


                            m_arrIndexMarkLst.RemoveAt(iIndex);
                            continue;
                        }


                        // Reads the NodeCRC value as in the threaded version.
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) + 4;
                        temp = brReader.ReadInt32();


                        BTreeIndexNode indexNode = new BTreeIndexNode();
                        fstream.Position = ((long)m_arrIndexMarkLst[iIndex]) - 496;
                        indexNode.FileOffset = (long)fstream.Position;
                        indexNode.Level = level;
                        indexNode.ItemCount = itemCount;
                        indexNode.NodeCRC = temp;
                        indexNode.Childs = new ArrayList();//children
                        indexNode.Data = brReader.ReadBytes(NODE_PAGE_SIZE);
                        fstream.Position = (long)m_arrIndexMarkLst[iIndex] - 496;
                        // No lock is taken here because this form runs on the calling thread only.
                        readIndexLeafNode(m_uniqueIndexDictList, indexNode, brReader, fstream);


                    }
                    catch (System.Exception ex)
                    {
                        //if exception occurs we can remove this index node
                        m_arrIndexMarkLst.RemoveAt(iIndex);
                        continue;
                    }




                }

                // The surviving count is logged with the number rejected.
                iFinalIndexMarkLstCount = m_arrIndexMarkLst.Count; ;
                m_objLogFile.Info("validateIndexNode : Index nodes validated successfully; Initial Count = " + iOrgIndexMarkLstCount.ToString() +
                        " Final Count = " + iFinalIndexMarkLstCount.ToString() + " Rejected Node = " + (iOrgIndexMarkLstCount - iFinalIndexMarkLstCount).ToString());

            }
            catch (System.Exception ex)
            {
                // The outer failure is logged and reported as false; the finally block still
                // releases the file.
                m_objLogFile.Fatal("validateIndexNode : Exception validating  index ode object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                // The finally closes the reader and the stream on every path, including the early
                // return on a stop request.
                if (brReader != null)
                    brReader.Close();
                brReader = null;

                if (fstream != null)
                    fstream.Close();
                fstream = null;

            }
            return true;

        }

        /// <summary>
        /// Runs index-node validation and descriptor validation as two concurrent jobs. Each job
        /// gets its own FileStream because the workers seek independently. It returns true once
        /// both done events are set, however many markers were rejected, and false only if
        /// something throws outside the per-job try blocks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool usingThreadValidateObjectMarker()
        {

            try
            {
                m_iNoOfThreads = 2;
                FileStream[] fstreamArr = new FileStream[m_iNoOfThreads];
                ManualResetEvent[] doneEvents = new ManualResetEvent[m_iNoOfThreads];

                // The pool limit is process-wide, so it also affects every other pool user. .NET
                // leaves the limit unchanged and returns false when the value is below the
                // processor count, and the result is not checked.
                ThreadPool.SetMaxThreads(m_iNoOfThreads, m_iNoOfThreads);
                try
                {
                    threadParam tparam = new threadParam();
                    fstreamArr[0] = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    doneEvents[0] = new ManualResetEvent(false);
                    tparam.fstream = fstreamArr[0];
                    tparam.doneEvent = doneEvents[0];
                    tparam.startPos = (long)0;
                    tparam.endPos = fileSize;
                    // The lambda forwards its state object by ref because validateIndexNodeThread
                    // takes its parameter that way.
                    ThreadPool.QueueUserWorkItem(o => validateIndexNodeThread(ref o), tparam);
                }
                catch (System.Exception ex)
                {
                    // Setting the event on a setup failure keeps WaitAll below from waiting on a
                    // job that never started.
                    doneEvents[0].Set();
                }



                try
                {
                    threadParam tparam = new threadParam();
                    fstreamArr[1] = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    doneEvents[1] = new ManualResetEvent(false);
                    tparam.fstream = fstreamArr[1];
                    tparam.doneEvent = doneEvents[1];
                    tparam.startPos = (long)0;
                    tparam.endPos = fileSize;
                    // This pool item only starts a Task running validateDescNodeThread and then
                    // returns, so completion is known only through doneEvents[1], which travels in
                    // tparam.
                    ThreadPool.QueueUserWorkItem(o =>
                    {

                        Task.Factory.StartNew(() => validateDescNodeThread(ref o));

                    }, tparam);
                }
                catch (System.Exception ex)
                {
                    doneEvents[1].Set();
                }


                // Blocks until both jobs signal. The streams must stay open until then because the
                // workers read through them.
                WaitHandle.WaitAll(doneEvents);
                try
                {
                    // Each stream is closed separately and close errors are ignored, so one
                    // failure does not leave the other stream open.
                    for (int iIndex = 0; iIndex < m_iNoOfThreads; iIndex++)
                    {
                        try
                        {
                            if (fstreamArr[iIndex] != null)
                                fstreamArr[iIndex].Close();
                        }
                        catch (System.Exception ex)
                        {
                        }

                    }

                }
                catch (System.Exception ex)
                {
                }


                // Success here means both jobs signalled, not that any marker survived.
                m_objLogFile.Info("validateObjectMarker: Maker Object validated successfully");




                return true;
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged and reported as false.
                m_objLogFile.Fatal("validateObjectMarker: Exception validating file objects; Exception : " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Same two-job arrangement as usingThreadValidateObjectMarker, but with
        /// validateIndexNodeThread32Bit and validateDescNodeThread32Bit, which take the state
        /// object by value. It overwrites m_iNoOfThreads and the pool limits in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool usingThreadValidateObjectMarker32Bit()
        {

            try
            {
                m_iNoOfThreads = 2;
                FileStream[] fstreamArr = new FileStream[m_iNoOfThreads];
                ManualResetEvent[] doneEvents = new ManualResetEvent[m_iNoOfThreads];

                ThreadPool.SetMaxThreads(m_iNoOfThreads, m_iNoOfThreads);
                try
                {
                    threadParam tparam = new threadParam();
                    fstreamArr[0] = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    doneEvents[0] = new ManualResetEvent(false);
                    tparam.fstream = fstreamArr[0];
                    tparam.doneEvent = doneEvents[0];
                    tparam.startPos = (long)0;
                    tparam.endPos = fileSize;
                    // The 32-bit index worker gets the state object directly, without ref.
                    ThreadPool.QueueUserWorkItem(o => validateIndexNodeThread32Bit(o), tparam);
                }
                catch (System.Exception ex)
                {
                    doneEvents[0].Set();
                }



                try
                {
                    threadParam tparam = new threadParam();
                    fstreamArr[1] = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    doneEvents[1] = new ManualResetEvent(false);
                    tparam.fstream = fstreamArr[1];
                    tparam.doneEvent = doneEvents[1];
                    tparam.startPos = (long)0;
                    tparam.endPos = fileSize;
                    ThreadPool.QueueUserWorkItem(o =>
                    {

                        // As in the other form, the pool item only starts the descriptor Task;
                        // doneEvents[1] in tparam is what WaitAll watches.
                        Task.Factory.StartNew(() => validateDescNodeThread32Bit(o));

                    }, tparam);
                }
                catch (System.Exception ex)
                {
                    doneEvents[1].Set();
                }


                // Waits for both jobs before closing the two per-job streams.
                WaitHandle.WaitAll(doneEvents);
                try
                {
                    for (int iIndex = 0; iIndex < m_iNoOfThreads; iIndex++)
                    {
                        try
                        {
                            if (fstreamArr[iIndex] != null)
                                fstreamArr[iIndex].Close();
                        }
                        catch (System.Exception ex)
                        {
                        }

                    }

                }
                catch (System.Exception ex)
                {
                }


                m_objLogFile.Info("validateObjectMarker: Maker Object validated successfully");




                return true;
            }
            catch (System.Exception ex)
            {
                m_objLogFile.Fatal("validateObjectMarker: Exception validating file objects; Exception : " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Runs the single-threaded validators in a fixed order: index nodes, descriptors, normal
        /// and compressible BC, normal and compressible 7C, XBlock, XXBlock, SLBlock, SIBlock. Once
        /// one returns false, bRetFlag stays false and every later validator is skipped. The
        /// progress checkpoints 21 through 35 are still reported. An exception is logged and the
        /// flag is returned as it stood when the exception was thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateObjectMarker()
        {
            bool bRetFlag = true;

            try
            {

                if (validateIndexNode() == false)
                {
                    bRetFlag = false;
                }
                // updateReaderPercentage is called only when an ItemFound handler is attached,
                // here and at each later checkpoint.
                if (ItemFound != null)
                {
                    ItemFound(21,0);
                    updateReaderPercentage(21);
                }
                if (bRetFlag == true)
                {
                    // Descriptor validation runs only when index validation succeeded, and each
                    // later step follows the same rule.
                    if (validateDescNode() == false)
                    {
                        bRetFlag = false;
                    }
                }

                if (ItemFound != null)
                {
                    ItemFound(22,0);
                    updateReaderPercentage(22);
                }

                if (bRetFlag == true)
                {


                    if (validateNormalBC() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(25,0);
                    updateReaderPercentage(25);
                }

                if (bRetFlag == true)
                {
                    if (validateCompressibleBC() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(26,0);
                    updateReaderPercentage(26);
                }

                if (bRetFlag == true)
                {
                    if (validateNormal7C() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(28,0);
                    updateReaderPercentage(28);
                }

                if (bRetFlag == true)
                {
                    if (validateCompressible7C() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(29,0);
                    updateReaderPercentage(29);
                }

                if (bRetFlag == true)
                {
                    if (validateXBlock() == false)
                    {
                        bRetFlag = false;
                    }
                }

                if (ItemFound != null)
                {
                    ItemFound(31,0);
                    updateReaderPercentage(30);
                }

                if (bRetFlag == true)
                {
                    if (validateXXBlock() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(32,0);
                    updateReaderPercentage(32);
                }

                if (bRetFlag == true)
                {
                    if (validateSLBlock() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(33,0);
                    updateReaderPercentage(33);
                }
                if (bRetFlag == true)
                {
                    if (this.validateSIBlock() == false)
                    {
                        bRetFlag = false;
                    }
                }
                if (ItemFound != null)
                {
                    ItemFound(34,0);
                    updateReaderPercentage(34);
                }


                // The SIBlock step is followed by two checkpoints in a row, 34 and then 35, with
                // no validation between them.
                if (ItemFound != null)
                {
                    ItemFound(35,0);
                    updateReaderPercentage(35);
                }
                // Only the log text differs between success and failure; the flag itself is the
                // return value.
                if (bRetFlag == true)
                {
                    m_objLogFile.Info("validateObjectMarker: Maker Object validated successfully");
                }
                else
                {
                    m_objLogFile.Info("validateObjectMarker: Maker Object validated failed");
                }

            }
            catch (System.Exception ex)
            {
                m_objLogFile.Fatal("validateObjectMarker: Exception validating file objects; Exception : " + ex.Message);
            }

            return bRetFlag;
        }

        /// <summary>
        /// Validates candidate SI block offsets in m_arrSIBlockMarkLst and records accepted ones in
        /// m_genericItemsDictList under the NID read from the block. Each candidate is read into a
        /// buffer of up to 8192 bytes and parsed from memory, so positions below are relative to
        /// the marker. Rejected or unreadable markers are removed and accepted ones stay in the
        /// list. It returns false on a stop request or outer failure, and true otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateSIBlock()
        {
            FileStream fstream = null;
            BinaryReader brReader = null;

            int level = 0;
            int itemCount = 0;
            int Reserved1 = 0;
            int Reserved2 = 0;
            int reserved3 = 0;

            long NID = 0;
            long slEntryStart = 0;
            long remainder = 0;
            long slEntryEnd = 0;
            long slEntryTotalLength = 0;

            int iOrgIndexMarkLstCount = 0;
            int iFinalIndexMarkLstCount = 0;

            long lngFileLength = 0;
            byte[] arrFileContent = null;
            Stream stream = null;
            BinaryReader reader = null;
            try
            {
                iOrgIndexMarkLstCount = m_arrSIBlockMarkLst.Count;
                fstream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                brReader = new BinaryReader(fstream);



                // Backward walk so each RemoveAt leaves the unvisited indexes unchanged.
                for (int iIndex = m_arrSIBlockMarkLst.Count - 1; iIndex >= 0; iIndex--)
                {
                    if (m_StopFlag == true)
                    {
                        return false;
                    }





                    try
                    {
                        arrFileContent = null;
                        stream = null;
                        reader = null;

                        Reserved1 = 0;
                        reserved3 = 0;
                        remainder = 0;
                        slEntryTotalLength = 0;
                        slEntryStart = 0;
                        NID = 0;
                        itemCount = 0;
                        slEntryEnd = 0;
                        lngFileLength = 0;

                        // A negative offset cannot be used as a stream position, so it is dropped
                        // before seeking.
                        if ((long)m_arrSIBlockMarkLst[iIndex] < 0)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        fstream.Position = (long)m_arrSIBlockMarkLst[iIndex];
                        // Reads 8192 bytes, or only what is left of the file near its end; a
                        // marker 100 bytes before fileSize gives a 100-byte buffer. A marker at or
                        // past fileSize yields a zero or negative length: a negative one makes
                        // ReadBytes throw, and an empty buffer fails the first ReadInt16 below.
                        // Either way, the catch removes the candidate.
                        lngFileLength = ((long)m_arrSIBlockMarkLst[iIndex] + 8192) < fileSize ? (long)8192 : fileSize - ((long)m_arrSIBlockMarkLst[iIndex]);

                        arrFileContent = brReader.ReadBytes((int)lngFileLength);
                        // A read shorter than requested means fewer bytes were available than
                        // fileSize implied, so the candidate is dropped.
                        if (arrFileContent.Length != lngFileLength)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        stream = new MemoryStream(arrFileContent);
                        if (stream == null)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        reader = new BinaryReader(stream);
                        if (reader == null)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        // The buffer holds an Int16 entry count at byte 2 and a UInt32 at byte 4
                        // that must be zero; entries start at byte 8.
                        stream.Position = 2;
                        itemCount = reader.ReadInt16();
                        reserved3 = (int)reader.ReadUInt32();
                        // The count must be at least 2, at most 510, and small enough for the
                        // header and 16 trailing bytes to fit. With a full buffer, (8192 - 24) /
                        // 16 = 510, so both caps agree; a 1000-byte buffer allows at most 976 / 16
                        // = 61.
                        if ((itemCount < 2) || (itemCount > (lngFileLength - 8 - 16) / 16) || (itemCount > 510))
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        if (reserved3 != 0x0)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        // Each entry takes 16 bytes after the 8-byte header, so this is the offset
                        // where the entries end.
                        slEntryTotalLength = (8 + (itemCount * 16));
                        if ((slEntryTotalLength < 0) || (slEntryTotalLength > lngFileLength))
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        slEntryStart = slEntryTotalLength;
                        // slEntryEnd is slEntryStart + 16 rounded up to a multiple of 64, minus
                        // 16. Example: 2 entries give 8 + 32 = 40; 56 rounds up to 64, so
                        // slEntryEnd = 48. With 510 entries, 8168 + 16 = 8184 rounds up to 8192,
                        // giving 8176, which still fits a full buffer.
                        remainder = (slEntryStart + 16) % (64) == 0 ? 0 : 1;
                        remainder = (slEntryStart + 16) / 64 + remainder;
                        slEntryEnd = (remainder * 64) - 16;


                        // The Int16 at slEntryEnd must repeat the entries' byte length (40 in the
                        // example above). A read past the end of a short buffer throws, and the
                        // catch drops the marker.
                        stream.Position = slEntryEnd;
                        if (reader.ReadInt16() != slEntryStart)
                        {


                            m_arrSIBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        // The Int64 8 bytes further on (byte 56 for 2 entries) is used as the NID
                        // key.
                        stream.Position = slEntryEnd + 8;
                        NID = reader.ReadInt64();

                        // size records the entries' byte length, not the buffer length.
                        GenericItem item = new GenericItem();
                        item.FileOffset = (long)m_arrSIBlockMarkLst[iIndex];
                        item.Id = NID;
                        item.itemType = BlockType.SIBlockType;
                        item.size = (int)slEntryStart;
                        GenericItem existItem;
                        // If the NID is already present, the first entry is kept and this block is
                        // appended to its ChildNodes, with the list created on first use, unless
                        // the loop over item.ChildNodes sets isDuplicate. Otherwise the block
                        // becomes the dictionary entry itself.
                        if (this.m_genericItemsDictList.TryGetValue(NID, out existItem) == true)
                        {
                            bool isDuplicate = false;

                            if (item.ChildNodes != null)
                            {
                                foreach (GenericItem child in item.ChildNodes)
                                {
                                    if (child.FileOffset == item.FileOffset && child.size == item.size)
                                    {
                                        isDuplicate = true;
                                        break;
                                    }
                                }
                            }

                            if (!isDuplicate)
                            {
                                if (existItem.ChildNodes == null)
                                {
                                    existItem.ChildNodes = new System.Collections.ArrayList();
                                }

                                existItem.ChildNodes.Add(item);
                            }
                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(item.Id, item);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // A failure while parsing or registering drops only this candidate.
                        m_arrSIBlockMarkLst.RemoveAt(iIndex);
                        continue;
                    }



                }
                iFinalIndexMarkLstCount = m_arrSIBlockMarkLst.Count; ;
                // The survivors stay in m_arrSIBlockMarkLst, and the log reports how many were
                // rejected.
                m_objLogFile.Info("validateSIBlock : SIBlock markers verified successfully; Initial Count = " + iOrgIndexMarkLstCount.ToString() +
                       " Final Count = " + iFinalIndexMarkLstCount.ToString() + " Rejected Node = " + (iOrgIndexMarkLstCount - iFinalIndexMarkLstCount).ToString());

            }
            catch (System.Exception ex)
            {

                m_objLogFile.Fatal("validateSIBlock : Exception validating SIBlock marker object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                // The finally closes the file reader and stream on every path, including the early
                // return on a stop request.
                if (brReader != null)
                    brReader.Close();
                brReader = null;

                if (fstream != null)
                    fstream.Close();
                fstream = null;

            }
            return true;

        }

        /// <summary>
        /// SL-block counterpart of validateSIBlock for m_arrSLBlockMarkLst. It uses the same
        /// 8192-byte window, trailing check and NID registration, but with 24-byte entries, a
        /// minimum of 1 and a maximum of 340 entries, and BlockType.SLBlockType on the stored item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateSLBlock()
        {
            FileStream fstream = null;
            BinaryReader brReader = null;

            int level = 0;
            int itemCount = 0;
            int Reserved1 = 0;
            int Reserved2 = 0;
            int reserved3 = 0;
            long NID = 0;
            long slEntryStart = 0;
            long remainder = 0;
            long slEntryEnd = 0;
            long slEntryTotalLength = 0;

            int iOrgIndexMarkLstCount = 0;
            int iFinalIndexMarkLstCount = 0;

            long lngFileLength = 0;
            byte[] arrFileContent = null;
            Stream stream = null;
            BinaryReader reader = null;
            try
            {
                iOrgIndexMarkLstCount = m_arrSLBlockMarkLst.Count;
                fstream = new FileStream(m_StrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                brReader = new BinaryReader(fstream);



                // Backward walk, for the same reason as in the other validators.
                for (int iIndex = m_arrSLBlockMarkLst.Count - 1; iIndex >= 0; iIndex--)
                {
                    if (m_StopFlag == true)
                    {
                        return false;
                    }





                    try
                    {
                        arrFileContent = null;
                        stream = null;
                        reader = null;

                        Reserved1 = 0;
                        reserved3 = 0;
                        remainder = 0;
                        slEntryTotalLength = 0;
                        slEntryStart = 0;
                        NID = 0;
                        itemCount = 0;
                        slEntryEnd = 0;
                        lngFileLength = 0;

                        if ((long)m_arrSLBlockMarkLst[iIndex] < 0)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        fstream.Position = (long)m_arrSLBlockMarkLst[iIndex];
                        // The window is 8192 bytes, or the remainder of the file when less than
                        // that is left.
                        lngFileLength = ((long)m_arrSLBlockMarkLst[iIndex] + 8192) < fileSize ? (long)8192 : fileSize - ((long)m_arrSLBlockMarkLst[iIndex]);

                        if (((long)m_arrSLBlockMarkLst[iIndex] + lngFileLength) > fileSize)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        arrFileContent = brReader.ReadBytes((int)lngFileLength);
                        if (arrFileContent.Length != lngFileLength)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }


                        stream = new MemoryStream(arrFileContent);
                        if (stream == null)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        reader = new BinaryReader(stream);
                        if (reader == null)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }
                        // Same header as the SI block: an Int16 count at byte 2 and a UInt32 at
                        // byte 4 that must be zero.
                        stream.Position = 2;
                        itemCount = reader.ReadInt16();
                        reserved3 = (int)reader.ReadUInt32();
                        // With 24-byte entries, a full buffer allows (8192 - 24) / 24 = 340, which
                        // matches the fixed cap.
                        if ((itemCount < 1) || (itemCount > (lngFileLength - 8 - 16) / 24) || (itemCount > 340))
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        if (reserved3 != 0x0)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        // The entries end 8 + 24 * count bytes into the buffer.
                        slEntryTotalLength = (8 + (itemCount * 24));
                        if ((slEntryTotalLength < 0) || (slEntryTotalLength > lngFileLength))
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        // Example with 1 entry: 8 + 24 = 32, and 48 rounds up to 64, so slEntryEnd
                        // = 48; the Int16 there must equal 32 and the NID is read at 56. With 340
                        // entries the length is 8168, the same as 510 SI entries, giving
                        // slEntryEnd 8176.
                        slEntryStart = slEntryTotalLength;
                        remainder = (slEntryStart + 16) % (64) == 0 ? 0 : 1;
                        remainder = (slEntryStart + 16) / 64 + remainder;
                        slEntryEnd = (remainder * 64) - 16;


                        stream.Position = slEntryEnd;
                        if (reader.ReadInt16() != slEntryStart)
                        {


                            m_arrSLBlockMarkLst.RemoveAt(iIndex);
                            continue;
                        }

                        stream.Position = slEntryEnd + 8;
                        NID = reader.ReadInt64();

                        // The item keeps the marker offset as its file position and the entries'
                        // length as its size.
                        GenericItem item = new GenericItem();
                        item.FileOffset = (long)m_arrSLBlockMarkLst[iIndex];
                        item.Id = NID;
                        item.itemType = BlockType.SLBlockType;
                        item.size = (int)slEntryStart;
                        GenericItem existItem;
                        // The NID handling is the same as for SI blocks: a repeated NID is
                        // attached to the existing item's ChildNodes instead of replacing it.
                        if (this.m_genericItemsDictList.TryGetValue(NID, out existItem) == true)
                        {
                            bool isDuplicate = false;

                            if (item.ChildNodes != null)
                            {
                                foreach (GenericItem child in item.ChildNodes)
                                {
                                    if (child.FileOffset == item.FileOffset && child.size == item.size)
                                    {
                                        isDuplicate = true;
                                        break;
                                    }
                                }
                            }

                            if (!isDuplicate)
                            {
                                if (existItem.ChildNodes == null)
                                {
                                    existItem.ChildNodes = new System.Collections.ArrayList();
                                }

                                existItem.ChildNodes.Add(item);
                            }
                        }
                        else
                        {
                            this.m_genericItemsDictList.Add(item.Id, item);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // A parse or registration error removes only this marker.
                        m_arrSLBlockMarkLst.RemoveAt(iIndex);
                        continue;
                    }



                }
                iFinalIndexMarkLstCount = m_arrSLBlockMarkLst.Count; ;
                m_objLogFile.Info("validateSLBlock : SLBlock markers verified successfully; Initial Count = " + iOrgIndexMarkLstCount.ToString() +
                       " Final Count = " + iFinalIndexMarkLstCount.ToString() + " Rejected Node = " + (iOrgIndexMarkLstCount - iFinalIndexMarkLstCount).ToString());

            }
            catch (System.Exception ex)
            {

                // An outer failure is logged and reported as false; the finally block still closes
                // the file.
                m_objLogFile.Fatal("validateSLBlock : Exception validating SLBlock marker object; Exception : " + ex.Message);
                return false;
            }
            finally
            {
                if (brReader != null)
                    brReader.Close();
                brReader = null;

                if (fstream != null)
                    fstream.Close();
                fstream = null;

            }
            return true;

        }

        #endregion




    }
}
