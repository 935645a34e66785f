/*
 * Lets an administrator with the "Article" right edit the body of one Remark row chosen by the id
 * query value. The first request loads the text into the box. The button handler writes it back
 * and adds a Logs row on the same open connection. A missing, non-positive or unmatched id goes to
 * the error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using HtmlTextFormat;

public partial class Admin_Admin_RemarkEdit : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Article"))
        {
            if (this.Page.IsPostBack == false) this.DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //数据加载
    private void DataLoad()
    {
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select RemarkBody From Remark Where Remarkid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            OleDbDataReader MyReader = Command.ExecuteReader();
            if (MyReader.Read())
            {
                // GetString throws if RemarkBody is NULL; the text passes through
                // TextFormat.OutString before display.
                RemarkBodyTxt.Text = TextFormat.OutString(MyReader.GetString(0));
                Connection.Dispose();
                Command.Dispose();

                Header.Title = ApplicationInfo.ApplicationName + " - 编辑评论";

                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);
                // The same two-click guard as on the bulletin page: the waiting label first, then
                // disabling on a repeat click.
                RemarkEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                RemarkBodyValR.ControlToValidate = "RemarkBodyTxt";
                RemarkBodyTxt.EnableViewState = false;
                RemarkEditBtn.EnableViewState = false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
        {
            Response.Redirect("admin_error.aspx?error=dataload");
        }
    }

    protected void RemarkEditBtn_Click(object sender, EventArgs e)
    {
        if (this.Page.IsValid)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The body is passed through TextFormat.InMultiLine with 255 and false before being
            // placed in the quoted literal; the id is parsed again from the query string so the
            // update hits the row that was loaded.
            Command.CommandText = "Update Remark Set RemarkBody='" + TextFormat.InMultiLine(RemarkBodyTxt.Text, 255, false) + "' Where Remarkid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            Command.ExecuteNonQuery();
            // No parameters were added, so the command is reused without clearing; a MemberName
            // cookie must be present or this line throws.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','修改新闻评论')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // Redirects even when validation failed, so nothing is saved in that case.
        Response.Redirect("admin_remark.aspx");
    }
}
