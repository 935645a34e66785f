/*
 * Loads one row of aLink, chosen by the "id" query string, into an edit form and writes the edited
 * values back to it. Page_Load lets only users who pass AdminCheck for "Link" in, and fills the
 * form only on the first request. On postback, LinkEditBtn_Click normalises the inputs and updates
 * the same row. It then adds a Logs entry and returns to admin_link.aspx. The connection and
 * command fields are created afresh inside each handler, so no database state carries over between
 * requests.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Web.UI;
using HtmlTextFormat;

public partial class Admin_Admin_LinkEdit : Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private OleDbDataReader DataReader;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Link"))
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        // The id must be present, non-empty and greater than zero; otherwise the error page is
        // shown. Text that is not numeric makes Convert.ToInt32 throw before the comparison is
        // reached.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;          
            // The id is converted to an int before it is joined into the SQL, so only an integer
            // appears in the statement text.
            Command.CommandText = "Select * From aLink Where Linkid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // The column ordinals assume the aLink layout: 1 name, 2 url, 3 remark, 4 logo, 7
                // index flag. Logo goes through GetValue().ToString(), so a NULL logo shows as an
                // empty box.
                LinkNameTxt.Text = TextFormat.OutString(DataReader.GetString(1));
                LinkUrlTxt.Text = DataReader.GetString(2);
                LinkRemarkTxt.Text = TextFormat.OutString(DataReader.GetString(3));
                LinkLogoTxt.Text = DataReader.GetValue(4).ToString();
                LinkIndexChk.Checked = DataReader.GetBoolean(7);
                // The connection is released once every field has been copied, because the reader
                // is not used after this point.
                Connection.Dispose();
                Command.Dispose();

                Header.Title = ApplicationInfo.ApplicationName + " - 编辑友情链接";
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);

                // The first valid click changes the caption to the waiting text. A second click
                // while that caption shows disables the button, which stops a double submit.
                LinkEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                LinkNameValR.ControlToValidate = "LinkNameTxt";
                LinkUrlValRE.ControlToValidate = "LinkUrlTxt";
                LinkUrlValRE.ValidationExpression = "http://([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?";
                LinkRemarkValR.ControlToValidate = "LinkRemarkTxt";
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
                // A positive id that matches no row is treated like a bad id.
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
            Response.Redirect("admin_error.aspx?error=dataload");
    }
    protected void LinkEditBtn_Click(object sender, EventArgs e)
    {
        // If validation fails, nothing is saved and the form stays as it is.
        if (Page.IsValid)
        {
            LinkNameTxt.Text = TextFormat.InString(LinkNameTxt.Text);
            LinkUrlTxt.Text = TextFormat.InStrUrl(LinkUrlTxt.Text);
            LinkLogoTxt.Text = TextFormat.InStrUrl(LinkLogoTxt.Text);
            // The remark is passed through InMultiLine with 255 as its argument.
            LinkRemarkTxt.Text = TextFormat.InMultiLine(LinkRemarkTxt.Text, 255);

            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // OleDb binds "?" placeholders by position, so the AddWithValue calls below must stay
            // in this order. The checkbox value is written into the text as True or False, and
            // LinkPassed is always set to true.
            Command.CommandText = "Update aLink Set LinkName=?" +
                ",LinkUrl=?" +
                ",LinkLogo=?" +
                ",LinkRemark=?" +
                ",LinkIndex=" + LinkIndexChk.Checked +
                ",LinkPassed=true Where Linkid=" + Convert.ToInt32(Request.QueryString["id"]);
            Command.Parameters.AddWithValue("LinkName", LinkNameTxt.Text);
            Command.Parameters.AddWithValue("LinkUrl", LinkUrlTxt.Text);
            // An empty logo is stored as DBNull, which DataLoad turns back into an empty string.
            Command.Parameters.AddWithValue("LinkLogo", LinkLogoTxt.Text == "" ? (object)DBNull.Value : LinkLogoTxt.Text);
            Command.Parameters.AddWithValue("LinkRemark", LinkRemarkTxt.Text);
            Connection.Open();
            Command.ExecuteNonQuery();
            // The parameters are cleared so that the four update values are not also bound to the
            // log insert, which expects one parameter.
            Command.Parameters.Clear();
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'修改友情链接')";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            Response.Redirect("admin_link.aspx");
        }
    }
}
