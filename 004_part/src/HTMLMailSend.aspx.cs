/*
 * Lets a logged-in member recommend an article by HTML email. CheckLoad requires the MemberName
 * and MemberPass cookies and refuses while a SendMail cookie exists. DataLoad checks those
 * credentials against Member and, only on a match, sets up the header and validators.
 * MailSendBtn_Click builds the message from the article title and sends it with SMTP settings read
 * from AppConfig.config. It sets SendMail on success.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using WebMessageBox;
using HtmlTextFormat;

public class Utility_Mail : Page, System.Web.SessionState.IRequiresSessionState
{
	private OleDbConnection Connection;
	private OleDbCommand Command;
	private OleDbDataReader DataReader;
	protected RequiredFieldValidator UserNameValR;
	protected TextBox UserNameTxt;
	protected RequiredFieldValidator MailFromValR;
	protected TextBox MailFromTxt;
	protected RegularExpressionValidator MailFromValRE;
	protected RequiredFieldValidator MailToValR;
	protected TextBox MailToTxt;
	protected Button MailSendBtn;
	protected HtmlForm MailSendForm;

	#region 页面加载
	protected void Page_Load(object sender, EventArgs e)
	{
		CheckLoad();
	}
	#endregion

	#region 检查页面加载状态
	private void CheckLoad()
	{
		if ((Request.Cookies["MemberName"] != null) && (Request.Cookies["MemberPass"] != null))
		{
			// MailSendBtn_Click writes SendMail with a one-minute expiry, so while it is present a
			// mail was sent from this browser within the last minute.
			if (Request.Cookies["SendMail"] != null)
			{
				MessageBox.Show("对不起，60秒内只能推荐一次。", true);
			}
			else
			{
				DataLoad();
			}
		}
		else
		{
			MessageBox.Show("未登录用户无法使用此服务。", true);
			return;
		}
	}
	#endregion

	#region 加载设定使用的资料
	private void DataLoad()
	{
		// These tests short-circuit in order. A missing or empty id skips Convert.ToInt32, but a
		// non-numeric id such as "abc" throws FormatException, and "0" or "-3" reaches the error
		// message.
		if ((Request.QueryString["id"] != null) && (Request.QueryString["id"] != string.Empty) && (Convert.ToInt32(Request.QueryString["id"]) > 0))
		{
			Connection = new OleDbConnection(DataProvider.ConnectionString);
			Command = new OleDbCommand();
			Command.Connection = Connection;
			// OleDb binds ? placeholders by position, not by name, so the two AddWithValue calls
			// must stay in this order.
			Command.CommandText = "Select Memberid From Member Where MemberName=? And MemberPass=?";
			Command.Parameters.AddWithValue("@MemberName", HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberName"].Value));
			Command.Parameters.AddWithValue("@MemberPass", HtmlTextFormat.TextFormat.InString(Request.Cookies["MemberPass"].Value));
			Connection.Open();
			DataReader = Command.ExecuteReader();
			if (DataReader.Read())
			{
				Connection.Dispose();
				Command.Dispose();
				Response.Expires = 0;
				Header.Title = ApplicationInfo.ApplicationName + " - 推荐新闻";
				HeaderTextInfo HeaderInfo = new HeaderTextInfo();
				HeaderInfo.DefaultScriptPath = "../";
				HeaderInfo.GetDefaultHeader(this, "\t<base target=\"_self\" />" + Environment.NewLine);
				// The first click that passes client validation switches the caption to the
				// waiting text and submits. A further click while that caption shows disables the
				// button, blocking a second submission.
				MailSendBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
				UserNameValR.ControlToValidate = "UserNameTxt";
				MailFromValR.ControlToValidate = "MailFromTxt";
				MailFromValRE.ControlToValidate = "MailFromTxt";
				// Accepts word characters joined by -, + or . before the @, then a domain
				// containing at least one dot.
				MailFromValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
				MailToValR.ControlToValidate = "MailToTxt";
				UserNameTxt.EnableViewState = false;
				MailFromTxt.EnableViewState = false;
				MailToTxt.EnableViewState = false;
				MailSendBtn.EnableViewState = false;
			}
			else
			{
				Connection.Dispose();
				Command.Dispose();
				MessageBox.Show("未登录用户无法使用此服务。", true);
				return;
			}
		}
		else
		{
			MessageBox.Show("未能正确加载信息。", true);
			return;
		}
	}
	#endregion

	#region 邮件发送按钮被按下
	protected void MailSendBtn_Click(object sender, EventArgs e)
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		// The id is read again here. A missing id converts to 0 and finds no article; a
		// non-numeric one throws FormatException.
		Command.CommandText = "Select Title From Article Where Articleid=" + Convert.ToInt32(Request.QueryString["id"]);
		StringBuilder SendText = new StringBuilder();
		Connection.Open();
		DataReader = Command.ExecuteReader();
		if (DataReader.Read())
		{
			SendText.Append("<html>" + Environment.NewLine);
			SendText.Append("<body>");
			SendText.Append("您的朋友：<strong>" + HtmlTextFormat.TextFormat.InString(UserNameTxt.Text) + "</strong>" + Environment.NewLine);
			SendText.Append("从<a href=\"http://" + Request.Url.Authority + "\" target=\"_blank\">〖" + ApplicationInfo.ApplicationName + "〗</a>给您推荐了一篇文章：<br />" + Environment.NewLine);
			// With Rewriter on, id 42 links to /n42.aspx, otherwise to /shownews.aspx?id=42, after
			// the host and ApplicationPath. The title is read here, while the reader's connection
			// is still open, before the disposal below.
			SendText.Append("<a href=\"http://" + Request.Url.Authority + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/n" + Request.QueryString["id"] + ".aspx" : "/shownews.aspx?id=" + Request.QueryString["id"]) + "\" target=\"_blank\">《" + DataReader.GetString(0) + "》请点击此处查看文章详细内容。</a>" + Environment.NewLine);
			SendText.Append("</body>" + Environment.NewLine);
			SendText.Append("</html>" + Environment.NewLine);
			Connection.Dispose();
			Command.Dispose();
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(Server.MapPath("../Config/AppConfig.config"));
			// Each setting is the value attribute of the first element with that tag. A missing
			// element makes Item(0) return null, and this line then throws.
			string SmtpServer = xmlDoc.GetElementsByTagName("SmtpServer").Item(0).Attributes["value"].Value;
			string SmtpName = xmlDoc.GetElementsByTagName("SmtpName").Item(0).Attributes["value"].Value;
			string SmtpPass = xmlDoc.GetElementsByTagName("SmtpPass").Item(0).Attributes["value"].Value;
			WebSendMail.SendMail NewSender = new WebSendMail.SendMail();
			try
			{
				NewSender.Send(MailFromTxt.Text, HtmlTextFormat.TextFormat.InString(MailToTxt.Text), "来自〖" + ApplicationInfo.ApplicationName + "〗的消息", SendText.ToString(), SmtpServer, SmtpName, SmtpPass);
				// The throttle cookie is set only after Send returns, so a failed send lets the
				// user retry at once.
				Response.Cookies["SendMail"].Expires = System.DateTime.Now.AddMinutes(1);
				Response.Cookies["SendMail"].Value = "Sended";
				MessageBox.Show("感谢您对本站的支持，邮件已发送成功。", true);
			}
			catch
			{
				MessageBox.Show("邮件未能正确发送。", true);
			}
		}
		else
		{
			Connection.Dispose();
			Command.Dispose();
			MessageBox.Show("对不起，您推荐的新闻不存在。", true);
		}
	}
	#endregion
}
