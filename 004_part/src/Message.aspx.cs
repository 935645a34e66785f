/*
 * Shows one page of guest book messages, newest first, and adds new messages. On the first
 * request, DataLoad reads a page of 20 rows, builds the paging links and Layer, binds the list and
 * sets up the form validators. The add button inserts a row and then redirects back to this page.
 */
using System;
using static Common;
using System.Data.OleDb;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

/// <summary>
/// Message 的摘要说明
/// </summary>
public partial class Message : System.Web.UI.Page
{
    protected string Pagination;
    protected string NextPrev;
    /// <summary>
    /// Position of the first row on the current page, counting down from the total row count;
    /// DataLoad sets it.
    /// </summary>
    protected int Layer;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataLoad();
        }
    }

    private void DataLoad()
    {
        PagedDataSet MessageDs = new PagedDataSet(DataProvider.ConnectionString);
        // A missing page parameter becomes 0, because Convert.ToInt32(null) returns 0.
        MessageDs.DataSource("GuestBook", "Messageid", "*", "Messageid", PagedDataSet.SortBy.Desc, 20, Convert.ToInt32(Request.QueryString["page"]));
        NextPrev = PagedLink.GetNextPrev("message.aspx", MessageDs.PageCount, MessageDs.CurrentPage, true);
        Pagination = PagedLink.GetNumericPages("message.aspx", MessageDs.PageCount, MessageDs.CurrentPage, false, true);
        // For example, 45 rows on page 2 gives 45 - 20 = 25; this 20 must match the page size
        // passed above.
        Layer = MessageDs.RowsCount - (MessageDs.CurrentPage - 1) * 20;
        // The connection has to stay open until DataBind has read the reader.
        MessageDs.Connection.Open();
        MessageList.DataSource = MessageDs.SelectCommand.ExecuteReader();
        MessageList.DataBind();
        MessageDs.Connection.Close();
        MessageDs.Dispose();
        Header.Title = ApplicationInfo.ApplicationName + " - 意见反馈";
        HeaderTextInfo HeaderText = new HeaderTextInfo();
        HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
        HeaderText.GetDefaultHeader(this, null);
        // A first click that passes client validation relabels the button, and a second click
        // while it is relabelled disables it.
        MessageAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        TitleValR.ControlToValidate = "TitleTxt";
        ContentValR.ControlToValidate = "ContentTxt";
        EmailValR.ControlToValidate = "EmailTxt";
        EmailValRE.ControlToValidate = "EmailTxt";
        EmailValRE.ValidationExpression = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
        UserNameValR.ControlToValidate = "UserNameTxt";
        TitleTxt.EnableViewState = false;
        ContentTxt.EnableViewState = false;
        EmailTxt.EnableViewState = false;
        UserNameTxt.EnableViewState = false;
        MessageAddBtn.EnableViewState = false;
    }

    protected void MessageAddBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            OleDbConnection OleDbConn = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand OleDbCmd = new OleDbCommand();
            OleDbCmd.Connection = OleDbConn;
            OleDbCmd.CommandText = @"Insert Into GuestBook (Title,Caller,Content,CallerEmail,CallerIP) " + "Values('" + TextFormat.InString(TitleTxt.Text) + "','" + TextFormat.InString(UserNameTxt.Text) + "','" + TextFormat.InMultiLine(ContentTxt.Text) + "','" + TextFormat.InStrUrl(EmailTxt.Text) + "','" + Request.ServerVariables["REMOTE_ADDR"] + "')";
            OleDbConn.Open();
            OleDbCmd.ExecuteNonQuery();
            OleDbConn.Dispose();
            OleDbCmd.Dispose();
        }
        // This redirect also runs when validation fails; the new GET is not a postback, so
        // DataLoad reloads the list.
        Response.Redirect(@"message.aspx");
    }
}
