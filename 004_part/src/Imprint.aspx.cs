using System;
using System.Web.UI;

public partial class Utility_Imprint : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		Header.Title = ApplicationInfo.ApplicationName + " - 版本信息";
		HeaderTextInfo TextInfo = new HeaderTextInfo();
		TextInfo.DefaultScriptPath = "../";
		// The base tag makes links on this page open in the current window or frame.
		TextInfo.GetDefaultHeader(this, "\t<base target=\"_self\" />\r\n");
		VersionLit.Text = new ApplicationInfo().VersionInfo;
		CopyRightLit.Text = ApplicationInfo.CopyRight;
	}
}
