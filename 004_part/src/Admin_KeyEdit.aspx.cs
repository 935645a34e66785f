/*
 * Loads one keyword row from aKey by its query-string id into the form and, on a valid submit,
 * writes the name, URL and alt text back, logs the change and redirects to the keyword list. The
 * update goes to an existing row with the same name if there is one; otherwise it goes to the row
 * named by the query string.
 */
using System;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;
using System.Web.Security;
using HtmlTextFormat;

public partial class Admin_Admin_KeyEdit : System.Web.UI.Page
{
    // 数据连接对象
    private OleDbConnection Connection;
    // 数据封装对象
    private OleDbCommand Command;
    // 数据流对象
    private OleDbDataReader DataReader;

    //----------------------------页面载入----------------------------------
    protected void Page_Load(Object sender, EventArgs e)
    {
        // Keyword editing is gated on the "Article" right.
        if (AdminCheck.Check(this,"Article")==true)
        {
            if (!Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            this.Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    //-------------------------发现数据-------------------------------------
    private void DataLoad()
    {
        //数据合法性过滤
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            //数据连接
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select * From aKey Where Keyid=" + Convert.ToInt32(Request.QueryString["id"]);

            Connection.Open();
            DataReader = Command.ExecuteReader();
            // Columns 1 to 3 are read as name, URL and alt text; only the name and the alt text
            // pass through OutString.
            if (DataReader.Read())
            {
                //数据载入
                KeyNameTxt.Text = TextFormat.OutString(DataReader.GetValue(1).ToString());
                KeyUrlTxt.Text = DataReader.GetValue(2).ToString();
                KeyAltTxt.Text = TextFormat.OutString(DataReader.GetValue(3).ToString());
                Connection.Dispose();
                Command.Dispose();
                //数据绑定
                Header.Title = ApplicationInfo.ApplicationName + " - 编辑关键字";
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);

                KeyEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                KeyNameValR.ControlToValidate = "KeyNameTxt";
                KeyNameValRE.ControlToValidate = "KeyNameTxt";
                // Together with the required validator, this asks for a name of at least two
                // characters whose first character is not a digit.
                KeyNameValRE.ValidationExpression = "[\\D].+";
                KeyUrlValRE.ControlToValidate = "KeyUrlTxt";
                KeyUrlValRE.ValidationExpression = "http://([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?";
                //视图状态设置
                KeyNameTxt.EnableViewState = false;
                KeyUrlTxt.EnableViewState = false;
                KeyAltTxt.EnableViewState = false;
                KeyEditBtn.EnableViewState = false;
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
    //-------------------------点击更新按扭------------------------------------
    protected void KeyEditBtn_Click(Object sender, EventArgs e)
    {
        // When validation fails, nothing is written, yet the redirect after this block still runs.
        if (Page.IsValid == true)
        {
            //数据连接
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // 相同关键字判断
            Command.CommandText = "Select Keyid,KeyName From aKey Where KeyName='" + TextFormat.InString(KeyNameTxt.Text) + "'";
            // The alt text is rewritten in place to a ready SQL literal: quoted when present,
            // unquoted null when empty, which clears the column.
            KeyAltTxt.Text = TextFormat.InString(KeyAltTxt.Text);
            KeyAltTxt.Text = (KeyAltTxt.Text == "" ? "null" : "'" + KeyAltTxt.Text + "'");

            Connection.Open();
            DataReader = Command.ExecuteReader();
            // A row with the same name gets the update, under its own Keyid. This is the edited
            // row itself when the name was left unchanged.
            if (DataReader.Read())
            {
                Int32 Keyid = Convert.ToInt32(DataReader.GetValue(0));
                // The reader is closed before the update runs on the same open connection.
                DataReader.Close();
                Command.CommandText = "Update aKey Set "
                                    + "KeyName='" + TextFormat.InString(KeyNameTxt.Text) + "',"
                                    + "KeyUrl='" + TextFormat.InStrUrl(KeyUrlTxt.Text) + "',"
                                    + "KeyAlt=" + KeyAltTxt.Text +
                                    " Where Keyid="+Keyid;
                Command.ExecuteNonQuery();
            }
            else
            {
                // No other row has this name, so the row from the query string is updated.
                DataReader.Close();
                Command.CommandText = "Update aKey Set "
                                    + "KeyName='" + TextFormat.InString(KeyNameTxt.Text) + "',"
                                    + "KeyUrl='" + TextFormat.InStrUrl(KeyUrlTxt.Text) + "',"
                                    + "KeyAlt=" + KeyAltTxt.Text +
                                    " Where Keyid=" + Convert.ToInt32(Request.QueryString["id"]);
                Command.ExecuteNonQuery();
            }
            // 操作日志
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value)
                                + "','修改关键字')";
            // The log insert reuses the connection that is still open.
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // 跳转页面
        Response.Redirect("admin_key.aspx");
    }
}
