using System;
using System.Web.UI;

public partial class Admin_Admin_Error : Page
{
    /// <summary>
    /// An HTML fragment: one message paragraph plus one paragraph holding a link. DataLoad sets it
    /// on every load.
    /// </summary>
    protected string RunError;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        // A missing "error" key gives null, which matches no case and falls to the default
        // message.
        switch (Request.QueryString["error"])
        {
            // The links in this case and in "logout" use target="_top", so the link page opens in
            // the whole browser window rather than inside a frame.
            case "cantlog":
                RunError = "<p>对不起，您不是网站管理员，没有登陆权限。</p><p><a href=\"../index.aspx\" target=\"_top\">返回网站首页</a></p>";
                break;
            case "cantmanage":
                RunError = "<p>对不起，您没有管理此功能的权限。</p><p><a href=\"admin_main.aspx\">返回管理首页</a></p>";
                break;
            case "dataload":
                RunError = "<p>未能正确加载数据。</p><p><a href=\"admin_main.aspx\">返回管理首页</a></p>";
                break;
            case "logout":
                RunError = "<p>请先以会员身份登录</p><p><a href=\"../memberlogin.aspx\" target=\"_top\">会员登陆</a></p>";
                break;
            case "modify":
                RunError = "<p>修改失败，用户名或邮箱已被别人使用。</p><p><a href=\"javascript:history.back()\">重新填写资料</a></p>";
                break;
            case "reg":
                RunError = "<p>注册失败，用户名或邮箱已被别人使用。</p><p><a href=\"javascript:history.back()\">重新填写资料</a></p>";
                break;

            default:
                RunError = "<p>发生未知错误，请重试。</p><p><a href=\"admin_main.aspx\">返回管理首页</a></p>";
                break;
        }
        // Turns off view state for the whole page. The message is rebuilt from the query string on
        // each request anyway.
        EnableViewState = false;

        Header.Title = ApplicationInfo.ApplicationName + " - 管理错误";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.AdminStyle = "Styles/Default.css";
        HeaderTextInfo.GetAdminHeader(this, null);

        CopyRight.Visible = true;
		CopyRight.Text = "Copyright (C) Example House 2004-2006 Powered example";
    }
}
