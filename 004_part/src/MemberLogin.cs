/*
 * Logs members in, either from login fields posted to this page on a first request or from the
 * page's own button postback. Both routes call CheckLogin, which matches the name and transformed
 * password, counts the login, writes the MemberName and MemberPass cookies, and redirects back
 * here with a log code. On that redirected request, the log value selects the message in LogInfo,
 * and "pass" also adds a 3-second refresh to index.aspx and hides the form. The page only works
 * while Common.ConfigInfo.MemberLogin is true and otherwise redirects to the error page.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlTextFormat;

/// <summary>
/// 会员登陆前台模块
/// </summary>
public partial class MemberLogin : System.Web.UI.Page
{
    protected string LogInfo;   //登陆成功与否

    /// <summary>
    /// 初始页面加载
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Postbacks skip this path; the button's click handler performs the check instead.
        if (!Page.IsPostBack)
        {
            DataLoad();
        }
    }
    //外部数据
    private void DataLoad()
    {
        if (Common.ConfigInfo.MemberLogin == true)
        {
            // All three fields must be present for the posted-form route; otherwise the request is
            // treated as a plain visit that shows the form and any log message.
            if (Request.Form["MemberNameTxt"] != null && Request.Form["MemberPassTxt"] != null && Request.Form["KeepLoginDrop"] != null)
            {
                // Whitespace-only input counts as empty, although the untrimmed values are the
                // ones passed on to CheckLogin.
                if (Request.Form["MemberNameTxt"].Trim() != "" && Request.Form["MemberPassTxt"].Trim() != "")
                {
                    // Convert.ToByte throws if KeepLoginDrop is not a number from 0 to 255.
                    CheckLogin(Request.Form["MemberNameTxt"], Request.Form["MemberPassTxt"], Convert.ToByte(Request.Form["KeepLoginDrop"]));
                }
                else
                {
                    Response.Redirect("memberlogin.aspx?log=null");
                }
            }
            else
            {
                // Stays null unless the login succeeded, so the header gets no refresh tag.
                string PageRefresh = null;
                if (Request.QueryString["log"] != null && Request.QueryString["log"] != "")
                {
                    // An unrecognised log value leaves LogInfo null, so no message is shown.
                    switch (Request.QueryString["log"])
                    {
                        case "null":
                            LogInfo = "<span style=\"color: Red\">登陆失败，请输入用户名和密码！</span>";
                            break;
                        case "error":
                            LogInfo = "<span style=\"color: Red\">登陆失败，用户名或密码错误！</span>";
                            break;
                        case "lock":
                            LogInfo = "<span style=\"color: Red\">登陆失败，帐号尚未激活或已被冻结！</span>";
                            break;
                        case "pass":
                            LogInfo = "<div style=\"width: 100%; text-align: center; color: Green; margin: 10px\">登陆成功，3秒后返回网站首页！</div>";
                            PageRefresh = "	<meta content=\"3; url=index.aspx\" http-equiv=\"refresh\" />\r\n";
                            LogForm.Visible = false;
                            break;
                    }
                }
                //页头
                Header.Title = ApplicationInfo.ApplicationName + " - 会员登陆";
                HeaderTextInfo Text = new HeaderTextInfo();
                Text.DefaultStyle = Common.ConfigInfo.StyleSheet;
                Text.GetDefaultHeader(this, PageRefresh);
                // The validators are pointed at their text boxes here; Page.IsValid in the click
                // handler relies on them.
                MemberNameValR.ControlToValidate = "MemberNameTxt";    //字段控件效验
                MemberPassValR.ControlToValidate = "MemberPassTxt";   //字段控件效验
                MemberNameTxt.EnableViewState = false; //视图禁用
                MemberPassTxt.EnableViewState = false; //视图禁用
                KeepLoginDrop.EnableViewState = false; //视图禁用
                LoginBtn.EnableViewState = false; //视图禁用
            }
        }
        else
        {
            Response.Redirect("error.aspx?error=login");
        }
    }
    //登陆事件
    protected void LoginBtn_Click(object sender, System.EventArgs e)
    {
        if (Page.IsValid == true)
        {
            // The dropdown's position becomes KeepTime, so the item order must match the cases in
            // CheckLogin: 1 is a day, 2 is a week, 3 is a month, 4 is a year, and 0 gives no
            // expiry.
            CheckLogin(MemberNameTxt.Text, MemberPassTxt.Text, Convert.ToByte(KeepLoginDrop.SelectedIndex));
        }
    }
    //登陆检查
    private void CheckLogin(string MemberName, string MemberPass, byte KeepTime)
    {
        // The name and password are transformed before the query, and the transformed values are
        // also what the cookies store later.
        MemberName = TextFormat.InString(MemberName);
        MemberPass = TextFormat.EncryptPassWord(MemberPass);
        //检查会员数据
        OleDbConnection Conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand Comm = new OleDbCommand();
        Comm.Connection = Conn;
        // OleDb binds ? placeholders by position, so the AddWithValue calls must stay in
        // placeholder order; their names are not used for matching.
        Comm.CommandText = "Select Memberid,MemberLock From Member Where MemberName=? And MemberPass=?";
        Comm.Parameters.AddWithValue("@MemberName", MemberName);
        Comm.Parameters.AddWithValue("@MemberPass", MemberPass);
        Conn.Open();
        OleDbDataReader DataReader = Comm.ExecuteReader();
        if (DataReader.Read())    //记录存在
        {
            // Column 1 is MemberLock, and false means the account may log in.
            if (DataReader.GetBoolean(1) == false) //账户激活
            {
                // The reader must be closed before the same connection can run the update.
                DataReader.Close();
                // The two lookup parameters are cleared so that the update's single ? binds to
                // MemberName.
                Comm.Parameters.Clear();
                Comm.CommandText = "Update Member Set LogTimes=LogTimes+1,LastLog=Now() Where MemberName=?";
                Comm.Parameters.AddWithValue("@MemberName", MemberName);
                Comm.ExecuteNonQuery();
                Conn.Dispose();
                Comm.Dispose();
                // A KeepTime of 0 or above 4 sets no Expires, so the cookies last only for the
                // browser session.
                switch (KeepTime)
                {
                    case 1:
                        Response.Cookies["MemberName"].Expires = DateTime.Now.AddDays(1);
                        Response.Cookies["MemberPass"].Expires = DateTime.Now.AddDays(1);
                        break;
                    case 2:
                        Response.Cookies["MemberName"].Expires = DateTime.Now.AddDays(7);
                        Response.Cookies["MemberPass"].Expires = DateTime.Now.AddDays(7);
                        break;
                    case 3:
                        Response.Cookies["MemberName"].Expires = DateTime.Now.AddMonths(1);
                        Response.Cookies["MemberPass"].Expires = DateTime.Now.AddMonths(1);
                        break;
                    case 4:
                        Response.Cookies["MemberName"].Expires = DateTime.Now.AddYears(1);
                        Response.Cookies["MemberPass"].Expires = DateTime.Now.AddYears(1);
                        break;
                }
                Response.Cookies["MemberName"].Value = MemberName;
                Response.Cookies["MemberPass"].Value = MemberPass;
                // HttpOnly is set only on the password cookie, so client script can still read
                // MemberName.
                Response.Cookies["MemberPass"].HttpOnly = true;
                // Response.Redirect ends the response here, so no code after the switch runs on
                // this path.
                Response.Redirect("memberlogin.aspx?log=pass");    //返回提示
            }
            else
            {
                Conn.Dispose();
                Comm.Dispose();
                // Expiring both cookies now removes any login that was kept from an earlier visit.
                Response.Cookies["MemberName"].Expires = DateTime.Now;
                Response.Cookies["MemberPass"].Expires = DateTime.Now;
                Response.Redirect("memberlogin.aspx?log=lock");   //返回提示
            }
        }
        else    //记录不存在
        {
            Conn.Dispose();
            Comm.Dispose();
            Response.Redirect("memberlogin.aspx?log=error");   //返回提示
        }
    }
}
