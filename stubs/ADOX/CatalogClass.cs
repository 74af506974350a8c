// Stand-in for the ADOX COM interop (Microsoft ADO Ext. catalog), which is Windows-only.
// Only the members the code calls: Create(connection string) creates the database file named by
// its "Data Source", here as an (empty) SQLite database through Mono.Data.Sqlite; Tables lists the
// tables of that file (Count, [i].Name).
using System.Collections.Generic;
using System.Data.Common;

namespace ADOX
{
    public class CatalogClass
    {
        private string m_strDataSource;

        public object Create(string ConnectString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectString;
            m_strDataSource = (string)builder["Data Source"];
            Mono.Data.Sqlite.SqliteConnection.CreateFile(m_strDataSource);
            return null;
        }

        /// <summary>
        /// The tables of the database file that Create made.
        /// </summary>
        public Tables Tables
        {
            get
            {
                Tables objTables = new Tables();
                if (m_strDataSource == null)
                    return objTables;
                using (Mono.Data.Sqlite.SqliteConnection objConnection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + m_strDataSource))
                {
                    objConnection.Open();
                    using (DbCommand objCommand = objConnection.CreateCommand())
                    {
                        objCommand.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
                        using (DbDataReader objReader = objCommand.ExecuteReader())
                            while (objReader.Read())
                                objTables.m_lstTables.Add(new Table { Name = objReader.GetString(0) });
                    }
                }
                return objTables;
            }
        }
    }

    public class Tables
    {
        internal List<Table> m_lstTables = new List<Table>();
        public int Count { get { return m_lstTables.Count; } }
        public Table this[object Item] { get { return m_lstTables[(int)Item]; } }
    }

    public class Table
    {
        public string Name { get; set; }
    }
}
