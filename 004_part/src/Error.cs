/*
 * Shows an error message chosen by the "error" query-string value. Each known value maps to a
 * fixed HTML snippet with a return link, except "close", whose text is read from Config/State.xml.
 * DataLoad puts the chosen message in RunError, then sets the page title and has HeaderTextInfo
 * build the default header with the configured style sheet.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml;

/// <summary>
/// 错误提示前台模块
/// </summary>
public partial class Error : System.Web.UI.Page
{
    /// <summary>
    /// Holds HTML markup, not plain text. It is protected so the page markup, which derives from
    /// this class, can output it.
    /// </summary>
    protected string RunError;

    //初始页面化
    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        string query = Request.QueryString["error"];
        // A missing parameter gives null, which matches no case and falls through to the default
        // message.
        switch (query)
        {
            case "close":
                XmlDocument xml = new XmlDocument();
                xml.Load(Server.MapPath("Config/State.xml"));
                // Takes the inner text of the first child of the first Message element, so the
                // file must hold at least one such element with a child node or this line throws.
                RunError = xml.GetElementsByTagName("Message").Item(0).FirstChild.InnerText;
                break;
            case "dataload":
                RunError = "<p>未能正确加载数据。</p><p><a href=\"javascript:history.back()\">返回上一页</a></p>";
                break;
            case "datawrite":
                RunError = "<p>数据写入失败。</p><p><a href=\"javascript:history.back()\">返回上一页</a></p>";
                break;
            case "login":
                RunError = "<p>本站已禁止用户登陆。</p><p><a href=\"index.aspx\">返回网站首页</a></p>";
                break;
            case "logout":
                RunError = "<p>未登录用户无法使用此服务。</p><p><a href=\"memberlogin.aspx\">会员登陆</a></p>";
                break;
            case "modify":
                RunError = "<p>修改失败，邮箱已被别人使用。</p><p><a href=\"javascript:history.back()\">重新填写资料</a></p>";
                break;
            case "notvip":
                RunError = "<p>此服务仅限VIP会员使用。</p><p><a href=\"javascript:history.back()\">返回上一页</a></p>";
                break;
            case "reg":
                RunError = "<p>注册失败，用户名或邮箱已被别人使用。</p><p><a href=\"javascript:history.back()\">重新填写注册信息</a></p>";
                break;
            case "rejectreg":
                RunError = "<p>本站已禁止用户注册。</p><p><a href=\"index.aspx\">返回网站首页</a></p>";
                break;
            case "refresh":
                RunError = "<p>站点已启用防刷新策略，请不要频繁刷新页面。</p><p><a href=\"javascript:history.back()\">返回上一页</a></p>";
                break;
            default:
                RunError = "<p>发生错误，请重试。</p><p><a href=\"javascript:history.back()\">返回上一页</a></p>";
                break;
        }
        //页头
        Header.Title = ApplicationInfo.ApplicationName;
        HeaderTextInfo Text = new HeaderTextInfo();
        Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
        Text.GetDefaultHeader(this, null);
        // View state is switched off because the page only displays text and has nothing to post
        // back.
        EnableViewState = false;
    }
}
