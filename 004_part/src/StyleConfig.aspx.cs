/*
 * Lets a caller who passes AdminCheck for "Maintain" edit seven per-weekday stylesheet paths.
 * These are held as value attributes on the SundayStyle through SaturdayStyle elements of
 * AppConfig.config. On the first request, DataLoad fills one text box per weekday from the file.
 * The button handler reloads the file, writes each box back, saves it and closes the window. A
 * caller who fails the check only receives a script that closes the window.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using HtmlTextFormat;

public partial class Utility_StyleConfig : System.Web.UI.Page
{
	/// <summary>
	/// Both fields are rebuilt inside each handler, so nothing in them carries over between
	/// requests.
	/// </summary>
	private XmlDocument Document;
	private XmlNodeList NodeList;
	protected void Page_Load(object sender, EventArgs e)
	{
		// Response.End stops the page here, so neither DataLoad nor the click handler runs after a
		// failed check.
		if (AdminCheck.Check(this, "Maintain") == false)
		{
			Response.Write("<script language='javascript' type='text/javascript'>self.close()</script>");
			Response.End();
		}
		else
		{
			// Loading only on the first request keeps DataLoad from overwriting the posted edits
			// before AdvancedStyleBtn_Click reads them.
			if (!Page.IsPostBack) DataLoad();
		}
	}
	private void DataLoad()
	{
		Document = new XmlDocument();
		Document.Load(Server.MapPath("../Config/AppConfig.config"));
		NodeList = Document.GetElementsByTagName("SundayStyle");
		// Each lookup reads only the first element with that tag name.
		SundayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("MondayStyle");
		MondayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("TuesdayStyle");
		TuesdayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("WednesdayStyle");
		WednesdayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("ThursdayStyle");
		ThursdayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("FridayStyle");
		FridayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		NodeList = Document.GetElementsByTagName("SaturdayStyle");
		SaturdayStyleTxt.Text = NodeList[0].Attributes["value"].Value;
		// Expires of 0 marks the response as already stale, so the browser fetches current values
		// on reopening.
		Response.Expires = 0;
		Header.Title = ApplicationInfo.ApplicationName + " - 高级样式设置";
		HeaderTextInfo TextInfo = new HeaderTextInfo();
		TextInfo.DefaultScriptPath = "../";
		// The added base target _self keeps links and the form post inside this window.
		TextInfo.GetDefaultHeader(this, "\t<base target=\"_self\" />" + Environment.NewLine);
		CopyRightLit.Visible = true;
		CopyRightLit.Text = "Copyright (C) 示例之家 2004-2006 Powered Example";
		// With view state off, TextBox still takes its Text from posted form data, so the click
		// handler still sees the edits.
		SundayStyleTxt.EnableViewState = false;
		MondayStyleTxt.EnableViewState = false;
		TuesdayStyleTxt.EnableViewState = false;
		WednesdayStyleTxt.EnableViewState = false;
		ThursdayStyleTxt.EnableViewState = false;
		FridayStyleTxt.EnableViewState = false;
		SaturdayStyleTxt.EnableViewState = false;
		AdvancedStyleBtn.EnableViewState = false;
	}
	protected void AdvancedStyleBtn_Click(object sender, EventArgs e)
	{
		Document = new XmlDocument();
		Document.Load(Server.MapPath("../Config/AppConfig.config"));
		NodeList = Document.GetElementsByTagName("SundayStyle");
		// A nonempty box is stored after TextFormat.InStrUrl; an empty box falls back to
		// Styles/Default.css, so clearing the Sunday box saves Styles/Default.css for SundayStyle.
		NodeList[0].Attributes["value"].Value = SundayStyleTxt.Text != "" ? TextFormat.InStrUrl(SundayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("MondayStyle");
		NodeList[0].Attributes["value"].Value = MondayStyleTxt.Text != "" ? TextFormat.InStrUrl(MondayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("TuesdayStyle");
		NodeList[0].Attributes["value"].Value = TuesdayStyleTxt.Text != "" ? TextFormat.InStrUrl(TuesdayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("WednesdayStyle");
		NodeList[0].Attributes["value"].Value = WednesdayStyleTxt.Text != "" ? TextFormat.InStrUrl(WednesdayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("ThursdayStyle");
		NodeList[0].Attributes["value"].Value = ThursdayStyleTxt.Text != "" ? TextFormat.InStrUrl(ThursdayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("FridayStyle");
		NodeList[0].Attributes["value"].Value = FridayStyleTxt.Text != "" ? TextFormat.InStrUrl(FridayStyleTxt.Text) : "Styles/Default.css";
		NodeList = Document.GetElementsByTagName("SaturdayStyle");
		NodeList[0].Attributes["value"].Value = SaturdayStyleTxt.Text != "" ? TextFormat.InStrUrl(SaturdayStyleTxt.Text) : "Styles/Default.css";
		// Save rewrites the whole file in place. The script then closes the window, and
		// Response.End stops any further page output.
		Document.Save(Server.MapPath("../Config/AppConfig.config"));
		Response.Write("<script language='javascript' type='text/javascript'>self.close()</script>");
		Response.End();
	}
}
