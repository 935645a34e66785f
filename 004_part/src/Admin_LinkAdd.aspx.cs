using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;

public partial class Admin_Admin_LinkAdd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Link"))
        {
            if (!this.Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        Header.Title = ApplicationInfo.ApplicationName + " - 添加友情链接";
        //绑定管理菜单
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);
        
        LinkAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        LinkNameValR.ControlToValidate = "LinkNameTxt";
        LinkUrlValRE.ControlToValidate = "LinkUrlTxt";
        LinkUrlValRE.ValidationExpression = @"http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
        LinkRemarkValR.ControlToValidate = "LinkRemarkTxt";

        //关闭所有保证系统安全的控件的ViewState
        LinkNameTxt.EnableViewState = false;
        LinkIndexChk.EnableViewState = false;
        LinkUrlTxt.EnableViewState = false;
        LinkLogoTxt.EnableViewState = false;
        LinkRemarkTxt.EnableViewState = false;
        LinkAddBtn.EnableViewState = false;
    }
    protected void LinkAddBtn_Click(object sender, EventArgs e)
    {
        if (this.Page.IsValid)
        {
            // The text boxes are overwritten with quoted SQL literals. ViewState is off for these
            // boxes, so the changed text is not kept on a later postback.
            LinkNameTxt.Text = "'" + TextFormat.InString(LinkNameTxt.Text) + "'";
            LinkUrlTxt.Text = "'" + TextFormat.InStrUrl(LinkUrlTxt.Text) + "'";
            LinkLogoTxt.Text = TextFormat.InStrUrl(LinkLogoTxt.Text);
            LinkRemarkTxt.Text = "'" + TextFormat.InMultiLine(LinkRemarkTxt.Text, 255) + "'";
            // An empty logo becomes unquoted null; otherwise it is quoted after InStrUrl has
            // processed it.
            LinkLogoTxt.Text = LinkLogoTxt.Text == "" ? "null" : "'" + LinkLogoTxt.Text + "'";
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Insert Into aLink (LinkName,LinkUrl,LinkLogo,LinkRemark,MemberName,LinkIndex,LinkPassed) Values("
                + LinkNameTxt.Text + "," + LinkUrlTxt.Text + "," + LinkLogoTxt.Text + "," + LinkRemarkTxt.Text
                + ",'" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "'," + LinkIndexChk.Checked + ",true)";
            try
            {
                Connection.Open();
                Command.ExecuteNonQuery();
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','添加友情链接')";
                Command.ExecuteNonQuery();
                Connection.Dispose();
                Command.Dispose();
            }
            finally
            {
                Connection.Dispose();
                Command.Dispose();
            }
            Response.Redirect("admin_link.aspx");
        }
    }
}
