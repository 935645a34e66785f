/*
 * Shows news topics ten per page, newest Topicid first, each followed by its articles.
 * PagedDataSet fetches the requested page of aTopic, and a copy of that table is placed in a local
 * DataSet. The page's Topicids are joined into an IN list to load their articles into a second
 * table. A relation on Topicid lets TopicList nest the articles under their topics, and PagedLink
 * builds the next/previous and numeric page links from PageCount and CurrentPage.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

/// <summary>
/// 新闻专题前台模块
/// </summary>
public partial class Topic : System.Web.UI.Page
{
    protected string ClassName;
    protected string NextPrev;
    protected string Pagination;

    /// <summary>
    /// 初始页面加载
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    /// <summary>
    /// 专题内容
    /// </summary>
    private void DataLoad()
    {
        int PageIndex;
        // A missing page parameter also leaves PageIndex at 0.
        Int32.TryParse(Request.QueryString["page"], out PageIndex);     // 非数字的页码按第一页显示
        PagedDataSet Data = new PagedDataSet(DataProvider.ConnectionString);
        Data.DataSource("aTopic", "Topicid", "Topicid,Topic,AddTime", "Topicid", PagedDataSet.SortBy.Desc, 10, PageIndex);  //实例化
        Data.DataBind();
        Data.PagedTable.TableName = "Topic";
        DataSet Topic = new DataSet();
        // Copying detaches the rows from Data, which is disposed later while the Topic set is
        // still in use.
        Topic.Tables.Add(Data.PagedTable.Copy());
        NextPrev = PagedLink.GetNextPrev("topic.aspx", Data.PageCount, Data.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("topic.aspx", Data.PageCount, Data.CurrentPage, false, true);
        // An empty page skips the article query and leaves TopicList unbound; the paging links and
        // header are still produced.
        if (Topic.Tables["Topic"].Rows.Count > 0)
        {
            string TopicidList = null;
            for (int i = 0; i < Topic.Tables["Topic"].Rows.Count; i++)
            {
                // This builds a list with a leading comma, such as ",12,9,4", which TrimStart
                // turns into "12,9,4" for the IN clause.
                TopicidList += "," + Topic.Tables["Topic"].Rows[i]["Topicid"].ToString();
            }
            OleDbConnection Conn = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Comm = new OleDbCommand();
            Comm.Connection = Conn;
            Comm.CommandText = "Select Articleid,Title,AddTime,HighLight,Topicid From Article Where Topicid In (" + TopicidList.TrimStart(',') + ") Order By Articleid";
            OleDbDataAdapter Adapter = new OleDbDataAdapter();
            Adapter.SelectCommand = Comm;
            Adapter.Fill(Topic, "Article");
            Conn.Dispose();
            Comm.Dispose();
            Adapter.Dispose();
            DataColumn Dparent = Topic.Tables["Topic"].Columns["Topicid"];
            DataColumn Dchild = Topic.Tables["Article"].Columns["Topicid"];
            // Every article row was selected by a Topicid from this page, so each child row has a
            // parent and the relation can be added.
            Topic.Relations.Add("Relation_Article", Dparent, Dchild);
            TopicList.DataSource = Topic.Tables["Topic"].DefaultView;
            TopicList.DataBind();
        }
        Data.Dispose();
        Topic.Dispose();
        //页头
        Header.Title = ApplicationInfo.ApplicationName + " - 新闻专题";
        HeaderTextInfo Text = new HeaderTextInfo();
        Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
        Text.GetDefaultHeader(this, null);
        EnableViewState = false;
    }

    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, Time, HighLight);
    }
}
