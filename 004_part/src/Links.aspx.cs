/*
 * Lists approved links, twenty per page and sorted by name, through PagedDataSet, and builds the
 * previous/next and numbered page links from its page count. When the MemberName and MemberPass
 * cookies match a Member row, that member's Groupid is kept in Group, which CanEdit checks for
 * each row. A Memberid column is then added to the paged table by matching each link's MemberName
 * against all members, and the grid is bound to the result.
 */
using System;
using static Common;
using System.Data;
using System.Data.OleDb;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

/// <summary>
/// Links 的摘要说明
/// </summary>
public partial class Links : System.Web.UI.Page
{
    /// <summary>
    /// Stays 0 unless the cookie credentials match a member; a value of 1 lets CanEdit offer
    /// editing on every row.
    /// </summary>
    private int Group;
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        OleDbConnection OleDbConn = new OleDbConnection(DataProvider.ConnectionString);
        PagedDataSet LinkPagedDs = new PagedDataSet(OleDbConn);
        // A missing page parameter converts to 0 before it reaches PagedDataSet.
        LinkPagedDs.DataSource("aLink", "Linkid", "Linkid,LinkName,LinkUrl,LinkRemark,LinkLogo,MemberName", "LinkPassed=true", "LinkName", PagedDataSet.SortBy.Asc, 20, Convert.ToInt32(Request.QueryString["page"]));
        LinkPagedDs.DataBind();
        NextPrev = PagedLink.GetNextPrev("links.aspx", LinkPagedDs.PageCount, LinkPagedDs.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("links.aspx", LinkPagedDs.PageCount, LinkPagedDs.CurrentPage, false, true);
        OleDbCommand OleDbCmd = new OleDbCommand();
        OleDbCmd.Connection = OleDbConn;
        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null)
        {
            OleDbCmd.CommandText = @"Select Groupid From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'";
            OleDbConn.Open();
            OleDbDataReader OleDbReader = OleDbCmd.ExecuteReader();
            if (OleDbReader.Read())
            {
                Group = Convert.ToInt32(OleDbReader.GetValue(0));
            }
            // The reader must be released before the same command and connection run the member
            // query below.
            OleDbReader.Dispose();
        }
        DataTable MemberDt = new DataTable();
        OleDbCmd.CommandText = @"Select Memberid,MemberName,Groupid From Member";
        OleDbDataAdapter OleDbAdapter = new OleDbDataAdapter();
        OleDbAdapter.SelectCommand = OleDbCmd;
        // Fill opens the connection itself when the cookie branch did not, and loads every member
        // into memory for the name match.
        OleDbAdapter.Fill(MemberDt);
        OleDbConn.Dispose();
        OleDbCmd.Dispose();
        OleDbAdapter.Dispose();
        LinkPagedDs.PagedTable.Columns.Add("Memberid", System.Type.GetType("System.Int32"));
        // Each link row is compared with every member row; when several members share a name the
        // last match wins, and a link whose MemberName matches nobody keeps DBNull in Memberid.
        for (int I = 0; I < LinkPagedDs.PagedTable.Rows.Count; I++)
        {
            for (int i = 0; i < MemberDt.Rows.Count; i++)
            {
                if (LinkPagedDs.PagedTable.Rows[I]["MemberName"].ToString() == MemberDt.Rows[i]["MemberName"].ToString())
                {
                    LinkPagedDs.PagedTable.Rows[I]["Memberid"] = MemberDt.Rows[i]["Memberid"];
                }
            }
        }
        LinkGrid.DataSource = LinkPagedDs.PagedTable;
        LinkGrid.AutoGenerateColumns = false;
        LinkGrid.DataBind();
        LinkPagedDs.Dispose();
        Header.Title = ApplicationInfo.ApplicationName + " - 友情链接";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        EnableViewState = false;
    }

    protected string GetLogo(object Logo)
    {
        // A DBNull logo returns null, so the cell renders nothing; otherwise the stored path is
        // attribute-encoded into a fixed 88x31 image.
        if (Logo != DBNull.Value)
            return @"<img alt='Logo' src='" + System.Web.HttpUtility.HtmlAttributeEncode(Logo.ToString()) + "' width='88' height='31'>";
        else
            return null;
    }

    protected string CanEdit(object Name)
    {
        // The edit label appears for group 1, or when the MemberName cookie exactly equals the
        // row's member name.
        if (Group == 1 || (Request.Cookies["MemberName"] != null && Request.Cookies["MemberName"].Value == Name.ToString()))
            return "修改";
        else
            return null;
    }

    protected void LinkGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {
        // Hover class swapping is attached to every item type except header and footer.
        if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer && e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
