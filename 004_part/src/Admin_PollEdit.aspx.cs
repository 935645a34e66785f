/*
 * Shows one poll, chosen by the id query value, in edit controls, renders its current results as
 * bar rows, and saves the edits. The choices and their counts are stored as newline-separated
 * lists that pair by position: choice i belongs to count i. DataLoad reads both lists, totals the
 * counts, and builds the HTML table that the markup prints from VoteItems. PollEditBtn_Click
 * writes back the title, the choices and the flags, and resets every count to zero, one per
 * choice.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Text;
using HtmlTextFormat;

public partial class Admin_Admin_PollEdit : System.Web.UI.Page
{
    /// <summary>
    /// Each handler creates its own connection and command in these fields and disposes them before
    /// it returns or redirects.
    /// </summary>
    OleDbConnection Connection;
    OleDbCommand Command;
    protected string VoteItems;
    protected int VoteSum;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Bulletin"))
        {
            if (this.Page.IsPostBack == false) this.DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //数据加载
    private void DataLoad()
    {
        // The id must be present, non-empty and positive; otherwise the request goes to the error
        // page, and non-numeric text makes Convert.ToInt32 throw.
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(
            Request.QueryString["id"]) > 0)
        {
            string[] VoteItemArray = null;
            string[] VoteNumArray = null;
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select * From aPoll Where Voteid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            OleDbDataReader MyReader = Command.ExecuteReader();
            if (MyReader.Read())
            {
                // Columns are read by position: 1 is the title, 2 the choices, 3 the counts, and 4
                // to 6 the flags.
                VoteTitleTxt.Text = TextFormat.OutString(MyReader.GetString(1));
                VoteItemsTxt.Text = TextFormat.OutString(MyReader.GetString(2));
                // Both lists are split on LF. The loop below indexes VoteNumArray with each
                // choice's index, so the count list needs at least as many lines as the choice
                // list.
                VoteItemArray = VoteItemsTxt.Text.Split('\x0A');
                VoteNumArray = MyReader.GetString(3).Split('\x0A');
                MultipleChk.Checked = MyReader.GetBoolean(4);
                InIndexChk.Checked = MyReader.GetBoolean(5);
                CanViewChk.Checked = MyReader.GetBoolean(6);
                Connection.Dispose();
                Command.Dispose();
                foreach (string VoteNum in VoteNumArray)
                {
                    // For example, counts "3" and "1" give VoteSum 4.
                    VoteSum += Convert.ToInt32(VoteNum);
                }

                StringBuilder VoteSB = new StringBuilder();
                VoteSB.Append("\r\n<table width=\"96%\">\r\n");
                for (int i = 0; i < VoteItemArray.Length; i++)
                {
                    VoteSB.Append("\t<tr>\r\n");
                    VoteSB.Append("\t\t<td style=\"width: 100px\">" + VoteItemArray[i] + "</td>\r\n");
                    VoteSB.Append("\t\t<td>\r\n");
                    VoteSB.Append("<table cellpadding=\"0\" cellspacing=\"0\">" + Environment.NewLine);
                    VoteSB.Append("\t<tr>" + Environment.NewLine);
                    VoteSB.Append("\t\t<td>" + Environment.NewLine);
                    VoteSB.Append("\t\t\t<img alt=\"\" src=\"../Images/voteBar_l.gif\" height=\"20\" width=\"10\" />");
                    // The bar width uses integer math and is doubled, so 100% is 200px: 3 of 4
                    // gives 3*100/4=75, then 150px. A total of zero gives width 0 and avoids
                    // dividing by zero.
                    VoteSB.Append("<img alt=\"\" src=\"../Images/voteBar_m.gif\" height=\"20\" width=\"" + (VoteSum == 0 ? 0 : Convert.ToInt32(VoteNumArray[i]) * 100 / VoteSum * 2) + "\" />");
                    VoteSB.Append("<img src=\"../Images/voteBar_r.gif\" height=\"20\" width=\"10\" />" + Environment.NewLine);
                    VoteSB.Append("\t\t</td>" + Environment.NewLine);
                    // The percentage uses float math rounded to two places, so 1 of 3 shows 33.33.
                    VoteSB.Append("\t\t<td>&nbsp;" + (VoteSum == 0 ? 0 : Math.Round(Convert.ToSingle(VoteNumArray[i]) * 100 / VoteSum, 2)) + "%&nbsp;&nbsp;Ballot:" + VoteNumArray[i] + "</td>" + Environment.NewLine);
                    VoteSB.Append("\t</tr>" + Environment.NewLine);
                    VoteSB.Append("</table>" + Environment.NewLine);
                    VoteSB.Append("\t\t</td>" + Environment.NewLine);
                    VoteSB.Append("\t</tr>" + Environment.NewLine);
                }
                VoteSB.Append("</table>" + Environment.NewLine);
                VoteItems = VoteSB.ToString();

                Header.Title = ApplicationInfo.ApplicationName + " - 修改投票";

                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);
                // On the first click the client validates and changes the button caption; a second
                // click while that caption shows disables the button.
                PollEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                VoteTitleValR.ControlToValidate = "VoteTitleTxt";
                VoteItemsValR.ControlToValidate = "VoteItemsTxt";
                VoteTitleTxt.EnableViewState = false;
                MultipleChk.EnableViewState = false;
                InIndexChk.EnableViewState = false;
                CanViewChk.EnableViewState = false;
                VoteItemsTxt.EnableViewState = false;
                PollEditBtn.EnableViewState = false;
            }
            else
            {
                // When no row has that Voteid, the objects are disposed before the redirect
                // because the success branch is not reached.
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
        {
            Response.Redirect("admin_error.aspx?error=dataload");
        }
    }

    protected void PollEditBtn_Click(object sender, EventArgs e)
    {
        if (this.Page.IsValid)
        {
            VoteTitleTxt.Text = TextFormat.InString(VoteTitleTxt.Text);
            VoteItemsTxt.Text = TextFormat.InMultiLine(VoteItemsTxt.Text, 255, false);
            string VoteNum = "";
            string[] VoteItemArray = VoteItemsTxt.Text.Split('\x0A');
            // One "0" is added per choice, so three choices give "0\r\n0\r\n0" after Trim.
            // DataLoad splits these on LF, and Convert.ToInt32 accepts the trailing CR as white
            // space.
            for (int i = 0; i < VoteItemArray.Length; i++)
            {
                VoteNum = VoteNum + "0" + Environment.NewLine;
            }
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The booleans are concatenated through bool.ToString, which gives True or False.
            Command.CommandText = "Update aPoll Set VoteTitle='" + VoteTitleTxt.Text +
                "',VoteItems='" + VoteItemsTxt.Text + "',VoteNum='" + VoteNum.Trim() +
                "',Multiple=" + MultipleChk.Checked + ",inIndex=" + InIndexChk.Checked +
                ",CanView=" + CanViewChk.Checked + " Where Voteid=" +
                Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            Command.ExecuteNonQuery();
            // The log row is written on the same open connection, after the update succeeds.
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('"
                + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','修改投票内容')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // The page redirects to the poll list whether or not it passed validation.
        Response.Redirect("admin_poll.aspx");
    }
}
