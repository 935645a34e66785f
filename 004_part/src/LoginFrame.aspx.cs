/*
 * Renders a member login frame. When both the MemberName and MemberPass cookies exist, it looks up
 * an unlocked member with those values. On a match it builds the member's name and role-dependent
 * links and hides the login placeholder. When a cookie is missing or nothing matches, it hides the
 * member table instead, and a failed match also expires both cookies. The page head gets a script
 * that copies this frame's body into the parent's LoginWin element, or goes to the index when the
 * page is not framed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Common;
using System.Data.OleDb;
using HtmlTextFormat;

public partial class Utility_LoginFrame : System.Web.UI.Page
{
	protected string AdminLink;
	protected string VipLink;
	protected string MemberName;
	protected void Page_Load(object sender, EventArgs e)
	{
		DataLoad();
	}
	private void DataLoad()
	{
		if ((Request.Cookies["MemberName"] != null) && (Request.Cookies["MemberPass"] != null))
		{
			OleDbConnection Conn = new OleDbConnection(DataProvider.ConnectionString);
			OleDbCommand Comm = new OleDbCommand();
			Comm.Connection = Conn;
			// OleDb binds ? placeholders by position, so the two AddWithValue calls must stay in
			// this order; their names play no part.
			Comm.CommandText = "Select MemberName,AddNum,Groupid,Vip From Member Where MemberName=? And MemberPass=? And MemberLock=false";
			Comm.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
			Comm.Parameters.AddWithValue("@MemberPass", Request.Cookies["MemberPass"].Value);
			Conn.Open();
			OleDbDataReader Sdr = Comm.ExecuteReader();
			if ((Sdr.Read()))
			{
				MemberName = Sdr.GetString(0);
				// Column indexes follow the SELECT list (0 name, 1 AddNum, 2 Groupid, 3 Vip). A
				// Groupid above zero gives the admin link whatever Vip holds; otherwise Vip picks
				// the VIP or ordinary member label.
				AdminLink = Convert.ToInt32(Sdr.GetValue(2)) > 0 ? "<a href=\"admin/admin_login.aspx\" target=\"_blank\">进入管理</a>" : (Sdr.GetBoolean(3) == true ?
					"<a href=\"memberlist.aspx\" target=\"_blank\">您是本站VIP会员</a>" : "<a href=\"memberlist.aspx\" target=\"_blank\">您是本站普通会员</a>");
				// Only a VIP with Groupid zero or less gets the recommend-news link; everyone else
				// gets the plain own-news link. Both append AddNum, so an AddNum of 5 shows as
				// (5).
				VipLink = ((Sdr.GetBoolean(3) == true) && (Convert.ToInt32(Sdr.GetValue(2))) <= 0) ? "<a href=\"newsadd.aspx\" target=\"_blank\">我要推荐新闻</a>&nbsp;<a href=\"memberprofile.aspx\" target=\"_blank\" title=\"我添加的新闻\">(" +
					Sdr.GetValue(1) + ")</a>" : "<a href=\"memberprofile.aspx\" target=\"_blank\" title=\"我添加的新闻\">我添加的新闻</a>&nbsp;(" + Sdr.GetValue(1) + ")";
				Conn.Dispose();
				Comm.Dispose();
				LogPH.Visible = false;
			}
			else
			{
				Conn.Dispose();
				Comm.Dispose();
				// Expiring the response cookies now makes the browser drop credentials that
				// matched no unlocked member.
				Response.Cookies["MemberName"].Expires = DateTime.Now;
				Response.Cookies["MemberPass"].Expires = DateTime.Now;
				LoginTbl.Visible = false;
			}
		}
		else
		{
			LoginTbl.Visible = false;
		}
		Header.InnerHtml = "\r\n\t<script type=\"text/javascript\">\r\n\t<!--\r\n\t\tfunction DisplayLogin() {\r\n\t\t\tvar " +
			"LoginWin = parent.document.getElementById('LoginWin');\r\n\t\t\tif (LoginWin) {\r\n\t\t\t\tvar " +
			"SelfContext = document.body.innerHTML;\r\n\t\t\t\tLoginWin.innerHTML = SelfContext;\r\n\t\t\t} else if (self == top) {\r\n\t\t\t\tlocation = " +
			"\"../index.aspx\";\r\n\t\t\t}\r\n\t\t}\r\n\t// -->\r\n\t</script>\r\n";
		Header.Title = "示例新闻系统 - 会员登陆";
		EnableViewState = false;
	}
}
