/*
 * Shows an admin page for editing one member account, after an AdminCheck for the "Member" right.
 * On the first request DataLoad fills the group list, reads the member row chosen by the id query
 * value, copies its columns into the form and sets up the validators and client scripts. On
 * postback the button handler first checks that no other member already uses the new name or
 * Email. It then writes the row back, carries a changed name over to the tables that store authors
 * by name, moves the group member counts, logs the action and redirects. The original name and
 * group are kept in ViewState between the two requests.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;

public partial class Admin_Admin_MemberEdit : System.Web.UI.Page
{
    /// <summary>
    /// Shared by DataLoad and the click handler; each request gets a new page instance, so these
    /// are created again in whichever method runs.
    /// </summary>
    OleDbConnection Connection;
    OleDbCommand Command;
    OleDbDataReader DataReader;

    protected void Page_Load(object sender, EventArgs e)
    {
        //验证是否登录
        if (AdminCheck.Check(this, "Member"))
        {
            // The form is filled only on the first GET; on postback the posted values are left
            // alone so the click handler can read what the admin typed.
            if (!Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //读取会员资料
    private void DataLoad()
    {
        // The id must be present, non-empty and positive, otherwise the error page is shown; a
        // non-numeric id makes Convert.ToInt32 throw here rather than redirect.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            //初始化连接
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;

            //设置查询语句
            DataTable dataTable = new DataTable();
            // The group list is loaded before the member row so the member's group can be selected
            // in it below; Fill opens and closes the connection by itself, which is why Open is
            // only called later.
            Command.CommandText = "Select Groupid,GroupName From Groups Order By Groupid";
            OleDbDataAdapter adapter = new OleDbDataAdapter();
            adapter.SelectCommand = Command;
            adapter.Fill(dataTable);
            adapter.Dispose();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                ListItem item = new ListItem(dataTable.Rows[i]["GroupName"].ToString(), dataTable.Rows[i]["Groupid"].ToString());
                // GroupDrop keeps its ViewState because these items are added only here on the
                // first request; without it the list would be empty on postback.
                GroupDrop.Items.Add(item);
            }
            // SELECT * means every read below relies on column ordinals: 1 name, 4 group, 8 Email,
            // 9 hide flag, through 29 introduction.
            Command.CommandText = "Select * From Member Where Memberid=" + Convert.ToInt32(Request.QueryString["id"]);
            try
            {
                Connection.Open();
                DataReader = Command.ExecuteReader();
                if (DataReader.Read())
                {
                    MemberNameTxt.Text = TextFormat.OutString(DataReader.GetString(1));
                    // The raw stored name and group id are saved so the click handler can tell
                    // whether the name or the group changed.
                    ViewState["MemberName"] = DataReader.GetString(1);
                    ViewState["Groupid"] = DataReader.GetValue(4);
                    for (int i = 0; i < GroupDrop.Items.Count; i++)
                    {
                        // Selects the group whose id equals the member's; if none matches, the
                        // list keeps its default first item.
                        if (Convert.ToInt32(GroupDrop.Items[i].Value) == Convert.ToInt32(DataReader.GetValue(4)))
                        {
                            GroupDrop.SelectedIndex = i;
                        }
                    }
                    EmailTxt.Text = DataReader.GetString(8);
                    HideEmailChk.Checked = DataReader.GetBoolean(9);
                    QQTxt.Text = DataReader.GetValue(10).ToString();
                    IcqTxt.Text = DataReader.GetValue(11).ToString();
                    MsnTxt.Text = DataReader.GetValue(12).ToString();
                    QuestionTxt.Text = TextFormat.OutString(DataReader.GetString(13));
                    AnswerTxt.Text = TextFormat.OutString(DataReader.GetString(14));
                    // A true Sex value selects the second radio item and false selects the first.
                    SexRadl.SelectedIndex = DataReader.GetBoolean(15) ? 1 : 0;
                    // A null birthday still puts today's date in the box, but the box is disabled
                    // and the "no birthday" checkbox is ticked, so the click handler stores null
                    // unless the admin unticks it.
                    BirthdayTxt.Text = DataReader.IsDBNull(16) ? DateTime.Now.ToShortDateString() : DataReader.GetDateTime(16).ToShortDateString();
                    BirthdayTxt.Enabled = !DataReader.IsDBNull(16);
                    BirthdayChk.Checked = DataReader.IsDBNull(16);
                    RealNameTxt.Text = TextFormat.OutString(DataReader.GetValue(17).ToString());
                    CountryTxt.Text = TextFormat.OutString(DataReader.GetValue(18).ToString());
                    ProvinceTxt.Text = TextFormat.OutString(DataReader.GetValue(19).ToString());
                    CityTxt.Text = TextFormat.OutString(DataReader.GetValue(20).ToString());
                    PhoneTxt.Text = TextFormat.OutString(DataReader.GetValue(21).ToString());
                    AddressTxt.Text = TextFormat.OutString(DataReader.GetValue(22).ToString());
                    PostcodeTxt.Text = TextFormat.OutString(DataReader.GetValue(23).ToString());
                    // Blood type may be null, so it is matched only when present; Job and Edu are
                    // read with GetString, which requires those columns to hold a value.
                    if (!DataReader.IsDBNull(24))
                    {
                        for (int i = 0; i < BloodTypeDrop.Items.Count; i++)
                        {
                            if (BloodTypeDrop.Items[i].Value == DataReader.GetString(24))
                            {
                                BloodTypeDrop.SelectedIndex = i;
                            }
                        }
                    }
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
                    PhotoTxt.Text = DataReader.GetValue(28).ToString();
                    IntroductionTxt.Text = TextFormat.OutString(DataReader.GetValue(29).ToString());

                    // Disposed here so the connection is released before the rest of the page
                    // setup; the finally block disposes again, which has no further effect.
                    Connection.Dispose();
                    Command.Dispose();
                    // Member id 1 cannot have its group changed from this form.
                    if (Convert.ToInt32(Request.QueryString["id"]) == 1)
                    {
                        GroupDrop.Enabled = false;
                    }
                    //设置文本框属性和取消ViewState

                    //Header
                    Header.Title = ApplicationInfo.ApplicationName + " - 修改会员资料";
                    HeaderTextInfo.Initialization();
                    // Adds the date-input script to the admin header so the birthday box can use
                    // it.
                    HeaderTextInfo.GetAdminHeader(this, "\t<script language=\"javascript\" src=\"../JScript/DateInput.js\" type=\"text/javascript\"></script>\r\n");

                    //Text Value              
                    MemberNameTxt.Attributes["onfocus"] = "select()";
                    EmailTxt.Attributes["onfocus"] = "select()";
                    // Runs in the browser so that ticking the checkbox greys out the birthday box
                    // without a postback.
                    BirthdayChk.Attributes["onclick"] = "BirthdayTxt.disabled = BirthdayChk.checked;";

                    //Submit
                    MemberEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

                    //Validator
                    MemberNameValR.ControlToValidate = "MemberNameTxt";
                    MemberNameValRE.ControlToValidate = "MemberNameTxt";
                    // The validator must match the whole value: one non-digit followed by at least
                    // four characters. For example "a1234" passes, while "12345" and "abcd" fail.
                    MemberNameValRE.ValidationExpression = "[\\D].{4,}";
                    // Compares the retyped password against the first one; if the retyped box is
                    // empty the validator does not run.
                    MemberPassValC.ControlToValidate = "ReMemberPassTxt";
                    MemberPassValC.ControlToCompare = "MemberPassTxt";
                    EmailValR.ControlToValidate = "EmailTxt";
                    EmailValRE.ControlToValidate = "EmailTxt";
                    EmailValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
                    QuestionValR.ControlToValidate = "QuestionTxt";
                    AnswerValR.ControlToValidate = "AnswerTxt";
                    QQValRE.ControlToValidate = "QQTxt";
                    // Regular expression validators skip empty input, so QQ, ICQ, MSN and postcode
                    // may be left blank but must match when filled.
                    QQValRE.ValidationExpression = "\\d+";
                    IcqValRE.ControlToValidate = "IcqTxt";
                    IcqValRE.ValidationExpression = "\\d+";
                    MsnValRE.ControlToValidate = "MsnTxt";
                    MsnValRE.ValidationExpression = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
                    PostcodeValRE.ControlToValidate = "PostcodeTxt";
                    PostcodeValRE.ValidationExpression = "\\d+";

                    //ViewState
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
                    MemberEditBtn.EnableViewState = false;
                }
                else
                {
                    Connection.Dispose();
                    Command.Dispose();
                    // Response.Redirect ends the request, but the finally block below still runs
                    // and disposes the objects.
                    Response.Redirect("admin_error.aspx?error=dataload");
                }
            }
            finally
            {
                Connection.Dispose();
                Command.Dispose();
            }
        }
        else
        {
            Response.Redirect("admin_error.aspx?error=dataload");
        }
    }
    /// <summary>
    /// Runs on postback after Page_Load; it uses the id from the query string and the ViewState
    /// values saved by DataLoad.
    /// </summary>
    protected void MemberEditBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            // Name and Email pass through TextFormat before the conflict query, so the stored form
            // of the text is what gets compared.
            MemberNameTxt.Text = TextFormat.InString(MemberNameTxt.Text);
            EmailTxt.Text = TextFormat.InStrUrl(EmailTxt.Text);

            //判断会员名或Email是否冲突
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Finds any other member, the current id excluded, that already has this name or this
            // Email; a single match sends the admin to the error page.
            Command.CommandText = "Select Memberid From Member Where Memberid<>" + Convert.ToInt32(Request.QueryString["id"]) + " And (MemberName='" + MemberNameTxt.Text + "' Or Email='" + EmailTxt.Text + "')";
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=modify");
            }
            else
            {
                // The reader must be closed before the same connection can run the update commands
                // below.
                DataReader.Close();

                //处理数据
                string strMemberPass = "MemberPass", strQQ = "null", strICQ = "null", strMSN = "null", strBirthday = "null", strRealName = "null";
                string strCountry = "null", strProvince = "null", strCity = "null", strPhone = "null", strAddress = "null", strPostcode = "null";
                string strBloodType = "null", strSchool = "null", strPhoto = "null", strIntroduction = "null";
                // The password changes only when the retyped box has text; its hash from
                // EncryptPassWord is then quoted as a string literal.
                if (ReMemberPassTxt.Text != "")
                {
                    strMemberPass = TextFormat.EncryptPassWord(ReMemberPassTxt.Text);
                    strMemberPass = "'" + strMemberPass + "'";
                }
                QQTxt.Text = TextFormat.InString(QQTxt.Text);
                if (QQTxt.Text != "")
                {
                    strQQ = "'" + QQTxt.Text + "'";
                }
                IcqTxt.Text = TextFormat.InString(IcqTxt.Text);
                if (IcqTxt.Text != "")
                {
                    strICQ = "'" + IcqTxt.Text + "'";
                }
                MsnTxt.Text = TextFormat.InStrUrl(MsnTxt.Text);
                if (MsnTxt.Text != "")
                {
                    strMSN = "'" + MsnTxt.Text + "'";
                }
                QuestionTxt.Text = TextFormat.InString(QuestionTxt.Text);
                AnswerTxt.Text = TextFormat.InString(AnswerTxt.Text);
                DateTime birthday;
                // A ticked checkbox or text that cannot be parsed leaves Birthday null; otherwise
                // the date is written between # signs in invariant yyyy-MM-dd form, so 5 March
                // 1990 becomes #1990-03-05#.
                if (!BirthdayChk.Checked && DateTime.TryParse(BirthdayTxt.Text, out birthday))
                {
                    strBirthday = "#" + birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "#";
                }
                RealNameTxt.Text = TextFormat.InString(RealNameTxt.Text);
                if (RealNameTxt.Text != "")
                {
                    strRealName = "'" + RealNameTxt.Text + "'";
                }
                CountryTxt.Text = TextFormat.InString(CountryTxt.Text);
                if (CountryTxt.Text != "")
                {
                    strCountry = "'" + CountryTxt.Text + "'";
                }
                ProvinceTxt.Text = TextFormat.InString(ProvinceTxt.Text);
                if (ProvinceTxt.Text != "")
                {
                    strProvince = "'" + ProvinceTxt.Text + "'";
                }
                CityTxt.Text = TextFormat.InString(CityTxt.Text);
                if (CityTxt.Text != "")
                {
                    strCity = "'" + CityTxt.Text + "'";
                }
                PhoneTxt.Text = TextFormat.InString(PhoneTxt.Text);
                if (PhoneTxt.Text != "")
                {
                    strPhone = "'" + PhoneTxt.Text + "'";
                }
                AddressTxt.Text = TextFormat.InString(AddressTxt.Text);
                if (AddressTxt.Text != "")
                {
                    strAddress = "'" + AddressTxt.Text + "'";
                }
                PostcodeTxt.Text = TextFormat.InString(PostcodeTxt.Text);
                if (PostcodeTxt.Text != "")
                {
                    strPostcode = "'" + PostcodeTxt.Text + "'";
                }
                // Item 0 of the blood type list means none chosen and stores null.
                if (BloodTypeDrop.SelectedIndex != 0)
                {
                    strBloodType = "'" + BloodTypeDrop.SelectedValue + "'";
                }
                SchoolTxt.Text = TextFormat.InString(SchoolTxt.Text);
                if (SchoolTxt.Text != "")
                {
                    strSchool = "'" + SchoolTxt.Text + "'";
                }
                PhotoTxt.Text = TextFormat.InStrUrl(PhotoTxt.Text);
                if (PhotoTxt.Text != "")
                {
                    strPhoto = "'" + PhotoTxt.Text + "'";
                }
                IntroductionTxt.Text = TextFormat.InMultiLine(IntroductionTxt.Text, 255);
                if (IntroductionTxt.Text != "")
                {
                    strIntroduction = "'" + IntroductionTxt.Text + "'";
                }

                //修改Member表记录
                StringBuilder strSql = new StringBuilder();
                // Builds the SET list in four parts; HideEmail gets the bool concatenated as True
                // or False, and the optional columns use the quoted-or-null fragments prepared
                // above.
                strSql.Append("MemberName='" + MemberNameTxt.Text +
                    "',MemberPass=" + strMemberPass +
                    ",Groupid=" + GroupDrop.SelectedValue +
                    ",Email='" + EmailTxt.Text +
                    "',HideEmail=" + HideEmailChk.Checked +
                    ",QQ=" + strQQ +
                    ",ICQ=" + strICQ +
                    ",MSN=" + strMSN);
                strSql.Append(",Question='" + QuestionTxt.Text +
                    "',Answer='" + AnswerTxt.Text +
                    "',Sex=" + SexRadl.SelectedValue +
                    ",Birthday=" + strBirthday +
                    ",RealName=" + strRealName);
                strSql.Append(",Country=" + strCountry +
                    ",Province=" + strProvince +
                    ",City=" + strCity +
                    ",Phone=" + strPhone +
                    ",Address=" + strAddress +
                    ",Postcode=" + strPostcode +
                    ",BloodType=" + strBloodType);
                strSql.Append(",Job='" + JobDrop.SelectedValue +
                    "',Edu='" + EduDrop.SelectedValue +
                    "',School=" + strSchool +
                    ",Photo=" + strPhoto +
                    ",Introduction=" + strIntroduction);
                // Only the row with the id from the query string is updated.
                Command.CommandText = "Update Member Set " + strSql.ToString() + " Where Memberid=" + Convert.ToInt32(Request.QueryString["id"]);
                Command.ExecuteNonQuery();
                //修改Article表AddUserName,Article_nc表AddUserName
                string memberName = ViewState["MemberName"].ToString();
                if (MemberNameTxt.Text != memberName)
                {
                    Command.CommandText = "Update Article Set AddUserName='" + MemberNameTxt.Text + "' Where AddUserName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update Article_nc Set AddUserName='" + MemberNameTxt.Text + "' Where AddUserName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update Article_temp Set MemberName='" + MemberNameTxt.Text + "' Where MemberName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update aLink Set MemberName='" + MemberNameTxt.Text + "' Where MemberName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update aBulletin Set MemberName='" + MemberNameTxt.Text + "' Where MemberName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update Remark Set MemberName='" + MemberNameTxt.Text + "' Where MemberName='" + memberName + "'";
                    Command.ExecuteNonQuery();
                }
                //成员数减减加一
                if (GroupDrop.SelectedValue != ViewState["Groupid"].ToString())
                {
                    Command.CommandText = "Update Groups Set MemberNum=MemberNum-1 Where Groupid=" + ViewState["Groupid"];
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Update Groups Set MemberNum=MemberNum+1 Where Groupid=" + GroupDrop.SelectedValue;
                    Command.ExecuteNonQuery();
                }
                //写入日志
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','修改会员资料')";
                Command.ExecuteNonQuery();

                Connection.Dispose();
                Command.Dispose();

                //转向地址
                if (Request.Cookies["MemberName"].Value == ViewState["MemberName"].ToString())
                {
                    Response.Cookies["MemberName"].Expires = DateTime.Now;
                    Response.Cookies["MemberPass"].Expires = DateTime.Now;
                    Session.Remove("Admin");
                }
                // Returns to the member list, passing on the url query value as its query string;
                // for example url=page%3D2 leads to admin_member.aspx?page=2.
                Response.Redirect("admin_member.aspx" + (Request.QueryString["url"] == null ? null : "?" + Request.QueryString["url"]));
            }
        }
    }
}
