/*
 * Lists the admin log table 20 rows a page, highest Logid first, and lets a user with the
 * "Maintain" right delete checked entries or clear the whole table. Only entries more than one day
 * old are removed. Each deletion that removes rows adds its own log entry. Page_Load binds the
 * grid only on the first request. Each button handler creates the shared Connection and Command
 * fields, runs its SQL and redirects to admin_logs.aspx, so the list is rebuilt by a fresh
 * request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using static Common;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using HtmlTextFormat;

public class Admin_Admin_Logs : System.Web.UI.Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    protected string Pagination;
    protected string NextPrev;
    protected DataGrid LogsGrid;
    protected Button DeleteBtn;
    protected Button DeleteAllBtn;
    protected HtmlForm TableForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Maintain"))
        {
            // Postbacks come only from the two buttons, whose handlers redirect, so the grid is
            // bound only on a plain request.
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        PagedDataSet Pds = new PagedDataSet(DataProvider.ConnectionString);
        // The page number comes from the "page" query string, and a missing value converts to 0.
        Pds.DataSource("Logs", "Logid", "*", "Logid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
        // Both link strings are built from PageCount and CurrentPage, before any rows are read.
        NextPrev = PagedLink.GetNextPrev("admin_logs.aspx", Pds.PageCount, Pds.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_logs.aspx", Pds.PageCount, Pds.CurrentPage, false, true);
        Pds.Connection.Open();
        // The reader needs an open connection, so the connection is closed only after DataBind has
        // read every row.
        LogsGrid.DataSource = Pds.SelectCommand.ExecuteReader();
        // DataKeyField lets DeleteBtn_Click map each checked row back to its Logid through
        // DataKeys.
        LogsGrid.DataKeyField = "Logid";
        LogsGrid.AutoGenerateColumns = false;
        LogsGrid.DataBind();
        Pds.Connection.Close();
        Pds.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 管理日志";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");
        //生成前再次确认删除
        DeleteBtn.OnClientClick = "return confirm('本次操作将被记录，确实要删除吗？')";
        DeleteAllBtn.OnClientClick = "return confirm('本次操作将被记录，确实要删除吗？')";

        //取消相应控件的ViewState
        LogsGrid.Controls[0].EnableViewState = false;
        DeleteBtn.EnableViewState = false;
        DeleteAllBtn.EnableViewState = false;
    }
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        string LogIdArray = null;
        // The ids are collected with a leading comma. Checked keys 7 and 9 give ",7,9", which
        // TrimStart turns into "7,9". A null list means nothing was checked, and no SQL runs.
        foreach (DataGridItem Item in LogsGrid.Items)
        {
            CheckBox LogChk = (CheckBox)Item.FindControl("LogChk");
            if (LogChk.Checked)
                LogIdArray += "," + LogsGrid.DataKeys[Item.ItemIndex];
        }
        if (LogIdArray != null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Even checked entries are removed only when their day difference from now is above 1.
            // An entry from three days ago (3) goes, but one from yesterday (1) stays.
            Command.CommandText = "Delete From Logs Where Logid in (" + LogIdArray.TrimStart(',') + ") And Datediff('D',ExecuteTime,Now())>1";
            Connection.Open();
            //写入管理日志
            if (Command.ExecuteNonQuery() > 0)
            {
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','删除管理日志')";
                Command.ExecuteNonQuery();
            }
            Connection.Dispose();
            Command.Dispose();
        }

        // Redirecting reloads the page as a plain request, so the grid shows the entries that
        // remain.
        Response.Redirect("admin_logs.aspx");
    }
    protected void DeleteAllBtn_Click(object sender, EventArgs e)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // Clearing uses the same age rule over the whole table, so recent entries survive "delete
        // all".
        Command.CommandText = "Delete From Logs Where Datediff('D',ExecuteTime,Now())>1";
        Connection.Open();
        //写入管理日志
        if (Command.ExecuteNonQuery() > 0)
        {
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','清空管理日志')";
            Command.ExecuteNonQuery();
        }
        Connection.Dispose();
        Command.Dispose();

        Response.Redirect("admin_logs.aspx");
    }

    protected void LogsGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Every row except the header and footer swaps between the tdbg-dark and tdbg classes
        // while the mouse is over it.
        if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
