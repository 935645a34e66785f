/*
 * Logs a member out by expiring the MemberName and MemberPass cookies, then builds the default
 * header with extra head markup that redirects to index.aspx after five seconds.
 */
using System;
using System.Web;
using System.Web.UI;
using HtmlTextFormat;

/// <summary>
/// 会员退出前台模块
/// </summary>
public partial class MemberLogout : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }
    private void DataLoad()
    {
        // An expiry of the current time makes the browser discard both cookies.
        Response.Cookies["MemberName"].Expires = DateTime.Now;
        Response.Cookies["MemberPass"].Expires = DateTime.Now;
        //页头
        Header.Title = ApplicationInfo.ApplicationName + " - 用户注销";
        HeaderTextInfo Text = new HeaderTextInfo();
        Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
        // The meta refresh does the redirect, while Clock counts down and writes each remaining
        // second into the element named Rest.
        string PageRefresh = @"
	<meta content=""5; url=index.aspx"" http-equiv=""refresh"" />
	<script language=""javascript"" type=""text/javascript"">
		<!--
		var time = 5;
		function Clock() {
			Rest.innerHTML = time;
			if (time > 0) {
				time--;
				setTimeout(""Clock()"",1000);
			}
		}
		// -->
	</script>
";
        Text.GetDefaultHeader(this, PageRefresh);
        EnableViewState = false;
    }
}
