/*
 * Admin page for renaming a news topic identified by the id query value. On the first request,
 * after the "Class" permission check, DataLoad loads the current Topic text into TopicTxt. It
 * redirects to admin_error.aspx when the id is invalid or no row matches. TopicEditBtn_Click
 * writes the edited text back for the same id, logs the change and returns to the topic list.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using HtmlTextFormat;

/// <summary>
///		编辑专题类
/// </summary>
public partial class Admin_Admin_TopicEdit : System.Web.UI.Page
{
    /// <summary>
    ///		OleDb连接
    /// </summary>
    private OleDbConnection Connection;
        
    /// <summary>
    ///		OleDb命令
    /// </summary>
    private OleDbCommand Command;
        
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
        int Topicid;
        // TryParse guards the id, so only a positive integer reaches the query; "abc" or "0" both
        // redirect.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Int32.TryParse(Request.QueryString["id"], out Topicid) && Topicid > 0)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The second conversion cannot fail, because TryParse has already accepted the same
            // text.
            Command.CommandText = "Select Topic From aTopic Where Topicid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            OleDbDataReader Rs = Command.ExecuteReader();
            if (Rs.Read())
            {
                // The stored text passes through the single-argument OutString before filling the
                // box.
                this.TopicTxt.Text = TextFormat.OutString(Rs.GetString(0));

                // The found and not-found branches both dispose the connection and command before
                // going on.
                Connection.Dispose();
                Command.Dispose();

                this.Header.Title = ApplicationInfo.ApplicationName + " - 编辑专题";
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);

                this.TopicEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                this.TopicValR.ControlToValidate = "TopicTxt";
                // The chained assignment turns off view state on both the text box and the button.
                this.TopicTxt.EnableViewState = this.TopicEditBtn.EnableViewState = false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
            Response.Redirect("admin_error.aspx?error=dataload");
    }

    /// <summary>
    ///		单击确定按钮时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void TopicEditBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Connection.Open();
            // The id is read from the query string again; if it is missing, Convert.ToInt32 gives
            // 0, so the update targets Topicid=0.
            Command.CommandText = "Update aTopic Set Topic=? Where Topicid=" + Convert.ToInt32(Request.QueryString["id"]);
            Command.Parameters.AddWithValue("Topic", TextFormat.InString(TopicTxt.Text));
            Command.ExecuteNonQuery();
            // Clear is needed because the log insert reuses the command, and OleDb binds ? by
            // position.
            Command.Parameters.Clear();
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'修改新闻专题')";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // Unlike the add page, this redirect also follows a failed validation.
        Response.Redirect("admin_topic.aspx");
    }
}
