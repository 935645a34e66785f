/*
 * Site map page: on load it titles the page with the application name, builds the default header
 * from the configured stylesheet, and disables view state.
 */
using System;
using static Common;

public partial class NavigateMap : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    #region 初始化页面
    private void DataLoad()
    {
        Header.Title = ApplicationInfo.ApplicationName + " - 网站地图";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        EnableViewState = false;
    }
    #endregion
}
