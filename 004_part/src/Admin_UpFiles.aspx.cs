/*
 * Lists the files in the UpLoad folder one level above this page, newest AddDate first, twenty per
 * page, and deletes the checked files from disk. FilesInfo.FilesDataBind is called before
 * FilesTable is read, and the table is paged in memory with PagedDataSource. Deletion reads each
 * checked row's FileName literal and removes that file if it still exists. It then writes one Logs
 * row, whatever was selected.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebPagedLink;
using WebFilesTable;
using HtmlTextFormat;

/// <summary>
///		上传管理类
/// </summary>
public partial class Admin_Admin_UpFiles : System.Web.UI.Page
{
    /// <summary>
    ///		上下页
    /// </summary>
    protected string NextPrev;

    /// <summary>
    ///		数字分页
    /// </summary>
    protected string Pagination;
    
    /// <summary>
    ///		页载入时执行 
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // File maintenance requires the "Maintain" permission.
        if (AdminCheck.Check(this, "Maintain"))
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
        FilesInfo MyFile = new FilesInfo();
        MyFile.FilesDataBind(Server.MapPath("../UpLoad"));

        PagedDataSource objPaged = new PagedDataSource();
        DataView objView = MyFile.FilesTable.DefaultView;
        // PagedDataSource pages over the sorted DataView, so page 1 holds the newest files.
        objView.Sort = "AddDate Desc";
        objPaged.DataSource = objView;
        objPaged.AllowPaging = true;
        objPaged.PageSize = 20;

        // Clamps the 1-based page number: a missing or 0 page becomes 1, and page 9 with 3 pages
        // becomes 3. The lower clamp runs before the upper one.
        int CurrentPage = Convert.ToInt32(Request.QueryString["page"]);
        CurrentPage = CurrentPage < 1 ? 1 : CurrentPage;
        CurrentPage = CurrentPage > objPaged.PageCount ? objPaged.PageCount : CurrentPage;
        // CurrentPageIndex is 0-based, hence the minus one.
        objPaged.CurrentPageIndex = CurrentPage - 1;

        this.FilesGrid.DataSource = objPaged;
        this.FilesGrid.AutoGenerateColumns = false;
        // DataBind runs after CurrentPageIndex is set, so only that page's slice is bound.
        this.FilesGrid.DataBind();

        // The links use the clamped page number, not the raw query value.
        this.NextPrev = PagedLink.GetNextPrev("admin_upfiles.aspx", objPaged.PageCount, CurrentPage, true); //上下页
        this.Pagination = PagedLink.GetNumericPages("admin_upfiles.aspx", objPaged.PageCount, CurrentPage, false, true); //数字分页
        this.DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        this.Header.Title = ApplicationInfo.ApplicationName + " - 上传管理";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "	<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");

        this.DeleteBtn.EnableViewState = false;
    }

    /// <summary>
    ///		单击删除按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // The name from each checked row is joined to ../UpLoad/, and the Exists check skips files
        // that are already gone.
        foreach (DataGridItem ItemInfo in this.FilesGrid.Items)
        {
            CheckBox FileChk = (CheckBox)ItemInfo.FindControl("FileChk");
            if (FileChk.Checked)
            {
                Literal FileName = (Literal)ItemInfo.FindControl("FileName");
                if (File.Exists(Server.MapPath("../UpLoad/" + FileName.Text)))
                    File.Delete(Server.MapPath("../UpLoad/" + FileName.Text));
            }
        }

        // The log row is written even when no box was checked.
        OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除文件')";
        Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
        Connection.Open();
        Command.ExecuteNonQuery();
        Connection.Dispose();
        Command.Dispose();
        Response.Redirect("admin_upfiles.aspx");
    }

    /// <summary>
    ///		绑定数据行时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void FilesGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Every row except the header and footer gets the tdbg-dark/tdbg hover swap.
        if (e.Item.ItemType != ListItemType.Header & e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
