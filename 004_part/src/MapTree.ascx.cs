/*
 * Binds ClassRpt to the navigation tree's SimplifyTree on every load; it runs no query of its own
 * and turns view state off, since the data is rebound each time.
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

public class Controls_MapTree : UserControl {
    
    protected Repeater ClassRpt;
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        ClassRpt.DataSource = WebSiteMapTree.NavigateTree.SimplifyTree;
        ClassRpt.DataBind();
        this.EnableViewState = false;
    }
    
    /// <summary>
    /// Forwards to TextConvert.GetClassLink unchanged; the target flag is passed through as given.
    /// </summary>
    protected static string GetClassLink(int Pageid, string PageTitle, bool target) {
        return TextConvert.GetClassLink(Pageid, PageTitle, target);
    }
    
    /// <summary>
    /// The request's profile cast to DefaultProfile, hiding the base member.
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
