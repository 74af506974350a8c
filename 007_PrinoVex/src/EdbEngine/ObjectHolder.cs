using System;
using System.Collections;
using log4net;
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
        /// Reads a table from the leaf pages that the advance scan found for it (kept in its page list).
        /// </summary>
        internal static void ReadTableLeafPages(string p_strTableName, EdbEngine.ApplicationVariables p_appVariables)
        {
            if (!p_appVariables.m_hshTabNameMap.ContainsKey(p_strTableName))
                return;
            int intTableId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
            EdbTable objTable = (EdbTable)p_appVariables.m_hshEDBTable[intTableId];
            if (objTable == null || objTable.m_arlPages == null)
                return;
            ArrayList arlPages = new ArrayList(objTable.m_arlPages);
            objTable.ReadLeafPagesForTable(ref arlPages);
        }
    }
}
