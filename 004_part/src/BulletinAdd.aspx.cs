/*
 * Shows an admin form for adding a bulletin and saves it on submit. Page_Load admits only callers
 * that pass AdminCheck for "Bulletin" and redirects everyone else. On the first request, DataLoad
 * sets up the rich-text editor, the header, the button script and the validators. A valid postback
 * inserts the bulletin row and then a log row over one connection.
 */
using System;
using System.Data.OleDb;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using HtmlTextFormat;
using FreeTextBoxControls;

public partial class Admin_Admin_BulletinAdd : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Bulletin"))
        {
            // Setup runs only on the first request, because postbacks come back with their posted
            // control values.
            if (!Page.IsPostBack) DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        BulletinBodyTxt.ConvertMedia=true;
        BulletinBodyTxt.AutoConfigure=AutoConfigure.MediumMinus;
        
        Header.Title = ApplicationInfo.ApplicationName + " - 添加公告";
        
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, @"	<script language=""javascript"" src=""../JScript/DateInput.js"" type=""text/javascript""></script>
");
        // If client validation passes, the first click switches the button label to the waiting
        // text. A click while that text shows disables the button, which blocks a second submit.
        BulletinAddBtn.OnClientClick="if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

        BulletinTitleValR.ControlToValidate="BulletinTitleTxt";
        BulletinBodyValR.ControlToValidate="BulletinBodyTxt";

        BulletinTitleTxt.EnableViewState=false;
        EndDateTxt.EnableViewState=false;
        BulletinAddBtn.EnableViewState=false;
    }
    protected void BulletinAddBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            Connection=new OleDbConnection(DataProvider.ConnectionString);
            Command=new OleDbCommand();
            Command.Connection=Connection;

            // Only EndDate is bound, through the single positional ? placeholder. Every other
            // value is spliced into the SQL text.
            Command.CommandText="Insert Into aBulletin (BulletinTitle,BulletinBody,MemberName,EndDate) Values('"
                                +TextFormat.InString(BulletinTitleTxt.Text)+"','"
                                +BulletinBodyTxt.InDataBaseText+"','"
                                +TextFormat.InString(Request.Cookies["MemberName"].Value)+"',?)";
            Command.Parameters.AddWithValue("EndDate", EndDateTxt.Text);
            Connection.Open();
            Command.ExecuteNonQuery();
            // The parameters are cleared because the log statement has no placeholder.
            Command.Parameters.Clear();
            Command.CommandText="Insert Into Logs (MemberName,LogContent) Values('"+TextFormat.InString(Request.Cookies["MemberName"].Value)+"','添加公告')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }
        // This redirect runs even when validation failed, so an invalid post also lands back on
        // the list.
        Response.Redirect("admin_bulletin.aspx");
    }
}
