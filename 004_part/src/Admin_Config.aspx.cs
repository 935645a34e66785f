/*
 * An admin page that shows the site settings stored in three XML files as form controls and writes
 * edited values back into those files. Page_Load lets only callers that pass AdminCheck with
 * "Maintain" through, and fills the controls only on the first request. On the postback,
 * ConfigBtn_Click reloads each file, overwrites the matching elements and saves it, then logs the
 * change and redirects. Three feature flags are always shown unchecked and disabled, and are
 * always saved as "False".
 */
using System;
using System.Xml;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FreeTextBoxControls;
using HtmlTextFormat;

public partial class Admin_Admin_Config : System.Web.UI.Page
{
/// <summary>
/// Connection and Command are used only inside ConfigBtn_Click, which creates them and disposes of
/// them.
/// </summary>
OleDbConnection Connection;
OleDbCommand Command;
/// <summary>
/// XmlDoc and NodeList are shared scratch state: XmlDoc is reloaded for each file, and each tag
/// lookup replaces the previous list.
/// </summary>
XmlDocument XmlDoc;
XmlNodeList NodeList;

	/// <summary>
	/// Filling the controls only when the request is not a postback keeps the values the user
	/// posted, so ConfigBtn_Click reads those values rather than the file values.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (AdminCheck.Check(this,"Maintain"))
		{
			if (!Page.IsPostBack) DataLoad();
		}
		else
		{
			Response.Redirect(AdminCheck.RedirectPage);
		}
	}

	/// <summary>
	/// Copies each setting from the files into its control and wires up the client scripts and
	/// validators that the save step relies on.
	/// </summary>
	private void DataLoad()
	{
		HeadCodeTxt.ConvertMedia = true;
		HeadCodeTxt.AutoConfigure = AutoConfigure.Minimal;
		FootCodeTxt.ConvertMedia = true;
		FootCodeTxt.AutoConfigure = AutoConfigure.Minimal;
		AboutTxt.ConvertMedia = true;
		AboutTxt.AutoConfigure = AutoConfigure.EnableAll;

		XmlDoc = new XmlDocument();
		// A null resolver stops the parser from fetching any external DTDs or entities that the
		// config files reference.
		XmlDoc.XmlResolver = null;
		XmlDoc.Load(Server.MapPath("../Config/AppConfig.config"));
		// Each setting is the "value" attribute of the first element with that tag; if the element
		// is missing, indexing the empty list gives null and the next access throws.
		NodeList = XmlDoc.GetElementsByTagName("Url");
		NewsUrlTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("Logo");
		LogoTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("Banner");
		BannerTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("Style");
		StyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("AdvancedStyle");
		// Convert.ToBoolean accepts "True" or "False" in any case, which matches what
		// bool.ToString writes on save; any other text throws a FormatException.
		AdvancedStyleChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		// The style box is disabled while advanced style is on, the same as the onclick script
		// below does, and the save step then leaves Style untouched.
		if (AdvancedStyleChk.Checked) StyleTxt.Enabled = false;
		NodeList = XmlDoc.GetElementsByTagName("Rewriter");
		RewriterChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("CreateHtml");
		// The CreateHtml checkbox is forced unchecked and disabled whatever the file holds, and
		// its label text is replaced.
		CreateHtmlChk.Checked = CreateHtmlChk.Enabled = false;
		CreateHtmlChk.Text = "是否启用动态生成HTML（企业版专用）";
		NodeList = XmlDoc.GetElementsByTagName("Transition");
		TransitionChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("Refresh");
		RefreshChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		// The stored Refresh value read just above is overwritten here, so the box always shows
		// unchecked and disabled.
		RefreshChk.Checked = RefreshChk.Enabled = false;
		RefreshChk.Text = "是否启用防刷新策略（企业版专用）";
		NodeList = XmlDoc.GetElementsByTagName("MemberReg");
		MemberRegChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("MemberLogin");
		MemberLoginChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("Statistic");
		StatisticChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("BackupData");
		BackupDataChk.Checked = Convert.ToBoolean(NodeList[0].Attributes["value"].Value);
		BackupDataChk.Checked = BackupDataChk.Enabled = false;
		BackupDataChk.Text = "备份站点统计数据（企业版专用）";
		NodeList = XmlDoc.GetElementsByTagName("Mark");
		ImageMarkTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("MarkLocus");
		// MarkLocus and ListNum are stored as zero-based list indexes; text that is not a number
		// from 0 to 255 makes Convert.ToByte throw.
		MarkLocusDrop.SelectedIndex = Convert.ToByte(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("ListNum");
		NewsListNumRadl.SelectedIndex = Convert.ToByte(NodeList[0].Attributes["value"].Value);
		NodeList = XmlDoc.GetElementsByTagName("TopImgNum");
		TopImgNumTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("TopNewsNum");
		TopNewsNumTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("ImgNum");
		ImgNewsNumTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("NewsNum");
		NewsNumTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("SmtpServer");
		SmtpServerTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = XmlDoc.GetElementsByTagName("SmtpName");
		SmtpNameTxt.Text = NodeList[0].Attributes["value"].Value;

		// Loading into the same XmlDocument replaces its previous contents. HeadCode, FootCode and
		// About keep their text in the first child node of the element.
		XmlDoc.Load(Server.MapPath("../Config/Ad.xml"));
		NodeList = XmlDoc.GetElementsByTagName("HeadCode");
		HeadCodeTxt.Text = NodeList[0].FirstChild.InnerText;
		NodeList = XmlDoc.GetElementsByTagName("FootCode");
		FootCodeTxt.Text = NodeList[0].FirstChild.InnerText;
		XmlDoc.Load(Server.MapPath("../Config/About.xml"));
		NodeList = XmlDoc.GetElementsByTagName("About");
		AboutTxt.Text = NodeList[0].FirstChild.InnerText;

		Header.Title = ApplicationInfo.ApplicationName + " - 系统设置";
		HeaderTextInfo.Initialization();
		HeaderTextInfo.GetAdminHeader(this,null);
		// These scripts keep the checkboxes consistent in the browser: unchecking Rewriter clears
		// CreateHtml, and checking CreateHtml sets Rewriter.
		AdvancedStyleChk.Attributes["onclick"] = "StyleTxt.disabled = this.checked";
		RewriterChk.Attributes["onclick"] = "if (!this.checked) CreateHtmlChk.checked = false";
		CreateHtmlChk.Attributes["onclick"] = "if (this.checked) RewriterChk.checked = true";
		// On the first click, if client validation passes, the button caption changes to the wait
		// text; a second click while that caption shows disables the button, which blocks a double
		// submit.
		ConfigBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

		TopImgNumValRE.ControlToValidate = "TopImgNumTxt";
		// The pattern must match the whole input, so it allows 1 to 99: "14" passes, while "0" and
		// "100" fail. The validator does not check empty input, which is why the save step fills
		// in defaults for blanks.
		TopImgNumValRE.ValidationExpression = "[1-9]\\d?";
		TopNewsNumValRE.ControlToValidate = "TopNewsNumTxt";
		TopNewsNumValRE.ValidationExpression = "[1-9]\\d?";
		ImgNewsNumValRE.ControlToValidate = "ImgNewsNumTxt";
		ImgNewsNumValRE.ValidationExpression = "[1-9]\\d?";
		NewsNumValRE.ControlToValidate = "NewsNumTxt";
		NewsNumValRE.ValidationExpression = "[1-9]\\d?";

		// View state is off for these controls because their values are reloaded from the files on
		// every first request, and posted form values still reach the server.
		NewsUrlTxt.EnableViewState = false;
		LogoTxt.EnableViewState = false;
		BannerTxt.EnableViewState = false;
		StyleTxt.EnableViewState = false;
		AdvancedStyleChk.EnableViewState = false;
		ImageMarkTxt.EnableViewState = false;
		MarkLocusDrop.EnableViewState = false;
		NewsListNumRadl.EnableViewState = false;
		RewriterChk.EnableViewState = false;
		CreateHtmlChk.EnableViewState = false;
		TransitionChk.EnableViewState = false;
		RefreshChk.EnableViewState = false;
		MemberRegChk.EnableViewState = false;
		MemberLoginChk.EnableViewState = false;
		StatisticChk.EnableViewState = false;
		BackupDataChk.EnableViewState = false;
		SmtpServerTxt.EnableViewState = false;
		SmtpNameTxt.EnableViewState = false;
		SmtpPassTxt.EnableViewState = false;
		TopImgNumTxt.EnableViewState = false;
		TopNewsNumTxt.EnableViewState = false;
		ImgNewsNumTxt.EnableViewState = false;
		NewsNumTxt.EnableViewState = false;
		ConfigBtn.EnableViewState = false;
	}

	/// <summary>
	/// Reloads each file fresh and writes the posted control values into it, then records the
	/// change in the Logs table.
	/// </summary>
	protected void ConfigBtn_Click(object sender, EventArgs e)
	{
		XmlDoc = new XmlDocument();
		XmlDoc.XmlResolver = null;
		XmlDoc.Load(Server.MapPath("../Config/AppConfig.config"));
		NodeList = XmlDoc.GetElementsByTagName("Url");
		// An empty field falls back to a default value; non-empty text goes through
		// TextFormat.InStrUrl before it is stored.
		NodeList[0].Attributes["value"].Value = (NewsUrlTxt.Text != "") ? TextFormat.InStrUrl(NewsUrlTxt.Text) : "http://news.example";
		NodeList = XmlDoc.GetElementsByTagName("Logo");
		NodeList[0].Attributes["value"].Value = (LogoTxt.Text != "") ? TextFormat.InStrUrl(LogoTxt.Text) : "Images/logo.gif";
		NodeList = XmlDoc.GetElementsByTagName("Banner");
		NodeList[0].Attributes["value"].Value = (BannerTxt.Text != "") ? TextFormat.InStrUrl(BannerTxt.Text) : "Images/banner.swf";
		// When advanced style is checked, the browser disables StyleTxt and does not post it, so
		// the stored Style is left unchanged.
		if (!AdvancedStyleChk.Checked)
		{
			NodeList = XmlDoc.GetElementsByTagName("Style");
			NodeList[0].Attributes["value"].Value = (StyleTxt.Text != "") ? TextFormat.InStrUrl(StyleTxt.Text) : "Skins/NewYear/Style.css";
		}
		NodeList = XmlDoc.GetElementsByTagName("AdvancedStyle");
		NodeList[0].Attributes["value"].Value = AdvancedStyleChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("Rewriter");
		NodeList[0].Attributes["value"].Value = RewriterChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("CreateHtml");
		// CreateHtml, Refresh and BackupData are always written as "False", which matches the
		// disabled checkboxes.
		NodeList[0].Attributes["value"].Value = "False";
		NodeList = XmlDoc.GetElementsByTagName("Transition");
		NodeList[0].Attributes["value"].Value = TransitionChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("Refresh");
		NodeList[0].Attributes["value"].Value = "False";
		NodeList = XmlDoc.GetElementsByTagName("MemberReg");
		NodeList[0].Attributes["value"].Value = MemberRegChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("MemberLogin");
		NodeList[0].Attributes["value"].Value = MemberLoginChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("Statistic");
		NodeList[0].Attributes["value"].Value = StatisticChk.Checked.ToString();
		NodeList = XmlDoc.GetElementsByTagName("BackupData");
		NodeList[0].Attributes["value"].Value = "False";
		NodeList = XmlDoc.GetElementsByTagName("Mark");
		NodeList[0].Attributes["value"].Value = TextFormat.InStrUrl(ImageMarkTxt.Text);
		NodeList = XmlDoc.GetElementsByTagName("MarkLocus");
		NodeList[0].Attributes["value"].Value = MarkLocusDrop.SelectedIndex.ToString();
		NodeList = XmlDoc.GetElementsByTagName("ListNum");
		NodeList[0].Attributes["value"].Value = NewsListNumRadl.SelectedIndex.ToString();
		NodeList = XmlDoc.GetElementsByTagName("TopImgNum");
		// A blank count stores its default; for example, an empty TopNewsNumTxt stores "14".
		NodeList[0].Attributes["value"].Value = (TopImgNumTxt.Text != "") ? TopImgNumTxt.Text : "2";
		NodeList = XmlDoc.GetElementsByTagName("TopNewsNum");
		NodeList[0].Attributes["value"].Value = (TopNewsNumTxt.Text != "") ? TopNewsNumTxt.Text : "14";
		NodeList = XmlDoc.GetElementsByTagName("ImgNum");
		NodeList[0].Attributes["value"].Value = (ImgNewsNumTxt.Text != "") ? ImgNewsNumTxt.Text : "8";
		NodeList = XmlDoc.GetElementsByTagName("NewsNum");
		NodeList[0].Attributes["value"].Value = (NewsNumTxt.Text != "") ? NewsNumTxt.Text : "10";
		NodeList = XmlDoc.GetElementsByTagName("SmtpServer");
		NodeList[0].Attributes["value"].Value = TextFormat.InStrUrl(SmtpServerTxt.Text);
		NodeList = XmlDoc.GetElementsByTagName("SmtpName");
		NodeList[0].Attributes["value"].Value = TextFormat.InStrUrl(SmtpNameTxt.Text);
		// A blank password field leaves the stored SmtpPass as it is, so other settings can be
		// saved without typing the password again.
		if (SmtpPassTxt.Text != "")
		{
			NodeList = XmlDoc.GetElementsByTagName("SmtpPass");
			NodeList[0].Attributes["value"].Value = TextFormat.InStrUrl(SmtpPassTxt.Text);
		}
		// Each file is saved before the next one is loaded, so if a later step throws, the earlier
		// files have already been written.
		XmlDoc.Save(Server.MapPath("../Config/AppConfig.config"));

		XmlDoc.Load(Server.MapPath("../Config/Ad.xml"));
		NodeList = XmlDoc.GetElementsByTagName("HeadCode");
		// The control text is assigned as the InnerText of the first child node.
		NodeList[0].FirstChild.InnerText = HeadCodeTxt.Text;
		NodeList = XmlDoc.GetElementsByTagName("FootCode");
		NodeList[0].FirstChild.InnerText = FootCodeTxt.Text;
		XmlDoc.Save(Server.MapPath("../Config/Ad.xml"));

		XmlDoc.Load(Server.MapPath("../Config/About.xml"));
		NodeList = XmlDoc.GetElementsByTagName("About");
		NodeList[0].FirstChild.InnerText = AboutTxt.Text;
		XmlDoc.Save(Server.MapPath("../Config/About.xml"));

		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		// OleDb binds ? placeholders by position, not by name, so the "@MemberName" name here has
		// no effect on binding.
		Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'修改系统设置')";
		Command.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
		try
		{
			Connection.Open();
			Command.ExecuteNonQuery();
		}
		finally
		{
			// Both objects are disposed even when opening the connection or the insert fails.
			Connection.Dispose();
			Command.Dispose();
		}
		// Stores yesterday's day of the week; for example, on a Monday it stores Sunday.
		Common.ConfigInfo.DateInfo = DateTime.Today.AddDays(-1).DayOfWeek;

		Response.Redirect("admin_main.aspx");
	}
}
