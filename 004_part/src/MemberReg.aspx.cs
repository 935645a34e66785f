/*
 * Runs member registration. On the first request, if ConfigInfo allows registration, the page
 * shows the agreement until an agree query value is present, then shows the form with its
 * validators wired in code. On submit, RegBtn_Click rejects a name or email that already exists in
 * Member; otherwise it builds an Insert in which blank optional columns become SQL null. Sex,
 * blood type, job and education go in as positional OleDb parameters, while all other values are
 * concatenated into the text.
 */
using System;
using static Common;
using System.Data.OleDb;
using HtmlTextFormat;

/// <summary>
/// MemberReg 的摘要说明
/// </summary>
public partial class MemberReg : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, so the redirect for disabled registration also
        // happens only then.
        if (!Page.IsPostBack)
        {
            DataLoad();
        }
    }

    private void DataLoad()
    {
        if (ConfigInfo.MemberReg)
        {
            // Any agree value, even an empty one, counts as acceptance; without it the form is
            // hidden and only the agreement shows.
            if (Request.QueryString["agree"] != null)
            {
                // Birthday starts as today, disabled, with its checkbox ticked; the click handler
                // below keeps the text box disabled exactly while the box is checked, and a ticked
                // box makes the insert store null.
                BirthdayTxt.Text = DateTime.Now.ToShortDateString();
                AgreeTbl.Visible = false;
                SexRadl.SelectedIndex = 0;
                BirthdayTxt.Enabled = false;
                BirthdayChk.Checked = true;
                MemberNameTxt.Attributes["onfocus"] = "select()";
                EmailTxt.Attributes["onfocus"] = "select()";
                BirthdayChk.Attributes["onclick"] = "BirthdayTxt.disabled = BirthdayChk.checked;";
                // The first click that passes client validation switches the caption to the
                // waiting text; a further click sees that caption and disables the button instead.
                RegBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                MemberNameValR.ControlToValidate = "MemberNameTxt";
                MemberNameValRE.ControlToValidate = "MemberNameTxt";
                // A pattern validator must match the whole value, so a name needs a non-digit
                // first character followed by at least four more; "a1234" passes, while "12345"
                // and "abcd" fail.
                MemberNameValRE.ValidationExpression = @"[\D].{4,}";
                MemberPassValR.ControlToValidate = "MemberPassTxt";
                ReMemberPassValR.ControlToValidate = "ReMemberPassTxt";
                MemberPassValC.ControlToValidate = "ReMemberPassTxt";
                MemberPassValC.ControlToCompare = "MemberPassTxt";
                EmailValR.ControlToValidate = "EmailTxt";
                EmailValRE.ControlToValidate = "EmailTxt";
                EmailValRE.ValidationExpression = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
                QuestionValR.ControlToValidate = "QuestionTxt";
                AnswerValR.ControlToValidate = "AnswerTxt";
                // Pattern validators skip empty input, so QQ, ICQ, MSN and postcode stay optional,
                // but any filled value must match.
                QQValRE.ControlToValidate = "QQTxt";
                QQValRE.ValidationExpression = @"\d+";
                IcqValRE.ControlToValidate = "IcqTxt";
                IcqValRE.ValidationExpression = @"\d+";
                MsnValRE.ControlToValidate = "MsnTxt";
                MsnValRE.ValidationExpression = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
                PostcodeValRE.ControlToValidate = "PostcodeTxt";
                PostcodeValRE.ValidationExpression = @"\d+";
                // With view state off, these values are not carried in the hidden field; posted
                // values still reach the controls.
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
                RegBtn.EnableViewState = false;
            }
            else
            {
                RegForm.Visible = false;
            }
            Header.Title = ApplicationInfo.ApplicationName + " - 会员注册";
            HeaderTextInfo HeaderText = new HeaderTextInfo();
            HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
            HeaderText.GetDefaultHeader(this, "	<script language=\"javascript\" src=\"JScript/DateInput.js\" type=\"text/javascript\"></script>\r\n");
        }
        else
        {
            Response.Redirect(@"error.aspx?error=rejectreg");
        }
    }

    protected void RegBtn_Click(object sender, EventArgs e)
    {
        // Page.IsValid reflects the server-side run of the same validators, so nothing is written
        // if any of them fails, even without client script.
        if (Page.IsValid)
        {
            MemberNameTxt.Text=TextFormat.InString(MemberNameTxt.Text);
            EmailTxt.Text=TextFormat.InStrUrl(EmailTxt.Text);
            OleDbConnection OleDbConn = new OleDbConnection(DataProvider.ConnectionString);
            OleDbCommand OleDbCmd = new OleDbCommand();
            OleDbCmd.Connection = OleDbConn;
            // The transformed name and email are used both in this duplicate check and in the
            // insert.
            OleDbCmd.CommandText = @"Select Memberid From Member Where MemberName='" + MemberNameTxt.Text + "' Or Email='" + EmailTxt.Text + "'";
            try
            {
                OleDbConn.Open();
                OleDbDataReader OleDbReader = OleDbCmd.ExecuteReader();
                // A row here means the name or the email is already taken; Response.Redirect ends
                // the request, so neither the insert nor the final redirect runs, while finally
                // still disposes.
                if (OleDbReader.Read())
                {
                    OleDbConn.Dispose();
                    OleDbCmd.Dispose();
                    Response.Redirect(@"error.aspx?error=reg");
                }
                else
                {
                    OleDbReader.Close();
                    string RegField = @"MemberName,MemberPass,Email,HideEmail,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,RealName,Country,Province,City,Phone,Address,Postcode,BloodType,Job,Edu,School,Photo,Introduction";
                    // Each optional column defaults to the bare keyword null and becomes a quoted
                    // literal only when its transformed input is non-empty; an empty QQ box leaves
                    // null, while 12345 becomes '12345'.
                    string RegQQ = @"null";
                    string RegICQ = @"null";
                    string RegMSN = @"null";
                    string RegBirthday = @"null";
                    string RegRealName = @"null";
                    string RegCountry = @"null";
                    string RegProvince = @"null";
                    string RegCity = @"null";
                    string RegPhone = @"null";
                    string RegAddress = @"null";
                    string RegPostcode = @"null";
                    string RegBloodType = @"null";
                    string RegSchool = @"null";
                    string RegPhoto = @"null";
                    string RegIntroduction = @"null";
                    // Both the stored password and the cookie password are the EncryptPassWord
                    // output, never the typed text.
                    MemberPassTxt.Text=TextFormat.EncryptPassWord(MemberPassTxt.Text);
                    QQTxt.Text=TextFormat.InString(QQTxt.Text);
                    if (QQTxt.Text != "")
                        RegQQ = @"'" + QQTxt.Text + "'";
                    IcqTxt.Text=TextFormat.InString(IcqTxt.Text);
                    if (IcqTxt.Text != "")
                        RegICQ = @"'" + IcqTxt.Text + "'";
                    MsnTxt.Text=TextFormat.InStrUrl(MsnTxt.Text);
                    if (MsnTxt.Text != "")
                        RegMSN = @"'" + MsnTxt.Text + "'";
                    QuestionTxt.Text=TextFormat.InString(QuestionTxt.Text);
                    AnswerTxt.Text=TextFormat.InString(AnswerTxt.Text);
                    DateTime BirthdayDate;
                    // A birthday is written only when the box is unchecked and the text parses, as
                    // an invariant #-delimited date; 3 May 1990 gives #1990-05-03#.
                    if (!BirthdayChk.Checked && DateTime.TryParse(BirthdayTxt.Text, out BirthdayDate))
                        RegBirthday = "#" + BirthdayDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "#";
                    RealNameTxt.Text=TextFormat.InString(RealNameTxt.Text);
                    if (RealNameTxt.Text != "")
                        RegRealName = @"'" + RealNameTxt.Text + "'";
                    CountryTxt.Text=TextFormat.InString(CountryTxt.Text);
                    if (CountryTxt.Text != "")
                        RegCountry = @"'" + CountryTxt.Text + "'";
                    ProvinceTxt.Text=TextFormat.InString(ProvinceTxt.Text);
                    if (ProvinceTxt.Text != "")
                        RegProvince = @"'" + ProvinceTxt.Text + "'";
                    CityTxt.Text=TextFormat.InString(CityTxt.Text);
                    if (CityTxt.Text != "")
                        RegCity = @"'" + CityTxt.Text + "'";
                    PhoneTxt.Text=TextFormat.InString(PhoneTxt.Text);
                    if (PhoneTxt.Text != "")
                        RegPhone = @"'" + PhoneTxt.Text + "'";
                    AddressTxt.Text=TextFormat.InString(AddressTxt.Text);
                    if (AddressTxt.Text != "")
                        RegAddress = @"'" + AddressTxt.Text + "'";
                    PostcodeTxt.Text=TextFormat.InString(PostcodeTxt.Text);
                    if (PostcodeTxt.Text != "")
                        RegPostcode = @"'" + PostcodeTxt.Text + "'";
                    // Any blood type but the first entry puts a placeholder here and adds the
                    // matching parameter below; both must stay under the same condition so that
                    // placeholders and parameters stay in step.
                    if (BloodTypeDrop.SelectedIndex != 0)
                        RegBloodType = @"?";
                    SchoolTxt.Text=TextFormat.InString(SchoolTxt.Text);
                    if (SchoolTxt.Text != "")
                        RegSchool = @"'" + SchoolTxt.Text + "'";
                    PhotoTxt.Text=TextFormat.InStrUrl(PhotoTxt.Text);
                    if (PhotoTxt.Text != "")
                        RegPhoto = @"'" + PhotoTxt.Text + "'";
                    IntroductionTxt.Text=TextFormat.InMultiLine(IntroductionTxt.Text, 255);
                    if (IntroductionTxt.Text != "")
                        RegIntroduction = @"'" + IntroductionTxt.Text + "'";
                    System.Text.StringBuilder Values = new System.Text.StringBuilder();
                    // The values must follow RegField one for one; HideEmailChk.Checked becomes
                    // True or False, the ? after Answer is Sex, and the two ? after blood type are
                    // Job and Edu.
                    Values.Append(@"'" + MemberNameTxt.Text + "','" + MemberPassTxt.Text + "','" + EmailTxt.Text + "'," + HideEmailChk.Checked + "," + RegQQ + "," + RegICQ + "," + RegMSN + ",'" + QuestionTxt.Text + "','" + AnswerTxt.Text + "',?," + RegBirthday);
                    Values.Append(@"," + RegRealName + "," + RegCountry + "," + RegProvince + "," + RegCity + "," + RegPhone + "," + RegAddress + "," + RegPostcode + "," + RegBloodType + ",?,?," + RegSchool + "," + RegPhoto + "," + RegIntroduction);
                    OleDbCmd.CommandText = @"Insert Into Member (" + RegField + ") Values(" + Values.ToString() + ")";
                    // OleDb binds parameters by position, not by name, so they are added in
                    // placeholder order: Sex, optional BloodType, Job, Edu.
                    OleDbCmd.Parameters.AddWithValue("@Sex", SexRadl.SelectedValue);
                    if (BloodTypeDrop.SelectedIndex != 0)
                        OleDbCmd.Parameters.AddWithValue("@BloodType", BloodTypeDrop.SelectedValue);
                    OleDbCmd.Parameters.AddWithValue("@Job", JobDrop.SelectedValue);
                    OleDbCmd.Parameters.AddWithValue("@Edu", EduDrop.SelectedValue);
                    OleDbCmd.ExecuteNonQuery();
                    OleDbConn.Dispose();
                    OleDbCmd.Dispose();
                    // Links.aspx compares these cookies with MemberName and MemberPass in Member
                    // to find the member's group.
                    Response.Cookies["MemberName"].Value = MemberNameTxt.Text;
                    Response.Cookies["MemberPass"].Value = MemberPassTxt.Text;
                }
            }
            finally
            {
                // Runs on every path, including the redirect above, so the connection and command
                // are released even if the insert throws.
                OleDbConn.Dispose();
                OleDbCmd.Dispose();
            }
            Response.Redirect(@"index.aspx");
        }
    }
}
