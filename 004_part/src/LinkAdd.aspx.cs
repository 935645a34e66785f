/*
 * Lets a signed-in member propose a link to the site. Every request, including the button
 * postback, first checks the MemberName and MemberPass cookies against the Member table. On a
 * match it sets the page title and header, the validators and the submit-button script. Without a
 * match it redirects to the error page. On submit, each field is turned into a quoted SQL literal.
 * The values go into aLink together with the cookie's member name, and a message box then sends
 * the user to links.aspx. The Connection and Command fields are replaced with fresh objects on
 * each of these paths.
 */
using HtmlTextFormat;
using System;
using System.Data.OleDb;
using WebMessageBox;
using static Common;

public partial class LinkAdd : System.Web.UI.Page
{
    private OleDbConnection Connection;
    private OleDbCommand Command;

    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }

    #region 初始化页面
    private void DataLoad()
    {
        // Both cookies must be present. If either is missing, the user goes to the logout error
        // before any database work is done.
        if (Request.Cookies["MemberName"] != null && Request.Cookies["MemberPass"] != null)
        {
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select Memberid From Member Where MemberName='" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "' And MemberPass='" + TextFormat.InString(Request.Cookies["MemberPass"].Value) + "'";
            Connection.Open();
            OleDbDataReader DataReader = Command.ExecuteReader();
            // Only the existence of a matching row matters. Memberid is never read, and the
            // connection is disposed before the page is set up.
            if (DataReader.Read())
            {
                Connection.Dispose();
                Command.Dispose();
                Header.Title = ApplicationInfo.ApplicationName + " - 友情链接";
                HeaderTextInfo HeaderText = new HeaderTextInfo();
                HeaderText.DefaultStyle = ConfigInfo.StyleSheet;
                HeaderText.GetDefaultHeader(this, null);
                // On the first click that passes client validation, the button caption changes to
                // the waiting text. A second click while that caption shows disables the button,
                // which blocks a repeat submission.
                LinkAddBtn.OnClientClick = @"if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                LinkNameValR.ControlToValidate = LinkNameTxt.ID;
                LinkUrlValR.ControlToValidate = LinkUrlTxt.ID;
                LinkUrlValRE.ControlToValidate = LinkUrlTxt.ID;
                LinkUrlValRE.ValidationExpression = @"http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
                LinkRemarkValR.ControlToValidate = LinkRemarkTxt.ID;
                LinkNameTxt.EnableViewState = false;
                LinkIndexChk.EnableViewState = false;
                LinkUrlTxt.EnableViewState = false;
                LinkLogoTxt.EnableViewState = false;
                LinkRemarkTxt.EnableViewState = false;
                LinkAddBtn.EnableViewState = false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("error.aspx?error=dataload");
            }
        }
        else
        {
            Response.Redirect("error.aspx?error=logout");
        }
    }
    #endregion

    #region 保存链接
    protected void LinkAddBtn_Click(object sender, EventArgs e)
    {
        // Page_Load has already run DataLoad for this postback, so the cookie check is done before
        // this insert.
        if (Page.IsValid)
        {
            // Each text box's Text is overwritten with its SQL literal form, wrapped in single
            // quotes, so it can be concatenated straight into the insert statement.
            LinkNameTxt.Text = "'" + TextFormat.InString(LinkNameTxt.Text) + "'";
            LinkUrlTxt.Text = "'" + TextFormat.InStrUrl(LinkUrlTxt.Text) + "'";
            LinkLogoTxt.Text = TextFormat.InStrUrl(LinkLogoTxt.Text);
            // The remark is limited to 255 through InMultiLine before quoting.
            LinkRemarkTxt.Text = "'" + TextFormat.InMultiLine(LinkRemarkTxt.Text, 255) + "'";
            // The logo is cleaned first and tested afterwards. An empty result becomes the
            // unquoted keyword null, so the column stores NULL instead of an empty string.
            LinkLogoTxt.Text = LinkLogoTxt.Text == "" ? "null" : "'" + LinkLogoTxt.Text + "'";
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The bool LinkIndexChk.Checked is concatenated as its text form, True or False.
            Command.CommandText = "Insert Into aLink (LinkName,LinkUrl,LinkLogo,LinkRemark,MemberName,LinkIndex) Values(" + LinkNameTxt.Text + "," + LinkUrlTxt.Text + "," + LinkLogoTxt.Text + "," + LinkRemarkTxt.Text + ",'" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "'," + LinkIndexChk.Checked + ")";
            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            // The text tells the user the submission awaits administrator review, then moves them
            // to links.aspx.
            MessageBox.Show("提交成功，请等待管理员审核。", "links.aspx");
        }
    }
    #endregion
}
