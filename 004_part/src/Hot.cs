/*
 * Builds the hot-news page, which lists each top-level class from aClass with the ten most-hit
 * articles from that class and all of its subclasses. For each parent, DataLoad seeds the shared
 * ClassidList field with the parent id, and GetChildClass recursively appends descendant ids found
 * in NavigateTree.InfinityTree. The articles are then queried with that id list and appended to
 * one Article table. A relation on Parentid lets ClassList nest the article rows under their
 * top-level class.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;
using WebSiteMapTree;
using System.Data.OleDb;

/// <summary>
/// 热点新闻前台模块
/// </summary>
public partial class Hot : System.Web.UI.Page
{
    private string ClassidList;

    /// <summary>
    /// 初始页面加载
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }
    private void DataLoad()
    {
        OleDbConnection Conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand Comm = new OleDbCommand();
        Comm.Connection = Conn;
        Comm.CommandText = "Select Classid,ClassName From aClass Where Depth=0 Order By Orderid";
        OleDbDataAdapter Adapter = new OleDbDataAdapter();
        Adapter.SelectCommand = Comm;
        DataSet NewsDataSet = new DataSet();
        Adapter.Fill(NewsDataSet, "ParentClass");
        // When InfinityTree has no rows, no articles are loaded and ClassList is never bound, but
        // the page header is still set.
        if (NavigateTree.InfinityTree.Rows.Count > 0)
        {
            for (int i = 0; i < NewsDataSet.Tables["ParentClass"].Rows.Count; i++)
            {
                // ClassidList is reset here for each parent, so ids never leak between parents.
                // For example, parent 3 with child 7, whose own child is 9, ends as "3,7,9".
                ClassidList = NewsDataSet.Tables["ParentClass"].Rows[i]["Classid"].ToString();
                GetChildClass(Convert.ToInt32(NewsDataSet.Tables["ParentClass"].Rows[i]["Classid"]));
                // The parent id is selected as a constant Parentid column, so an article filed
                // under a subclass still points at its top-level class. Changing Comm also changes
                // the adapter's SelectCommand, because it is the same object.
                Comm.CommandText = "Select Top 10 Articleid,Classid,Title,AddTime,HighLight,Hits,RemarkNum," + NewsDataSet.Tables["ParentClass"].Rows[i]["Classid"] + " As Parentid From Article Where Classid in (" + ClassidList + ") Order By Hits Desc,Articleid Desc";
                // Each Fill appends to the same Article table, so Top 10 applies per parent rather
                // than overall.
                Adapter.Fill(NewsDataSet, "Article");
            }
            DataColumn Dparent = NewsDataSet.Tables["ParentClass"].Columns["Classid"];
            DataColumn Dchild = NewsDataSet.Tables["Article"].Columns["Parentid"];
            // Every Parentid value comes from a ParentClass row, so each child row finds its
            // parent and adding the relation succeeds.
            NewsDataSet.Relations.Add("Relation_Article", Dparent, Dchild);
            ClassList.DataSource = NewsDataSet.Tables["ParentClass"].DefaultView;
            ClassList.DataBind();
        }
        Conn.Dispose();
        Comm.Dispose();
        Adapter.Dispose();
        NewsDataSet.Dispose();
        //页头
        Header.Title = ApplicationInfo.ApplicationName + " - 热点新闻";
        HeaderTextInfo Text = new HeaderTextInfo();
        Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
        Text.GetDefaultHeader(this, null);
        EnableViewState = false;
    }
    private void GetChildClass(int pid)
    {
        for (int j = 0; j < NavigateTree.InfinityTree.Rows.Count; j++)
        {
            // A depth-first walk: every row is scanned at each level, and each match recurses on
            // its own Classid.
            if (Convert.ToInt32(NavigateTree.InfinityTree.Rows[j]["Parentid"]) == pid)
            {
                ClassidList = ClassidList + "," + NavigateTree.InfinityTree.Rows[j]["Classid"];
                GetChildClass(Convert.ToInt32(NavigateTree.InfinityTree.Rows[j]["Classid"]));
            }
        }
    }

    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, Time, HighLight);
    }
    protected static string GetClassLink(int Pageid, string PageTitle, bool target)
    {
        return TextConvert.GetClassLink(Pageid, PageTitle, target);
    }
}
