/*
 * Shows the ten most-read articles in ArticleRpt, queried on every load with no caching, and shows
 * NoHitsLit instead when the query returns nothing.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Controls_HitsList : UserControl {
    
    protected Literal NoHitsLit;
    
    protected Repeater ArticleRpt;
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand cmd = new OleDbCommand();
        cmd.Connection = conn;
        // Ties on Hits fall back to the higher Articleid, so equal counts still come out in a
        // fixed order.
        cmd.CommandText = "Select Top 10 Articleid,Title,HighLight From Article Order By Hits Desc,Articleid Desc";
        conn.Open();
        // Bound straight from the reader, so the connection is disposed only after DataBind has
        // read every row.
        ArticleRpt.DataSource = cmd.ExecuteReader();
        ArticleRpt.DataBind();
        conn.Dispose();
        cmd.Dispose();
        ArticleRpt.Visible = (ArticleRpt.Items.Count != 0);
        NoHitsLit.Visible = !(ArticleRpt.Visible);
        this.EnableViewState = false;
    }
    
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight) {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
    
    /// <summary>
    /// Returns the request's profile cast to DefaultProfile, hiding the base Profile member.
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
}
