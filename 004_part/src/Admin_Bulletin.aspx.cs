/*
 * Lists bulletins for an administrator in a paged grid and deletes the rows that are ticked.
 * Page_Load lets the request through only if AdminCheck grants the "Bulletin" right, and it binds
 * data only on the first request. DataLoad reads a 20-row page from aBulletin, newest Bulletinid
 * first, and fills the link strings that the markup prints. DeleteBtn_Click collects the keys of
 * the ticked rows, deletes them in one statement, writes a log row, and redirects so the list is
 * rebuilt.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using HtmlTextFormat;

public partial class Admin_Admin_Bulletin : System.Web.UI.Page
{
    /// <summary>
    /// DataLoad fills this with numbered page links for the markup to print, and NextPrev with
    /// previous/next links.
    /// </summary>
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (AdminCheck.Check(this, "Bulletin"))
        {
            if (this.Page.IsPostBack == false) this.DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //数据加载
    private void DataLoad()
    {
        PagedDataSet PDS = new PagedDataSet(DataProvider.ConnectionString);
        // The page number comes from the query string; Convert.ToInt32 turns a missing value into
        // 0.
        PDS.DataSource("aBulletin", "Bulletinid", "*", "Bulletinid", PagedDataSet.SortBy.Desc, 20,
            Convert.ToInt32(Request.QueryString["page"]));
        NextPrev = PagedLink.GetNextPrev("admin_bulletin.aspx", PDS.PageCount, PDS.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_bulletin.aspx", PDS.PageCount, PDS.CurrentPage, false, true);
        try
        {
            // The reader is bound while the connection is open, and the finally block disposes PDS
            // even if binding throws.
            PDS.Connection.Open();
            BulletinGrid.DataSource = PDS.SelectCommand.ExecuteReader();
            BulletinGrid.DataKeyField = "Bulletinid";
            BulletinGrid.AutoGenerateColumns = false;
            BulletinGrid.DataBind();
            PDS.Connection.Close();
        }
        finally
        {
            PDS.Dispose();
        }

        Header.Title = ApplicationInfo.ApplicationName + " - 公告管理";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" "
            + "type=\"text/javascript\"></script>\r\n");
        // The browser asks for confirmation and cancels the postback if the user declines.
        DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        BulletinGrid.Controls[0].EnableViewState = false;
        DeleteBtn.EnableViewState = false;
    }

    protected void DeleteBtn_Click(object sender, System.EventArgs e)
    {
        string DeleteID = null;

        foreach (DataGridItem MyItem in BulletinGrid.Items)
        {
            CheckBox MyCheckBox = (CheckBox)MyItem.FindControl("BulletinChk");

            if (MyCheckBox.Checked)
            {
                // If rows with keys 5 and 9 are ticked, this builds ",5,9", and TrimStart below
                // turns it into "5,9"; if nothing is ticked, DeleteID stays null and no SQL runs.
                DeleteID = DeleteID + "," + BulletinGrid.DataKeys[MyItem.ItemIndex];
            }
        }

        if (DeleteID != null)
        {
            OleDbConnection MyConnection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand MyCommand = new OleDbCommand();
            MyCommand.Connection = MyConnection;
            MyCommand.CommandText = "Delete From aBulletin Where Bulletinid in (" + DeleteID.TrimStart(',') + ")";
            MyConnection.Open();
            MyCommand.ExecuteNonQuery();
            // The log row records the member name from the MemberName cookie after the delete, on
            // the same connection.
            MyCommand.CommandText = "Insert Into Logs (MemberName,LogContent) Values('"
                + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','删除公告')";
            MyCommand.ExecuteNonQuery();
            MyConnection.Dispose();
            MyCommand.Dispose();
        }
        // The page always redirects, so a fresh GET runs DataLoad again with the current rows.
        Response.Redirect("admin_bulletin.aspx");
    }

    //判断是否过期
    protected static string GetEnd(object EndDate)
    {
        // Subtracting today's date from the end date gives whole days: an end date of yesterday
        // gives -1 and shows "Yes", while today gives 0 and shows "No".
        if ((Convert.ToDateTime(EndDate) - System.DateTime.Today).Days < 0)
            return "<span style='color: Red'>Yes</span>";
        return "<span style='color: #00cc33'>No</span>";
    }

    protected void BulletinGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {
        // Header and footer rows are skipped, so only data rows switch CSS class on hover.
        if (e.Item.ItemType != ListItemType.Footer && e.Item.ItemType != ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
