/*
 * Shows a paged, filterable list of articles from Article_nc for review, and lets an admin
 * approve, delete or move the ticked ones. Page_Load runs the access check, and builds the grid,
 * paging links and class drop-down only on the first request. Each button handler rebuilds a
 * comma-separated id list from the ticked rows and runs its SQL on a fresh connection. It then
 * writes a Logs row under the MemberName cookie and redirects back to the bare page, so any id or
 * keyword filter is dropped afterwards.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebSiteMapTree;
using WebPagedLink;

public partial class Admin_Admin_ArticleChk : System.Web.UI.Page
{
OleDbConnection Connection;
OleDbCommand Command;
protected string Pagination;
protected string NextPrev;
protected string UrlParameter;

	/// <summary>
	/// Users failing the "Article" check are redirected. On a postback only the button handlers
	/// act, working on the grid items restored by the page.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (AdminCheck.Check(this,"Article"))
		{
			if (!Page.IsPostBack) DataLoad();
		}
		else
		{
			Response.Redirect(AdminCheck.RedirectPage);
		}
	}

	private void DataLoad()
	{
	string SqlWhere = null;

		// A positive id wins over keyword: "?id=5&keyword=x" filters on "Classid=5". A non-numeric
		// id makes Convert.ToInt32 throw.
		if ((Request.QueryString["id"] != null) && (Request.QueryString["id"] != "") && (Convert.ToInt32(Request.QueryString["id"]) > 0)) 
		{
			SqlWhere = "Classid=" + Convert.ToInt32(Request.QueryString["id"]);
		}
		else if ((Request.QueryString["keyword"] != null) && (Request.QueryString["keyword"].Trim() != ""))
		{
			// Inner spaces become SQL wildcards, so keyword "a b" gives Title Like '%a%b%'.
			SqlWhere = "Title Like '%" + TextFormat.InString(Request.QueryString["keyword"]).Replace(" ","%") + "%'";
		}

		PagedDataSet MyPaged = new PagedDataSet(DataProvider.ConnectionString);
		// Twenty rows per page, newest Articleid first. A missing page value converts to 0.
		MyPaged.DataSource("Article_nc","Articleid","Articleid,Classid,Title,AddTime,ImgNews",SqlWhere,"Articleid",PagedDataSet.SortBy.Desc,20,Convert.ToInt32(Request.QueryString["page"]));
		MyPaged.DataBind();

		// Rebuilds the filter as a query string from the SqlWhere prefix, so the paging links keep
		// the current id or keyword.
		string PageParameter = (SqlWhere == null) ? null : SqlWhere.StartsWith("Classid=") ? "id=" + Convert.ToInt32(Request.QueryString["id"]) : "keyword=" + Server.UrlEncode(Request.QueryString["keyword"]);
		NextPrev = PagedLink.GetNextPrev("admin_articlechk.aspx",PageParameter,MyPaged.PageCount,MyPaged.CurrentPage,true);
		Pagination = PagedLink.GetNumericPages("admin_articlechk.aspx",PageParameter,MyPaged.PageCount,MyPaged.CurrentPage,false,true);

		// The current query without its leading '?', URL-encoded after "&url=", for the markup to
		// append. It is null when the request has no query.
		UrlParameter = (Request.Url.Query != string.Empty) ? "&url=" + Server.UrlEncode(Request.Url.Query.TrimStart('?')) : null;

		// Joins each row's Classid to the class tree by a nested scan. Rows with no matching class
		// keep a null ClassName, and with duplicate Classids the last match wins.
		MyPaged.PagedTable.Columns.Add("ClassName",typeof(string));
		for (int i=0;i<MyPaged.PagedTable.Rows.Count;i++)
		{
			for (int j=0;j<NavigateTree.InfinityTree.Rows.Count;j++)
			{
				if (Convert.ToInt32(MyPaged.PagedTable.Rows[i]["Classid"]) == Convert.ToInt32(NavigateTree.InfinityTree.Rows[j]["Classid"]))
				{
					MyPaged.PagedTable.Rows[i]["ClassName"] = NavigateTree.InfinityTree.Rows[j]["ClassName"];
				}
			}
		}

		// Items are appended in tree order, so Items[i] is the item just added. Classes whose
		// CanAdd is false get value "0", the same as the prompt item, so choosing them moves
		// nothing.
		for (int i=0;i<NavigateTree.InfinityTree.Rows.Count;i++)
		{
			ClassDrop.Items.Add(NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
			ClassDrop.Items[i].Value = Convert.ToBoolean(NavigateTree.InfinityTree.Rows[i]["CanAdd"]) ? NavigateTree.InfinityTree.Rows[i]["Classid"].ToString() : "0";
		}
		// The prompt item is inserted after the loop so it does not shift the indexes used above.
		ClassDrop.Items.Insert(0,"转移分类");
		ClassDrop.Items[0].Value = "0";
		
		ArticleGrid.DataSource = MyPaged.PagedTable;
		ArticleGrid.DataKeyField = "Articleid";
		ArticleGrid.AutoGenerateColumns = false;
		ArticleGrid.DataBind();
		// The pager is disposed only after binding, once the grid has read PagedTable.
		MyPaged.Dispose();

		Header.Title = ApplicationInfo.ApplicationName + " - 新闻审核";
		HeaderTextInfo.Initialization();
		HeaderTextInfo.GetAdminHeader(this,"\t<script language=\"javascript\" src=\"../JScript/CheckAll.js\" type=\"text/javascript\"></script>\r\n");

		CheckBtn.OnClientClick = "return confirm('本次操作将被记录，确实要审核通过吗？')";
		DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
		ArticleGrid.Controls[0].EnableViewState = false;
		DeleteBtn.EnableViewState = false;
		ChangeClassBtn.EnableViewState = false;
	}

	protected void CheckBtn_Click(object sender, EventArgs e)
	{
	string ArticleidList = null;

		foreach (DataGridItem ArticleItem in ArticleGrid.Items)
		{
		CheckBox ArticleChk = (CheckBox)ArticleItem.FindControl("ArticleChk");
			// Every ticked key is prefixed with a comma: keys 7 and 9 give ",7,9", trimmed to
			// "7,9" in the SQL below.
			if (ArticleChk.Checked) ArticleidList = ArticleidList + "," + ArticleGrid.DataKeys[ArticleItem.ItemIndex];
		}

		if (ArticleidList != null) 
		{
			Connection = new OleDbConnection(DataProvider.ConnectionString);
			Command = new OleDbCommand();
			Command.Connection = Connection;
			// Copies the ticked rows into Article before deleting them from Article_nc, so they
			// exist in one table or both. The only ? is filled with the MemberName cookie as
			// CheckUserid; a missing cookie throws here.
			Command.CommandText = "Insert Into Article Select Classid,Title,Content,Summary,Nkey,IndexTop,HeadLine,HighLight,SortTop,AddTime,ImgNews,TitleImg,Topicid,AddUserName,? As CheckUserid,Source,SourceUrl,Author,AuthorEmail,ReMark From Article_nc Where Articleid in (" + ArticleidList.TrimStart(',') + ")";
			Command.Parameters.AddWithValue("@CheckUserid", Request.Cookies["MemberName"].Value);
			Connection.Open();
			Command.ExecuteNonQuery();
			// The copy's parameter is cleared so that the log insert's single ? binds to its own
			// value.
			Command.Parameters.Clear();
			Command.CommandText = "Delete From Article_nc Where Articleid in (" + ArticleidList.TrimStart(',') + ")";
			Command.ExecuteNonQuery();
			Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'审核新闻')";
			Command.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
			Command.ExecuteNonQuery();
			Connection.Dispose();
			Command.Dispose();
		}
		Response.Redirect("admin_articlechk.aspx");
	}

	protected void DeleteBtn_Click(object sender, EventArgs e)
	{
	string ArticleidList = null;

		foreach (DataGridItem ArticleItem in ArticleGrid.Items)
		{
		CheckBox ArticleChk = (CheckBox)ArticleItem.FindControl("ArticleChk");
			if (ArticleChk.Checked) ArticleidList = ArticleidList + "," + ArticleGrid.DataKeys[ArticleItem.ItemIndex];
		}

		if (ArticleidList != null) 
		{
			Connection = new OleDbConnection(DataProvider.ConnectionString);
			Command = new OleDbCommand();
			Command.Connection = Connection;
			// Only rows in Article_nc are removed. The log insert below is the first use of a
			// parameter, so no clearing is needed.
			Command.CommandText = "Delete From Article_nc Where Articleid in (" + ArticleidList.TrimStart(',') + ")";
			Connection.Open();
			Command.ExecuteNonQuery();
			Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除未通过审核新闻')";
			Command.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
			Command.ExecuteNonQuery();
			Connection.Dispose();
			Command.Dispose();
		}
		Response.Redirect("admin_articlechk.aspx");
	}

	protected void ChangeClassBtn_Click(object sender, EventArgs e)
	{
		// Value 0 covers both the prompt item and classes that cannot take articles; in either
		// case nothing changes but the redirect.
		if (Convert.ToInt32(ClassDrop.SelectedValue) != 0) 
		{
		string ArticleidList = null;

			foreach (DataGridItem ArticleItem in ArticleGrid.Items)
			{
			CheckBox ArticleChk = (CheckBox)ArticleItem.FindControl("ArticleChk");
				if (ArticleChk.Checked) ArticleidList = ArticleidList + "," + ArticleGrid.DataKeys[ArticleItem.ItemIndex];
			}

			if (ArticleidList != null) 
			{
				Connection = new OleDbConnection(DataProvider.ConnectionString);
				Command = new OleDbCommand();
				Command.Connection = Connection;
				Command.CommandText = "Update Article_nc Set Classid=" + Convert.ToInt32(ClassDrop.SelectedValue) + " Where Articleid in (" + ArticleidList.TrimStart(',') + ")";
				Connection.Open();
				Command.ExecuteNonQuery();
				Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'转移未审核新闻')";
				Command.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
				Command.ExecuteNonQuery();
				Connection.Dispose();
				Command.Dispose();
			}
		}
		Response.Redirect("admin_articlechk.aspx");
	}

	/// <summary>
	/// Called from the grid markup; passes the text and Count to TextFormat.OutString with its flag
	/// set to true.
	/// </summary>
	protected static string Format(string instr, int Count)
	{
		return TextFormat.OutString(instr,Count,true);
	}

	protected void ArticleGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
	{
		// Every row type except header and footer, the pager included, gets the hover class swap.
		if ((e.Item.ItemType != ListItemType.Footer) && (e.Item.ItemType != ListItemType.Header))
		{
			e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
			e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
		}
	}
}
