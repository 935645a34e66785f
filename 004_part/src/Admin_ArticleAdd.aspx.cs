/*
 * Lets an administrator write a news article of several pages and then publish it. While editing,
 * only one page is in the rich-text editor. The other pages are kept in an Article_temp row, found
 * by the member name from the MemberName cookie, as one string of pages joined by "<page>". Each
 * page is a caption and a body joined by "<caption>". Client script built in DataLoad sends page
 * add, delete and switch requests through an ASP.NET callback to RaiseCallbackEvent, which sends
 * them on to PageAdd, PageDelete or PageChange and returns the page the editor should show next.
 * On submit, ArticleAddBtn_Click merges the editor's page back into the stored pages, inserts the
 * finished article, adds one to the member's count and writes a log row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using HtmlTextFormat;

/// <summary>
/// The page takes part in client callbacks: ASP.NET calls RaiseCallbackEvent with the script's
/// argument and then GetCallbackResult, so the reply passes between the two through returnValue.
/// </summary>
public class Admin_Admin_ArticleAdd : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Connection, command and reader are fields shared by every data method here, so the catch in
    /// RaiseCallbackEvent can dispose whatever the failing method opened.
    /// </summary>
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private OleDbDataReader DataReader;
    /// <summary>
    /// PageIndex is the position of the page currently in the editor, PageCount is the number of
    /// pages the client's page list holds, and ChangeIndex is the page a switch request asks to
    /// load.
    /// </summary>
    private int PageIndex;
    private int ChangeIndex;
    private int PageCount;
    private string MemberName;
    /// <summary>
    /// Holds the stored "&lt;page&gt;"-joined string while it is read, rebuilt and written back.
    /// The stored string never contains the page that is in the editor, so it has one page fewer
    /// than PageCount.
    /// </summary>
    private string ArticleContent;
    /// <summary>
    /// One page in "caption&lt;caption&gt;body" form, either the page being saved or the page
    /// loaded to send back to the editor.
    /// </summary>
    private string ArticlePage;
    /// <summary>
    /// Set by RaiseCallbackEvent and read by GetCallbackResult. An empty string tells the client
    /// script that the request failed.
    /// </summary>
    private string returnValue;
    private string PageInfo;
    private string[] PageInfoArray;
    private string[] ContentArray;
    protected RegularExpressionValidator ClassValRE;
    protected DropDownList ClassDrop;
    protected RequiredFieldValidator TitleValR;
    protected TextBox TitleTxt;
    protected TextBox TitleImgTxt;
    protected CheckBox ImgNewsChk;
    protected CheckBox IndexTopChk;
    protected CheckBox HeadLineChk;
    protected CheckBox SortTopChk;
    protected CheckBox HighLightChk;
    protected CheckBox ReMarkChk;
    protected CheckBox VipNewsChk;
    protected CheckBox MemberNewsChk;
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
    protected TextBox AuthorTxt;
    protected TextBox AuthorEmailTxt;
    protected TextBox SourceTxt;
    protected TextBox SourceUrlTxt;
    protected Button ArticleAddBtn;
    protected HtmlForm ArticleForm;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // AdminCheck decides whether the current user may manage articles; anyone else is
        // redirected. Controls are filled only on the first request, not on postbacks.
        if (AdminCheck.Check(this, "Article"))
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
    private void DataLoad()
    {
        // Sets up the FreeTextBox editor that holds the page body being edited.
        PageContent.ConvertMedia = true;
        PageContent.AutoConfigure = FreeTextBoxControls.AutoConfigure.Minimal;
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Topicid,Topic From aTopic Order By Topicid Desc";
        Connection.Open();
        // The reader is bound straight to the drop-down, so the connection must stay open until
        // DataBind has read every row.
        TopicDrop.DataSource = Command.ExecuteReader();
        TopicDrop.DataTextField = "Topic";
        TopicDrop.DataValueField = "Topicid";
        TopicDrop.DataBind();
        Connection.Dispose();
        Command.Dispose();
        // Adds tree glyphs to the topic names: the last item gets the corner glyph and all others
        // get the branch glyph. For three topics the prefixes are branch, branch, corner.
        for (int i = 0; i < TopicDrop.Items.Count; i++)
        {
            if (i == TopicDrop.Items.Count - 1)
            {
                TopicDrop.Items[i].Text = "└" + TopicDrop.Items[i].Text;
            }
            else
            {
                TopicDrop.Items[i].Text = "├" + TopicDrop.Items[i].Text;
            }
        }
        // The placeholder is inserted after the glyph loop so it gets no glyph. Its value "0"
        // means no topic.
        TopicDrop.Items.Insert(0, "选择专题");
        TopicDrop.Items[0].Value = "0";
        // Lists categories from the site tree in its row order. A category whose CanAdd flag is
        // false gets the value "0", the same as the placeholder, so ClassValRE's [1-9]\d* pattern
        // rejects it as a choice.
        for (int i = 0; i < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count; i++)
        {
            ClassDrop.Items.Add(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
            ClassDrop.Items[i].Value = Convert.ToBoolean(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["CanAdd"]) ? WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"].ToString() : "0";
        }
        ClassDrop.Items.Insert(0, "选择分类");
        ClassDrop.Items[0].Value = "0";
        // The client page list starts with a single page at index 0, matching the script's initial
        // PageIndex of 0.
        PageSelect.Items.Add("第1页");
        PageSelect.Items[0].Value = "0";
        // Client script for paging. ExecuteValidate(0/1/2) disables the controls, copies the
        // editor HTML into its hidden field, and sends
        // "handle,PageIndex,pageCount,memberName[,selectedIndex]&caption<caption>body" through
        // escape() to the server. ReceiveServerData reads the "handle,index[,count]&page" reply,
        // loads the returned caption and body into the editor, updates PageIndex and enables the
        // controls again. An empty reply sends the browser to the error page. Handle 3 does not
        // call the server: it puts "selectedIndex,optionCount&" in front of the caption for
        // ArticleAddBtn_Click to read. The text's line endings are normalised to CRLF before the
        // generated callback call is appended as the body of CallTheServer.
        string ClientStartupScript =
            "\r\nvar PageIndex = 0;\r\nvar MemberName = '" + TextFormat.OutString(Request.Cookies["MemberName"].Value) + @"';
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
				PageAddBtn.disabled = ArticleAddBtn.disabled = false;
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
				PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleAddBtn.disabled = false;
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
				ArticleAddBtn.disabled = false;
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
		PageSelect.disabled = PageAddBtn.disabled = PageDeleteBtn.disabled = ArticleAddBtn.disabled = false;
	} else {
		location = 'admin_error.aspx?error=datawrite';
	}
	if (PageSelect.options.length == 1) PageDeleteBtn.disabled = true;
}
function CallTheServer(arg) {
	".Replace("\r\n", "\n").Replace("\n", "\r\n") + Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", null) + ";\r\n}\r\n";
        // Registered as a startup script so it runs after the form's elements exist, because its
        // top-level code looks up PageSelect, PageContent and the buttons.
        Page.ClientScript.RegisterStartupScript(GetType(), "CallTheServer", ClientStartupScript, true);
        Header.Title = ApplicationInfo.ApplicationName + " - 添加新闻";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);
        // Changing the selected page saves the editor's page and loads the chosen one (handle 2).
        // Add and delete use handles 1 and 0.
        PageSelect.Attributes["onchange"] = "ExecuteValidate(2)";
        PageAddBtn.Attributes["onclick"] = "ExecuteValidate(1)";
        PageDeleteBtn.Attributes["onclick"] = "ExecuteValidate(0)";
        // These two handlers keep VIP news a subset of member news in the browser.
        // ArticleAddBtn_Click enforces the same rule on the server.
        VipNewsChk.Attributes["onclick"] = "if (this.checked) MemberNewsChk.checked = this.checked";
        MemberNewsChk.Attributes["onclick"] = "if (!this.checked) VipNewsChk.checked = false";
        // A second click while the button shows its waiting text disables it. Otherwise the
        // ASP.NET validators run first, and only if they pass is the page position put in front of
        // the caption through ExecuteValidate(3).
        ArticleAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) { this.value = '请稍候……'; ExecuteValidate(3); }";
        ClassValRE.ControlToValidate = "ClassDrop";
        // RegularExpressionValidator must match the whole value, so only a positive integer class
        // id passes, and the "0" values from the placeholder and non-addable categories fail.
        ClassValRE.ValidationExpression = @"[1-9]\d*";
        TitleValR.ControlToValidate = "TitleTxt";
        PageCaptionValR.ControlToValidate = "PageCaption";
        PageContentValR.ControlToValidate = "PageContent";
        SummaryValR.ControlToValidate = "SummaryTxt";
        NkeyValRE.ControlToValidate = "NkeyTxt";
        // The keyword text must start with a non-digit and have at least two characters. An empty
        // box is not checked by this validator, so keywords remain optional.
        NkeyValRE.ValidationExpression = @"[\D].+";
        // Turning view state off does not lose what the user typed, because these controls take
        // their values from the posted form. Pages added to PageSelect in the browser never reach
        // the server's option list in any case.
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
    public string GetCallbackResult()
    {
        return returnValue;
    }
    /// <summary>
    /// The whole request runs inside try: any exception, such as a missing cookie, a bad number or
    /// a database error, leaves returnValue empty, which the client script treats as an error.
    /// </summary>
    public void RaiseCallbackEvent(string eventArgument)
    {
        try
        {
            // escape() in the browser leaves "+" as it is, while UrlDecode would turn it into a
            // space. Encoding it first as %2B keeps plus signs in captions and bodies.
            eventArgument = Server.UrlDecode(eventArgument.Replace("+", "%2B"));
            // The header before the first '&' holds the numbers. The fourth field, the member name
            // sent by the client, is ignored: the cookie below decides which Article_temp row is
            // used.
            PageInfo = eventArgument.Substring(0, eventArgument.IndexOf('&'));
            PageInfoArray = PageInfo.Split(',');
            PageIndex = Convert.ToInt32(PageInfoArray[1]);
            PageCount = Convert.ToInt32(PageInfoArray[2]);
            MemberName = TextFormat.InString(Request.Cookies["MemberName"].Value);
            // Handle 0 deletes the editor's page, 1 adds a page, and 2 switches pages. The fifth
            // header field, used only by handle 2, is the page to switch to.
            switch (Convert.ToByte(PageInfoArray[0]))
            {
                case 0:
                    returnValue = PageDelete();
                    break;
                case 1:
                    eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);
                    ContentArray = Regex.Split(eventArgument, "<caption>");
                    // The caption and body are passed through separate input formatters before
                    // being joined again, so the stored page keeps the "caption<caption>body"
                    // form.
                    eventArgument = TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]);
                    returnValue = PageAdd(eventArgument);
                    break;
                case 2:
                    eventArgument = eventArgument.Substring(eventArgument.IndexOf('&') + 1);
                    ChangeIndex = Convert.ToInt32(PageInfoArray[4]);
                    // An empty payload means the client had an empty caption or body on the page
                    // it was leaving. That page is then dropped rather than saved.
                    if (eventArgument != string.Empty)
                    {
                        ContentArray = Regex.Split(eventArgument, "<caption>");
                        eventArgument = TextFormat.InString(ContentArray[0]) + "<caption>" + TextConvert.InputText(ContentArray[1]);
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
    /// <summary>
    /// OleDb binds parameters by position, not by name, so Content must be added before MemberName
    /// to match the order of the ? marks in both the Update and Insert statements. Clearing first
    /// removes the MemberName parameter left by the preceding Select.
    /// </summary>
    private void SetContentParameters()
    {
        Command.Parameters.Clear();
        Command.Parameters.Add("@Content", OleDbType.LongVarWChar).Value = ArticleContent;
        Command.Parameters.AddWithValue("@MemberName", MemberName);
    }
    /// <summary>
    /// Drops the page that is in the editor and loads a neighbour into the editor. The dropped page
    /// was never stored, so the stored pages are used for the neighbour.
    /// </summary>
    protected string PageDelete()
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Content From Article_temp Where MemberName=?";
        Command.Parameters.AddWithValue("@MemberName", MemberName);
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            ArticleContent = DataReader.GetString(0);
            DataReader.Close();
            string[] SplitContent = Regex.Split(ArticleContent, "<page>");
            // Because the stored string lacks the editor's page, stored index PageIndex is the
            // page after it. For the last page there is no later page, so the page before is
            // loaded instead. For example, with 3 pages and page 2 deleted, PageIndex becomes 1
            // and stored entry 1 is loaded.
            PageIndex = PageIndex == PageCount - 1 ? PageIndex - 1 : PageIndex;
            ArticlePage = SplitContent[PageIndex];
            StringBuilder AsbContent = new StringBuilder();
            // The loaded page is about to move into the editor, so it is left out of the stored
            // string. The trailing "<page>" separator is cut off afterwards.
            for (int i = 0; i < SplitContent.Length; i++)
            {
                if (i != PageIndex)
                {
                    AsbContent.Append(SplitContent[i] + "<page>");
                }
            }
            // The rebuilt string replaces the stored one only when there was more than one stored
            // entry.
            if (SplitContent.Length > 1)
            {
                ArticleContent = AsbContent.ToString();
                ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
            }
            PageCount--;
            Command.CommandText = "Update Article_temp Set Content=? Where MemberName=?";
            SetContentParameters();
            Command.ExecuteNonQuery();
        }
        Connection.Dispose();
        Command.Dispose();
        // The page is turned back into display form: the caption through OutString and the body
        // through OutputText with the site root. The reply is
        // "0,newIndex,newCount&caption<caption>body".
        ContentArray = Regex.Split(ArticlePage, "<caption>");
        ArticlePage = TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1], ResolveUrl("~"));
        return "0," + PageIndex + "," + PageCount + "&" + ArticlePage;
    }
    /// <summary>
    /// Stores the page that was in the editor and clears the editor for a new, blank page.
    /// PageCount is the page count before the new page is added on the client.
    /// </summary>
    private string PageAdd(string eventArgument)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // With only one page so far, nothing else is stored. The page becomes the whole content,
        // and the row is updated if this member already has one or inserted if not. The reply
        // "1,1&" moves the client to page index 1.
        if (PageCount == 1)
        {
            ArticleContent = eventArgument;
            Command.CommandText = "Select MemberName From Article_temp Where MemberName=?";
            Command.Parameters.AddWithValue("@MemberName", MemberName);
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                DataReader.Close();
                Command.CommandText = "Update Article_temp Set Content=? Where MemberName=?";
            }
            else
            {
                DataReader.Close();
                Command.CommandText = "Insert Into Article_temp (Content,MemberName) Values(?,?)";
            }
            SetContentParameters();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            return "1,1&";
        }
        Command.CommandText = "Select Content From Article_temp Where MemberName=?";
        Command.Parameters.AddWithValue("@MemberName", MemberName);
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            ArticleContent = DataReader.GetString(0);
            DataReader.Close();
            // When the editor's page is the last page it is appended. Otherwise it is inserted
            // before stored entry PageIndex, which is the page that followed it. For example,
            // stored "A<page>C" with B edited at index 1 of 3 gives "A<page>B<page>C".
            if (PageIndex == PageCount - 1)
            {
                ArticleContent = ArticleContent + "<page>" + eventArgument;
            }
            else
            {
                string[] SplitString = Regex.Split(ArticleContent, "<page>");
                StringBuilder AsbContent = new StringBuilder();
                for (int i = 0; i < SplitString.Length; i++)
                {
                    if (i == PageIndex)
                    {
                        AsbContent.Append(eventArgument + "<page>");
                    }
                    AsbContent.Append(SplitString[i] + "<page>");
                }
                ArticleContent = AsbContent.ToString();
                ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
            }
            Command.CommandText = "Update Article_temp Set Content=? Where MemberName=?";
            SetContentParameters();
            Command.ExecuteNonQuery();
        }
        Connection.Dispose();
        Command.Dispose();
        // The new blank page sits right after the saved one, so the client's PageIndex is moved
        // forward by one.
        PageIndex++;
        return "1," + PageIndex + "&";
    }
    /// <summary>
    /// Switches the editor from page PageIndex to page ChangeIndex. When Insert is true the
    /// editor's page is saved into the stored string; when false it is dropped and the page count
    /// falls by one.
    /// </summary>
    protected string PageChange(string eventArgument, bool Insert)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select Content From Article_temp Where MemberName=?";
        Command.Parameters.AddWithValue("@MemberName", MemberName);
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            ArticleContent = DataReader.GetString(0);
            DataReader.Close();
            string[] SplitString = Regex.Split(ArticleContent, "<page>");
            // Client indexes above PageIndex are one higher than stored indexes, because the
            // editor's page is missing from the stored string. For example, with stored
            // "A<page>C", B edited at 1 and ChangeIndex 2, stored entry 1 (C) is loaded.
            ArticlePage = ChangeIndex > PageIndex ? SplitString[ChangeIndex - 1] : SplitString[ChangeIndex];
            StringBuilder AsbContent = new StringBuilder();
            if (Insert)
            {
                // Rebuilds the stored string with the page count as the length: the edited page is
                // placed at PageIndex and the page being loaded is skipped. The i < Length check
                // stops at the stored entries, which are one fewer than PageCount. Continuing the
                // example gives "A<page>B".
                for (int i = 0; i < PageCount; i++)
                {
                    if (i == PageIndex)
                    {
                        AsbContent.Append(eventArgument + "<page>");
                    }
                    if (i != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex) && i < SplitString.Length)
                    {
                        AsbContent.Append(SplitString[i] + "<page>");
                    }
                }
                ArticleContent = AsbContent.ToString();
            }
            else
            {
                // Without a page to save, only the page being loaded is removed. The target index
                // and count are then moved down to match the list that the client has shortened by
                // one.
                for (int i = 0; i < SplitString.Length; i++)
                {
                    if (i != (ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex))
                    {
                        AsbContent.Append(SplitString[i] + "<page>");
                    }
                }
                ArticleContent = AsbContent.ToString();
                ChangeIndex = ChangeIndex > PageIndex ? ChangeIndex - 1 : ChangeIndex;
                PageCount--;
            }
            // Every branch above adds "<page>" after each entry, so the last separator is removed
            // here before writing.
            ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
            Command.CommandText = "Update Article_temp Set Content=? Where MemberName=?";
            SetContentParameters();
            Command.ExecuteNonQuery();
        }
        Connection.Dispose();
        Command.Dispose();
        ContentArray = Regex.Split(ArticlePage, "<caption>");
        ArticlePage = TextFormat.OutString(ContentArray[0]) + "<caption>" + TextConvert.OutputText(ContentArray[1], ResolveUrl("~"));
        // The reply is "2,newIndex,pageCount&caption<caption>body". The client takes the index as
        // its new PageIndex.
        return "2," + ChangeIndex + "," + PageCount + "&" + ArticlePage;
    }
    protected void ArticleAddBtn_Click(object sender, System.EventArgs e)
    {
        // Runs only after the server-side validators pass, which include the positive class id and
        // the required title, caption, body and summary.
        if (this.Page.IsValid)
        {
            int Nclassid = Convert.ToInt32(ClassDrop.SelectedValue);
            string ArticleTitle = TextFormat.InString(TitleTxt.Text);
            string ArticleSummary = TextFormat.InMultiLine(SummaryTxt.Text, 255);
            MemberName = TextFormat.InString(Request.Cookies["MemberName"].Value);
            // Optional text fields that are left empty are stored as DBNull instead of empty
            // strings.
            object ArticleNkey = NkeyTxt.Text != string.Empty ? (object)TextFormat.InString(NkeyTxt.Text) : DBNull.Value;
            object ArticleTitleImg = TitleImgTxt.Text != string.Empty ? (object)TextFormat.InString(TitleImgTxt.Text) : DBNull.Value;
            int TopicId = TopicDrop.SelectedIndex != 0 ? Convert.ToInt32(TopicDrop.SelectedValue) : 0;
            object ArticleSource = SourceTxt.Text != string.Empty ? (object)TextFormat.InString(SourceTxt.Text) : DBNull.Value;
            object ArticleSourceUrl = SourceUrlTxt.Text != string.Empty ? (object)TextFormat.InStrUrl(SourceUrlTxt.Text) : DBNull.Value;
            object ArticleAuthor = AuthorTxt.Text != string.Empty ? (object)TextFormat.InString(AuthorTxt.Text) : DBNull.Value;
            object ArticleAuthorEmail = AuthorEmailTxt.Text != string.Empty ? (object)TextFormat.InStrUrl(AuthorEmailTxt.Text) : DBNull.Value;
            // The caption posts back with the "selectedIndex,optionCount&" prefix added by
            // ExecuteValidate(3). That prefix gives the position of the editor's page and the
            // total page count, and is then removed to leave the real caption.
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
                ArticlePage = TextFormat.InString(PageCaption.Text) + "<caption>" + TextConvert.InputText(PageContent.Text);
                // As in PageAdd, the editor's page is merged into the stored pages at its
                // position, appended if it is last or inserted before stored entry PageIndex. A
                // single-page article skips the temporary row and uses only the editor's page.
                if (PageCount > 1)
                {
                    Command.CommandText = "Select Content From Article_temp Where MemberName=?";
                    Command.Parameters.AddWithValue("@MemberName", MemberName);
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        ArticleContent = DataReader.GetString(0);
                        DataReader.Close();
                        if (PageIndex == PageCount - 1)
                        {
                            ArticleContent = ArticleContent + "<page>" + ArticlePage;
                        }
                        else
                        {
                            string[] SplitString = Regex.Split(ArticleContent, "<page>");
                            StringBuilder AsbContent = new StringBuilder();
                            for (int i = 0; i < SplitString.Length; i++)
                            {
                                if (i == PageIndex)
                                {
                                    AsbContent.Append(ArticlePage + "<page>");
                                }
                                AsbContent.Append(SplitString[i] + "<page>");
                            }
                            ArticleContent = AsbContent.ToString();
                            ArticleContent = ArticleContent.Remove(ArticleContent.LastIndexOf("<page>"));
                        }
                    }
                }
                else
                {
                    ArticleContent = ArticlePage;
                }
                // If no Article_temp row was found, the content has not been set and an empty
                // string is stored instead.
                if (ArticleContent == null)
                {
                    ArticleContent = string.Empty;
                }
                StringBuilder Sql = new StringBuilder();
                // Parameters are positional, so each Add below must stay in the same order as this
                // column list.
                Sql.Append("Insert Into Article (Classid,Title,Content,Summary,Nkey,IndexTop,HeadLine,HighLight,SortTop,ImgNews,TitleImg,Topicid,AddUserName,Source,SourceUrl,Author,AuthorEmail,ReMark,VipNews,MemberNews) Values");
                Sql.Append("(?,?,?,?,?,?,?,?,?,?,?");
                Sql.Append(",?,?,?,?,?,?,?,?,?)");
                Command.CommandText = Sql.ToString();
                Command.Parameters.Clear();
                Command.Parameters.AddWithValue("@Classid", Nclassid);
                Command.Parameters.AddWithValue("@Title", ArticleTitle);
                Command.Parameters.Add("@Content", OleDbType.LongVarWChar).Value = ArticleContent;
                Command.Parameters.AddWithValue("@Summary", ArticleSummary);
                Command.Parameters.AddWithValue("@Nkey", ArticleNkey);
                Command.Parameters.AddWithValue("@IndexTop", IndexTopChk.Checked);
                Command.Parameters.AddWithValue("@HeadLine", HeadLineChk.Checked);
                Command.Parameters.AddWithValue("@HighLight", HighLightChk.Checked);
                Command.Parameters.AddWithValue("@SortTop", SortTopChk.Checked);
                Command.Parameters.AddWithValue("@ImgNews", ImgNewsChk.Checked);
                Command.Parameters.AddWithValue("@TitleImg", ArticleTitleImg);
                Command.Parameters.AddWithValue("@Topicid", TopicId);
                Command.Parameters.AddWithValue("@AddUserName", MemberName);
                Command.Parameters.AddWithValue("@Source", ArticleSource);
                Command.Parameters.AddWithValue("@SourceUrl", ArticleSourceUrl);
                Command.Parameters.AddWithValue("@Author", ArticleAuthor);
                Command.Parameters.AddWithValue("@AuthorEmail", ArticleAuthorEmail);
                Command.Parameters.AddWithValue("@ReMark", ReMarkChk.Checked);
                // VIP news is saved only when member news is also checked, matching the
                // client-side checkbox rule.
                Command.Parameters.AddWithValue("@VipNews", VipNewsChk.Checked && MemberNewsChk.Checked);
                Command.Parameters.AddWithValue("@MemberNews", MemberNewsChk.Checked);
                Command.ExecuteNonQuery();
                // The member's added-article count and the log row are written after the article,
                // on the same open connection and command. Parameters are cleared before each
                // reuse.
                Command.CommandText = "Update Member Set AddNum=AddNum+1 Where MemberName=?";
                Command.Parameters.Clear();
                Command.Parameters.AddWithValue("@MemberName", MemberName);
                Command.ExecuteNonQuery();
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'添加新闻')";
                Command.Parameters.Clear();
                Command.Parameters.AddWithValue("@MemberName", MemberName);
                Command.ExecuteNonQuery();
            }
            finally
            {
                // The connection and command are disposed even when an insert throws. The redirect
                // happens only if every statement succeeded.
                Connection.Dispose();
                Command.Dispose();
            }
            Response.Redirect("admin_article.aspx");
        }
    }
}
