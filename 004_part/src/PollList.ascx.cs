/*
 * Builds the voting form for every poll flagged inIndex, newest first. Each poll's VoteItems text
 * is replaced by HTML inputs and the table is bound to VoteItemsList; when no poll qualifies,
 * NoPollLit is shown instead.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.Profile;
using System.Text;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Controls_PollList : UserControl {
    
    protected Literal NoPollLit;
    
    protected DataList VoteItemsList;
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
        DataTable dt = new DataTable();
        OleDbCommand cmd = new OleDbCommand();
        cmd.Connection = conn;
        cmd.CommandText = "Select Voteid,VoteTitle,VoteItems,Multiple From aPoll Where inIndex=true Order By Voteid Desc";
        OleDbDataAdapter oda = new OleDbDataAdapter();
        oda.SelectCommand = cmd;
        oda.Fill(dt);
        conn.Dispose();
        cmd.Dispose();
        oda.Dispose();
        StringBuilder Ret = new StringBuilder();
        // Ret collects one poll's markup: a hidden id input, then one input per option.
        for (int i = 0; (i < dt.Rows.Count); i = (i + 1)) {
            Ret.Append((("<input name=\"id\" type=\"hidden\" value=\"" 
                        + (dt.Rows[i]["Voteid"] + ("\" />" 
                        + (Environment.NewLine + "")))) 
                        + ""));
            // Options are separated by line feeds; an empty VoteItems still yields one option with
            // an empty label.
            string[] Items = dt.Rows[i]["VoteItems"].ToString().Split('\n');
            for (int j = 0; (j < Items.Length); j = (j + 1)) {
                // Multiple picks checkboxes, otherwise radio buttons; the posted value is the
                // option's zero-based index, e.g. 0, 1 and 2 for three lines.
                if (System.Convert.ToBoolean(dt.Rows[i]["Multiple"])) {
                    Ret.Append((("<input type=\"checkbox\" name=\"item\" value=\"" 
                                + (j + ("\" />" 
                                + (Items[j] + ("<br />" 
                                + (Environment.NewLine + "")))))) 
                                + ""));
                }
                else {
                    Ret.Append((("<input type=\"radio\" name=\"item\" value=\"" 
                                + (j + ("\" />" 
                                + (Items[j] + ("<br />" 
                                + (Environment.NewLine + "")))))) 
                                + ""));
                }
                // Rewritten on each pass, so after the loop the column holds the full markup for
                // that poll.
                dt.Rows[i]["VoteItems"] = Ret.ToString();
            }
            // Cleared before the next poll so no markup carries over.
            Ret.Remove(0, Ret.Length);
        }
        // Unlike the other lists, the empty state is chosen from the row count before binding.
        if ((dt.Rows.Count > 0)) {
            NoPollLit.Visible = false;
            VoteItemsList.DataSource = dt.DefaultView;
            VoteItemsList.DataBind();
        }
        else {
            VoteItemsList.Visible = false;
            NoPollLit.Visible = true;
        }
        this.EnableViewState = false;
    }
    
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
