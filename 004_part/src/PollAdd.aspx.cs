/*
 * Lets an administrator create a poll. After AdminCheck passes for Bulletin, the click handler
 * stores the title, the item list and a matching list of zero counts in aPoll. It then writes a
 * Logs entry on the same connection and returns to admin_poll.aspx.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using HtmlTextFormat;
public partial class Admin_Admin_PollAdd : System.Web.UI.Page
{
	protected void Page_Load(object sender, System.EventArgs e)
	{
		if (AdminCheck.Check(this, "Bulletin"))
		{
			if (!this.Page.IsPostBack)
				DataLoad();
		}
		else
			Response.Redirect(AdminCheck.RedirectPage);
	}
	private void DataLoad()
	{
		Header.Title = ApplicationInfo.ApplicationName + " - 添加投票";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

		CanViewChk.Checked = true;
		PollAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
		VoteTitleValR.ControlToValidate = "VoteTitleTxt";
		VoteItemsValR.ControlToValidate = "VoteItemsTxt";
		VoteTitleTxt.EnableViewState = false;
		MultipleChk.EnableViewState = false;
		InIndexChk.EnableViewState = false;
		CanViewChk.EnableViewState = false;
		VoteItemsTxt.EnableViewState = false;
		PollAddBtn.EnableViewState = false;
	}
	protected void PollAddBtn_Click(object sender, System.EventArgs e)
	{
		if (this.Page.IsValid)
		{
			VoteTitleTxt.Text = TextFormat.InString(VoteTitleTxt.Text);
			VoteItemsTxt.Text = TextFormat.InMultiLine(VoteItemsTxt.Text, 255, false);
			// One zero per item line keeps the counts aligned with the items by position. Trim
			// drops the trailing newline, so three items give three lines of 0 with none after the
			// last.
			StringBuilder VoteNum = new StringBuilder();
			string[] VoteItems = VoteItemsTxt.Text.Split('\n');
			for (int i = 0; i < VoteItems.Length; i++)
				VoteNum.Append("0" + System.Environment.NewLine);
			OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
			OleDbCommand Command = new OleDbCommand();
			Command.Connection = Connection;
			// The three checkbox values are concatenated into the statement as True or False.
			Command.CommandText = "Insert Into aPoll (VoteTitle,VoteItems,VoteNum,Multiple,inIndex,CanView) Values('" + VoteTitleTxt.Text + "','" + VoteItemsTxt.Text + "','" + VoteNum.ToString().Trim() + "'," + MultipleChk.Checked + "," + InIndexChk.Checked + "," + CanViewChk.Checked + ")";
			try
			{
				Connection.Open();
				Command.ExecuteNonQuery();
				Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','添加调查项目')";
				Command.ExecuteNonQuery();
			}
			finally
			{
				Connection.Dispose();
				Command.Dispose();
			}
			Response.Redirect("admin_poll.aspx");
		}
	}
}
