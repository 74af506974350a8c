/*
 * Sits between callers and a StorageBusiness instance, forwarding database connect and disconnect
 * calls, filtered table reads, row updates and saves. Every method wraps its work in a try block,
 * writes failures to the shared static logger and returns a default (false, null or 0) rather than
 * throwing. The typed save methods turn a DataTable into storage records one row at a time: they
 * copy each non-empty cell whose column name they recognise into a fresh record object, then hand
 * that object to StorageBusiness.Save. Save picks the typed method from a TableType. The
 * constructor must create m_objStorageBusiness first, or every later call fails and is only
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework;

namespace MailExaminerManager.Classes
{
    /// <summary>
    /// StorageManager class which use to perform action ui to storage framework and 
    /// to perform action between UI and storage framework.
    /// It does not contain any code related ot UI.
    /// </summary>
    class StorageManager
    {

        /// <summary>
        /// CLASS_NAME for Storage Manager.
        /// </summary>
        private const string CLASS_NAME = "ReaderManager";

        /// <summary>
        /// Represent the log file object which log the exception occur during code process.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");

        /// <summary>
        /// StorageBusiness object to perform storage related action.
        /// </summary>
        private StorageBusiness m_objStorageBusiness;

        private const string STR_UNTITLED = "Untitled ";
        private const int DEFAULT_CASE_ID = 0;

        /// <summary>
        /// StorageManager constructor.
        /// </summary>
        public StorageManager()
        {
            // A failure while building StorageBusiness is logged rather than thrown, so the
            // manager is still created but m_objStorageBusiness stays null; every wrapper below
            // then fails its own null check, logs, and returns its default.
            try
            {
                m_objStorageBusiness = new StorageBusiness();
            }
            catch (Exception exp)
            {
                // Log entries carry CLASS_NAME and the method name, so each one can be traced back
                // to this call.
                m_objLogFile.LogError(CLASS_NAME, "StorageManager", exp);
            }
        }

        /// <summary>
        /// This function is called to connect at Log Database.
        /// </summary>
        /// <param name="DatabasePath">Path of log DB.</param>
        /// <returns>Returns bool value, if connection successful the true else false.</returns>
        #region ConnectToLogDatabase
        internal bool ConnectToLogDatabase(string DatabasePath)
        {
            // Starts false so that a missing StorageBusiness or any thrown exception reports the
            // connection as failed.
            bool blnResult = false;
            try
            {
                // The explicit throw sends the null case down the same catch-and-log path as
                // storage errors, so callers only ever see false, never an exception.
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null.");
                }
                // The boolean from the storage layer is passed straight back; this method does not
                // check DatabasePath and does not retry.
                blnResult = m_objStorageBusiness.ConnectToLogDb(DatabasePath);
            }

            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToLogDatabase", exp);
            }
            return blnResult;
        }
        #endregion

       
        /// <summary>
        /// This function is called to connect at Master Database.
        /// </summary>
        /// <param name="DatabasePath">Path of Master DB.</param>
        /// <returns>Returns bool value, if connection successful the true else false.</returns>
        #region ConnectToMasterDatabase
        internal bool ConnectToMasterDatabase(string DatabasePath)
        {
            // A false result can mean either a failed connect or a missing StorageBusiness; only
            // the log entry tells them apart.
            bool blnResult = false;
            try
            {
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null.");
                }
                // Same pattern as ConnectToLogDatabase, but against the master database.
                blnResult = m_objStorageBusiness.ConnectToMasterDb(DatabasePath);
            }

            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "ConnectToMasterDatabase", exp);
            }
            return blnResult;
        }
        #endregion

       

        /// <summary>
        /// This function is call for disconnecting Log Databse.
        /// </summary>
        #region Disconnect Log Database
        internal void DisconnectLogDatabase()
        {
            // Disconnect returns nothing, so the caller can't tell from the call whether it
            // succeeded; a failure shows up only in the log file.
            try
            {
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null.");
                }
                m_objStorageBusiness.DisconnectLogDb();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisconnectLogDatabase", exp);
            }
        }
        #endregion

        /// <summary>
        /// This function is call for disconnecting Master Databse.
        /// </summary>
        #region Disconnect Master Database
        internal void DisconnectMasterDatabase()
        {
            try
            {
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null.");
                }
                // Mirrors DisconnectLogDatabase for the master database, with the same log-only
                // failure reporting.
                m_objStorageBusiness.DisconnectMasterDb();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisconnectMasterDatabase", exp);
            }
        }
        #endregion

        

        /// <summary>
        /// This function is called to get the table collection (DataSet object) from the 
        /// storage framework. It takes the table name which you want to get and the filter 
        /// collection, if the filter collection is null then it will return you all the 
        /// rows from requested table.
        /// </summary>
        /// <param name="p_dataBasePath">Database path for get method.</param>
        /// <param name="p_objTableType">Enum value for table name in storage framework.
        /// This is mandatory to passes the required Enum value. Because if user passes
        /// enum value which is not exist in storage framework then StorageBusiness code
        /// throw exception.</param>
        /// <param name="p_objFilter">Filter for the table, you can pass simple filter,
        /// logical filter, hierarchial filter or a combination of these three.
        /// In the combination of filters you can use AND, OR and NOT operator.</param>
        /// <returns>Return the DataSet object of the requested table.</returns>
        #region Get
        internal DataSet Get(string p_dataBasePath, TableType p_objTableType, Filter[] p_objFilter)
        {
            // Null is the failure value: a missing StorageBusiness or any exception from the query
            // leaves dstResult null, so callers must check it before reading Tables.
            DataSet dstResult = null;
            try
            {
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null.");
                }
                // The path, table enum and filter array are forwarded unchanged; building the
                // query from the filters is done inside StorageBusiness.
                dstResult = m_objStorageBusiness.Get(p_dataBasePath, p_objTableType, p_objFilter);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "Get", exp);
            }
            return dstResult;
        }
        #endregion

        /// <summary>
        /// This function is called to Update the row in the requested table.
        /// This function takes 5 parameters, TableType in which you want to update the 
        /// row, All the fields for where you want to perform update, data for 
        /// required fields, Column name for which you want to update the row and
        /// the ID on particular column in which you want to update the data.
        /// </summary>
        /// <param name="p_objTableType">Enum value for table name, in 
        /// which you want to update the data.</param>
        /// <param name="p_fields">All the fields name for where you want to update data.</param>
        /// <param name="p_data">Data for requested fields.</param>
        /// <param name="p_ColumnName">Column name for where you want to perform
        /// update operation.</param>
        /// <param name="p_id">ID for the particular column for where you want to perform 
        /// update operation.</param>
        /// <returns>Returns boolean value if updation successfully performed the return true
        /// else false.</returns>
        internal bool Update(TableType p_objTableType, string[] p_fields, string[] p_data, string p_ColumnName, string p_id)
        {
            // Defaults to false, so any exception, including the null check below, reports the
            // update as not performed.
            bool blnResult = false;
            try
            {
                if (m_objStorageBusiness == null)
                {
                    throw new Exception("StorageBusiness object is null."); 
                }
                // All five arguments pass through unchanged; any failure inside the storage layer
                // becomes a false result and a log entry.
                blnResult = m_objStorageBusiness.Update(p_objTableType, p_fields, p_data, p_ColumnName, p_id);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "Update", exp);
            }
            return blnResult;
        }

        /// <summary>
        /// Turns the text form of a stored flag into a bool: only a value that compares equal to
        /// "-1" gives true, while "0" or "True" give false.
        /// </summary>
        internal bool ParseStringToBool( string p_fieldValue )
        {
            // A null p_fieldValue throws inside the try, and the empty catch leaves this false.
            bool blnResult = false;
            try
            {
                // CompareTo returns 0 on a match, so the conditional maps a match to true and any
                // other result to false; "-1" yields true, "0" yields false.
                blnResult = ( p_fieldValue.CompareTo( "-1" ) != 0 ) ? false : true ; //Parse Manual 
            }
            catch ( Exception exp )
            {

            }
            return blnResult;
        }

        /// <summary>
        /// Save the case rows in database. The case ID returned by the storage
        /// framework is assigned to the reference parameter.
        /// </summary>
        /// <param name="p_dataBasePath">Database path, where you want to save your data.</param>
        /// <param name="p_objTable">Table holding the case rows.</param>
        /// <param name="p_iCurrCaseID">Reference parameter which receives the saved case ID.</param>
        /// <returns>Returns the result of the last save.</returns>
        #region Save
        public int SaveCase( string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID) 
        {
            // Stays 0 when the table is null or has no rows; then nothing is saved and
            // p_iCurrCaseID keeps the value it was passed with.
            int iResult = 0;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    CaseTab objCase = null;
                    // Each row becomes its own CaseTab and its own Save call, so a table with
                    // three rows issues three saves.
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        // A fresh object per row stops values from the previous row from leaking
                        // into columns that are empty in this one.
                        objCase = new CaseTab();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            // Convert.ToString turns DBNull into an empty string, so null cells
                            // and empty text are both skipped by the next check; the property then
                            // keeps the value a new CaseTab gives it.
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                // The inner try isolates one bad cell: if Int32.Parse or
                                // DateTime.Parse throws, only that property is left unset, and the
                                // remaining columns of the row are still copied and the row is
                                // still saved.
                                try
                                {
                                    // Columns are matched by exact, case-sensitive name; a column
                                    // not listed here, or spelled differently, is ignored without
                                    // error.
                                    switch (dtCol.ColumnName)
                                    {
                                        case "CaseID":
                                            // A cell of "12" sets CaseID to 12. "12.0" or "abc"
                                            // throws FormatException, and "3000000000" throws
                                            // OverflowException; the catch below swallows both.
                                            objCase.CaseID = Int32.Parse(fldValue);
                                            break;
                                        case "SearchResultsFileID":
                                            objCase.SearchResultsFileID = Int32.Parse(fldValue);
                                            break;
                                        case "EvidenceID":
                                            objCase.EvidenceID = Int32.Parse(fldValue);
                                            break;
                                        case "CaseName":
                                            objCase.CaseName = fldValue;
                                            break;
                                        case "CaseInvestigator":
                                            objCase.CaseInvestigator = fldValue;
                                            break;
                                        case "Agency":
                                            objCase.Agency = fldValue;
                                            break;
                                        case "Phone":
                                            objCase.Phone = fldValue;
                                            break;
                                        case "Fax":
                                            objCase.Fax = fldValue;
                                            break;
                                        case "Email":
                                            objCase.Email = fldValue;
                                            break;
                                        case "CaseDescription":
                                            objCase.CaseDescription = fldValue;
                                            break;
                                        case "CaseCreationDate":
                                            // DateTime.Parse reads the text with the current
                                            // culture, so the same date string can parse
                                            // differently, or fail, depending on the machine's
                                            // regional settings.
                                            objCase.CaseCreationDate = DateTime.Parse(fldValue);
                                            break;
                                        case "LastModifiedDate":
                                            objCase.LastModifiedDate = DateTime.Parse(fldValue);
                                            break;
                                        case "CaseStatus":
                                            objCase.CaseStatus = fldValue;
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }
                        
                        // If the constructor left m_objStorageBusiness null, this call throws and
                        // the outer catch logs it. Rows saved before a failure stay saved, and the
                        // remaining rows are skipped.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.Case,
                            objCase,
                            ref p_iCurrCaseID);
                        // Whatever Save wrote through the ref argument is replaced by its return
                        // value, so after the loop p_iCurrCaseID holds the last row's result; if
                        // the saves return 5 and then 6, the caller sees 6.
                        p_iCurrCaseID = iResult;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveCase", exp);
            }
            // Returns the result of the last save that completed, or 0 when no save ran or the
            // first one threw.
            return iResult;
        }

        
        /// <summary>
        /// Save the source files.
        /// </summary>
        public int SaveSourceFiles(string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID) 
        {
            int iResult = 0;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    // Reads five columns per row: CaseID, SrcFileID, ReaderName, SrcFileName and
                    // SrcIsInUse; any other column in the table is ignored.
                    SourceFiles objSorceFiles = null;
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        objSorceFiles = new SourceFiles();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            // As in SaveCase, DBNull and empty cells are skipped, leaving the
                            // SourceFiles property at its initial value.
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                try
                                {
                                    switch (dtCol.ColumnName)
                                    {
                                        case "CaseID":
                                            objSorceFiles.CaseID = Int32.Parse(fldValue);
                                            break;
                                        case "SrcFileID":
                                            objSorceFiles.SrcFileID = Int32.Parse(fldValue);
                                            break;
                                        case "ReaderName":
                                            objSorceFiles.ReaderName = fldValue;
                                            break;
                                        case "SrcFileName":
                                            objSorceFiles.SrcFileName = fldValue;
                                            break;
                                        case "SrcIsInUse":
                                            // SrcIsInUse becomes true only for the text "-1"; any
                                            // other non-empty value stores false.
                                            objSorceFiles.SrcIsInUse = ParseStringToBool(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }

                        // The caller's case ID is passed by reference, but unlike SaveCase the
                        // return value is not copied into it, so p_iCurrCaseID changes only if
                        // StorageBusiness.Save writes through the reference.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.SourceFiles,
                            objSorceFiles,
                            ref p_iCurrCaseID);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveSourceFiles", exp);
            }
            // Returns the result of the last completed row save, or 0 for a null or empty table.
            return iResult;
        }
        
        /// <summary>
        /// Save the Index Search Archive.
        /// </summary>
        public int SaveSearchIndexArchive(string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID) 
        {
            int iResult = 0;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    SearchIndexArchive objSchInArch = null;
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        // Each row gets a new SearchIndexArchive, filled from CaseID,
                        // SearchIndexFileID, SearchIndexFilePath and SearchIndexFileDeleted.
                        objSchInArch = new SearchIndexArchive();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                try
                                {
                                    switch (dtCol.ColumnName)
                                    {
                                        case "CaseID":
                                            objSchInArch.CaseID = Int32.Parse(fldValue);
                                            break;
                                        case "SearchIndexFileID":
                                            objSchInArch.SearchIndexFileID = Int32.Parse(fldValue);
                                            break;
                                        case "SearchIndexFilePath":
                                            objSchInArch.SearchIndexFilePath = fldValue;
                                            break;
                                        case "SearchIndexFileDeleted":
                                            
                                            // A deleted flag of "-1" marks the index file deleted;
                                            // any other non-empty text, such as "0", leaves it
                                            // false.
                                            objSchInArch.SearchIndexFileDeleted = ParseStringToBool(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }

                        // Saved once per row, with the caller's case ID passed by reference and
                        // not overwritten here.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.SearchIndexArchive,
                            objSchInArch,
                            ref p_iCurrCaseID);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveSearchIndexArchive", exp);
            }
            return iResult;
        }
        
        /// <summary>
        /// Save the Evidence List
        /// </summary>
        public int SaveEvidenceList( string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID ) 
        {
            int iResult = 0;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    EvidenceList objEviList = null;
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        // Only four columns are read for an EvidenceList: CaseID, EvidenceID,
                        // EvidenceArchivePath and EvidenceListDeleted.
                        objEviList = new EvidenceList();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                try
                                {
                                    switch (dtCol.ColumnName)
                                    {
                                        case "CaseID":
                                            objEviList.CaseID = Int32.Parse(fldValue);
                                            break;
                                        case "EvidenceID":
                                            // A non-numeric EvidenceID is dropped by the catch
                                            // below, and the row is still saved with the
                                            // EvidenceID a new EvidenceList gives it.
                                            objEviList.EvidenceID = Int32.Parse(fldValue);
                                            break;
                                        case "EvidenceArchivePath":
                                            objEviList.EvidenceArchivePath = fldValue;
                                            break;

                                        case "EvidenceListDeleted":
                                            objEviList.EvidenceListDeleted = ParseStringToBool(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }

                        // Like the other case-linked saves, the ref case ID is handed on and the
                        // per-row result replaces iResult each time.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.EvidenceList,
                            objEviList,
                            ref p_iCurrCaseID);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveEvidenceList", exp);
            }
            return iResult;
        }

        /// <summary>
        /// Copies four UIBusinessStore columns from each row into a new object and saves it with
        /// the caller's case ID passed by reference. Errors in a cell are handled the same way as
        /// in SaveCase, and errors outside a cell the same way too.
        /// </summary>
        public int SaveUIBusinessStore( string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID )
        {
            int iResult = 0;
            try
            {
                if ( p_objTable != null && p_objTable.Rows.Count > 0 )
                {
                    UIBusinessStore objUIBusinesSt = null;
                    foreach ( DataRow dtrLogRow in p_objTable.Rows )
                    {
                        objUIBusinesSt = new UIBusinessStore();
                        foreach ( DataColumn dtCol in p_objTable.Columns )
                        {
                            string fldValue = Convert.ToString( dtrLogRow[dtCol.ColumnName] );
                            if ( !string.IsNullOrEmpty( fldValue ) )
                            {
                                try
                                {
                                    switch ( dtCol.ColumnName )
                                    {
                                        case "CaseID":
                                            objUIBusinesSt.CaseID = Int32.Parse( fldValue );
                                            break;
                                        case "UIBusinessStoreID":
                                            objUIBusinesSt.UIBusinessStoreID = Int32.Parse( fldValue );
                                            break;
                                        case "UIBusinessStoreArchivePath":
                                            objUIBusinesSt.UIBusinessStoreArchivePath = fldValue;
                                            break;

                                        case "UIBusinessStoreArchiveDeleted":
                                            // UIBusinessStoreArchiveDeleted is true only when the
                                            // cell holds "-1".
                                            objUIBusinesSt.UIBusinessStoreArchiveDeleted = ParseStringToBool( fldValue );
                                            break;
                                    }
                                }
                                catch ( Exception exp )
                                {
                                }
                            }
                        }

                        // Returns the last completed row save result; the caller's case ID is
                        // passed through by reference but is not set from the result.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.UIBusinessStore,
                            objUIBusinesSt,
                            ref p_iCurrCaseID );
                    }
                }
            }
            catch ( Exception exp )
            {
                m_objLogFile.LogError( CLASS_NAME, "SaveUIBusinessStore", exp );
            }
            return iResult;
        }
        
        /// <summary>
        /// Save reader archive in database.
        /// </summary>
        public int SaveReaderArchive(string p_dataBasePath, DataTable p_objTable) 
        {
            // Unlike the case-linked saves, this method takes no case ID; each record is linked
            // through its SrcFileID column.
            int iResult = 0 ;
            try 
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0) 
                {
                    ReaderArchive objReArch = null;
                    foreach (DataRow dtrLogRow in p_objTable.Rows) 
                    {
                        objReArch = new ReaderArchive();
                        foreach (DataColumn dtCol in p_objTable.Columns) 
                        {
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue)) 
                            {
                                try 
                                {
                                    switch (dtCol.ColumnName) 
                                    {
                                        case "ReaderID":
                                            // ReaderID is kept as text, while SrcFileID is parsed
                                            // as an Int32.
                                            objReArch.ReaderID = fldValue;
                                            break;
                                        case "SrcFileID":
                                            objReArch.SrcFileID = Int32.Parse(fldValue);
                                            break;
                                        case "XmlString":
                                            // XmlString is stored exactly as the cell's string
                                            // form, with no parsing or validation here.
                                            objReArch.XmlString = fldValue;
                                            break;
                                        case "ReaderArchiveFile":
                                            objReArch.ReaderArchiveFile = fldValue;
                                            break;
                                        case "ReaderArchiveFileDeleted":
                                            objReArch.ReaderArchiveFileDeleted = ParseStringToBool(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }
                        // A fresh local of 0 is passed as the ref argument for each row, and
                        // anything Save writes into it is dropped when the iteration ends.
                        Int32 iReturn = 0;
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.ReaderArchive,
                            objReArch,
                            ref iReturn);
                            
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveReaderArchive", exp);
            }
            // Returns the last completed row save result, or 0 when the table is null or empty.
            return iResult;
        }
        
        /// <summary>
        /// Save the search table data in database.
        /// </summary>
        public int SaveSearchTable(string p_dataBasePath, DataTable p_objTable) 
        {
            // Saved without a case ID from the caller, like SaveReaderArchive, though each row's
            // own CaseID column is still copied into the record.
            int iResult = 0;
            try
            {
                if ( p_objTable != null && p_objTable.Rows.Count > 0 )
                {
                    SearchTable objSearTab = null;
                    foreach ( DataRow dtrLogRow in p_objTable.Rows )
                    {
                        objSearTab = new SearchTable();
                        foreach ( DataColumn dtCol in p_objTable.Columns )
                        {
                            string fldValue = Convert.ToString( dtrLogRow[dtCol.ColumnName] );
                            if ( !string.IsNullOrEmpty( fldValue ) )
                            {
                                try
                                {
                                    switch ( dtCol.ColumnName )
                                    {
                                        case "CaseID":
                                            objSearTab.CaseID = Int32.Parse( fldValue );
                                            break;
                                        case "SearchResultsFileID":
                                            // SearchResultsFileID is the same column name SaveCase
                                            // reads into CaseTab, but here it goes into the
                                            // SearchTable record.
                                            objSearTab.SearchResultsFileID = Int32.Parse( fldValue );
                                            break;
                                        case "SearchResultsFilePath":
                                            objSearTab.SearchResultsFilePath = fldValue;
                                            break;
                                        case "SearchResultsFileDeleted":
                                            objSearTab.SearchResultsFileDeleted = ParseStringToBool( fldValue );
                                            break;
                                    }
                                }
                                catch ( Exception exp )
                                {
                                }
                            }
                        }
                        // As in SaveReaderArchive, the ref value exists only for this call and its
                        // contents are discarded.
                        Int32 iReturn = 0;
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.SearchTable,
                            objSearTab,
                            ref iReturn );

                    }
                }
            }
            catch ( Exception exp )
            {
                m_objLogFile.LogError( CLASS_NAME, "SaveSearchTable", exp );
            }
            return iResult;
        }

        /// <summary>
        /// Store the filter data in database.
        /// </summary>
        public int SaveSearchFilters(string p_dataBasePath, DataTable p_objTable) 
        {
            // Returns 0 for a null or empty table; otherwise it returns the result of the last
            // completed row save.
            int iResult = 0;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    SearchFilters objSchFil = null;
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        objSchFil = new SearchFilters();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            string fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                try
                                {
                                    switch (dtCol.ColumnName)
                                    {
                                        // FilterID and SrcFileID go through Int32.Parse, while the
                                        // Filter column is copied as raw text and not turned into
                                        // a Filter object.
                                        case "FilterID":
                                            objSchFil.FilterID = Int32.Parse(fldValue);
                                            break;
                                        case "SrcFileID":
                                            objSchFil.SrcFileID = Int32.Parse(fldValue);
                                            break;
                                        case "FilterName":
                                            objSchFil.FilterName = fldValue;
                                            break;
                                        case "Filter":
                                            objSchFil.Filter = fldValue;
                                            break;
                                        case "FilterDeleted":
                                            objSchFil.FilterDeleted = ParseStringToBool(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }
                        // No case ID is involved: a zero local satisfies the ref parameter and is
                        // dropped after the call.
                        Int32 iReturn = 0;
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.SearchFilters,
                            objSchFil,
                            ref iReturn);

                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveSearchFilters", exp);
            }
            return iResult;
        }
        
        /// <summary>
        /// Save Log in Log Database.
        /// </summary>
        public int SaveLog(string p_dataBasePath, DataTable p_objTable, ref int p_iCurrCaseID) 
        {
            int iResult = 0;
            // Declared outside the try so that the finally block can reset them after the loop or
            // after a failure.
            Log objLogs=null ;
            string fldValue=null;
            try
            {
                if (p_objTable != null && p_objTable.Rows.Count > 0)
                {
                    foreach (DataRow dtrLogRow in p_objTable.Rows)
                    {
                        objLogs = new Log();
                        foreach (DataColumn dtCol in p_objTable.Columns)
                        {
                            fldValue = Convert.ToString(dtrLogRow[dtCol.ColumnName]);
                            if (!string.IsNullOrEmpty(fldValue))
                            {
                                try
                                {
                                    switch (dtCol.ColumnName)
                                    {
                                        case "CaseID":
                                            objLogs.CaseID = Int32.Parse(fldValue);
                                            break;
                                        case "LogID":
                                            objLogs.LogID = Int32.Parse(fldValue);
                                            break;
                                        case "LogDescription":
                                            objLogs.LogDescription = fldValue;
                                            break;
                                        case "StartTime":
                                            // StartTime and CompleteDate use culture-dependent
                                            // DateTime.Parse; an unparsable value leaves the
                                            // property at the value a new Log gives it, and the
                                            // row is still saved.
                                            objLogs.StartTime = DateTime.Parse(fldValue);
                                            break;
                                        case "CompleteDate":
                                            objLogs.CompleteDate = DateTime.Parse(fldValue);
                                            break;
                                    }
                                }
                                catch (Exception exp)
                                {
                                }
                            }
                        }
                        // The caller's case ID is passed by reference, and the return value is not
                        // written back into it.
                        iResult = m_objStorageBusiness.Save(
                            p_dataBasePath,
                            TableType.Log,
                            objLogs,
                            ref p_iCurrCaseID);

                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "SaveLog", exp);
            }
            finally 
            {
                // Resetting these locals and the parameter only changes the references this method
                // holds; the caller's path string and the saved records are not affected.
                fldValue = null;
                objLogs = null;
                p_dataBasePath = null;
            }
            return iResult;
        }

        /// <summary>
        /// Common Save function for all tables.
        /// </summary>
        public int Save(string p_dataBasePath, TableType p_enumTabType, DataTable p_objTable, ref int p_iCurrCaseID) 
        {
            // Stays 0 for a TableType with no case below, so such a table is neither saved nor
            // logged.
            int iResult=0;
            try 
            {
                // Dispatches on the enum to one typed save method. Six of them receive the ref
                // case ID; ReaderArchive, SearchFilters and SearchTable are called without it.
                switch(p_enumTabType) 
                {
                    case TableType.Case:
                        // For Case, p_iCurrCaseID comes back as the result of the last row saved,
                        // and the caller can reuse it for later saves of other tables.
                        iResult = SaveCase(p_dataBasePath, p_objTable, ref p_iCurrCaseID);
                        break;
                    case TableType.SourceFiles:
                        iResult = SaveSourceFiles(p_dataBasePath, p_objTable, ref p_iCurrCaseID);
                        break;
                    case TableType.SearchIndexArchive:
                        iResult = SaveSearchIndexArchive(p_dataBasePath, p_objTable, ref p_iCurrCaseID);
                        break;
                    case TableType.EvidenceList:
                        iResult = SaveEvidenceList(p_dataBasePath, p_objTable, ref p_iCurrCaseID);
                        break;
                    case TableType.UIBusinessStore:
                        iResult = SaveUIBusinessStore( p_dataBasePath, p_objTable, ref p_iCurrCaseID );
                        break;
                    case TableType.ReaderArchive:
                        // The caller's case ID is not forwarded here, so p_iCurrCaseID leaves this
                        // call unchanged.
                        iResult = SaveReaderArchive(p_dataBasePath, p_objTable);
                        break;
                    case TableType.SearchFilters:
                        iResult = SaveSearchFilters(p_dataBasePath, p_objTable);
                        break;
                    case TableType.SearchTable:
                        iResult = SaveSearchTable( p_dataBasePath, p_objTable );
                        break;
                    case TableType.Log :
                        // Log rows go through SaveLog, which passes the case ID reference on but
                        // does not assign it.
                        iResult = SaveLog(p_dataBasePath, p_objTable, ref p_iCurrCaseID);
                        break;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "Save", exp);
            }
            finally 
            {
                p_dataBasePath = null;
            }
            // Returns whatever the chosen typed save returned, which is itself 0 for a null or
            // empty table.
            return iResult;
        }

        /// <summary>
        /// Get the all source files for current case.
        /// </summary>
        public DataSet getAllSourceFilesForCurrentCase(string p_dataBasePath, Int32 iCaseID) 
        {
            DataSet dtsSources = null;
            try
            {
                // A single-element filter: one equality test on the CaseID column.
                Filter[] objFilter = new Filter[1];
                // For iCaseID 7, the request asks for SourceFiles rows whose CaseID equals 7.
                objFilter[0] = new Filter("CaseID", Operator.EQUALTO, iCaseID);
                // Get catches, logs and returns null on its own failures, so a null result here
                // doesn't say which step failed.
                dtsSources = Get(p_dataBasePath, TableType.SourceFiles, objFilter);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "getAllSourceFilesForCurrentCase", exp);
            }
            finally 
            {
                p_dataBasePath = null;
            }
            // Null when the lookup failed; otherwise it holds the DataSet returned by
            // StorageBusiness.Get.
            return dtsSources;
        }
        #endregion

    


    }
}
