/*
 * Builds the admin home page and needs an Admin session value and a MemberName cookie. It fills
 * protected strings that the markup shows: the member's rights, server and process figures, a
 * version text and a remote bulletin. An Admin value of 1 is shown as super administrator with no
 * query; any other value is read as a Groupid, and that group's six permission flags are drawn as
 * green or red marks. Each statistics helper catches its own error and returns a fallback text, so
 * one unreadable figure does not stop the page.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

public partial class Admin_Admin_Main : System.Web.UI.Page
{
    /// <summary>
    /// Taken from the MemberName cookie.
    /// </summary>
    protected string MemberName;

    /// <summary>
    /// HTML that DataLoad builds; it stays null when a non-super admin's group row is missing.
    /// </summary>
    protected string AdminLevel;

    protected string ServerOS;

    protected string CpuSum;

    protected string CpuType;

    protected string ServerSoft;

    protected string MachineName;

    protected string ServerName;

    protected string ServerPath;

    protected string ServerNet;

    /// <summary>
    /// UTC offset in hours, with a leading plus sign only when positive.
    /// </summary>
    protected string ServerArea;

    protected string ServerTimeOut;

    /// <summary>
    /// Stopwatch timestamp turned into hours with two decimals.
    /// </summary>
    protected string ServerStart;

    protected string PrStart;

    protected string AspNetN;

    protected string AspNetCpu;

    protected string ServerSessions;

    protected string ServerApp;

    protected string ServerCache;

    protected string ServerAppN;

    protected string ServerFso;

    /// <summary>
    /// Milliseconds that DataLoad took, measured at its very end.
    /// </summary>
    protected string RunTime;

    protected void Page_Load(object sender, EventArgs e)
    {
        // DataLoad runs on every request, postbacks included, and reads the cookie value without a
        // further check, so both must exist here.
        if (Session["Admin"] != null && Request.Cookies["MemberName"] != null && Request.Cookies["MemberName"] != null)
        {
            DataLoad();
        }
        else
        {
            Response.Redirect("admin_login.aspx");
        }
    }

    private void DataLoad()
    {
        DateTime StartTime = DateTime.Now;

        MemberName = Request.Cookies["MemberName"].Value;
        // The session value 1 marks the super administrator; any other value is used as a Groupid
        // below.
        if (Convert.ToInt32(Session["Admin"]) == 1)
        {
            AdminLevel = "<br />您是系统超级管理员，拥有最高权限。<br />";
        }
        else
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            // Convert.ToInt32 keeps the session value numeric inside the SQL text.
            Command.CommandText =
                "Select GroupName,Article,Bulletin,Class,Member,Link,Maintain From Groups Where Groupid=" +
                Convert.ToInt32(Session["Admin"]);

            Connection.Open();
            OleDbDataReader DataReader = Command.ExecuteReader();
            // With no matching group, AdminLevel is left null.
            if (DataReader.Read())
            {
                StringBuilder Group = new StringBuilder();
                Group.Append("<br />所属用户组：" + DataReader.GetString(0) + "<br /><br />\r\n");

                // Columns 1 to 6 are booleans in the order of the Select list, e.g. a true Article
                // column gives a green mark on the first rights line.
                Group.Append("新闻管理：" + (DataReader.GetBoolean(1)
                                        ? "<span style='color: #00cc33'>√</span>\r\n"
                                        : "<span style='color: Red'>×</span>") + "<br />\r\n");

                Group.Append("公告/调查管理：" + (DataReader.GetBoolean(2)
                                            ? "<span style='color: #00cc33'>√</span>\r\n"
                                            : "<span style='color: Red'>×</span>") + "<br />\r\n");

                Group.Append("分类管理：" + (DataReader.GetBoolean(3)
                                        ? "<span style='color: #00cc33'>√</span>\r\n"
                                        : "<span style='color: Red'>×</span>") + "<br />\r\n");

                Group.Append("会员管理：" + (DataReader.GetBoolean(4)
                                        ? "<span style='color: #00cc33'>√</span>\r\n"
                                        : "<span style='color: Red'>×</span>") + "<br />\r\n");

                Group.Append("友情链接管理：" + (DataReader.GetBoolean(5)
                                          ? "<span style='color: #00cc33'>√</span>\r\n"
                                          : "<span style='color: Red'>×</span>") + "<br />\r\n");

                Group.Append("系统维护：" + (DataReader.GetBoolean(6)
                                        ? "<span style='color: #00cc33'>√</span>\r\n"
                                        : "<span style='color: Red'>×</span>") + "<br />\r\n");

                AdminLevel = Group.ToString();
            }

            Connection.Dispose();
            Command.Dispose();
        }

        ServerOS = Environment.OSVersion.ToString();

        CpuSum = Environment.GetEnvironmentVariable("NUMBER_OF_PROCESSORS");

        CpuType = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");

        ServerSoft = Request.ServerVariables["SERVER_SOFTWARE"];

        MachineName = Server.MachineName;
        ServerName = Request.ServerVariables["SERVER_NAME"];

        ServerPath = Request.ServerVariables["APPL_PHYSICAL_PATH"];

        ServerNet = ".NET CLR " + Environment.Version.ToString();

        // Local time minus UTC gives the offset, e.g. a UTC+8 server shows about "+8", while zero
        // or negative offsets get no added sign.
        ServerArea = (DateTime.Now - DateTime.UtcNow).TotalHours > 0
                         ? "+" + (DateTime.Now - DateTime.UtcNow).TotalHours.ToString()
                         : (DateTime.Now - DateTime.UtcNow).TotalHours.ToString();

        ServerTimeOut = Server.ScriptTimeout.ToString();

        // Ticks divided by the tick frequency give seconds, and dividing by 3600 gives hours.
        ServerStart = (System.Diagnostics.Stopwatch.GetTimestamp()/(double)System.Diagnostics.Stopwatch.Frequency/3600.0).ToString("N2");

        PrStart = GetPrStart();

        AspNetN = GetAspNetN();

        AspNetCpu = GetAspNetCpu();

        ServerSessions = Session.Contents.Count.ToString();

        ServerApp = Application.Contents.Count.ToString();

        ServerCache = Cache.Count.ToString();

        ServerAppN = GetServerAppN();

        // Server.CreateObject succeeds only when that COM ProgID can be created, and Check maps
        // that to a yes or no label.
        ServerFso = Check("Scripting.FileSystemObject");

        // Overwrites the value set earlier, adding a text suffix.
        ServerTimeOut = Server.ScriptTimeout.ToString() + "毫秒";

        VersionTxt.Visible = true;

        ApplicationInfo Info = new ApplicationInfo();
        VersionTxt.Text = Info.VersionInfo;

        BulletinLit.Visible = true;
        BulletinLit.Text = GetBulletin();

        Header.Title = ApplicationInfo.ApplicationName + " - 系统管理";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // The page is rebuilt on every request, so view state is not needed.
        this.EnableViewState = false;

        RunTime = (DateTime.Now - StartTime).TotalMilliseconds.ToString();
    }

    private string GetServerAppN()
    {
        try
        {
            // Managed heap bytes, read without forcing a collection, turned into megabytes, e.g.
            // 5242880 bytes gives "5.00M".
            double appMemory = GC.GetTotalMemory(false) / 1024.0 / 1024.0;
            return appMemory.ToString("N2") + "M";
        }
        catch
        {
            return "未知";
        }
    }

    private string GetAspNetN()
    {
        try
        {
            // Working set of the current worker process in megabytes.
            double aspnetMemory = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024.0 / 1024.0;
            return aspnetMemory.ToString("N2") + "M";
        }
        catch
        {
            return "未知";
        }
    }

    private string GetAspNetCpu()
    {
        try
        {
            // Total CPU time of the process in whole seconds.
            return System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime.TotalSeconds.ToString("N0");
        }
        catch
        {
            return "未知";
        }
    }

    private string GetPrStart()
    {
        try
        {
            // Local start time of the current process.
            return System.Diagnostics.Process.GetCurrentProcess().StartTime.ToString();
        }
        catch
        {
            return "未知";
        }
    }

    private string Check(string ProgId)
    {
        try
        {
            Server.CreateObject(ProgId);
            return "支持";
        }
        catch
        {
            return "不支持";
        }
    }

    /// <summary>
    /// Fetches XML from a fixed address and reads it with Encoding.Default. It keeps the text only
    /// when the first title element equals the expected heading, and then returns the HTML-encoded
    /// value of the first child of the first body element plus a line break. A network, parse or
    /// missing-element error, or another title, yields an empty string.
    /// </summary>
    private string GetBulletin()
    {
        string BulletinXml;
        try
        {
            WebRequest BulletinUrl = WebRequest.Create("http://news-bulletin.example/bulletin");
            WebResponse Response = BulletinUrl.GetResponse();
            StreamReader Reader = new StreamReader(Response.GetResponseStream(), Encoding.Default);
            BulletinXml = Reader.ReadToEnd();
            Reader.Close();

            XmlDocument XmlDoc = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities.
            XmlDoc.XmlResolver = null;
            XmlDoc.LoadXml(BulletinXml);
            if (XmlDoc.GetElementsByTagName("title").Item(0).InnerText == "荒野新闻系统 -- 公告板")
            {
                // HtmlEncode makes the remote text show as text, not markup.
                BulletinXml = Server.HtmlEncode(XmlDoc.GetElementsByTagName("body").Item(0).FirstChild.Value) + "<br />";
            }
            else
            {
                BulletinXml = "";
            }
        }
        catch
        {
            BulletinXml = "";
        }
        return BulletinXml;
    }
}
