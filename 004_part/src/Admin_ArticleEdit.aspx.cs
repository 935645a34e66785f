/*
 * Lets an authorised admin edit a stored article whose content is a list of pages joined by
 * "<page>", each page being a caption, "<caption>", and a body. DataLoad fills the form, puts page
 * 0 in the editor and parks every other page in the member's Article_temp row. The client script
 * then uses ASP.NET client callbacks (RaiseCallbackEvent, then GetCallbackResult) to delete, add
 * and switch pages. Each callback rewrites that temp row, so the temp row holds every page except
 * the one open in the editor. On submit, ArticleEditBtn_Click splices the editor page back in at
 * its index, updates the table recorded in ViewState["Article"] and writes a log row.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using HtmlTextFormat;
using WebSiteMapTree;

public partial class Admin_Admin_ArticleEdit : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
	#region 申明变量

	/// <summary>
	/// Connection, Command and DataReader are shared by the helper methods. Each helper creates new
	/// objects and disposes them, and the catch in RaiseCallbackEvent disposes whatever a failing
	/// helper left behind.
	/// </summary>
	OleDbConnection Connection;

	OleDbCommand Command;

	OleDbDataReader DataReader;

	/// <summary>
	/// Zero-based position of the page shown in the editor, counted in the full page list. In
	/// ArticleEditBtn_Click it is read from the prefix that ExecuteValidate(3) puts on the caption.
	/// </summary>
	int PageIndex;

	/// <summary>
	/// Index of the page option the user picked (callback case 2), counted in the full list that
	/// includes the editor page.
	/// </summary>
	int ChangeIndex;

	/// <summary>
	/// Total number of pages including the editor page, as sent by the client from
	/// PageSelect.options.length.
	/// </summary>
	int PageCount;

	/// <summary>
	/// DataLoad and ArticleEditBtn_Click store this already wrapped in quotes as an SQL literal.
	/// The callback path stores it bare, and the helpers add the quotes themselves.
	/// </summary>
	string MemberName;

	string ArticleContent;

	string ArticlePage;

	string returnValue;

	string PageInfo;

	/// <summary>
	/// Callback header fields, in order: handle, page index, page count, member name, and for
	/// handle 2 the selected index.
	/// </summary>
	string[] PageInfoArray;

	string[] ContentArray;

	#endregion

	#region 新闻显示 -> Page_Load(object sender, EventArgs e)

	/// <summary>
	/// Non-admins are redirected away. The form is built only on the first GET, and postbacks rely
	/// on the posted form values.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (AdminCheck.Check(this, EnumAdmin.Article.ToString()))
		{
			if (!this.Page.IsPostBack)
			{
				DataLoad();
			}
		}
		else
		{
			Response.Redirect(AdminCheck.RedirectPage);
		}
	}

	#endregion

	#region 载入新闻数据 -> DataLoad()

	/// <summary>
	/// Needs a positive numeric id and nc equal to "true" or "false". Any other input, or a missing
	/// row, falls through to the error redirect at the end.
	/// </summary>
	private void DataLoad()
	{
		// The null and empty checks run before Convert.ToInt32. A non-numeric id throws a
		// FormatException here instead of reaching the redirect.
		if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
		{
			if (Request.QueryString["nc"] == "true" || Request.QueryString["nc"] == "false")
			{
				// nc=true selects the Article table and nc=false selects Article_nc. The choice is
				// kept in ViewState so that the postback Update targets the same table.
				ViewState["Article"] = Convert.ToBoolean(Request.QueryString["nc"]) ? EnumAdmin.Article.ToString() : EnumAdmin.Article_nc.ToString();

				Connection = new OleDbConnection(DataProvider.ConnectionString);

				Command = new OleDbCommand();

				Command.Connection = Connection;

				Command.CommandText =
				"Select * From " + ViewState["Article"] + " Where Articleid=" + Convert.ToInt32(Request.QueryString["id"]);

				try
				{
					Connection.Open();

					DataReader = Command.ExecuteReader();

					if (DataReader.Read())
					{
						PageContent.ConvertMedia = true;

						PageContent.AutoConfigure = FreeTextBoxControls.AutoConfigure.MediaPlayer;

						// Columns are read by ordinal. The two tables share ordinals 1–9 and then
						// diverge: for example ImgNews is column 12 in Article and column 11 in
						// Article_nc.
						int ClassID = Convert.ToInt32(DataReader.GetValue(1));

						TitleTxt.Text = TextFormat.OutString(DataReader.GetString(2));

						ArticleContent = DataReader.GetString(3);

						SummaryTxt.Text = TextFormat.OutString(DataReader.GetString(4));

						NkeyTxt.Text = TextFormat.OutString(DataReader.GetValue(5).ToString());

						IndexTopChk.Checked = DataReader.GetBoolean(6);

						HeadLineChk.Checked = DataReader.GetBoolean(7);

						HighLightChk.Checked = DataReader.GetBoolean(8);

						SortTopChk.Checked = DataReader.GetBoolean(9);

						int TopicID = 0;

						if (ViewState["Article"].ToString() == EnumAdmin.Article.ToString())
						{
							ImgNewsChk.Checked = DataReader.GetBoolean(12);

							TitleImgTxt.Text = DataReader.GetValue(13).ToString();

							TopicID = Convert.ToInt32(DataReader.GetValue(14));

							SourceTxt.Text = TextFormat.OutString(DataReader.GetValue(17).ToString());

							SourceUrlTxt.Text = DataReader.GetValue(18).ToString();

							AuthorTxt.Text = TextFormat.OutString(DataReader.GetValue(19).ToString());

							AuthorEmailTxt.Text = DataReader.GetValue(20).ToString();

							ReMarkChk.Checked = DataReader.GetBoolean(21);

							VipNewsChk.Checked = DataReader.GetBoolean(23);

							MemberNewsChk.Checked = DataReader.GetBoolean(24);
						}
						else
						{
							ImgNewsChk.Checked = DataReader.GetBoolean(11);

							TitleImgTxt.Text = DataReader.GetValue(12).ToString();

							TopicID = Convert.ToInt32(DataReader.GetValue(13));

							SourceTxt.Text = TextFormat.OutString(DataReader.GetValue(15).ToString());

							SourceUrlTxt.Text = DataReader.GetValue(16).ToString();

							AuthorTxt.Text = TextFormat.OutString(DataReader.GetValue(17).ToString());

							AuthorEmailTxt.Text = DataReader.GetValue(18).ToString();

							ReMarkChk.Checked = DataReader.GetBoolean(19);

							// Article_nc has no VipNews or MemberNews columns, so these checkboxes
							// are disabled, and the update statement leaves those columns out for
							// this table.
							VipNewsChk.Enabled = MemberNewsChk.Enabled = false;
						}

						DataReader.Close();

						// The article reader was closed first because the command and connection
						// are reused for the topic list.
						Command.CommandText = "Select Topicid,Topic From aTopic Order By Topicid Desc";

						DataReader = Command.ExecuteReader();

						TopicDrop.DataSource = DataReader;

						TopicDrop.DataTextField = "Topic";

						TopicDrop.DataValueField = "Topicid";

						TopicDrop.DataBind();

						DataReader.Close();

						// Splits the content into pages. For example,
						// "A<caption>x<page>B<caption>y" gives ["A<caption>x", "B<caption>y"], and
						// only page 0 goes into the editor. Page 0 must contain "<caption>",
						// otherwise FirstPageArray[1] throws.
						string[] TempArray = Regex.Split(ArticleContent, "<page>");

						ArticlePage = TempArray[0];

						string[] FirstPageArray = Regex.Split(ArticlePage, "<caption>");

						PageCaption.Text = TextFormat.OutString(FirstPageArray[0]);

						PageContent.Text = FirstPageArray[1];

						StringBuilder ArticleContent_Temp = new StringBuilder();

						// Adds one PageSelect option per page, with the option value equal to the
						// page index. Only pages 1 and later go into the temp buffer, with single
						// quotes doubled so the text can sit inside an SQL literal.
						for (int loop = 0; loop < TempArray.Length; loop++)
						{
							PageSelect.Items.Add("第" + (loop + 1) + "页");

							PageSelect.Items[loop].Value = loop.ToString();

							if (loop > 0)
							{
								ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
							}
						}

						// With the example above, the buffer "B<caption>y<page>" loses its last
						// "<page>" and becomes the literal 'B<caption>y'. A one-page article
						// writes the unquoted null instead.
						ArticleContent = TempArray.Length > 1 ? "'" + ArticleContent_Temp.ToString().Remove(ArticleContent_Temp.ToString().LastIndexOf("<page>")) + "'" : "null";

						MemberName = "'" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "'";

						Command.CommandText = "Select MemberName From Article_temp Where MemberName=" + MemberName;

						DataReader = Command.ExecuteReader();

						// Upsert: each member has at most one temp row. It is updated if it exists
						// and inserted otherwise.
						if (DataReader.Read())
						{
							DataReader.Close();

							Command.CommandText = "Update Article_temp Set Content=" + ArticleContent + " Where MemberName=" + MemberName;
						}
						else
						{
							DataReader.Close();

							Command.CommandText = "Insert Into Article_temp (Content,MemberName) Values(" + ArticleContent + "," + MemberName + ")";
						}

						Command.ExecuteNonQuery();

						// Rows whose CanAdd is false get the value "0", which ClassValRE
						// ([1-9]\d*) rejects, so only classes that accept articles can be
						// submitted. The article's current class is preselected.
						for (int loop = 0; loop < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count; loop++)
						{
							ClassDrop.Items.Add(WebSiteMapTree.NavigateTree.InfinityTree.Rows[loop]["StrTree"].ToString());

							ClassDrop.Items[loop].Value = Convert.ToBoolean(WebSiteMapTree.NavigateTree.InfinityTree.Rows[loop]["CanAdd"]) ? WebSiteMapTree.NavigateTree.InfinityTree.Rows[loop]["Classid"].ToString() : "0";

							if (Convert.ToInt32(ClassDrop.Items[loop].Value) == ClassID)
							{
								ClassDrop.SelectedIndex = loop;
							}
						}

						// The placeholder has value 0, so it also fails the class validator if it
						// is left selected.
						ClassDrop.Items.Insert(0, "更改分类");

						ClassDrop.Items[0].Value = "0";

						for (int loop = 0; loop < TopicDrop.Items.Count; loop++)
						{
							// Topics arrive ordered by descending id. The last one is drawn with └
							// and the others with ├.
							TopicDrop.Items[loop].Text = loop == TopicDrop.Items.Count - 1 ? "└" + TopicDrop.Items[loop].Text : "├" + TopicDrop.Items[loop].Text;

							if (Convert.ToInt32(TopicDrop.Items[loop].Value) == TopicID)
							{
								TopicDrop.SelectedIndex = loop;
							}
						}

						TopicDrop.Items.Insert(0, "选择专题");

						TopicDrop.Items[0].Value = "0";

						// Callback protocol: the request is
						// escape("handle,index,count,member[,selected]&caption<caption>body"), and
						// the reply is "handle,index[,count]&caption<caption>body". An empty reply
						// sends the browser to the error page. Handles: 0 deletes, 1 adds, 2
						// switches. Handle 3 runs no callback and instead prefixes
						// "selectedIndex,count&" to the caption for the submit. ExecuteValidate
						// disables the paging controls until ReceiveServerData enables them again,
						// which keeps one callback in flight at a time. Option labels are
						// positional, so the client only ever appends or removes the last option.
						string Javascript = @"
var PageIndex = 0;
var MemberName = '" + TextFormat.OutString(Request.Cookies["MemberName"].Value) + @"';
var PageSelect = document.all ? document.all['PageSelect'] : document.getElementById('PageSelect');
var PageAddBtn = document.all ? document.all['PageAddBtn'] : document.getElementById('PageAddBtn');
var PageDeleteBtn = document.all ? document.all['PageDeleteBtn'] : document.getElementById('PageDeleteBtn');
var ArticleEditBtn = document.all ? document.all['ArticleEditBtn'] : document.getElementById('ArticleEditBtn');
var PageCaption = document.all ? document.all['PageCaption'] : document.getElementById('PageCaption');
var PageContent = document.all ? document.all['PageContent'] : document.getElementById('PageContent');

String.prototype.Trim = function() {
	return this.replace(/(^\s*)|(\s*$)/g, '');
}
function ExecuteValidate(Handle) {
	PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleEditBtn.disabled = true;
	FTB_CopyHtmlToHidden(PageContent_editor,document.getElementById('PageContent'),PageContent_HtmlMode);
	PageCaption.value = PageCaption.value.Trim().replace(/<[^>]*>/gi,'');
	var eventArgument;
	switch (Handle) {
		case 0:
			if (PageSelect.options.length > 1) {
				eventArgument = Handle + ',' + PageSelect.selectedIndex + ',' + PageSelect.options.length + ',' + MemberName + '&';
				if (PageSelect.selectedIndex == PageSelect.options.length - 1) {
					PageSelect.selectedIndex = PageSelect.selectedIndex - 1;
				}
				PageSelect.remove(PageSelect.options.length - 1);
				eventArgument = escape(eventArgument);
				CallTheServer(eventArgument);
			} else {
				PageCaption.value = '';
				PageContent_editor.document.body.innerHTML = '';
				PageAddBtn.disabled = ArticleEditBtn.disabled = false;
			}
			break;
		case 1:
			if (PageCaption.value != '' && PageContent.value != '') {
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + '&' + PageCaption.value + '<caption>' + PageContent.value;
				PageSelect.options[PageSelect.options.length] = new Option('第' + (PageSelect.options.length + 1) + '页',PageSelect.options.length + 1);
				PageSelect.selectedIndex = PageSelect.selectedIndex + 1;
				eventArgument = escape(eventArgument);
				CallTheServer(eventArgument);
			} else {
				alert('请输入分页标题及内容');
				PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleEditBtn.disabled = false;
			}
			break;
		case 2:
			if (PageCaption.value != '' && PageContent.value != '') {
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + ',' + PageSelect.selectedIndex + '&' + PageCaption.value + '<caption>' + PageContent.value;
			} else {
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + ',' + PageSelect.selectedIndex + '&';
				if (PageSelect.selectedIndex > PageIndex) {
					PageSelect.selectedIndex = PageSelect.selectedIndex - 1;
				}
				PageSelect.remove(PageSelect.options.length - 1);
			}
			eventArgument = escape(eventArgument);
			CallTheServer(eventArgument);
			break;
		case 3:
			if (PageCaption.value != '' && PageContent.value != '') {
				eventArgument = PageSelect.selectedIndex + ',' + PageSelect.options.length + '&';
				PageCaption.value = eventArgument + PageCaption.value;
				ArticleEditBtn.disabled = false;
			}
			break;
		default:
			break;
	}
}
function ReceiveServerData(arg) {
	if (arg != '') {
		var PageInfo = arg.substring(0,arg.indexOf('&'));
		var PageInfoArray = PageInfo.split(',');
		var PageContent;
		switch (parseInt(PageInfoArray[0])) {
			case 0:
				arg = arg.substring(arg.indexOf('&') + 1);
				PageContent = arg.split('<caption>');
				PageCaption.value = PageContent[0];
				PageContent_editor.document.body.innerHTML = PageContent[1];
				PageIndex = parseInt(PageInfoArray[1]);
				break;
			case 1:
				PageCaption.value = '';
				PageContent_editor.document.body.innerHTML = '';
				PageIndex = parseInt(PageInfoArray[1]);
				break;
			case 2:
				arg = arg.substring(arg.indexOf('&') + 1);
				PageContent = arg.split('<caption>');
				PageCaption.value = PageContent[0];
				PageContent_editor.document.body.innerHTML = PageContent[1];
				PageIndex = parseInt(PageInfoArray[1]);
				break;
			default:
				return false;
		}
		PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleEditBtn.disabled = false;
	} else {
		location = 'admin_error.aspx?error=datawrite';
	}
	if (PageSelect.options.length == 1) PageDeleteBtn.disabled = true;
}
function CallTheServer(arg) {
	" + ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", null) + @";
}
";

						// Registered as a startup script so that it runs after the controls it
						// looks up are in the page.
						ClientScript.RegisterStartupScript(GetType(), "CallTheServer", Javascript, true);

						Header.Title = ApplicationInfo.ApplicationName + " - 编辑新闻";

						HeaderTextInfo.Initialization();

						HeaderTextInfo.GetAdminHeader(this, null);

						PageSelect.Attributes["onchange"] = "ExecuteValidate(2)";

						PageAddBtn.Attributes["onclick"] = "ExecuteValidate(1)";

						PageDeleteBtn.Attributes["onclick"] = "ExecuteValidate(0)";

						// Checking VipNews also checks MemberNews, and unchecking MemberNews
						// clears VipNews. The server additionally stores VipNews as VipNews &&
						// MemberNews.
						VipNewsChk.Attributes["onclick"] = "if (this.checked) MemberNewsChk.checked = this.checked";

						MemberNewsChk.Attributes["onclick"] = "if (!this.checked) VipNewsChk.checked = false";

						// On the first valid click the button text changes and ExecuteValidate(3)
						// embeds the page position into the caption. A second click while that
						// text is showing only disables the button.
						ArticleEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) { this.value = '请稍候……'; ExecuteValidate(3); }";

						ClassValRE.ControlToValidate = "ClassDrop";

						ClassValRE.ValidationExpression = @"[1-9]\d*";

						TitleValR.ControlToValidate = "TitleTxt";

						PageCaptionValR.ControlToValidate = "PageCaption";

						PageContentValR.ControlToValidate = "PageContent";

						SummaryValR.ControlToValidate = "SummaryTxt";

						NkeyValRE.ControlToValidate = "NkeyTxt";

						// RegularExpressionValidator must match the whole value, so a keyword
						// needs a non-digit first character and at least two characters. An empty
						// box is not checked.
						NkeyValRE.ValidationExpression = @"[\D].+";

						// View state is turned off for these controls. Their values come back
						// through the posted form instead.
						TitleTxt.EnableViewState = false;

						TitleImgTxt.EnableViewState = false;

						ImgNewsChk.EnableViewState = false;

						IndexTopChk.EnableViewState = false;

						HeadLineChk.EnableViewState = false;

						SortTopChk.EnableViewState = false;

						HighLightChk.EnableViewState = false;

						ReMarkChk.EnableViewState = false;

						PageCaption.EnableViewState = false;

						PageSelect.EnableViewState = false;

						PageAddBtn.EnableViewState = false;

						PageDeleteBtn.EnableViewState = false;

						SummaryTxt.EnableViewState = false;

						NkeyTxt.EnableViewState = false;

						AuthorTxt.EnableViewState = false;

						AuthorEmailTxt.EnableViewState = false;

						SourceTxt.EnableViewState = false;

						SourceUrlTxt.EnableViewState = false;

						ArticleEditBtn.EnableViewState = false;

						// Returning here skips the error redirect below. That redirect is reached
						// only for a bad id or nc value, or when no article row exists.
						return;
					}
				}
				finally
				{
					// Runs on success, on the return above and on exceptions.
					Connection.Dispose();

					Command.Dispose();
				}
			}
		}

		Response.Redirect("admin_error.aspx?error=dataload");
	}

	#endregion

	#region Ajax 数据处理 -> GetCallbackResult() & RaiseCallbackEvent(string eventArgument)

	/// <summary>
	/// ASP.NET calls RaiseCallbackEvent and then this method on the same page instance, so this
	/// returns the reply stored there.
	/// </summary>
	public string GetCallbackResult()
	{
		return returnValue;
	}

	public void RaiseCallbackEvent(string eventArgument)
	{
		try
		{
			// escape() leaves '+' as it is, and UrlDecode would turn it into a space. Encoding it
			// as %2B first keeps literal plus signs in the text.
			eventArgument = Server.UrlDecode(eventArgument.Replace("+", "%2B"));

			// The header ends at the first '&'. The body after it may itself contain '&'
			// characters.
			PageInfo = eventArgument.Substring(0, eventArgument.IndexOf('&'));

			PageInfoArray = PageInfo.Split(',');

			PageIndex = Convert.ToInt32(PageInfoArray[1]);

			PageCount = Convert.ToInt32(PageInfoArray[2]);

			MemberName = TextFormat.InString(PageInfoArray[3]);

			switch (Convert.ToByte(PageInfoArray[0]))
			{
				case 0:

					returnValue = PageDelete();

					break;

				case 1:

					eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);

					ContentArray = Regex.Split(eventArgument, "<caption>");

					// The caption goes through TextFormat.InString. The body goes through
					// TextConvert.InputText and has its quotes doubled, so the segment is ready to
					// sit inside an SQL literal.
					eventArgument = TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]).Replace("'", "''");

					returnValue = PageAdd(eventArgument);

					break;

				case 2:

					eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);

					ChangeIndex = Convert.ToInt32(PageInfoArray[4]);

					// An empty body means the user cleared the editor page, and PageChange then
					// discards it instead of saving it.
					if (eventArgument != string.Empty)
					{
						ContentArray = Regex.Split(eventArgument, "<caption>");

						eventArgument = TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]).Replace("'", "''");

						returnValue = PageChange(eventArgument, true);
					}
					else
					{
						returnValue = PageChange(eventArgument, false);
					}

					break;

				default:

					returnValue = string.Empty;

					break;
			}
		}
		catch
		{
			if (Connection != null)
			{
				Connection.Dispose();
			}

			if (Command != null)
			{
				Command.Dispose();
			}

			returnValue = string.Empty;
		}
	}

	#endregion

	#region 删除分页 -> PageDelete()

	/// <summary>
	/// Deletes the editor page, which is not stored in the temp row, and moves a neighbour from the
	/// temp row into the editor. Example: with 3 pages, the editor at 1 and temp [p0,p2], PageIndex
	/// stays 1, p2 comes out and temp becomes [p0]. Had the editor been at index 2, PageIndex would
	/// become 1 and p1 would come out instead.
	/// </summary>
	protected string PageDelete()
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);

		Command = new OleDbCommand();

		Command.Connection = Connection;

		Command.CommandText =
		"Select Content From Article_temp Where MemberName=" + "'" + MemberName + "'";

		Connection.Open();

		DataReader = Command.ExecuteReader();

		string[] TempArray;

		StringBuilder ArticleContent_Temp;

		int loop;

		if (DataReader.Read())
		{
			ArticleContent = DataReader.GetString(0);

			DataReader.Close();

			// Values read back from the database carry single quotes again, so each page is
			// re-doubled before being put into the update literal.
			TempArray = Regex.Split(ArticleContent, "<page>");

			PageIndex = PageIndex == PageCount - 1 ? PageIndex - 1 : PageIndex;

			ArticlePage = TempArray[PageIndex];

			ArticleContent_Temp = new StringBuilder();

			for (loop = 0; loop < TempArray.Length; loop++)
			{
				if (loop != PageIndex)
				{
					ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
				}
			}

			// With a single temp page the buffer stays empty and the row keeps that page.
			// PageCount becomes 1, and the one-page paths in PageAdd and ArticleEditBtn_Click
			// overwrite or ignore the temp row.
			if (TempArray.Length > 1)
			{
				ArticleContent = ArticleContent_Temp.ToString();

				ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
			}
			else
			{
				ArticleContent = ArticleContent.Replace("'", "''");
			}

			PageCount--;

			Command.CommandText =
			"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";

			Command.ExecuteNonQuery();
		}

		Connection.Dispose();

		Command.Dispose();

		// If no temp row exists, ArticlePage is still null, so this split throws and the caller's
		// catch sends an empty reply.
		ContentArray = Regex.Split(ArticlePage, "<caption>");

		// The page is converted back for display, with TextConvert.OutputText given the
		// application root URL.
		ArticlePage = TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1], ResolveUrl("~"));

		return ("0," + PageIndex + "," + PageCount + "&" + ArticlePage);
	}

	#endregion

	#region 增加分页 -> PageAdd(string eventArgument)

	/// <summary>
	/// Saves the editor page into temp at its own position and leaves the editor holding a new
	/// blank page at PageIndex+1. Example: with 3 pages, the editor at 0 and temp [p1,p2], p0 is
	/// inserted first, temp becomes [p0,p1,p2], and the reply is "1,1&amp;".
	/// </summary>
	private string PageAdd(string eventArgument)
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);

		Command = new OleDbCommand();

		Command.Connection = Connection;

		// A single page means the temp row holds nothing that is used, so it is simply overwritten
		// (or created) with the editor page.
		if (PageCount == 1)
		{
			ArticleContent = eventArgument;

			Command.CommandText =
			"Select MemberName From Article_temp Where MemberName=" + "'" + MemberName + "'";

			Connection.Open();

			DataReader = Command.ExecuteReader();

			if (DataReader.Read())
			{
				DataReader.Close();

				Command.CommandText =
				"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";
			}
			else
			{
				DataReader.Close();

				Command.CommandText =
				"Insert Into Article_temp (Content,MemberName) Values('" + ArticleContent + "','" + MemberName + "')";
			}

			Command.ExecuteNonQuery();

			Connection.Dispose();

			Command.Dispose();

			return "1,1&";
		}

		Command.CommandText =
		"Select Content From Article_temp Where MemberName=" + "'" + MemberName + "'";

		Connection.Open();

		DataReader = Command.ExecuteReader();

		if (DataReader.Read())
		{
			ArticleContent = DataReader.GetString(0);

			DataReader.Close();

			string[] TempArray;

			StringBuilder ArticleContent_Temp;

			// When the editor page is the last page it is appended. Otherwise it is inserted in
			// front of the temp page that currently holds its index.
			if (PageIndex == PageCount - 1)
			{
				ArticleContent = ArticleContent.Replace("'", "''") + "<page>" + eventArgument;
			}
			else
			{
				TempArray = Regex.Split(ArticleContent, "<page>");

				ArticleContent_Temp = new StringBuilder();

				for (int loop = 0; loop < TempArray.Length; loop++)
				{
					if (loop == PageIndex)
					{
						ArticleContent_Temp.Append(eventArgument + "<page>");
					}

					ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
				}

				ArticleContent = ArticleContent_Temp.ToString();

				ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
			}

			Command.CommandText =
			"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";

			Command.ExecuteNonQuery();
		}

		Connection.Dispose();

		Command.Dispose();

		PageIndex++;

		return ("1," + PageIndex + "&");
	}

	#endregion

	#region 切换分页 -> PageChange(string eventArgument,bool Insert)

	/// <summary>
	/// Swaps the editor page for the chosen one. A target after the editor sits at ChangeIndex-1 in
	/// temp, because temp omits the editor page. When Insert is true the editor page is put back at
	/// PageIndex.
	/// </summary>
	protected string PageChange(string eventArgument,bool Insert)
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);

		Command = new OleDbCommand();

		Command.Connection = Connection;

		Command.CommandText =
		"Select Content From Article_temp Where MemberName=" + "'" + MemberName + "'";

		Connection.Open();

		DataReader = Command.ExecuteReader();

		string[] TempArray;

		StringBuilder ArticleContent_Temp;

		int loop;

		if (DataReader.Read())
		{
			ArticleContent = DataReader.GetString(0);

			DataReader.Close();

			TempArray = Regex.Split(ArticleContent, "<page>");

			ArticlePage = ChangeIndex > PageIndex ? TempArray[ChangeIndex - 1] : TempArray[ChangeIndex];

			ArticleContent_Temp = new StringBuilder();

			if (Insert)
			{
				// The loop runs to PageCount rather than TempArray.Length so that an editor page
				// in the last position is still written. Example: with the editor at 2, temp
				// [p0,p1] and ChangeIndex 0, the result is [p1,p2] and the editor gets p0.
				for (loop = 0; loop < PageCount; loop++)
				{
					if (loop == PageIndex)
					{
						ArticleContent_Temp.Append(eventArgument + "<page>");
					}

					if (loop != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex) && loop < TempArray.Length)
					{
						ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
					}
				}

				ArticleContent = ArticleContent_Temp.ToString();
			}
			else
			{
				// Discards the emptied editor page. Example: with 3 pages, the editor at 0, temp
				// [p1,p2] and ChangeIndex 2, p2 moves to the editor, temp becomes [p1], and the
				// reply index and count are 1 and 2.
				for (loop = 0; loop < TempArray.Length; loop++)
				{
					if (loop != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex))
					{
						ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
					}
				}

				ArticleContent = ArticleContent_Temp.ToString();

				ChangeIndex = ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex;

				PageCount--;
			}

			ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));

			Command.CommandText =
			"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";

			Command.ExecuteNonQuery();
		}

		Connection.Dispose();

		Command.Dispose();

		ContentArray = Regex.Split(ArticlePage, "<caption>");

		ArticlePage = TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1], ResolveUrl("~"));

		// The reply carries the page's new index and the count. The client uses them for its
		// PageIndex and, when the count is 1, disables Delete.
		return ("2," + ChangeIndex + "," + PageCount + "&" + ArticlePage);
	}

	#endregion

	#region 编辑新闻 -> ArticleEditBtn_Click(object sender, EventArgs e)

	/// <summary>
	/// The page validators must pass before anything is written.
	/// </summary>
	protected void ArticleEditBtn_Click(object sender, EventArgs e)
	{
		if (this.Page.IsValid)
		{
			MemberName = "'" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "'";

			int ClassID = Convert.ToInt32(ClassDrop.SelectedValue);

			string Title = "'" + TextFormat.InString(TitleTxt.Text) + "'";

			string Summary = "'" + TextFormat.InMultiLine(SummaryTxt.Text, 255) + "'";

			string Nkey = NkeyTxt.Text != "" ? "'" + TextFormat.InString(NkeyTxt.Text) + "'" : "null";

			string TitleImg = TitleImgTxt.Text != "" ? "'" + TextFormat.InString(TitleImgTxt.Text) + "'" : "null";

			int TopicID = TopicDrop.SelectedIndex != 0 ? Convert.ToInt32(TopicDrop.SelectedValue) : 0;

			string Source = SourceTxt.Text != "" ? "'" + TextFormat.InString(SourceTxt.Text) + "'" : "null";

			string SourceUrl = SourceUrlTxt.Text != "" ? "'" + TextFormat.InStrUrl(SourceUrlTxt.Text) + "'" : "null";

			string Author = AuthorTxt.Text != "" ? "'" + TextFormat.InString(AuthorTxt.Text) + "'" : "null";

			string AuthorEmail = AuthorEmailTxt.Text != "" ? "'" + TextFormat.InStrUrl(AuthorEmailTxt.Text) + "'" : "null";

			// ExecuteValidate(3) prefixed "selectedIndex,count&" to the caption. That prefix is
			// parsed here and then removed before the caption is saved.
			PageInfo = PageCaption.Text.Substring(0, PageCaption.Text.IndexOf('&'));

			PageInfoArray = PageInfo.Split(',');

			PageIndex = Convert.ToInt32(PageInfoArray[0]);

			PageCount = Convert.ToInt32(PageInfoArray[1]);

			PageCaption.Text = PageCaption.Text.Substring(PageCaption.Text.IndexOf('&') + 1);

			Connection = new OleDbConnection(DataProvider.ConnectionString);

			Command = new OleDbCommand();

			Command.Connection = Connection;

			try
			{
				Connection.Open();

				ArticlePage = TextFormat.InString(PageCaption.Text) + "<caption>" + PageContent.InDataBaseText;

				// For several pages, the editor page is merged into the temp pages the same way
				// PageAdd does it. For a single page, the editor page alone becomes the content.
				if (PageCount > 1)
				{
					Command.CommandText =
					"Select Content From Article_temp Where MemberName=" + MemberName;

					DataReader = Command.ExecuteReader();

					if (DataReader.Read())
					{
						ArticleContent = DataReader.GetString(0);

						DataReader.Close();

						if (PageIndex == PageCount - 1)
						{
							ArticleContent = ArticleContent.Replace("'", "''") + "<page>" + ArticlePage;
						}
						else
						{
							string[] TempArray = Regex.Split(ArticleContent, "<page>");

							StringBuilder ArticleContent_Temp = new StringBuilder();

							for (int loop = 0; loop < TempArray.Length; loop++)
							{
								if (loop == PageIndex)
								{
									ArticleContent_Temp.Append(ArticlePage + "<page>");
								}

								ArticleContent_Temp.Append(TempArray[loop].Replace("'", "''") + "<page>");
							}

							ArticleContent = ArticleContent_Temp.ToString();

							ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
						}
					}
				}
				else
				{
					ArticleContent = ArticlePage;
				}

				ArticleContent = "'" + ArticleContent + "'";

				StringBuilder TempBuffer = new StringBuilder();

				// Booleans concatenate as True or False. VipNews and MemberNews are written only
				// for the Article table.
				TempBuffer.Append(
				"Update " + ViewState["Article"] + " Set Classid=" + ClassID +
				",Title=" + Title +
				",Content=" + ArticleContent +
				",Summary=" + Summary +
				",Nkey=" + Nkey +
				",IndexTop=" + IndexTopChk.Checked +
				",HeadLine=" + HeadLineChk.Checked +
				",HighLight=" + HighLightChk.Checked);

				TempBuffer.Append(
				",SortTop=" + SortTopChk.Checked +
				",ImgNews=" + ImgNewsChk.Checked +
				",TitleImg=" + TitleImg +
				",Topicid=" + TopicID +
				",Source=" + Source +
				",SourceUrl=" + SourceUrl +
				",Author=" + Author +
				",AuthorEmail=" + AuthorEmail +
				",ReMark=" + ReMarkChk.Checked +
				(ViewState["Article"].ToString() == EnumAdmin.Article.ToString() ? (",VipNews=" + (VipNewsChk.Checked && MemberNewsChk.Checked)) : null) +
				(ViewState["Article"].ToString() == EnumAdmin.Article.ToString() ? (",MemberNews=" + MemberNewsChk.Checked) : null) +
				" Where Articleid=" + Convert.ToInt32(Request.QueryString["id"]));

				Command.CommandText = TempBuffer.ToString();

				Command.ExecuteNonQuery();

				// Records the edit against the member name taken from the cookie.
				Command.CommandText =
				"Insert Into Logs (MemberName,LogContent) Values(" +
				"'" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','修改新闻')";

				Command.ExecuteNonQuery();
			}
			finally
			{
				Connection.Dispose();

				Command.Dispose();
			}

			// Goes back to the list page for the edited table, passing along the url parameter as
			// its query string when one was given.
			Response.Redirect((ViewState["Article"].ToString() == EnumAdmin.Article.ToString() ? "admin_article.aspx" : "admin_articlechk.aspx") + (Request.QueryString["url"] == null ? null : "?" + Request.QueryString["url"]));
		}
	}

	#endregion
}
