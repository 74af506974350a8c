using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using Oyster.Math;
using PrinoVex.Recovery.Edb;

namespace EdbEngine
{
    /// <summary>
    /// What all EDB objects share: the log, and the reading of a table from the leaf pages that the
    /// advance scan found.
    /// </summary>
    public static class ObjectHolder
    {
        public static ILog m_objLogFile = LogManager.GetLogger("EDB Engine");

        /// <summary>
        /// Reads a table from the leaf pages that the advance scan found for it.
        /// </summary>
        internal static void ReadTableLeafPages(string p_strTableName, EdbEngine.ApplicationVariables p_appVariables)
        {
            if (!p_appVariables.m_hshTabNameMap.ContainsKey(p_strTableName))
                return;
            int intTableId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
            EdbTable objTable = (EdbTable)p_appVariables.m_hshEDBTable[intTableId];
            LeafNodeDictionaryCollection<IntX, int> objLeafNodes = (LeafNodeDictionaryCollection<IntX, int>)p_appVariables.m_hshLeafPages[intTableId];
            if (objTable == null || objLeafNodes == null)
                return;
            ArrayList arlPages = new ArrayList();
            objLeafNodes.GetEnumerator().Reset();
            foreach (object objEntry in objLeafNodes)
            {
                int intPageNo = ((KeyValuePair<IntX, int>)objEntry).Value;
                if (!arlPages.Contains(intPageNo))
                    arlPages.Add(intPageNo);
            }
            arlPages.Sort();
            objTable.ReadLeafPagesForTable(ref arlPages);
        }
    }
}
