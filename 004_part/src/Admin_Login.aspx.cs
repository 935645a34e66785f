/*
 * Guards the admin login form and performs the login. Page_Load first requires the MemberName and
 * MemberPass cookies to match a Member row whose Groupid is above 0; otherwise it redirects to an
 * error page. On postback, LoginBtn_Click checks the one-time code kept in Session["ValiCode"]. It
 * then checks the typed name and password against the same table and stores the Groupid in
 * Session["Admin"]. Finally it logs the login and opens index.htm.
 */
using System;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;
using WebMessageBox;

public partial class Admin_Admin_Login : Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private OleDbDataReader DataReader;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both cookies are needed; if either is missing, the visitor is sent to the logout error.
        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null)
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect("admin_error.aspx?error=logout");
    }

    private void DataLoad()
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;          
        // The cookie password is passed to the query without EncryptPassWord, so the cookie must
        // already hold the stored form of the password.
        Command.CommandText = "Select Groupid From Member Where Groupid>0 And MemberName=? And MemberPass=?";
        Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
        Command.Parameters.AddWithValue("MemberPass", TextFormat.InString(Request.Cookies["MemberPass"].Value));
        Connection.Open();
        DataReader = Command.ExecuteReader();
        // Only whether a row exists matters, and that result is kept so the connection can be
        // disposed before branching.
        bool DataExists = DataReader.Read();
        Connection.Dispose();
        Command.Dispose();
        
        if (DataExists)
        {
            Header.Title = ApplicationInfo.ApplicationName + " - 管理员登陆";
            HeaderTextInfo.Initialization();
            HeaderTextInfo.AdminStyle = "Styles/Default.css";
            // The extra header markup sets the page's base target to _top.
            HeaderTextInfo.GetAdminHeader(this, "\t<base target=\"_top\" />\r\n");

            CopyRight.Visible = true;
		    CopyRight.Text = "Copyright (C) Example House 2004-2006 Powered example";

            AdminNameValR.ControlToValidate = "AdminNameTxt";
            AdminPwdValR.ControlToValidate = "AdminPwdTxt";
            ValidateValR.ControlToValidate = "ValidateTxt";
            AdminNameTxt.EnableViewState = false;
            AdminPwdTxt.EnableViewState = false;
            ValidateTxt.EnableViewState = false;
            LoginBtn.EnableViewState = false;
        }
        else
            Response.Redirect("admin_error.aspx?error=cantlog");
    }
    protected void LoginBtn_Click(object sender, EventArgs e)
    {       
        // This branch is also taken when page validation fails, in which case the same "expired"
        // message is shown.
        if (Page.IsValid && Session["ValiCode"] != null)
        {
            string ValiCode = (string)Session["ValiCode"];
            // The code is removed before the comparison, so each code is used at most once and a
            // failed try needs a new one.
            Session.Remove("ValiCode");
            // The typed code is upper-cased and passed through EncryptPassWord, then compared with
            // the session value.
            if (TextFormat.EncryptPassWord(ValidateTxt.Text.ToUpper()) != ValiCode)
            {
                MessageBox.Show("验证码错误，请重新登陆。", "admin_login.aspx");
                return;
            }
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select Groupid From Member Where Groupid>0 And MemberName=? And MemberPass=?";
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(AdminNameTxt.Text));
            // The typed password is encrypted before it is compared with MemberPass, while the
            // name only goes through InString.
            Command.Parameters.AddWithValue("MemberPass", TextFormat.EncryptPassWord(AdminPwdTxt.Text));
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                Session["Admin"] = DataReader.GetValue(0);
                // The reader is closed before the same command and connection are reused for the
                // log insert.
                DataReader.Close();
                Command.Parameters.Clear();
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'登陆后台管理')";
                // The log entry takes its member name from the cookie, not from the name typed on
                // the form.
                Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
                Command.ExecuteNonQuery();
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("index.htm");
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                MessageBox.Show("用户名或密码错误，请重新登陆。", "admin_login.aspx");
            }
        }
        else
            MessageBox.Show("验证码已过期，请重试。", "admin_login.aspx");
    }
}
