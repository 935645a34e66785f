/*
 * Lists keyword rows from the aKey table twenty to a page, sorted by KeyName, and lets an admin
 * with the "Article" right delete the checked rows in one postback. On first load DataLoad builds
 * the paging links, binds the grid from a reader and sets up the header and the delete prompt.
 * DeleteBtn_Click removes the checked keys, writes a log row and redirects, so the list is rebuilt
 * by a fresh first load.
 */
using System;
using System.Data.OleDb;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using WebPagedDataSet.OleDb;

using WebPagedLink;

using HtmlTextFormat;

public partial class Admin_Admin_Key : System.Web.UI.Page
{
    /// <summary>
    /// Link HTML built in DataLoad, so both stay null on postbacks.
    /// </summary>
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Article"))
        {
            if (!Page.IsPostBack) DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        PagedDataSet MyPaged = new PagedDataSet(DataProvider.ConnectionString);
        // A missing "page" value converts to 0, and a non-numeric one throws FormatException.
        MyPaged.DataSource("aKey", "Keyid", "*", "KeyName", PagedDataSet.SortBy.Asc, 20, Convert.ToInt32(Request.QueryString["page"]));
        NextPrev = PagedLink.GetNextPrev("admin_key.aspx", MyPaged.PageCount, MyPaged.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_key.aspx", MyPaged.PageCount, MyPaged.CurrentPage, false, true);
        // The grid reads the open reader during DataBind, so the connection must stay open until
        // binding ends.
        MyPaged.Connection.Open();
        KeyGrid.DataSource = MyPaged.SelectCommand.ExecuteReader();
        KeyGrid.DataKeyField = "Keyid";
        KeyGrid.AutoGenerateColumns = false;
        KeyGrid.DataBind();
        MyPaged.Connection.Close();
        MyPaged.Dispose();
        
        Header.Title = ApplicationInfo.ApplicationName + " - 管理关键字";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, @"	<script language=""javascript"" src=""../JScript/CheckAll.js"" type=""text/javascript""></script>
");

        DeleteBtn.OnClientClick="return confirm('执行后不可还原，确实要删除吗？')";

        // Keeps the grid's rows out of view state to shrink the page.
        KeyGrid.Controls[0].EnableViewState=false;
        DeleteBtn.EnableViewState=false;
    }
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        // Keys gather with a leading comma: checking keys 3 and 7 gives ",3,7", which TrimStart
        // makes "3,7". Null means nothing was checked, so no database work is done.
        string DeleteKeyid=null;
        foreach (DataGridItem Item in KeyGrid.Items)
        {
            CheckBox TempCheckBox=(CheckBox)Item.FindControl("KeyChk");
            if (TempCheckBox.Checked)
                DeleteKeyid=DeleteKeyid+","+KeyGrid.DataKeys[Item.ItemIndex];
        }
        if (DeleteKeyid != null)
        {
            OleDbConnection Connection=new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command=new OleDbCommand();
            Command.Connection=Connection;
            Command.CommandText="Delete From aKey Where Keyid in ("+DeleteKeyid.TrimStart(new Char[]{','})+")";
            Connection.Open();
            Command.ExecuteNonQuery();
            // Reads the MemberName cookie and throws if it is absent.
            Command.CommandText="Insert Into Logs (MemberName,LogContent) Values('"+TextFormat.InString(Request.Cookies["MemberName"].Value)+"','删除关键字')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }
        // Always redirects without a page number, whether or not anything was deleted.
        Response.Redirect("admin_key.aspx");
    }
    /// <summary>
    /// Helper for markup binding that hands the text and count to TextFormat.OutString with its
    /// flag set.
    /// </summary>
    protected static string Format(string instr, int Count)
    {
        return TextFormat.OutString(instr, Count, true);
    }
    protected void KeyGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Only data rows get the hover class swap.
        if (e.Item.ItemType!=ListItemType.Footer && e.Item.ItemType!=ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"]="this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"]="this.className='tdbg'";
        }
    }
}
