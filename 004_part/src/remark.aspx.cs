/*
 * Public page that shows one article's comments, twenty per page, and accepts a new comment posted
 * back to it. Page_Load chooses the path from the request: a form id means a submission handled by
 * DataWrite; otherwise a query id means display by DataLoad; with neither, nothing runs. DataWrite
 * inserts only when the MemberName and MemberPass cookies match a Member row. It then redirects to
 * the display URL for the same article.
 */
using static Common;
using HtmlTextFormat;
using System;
using System.Data.OleDb;
using WebMessageBox;
using WebPagedDataSet.OleDb;

public partial class Remark : System.Web.UI.Page
{
    /// <summary>
    /// Connection, command and reader are set up per request inside DataLoad or DataWrite.
    /// </summary>
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private OleDbDataReader DataReader;
    #region 属性定义
    protected int Articleid;
    /// <summary>
    /// Display number of the first comment on the current page, counting down from the total; it is
    /// computed in DataLoad.
    /// </summary>
    protected int Layer;
    protected string ArticleTitle;
    protected string Pagination;
    protected string NextPrev;
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // The form id takes precedence over the query id, so a POST carrying both is treated as a
        // write.
        if (Request.Form["id"] != null)
        {
            DataWrite();
        }
        else if (Request.QueryString["id"] != null)
        {
            DataLoad();
        }
    }

    #region 显示页面
    private void DataLoad()
    {
        // An empty, zero or negative id goes to the error page; non-numeric text makes
        // Convert.ToInt32 throw.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            Articleid = Convert.ToInt32(Request.QueryString["id"]);
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select Title,Remark From Article Where Articleid=" + Articleid;
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // The title is passed to OutString with a limit of 32 and put in front of the
                // existing page title.
                ArticleTitle = TextFormat.OutString(DataReader.GetString(0), 32, true);
                Header.Title = ArticleTitle + " 的评论 - " + Header.Title;
                // The comment box shows only when the article's Remark column converts to true and
                // both member cookies are present. The cookies are merely checked for presence
                // here; they are matched against Member only in DataWrite.
                CanRemarkPH.Visible = Convert.ToBoolean(DataReader.GetValue(1)) && Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null;
                // The article connection is closed before PagedDataSet opens its own.
                Connection.Close();
                PagedDataSet PageSet = new PagedDataSet(DataProvider.ConnectionString);
                PageSet.DataSource("Remark", "Remarkid", "*", "Articleid=" + Articleid, "Remarkid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
                NextPrev = WebPagedLink.PagedLink.GetNextPrev("remark.aspx", "id=" + Articleid, PageSet.PageCount, PageSet.CurrentPage, true);
                Pagination = WebPagedLink.PagedLink.GetNumericPages("remark.aspx", "id=" + Articleid, PageSet.PageCount, PageSet.CurrentPage, false, true);
                // Worked example: with RowsCount 45 and CurrentPage 2, Layer = 45 - (2 - 1) * 20 =
                // 25.
                Layer = PageSet.RowsCount - (PageSet.CurrentPage - 1) * 20;
                PageSet.Connection.Open();
                // Reader-backed binding needs the connection open until DataBind finishes.
                RemarkList.DataSource = PageSet.SelectCommand.ExecuteReader();
                RemarkList.DataBind();
                PageSet.Connection.Close();
                PageSet.Dispose();
            }
            // If no article row is found, no list is bound, but the header below is still built.
            Connection.Dispose();
            Command.Dispose();
            // += appends the application name after whatever title was set above.
            Header.Title += ApplicationInfo.ApplicationName;
            HeaderTextInfo HeaderText = new HeaderTextInfo();
            HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
            HeaderText.GetDefaultHeader(this, "\t<script language=\"javascript\" src=\"JScript/TextManage.js\" type=\"text/javascript\"></script>\r\n");
        }
        else
        {
            Response.Redirect("error.aspx?error=dataload");
        }
    }
    #endregion

    #region 写入留言
    private void DataWrite()
    {
        // The body must be non-blank and at most 255 characters. A missing body field makes Trim
        // throw.
        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null && Request.Form["body"].Trim() != "" && Request.Form["body"].Length <= 255)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // INSERT ... SELECT ... FROM Member adds one row per Member row matching the name and
            // password, so wrong credentials insert nothing and raise no error.
            Command.CommandText = "Insert Into Remark (Articleid,MemberName,RemarkBody,Face,MemberIP) Select ?,?,?,?,? From Member Where MemberName=? And MemberPass=?";
            // OleDb binds ? placeholders by position, so these must be added in placeholder order;
            // their names play no part in matching.
            Command.Parameters.AddWithValue("@Articleid", Convert.ToInt32(Request.Form["id"]));
            Command.Parameters.AddWithValue("@MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.Parameters.AddWithValue("@RemarkBody", TextFormat.InMultiLine(Request.Form["body"], 255, false));
            // A missing face or remote address is stored as an empty string.
            Command.Parameters.AddWithValue("@Face", Request.Form["face"] ?? "");
            Command.Parameters.AddWithValue("@MemberIP", Request.ServerVariables["REMOTE_ADDR"] ?? "");
            Command.Parameters.AddWithValue("@Name", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.Parameters.AddWithValue("@MemberPass", TextFormat.InString(Request.Cookies["MemberPass"].Value));
            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // The redirect happens even when nothing was inserted, and it echoes the raw form id.
        Response.Redirect("remark.aspx?id=" + Request.Form["id"]);
    }
    #endregion
}
