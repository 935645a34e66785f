/*
 * Shows a member's profile and a paged list of the articles that member added. Access needs the
 * MemberName cookie plus either the MemberPass cookie or a nonzero id query value. With id at or
 * below zero, the viewer's own row is found by the cookie credentials; otherwise the row is found
 * by Memberid. Columns are read by ordinal into protected strings that the page renders. A
 * PagedDataSet then lists that member's articles 20 per page and builds the paging links. The two
 * GetNewsLink overloads forward to TextConvert.
 */
using static Common;
using HtmlTextFormat;
using System;
using System.Data.OleDb;
using System.Web;
using WebPagedDataSet.OleDb;

public partial class MemberProfile : System.Web.UI.Page
{
    private OleDbConnection Connection;
    private OleDbDataReader DataReader;
    private OleDbCommand Command;
    #region 属性定义
    /// <summary>
    /// These strings are filled only when the member row is found. Email and Photo hold ready-made
    /// HTML, and the rest hold plain values.
    /// </summary>
    protected string MemberName;
    protected string Sex;
    protected string Birthday;
    protected string MemberEmail;
    protected string QQ;
    protected string ICQ;
    protected string MSN;
    protected string Location;
    protected string Phone;
    protected string BloodType;
    protected string Job;
    protected string Edu;
    protected string School;
    protected string LogTimes;
    protected string LastLog;
    protected string AddNum;
    protected string Introduction;
    protected string Photo;
    protected string NextPrev;
    protected string Pagination;
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    #region 初始化页面
    private void DataLoad()
    {
        // Convert.ToInt32 turns a missing id into 0, so with no MemberPass cookie a nonzero id is
        // required. A non-numeric id throws.
        if (Request.Cookies["MemberName"] != null && (Request.Cookies["MemberPass"] != null || Convert.ToInt32(Request.QueryString["id"]) != 0))
        {
            Header.Title = ApplicationInfo.ApplicationName + " - 会员资料";
            HeaderTextInfo HeaderText = new HeaderTextInfo();
            HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
            HeaderText.GetDefaultHeader(this, null);
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // For example, id=-3 or no id loads the viewer's own record through the cookies, while
            // id=12 loads Memberid 12.
            Command.CommandText = Convert.ToInt32(Request.QueryString["id"]) <= 0 ? "Select * From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'" : "Select * From Member Where Memberid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // Fields are read by column position, so this code depends on the column order of
                // the Member table.
                MemberName = DataReader.GetString(1);
                Header.Title = MemberName + " 的个人资料 - " + ApplicationInfo.ApplicationName;
                AddNum = DataReader.GetValue(3).ToString();
                LogTimes = DataReader.GetValue(6).ToString();
                LastLog = DataReader.GetDateTime(7).ToShortDateString();
                // The address becomes a mailto link when column 9 is false or the viewer is
                // looking at their own profile. Otherwise the privacy text is shown. The value is
                // attribute-encoded in the href and HTML-encoded in the link text.
                MemberEmail = !DataReader.GetBoolean(9) || Convert.ToInt32(Request.QueryString["id"]) <= 0 ? @"<a href=""mailto:" + HttpUtility.HtmlAttributeEncode(DataReader.GetValue(8).ToString()) + @""">" + HttpUtility.HtmlEncode(DataReader.GetValue(8).ToString()) + @"</a>" : "保密";
                QQ = DataReader.GetValue(10).ToString();
                ICQ = DataReader.GetValue(11).ToString();
                MSN = DataReader.GetValue(12).ToString();
                // A true value in column 15 gives the male label, and false gives the female
                // label.
                Sex = DataReader.GetBoolean(15) ? "男" : "女";
                // A NULL birthday shows the privacy text instead of a date.
                Birthday = !DataReader.IsDBNull(16) ? DataReader.GetDateTime(16).ToShortDateString() : "保密";
                Phone = DataReader.GetValue(21).ToString();
                Location = DataReader.GetValue(22).ToString();
                BloodType = DataReader.GetValue(24).ToString();
                Job = DataReader.GetValue(25).ToString();
                Edu = DataReader.GetValue(26).ToString();
                School = DataReader.GetValue(27).ToString();
                // A NULL photo falls back to the default image. Either way the image is fixed at
                // 120 by 90.
                Photo = DataReader.IsDBNull(28) ? @"<img alt=""个人照片"" src=""Images/no_picture.gif"" width=""120"" height=""90"" />" : @"<img alt=""个人照片"" src=""" + HttpUtility.HtmlAttributeEncode(DataReader.GetValue(28).ToString()) + @""" width=""120"" height=""90"" />";
                Introduction = DataReader.GetValue(29).ToString();
                // The member connection is closed before the article query, which uses the
                // PagedDataSet's own connection.
                Connection.Dispose();
                Command.Dispose();
                string Field = "Articleid,Title,Summary,AddTime,HighLight,Hits";
                // With OleDb the ? placeholder is positional. The "@AddUserName" name below is not
                // matched; the single parameter fills the only placeholder.
                string SqlStr = "AddUserName=?";
                // Paging links carry the same id, so later pages show the same profile. On one's
                // own profile this is id=0, which again takes the cookie branch.
                string ParamStr = "id=" + Convert.ToInt32(Request.QueryString["id"]);
                PagedDataSet PageSet = new PagedDataSet(DataProvider.ConnectionString);
                PageSet.SelectCommand = new OleDbCommand();
                PageSet.SelectCommand.Connection = PageSet.Connection;
                PageSet.SelectCommand.Parameters.AddWithValue("@AddUserName", MemberName);
                // Sorts by Articleid descending, 20 rows per page, with the page taken from the
                // page query value (0 when absent). PageCount and CurrentPage are read after this
                // call.
                PageSet.DataSource("Article", "Articleid", Field, SqlStr, "Articleid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
                NextPrev = WebPagedLink.PagedLink.GetNextPrev("memberprofile.aspx", ParamStr, PageSet.PageCount, PageSet.CurrentPage, true);
                Pagination = WebPagedLink.PagedLink.GetNumericPages("memberprofile.aspx", ParamStr, PageSet.PageCount, PageSet.CurrentPage, false, true);
                // The reader is bound while the connection is open, and the connection is closed
                // only after DataBind has consumed it.
                PageSet.Connection.Open();
                NewsList.DataSource = PageSet.SelectCommand.ExecuteReader();
                NewsList.DataBind();
                PageSet.Connection.Close();
                PageSet.Dispose();
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("error.aspx?error=dataload");
            }
            EnableViewState = false;
        }
        else
        {
            Response.Redirect("error.aspx?error=logout");
        }
    }
    #endregion

    #region 取新闻连接文字
    /// <summary>
    /// Both overloads pass their arguments unchanged to TextConvert.GetNewsLink, one with a time
    /// argument and one without.
    /// </summary>
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
    #endregion

    #region 取新闻连接文字
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, Time, HighLight);
    }
    #endregion
}
