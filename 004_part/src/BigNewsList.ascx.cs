/*
 * Renders two home-page lists. The first holds image articles flagged for the index; it is queried
 * on every load and shown in PictureRpt. The second holds text headlines, shown in ArticleRpt;
 * they are read once, labelled with class names from the shared navigation tree and kept in the
 * application cache under "BigNews". Each list switches to its empty-state control when its
 * repeater binds no items.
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

public class Controls_BigNewsList : UserControl {
    
    protected PlaceHolder NoPicturePH;
    
    protected Repeater PictureRpt;
    
    protected Literal NoArticleLit;
    
    protected Repeater ArticleRpt;
    
    /// <summary>
    /// Hides the base Profile with the same context object cast to DefaultProfile; a profile of any
    /// other type makes the cast throw.
    /// </summary>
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
        OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand cmd = new OleDbCommand();
        cmd.Connection = conn;
        // The row count comes from configuration and is spliced into the SQL text, so it must
        // render as a valid integer for Top.
        cmd.CommandText = ("Select Top " 
                    + (Common.ConfigInfo.TopImgNum + " Articleid,Title,HighLight,TitleImg From Article Where ImgNews=true And IndexTop=true Order By Articleid Desc"));
        conn.Open();
        // The reader needs the open connection, so binding has to finish before the Close below.
        PictureRpt.DataSource = cmd.ExecuteReader();
        PictureRpt.DataBind();
        conn.Close();
        PictureRpt.Visible = (PictureRpt.Items.Count != 0);
        NoPicturePH.Visible = !(PictureRpt.Visible);
        // A cached table skips the second query and the class-name lookup entirely; no expiry is
        // set on the entry, so changed headlines appear only once the cache drops it.
        if ((Cache["BigNews"] != null)) {
            ArticleRpt.DataSource = Cache["BigNews"];
            ArticleRpt.DataBind();
            ArticleRpt.Visible = (ArticleRpt.Items.Count != 0);
            NoArticleLit.Visible = !(ArticleRpt.Visible);
        }
        else {
            DataTable dt = new DataTable();
            cmd.CommandText = ("Select Top " 
                        + (Common.ConfigInfo.TopNewsNum + " Articleid,Classid,Title,AddTime,HighLight,IndexTop From Article Where ImgNews=false And (IndexTop=true Or HeadLine=true) Order By IndexTop,Articleid Desc"));
            // The connection was closed above; Fill opens it itself and closes it again when done.
            OleDbDataAdapter oda = new OleDbDataAdapter();
            oda.SelectCommand = cmd;
            oda.Fill(dt);
            oda.Dispose();
            dt.Columns.Add("ClassName", typeof(string));
            // For each headline, scans every navigation-tree row and copies ClassName where
            // Classid matches; with several matches the last one wins, and with none the column
            // stays DBNull.
            for (int i = 0; (i < dt.Rows.Count); i = (i + 1)) {
                for (int j = 0; (j < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count); j = (j + 1)) {
                    if ((System.Convert.ToInt32(dt.Rows[i]["Classid"]) == System.Convert.ToInt32(WebSiteMapTree.NavigateTree.InfinityTree.Rows[j]["Classid"]))) {
                        dt.Rows[i]["ClassName"] = WebSiteMapTree.NavigateTree.InfinityTree.Rows[j]["ClassName"];
                    }
                }
            }
            // The cache gets its own copy, so disposing dt below does not touch it.
            Cache["BigNews"] = dt.Copy();
            NoArticleLit.Visible = false;
            ArticleRpt.DataSource = dt;
            ArticleRpt.DataBind();
            ArticleRpt.Visible = (ArticleRpt.Items.Count != 0);
            NoArticleLit.Visible = !(ArticleRpt.Visible);
            dt.Dispose();
        }
        conn.Dispose();
        cmd.Dispose();
        // Both lists are rebuilt on every load, so nothing is kept in view state.
        this.EnableViewState = false;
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
}
