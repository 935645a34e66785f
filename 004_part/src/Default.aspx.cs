/*
 * Assembles the home page. On load it counts rows in several tables over one OleDb connection into
 * State, takes the online count from application state, reads head and foot ad markup from
 * Config/Ad.xml, and sets the title and header with an extra script include. GetBulletin runs its
 * own query for unexpired bulletins and renders them as linked HTML, optionally inside a scrolling
 * marquee. Both methods overwrite the shared Connection and Command fields with fresh objects
 * before use.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Xml;
using System.Web;
using static Common;
using WebMessageBox;

public partial class Index : System.Web.UI.Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private XmlDocument XmlDoc;
    /// <summary>
    /// Login placeholder markup: an empty span with id LoginWin plus a hidden iframe that loads
    /// Utility/LoginFrame.aspx.
    /// </summary>
    protected const string LoginWindow = "<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\"><tr><td align=\"center\"><span id=\"LoginWin\"></span><iframe src=\"Utility/LoginFrame.aspx\" style=\"display: none\"></iframe></td></tr></table>";

    #region 属性定义
    protected string HeadCode;
    protected string FootCode;
    protected ResInfo State;
    #endregion

    #region 初始化页面
    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Connection.Open();
        // All five counts run on the single connection opened above, and each ExecuteScalar result
        // is passed through Convert.ToInt32 into a State field.
        Command.CommandText = "Select Count(Articleid) From Article";
        State.NewsNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Articleid) From Article Where ImgNews=true";
        State.ImgNewsNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Articleid) From Article_nc";
        State.UncheckNewsNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Memberid) From Member";
        State.MemberNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Topicid) From Atopic";
        State.TopicNum = Convert.ToInt32(Command.ExecuteScalar());
        Connection.Dispose();
        Command.Dispose();
        // Online count is copied only when the application key exists, so State.OnLine is left
        // unassigned here if no value has been stored.
        if (Application["OnLine"] != null)
        {
            State.OnLine = Convert.ToInt32(Application["OnLine"]);
        }
        XmlDoc = new XmlDocument();
        XmlDoc.Load(Server.MapPath("Config/Ad.xml"));
        // Expects Ad.xml to contain at least one HeadCode and one FootCode element with a child
        // node, and takes the inner text of the first one found.
        HeadCode = XmlDoc.GetElementsByTagName("HeadCode").Item(0).FirstChild.InnerText;
        FootCode = XmlDoc.GetElementsByTagName("FootCode").Item(0).FirstChild.InnerText;
        Header.Title = ApplicationInfo.ApplicationName + " - 首页";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        // The extra argument adds a script tag for JScript/Roll.js to the default header.
        HeaderText.GetDefaultHeader(this, "\t<script language=\"javascript\" src=\"JScript/Roll.js\" type=\"text/javascript\"></script>\r\n");
        EnableViewState = false;
    }
    #endregion

    #region 取公告
    protected string GetBulletin(string BulletinImage, string RepeatDirection, bool Roll)
    {
        DataTable dt = new DataTable();
        OleDbDataAdapter da = new OleDbDataAdapter();
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // DateDiff('D',EndDate,Date()) is today minus EndDate in days, so <=0 keeps bulletins
        // whose end date is today or later (end date tomorrow gives -1 and is kept). Newest ids
        // come first.
        Command.CommandText = "Select Bulletinid,BulletinTitle,AddDate From aBulletin Where DateDiff('D',EndDate,Date())<=0 Order By Bulletinid Desc";
        da.SelectCommand = Command;
        da.Fill(dt);
        Connection.Dispose();
        Command.Dispose();
        da.Dispose();
        if (dt.Rows.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            // When Roll is false, Append(null) adds nothing, so the items are emitted without the
            // marquee wrapper.
            sb.Append(Roll ? Environment.NewLine + "<marquee class=\"bulletin\" direction=\"" + RepeatDirection + "\" onmouseout=\"this.start()\" onmouseover=\"this.stop()\" scrollamount=\"1\" scrolldelay=\"4\">" + Environment.NewLine : null);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("\t<img alt=\"" + dt.Rows[i]["BulletinTitle"] + "\" src=\"" + BulletinImage + "\" />&nbsp;");
                sb.Append("<a title=\"" + dt.Rows[i]["BulletinTitle"] + "\" href=\"bulletin.aspx?id=" + dt.Rows[i]["Bulletinid"] + "\" target=\"_blank\">" + dt.Rows[i]["BulletinTitle"] + "</a>&nbsp;");
                sb.Append("<span class=\"time\">[" + Convert.ToDateTime(dt.Rows[i]["AddDate"]).ToShortDateString() + "]</span>");
                // Separators go only between items: spaces for LEFT/RIGHT, a line break for
                // UP/DOWN, compared case-insensitively via ToUpper. Any other direction adds no
                // separator.
                if (i != dt.Rows.Count - 1)
                {
                    if (RepeatDirection.ToUpper() == "LEFT" || RepeatDirection.ToUpper() == "RIGHT")
                    {
                        sb.Append("&nbsp;&nbsp;" + Environment.NewLine);
                    }
                    else if (RepeatDirection.ToUpper() == "UP" || RepeatDirection.ToUpper() == "DOWN")
                    {
                        sb.Append("<br />" + Environment.NewLine);
                    }
                }
            }
            sb.Append(Roll ? Environment.NewLine + "</marquee>" : null);
            dt.Dispose();
            return sb.ToString();
        }
        else
        {
            // With no unexpired bulletins the method returns null, not an empty string.
            dt.Dispose();
            return null;
        }
    }
    #endregion
}
