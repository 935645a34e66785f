/*
 * Runs a keyword search over articles and lists the matches with the keywords highlighted. Every
 * request fills the category options from NavigateTree and sets a default prompt. A search runs
 * only when the keyword is not blank and where is title, content or author. The keyword is split
 * on spaces into KeyWordArray. The HeighLight helpers read that array while NewsList binds, so it
 * is set before any binding happens. An optional positive id limits results to one Classid, and
 * the prompt is replaced by a result count or a no-results message.
 */
using HtmlTextFormat;
using System;
using System.Data.OleDb;
using System.Text;
using System.Web;
using WebPagedDataSet.OleDb;
using WebPagedLink;
using WebSiteMapTree;
using static Common;

public partial class Search : System.Web.UI.Page
{
    protected string SelectOptions;
    protected string ArticleSearch;
    protected string Pagination;
    protected string NextPrev;
    /// <summary>
    /// Stays null when no search ran in this request.
    /// </summary>
    private string[] KeyWordArray;
    #region 定义处理页面
    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        ArticleSearch = "请输入搜索内容";
        StringBuilder sb = new StringBuilder();
        // The OptionTree column of every row is joined into one string for the category select
        // list.
        for (int i = 0; i < NavigateTree.InfinityTree.Rows.Count; i++)
        {
            sb.Append(NavigateTree.InfinityTree.Rows[i]["OptionTree"]);
        }
        SelectOptions = sb.ToString();
        if (Request.QueryString["keyword"] != null && Request.QueryString["keyword"].Trim() != "")
        {
            // where is inserted into the SQL as a column name, so only these three values are
            // accepted. Any other value skips the search and keeps the default prompt.
            if (Request.QueryString["where"] == "title" || Request.QueryString["where"] == "content" || Request.QueryString["where"] == "author")
            {
                // Consecutive spaces produce empty entries in the array.
                KeyWordArray = Request.QueryString["keyword"].Split(' ');
                string ClassidString = null;
                string TextParams = null;
                // A positive id adds a Classid condition to the query and &id= to the paging
                // links.
                if (Convert.ToInt32(Request.QueryString["id"]) > 0)
                {
                    ClassidString = "Classid=" + Convert.ToInt32(Request.QueryString["id"]) + " And ";
                    TextParams = "&id=" + Convert.ToInt32(Request.QueryString["id"]);
                }
                string ParamStr = "keyword=" + Server.UrlEncode(Request.QueryString["keyword"]) + "&where=" + Request.QueryString["where"];
                // Spaces become %, so the words must appear in the given order. For example,
                // keyword "red car", where=title and id=5 gives Classid=5 And title Like
                // '%red%car%', assuming InString leaves those words unchanged.
                string SqlStr = ClassidString + Request.QueryString["where"] + " Like '%" + TextFormat.InString(Request.QueryString["keyword"]).Replace(" ", "%") + "%'";
                string Field = "Articleid,Title,Summary,AddTime,Hits"; 
                PagedDataSet PageSet = new PagedDataSet(DataProvider.ConnectionString);
                PageSet.DataSource("Article", "Articleid", Field, SqlStr, "Articleid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
                // RowsCount comes from DataSource. A reader is opened only when there are matches,
                // and PageSet is disposed in both cases.
                if (PageSet.RowsCount > 0)
                {
                    ArticleSearch = "共搜索到新闻&nbsp;<span style='color: black'>" + PageSet.RowsCount + "</span>&nbsp;条";
                    NextPrev = PagedLink.GetNextPrev("search.aspx", ParamStr + TextParams, PageSet.PageCount, PageSet.CurrentPage, true);
                    Pagination = PagedLink.GetNumericPages("search.aspx", ParamStr + TextParams, PageSet.PageCount, PageSet.CurrentPage, false, true);
                    PageSet.Connection.Open();
                    NewsList.DataSource = PageSet.SelectCommand.ExecuteReader();
                    NewsList.DataBind();
                    PageSet.Connection.Close();
                }
                else
                {
                    ArticleSearch = "没有符合搜索条件的新闻";
                }
                PageSet.Dispose();
            }
        }
        // The header is set after any search, whether or not one ran.
        Header.Title = ApplicationInfo.ApplicationName + " - 新闻搜索";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        EnableViewState = false;
    }
    #endregion

    #region 取新闻连接文字
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
    #endregion

    #region 关键词高亮
    /// <summary>
    /// The target is /n{id}.aspx when Rewriter is on, or /shownews.aspx?id={id} otherwise. For
    /// example, id 42 gives ApplicationPath + "/n42.aspx". The title is shortened to Count through
    /// OutString before the keywords are highlighted, and GetNewImage adds a marker based on Time.
    /// </summary>
    protected string HeighLight(int Pageid, string PageTitle, int Count, DateTime Time)
    {
        return "<a href=\"" + ApplicationInfo.ApplicationPath + (ConfigInfo.Rewriter ? "/n" + Pageid + ".aspx" : "/shownews.aspx?id=" + Pageid) + "\" target=\"_blank\" title=\"" + PageTitle + "\">" + TextConvert.KeyWordHeighLight(TextFormat.OutString(PageTitle, Count, true), KeyWordArray) + "</a>" + TextConvert.GetNewImage(Time);
    }

    /// <summary>
    /// Highlights the keywords from KeyWordArray in any other bound text.
    /// </summary>
    protected string HeighLight(string instr)
    {
        return TextConvert.KeyWordHeighLight(instr, KeyWordArray);
    }
    #endregion
}
