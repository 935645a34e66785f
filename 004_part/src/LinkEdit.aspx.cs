/*
 * Lets a logged-in member edit one friendly-link record that they own; members whose Groupid is 1
 * may edit any record. On the first GET, DataLoad matches the MemberName and MemberPass cookies
 * against Member, loads the aLink row named by the id query value, and fills the form only if
 * ownership holds. On postback, LinkEditBtn_Click opens a connection into the shared Connection
 * and Command fields, has IsLinkEditable repeat the same check on them, then builds and runs an
 * UPDATE and redirects to links.aspx. Every other outcome redirects to error.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;
using static Common;

/// <summary>
/// 友情链接类
/// </summary>
public partial class LinkEdit : System.Web.UI.Page
{
    /// <summary>
    /// Page fields rather than locals, so IsLinkEditable can issue its queries on the connection
    /// LinkEditBtn_Click has just opened; each handler creates and disposes its own pair.
    /// </summary>
    private OleDbConnection Connection;
    private OleDbCommand Command;

    protected RequiredFieldValidator LinkNameValR;
    protected TextBox LinkNameTxt;
    protected CheckBox LinkIndexChk;
    protected RequiredFieldValidator LinkUrlValR;
    protected TextBox LinkUrlTxt;
    protected RegularExpressionValidator LinkUrlValRE;
    protected TextBox LinkLogoTxt;
    protected RequiredFieldValidator LinkRemarkValR;
    protected TextBox LinkRemarkTxt;
    protected Button LinkEditBtn;
    protected HtmlForm LinkEditForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the presence of both cookies is tested here; their values are matched against the
        // Member table later, in DataLoad and IsLinkEditable.
        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null)
        {
            // The form is filled only on the first request; on postback the posted field values
            // must reach the click handler unchanged.
            if (!Page.IsPostBack) DataLoad();
        }
        else
        {
            Response.Redirect("error.aspx?error=logout");
        }
    }

    private void DataLoad()
    {
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            //判断该文章是否自己所写
            string MemberName = null;
            // If the cookie pair matches no member, MemberName stays null and Groupid stays 0, so
            // neither branch of the ownership test below can pass.
            int Groupid = 0;
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select MemberName,Groupid From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'";
            Connection.Open();
            OleDbDataReader DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                MemberName = DataReader.GetString(0);
                Groupid = Convert.ToInt32(DataReader.GetValue(1));
            }
            DataReader.Close();

            // The first reader is closed before this point, so the same command and open
            // connection can run a second query.
            Command.CommandText = "Select LinkName,LinkUrl,LinkRemark,LinkLogo,LinkIndex,MemberName From aLink Where Linkid=" + Convert.ToInt32(Request.QueryString["id"]);
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // Access is granted when the link's stored MemberName equals the cookie member, or
                // when that member's Groupid is 1.
                if (DataReader.GetString(5) == MemberName || Groupid == 1)
                {
                    LinkNameTxt.Text = TextFormat.OutString(DataReader.GetString(0));
                    LinkUrlTxt.Text = DataReader.GetString(1);
                    LinkRemarkTxt.Text = TextFormat.OutString(DataReader.GetString(2));
                    LinkLogoTxt.Text = DataReader.GetValue(3).ToString();
                    LinkIndexChk.Checked = DataReader.GetBoolean(4);
                    Connection.Dispose();
                    Command.Dispose();

                    Header.Title = ApplicationInfo.ApplicationName + " - " + "友情链接";
                    HeaderTextInfo TextInfo = new HeaderTextInfo();
                    TextInfo.DefaultStyle = ConfigInfo.StyleSheet;
                    TextInfo.GetDefaultHeader(this, null);

                    // The first click runs client validation and, if it passes, swaps the caption
                    // to the wait text; a second click while that caption shows disables the
                    // button, which blocks a double submit.
                    LinkEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

                    LinkNameValR.ControlToValidate = "LinkNameTxt";
                    LinkUrlValR.ControlToValidate = "LinkUrlTxt";
                    LinkUrlValRE.ControlToValidate = "LinkUrlTxt";
                    LinkUrlValRE.ValidationExpression = @"http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
                    LinkRemarkValR.ControlToValidate = "LinkRemarkTxt";

                    // With view state off, the text boxes still get their values back from the
                    // posted form fields.
                    LinkNameTxt.EnableViewState = false;
                    LinkIndexChk.EnableViewState = false;
                    LinkUrlTxt.EnableViewState = false;
                    LinkLogoTxt.EnableViewState = false;
                    LinkRemarkTxt.EnableViewState = false;
                    LinkEditBtn.EnableViewState = false;
                }
                else
                {
                    Connection.Dispose();
                    Command.Dispose();
                    Response.Redirect("error.aspx?error=dataload");
                }
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("error.aspx?error=dataload");
            }
        }
        else
        {
            Response.Redirect("error.aspx?error=dataload");
        }
    }

    /// <summary>
    /// Expects Command to be attached to an already open connection. Repeats DataLoad's member
    /// lookup and ownership rule, and returns false when the link row does not exist.
    /// </summary>
    private bool IsLinkEditable(int Linkid)
    {
        string MemberName = null;
        int Groupid = 0;
        Command.CommandText = "Select MemberName,Groupid From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'";
        OleDbDataReader DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            MemberName = DataReader.GetString(0);
            Groupid = Convert.ToInt32(DataReader.GetValue(1));
        }
        DataReader.Close();

        Command.CommandText = "Select MemberName From aLink Where Linkid=" + Linkid;
        DataReader = Command.ExecuteReader();
        // The && short-circuits, so GetString runs only when a link row was read.
        bool Editable = DataReader.Read() && (DataReader.GetString(0) == MemberName || Groupid == 1);
        DataReader.Close();
        return Editable;
    }

    protected void LinkEditBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Connection.Open();
            // Ownership is checked again at submit time against the id in the postback's own query
            // string; this does not depend on anything DataLoad verified earlier.
            if (!IsLinkEditable(Convert.ToInt32(Request.QueryString["id"])))
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("error.aspx?error=dataload");
                // Response.Redirect(string) normally ends the request; the return makes sure
                // nothing below runs.
                return;
            }
            Connection.Dispose();
            Command.Dispose();

            // The text boxes are overwritten with ready-quoted SQL literals so they can be
            // concatenated straight into the UPDATE.
            LinkNameTxt.Text = "'" + TextFormat.InString(LinkNameTxt.Text) + "'";
            LinkUrlTxt.Text = "'" + TextFormat.InStrUrl(LinkUrlTxt.Text) + "'";
            LinkLogoTxt.Text = TextFormat.InStrUrl(LinkLogoTxt.Text);
            LinkRemarkTxt.Text = "'" + TextFormat.InMultiLine(LinkRemarkTxt.Text, 255) + "'";
            // An empty logo becomes the bare word null, which stores a database NULL; "a.png"
            // becomes "'a.png'". This step must come after the InStrUrl call above.
            LinkLogoTxt.Text = LinkLogoTxt.Text == "" ? "null" : "'" + LinkLogoTxt.Text + "'";
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Concatenating the bool writes True or False into the SQL text.
            Command.CommandText = "Update aLink Set LinkName=" + LinkNameTxt.Text + ",LinkUrl=" + LinkUrlTxt.Text + ",LinkLogo=" + LinkLogoTxt.Text + ",LinkRemark=" + LinkRemarkTxt.Text + ",LinkIndex=" + LinkIndexChk.Checked + " Where Linkid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            Response.Redirect("links.aspx");
        }
    }
}
