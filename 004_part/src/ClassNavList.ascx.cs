/*
 * Builds the two-level class navigation. Top-level classes (Depth 0) and their children (Depth 1)
 * go into one DataSet joined by a relation, the set is cached under "ClassNavigation", and
 * ParentClassRpt is bound to the parent rows. Later loads bind the cached set without touching the
 * database.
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

public class Controls_ClassNavList : UserControl {
    
    protected Repeater ParentClassRpt;
    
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
        // On a cache hit the whole DataSet copy is the data source, whereas a fresh build binds
        // the ParentClass view directly.
        if ((Cache["ClassNavigation"] != null)) {
            ParentClassRpt.DataSource = Cache["ClassNavigation"];
            ParentClassRpt.DataBind();
        }
        else {
            OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
            DataSet ds = new DataSet();
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandText = "Select Classid,ClassName From aClass Where Depth=0 Order By Orderid";
            OleDbDataAdapter oda = new OleDbDataAdapter();
            oda.SelectCommand = cmd;
            // Fill opens and closes the connection on its own; both tables come through the same
            // adapter by swapping the command text between fills.
            oda.Fill(ds, "ParentClass");
            cmd.CommandText = "Select Classid,ClassName,Parentid From aClass where Depth=1 Order By Orderid";
            oda.Fill(ds, "ChildClass");
            conn.Dispose();
            cmd.Dispose();
            oda.Dispose();
            DataColumn parentColumn = ds.Tables["ParentClass"].Columns["Classid"];
            DataColumn childColumn = ds.Tables["ChildClass"].Columns["Parentid"];
            // Adding the relation also creates constraints, so each Depth 1 row's Parentid must
            // match a Depth 0 Classid, or this call throws.
            ds.Relations.Add("Relation_ChildClass", parentColumn, childColumn);
            Cache["ClassNavigation"] = ds.Copy();
            ParentClassRpt.DataSource = ds.Tables["ParentClass"].DefaultView;
            ParentClassRpt.DataBind();
            ds.Dispose();
        }
        this.EnableViewState = false;
    }
    
    protected static string GetClassLink(int Pageid, string PageTitle, bool target) {
        return TextConvert.GetClassLink(Pageid, PageTitle, target);
    }
}
