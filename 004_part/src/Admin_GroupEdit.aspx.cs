/*
 * Shows one member group, chosen by the "id" query string, as a name box and six permission check
 * boxes, and saves changes on submit. Page_Load first calls AdminCheck with "Member" and redirects
 * if that fails. DataLoad fills the form only on the first GET. GroupEditBtn_Click writes the
 * values back, adds a Logs row and returns to the group list. A missing, empty or non-positive id,
 * or an id with no row, sends the user to the error page with "dataload". Group 1 is shown
 * read-only.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Web.UI;
using HtmlTextFormat;

public partial class Admin_Admin_GroupEdit : Page
{
    /// <summary>
    /// DataLoad and GroupEditBtn_Click each assign these three fields anew, each on its own
    /// connection.
    /// </summary>
    private OleDbConnection Connection;
    private OleDbCommand Command;
    private OleDbDataReader DataReader;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Member"))
        {
            // Loading only when the request is not a postback stops posted form values from being
            // overwritten before the click handler reads them.
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    private void DataLoad()
    {
        // The checks run in order: null, then empty, then greater than zero. For example, id=0 or
        // id=-3 redirects to the error page.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            // For group 1 the form and its button are disabled, so the group can be viewed but not
            // submitted.
            if (Convert.ToInt32(Request.QueryString["id"]) == 1)
            {
                GroupEditForm.Disabled = true;
                GroupEditBtn.Enabled = false;
            }

            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select * From Groups Where Groupid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // Reads by column position from "Select *": 1 is the name, 3 to 8 are the six
                // permission flags, and 2 is not read. This depends on the table's column order.
                GroupNameTxt.Text =TextFormat.OutString(DataReader.GetString(1));
                ArticleChk.Checked = DataReader.GetBoolean(3);
                BulletinChk.Checked = DataReader.GetBoolean(4);
                ClassChk.Checked = DataReader.GetBoolean(5);
                MemberChk.Checked = DataReader.GetBoolean(6);
                LinkChk.Checked = DataReader.GetBoolean(7);
                MaintainChk.Checked = DataReader.GetBoolean(8);
                Connection.Dispose();
                Command.Dispose();

                // The header is built only when a row was found; the other path redirects instead.
                Header.Title = ApplicationInfo.ApplicationName + " - 修改会员组";
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);

                // The first click, once client validation passes, changes the button text to the
                // wait text. A later click while the button shows that text disables it, so the
                // form is not submitted twice.
                GroupEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                GroupNameValR.ControlToValidate = "GroupNameTxt";          
                GroupNameTxt.EnableViewState = false;
                ArticleChk.EnableViewState = false;
                BulletinChk.EnableViewState = false;
                ClassChk.EnableViewState = false;
                MemberChk.EnableViewState = false;
                LinkChk.EnableViewState = false;
                MaintainChk.EnableViewState = false;
                GroupEditBtn.EnableViewState = false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                // Response.Redirect(url) ends the current request, so nothing after this runs.
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
            Response.Redirect("admin_error.aspx?error=dataload");
    }
    protected void GroupEditBtn_Click(object sender, EventArgs e)
    {
        // If validation fails, the update is skipped but the user is still redirected to the group
        // list.
        if (Page.IsValid)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Each bool is added as its text, "True" or "False". The name goes through the
            // positional "?" placeholder. The group id is read again from the query string of the
            // posted URL.
            Command.CommandText = "Update Groups Set GroupName=?" +
                ",Article=" + ArticleChk.Checked +
                ",Bulletin=" + BulletinChk.Checked +
                ",Class=" + ClassChk.Checked +
                ",Member=" + MemberChk.Checked +
                ",Link=" + LinkChk.Checked +
                ",Maintain=" + MaintainChk.Checked +
                " Where Groupid=" + Convert.ToInt32(Request.QueryString["id"]);
            Command.Parameters.AddWithValue("GroupName", TextFormat.InString(GroupNameTxt.Text));
            Connection.Open();
            Command.ExecuteNonQuery();
            // The parameters are cleared so the insert's single "?" binds to MemberName rather
            // than to the earlier GroupName value.
            Command.Parameters.Clear();
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'修改会员分组')";
            // The log row records the acting user taken from the MemberName cookie.
            Command.Parameters.AddWithValue("MemberName", TextFormat.InString(Request.Cookies["MemberName"].Value));
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        Response.Redirect("admin_group.aspx");
    }
}
