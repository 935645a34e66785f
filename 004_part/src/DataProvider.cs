/*
 * Builds a Jet OLE DB connection string on the first read of ConnectionString and keeps it in a
 * static field for later reads.
 */
using System.Configuration;

public static class DataProvider {
    static string StrConn;

    public static string ConnectionString {
        get {
            GetConnectionString();
            return StrConn;
        }
    }

    static void GetConnectionString() {
        if ((StrConn == null)) {
            // Data Source is the application path followed directly by the configured entry's
            // text, with no separator added between them.
            StrConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                        + ApplicationInfo.PhysicalApplicationPath
                        + ConfigurationManager.ConnectionStrings["ConnectionString"];
        }
    }
}
