/*
 * Admin page for adding a news topic. Page_Load checks the "Class" permission and, on the first
 * request, sets the title, validator target and button script. TopicAddBtn_Click inserts the topic
 * text, passed through TextFormat.InString, writes a Logs row, and returns to the topic list.
 */
using System;
using System.Data.OleDb;
using System.Web.UI;
using HtmlTextFormat;

/// <summary>
///		添加专题类
/// </summary>
public partial class Admin_Admin_TopicAdd : System.Web.UI.Page
{
    /// <summary>
    ///		页载入时执行 
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Class"))
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    /// <summary>
    ///		DataBinder数据绑定方法
    /// </summary>
    private void DataLoad()
    {
        this.Header.Title = ApplicationInfo.ApplicationName + " - 添加专题";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // The first click that passes client validation changes the button text to the waiting
        // label. A later click while that label shows disables the button instead.
        this.TopicAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        // The validator is attached to TopicTxt in code.
        this.TopicValR.ControlToValidate = "TopicTxt";
        this.TopicTxt.EnableViewState = false;
        this.TopicAddBtn.EnableViewState = false;
    }

    /// <summary>
    ///		单击确定按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void TopicAddBtn_Click(object sender, EventArgs e)
    {
        // When server validation fails, nothing is written and no redirect occurs, so the page
        // re-renders.
        if (Page.IsValid)
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            // try/finally disposes the connection and command even if either insert throws; the
            // redirect is then skipped.
            try
            {
                Connection.Open();
                Command.CommandText = "Insert Into aTopic (Topic) Values(?)";
                Command.Parameters.AddWithValue("Topic", TextFormat.InString(TopicTxt.Text));
                Command.ExecuteNonQuery();
                // Clear is required because the log insert reuses the command, and OleDb binds ?
                // by position.
                Command.Parameters.Clear();
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'添加新闻专题')";
                Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
                Command.ExecuteNonQuery();
            }
            finally
            {
                Connection.Dispose();
                Command.Dispose();
            }
            Response.Redirect("admin_topic.aspx");
        }
    }
}
