/*
 * Shows the approved links flagged for the index in LogoList, sorted by LinkName descending.
 * GetLogo renders each link either as an 88 by 31 image link or as a text link.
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

public class Controls_LogoList : UserControl {
    
    protected Literal NoLogoLit;
    
    protected DataList LogoList;
    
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
        // Read on every load with no caching; when no rows come back, NoLogoLit replaces the list.
        cmd.CommandText = "Select Linkid,LinkName,LinkUrl,LinkLogo From aLink Where LinkIndex=true And LinkPassed=true Order By LinkName Desc";
        conn.Open();
        LogoList.DataSource = cmd.ExecuteReader();
        LogoList.DataBind();
        conn.Dispose();
        cmd.Dispose();
        LogoList.Visible = (LogoList.Items.Count != 0);
        NoLogoLit.Visible = !(LogoList.Visible);
        this.EnableViewState = false;
    }
    
    protected string GetLogo(string Logo, string LinkName, string LinkUrl) {
        // Only a null Logo gives the text form, with the name as both title attribute and link
        // text; an empty string still produces an image tag.
        if ((Logo == null)) {
            // Attribute values go through HtmlAttributeEncode and the link text through
            // HtmlEncode; both forms open the link in a new window.
            return ("<a href=\"" 
                        + (HttpUtility.HtmlAttributeEncode(LinkUrl) + ("\" target=\"_blank\" title=\"" 
                        + (HttpUtility.HtmlAttributeEncode(LinkName) + ("\">" 
                        + (HttpUtility.HtmlEncode(LinkName) + "</a>"))))));
        }
        return ("<a href=\"" 
                    + (HttpUtility.HtmlAttributeEncode(LinkUrl) + ("\" target=\"_blank\"><img alt=\"" 
                    + (HttpUtility.HtmlAttributeEncode(LinkName) + ("\" src=\"" 
                    + (HttpUtility.HtmlAttributeEncode(Logo) + "\" height=\"31\" width=\"88\" /></a>"))))));
    }
}
