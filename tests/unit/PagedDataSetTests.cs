/*
 * Runs the OLE DB paging class and several page queries against a fresh database for each test.
 * The database is built from a schema script through SQLite and then opened by an OLE DB
 * connection string. Helpers run statements with positional ? parameters, read result rows as
 * object arrays, seed seven articles split between two classes, and bind a PagedDataSet to return
 * the ids of one page. The tests cover page order, the short last page, filtering, a pinned row
 * across pages, sign-in, top news, bulletins and article approval.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using NUnit.Framework;
using WebPagedDataSet.OleDb;

namespace UnitTests
{
    // WebPagedDataSet.OleDb.PagedDataSet and the Jet SQL of the pages, run through the Jet stand-in
    // against a database made from 004_part/App_Data/schema.sql.
    [TestFixture]
    public class PagedDataSetTests
    {
        string Database;
        string ConnectionString;

        [SetUp]
        public void CreateDatabase()
        {
            Database = Path.GetTempFileName();
            // The schema script is found relative to the folder holding the test assembly.
            string schema = Path.Combine(Path.GetDirectoryName(typeof(PagedDataSetTests).Assembly.Location), "../004_part/App_Data/schema.sql");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
            using (SqliteCommand command = new SqliteCommand(File.ReadAllText(schema), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
            // The OLE DB connection string names the same file, so every helper sees the tables
            // just created.
            ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Database;
        }

        [TearDown]
        public void DeleteDatabase()
        {
            File.Delete(Database);
        }

        OleDbCommand Command(OleDbConnection connection, string sql, object[] parameters)
        {
            OleDbCommand command = new OleDbCommand(sql, connection);
            foreach (object parameter in parameters)
                command.Parameters.AddWithValue("@p", parameter);
            return command;
        }

        void Execute(string sql, params object[] parameters)
        {
            using (OleDbConnection connection = new OleDbConnection(ConnectionString))
            {
                connection.Open();
                Command(connection, sql, parameters).ExecuteNonQuery();
            }
        }

        // The rows' values, read as the pages' adapters read them.
        object[][] Select(string sql, params object[] parameters)
        {
            OleDbDataAdapter adapter = new OleDbDataAdapter();
            // The connection is never opened here; Fill opens and closes it, as it does inside
            // DataBind.
            adapter.SelectCommand = Command(new OleDbConnection(ConnectionString), sql, parameters);
            DataTable table = new DataTable();
            adapter.Fill(table);
            object[][] rows = new object[table.Rows.Count][];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = table.Rows[i].ItemArray;
            return rows;
        }

        // Articles 1..7; the even ones in class 2, the others in class 1.
        void AddArticles()
        {
            for (int i = 1; i <= 7; i++)
                Execute("Insert Into Article (Classid,Title,Content,Summary) Values(?,?,'','')", i % 2 == 0 ? 2 : 1, "Title" + i);
        }

        int[] Page(PagedDataSet data)
        {
            data.DataBind();
            int[] ids = new int[data.PagedTable.Rows.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = (int)data.PagedTable.Rows[i]["Articleid"];
            return ids;
        }

        [Test]
        public void PagesNewestFirst()
        {
            AddArticles();
            PagedDataSet data = new PagedDataSet(ConnectionString);
            data.DataSource("Article", "Articleid", "Articleid,Title", "Articleid", PagedDataSet.SortBy.Desc, 3, 1);
            // Seven rows at three per page give three pages, and the first holds the highest ids.
            Assert.AreEqual(new int[] { 7, 6, 5 }, Page(data));
            Assert.AreEqual(7, data.RowsCount);
            Assert.AreEqual(3, data.PageCount);
        }

        [Test]
        public void LastPageHoldsTheRemainder()
        {
            AddArticles();
            PagedDataSet data = new PagedDataSet(ConnectionString);
            data.DataSource("Article", "Articleid", "Articleid,Title", "Articleid", PagedDataSet.SortBy.Asc, 3, 3);
            // Page 3 in ascending order holds only 7, the single row left by 7 % 3.
            Assert.AreEqual(new int[] { 7 }, Page(data));
        }

        [Test]
        public void PagesOnlyTheRowsOfTheWhereClause()
        {
            AddArticles();
            PagedDataSet data = new PagedDataSet(ConnectionString);
            data.DataSource("Article", "Articleid", "Articleid,Title", "Classid=2", "Articleid", PagedDataSet.SortBy.Desc, 2, 2);
            // Class 2 holds 6, 4 and 2, so page 1 of size 2 is 6 and 4, and page 2 is the leftover
            // 2.
            Assert.AreEqual(new int[] { 2 }, Page(data));
            Assert.AreEqual(3, data.RowsCount);
            Assert.AreEqual(2, data.PageCount);
        }

        [Test]
        public void PinnedRowIsOnOnePageOnly()
        {
            AddArticles();
            Execute("Update Article Set SortTop=? Where Articleid=3", true);
            // NewsList.aspx.cs:100 pages on "SortTop,Articleid", newest first
            List<int> ids = new List<int>();
            for (int page = 1; page <= 3; page++)
            {
                PagedDataSet data = new PagedDataSet(ConnectionString);
                data.DataSource("Article", "Articleid", "Articleid,Title", "Classid>0", "SortTop,Articleid", PagedDataSet.SortBy.Desc, 3, page);
                ids.AddRange(Page(data));
            }
            // The expected list has each id once: the pinned 3 first, then the rest newest first
            // across the three pages.
            Assert.AreEqual(new int[] { 3, 7, 6, 5, 4, 2, 1 }, ids.ToArray());
        }

        [Test]
        public void SeededAdministratorSignsIn()
        {
            // Admin_Login.aspx.cs:30
            object[][] rows = Select("Select Groupid From Member Where Groupid>0 And MemberName=? And MemberPass=?",
                "admin", HtmlTextFormat.TextFormat.EncryptPassWord("admin888"));
            Assert.AreEqual(new object[] { 1 }, rows[0]);
        }

        [Test]
        public void PinnedNewsComesFirst()
        {
            AddArticles();
            Execute("Update Article Set HeadLine=?", true);
            // as Admin_ArticleEdit.aspx.cs:907 concatenates IndexTopChk.Checked
            Execute("Update Article Set IndexTop=" + true + " Where Articleid=2");
            // BigNewsList.ascx.cs:67, with TopNewsNum 3
            object[][] rows = Select("Select Top " + 3 + " Articleid,Classid,Title,AddTime,HighLight,IndexTop From Article Where ImgNews=false And (IndexTop=true Or HeadLine=true) Order By IndexTop,Articleid Desc");
            Assert.AreEqual(new object[] { 2, 7, 6 }, Array.ConvertAll(rows, row => row[0]));
        }

        [Test]
        public void BulletinsShowUntilTheirEndDate()
        {
            // BulletinAdd.aspx.cs:57, the end date typed as text
            string add = "Insert Into aBulletin (BulletinTitle,BulletinBody,MemberName,EndDate) Values('b','body','admin',?)";
            // Dates are sent as short-date text in the current culture, one ending yesterday and
            // one today; only the second is expected to remain listed.
            Execute(add, DateTime.Today.AddDays(-1).ToShortDateString());
            Execute(add, DateTime.Today.ToShortDateString());
            // Default.aspx.cs:71
            object[][] rows = Select("Select Bulletinid,BulletinTitle,AddDate From aBulletin Where DateDiff('D',EndDate,Date())<=0 Order By Bulletinid Desc");
            Assert.AreEqual(new object[] { 2 }, Array.ConvertAll(rows, row => row[0]));
        }

        [Test]
        public void ApprovedNewsKeepsItsColumnsByName()
        {
            // Only some columns are given, so the rest take their schema defaults; Hits, which the
            // copy leaves out, is expected to read 0.
            Execute("Insert Into Article_nc (Classid,Title,Content,Summary,AddTime,AddUserName,Author) Values(3,'t','c','s',#2020-01-02#,'bob','ann')");
            // Admin_ArticleChk.aspx.cs:109, approving article 1
            Execute("Insert Into Article Select Classid,Title,Content,Summary,Nkey,IndexTop,HeadLine,HighLight,SortTop,AddTime,ImgNews,TitleImg,Topicid,AddUserName,? As CheckUserid,Source,SourceUrl,Author,AuthorEmail,ReMark From Article_nc Where Articleid in (" + "1" + ")", "admin");
            object[][] rows = Select("Select Classid,AddTime,AddUserName,CheckUserid,Author,Hits From Article");
            Assert.AreEqual(new object[] { 3, new DateTime(2020, 1, 2), "bob", "admin", "ann", 0 }, rows[0]);
        }
    }
}
