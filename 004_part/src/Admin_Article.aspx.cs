/*
 * Serves the admin page that lists news articles twenty per page, optionally filtered by category
 * id or by title keyword from the query string. Page_Load checks the "Article" permission and, on
 * the first request only, calls DataLoad to fill the grid, paging links, category drop-down and
 * header. The delete and move handlers read the checked rows' Articleid values from the grid's
 * DataKeys, change the Article table, write a Logs row under the MemberName cookie, and redirect
 * to the bare list page. The HTML button deletes generated page files from the application root
 * instead.
 */
using System;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.IO;
using System.Web.UI.WebControls;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using WebSiteMapTree;
using HtmlTextFormat;

/// <summary>
///		新闻管理类
/// </summary>
public partial class Admin_Admin_Article : System.Web.UI.Page
{
    /// <summary>
    ///		OleDb连接
    /// </summary>
    private OleDbConnection Connection;

    /// <summary>
    ///		OleDb命令
    /// </summary>
    private OleDbCommand Command;

    /// <summary>
    ///		数字分页
    /// </summary>
    protected string Pagination;

    /// <summary>
    ///		上下页
    /// </summary>
    protected string NextPrev;

    /// <summary>
    ///		页面参数列表
    /// </summary>
    protected string UrlParameter;

    /// <summary>
    ///		页载入时执行 
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A failed permission check sends the user to AdminCheck.RedirectPage before any data is
        // read.
        if (AdminCheck.Check(this, "Article"))
        {
            // Binding only on the first request means postbacks do not query again, so the click
            // handlers work on the rows the user actually saw and checked.
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    /// <summary>
    ///		DataBinder数据绑定方法
    /// </summary>
    private void DataLoad()
    {
        // Stays null when neither filter applies, which lists every article and also makes
        // PageParameter null below.
        string SqlCondition = null;

        // The category id wins over the keyword, and an id of 0 or below falls through to the
        // keyword test; non-numeric id text makes Convert.ToInt32 throw. For the keyword, spaces
        // become %, so "big news" gives Title Like '%big%news%', which matches "big" followed
        // later by "news".
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0) //按分类查询
            SqlCondition = "Classid=" + Convert.ToInt32(Request.QueryString["id"]);
        else if (Request.QueryString["keyword"] != null && Request.QueryString["keyword"].Trim() != "") //按关键字查询
            SqlCondition = "Title Like '%" + TextFormat.InString(Request.QueryString["keyword"]).Replace(" ", "%") + "%'";

        PagedDataSet data = new PagedDataSet(DataProvider.ConnectionString);
        // The arguments are the table, key column, selected columns, filter, sort column and
        // direction, page size 20, and the requested page; a missing page parameter converts to 0.
        data.DataSource("Article", "Articleid", "Articleid,Classid,Title,AddTime,ImgNews", SqlCondition, "Articleid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
        data.DataBind();

        // Rebuilds the active filter as a URL parameter so the paging links keep it. With id=5 the
        // links carry "id=5"; keyword "a b" becomes "keyword=a+b"; with no filter they carry
        // nothing.
        string PageParameter = SqlCondition == null ? null : SqlCondition.StartsWith("Classid=") ? "id=" + Convert.ToInt32(Request.QueryString["id"]) : "keyword=" + Server.UrlEncode(Request.QueryString["keyword"]);
        this.NextPrev = PagedLink.GetNextPrev("admin_article.aspx", PageParameter, data.PageCount, data.CurrentPage, true); //上下页
        this.Pagination = PagedLink.GetNumericPages("admin_article.aspx", PageParameter, data.PageCount, data.CurrentPage, false, true); //数字分页
        // Exposes the current query string, without its leading '?', as one encoded url parameter.
        // It is null when the request has no query string.
        this.UrlParameter = Request.Url.Query == string.Empty ? null : "&url=" + Server.UrlEncode(Request.Url.Query.TrimStart('?')); //当前提交页面参数

        // ClassName is not read from the Article table. It is filled by matching each row's
        // Classid against NavigateTree.InfinityTree, and stays DBNull when no category matches.
        data.PagedTable.Columns.Add("ClassName", typeof(System.String)); //分类名称字段
        for (int i=0; i < data.PagedTable.Rows.Count; i++)
        {
            // The inner scan does not stop at the first match, so if a Classid appeared twice, the
            // last name found would win.
            for (int j=0; j < NavigateTree.InfinityTree.Rows.Count; j++)
            {
                if (Convert.ToInt32(data.PagedTable.Rows[i]["Classid"]) == Convert.ToInt32(NavigateTree.InfinityTree.Rows[j]["Classid"]))
                    data.PagedTable.Rows[i]["ClassName"] = NavigateTree.InfinityTree.Rows[j]["ClassName"];
            }
        }

        // One item is added per category row, so Items[i] is the item just added. Categories whose
        // CanAdd is false get value 0, which ChangeClassBtn_Click treats as "no target".
        for (int i=0; i<NavigateTree.InfinityTree.Rows.Count; i++)
        {
            this.ClassDrop.Items.Add(NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
            this.ClassDrop.Items[i].Value = Convert.ToBoolean(NavigateTree.InfinityTree.Rows[i]["CanAdd"]) ? NavigateTree.InfinityTree.Rows[i]["Classid"].ToString() : "0";
        }
        // The prompt item is inserted at index 0 with value 0 after the loop, which shifts every
        // category item down by one.
        this.ClassDrop.Items.Insert(0, "转移分类");
        this.ClassDrop.Items[0].Value = "0";

        this.ArticleGrid.DataSource = data.PagedTable;
        // DataKeyField makes each row's Articleid available through DataKeys, which the button
        // handlers read on postback.
        this.ArticleGrid.DataKeyField = "Articleid";
        // With auto-generation off, only explicitly declared columns render.
        this.ArticleGrid.AutoGenerateColumns = false;
        this.ArticleGrid.DataBind();

        // The dataset is disposed only after the grid has bound its rows.
        data.Dispose();
        // The postback runs only if the browser's confirm returns true.
        this.DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        this.UpdateHtmlBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        this.Header.Title = ApplicationInfo.ApplicationName + " - 新闻管理";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "	<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");

        // Turning off view state for the grid's first child control and for the three buttons
        // shrinks the page state.
        this.ArticleGrid.Controls[0].EnableViewState = false;
        this.DeleteBtn.EnableViewState = this.ChangeClassBtn.EnableViewState = this.UpdateHtmlBtn.EnableViewState = false;
    }

    /// <summary>
    ///		单击删除按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // Checked keys accumulate as ",12,15". Null means nothing was checked, and the database is
        // left alone.
        string ArticleChkList = null;

        foreach (DataGridItem ItemInfo in this.ArticleGrid.Items)
        {
            CheckBox ArticleChk = (CheckBox)ItemInfo.FindControl("ArticleChk");
            if (ArticleChk.Checked)
                ArticleChkList += "," + this.ArticleGrid.DataKeys[ItemInfo.ItemIndex];
        }

        if (ArticleChkList!=null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // TrimStart drops the leading comma, giving Articleid in (12,15).
            Command.CommandText = "Delete From Article Where Articleid in (" + ArticleChkList.TrimStart(',') + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            // The same command is reused for the log row. No parameters were added for the delete,
            // so the single ? binds MemberName.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除新闻')";
            // Request.Cookies returns null for a missing MemberName cookie, and reading .Value
            // would then throw.
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // The redirect runs whether or not anything was deleted, and it drops any filter or page
        // from the URL.
        Response.Redirect("admin_article.aspx");
    }

    /// <summary>
    ///		单击批量转移按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void ChangeClassBtn_Click(object sender, EventArgs e)
    {
        // Value 0 marks the prompt item or a category with CanAdd false, so in that case nothing
        // is moved.
        if (Convert.ToInt32(this.ClassDrop.SelectedValue) != 0)
        {
            string ArticleChkList = null;
            foreach (DataGridItem ItemInfo in this.ArticleGrid.Items)
            {
                CheckBox ArticleChk = (CheckBox)ItemInfo.FindControl("ArticleChk");
                if (ArticleChk.Checked)
                    ArticleChkList += "," + this.ArticleGrid.DataKeys[ItemInfo.ItemIndex];
            }

            if (ArticleChkList!=null)
            {
                Connection = new OleDbConnection(DataProvider.ConnectionString);
                Command = new OleDbCommand();
                Command.Connection = Connection;
                // The target category comes from the drop-down. For example, Classid=7 is applied
                // to Articleid in (12,15).
                Command.CommandText = "Update Article Set Classid=" + Convert.ToInt32(this.ClassDrop.SelectedValue) + " Where Articleid in (" + ArticleChkList.TrimStart(',') + ")";
                Connection.Open();
                Command.ExecuteNonQuery();
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'转移新闻')";
                Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
                Command.ExecuteNonQuery();
                Connection.Dispose();
                Command.Dispose();
            }
        }
        Response.Redirect("admin_article.aspx");
    }

    /// <summary>
    ///		单击更新Html文件按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void UpdateHtmlBtn_Click(object sender, EventArgs e)
    {
        // GetFiles without arguments lists only the top level of the application root, not its
        // subfolders.
        DirectoryInfo MyDir = new DirectoryInfo(Request.PhysicalApplicationPath);
        // Matches "n", then digits, then an optional "p" and more digits, then ".html", in either
        // case; n25.html and n25p3.html both match. IsMatch is unanchored, so any name that merely
        // contains such a run also matches.
        string myPattern = "n\\d+p?\\d*\\.html";
        Regex HtmlFileRegex = new Regex(myPattern, RegexOptions.IgnoreCase);

        foreach (FileInfo MyFile in MyDir.GetFiles())
        {
            if (HtmlFileRegex.IsMatch(MyFile.Name)) //正则表达式匹配后删除文件
                MyFile.Delete();
        }
        Response.Redirect("admin_article.aspx");
    }

    /// <summary>
    ///		标题格式化
    /// </summary>
    /// <param name="instr">输入字符串</param>
    /// <param name="Count">字符长度</param>
    /// <returns>返回输出字符串</returns>
    protected static string Format(string instr, int Count)
    {
        // Passes the text and Count straight to TextFormat.OutString, with true as the third
        // argument.
        return TextFormat.OutString(instr, Count, true);
    }

    /// <summary>
    ///		绑定数据行时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void ArticleGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows are skipped; every other row type, pager rows included, gets
        // hover handlers that swap its CSS class between tdbg-dark and tdbg. The single &
        // evaluates both sides and gives the same result as &&.
        if (e.Item.ItemType != ListItemType.Header & e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
