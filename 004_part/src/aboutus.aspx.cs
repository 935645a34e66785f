/*
 * Builds the about page: each load reads the about text from Config/About.xml into AboutTxt, then
 * sets the title and the default header with the configured style sheet.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using static Common;

/// <summary>
/// 网站简介类
/// </summary>
public partial class About : System.Web.UI.Page
{
    protected string AboutTxt;
    protected Controls_NavigateList UC_NavigateList;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        XmlDocument AboutDocument = new XmlDocument();
        AboutDocument.Load(Server.MapPath("Config/About.xml"));
        // Uses the inner text of the first child of the first About element, and throws if there
        // is no About element or it has no child node.
        AboutTxt = AboutDocument.GetElementsByTagName("About").Item(0).FirstChild.InnerText;

        Header.Title = ApplicationInfo.ApplicationName + " - " + "网站简介";
        HeaderTextInfo TextInfo = new HeaderTextInfo();
        TextInfo.DefaultStyle = ConfigInfo.StyleSheet;
        TextInfo.GetDefaultHeader(this, null);

        // Page_Load rebuilds the content on every request, so no view state is kept.
        this.EnableViewState = false;
    }
}
