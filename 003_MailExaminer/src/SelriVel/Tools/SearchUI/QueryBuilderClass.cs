using System;
using System.Collections.Generic;
using System.Collections;
using PrinoVex.ISearch;
using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;
using System.Runtime.CompilerServices;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    ///  This class will be used to build message filters
    /// </summary>
    [Serializable]
    class QueryBuilderClass 
    {
        #region class variables

        /*holds the name of the class used for logging*/
        private const string CLASS_NAME = "QueryBuilderClass";

        #endregion

        #region properties

        private string m_string_globalFilter = null;

        /// <summary>
        /// This is the raw free-text global search entry. AddGolobalFilter and GetAttachmentFilters
        /// call Trim on it directly, so it must be set to a non-null value before either one runs.
        /// </summary>
        internal string m_globalFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_string_globalFilter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_string_globalFilter = value; }
        }

        private Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>> m_Dictionary_filtersFromUI = null;

        /// <summary>
        /// Filters are grouped by item type, then by filter type (None or Global). Each ArrayList
        /// holds ISearch.Filter objects. The field stays null until the first filter is added.
        /// </summary>
        internal Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>> m_filtersFromUI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Dictionary_filtersFromUI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Dictionary_filtersFromUI = value; }
        }

        private List<ISearch.Filter> m_List_FilterFolder = null;
        /// <summary>
        /// This is rebuilt from scratch on every call to AddFolderFiltersToFiltersList. It is
        /// empty, not null, when no folders are passed.
        /// </summary>
        internal List<ISearch.Filter> m_FolderFilters
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_List_FilterFolder; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_List_FilterFolder = value; }
        }


        private Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>>
            m_Dictionary_filterCriteriaMainDictionary;

        /// <summary>
        /// This maps each item type to its criteria by name. It must be set before
        /// isDateFilter(string, ...) or AddGolobalFilter runs, or those calls fall into their catch
        /// and do nothing.
        /// </summary>
        internal Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>>
            m_FilterCriteriaMainDictionary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Dictionary_filterCriteriaMainDictionary; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Dictionary_filterCriteriaMainDictionary = value; }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueryBuilderClass()
        {
        }

        /// <summary>
        /// reset the query class
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Reset()
        {
            try
            {

                // Only the filters built from user input are cleared here. The criteria dictionary
                // is kept, because it describes the available fields rather than the current
                // search.
                m_FolderFilters = null;

                m_filtersFromUI = null;

                m_globalFilter = null;
            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "Reset",  exception);
            }

        }

        /// <summary>
        /// this function will return true if p_FilterCriteria represents the Date from UI
        /// </summary>
        /// <param name="p_criteria">p_FilterCriteria instance</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool isDateFilter(FilterCriteria p_criteria)
        {
            try
            {
                // The field type is compared case-insensitively against the DATE search type name,
                // and a null criteria counts as not a date filter.
                if (p_criteria != null && string.Equals(p_criteria.FieldType, ISearch.SearchType.DATE.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            catch (Exception except)
            {
                SearchUserControl.LogError(CLASS_NAME, "isDateFilter",  except);
            }
            return false;

        }

        /// <summary>
        /// returns true if the named criteria of the item type is a date filter
        /// </summary>
        /// <param name="p_name">the criteria name</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool isDateFilter(string p_name, MessagingItemType p_itemType)
        {
            try
            {

                FilterCriteria criteria;
                // An item type missing from the dictionary throws KeyNotFoundException, which is
                // logged and then reported as false.
                Dictionary<string, FilterCriteria> dictionaryFilterCriteria = m_FilterCriteriaMainDictionary[p_itemType];
                if (dictionaryFilterCriteria.TryGetValue(p_name, out criteria))
                {
                    return isDateFilter(criteria);

                }
            }
            catch (Exception except)
            {
                SearchUserControl.LogError(CLASS_NAME, "isDateFilter",  except);
            }
            return false;

        }

        /// <summary>
        /// this function will act as criteria to filter result e.g. to="IBM" means show all mails from IBM only.
        /// </summary>
        /// <param name="p_Operand1">e.g. o1= "From"</param>
        /// <param name="p_Operand2">e.g o2 = "IBM"</param>
        /// <param name="p_Operand3">e.g o3= ""</param> //will be used for date filters only.
        /// <param name="p_Conjuntion">e. item conjuntion AND | OR</param>
        /// <param name="p_SearchType">e.g SearchType.DATE : for from - to</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddToFiltersList(string p_Operand1, string p_Operand2, string p_Operand3, ISearch.Conjuntions p_Conjuntion, ISearch.SearchType p_SearchType, MessagingItemType p_messagingItemType, FilterType p_filterType)
        {
            try
            {

                // empty operand2, no need to kick off Filter, just return
                if (String.IsNullOrEmpty(p_Operand2))
                {
                    return;
                }

                // initialize the 3-level nest dictionary which will store filter objects from UI based on filter criterias
                if (m_filtersFromUI == null)
                {
                    m_filtersFromUI = new Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>>();
                }

                // initalize the 2-level nest dictionary for the message item type
                if (!m_filtersFromUI.ContainsKey(p_messagingItemType))
                {
                    m_filtersFromUI.Add(p_messagingItemType, new Dictionary<FilterType, ArrayList>());
                }

                // define and initialize a filter with specific filter criteria and value
                if (!string.IsNullOrEmpty(p_Operand1))
                {
                    // Only the value is trimmed here. Operand1 and Operand3 are passed on
                    // unchanged.
                    ISearch.Filter item = CreateFilterObject(p_Operand1, p_Operand2.Trim(),
                                                             p_Operand3, p_Conjuntion, p_SearchType);

                    // initalize the 3rd nest dictionary for filter type if necessary
                    if (!m_filtersFromUI[p_messagingItemType].ContainsKey(p_filterType))
                    {
                        m_filtersFromUI[p_messagingItemType].Add(p_filterType, new ArrayList());
                    }

                    // add the filter to arraylist
                    m_filtersFromUI[p_messagingItemType][p_filterType].Add(item);
                }
            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "AddToFiltersList", exception);
            }

        }

        /// <summary>
        /// Builds a single filter from the operands. It always returns a Filter object, even if a
        /// property setter throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ISearch.Filter CreateFilterObject(string p_Operand1, string p_Operand2, string p_Operand3, ISearch.Conjuntions p_Conjuntion, ISearch.SearchType p_Type)
        {

            ISearch.Filter f = new ISearch.Filter();
            try
            {

                f.Operand1 = p_Operand1;
                f.Operand2 = p_Operand2;
                f.Operand3 = p_Operand3;
                f.Conjuntion = p_Conjuntion;
                f.Type = p_Type;

            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "CreateFilterObject", exception);
            }

            return f;
        }

        /// <summary>
        /// this function will populate folderfilters list from the user selection on search form.
        /// the selection might include one or more specific folders.
        /// </summary>
        /// <param name="m_folderIdArray">the selected folder ids</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddFolderFiltersToFiltersList(List<string> m_folderIdArray)
        {

            try
            {

                // initialize the folder filter list
                m_FolderFilters = new List<ISearch.Filter>();

                // return if no 
                if (null == m_folderIdArray)
                {
                    return;
                }

                // for each folderId elemnet from the array
                // construct filter and add it to the list
                foreach (string folderId in m_folderIdArray)
                {
                    // Each selected folder becomes its own filter joined by OR, so items from any
                    // selected folder match.
                    ISearch.Filter filter = CreateFilterObject(MessageClass.FOLDER_ID, folderId.Trim(), null, ISearch.Conjuntions.OR, ISearch.SearchType.STRING);
                    m_FolderFilters.Add(filter);
                }

            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddFolderFiltersToFiltersList", exception);
            }

        }


        /// <summary>
        /// This function will add all the user selecteed filter aginst any mail property.
        /// </summary>
        /// <param name="p_Operand1"> Property Name</param>
        /// <param name="p_Operand2"> property value to filter</param>
        /// <param name="p_strConjuntion">some functions such as con betwen will have multiple filters to match</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddTextFilterToFiltersList(string p_Operand1, string p_Operand2,
                                                 string p_strConjuntion, MessagingItemType p_itemType, FilterType p_filterType)
        {
            try
            {

                ISearch.Conjuntions p_Conjuntion = stringToConjuntion(p_strConjuntion);
                string strTrim_operand2 = p_Operand2;
                // A value made only of spaces and quotes, such as "  \"\" ", is treated as empty.
                // If it is not empty, the untrimmed value is passed on, and AddToFiltersList trims
                // only its whitespace.
                if (!string.IsNullOrEmpty(strTrim_operand2.Trim().Trim(new char[] { '"' })))
                {

                    //For normal text filter p_Operand3 is by default NULL
                    AddToFiltersList(p_Operand1, p_Operand2, null, p_Conjuntion,
                                     ISearch.SearchType.STRING, p_itemType, p_filterType);
                }

            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "AddTextFilterToFiltersList", exception);
            }

        }

        /// <summary>
        /// Expands the global text into one filter for each non-date criteria of the item type, all
        /// joined with AND.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddGolobalFilter(MessagingItemType p_messagingItemType)
        {

            try
            {

                ISearch.Conjuntions conj = ISearch.Conjuntions.AND;
                string strTrim_m_globalOerand2 = m_globalFilter.Trim();
                if (string.IsNullOrEmpty(strTrim_m_globalOerand2))
                {
                    return;
                }
                // Only the outer quotes are stripped, so "\"invoice\"" searches for invoice.
                strTrim_m_globalOerand2 = strTrim_m_globalOerand2.Trim(new char[] { '"' });

                //If Filter criteria Not Empty.
                if (m_FilterCriteriaMainDictionary.ContainsKey(p_messagingItemType))
                {
                    // initialize the 3-level nest dictionary which will store filter objects from UI based on filter criterias
                    if (m_filtersFromUI == null)
                    {
                        m_filtersFromUI = new Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>>();
                    }

                    // initalize the 2-level nest dictionary for the message item type
                    if (!m_filtersFromUI.ContainsKey(p_messagingItemType))
                    {
                        m_filtersFromUI[p_messagingItemType] = new Dictionary<FilterType, ArrayList>();
                    }

                    // global filter should add only once for each filter criteria
                    if (m_filtersFromUI[p_messagingItemType].ContainsKey(FilterType.Global))
                    {
                        m_filtersFromUI[p_messagingItemType].Remove(FilterType.Global);
                    }

                    // define and initialize a arraylist which stores filters with specific filter criteria and value
                    m_filtersFromUI[p_messagingItemType].Add(FilterType.Global, new ArrayList());


                    // apply filter to all criterias
                    foreach (FilterCriteria criteria in m_FilterCriteriaMainDictionary[p_messagingItemType].Values)
                    {
                        try
                        {

                            string key_propertyname = criteria.Name;

                            // Date criteria are skipped because free text cannot serve as a date
                            // value.
                            if (!isDateFilter(criteria)) //Date is not supported for global search
                            {

                                ISearch.Filter item = CreateFilterObject(key_propertyname, strTrim_m_globalOerand2,
                                                                         "", conj, ISearch.SearchType.STRING);
                                m_filtersFromUI[p_messagingItemType][FilterType.Global].Add(item);
                            }

                        }
                        catch (Exception exception)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AddGolobalFilter: apply filter to all criteria", exception);
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddGolobalFilter", exception);
            }
        }

        /// <summary>
        /// Builds the global search filter for attachments. It returns an empty list when the
        /// global text is blank or only quotes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ArrayList GetAttachmentFilters()
        {

            ArrayList l_arraylist_attachmentFiltersArray = null;
            string strTrim_m_globalOerand2 = null;

            try
            {

                l_arraylist_attachmentFiltersArray = new ArrayList();

                // Filter criteria @ root level
                strTrim_m_globalOerand2 = m_globalFilter.Trim();
                if (!string.IsNullOrEmpty(strTrim_m_globalOerand2))
                {
                    if (!string.IsNullOrEmpty(strTrim_m_globalOerand2.Trim(new char[] { '"' })))
                    {
                        // Unlike AddGolobalFilter, this filter keeps any surrounding quotes in the
                        // value, because it trims only whitespace.
                        ISearch.Filter itemAttachment = CreateFilterObject(MessageClass.ATTACHMENT, m_globalFilter.Trim(), null, ISearch.Conjuntions.OR, ISearch.SearchType.STRING);
                        l_arraylist_attachmentFiltersArray.Add(itemAttachment);
                    }
                }
            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetAttachmentFilters",exception);
            }
            finally
            {
                strTrim_m_globalOerand2 = null;
            }
            return l_arraylist_attachmentFiltersArray;
        }

        /// <summary>
        /// Builds an item-type filter with the NOT conjunction for mail and contact types. Any
        /// other type gets an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ArrayList GetItemTypeFilter(MessagingItemType p_itemType)
        {
            ArrayList l_ItemFilterArray = null;
            string itemType = null;

            try
            {

                l_ItemFilterArray = new ArrayList();

                itemType = Map_ISearchItemTypeToMessagingItemType(p_itemType);


                if (!String.IsNullOrEmpty(itemType))
                {
                    ISearch.Filter filterItem = CreateFilterObject(MessageClass.ITEMTYPE, itemType, null, ISearch.Conjuntions.NOT, ISearch.SearchType.STRING);
                    l_ItemFilterArray.Add(filterItem);
                }
            }
            catch (Exception exception)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetItemTypeFilter", exception);
            }
            finally
            {
                itemType = null;
            }

            return l_ItemFilterArray;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Map_ISearchItemTypeToMessagingItemType(MessagingItemType p_itemType)
        {
            string itemType = null;

            try
            {
                switch (p_itemType)
                {
                    case MessagingItemType.CONTACTITEM:
                        itemType = PrinoVex.ISearch.ISearch.ItemType.CONTACT.ToString();
                        break;

                    case MessagingItemType.MAIL:
                        itemType = PrinoVex.ISearch.ISearch.ItemType.MAIL.ToString();
                        break;

                    default:
                        itemType = String.Empty;
                        break;
                }
                
            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "Map_ISearchItemTypeToMessagingItemType", exception);
            }

            return itemType;
        }

        /// <summary>
        /// Maps the conjunction code sent from the form (the combo index: NONE, OR, AND): "1" is
        /// OR, anything else, including null, is AND.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ISearch.Conjuntions stringToConjuntion(string p_strConjuntion)
        {
            ISearch.Conjuntions conj = ISearch.Conjuntions.AND;

            try
            {
                switch (p_strConjuntion)
                {
                    case "0":
                        conj = ISearch.Conjuntions.AND;
                        break;

                    case "1":
                        conj = ISearch.Conjuntions.OR;
                        break;

                    case "2":
                        conj = ISearch.Conjuntions.AND;
                        break;

                    default:
                        conj = ISearch.Conjuntions.AND;
                        break;
                }

            }
            catch (Exception exception)
            {

                SearchUserControl.LogError(CLASS_NAME, "stringToConjuntion",  exception);
            }
            return conj;

        }

        /// <summary>
        /// this function will get called from case filters forms
        /// in order to add date filters
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddDateFilterToFiltersList(string p_Operand1, string p_Operand2, string p_Operand3,
                                                 string p_strConjuntion, MessagingItemType p_itemType)
        {
            // Date filters are always stored under FilterType.None, and Operand3 carries the
            // second date for a range.
            ISearch.Conjuntions p_Conjuntion = stringToConjuntion(p_strConjuntion);

            AddToFiltersList(p_Operand1, p_Operand2, p_Operand3, p_Conjuntion, ISearch.SearchType.DATE, p_itemType, FilterType.None);
        }

    }
}
