using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Data.OracleClient;
using ADOX;
// Finisar.SQLite is not to be had; its three types are handed on to Mono.Data.Sqlite.
using SQLiteConnection = Mono.Data.Sqlite.SqliteConnection;
using SQLiteCommand = Mono.Data.Sqlite.SqliteCommand;
using SQLiteDataAdapter = Mono.Data.Sqlite.SqliteDataAdapter;

using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;

namespace TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework
{
    /// <summary>
    /// Provides access to the data layer. All our tables and queries have been abstracted into
    /// this layer. Use this class to store, update and access tables in our database no matter where
    /// the database is physically stored.(MS Access, MS Oracle, MS SQL e.t.c)
    /// Provides functions to create database, create tables, add foregin Key, Create(Insert),Read(Select),Update and Delete records. Also provides the 
    /// handle to read the properties of the tables
    /// </summary>
    ///
    public class DataAccessLayer
    {
        #region Declarations

        public enum StoreType
        { 
            SqlServer,
            Oracle,
            SQLite,
            MSAccess    
        } ;
       
        StoreType m_DatabaseType = StoreType.SQLite;
        string m_ConnectionString;
        public static ILog m_objLogFile;
        #endregion Declarations

        #region Constructors & Properties

        static DataAccessLayer()
        {
            m_objLogFile = LogManager.GetLogger("DAL_Logger");
        }

        /// <summary>
        /// Creates a new instance of the DatabaseAccessLayer class. This class provides access to the data layer of our application
        /// </summary>
        /// <param name="ConnectString"></param>
        /// <param name="Database"></param>
        /// 
        public DataAccessLayer (string ConnectString, StoreType Database)
        {
            m_DatabaseType = StoreType.SQLite;
            

            m_ConnectionString = ConnectString;
            // The store type chooses the provider classes, the date literal form, the key syntax
            // and the identity query for every later call. The connection string is kept as given
            // and never checked against it.
            m_DatabaseType = Database;

            //Configure log file
            XmlConfigurator.Configure();
        }

        public StoreType DatabaseType
        {
            get
            {
                return this.m_DatabaseType;
            }
            set
            {
                // Changing the store type after construction switches provider classes but keeps
                // the same connection string.
                this.m_DatabaseType = value;
            }
        }
        #endregion Constructors & Properties

        #region Private Methods

        /// <summary>
        /// SQLite stores a date as text, and reads back as a date only the ISO 8601 form; Jet took
        /// the text of the current culture. On SQLite, the values of the date columns are given
        /// in the ISO form (a copy of data); elsewhere data is returned as it is.
        /// </summary>
        private string[] ToSQLiteDates(string tableName, string[] fields, string[] data)
        {
            if (m_DatabaseType != StoreType.SQLite)
                return data;
            // This reads the table once per insert or update on SQLite. If that read fails, the
            // dictionary is empty, no value matches "System.DateTime", and the data passes through
            // unchanged.
            ListDictionary dataTypes = getDataTypes(tableName);
            // The caller's array is cloned so it keeps its original text. The non-SQLite path
            // returns the caller's own array.
            string[] values = (string[])data.Clone();
            DateTime date;
            // fields and data are matched by position, so data must be at least as long as fields.
            // A null field name is skipped.
            for (int counter = 0; counter < fields.Length; counter++)
            {
                // The type name is looked up by the exact field name as the table's schema gives
                // it, and the text is parsed with the current culture. Example: under a day-first
                // culture, "14/03/2021 17:06" becomes "2021-03-14 17:06:00". Fractional seconds
                // are dropped.
                if (fields[counter] != null && (string)dataTypes[fields[counter]] == "System.DateTime" && DateTime.TryParse(values[counter], out date))
                    values[counter] = date.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return values;
        }

        /// <summary>
        /// Gets a connection to the user specified database format
        /// </summary>
        /// <returns></returns>
        /// 
       
        private IDbConnection getConnection()
        {
            try
            {
                IDbConnection con = null;

                // No connection is opened here. An enum value outside the four cases leaves con
                // null, and callers then fail on Open inside their own try.
                switch (this.m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        con = new SqlConnection(this.m_ConnectionString);
                        break;
                    case StoreType.SQLite:
                        con = new SQLiteConnection(this.m_ConnectionString);
                        break;
                    case StoreType.Oracle:
                        con = new OracleConnection(this.m_ConnectionString);
                        break;
                    case StoreType.MSAccess:
                        con = new OleDbConnection(this.m_ConnectionString);
                        break;
                }
                return con;
            }
            catch (System.Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  getConnection    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }

        /// <summary>
        /// Gets a command to the user specified database format
        /// </summary>
        /// <returns></returns>
        private IDbCommand getCommand(string CmdText, IDbConnection Connection)
        {
            try
            {
                IDbCommand cmd = null;

                switch (this.m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        // The cast needs a connection made by getConnection under the same store
                        // type. Changing DatabaseType between the two calls throws, and the error
                        // is logged and turns into a null command.
                        cmd = new SqlCommand(CmdText, (SqlConnection)Connection);
                        break;
                    case StoreType.SQLite:
                        cmd = new SQLiteCommand(CmdText, (SQLiteConnection)Connection);
                        break;
                    case StoreType.Oracle:
                        cmd = new OracleCommand(CmdText, (OracleConnection)Connection);
                        break;
                    case StoreType.MSAccess:
                        cmd = new OleDbCommand(CmdText, (OleDbConnection)Connection); ;
                        break;
                }
                return cmd;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  getCommand    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }

        private IDataAdapter getDataAdapter(IDbCommand command)
        {
            try
            {                
                IDataAdapter da = null;

                switch (this.m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        da = new SqlDataAdapter((SqlCommand)command);
                        break;
                    case StoreType.SQLite:
                        da = new SQLiteDataAdapter((SQLiteCommand)command);
                        break;
                    case StoreType.Oracle:
                        da = new OracleDataAdapter((OracleCommand)command);
                        break;
                    case StoreType.MSAccess:
                        da = new OleDbDataAdapter((OleDbCommand)command);
                        break;
                }
                return da;
            }
            catch (System.Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  getDataAdapter    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }
        /// <summary>
        /// Creates a fully qualified table creation query based on the passed table name and neccessary columns
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="columnInfo">Definitions of the columns</param>
        /// <returns>Returns the table creation query as a StringBuilder object</returns>
        /// 
        private StringBuilder PrepareCreateTableQuery(string tableName, ArrayList columnInfo)
        {
            StringBuilder createQuery = new StringBuilder();
            try
            {
                string columnData = string.Empty;
                // Column definitions are joined with commas in list order. An empty list gives
                // "CREATE TABLE T()", which is rejected when executed.
                for (int counter = 0; counter < columnInfo.Count; counter++)
                {
                    if (counter != 0)
                    {
                        columnData = columnData + "," + columnInfo[counter];
                    }
                    else
                    {
                        columnData = columnData + columnInfo[counter];
                    }
                }

                // SQLite form of the Jet counter key: an INTEGER key that counts itself.
                if (m_DatabaseType == StoreType.SQLite)
                    columnData = columnData.Replace(" AUTOINCREMENT PRIMARY KEY", " INTEGER PRIMARY KEY AUTOINCREMENT");
                createQuery.Append("CREATE TABLE " + tableName.ToUpper() + "(" + columnData + ")");
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareCreateTableQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
                throw exp;
            }
            return createQuery;
        }


        /// <summary>
        /// Creates a fully qualified record creation query based on the passed table name and neccessary columns
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <returns>Returns the record creation query as a StringBuilder object</returns>
        /// 
        public StringBuilder PrepareInsertQuery(string tableName, string[] fields, string[] data)
        {
            data = ToSQLiteDates(tableName, fields, data);
            StringBuilder insertQuery = new StringBuilder(100);
            try
            {
                int number = 0;

                string columnData = null;
                string records = null;

                for (int counter = 0; counter < fields.Length; counter++)
                {
                    if (fields[counter] != null)
                    {
                        columnData = columnData + "[" + fields[counter] + "]" + ",";
                        // Any value that parses as Int32 goes in unquoted, whatever the column
                        // type; everything else is quoted with single quotes doubled. Example:
                        // fields {"Name","Size"} and data {"O'Neil","42"} give INSERT INTO
                        // T([Name],[Size]) values('O''Neil' ,42). "2147483648" does not parse as
                        // Int32, so it is quoted.
                        if (Int32.TryParse(data[counter], out number))
                        {
                            records = records + data[counter] + ",";
                        }
                        else
                        {
                            string r = null;
                            if (data[counter] != null)
                            {
                                r = (Convert.ToString(data[counter])).Replace("'", "''");
                            }
                            // A null value becomes the empty string '' here, not SQL NULL.
                            records = records + "'" + r + "'" + " ,";
                        }
                    }
                }
                // Only the last character is cut from each list: the comma of the columns and the
                // comma of " ," in the values. If every field name is null, both lists are still
                // null and this throws; the exception is logged and rethrown to CreateRecord,
                // which returns false.
                columnData = columnData.Substring(0, columnData.Length - 1);
                columnData += ") values(";
                records = records.Substring(0, records.Length - 1);

                // The table name is upper-cased here, in CREATE TABLE and in the SQLite branch of
                // TableExist, so all three refer to the same name.
                insertQuery.Append("INSERT INTO " + tableName.ToUpper() + "(");
                insertQuery.Append(columnData + records + ")");
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  prepareInsertQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
                throw exp;
            }
            return insertQuery;
        }

        /// <summary>
        /// Provides UTF-8 encoding for strings that are not null
        /// </summary>
        /// <param name="data"></param>
        /// <param name="i"></param>
        private void utf8Encoding(string[] data, int i)
            {
            try
                {
                if (data[i] != "" && data[i] != null)
                    {
                    // Encoding to UTF-8 and back leaves well-formed text unchanged. An unpaired
                    // surrogate comes back as U+FFFD. Null and empty entries are left alone.
                    byte[] partialSubjectData = Encoding.UTF8.GetBytes(data[i]);
                    data[i] = Encoding.UTF8.GetString(partialSubjectData);
                    }
                }
            catch (Exception ex)
                {
                m_objLogFile.Error(System.DateTime.Now.ToString() + 
                    " DataAccessLayer    ->  utf8Encoding    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
                throw ex;
                }
            }
        /// <summary>
        /// Creates a fully qualified record update query based on the passed table name ,neccessary columns and conditional expression
        /// </summary>
        /// <param name="tableName">Name of the table to be updated</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <param name="p_ConditionExpression">COnditional expression to be appended to a query</param>
        /// <returns>Returns the record update query as a StringBuilder object</returns>
        /// 
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            StringBuilder updateQuery=null;

            try
            {
                updateQuery = PrepareUpdateQuery(tableName, fields, data, p_ConditionExpression);

                return this.ExecuteQuery(updateQuery);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + 
                    " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + System.Environment.NewLine 
                    + ex.Message + System.Environment.NewLine +updateQuery);
            }
            return false;
        }

        /// <summary>
        /// Executes DataBase Operation
        /// </summary>
        /// <param name="query">Query to execute</param>
        /// <returns>boolean value specifying the result</returns>
        public bool ExecuteQuery(StringBuilder query)
        {
            IDbConnection connection = null;
            IDbCommand command = null;

            try
            {
                connection = this.getConnection();
                command = this.getCommand(query.ToString(), connection);
                connection.Open();

                if (command.ExecuteNonQuery() > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message +
                    System.Environment.NewLine + query);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
            return false;
        }
       

        /// <summary>
        /// Creates a fully qualified record update query based on the passed table name ,neccessary columns and id
        /// </summary>
        /// <param name="tableName">Name of the table to be updated</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <param name="id">id to specify which entry must be updated</param>
        /// <returns>Returns the record update query as a StringBuilder object</returns>
        /// 
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string colName, string id)
        {
            StringBuilder updateQuery = null;

            try
            {
                updateQuery = PrepareUpdateQuery(tableName, fields, data, colName, id);

                return this.ExecuteQuery(updateQuery);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + System.Environment.NewLine
                    + ex.Message + System.Environment.NewLine + updateQuery);
            }
            return false;
        }
       

        /// <summary>
        /// Creates a fully qualified record update query based on the passed table name ,neccessary columns and id
        /// </summary>
        /// <param name="tableName">Name of the table to be updated</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <param name="id">id to specify which entry must be updated</param>
        /// <returns>Returns the record update query as a StringBuilder object</returns>
        /// 
        public StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string colName, string id)
        {
            data = ToSQLiteDates(tableName, fields, data);
            StringBuilder updateQuery = new StringBuilder(100);

            try
            {
                updateQuery.Append("UPDATE " + tableName.ToUpper() + " SET ");

                int number = 0;

                for (int counter = 0; counter <fields.Length; counter++)
                {
                    if (fields[counter] != null)
                    {
                        // As in the insert, a value that parses as Int32 is written bare and
                        // anything else is quoted. A null value becomes ''. A NUL character is
                        // written as the two characters backslash and zero.
                        if (Int32.TryParse(data[counter], out number))
                        {
                            updateQuery.Append(fields[counter] + " =  " + data[counter] + "  ,");
                        }
                        else
                        {
                            updateQuery.Append(fields[counter] + " = '" + (data[counter] ?? "").Replace("'","''").Replace("\0","\\0") + "' ,");
                        }
                    }
                }
                // The trailing comma of the last assignment is cut. If every field name is null,
                // the statement ends in "SET" and is rejected when executed.
                string temp = updateQuery.ToString();
                updateQuery = new StringBuilder("");
                updateQuery.Append(temp.Substring(0, temp.Length - 1));
                
                // id is appended as raw SQL after "colName=", so a text key must arrive already
                // quoted. A null id leaves out the WHERE clause and updates every row. Example:
                // fields {"Size","Name"}, data {"10","a'b"}, colName "ID", id "3" give UPDATE T
                // SET Size =  10  ,Name = 'a''b'  WHERE ID=3.
                if (id != null)
                {
                    updateQuery.Append(" WHERE ");
                    updateQuery.Append(colName);
                    updateQuery.Append("=");
                    updateQuery.Append(id);
                }

                return updateQuery;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            // On failure this returns null. ExecuteQuery then fails on the null query, logs it and
            // returns false, so UpdateRecord does not throw.
            return null;
        }

        /// <summary>
        /// Creates a fully qualified record creation query based on the passed table name and neccessary columns and returns the id of record created
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="filters">Columns and their values</param>
        /// <param name="ColumnDataTypes">Types of the columns</param>
        /// <param name="id">id of the record created</param>
        /// <returns>Returns true if the record was created successfully</returns>
        /// 
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes, out int id)
        {
            id = 0;
            try
            {
                StringBuilder insertQuery = PrepareInsertQuery(tableName, filters, ColumnDataTypes);

                return this.ExecuteQuery(insertQuery,out id);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + exp.StackTrace
                    + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        /// Creates a fully qualified record creation query based on the passed table name and neccessary columns
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="filters">Columns and their values</param>
        /// <param name="ColumnDataTypes">Types of the columns</param>
        /// <returns>Returns true if the record was created successfully</returns>
        /// 
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            try
            {
                StringBuilder insertQuery = PrepareInsertQuery(tableName, filters, ColumnDataTypes);

                return this.ExecuteQuery(insertQuery);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        /// Prepares a StringBuilder object with the required Insert statement
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="filters">DataType of the fields</param>
        /// <returns>StringBuilder object containing the Insert statement</returns>
        public StringBuilder PrepareInsertQuery(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            StringBuilder query = new StringBuilder();
            string insertQuery = "";
            string columns = "";
            string values = "";

            try
            {
                string vColumnValue;

                //Prepare Columns
                foreach (Filter vFilterItem in filters)
                {
                    try
                    {
                        columns = columns + vFilterItem.FieldName + ",";
                        vColumnValue = GetEncodedValue(ColumnDataTypes, vFilterItem.FieldName, vFilterItem.Value);
                        values = values + vColumnValue + ",";
                        
                    }
                    catch (Exception exp)
                    {
                        m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
                    }
                }
                // With no filters the statement is INSERT INTO T() VALUES().
                columns  = columns.TrimEnd(new char[]{','});
                values = values.TrimEnd(new char[] { ',' });
                // Unlike the string-array overload, the table name is not upper-cased, column
                // names are not bracketed, and date text is not rewritten to ISO form. A value
                // that failed to encode is an empty slot between commas, so the statement is
                // rejected only when executed.
                insertQuery = "INSERT INTO " + tableName + "(" + columns + ") VALUES(" + values + ")";
                // A NUL character anywhere in the statement is written as the two characters
                // backslash and zero.
                insertQuery = insertQuery.Replace("\0", "\\0");
                query.Append(insertQuery);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return query;
        }

        /// <summary>
        /// Gets the Encoded value of a particular column
        /// </summary>
        /// <param name="ColumnDataTypes">ColumnNames with Datatype</param>
        /// <param name="vFieldName">Column Name</param>
        /// <param name="vFieldValue">Value of the Column</param>
        /// <returns>Encoded value</returns>
        private string GetEncodedValue(ListDictionary ColumnDataTypes, string vFieldName, object vFieldValue)
        {
            string vEncodedValue = null;
            try
            {
                // A null value becomes the SQL keyword null, unquoted.
                if (vFieldValue == null)
                {
                    vEncodedValue = "null";
                }
                else
                {
                    // A field missing from ColumnDataTypes looks up null, falls to the default
                    // branch and is quoted as text.
                    switch (((string)ColumnDataTypes[vFieldName]))
                    {
                        case "System.String":
                            if (vFieldValue != null)
                                vEncodedValue = (Convert.ToString(vFieldValue)).Replace("'", "''");

                            vEncodedValue = "'" + vEncodedValue + "'";
                            break;

                        case "System.DateTime":
                            switch (DatabaseType)
                            {
                                case StoreType.MSAccess:
                                    // Jet takes a date literal between # signs. The value's own
                                    // ToString text is used, so its format follows the current
                                    // culture.
                                    vEncodedValue = "#" + vFieldValue + "#";
                                    break;
                                default:
                                    vEncodedValue = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                                    break;
                            }
                            break;

                        case "System.Int32":
                            // Convert.ToInt32 rounds a fractional number to even, so 12.5 becomes
                            // 12, and throws on non-numeric text. On a throw this method logs it
                            // and returns null.
                            vEncodedValue = Convert.ToInt32(vFieldValue).ToString();
                            break;

                        case "System.Double":
                            vEncodedValue = Convert.ToDouble(vFieldValue).ToString();
                            break;

                        default:
                            vEncodedValue = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  GetEncodedValue    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return vEncodedValue;
        }

        public DataTable GetPrimaryKeys(string tablename)
        {
            // An OleDb connection is opened whatever DatabaseType is, so the connection string
            // must suit OLE DB. Only MSAccess fills the table; other stores get null. Exceptions
            // here are not caught and reach the caller.
            OleDbConnection objConn = new System.Data.OleDb.OleDbConnection(this.m_ConnectionString);
            DataTable dt = null;
            objConn.Open();
            switch (this.m_DatabaseType)
            {
                case StoreType.MSAccess:
                    // The restrictions are catalog, schema and table name; only the table name is
                    // given.
                    dt = objConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Primary_Keys, new object[] { null, null, tablename });
                    break;
            }
            objConn.Close();

            return dt;
        }



        /// <summary>
        /// Provides a List of columns and their data types for a particular table
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <returns>Column names with their data types</returns>
        /// 
        public ListDictionary getDataTypes(string tableName)
        {
            ListDictionary dataTypes = new ListDictionary();
            IDbConnection conlocalDB = null;
            IDbCommand cmd = null;
            IDataAdapter da = null;

            try
                {
                string cmdText=null;
                if (m_DatabaseType == StoreType.MSAccess)
                    {
                    // Only the column schema is wanted, so at most one row is fetched. An empty
                    // table still yields its columns.
                    cmdText = "SELECT TOP 1 * FROM " + tableName;
                    }
                else
                    {
                    cmdText = "SELECT * FROM " + tableName + " Limit 1";

                    }

                conlocalDB = getConnection();
                cmd = getCommand(cmdText, conlocalDB);
                da = getDataAdapter(cmd);
                DataSet dsPick = new DataSet();
                // The adapter is given a closed connection, so Fill opens and closes it itself.
                da.Fill(dsPick);
                DataColumn[] dtClnTable = dsPick.Tables[0].PrimaryKey;

                DataTable dtCol = dsPick.Tables[0];
                foreach (DataColumn col in dtCol.Columns)
                {
                    // Keys are the column names as the provider returns them, and lookups are
                    // case-sensitive. Values are CLR full type names such as "System.Int32", which
                    // GetEncodedValue, prepareFilter and ToSQLiteDates compare as strings.
                    dataTypes.Add(col.ColumnName, col.DataType.FullName);
                }
            }
            catch (Exception exp)
            {
                // On failure the dictionary returned is empty, or partly filled, never null.
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  getDataTypes    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            finally
            {
                if (conlocalDB != null && conlocalDB.State == ConnectionState.Open)
                {
                    conlocalDB.Close();
                }
            }
            return dataTypes;
        }

        /// <summary>
        /// Creates a filter for the select statement
        /// </summary>
        /// <param name="filters">Filters which should be applied on the select query</param>
        /// <param name="ColumnDataTypes">DataTypes</param>
        /// <returns>Filter Query</returns>
        public string prepareFilter(Filter[] filters, ListDictionary ColumnDataTypes)
        {
            string filterExpression = "";
            try
            {
                // A null filter array gives an empty string, which prepareReadQuery treats as no
                // WHERE clause.
                if (filters == null)
                {
                    return "";
                }
                foreach (Filter filter in filters)
                {
                    // Conditions are joined with AND. Example: {Name EQUALTO "O'Neil"} and {Size
                    // GREATERTHAN 5} give "Name = 'O''Neil' AND Size > 5".
                    if (!string.IsNullOrEmpty(filterExpression))
                    {
                        filterExpression += " AND ";
                    }
                    try
                    {
                        string queryExpression = null;
                        queryExpression = queryExpression + filter.FieldName + " ";
                        string filterValue;
                        if (filter.Value != null)
                        {
                            filterValue = (filter.Value.ToString());
                        }
                        else
                        {
                            filterValue = null;
                        }
                        switch (filter.Operator)
                        {
                            case Operator.EQUALTO:
                                queryExpression += "= ";
                                break;

                            case Operator.GREATERTHAN:
                                queryExpression += "> ";
                                break;

                            case Operator.GREATERTHANEQUALTO:
                                queryExpression += ">= ";
                                break;

                            case Operator.LESSTHAN:
                                queryExpression += "< ";
                                break;

                            case Operator.LESSTHANEQUALTO:
                                queryExpression += "<= ";
                                break;

                            case Operator.NOTEQUALTO:
                                queryExpression += "<>";
                                break;

                            // An unknown operator is treated as equality.
                            default:
                                queryExpression += "= ";
                                break;
                        }
                        if (filterValue == null)
                        {
                            filterValue = "null";
                        }
                        else
                        {
                            switch (((string)ColumnDataTypes[filter.FieldName]))
                            {
                                // Int32 and Double values are written unquoted, in their ToString
                                // form.
                                case "System.Int32":
                                    break;

                                case "System.Double":
                                    break;

                                case "System.String":
                                    filterValue = "'" + filterValue.Replace("'", "''") + "'";
                                    break;

                                case "System.DateTime":
                                    switch (DatabaseType)
                                    {
                                        case StoreType.MSAccess:
                                            filterValue = "#" + filterValue + "#";
                                            break;
                                        default:
                                            filterValue = "'" + filterValue.Replace("'", "''") + "'";
                                            break;
                                    }
                                    break;

                                default:
                                    filterValue = "'" + filterValue.Replace("'", "''") + "'";
                                    break;
                            }
                        }

                        // An equality against null is turned into "Is null", for example "Name Is
                        // null". No other operator is rewritten, so a not-equal comparison with
                        // null becomes "Name <>null".
                        if (queryExpression.EndsWith(" = ") && filterValue == "null")
                        {
                            filterExpression = filterExpression + queryExpression.Replace(" = ", " Is ") + filterValue;
                        }
                        else
                        {
                            filterExpression = filterExpression + queryExpression + filterValue;
                        }
                    }
                    catch (Exception exp)
                    {
                        m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  prepareFilter    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  prepareFilter    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return filterExpression;
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Creates a database
        /// </summary>
        /// <param name="p_strDatabasePath">Path in which the database should be created</param>
        /// <returns>Returns true if the database was created successfully</returns>
        /// 
        public bool CreateDatabase(string p_strDatabasePath)
        {
            bool success = true;
            try
            {
                // This always creates a Jet file through ADOX, whatever DatabaseType is set to.
                // Any exception makes the result false.
                CatalogClass cata = new ADOX.CatalogClass();
                cata.Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + p_strDatabasePath + ";Jet OLEDB:Database Password=YOUR_DB_PASSWORD;Jet OLEDB:Engine Type  =   5");   //IGNORE LOCALIZATION
                m_objLogFile.Debug("Class : DatabaseAccessLayer , Fun : CreateDataBase , Msg : DataBase created successfully");
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateDatabase    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Creates a table in our database
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="columnInfo">Definitions of the columns</param>
        /// <returns>Returns true if the table was created successfully</returns>
        /// 
        public bool CreateTable(string tableName, ArrayList columnInfo)
        {
            try
            {
                StringBuilder createQuery =
                    this.PrepareCreateTableQuery(tableName, columnInfo);

                return this.ExecuteStatement(createQuery);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateTable    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        /// Executes a statement that reports no affected rows
        /// </summary>
        /// <param name="query">Statement to execute</param>
        /// <returns>Returns true if the statement ran without error</returns>
        private bool ExecuteStatement(StringBuilder query)
        {
            IDbConnection connection = null;

            try
            {
                connection = this.getConnection();
                IDbCommand command = this.getCommand(query.ToString(), connection);
                connection.Open();
                // The affected-row count is ignored here, because CREATE TABLE reports none. Only
                // an exception turns the result to false.
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteStatement    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message +
                    System.Environment.NewLine + query);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Provides a handle to create forgien keys on the tables in our database
        /// </summary>
        /// <param name="tableName1">Name of the Table to which we are adding a forgien Key</param>
        /// <param name="tableName2">Name of the Table to which we are adding a primary key to which the forgien key refers to</param>
        /// <param name="column1">Name of the Column to which the forgien key is being added</param>
        /// <param name="column2">Name of the Column to which the primary Key is being added</param>
        /// <returns>Returns true if the Foreign key is created successfully</returns>
        /// 
        public bool AddForeignKey(string tableName1, string tableName2, string column1, string column2)
        {            
            bool success = true;

            try
            {
                StringBuilder addingForeignKey = new StringBuilder();

                // SQLite cannot add a foreign key to an existing table; it keeps those of CREATE TABLE.
                if (m_DatabaseType == StoreType.SQLite)
                    return success;
                addingForeignKey.Append("Alter Table " + tableName1 + " Add Foreign Key (" + column1 + ") References " + tableName2 + " (" + column2 + ")");//IGNORE LOCALIZATION

                return this.ExecuteQuery(addingForeignKey);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  AddForeignKeys    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return success;
        }

        /// <summary>
        ///  Insert a record(entry, tuple or row) in our table
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <returns>Returns true if the record was created successfully</returns>
        /// 
        public bool CreateRecord(string tableName, string[] fields, string[] data)
        {
            try
            {
                StringBuilder insertQuery = PrepareInsertQuery(tableName, fields, data);

                return this.ExecuteQuery(insertQuery);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        ///  Insert a record(entry, tuple or row) in our table
        /// </summary>
        /// <param name="tableName">Name of the table to be created</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <returns>Returns true if the record was created successfully</returns>
        /// 
        public bool CreateRecord(string tableName, string[] fields, string[] data,out int id)
        {
            id = 0;

            try
            {
                StringBuilder insertQuery = PrepareInsertQuery(tableName, fields, data);

                return this.ExecuteQuery(insertQuery,out id);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        /// Executes DataBase Operation
        /// </summary>
        /// <param name="query">Query to execute</param>
        /// <param name="id">Identity of the inserted record</param>
        /// <returns>boolean value specifying the result</returns>
        public bool ExecuteQuery(StringBuilder query, out int id)
        {
            bool status = false;
            id = 0;
            IDbConnection connection = null;
            IDbCommand command = null;

            try
            {
                connection = this.getConnection();

                command = this.getCommand(query.ToString(), connection);

                connection.Open();
                // The identity is fetched only when the insert reported at least one affected row;
                // otherwise id stays 0.
                if (command.ExecuteNonQuery() > 0)
                {
                    // The identity is read on the same open connection and command as the insert,
                    // because last_insert_rowid() and @@Identity report only the last insert made
                    // on that connection. Reading it after reopening would not see this row.
                    string cmdText = m_DatabaseType == StoreType.SQLite ? "Select last_insert_rowid()" : "Select @@Identity";
                    command.CommandText = cmdText;

                    // SQLite hands the rowid back as a 64-bit value. A rowid above 2147483647
                    // makes this conversion throw, so the method returns false with id 0 even
                    // though the row was already inserted.
                    id = Convert.ToInt32(command.ExecuteScalar());
                    status = true;
                }
                else
                {
                    status = false;
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message +
                    System.Environment.NewLine + query);
                status = false;
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
            return status;
        }

        /// <summary>
        /// Used to check for the existence of a table in our database
        /// </summary>
        /// <param name="tableName">Name of the table to be checked</param>
        /// <returns>Returns true if the table exist</returns>
        /// 
        public bool TableExist( string tableName)
        {
            bool tableExist = false;

            string sqlCmd = null;

            try
            {
                switch (this.m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        sqlCmd = "SELECT 1 FROM sys.tables WHERE name = '" + tableName + "' AND schema_id = SCHEMA_ID('myschema')";//IGNORE LOCALIZATION
                        tableExist = this.RecordExist(sqlCmd);
                        break;
                    case StoreType.SQLite:
                        // Compared with the upper-cased name that CreateTable gives a table. The =
                        // comparison on sqlite_master is case-sensitive, so a table created with a
                        // lower-case name through other means is not found.
                        sqlCmd = "SELECT 1 FROM sqlite_master WHERE type='table' AND name='" + tableName.ToUpper() + "'";//IGNORE LOCALIZATION
                        tableExist = this.RecordExist(sqlCmd);
                        break;
                    case StoreType.Oracle:
                        sqlCmd = "SELECT 1 FROM user_tables WHERE table_name='" + tableName + "'";//IGNORE LOCALIZATION
                        tableExist = this.RecordExist(sqlCmd);
                        break;
                    case StoreType.MSAccess:
                        OleDbConnection connection = new System.Data.OleDb.OleDbConnection(m_ConnectionString);
                        connection.Open();
                        // The fourth restriction, TABLE_TYPE, limits the list to user tables.
                        // Column 2 of each row is the table name, compared here without regard to
                        // case.
                        String[] restrictArray = { null, null, null, "TABLE" }; //IGNORE LOCALIZATION
                        DataTable dt = connection.GetSchema("tables", restrictArray); //IGNORE LOCALIZATION
                        foreach (System.Data.DataRow row in dt.Rows)
                        {
                            object[] arr = row.ItemArray;
                            if (arr != null && arr[2] != null && arr[2].ToString().ToUpper() == (tableName.ToUpper()))
                                tableExist = true;
                        }

                        connection.Close();
                        break;
                }
            }
            catch (Exception exp)
            {
                // Any error reports false, which callers cannot tell apart from a missing table.
                tableExist = false;
                m_objLogFile.Error(" DataAccessLayer    ->  TableExist    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return tableExist;
        }

        /// <summary>
        /// Used to check for the existence of a record in our database with specified filter
        /// </summary>
        /// <param name="tableName">Name of the table to be checked</param>
        /// <returns>Returns true if the tuple exist</returns>
        /// 
        public bool RecordExist(string tableName, string filter)
        {
            DataSet tableDS = new DataSet();
            try
            {
                // filter is a raw SQL condition, with or without a leading WHERE.
                tableDS = this.ReadRecord(tableName, null, filter);

                if (tableDS.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }

        /// <summary>
        /// Used to check for the existence of a record in our database with Query
        /// </summary>
        /// <param name="Query">Query to be checked</param>
        /// <returns>Returns true if the tuple exist</returns>
        /// 
        public bool RecordExist(string Query)
        {
            DataSet tableDS = new DataSet();
            try
            {
                StringBuilder existenceQuery = new StringBuilder(Query);

                // A null result from ExecuteRead fails on Tables and is reported as false.
                tableDS = this.ExecuteRead(existenceQuery);

                if (tableDS.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  Q ->" + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return false;
        }


        /// <summary>
        /// Creates a fully qualified record update query based on the passed table name ,neccessary columns and conditional expression
        /// </summary>
        /// <param name="tableName">Name of the table to be updated</param>
        /// <param name="fields">Names of the columns</param>
        /// <param name="data">Types of the columns</param>
        /// <param name="p_ConditionExpression">COnditional expression to be appended to a query</param>
        /// <returns>Returns the record update query as a StringBuilder object</returns>
        /// 
        public StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            data = ToSQLiteDates(tableName, fields, data);
            StringBuilder updateQuery = new StringBuilder(100);

            try
            {
                updateQuery.Append("UPDATE " + tableName.ToUpper() + " SET ");

                int number = 0;

                for (int counter = 0; counter < fields.Length ; counter++)
                {
                    // Unlike the colName overload, null field names are not skipped here and NUL
                    // characters are not rewritten. fields and data must be the same length.
                    if (Int32.TryParse(data[counter], out number))
                    {
                        updateQuery.Append(fields[counter] + " =  " + data[counter] + "  ,");
                    }
                    else
                    {
                        updateQuery.Append(fields[counter] + " = '" + (data[counter] ?? "").Replace("'", "''") + "' ,");
                    }
                }
                string temp = updateQuery.ToString();
                updateQuery = new StringBuilder("");
                updateQuery.Append(temp.Substring(0, temp.Length - 1));

                // p_ConditionExpression is raw SQL placed after WHERE. A null condition updates
                // every row.
                if (p_ConditionExpression != null)
                {
                    updateQuery.Append(" WHERE " + p_ConditionExpression);
                }

                return updateQuery;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }

        /// <summary>
        /// Deletes a record from the specified table in our database
        /// </summary>
        /// <param name="tableName">Name of the table from which we must delete the record</param>
        /// <param name="id">Condition selecting the record to be deleted</param>
        /// <returns>Boolean value indicating the success of the operation</returns>
        /// 
        public bool DeleteRecord(string tableName, string id)
        {
            StringBuilder deleteQuery = new StringBuilder(100);
            IDbConnection connection = null;
            IDbCommand command = null;

            
            // id is the whole condition, for example "ID=5". With null, every row of the table is
            // deleted. The statement is built before the try, so a null tableName throws to the
            // caller.
            deleteQuery.Append("DELETE FROM  " + tableName.ToUpper());

            if (id != null)
            {
                deleteQuery.Append(" WHERE " + id);
            }

            try
            {
                connection = this.getConnection();

                command = this.getCommand(deleteQuery.ToString(), connection);

                connection.Open();
                
                // False when no row matched the condition, as well as on error.
                if (command.ExecuteNonQuery() > 0)
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  DeleteRecord    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Initialises DataBase
        /// </summary>
        public void InitialiseDataBase()
        {

            try
            {
                string insertQuery = null;                
                
                Synchronous();
                
                // Each statement runs on its own connection and swallows its own error, so a
                // failing DROP INDEX still lets CREATE INDEX run. Both results are ignored,
                // because neither statement reports affected rows.
                insertQuery = "DROP INDEX EmailIndex; ";
                this.ExecuteQuery(new StringBuilder(insertQuery));
                insertQuery = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";
                this.ExecuteQuery(new StringBuilder(insertQuery));


            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
        }

        /// <summary>
        /// Executes Synchronous statement
        /// </summary>
        public void Synchronous()
        {

            try
            {
                string insertQuery = null;

                insertQuery = "pragma synchronous = off";
                this.ExecuteQuery(new StringBuilder(insertQuery));
                insertQuery = "pragma temp_store = memory";
                this.ExecuteQuery(new StringBuilder(insertQuery));


            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
        }


        public void IndexQuery()
        {
            IDbCommand cmd = null;
            IDbCommand cmd1 = null;
            IDbConnection conlocalDB = null;
            string query = null;
            try
            {
                //Connection with the database
                conlocalDB = getConnection();
                conlocalDB.Open();

                // Both statements share one try, so if DROP INDEX fails, for example because the
                // index does not exist yet, CREATE INDEX is not run.
                query = "DROP INDEX EmailIndex; ";
                cmd = getCommand(query.ToString(), conlocalDB);
                cmd.ExecuteNonQuery();

                query = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";
                cmd1 = getCommand(query.ToString(), conlocalDB);
                cmd1.ExecuteNonQuery();

            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  IndexQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            finally
            {
                if (conlocalDB != null && conlocalDB.State == ConnectionState.Open)
                {
                    conlocalDB.Close();
                }
            }

        }

        /// <summary>
        /// Reads the specified column values in the specified table. Can be filtered with the conditional statement
        /// </summary>
        /// <param name="tableName">Name of the table on which the read operation is to be performed</param>
        /// <param name="fields">Name and order of the fields to be read</param>
        /// <param name="filter">Defines the constraint on the read operation (eg id=2)</param>
        /// <returns>Returns a dataset with the tables read</returns>
        /// 
        public DataSet ReadRecord(string tableName, string[] fields, string filter)
        {
            try
            {
                StringBuilder selectQuery =
                    prepareReadQuery(tableName, fields, filter);

                return this.ExecuteRead(selectQuery);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ReadRecord    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }

        /// <summary>
        /// Executes a read operation 
        /// </summary>
        /// <param name="selectQuery">select query specifying what and how to read</param>
        /// <returns>Returns a dataset with the tables read</returns>
        /// 
        public DataSet ExecuteRead(StringBuilder selectQuery)
        {
            DataSet resultSet = null;
            IDbConnection connection =null;
            IDataAdapter da = null;
            IDbCommand command = null;

            try
            {
                connection = this.getConnection();

                connection.Open();

                command = this.getCommand(selectQuery.ToString(), connection);

                da = this.getDataAdapter(command);

                resultSet = new DataSet();

                // The connection was opened beforehand, so Fill leaves it open and the finally
                // block closes it. The returned DataSet holds its rows without the connection.
                da.Fill(resultSet);

                return resultSet;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteRead    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
            // Null on any failure. The RecordExist overloads then fail on the null set and report
            // false.
            return null;
        }

        /// <summary>
        /// Creates a fully qualified read (select) query based on the passed table name,fields and constraint
        /// </summary>
        /// <param name="tableName">Name of the table on which the read operation is to be performed</param>
        /// <param name="fields">Name and order of the fields to be read</param>
        /// <param name="filter">Defines the constraint on the read operation (eg id=2)</param>
        /// <returns>Returns the select statement in a StringBuilder object</returns>
        /// 
        private static StringBuilder prepareReadQuery(string tableName, string[] fields, string filter)
        {
            // This is thrown before the try, so ReadRecord catches it and returns null.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName"); //IGNORE LOCALIZATION
            }

            try
            {
                StringBuilder selectQuery = new StringBuilder(100);

                selectQuery.Append("SELECT ");

                // A null or empty field list selects every column. Names are joined unbracketed,
                // in the given order.
                if (fields != null)
                {
                    if (fields.Length > 0)
                    {
                        selectQuery.Append(string.Join(",", fields));
                    }
                    else
                    {
                        // the default value of * selects all columns from the table
                        selectQuery.Append("*");
                    }
                }
                else
                {
                    // the default value of * selects all columns from the table
                    selectQuery.Append("*");
                }

                if (tableName != null)
                {
                    selectQuery.Append(" FROM " + tableName.ToUpper());
                }

                if (filter != null && filter != "")
                {
                    filter = filter.Trim();

                    if (filter != "")
                    {
                        // Only an upper-case "WHERE" prefix is recognised after trimming. Any
                        // other text gets " WHERE " put in front of it.
                        if (!filter.StartsWith("WHERE"))
                        {
                            selectQuery.Append(" WHERE " + filter);
                        }
                        else
                        {
                            selectQuery.Append(" " + filter);
                        }                        
                    }
                }

                return selectQuery;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(System.DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareReadQuery    ->  " + exp.StackTrace + System.Environment.NewLine + exp.Message);
            }
            return null;
        }

        #endregion Public Methods
    }
   
}
