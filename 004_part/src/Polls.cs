/*
 * Lists polls twenty per page from the aPoll table and turns each row's per-option vote counts
 * into one total before binding the rows to PollGrid. Paging links come from the page count and
 * current page that the data set reports after DataBind, so that call must run first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

/// <summary>
/// 调查投票前台模块
/// </summary>
public partial class Polls : System.Web.UI.Page
{
    protected string Pagination;
    protected string NextPrev;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        PagedDataSet Data = new PagedDataSet(DataProvider.ConnectionString);
        // A missing page parameter converts to 0, and a non-numeric one throws.
        Data.DataSource("aPoll", "Voteid", "Voteid,VoteTitle,VoteNum", "Voteid", PagedDataSet.SortBy.Asc, 20, Convert.ToInt32(Request.QueryString["page"]));  //实例化
        Data.DataBind();
        NextPrev = PagedLink.GetNextPrev("polls.aspx", Data.PageCount, Data.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("polls.aspx", Data.PageCount, Data.CurrentPage, false, true);
        for (int i = 0; i < Data.PagedTable.Rows.Count; i++)
        {
            int VoteSum = 0;
            // VoteNum stores one count per line, and each line must parse as an integer. For
            // "3\n5\n2" the total is 10, which is written back into the same column.
            string[] VoteNum = Data.PagedTable.Rows[i]["VoteNum"].ToString().Split('\n');
            foreach (string VoteNumber in VoteNum)
            {
                VoteSum += Convert.ToInt32(VoteNumber);
            }
            Data.PagedTable.Rows[i]["VoteNum"] = VoteSum;
        }
        PollGrid.DataSource = Data.PagedTable;
        PollGrid.AutoGenerateColumns = false;
        PollGrid.DataBind();
        // The data set is disposed only after the grid has bound its table.
        Data.Dispose();
        //页头
        Header.Title = ApplicationInfo.ApplicationName + " - 网站调查";
        HeaderTextInfo Text = new HeaderTextInfo();
        Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
        Text.GetDefaultHeader(this, null);
        EnableViewState = false;
    }

    protected void PollGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {
        // Only item rows get the hover class swap, so the header and footer keep their own style.
        if (e.Item.ItemType != ListItemType.Footer && e.Item.ItemType != ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
