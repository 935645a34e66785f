/*
 * Shows guestbook messages twenty per page, newest Messageid first, to admins who pass the
 * "Maintain" check, and deletes the checked ones with one statement. DataLoad binds MessageGrid
 * directly to a data reader over the PagedDataSet's select command, opening and closing that
 * object's own connection around the bind. DeleteBtn_Click collects the DataKeys of checked rows
 * into a comma list, deletes them, logs the action and redirects, which reloads the list.
 */
using System;
using System.Data.OleDb;
using System.Web.UI.WebControls;

using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

public partial class Admin_Admin_Message : System.Web.UI.Page
{
    protected string Pagination;

    protected string NextPrev;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Maintain"))
        {
            if (!Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    private void DataLoad()
    {

        PagedDataSet PagedTable = new PagedDataSet(DataProvider.ConnectionString);
        // A missing page parameter is passed as 0, since Convert.ToInt32(null) returns 0.
        PagedTable.DataSource("GuestBook", "Messageid", "*", "Messageid", PagedDataSet.SortBy.Desc, 20,
                                Convert.ToInt32(Request.QueryString["page"]));

        NextPrev = PagedLink.GetNextPrev("admin_message.aspx",
                                           PagedTable.PageCount, PagedTable.CurrentPage, true);

        Pagination = PagedLink.GetNumericPages("admin_message.aspx",
                                               PagedTable.PageCount, PagedTable.CurrentPage, false, true);

        // The reader is consumed inside DataBind, so the connection is closed only after binding.
        PagedTable.Connection.Open();
        MessageGrid.DataSource = PagedTable.SelectCommand.ExecuteReader();
        MessageGrid.DataKeyField = "Messageid";
        MessageGrid.AutoGenerateColumns = false;
        MessageGrid.DataBind();
        PagedTable.Connection.Close();

        PagedTable.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 管理网站留言";

        HeaderTextInfo.Initialization();
        // Besides the admin header, a script tag for CheckAll.js is written into the page head.
        HeaderTextInfo.GetAdminHeader(this,
                                       "\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");

        DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";

        MessageGrid.Controls[0].EnableViewState = false;
        DeleteBtn.EnableViewState = false;
    }

    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // Starts null; each checked row appends ",id", e.g. rows 7 and 9 give ",7,9", trimmed to
        // "7,9" for the IN list.
        string MessageidList = null;
        foreach (DataGridItem MessageItem in MessageGrid.Items)
        {
            CheckBox MessageChk = (CheckBox)MessageItem.FindControl("MessageChk");

            if (MessageChk.Checked)
            {
                MessageidList += "," + MessageGrid.DataKeys[MessageItem.ItemIndex];
            }
        }

        // Null means no box was checked, so no SQL runs and the page just reloads.
        if (MessageidList != null)
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Delete From GuestBook Where Messageid in (" + MessageidList.TrimStart(',') + ")";

            Connection.Open();
            Command.ExecuteNonQuery();

            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                  TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                  "','删除网站留言信息')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }

        Response.Redirect("admin_message.aspx");
    }

    /// <summary>
    /// Used by the grid markup; passes the text and length to TextFormat.OutString with true.
    /// </summary>
    protected static string Format(string instr, int Count)
    {
        return TextFormat.OutString(instr, Count, true);
    }

    protected void MessageGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Data rows switch CSS class on hover; header and footer rows are left alone.
        if (e.Item.ItemType != ListItemType.Footer && e.Item.ItemType != ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
