// Stand-in for the ADOX COM interop (Microsoft ADO Ext. catalog), which is Windows-only.
// Only the member the code calls: Create(connection string) creates the database file named by
// its "Data Source", here as an (empty) SQLite database through Mono.Data.Sqlite.
using System.Data.Common;

namespace ADOX
{
    public class CatalogClass
    {
        public object Create(string ConnectString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectString;
            Mono.Data.Sqlite.SqliteConnection.CreateFile((string)builder["Data Source"]);
            return null;
        }
    }
}
