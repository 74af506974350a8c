using System;
using System.Collections.Generic;
using PrinoVex.ISearch;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// One saved search: its query, the item types it searched and the results of each type, so
    /// it can be reopened without searching again.
    /// </summary>
    [Serializable]
    internal class CompleteSearchResult
    {
        internal string m_strName;
        internal Dictionary<MessagingItemType, bool> m_selectedMessagingItemType;
        internal QueryBuilderClass m_objQueryBuilder;
        internal ISearch.Result[] m_MailResult;
        internal ISearch.Result[] m_AttachmentResult;
        internal ISearch.Result[] m_ContactResult;

        internal CompleteSearchResult(string p_strName, Dictionary<MessagingItemType, bool> p_selectedMessagingItemType, QueryBuilderClass p_objQueryBuilder)
        {
            m_strName = p_strName;
            m_selectedMessagingItemType = p_selectedMessagingItemType;
            m_objQueryBuilder = p_objQueryBuilder;
        }
    }
}
