using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Threading;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace PrinoVex.ISearch.EMLSearch
{
    /// <summary>
    /// The search engine plug-in on Lucene.Net. Each folder gets an index of its own (CreateIndex);
    /// an item becomes one document with the fields the examiner hands over and the text of its
    /// EML, each attachment one more document with its name and text. Search reads every index
    /// under the given folder.
    /// Queries: the GlobalFilter filters are joined in their order by their conjunctions (AND,
    /// OR, AND NOT), except those with Operand3 "" (the global keyword, one filter per field),
    /// which count as one condition met by any of their fields. The DataFilter and FolderFilter
    /// filters restrict the hits to the values they name (any one of them).
    /// </summary>
    public class EMLSearch : ISearch
    {
        #region Constants

        private const string CLASS_NAME = "EMLSearch";
        private const LuceneVersion VERSION = LuceneVersion.LUCENE_48;
        private const string FIELD_ID = "ID";
        /// <summary>The hash of the serialized ID: an item indexed again (a folder scanned again) replaces its document.</summary>
        private const string FIELD_ID_KEY = "IDKey";
        private const string FIELD_HASH = "EMLHashCode";
        private const string FIELD_DOCTYPE = "DocType";
        private const string FIELD_BODY = "Body";
        private const string FIELD_ATTACHMENT = "ATTACHMENT";
        private const string DOCTYPE_ITEM = "ITEM";
        private const string DOCTYPE_ATTACHMENT = "ATTACHMENT";
        /// <summary>Short values are also kept whole (lower case) under name + this, for the exact filters.</summary>
        private const string EXACT_SUFFIX = "#exact";
        private const int EXACT_MAX_LENGTH = 256;
        /// <summary>The index is committed after this many items, with the producers paused.</summary>
        private const int COMMIT_EVERY = 500;

        #endregion

        #region Events

        public override event FileIndexed eventFileIndexed;
        public override event PauseIndex eventPauseIndex;
        public override event ResumeIndex eventResumeIndex;
        public override event IndexComplete eventIndexComplete;
        public override event GetIndexAttachmentData EventGetIndexAttachmentData;

        #endregion

        /// <summary>The open writer of each folder index, by the handle CreateIndex gave out (the examiner indexes through another instance than the one that opened it).</summary>
        private static readonly Dictionary<WorkerCounter, IndexWriter> m_dictWriters = new Dictionary<WorkerCounter, IndexWriter>();
        private static readonly Dictionary<WorkerCounter, int> m_dictIndexedCount = new Dictionary<WorkerCounter, int>();

        private volatile bool m_blnStopSearch;
        private readonly Analyzer m_objAnalyzer = new StandardAnalyzer(VERSION);

        #region Indexing

        /// <summary>Opens (or creates) the index in p_strIndexPath and gives out its handle.</summary>
        public override void CreateIndex(string p_strIndexPath, string p_strFolderID, string p_strFilePath, out WorkerCounter p_objWorkerCounter, string p_strID)
        {
            System.IO.Directory.CreateDirectory(p_strIndexPath);
            IndexWriterConfig objConfig = new IndexWriterConfig(VERSION, m_objAnalyzer);
            objConfig.OpenMode = OpenMode.CREATE_OR_APPEND;
            IndexWriter objWriter = new IndexWriter(FSDirectory.Open(p_strIndexPath), objConfig);
            p_objWorkerCounter = new WorkerCounter();
            lock (m_dictWriters)
            {
                m_dictWriters[p_objWorkerCounter] = objWriter;
                m_dictIndexedCount[p_objWorkerCounter] = 0;
            }
        }

        /// <summary>Adds one item (and its attachments) to the index of the handle.</summary>
        public override void Index(string p_strFilePath, Hashtable p_Fields, Hashtable p_DateTimeFields, object p_objID, AttachField[] p_AttachFields, WorkerCounter p_objWorkerCounter, string p_strFolderID)
        {
            IndexWriter objWriter = GetWriter(p_objWorkerCounter);
            Interlocked.Increment(ref p_objWorkerCounter.ActiveWorkerCount);
            p_objWorkerCounter.AllWorkerCompletedEvent.Reset();
            try
            {
                Document objDoc = new Document();
                objDoc.Add(new StringField(FIELD_DOCTYPE, DOCTYPE_ITEM, Field.Store.NO));
                string strIDKey = AddID(objDoc, p_objID);
                AddFields(objDoc, p_Fields, true);
                AddFields(objDoc, p_DateTimeFields, true);
                if (!string.IsNullOrEmpty(p_strFilePath) && File.Exists(p_strFilePath))
                {
                    byte[] arrEml = File.ReadAllBytes(p_strFilePath);
                    // the duplicate key leaves out trailing line ends (an MBOX gives its last mail one more)
                    int intKeyLength = arrEml.Length;
                    while (intKeyLength > 0 && (arrEml[intKeyLength - 1] == '\r' || arrEml[intKeyLength - 1] == '\n'))
                    {
                        intKeyLength--;
                    }
                    objDoc.Add(new StringField(FIELD_HASH, GetHash(arrEml, intKeyLength), Field.Store.YES));
                    AddText(objDoc, FIELD_BODY, GetEmlText(arrEml));
                }
                objWriter.UpdateDocument(new Term(FIELD_ID_KEY, strIDKey), objDoc);

                if (p_AttachFields != null)
                {
                    foreach (AttachField objAttachField in p_AttachFields)
                    {
                        if (objAttachField != null)
                        {
                            IndexAttachment(objWriter, objAttachField, p_Fields, p_DateTimeFields);
                        }
                    }
                }
                CommitEvery(objWriter, p_objWorkerCounter);
            }
            finally
            {
                if (Interlocked.Decrement(ref p_objWorkerCounter.ActiveWorkerCount) == 0)
                {
                    p_objWorkerCounter.AllWorkerCompletedEvent.Set();
                }
            }
            if (eventFileIndexed != null && !string.IsNullOrEmpty(p_strFilePath))
            {
                eventFileIndexed(p_strFilePath);
            }
        }

        /// <summary>Waits for the running Index calls of the handle, then commits and closes its index.</summary>
        public override void CloseIndex(WorkerCounter p_objWorkerCounter, string p_strFolderID, string p_strFilePath)
        {
            IndexWriter objWriter = GetWriter(p_objWorkerCounter);
            p_objWorkerCounter.EnqueComplete = true;
            p_objWorkerCounter.AllWorkerCompletedEvent.WaitOne();
            lock (m_dictWriters)
            {
                m_dictWriters.Remove(p_objWorkerCounter);
                m_dictIndexedCount.Remove(p_objWorkerCounter);
            }
            objWriter.Dispose();
            if (eventIndexComplete != null)
            {
                eventIndexComplete(p_strFolderID, p_strFilePath);
            }
        }

        private static IndexWriter GetWriter(WorkerCounter p_objWorkerCounter)
        {
            IndexWriter objWriter = null;
            lock (m_dictWriters)
            {
                if (p_objWorkerCounter != null)
                {
                    m_dictWriters.TryGetValue(p_objWorkerCounter, out objWriter);
                }
            }
            if (objWriter == null)
            {
                throw new Exception(CLASS_NAME + ": no open index for this worker counter (CreateIndex first).");
            }
            return objWriter;
        }

        private void CommitEvery(IndexWriter p_objWriter, WorkerCounter p_objWorkerCounter)
        {
            int intCount;
            lock (m_dictWriters)
            {
                intCount = ++m_dictIndexedCount[p_objWorkerCounter];
            }
            if (intCount % COMMIT_EVERY == 0)
            {
                if (eventPauseIndex != null) eventPauseIndex();
                try
                {
                    p_objWriter.Commit();
                }
                finally
                {
                    if (eventResumeIndex != null) eventResumeIndex();
                }
            }
        }

        private void IndexAttachment(IndexWriter p_objWriter, AttachField p_objAttachField, Hashtable p_Fields, Hashtable p_DateTimeFields)
        {
            Document objDoc = new Document();
            objDoc.Add(new StringField(FIELD_DOCTYPE, DOCTYPE_ATTACHMENT, Field.Store.NO));
            string strIDKey = AddID(objDoc, p_objAttachField.AttachID);
            // the item's folder, type and dates go with the attachment, so the folder, type and date filters reach it
            AddFields(objDoc, p_Fields, false);
            AddFields(objDoc, p_DateTimeFields, false);
            // the name also without its extension: the analyzer keeps "invoice.pdf" as one word
            AddText(objDoc, FIELD_ATTACHMENT, p_objAttachField.AttachName + " " + Path.GetFileNameWithoutExtension(p_objAttachField.AttachName ?? ""));
            byte[] arrData = null;
            string strText = AttachmentText.GetText(EventGetIndexAttachmentData != null ? EventGetIndexAttachmentData(p_objAttachField.AttachID) : null, p_objAttachField.AttachExt, out arrData);
            AddText(objDoc, FIELD_ATTACHMENT, strText);
            if (arrData != null)
            {
                objDoc.Add(new StringField(FIELD_HASH, GetHash(arrData), Field.Store.YES));
            }
            p_objWriter.UpdateDocument(new Term(FIELD_ID_KEY, strIDKey), objDoc);
        }

        /// <summary>Stores the ID (serialized) and its key; returns the key.</summary>
        private static string AddID(Document p_objDoc, object p_objID)
        {
            byte[] arrID = Serialize(p_objID);
            string strIDKey = GetHash(arrID);
            p_objDoc.Add(new StoredField(FIELD_ID, arrID));
            p_objDoc.Add(new StringField(FIELD_ID_KEY, strIDKey, Field.Store.NO));
            return strIDKey;
        }

        /// <summary>Adds each value of the table: dates as numbers, the rest as text (p_blnText) and whole.</summary>
        private static void AddFields(Document p_objDoc, Hashtable p_Fields, bool p_blnText)
        {
            if (p_Fields == null) return;
            foreach (DictionaryEntry objEntry in p_Fields)
            {
                string strName = Convert.ToString(objEntry.Key);
                if (string.IsNullOrEmpty(strName) || objEntry.Value == null) continue;
                if (objEntry.Value is DateTime)
                {
                    p_objDoc.Add(new Int64Field(strName, ((DateTime)objEntry.Value).Ticks, Field.Store.NO));
                }
                else
                {
                    string strValue = Convert.ToString(objEntry.Value);
                    if (p_blnText) AddText(p_objDoc, strName, strValue);
                    if (strValue.Length <= EXACT_MAX_LENGTH)
                    {
                        p_objDoc.Add(new StringField(strName + EXACT_SUFFIX, strValue.ToLowerInvariant(), Field.Store.NO));
                    }
                }
            }
        }

        private static void AddText(Document p_objDoc, string p_strName, string p_strValue)
        {
            if (!string.IsNullOrEmpty(p_strValue))
            {
                p_objDoc.Add(new TextField(p_strName, p_strValue, Field.Store.NO));
            }
        }

        /// <summary>The text parts of the EML (HTML without its tags) and its subject and addresses.</summary>
        private static string GetEmlText(byte[] p_arrEml)
        {
            using (MemoryStream objStream = new MemoryStream(p_arrEml))
            {
                MimeKit.MimeMessage objMessage = MimeKit.MimeMessage.Load(objStream);
                string strBody = objMessage.TextBody;
                if (string.IsNullOrEmpty(strBody) && objMessage.HtmlBody != null)
                {
                    strBody = System.Text.RegularExpressions.Regex.Replace(objMessage.HtmlBody, "<[^>]*>", " ");
                }
                return objMessage.Subject + " " + objMessage.From + " " + objMessage.To + " " + objMessage.Cc + " " + strBody;
            }
        }

        private static string GetHash(byte[] p_arrData, int p_intLength = -1)
        {
            using (MD5 objMd5 = MD5.Create())
            {
                return BitConverter.ToString(objMd5.ComputeHash(p_arrData, 0, p_intLength < 0 ? p_arrData.Length : p_intLength)).Replace("-", "");
            }
        }

        private static byte[] Serialize(object p_objID)
        {
            using (MemoryStream objStream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(objStream, p_objID);
                return objStream.ToArray();
            }
        }

        private static object Deserialize(BytesRef p_objBytes)
        {
            using (MemoryStream objStream = new MemoryStream(p_objBytes.Bytes, p_objBytes.Offset, p_objBytes.Length))
            {
                return new BinaryFormatter().Deserialize(objStream);
            }
        }

        #endregion

        #region Searching

        /// <summary>Asks a running Search to stop; it returns the hits read so far.</summary>
        public override void StopSearch()
        {
            m_blnStopSearch = true;
        }

        /// <summary>Searches every index in p_strIndexPath and its sub folders.</summary>
        public override Result[] Search(Dictionary<SearchFilterItem, Filter[]> p_Filter, string p_strIndexPath)
        {
            m_blnStopSearch = false;
            List<Result> lstResults = new List<Result>();
            List<IndexReader> lstReaders = new List<IndexReader>();
            if (string.IsNullOrEmpty(p_strIndexPath)) p_strIndexPath = IndexPath;
            try
            {
                List<string> lstFolders = new List<string>(System.IO.Directory.GetDirectories(p_strIndexPath, "*", SearchOption.AllDirectories));
                lstFolders.Add(p_strIndexPath);
                foreach (string strFolder in lstFolders)
                {
                    FSDirectory objDirectory = FSDirectory.Open(strFolder);
                    if (DirectoryReader.IndexExists(objDirectory))
                    {
                        lstReaders.Add(DirectoryReader.Open(objDirectory));
                    }
                }
                if (lstReaders.Count == 0)
                {
                    return lstResults.ToArray();
                }
                using (MultiReader objReader = new MultiReader(lstReaders.ToArray(), false))
                {
                    IndexSearcher objSearcher = new IndexSearcher(objReader);
                    TopDocs objTopDocs = objSearcher.Search(BuildQuery(p_Filter), Math.Max(1, objReader.MaxDoc));
                    foreach (ScoreDoc objScoreDoc in objTopDocs.ScoreDocs)
                    {
                        if (m_blnStopSearch) break;
                        Document objDoc = objSearcher.Doc(objScoreDoc.Doc);
                        Result objResult = new Result();
                        BytesRef objID = objDoc.GetBinaryValue(FIELD_ID);
                        if (objID != null) objResult.ItemID = Deserialize(objID);
                        objResult.EMLHashCode = objDoc.Get(FIELD_HASH);
                        lstResults.Add(objResult);
                    }
                }
            }
            finally
            {
                foreach (IndexReader objReader in lstReaders)
                {
                    objReader.Dispose();
                }
            }
            return lstResults.ToArray();
        }

        private Query BuildQuery(Dictionary<SearchFilterItem, Filter[]> p_Filter)
        {
            Filter[] arrFilters;
            BooleanQuery objQuery = new BooleanQuery();
            bool blnAttachments = false;
            Query objMain = null;
            if (p_Filter.TryGetValue(SearchFilterItem.GlobalFilter, out arrFilters) && arrFilters != null)
            {
                BooleanQuery objKeyword = null;
                foreach (Filter objFilter in arrFilters)
                {
                    if (objFilter == null || string.IsNullOrEmpty(objFilter.Operand1)) continue;
                    if (objFilter.Operand1 == FIELD_ATTACHMENT) blnAttachments = true;
                    Query objCondition = BuildCondition(objFilter);
                    if (objCondition == null) continue;
                    if (objFilter.Type == SearchType.STRING && objFilter.Operand3 == "")
                    {
                        if (objKeyword == null)
                        {
                            objKeyword = new BooleanQuery();
                            objMain = Join(objMain, objKeyword, Conjuntions.AND);
                        }
                        objKeyword.Add(objCondition, Occur.SHOULD);
                    }
                    else
                    {
                        objMain = Join(objMain, objCondition, objFilter.Conjuntion);
                    }
                }
            }
            objQuery.Add(objMain ?? new MatchAllDocsQuery(), Occur.MUST);
            objQuery.Add(new TermQuery(new Term(FIELD_DOCTYPE, blnAttachments ? DOCTYPE_ATTACHMENT : DOCTYPE_ITEM)), Occur.MUST);
            AddExactFilter(objQuery, p_Filter, SearchFilterItem.DataFilter);
            AddExactFilter(objQuery, p_Filter, SearchFilterItem.FolderFilter);
            return objQuery;
        }

        /// <summary>p_objLeft joined with p_objRight: both (AND), either (OR) or the left without the right (NOT).</summary>
        private static Query Join(Query p_objLeft, Query p_objRight, Conjuntions p_Conjuntion)
        {
            BooleanQuery objJoined = new BooleanQuery();
            if (p_objLeft == null)
            {
                if (p_Conjuntion != Conjuntions.NOT) return p_objRight;
                p_objLeft = new MatchAllDocsQuery();
            }
            switch (p_Conjuntion)
            {
                case Conjuntions.OR:
                    objJoined.Add(p_objLeft, Occur.SHOULD);
                    objJoined.Add(p_objRight, Occur.SHOULD);
                    break;
                case Conjuntions.NOT:
                    objJoined.Add(p_objLeft, Occur.MUST);
                    objJoined.Add(p_objRight, Occur.MUST_NOT);
                    break;
                default:
                    objJoined.Add(p_objLeft, Occur.MUST);
                    objJoined.Add(p_objRight, Occur.MUST);
                    break;
            }
            return objJoined;
        }

        /// <summary>A text filter: all words of Operand2 in field Operand1; a date filter: Operand2 to Operand3.</summary>
        private Query BuildCondition(Filter p_objFilter)
        {
            if (p_objFilter.Type == SearchType.DATE)
            {
                DateTime dtFrom, dtTo;
                long? lngFrom = null, lngTo = null;
                if (DateTime.TryParse(p_objFilter.Operand2, out dtFrom)) lngFrom = dtFrom.Ticks;
                if (DateTime.TryParse(p_objFilter.Operand3, out dtTo)) lngTo = dtTo.Ticks;
                if (lngFrom == null && lngTo == null) return null;
                return NumericRangeQuery.NewInt64Range(p_objFilter.Operand1, lngFrom, lngTo, true, true);
            }
            if (string.IsNullOrEmpty(p_objFilter.Operand2) || p_objFilter.Operand2.Trim().Trim('"').Trim() == "") return null;
            QueryParser objParser = new QueryParser(VERSION, p_objFilter.Operand1, m_objAnalyzer);
            objParser.DefaultOperator = QueryParserBase.AND_OPERATOR;
            try
            {
                return objParser.Parse(p_objFilter.Operand2);
            }
            catch (ParseException)
            {
                return objParser.Parse(QueryParserBase.Escape(p_objFilter.Operand2));
            }
        }

        /// <summary>The hits must hold one of the values the filters of this part name, whole (any case).</summary>
        private static void AddExactFilter(BooleanQuery p_objQuery, Dictionary<SearchFilterItem, Filter[]> p_Filter, SearchFilterItem p_Item)
        {
            Filter[] arrFilters;
            if (!p_Filter.TryGetValue(p_Item, out arrFilters) || arrFilters == null) return;
            BooleanQuery objAny = new BooleanQuery();
            foreach (Filter objFilter in arrFilters)
            {
                if (objFilter != null && !string.IsNullOrEmpty(objFilter.Operand1) && objFilter.Operand2 != null)
                {
                    objAny.Add(new TermQuery(new Term(objFilter.Operand1 + EXACT_SUFFIX, objFilter.Operand2.ToLowerInvariant())), Occur.SHOULD);
                }
            }
            if (objAny.Clauses.Count > 0)
            {
                p_objQuery.Add(objAny, Occur.MUST);
            }
        }

        #endregion
    }
}
