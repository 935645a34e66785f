/*
 * Renders one news category page. DataLoad reads the aClass row named by the id query value and
 * applies its title, picture, stylesheet, description and head/foot code. It then finds the
 * matching siteMapNode in the WebSiteMapTree XML to build the sidebar menu and breadcrumb,
 * optionally adds the category's direct children to the filter, and binds one page of articles.
 * The Node field is shared: CreateClassNavigate and ShowClass read it where DataLoad set it, and
 * CreateNavigate moves it up to the ancestors, so it must run last.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
using static Common;
using System.Xml;
using HtmlTextFormat;

/// <summary>
/// 新闻列表类
/// </summary>
public partial class NewsList : System.Web.UI.Page
{
    /// <summary>
    /// The siteMapNode whose id equals Classid; CreateNavigate later reassigns it to each ancestor
    /// in turn.
    /// </summary>
    System.Xml.XmlNode Node;

    /// <summary>
    /// Comma-separated class ids for the article query's "in" filter. It starts as the current id,
    /// and ShowClass appends the children, so "5" can become "5,8,9".
    /// </summary>
    string ClassCollect;
    protected int Classid;
    protected string ClassName;
    protected string ClassPic;
    protected string ClassSummary;

    protected string HeadCode;
    protected string FootCode;

    protected string Pagination;
    protected string NextPrev;
    protected string NavigateMenu;
    protected string ClassNavigate;

    protected Controls_NavigateList UC_NavigateList;
    protected Controls_HitsList UC_HitsList;
    protected Controls_WeekHitsList UC_WeekHitsList;
    protected PlaceHolder ClassPicPH;
    protected DataList ArticleList;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand Command = new OleDbCommand();
        Command.Connection = Connection;
        // A missing id converts to 0, which finds a row only if a class with id 0 exists;
        // otherwise the request goes to the error page.
        Command.CommandText = "Select * From aClass Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
        try
        {
            Connection.Open();
            OleDbDataReader DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                Header.Title = ApplicationInfo.ApplicationName + " - " + "新闻列表";
                HeaderTextInfo TextInfo = new HeaderTextInfo();
                TextInfo.DefaultStyle = ConfigInfo.StyleSheet;

                // Page_Load rebuilds everything on every request, so view state is turned off for
                // the whole page.
                this.EnableViewState = false;

                //获取绑定数据
                Classid = Convert.ToInt32(DataReader.GetValue(0));
                // Columns are read by position from Select *, so the column order of aClass must
                // not change.
                ClassCollect = Classid.ToString();
                ClassName = DataReader.GetString(1);
                int ParentId = Convert.ToInt32(DataReader.GetValue(2));
                int Theorder = Convert.ToInt32(DataReader.GetValue(5));
                Header.Title = ClassName + " - " + ApplicationInfo.ApplicationName;
                bool ClassHide = DataReader.GetBoolean(7);
                ClassPicPH.Visible = DataReader.GetBoolean(9);
                ClassPic = DataReader.IsDBNull(10) ? "Images/no_picture.gif" : DataReader.GetString(10);
                // NULL columns fall back to defaults: the placeholder picture, the site stylesheet
                // and the default description, while HeadCode and FootCode stay null.
                TextInfo.DefaultStyle = DataReader.IsDBNull(11) ? TextInfo.DefaultStyle : DataReader.GetString(11);
                ClassSummary = DataReader.IsDBNull(12) ? null : DataReader.GetString(12);
                TextInfo.Description = ClassSummary == null ? TextInfo.Description : ClassSummary;
                // Called only after the style and description have been chosen, so that both reach
                // the page header.
                TextInfo.GetDefaultHeader(this, null);
                HeadCode = DataReader.IsDBNull(13) ? HeadCode : DataReader.GetString(13);
                FootCode = DataReader.IsDBNull(14) ? FootCode : DataReader.GetString(14);
                Connection.Dispose();
                Command.Dispose();

                //绑定子类栏目
                for (int i = 0; i < WebSiteMapTree.NavigateTree.Document.GetElementsByTagName("siteMapNode").Count; i++)
                {
                    // The first node whose id attribute equals Classid wins. If none matches, the
                    // menu and breadcrumb stay null and only the current class's articles are
                    // listed.
                    if (WebSiteMapTree.NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(i).Attributes["id"].Value == Classid.ToString())
                    {
                        Node = WebSiteMapTree.NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(i);
                        NavigateMenu = Node.Attributes["title"].Value;
                        CreateClassNavigate();
                        //显示相关子类
                        if (!ClassHide) ShowClass();
                        // Must run after CreateClassNavigate and ShowClass, because it moves Node
                        // to the ancestors.
                        CreateNavigate();
                        break;
                    }
                }

                //绑定文章列表
                string FieldSelect = "Articleid,Title,Summary,TitleImg,SortTop,AddTime,HighLight,Hits";
                WebPagedDataSet.OleDb.PagedDataSet PagedDataTable = new WebPagedDataSet.OleDb.PagedDataSet(DataProvider.ConnectionString);
                // Articles in the collected classes, sorted by SortTop and then Articleid
                // descending, ConfigInfo.ListNum per page, for the page query value (0 when
                // missing).
                PagedDataTable.DataSource("Article", "Articleid", FieldSelect, "Classid in (" + ClassCollect + ")", "SortTop,Articleid", WebPagedDataSet.OleDb.PagedDataSet.SortBy.Desc, ConfigInfo.ListNum, Convert.ToInt32(Request.QueryString["page"]));

                //绑定上一页下一页及中英文页数
                if (ConfigInfo.Rewriter)
                {
                    // With rewriting on, links are built from the base name "c" plus the id, such
                    // as c12, with the aspx extension; otherwise newslist.aspx with id=12.
                    NextPrev = WebPagedLink.ReWriteLink.GetNextPrev("c" + Classid, "aspx", PagedDataTable.PageCount, PagedDataTable.CurrentPage, true);
                    Pagination = WebPagedLink.ReWriteLink.GetNumericPages("c" + Classid, "aspx", PagedDataTable.PageCount, PagedDataTable.CurrentPage, false, true);
                }
                else
                {
                    NextPrev = WebPagedLink.PagedLink.GetNextPrev("newslist.aspx", "id=" + Classid, PagedDataTable.PageCount, PagedDataTable.CurrentPage, true);
                    Pagination = WebPagedLink.PagedLink.GetNumericPages("newslist.aspx", "id=" + Classid, PagedDataTable.PageCount, PagedDataTable.CurrentPage, false, true);
                }

                // The reader is bound straight to the DataList, so the connection must stay open
                // until DataBind has finished reading it.
                PagedDataTable.Connection.Open();
                ArticleList.DataSource = PagedDataTable.SelectCommand.ExecuteReader();
                ArticleList.DataBind();
                PagedDataTable.Connection.Close();
                PagedDataTable.Dispose();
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
            // Runs even after Response.Redirect ends the request, so the connection and command
            // are released on every path.
            Connection.Dispose();
            Command.Dispose();
        }
    }

    private void CreateClassNavigate()
    {
        StringBuilder ClassMenu = new StringBuilder();
        // Two layouts. If the current node has children or sits directly under the node with id
        // "0", its siblings are listed with the current node opened to its children. Otherwise the
        // parent's siblings are listed, with the parent expanded and the current node marked open
        // among its children. For leaf 12 under 5, which is under top-level 0, the menu lists 0's
        // children and expands 5 with 12 shown open. Each number in parentheses is a child count.
        if (Node.ChildNodes.Count > 0 || Node.ParentNode.Attributes["id"].Value == "0")
        {
            for (int J = 0; J < Node.ParentNode.ChildNodes.Count; J++)
            {
                if (Node.ParentNode.ChildNodes[J].Attributes["id"].Value == Classid.ToString())
                {
                    ClassMenu.Append("<img alt=\"" + Node.Attributes["title"].Value + "\" src=\"images/folder_open.gif\" />");
                    ClassMenu.Append("<a href=\"" + Node.Attributes["url"].Value + "\">" + Node.Attributes["title"].Value + "</a>(" + Node.ChildNodes.Count + ")<br />\r\n");
                    for (int I = 0; I < Node.ChildNodes.Count; I++)
                    {
                        ClassMenu.Append("<img alt=\"" + Node.ChildNodes[I].Attributes["title"].Value + "\" src=\"images/folder_close.gif\" style=\"margin-left: 10px\" />");
                        ClassMenu.Append("<a href=\"" + Node.ChildNodes[I].Attributes["url"].Value + "\">" + Node.ChildNodes[I].Attributes["title"].Value + "</a>(" + Node.ChildNodes[I].ChildNodes.Count + ")<br />\r\n");
                    }
                }
                else
                {
                    ClassMenu.Append("<img alt=\"" + Node.ParentNode.ChildNodes[J].Attributes["title"].Value + "\" src=\"images/folder_close.gif\" />");
                    ClassMenu.Append("<a href=\"" + Node.ParentNode.ChildNodes[J].Attributes["url"].Value + "\">" + Node.ParentNode.ChildNodes[J].Attributes["title"].Value + "</a>(" + Node.ParentNode.ChildNodes[J].ChildNodes.Count + ")<br />\r\n");
                }
            }
        }
        else
        {
            for (int K = 0; K < Node.ParentNode.ParentNode.ChildNodes.Count; K++)
            {
                // Finds the parent among the grandparent's children by comparing id attributes.
                if (Node.ParentNode.ParentNode.ChildNodes[K].Attributes["id"].Value == Node.ParentNode.Attributes["id"].Value)
                {
                    ClassMenu.Append("<img alt=\"" + Node.ParentNode.Attributes["title"].Value + "\" src=\"images/folder_close.gif\" />");
                    ClassMenu.Append("<a href=\"" + Node.ParentNode.Attributes["url"].Value + "\">" + Node.ParentNode.Attributes["title"].Value + "</a>(" + Node.ParentNode.ChildNodes.Count + ")<br />\r\n");
                    for (int I = 0; I < Node.ParentNode.ChildNodes.Count; I++)
                    {
                        if (Node.ParentNode.ChildNodes[I].Attributes["id"].Value == Classid.ToString())
                        {
                            ClassMenu.Append("<img alt=\"" + Node.Attributes["title"].Value + "\" src=\"images/folder_open.gif\" style=\"margin-left: 10px\" />");
                            ClassMenu.Append("<a href=\"" + Node.Attributes["url"].Value + "\">" + Node.Attributes["title"].Value + "</a>(" + Node.ChildNodes.Count + ")<br />\r\n");
                        }
                        else
                        {
                            ClassMenu.Append("<img alt=\"" + Node.ParentNode.ChildNodes[I].Attributes["title"].Value + "\" src=\"images/folder_close.gif\" style=\"margin-left: 10px\" />");
                            ClassMenu.Append("<a href=\"" + Node.ParentNode.ChildNodes[I].Attributes["url"].Value + "\">" + Node.ParentNode.ChildNodes[I].Attributes["title"].Value + "</a>(" + Node.ParentNode.ChildNodes[I].ChildNodes.Count + ")<br />\r\n");
                        }
                    }
                }
                else
                {
                    ClassMenu.Append("<img alt=\"" + Node.ParentNode.ParentNode.ChildNodes[K].Attributes["title"].Value + "\" src=\"images/folder_close.gif\" />");
                    ClassMenu.Append("<a href=\"" + Node.ParentNode.ParentNode.ChildNodes[K].Attributes["url"].Value + "\">" + Node.ParentNode.ParentNode.ChildNodes[K].Attributes["title"].Value + "</a>(" + Node.ParentNode.ParentNode.ChildNodes[K].ChildNodes.Count + ")<br />\r\n");
                }
            }
        }
        ClassNavigate = ClassMenu.ToString();
    }

    private void CreateNavigate()
    {
        // Recursively prepends a link to each ancestor until the parent element is the siteMap
        // root. For current C under B under A this gives "A → B → C", with C left as plain title
        // text.
        if (Node.ParentNode.Name != "siteMap")
        {
            Node = Node.ParentNode;
            NavigateMenu = "<a href='" + Node.Attributes["url"].Value + "' title='" + Node.Attributes["description"].Value + "'>" + Node.Attributes["title"].Value + "</a>&nbsp;→&nbsp;" + NavigateMenu;
            CreateNavigate();
        }
    }

    private void ShowClass()
    {
        // Adds only direct children, so grandchildren's articles are not listed.
        for (int K = 0; K < Node.ChildNodes.Count; K++)
        {
            ClassCollect += "," + Node.ChildNodes[K].Attributes["id"].Value;
        }
    }

    /// <summary>
    /// These overloads pass their arguments straight to the matching TextConvert methods.
    /// </summary>
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }

    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, Time, HighLight);
    }

    protected static string GetNewsImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width)
    {
        return TextConvert.GetNewsImgLink(Pageid, PageTitle, TitleImg, Height, Width);
    }
}
