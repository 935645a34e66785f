// Stand-in for System.Data.OleDb with the Jet 4.0 provider (an Access database), which Mono does not
// implement ("OleDb is not implemented"). Only the types and members the site calls. They are declared in
// the global namespace, which C# searches before any `using`, so the files' `using System.Data.OleDb;`
// binds to them unchanged. The connection opens the SQLite file named by the connection string's
// "Data Source" through Mono.Data.Sqlite; each command translates the Jet SQL the site uses and each
// result set is read whole into memory and given Jet's .NET types (Long as Int32, Yes/No as Boolean).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

public enum OleDbType
{
    Boolean,
    Date,
    LongVarWChar,
    VarWChar
}

public class OleDbParameter
{
    public object Value;
}

public class OleDbParameterCollection
{
    internal List<OleDbParameter> Items = new List<OleDbParameter>();

    public OleDbParameter Add(string name, OleDbType type)
    {
        return AddWithValue(name, null);
    }

    public OleDbParameter AddWithValue(string name, object value)
    {
        OleDbParameter parameter = new OleDbParameter();
        parameter.Value = value;
        Items.Add(parameter);
        return parameter;
    }

    public void Clear()
    {
        Items.Clear();
    }
}

public class OleDbConnection : IDisposable
{
    internal SqliteConnection Sqlite;

    public OleDbConnection(string connectionString)
    {
        DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
        builder.ConnectionString = connectionString;
        Sqlite = new SqliteConnection("Data Source=" + builder["Data Source"] + ";FailIfMissing=True");
    }

    public ConnectionState State
    {
        get { return Sqlite.State; }
    }

    public void Open()
    {
        Sqlite.Open();
    }

    public void Close()
    {
        Sqlite.Close();
    }

    public void Dispose()
    {
        Sqlite.Dispose();
    }
}

public class OleDbCommand : IDisposable
{
    public string CommandText;
    public OleDbConnection Connection;
    public OleDbParameterCollection Parameters = new OleDbParameterCollection();

    public OleDbCommand()
    {
    }

    public OleDbCommand(string commandText, OleDbConnection connection)
    {
        CommandText = commandText;
        Connection = connection;
    }

    public int ExecuteNonQuery()
    {
        using (SqliteCommand command = Translate())
            return command.ExecuteNonQuery();
    }

    public object ExecuteScalar()
    {
        DataTable table = Execute();
        return table.Rows.Count > 0 ? table.Rows[0][0] : null;
    }

    public OleDbDataReader ExecuteReader()
    {
        return new OleDbDataReader(Execute());
    }

    public void Dispose()
    {
    }

    internal DataTable Execute()
    {
        DataTable table = new DataTable();
        using (SqliteCommand command = Translate())
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            // Jet gives counters, Long columns, Count() and integer constants as Int32; the only columns
            // without a declared type (Object when no row came back) are Count() and such constants.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = reader.GetFieldType(i);
                table.Columns.Add(reader.GetName(i), type == typeof(long) || type == typeof(object) ? typeof(int) : type);
            }
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.GetValue(i);
                    if (values[i] is long)
                        values[i] = Convert.ToInt32(values[i]);
                }
                table.Rows.Add(values);
            }
        }
        return table;
    }

    SqliteCommand Translate()
    {
        List<string> tokens = JetSql.Tokens(CommandText);
        string table;
        List<string> columns = JetSql.ParameterColumns(tokens, out table);
        SqliteCommand command = new SqliteCommand(new JetSql(tokens).Text(0, tokens.Count), Connection.Sqlite);
        for (int i = 0; i < Parameters.Items.Count; i++)
        {
            object value = Parameters.Items[i].Value;
            if (value is bool)
                value = (bool)value ? -1 : 0;
            else if (value is string && i < columns.Count && columns[i] != null)
                value = Coerce(table, columns[i], (string)value);
            command.Parameters.AddWithValue("@p" + i, value);
        }
        return command;
    }

    // Jet converts a text parameter to the type of the Yes/No or Date/Time column it is stored into.
    object Coerce(string table, string column, string value)
    {
        using (SqliteCommand command = new SqliteCommand("Pragma table_info(" + table + ")", Connection.Sqlite))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                if (!string.Equals(reader.GetString(1), column, StringComparison.OrdinalIgnoreCase))
                    continue;
                string type = reader.GetString(2).ToUpperInvariant();
                double number;
                if (type == "BIT")
                    return (double.TryParse(value, out number) ? number != 0 : bool.Parse(value)) ? -1 : 0;
                if (type == "DATETIME")
                    return DateTime.Parse(value);
            }
        }
        return value;
    }
}

public class OleDbDataReader : IEnumerable, IDisposable
{
    DataTableReader Reader;

    internal OleDbDataReader(DataTable table)
    {
        Reader = table.CreateDataReader();
    }

    public bool Read()
    {
        return Reader.Read();
    }

    public object GetValue(int i)
    {
        return Reader.GetValue(i);
    }

    public string GetString(int i)
    {
        return Reader.GetString(i);
    }

    public bool GetBoolean(int i)
    {
        return Reader.GetBoolean(i);
    }

    public DateTime GetDateTime(int i)
    {
        return Reader.GetDateTime(i);
    }

    public bool IsDBNull(int i)
    {
        return Reader.IsDBNull(i);
    }

    public void Close()
    {
        Reader.Close();
    }

    public void Dispose()
    {
        Reader.Dispose();
    }

    // Data binding enumerates records readable by field name, as from a provider's reader.
    public IEnumerator GetEnumerator()
    {
        return new DbEnumerator(Reader);
    }
}

public class OleDbDataAdapter : DataAdapter
{
    public OleDbCommand SelectCommand;

    public int Fill(DataTable dataTable)
    {
        return Fill(dataTable, Select());
    }

    public int Fill(DataSet dataSet, string srcTable)
    {
        return Fill(dataSet, srcTable, Select(), 0, 0);
    }

    // Like the provider's adapter, opens a closed connection for the query and closes it again.
    IDataReader Select()
    {
        bool closed = SelectCommand.Connection.State != ConnectionState.Open;
        if (closed)
            SelectCommand.Connection.Open();
        try
        {
            return SelectCommand.Execute().CreateDataReader();
        }
        finally
        {
            if (closed)
                SelectCommand.Connection.Close();
        }
    }
}

// Jet SQL to SQLite: Top N, DateDiff('D',a,b), Now(), Date(), True/False (-1/0), `= Not x`, #date#,
// `?` parameters, Union parts holding their own Order By, and Insert Into T Select without a column list.
class JetSql
{
    static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|#[^#]*#|\[[^\]]*\]|\d+\.\d+|\w+|<>|<=|>=|\S");
    List<string> T;
    int Parameter;

    internal JetSql(List<string> tokens)
    {
        T = tokens;
    }

    internal static List<string> Tokens(string sql)
    {
        List<string> tokens = new List<string>();
        foreach (Match match in Token.Matches(sql))
            tokens.Add(match.Value);
        return tokens;
    }

    static bool Is(string token, string word)
    {
        return string.Equals(token, word, StringComparison.OrdinalIgnoreCase);
    }

    // The column each `?` is compared with or stored into (`col=?`, or its place in Insert ... Values),
    // and the table the statement works on.
    internal static List<string> ParameterColumns(List<string> t, out string table)
    {
        List<string> columns = new List<string>();
        List<string> insert = new List<string>();
        if (t.Count > 3 && Is(t[0], "Insert") && t[3] == "(")
            for (int i = 4; t[i] != ")"; i++)
                if (t[i] != ",")
                    insert.Add(t[i]);
        table = null;
        int depth = 0, values = -1, place = 0;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i] == "(")
                depth++;
            else if (t[i] == ")")
                depth--;
            else if (t[i] == "," && depth == values)
                place++;
            else if (Is(t[i], "Values"))
                values = depth + 1;
            else if (table == null && i + 1 < t.Count && (Is(t[i], "Update") || Is(t[i], "Into") || Is(t[i], "From")))
                table = t[i + 1];
            else if (t[i] == "?")
                columns.Add(i > 1 && t[i - 1] == "=" ? t[i - 2] : depth == values && place < insert.Count ? insert[place] : null);
        }
        return columns;
    }

    int Close(int open)
    {
        for (int i = open, depth = 0; ; i++)
        {
            depth += T[i] == "(" ? 1 : T[i] == ")" ? -1 : 0;
            if (depth == 0)
                return i;
        }
    }

    // Start of each comma-separated item of T[from, to) up to the word `until`, then the end + 1.
    List<int> Items(int from, int to, string until)
    {
        List<int> starts = new List<int>();
        starts.Add(from);
        int i = from;
        for (; i < to && !Is(T[i], until); i++)
        {
            if (T[i] == "(")
                i = Close(i);
            else if (T[i] == ",")
                starts.Add(i + 1);
        }
        starts.Add(i + 1);
        return starts;
    }

    internal string Text(int from, int to)
    {
        StringBuilder sql = new StringBuilder();
        List<int> unions = new List<int>();
        for (int i = from; i < to; i++)
        {
            if (T[i] == "(")
                i = Close(i);
            else if (Is(T[i], "Union"))
                unions.Add(i);
        }
        if (unions.Count > 0)
        {
            // SQLite takes Order By and Limit only at the end of a compound select: each part is a subquery.
            unions.Insert(0, from - 1);
            unions.Add(to);
            for (int u = 1; u < unions.Count; u++)
            {
                int start = unions[u - 1] + 1, end = unions[u];
                if (u > 1)
                {
                    sql.Append("Union ");
                    if (Is(T[start], "All"))
                        sql.Append(T[start++] + " ");
                }
                bool enclosed = T[start] == "(" && Close(start) == end - 1;
                sql.Append("Select * From " + (enclosed ? Text(start, end) : "(" + Text(start, end) + ")") + " ");
            }
            return sql.ToString();
        }
        string limit = null;
        for (int i = from; i < to; i++)
        {
            string w = T[i];
            if (w == "(")
            {
                int close = Close(i);
                w = "(" + Text(i + 1, close) + ")";
                i = close;
            }
            else if (Is(w, "Select") && i + 2 < to && Is(T[i + 1], "Top"))
            {
                limit = T[i + 2];
                i += 2;
            }
            else if (Is(w, "DateDiff") && T[i + 1] == "(")
            {
                // DateDiff('D',a,b): the number of midnights from a to b.
                int close = Close(i + 1);
                List<int> args = Items(i + 2, close, null);
                string a = Text(args[1], args[2] - 1), b = Text(args[2], args[3] - 1);
                w = "Cast(julianday(date(" + b + ")) - julianday(date(" + a + ")) As Integer)";
                i = close;
            }
            else if ((Is(w, "Now") || Is(w, "Date")) && i + 2 < to && T[i + 1] == "(" && T[i + 2] == ")")
            {
                w = Is(w, "Now") ? "datetime('now','localtime')" : "date('now','localtime')";
                i += 2;
            }
            else if (Is(w, "True") || Is(w, "False"))
                w = Is(w, "True") ? "-1" : "0";
            else if (w[0] == '#')
                w = "'" + w.Trim('#') + "'";
            else if (Is(w, "Not") && i > from && T[i - 1] == "=")
                w = "~";
            else if (w == "?")
                w = "@p" + Parameter++;
            else if (Is(w, "Insert") && i + 3 < to && Is(T[i + 1], "Into") && Is(T[i + 3], "Select"))
            {
                // Jet stores the selected columns into the target's columns of the same names.
                List<int> items = Items(i + 4, to, "From");
                List<string> names = new List<string>();
                for (int k = 0; k + 1 < items.Count; k++)
                    names.Add(T[items[k + 1] - 2]);
                w = "Insert Into " + T[i + 2] + " (" + string.Join(",", names.ToArray()) + ")";
                i += 2;
            }
            sql.Append(w + " ");
        }
        if (limit != null)
            sql.Append("Limit " + limit);
        return sql.ToString();
    }
}
