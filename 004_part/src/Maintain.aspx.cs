/*
 * Serves the admin maintenance page. After AdminCheck passes, the first load reads the database
 * file size, plus the site open/closed flag and message from Config/State.xml. Each button then
 * does one job and redirects back to admin_maintain.aspx, so the page reloads with fresh values.
 * The close button flips the Open flag, saves the message and writes a Logs row. The compress
 * button compacts the Jet database in place through a .bak copy, and the other two clear four
 * cache entries or delete generated HTML pages in the application root.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using JRO;
using static Common;
public partial class Admin_Admin_Maintain : System.Web.UI.Page
{
	private OleDbConnection Connection;
	private OleDbCommand Command;
	private XmlDocument Document;
	private string DataBaseFilePath;
	protected string DataBaseSize;
	protected string StateInfo;
	protected void Page_Load(object sender, System.EventArgs e)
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
		// The ConnectionStrings entry is concatenated as text, so it must hold a path relative to
		// the parent folder. Length / 1024 is integer division, so a 5000-byte file shows as 4kb.
		DataBaseFilePath = Server.MapPath("../" + ConfigurationManager.ConnectionStrings["ConnectionString"]);
		FileInfo DataBaseFileInfo = new FileInfo(DataBaseFilePath);
		DataBaseSize = DataBaseFileInfo.Length / 1024 + "kb";
		Document = new XmlDocument();
		Document.Load(Server.MapPath("../Config/State.xml"));
		bool Open = Convert.ToBoolean(Document.GetElementsByTagName("Open").Item(0).Attributes["value"].Value);
		string JScriptStr;
		// The button label names the opposite of the current state, so when Open is True it offers
		// to close. CloseBtn keeps view state, so on postback its Text still names the action
		// being taken.
		if (Open)
		{
			StateInfo = "开放";
			CloseBtn.Text = "关闭";
			JScriptStr = "return confirm('关闭站点将拒绝所有用户访问，确实要关闭吗？')";
		}
		else
		{
			StateInfo = "关闭";
			CloseBtn.Text = "开放";
			JScriptStr = "return confirm('开放站点前请确保数据库状态正常，确实要开放吗？')";
		}
		MessageTxt.Text = Document.GetElementsByTagName("Message").Item(0).FirstChild.InnerText;
		Header.Title = ApplicationInfo.ApplicationName + " - 系统维护";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

		CloseBtn.OnClientClick = JScriptStr;
		CompressBtn.OnClientClick = "return confirm('为确保操作的成功，压缩数据库前请先关闭站点，确实要压缩吗？')";
		UpdateCacheBtn.OnClientClick = "return confirm('此操作将销毁所有缓存对象，重建缓存时间可能会很长，确实要执行吗？')";
		UpdateHtmlBtn.OnClientClick = "return confirm('此操作可能需要等待很长的时间，确实要执行吗？')";
		MessageTxt.EnableViewState = false;
		CompressBtn.EnableViewState = false;
		UpdateCacheBtn.EnableViewState = false;
		UpdateHtmlBtn.EnableViewState = false;
	}

	protected void CompressBtn_Click(object sender, System.EventArgs e)
	{
		DataBaseFilePath = Server.MapPath("../" + ConfigurationManager.ConnectionStrings["ConnectionString"]);
		// CompactDatabase writes a new file at the destination, so the original is first copied
		// aside and deleted. The .bak copy is removed only after compaction returns.
		File.Copy(DataBaseFilePath, DataBaseFilePath + ".bak", true);
		File.Delete(DataBaseFilePath);
		string Source = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataBaseFilePath + ".bak";
		string Destination = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataBaseFilePath;
		JetEngineClass Jetengine = new JetEngineClass();
		Jetengine.CompactDatabase(Source, Destination);
		File.Delete(DataBaseFilePath + ".bak");
		Response.Redirect("admin_maintain.aspx");
	}

	protected void CloseBtn_Click(object sender, System.EventArgs e)
	{
		Document = new XmlDocument();
		Document.Load(Server.MapPath("../Config/State.xml"));
		if (Convert.ToBoolean(Document.GetElementsByTagName("Open").Item(0).Attributes["value"].Value))
			Document.GetElementsByTagName("Open").Item(0).Attributes["value"].Value = "False";
		else
			Document.GetElementsByTagName("Open").Item(0).Attributes["value"].Value = "True";
		Document.GetElementsByTagName("Message").Item(0).FirstChild.InnerText = MessageTxt.Text;
		Document.Save(Server.MapPath("../Config/State.xml"));
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		// CloseBtn.Text still holds the label set by DataLoad, so the log records the action just
		// performed. The MemberName cookie must be present.
		Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value) + "','" + CloseBtn.Text + "站点')";
		Connection.Open();
		Command.ExecuteNonQuery();
		Connection.Dispose();
		Command.Dispose();
		ConfigInfo.DateInfo = DateTime.Today.AddDays(-1).DayOfWeek;
		Response.Redirect("admin_maintain.aspx");
	}

	protected void UpdateCacheBtn_Click(object sender, System.EventArgs e)
	{
		Cache.Remove("BigNews");
		Cache.Remove("ClassNavigation");
		Cache.Remove("LastNews");
		Cache.Remove("PopMenu");
		ConfigInfo.DateInfo = DateTime.Today.AddDays(-1).DayOfWeek;
		new WebSiteInfo().SiteNavTreeInit();
		Response.Redirect("admin_maintain.aspx");
	}

	protected void UpdateHtmlBtn_Click(object sender, System.EventArgs e)
	{
		DirectoryInfo DirectoryInfomation = new DirectoryInfo(Request.PhysicalApplicationPath);
		string RegexStr = "[cn]\\d+p?\\d*\\.html";
		Regex RegexInfo = new Regex(RegexStr, RegexOptions.IgnoreCase);
		// GetFiles lists only the application root, not subfolders. The pattern is unanchored, so
		// names such as c12.html or N3p2.html match, and so does any name containing such a run.
		foreach (FileInfo FileInfomation in DirectoryInfomation.GetFiles())
		{
			if (RegexInfo.IsMatch(FileInfomation.Name))
				FileInfomation.Delete();
		}
		Response.Redirect("admin_maintain.aspx");
	}
}
