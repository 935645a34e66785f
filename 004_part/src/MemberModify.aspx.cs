/*
 * Lets a logged-in member view and edit their profile, using the MemberName and MemberPass cookies
 * to find their row in the Member table. Page_Load checks that both cookies exist. On the first
 * request it calls DataLoad, which fills the form from the row, looks up the group name and wires
 * up the client scripts and validators. On postback, EditBtn_Click refuses an email address that
 * another member already uses. Otherwise it writes every field back in a single positional UPDATE,
 * then redirects to index.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;
using System.Text;
using static Common;
using HtmlTextFormat;
using System.Web.UI.WebControls;

public partial class MemberModify: Page
{
	/// <summary>
	/// Shared by DataLoad and EditBtn_Click. Each of them creates a new connection and command
	/// rather than reusing an earlier one.
	/// </summary>
	OleDbConnection Connection;
	OleDbCommand Command;
	OleDbDataReader DataReader;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Both cookies must be present on every request, postbacks included; a missing one sends
		// the user to the logout error page.
		if ((Request.Cookies["MemberName"] != null) && (Request.Cookies["MemberPass"] != null))
		{
			// The form is filled only on the first GET, so a postback keeps the values the user
			// typed instead of reloading them from the database.
			if (!Page.IsPostBack)
			{
				DataLoad();
			}
		}
		else
		{
			Response.Redirect("error.aspx?error=logout");
		}
	}

	private void DataLoad()
	{
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		// The member is found by matching both cookie values. A stale or altered MemberPass cookie
		// finds no row, which leads to the dataload error branch.
		Command.CommandText = "Select * From Member Where MemberName=? And MemberPass=?";
		Command.Parameters.Add("MemberName", OleDbType.VarWChar).Value = TextFormat.InString(Request.Cookies["MemberName"].Value);
		Command.Parameters.Add("MemberPass", OleDbType.VarWChar).Value = TextFormat.InString(Request.Cookies["MemberPass"].Value);
		Connection.Open();
		DataReader = Command.ExecuteReader();
		if (DataReader.Read())
		{
			// Columns are read by ordinal from Select *, so these indexes depend on the column
			// order of the Member table. Reordering the columns silently moves the data to the
			// wrong controls.
			MemberNameLbl.Text = DataReader.GetString(1);
			int GroupId = Convert.ToInt32(DataReader.GetValue(4));
			EmailTxt.Text = DataReader.GetString(8);
			HideEmailChk.Checked = DataReader.GetBoolean(9);
			QQTxt.Text = DataReader.GetValue(10).ToString();
			IcqTxt.Text = DataReader.GetValue(11).ToString();
			MsnTxt.Text = DataReader.GetValue(12).ToString();
			QuestionTxt.Text = TextFormat.OutString(DataReader.GetString(13));
			AnswerTxt.Text = TextFormat.OutString(DataReader.GetString(14));
			// Sex is stored as a boolean: true selects the second radio item (index 1) and false
			// the first, which EditBtn_Click reverses with SelectedIndex == 1.
			if (DataReader.GetBoolean(15))
			{
				SexRadl.SelectedIndex = 1;
			}
			else
			{
				SexRadl.SelectedIndex = 0;
			}
			// A NULL birthday checks BirthdayChk and disables the box, pre-filling today's date so
			// the field is never empty if the user unchecks it.
			if (!DataReader.IsDBNull(16))
			{
				BirthdayTxt.Text = DataReader.GetDateTime(16).ToShortDateString();
			}
			else
			{
				BirthdayChk.Checked = true;
				BirthdayTxt.Enabled = false;
				BirthdayTxt.Text = DateTime.Now.ToShortDateString();
			}
			RealNameTxt.Text = TextFormat.OutString(DataReader.GetValue(17).ToString());
			CountryTxt.Text = TextFormat.OutString(DataReader.GetValue(18).ToString());
			ProvinceTxt.Text = TextFormat.OutString(DataReader.GetValue(19).ToString());
			CityTxt.Text = TextFormat.OutString(DataReader.GetValue(20).ToString());
			PhoneTxt.Text = TextFormat.OutString(DataReader.GetValue(21).ToString());
			AddressTxt.Text = TextFormat.OutString(DataReader.GetValue(22).ToString());
			PostcodeTxt.Text = TextFormat.OutString(DataReader.GetValue(23).ToString());
			if (!DataReader.IsDBNull(24))
			{
				// There is no break, so the last item whose Value matches wins. If nothing
				// matches, the drop-down keeps its default selection.
				for (int i = 0; i < BloodTypeDrop.Items.Count; i++)
				{
					if (BloodTypeDrop.Items[i].Value == DataReader.GetString(24))
					{
						BloodTypeDrop.SelectedIndex = i;
					}
				}
			}
			// Unlike blood type, Job and Edu are read with GetString without a NULL check, so
			// these columns are expected to always hold a value.
			for (int i = 0; i < JobDrop.Items.Count; i++)
			{
				if (JobDrop.Items[i].Value == DataReader.GetString(25))
				{
					JobDrop.SelectedIndex = i;
				}
			}
			for (int i = 0; i < EduDrop.Items.Count; i++)
			{
				if (EduDrop.Items[i].Value == DataReader.GetString(26))
				{
					EduDrop.SelectedIndex = i;
				}
			}
			SchoolTxt.Text = TextFormat.OutString(DataReader.GetValue(27).ToString());
			PhotoTxt.Text = TextFormat.OutString(DataReader.GetValue(28).ToString());
			IntroductionTxt.Text = TextFormat.OutString(DataReader.GetValue(29).ToString());
			// The reader must be closed before the same command and connection run the group
			// query.
			DataReader.Close();
			// A GroupId above 0 is resolved to a name from Groups. 0 or less shows the fixed
			// default group label. The drop-down only displays the group and is never read back on
			// save.
			if (GroupId > 0)
			{
				Command.Parameters.Clear();
				Command.CommandText = "Select GroupName From Groups Where Groupid=" + GroupId;
				DataReader = Command.ExecuteReader();
				if (DataReader.Read())
				{
					GroupDrop.Items.Add(DataReader.GetString(0));
				}
			}
			else
			{
				GroupDrop.Items.Add("普通会员");
			}
			Connection.Dispose();
			Command.Dispose();
			Header.Title = ApplicationInfo.ApplicationName + " - 修改资料";
			HeaderTextInfo HeaderText = new HeaderTextInfo();
			HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
			// The extra script tag loads DateInput.js into the page header, which the birthday box
			// uses.
			HeaderText.GetDefaultHeader(this, "	<script language=\"javascript\" src=\"JScript/DateInput.js\" type=\"text/javascript\"></script>\r\n");
			EmailTxt.Attributes["onfocus"] = "select()";
			BirthdayChk.Attributes["onclick"] = "BirthdayTxt.disabled = BirthdayChk.checked;";
			// The first click runs client validation and, if it passes, swaps the caption to the
			// waiting text. A second click while that caption is shown disables the button to stop
			// double submission.
			EditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
			// The compare validator checks ReMemberPassTxt against MemberPassTxt. EditBtn_Click
			// reads only ReMemberPassTxt, so a password change relies on this check.
			MemberPassValC.ControlToCompare = "MemberPassTxt";
			MemberPassValC.ControlToValidate = "ReMemberPassTxt";
			EmailValR.ControlToValidate = "EmailTxt";
			EmailValRE.ControlToValidate = "EmailTxt";
			EmailValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
			QuestionValR.ControlToValidate = "QuestionTxt";
			AnswerValR.ControlToValidate = "AnswerTxt";
			QQValRE.ControlToValidate = "QQTxt";
			QQValRE.ValidationExpression = "\\d+";
			IcqValRE.ControlToValidate = "IcqTxt";
			IcqValRE.ValidationExpression = "\\d+";
			MsnValRE.ControlToValidate = "MsnTxt";
			MsnValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
			PostcodeValRE.ControlToValidate = "PostcodeTxt";
			PostcodeValRE.ValidationExpression = "\\d+";
			// MemberNameLbl is left out of this list, so its Text survives the postback through
			// view state. EditBtn_Click depends on that for the member name.
			MemberPassTxt.EnableViewState = false;
			ReMemberPassTxt.EnableViewState = false;
			EmailTxt.EnableViewState = false;
			HideEmailChk.EnableViewState = false;
			QuestionTxt.EnableViewState = false;
			AnswerTxt.EnableViewState = false;
			GroupDrop.EnableViewState = false;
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
			EditBtn.EnableViewState = false;
		}
		else
		{
			Connection.Dispose();
			Command.Dispose();
			Response.Redirect("error.aspx?error=dataload");
		}
	}

	protected void EditBtn_Click(object sender, EventArgs e)
	{
		if (Page.IsValid)
		{
			// The email is converted first because the converted value is what the duplicate check
			// compares and what gets stored.
			EmailTxt.Text = TextFormat.InStrUrl(EmailTxt.Text);
			Connection = new OleDbConnection(DataProvider.ConnectionString);
			Command = new OleDbCommand();
			Command.Connection = Connection;
			// Looks for any other member already using this email. The current member's own row is
			// excluded by name.
			Command.CommandText = "Select Memberid From Member Where Email=? And MemberName<>?";
			Command.Parameters.Add("Email", OleDbType.VarWChar).Value = EmailTxt.Text;
			Command.Parameters.Add("MemberName", OleDbType.VarWChar).Value = MemberNameLbl.Text;
			Connection.Open();
			DataReader = Command.ExecuteReader();
			if (DataReader.Read())
			{
				Connection.Dispose();
				Command.Dispose();
				// Response.Redirect ends the request here, so the update below never runs for a
				// duplicate email.
				Response.Redirect("error.aspx?error=modify");
			}
			else
			{
				DataReader.Close();
				Command.Parameters.Clear();
				// The literal column name is the default, so the SET clause becomes
				// MemberPass=MemberPass and keeps the old password. For example, leaving the box
				// empty produces "MemberPass=MemberPass,Email=?,…".
				string MemberPass = "MemberPass";
				object Birthday = DBNull.Value;
				object BloodType = DBNull.Value;
				// Only when a new password is given does it become a parameter, added first so it
				// lines up with the first ? in the SET clause. The cookie is updated to the same
				// value so the next Page_Load lookup still finds the row.
				if (ReMemberPassTxt.Text != "")
				{
					MemberPass = TextFormat.EncryptPassWord(ReMemberPassTxt.Text);
					Response.Cookies["MemberPass"].Value = MemberPass;
					Command.Parameters.Add("MemberPass", OleDbType.VarWChar).Value = MemberPass;
					MemberPass = "?";
				}
				QQTxt.Text = TextFormat.InString(QQTxt.Text);
				IcqTxt.Text = TextFormat.InString(IcqTxt.Text);
				MsnTxt.Text = TextFormat.InStrUrl(MsnTxt.Text);
				QuestionTxt.Text = TextFormat.InString(QuestionTxt.Text);
				AnswerTxt.Text = TextFormat.InString(AnswerTxt.Text);
				// A checked BirthdayChk, or text that DateTime.TryParse rejects, leaves Birthday
				// as DBNull and clears the stored date.
				if (!BirthdayChk.Checked)
				{
					DateTime BirthdayDate;
					if (DateTime.TryParse(BirthdayTxt.Text, out BirthdayDate))
					{
						Birthday = BirthdayDate;
					}
				}
				RealNameTxt.Text = TextFormat.InString(RealNameTxt.Text);
				CountryTxt.Text = TextFormat.InString(CountryTxt.Text);
				ProvinceTxt.Text = TextFormat.InString(ProvinceTxt.Text);
				CityTxt.Text = TextFormat.InString(CityTxt.Text);
				PhoneTxt.Text = TextFormat.InString(PhoneTxt.Text);
				AddressTxt.Text = TextFormat.InString(AddressTxt.Text);
				PostcodeTxt.Text = TextFormat.InString(PostcodeTxt.Text);
				// Index 0 of BloodTypeDrop means no choice and stores NULL. Any other item stores
				// its Value.
				if (BloodTypeDrop.SelectedIndex != 0)
				{
					BloodType = BloodTypeDrop.SelectedValue;
				}
				SchoolTxt.Text = TextFormat.InString(SchoolTxt.Text);
				PhotoTxt.Text = TextFormat.InStrUrl(PhotoTxt.Text);
				IntroductionTxt.Text = TextFormat.InMultiLine(IntroductionTxt.Text, 255);
				// OleDb binds parameters by position, not by name. The order of these Add calls
				// must exactly match the ? placeholders in the SQL built below, ending with
				// MemberName for the WHERE clause.
				Command.Parameters.Add("Email", OleDbType.VarWChar).Value = EmailTxt.Text;
				Command.Parameters.Add("HideEmail", OleDbType.Boolean).Value = HideEmailChk.Checked;
				Command.Parameters.Add("QQ", OleDbType.VarWChar).Value = NullIfEmpty(QQTxt.Text);
				Command.Parameters.Add("ICQ", OleDbType.VarWChar).Value = NullIfEmpty(IcqTxt.Text);
				Command.Parameters.Add("MSN", OleDbType.VarWChar).Value = NullIfEmpty(MsnTxt.Text);
				Command.Parameters.Add("Question", OleDbType.VarWChar).Value = QuestionTxt.Text;
				Command.Parameters.Add("Answer", OleDbType.VarWChar).Value = AnswerTxt.Text;
				Command.Parameters.Add("Sex", OleDbType.Boolean).Value = SexRadl.SelectedIndex == 1;
				Command.Parameters.Add("Birthday", OleDbType.Date).Value = Birthday;
				Command.Parameters.Add("RealName", OleDbType.VarWChar).Value = NullIfEmpty(RealNameTxt.Text);
				Command.Parameters.Add("Country", OleDbType.VarWChar).Value = NullIfEmpty(CountryTxt.Text);
				Command.Parameters.Add("Province", OleDbType.VarWChar).Value = NullIfEmpty(ProvinceTxt.Text);
				Command.Parameters.Add("City", OleDbType.VarWChar).Value = NullIfEmpty(CityTxt.Text);
				Command.Parameters.Add("Phone", OleDbType.VarWChar).Value = NullIfEmpty(PhoneTxt.Text);
				Command.Parameters.Add("Address", OleDbType.VarWChar).Value = NullIfEmpty(AddressTxt.Text);
				Command.Parameters.Add("Postcode", OleDbType.VarWChar).Value = NullIfEmpty(PostcodeTxt.Text);
				Command.Parameters.Add("BloodType", OleDbType.VarWChar).Value = BloodType;
				Command.Parameters.Add("Job", OleDbType.VarWChar).Value = JobDrop.SelectedValue;
				Command.Parameters.Add("Edu", OleDbType.VarWChar).Value = EduDrop.SelectedValue;
				Command.Parameters.Add("School", OleDbType.VarWChar).Value = NullIfEmpty(SchoolTxt.Text);
				Command.Parameters.Add("Photo", OleDbType.VarWChar).Value = NullIfEmpty(PhotoTxt.Text);
				Command.Parameters.Add("Introduction", OleDbType.VarWChar).Value = NullIfEmpty(IntroductionTxt.Text);
				Command.Parameters.Add("MemberName", OleDbType.VarWChar).Value = MemberNameLbl.Text;
				StringBuilder SqlString = new StringBuilder();
				SqlString.Append("MemberPass=" + MemberPass + ",Email=?,HideEmail=?,QQ=?,ICQ=?,MSN=?");
				SqlString.Append(",Question=?,Answer=?,Sex=?,Birthday=?,RealName=?");
				SqlString.Append(",Country=?,Province=?,City=?,Phone=?,Address=?,Postcode=?,BloodType=?");
				SqlString.Append(",Job=?,Edu=?,School=?,Photo=?,Introduction=?");
				Command.CommandText = "Update Member Set " + SqlString.ToString() + " Where MemberName=?";
				Command.ExecuteNonQuery();
				Connection.Dispose();
				Command.Dispose();
			}
		}
		// Whether the update ran or validation failed, the request ends with a redirect to
		// index.aspx.
		Response.Redirect("index.aspx");
	}

	/// <summary>
	/// Maps an empty string to DBNull so optional fields are stored as NULL rather than "". For
	/// example, "" gives DBNull.Value and "abc" gives "abc". A null input returns null, because
	/// null == "" is false.
	/// </summary>
	private static object NullIfEmpty(string value)
	{
		return value == "" ? (object)DBNull.Value : value;
	}
}
