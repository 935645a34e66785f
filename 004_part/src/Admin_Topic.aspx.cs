/*
 * Lists aTopic rows 20 to a page, highest Topicid first, with next/previous and numbered page
 * links. It also lets an admin delete a topic. Page_Load checks access with "Class". A delete
 * removes the topic row, sets Topicid to 0 in Article and Article_nc for any rows that used it,
 * writes a log row, and then reloads the list.
 */
using System;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using HtmlTextFormat;

public partial class Admin_Admin_Topic : Page
{
    /// <summary>
    /// HTML link fragments from PagedLink, written out by the page markup.
    /// </summary>
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Class"))
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        PagedDataSet DataSet = new PagedDataSet(DataProvider.ConnectionString);
        // The arguments are table, key, columns, sort field, sort direction, page size and page
        // number. A missing "page" value converts to 0.
        DataSet.DataSource("aTopic", "Topicid", "*", "Topicid",
            PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
        NextPrev = PagedLink.GetNextPrev("admin_topic.aspx", DataSet.PageCount, DataSet.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_topic.aspx", DataSet.PageCount, DataSet.CurrentPage, false, true);

        DataSet.Connection.Open();
        // The grid is bound straight to a live reader, so the connection stays open until DataBind
        // has read it.
        TopicGrid.DataSource = DataSet.SelectCommand.ExecuteReader();
        TopicGrid.DataKeyField = "Topicid";
        TopicGrid.AutoGenerateColumns = false;
        TopicGrid.DataBind();
        DataSet.Connection.Close();
        DataSet.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 专题管理";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // Controls[0] is the grid's inner table; view state is turned off on that table only.
        TopicGrid.Controls[0].EnableViewState = false;
    }
    protected void TopicGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;

            Connection.Open();
            // The topic id comes from DataKeys at the clicked row's index; this uses the Topicid
            // key field set in DataLoad.
            Command.CommandText = "Delete From aTopic Where Topicid=" + Convert.ToInt32(TopicGrid.DataKeys[e.Item.ItemIndex]);
            Command.ExecuteNonQuery();
            // Articles that pointed at the deleted topic are reset to 0 in both article tables.
            Command.CommandText = "Update Article Set Topicid=0 Where Topicid=" + Convert.ToInt32(TopicGrid.DataKeys[e.Item.ItemIndex]);
            Command.ExecuteNonQuery();
            Command.CommandText = "Update Article_nc Set Topicid=0 Where Topicid=" + Convert.ToInt32(TopicGrid.DataKeys[e.Item.ItemIndex]);
            Command.ExecuteNonQuery();
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除新闻专题')";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // This runs for every command, not only Delete, and reloads the list as a fresh GET.
        Response.Redirect("admin_topic.aspx");
    }
    protected void TopicGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Header and footer rows are skipped; the other rows get hover styling and a delete
        // confirmation.
        if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";

            LinkButton DeleteBtn = (LinkButton)e.Item.FindControl("DeleteBtn");
            // If the user cancels the dialog, confirm returns false, which stops the postback.
            DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        }
    }
}
