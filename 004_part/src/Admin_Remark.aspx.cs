/*
 * Serves the admin page that lists all comments newest first, twenty per page, and deletes the
 * checked ones. Page_Load checks the "Article" permission and binds only on the first request.
 * DeleteBtn_Click reads the checked rows' Remarkid keys from the grid, deletes those rows, logs
 * the action under the MemberName cookie and redirects back to the list.
 */
using System;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using HtmlTextFormat;

/// <summary>
///		评论管理类
/// </summary>
public partial class Admin_Admin_Remark : System.Web.UI.Page
{
    /// <summary>
    ///		数字分页
    /// </summary>
    protected string Pagination;

    /// <summary>
    ///		上下页
    /// </summary>
    protected string NextPrev;

    /// <summary>
    ///		页载入时执行 
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Comments are gated by the same "Article" permission as the news list.
        if (AdminCheck.Check(this, "Article"))
        {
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
        PagedDataSet data = new PagedDataSet(DataProvider.ConnectionString);
        // Unlike the article list, no filter argument is passed. The call takes the table, key,
        // all columns, sort column, descending order, 20 per page, and the requested page (0 when
        // missing).
        data.DataSource("Remark", "Remarkid", "*", "Remarkid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));

        this.NextPrev = PagedLink.GetNextPrev("admin_remark.aspx", data.PageCount, data.CurrentPage, true); //上下页
        this.Pagination = PagedLink.GetNumericPages("admin_remark.aspx", data.PageCount, data.CurrentPage, false, true); //数字分页

        // The grid binds straight from a data reader, so the connection must stay open until
        // DataBind has read every row; it is closed only afterwards.
        data.Connection.Open();
        this.RemarkGrid.DataSource = data.SelectCommand.ExecuteReader();
        this.RemarkGrid.DataKeyField = "Remarkid";
        this.RemarkGrid.AutoGenerateColumns = false;
        this.RemarkGrid.DataBind();
        data.Connection.Close();
        data.Dispose();

        this.DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        this.Header.Title = ApplicationInfo.ApplicationName + " - 管理评论";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "	<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");

        // Turning off view state for the grid's first child control and for the button reduces
        // page state.
        this.RemarkGrid.Controls[0].EnableViewState = false;
        this.DeleteBtn.EnableViewState = false;
    }

    /// <summary>
    ///		单击删除按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // Keys accumulate as ",4,9". Null skips all database work.
        string RemarkChkList = null;

        foreach (DataGridItem ItemInfo in this.RemarkGrid.Items)
        {
            CheckBox RemarkChk = (CheckBox)ItemInfo.FindControl("RemarkChk");
            if (RemarkChk.Checked)
                RemarkChkList += "," + this.RemarkGrid.DataKeys[ItemInfo.ItemIndex];
        }

        if (RemarkChkList!=null)
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            // TrimStart gives Remarkid in (4,9).
            Command.CommandText = "Delete From Remark Where Remarkid in (" + RemarkChkList.TrimStart(',') + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            // Reusing the command for the log works because the delete added no parameters, so the
            // single ? takes MemberName.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除新闻评论')";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        Response.Redirect("admin_remark.aspx");
    }

    /// <summary>
    ///		标题格式化
    /// </summary>
    /// <param name="instr">输入字符串</param>
    /// <param name="Count">字符长度</param>
    /// <returns>返回输出字符串</returns>
    protected static string Format(string instr, int Count)
    {
        // Forwards the text and Count to TextFormat.OutString, with true as the third argument.
        return TextFormat.OutString(instr, Count, true);
    }

    /// <summary>
    ///		绑定数据行时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void RemarkGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows are excluded; all other rows swap between the tdbg-dark and tdbg
        // classes on hover.
        if (e.Item.ItemType != ListItemType.Header & e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
