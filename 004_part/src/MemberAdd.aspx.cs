/*
 * Lets an administrator create a member account. The first load fills the group list from Groups
 * and wires up client script and validators. Once validation passes, the add button rejects a
 * duplicate name or email, inserts the Member row, increments the chosen group's MemberNum and
 * writes a Logs entry, all on one connection. Optional fields become the SQL literal null when
 * empty, and drop-down values are sent as positional OleDb parameters.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using HtmlTextFormat;
public partial class Admin_Admin_MemberAdd : System.Web.UI.Page
{
	private OleDbConnection Connection;
	private OleDbCommand Command;
	private OleDbDataReader DataReader;
	protected void Page_Load(object sender, System.EventArgs e)
	{
		if (AdminCheck.Check(this, "Member"))
		{
			if (!this.Page.IsPostBack)
				DataLoad();
		}
		else
			Response.Redirect(AdminCheck.RedirectPage);
	}

	private void DataLoad()
	{
		BirthdayTxt.Text = System.DateTime.Now.ToShortDateString();
		DataTable DataInfo = new DataTable();
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		Command.CommandText = "Select Groupid,GroupName From Groups Order By Groupid";
		OleDbDataAdapter DataAdapter = new OleDbDataAdapter();
		DataAdapter.SelectCommand = Command;
		DataAdapter.Fill(DataInfo);
		Connection.Dispose();
		Command.Dispose();
		DataAdapter.Dispose();
		// Each group becomes a ListItem showing GroupName with Groupid as its value, which
		// MemberAddBtn_Click later sends as the Groupid parameter.
		for (int i = 0; i < DataInfo.Rows.Count; i++)
		{
			ListItem Item = new ListItem(DataInfo.Rows[i]["GroupName"].ToString(), DataInfo.Rows[i]["Groupid"].ToString());
			GroupDrop.Items.Add(Item);
		}
		DataInfo.Dispose();
		Header.Title = ApplicationInfo.ApplicationName + " - 添加会员";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/DateInput.js\" type=\"text/javascript\"></script>\r\n");
		SexRadl.SelectedIndex = 0;
		// A checked BirthdayChk means no birthday is given. The text box starts disabled, the
		// onclick script keeps its disabled state equal to the checkbox, and the click handler
		// reads BirthdayTxt only when the box is unchecked.
		BirthdayChk.Checked = true;
		BirthdayTxt.Enabled = false;
		MemberNameTxt.Attributes["onfocus"] = "select()";
		EmailTxt.Attributes["onfocus"] = "select()";
		BirthdayChk.Attributes["onclick"] = "BirthdayTxt.disabled = BirthdayChk.checked;";
		// The first click runs client validation and, if it passes, relabels the button. A second
		// click while it shows the waiting label disables it, so the form is not posted twice.
		MemberAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
		MemberNameValR.ControlToValidate = "MemberNameTxt";
		MemberNameValRE.ControlToValidate = "MemberNameTxt";
		// RegularExpressionValidator must match the whole input, so a name needs a non-digit first
		// character and at least five characters: abcde passes, while 1abcd and abcd fail.
		MemberNameValRE.ValidationExpression = "[\\D].{4,}";
		MemberPassValR.ControlToValidate = "MemberPassTxt";
		ReMemberPassValR.ControlToValidate = "ReMemberPassTxt";
		MemberPassValC.ControlToValidate = "ReMemberPassTxt";
		MemberPassValC.ControlToCompare = "MemberPassTxt";
		EmailValR.ControlToValidate = "EmailTxt";
		EmailValRE.ControlToValidate = "EmailTxt";
		EmailValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
		QuestionValR.ControlToValidate = "QuestionTxt";
		AnswerValR.ControlToValidate = "AnswerTxt";
		// Regular expression validators pass empty input, so these optional fields may be left
		// blank and are checked only when filled.
		QQValRE.ControlToValidate = "QQTxt";
		QQValRE.ValidationExpression = "\\d+";
		IcqValRE.ControlToValidate = "IcqTxt";
		IcqValRE.ValidationExpression = "\\d+";
		MsnValRE.ControlToValidate = "MsnTxt";
		MsnValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
		PostcodeValRE.ControlToValidate = "PostcodeTxt";
		PostcodeValRE.ValidationExpression = "\\d+";
		MemberNameTxt.EnableViewState = false;
		MemberPassTxt.EnableViewState = false;
		ReMemberPassTxt.EnableViewState = false;
		EmailTxt.EnableViewState = false;
		HideEmailChk.EnableViewState = false;
		QuestionTxt.EnableViewState = false;
		AnswerTxt.EnableViewState = false;
		QQTxt.EnableViewState = false;
		IcqTxt.EnableViewState = false;
		MsnTxt.EnableViewState = false;
		RealNameTxt.EnableViewState = false;
		SexRadl.EnableViewState = false;
		BirthdayTxt.EnableViewState = false;
		BirthdayChk.EnableViewState = false;
		PhotoTxt.EnableViewState = false;
		BloodTypeDrop.EnableViewState = false;
		CountryTxt.EnableViewState = false;
		ProvinceTxt.EnableViewState = false;
		CityTxt.EnableViewState = false;
		PhoneTxt.EnableViewState = false;
		AddressTxt.EnableViewState = false;
		PostcodeTxt.EnableViewState = false;
		JobDrop.EnableViewState = false;
		EduDrop.EnableViewState = false;
		SchoolTxt.EnableViewState = false;
		IntroductionTxt.EnableViewState = false;
		MemberAddBtn.EnableViewState = false;
	}
	protected void MemberAddBtn_Click(object sender, System.EventArgs e)
	{
		if (this.Page.IsValid)
		{
			MemberNameTxt.Text = TextFormat.InString(MemberNameTxt.Text);
			EmailTxt.Text = TextFormat.InStrUrl(EmailTxt.Text);
			Connection = new OleDbConnection(DataProvider.ConnectionString);
			Command = new OleDbCommand();
			Command.Connection = Connection;
			// Matching on either name or email means a new member may reuse neither. Any row found
			// sends the admin to the error page with error=reg.
			Command.CommandText = "Select Memberid From Member Where MemberName='" + MemberNameTxt.Text + "' Or Email='" + EmailTxt.Text + "'";
			try
			{
				Connection.Open();
				DataReader = Command.ExecuteReader();
				if (DataReader.Read())
				{
					Connection.Dispose();
					Command.Dispose();
					Response.Redirect("admin_error.aspx?error=reg");
				}
				else
				{
					DataReader.Close();
					string Fields = "MemberName,MemberPass,Groupid,Email,HideEmail,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,RealName,Country,Province,City,Phone,Address,Postcode,BloodType,Job,Edu,School,Photo,Introduction";
					string Qq, Icq, Msn, Birthday, RealName, Country, Province, City, Phone, Address, Postcode, BloodType, School, Photo, Introduction;
					// Each optional value starts as the unquoted literal null and is replaced by a
					// quoted string only when its field is non-empty, so blank inputs store NULL
					// rather than an empty string.
					Qq = Icq = Msn = Birthday = RealName = Country = Province = City = Phone = Address = Postcode = BloodType = School = Photo = Introduction = "null";
					MemberPassTxt.Text = TextFormat.EncryptPassWord(MemberPassTxt.Text);
					QQTxt.Text = TextFormat.InString(QQTxt.Text);
					if (QQTxt.Text != "")
						Qq = "'" + QQTxt.Text + "'";
					IcqTxt.Text = TextFormat.InString(IcqTxt.Text);
					if (IcqTxt.Text != "")
						Icq = "'" + IcqTxt.Text + "'";
					MsnTxt.Text = TextFormat.InStrUrl(MsnTxt.Text);
					if (MsnTxt.Text != "")
						Msn = "'" + MsnTxt.Text + "'";
					QuestionTxt.Text = TextFormat.InString(QuestionTxt.Text);
					AnswerTxt.Text = TextFormat.InString(AnswerTxt.Text);
					if (!BirthdayChk.Checked)
						Birthday = "#" + Convert.ToDateTime(BirthdayTxt.Text).ToString("yyyy-MM-dd") + "#";
					RealNameTxt.Text = TextFormat.InString(RealNameTxt.Text);
					if (RealNameTxt.Text != "")
						RealName = "'" + RealNameTxt.Text + "'";
					CountryTxt.Text = TextFormat.InString(CountryTxt.Text);
					if (CountryTxt.Text != "")
						Country = "'" + CountryTxt.Text + "'";
					ProvinceTxt.Text = TextFormat.InString(ProvinceTxt.Text);
					if (ProvinceTxt.Text != "")
						Province = "'" + ProvinceTxt.Text + "'";
					CityTxt.Text = TextFormat.InString(CityTxt.Text);
					if (CityTxt.Text != "")
						City = "'" + CityTxt.Text + "'";
					PhoneTxt.Text = TextFormat.InString(PhoneTxt.Text);
					if (PhoneTxt.Text != "")
						Phone = "'" + PhoneTxt.Text + "'";
					AddressTxt.Text = TextFormat.InString(AddressTxt.Text);
					if (AddressTxt.Text != "")
						Address = "'" + AddressTxt.Text + "'";
					PostcodeTxt.Text = TextFormat.InString(PostcodeTxt.Text);
					if (PostcodeTxt.Text != "")
						Postcode = "'" + PostcodeTxt.Text + "'";
					// For a chosen blood type the value becomes a ? placeholder and a parameter is
					// added below. With the first entry selected it stays null and no parameter is
					// added, which keeps placeholders and parameters equal in number.
					if (BloodTypeDrop.SelectedIndex != 0)
						BloodType = "?";
					SchoolTxt.Text = TextFormat.InString(SchoolTxt.Text);
					if (SchoolTxt.Text != "")
						School = "'" + SchoolTxt.Text + "'";
					PhotoTxt.Text = TextFormat.InStrUrl(PhotoTxt.Text);
					if (PhotoTxt.Text != "")
						Photo = "'" + PhotoTxt.Text + "'";
					IntroductionTxt.Text = TextFormat.InString(IntroductionTxt.Text);
					if (IntroductionTxt.Text != "")
						Introduction = "'" + TextFormat.InMultiLine(IntroductionTxt.Text, 255) + "'";
					StringBuilder Values = new StringBuilder();
					// The 25 values line up with the 25 names in Fields, and HideEmailChk.Checked
					// is written as True or False.
					Values.Append("'" + MemberNameTxt.Text + "','" + MemberPassTxt.Text + "',?,'" + EmailTxt.Text + "'," + HideEmailChk.Checked + "," + Qq + "," + Icq + "," + Msn + ",'" + QuestionTxt.Text + "','" + AnswerTxt.Text + "',?," + Birthday);
					Values.Append("," + RealName + "," + Country + "," + Province + "," + City + "," + Phone + "," + Address + "," + Postcode + "," + BloodType + ",?,?," + School + "," + Photo + "," + Introduction);
					Command.CommandText = "Insert Into Member (" + Fields + ") Values(" + Values.ToString() + ")";
					// OleDb placeholders are positional, so parameters must be added in the order
					// the ? marks appear: Groupid, Sex, BloodType when present, Job and Edu.
					Command.Parameters.AddWithValue("@Groupid", GroupDrop.SelectedValue);
					Command.Parameters.AddWithValue("@Sex", SexRadl.SelectedValue);
					if (BloodTypeDrop.SelectedIndex != 0)
						Command.Parameters.AddWithValue("@BloodType", BloodTypeDrop.SelectedValue);
					Command.Parameters.AddWithValue("@Job", JobDrop.SelectedValue);
					Command.Parameters.AddWithValue("@Edu", EduDrop.SelectedValue);
					Command.ExecuteNonQuery();
					// Clearing the parameters before each new statement stops the previous
					// statement's values from being bound to the next statement's placeholders.
					Command.Parameters.Clear();
					Command.CommandText = "Update Groups Set MemberNum=MemberNum+1 Where Groupid=?";
					Command.Parameters.AddWithValue("@Groupid", GroupDrop.SelectedValue);
					Command.ExecuteNonQuery();
					Command.Parameters.Clear();
					Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','添加会员')";
					Command.ExecuteNonQuery();
					Connection.Dispose();
					Command.Dispose();
				}
			}
			finally
			{
				Connection.Dispose();
				Command.Dispose();
			}
			Response.Redirect("admin_member.aspx");
		}
	}
}
