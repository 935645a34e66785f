/*
 * Builds the image-news page. It loads every class marked ImgClass, then runs one Union All query
 * that fetches the four newest ImgNews articles of each class, and relates the two tables by
 * Classid so ClassList gets each class together with its articles. With no image classes, the
 * article query is skipped and ClassList stays unbound. The static helpers forward their arguments
 * unchanged to TextConvert.
 */
using System;
using static Common;
using System.Data;
using System.Data.OleDb;
using HtmlTextFormat;

/// <summary>
/// Picture 的摘要说明
/// </summary>
public partial class Picture : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    private void DataLoad()
    {
        DataSet PictureDs = new DataSet();
        OleDbConnection OleDbConn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand OleDbCmd = new OleDbCommand();
        OleDbCmd.Connection = OleDbConn;
        OleDbCmd.CommandText = "Select Classid,ClassName From aClass Where ImgClass=true Order By Classid";
        OleDbDataAdapter OleDbAdapter = new OleDbDataAdapter();
        OleDbAdapter.SelectCommand = OleDbCmd;
        OleDbAdapter.Fill(PictureDs, "ParentClass");
        int ClassId=0;
        if (PictureDs.Tables["ParentClass"].Rows.Count > 0)
        {
            // The first class gives the unparenthesized base query and each later class appends a
            // parenthesized Select; with classes 3 and 7, the text is the Classid=3 query followed
            // by Union All (… Classid=7 …).
            string PictureCmd = "Select Top 4 Articleid,Classid,Title,AddTime,HighLight,TitleImg From Article Where Classid=" + Convert.ToInt32(PictureDs.Tables["ParentClass"].Rows[0]["Classid"]) + " And ImgNews=true Order By Articleid Desc";
            if (PictureDs.Tables["ParentClass"].Rows.Count > 1)
            {
                for (int i = 1; i < PictureDs.Tables["ParentClass"].Rows.Count; i++)
                {
                    ClassId = Convert.ToInt32(PictureDs.Tables["ParentClass"].Rows[i]["Classid"]);
                    PictureCmd = PictureCmd + " Union All (Select Top 4 Articleid,Classid,Title,AddTime,HighLight,TitleImg From Article Where Classid=" + ClassId + " And ImgNews=true Order By Articleid Desc)";
                }
            }
            OleDbCmd.CommandText = PictureCmd;
            // The same adapter, now with the replaced command text, fills a second table named
            // Article.
            OleDbAdapter.Fill(PictureDs, "Article");
            DataColumn PictureParent = PictureDs.Tables["ParentClass"].Columns["Classid"];
            DataColumn PictureChild = PictureDs.Tables["Article"].Columns["Classid"];
            // The relation needs every article Classid to exist among the parent rows, which holds
            // because each Union branch is built from those rows; it lets a class row reach its
            // articles through GetChildRows with this relation name.
            PictureDs.Relations.Add("Relation_Article", PictureParent, PictureChild);
            ClassList.DataSource = PictureDs.Tables["ParentClass"].DefaultView;
            ClassList.DataBind();
        }
        OleDbConn.Dispose();
        OleDbCmd.Dispose();
        OleDbAdapter.Dispose();
        PictureDs.Dispose();
        Header.Title = ApplicationInfo.ApplicationName + " - 图片新闻";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        EnableViewState = false;
    }

    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
    {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }

    protected static string GetNewsImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width)
    {
        return TextConvert.GetNewsImgLink(Pageid, PageTitle, TitleImg, Height, Width);
    }

    protected static string GetClassLink(int Pageid, string PageTitle, bool target)
    {
        return TextConvert.GetClassLink(Pageid, PageTitle, target);
    }
}
