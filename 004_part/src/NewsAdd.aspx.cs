/*
 * Lets a VIP member write a news article of several pages and submit it for moderation. Cookies
 * are checked against the Member table before anything is shown, and each callback and the final
 * submit repeats that check. The browser holds only the page being edited, and client callbacks
 * keep every other page in a per-member draft row in Article_temp, stored as pages joined by
 * "<page>", each page being caption + "<caption>" + content. Adding, deleting or switching a page
 * rewrites that draft and returns the page the browser should show next. On submit, the on-screen
 * page is merged back into the draft, the article is inserted into Article_nc, and Member.AddNum
 * is incremented.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// The callback contract runs RaiseCallbackEvent first and GetCallbackResult afterwards, so
/// returnValue carries the reply between the two calls.
/// </summary>
public class NewsAdd : System.Web.UI.Page,System.Web.SessionState.IRequiresSessionState,System.Web.UI.ICallbackEventHandler 
{
	protected Controls_NavigateList UC_NavigateList;

	protected RegularExpressionValidator ClassValRE;
	protected DropDownList ClassDrop;
	protected RequiredFieldValidator TitleValR;
	protected TextBox TitleTxt;
	protected TextBox TitleImgTxt;
	protected CheckBox ImgNewsChk,IndexTopChk,HeadLineChk,SortTopChk,HighLightChk,ReMarkChk;
	protected DropDownList TopicDrop;
	protected RequiredFieldValidator PageCaptionValR;
	protected TextBox PageCaption;
	protected HtmlSelect PageSelect;
	protected HtmlInputButton PageAddBtn;
	protected HtmlInputButton PageDeleteBtn;
	protected RequiredFieldValidator PageContentValR;
	protected FreeTextBoxControls.FreeTextBox PageContent;
	protected RequiredFieldValidator SummaryValR;
	protected TextBox SummaryTxt;
	protected TextBox NkeyTxt;
	protected RegularExpressionValidator NkeyValRE;
	protected TextBox AuthorTxt,AuthorEmailTxt,SourceTxt,SourceUrlTxt;
	protected Button ArticleAddBtn;
	protected HtmlForm ArticleForm;
	
	private OleDbConnection Connection;
	private OleDbCommand Command;
	private OleDbDataReader DataReader;
	/// <summary>
	/// Per-request state. PageIndex and PageCount are parsed from the callback header or the
	/// submitted caption prefix, and ChangeIndex is the page picked in PageSelect; the page methods
	/// read and update all three.
	/// </summary>
	private int PageIndex,ChangeIndex,PageCount;
    private string MemberName,ArticleContent,ArticlePage,returnValue;
    private string PageInfo;
    private string[] PageInfoArray,ContentArray;
	protected System.Web.Profile.DefaultProfile Profile 
	{
		get 
		{
			return((System.Web.Profile.DefaultProfile)Context.Profile);
		}
	}

	protected Global ApplicationInstance
	{
		get 
		{
			return((Global)Context.ApplicationInstance);
		}
	}

	#region Native Code

    /// <summary>
    /// Response.Redirect ends the response, so a request without both cookies never reaches
    /// DataLoad. Callbacks are postbacks, so they skip DataLoad too and verify the member
    /// themselves.
    /// </summary>
    protected void Page_Load(object sender,EventArgs e) 
    {
		if (Request.Cookies["MemberName"] == null || Request.Cookies["MemberPass"] == null)
			Response.Redirect("error.aspx?error=logout");
    	if (Page.IsPostBack == false)
    		DataLoad();
    }
    
    /// <summary>
    /// Builds the form only for a member whose cookie name and password match a Vip row; anyone
    /// else is redirected to the error page.
    /// </summary>
    private void DataLoad() 
    {
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		Command.CommandText = "Select MemberName From Member Where MemberName='" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberPass"].Value) + "' And Vip=true";
		Connection.Open();
		DataReader = Command.ExecuteReader();
		if (DataReader.Read()) 
		{
			MemberName = HtmlTextFormat.TextFormat.OutString(DataReader.GetString(0));
			DataReader.Close();
			
			Command.CommandText = "Select Topicid,Topic From aTopic Order By Topicid Desc";
			TopicDrop.DataSource = Command.ExecuteReader();
			TopicDrop.DataTextField = "Topic";
			TopicDrop.DataValueField = "Topicid";
			TopicDrop.DataBind();
			Connection.Dispose();
			Command.Dispose();
			
			// Prefixes tree glyphs so the list reads as one branch: with three topics the items
			// become ├, ├ and └.
			for (int i = 0;i < TopicDrop.Items.Count;i++) 
			{
				if (i == (TopicDrop.Items.Count - 1)) 
					TopicDrop.Items[i].Text = "└" + TopicDrop.Items[i].Text;
				else 
					TopicDrop.Items[i].Text = "├" + TopicDrop.Items[i].Text;
			}
			// The placeholder sits at index 0 with value "0"; ArticleAddBtn_Click maps
			// SelectedIndex 0 to Topicid 0.
			TopicDrop.Items.Insert(0,"选择专题");
			TopicDrop.Items[0].Value = "0";
			
			// Classes whose CanAdd is false get the value "0", the same as the placeholder, so
			// ClassValRE rejects both.
			for (int i = 0;i < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count;i++) 
			{
				ClassDrop.Items.Add(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
				ClassDrop.Items[i].Value = Convert.ToBoolean(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["CanAdd"]) ? WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"].ToString() : "0";
			}
			ClassDrop.Items.Insert(0,"选择分类");
			ClassDrop.Items[0].Value = "0";
			
			// One entry for the first page, matching the single page the editor starts with.
			PageSelect.Items.Add("第1页");
			PageSelect.Items[0].Value = "0";
			
        	// Client protocol: the callback argument is
        	// "handle,PageIndex,optionCount,MemberName[,selectedIndex]&caption<caption>content",
        	// passed through escape(). Handle 0 deletes the current page, 1 adds a page after it,
        	// and 2 switches pages. Handle 3 makes no call; it prefixes "selectedIndex,count&" to
        	// the caption for the final submit. Replies read
        	// "handle,newIndex[,count]&caption<caption>content". An empty reply sends the browser
        	// to the error page.
        	String PageScript = @"
var PageIndex = 0;
var MemberName = '" + MemberName + @"';
var PageSelect = document.all ? document.all['PageSelect'] : document.getElementById('PageSelect');
var PageAddBtn = document.all ? document.all['PageAddBtn'] : document.getElementById('PageAddBtn');
var PageDeleteBtn = document.all ? document.all['PageDeleteBtn'] : document.getElementById('PageDeleteBtn');
var ArticleAddBtn = document.all ? document.all['ArticleAddBtn'] : document.getElementById('ArticleAddBtn');
var PageCaption = document.all ? document.all['PageCaption'] : document.getElementById('PageCaption');
var PageContent = document.all ? document.all['PageContent'] : document.getElementById('PageContent');

String.prototype.Trim = function() {
	return this.replace(/(^\s*)|(\s*$)/g, '');
}
function ExecuteValidate(Handle) {
	PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleAddBtn.disabled = true;
	FTB_CopyHtmlToHidden(PageContent_editor,document.getElementById('PageContent'),PageContent_HtmlMode);
	PageCaption.value = PageCaption.value.Trim().replace(/<[^>]*>/gi,'');
	var eventArgument;
	switch (Handle) 
	{
		case 0:
			if (PageSelect.options.length > 1) 
			{
				eventArgument = Handle + ',' + PageSelect.selectedIndex + ',' + PageSelect.options.length + ',' + MemberName + '&';
				if (PageSelect.selectedIndex == PageSelect.options.length - 1) 
					PageSelect.selectedIndex = PageSelect.selectedIndex - 1;
				PageSelect.remove(PageSelect.options.length - 1);
				eventArgument = escape(eventArgument);
				CallTheServer(eventArgument);
			} 
			else 
			{
				PageCaption.value = '';
				PageContent_editor.document.body.innerHTML = '';
				PageAddBtn.disabled = ArticleAddBtn.disabled = false;
			}
			break;
		case 1:
			if (PageCaption.value != '' && PageContent.value != '') 
			{
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + '&' + PageCaption.value + '<caption>' + PageContent.value;
				PageSelect.options[PageSelect.options.length] = new Option('第' + (PageSelect.options.length + 1) + '页',PageSelect.options.length + 1);
				PageSelect.selectedIndex = PageSelect.selectedIndex + 1;
				eventArgument = escape(eventArgument);
				CallTheServer(eventArgument);
			} 
			else 
			{
				alert('请输入分页标题及内容');
				PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleAddBtn.disabled = false;
			}
			break;
		case 2:
			if (PageCaption.value != '' && PageContent.value != '') 
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + ',' + PageSelect.selectedIndex + '&' + PageCaption.value + '<caption>' + PageContent.value;
			else {
				eventArgument = Handle + ',' + PageIndex + ',' + PageSelect.options.length + ',' + MemberName + ',' + PageSelect.selectedIndex + '&';
				if (PageSelect.selectedIndex > PageIndex) 
					PageSelect.selectedIndex = PageSelect.selectedIndex - 1;
				PageSelect.remove(PageSelect.options.length - 1);
			}
			eventArgument = escape(eventArgument);
			CallTheServer(eventArgument);
			break;
		case 3:
			if (PageCaption.value != '' && PageContent.value != '') 
			{
				eventArgument = PageSelect.selectedIndex + ',' + PageSelect.options.length + '&';
				PageCaption.value = eventArgument + PageCaption.value;
				ArticleAddBtn.disabled = false;
		 	}
			break;
		default:
			break;
	}
}
function ReceiveServerData(arg) 
{
	if (arg != '') 
	{
		var PageInfo = arg.substring(0,arg.indexOf('&'));
		var PageInfoArray = PageInfo.split(',');
		var PageContent;
		switch (parseInt(PageInfoArray[0])) 
		{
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
		PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleAddBtn.disabled = false;
	} 
	else 
		location = 'error.aspx?error=datawrite';
	if (PageSelect.options.length == 1) 
		PageDeleteBtn.disabled = true;
}
function CallTheServer(arg) 
{
	" + Page.ClientScript.GetCallbackEventReference(this,"arg","ReceiveServerData",null) + @";
}
";
			// Registered as a startup script so the element lookups at its top run after the
			// controls are rendered.
			Page.ClientScript.RegisterStartupScript(GetType(),"CallTheServer",PageScript,true);
			
			Page.Header.Title = ApplicationInfo.ApplicationName + " - 添加新闻";
			HeaderTextInfo TextInfo = new HeaderTextInfo();
			TextInfo.DefaultStyle = Common.ConfigInfo.StyleSheet;
			TextInfo.GetDefaultHeader(this,null);
			
			PageContent.ConvertMedia = true;
			PageContent.AllowHtmlMode = false;
			// The handle numbers wired here must match the switch in RaiseCallbackEvent: 2 on a
			// page change, 1 for add, 0 for delete.
			PageSelect.Attributes["onchange"] = "ExecuteValidate(2)";
			PageAddBtn.Attributes["onclick"] = "ExecuteValidate(1)";
			PageDeleteBtn.Attributes["onclick"] = "ExecuteValidate(0)";
			// The first valid, confirmed click shows the wait text and runs ExecuteValidate(3)
			// before the postback. A click while the wait text shows, or a cancelled confirm,
			// disables the button.
			ArticleAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) { if (confirm('这条新闻要等待管理员审核后才可以看到，确实要提交吗？')) { this.value = '请稍候……'; ExecuteValidate(3); } else this.disabled = true; }";
		
			ClassValRE.ControlToValidate = "ClassDrop";
			// A RegularExpressionValidator must match the whole value, so "0" fails and "12"
			// passes.
			ClassValRE.ValidationExpression = @"[1-9]\d*";
			TitleValR.ControlToValidate = "TitleTxt";
			PageCaptionValR.ControlToValidate = "PageCaption";
			PageContentValR.ControlToValidate = "PageContent";
			SummaryValR.ControlToValidate = "SummaryTxt";
			NkeyValRE.ControlToValidate = "NkeyTxt";
			// A non-digit followed by at least one more character, so "a1" passes and "1a" fails.
			// An empty box is not checked by this validator, so keywords stay optional.
			NkeyValRE.ValidationExpression = @"[\D].+";
		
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
			ArticleAddBtn.EnableViewState = false;
		}
		else 
		{
			Connection.Dispose();
			Command.Dispose();
			Response.Redirect("error.aspx?error=notvip");
		}
	}
	
	#endregion
	
	#region CallBack Function

	/// <summary>
	/// Hands back whatever the last RaiseCallbackEvent stored: a reply string, or empty after any
	/// failure.
	/// </summary>
	public string GetCallbackResult() 
	{
		return returnValue;
	}
	
	public void RaiseCallbackEvent(string eventArgument) 
	{
		try 
		{
			// escape() leaves '+' untouched, and UrlDecode would turn it into a space. Recoding it
			// as %2B first keeps literal pluses in captions and content.
			eventArgument = Server.UrlDecode(eventArgument.Replace("+","%2B"));
			// The header ends at the first '&'; content after it may contain more '&'. If there is
			// no '&', IndexOf gives -1, Substring throws, and the catch returns empty.
			PageInfo = eventArgument.Substring(0,eventArgument.IndexOf('&'));
			PageInfoArray = PageInfo.Split(',');
			PageIndex = Convert.ToInt32(PageInfoArray[1]);
			PageCount = Convert.ToInt32(PageInfoArray[2]);
			// Each callback checks the cookies against the database again, because the DataLoad
			// check ran only on the first request.
			if (!MemberVerified()) 
			{
				returnValue = String.Empty;
				return;
			}
			// The cleaned cookie name is the key of the member's Article_temp draft row in all
			// three page methods.
			MemberName = HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value);
			// A handle that is not a number throws and ends in the catch; any other number falls
			// to default and returns empty.
			switch (Convert.ToByte(PageInfoArray[0]))
			{
				case 0:
					returnValue = PageDelete();
					break;
				case 1:
					// The caption goes through InString, and the content goes through InputText
					// with quotes doubled for the SQL literal. With no "<caption>" in the text,
					// ContentArray[1] throws and the call returns empty.
					eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);
					ContentArray = Regex.Split(eventArgument,@"<caption>");
					eventArgument = HtmlTextFormat.TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]).Replace("'","''");
					returnValue = PageAdd(eventArgument);
					break;
				case 2:
					eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);
					// ChangeIndex is the option just selected; PageIndex is the page being left.
					ChangeIndex = Convert.ToInt32(PageInfoArray[4]);
					// An empty body means the page being left had no caption or content. The
					// browser has already removed the last option, so that page is dropped rather
					// than stored.
					if (eventArgument != String.Empty) 
					{
						ContentArray = Regex.Split(eventArgument,@"<caption>");
						eventArgument = HtmlTextFormat.TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]).Replace("'","''");
						returnValue = PageChange(eventArgument,true);
					}
					else 
						returnValue = PageChange(eventArgument,false);
					break;
				default:
					returnValue = String.Empty;
					break;
			}
		}
		catch 
		{
			// Any failure in parsing, verification or database work disposes whatever the page
			// methods opened and replies empty.
			if (Connection != null) 
				Connection.Dispose();
			if (Command != null) 
				Command.Dispose();
			returnValue = String.Empty;
		}
	}
	
	/// <summary>
	/// True only when a Vip row matches both cookie values; ExecuteScalar yields null when no row
	/// matches.
	/// </summary>
	private bool MemberVerified() 
	{
		if (Request.Cookies["MemberName"] == null || Request.Cookies["MemberPass"] == null)
			return false;
		using (OleDbConnection MemberConnection = new OleDbConnection(DataProvider.ConnectionString))
		using (OleDbCommand MemberCommand = new OleDbCommand("Select MemberName From Member Where MemberName='" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberPass"].Value) + "' And Vip=true",MemberConnection))
		{
			MemberConnection.Open();
			return MemberCommand.ExecuteScalar() != null;
		}
	}
	
	/// <summary>
	/// The draft holds every page except the one on screen, which is the page being deleted. The
	/// page that replaces it is taken out of the draft and returned. Example: with 3 pages and page
	/// 2 showing, the draft is [p0,p1]; PageIndex becomes 1, p1 is returned, and the draft becomes
	/// [p0].
	/// </summary>
	protected String PageDelete() 
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		Command.CommandText = "Select Content From Article_temp Where MemberName='" + MemberName + "'";
		Connection.Open();
		DataReader = Command.ExecuteReader();
		if (DataReader.Read()) 
		{
			ArticleContent = DataReader.GetString(0);
			DataReader.Close();
			String[] ArticleArray = Regex.Split(ArticleContent,@"<page>");
			// Deleting the last page shows the one before it; otherwise the next page slides into
			// the same index.
			PageIndex = PageIndex == PageCount - 1 ? PageIndex - 1 : PageIndex;
			ArticlePage = ArticleArray[PageIndex];
			StringBuilder TempBuilder = new StringBuilder();
			for (int i = 0;i < ArticleArray.Length;i++) 
			{
				if (i != PageIndex)
					TempBuilder.Append(ArticleArray[i].Replace("'","''") + "<page>");
			}
			// With a single draft entry the builder stays empty and has no "<page>" to trim, so
			// this branch writes that entry back instead.
			if (ArticleArray.Length > 1) 
			{
				ArticleContent = TempBuilder.ToString();
				ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf(@"<page>"));
			}
			else
				ArticleContent = ArticleContent.Replace("'","''");
			// PageCount arrived as the option count before the browser removed an option, so it is
			// reduced here to match the browser.
			PageCount--;
			Command.CommandText = @"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";
			Command.ExecuteNonQuery();
        }
		Connection.Dispose();
		Command.Dispose();
		// With no draft row ArticlePage is null, Regex.Split throws, and the callback replies
		// empty.
		ContentArray = Regex.Split(ArticlePage,@"<caption>");
		ArticlePage = HtmlTextFormat.TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1],ResolveUrl("~"));
		// Reply "0,newIndex,newCount&page". The browser loads the page and sets its PageIndex from
		// the second field.
		return "0," + PageIndex + "," + PageCount + "&" + ArticlePage;
	}
	
	/// <summary>
	/// PageCount is the option count before the browser appended a new option. The page on screen
	/// is written into the draft at PageIndex, and the browser moves to a blank page at
	/// PageIndex+1.
	/// </summary>
	private String PageAdd(String eventArgument) 
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		// The first page starts a draft, or replaces one left over from an earlier article by the
		// same member.
		if (PageCount == 1) 
		{
			ArticleContent = eventArgument;
			Command.CommandText = "Select MemberName From Article_temp Where MemberName='" + MemberName + "'";
			Connection.Open();
			DataReader = Command.ExecuteReader();
			if (DataReader.Read()) 
			{
				DataReader.Close();
				Command.CommandText = @"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";
			}
			else 
			{
				DataReader.Close();
				Command.CommandText = @"Insert Into Article_temp (Content,MemberName) Values('" + ArticleContent + "','" + MemberName + "')";
			}
			Command.ExecuteNonQuery();
			Connection.Dispose();
			Command.Dispose();
			// The new blank page is index 1, and with no content after '&' the browser clears the
			// editor.
			return "1,1&";
		}
		else 
		{
			Command.CommandText = "Select Content From Article_temp Where MemberName='" + MemberName + "'";
			Connection.Open();
			DataReader = Command.ExecuteReader();
			if (DataReader.Read()) 
			{
				ArticleContent = DataReader.GetString(0);
				DataReader.Close();
				// If the page on screen is last it is appended; otherwise it is inserted at
				// PageIndex, ahead of the entry now there. Example: draft [p0,p2] with PageIndex 1
				// gives [p0,p1,p2].
				if (PageIndex == PageCount - 1)
					ArticleContent = ArticleContent.Replace("'","''") + @"<page>" + eventArgument;
				else 
				{
					String[] ArticleArray = Regex.Split(ArticleContent,@"<page>");
					StringBuilder TempBuilder = new StringBuilder();
					for (int i = 0;i < ArticleArray.Length;i++) 
					{
						if (i == PageIndex)
							TempBuilder.Append(eventArgument + "<page>");
						TempBuilder.Append(ArticleArray[i].Replace("'","''") + "<page>");
					}
					ArticleContent = TempBuilder.ToString();
					ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf(@"<page>"));
				}
				Command.CommandText = @"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";
				Command.ExecuteNonQuery();
			}
			Connection.Dispose();
			Command.Dispose();
			PageIndex++;
			return "1," + PageIndex + "&";
		}
	}
	
	/// <summary>
	/// Stores the page being left at PageIndex when Insert is true, then takes the chosen page out
	/// of the draft. The draft lacks PageIndex, so a chosen page after it sits one slot earlier.
	/// Example: with 4 pages, leaving 1 and picking 3, the draft [p0,p2,p3] gives p3, and the new
	/// draft is [p0,p1,p2].
	/// </summary>
	protected String PageChange(String eventArgument,Boolean Insert) 
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		Command.CommandText = "Select Content From Article_temp Where MemberName='" + MemberName + "'";
		Connection.Open();
		DataReader = Command.ExecuteReader();
		if (DataReader.Read()) 
		{
			ArticleContent = DataReader.GetString(0);
			DataReader.Close();
			String[] ArticleArray = Regex.Split(ArticleContent,@"<page>");
			ArticlePage = ChangeIndex > PageIndex ? ArticleArray[ChangeIndex - 1] : ArticleArray[ChangeIndex];
			StringBuilder TempBuilder = new StringBuilder();
			if (Insert) 
			{
				// The loop runs PageCount times over a draft of PageCount-1 entries; the length
				// test stops it reading past the end.
				for (int i = 0;i < PageCount;i++) 
				{
					if (i == PageIndex)
						TempBuilder.Append(eventArgument + "<page>");
					if (i != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex) && i < ArticleArray.Length)
						TempBuilder.Append(ArticleArray[i].Replace("'","''") + "<page>");
				}
				ArticleContent = TempBuilder.ToString();
			}
			else 
			{
				for (int i = 0;i < ArticleArray.Length;i++) 
				{
					if (i != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex))
						TempBuilder.Append(ArticleArray[i].Replace("'","''") + "<page>");
				}
				ArticleContent = TempBuilder.ToString();
				// With the blank page removed, the chosen page's draft slot is also its new index
				// in the browser.
				ChangeIndex = ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex;
				PageCount--;
			}
			ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf(@"<page>"));
			Command.CommandText = @"Update Article_temp Set Content='" + ArticleContent + "' Where MemberName='" + MemberName + "'";
			Command.ExecuteNonQuery();
        }
		Connection.Dispose();
		Command.Dispose();
		ContentArray = Regex.Split(ArticlePage,@"<caption>");
		ArticlePage = HtmlTextFormat.TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1],ResolveUrl("~"));
		// Reply "2,newIndex,newCount&page"; the browser loads the page and takes its PageIndex
		// from the second field.
		return "2," + ChangeIndex + "," + PageCount + "&" + ArticlePage;
	}

	#endregion
	
	#region Button_OnClick Event
	
	/// <summary>
	/// The full page on screen reaches the server in PageCaption and PageContent, not through a
	/// callback, and is merged into the draft here before the article is inserted.
	/// </summary>
	protected void ArticleAddBtn_Click(Object sender,EventArgs e) 
	{
		if (!MemberVerified())
			Response.Redirect("error.aspx?error=notvip");
		if (Page.IsValid) 
		{
			Int32 ClassId = Convert.ToInt32(ClassDrop.SelectedValue);
			String Title = "'" + HtmlTextFormat.TextFormat.InString(TitleTxt.Text) + "'";
			String Summary = "'" + HtmlTextFormat.TextFormat.InMultiLine(SummaryTxt.Text,255) + "'";
			// MemberName now includes its quotes, so the queries below use it without adding any.
			String AddUserName = MemberName = "'" + HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value) + "'";
			// Empty optional fields become the SQL keyword null; filled ones become quoted
			// literals.
			String Nkey = NkeyTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InString(NkeyTxt.Text) + "'" : "null";
			String TitleImg = TitleImgTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InString(TitleImgTxt.Text) + "'" : "null";
			Int32 Topicid = TopicDrop.SelectedIndex != 0 ? Convert.ToInt32(TopicDrop.SelectedValue) : 0;
			String Source = SourceTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InString(SourceTxt.Text) + "'" : "null";
			String SourceUrl = SourceUrlTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InStrUrl(SourceUrlTxt.Text) + "'" : "null";
			String Author = AuthorTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InString(AuthorTxt.Text) + "'" : "null";
			String AuthorEmail = AuthorEmailTxt.Text != "" ? "'" + HtmlTextFormat.TextFormat.InStrUrl(AuthorEmailTxt.Text) + "'" : "null";
			
			// The caption starts with the "selectedIndex,count&" prefix added by
			// ExecuteValidate(3); it is parsed, then removed below.
			PageInfo = PageCaption.Text.Substring(0,PageCaption.Text.IndexOf('&'));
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
				ArticlePage = HtmlTextFormat.TextFormat.InString(PageCaption.Text) + @"<caption>" + PageContent.InDataBaseText;
				// Uses the same insertion rule as PageAdd. Example: draft [p0,p2] with page 1 on
				// screen gives p0, p1, p2.
				if (PageCount > 1) 
				{
					Command.CommandText = "Select Content From Article_temp Where MemberName=" + MemberName;
					DataReader = Command.ExecuteReader();
					if (DataReader.Read()) 
					{
						ArticleContent = DataReader.GetString(0);
						DataReader.Close();
						if (PageIndex == PageCount - 1) 
							ArticleContent = ArticleContent.Replace("'","''") + @"<page>" + ArticlePage;
						else 
						{
							String[] ArticleArray = Regex.Split(ArticleContent,@"<page>");
							StringBuilder TempBuilder = new StringBuilder();
							for (int i = 0;i < ArticleArray.Length;i++) 
							{
								if (i == PageIndex)
									TempBuilder.Append(ArticlePage + @"<page>");					
								TempBuilder.Append(ArticleArray[i].Replace("'","''") + @"<page>");
							}
							ArticleContent = TempBuilder.ToString();
							ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf(@"<page>"));
						}
					}
				}
				else 
					ArticleContent = ArticlePage;
				ArticleContent = "'" + ArticleContent + "'";
				
				StringBuilder CommandBuilder = new StringBuilder();
				CommandBuilder.Append(@"Insert Into Article_nc (Classid,Title,Content,Summary,Nkey,IndexTop,HeadLine,HighLight,SortTop,ImgNews,TitleImg,Topicid,AddUserName,Source,SourceUrl,Author,AuthorEmail,ReMark) Values");
				// Booleans join the text as True or False through their ToString.
				CommandBuilder.Append("(" + ClassId + "," + Title + "," + ArticleContent + "," + Summary + "," + Nkey + "," + IndexTopChk.Checked + "," + HeadLineChk.Checked + "," + HighLightChk.Checked + "," + SortTopChk.Checked + "," + ImgNewsChk.Checked + "," + TitleImg + ",");
				CommandBuilder.Append(Topicid + "," + AddUserName + "," + Source + "," + SourceUrl + "," + Author + "," + AuthorEmail + "," + ReMarkChk.Checked + ")");
			
				Command.CommandText = CommandBuilder.ToString();
				Command.ExecuteNonQuery();
				// Counts the submission against the member only after the article row is inserted
				// on the same connection.
				Command.CommandText = @"Update Member Set AddNum=AddNum+1 Where MemberName=" + MemberName;
				Command.ExecuteNonQuery();
			}
			finally
			{
				// The connection is disposed even when an insert fails; the exception still
				// propagates.
				Connection.Dispose();
				Command.Dispose();
			}
		}
		// Reached after a successful insert and also when validation failed, so an invalid form
		// ends at the index page without saving.
		Response.Redirect("index.aspx");
	}
	
	#endregion
}
