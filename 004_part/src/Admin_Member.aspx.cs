/*
 * Lists members twenty per page, highest Memberid first, and lets an admin with Member rights
 * lock, toggle VIP or delete them. The query string picks the filter: gid=admin shows members with
 * Groupid above 0, a number of 0 or more shows one group, who searches names, and without these
 * all members are shown. Group names from the Groups table are joined in memory onto the page's
 * rows before MemberGrid is bound. Each grid command changes the database, writes a Logs row
 * naming the MemberName cookie and redirects, so the list is rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;

using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

public partial class Admin_Admin_Member : System.Web.UI.Page
{
    /// <summary>
    /// Shared by DataLoad and MemberGrid_ItemCommand; each use assigns new objects.
    /// </summary>
    private OleDbConnection Connection;

    private OleDbCommand Command;

    private OleDbDataReader DataReader;

    /// <summary>
    /// Link to the opposite view: all members while filtered, administrators otherwise.
    /// </summary>
    protected string MemberGroup;

    /// <summary>
    /// The current query string, URL-encoded after "&amp;url=", or null when there is none.
    /// </summary>
    protected string UrlParameter;

    protected string Pagination;

    protected string NextPrev;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Member"))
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
        string PageParameter = null;
        string sWhere = null;
        // "admin" is tested first because the numeric branches call Convert.ToInt32, which would
        // throw on it.
        if (Request.QueryString["gid"] != null && Request.QueryString["gid"] == "admin")
        {
            sWhere = "Groupid>0";
            MemberGroup = "<a href=\"admin_member.aspx\"><strong>查看所有会员</strong></a>";
            PageParameter = "gid=admin";
        }
        else if (Request.QueryString["gid"] != null && Convert.ToInt32(Request.QueryString["gid"]) > 0)
        {
            sWhere = "Groupid=" + Convert.ToInt32(Request.QueryString["gid"]);
            MemberGroup = "<a href=\"admin_member.aspx\"><strong>查看所有会员</strong></a>";
            PageParameter = "gid=" + Convert.ToInt32(Request.QueryString["gid"]);
        }
        else if (Request.QueryString["gid"] != null && Convert.ToInt32(Request.QueryString["gid"]) == 0)
        {
            sWhere = "Groupid=" + Convert.ToInt32(Request.QueryString["gid"]);
            MemberGroup = "<a href=\"admin_member.aspx\"><strong>查看所有会员</strong></a>";
            PageParameter = "gid=" + Convert.ToInt32(Request.QueryString["gid"]);
        }
        else if (Request.QueryString["who"] != null && Request.QueryString["who"].Trim() != "")
        {
            // Spaces in the search term become % wildcards, so the words match in order with
            // anything between them.
            sWhere = "MemberName Like '%" + TextFormat.InString(Request.QueryString["who"]).Replace(" ", "%") + "%'";
            MemberGroup = "<a href=\"admin_member.aspx\"><strong>查看所有会员</strong></a>";
            PageParameter = "who=" + Server.UrlEncode(Request.QueryString["who"]);
        }
        else
        {
            MemberGroup = "<a href=\"admin_member.aspx?gid=admin\"><strong>查看管理员</strong></a>";
        }

        // Url.Query includes the leading "?", which is trimmed first, e.g. ?gid=3&page=2 becomes
        // &url=gid%3d3%26page%3d2.
        UrlParameter = Request.Url.Query != string.Empty ? "&url=" + Server.UrlEncode(Request.Url.Query.TrimStart('?')) : null;

        PagedDataSet PagedTable = new PagedDataSet(DataProvider.ConnectionString);
        // A missing page parameter gives Convert.ToInt32(null), which is 0.
        PagedTable.DataSource("Member", "Memberid", "Memberid,MemberName,AddNum,Groupid,AddDate,Sex,Vip,MemberLock",
                                sWhere, "Memberid", PagedDataSet.SortBy.Desc, 20,
                                Convert.ToInt32(Request.QueryString["page"]));
        PagedTable.DataBind();

        NextPrev = PagedLink.GetNextPrev("admin_member.aspx", PageParameter,
                                           PagedTable.PageCount, PagedTable.CurrentPage, true);

        Pagination = PagedLink.GetNumericPages("admin_member.aspx", PageParameter,
                                               PagedTable.PageCount, PagedTable.CurrentPage, false, true);

        // A new, empty column that the join loop below fills for each row.
        PagedTable.PagedTable.Columns.Add("GroupName", typeof (string));

        DataTable GroupTable = new DataTable();

        // The whole Groups table is read once; Fill opens and closes the connection itself.
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Groupid,GroupName From Groups";

        OleDbDataAdapter Adapter = new OleDbDataAdapter();
        Adapter.SelectCommand = Command;
        Adapter.Fill(GroupTable);

        Connection.Dispose();
        Command.Dispose();
        Adapter.Dispose();

        // Each row is compared with every group, and a match copies the group name.
        for (int i = 0; i < PagedTable.PagedTable.Rows.Count; i++)
        {
            for (int j = 0; j < GroupTable.Rows.Count; j++)
            {
                if (Convert.ToInt32(PagedTable.PagedTable.Rows[i]["Groupid"]) == Convert.ToInt32(GroupTable.Rows[j]["Groupid"]))
                {
                    PagedTable.PagedTable.Rows[i]["GroupName"] = GroupTable.Rows[j]["GroupName"];
                }
            }

            // A row whose Groupid has no group keeps DBNull and gets the ordinary-member label.
            if (PagedTable.PagedTable.Rows[i]["GroupName"] == DBNull.Value)
            {
                PagedTable.PagedTable.Rows[i]["GroupName"] = "普通会员";
            }
        }
        GroupTable.Dispose();

        MemberGrid.DataSource = PagedTable.PagedTable;
        MemberGrid.DataKeyField = "Memberid";
        MemberGrid.AutoGenerateColumns = false;
        MemberGrid.DataBind();

        PagedTable.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 会员管理";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // Only the grid's child control drops view state, so the DataKeys kept by MemberGrid
        // itself still work in MemberGrid_ItemCommand.
        MemberGrid.Controls[0].EnableViewState = false;
    }

    protected void MemberGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        // DataKeys holds Memberid by item index, as set through DataKeyField in DataLoad.
        int MemberId = Convert.ToInt32(MemberGrid.DataKeys[e.Item.ItemIndex]);

        if (e.CommandName == "Lock")
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Not MemberLock flips the flag, so a second click undoes the first; the VIP branch
            // works the same way.
            Command.CommandText = "Update Member Set MemberLock=Not MemberLock Where Memberid=" + MemberId;

            Connection.Open();
            Command.ExecuteNonQuery();

            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                  TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                  "','冻结会员帐号')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }
        else if (e.CommandName == "VIP")
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Update Member Set VIP=Not VIP Where Memberid=" + MemberId;

            Connection.Open();
            Command.ExecuteNonQuery();

            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                  TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                  "','修改VIP会员')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }

            // 删除会员信息
        else if (e.CommandName == "Delete" && MemberId > 1)
        {
            // This branch is reached only for Memberid above 1, so member 1 cannot be deleted.
            // MemberName holds an SQL literal: the quoted name with quotes doubled, or the word
            // null if no row is found, so the clears below then match nothing.
            string MemberName = "null";
            int groupId = 0;

            Connection = new OleDbConnection(DataProvider.ConnectionString);

            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select MemberName,Groupid From Member Where Memberid=" + MemberId;

            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // Single quotes are doubled so the name can sit inside the quoted literal.
                MemberName = "'" + DataReader.GetString(0).Replace("'", "''") + "'";
                groupId = Convert.ToInt32(DataReader.GetValue(1));
            }
            DataReader.Close();

            // Name and group are read before the delete, since they are needed once the row is
            // gone.
            Command.CommandText = "Delete From Member Where Memberid=" + MemberId;
            Command.ExecuteNonQuery();

            // Authorship is cleared, not deleted, in articles, Article_nc, links, bulletins and
            // remarks.
            Command.CommandText = "Update Article Set AddUserName=null Where AddUserName=" + MemberName;
            Command.ExecuteNonQuery();

            Command.CommandText = "Update Article_nc Set AddUserName=null Where AddUserName=" + MemberName;
            Command.ExecuteNonQuery();

            Command.CommandText = "Update aLink Set MemberName=null Where MemberName=" + MemberName;
            Command.ExecuteNonQuery();

            Command.CommandText = "Update aBulletin Set MemberName=null Where MemberName=" + MemberName;
            Command.ExecuteNonQuery();

            Command.CommandText = "Update Remark Set MemberName=null Where MemberName=" + MemberName;
            Command.ExecuteNonQuery();

            // If the member was not found, groupId is still 0, and the group with id 0, if any, is
            // decremented.
            Command.CommandText = "Update Groups Set MemberNum=MemberNum-1 Where Groupid=" + groupId;
            Command.ExecuteNonQuery();

            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                  TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                  "','删除会员帐号')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }
        Response.Redirect("admin_member.aspx");
    }

    /// <summary>
    /// Used by the grid markup; passes the text and length to TextFormat.OutString with true.
    /// </summary>
    protected static string Format(string instr, int Count)
    {
        return TextFormat.OutString(instr, Count, true);
    }

    protected void MemberGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows are skipped; only data rows get hover styling and the delete
        // prompt.
        if (e.Item.ItemType != ListItemType.Footer && e.Item.ItemType != ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
            LinkButton Deletebutton = (LinkButton)e.Item.FindControl("DeleteBtn");
            // When the confirm dialog is cancelled it returns false and the postback stops.
            Deletebutton.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        }
    }
}
