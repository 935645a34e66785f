/*
 * Resets a forgotten password in three steps. The page script sends the email by client callback
 * and receives the member's stored question. It then sends email and answer and receives "True" on
 * a match. Finally the form posts to NewPassBtn_Click, which checks email and answer again, stores
 * the encrypted new password, logs the member in through cookies, and redirects to index.aspx. The
 * returnValue field carries each callback result from RaiseCallbackEvent to GetCallbackResult.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;
using static Common;

/// <summary>
/// 会员找回密码类
/// </summary>
public partial class MemberLostPass : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    private OleDbConnection Connection;
    private OleDbCommand Command;
    /// <summary>
    /// Kept as fields so that the catch block in RaiseCallbackEvent can dispose whatever the
    /// failing helper had created.
    /// </summary>
    private OleDbDataReader DataReader;
    /// <summary>
    /// Set by EmailChk or AnswerChk during RaiseCallbackEvent and returned by GetCallbackResult. An
    /// empty string tells the script that the lookup failed.
    /// </summary>
    private string returnValue;

    protected Controls_NavigateList UC_NavigateList;
    protected TextBox EmailTxt;
    protected Label QuestionLbl;
    protected TextBox AnswerTxt;
    protected TextBox NewPassTxt;
    protected Button NewPassBtn;
    protected HtmlForm NewPassForm;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Callbacks count as postbacks, so the script and the initial control states are set up
        // only on the first GET.
        if (!Page.IsPostBack) DataLoad();
    }

    private void DataLoad()
    {
        // ExecuteValidate picks the step from page state. If an email is entered and no question
        // is shown yet, it sends the email alone; otherwise it sends email, a newline and the
        // answer. escape leaves '+' unencoded, so it is changed to %2B; without that,
        // Server.UrlDecode would turn "a+b@x" into "a b@x". ReceiveServerData tells the two
        // replies apart by whether AnswerTxt is empty.
        string script = @"
var EmailTxt = document.all ? document.all['EmailTxt'] : document.getElementById('EmailTxt');
var EmailBtn = document.all ? document.all['EmailBtn'] : document.getElementById('EmailBtn');
var QuestionLbl = document.all ? document.all['QuestionLbl'] : document.getElementById('QuestionLbl');
var AnswerTxt = document.all ? document.all['AnswerTxt'] : document.getElementById('AnswerTxt');
var AnswerBtn = document.all ? document.all['AnswerBtn'] : document.getElementById('AnswerBtn');
var NewPassTxt = document.all ? document.all['NewPassTxt'] : document.getElementById('NewPassTxt');
var NewPassBtn = document.all ? document.all['NewPassBtn'] : document.getElementById('NewPassBtn');

String.prototype.Trim = function() {
	return this.replace(/(^\s*)|(\s*$)/g, '');
}
function ExecuteValidate() {
	if (EmailTxt.value.Trim() != '' && QuestionLbl.innerText.Trim() == '') {
		EmailTxt.disabled = EmailBtn.disabled = true;
		var arg = escape(EmailTxt.value).replace(/\+/g, '%2B');
		CallTheServer(arg);
	} else if (AnswerTxt.value.Trim() != '') {
		AnswerTxt.disabled = AnswerBtn.disabled = true;
		var arg = EmailTxt.value + '\n'+ AnswerTxt.value;
		arg = escape(arg).replace(/\+/g, '%2B');
		CallTheServer(arg);
	}
}
function ReceiveServerData(arg) {
	if (AnswerTxt.value == '') {
		if (arg != '') {
			QuestionLbl.innerText = arg + '：';
			AnswerTxt.disabled = AnswerBtn.disabled = false;
		} else {
			EmailTxt.disabled = EmailBtn.disabled = false;
			EmailTxt.value = '邮箱地址错误';
		}
	} else {
		if (arg != '') {
			NewPassTxt.disabled = NewPassBtn.disabled = false;
		} else {
			AnswerBtn.disabled = AnswerTxt.disabled = false;
			AnswerTxt.value = '问题回答错误';
		}
	}
}
function CallTheServer(arg) {
	" + ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", null) + @";
}
";
        ClientScript.RegisterStartupScript(GetType(), "CallTheServer", script, true);

        Header.Title = ApplicationInfo.ApplicationName + " - " + "找回密码";
        HeaderTextInfo TextInfo = new HeaderTextInfo();
        TextInfo.DefaultStyle = ConfigInfo.StyleSheet;
        TextInfo.GetDefaultHeader(this, null);

        // The answer and new-password inputs start disabled; the script enables each one after its
        // callback step succeeds.
        NewPassBtn.Enabled = false;
        AnswerTxt.Enabled = false;
        NewPassTxt.Enabled = false;
        // Focusing a box clears it, which also removes the error text the script writes into it.
        EmailTxt.Attributes["onfocus"] = "value=''";
        AnswerTxt.Attributes["onfocus"] = "value=''";
        NewPassBtn.OnClientClick = "if (NewPassTxt.value.Trim() == '') return false; else if (this.value == '请稍候……') this.disabled = true; else this.value = '请稍候……';";
        // Browsers do not post disabled inputs, so the email and answer boxes are re-enabled on
        // submit and NewPassBtn_Click receives their values.
        NewPassForm.Attributes["onsubmit"] = "EmailTxt.disabled = AnswerTxt.disabled = false;";

        EmailTxt.EnableViewState = false;
        QuestionLbl.EnableViewState = false;
        AnswerTxt.EnableViewState = false;
        NewPassTxt.EnableViewState = false;
        NewPassBtn.EnableViewState = false;
    }

    public string GetCallbackResult()
    {
        return returnValue;
    }

    public void RaiseCallbackEvent(string eventArgument)
    {
        try
        {
            // After decoding, the argument is split on '\n': one part means an email lookup, two
            // parts mean an answer check, and any other count sets no result.
            eventArgument = TextFormat.InMultiLine(Server.UrlDecode(eventArgument), false);
            if (eventArgument != string.Empty)
            {
                string[] aryArgument = eventArgument.Split('\n');
                if (aryArgument.Length == 1)
                    EmailChk(eventArgument);
                else if (aryArgument.Length == 2)
                    AnswerChk(aryArgument);
            }
        }
        catch
        {
            if (Connection != null) Connection.Dispose();
            if (Command != null) Command.Dispose();
            returnValue = string.Empty;
        }
    }

    private void EmailChk(string eventArgument)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // Returns the question of the first member with this email, or an empty string when no row
        // matches.
        Command.CommandText = "Select Question From Member Where Email='" + TextFormat.InString(eventArgument) + "'";
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
            returnValue = DataReader.GetString(0);
        else
            returnValue = string.Empty;
        Connection.Dispose();
        Command.Dispose();
    }

    private void AnswerChk(string[] arg)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // OleDb binds ? placeholders by position, not by name, so the parameters must be added in
        // the order Email, then Answer.
        Command.CommandText = "Select Memberid From Member Where Email=? And Answer=?";
        Command.Parameters.AddWithValue("@Email", arg[0]);
        Command.Parameters.AddWithValue("@Answer", arg[1]);
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
            returnValue = "True";
        else
            returnValue = string.Empty;
        Connection.Dispose();
        Command.Dispose();
    }

    protected void NewPassBtn_Click(object sender, EventArgs e)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // The password changes only if the posted email and answer match a member here, whatever
        // the earlier callbacks returned.
        Command.CommandText = "Select MemberName From Member Where Email='" + TextFormat.InStrUrl(EmailTxt.Text) + "' And Answer='" + TextFormat.InString(AnswerTxt.Text) + "'";
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            string UserName = DataReader.GetString(0);
            DataReader.Close();
            // The same EncryptPassWord output goes into MemberPass and into the cookie, and that
            // is the value pages such as LinkEdit compare against Member.
            string EncryptPassWord = TextFormat.EncryptPassWord(NewPassTxt.Text);
            // LogTimes is incremented and LastLog is set to now, the same bookkeeping a login
            // records.
            Command.CommandText = "Update Member Set MemberPass='" + EncryptPassWord + "',LogTimes=LogTimes+1,LastLog=Now() Where MemberName='" + TextFormat.InString(UserName) + "'";
            Command.ExecuteNonQuery();
            Connection.Close();
            Response.Cookies["MemberName"].Value = UserName;
            Response.Cookies["MemberPass"].Value = EncryptPassWord;
        }
        Connection.Dispose();
        Command.Dispose();
        // Redirects whether or not a member matched; with no match nothing is changed.
        Response.Redirect("index.aspx");
    }
}
