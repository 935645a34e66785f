/*
 * Builds the HTML head content for public and admin pages: meta tags, one stylesheet link and two
 * script includes, joined into one string, followed by markup from the caller, and added to the
 * page header as a Literal control. The instance method takes its metadata and path prefix from
 * instance fields, which each page can set before the call. The static admin method uses fixed
 * metadata and the thread-static AdminScriptPath and AdminStyle that Initialization assigns. Both
 * need a server-side head on the page, because they add to Page.Header.Controls.
 */
using System.Web.UI.WebControls;
using System.Text;
using System.Web.UI;

public class HeaderTextInfo {
    /// <summary>
    /// Replaced with a new builder on every GetDefaultHeader call, so tags from an earlier call are
    /// never carried into the next header.
    /// </summary>
    StringBuilder StrDefaultHeader;

    /// <summary>
    /// Thread-static, so each thread holds its own copy, and GetAdminHeader reads whatever the
    /// current thread has.
    /// </summary>
    [System.ThreadStatic]
    public static string AdminScriptPath;
    [System.ThreadStatic]
    public static string AdminStyle;

    #region 通用全局样式属性
    /// <summary>
    /// Appended after DefaultScriptPath, so with a prefix of "../" the link becomes
    /// "../Styles/Default.css".
    /// </summary>
    public string DefaultStyle = "Styles/Default.css";
    /// <summary>
    /// Has no initializer, so it starts as null, and string concatenation treats that as empty: the
    /// links then resolve relative to the page, as "Styles/Default.css" and "JScript/Media.js".
    /// </summary>
    public string DefaultScriptPath;

    public string Author = "青木";
    public string Description = "青木新闻系统, ASP.NET 2.0";
    public string Generator = "Visual Studio 2005, C# 2.0, ASP.NET 2.0";
    public string KeyWords = "青木 ASP.NET 2.0 新闻系统";
    #endregion

    #region 文档头部信息
    /// <summary>
    /// Sets the prefix "../" so that the admin stylesheet and scripts resolve one folder up from
    /// the requesting page, for example "../Styles/Admin_Default.css".
    /// </summary>
    public static void Initialization() {
        AdminScriptPath = "../";
        AdminStyle = "Styles/Admin_Default.css";
    }

    /// <summary>
    /// AppendScript is added verbatim after the generated tags, so callers can inject extra head
    /// markup; a null AppendScript adds nothing.
    /// </summary>
    public void GetDefaultHeader(Page CustomPage, string AppendScript) {
        StrDefaultHeader = new StringBuilder();
        #region HTML 文档头 需要提供 author, generator, descriptions, keywords信息
        StrDefaultHeader.Append("\r\n\t<meta name=\"author\" content=\"" + Author + "\" />" + System.Environment.NewLine);
        StrDefaultHeader.Append("\t<meta name=\"description\" content=\"" + Description + "\" />" + System.Environment.NewLine);
        StrDefaultHeader.Append("\t<meta name=\"generator\" content=\"" + Generator + "\" />" + System.Environment.NewLine);
        StrDefaultHeader.Append("\t<meta name=\"keywords\" content=\"" + KeyWords + "\" />" + System.Environment.NewLine);
        StrDefaultHeader.Append("\t<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />" + System.Environment.NewLine);
        // The Page-Exit transition meta is emitted only when the Transition flag that
        // LoadStateInfo reads from AppConfig.config is true.
        if (Common.ConfigInfo.Transition) {
            StrDefaultHeader.Append("\t<meta content=\"BlendTrans(Duration=0.1)\" http-equiv=\"Page-Exit\" />" + System.Environment.NewLine);
        }
        #endregion

        #region 导入文档样式
        StrDefaultHeader.Append("\t<link href=\"" + DefaultScriptPath + DefaultStyle + "\" rel=\"stylesheet\" type=\"text/css\" />" + System.Environment.NewLine);
        #endregion

        #region 导入页面使用的客户端脚本
        StrDefaultHeader.Append("\t<script language=\"javascript\" src=\"" + DefaultScriptPath + "JScript/Media.js\" type=\"text/javascript\"></script>" + System.Environment.NewLine);
        StrDefaultHeader.Append("\t<script language=\"javascript\" src=\"" + DefaultScriptPath + "JScript/ShowDialog.js\" type=\"text/javascript\"></script>" + System.Environment.NewLine);
        #endregion

        Literal HeaderLit = new Literal();
        HeaderLit.Text = StrDefaultHeader.ToString() + AppendScript;
        // Each call adds another Literal, so calling this twice for the same page writes the tags
        // twice.
        CustomPage.Header.Controls.Add(HeaderLit);
    }

    /// <summary>
    /// Unlike GetDefaultHeader, this always emits the transition meta, whatever the Transition
    /// setting.
    /// </summary>
    public static void GetAdminHeader(Page CustomPage, string AppendScript) {
        // 由于后台系统只有管理页面可以进入(相对于公共页面)，因此处理过程简略
        StringBuilder StrAdminHeader = new StringBuilder();		// 合并字符串流
        #region HTML 文档头 需要提供 author, generator, descriptions, keywords信息
        StrAdminHeader.Append("\r\n\t<meta name=\"author\" content=\"青木\" />" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<meta name=\"description\" content=\"青木新闻系统, Visual Studio 2005\" />" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<meta name=\"generator\" content=\"Visual Studio 2005, C# 2.0\" />" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<meta name=\"keywords\" content=\"青木 ASP.NET 2.0 新闻系统\" />" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<meta content=\"BlendTrans(Duration=0.1)\" http-equiv=\"Page-Exit\" />" + System.Environment.NewLine);
        #endregion

        #region 导入文档样式
        StrAdminHeader.Append("\t<link href=\"" + AdminScriptPath + AdminStyle + "\" rel=\"stylesheet\" type=\"text/css\" />" + System.Environment.NewLine);
        #endregion

        #region 导入页面使用的客户端脚本
        StrAdminHeader.Append("\t<script language=\"javascript\" src=\"" + AdminScriptPath + "JScript/Media.js\" type=\"text/javascript\"></script>" + System.Environment.NewLine);
        StrAdminHeader.Append("\t<script language=\"javascript\" src=\"" + AdminScriptPath + "JScript/ShowDialog.js\" type=\"text/javascript\"></script>" + System.Environment.NewLine);
        #endregion

        Literal HeaderLit = new Literal();
        HeaderLit.Text = StrAdminHeader.ToString() + AppendScript;
        CustomPage.Header.Controls.Add(HeaderLit);
    }
    #endregion
}
