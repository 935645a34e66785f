/*
 * Shows a first-run page only while the FirstRun flag in RegInfo.config is true. Page_Load sends
 * visitors to the site index once the flag is false, and otherwise builds the page header. The
 * agree button writes the flag back as false into the same file before redirecting, so later
 * visits skip this page.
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

public partial class Utility_FirstRun : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		DataLoad();
	}
	private void DataLoad()
	{
		XmlDocument XmlDoc = new XmlDocument();
		XmlDoc.Load(Server.MapPath("../Config/RegInfo.config"));
		// Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException for
		// other text.
		bool FirstRun = Convert.ToBoolean(XmlDoc.GetElementsByTagName("FirstRun").Item(0).Attributes["value"].Value);
		// Response.Redirect with one argument ends the response, so the header setup below runs
		// only on a first run.
		if (!FirstRun) Response.Redirect("../index.aspx");
		Header.Title = "示例新闻系统 - 许可协议";
		HeaderTextInfo TextInfo = new HeaderTextInfo();
		TextInfo.DefaultScriptPath = "../";
		TextInfo.GetDefaultHeader(this, null);
		EnableViewState = false;
	}
	protected void AgreeBtn_Click(object sender, EventArgs e)
	{
		XmlDocument XmlDoc = new XmlDocument();
		XmlDoc.Load(Server.MapPath("../Config/RegInfo.config"));
		XmlDoc.GetElementsByTagName("FirstRun").Item(0).Attributes["value"].Value = "false";
		XmlDoc.Save(Server.MapPath("../Config/RegInfo.config"));
		Response.Redirect("../index.aspx");
	}
}
