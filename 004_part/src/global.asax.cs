/*
 * Handles application, session and request events: it loads site settings from XML files into
 * Common.ConfigInfo, counts visitors and sessions, and routes requests. LoadStateInfo runs at
 * startup and at the start of every request, but it only reloads when the weekday cached in
 * ConfigInfo.DateInfo differs from today. Each request then checks whether the site is closed,
 * checks the first-run flag and rewrites short list and article URLs. Sessions raise an
 * application-wide online counter and, for non-local visitors, a daily hit count kept in
 * Config/Statistic.xml under StatisticLock. Document, Expressions and OldUrlPath are scratch state
 * shared between these methods.
 */
using System;

using System.Xml;
using System.IO;
using System.Text;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;


using HtmlTextFormat;

public class Global : System.Web.HttpApplication {
    /// <summary>
    /// Created anew for each statement in LogCount and UrlRewriting and disposed right after that
    /// statement runs.
    /// </summary>
    OleDbConnection Connection;
    OleDbCommand Command;

    /// <summary>
    /// Reused scratch document; every use starts with Load, so content read by one method never
    /// leaks into another method's reads.
    /// </summary>
    XmlDocument Document;
    Regex Expressions;
    string ReWriteUrl, OldUrlPath;
    /// <summary>
    /// Static, so it is shared by all Global instances; it serializes the read-modify-write of
    /// Statistic.xml in LogCount and in the daily reset.
    /// </summary>
    static object StatisticLock = new object();		// Statistic.xml 读写锁

    #region Application 事件
    void Application_Start(object sender, EventArgs e) {
        // 在应用程序启动时运行的代码
        Common.ConfigInfo.DateInfo = DateTime.Today.AddDays(-1).DayOfWeek;
        LoadStateInfo();

        WebSiteInfo Wst = new WebSiteInfo();
        Wst.SiteNavTreeInit();

        HeaderTextInfo.Initialization();
    }

    void Application_End(object sender, EventArgs e) {
        //  在应用程序关闭时运行的代码
        WebSiteInfo.Dispose();
    }

    void Application_Error(object sender, EventArgs e) { }

    void Session_Start(object sender, EventArgs e) {
        // 在新会话启动时运行的代码
        if (Context.Request.UserHostAddress != "127.0.0.1") {
            RefreshChk();
            LogCount();
        }

        // Runs for every session and pairs with OnLineOut in Session_End.
        OnLineIn();
    }

    void Session_End(object sender, EventArgs e) {
        // 在会话结束时运行的代码。 
        // 注意: 只有在 Web.config 文件中的 sessionstate 模式设置为 
        // InProc 时，才会引发 Session_End 事件。如果会话模式 
        // 设置为 StateServer 或 SQLServer，则不会引发该事件。
		
		
		
        OnLineOut();
    }

    void Application_BeginRequest(object sender, EventArgs e) {
        // 在应用程序前清除相关配置
        LoadStateInfo();
        // When the site is closed, the activation check and URL rewriting are skipped; SiteState
        // has already sent any non-exempt path to the close page.
        if (SiteState()) {									// 如果网站状态为关闭则重定向地址到关闭状态信息页面
            // GetAppActived sets this only when FirstRun is false; while FirstRun stays true it
            // remains null, so every request reads RegInfo.config again.
            if (Application["Actived"] == null) {
                GetAppActived();
            }

            if (Common.ConfigInfo.Rewriter) {
                UrlRewriting();
            }
        }

        // 如果关闭会员局部Web应用程序的登录功能则清除会员Cookie
        if (!Common.ConfigInfo.MemberLogin && Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null) {
            Response.Cookies["MemberName"].Expires = DateTime.Now;
            Response.Cookies["MemberPass"].Expires = DateTime.Now;
        }
    }
    #endregion

    #region 统计
    void OnLineIn() {				// 统计网站在线总人数
        // The lock keeps concurrent session starts from losing increments; the first session ever
        // moves the count from null to 0 to 1.
        Application.Lock();
        if (Application["OnLine"] == null) {
            Application["OnLine"] = 0;
        }

        Application["OnLine"] = Convert.ToInt32(Application["OnLine"]) + 1;
        Application.UnLock();
    }

    void OnLineOut() {			// 统计网站在线总人数
        Application.Lock();
        // The guard keeps the count from going below zero if session ends outnumber the starts
        // that were counted.
        if (Application["OnLine"] != null && Convert.ToInt32(Application["OnLine"]) > 0) {
            Application["OnLine"] = Convert.ToInt32(Application["OnLine"]) - 1;
        }
        Application.UnLock();
    }

    void LogCount() {
        // 会员登录计数
        if (Context.Request.Cookies["MemberName"] != null && Context.Request.Cookies["MemberPass"] != null) {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Update Member Set LogTimes=LogTimes+1,LastLog=Now()"
                                + " Where MemberName=? And MemberPass=?";
            Command.Parameters.AddWithValue("@MemberName", Context.Request.Cookies["MemberName"].Value);
            Command.Parameters.AddWithValue("@MemberPass", Context.Request.Cookies["MemberPass"].Value);

            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }

        // 网站浏览计数
        lock (StatisticLock) {
            // Statistic.xml must contain a Count element with a value attribute and an Access
            // element; if one is missing, Item(0) returns null and the access throws.
            Document.Load(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml");
            // The count is stored as a decimal string: "41" is parsed, raised to 42 and written
            // back as "42".
            Document.GetElementsByTagName("Count").Item(0).Attributes["value"].Value
                = Convert.ToString(Convert.ToInt32(Document.GetElementsByTagName("Count").Item(0).Attributes["value"].Value) + 1);

            if (Common.ConfigInfo.Statistic) {
                XmlNode Node = Document.GetElementsByTagName("Access").Item(0);
                // Reassigning InnerXml reparses the whole Access content each time; the page path
                // is escaped so that quotes or angle brackets in the query string keep the XML
                // well formed.
                Node.InnerXml = Node.InnerXml
                                + "<Visitor "
                                + "AccessTime=\"" + DateTime.Now + "\" "
                                + "Address=\"" + Context.Request.UserHostAddress + "\" "
                                + "AccessPage=\"" + System.Security.SecurityElement.Escape(Context.Request.Url.PathAndQuery) + "\" />";
            }

            Document.Save(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml");
        }
    }
    #endregion 统计

    /// <summary>
    /// Writes a Refresh cookie that expires after half a second; a new session that still carries
    /// the cookie is redirected to the refresh error page unless its URL contains admin, error or
    /// WebResource.
    /// </summary>
    bool RefreshChk() {								// 防止页面刷新类
        if (Common.ConfigInfo.Refresh) {
            if (Context.Request.Cookies["Refresh"] != null) {
                OldUrlPath = @"(.*)/(admin|error|WebResource)(.*)";
                Expressions = new Regex(OldUrlPath, RegexOptions.IgnoreCase);			// 忽略大小写
                if (!Expressions.IsMatch(Context.Request.Url.ToString())) {
                    Context.Response.Redirect("~/error.aspx?error=refresh");
                }
                return false;
            }
            // Expires is set first and its string is then copied into Value; only the cookie's
            // presence is ever checked, not its value.
            Response.Cookies["Refresh"].Expires = DateTime.Now.AddSeconds(0.5);
            Response.Cookies["Refresh"].Value = Response.Cookies["Refresh"].Expires.ToString();
            return true;
        }
        return true;
    }

    void LoadStateInfo() {							// 载入应用程序状态信息
        if (Document == null) {
            Document = new XmlDocument();
        }

        // The reload gate: the settings are reread at most once for each change of weekday.
        if (Common.ConfigInfo.DateInfo != DateTime.Today.DayOfWeek) {
            // The file must contain a Page directive that inherits Utility_Imprint, or an
            // exception is thrown; DateInfo is updated only further down, so every later request
            // retries and fails until the file matches.
            string File = System.IO.File.ReadAllText(ApplicationInfo.PhysicalApplicationPath + "Utility/Imprint.aspx", Encoding.Default);
            Expressions = new Regex(@"<%@ Page (.*) Inherits=""Utility_Imprint(.*)"" %>", RegexOptions.IgnoreCase);					// 忽略大小写
            if (!Expressions.IsMatch(File)) {					// 非正规则法时则会报告错误并中止应用程序，据此对应用程序启动文件进行检测
                throw (new Exception("应用程序启动文件不存在或格式不正确。"));
            }

            Document.Load(ApplicationInfo.PhysicalApplicationPath + "Config/AppConfig.config");
            Common.ConfigInfo.StyleSheet = Document.GetElementsByTagName("Style").Item(0).Attributes["value"].Value;
            // With AdvancedStyle true, the style comes from an element named after the English
            // weekday, for example "MondayStyle".
            Common.ConfigInfo.StyleSheet = Convert.ToBoolean(Document.GetElementsByTagName("AdvancedStyle").Item(0).Attributes["value"].Value)
                                                ? Document.GetElementsByTagName(DateTime.Today.DayOfWeek + "Style").Item(0).Attributes["value"].Value
                                                : Common.ConfigInfo.StyleSheet;
            Common.ConfigInfo.Url = Document.GetElementsByTagName("Url").Item(0).Attributes["value"].Value;
            Common.ConfigInfo.Logo = Document.GetElementsByTagName("Logo").Item(0).Attributes["value"].Value;
            Common.ConfigInfo.Banner = Document.GetElementsByTagName("Banner").Item(0).Attributes["value"].Value;
            Common.ConfigInfo.Rewriter = Convert.ToBoolean(Document.GetElementsByTagName("Rewriter").Item(0).Attributes["value"].Value);
            // CreateHtml, Refresh and BackupData are forced to false on every reload, whatever the
            // configuration files hold.
            Common.ConfigInfo.CreateHtml = false;
            Common.ConfigInfo.Transition = Convert.ToBoolean(Document.GetElementsByTagName("Transition").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.Refresh = false;
            Common.ConfigInfo.MemberReg = Convert.ToBoolean(Document.GetElementsByTagName("MemberReg").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.MemberLogin = Convert.ToBoolean(Document.GetElementsByTagName("MemberLogin").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.Statistic = Convert.ToBoolean(Document.GetElementsByTagName("Statistic").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.BackupData = false;
            // The stored code maps 0 to 10, 1 to 15 and 2 to 20, and any other value to 20;
            // Convert.ToByte throws for numbers outside 0 to 255.
            Common.ConfigInfo.ListNum = Convert.ToByte(Document.GetElementsByTagName("ListNum").Item(0).Attributes["value"].Value);
            switch (Common.ConfigInfo.ListNum) {
                case 0:
                    Common.ConfigInfo.ListNum = 10;
                    break;
                case 1:
                    Common.ConfigInfo.ListNum = 15;
                    break;
                case 2:
                    Common.ConfigInfo.ListNum = 20;
                    break;
                default:
                    Common.ConfigInfo.ListNum = 20;
                    break;
            }
            Common.ConfigInfo.TopImgNum = Convert.ToByte(Document.GetElementsByTagName("TopImgNum").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.TopNewsNum = Convert.ToByte(Document.GetElementsByTagName("TopNewsNum").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.ImgNum = Convert.ToByte(Document.GetElementsByTagName("ImgNum").Item(0).Attributes["value"].Value);
            Common.ConfigInfo.NewsNum = Convert.ToByte(Document.GetElementsByTagName("NewsNum").Item(0).Attributes["value"].Value);
            // Values outside 8 to 15 fall back to 10: 20 becomes 10, while 12 stays 12.
            Common.ConfigInfo.NewsNum = Common.ConfigInfo.NewsNum < 8 || Common.ConfigInfo.NewsNum > 15
                                            ? Convert.ToByte(10) : Common.ConfigInfo.NewsNum;

            Document.Load(ApplicationInfo.PhysicalApplicationPath + "Config/State.xml");
            Common.ConfigInfo.Open = Convert.ToBoolean(Document.GetElementsByTagName("Open").Item(0).Attributes["value"].Value);
            // Stamped before the statistics reset, so if the reset throws, the settings are not
            // reloaded again until the weekday changes.
            Common.ConfigInfo.DateInfo = DateTime.Today.DayOfWeek;

            // 自动重置统计信息
            lock (StatisticLock) {
                Document.Load(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml");
                // The reset happens when the stored StatisticDate differs from today's short date
                // string; it zeroes the count, empties Access and stamps today's date.
                if (Document.GetElementsByTagName("Count").Item(0).Attributes["StatisticDate"].Value != DateTime.Today.ToShortDateString()) {
                    if (Common.ConfigInfo.BackupData) {
                        System.IO.File.Copy(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml", ApplicationInfo.PhysicalApplicationPath + "Config/StatisticBak.xml");
                    }

                    Document.GetElementsByTagName("Count").Item(0).Attributes["value"].Value = "0";
                    Document.GetElementsByTagName("Access").Item(0).InnerXml = "";
                    Document.GetElementsByTagName("Count").Item(0).Attributes["StatisticDate"].Value = DateTime.Today.ToShortDateString();
                    Document.Save(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml");
                }
            }
        }
    }

    /// <summary>
    /// A closed site rewrites non-exempt requests on the server to the close page, with the browser
    /// URL left unchanged; it returns false even for exempt paths, so they are not URL-rewritten.
    /// </summary>
    bool SiteState() {
        if (!Common.ConfigInfo.Open) {
            OldUrlPath = @"(.*)/(admin|error|memberlogin|verifyimg|WebResource)(.*)";
            Expressions = new Regex(OldUrlPath, RegexOptions.IgnoreCase);			// 忽略大小写
            if (!Expressions.IsMatch(Request.Url.ToString())) {
                Context.RewritePath("~/error.aspx?error=close");
            }
            return false;
        }
        return true;
    }

    void UrlRewriting() {							// Url Rewriting类
        // "/n123p2.aspx" gives n, 123, p and 2; because the leading (.*) matches from the start,
        // Replace turns the whole URL up to ".aspx" into the target path.
        OldUrlPath = @"(.*)/([cn])(\d+)(p?)(\d*)\.aspx";
        Expressions = new Regex(OldUrlPath, RegexOptions.IgnoreCase);			// 忽略大小写

        if (Common.ConfigInfo.CreateHtml) {
            if (Expressions.IsMatch(Request.Url.ToString())) {
                if (Expressions.Match(Request.Url.ToString()).Groups[2].Value == "n") {
                    Connection = new OleDbConnection(DataProvider.ConnectionString);
                    Command = new OleDbCommand();
                    Command.Connection = Connection;
                    // Only article URLs (n) raise the hit count, using the numeric id from group
                    // 3.
                    Command.CommandText = "Update Article Set Hits=Hits+1 Where Articleid=" + Expressions.Match(Request.Url.ToString()).Groups[3].Value;
                    Connection.Open();
                    Command.ExecuteNonQuery();
                    Connection.Dispose();
                    Command.Dispose();
                }

                // The HtmlCreator page receives the letter as file, the number as id and, with a
                // "p" suffix, the page number.
                ReWriteUrl = Expressions.Replace(Request.Url.ToString(),
                                                    "~/Utility/HtmlCreator.aspx?file=$2&id=$3"
                                                        + (Expressions.Match(Request.Url.ToString()).Groups[4].Value.ToLower() == "p" ? "&page=$5" : null));

                Context.RewritePath(ReWriteUrl);
            }
        } else {
            if (Expressions.IsMatch(Request.Url.ToString())) {
                // "c45.aspx" becomes "newslist.aspx?id=45" and "n123p2.aspx" becomes
                // "shownews.aspx?id=123&page=2".
                ReWriteUrl = Expressions.Replace(Request.Url.ToString(),
                                                    (Expressions.Match(Request.Url.ToString()).Groups[2].Value.ToLower() == "c" ? "newslist.aspx?id=$3" : "shownews.aspx?id=$3")
                                                        + (Expressions.Match(Request.Url.ToString()).Groups[4].Value.ToLower() == "p" ? "&page=$5" : null));

                Context.RewritePath(ReWriteUrl);
            }
        }
    }

    void GetAppActived() {
        Document.Load(Request.PhysicalApplicationPath + "Config/RegInfo.config");
        bool FirstRun = Convert.ToBoolean(Document.GetElementsByTagName("FirstRun").Item(0).Attributes["value"].Value);
        // While FirstRun is true, every request whose URL does not contain "firstrun" is
        // redirected to Utility/FirstRun.aspx.
        if (FirstRun) {
            OldUrlPath = @"(.*)/(firstrun)(.*)";
            Expressions = new Regex(OldUrlPath, RegexOptions.IgnoreCase);
            if (!Expressions.IsMatch(Request.Url.ToString())) {
                Context.Response.Redirect("~/Utility/FirstRun.aspx");
            }
        } else {
            // A non-null value, even false, stops BeginRequest from calling this method again.
            Application["Actived"] = false;
        }
    }
}
