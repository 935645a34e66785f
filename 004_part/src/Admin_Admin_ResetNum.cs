/*
 * Gathers the figures for the admin statistics page into the State field. On the first request by
 * a user with the "Maintain" right, one connection runs a series of Count queries over bulletins,
 * classes, keys, links, polls, articles, topics, groups, guestbook messages, members, popup menus
 * and remarks. Each total is stored in a field of State. The access count is then read from
 * ../Config/Statistic.xml and the online count from application state before the header is built.
 * On postbacks no query runs, and State keeps whatever values it was created with.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Xml;
using static Common;

public class Admin_Admin_ResetNum : System.Web.UI.Page
{
    protected ResInfo State;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Maintain"))
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
        // A single command is reused for every query, changing only CommandText, and the
        // connection is opened once for all of them.
        OleDbCommand Command = new OleDbCommand();
        Command.Connection = Connection;
        Connection.Open();
        Command.CommandText = "Select Count(Bulletinid) From aBulletin";
        // Count always returns one number, which is 0 on an empty table, so ExecuteScalar yields a
        // value to convert.
        State.BulletinNum = Convert.ToInt32(Command.ExecuteScalar());
        // Counts bulletins whose EndDate falls before today. One ending today has a difference of
        // 0 and is not counted.
        Command.CommandText = "Select Count(Bulletinid) From aBulletin Where DateDiff('D',EndDate,Date())>0";
        State.BulletinEnd = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Classid) From aClass";
        State.ClassNum = Convert.ToInt32(Command.ExecuteScalar());
        // The filtered counts here and below test a yes/no column against true, so each is a
        // subset of the total just above it. ImgClassNum can never exceed ClassNum.
        Command.CommandText = "Select Count(Classid) From aClass Where ImgClass=true";
        State.ImgClassNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Keyid) From aKey";
        State.KeyNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Linkid) From aLink";
        State.LinkNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Linkid) From aLink Where LinkPassed=true";
        State.PassLinkNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Voteid) From aPoll";
        State.PollNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Voteid) From aPoll Where inIndex=true";
        State.PollIndexNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Articleid) From Article";
        State.NewsNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Articleid) From Article Where ImgNews=true";
        State.ImgNewsNum = Convert.ToInt32(Command.ExecuteScalar());
        // The unchecked figure counts rows of the separate Article_nc table, not a filter on
        // Article.
        Command.CommandText = "Select Count(Articleid) From Article_nc";
        State.UncheckNewsNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Topicid) From Atopic";
        State.TopicNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Groupid) From Groups";
        State.GroupNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Messageid) From GuestBook";
        State.MessageNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Memberid) From Member";
        State.MemberNum = Convert.ToInt32(Command.ExecuteScalar());
        // Members with a Groupid above 0 are counted as admins. A member with Groupid 0 is not.
        Command.CommandText = "Select Count(Memberid) From Member Where Groupid>0";
        State.AdminNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Memberid) From Member Where Vip=true";
        State.VipNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Memberid) From Member Where MemberLock=true";
        State.MemberLockNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Menuid) From PopMenu";
        State.PopMenuNum = Convert.ToInt32(Command.ExecuteScalar());
        Command.CommandText = "Select Count(Remarkid) From Remark";
        State.RemarkNum = Convert.ToInt32(Command.ExecuteScalar());
        // Dispose closes the connection once the last count has been read.
        Connection.Dispose();
        Command.Dispose();

        //读取统计文件
        XmlDocument Xml = new XmlDocument();
        Xml.Load(Server.MapPath("../Config/Statistic.xml"));
        // Only the value attribute of the first Count element is read. If the file has no Count
        // element, Item(0) returns null and this line throws.
        State.AccessNum = Convert.ToInt32(Xml.GetElementsByTagName("Count").Item(0).Attributes["value"].Value);
        // With no "OnLine" entry in application state, the online count shows 0.
        State.OnLine = Application["OnLine"] != null ? Convert.ToInt32(Application["OnLine"]) : 0;

        Header.Title = ApplicationInfo.ApplicationName + " - 数据统计";
        HeaderTextInfo.Initialization();
        // Passing null adds no extra markup to the head.
        HeaderTextInfo.GetAdminHeader(this, null);
        //取消ViewState
        EnableViewState = false;
    }
}
