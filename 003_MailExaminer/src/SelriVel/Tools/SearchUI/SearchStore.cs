using System;
using System.Collections.Generic;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// The saved searches, by name; BusinessLogic writes it to the saved-results file with the
    /// BinaryFormatter.
    /// </summary>
    [Serializable]
    internal class SearchStore
    {
        internal Dictionary<string, CompleteSearchResult> completeSearchResultDictionary;

        /// <summary>
        /// A store of the given searches; null gives an empty store.
        /// </summary>
        internal SearchStore(Dictionary<string, CompleteSearchResult> p_completeSearchResultDictionary)
        {
            completeSearchResultDictionary = p_completeSearchResultDictionary ?? new Dictionary<string, CompleteSearchResult>();
        }
    }
}
