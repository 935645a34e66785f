/*
 * Builds one page of 20 members, filtered by the gid or who query value, and binds it to
 * MemberGrid with a group name added to each row. DataLoad picks a where clause and a matching
 * query fragment, PagedDataSet fetches the page, and PagedLink builds next/prev and numbered links
 * that carry the same fragment. The whole Groups table is then read and joined onto the paged rows
 * in memory. MemberGroup, Pagination and NextPrev are read by the page markup after Page_Load.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

public partial class MemberList : System.Web.UI.Page
{
    /// <summary>
    /// Filter-switch link shown above the list; every branch of DataLoad sets it.
    /// </summary>
    protected string MemberGroup;
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    void DataLoad()
    {
        string strParam = null;
        string strWhere = null;
        // The branches are tested in order, with "admin" first, because the later tests call
        // Convert.ToInt32 on gid and would throw on that text. Any other non-numeric gid throws in
        // the second test, and a negative gid matches none of the gid branches, so the who branch
        // is tried next.
        if (Request.QueryString["gid"] != null && Request.QueryString["gid"] == "admin")
        {
            // "admin" lists every member whose Groupid is above zero.
            strWhere = "Groupid>0";
            MemberGroup = "<a href=\"memberlist.aspx\"><strong>查看所有会员</strong></a>";
            strParam = "gid=admin";
        }
        else if (Request.QueryString["gid"] != null && Convert.ToInt32(Request.QueryString["gid"]) > 0)
        {
            strWhere = "Groupid=" + Convert.ToInt32(Request.QueryString["gid"]);
            MemberGroup = "<a href=\"memberlist.aspx\"><strong>查看所有会员</strong></a>";
            strParam = "gid=" + Convert.ToInt32(Request.QueryString["gid"]);
        }
        else if (Request.QueryString["gid"] != null && Convert.ToInt32(Request.QueryString["gid"]) == 0)
        {
            // gid=0 selects members in group 0, and strParam keeps the filter so the paging links
            // stay on this group.
            strWhere = "Groupid=" + Convert.ToInt32(Request.QueryString["gid"]);
            MemberGroup = "<a href=\"memberlist.aspx\"><strong>查看所有会员</strong></a>";
            strParam = "gid=" + Convert.ToInt32(Request.QueryString["gid"]);
        }
        else if (Request.QueryString["who"] != null && Request.QueryString["who"].Trim() != "")
        {
            // Spaces in the search text become % wildcards, so "a b" matches any name containing
            // "a" followed anywhere later by "b". strParam carries the URL-encoded raw text so the
            // paging links repeat the search.
            strWhere = "MemberName Like '%" + TextFormat.InString(Request.QueryString["who"]).Replace(" ", "%") + "%'";
            MemberGroup = "<a href=\"memberlist.aspx\"><strong>查看所有会员</strong></a>";
            strParam = "who=" + Server.UrlEncode(Request.QueryString["who"]);
        }
        else
        {
            // With no filter, strWhere and strParam stay null.
            MemberGroup = "<a href=\"memberlist.aspx?gid=admin\"><strong>查看管理员</strong></a>";
        }
        DataTable GroupTable = new DataTable();
        OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
        string strFields = "Memberid,MemberName,LogTimes,Groupid,Email,HideEmail,AddDate,Sex,Vip,MemberLock";
        PagedDataSet MemberData = new PagedDataSet(Connection);
        // Sorts by Memberid descending with 20 rows per page. A missing page value reaches
        // PagedDataSet as 0, because Convert.ToInt32 of a null string returns 0.
        MemberData.DataSource("Member", "Memberid", strFields, strWhere, "Memberid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
        MemberData.DataBind();
        // strParam is passed so that next/prev and numbered links keep the current filter.
        NextPrev = PagedLink.GetNextPrev("memberlist.aspx", strParam, MemberData.PageCount, MemberData.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("memberlist.aspx", strParam, MemberData.PageCount, MemberData.CurrentPage, false, true);
        // GroupName is added after paging, so it is empty in every row until the loop below fills
        // it.
        MemberData.PagedTable.Columns.Add("GroupName", typeof(string));
        OleDbCommand Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Groupid,GroupName From Groups";
        OleDbDataAdapter Adapter = new OleDbDataAdapter();
        Adapter.SelectCommand = Command;
        // Fill opens and closes the connection itself, so the connection can be disposed right
        // after.
        Adapter.Fill(GroupTable);
        Connection.Dispose();
        Command.Dispose();
        Adapter.Dispose();
        // Each paged row is compared with every group, which is at most 20 × G comparisons for G
        // groups. If a Groupid appears twice in Groups, the last matching row's name wins.
        for (int i = 0; i < MemberData.PagedTable.Rows.Count; i++)
        {
            for (int m = 0; m < GroupTable.Rows.Count; m++)
            {
                if (Convert.ToInt32(MemberData.PagedTable.Rows[i]["Groupid"]) == Convert.ToInt32(GroupTable.Rows[m]["Groupid"]))
                {
                    MemberData.PagedTable.Rows[i]["GroupName"] = GroupTable.Rows[m]["GroupName"];
                }
            }
            // A row whose Groupid has no matching Groups row gets the fixed default group name.
            if (MemberData.PagedTable.Rows[i]["GroupName"] == DBNull.Value)
            {
                MemberData.PagedTable.Rows[i]["GroupName"] = "普通会员";
            }
        }
        MemberGrid.DataSource = MemberData.PagedTable;
        MemberGrid.AutoGenerateColumns = false;
        MemberGrid.DataBind();
        MemberData.Dispose();
        GroupTable.Dispose();
        Header.Title = ApplicationInfo.ApplicationName + " - 会员列表";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = Common.ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        EnableViewState = false;
    }

    /// <summary>
    /// Adds the hover class swap to data rows only; header and footer rows keep their style.
    /// </summary>
    protected void MemberGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {
        if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer && e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }

    /// <summary>
    /// A visible address becomes a mailto link: the href uses the attribute-encoded address, and
    /// the link text is shortened by TextFormat.OutString to Count. A hidden address shows the
    /// fixed placeholder text instead.
    /// </summary>
    protected static string GetEmail(string Email, bool HideEmail, int Count)
    {
        if (HideEmail == false)
        {
            return "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(Email) + "\" target=\"_blank\">" + TextFormat.OutString(Email, Count, true) + "</a>";
        }
        else
        {
            return "保密";
        }
    }
}
