/*
 * Shows an admin form for creating a member group and saves it on submit. The page is restricted
 * to callers that pass AdminCheck for "Member". On the first request, DataLoad sets the title,
 * header, button script and validator. A valid postback inserts the group with six permission
 * flags taken from checkboxes, then writes a log row through the same command and connection.
 * Every click ends with a redirect to the group list.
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

public partial class Admin_Admin_GroupAdd : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Member"))
        {
            if (!Page.IsPostBack) DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        Header.Title = ApplicationInfo.ApplicationName + " - 添加会员组";
        
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);
        
        // This is the same double-click guard used on the other admin forms. It sets the waiting
        // label after validation, and a repeated click disables the button.
        GroupAddBtn.OnClientClick="if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        
        GroupNameValR.ControlToValidate="GroupNameTxt";

        GroupNameTxt.EnableViewState=false;
        ArticleChk.EnableViewState=false;
        BulletinChk.EnableViewState=false;
        ClassChk.EnableViewState=false;
        MemberChk.EnableViewState=false;
        LinkChk.EnableViewState=false;
        MaintainChk.EnableViewState=false;
        GroupAddBtn.EnableViewState=false;
    }
    protected void GroupAddBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            Connection=new OleDbConnection(DataProvider.ConnectionString);
            Command=new OleDbCommand();
            Command.Connection=Connection;
            
            // Each Checked value is a bool concatenated into the SQL as its text form, True or
            // False. The column order must match the checkbox order in the Values list.
            Command.CommandText="Insert Into Groups (GroupName,Article,Bulletin,Class,Member,Link,Maintain) Values('"
                                +TextFormat.InString(GroupNameTxt.Text)+"',"
                                +ArticleChk.Checked+","
                                +BulletinChk.Checked+","
                                +ClassChk.Checked+","
                                +MemberChk.Checked+","
                                +LinkChk.Checked+","
                                +MaintainChk.Checked+")";
            Connection.Open();
            Command.ExecuteNonQuery();
            // The command is reused without clearing, which works because neither statement has
            // parameters.
            Command.CommandText="Insert Into Logs (MemberName,LogContent) Values('"+TextFormat.InString(Request.Cookies["MemberName"].Value)+"','添加会员分组')";
            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }
        // This redirect happens whether or not the form passed validation.
        Response.Redirect("admin_group.aspx");
    }
}
