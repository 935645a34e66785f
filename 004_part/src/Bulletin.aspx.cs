/*
 * Shows one bulletin chosen by the positive integer id in the query string. It reads that row from
 * aBulletin into the protected fields that the page markup renders, then sets the page title and
 * the default header. A missing, empty, non-numeric or non-positive id sends the browser to the
 * error page instead.
 */
using System;
using static Common;
using System.Data;
using System.Data.OleDb;
using HtmlTextFormat;

/// <summary>
/// Bulletin 的摘要说明
/// </summary>
public partial class Bulletin : System.Web.UI.Page
{
    protected string BulletinTitle;
    protected string BulletinBody;
    protected string MemberName;
    protected string AddDate;
    protected string EndDate;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        int Bulletinid;
        // TryParse makes sure the id is a positive integer before it goes into the SQL text; for
        // example "12" passes, while "0", "-3" or "abc" take the else branch.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Int32.TryParse(Request.QueryString["id"], out Bulletinid) && Bulletinid > 0)
        {
            OleDbConnection OleDbConn = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand OleDbCmd = new OleDbCommand();
            OleDbCmd.Connection = OleDbConn;
            OleDbCmd.CommandText = @"Select * From aBulletin Where Bulletinid=" + Convert.ToInt32(Request.QueryString["id"]);
            OleDbConn.Open();
            OleDbDataReader OleDbReader = OleDbCmd.ExecuteReader();
            // Values are read by ordinal because of Select *, so they follow aBulletin's column
            // order; if no row has the id, the fields stay null and the page renders them empty.
            if (OleDbReader.Read())
            {
                BulletinTitle = OleDbReader.GetValue(1).ToString();
                BulletinBody = OleDbReader.GetValue(2).ToString();
                MemberName = OleDbReader.GetValue(3).ToString();
                AddDate = OleDbReader.GetDateTime(4).ToShortDateString();
                EndDate = OleDbReader.GetDateTime(5).ToShortDateString();
            }
            OleDbConn.Dispose();
            OleDbCmd.Dispose();
            Header.Title = ApplicationInfo.ApplicationName + " - 网站公告";
            HeaderTextInfo HeaderText = new HeaderTextInfo();
            HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
            HeaderText.GetDefaultHeader(this, null);
            EnableViewState = false;
        }
        else
        {
            Response.Redirect(@"error.aspx?error=dataload");
        }
    }
}
