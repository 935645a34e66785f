// Stand-in for the JRO COM library (Jet and Replication Objects, Interop.JRO.dll), which has no Mono
// counterpart: JetEngineClass.CompactDatabase compacts the database file named by the source connection
// string's "Data Source" into the file named by the destination's, here a SQLite file (VACUUM INTO).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace JRO
{
    public class JetEngineClass
    {
        public void CompactDatabase(string SourceConnection, string DestConnection)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DataSource(SourceConnection) + ";FailIfMissing=True"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand("Vacuum Into @destination", connection))
                {
                    command.Parameters.AddWithValue("@destination", DataSource(DestConnection));
                    command.ExecuteNonQuery();
                }
            }
        }

        static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return (string)builder["Data Source"];
        }
    }
}
