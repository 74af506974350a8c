/*
 * Keeps a key-to-value index of leaf nodes either in memory or in a temporary database table, and
 * the mode is chosen once per ApplicationVariables from the size of the source file. In memory
 * mode, entries are spread over up to ten dictionaries that are filled in order. Each dictionary
 * has a matching key list; SortAllArrayLists orders those lists so that Search and SearchTest can
 * binary-search them through SearchKey, comparing keys as hexadecimal numbers. In persist mode,
 * the constructor or createDBConnetion prepares the database and drops old tables, Add writes rows
 * to a single table, and Search reads that whole table back, sorts its keys and looks up
 * neighbours. Entries must be added, then sorted, then searched, because SearchKey assumes the
 * lists are ordered. Most errors are caught and logged, and the method then returns false or
 * default values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
// The Jet temporary store runs on SQLite (Mono.Data.Sqlite), as the case database does.
using OleDbConnection = Mono.Data.Sqlite.SqliteConnection;
using OleDbCommand = Mono.Data.Sqlite.SqliteCommand;
using OleDbDataAdapter = Mono.Data.Sqlite.SqliteDataAdapter;
using OleDbDataReader = Mono.Data.Sqlite.SqliteDataReader;
using ADOX;
using Oyster.Math;
using TORTEZA.SysReader2Helper;
using System.Runtime.InteropServices;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Generic leaf-node index whose storage depends on the shared persist flag. The in-memory
    /// fields (m_DictArrList, m_arlLocalKeys, m_SysIEnum) are only allocated when that flag is
    /// false. TableId is only used when it is true.
    /// </summary>
    [Serializable]
    class LeafNodeDictionaryCollection<TKey, TValue>
    {
        /// <summary>
        /// Run-wide state held by every instance: the persist flag and the flags recording whether
        /// it was decided, the database path, connection and command, the list of created tables,
        /// and the stop flag that loops check. The constructor may write the persist and
        /// database-created flags, so the first instance decides for all later ones.
        /// </summary>
        internal EdbEngine.ApplicationVariables m_appVariables;

        private Object lockObject;
        /// <summary>
        /// Number of dictionary slots. Add cannot open more than this many, so in memory mode
        /// capacity is this count times MAX_LIMIT entries, as long as memory lasts.
        /// </summary>
        internal int g_iTotalCollectionCount = 10;
        /// <summary>
        /// Slot i holds a dictionary only after Add has reached slot i; slots above
        /// m_iCurrentDictInUse stay null. Lookups scan slots from 0 up to m_iCurrentDictInUse
        /// inclusive.
        /// </summary>
        internal Dictionary<TKey, TValue>[] m_DictArrList;
        /// <summary>
        /// Matching key list for each slot. It receives the same keys as the slot's dictionary, in
        /// insertion order, until SortAllArrayLists orders it. Search then reads values through the
        /// dictionary, using keys taken from this list.
        /// </summary>
        internal ArrayList[] m_arlLocalKeys;
        /// <summary>
        /// Incremented by each successful Add in either mode and decremented by each successful
        /// Remove, never below zero. In persist mode it therefore counts inserted rows, not
        /// dictionary entries.
        /// </summary>
        internal int m_iTotalCount;
        /// <summary>
        /// Index of the newest slot in use. Add writes only to this slot, and it only moves
        /// forward.
        /// </summary>
        internal int m_iCurrentDictInUse;
        FileInfo exeFile;
        /// <summary>
        /// In persist mode the first Add stores its tabId here and sets the flag, so later calls
        /// ignore their tabId and write to the same table. Until then TableId stays 0.
        /// </summary>
        Boolean IsTableIdSet = false;
        int TableId = 0;
        /// <summary>
        /// Size threshold in whole GiB. A source file of this size or larger switches the run to
        /// persist mode.
        /// </summary>
        int LIMIT = 5;
        /// <summary>
        /// One GiB in bytes, 2^30 = 1,073,741,824. It is used to turn the file length into whole
        /// GiB.
        /// </summary>
        int GBCOUNT = 1024 * 1024 * 1024;
        /// <summary>
        /// Enumerator built once over the two slot arrays. It is only created in memory mode, so in
        /// persist mode it stays null.
        /// </summary>
        internal PrinoVexDictEnum<TKey, TValue> m_SysIEnum;
        /// <summary>
        /// Maximum number of entries per dictionary before Add moves on to the next slot.
        /// </summary>
        int MAX_LIMIT = 20000000;

        /// <summary>
        /// Decides memory or persist mode if that is not yet decided, then either allocates the
        /// first slot or sets up the temporary database once per run. The decision uses integer GiB
        /// of the file at m_strEdbPath. If reading that file fails, the error is logged and
        /// m_blPersist keeps whatever value it already had.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LeafNodeDictionaryCollection(EdbEngine.ApplicationVariables p_appVariables)
        {
            try
            {
                m_appVariables = p_appVariables;
                try
                {
                    // IsPersistSet makes the size check run once per ApplicationVariables. Every
                    // later collection reuses the same mode, so one run never mixes memory and
                    // persist instances.
                    if (!m_appVariables.IsPersistSet)
                    {
                        FileInfo exeFileInfo = new FileInfo(m_appVariables.m_strEdbPath);
                        // Integer division drops the fraction. For example, a file of
                        // 5,368,709,119 bytes gives 4 (memory mode), while 5,368,709,120 bytes
                        // gives 5 (persist mode).
                        long sizeInGb = exeFileInfo.Length / GBCOUNT;
                        if (sizeInGb < LIMIT)
                        {
                            m_appVariables.m_blPersist = false;
                        }
                        else
                        {
                            m_appVariables.m_blPersist = true;
                        }
                        exeFileInfo = null;
                        m_appVariables.IsPersistSet = true;
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }

                // In memory mode, nothing below the return runs, so no database work happens for
                // these collections.
                if (!m_appVariables.m_blPersist)
                {
                    try
                    {
                        m_iTotalCount = 0;
                        m_iCurrentDictInUse = 0;
                        m_DictArrList = new Dictionary<TKey, TValue>[g_iTotalCollectionCount];
                        m_arlLocalKeys = new ArrayList[g_iTotalCollectionCount];
                        // Only slot 0 is allocated here; Add creates the later slots on demand.
                        // The key list is created alongside so both arrays stay index-aligned.
                        m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                        m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();
                        // The enumerator receives the two slot arrays. Clear, Remove and
                        // GetEnumerator all go through this object.
                        m_SysIEnum = new PrinoVexDictEnum<TKey, TValue>(m_DictArrList, m_arlLocalKeys);
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                    // Ends construction for memory mode. The database setup below is reached only
                    // when m_blPersist is true.
                    return;
                }
                try
                {

                    try
                    {
                        // check for the MDB
                        ADOX.Tables adoTablesName = null;
                        string strQuery = "";
                        // m_blIsDBCreated guards the setup, so only the first persist-mode
                        // collection creates the file and drops old tables. Later collections
                        // reuse the stored connection.
                        if (!m_appVariables.m_blIsDBCreated)
                        {
                            // Path is the destination folder, a backslash, the reader GUID and
                            // ".mdb". It is stored in DBPath so createDBConnetion and later
                            // connections use the same file.
                            m_appVariables.DBPath = m_appVariables.m_strDestFolderPath + @"\" + m_appVariables.m_ReaderGuid + ".mdb";
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Path : " + m_appVariables.DBPath);
                            ADOX.CatalogClass catalog = new ADOX.CatalogClass();
                            try
                            {
                                // Creates the database through the ADOX catalog. If this throws,
                                // the catch block opens a connection itself and drops the tables
                                // the catalog reports before continuing.
                                catalog.Create("Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + m_appVariables.DBPath + ";Jet OLEDB:Engine Type = 5");
                            }
                            catch (Exception ex)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);

                                try
                                {
                                    // A connection is opened only when none is stored, and
                                    // IsConnected is set so the open below is skipped.
                                    if (m_appVariables.m_oleDbObjects.m_objConnection == null)
                                    {
                                        m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                                        m_appVariables.m_oleDbObjects.m_objConnection.Open();
                                        m_appVariables.IsConnected = true;
                                    }

                                }
                                catch (Exception e)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error("Error in connection of database...");
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                }


                                // In this error path every table the catalog lists is dropped,
                                // with no name filter. A failed drop is logged and the loop goes
                                // on to the next table.
                                adoTablesName = catalog.Tables;
                                for (int i = 0; i < adoTablesName.Count; i++)
                                {
                                    try
                                    {
                                        strQuery = "DROP table " + adoTablesName[i].Name.ToString();
                                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                                        m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                    }
                                    catch (Exception e)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error in deleting table : " + adoTablesName[i].Name.ToString());
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                    }
                                }
                                // Marks the database as created, even after a failed Create, so
                                // later constructors skip setup.
                                m_appVariables.m_blIsDBCreated = true;
                            }
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Database created successfully");


                            try
                            {
                                // Both conditions must hold. A connection stored earlier, or a run
                                // already flagged as connected, keeps the existing connection.
                                if (m_appVariables.m_oleDbObjects.m_objConnection == null && !m_appVariables.IsConnected)
                                {

                                    m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                                    m_appVariables.m_oleDbObjects.m_objConnection.Open();
                                }

                            }
                            catch (Exception e)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Error in connection of database...");
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                            }
                            if (catalog != null)
                            {
                                adoTablesName = catalog.Tables;

                                for (int i = 0; i < adoTablesName.Count; i++)
                                {
                                    try
                                    {
                                        // These four system-table names are left in place; every
                                        // other listed table is dropped so rows from earlier runs
                                        // do not mix with this one.
                                        if (adoTablesName[i].Name.ToString() == "MSysACEs" || adoTablesName[i].Name.ToString() == "MSysObjects" || adoTablesName[i].Name.ToString() == "MSysQueries" || adoTablesName[i].Name.ToString() == "MSysRelationships")
                                        {
                                            continue;
                                        }
                                        strQuery = "DROP table " + adoTablesName[i].Name.ToString();
                                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                                        m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                    }
                                    catch (Exception e)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error in deleting table : " + adoTablesName[i].Name.ToString());
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                    }
                                }
                            }
                            if (catalog != null)
                            {
                                // Releases the COM catalog object as soon as the table cleanup
                                // ends, instead of waiting for finalization.
                                Marshal.ReleaseComObject(catalog);
                            }
                            catalog = null;
                            adoTablesName = null;
                            strQuery = null;
                            m_appVariables.m_blIsDBCreated = true;


                        }//end if isDBcreated

                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error in creating database...");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
        }//end constructor


        /// <summary>
        /// Static helper that creates the database file at DBPath, opens a new connection and drops
        /// every table the catalog lists. It returns true only when the connection was opened here.
        /// A failed Create is ignored and connection errors set IsConnected to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool createDBConnetion(EdbEngine.ApplicationVariables m_appVariables)
        {
            bool blIsConnectionSucceed = false;
            try
            {

                // check for the MDB
                ADOX.Tables adoTablesName = null;
                string strQuery = "";
                    ADOX.CatalogClass catalog = new ADOX.CatalogClass();
                    try
                    {
                        catalog.Create("Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + m_appVariables.DBPath + ";Jet OLEDB:Engine Type = 5");
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        // The holder of connection and command is replaced with a new instance
                        // before the null check. Any connection object held earlier is no longer
                        // referenced through m_oleDbObjects.
                        m_appVariables.m_oleDbObjects = new EdbEngine.OleDbObjects();
                        if (m_appVariables.m_oleDbObjects.m_objConnection == null)
                        {
                            m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                            m_appVariables.m_oleDbObjects.m_objConnection.Open();
                            m_appVariables.IsConnected = true;
                            // Success means a connection was opened in this call. Table drops that
                            // fail afterwards are only logged and do not change the result.
                            blIsConnectionSucceed = true;
                        }
                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error in connection of database...");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                        m_appVariables.IsConnected = false;
                        blIsConnectionSucceed = false;
                    }

                    if (catalog != null)
                    {
                        // to delete other tables created in previous runs
                        adoTablesName = catalog.Tables;
                        // Unlike the constructor, this loop has no system-table filter; each drop
                        // that throws is logged and skipped.
                        for (int i = 0; i < adoTablesName.Count; i++)
                        {
                            try
                            {
                                strQuery = "DROP table " + adoTablesName[i].Name.ToString();
                                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                                m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                            }
                            catch (Exception e)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Error in deleting table : " + adoTablesName[i].Name.ToString());
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                            }
                        }
                    }
                    if (catalog != null)
                    {
                        Marshal.ReleaseComObject(catalog);
                    }
                    catalog = null;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                blIsConnectionSucceed = false;
            }
            // The result reflects only the connection step, not the create or drop steps.
            return blIsConnectionSucceed;
        }//end createdb connection


        /// <summary>
        /// Looks up an exact key by scanning slots 0 to m_iCurrentDictInUse in creation order,
        /// skipping empty dictionaries. The first slot holding the key supplies the value, so if
        /// the same key was added to two slots, the earlier slot wins. Any exception is logged and
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetValue(TKey key, out TValue value)
        {
            bool blIsFound = false;
            value = default(TValue);
            try
            {
                for (int i = 0; i <= m_iCurrentDictInUse; i++)
                {
                    // Empty slots are skipped. A slot left empty after Remove is passed over
                    // without being searched.
                    if (m_DictArrList[i].Count > 0)
                    {
                        blIsFound = m_DictArrList[i].TryGetValue(key, out value);
                        if (blIsFound)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                return false;
            }
            return blIsFound;
        }

        /// <summary>
        /// Reports whether an exact key exists. In persist mode it returns false without touching
        /// the database, because found keeps its initial false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsKey( TKey key)
        {
            TValue value = default(TValue);
            bool found = false;
            // Only memory mode consults the dictionaries; persist mode falls straight through to
            // the return.
            if (!m_appVariables.m_blPersist)
            {
                try
                {
                    found = TryGetValue(key, out value);
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    return false;
                }
            }
            return found;
        }

        /// <summary>
        /// In memory mode, adds to the current slot, or moves to the next slot when this one is
        /// full or runs out of memory. In persist mode, inserts one row (key as text, value as page
        /// number) into the table fixed by the first call. m_iTotalCount grows only when the result
        /// is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Add(int tabId ,TKey key, TValue value)
        {
            bool blIsSucceed = false;
            try
            {
                if (!m_appVariables.m_blPersist)
                {
                    // Example: when the current slot already has 20,000,000 entries, the else
                    // branch opens slot m_iCurrentDictInUse + 1 and puts the entry there.
                    if (m_DictArrList[m_iCurrentDictInUse].Count < MAX_LIMIT)
                    {
                        try
                        {
                            // Dictionary.Add throws ArgumentException for a key already in this
                            // slot; that case is logged as a collection error and returns false.
                            // Only the current slot is checked, so a key held in an earlier slot
                            // is accepted again here.
                            m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                            // The key list is updated only after the dictionary accepted the key,
                            // so both stay in step. The list is unsorted until SortAllArrayLists
                            // runs.
                            m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                            blIsSucceed = true;
                        }
                        catch (Exception e)
                        {
                            new OutOfMemoryException();
                            // The exception type is matched by its full name. Only an
                            // out-of-memory failure leads to a new slot and a retry of the same
                            // key and value.
                            if (e.GetType().ToString().CompareTo("System.OutOfMemoryException") == 0)
                            {
                                // A new slot is opened only while one remains. With 10 slots,
                                // index 9 is the last; after that the entry is dropped, a fatal
                                // message is logged and false is returned.
                                if (m_iCurrentDictInUse + 1 < g_iTotalCollectionCount)
                                {
                                    m_iCurrentDictInUse++;
                                    m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                                    m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();

                                    m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                                    m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                                    blIsSucceed = true;
                                    EdbEngine.ObjectHolder.m_objLogFile.Fatal("New dictionary added. New count : " + m_iCurrentDictInUse);
                                }
                                else
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Fatal("last dictionary reached");
                                }

                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Collection error");
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                            }

                        }
                    }
                    else // not more space in current dictnory so go for new one
                    {
                        // Same slot check as the out-of-memory path. The new slot starts with this
                        // entry, so an empty slot never becomes current.
                        if (m_iCurrentDictInUse + 1 < g_iTotalCollectionCount)
                        {
                            m_iCurrentDictInUse++;
                            m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                            m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();

                            m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                            m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                            blIsSucceed = true;
                            EdbEngine.ObjectHolder.m_objLogFile.Fatal("New dictionary added. New count : " + m_iCurrentDictInUse);
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Fatal("last dictionary reached");
                        }
                    }
                }
                else
                {

                    try
                    {
                        string strQuery = "";
                        int recordUpdated = 0;

                        // On the first persist-mode call, this block fixes TableId from tabId,
                        // creates a table with that number as its name, and records the number in
                        // m_arlTables.
                        if (!IsTableIdSet)
                        {
                            try
                            {/// for checking existance of table
                                TableId = tabId;
                                IsTableIdSet = true;
                                // The table name is the bare integer. The two columns hold the key
                                // as text and the value as page number, read back by Search and
                                // GetAllLeafPages by position 0 and 1.
                                strQuery = "create table " + TableId + "(LocalKey varchar,PageNumber int)";
                                recordUpdated = -1;
                                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                                recordUpdated = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                m_appVariables.m_arlTables.Add(TableId);

                            }
                            catch (Exception)
                            {
                                TableId = tabId;
                                IsTableIdSet = true;
                                m_appVariables.m_arlTables.Add(TableId);
                                strQuery = "insert into " + TableId + " values(?,?)";
                                recordUpdated = -1;
                                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                                m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@LocalKey", Convert.ToString(key));
                                m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@PageNumber", value);
                                recordUpdated = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                blIsSucceed = true;
                                if (recordUpdated != 1)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Error in inserting record :");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Table : " + TableId.ToString() + "\tkey : " + key.ToString() + "\tvalue : " + value.ToString());
                                }
                            }
                           
                        }// end check table 


                        // Every persist-mode call ends in this parameterised insert. Parameters
                        // are bound by position through the two ? markers, in the order key then
                        // value.
                        strQuery = "insert into " + TableId + " values(?,?)";
                        recordUpdated = -1;
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                        // The key is stored as its string form. Search later parses that text as
                        // hexadecimal, so keys are expected to print as hex digits.
                        m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@LocalKey", Convert.ToString(key));
                        m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@PageNumber", value);
                        recordUpdated = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                        blIsSucceed = true;
                        // An insert that reports a row count other than 1 is logged, but
                        // blIsSucceed is already true and the count still grows.
                        if (recordUpdated != 1)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Error in inserting record :");
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Table : " + TableId.ToString() + "\tkey : " + key.ToString() + "\tvalue : " + value.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                blIsSucceed = false;
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
            // Only successful adds change the total. A rejected duplicate or an entry dropped
            // after the last slot leaves Count unchanged.
            if (blIsSucceed)
            {
                m_iTotalCount++;
            }
            return blIsSucceed;
        }//end Add



        /// <summary>
        /// Orders each slot's key list with the default comparer of its elements, so the binary
        /// search in SearchKey can work. It must run after the last Add and before Search. A stop
        /// request ends the loop early and leaves later lists unsorted. Persist mode has no lists
        /// and returns at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SortAllArrayLists()
        {
            if (m_appVariables.m_blPersist)
            {
                return;
            }
            int i = 0;
            try
            {

                for (i = 0; i <= m_iCurrentDictInUse; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // SearchKey compares keys by their hexadecimal value, while this sort uses the
                    // keys' own ordering. The two orders must agree for searches to be correct;
                    // for example, hex strings of equal length and case sort the same either way.
                    m_arlLocalKeys[i].Sort();
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }



        }//end sort



        /// <summary>
        /// Finds the entry at or just above a key and the one before it. In memory mode, value1 is
        /// the first key greater than or equal to the target and value2 is its predecessor in the
        /// same list. In persist mode, value1 is the predecessor and value2 the found key. A
        /// default value means that neighbour was absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Search(TKey key, out TValue value1, out TValue value2)
        {
            value1 = default(TValue);
            value2 = default(TValue);
            bool blIsSucceed = false;
            int intIndexFound = 0;
            int j = 0;

            if (!m_appVariables.m_blPersist)
            {
                try
                {
                    // Fast path for an exact hit in the newest slot only. It returns that value in
                    // value1 and leaves value2 at its default.
                    if (m_DictArrList[m_iCurrentDictInUse].ContainsKey(key))
                    {
                        value1 = m_DictArrList[m_iCurrentDictInUse][key];
                        blIsSucceed = true;
                        return blIsSucceed;
                    }
                    else
                    {


                        // Lists are tried in creation order, and the first one that holds a key at
                        // or above the target wins. SearchKey returns Count when every key of a list
                        // is below the target; the search then goes on to the next list, and only
                        // the last list takes such a result.
                        for (j = 0; j <= m_iCurrentDictInUse; j++)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            // Passing Count as the upper bound lets SearchKey return Count when
                            // every key in the list is below the target; the existing note above
                            // explains how that result is handled.
                            intIndexFound = SearchKey(0, m_arlLocalKeys[j].Count, m_arlLocalKeys[j], key);
                            if (intIndexFound != -1 && (intIndexFound < m_arlLocalKeys[j].Count || j == m_iCurrentDictInUse))
                            {
                                break;
                            }
                        }//end j for

                        if (intIndexFound != -1)
                        {
                            // This branch is reached only for the last slot when the target
                            // exceeds all its keys. Example: with keys 0x10, 0x20, 0x30 and target
                            // 0x40, the index is 3, value1 comes from 0x30 and value2 from 0x20.
                            if (intIndexFound == m_arlLocalKeys[j].Count)
                            {
                                TKey KyFile = (TKey)m_arlLocalKeys[j][intIndexFound - 1];
                                value1 = m_DictArrList[j][KyFile];
                                KyFile = (TKey)m_arlLocalKeys[j][intIndexFound - 2];
                                value2 = m_DictArrList[j][KyFile];
                                blIsSucceed = true;
                                return blIsSucceed;
                            }
                            else
                            {
                                // Example: with keys 0x10, 0x20, 0x30 and target 0x25, the index
                                // is 2, value1 comes from 0x30 and value2 from 0x20. At index 0
                                // there is no predecessor, so value2 stays default.
                                TKey KyFile = (TKey)m_arlLocalKeys[j][intIndexFound];
                                value1 = m_DictArrList[j][KyFile];
                                if ((intIndexFound - 1) >= 0)
                                {
                                    KyFile = (TKey)m_arlLocalKeys[j][intIndexFound - 1];
                                    value2 = m_DictArrList[j][KyFile];
                                }
                                blIsSucceed = true;
                            }

                        }//end if indexFound
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Wrong Index from Arraylist, SearchKey fail");
                        }

                    }//end else 

                }
                catch (Exception e)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                }
            }
            else
            {
                // Persist mode rebuilds the search data from the whole table on each call: one
                // pass collects values and keys, the keys are sorted and binary-searched, and a
                // second pass locates the neighbouring keys.
                string strQuery = "";

                try
                {
                    try
                    {
                        ArrayList arl = new ArrayList();
                        ArrayList alAllKeys = new ArrayList();
                        Dictionary<IntX, TValue> dictKeyValue = new Dictionary<IntX, TValue>();
                        OleDbDataReader objDataReader = null;
                        try
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                return false;
                            }
                            strQuery = "select * from " + TableId;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                            OleDbDataAdapter adapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                            objDataReader = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                            while (objDataReader.Read())
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                // Values are indexed by the numeric value of the hex key. When a
                                // key appears in several rows, the first row read supplies its
                                // value, but every row's key still goes into alAllKeys.
                                if (!dictKeyValue.ContainsKey(IntX.Parse(objDataReader.GetValue(0).ToString(), 16)))
                                {
                                    dictKeyValue.Add(IntX.Parse(objDataReader.GetValue(0).ToString(), 16), (TValue)objDataReader.GetValue(1));
                                }

                                alAllKeys.Add(objDataReader.GetValue(0));
                            }
                            objDataReader.Close();
                            // Keys are ordered by CustomComparer before the search. SearchKey then
                            // assumes that order matches the hex values it compares.
                            alAllKeys.Sort(new CustomComparer());

                            // The upper bound is Count - 1 here, so a target above every key
                            // returns the last index. An empty table gives -1 from SearchKey's
                            // catch, and the lookup below then throws and is logged.
                            int intIndex = SearchKey(0, alAllKeys.Count - 1, alAllKeys, key);
                            string strKey1 = "", strKey2 = "";
                            // With index 0 there is no lower neighbour, so only strKey1 is set to
                            // the first key. strKey2 stays empty and matches no row. Otherwise
                            // strKey1 is the key just before the index and strKey2 the key at it.
                            if (intIndex == 0)
                            {
                                strKey1 = (string)alAllKeys[intIndex];
                            }
                            else
                            {
                                strKey1 = (string)alAllKeys[intIndex - 1];
                                strKey2 = (string)alAllKeys[intIndex];
                            }
                            if (m_appVariables.isStopEventRaised)
                            {
                                return false;
                            }
                            // The second read only confirms that each chosen key occurs in the
                            // table. Values come from dictKeyValue, so value1 follows strKey1 and
                            // value2 follows strKey2.
                            strQuery = "select * from " + TableId;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                            adapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                            objDataReader = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                            string strRow  = "";
                            while (objDataReader.Read())
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                strRow  = objDataReader.GetValue(0).ToString();
                                if (strRow.Equals(strKey1))
                                {
                                    dictKeyValue.TryGetValue(IntX.Parse(strKey1, 16), out value1);
                                }
                                if (strRow.Equals(strKey2))
                                {
                                    dictKeyValue.TryGetValue(IntX.Parse(strKey2, 16), out value2);
                                }
                            }//end while datarecordread
                            // Success is reported once both passes finish, even if a key was not
                            // matched. The finally block still closes the reader.
                            blIsSucceed = true;
                        }
                        catch (Exception e)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                        }
                        finally
                        {
                            if (objDataReader != null)
                            {
                                objDataReader.Close();
                            }
                        }



                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                    }




                }
                catch (Exception e)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                }
            }



            return blIsSucceed;
        }//end get(key,value) 


        /// <summary>
        /// Recursive lower-bound binary search between p_intLow and p_intHigh inclusive, comparing
        /// entries as hexadecimal numbers. It returns the first index whose key is greater than or
        /// equal to the target. If none is, it returns p_intHigh, which is Count when callers pass
        /// Count. It returns -1 on a stop request or a caught exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int SearchKey(int p_intLow, int p_intHigh, ArrayList p_arlKeys, TKey p_Key)
        {
            int intIndexFound = -1;
            string strStart = p_Key.ToString();
            // The target is parsed before the try block, so a key whose text is not valid hex
            // throws to the caller instead of returning -1.
            IntX iX = IntX.Parse(strStart, 16);
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return intIndexFound;
                }

                // When the range shrinks to one index, that index is the answer. A call with Low
                // equal to High answers at once without reading the list, so an empty list
                // searched with High 0 gives 0.
                if (p_intLow == p_intHigh)
                {
                    return p_intLow;
                }

                // Example: keys 0A, 1F, 30 with target 20 (32), and range 0 to 3. The middle is 1:
                // 1F (31) is below 32, so Low becomes 2. The middle is 2: 30 (48) is at least 32,
                // so High becomes 2. The range is now a single index, and the result is 2.
                if (IntX.Parse(p_arlKeys[p_intLow + ((p_intHigh - p_intLow) / 2)].ToString(), 16) >= iX)
                {
                    p_intHigh = p_intLow + ((p_intHigh - p_intLow) / 2);
                }
                else
                {
                    p_intLow = p_intLow + ((p_intHigh - p_intLow) / 2) + 1;
                }
                return SearchKey(p_intLow, p_intHigh, p_arlKeys, p_Key);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            return intIndexFound;
        }//end SearchKey

        /// <summary>
        /// Reads the second column (the page number) of every row in this collection's table, in
        /// the order the reader returns rows. Errors and a stop request give whatever was collected
        /// so far. This only has data in persist mode, after an Add has fixed TableId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArrayList GetAllLeafPages()
        {
            ArrayList arlPages = new ArrayList();
            OleDbDataReader objDataReader = null;
            string strQuery = "";
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return arlPages;
                }

                strQuery = "select * from " + TableId;
                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                OleDbDataAdapter adapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                objDataReader = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                while (objDataReader.Read())
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Values are added as returned by the reader, without conversion to TValue.
                    arlPages.Add(objDataReader.GetValue(1));
                }//end while datarecordread
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
            finally
            {
                if (objDataReader != null)
                {
                    objDataReader.Close();
                }
            }



            return arlPages;
        }//end getLeaf


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseCollection()
        {

        }//end close collection



        /// <summary>
        /// Works like Search but also returns the key after the found one in value3. It has no
        /// exact-match fast path, and its persist branch has no stop checks. In memory mode,
        /// value1, value2 and value3 are the found key, its predecessor and its successor within
        /// the same list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SearchTest(TKey key, out TValue value1, out TValue value2, out TValue value3)
        {
            value1 = default(TValue);
            value2 = default(TValue);
            value3 = default(TValue);
            bool blIsSucceed = false;
            int intIndexFound = 0;
            int j = 0;

            if (!m_appVariables.m_blPersist)
            {
                try
                {


                    for (j = 0; j <= m_iCurrentDictInUse; j++)
                    {
                        // Uses the same slot selection as Search: the first list holding a key at
                        // or above the target, or the last list when no list does.
                        intIndexFound = SearchKey(0, m_arlLocalKeys[j].Count, m_arlLocalKeys[j], key);
                        if (intIndexFound != -1 && (intIndexFound < m_arlLocalKeys[j].Count || j == m_iCurrentDictInUse))
                        {
                            break;
                        }
                    }//end j for

                    if (intIndexFound != -1)
                    {
                        TKey KyFile = (TKey)m_arlLocalKeys[j][intIndexFound];
                        value1 = m_DictArrList[j][KyFile];
                        if ((intIndexFound - 1) >= 0)
                        {
                            KyFile = (TKey)m_arlLocalKeys[j][intIndexFound - 1];
                            value2 = m_DictArrList[j][KyFile];
                        }
                        // A successor is read only when one exists in the same list. The next key
                        // in a later slot is not considered.
                        if ((intIndexFound + 1) <= (m_arlLocalKeys[j].Count - 1))
                        {
                            KyFile = (TKey)m_arlLocalKeys[j][intIndexFound + 1];
                            value3 = m_DictArrList[j][KyFile];
                        }

                    }//end if indexFound
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Wrong Index from Arraylist, SearchKey fail");
                    }

                }
                catch (Exception e)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                }
            }
            else
            {
                // Same two-pass table read as Search. Here too value1 follows the lower key and
                // value2 the key at the found index, and value3 is never set from the table.
                string strQuery = "";

                try
                {
                    try
                    {
                        ArrayList arl = new ArrayList();
                        ArrayList alAllKeys = new ArrayList();
                        Dictionary<IntX, TValue> dictKeyValue = new Dictionary<IntX, TValue>();
                        OleDbDataReader objDataReader = null;
                        try
                        {
                            strQuery = "select * from " + TableId;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                            OleDbDataAdapter adapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                            objDataReader = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                            while (objDataReader.Read())
                            {
                                if (!dictKeyValue.ContainsKey(IntX.Parse(objDataReader.GetValue(0).ToString(), 16)))
                                {
                                    dictKeyValue.Add(IntX.Parse(objDataReader.GetValue(0).ToString(), 16), (TValue)objDataReader.GetValue(1));
                                }

                                alAllKeys.Add(objDataReader.GetValue(0));
                            }
                            objDataReader.Close();
                            alAllKeys.Sort(new CustomComparer());

                            // Same bound as in Search: Count - 1, so a target above every key
                            // resolves to the last key.
                            int intIndex = SearchKey(0, alAllKeys.Count - 1, alAllKeys, key);
                            string strKey1 = "", strKey2 = "";
                            if (intIndex == 0)
                            {
                                strKey1 = (string)alAllKeys[intIndex];
                            }
                            else
                            {
                                strKey1 = (string)alAllKeys[intIndex - 1];
                                strKey2 = (string)alAllKeys[intIndex];
                            }
                            strQuery = "select * from " + TableId;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(strQuery, m_appVariables.m_oleDbObjects.m_objConnection);
                            adapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                            objDataReader = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                            string strRow = "";
                            while (objDataReader.Read())
                            {
                                strRow = objDataReader.GetValue(0).ToString();
                                if (strRow.Equals(strKey1))
                                {
                                    dictKeyValue.TryGetValue(IntX.Parse(strKey1, 16), out value1);
                                }
                                if (strRow.Equals(strKey2))
                                {
                                    dictKeyValue.TryGetValue(IntX.Parse(strKey2, 16), out value2);
                                }
                            }//end while datarecordread
                        }
                        catch (Exception e)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                        }
                        finally
                        {
                            if (objDataReader != null)
                            {
                                objDataReader.Close();
                            }
                        }



                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                    }




                }
                catch (Exception e)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                }
            }



            return blIsSucceed;
        }//end get(key,value) 


        /// <summary>
        /// Returns the one enumerator built in the constructor, so every call gets the same object
        /// and its position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrinoVexDictEnum<TKey, TValue> GetEnumerator()
        {
            return m_SysIEnum;
        }//end GetEnumerator


        /// <summary>
        /// Clears through the enumerator, which was handed the slot arrays. The count is reset only
        /// if that call does not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            try
            {
                m_SysIEnum.Clear();
                m_iTotalCount = 0;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
            }
        }//end clear

        /// <summary>
        /// Removes through the enumerator. The total drops by one only when the removal reports
        /// success, and never goes below zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(TKey key)
        {
            bool blIsSuceed = false;
            try
            {
                blIsSuceed = m_SysIEnum.Remove(key);
                if (blIsSuceed)
                {
                    if (m_iTotalCount > 0)
                    {
                        m_iTotalCount--;
                    }
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace);
                return false;
            }
            return blIsSuceed;
        }//end remove

        /// <summary>
        /// Value of m_iTotalCount: successful Adds minus successful Removes, reset by Clear.
        /// </summary>
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_iTotalCount; }
        }//end count

        /// <summary>
        /// Read-only exact-key lookup through TryGetValue. A missing key returns the default value
        /// of TValue instead of throwing, so callers cannot tell a missing key from a stored
        /// default.
        /// </summary>
        public TValue this[TKey key]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                TValue value = default(TValue); ;
                TryGetValue(key, out value);
                return value;
            }
        }//end this

    }//end class
}//end namespace
