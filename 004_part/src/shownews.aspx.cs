/*
 * Renders one news article from the Article row chosen by id. It splits the content into pages on
 * "<page>" and each page into title and body on "<caption>", checks VIP and member access from
 * cookies, and turns configured keywords into links. It also fills related articles, prev/next
 * links, the breadcrumb, the author's Memberid and the latest remarks. All queries reuse one
 * Command on one Connection opened in DataLoad. Each reader is closed before the next
 * ExecuteReader, and parameters are cleared after each parameterized query. The protected fields
 * are read by the page markup.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Text.RegularExpressions;
using HtmlTextFormat;
using WebPagedLink;
using WebSiteMapTree;

public partial class ShowNews : System.Web.UI.Page
{
    /// <summary>
    /// Cursor for CreateNavigate: set to the matched siteMapNode, then moved up one parent per
    /// recursive call.
    /// </summary>
    private System.Xml.XmlNode Node;
    protected int Articleid;
    protected int Memberid;
    protected string HeadCode;
    protected string FootCode;
    protected string NavigateMenu;
    protected string PrevArticle;
    protected string NextArticle;
    protected string PageTitle;
    protected string PageContent;
    protected string AddUserName;
    protected string Source;
    protected string SourceUrl;
    protected string Author;
    protected string AuthorEmail;
    protected string AddTime;
    protected string Hits;
    protected string Pagination;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    void DataLoad()
    {
        // Only an id that parses above zero loads an article; anything else redirects to the error
        // page.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            int ClassID = 0;
            Articleid = Convert.ToInt32(Request.QueryString["id"]);
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select * From Article Where Articleid=" + Articleid;
            try
            {
                Connection.Open();
                OleDbDataReader DataReader = Command.ExecuteReader();
                if (DataReader.Read())
                {
                    Header.Title = ApplicationInfo.ApplicationName;

                    HeaderTextInfo HeaderText = new HeaderTextInfo();
                    HeaderText.DefaultStyle = Common.ConfigInfo.StyleSheet;
                    EnableViewState = false;
                    // Values are read by column position from Select *, so these ordinals depend
                    // on the Article table's column order.
                    Articleid = Convert.ToInt32(DataReader.GetValue(0));
                    ClassID = Convert.ToInt32(DataReader.GetValue(1));
                    Header.Title = DataReader.GetString(2) + " - " + Header.Title;
                    string strContent = DataReader.GetString(3);
                    string KeyWords = DataReader.GetValue(5).ToString();
                    HeaderText.KeyWords = KeyWords;
                    AddTime = DataReader.GetDateTime(10).ToShortDateString();
                    // Shows the stored hit count plus one, matching the Hits+1 update below.
                    Hits = Convert.ToString(Convert.ToInt32(DataReader.GetValue(11)) + 1);
                    AddUserName = DataReader.GetValue(15).ToString();
                    Source = DataReader.GetValue(17).ToString();
                    SourceUrl = DataReader.GetValue(18).ToString();
                    Author = DataReader.GetValue(19).ToString();
                    AuthorEmail = DataReader.GetValue(20).ToString();
                    bool EnableRemark = DataReader.GetBoolean(21);
                    bool VipOnly = DataReader.GetBoolean(23);
                    bool MemberOnly = DataReader.GetBoolean(24);
                    DataReader.Close();
                    // With CreateHtml on, the hit update is skipped and the remark, VIP and member
                    // restrictions are all cleared.
                    if (Common.ConfigInfo.CreateHtml == true)
                    {
                        EnableRemark = false;
                        VipOnly = false;
                        MemberOnly = false;
                    }
                    else
                    {
                        Command.CommandText = "Update Article Set Hits=Hits+1 Where Articleid=" + Articleid;
                        Command.ExecuteNonQuery();
                    }
                    if (KeyWords != "")
                    {
                        // Finds up to five other articles whose title contains the keywords, with
                        // spaces turned into % wildcards. OleDb binds "?" placeholders by
                        // position, so the parameter name is ignored.
                        Command.CommandText = "Select Top 5 Articleid,Title,AddTime,Hits From Article Where Articleid<>" + Articleid + " And Title Like ? Order By Articleid Desc";
                        Command.Parameters.AddWithValue("@Title", "%" + KeyWords.Replace(" ", "%") + "%");
                        DataReader = Command.ExecuteReader();
                        CorrelaRpt.DataSource = DataReader;
                        CorrelaRpt.DataBind();
                        DataReader.Close();
                        // Clearing the parameters keeps the stale Title value off the next
                        // command.
                        Command.Parameters.Clear();
                        CorrelaRpt.Visible = CorrelaRpt.Items.Count > 0;
                    }
                    // These default to true so unrestricted articles skip the member check.
                    bool CanView = true;
                    bool CanVip = true;
                    bool CanMember = true;
                    if (VipOnly == true || MemberOnly == true)
                    {
                        // The MemberName and MemberPass cookies must both match one Member row;
                        // that row's Vip flag decides VIP access.
                        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null)
                        {
                            Command.CommandText = "Select Vip From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'";
                            DataReader = Command.ExecuteReader();
                            if (DataReader.Read())
                            {
                                CanView = true;
                                CanVip = DataReader.GetBoolean(0);
                                // CanMember is the gate for showing content. A VipOnly article
                                // needs Vip true, while a MemberOnly article needs any matching
                                // member. For example, a non-VIP member gets CanMember true on a
                                // MemberOnly article, but false on a VipOnly one, which leads to
                                // the VIP message.
                                CanMember = (VipOnly == true) ? CanVip : true;
                            }
                            else
                            {
                                CanView = CanVip = CanMember = false;
                            }
                            DataReader.Close();
                        }
                        else
                        {
                            CanView = CanVip = CanMember = false;
                        }
                    }
                    if (CanMember == true)
                    {
                        string[] strArticle = System.Text.RegularExpressions.Regex.Split(strContent, "<page>");
                        int PageIndex = 1;
                        // Clamps the page number: a missing page reads as 0 and shows page 1, and
                        // page 9 of a 3-page article shows page 3.
                        if (Convert.ToInt32(Request.QueryString["page"]) < 1)
                        {
                            PageIndex = 1;
                        }
                        else if (Convert.ToInt32(Request.QueryString["page"]) > strArticle.Length)
                        {
                            PageIndex = strArticle.Length;
                        }
                        else
                        {
                            PageIndex = Convert.ToInt32(Request.QueryString["page"]);
                        }
                        string strArticleItem = strArticle[PageIndex - 1];
                        // Text before "<caption>" is the page title and text after it is the body;
                        // a page without the marker makes index 1 throw.
                        string[] strTitleContent = Regex.Split(strArticleItem, "<caption>");
                        PageTitle = strTitleContent[0];
                        HeaderText.Description = PageTitle;
                        PageContent = strTitleContent[1];
                        if (Common.ConfigInfo.Rewriter == true)
                        {
                            // With Rewriter on, the links use the rewritten form with prefix "n"
                            // plus the id instead of the query-string form.
                            Pagination = ReWriteLink.GetNumericPages("n" + Articleid, "aspx", strArticle.Length, PageIndex, true, true);
                        }
                        else
                        {
                            Pagination = PagedLink.GetNumericPages("shownews.aspx", "id=" + Articleid, strArticle.Length, PageIndex, true, true);
                        }
                        Command.CommandText = "Select * From aKey Order By KeyName";
                        DataTable KeyTable = new DataTable();
                        OleDbDataAdapter KeyAdapter = new OleDbDataAdapter();
                        KeyAdapter.SelectCommand = Command;
                        KeyAdapter.Fill(KeyTable);
                        KeyAdapter.Dispose();
                        // Keywords are replaced in two passes. The first pass turns each key name
                        // into a placeholder "<&m>", and the second turns the placeholders into
                        // links. This keeps a later key from matching text inside a link already
                        // inserted for an earlier key.
                        for (int m = 0; m < KeyTable.Rows.Count; m++)
                        {
                            PageContent = PageContent.Replace(KeyTable.Rows[m]["KeyName"].ToString(), "<&" + m + ">");
                        }
                        for (int n = 0; n < KeyTable.Rows.Count; n++)
                        {
                            PageContent = PageContent.Replace("<&" + n + ">", "<a href=\"" + KeyTable.Rows[n]["KeyUrl"].ToString() + "\" title=\"" + KeyTable.Rows[n]["KeyAlt"].ToString() + "\" target=\"_blank\">" + KeyTable.Rows[n]["KeyName"].ToString() + "</a>");
                        }
                        KeyTable.Dispose();
                    }
                    else if (VipOnly == true && CanVip == false)
                    {
                        PageTitle = "VIP会员新闻";
                        PageContent = "<div style=\"text-align: center; width: 100%\">限VIP会员查看</div>";
                    }
                    else if (MemberOnly == true && CanView == false)
                    {
                        PageTitle = "会员新闻";
                        PageContent = "<div style=\"text-align: center; width: 100%\">限注册会员查看</div>";
                    }
                    HeaderText.Author = Author;
                    // Resets Description so that the restriction message title is used when the
                    // content was withheld.
                    HeaderText.Description = PageTitle;
                    Command.CommandText = "Select ClassStyle,HeadCode,FootCode From aClass Where Classid=" + ClassID;
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        // A class-specific style replaces the default style only when ClassStyle
                        // is not null.
                        HeaderText.DefaultStyle = (DataReader.IsDBNull(0)) ? HeaderText.DefaultStyle : DataReader.GetString(0);
                        HeadCode = DataReader.GetValue(1).ToString();
                        FootCode = DataReader.GetValue(2).ToString();
                    }
                    DataReader.Close();
                    HeaderText.GetDefaultHeader(this, "\t<script language=\"javascript\" src=\"JScript/TextManage.js\" type=\"text/javascript\"></script>\r\n");
                    // Scans the site map for the first node whose id attribute equals ClassID and
                    // builds the breadcrumb from it.
                    for (int i = 0; i < NavigateTree.Document.GetElementsByTagName("siteMapNode").Count; i++)
                    {
                        if (NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(i).Attributes["id"].Value == ClassID.ToString())
                        {
                            Node = NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(i);
                            CreateNavigate();//找到后输出导航条
                            break;
                        }
                    }
                    // The previous link is the nearest lower Articleid in the same class; the next
                    // link below is the nearest higher one.
                    Command.CommandText = "Select Top 1 Articleid,Title From Article Where Articleid<" + Articleid + " And Classid=" + ClassID + " Order By Articleid Desc";
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        PrevArticle = GetNewsLink(Convert.ToInt32(DataReader.GetValue(0)), DataReader.GetString(1), 26, false);
                    }
                    DataReader.Close();
                    Command.CommandText = "Select Top 1 Articleid,Title From Article Where Articleid>" + Articleid + " And Classid=" + ClassID + " Order By Articleid";
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        NextArticle = GetNewsLink(Convert.ToInt32(DataReader.GetValue(0)), DataReader.GetString(1), 26, false);
                    }
                    DataReader.Close();
                    // Looks up the Memberid for the article's AddUserName; it stays 0 when no
                    // member has that name.
                    Command.CommandText = "Select Memberid From Member Where MemberName=?";
                    Command.Parameters.AddWithValue("@MemberName", AddUserName);
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        Memberid = Convert.ToInt32(DataReader.GetValue(0));
                    }
                    DataReader.Close();
                    Command.Parameters.Clear();
                    if (EnableRemark == true)
                    {
                        // Loads the five newest remarks, using the id from the query string.
                        Command.CommandText = "Select Top 5 MemberName,RemarkBody,Face,AddTime From Remark Where Articleid=" + Convert.ToInt32(Request.QueryString["id"]) + " Order By Remarkid Desc";
                        DataReader = Command.ExecuteReader();
                        RemarkRpt.DataSource = DataReader;
                        RemarkRpt.DataBind();
                        DataReader.Close();
                        RemarkRpt.Visible = RemarkRpt.Items.Count > 0;
                        // The remark form is shown when both login cookies are present; here their
                        // values are not checked against Member.
                        CanRemarkPH.Visible = (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null);
                    }
                    else
                    {
                        CanRemarkPH.Visible = false;
                    }
                    // The finally block disposes these again on every path, including exceptions
                    // and the redirect below. A second Dispose on these objects has no further
                    // effect.
                    Connection.Dispose();
                    Command.Dispose();
                }
                else
                {
                    Connection.Dispose();
                    Command.Dispose();
                    Response.Redirect("error.aspx?error=dataload");
                }
            }
            finally
            {
                Connection.Dispose();
                Command.Dispose();
            }
        }
        else
        {
            Response.Redirect("error.aspx?error=dataload");
        }
    }

    /// <summary>
    /// Puts the current node's link in front of what is built so far, then recurses to the parent
    /// until the parent is the siteMap root. For a class under "News", the first call gives "Class"
    /// and the second gives "News → Class". No separator is added before the first link because
    /// NavigateMenu starts as null.
    /// </summary>
    void CreateNavigate()
    {
        NavigateMenu = "<a href=\"" + Node.Attributes["url"].Value + "\" title=\"" + Node.Attributes["description"].Value + "\">" + Node.Attributes["title"].Value + "</a>" + ((NavigateMenu != null) ? "&nbsp;→&nbsp;" + NavigateMenu : "");
        if (Node.ParentNode.Name != "siteMap")
        {
            Node = Node.ParentNode;
            CreateNavigate();
        }
    }

    /// <summary>
    /// Shortens instr to Count with TextFormat.OutString.
    /// </summary>
    protected static string Format(string instr, int Count)
    {
        return TextFormat.OutString(instr, Count, true);
    }

    /// <summary>
    /// Passes through to TextConvert.GetNewsLink; the prev/next links call it with Count 26 and no
    /// highlight.
    /// </summary>
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
}
