/*
 * Pages a table through OLE DB by counting its rows and then building a nested Top query that
 * returns only the requested page. Callers construct it with a connection, call a DataSource
 * overload, and then call DataBind to fill PagedTable. DataSource counts the rows, clamps the page
 * and sets the select text; the public fields RowsCount, PageCount and CurrentPage carry the
 * results back. One SelectCommand and one DataAdapter are created on first use and reused. The
 * connection is closed after the count, and the adapter opens it again while filling. Reverse is
 * shared with the SqlClient variant.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace WebPagedDataSet.OleDb
{
    public class PagedDataSet
    {
        private string CommandText;
        public OleDbConnection Connection;
        public OleDbCommand SelectCommand;
        public OleDbDataAdapter DataAdapter;

        public DataTable PagedTable;
        public int PageCount;
        public int RowsCount;
        public int CurrentPage;

        public PagedDataSet(string ConnectionString)
        {
            Connection = new OleDbConnection(ConnectionString);
        }

        public PagedDataSet(OleDbConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Reusing the instance for another page clears both rows and columns, so a query with
        /// different fields does not inherit the old schema.
        /// </summary>
        private void Initialization(string cmdText)
        {
            if (SelectCommand == null)
            {
                SelectCommand = new OleDbCommand();
                SelectCommand.Connection = Connection;
            }
            SelectCommand.CommandText = cmdText;

            if (DataAdapter == null)
            {
                DataAdapter = new OleDbDataAdapter();
                DataAdapter.SelectCommand = SelectCommand;
            }

            if (PagedTable == null)
            {
                PagedTable = new DataTable();
            }
            else
            {
                PagedTable.Clear();
                PagedTable.Columns.Clear();
            }
        }

        /// <summary>
        /// Returns how many rows the chosen page holds, or 0 when the count is zero. PageSize must
        /// be positive, since it divides the row count.
        /// </summary>
        public int DataSource(string SelectTable, string PrimaryKey, string SelectFields, string OrderField, SortBy Sort, int PageSize, int CurrPage)
        {
            CommandText = "Select Count(" + PrimaryKey + ") From " + SelectTable;
            Initialization(CommandText);
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            try
            {
                RowsCount = Convert.ToInt32(SelectCommand.ExecuteScalar());
            }
            finally
            {
                // The connection is always closed after the count, even when the caller passed one
                // that was already open.
                Connection.Close();
            }

            int currpagecount = 0;
            if (RowsCount > 0)
            {
                PageCount = RowsCount / PageSize;
                // Ceiling division: 7 rows at 3 per page give 2, and the remainder 1 raises it to
                // 3.
                PageCount = RowsCount % PageSize > 0 ? ++PageCount : PageCount;

                CurrPage = CurrPage < 1 ? 1 : CurrPage;
                // Out-of-range pages are clamped, so page 0 shows page 1 and page 9 of 3 shows
                // page 3.
                CurrPage = CurrPage > PageCount ? PageCount : CurrPage;
                CurrentPage = CurrPage;

                // Only the last page can be short: with 7 rows at 3 per page, page 3 takes 7 % 3 =
                // 1 row while page 2 takes 3.
                currpagecount = CurrPage == PageCount && RowsCount % PageSize > 0 ? RowsCount % PageSize : PageSize;

                // The query is built in three levels. The innermost takes the first
                // CurrentPage*PageSize keys in the wanted order. The middle takes the last
                // currpagecount of those by the reversed order. The outer returns those rows in
                // the wanted order again. Example: 7 rows, descending, page 3 of size 3. The inner
                // query takes keys 7 down to 1, the middle one takes key 1 by the ascending order,
                // and the outer returns that row.
                CommandText = "Select " + SelectFields +
                              " From " + SelectTable + " Where " + PrimaryKey + " In (" +
                              "Select Top " + currpagecount + " " + PrimaryKey +
                              " From " + SelectTable +
                              " Where " + PrimaryKey + " In (" +
                              "Select Top " + ((CurrentPage * PageSize)) + " " + PrimaryKey +
                              " From " + SelectTable +
                              " Order By " + OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc") + ") Order By " + Reverse(OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc")) + ") Order By " + OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc");
            }
            else
            {
                // With no rows, PageCount and CurrentPage keep their previous values and the query
                // selects without paging.
                CommandText = "Select " + SelectFields + " From " + SelectTable;
            }

            // Only the command text is set here; no rows are read until DataBind.
            SelectCommand.CommandText = CommandText;
            return currpagecount;
        }

        public int DataSource(string SelectTable, string PrimaryKey, string SelectFields, string SelectWhere, string OrderField, SortBy Sort, int PageSize, int CurrPage)
        {
            // A null filter adds nothing, so the count, the innermost query and the fallback all
            // run on the whole table.
            SelectWhere = SelectWhere != null ? " Where " + SelectWhere : null;
            CommandText = "Select Count(" + PrimaryKey + ") From " + SelectTable + SelectWhere;
            Initialization(CommandText);
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            try
            {
                RowsCount = Convert.ToInt32(SelectCommand.ExecuteScalar());
            }
            finally
            {
                Connection.Close();
            }

            int currpagecount = 0;
            if (RowsCount > 0)
            {
                PageCount = RowsCount / PageSize;
                PageCount = RowsCount % PageSize > 0 ? ++PageCount : PageCount;

                CurrPage = CurrPage < 1 ? 1 : CurrPage;
                CurrPage = CurrPage > PageCount ? PageCount : CurrPage;
                CurrentPage = CurrPage;

                currpagecount = CurrPage == PageCount && RowsCount % PageSize > 0 ? RowsCount % PageSize : PageSize;

                // The filter appears only in the innermost query; the outer two narrow by key
                // membership in its result, so they need not repeat it.
                CommandText = "Select " + SelectFields +
                              " From " + SelectTable + " Where " + PrimaryKey + " In (" +
                              "Select Top " + currpagecount + " " + PrimaryKey +
                              " From " + SelectTable +
                              " Where " + PrimaryKey + " In (" +
                              "Select Top " + ((CurrPage * PageSize)) + " " + PrimaryKey +
                              " From " + SelectTable + SelectWhere + 
                              " Order By " + OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc") + ") Order By " + Reverse(OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc")) + ") Order By " + OrderField + " " + (Sort == SortBy.Desc ? "Desc" : "Asc");
            }
            else
            {
                CommandText = "Select " + SelectFields + " From " + SelectTable + SelectWhere;
            }

            SelectCommand.CommandText = CommandText;
            return currpagecount;
        }

        // The middle query takes the last rows: every column of the order is reversed, and a
        // column without its own word is ascending, so it is descending there.
        internal static string Reverse(string Order)
        {
            string[] Fields = Order.Split(',');
            for (int i = 0; i < Fields.Length; i++)
            {
                string Field = Fields[i].Trim();
                // Example: "SortTop,Articleid Desc" gives "SortTop Desc,Articleid Asc". Callers
                // append the sort word only after the last column, so earlier columns keep their
                // own direction, or ascending, in the inner and outer queries.
                if (Field.EndsWith(" Desc", StringComparison.OrdinalIgnoreCase)) Fields[i] = Field.Substring(0, Field.Length - 5) + " Asc";
                else if (Field.EndsWith(" Asc", StringComparison.OrdinalIgnoreCase)) Fields[i] = Field.Substring(0, Field.Length - 4) + " Desc";
                else Fields[i] = Field + " Desc";
            }
            return String.Join(",", Fields);
        }

        public enum SortBy
        {
            Asc,
            Desc
        }

        public void DataBind()
        {
            // Fills with the text the last DataSource call left in SelectCommand. DataSource must
            // run first, because DataAdapter is only created there.
            DataAdapter.Fill(PagedTable);
        }

        /// <summary>
        /// Disposes the connection too, including one passed to the constructor.
        /// </summary>
        public void Dispose()
        {
            if (Connection != null)
            {
                Connection.Dispose();
            }
            if (SelectCommand != null)
            {
                SelectCommand.Dispose();
            }
            if (DataAdapter != null)
            {
                DataAdapter.Dispose();
            }
            if (PagedTable != null)
            {
                PagedTable.Dispose();
            }
        }
    }
}
