/*
 * Logs the administrator out by removing the "Admin" session entry and calling AdminCheck.Dispose,
 * then renders a logout page whose head markup sends the top window to ../index.aspx after five
 * seconds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public class Admin_Admin_Logout : System.Web.UI.Page
{
    protected Literal CopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        Session.Remove("Admin");
        AdminCheck.Dispose();

        Header.Title = ApplicationInfo.ApplicationName + " - 管理员注销";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.AdminStyle = "Styles/Default.css";
        // The base tag opens links in the top window and the meta refresh redirects after 5
        // seconds, while Clock writes the remaining time into the element Rest and re-schedules
        // itself every 1000 ms, showing 5, 4, 3, 2, 1 and then stopping at 0.
        string script = "\r\n\t<base target=\"_top\" />\r\n\t<meta content=\"5; url=../index.aspx\" http-equiv=\"refresh\" />\r\n\t<script language=\"javascript\" type=\"text/javascript\">\r\n\t\t<!--\r\n\t\tvar time = 5;\r\n\t\tfunction Clock() {\r\n\t\t\tRest.innerHTML = time;\r\n\t\t\tif (time > 0) {\r\n\t\t\t\ttime--;\r\n\t\t\t\tsetTimeout(\"Clock()\",1000);\r\n\t\t\t}\r\n\t\t}\r\n\t\t// -->\r\n\t</script>\r\n";
        HeaderTextInfo.GetAdminHeader(this, script);
        CopyRight.Visible = true;
        CopyRight.Text = "Copyright (C) 示例之站 2004-2006 Powered by demo";
        // The page only displays a message and posts nothing back, so no view state is kept.
        EnableViewState = false;
    }
}
