/*
 * Lets an administrator edit one bulletin picked by the id query value. On the first request,
 * DataLoad copies its title, body and end date from aBulletin into the form. On postback,
 * BulletinEditBtn_Click writes the form back to that row and adds a Logs row on the same
 * connection. Page_Load runs both paths only for users who pass AdminCheck for "Bulletin", and
 * redirects everyone else. Both methods read the id from the query string, so the postback needs
 * it too.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using HtmlTextFormat;

public partial class Admin_Admin_BulletinEdit : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbDataReader DataReader;
    OleDbCommand Command;
    /// <summary>
    /// Protected so the page markup can read it; it is set, as a culture-formatted short date, only
    /// when a row is found.
    /// </summary>
    protected string EndDate;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Bulletin"))
        {
            // On postback the controls take their values from the posted form, so loading again
            // would overwrite the edits.
            if (this.Page.IsPostBack == false) this.DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //数据加载
    private void DataLoad()
    {
        // A missing or empty id, or one of zero or less, goes to the error page; Convert.ToInt32
        // throws on text that is not a number.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select BulletinTitle,BulletinBody,EndDate From aBulletin Where Bulletinid=" +
                Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            DataReader = Command.ExecuteReader();
            // Read returns false when no row has this id, which leads to the error redirect below.
            if (DataReader.Read())
            {
                BulletinBodyTxt.ConvertMedia = true;
                BulletinBodyTxt.AutoConfigure = FreeTextBoxControls.AutoConfigure.Media;

                // Ordinals follow the select list; GetDateTime(2) needs EndDate to hold a date,
                // not NULL.
                BulletinTitleTxt.Text = TextFormat.OutString(DataReader.GetValue(0).ToString());
                BulletinBodyTxt.Text = DataReader.GetValue(1).ToString();
                EndDate = DataReader.GetDateTime(2).ToShortDateString();
                EndDateTxt.Text = EndDate;
                Connection.Dispose();
                Command.Dispose();

                Header.Title = ApplicationInfo.ApplicationName + " - 编辑公告";

                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/DateInput.js\" "
                    + "type=\"text/javascript\"></script>\r\n");
                // On the first click, if client validation passes, the button is relabelled to the
                // waiting text; a second click sees that label and disables the button, so the
                // form is not posted twice.
                BulletinEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                BulletinTitleValR.ControlToValidate = "BulletinTitleTxt";
                BulletinBodyValR.ControlToValidate = "BulletinBodyTxt";
                BulletinTitleTxt.EnableViewState = false;
                EndDateTxt.EnableViewState = false;
                BulletinEditBtn.EnableViewState = false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
        {
            Response.Redirect("admin_error.aspx?error=dataload");
        }
    }

    protected void BulletinEditBtn_Click(object sender, EventArgs e)
    {
        if (this.Page.IsValid)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // OleDb binds ? placeholders by position, not name, so the body parameter must be
            // added before the end date, in the order they appear here.
            Command.CommandText = "Update aBulletin Set BulletinTitle='" + TextFormat.InString(BulletinTitleTxt.Text) + "',BulletinBody=?,EndDate=? Where Bulletinid=" + Convert.ToInt32(Request.QueryString["id"]);
            // Each pair of single quotes in InDataBaseText is collapsed to one before the text is
            // bound as a parameter value.
            Command.Parameters.AddWithValue("@BulletinBody", BulletinBodyTxt.InDataBaseText.Replace("''", "'"));
            Command.Parameters.AddWithValue("@EndDate", EndDateTxt.Text);
            Connection.Open();
            Command.ExecuteNonQuery();
            // The log insert has no placeholders, so leftover parameters are cleared before the
            // command is reused.
            Command.Parameters.Clear();
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','修改公告')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // Runs whether or not validation passed, so an invalid post returns to the list without
        // saving.
        Response.Redirect("admin_bulletin.aspx");
    }
}
