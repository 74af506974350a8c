/*
 * Runs a mail-archive search and prepares its results for display. StartSearch turns a
 * QueryBuilderClass into filter dictionaries and raises OnSearchClick once per engine query,
 * synchronously. Results are deduplicated by ItemID and queued on the thread pool to one of three
 * reusable ProcessResultItem workers (mail, contact, attachment), whose progress and table events
 * are relayed back out through this class's events. The same query text is split into highlight
 * tokens, which the preview methods later use to mark matches in HTML bodies and to build short
 * plain-text snippets. Named results are kept in one BinaryFormatter file: each save or open reads
 * the whole store and writes it back. m_searchID, isSearchEngineBusy and the three worker fields
 * are shared between StartSearch and StopSearch, so a stop can abandon a search that is still
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using SelriVel.UI.MailPreview;

using TORTEZA.SysMessagingItems;
using PrinoVex.ISearch;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Holds the state of one search session. StopSearch can run while StartSearch is still inside
    /// an engine call, and the two coordinate only through the plain fields m_searchID and
    /// isSearchEngineBusy, with no locks.
    /// </summary>
    class BusinessLogic
    {

        #region ********** Constant Declaration ******************

        /// <summary>
        /// Passed as the class argument to every LogInfo and LogError call in this class, so log
        /// lines can be filtered by origin.
        /// </summary>
        const string CLASS_NAME = "BusinessLogic";
        #endregion

        #region ********** Variable Declaration ******************
        /// <summary>
        /// Name most recently given to SaveSearchResult. It is set even when that save then fails,
        /// and ResetAll and StopSearch set it back to empty.
        /// </summary>
        private string m_currentResultName;
        /// <summary>
        /// Cache of the names in the saved-results store. It is rebuilt from the file's keys each
        /// time SaveSearchResult, OpenSearchResult or getSavedResultsNameList reads the store, and
        /// clearSavedResults sets it to null.
        /// </summary>
        private List<string> m_savedResultNamesList;
        /// <summary>
        /// GUID of the search now running. StartItemSearch compares its own id with this after
        /// every engine call and returns -1 when they differ, which happens when StopSearch nulls
        /// it or a newer StartSearch overwrites it.
        /// </summary>
        private string m_searchID;
        #endregion

        #region ********** Events and Declaration ***************
        
        /// <summary>
        /// Raised with the table name each time any worker hides its processing indicator, even
        /// while other workers are still busy.
        /// </summary>
        internal event delegate_enableResultSet OnEnableResultSet;
        internal delegate void delegate_enableResultSet(string p_tableName);

        /// <summary>
        /// The engine call itself. The subscriber gets the filter dictionary and must fill the out
        /// array before returning. StartSearch does nothing past validation when no one subscribes.
        /// </summary>
        internal event StartSearchButtonClick OnSearchClick;
        internal delegate void StartSearchButtonClick(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_Filters, out ISearch.Result[] p_ResultArray);

        /// <summary>
        /// Relayed from the workers through ProcessResultItem_OnGetResultObject. Without a
        /// subscriber the workers receive null.
        /// </summary>
        internal event GetResultObject OnGetResultObject;
        internal delegate object GetResultObject(object p_ID);

        /// <summary>
        /// Relayed table-creation event. The contact worker reaches it through OnCreateView and
        /// always passes a null visible-columns dictionary.
        /// </summary>
        internal event DataTableCreated OnDataTableCreated;
        internal delegate void DataTableCreated(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, string> visibleColumnsDictionary);

        /// <summary>
        /// Raised when StartSearch returns after a search or rejects an incomplete query, and from
        /// the finally block of OpenSearchResult, so it also fires when an open fails.
        /// </summary>
        internal event searchCompleted OnSearchCompleted;
        internal delegate void searchCompleted();

        /// <summary>
        /// Raised by StopSearch only while isSearchEngineBusy is true, that is, while an
        /// OnSearchClick call has not yet returned.
        /// </summary>
        internal event StopSearchEngine  OnStopSearchEngine;
        internal delegate void StopSearchEngine();

        /// <summary>
        /// Raised at the end of StopSearch, after every started worker has signalled that it
        /// stopped.
        /// </summary>
        internal event searchStoped OnSearchStoped;
        internal delegate void searchStoped();

        /// <summary>
        /// Raised by OpenSearchResult after the saved query has been restored, so that subscribers
        /// can show the filters that produced the reopened results.
        /// </summary>
        internal event LoadFilters OnLoadFilters;
        internal delegate void LoadFilters(string p_name, QueryBuilderClass p_objQueryBuilder);

        /// <summary>
        /// Carries the number of unique items queued for processing in StartSearch, or the summed
        /// lengths of the saved arrays in OpenSearchResult. It is raised before the workers finish.
        /// </summary>
        internal event UpdateFoundResultItemCount OnUpdateFoundResultItemCount;
        internal delegate void UpdateFoundResultItemCount(int p_resultCount);

        /// <summary>
        /// Raised only by ShowToolStripProgressOnStatucStrip.
        /// </summary>
        internal event dEnableLoadingToolStrip EnableLoadingToolStrip;
        internal delegate void dEnableLoadingToolStrip();

        /// <summary>
        /// Raised only by HideToolStripProgressOnStatucStrip.
        /// </summary>
        internal event dDisableLoadingToolStrip DisableLoadingToolStrip;
        internal delegate void dDisableLoadingToolStrip();
        
        // to request pb and label
        internal event ShowDataTableProcessing OnShowDataTableProcessing;
        /// <summary>
        /// Fed by ProcessResultItem_OnShowProcessing whenever any worker starts work on a table.
        /// </summary>
        internal delegate void ShowDataTableProcessing(string p_tableName);

        // to release pb and label        
        internal event HideDataTableProcessing OnHideDataTableProcessing;
        /// <summary>
        /// Fed by ProcessResultItem_OnHideProcessing, but only once none of the three workers
        /// reports IsInProcess.
        /// </summary>
        internal delegate void HideDataTableProcessing(string p_tableName);

        // to update iformation about pagingsize
        internal event DataTableUpdated OnDataTableUpdated;
        /// <summary>
        /// Receives the row range a paging worker reports. Only the mail and attachment workers are
        /// wired to it.
        /// </summary>
        internal delegate void DataTableUpdated(int p_start, int p_end);        
        #endregion



        /// <summary>
        /// Mail worker. It is created on the first mail result, then Reset and reused on later
        /// searches, so its event handlers are attached only once.
        /// </summary>
        private ProcessResultItem.ProcessMailResult m_ProcessMailResultItem;

        /// <summary>
        /// Attachment worker. It is fed the pooled attachment hits from both the mail and the
        /// contact passes of a search.
        /// </summary>
        private ProcessResultItem.ProcessAttachmentResult m_ProcessAttachmentResult;

        /// <summary>
        /// Contact worker. It is initialised through the ProcessContactResult overload, so it runs
        /// without paging and reports tables through OnCreateView.
        /// </summary>
        private ProcessResultItem.ProcessContactResult m_ProcessContactResult;

        /// <summary>
        /// Query of the last StartSearch, or of the result last opened. SaveSearchResult stores it
        /// with the results, and ResetAll sets it to null.
        /// </summary>
        internal QueryBuilderClass m_objQueryBuilder;

        /// <summary>
        /// { 
        ///  MessagingItemType, 
        ///  Dictionary<field name, token[]>
        ///  }
        /// </summary>
        private Dictionary<MessagingItemType, MultimapDictionary> m_highlightingTokensDictionary;

        private List<char> m_charsToExclude;

        private List<ISearch.Filter> m_FilterList;


        /// <summary>
        /// True only while OnSearchClick is running. StopSearch reads it to decide whether the
        /// engine must be told to stop.
        /// </summary>
        private bool isSearchEngineBusy;

        /// <summary>
        /// Which item types take part in a search. The constructors select all three types.
        /// OpenSearchResult replaces the whole dictionary with the saved one.
        /// </summary>
        private Dictionary<MessagingItemType, bool> m_selectedMessagingItemTypeDictionary;
        /// <summary>
        /// SaveSearchResult indexes this directly by MAIL, ATTACHMENT and CONTACTITEM, so a map
        /// missing any of those keys makes the save throw, log and return false.
        /// </summary>
        internal Dictionary<MessagingItemType, bool> m_selectedMessagingItemType
        {
            get { return m_selectedMessagingItemTypeDictionary; }
            set { m_selectedMessagingItemTypeDictionary = value; }
        }

        /// <summary>
        /// Builds the default type selection and then reads the saved-results store only to make
        /// sure the file exists. A missing file triggers creation of an empty store at
        /// MessageClass.m_SavedResultsFileName, and the store that is read is not kept.
        /// </summary>
        internal BusinessLogic(string p_savedResultsFileName)
        {
            m_currentResultName = "";
            m_charsToExclude = new List<char>(new char[] { '\t', '\n', '\r', ',', ';' });
            try
            {
                CreateFilterCriteriaDictionary();
                BinaryDesirialize(p_savedResultsFileName);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, err);
            }
        }     
   
        /// <summary>
        /// Same setup as the other constructor, without touching the saved-results file.
        /// </summary>
        internal BusinessLogic()
        {
            m_currentResultName = "";
            m_charsToExclude = new List<char>(new char[] { '\t', '\n', '\r', ',', ';' });
            try
            {
                CreateFilterCriteriaDictionary();
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, err);
            }
        }

        /// <summary>
        /// Starts from a new dictionary each time, so the three Add calls cannot hit duplicate
        /// keys. All three types begin selected.
        /// </summary>
        private void CreateFilterCriteriaDictionary()
        {
            m_selectedMessagingItemType = new Dictionary<MessagingItemType, bool>();
            m_selectedMessagingItemType.Add(MessagingItemType.CONTACTITEM, true);
            m_selectedMessagingItemType.Add(MessagingItemType.MAIL, true);
            m_selectedMessagingItemType.Add(MessagingItemType.ATTACHMENT, true);
        }

        /// <summary>
        /// Ends every process whose name exactly matches one of three fixed names and that has no
        /// main window (MainWindowHandle is zero). Instances with a visible window keep running.
        /// Any exception, such as a refused Kill, ends the whole loop and is logged.
        /// </summary>
        public void KillAllRelatedSubProcesses()
        {
            try
            {
                Process[] allProcesses = Process.GetProcesses();

                foreach (Process proc in allProcesses)
                {
                    if (proc.ProcessName.ToString().Equals("EXCEL") && proc.MainWindowHandle == IntPtr.Zero)
                        proc.Kill();

                    if (proc.ProcessName.Equals("WINWORD") && proc.MainWindowHandle == IntPtr.Zero)
                        proc.Kill();

                    if (proc.ProcessName.Equals("POWERPNT") && proc.MainWindowHandle == IntPtr.Zero)
                        proc.Kill();
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "ShowAttachmentPreview", e);
            }
        }

        /// <summary>
        /// Forgets the current query and highlight tokens but leaves the workers, their results and
        /// the type selection in place. Afterwards GetHighlightTokens returns an empty dictionary
        /// until a new search or open rebuilds the tokens.
        /// </summary>
        internal bool ResetAll()
        {
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "ResetAll", "");
                m_currentResultName = "";
                m_objQueryBuilder = null;
                m_highlightingTokensDictionary = null;
                return true;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ResetAll", err);
            }

            return false;
        }

        /// <summary>
        /// The order matters. m_searchID is cleared first so that a StartItemSearch still waiting
        /// on the engine sees a different id and returns -1. Then the engine is asked to stop, and
        /// each started worker is told to stop and waited for. The calling thread blocks until
        /// every started worker signals its event.
        /// </summary>
        internal void StopSearch()
        {
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "");
                m_searchID = null;

                // The flag is cleared here as well as after OnSearchClick returns, so whichever
                // happens first leaves it false.
                if (isSearchEngineBusy)
                    if (OnStopSearchEngine != null)
                    {
                        OnStopSearchEngine();
                        isSearchEngineBusy = false;
                    }

                // initCommon_ProcessResultItem sets isItemFound and resets this event when the
                // worker is created. WaitOne therefore blocks until the worker's own code sets the
                // event after noticing Stop.
                if (m_ProcessAttachmentResult != null && m_ProcessAttachmentResult.isItemFound)
                {
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "m_AttachmentFound = true, before m_AttachmentStopSearchEvent.WaitOne()");
                    m_ProcessAttachmentResult.Stop = true;
                    m_ProcessAttachmentResult.StopSearchManualResetEvent.WaitOne();
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "after m_AttachmentStopSearchEvent.WaitOne()");
                }

                if (m_ProcessMailResultItem != null && m_ProcessMailResultItem.isItemFound)
                {
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "m_EmailFound = true, before m_EmailStopSearchEvent.WaitOne()");
                    m_ProcessMailResultItem.Stop = true;
                    m_ProcessMailResultItem.StopSearchManualResetEvent.WaitOne();
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "after m_EmailStopSearchEvent.WaitOne()");
                }

                if (m_ProcessContactResult != null && m_ProcessContactResult.isItemFound)
                {
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "m_EmailFound = true, before m_ContactStopSearchEvent.WaitOne()");
                    m_ProcessContactResult.Stop = true;
                    m_ProcessContactResult.StopSearchManualResetEvent.WaitOne();
                    SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "after m_ContactStopSearchEvent.WaitOne()");
                }

                // Stopping discards the name of a saved result the user may have opened or saved,
                // so a later save must be given a name again.
                m_currentResultName = "";
                if (OnSearchStoped != null)
                    OnSearchStoped();
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "StopSearch", err);
            }
        }

        /// <summary>
        /// "N" formatting gives 32 hex digits with no hyphens. Each call yields a new id, which is
        /// what makes older searches detectably superseded.
        /// </summary>
        private string generateID()
        {
            try
            {
                return Guid.NewGuid().ToString("N");
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "generateID", err);
            }

            return string.Empty;
        }

        internal void BuildSearchQuery(QueryBuilderClass p_objQueryBuilder)
        {
        }

        /// <summary>
        /// The object parameter fits the WaitCallback and ParameterizedThreadStart shape. It must
        /// hold a QueryBuilderClass, otherwise the cast throws and is only logged, with no
        /// completion event.
        /// </summary>
        internal void StartSearch(object p_objQueryBuilder)
        {
            string l_searchID = string.Empty;
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "Start");
                QueryBuilderClass l_objQueryBuilder = (QueryBuilderClass)p_objQueryBuilder;
                m_objQueryBuilder = l_objQueryBuilder;

                // A search needs at least one folder filter and either UI filters or a global
                // keyword. Without them it finishes at once: OnSearchCompleted fires but the found
                // count is not updated.
                if (l_objQueryBuilder == null ||
                    l_objQueryBuilder.m_FolderFilters == null || l_objQueryBuilder.m_FolderFilters.Count == 0 ||
                    (l_objQueryBuilder.m_filtersFromUI == null && string.IsNullOrEmpty(l_objQueryBuilder.m_globalFilter))
                    )
                {
                    if (OnSearchCompleted != null)
                        OnSearchCompleted();
                    return;
                }

                // Without an engine subscriber neither the count nor the completion event is
                // raised, so a listener waiting on completion keeps waiting.
                if (OnSearchClick != null)
                {
                    // Overwriting m_searchID makes any older StartItemSearch still running return
                    // -1 after its current engine call.
                    l_searchID = generateID();
                    m_searchID = l_searchID;
                    // A type this search finds nothing of keeps no hits of the search before it.
                    foreach (ProcessResultItem.ProcessResultItem l_objProcessResultItem in new ProcessResultItem.ProcessResultItem[] { m_ProcessMailResultItem, m_ProcessContactResult, m_ProcessAttachmentResult })
                        if (l_objProcessResultItem != null)
                            l_objProcessResultItem.m_ResultArray = null;
                    // l_searchResultCount holds one pass's result, which may be -1 when
                    // superseded. Only positive values are added to the total.
                    int l_searchResultCount = 0;
                    int l_TotalResultCountCounter = 0;
                    // The tokens are rebuilt before the engine runs, so previews opened while
                    // results are still arriving highlight this query's words.
                    m_highlightingTokensDictionary = createHighlightingTokens(l_objQueryBuilder);
                    //Start the search now
                    if (
                            l_objQueryBuilder.m_FolderFilters != null
                            || 0 < l_objQueryBuilder.m_FolderFilters.Count
                        )
                    {
                        // Gathers the attachment hits returned alongside the mail and contact
                        // passes. They are processed together as ATTACHMENT results once both
                        // passes are done.
                        List<ISearch.Result> ll_Result = new List<ISearch.Result>();
                        ISearch.Result[] ll_ChildResultArray;

                        try
                        {
                            // Mail goes first. The return value is the number of unique mail items
                            // queued, 0 when the type is not selected or has no filters, or -1
                            // when the search was superseded.
                            l_searchResultCount = StartItemSearch(l_searchID, l_objQueryBuilder, MessagingItemType.MAIL, out ll_ChildResultArray);
                            if (ll_ChildResultArray != null && ll_ChildResultArray.Length > 0)
                            {
                                ll_Result.AddRange(ll_ChildResultArray);
                            }
                            ll_ChildResultArray = null;
                            if (0 < l_searchResultCount)
                            {
                                l_TotalResultCountCounter += l_searchResultCount;
                            }

                            l_searchResultCount = 0;

                            // The contact pass reuses the same out variable. It was nulled just
                            // before, so leftover mail attachments cannot be added twice.
                            l_searchResultCount = StartItemSearch(l_searchID, l_objQueryBuilder, MessagingItemType.CONTACTITEM, out ll_ChildResultArray);
                            if (ll_ChildResultArray != null && ll_ChildResultArray.Length > 0)
                            {
                                ll_Result.AddRange(ll_ChildResultArray);
                            }
                            ll_ChildResultArray = null;
                            if (0 < l_searchResultCount)
                            {
                                l_TotalResultCountCounter += l_searchResultCount;
                            }

                            l_searchResultCount = 0;

                            // The pooled attachments are deduplicated by ItemID, so an attachment
                            // hit by both passes counts once. For example, IDs A and B from the
                            // mail pass and B and C from the contact pass add 3 to the total.
                            l_searchResultCount = Start_ProcessingResult(ll_Result.ToArray(), MessagingItemType.ATTACHMENT);
                            if (0 < l_searchResultCount)
                            {
                                l_TotalResultCountCounter += l_searchResultCount;
                            }

                            l_searchResultCount = 0;
                        }
                        catch (Exception err)
                        {
                            // A failure in one pass skips the passes after it, but the counts
                            // gathered so far are still reported below.
                            SearchUserControl.LogError(CLASS_NAME, "StartSearch", err);
                        }
                        finally
                        {
                            ll_ChildResultArray = null;
                            ll_Result = null;
                        }
                    }

                    // The total counts items handed to the workers. Their tables keep filling on
                    // the thread pool after OnSearchCompleted has fired.
                    if (OnUpdateFoundResultItemCount != null)
                    {
                        OnUpdateFoundResultItemCount(l_TotalResultCountCounter);
                    }
                    if (OnSearchCompleted != null)
                        OnSearchCompleted();
                }
                else
                {
                    return;
                }
            }

            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartSearch", err);
            }
            finally
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "End");
                p_objQueryBuilder = null;
            }
        }

        /// <summary>
        /// Runs up to two engine queries for one item type. When a global keyword is set and
        /// ATTACHMENT is selected, an attachment query runs first and its hits are passed out to
        /// the caller rather than processed here. Then, if the type is selected and has UI filters,
        /// the item query runs and its hits are queued. Returns the number of items queued, 0, or
        /// -1 when superseded.
        /// </summary>
        private int StartItemSearch(string p_searchID, QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messagingItemType, out ISearch.Result[] p_AttachmentResultArray)
        {
            int l_searchResultCount = 0;
            ISearch.Result[] ll_OutlookItemResultArray = null;
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> ll_AttachmentFilters = null, ll_ItemFilters = null;

            p_AttachmentResultArray = null;
            try
            {
                // ContainsKey is checked before the indexer, so a selection map without ATTACHMENT
                // simply skips the attachment query.
                if (!string.IsNullOrEmpty(p_objQueryBuilder.m_globalFilter) && m_selectedMessagingItemType.ContainsKey(MessagingItemType.ATTACHMENT) && m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                {
                    ll_AttachmentFilters = BuildAttachmentQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);
                    isSearchEngineBusy = true;
                    // Invoked without a null check, which relies on StartSearch calling this
                    // method only after confirming a subscriber. The flag lets StopSearch know the
                    // engine is busy.
                    OnSearchClick(ll_AttachmentFilters, out p_AttachmentResultArray);
                    isSearchEngineBusy = false;

                    // Returning -1 here leaves the out array as the engine filled it.
                    if (p_searchID != m_searchID)
                        return -1;
                }
                else
                {
                    // With no global keyword there is no attachment query, so the attachment
                    // worker's previous array is cleared and a later save does not store
                    // attachment hits from an older search.
                    if (m_ProcessAttachmentResult != null)
                        m_ProcessAttachmentResult.m_ResultArray = null;
                }
                if (m_selectedMessagingItemType.ContainsKey(p_messagingItemType) && m_selectedMessagingItemType[p_messagingItemType])
                {
                    // Returns null when the query builder has no UI filters for this type, in
                    // which case the type is skipped without an engine call.
                    ll_ItemFilters = BuildItemQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);

                    if (ll_ItemFilters != null && 0 < ll_ItemFilters.Count)
                    {
                        Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> ll_ClonedFilters = null;
                        try
                        {
                            isSearchEngineBusy = true;
                            // The engine gets a fresh dictionary, fresh arrays and fresh Filter
                            // instances, never the objects held in the query builder that is later
                            // saved and reused.
                            ll_ClonedFilters = CloneSearchQuery(ll_ItemFilters);
                            OnSearchClick(ll_ClonedFilters, out ll_OutlookItemResultArray);
                        }
                        catch (Exception err)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", err);
                        }
                        finally
                        {
                            isSearchEngineBusy = false;
                            ll_ClonedFilters = null;
                        }
                        // Checked only after the engine returns, so a stop that came during the
                        // call keeps these results out of the worker.
                        if (p_searchID != m_searchID)
                            return -1;

                        l_searchResultCount += Start_ProcessingResult(ll_OutlookItemResultArray, p_messagingItemType);
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", err);
            }
            finally
            {
                p_searchID = null;
                p_objQueryBuilder = null;
                ll_AttachmentFilters = null;
                ll_ItemFilters = null;
                ll_OutlookItemResultArray = null;
            }
            return l_searchResultCount;
        }

        /// <summary>
        /// Builds a copy with the same keys. Each filter becomes a new Filter carrying Operand1,
        /// Operand2, Operand3, Type, Conjuntion and SeqNo. A filter whose copy throws is left out
        /// of its array, and a key whose array fails is left out of the dictionary. Both are
        /// logged.
        /// </summary>
        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> CloneSearchQuery(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters)
        {
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> ll_ClonedFilters = null;
            ArrayList ll_FilterArray = null;

            try
            {
                ll_ClonedFilters = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();

                foreach (KeyValuePair<ISearch.SearchFilterItem, ISearch.Filter[]> filter in p_ItemFilters)
                {
                    try
                    {
                        ll_FilterArray = new ArrayList();
                        foreach (ISearch.Filter ll_Filter in filter.Value)
                        {
                            ISearch.Filter ll_newFilter = new ISearch.Filter();
                            try
                            {
                                ll_newFilter.Operand1 = ll_Filter.Operand1;
                                ll_newFilter.Operand2 = ll_Filter.Operand2;
                                ll_newFilter.Operand3 = ll_Filter.Operand3;
                                ll_newFilter.Type = ll_Filter.Type;
                                ll_newFilter.Conjuntion = ll_Filter.Conjuntion;
                                ll_newFilter.SeqNo = ll_Filter.SeqNo;
                                ll_FilterArray.Add(ll_newFilter);
                            }
                            catch (Exception err)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", err);
                            }
                            finally
                            {
                                ll_newFilter = null;
                            }
                        }
                        // ArrayList.ToArray(Type) produces a typed Filter[], which the
                        // dictionary's value type requires.
                        ll_ClonedFilters.Add(filter.Key, (ISearch.Filter[])ll_FilterArray.ToArray(typeof(ISearch.Filter)));
                    }
                    catch (Exception err)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", err);
                    }
                    finally
                    {
                        ll_FilterArray = null;
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", err);
            }
            finally
            {
                p_ItemFilters = null;
                ll_FilterArray = null;
            }

            return ll_ClonedFilters;
        }

        /// <summary>
        /// Deduplicates the results, then hands them to the worker for the given type on the thread
        /// pool and returns how many unique items were queued. A null or empty array returns 0
        /// without touching any worker, so that worker keeps whatever m_ResultArray StartSearch
        /// left it, which is null.
        /// </summary>
        private int Start_ProcessingResult(ISearch.Result[] p_ResultArray, MessagingItemType p_messagingItemType)
        {
            Dictionary<object, ISearch.Result> ll_UniqueResultsDictionary = null;
            object ll_UniqueResultsArrayList = null;
            int l_resultCountToShow = 0;

            try
            {
                if (p_ResultArray != null && 0 < p_ResultArray.Length)
                {
                    ll_UniqueResultsDictionary = createUniqueResultDictionary(p_ResultArray);
                    l_resultCountToShow = ll_UniqueResultsDictionary.Count;
                    if (0 < l_resultCountToShow)
                    {
                        // The array travels as the WaitCallback state object, so ProcessResult
                        // receives it typed as object.
                        ll_UniqueResultsArrayList = (new System.Collections.ArrayList(ll_UniqueResultsDictionary.Values)).ToArray(typeof(ISearch.Result));

                        // Any other type value, such as NONE, queues nothing, but the unique count
                        // is still returned and added to the total.
                        switch (p_messagingItemType)
                        {
                            case MessagingItemType.MAIL:

                                createObject_ProcessMailResult();
                                ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessMailResultItem.ProcessResult), ll_UniqueResultsArrayList);

                                break;
                            case MessagingItemType.CONTACTITEM:

                                createObject_ProcessContactResult();
                                ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessContactResult.ProcessResult), ll_UniqueResultsArrayList);

                                break;
                            case MessagingItemType.ATTACHMENT:

                                createObject_ProcessAttachmentResult();
                                ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessAttachmentResult.ProcessResult), ll_UniqueResultsArrayList);

                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "Start_ProcessingResult", err);
            }
            finally
            {
                ll_UniqueResultsDictionary = null;
            }

            return l_resultCountToShow;
        }

        /// <summary>
        /// Create on first use, Reset afterwards. The argument's static type is
        /// ProcessAttachmentResult, so overload resolution picks the object overload, which adds
        /// the checkbox column, paging and table events.
        /// </summary>
        private void createObject_ProcessAttachmentResult()
        {
            if (m_ProcessAttachmentResult == null)
            {
                m_ProcessAttachmentResult = new ProcessResultItem.ProcessAttachmentResult();
                m_ProcessAttachmentResult = (ProcessResultItem.ProcessAttachmentResult)initProcessResultItemObject(m_ProcessAttachmentResult);
            }
            else
            {
                m_ProcessAttachmentResult.Reset();
            }
        }

        /// <summary>
        /// Here the static type matches the ProcessContactResult overload, so the contact worker
        /// gets PagingSize -1 and the OnCreateView path instead of the object-overload settings.
        /// </summary>
        private void createObject_ProcessContactResult()
        {
            if (m_ProcessContactResult == null)
            {
                m_ProcessContactResult = new ProcessResultItem.ProcessContactResult();
                m_ProcessContactResult = (ProcessResultItem.ProcessContactResult)initProcessResultItemObject(m_ProcessContactResult);
            }
            else
            {
                m_ProcessContactResult.Reset();
            }
        }

        /// <summary>
        /// Like the attachment worker, the mail worker goes through the object overload and so gets
        /// paging, the checkbox column and the DataTableCreated and DataTableUpdated wiring.
        /// </summary>
        private void createObject_ProcessMailResult()
        {
            if (m_ProcessMailResultItem == null)
            {
                m_ProcessMailResultItem = new ProcessResultItem.ProcessMailResult();
                m_ProcessMailResultItem = (ProcessResultItem.ProcessMailResult)initProcessResultItemObject(m_ProcessMailResultItem);
            }
            else
            {
                m_ProcessMailResultItem.Reset();
            }
        }

        /// <summary>
        /// The first result for each ItemID wins and null entries are skipped. An entry whose
        /// ItemID is null makes ContainsKey throw, which is logged and drops only that entry. For
        /// example, IDs 7, 3, 7 and a null result give a dictionary of 7 and 3, count 2.
        /// </summary>
        private Dictionary<object, ISearch.Result> createUniqueResultDictionary(ISearch.Result[] p_ResultArray)
        {
            Dictionary<object, ISearch.Result> ll_UniqueResultsDictionary = new Dictionary<object, ISearch.Result>();

            try
            {
                foreach (ISearch.Result result in p_ResultArray)
                {
                    try
                    {
                        if (result != null && !ll_UniqueResultsDictionary.ContainsKey(result.ItemID))
                        {
                            ll_UniqueResultsDictionary.Add(result.ItemID, result);
                        }
                    }
                    catch (Exception err)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "createUniqueResultDictionaryError while counting Attachment results", err);
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "createUniqueResultDictionary", err);
            }
            finally
            {
                p_ResultArray = null;
            }
            return ll_UniqueResultsDictionary;
        }

        /// <summary>
        /// Builds up to three entries: GlobalFilter from the builder's attachment filters,
        /// DataFilter restricting hits to the given parent item type, and FolderFilter from the
        /// folder list. Parts the builder returns as null are left out. A null builder gives null.
        /// </summary>
        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> BuildAttachmentQueryForSearchEngine(QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messaingItemType)
        {
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> ll_ItemQueryForSearchEngine = null;
            ArrayList ll_FilterArray = null;

            try
            {

                if (p_objQueryBuilder == null)
                {
                    return ll_ItemQueryForSearchEngine;
                }

                ll_ItemQueryForSearchEngine = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();

                // add Attachment - Global
                ll_FilterArray = p_objQueryBuilder.GetAttachmentFilters();
                if (ll_FilterArray != null)
                {
                    ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.GlobalFilter, (ISearch.Filter[])ll_FilterArray.ToArray(typeof(ISearch.Filter)));
                }
                ll_FilterArray = null;

                // add Message Class
                ll_FilterArray = p_objQueryBuilder.GetItemTypeFilter(p_messaingItemType);
                if (ll_FilterArray != null)
                {
                    ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.DataFilter, (ISearch.Filter[])ll_FilterArray.ToArray(typeof(ISearch.Filter)));
                }
                ll_FilterArray = null;

                // add Folders - folderfilter

                if (p_objQueryBuilder.m_FolderFilters != null)
                {
                    ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.FolderFilter, p_objQueryBuilder.m_FolderFilters.ToArray());
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "BuildAttachmentQueryForSearchEngine", err);
            }
            finally
            {
                ll_FilterArray = null;
                p_objQueryBuilder = null;
            }

            return ll_ItemQueryForSearchEngine;
        }

        /// <summary>
        /// Item query for one type. The GlobalFilter entry merges the type's Global and None filter
        /// lists, in that order, and is added even when both lists are missing and the array is
        /// empty.
        /// </summary>
        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> BuildItemQueryForSearchEngine(QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messaingItemType)
        {
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> ll_ItemQueryForSearchEngine = null;
            ArrayList ll_FilterArray = null;

            try
            {

                if (p_objQueryBuilder == null)
                {
                    return ll_ItemQueryForSearchEngine;
                }

                // AddGolobalFilter runs on the shared builder before m_filtersFromUI is checked,
                // so whatever it adds for this type is read just below.
                p_objQueryBuilder.AddGolobalFilter(p_messaingItemType);
                // A null result tells StartItemSearch to skip the engine call for this type.
                if (p_objQueryBuilder.m_filtersFromUI == null || !p_objQueryBuilder.m_filtersFromUI.ContainsKey(p_messaingItemType))
                {
                    return ll_ItemQueryForSearchEngine;
                }

                ll_ItemQueryForSearchEngine = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();

                // add Global filter
                ll_FilterArray = new ArrayList();
                if (p_objQueryBuilder.m_filtersFromUI[p_messaingItemType].ContainsKey(FilterType.Global))
                {
                    ll_FilterArray.AddRange(p_objQueryBuilder.m_filtersFromUI[p_messaingItemType][FilterType.Global]);
                }
                if (p_objQueryBuilder.m_filtersFromUI[p_messaingItemType].ContainsKey(FilterType.None))
                {
                    ll_FilterArray.AddRange(p_objQueryBuilder.m_filtersFromUI[p_messaingItemType][FilterType.None]);
                }


                ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.GlobalFilter, (ISearch.Filter[])ll_FilterArray.ToArray(typeof(ISearch.Filter)));
                ll_FilterArray = null;

                // add Message Class
                ll_FilterArray = p_objQueryBuilder.GetItemTypeFilter(p_messaingItemType);
                ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.DataFilter, (ISearch.Filter[])ll_FilterArray.ToArray(typeof(ISearch.Filter)));
                ll_FilterArray = null;

                // add Folders - folderfilter
                if (p_objQueryBuilder.m_FolderFilters != null)
                {
                    ll_ItemQueryForSearchEngine.Add(ISearch.SearchFilterItem.FolderFilter, p_objQueryBuilder.m_FolderFilters.ToArray());
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "BuildItemQueryForSearchEngine", err);
            }
            finally
            {
                p_objQueryBuilder = null;
                ll_FilterArray = null;
            }

            return ll_ItemQueryForSearchEngine;
        }

        /// <summary>
        /// Returns the mail body as HTML with each highlight match wrapped in a coloured span. The
        /// tokens are those for the mail Body field, or the global tokens when the Body field has
        /// none. For each distinct spelling found in the body, a case-sensitive regex replacement
        /// wraps occurrences that do not sit inside a tag or an entity. For example, body text
        /// "Invoice sent" with the token invoice becomes a span around Invoice. An empty body
        /// returns an empty string.
        /// </summary>
        internal string displayHtmlBodyForEmailPreview(string p_bodyContent)
        {
            string newText = "";
            SelriVel.UI.MailPreview.HighlightTokens[] l_TokenArray = null;
            try
            {
                
                l_TokenArray = getTokenArray("Body", MessagingItemType.MAIL);

                string TagPattern = @"</?[a-z][a-z0-9]*[^<>]*>"; //match any HTML tag; for example: &lt;H1 align=center&gt;
                Regex TagRegex = new Regex(TagPattern, RegexOptions.IgnoreCase);

                

                if (!string.IsNullOrEmpty(p_bodyContent))
                {
                    newText += p_bodyContent;
                    int l_startIndex = 0;
                    if (l_startIndex != -1)
                        newText = newText.Substring(l_startIndex, newText.Length - l_startIndex);

                    // CRLF pairs are removed before matching, while the non-breaking space
                    // character is turned into its entity so it still shows.
                    newText = newText.Replace("\r\n", "");
                    newText = newText.Replace("\u00A0", "&nbsp;");

                    if (l_TokenArray != null)
                    {
                        string l_ResultString;
                        string l_token;
                        string[] l_matchedTokens = null;
                        // The spellings come from the unmodified body, and the replacement pattern
                        // has no IgnoreCase, so each distinct casing gets its own pass and only
                        // that casing is replaced.
                        l_matchedTokens = getCaseSensitiveHighlightTokens(p_bodyContent, l_TokenArray);
                        foreach (string ll_value in l_matchedTokens)
                        {
                            // Doubled single quotes collapse to one, and angle brackets are
                            // dropped so the span text cannot open or close a tag.
                            l_ResultString = ll_value.Replace("''", "'");
                            l_ResultString = l_ResultString.Replace("<", "");
                            l_ResultString = l_ResultString.Replace(">", "");
                            // Backslashes are doubled before espaceSpecialCharacters runs, because
                            // that method leaves the backslash itself alone and only adds new
                            // ones.
                            l_token = l_ResultString.Replace(@"\", @"\\");
                            l_token = espaceSpecialCharacters(l_token);

                            try
                            {
                                // These lookbehinds are placed after the token, so they test the
                                // text up to the end of the match: no unclosed "<" and no "&"
                                // without a following ";" may precede it. Matches inside a tag's
                                // attributes or inside an entity name are left unchanged.
                                string ll_Pattern = @"(?<!<[^>]*)";
                                string ll_isNotEncoded = "(?<!&[^;]*)";
                                string ll_isNotHeader = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";
                                // ColorTranslator.ToHtml gives a hex or named HTML colour for the
                                // configured highlight colour. The same span text replaces every
                                // occurrence of this spelling.
                                string ll_ReplaceString = @"<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + l_ResultString + "</span>";

                                newText = System.Text.RegularExpressions.Regex.Replace(newText, l_token + ll_Pattern + ll_isNotEncoded + ll_isNotHeader,
                                                               ll_ReplaceString);
                            }
                            catch (Exception err)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", err);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", err);
            }
            finally
            {
                l_TokenArray = null;
                p_bodyContent = null;
            }
            return newText;
        }

        /// <summary>
        /// Puts a backslash before each listed regex metacharacter, so a token is matched literally
        /// in Regex.Replace. For example, a+b(c) becomes a\+b\(c\). On failure the partly escaped
        /// text is returned.
        /// </summary>
        private string espaceSpecialCharacters(string text)
        {
            try
            {
                char[] specialChars = new char[] { '?', '[', ']', '{', '}', '|', '&', '^', '%', '$', '+', '*', '(', ')', '<', '>' };
                for (int i = 0; i < specialChars.Length; i++)
                {
                    text = text.Replace(specialChars[i].ToString(), @"\" + specialChars[i].ToString());
                }
                return text;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "espaceSpecialCharacters", err);
                return text;
            }
        }

        /// <summary>
        /// Setup for the mail and attachment workers: the shared wiring, then a checkbox column,
        /// page size from MessageClass, and relays for table creation and page-range updates.
        /// </summary>
        private ProcessResultItem.ProcessResultItem initProcessResultItemObject(object p_object)
        {
            ProcessResultItem.ProcessResultItem ll_objProcessResultItem = null;
            try
            {
                ll_objProcessResultItem = initCommon_ProcessResultItem(p_object);
                ll_objProcessResultItem.AddCheckBoxColumn = true;
                ll_objProcessResultItem.PagingSize = MessageClass.m_ItemsPerPageCount;
                ll_objProcessResultItem.OnDataTableCreated += new ProcessResultItem.ProcessResultItem.DataTableCreated(ProcessResultItem_EventCreateDataTable);
                ll_objProcessResultItem.OnDataTableUpdated += new DataTableWithPaging.DataTableUpdated(ProcessResult_OnDataTableUpdated);

                return ll_objProcessResultItem;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "initProcessResultItemObject", err);
                return ll_objProcessResultItem;
            }
            finally
            {
                p_object = null;
            }
        }

        /// <summary>
        /// Setup for the contact worker. Paging is set to -1 and tables come through OnCreateView,
        /// which feeds the same OnDataTableCreated relay.
        /// </summary>
        private ProcessResultItem.ProcessContactResult initProcessResultItemObject(ProcessResultItem.ProcessContactResult p_object)
        {
            ProcessResultItem.ProcessContactResult ll_objProcessResultItem = null;
            try
            {

                ll_objProcessResultItem = (ProcessResultItem.ProcessContactResult)initCommon_ProcessResultItem(p_object);
                ll_objProcessResultItem.PagingSize = -1;

                ll_objProcessResultItem.OnCreateView += new ProcessResultItem.ProcessContactResult.CreateView(ProcessResult_OnCreateView);

                return ll_objProcessResultItem;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "initProcessResultItemObject", err);
                return ll_objProcessResultItem;
            }
            finally
            {
                p_object = null;
            }
        }

        /// <summary>
        /// Adapts the contact worker's single-argument view event to the shared relay, passing null
        /// for the visible-columns dictionary.
        /// </summary>
        private void ProcessResult_OnCreateView(DataTableWithPaging p_dataTableWithPaging)
        {
            try
            {
                ProcessResultItem_EventCreateDataTable(p_dataTableWithPaging, null);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResult_OnCreateView", err);
            }
        }

        /// <summary>
        /// Shared wiring for every worker: marks it started so StopSearch will wait on it, clears
        /// Stop, resets the stop event so a later WaitOne blocks until the worker sets it, and
        /// attaches the three relays. The cast sits before the try, so a wrong argument type throws
        /// to the caller's handler.
        /// </summary>
        private ProcessResultItem.ProcessResultItem initCommon_ProcessResultItem(object p_object)
        {
            ProcessResultItem.ProcessResultItem ll_objProcessResultItem = (ProcessResultItem.ProcessResultItem)p_object;
            try
            {

                ll_objProcessResultItem.isItemFound = true;
                ll_objProcessResultItem.Stop = false;
                ll_objProcessResultItem.HashCodeColumnName = MessageClass.HashCodeColumnName;
                ll_objProcessResultItem.StopSearchManualResetEvent.Reset();
                ll_objProcessResultItem.OnGetResultObject += new ProcessResultItem.ProcessResultItem.GetResultObject(ProcessResultItem_OnGetResultObject);
                ll_objProcessResultItem.OnShowProcessing += new ProcessResultItem.ProcessResultItem.ShowProcessing(ProcessResultItem_OnShowProcessing);
                ll_objProcessResultItem.OnHideProcessing += new ProcessResultItem.ProcessResultItem.HideProcessing(ProcessResultItem_OnHideProcessing);


                return ll_objProcessResultItem;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "initCommon_ProcessResultItem", err);
                return ll_objProcessResultItem;
            }
            finally
            {
                p_object = null;
            }
        }

        /// <summary>
        /// Passes a paging worker's shown row range straight to OnDataTableUpdated.
        /// </summary>
        private void ProcessResult_OnDataTableUpdated(int p_start, int p_end)
        {
            try
            {
                if (OnDataTableUpdated != null)
                    OnDataTableUpdated(p_start, p_end);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResult_OnDataTableUpdated", err);
            }
        }

        /// <summary>
        /// Always re-enables the finished table's result set. The shared progress indicator is
        /// hidden only when every worker is either not yet created or not IsInProcess. For example,
        /// when the mail worker finishes while attachments are still processing, the mail results
        /// are enabled but the indicator stays until the attachment worker finishes.
        /// </summary>
        private void ProcessResultItem_OnHideProcessing(string p_tableName)
        {
            try
            {
                bool b = false;
                if (OnEnableResultSet != null)
                    OnEnableResultSet(p_tableName);

                if (m_ProcessAttachmentResult == null || !m_ProcessAttachmentResult.IsInProcess)
                {
                    b = true;
                }
                else
                {
                    b = false;
                }


                if (m_ProcessMailResultItem == null || !m_ProcessMailResultItem.IsInProcess)
                {
                    b = b && true;
                }
                else
                {
                    b = false;
                }

                if (m_ProcessContactResult == null || !m_ProcessContactResult.IsInProcess)
                {
                    b = b && true;
                }
                else
                {
                    b = false;
                }

                if (b && OnHideDataTableProcessing != null)
                    OnHideDataTableProcessing(p_tableName);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnHideProcessing", err);
            }
        }

        /// <summary>
        /// Shows progress as soon as any worker starts, with no check of the others.
        /// </summary>
        private void ProcessResultItem_OnShowProcessing(string p_tableName)
        {

            try
            {
                if (OnShowDataTableProcessing != null)
                    OnShowDataTableProcessing(p_tableName);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnShowProcessing", err);
            }
        }

        /// <summary>
        /// Returns null when there is no subscriber or when the subscriber throws.
        /// </summary>
        private object ProcessResultItem_OnGetResultObject(object p_ID)
        {
            object l_object = null;
            try
            {
                if (OnGetResultObject != null)
                    return OnGetResultObject(p_ID);
                return l_object;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnResultRequest", err);
                return l_object;
            }
            finally
            {
                p_ID = null;
            }
        }

        /// <summary>
        /// Relays table creation from the mail and attachment workers, and from the contact worker
        /// through ProcessResult_OnCreateView.
        /// </summary>
        private void ProcessResultItem_EventCreateDataTable(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, string>visibleColumnsDictionary)
        {

            try
            {
                if (OnDataTableCreated != null)
                    OnDataTableCreated(p_dataTableWithPaging, visibleColumnsDictionary);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_EventCreateDataTable", err);
            }
            finally
            {
                p_dataTableWithPaging = null;
                visibleColumnsDictionary = null;
            }
        }

        /// <summary>
        /// Compiles field-name to token-array pairs for one item type. Global keyword tokens,
        /// stored under the NONE type and the empty-string key, are put in front of each field's
        /// own tokens. A type with no entry gets just the empty-string key holding the global
        /// tokens. Before any search, or after ResetAll, the dictionary is null: the
        /// NullReferenceException is swallowed and an empty dictionary is returned. For example,
        /// global words alpha and beta with a mail Subject filter gamma give Subject mapped to
        /// alpha, beta, gamma.
        /// </summary>
        internal Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> GetHighlightTokens(MessagingItemType p_itemType)
        {
            MultimapDictionary l_specific = null;
            List<SelriVel.UI.MailPreview.HighlightTokens> l_tokens = null;
            List<SelriVel.UI.MailPreview.HighlightTokens> l_allTokens = null;
            ArrayList tokenList = null;

            Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> compiledHighlightTokensDictionary
                            = new Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]>();
            try
            {
                if (m_highlightingTokensDictionary.ContainsKey(p_itemType))
                {
                    l_specific = m_highlightingTokensDictionary[p_itemType];
                }

                if (m_highlightingTokensDictionary != null)
                {
                    l_allTokens = new List<SelriVel.UI.MailPreview.HighlightTokens>();
                    if (m_highlightingTokensDictionary.ContainsKey(MessagingItemType.NONE) &&
                        m_highlightingTokensDictionary[MessagingItemType.NONE].ObjMultimapDictionary != null)
                    {

                        if (m_highlightingTokensDictionary[MessagingItemType.NONE].ObjMultimapDictionary.TryGetValue("", out tokenList))
                        {
                            foreach (SelriVel.UI.MailPreview.HighlightTokens item in tokenList)
                            {
                                l_allTokens.Add(item);
                            }
                        }

                        // The empty-string entry is added only for types without their own entry,
                        // so getTokenArray can fall back to plain global tokens.
                        if (!m_highlightingTokensDictionary.ContainsKey(p_itemType))
                        {
                            compiledHighlightTokensDictionary.Add("", l_allTokens.ToArray());
                        }
                    }
                    tokenList = null;
                }

                if (m_highlightingTokensDictionary.ContainsKey(p_itemType))
                {
                    l_specific = m_highlightingTokensDictionary[p_itemType];
                }
                else
                {
                    return compiledHighlightTokensDictionary;
                }

                // Each key is a field name taken from a filter's Operand1. Every key gets a fresh
                // list seeded with the global tokens.
                foreach (var filterClass_item in l_specific.ObjMultimapDictionary)
                {
                    try
                    {
                        l_tokens = new List<SelriVel.UI.MailPreview.HighlightTokens>();
                        l_tokens.AddRange(l_allTokens);

                        // A field entry under the empty-string key gets only the global tokens,
                        // not its own.
                        if (!string.IsNullOrEmpty(filterClass_item.Key))
                        {
                            foreach (SelriVel.UI.MailPreview.HighlightTokens item in filterClass_item.Value)
                            {
                                l_tokens.Add(item);
                            }
                        }

                        compiledHighlightTokensDictionary.Add(filterClass_item.Key, l_tokens.ToArray());
                    }
                    catch (Exception er)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "GetHighlightTokens", er);
                    }
                    finally
                    {
                        tokenList = null;
                        l_tokens = null;
                    }
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetHighlightTokens", err);
            }
            finally
            {
                l_specific = null;
                l_tokens = null;
                l_allTokens = null;
                tokenList = null;
            }
            return compiledHighlightTokensDictionary;
        }

        /// <summary>
        /// Looks up the exact field name first, then the empty-string fallback, and returns null
        /// when neither exists. The preview callers ask for the mail Body field.
        /// </summary>
        private SelriVel.UI.MailPreview.HighlightTokens[] getTokenArray(string p_tokenName, MessagingItemType p_itemType)
        {
            try
            {
                Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> l_teamTokenDictionary = GetHighlightTokens(p_itemType);
                if (l_teamTokenDictionary != null && l_teamTokenDictionary.ContainsKey(p_tokenName))
                {
                    return l_teamTokenDictionary[p_tokenName];
                }
                else if (l_teamTokenDictionary != null && l_teamTokenDictionary.ContainsKey(string.Empty))
                {
                    return l_teamTokenDictionary[string.Empty];
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "getTokenArray", err);
            }
            return null;
        }

        /// <summary>
        /// Splits keyword text into highlight tokens. Unquoted words have analyzer special
        /// characters turned into spaces and are split again. Words between double quotes are
        /// joined into one phrase wrapped in quotes. For example, foo-bar "big deal" x gives foo,
        /// bar, "big deal" and x. An unclosed phrase such as "big deal falls back to the separate
        /// words big and deal.
        /// </summary>
        private List<string> SplitWordsBySpace(string p_value)
        {
            List<string> l_words = new List<string>();
            try
            {
                string[] l_strArray = p_value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                bool l_isTogetherWordStarted = false;
                string l_buffer = string.Empty;
                foreach (string item in l_strArray)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (item.StartsWith("\""))
                        {
                            // An opening quote while a phrase is still buffered closes that phrase
                            // first, adding it in quotes before the new one starts.
                            if (!string.IsNullOrEmpty(l_buffer))
                            {
                                l_buffer = removeSpecialChars_forStandardAnalyzer(l_buffer);

                                l_buffer = "\"" + l_buffer + "\"";
                                l_words.Add(l_buffer);
                            }
                            if (string.IsNullOrEmpty(item))
                            {
                                l_buffer = string.Empty;
                                l_isTogetherWordStarted = false;
                            }
                            else
                            {
                                l_buffer = string.Empty;
                                l_isTogetherWordStarted = true;
                            }

                        }
                        if (l_isTogetherWordStarted)
                        {
                            // Inside a phrase the quote marks are trimmed and each word is
                            // appended with a trailing space. A word that is only a quote adds
                            // nothing.
                            if (!string.IsNullOrEmpty(item.Trim(new char[] { '"' })))
                                l_buffer += (item.Trim(new char[] { '"' })) + " ";
                        }
                        else
                        {
                            // Outside a phrase, a word such as C++ becomes "C  " after the special
                            // characters are replaced, and only the non-empty pieces, here C, are
                            // kept.
                            l_buffer = removeSpecialChars_forStandardAnalyzer(item);


                            foreach (string word in l_buffer.Split(' '))
                            {
                                if (!string.IsNullOrEmpty(word))
                                    l_words.Add(word);
                            }
                            l_buffer = string.Empty;
                        }

                        if (item.EndsWith("\""))
                        {
                            // A lone quote character both starts and ends with a quote. The empty
                            // buffer sends it to continue, which leaves the phrase open for the
                            // following words.
                            if (string.IsNullOrEmpty(l_buffer) && item.StartsWith("\""))
                            {
                                continue;
                            }
                            else
                            {
                                if (l_isTogetherWordStarted)
                                {
                                    l_isTogetherWordStarted = false;
                                    // TrimEnd with an empty character array trims white space,
                                    // which removes the trailing space added after the last phrase
                                    // word.
                                    l_buffer = l_buffer.TrimEnd(new char[] { });
                                    if (!string.IsNullOrEmpty(l_buffer))
                                    {
                                        l_buffer = removeSpecialChars_forStandardAnalyzer(l_buffer);
                                        l_buffer = "\"" + l_buffer + "\"";
                                        l_buffer = l_buffer.Trim();
                                        l_words.Add(l_buffer);
                                    }
                                    l_buffer = string.Empty;
                                }
                            }
                        }
                    }
                }
                // Whatever remains in a still-open phrase at the end is split into separate
                // unquoted words.
                if (!string.IsNullOrEmpty(l_buffer))
                {
                    l_buffer = removeSpecialChars_forStandardAnalyzer(l_buffer);


                    foreach (string item in l_buffer.Split(' '))
                    {
                        if (!string.IsNullOrEmpty(item))
                            l_words.Add(item);
                    }

                    l_buffer = string.Empty;
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "SplitWordsBySpace", err);
            }
            return l_words;
        }

        /// <summary>
        /// Replaces each listed character with a space rather than removing it, so the string keeps
        /// its length. getCaseSensitiveHighlightTokens depends on this when it maps match positions
        /// in the cleaned copy back to the original text.
        /// </summary>
        private string removeSpecialChars_forStandardAnalyzer(string p_stringToAdd)
        {
            string l_result = string.Empty;
            char[] specialChars = new char[] { '\\', '+', '-', '!', '(', ')', ':', '^', '[', ']', '{', '}', '~', '*', '?', '#', '.' };
            try
            {

                l_result = p_stringToAdd;
                foreach (char item in specialChars)
                {
                    try
                    {
                        l_result = l_result.Replace(item, ' ');
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "removeSpecialChars_forStandardAnalyzer", err);
            }
            finally
            {
                specialChars = null;
            }
            return l_result;
        }

        /// <summary>
        /// Builds the uncompiled token store. The global keyword goes under the NONE type and the
        /// empty-string key. For each item type in m_filtersFromUI, the Operand2 text of its
        /// None-type filters is split into tokens keyed by Operand1, the field name. Global-type
        /// filter lists are not scanned, and a type without a None list gets no entry. A null
        /// builder throws, is logged, and gives an empty dictionary.
        /// </summary>
        private Dictionary<MessagingItemType, MultimapDictionary> createHighlightingTokens(QueryBuilderClass p_objQueryBuilder)
        {

            Dictionary<MessagingItemType, MultimapDictionary> l_unCompiledHighlightTokensDictionary =
                             new Dictionary<MessagingItemType, MultimapDictionary>();
            try
            {
                #region Extract Global Keyword
                //Global key
                string globalKeyword = p_objQueryBuilder.m_globalFilter;

                if (!string.IsNullOrEmpty(globalKeyword))
                {
                    MultimapDictionary l_tempGlobalDictionary = null;
                    List<string> l_tokenList = null;
                    try
                    {
                        l_tempGlobalDictionary = new MultimapDictionary();
                        l_tokenList = SplitWordsBySpace(globalKeyword);
                        foreach (string item in l_tokenList)
                        {
                            l_tempGlobalDictionary.Add("", new SelriVel.UI.MailPreview.HighlightTokens(item, MessageClass.m_textHighlightColor));
                        }
                        // If m_filtersFromUI also has a NONE key while a global keyword exists,
                        // the later Add for that key throws and only that type's tokens are logged
                        // and dropped.
                        l_unCompiledHighlightTokensDictionary.Add(MessagingItemType.NONE, l_tempGlobalDictionary);
                    }
                    finally
                    {
                        l_tempGlobalDictionary = null;
                        l_tokenList = null;
                    }
                }
                #endregion
                if (p_objQueryBuilder.m_filtersFromUI != null)
                {
                    foreach (KeyValuePair<MessagingItemType, Dictionary<FilterType, ArrayList>> filter_class_item in p_objQueryBuilder.m_filtersFromUI)
                    {
                        ArrayList l_listToScan = null;
                        MultimapDictionary l_multiMapDictionary = new MultimapDictionary();
                        try
                        {
                            if (filter_class_item.Value.ContainsKey(FilterType.None))
                            {
                                l_listToScan = filter_class_item.Value[FilterType.None];
                            }

                            if (l_listToScan == null)
                            {
                                continue;
                            }

                            foreach (object item_filterToScan in l_listToScan)
                            {
                                ISearch.Filter l_filter = null;
                                List<string> l_tokenList = null;
                                try
                                {
                                    // Entries in the ArrayList that are not Filter objects are
                                    // skipped without logging.
                                    if (!(item_filterToScan is ISearch.Filter))
                                    {
                                        continue;
                                    }

                                    l_filter = (ISearch.Filter)item_filterToScan;

                                    l_tokenList = SplitWordsBySpace(l_filter.Operand2);
                                    foreach (string token in l_tokenList)
                                    {
                                        l_multiMapDictionary.Add(l_filter.Operand1, new SelriVel.UI.MailPreview.HighlightTokens(token, MessageClass.m_textHighlightColor));
                                    }

                                }
                                catch (Exception err)
                                {
                                    SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", err);
                                }
                                finally
                                {
                                    l_filter = null;
                                    l_tokenList = null;
                                }
                            }

                            l_unCompiledHighlightTokensDictionary.Add(filter_class_item.Key, l_multiMapDictionary);
                        }
                        catch (Exception err)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", err);
                        }
                        finally
                        {
                            l_listToScan = null;
                            l_multiMapDictionary = null;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", err);
            }

            return l_unCompiledHighlightTokensDictionary;
        }

        /// <summary>
        /// Decodes a mail's raw HTML bytes. The bytes are first read as UTF-8 only to find a
        /// charset= declaration. The encoding is then taken from InternetCodepage when it is not
        /// -1, UTF-8 when the declared name is empty or contains unicode, and otherwise the
        /// declared name. An unknown name throws inside Encoding.GetEncoding and null is returned,
        /// as it is for a null mail or an empty byte array.
        /// </summary>
        internal string GetHtmlBodyFromByteArr(TORTEZA.SysMessagingItems.Mail objMail)
        {
            string htmlBody = null;
            string childSearchString = "";

            try
            {
                if (objMail != null && objMail.ByteArrHtmlBody != null && objMail.ByteArrHtmlBody.Length > 0)
                {
                    string htmlstr = (new System.Text.UTF8Encoding()).GetString(objMail.ByteArrHtmlBody);
                    string childstr = "charset=";
                    int index = htmlstr.IndexOf(childstr, StringComparison.OrdinalIgnoreCase);

                    int endIndex = -1; int chArrCount = 0;

                    Encoding encoding;
                    if (index != -1)
                    {
                        index = index + childstr.Length;
                        // The value ends at the next double quote, or else at the next semicolon,
                        // or else at the next space, searching from one past its first character.
                        // For example, charset=iso-8859-1"> yields iso-8859-1.
                        endIndex = htmlstr.IndexOf("\"", index + 1);//get the index of end double qoute.
                        if (endIndex == -1)
                        {
                            endIndex = htmlstr.IndexOf(";", index + 1); // to check ; if "  gets missed out.
                        }
                        if (endIndex == -1)
                        {
                            endIndex = htmlstr.IndexOf(" ", index + 1); // if ; also not found look for blank space
                        }
                        // When no end is found the count stays 0 and the name stays empty, which
                        // selects UTF-8 below unless a code page is set.
                        if (endIndex != -1 && endIndex > index)
                            chArrCount = endIndex - index;// get the count of encoding string. 

                        if (chArrCount > 0)
                            childSearchString = htmlstr.Substring(index, chArrCount);
                    }

                    if (objMail.InternetCodepage != -1)
                    {
                        encoding = Encoding.GetEncoding(objMail.InternetCodepage);
                    }
                    else if (childSearchString.Contains("unicode") || childSearchString.Trim() == "")
                    {
                        encoding = Encoding.GetEncoding("utf-8");
                    }
                    else
                    {
                        encoding = Encoding.GetEncoding(childSearchString);
                    }
                    htmlBody = encoding.GetString(objMail.ByteArrHtmlBody);
                    htmlstr = null;
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetHtmlBody", err);
            }
            finally
            {
                objMail = null;
            }
            return htmlBody;
        }

        public void ShowToolStripProgressOnStatucStrip()
        {
            if (EnableLoadingToolStrip != null)
                EnableLoadingToolStrip();
        }

        public void HideToolStripProgressOnStatucStrip()
        {
            if (DisableLoadingToolStrip != null)
                DisableLoadingToolStrip();
        }

        /// <summary>
        /// Deletes the given file, if any, and then every file directly inside the preview folder.
        /// Subfolders are not touched. A null argument becomes an empty string through
        /// Convert.ToString and is skipped. Every error is swallowed without logging.
        /// </summary>
        internal void DeleteTemporaryCaseFiles(object p_strEmlPath)
        {
            try
            {
                string item = (string)Convert.ToString(p_strEmlPath);
                if (!string.IsNullOrEmpty(item))
                    DeleteFile(item);

                if (
                    Directory.Exists(MessageClass.str_AppFilePreviewPath)
                    )
                {
                    string[] allFiles = Directory.GetFiles(MessageClass.str_AppFilePreviewPath
                                                                                , "*.*");
                    DeleteFiles(allFiles);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each file has its own try, so one locked file does not stop the remaining deletions.
        /// </summary>
        private void DeleteFiles(string[] FilesPaths)
        {
            try
            {
                if (FilesPaths != null && FilesPaths.Length > 0)
                {
                    for (int i = 0; i < FilesPaths.Length; i++)
                    {
                        try
                        {
                            if (FilesPaths[i] != null)
                                File.Delete(FilesPaths[i]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing path is a no-op, and a failed delete is ignored silently.
        /// </summary>
        internal void DeleteFile(string FilePath)
        {
            try
            {
                if (File.Exists(FilePath))
                    File.Delete(FilePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Read-modify-write of the whole store. It loads the file, drops any entry with the same
        /// name so saving again overwrites it, snapshots the current query and type selection,
        /// copies each selected type's worker result array, refreshes the name cache and rewrites
        /// the file. Types whose worker was never created, or that are not selected, get no array
        /// assigned here. Returns the write result, or false on any exception.
        /// </summary>
        internal bool SaveSearchResult(string p_name)
        {
            try
            {
                m_currentResultName = p_name;
                SearchStore l_SearchStore = BinaryDesirialize(MessageClass.m_SavedResultsFileName);
                Dictionary<string, CompleteSearchResult> l_CompleteResult = l_SearchStore.completeSearchResultDictionary;
                if (l_CompleteResult.ContainsKey(p_name))
                {
                    l_CompleteResult.Remove(p_name);
                }

                CompleteSearchResult ll_CompleteSearchResult = new CompleteSearchResult(p_name, m_selectedMessagingItemType, m_objQueryBuilder);
                // The selection map is read with its indexer, so a missing type key throws and the
                // save returns false.
                if (m_ProcessMailResultItem != null && m_selectedMessagingItemType[MessagingItemType.MAIL])
                    ll_CompleteSearchResult.m_MailResult = m_ProcessMailResultItem.m_ResultArray;
                if (m_ProcessAttachmentResult != null && m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                    ll_CompleteSearchResult.m_AttachmentResult = m_ProcessAttachmentResult.m_ResultArray;
                if (m_ProcessContactResult != null && m_selectedMessagingItemType[MessagingItemType.CONTACTITEM])
                    ll_CompleteSearchResult.m_ContactResult = m_ProcessContactResult.m_ResultArray;

                l_CompleteResult.Add(p_name, ll_CompleteSearchResult);

                m_savedResultNamesList = new List<string>(l_CompleteResult.Keys);

                return BinarySerializaltion(MessageClass.m_SavedResultsFileName, l_SearchStore);
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "SaveSearchResult", err);
                return false;
            }
        }

        /// <summary>
        /// Writes the store, replacing any existing file. A store whose dictionary is null does not
        /// overwrite an existing file: the method returns true without writing. It only creates a
        /// file when none exists, as CreateSearchResultFile and BinaryDesirialize rely on. Returns
        /// false on any failure.
        /// </summary>
        private bool BinarySerializaltion(string p_filePath, SearchStore p_searchStore)
        {
            FileStream saveSerializeFileStream = null;
            BinaryFormatter saveSerializeBinaryFormatter = null;

            try
            {
                if (p_searchStore.completeSearchResultDictionary == null)
                {
                    if (File.Exists(p_filePath))
                        return true;
                }

                if (File.Exists(p_filePath))
                    File.Delete(p_filePath);

                saveSerializeFileStream = new FileStream(p_filePath, FileMode.Create, FileAccess.Write);
                saveSerializeBinaryFormatter = new BinaryFormatter();
                saveSerializeBinaryFormatter.Serialize(saveSerializeFileStream, p_searchStore);
                saveSerializeFileStream.Close();
                return true;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "BinarySerializaltion", err);
                return false;
            }
            finally
            {
                saveSerializeFileStream = null;
                saveSerializeBinaryFormatter = null;
            }
        }

        /// <summary>
        /// Only forgets the cached name list. The file and the current results are untouched.
        /// </summary>
        internal void clearSavedResults()
        {

            try
            {
                m_savedResultNamesList = null;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "clearSavedResults", err);
            }
        }

        /// <summary>
        /// Restores a saved search by name. It clears the current query, restores the saved query,
        /// rebuilds the highlight tokens, restores the type selection, tells the UI which filters
        /// to show, then resets each worker and queues its saved array, even a null one. The count
        /// is the sum of the saved lengths, not deduplicated: for example, 5 mails, no contacts and
        /// 2 attachments report 7. An unknown name still returns true, and the finally block
        /// reports a count of 0 and completion.
        /// </summary>
        internal bool OpenSearchResult(string p_name)
        {
            int l_TotalSavedResultsCounter = 0;
            try
            {
                SearchStore l_SearchStore = BinaryDesirialize(MessageClass.m_SavedResultsFileName);
                Dictionary<string, CompleteSearchResult> l_CompleteResult = l_SearchStore.completeSearchResultDictionary;
                if (0 < l_CompleteResult.Count)
                {
                    if (l_CompleteResult.ContainsKey(p_name))
                    {
                        ResetAll();
                        m_savedResultNamesList = new List<string>(l_CompleteResult.Keys);

                        m_objQueryBuilder = l_CompleteResult[p_name].m_objQueryBuilder;
                        m_highlightingTokensDictionary = createHighlightingTokens(m_objQueryBuilder);

                        m_selectedMessagingItemType = l_CompleteResult[p_name].m_selectedMessagingItemType;

                        // Raised before the workers are queued, so the filters are shown while the
                        // tables are still being built.
                        if (OnLoadFilters != null)
                            OnLoadFilters(p_name, m_objQueryBuilder);

                        createObject_ProcessMailResult();
                        if (l_CompleteResult[p_name].m_MailResult != null)
                            l_TotalSavedResultsCounter += l_CompleteResult[p_name].m_MailResult.Length;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessMailResultItem.ProcessResult), l_CompleteResult[p_name].m_MailResult);

                        createObject_ProcessContactResult();
                        if (l_CompleteResult[p_name].m_ContactResult != null)
                            l_TotalSavedResultsCounter += l_CompleteResult[p_name].m_ContactResult.Length;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessContactResult.ProcessResult), l_CompleteResult[p_name].m_ContactResult);

                        createObject_ProcessAttachmentResult();
                        if (l_CompleteResult[p_name].m_AttachmentResult != null)
                            l_TotalSavedResultsCounter += l_CompleteResult[p_name].m_AttachmentResult.Length;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(m_ProcessAttachmentResult.ProcessResult), l_CompleteResult[p_name].m_AttachmentResult);
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "OpenSearchResult", err);
                return false;
            }
            finally
            {
                if (OnUpdateFoundResultItemCount != null)
                {
                    OnUpdateFoundResultItemCount(l_TotalSavedResultsCounter);
                }
                if (OnSearchCompleted != null)
                    OnSearchCompleted();
            }
        }

        /// <summary>
        /// Makes sure the store file exists by writing an empty store when it is missing. The null
        /// dictionary write happens only because no file is there yet.
        /// </summary>
        internal void CreateSearchResultFile(object sender)
        {
            try
            {
                if (!File.Exists(MessageClass.m_SavedResultsFileName))
                {
                    BinarySerializaltion(MessageClass.m_SavedResultsFileName, new SearchStore(null));
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateSearchResultFile", err);
            }
        }

        /// <summary>
        /// Reads the store and returns a fresh empty store on any failure. A missing file is
        /// handled by writing an empty store to MessageClass.m_SavedResultsFileName and reopening
        /// p_filePath, so the retry succeeds only when the two paths name the same file. A missing
        /// folder raises DirectoryNotFoundException, which is not that case and falls to the outer
        /// catch.
        /// </summary>
        private SearchStore BinaryDesirialize(string p_filePath)
        {
            SearchStore l_SearchStore = new SearchStore(null);
            try
            {
                FileStream BINDeserializeFileStream = null;
                try
                {
                    BINDeserializeFileStream = File.OpenRead(p_filePath);
                }
                catch (FileNotFoundException)
                {
                    if (BINDeserializeFileStream != null)
                        BINDeserializeFileStream.Close();
                    BinarySerializaltion(MessageClass.m_SavedResultsFileName, new SearchStore(null));
                    BINDeserializeFileStream = File.OpenRead(p_filePath);
                }
                BinaryFormatter BINDeserializeBinaryFormatter = new BinaryFormatter();
                l_SearchStore = (SearchStore)BINDeserializeBinaryFormatter.Deserialize(BINDeserializeFileStream);
                BINDeserializeFileStream.Close();
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "BinaryDesirialize", err);

            }
            return l_SearchStore;
        }

        /// <summary>
        /// Refreshes the name cache from the file and returns it. Any failure returns null rather
        /// than an empty list.
        /// </summary>
        internal List<string> getSavedResultsNameList()
        {
            try
            {
                SearchStore l_SearchStore = BinaryDesirialize(MessageClass.m_SavedResultsFileName);
                Dictionary<string, CompleteSearchResult> l_CompleteResult = l_SearchStore.completeSearchResultDictionary;
                m_savedResultNamesList = new List<string>(l_CompleteResult.Keys);
                return m_savedResultNamesList;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "getSavedResultsNameList", err);
                return null;
            }
        }

        /// <summary>
        /// Lists the public field names of the result's runtime type through reflection. On failure
        /// the names gathered so far are returned.
        /// </summary>
        private void getAllFieldNames(ISearch.Result result, out string[] p_fieldNames)
        {
            List<string> l_fieldNameList = new List<string>();
            try
            {
                FieldInfo[] l_fieldInfoArray = result.GetType().GetFields();
                foreach (FieldInfo field in l_fieldInfoArray)
                {
                    l_fieldNameList.Add(field.Name);
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "getAllFieldNames", err);
            }
            p_fieldNames = l_fieldNameList.ToArray();
        }

        

        /// <summary>
        /// Builds a short auto-preview as alternating plain and highlighted pieces, taking the
        /// matches in text order. For example, "Hello world, find the invoice here" with the token
        /// invoice gives "Hello world, find the " plain, "invoice" highlighted and " here" plain.
        /// No more match pieces are added once over 100 characters are collected. A tail is
        /// appended up to m_intAutoPreviewMaxChars. Empty input gives one plain space.
        /// </summary>
        internal Tokens[] GetFirstOccurrence(string p_CompleteString)
        {
            List<Tokens> l_TokenList = new List<Tokens>();

            try
            {
                if (string.IsNullOrEmpty(p_CompleteString))
                {
                    l_TokenList.Add(new Tokens(" ", false, MessageClass.m_textHighlightColor));
                    return l_TokenList.ToArray();
                }

                int l_TotalChar = 0;
                SelriVel.UI.MailPreview.HighlightTokens[] l_HighlightTokensArray = getTokenArray("Body", MessagingItemType.MAIL);
                SortedDictionary<int, string> l_HighlightTokenPositions = getHighlightTokenPositions(p_CompleteString, l_HighlightTokensArray);

                int l_tokensCount = 0, l_IndexTraveled = 0;

                string l_CurrentString = p_CompleteString;
                string l_sb;
                int l_IndexOfHighlightFromStart, l_newLine;
                foreach (KeyValuePair<int, string> item in l_HighlightTokenPositions)
                {
                    // The budget is checked before each match, so the piece that crosses 100
                    // characters is still kept whole.
                    if (100 < l_TotalChar)
                        break;
                    l_sb = "";
                    // Match positions are absolute in the original string, while l_CurrentString
                    // is the unconsumed remainder, so the travelled offset is subtracted.
                    l_IndexOfHighlightFromStart = Convert.ToInt32(item.Key) - l_IndexTraveled;
                    if (0 < l_IndexOfHighlightFromStart)
                    {
                        l_sb = l_CurrentString.Substring(0, l_IndexOfHighlightFromStart);
                    }

                    //Only first highlight needs further security checking - to check if new line chars are present between the "." & first highlight 
                    if (l_tokensCount == 0 && 20 < l_IndexOfHighlightFromStart)
                    {
                        l_newLine = l_CurrentString.LastIndexOfAny(new char[] { '\n', '\r', '.' }, l_IndexOfHighlightFromStart);
                        if (0 < l_newLine)
                        {
                            l_sb = l_CurrentString.Substring(l_newLine, l_IndexOfHighlightFromStart - l_newLine);
                        }
                        l_sb = l_sb.TrimEnd('\n', '.');
                    }

                    l_TotalChar += l_sb.Length;
                    l_sb = removeEscapeSequenceChars(l_sb);
                    l_TokenList.Add(new Tokens(l_sb, false, MessageClass.m_textHighlightColor));
                    l_IndexTraveled += l_IndexOfHighlightFromStart;
                    l_CurrentString = l_CurrentString.Substring(l_IndexOfHighlightFromStart);

                    l_TotalChar += item.Value.ToString().Length;
                    // The highlighted piece has the length recorded by getHighlightTokenPositions,
                    // which is the token's length taken from the original text.
                    l_sb = l_CurrentString.Substring(0, item.Value.ToString().Length);
                    l_sb = removeEscapeSequenceChars(l_sb);
                    l_TokenList.Add(new Tokens(l_sb, true, MessageClass.m_textHighlightColor));
                    l_IndexTraveled += item.Value.ToString().Length;
                    l_CurrentString = l_CurrentString.Substring(item.Value.ToString().Length);

                    l_tokensCount++;
                }

                if (!string.IsNullOrEmpty(l_CurrentString) && l_TotalChar < MessageClass.m_intAutoPreviewMaxChars)
                {
                    // The tail fills whatever budget is left. For example, with a budget of 200
                    // after 40 counted characters, at most 160 more are taken.
                    if (l_CurrentString.Length > MessageClass.m_intAutoPreviewMaxChars - l_TotalChar)
                    {
                        l_sb = l_CurrentString.Substring(0, MessageClass.m_intAutoPreviewMaxChars - l_TotalChar);
                    }
                    else if (string.IsNullOrEmpty(l_CurrentString))
                    {
                        l_sb = " ";
                    }
                    else
                    {
                        l_sb = l_CurrentString;
                    }

                    l_sb = removeEscapeSequenceChars(l_sb);
                    l_TokenList.Add(new Tokens(l_sb, false, MessageClass.m_textHighlightColor));
                }
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFirstOccurrence", err);
            }

            return l_TokenList.ToArray();
        }
        
        /// <summary>
        /// Removes newline, carriage return, tab and backspace characters so each preview piece
        /// stays on one line.
        /// </summary>
        private string removeEscapeSequenceChars(string p_string)
        {
            p_string = p_string.Replace("\n", "");
            p_string = p_string.Replace("\r", "");
            p_string = p_string.Replace("\t", "");
            p_string = p_string.Replace("\b", "");

            return p_string;
        }

        /// <summary>
        /// Uses each token's text as a case-insensitive regex and maps each match position to the
        /// original text of the token's length. A second match at a position already taken throws
        /// on Add and is ignored, so the earlier token in the array wins. Global tokens come first.
        /// A token that is not a valid pattern is skipped.
        /// </summary>
        private SortedDictionary<int, string> getHighlightTokenPositions(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            SortedDictionary<int, string> l_HighlightTokenPositions = new SortedDictionary<int, string>();
            if (f_HighlightTokensArray != null)
                foreach (SelriVel.UI.MailPreview.HighlightTokens item in f_HighlightTokensArray)
                {

                    try
                    {
                        var matches = Regex.Matches(p_CompleteString, item.value, RegexOptions.IgnoreCase);
                        foreach (Match occurrence in matches)
                        {
                            try
                            {
                                l_HighlightTokenPositions.Add(occurrence.Index, p_CompleteString.Substring(occurrence.Index, item.value.ToString().Length));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            return l_HighlightTokenPositions;
        }

        /// <summary>
        /// Finds the distinct spellings of each token that occur in the text, such as INVOICE and
        /// invoice in "Re: INVOICE and invoice". Matching runs case-insensitively on the
        /// special-character-cleaned copy, which keeps the same length, so each index points at the
        /// same spot in the original. The array must not be null, because the loop is outside any
        /// try.
        /// </summary>
        internal string[] getCaseSensitiveHighlightTokens(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            List<string> l_HighlightTokenPositions = new List<string>();

            foreach (SelriVel.UI.MailPreview.HighlightTokens item in f_HighlightTokensArray)
            {
                try
                {
                    string tmpStr = removeSpecialChars_forStandardAnalyzer(p_CompleteString);
                    // Backslashes and then quotes are trimmed from the token's ends, so a quoted
                    // phrase token is searched as its bare words.
                    var matches = Regex.Matches(tmpStr, item.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }), RegexOptions.IgnoreCase);

                    foreach (Match occurrence in matches)
                    {
                        try
                        {
                            string ll_result = p_CompleteString.Substring(occurrence.Index, item.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }).ToString().Length);
                            if (!l_HighlightTokenPositions.Contains(ll_result))
                                l_HighlightTokenPositions.Add(ll_result);
                            ll_result = null;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return l_HighlightTokenPositions.ToArray();
        }

        /// <summary>
        /// Chooses the best text form of the mail and builds the auto-preview tokens from it. The
        /// HTML string comes first, then the raw HTML bytes, then RTF, then the plain body. HTML is
        /// converted to plain text and carriage returns become newlines. A null mail is logged and
        /// gives null.
        /// </summary>
        internal Tokens[] GetTokensForAutoPreview(TORTEZA.SysMessagingItems.Mail p_objEmailItem)
        {

            string l_CompleteString;
            Tokens[] l_TokenArray = null;
            try
            {
                if (p_objEmailItem == null)
                {
                    SearchUserControl.LogError(CLASS_NAME, "GetTokensForAutoPreview", new Exception("f_objEmailItem is null"));
                    return null;
                }

                if (!string.IsNullOrEmpty(p_objEmailItem.HTMLBody))
                {
                    l_CompleteString = p_objEmailItem.HTMLBody;
                    l_CompleteString = HTMLToPlainText(l_CompleteString).Replace('\r', '\n');
                }
                else if (
                    (p_objEmailItem.ByteArrHtmlBody != null && p_objEmailItem.ByteArrHtmlBody.Length > 0)
                )
                {
                    // A null decode result makes HTMLToPlainText fail on its first Replace, log
                    // the error and return an empty string, so the preview becomes a single space.
                    l_CompleteString = GetHtmlBodyFromByteArr(p_objEmailItem);
                    l_CompleteString = HTMLToPlainText(l_CompleteString).Replace('\r', '\n');
                }
                else if (!string.IsNullOrEmpty(p_objEmailItem.RTFBody))
                {
                    // The WinForms RichTextBox turns the RTF into plain text through its Text
                    // property and is disposed right after.
                    RichTextBox l_tempRich = new RichTextBox();
                    l_tempRich.Rtf = p_objEmailItem.RTFBody;
                    l_CompleteString = l_tempRich.Text;

                    l_tempRich.Dispose();
                    l_tempRich = null;
                }
                else
                {
                    l_CompleteString = p_objEmailItem.Body;
                }

                l_TokenArray = GetFirstOccurrence(l_CompleteString);

                return l_TokenArray;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetTokensForAutoPreview", err);
            }
            finally
            {
                p_objEmailItem = null;
            }
            return l_TokenArray;
        }

        /// <summary>
        /// Converts HTML to plain text with a chain of regex replacements. Line breaks and runs of
        /// spaces collapse to single spaces first. Head, script and style blocks are removed along
        /// with their contents. All remaining tags are dropped and a few named entities are
        /// decoded, and the rest are removed. On failure the partly converted text is returned.
        /// </summary>
        private string HTMLToPlainText(string source)
        {
            string strStripReturn = "";
            try
            {
                strStripReturn = source.Replace("\r", " ");
                strStripReturn = strStripReturn.Replace("\n", " ");
                strStripReturn = strStripReturn.Replace("\t", string.Empty);
                // Because all line breaks are already spaces, the later .* patterns can span the
                // whole document without the Singleline option.
                strStripReturn = Regex.Replace(strStripReturn, @"( )+", " ");

                // Tag spellings with extra spaces or attributes are normalised first, so the
                // block-removal pattern that follows finds a plain opening and closing pair.
                strStripReturn = Regex.Replace(strStripReturn, @"<( )*head([^>])*>",
                                                        "<head>",
                                                 RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"(<( )*(/)( )*head( )*>)",
                                                        "</head>",
                                                 RegexOptions.IgnoreCase);

                // The .* is greedy, so everything from the first opening head tag to the last
                // closing head tag is removed. Script and style blocks below are handled the same
                // way.
                strStripReturn = Regex.Replace(strStripReturn, @"(<head>).*(</head>)", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*script([^>])*>",
                                                "<script>",
                                                 RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"(<( )*(/)( )*script( )*>)",
                                                 "</script>",
                                                 RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"(<script>).*(</script>)", string.Empty,
                                                     RegexOptions.IgnoreCase);

                //strip script tags

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*style([^>])*>",
                                                        "<style>",
                                                 RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"(<( )*(/)( )*style( )*>)",
                                                 "</style>",
                                                 RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"(<style>).*(</style>)", string.Empty,
                                                     RegexOptions.IgnoreCase);

                //strip style tags

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*td([^>])*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*br( )*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*li( )*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*div([^>])*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*tr([^>])*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"<( )*p([^>])*>", string.Empty,
                                                     RegexOptions.IgnoreCase);


                // Removes every remaining tag. Entity decoding happens after this, so brackets
                // produced by decoding are not removed here.
                strStripReturn = Regex.Replace(strStripReturn, @"<[^>]*>", string.Empty,
                                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @" ", " ",
                                      RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&bull;", " * ",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&lsaquo;", "<",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&rsaquo;", ">",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&trade;", "(tm)",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&frasl;", "/",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&lt;", "<",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&gt;", ">",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&copy;", "(c)",
                                     RegexOptions.IgnoreCase);

                strStripReturn = Regex.Replace(strStripReturn, @"&reg;", "(r)",
                                     RegexOptions.IgnoreCase);

                // Any other entity with 2 to 6 characters between the ampersand and the semicolon
                // is removed. For example, "A&amp;B" becomes "AB" and the numeric entity with 160
                // is removed, while longer entities stay as written.
                strStripReturn = Regex.Replace(strStripReturn, @"&(.{2,6});", string.Empty,
                                     RegexOptions.IgnoreCase);

                strStripReturn = strStripReturn.Replace("\r", "\n");
                strStripReturn = strStripReturn.Replace("\r", " ");
                strStripReturn = strStripReturn.Replace("\t", string.Empty);
                strStripReturn = Regex.Replace(strStripReturn, @"<!--([^>])*>*<([^>])*-->", " ");
                // Text shaped like a tag, including text decoded from &lt; and &gt;, is replaced
                // with a single space.
                return Regex.Replace(strStripReturn, @"<(.|\n)*?>", " ");
            }
            catch (OutOfMemoryException ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "HTMLToPlainText(source.Length = " + source.Length + ")", ex);
                return strStripReturn;
            }
            catch (Exception err)
            {
                SearchUserControl.LogError(CLASS_NAME, "HTMLToPlainText", err);
                return strStripReturn;
            }
            finally
            {
                source = null;
            }
        }
       
    }
}
