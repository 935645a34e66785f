/*
 * Lists aPoll rows 20 per page in ascending Voteid order for admins who pass AdminCheck for
 * "Bulletin". Each row's VoteNum is replaced by its total before the grid binds. DeleteBtn_Click
 * collects the grid keys of rows whose PollChk box is ticked, deletes those rows in one statement
 * and logs the action. PollGrid_ItemDataBound adds hover styling to the data rows.
 */
using System;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

public partial class Admin_Admin_Poll : Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    protected string Pagination;
    protected string NextPrev;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Bulletin"))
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
        // The page number comes from the "page" query string; Convert.ToInt32 turns a missing
        // value into 0.
        DataSet.DataSource("aPoll", "Voteid", "*", "Voteid",
            PagedDataSet.SortBy.Asc, 20, Convert.ToInt32(Request.QueryString["page"]));
        DataSet.DataBind();
        NextPrev = PagedLink.GetNextPrev("admin_poll.aspx", DataSet.PageCount, DataSet.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("admin_poll.aspx", DataSet.PageCount, DataSet.CurrentPage, false, true);

        int TotalVoteNum;
        string[] VoteNumArray;
        for (int i = 0; i < DataSet.PagedTable.Rows.Count; i++)
        {
            TotalVoteNum = 0;
            // VoteNum holds one count per line. For example, "3\n5\n2" is split into three parts
            // and summed to 10, and that total overwrites the cell only in the in-memory table.
            VoteNumArray = DataSet.PagedTable.Rows[i]["VoteNum"].ToString().Split('\n');
            foreach (string VoteNum in VoteNumArray)
                TotalVoteNum += Convert.ToInt32(VoteNum);
            DataSet.PagedTable.Rows[i]["VoteNum"] = TotalVoteNum;
        }

        PollGrid.DataSource = DataSet.PagedTable;
        PollGrid.DataKeyField = "Voteid";
        PollGrid.AutoGenerateColumns = false;
        PollGrid.DataBind();
        DataSet.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 投票管理";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");
        DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";

        PollGrid.Controls[0].EnableViewState = false;
        DeleteBtn.EnableViewState = false;
    }
    protected void DeleteBtn_Click(object sender, EventArgs e)
    {
        CheckBox PollChk;
        // The list stays null until a box is ticked, and each ticked key adds ",key". For example,
        // keys 4 and 9 give ",4,9", which TrimStart reduces to "4,9".
        string VoteidList = null;
        foreach (DataGridItem PollItem in PollGrid.Items)
        {
            PollChk = (CheckBox)PollItem.FindControl("PollChk");
            if (PollChk.Checked)
                VoteidList += "," + PollGrid.DataKeys[PollItem.ItemIndex];
        }
        // When nothing is ticked, no database work is done, but the page still reloads.
        if (VoteidList != null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The keys come from PollGrid.DataKeys, which holds the Voteid values bound at load
            // time.
            Command.CommandText = "Delete From aPoll Where Voteid in (" + VoteidList.TrimStart(',') + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            // No parameters were added for the delete, so the command can be reused without
            // clearing them.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除调查项目')";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        Response.Redirect("admin_poll.aspx");
    }
    protected void PollGrid_ItemDataBound(object source, DataGridItemEventArgs e)
    {
        // Header and footer rows are skipped; every other row swaps between the tdbg-dark and tdbg
        // classes on hover.
        if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
