/*
 * An admin page that lists links 20 rows per page, fills in each row's member id by matching
 * member names, and lets the admin mark checked links as passed or delete them, writing a log row
 * for each action. Page_Load checks admin rights and binds only on the first request. On a
 * postback the button handlers read the checked rows' keys from the grid, run their update or
 * delete and then redirect back, so DataLoad runs again on a fresh request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using static Common;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using HtmlTextFormat;

public class Admin_Admin_Link : System.Web.UI.Page
{
    /// <summary>
    /// Each database method reassigns and disposes these, so nothing in them carries over to
    /// another method or request.
    /// </summary>
    private OleDbConnection Connection;
    private OleDbCommand Command;
    protected string Pagination;
    protected string NextPrev;
    protected DataGrid LinkGrid;
    protected Button LinkChkBtn;
    protected Button DeleteBtn;
    protected HtmlForm TableForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        // When the check fails, the request is redirected and nothing is bound.
        if (AdminCheck.Check(this, "Link"))
        {
            // On postback the grid is not rebound, so the click handlers read the items and
            // checkbox states already posted.
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        PagedDataSet Pds = new PagedDataSet(DataProvider.ConnectionString);
        // Convert.ToInt32 turns a missing page parameter into 0, and a non-numeric one throws
        // FormatException.
        Pds.DataSource("aLink", "Linkid", "Linkid,LinkName,LinkUrl,LinkRemark,LinkLogo,MemberName,LinkPassed", "LinkName", PagedDataSet.SortBy.Asc, 20, Convert.ToInt32(Request.QueryString["page"]));
        Pds.DataBind();
        NextPrev = PagedLink.GetNextPrev("admin_link.aspx", Pds.PageCount, Pds.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_link.aspx", Pds.PageCount, Pds.CurrentPage, false, true);

        //取相应的MemberID号
        DataTable Dt = new DataTable();
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Memberid,MemberName,Groupid From Member";
        OleDbDataAdapter Da = new OleDbDataAdapter();
        Da.SelectCommand = Command;
        Da.Fill(Dt);
        Connection.Dispose();
        Command.Dispose();
        Da.Dispose();

        // Every paged row is compared with every member, at most 20 rows times the member count.
        // When names repeat, the last matching member wins. A row with no match keeps a null
        // Memberid.
        Pds.PagedTable.Columns.Add("Memberid", typeof(int));
        for (int i = 0; i < Pds.PagedTable.Rows.Count; i++)
        {
            for (int j = 0; j < Dt.Rows.Count; j++)
            {
                if (Pds.PagedTable.Rows[i]["MemberName"].ToString() == Dt.Rows[j]["MemberName"].ToString())
                    Pds.PagedTable.Rows[i]["Memberid"] = Dt.Rows[j]["Memberid"];
            }
        }
        Dt.Dispose();

        LinkGrid.DataSource = Pds.PagedTable;
        // Setting Linkid as the key field lets both click handlers read each row's id through
        // DataKeys by ItemIndex.
        LinkGrid.DataKeyField = "Linkid";
        LinkGrid.AutoGenerateColumns = false;
        LinkGrid.DataBind();
        Pds.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 友情链接管理";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");
        //生成前再次确认删除
        DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";

        //取消相应控件的ViewState
        LinkGrid.Controls[0].EnableViewState = false;
        LinkChkBtn.EnableViewState = false;
        DeleteBtn.EnableViewState = false;
    }
    protected void LinkChkBtn_Click(object sender, EventArgs e)
    {
        // The ids build up as ",3,7", and TrimStart turns that into "3,7" for the IN list. If it
        // stays null, no row was checked and no SQL runs.
        string LinkIdArray = null;
        foreach (DataGridItem Item in LinkGrid.Items)
        {
            CheckBox LinkChk = (CheckBox)Item.FindControl("LinkChk");
            if (LinkChk.Checked)
                LinkIdArray += "," + LinkGrid.DataKeys[Item.ItemIndex];
        }
        if (LinkIdArray != null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Update aLink Set LinkPassed=true Where Linkid in (" + LinkIdArray.TrimStart(',') + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            //写入管理日志
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','审核友情链接')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }

        // The redirect always happens, checked or not, and it drops the page parameter, so the
        // list reloads from its default page.
        Response.Redirect("admin_link.aspx");
    }
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // Rows are collected the same way as in LinkChkBtn_Click: ",3,7" is trimmed to "3,7", and
        // a null result means nothing is deleted or logged.
        string LinkIdArray = null;
        foreach (DataGridItem Item in LinkGrid.Items)
        {
            CheckBox LinkChk = (CheckBox)Item.FindControl("LinkChk");
            if (LinkChk.Checked)
                LinkIdArray += "," + LinkGrid.DataKeys[Item.ItemIndex];
        }
        if (LinkIdArray != null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Delete From aLink Where Linkid in (" + LinkIdArray.TrimStart(',') + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            //写入管理日志
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','删除友情链接')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }

        Response.Redirect("admin_link.aspx");
    }
    /// <summary>
    /// 获取Logo
    /// </summary>
    protected string GetLogo(object Logo)
    {
        // A DBNull logo returns null, so the cell shows no image.
        if (Logo != DBNull.Value)
        {
            string LogoUrl = Logo.ToString();
            string[] LogoArray = LogoUrl.Split('/');
            // HtmlEncode does not cover apostrophes here, so they are replaced because the src
            // attribute is quoted with single quotes.
            string src = HttpUtility.HtmlEncode(LogoUrl).Replace("'", "&#39;");
            // A path whose first segment is "upload" in any case gets "../" in front, as the
            // JScript include does. So "Upload/a.gif" becomes "../Upload/a.gif", while an absolute
            // URL is used unchanged.
            if (LogoArray[0].ToLower() == "upload")
                return "<img alt='友情链接' src='../" + src + "' width='88' height='31' />";
            else
                return "<img alt='友情链接' src='" + src + "' width='88' height='31' />";
        }
        else
            return null;
    }

    protected void LinkGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Only header and footer are skipped, so every other item type gets the hover class
        // switch.
        if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
