/*
 * Shows the latest articles per top-level class: each Depth 0 class gets up to NewsNum articles
 * drawn from itself and every descendant class in the navigation tree. All article rows go into
 * one Article table, tagged with their top class id and linked to the class table by a relation.
 * The whole DataSet is cached under "LastNews", so later loads skip the database. ClassidList is
 * state shared between DataLoad and the recursive GetChildClass.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.Profile;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Controls_LastNewsList : UserControl {
    
    protected DataList ArticleList;
    
    /// <summary>
    /// Comma-separated id list for the current top-level class; it is reset for each class before
    /// GetChildClass appends to it.
    /// </summary>
    private string ClassidList;
    
    protected new DefaultProfile Profile {
        get {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new Global ApplicationInstance {
        get {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        if ((Cache["LastNews"] != null)) {
            // The cached path binds the ParentClass table itself rather than the DefaultView that
            // the fresh path uses.
            ArticleList.DataSource = ((DataSet)(Cache["LastNews"])).Tables["ParentClass"];
            ArticleList.DataBind();
        }
        else {
            DataSet ds = new DataSet();
            OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandText = "Select Classid,ClassName,ClassPic,ClassSummary From aClass Where Depth=0 Order By Orderid";
            OleDbDataAdapter oda = new OleDbDataAdapter();
            oda.SelectCommand = cmd;
            oda.Fill(ds, "ParentClass");
            // With no top-level classes nothing is bound or cached, so the next load queries
            // again.
            if ((ds.Tables["ParentClass"].Rows.Count > 0)) {
                for (int i = 0; (i < ds.Tables["ParentClass"].Rows.Count); i = (i + 1)) {
                    ClassidList = ds.Tables["ParentClass"].Rows[i]["Classid"].ToString();
                    // Example: top class 3 with child 5, which has child 8, leaves ClassidList as
                    // "3,5,8" before the query runs.
                    GetChildClass(System.Convert.ToInt32(ds.Tables["ParentClass"].Rows[i]["Classid"]));
                    // The top class id is selected as a constant Parentid column, so every article
                    // row records which class it was fetched for, even when it belongs to a
                    // descendant.
                    cmd.CommandText = ("Select Top " 
                                + (Common.ConfigInfo.NewsNum + (" Articleid,Title,AddTime,HighLight," 
                                + (ds.Tables["ParentClass"].Rows[i]["Classid"] + (" As Parentid From Article Where Classid in (" 
                                + (ClassidList + ") Order By Articleid Desc"))))));
                    // Each Fill appends to the same Article table, opening and closing the
                    // connection itself.
                    oda.Fill(ds, "Article");
                }
                DataColumn parentColumn = ds.Tables["ParentClass"].Columns["Classid"];
                DataColumn childColumn = ds.Tables["Article"].Columns["Parentid"];
                // The relation constraints require unique Classid values in ParentClass; every
                // Parentid constant matches one, since each comes from those rows.
                ds.Relations.Add("Relation_Article", parentColumn, childColumn);
                Cache["LastNews"] = ds.Copy();
                ArticleList.DataSource = ds.Tables["ParentClass"].DefaultView;
                ArticleList.DataBind();
            }
            conn.Dispose();
            cmd.Dispose();
            oda.Dispose();
            ds.Dispose();
        }
        this.EnableViewState = false;
    }
    
    /// <summary>
    /// Walks the tree depth-first, appending each child of Pid and then that child's own children
    /// to ClassidList.
    /// </summary>
    private void GetChildClass(int Pid) {
        // Parentid links must not loop back on themselves, or the recursion never ends.
        for (int i = 0; (i < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count); i = (i + 1)) {
            if ((System.Convert.ToInt32(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Parentid"]) == Pid)) {
                ClassidList = (ClassidList 
                            + ("," + WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"]));
                this.GetChildClass(System.Convert.ToInt32(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"]));
            }
        }
    }
    
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight) {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
    
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight) {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, Time, HighLight);
    }
    
    protected static string GetNewsImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width) {
        return TextConvert.GetNewsImgLink(Pageid, PageTitle, TitleImg, Height, Width);
    }
    
    protected static string GetClassLink(int Pageid, string PageTitle, bool target) {
        return TextConvert.GetClassLink(Pageid, PageTitle, target);
    }
    
    /// <summary>
    /// Two GetClassImgLink overloads forward to TextConvert; this one passes no size.
    /// </summary>
    protected static string GetClassImgLink(int Pageid, string PageTitle, string TitleImg, bool target) {
        return TextConvert.GetClassImgLink(Pageid, PageTitle, TitleImg, target);
    }
    
    protected static string GetClassImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width, bool target) {
        return TextConvert.GetClassImgLink(Pageid, PageTitle, TitleImg, Height, Width, target);
    }
}
