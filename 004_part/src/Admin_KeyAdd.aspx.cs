/*
 * Adds a keyword to the aKey table, or overwrites the one that already has the same name. On the
 * first load DataLoad sets the header and attaches the validators to the name and URL boxes. On a
 * valid postback KeyAddBtn_Click looks the name up, updates that row's URL and alt text if found
 * or inserts a new row otherwise, logs the action and redirects to the key list.
 */
using System;
using System.Data;
using System.Data.OleDb;

using HtmlTextFormat;

public partial class Admin_Admin_KeyAdd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Article"))
        {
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

    private void DataLoad()
    {
        Header.Title = ApplicationInfo.ApplicationName + " - 添加关键字";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // Page_ClientValidate runs the validators first, so the caption changes only for input
        // that passes; a second click while waiting disables the button.
        KeyAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        KeyNameValR.ControlToValidate = "KeyNameTxt";

        KeyNameValRE.ControlToValidate = "KeyNameTxt";
        // The whole text must match: one non-digit and then at least one more character, e.g. "a1"
        // passes while "1a" and "a" fail.
        KeyNameValRE.ValidationExpression = @"[\D].+";

        KeyUrlValRE.ControlToValidate = "KeyUrlTxt";
        KeyUrlValRE.ValidationExpression = @"http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";

        KeyNameTxt.EnableViewState = false;
        KeyUrlTxt.EnableViewState = false;
        KeyAltTxt.EnableViewState = false;
        KeyAddBtn.EnableViewState = false;
    }

    protected void KeyAddBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);

            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;

            Command.CommandText = "Select Keyid,KeyName From aKey Where KeyName='" + TextFormat.InString(KeyNameTxt.Text) + "'";

            // The alt box is reused to hold an SQL fragment; this happens before either branch so
            // both can paste it in.
            KeyAltTxt.Text = TextFormat.InString(KeyAltTxt.Text);
            // An empty alt text becomes the bare word null, storing NULL, and any other text is
            // wrapped in quotes; the Update and Insert below add no quotes of their own.
            KeyAltTxt.Text = KeyAltTxt.Text == "" ? "null" : "'" + KeyAltTxt.Text + "'";

            Connection.Open();
            OleDbDataReader DataReader = Command.ExecuteReader();
            // A match means the key exists; the reader is closed in both branches before another
            // command runs on the same connection.
            if (DataReader.Read())
            {
                // The first selected column is Keyid, the row the Update targets.
                int kId = Convert.ToInt32(DataReader.GetValue(0));
                DataReader.Close();

                Command.CommandText = "Update aKey Set KeyName='" + TextFormat.InString(KeyNameTxt.Text) +
                                      "',KeyUrl='" + TextFormat.InStrUrl(KeyUrlTxt.Text) +
                                      "',KeyAlt=" + KeyAltTxt.Text +
                                      " Where Keyid=" + kId;
                Command.ExecuteNonQuery();

            }
            else
            {
                DataReader.Close();

                Command.CommandText = "Insert Into aKey (KeyName,KeyUrl,KeyAlt) Values('" +
                                      TextFormat.InString(KeyNameTxt.Text) + "','" +
                                      TextFormat.InStrUrl(KeyUrlTxt.Text) + "'," +
                                      KeyAltTxt.Text + ")";

                Command.ExecuteNonQuery();
            }

            // The log row is written after either branch.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                  TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                  "','添加关键字')";

            Command.ExecuteNonQuery();

            Connection.Dispose();
            Command.Dispose();
        }

        Response.Redirect("admin_key.aspx");
    }
}
