/*
 * Shows a poll as a voting form, records a submitted vote and shows the results as bars. A
 * per-poll cookie named "Vote" plus the id marks a browser that has already voted. A GET with an
 * id goes to JoinVote (the form) or ShowVote (the results). A POST with id and item goes to
 * WriteVote under VoteLock, which redirects back with poll=over so the results are then shown by a
 * GET. Item labels and counts are newline-separated strings in one aPoll row, and position i in
 * VoteItems matches position i in VoteNum.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Text;

public partial class PollView : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;
    OleDbDataReader DataReader;
    /// <summary>
    /// Being static, the lock is shared by every request in this application process, but not by
    /// other processes.
    /// </summary>
    static object VoteLock = new object();      // 投票计数的读改写不可并发
    protected string PollTitle;
    protected string VoteItems;
    protected string VoteSum;
    protected string VoteTip;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataLoad();
    }

    void DataLoad()
    {
        // The POST path is checked first; a form id comes from the hidden field that JoinVote
        // writes.
        if (Request.Form["id"] != null)
        {
            if (Request.Cookies["Vote" + Request.Form["id"]] != null)
            {
                // With the cookie already present, the vote is not counted and the browser is sent
                // to the results.
                Response.Redirect("pollview.aspx?id=" + Request.Form["id"] + "&poll=over");
            }
            else
            {
                if (Request.Form["item"] != null)
                {
                    lock (VoteLock)
                    {
                        WriteVote(Convert.ToInt32(Request.Form["id"]));
                    }
                }
                else
                {
                    // A submit with no item selected redirects with poll=null, and JoinVote then
                    // shows the select-an-item prompt.
                    Response.Redirect("pollview.aspx?id=" + Request.Form["id"] + "&poll=null");
                }
            }
        }
        else if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            // poll=view or poll=over shows results; CanView is true only when this browser holds
            // the vote cookie.
            if (Request.QueryString["poll"] == "view" || Request.QueryString["poll"] == "over")
            {
                ShowVote(Convert.ToInt32(Request.QueryString["id"]), Request.Cookies["Vote" + Request.QueryString["id"]] != null);
            }
            else if (Request.Cookies["Vote" + Request.QueryString["id"]] == null)
            {
                JoinVote(Convert.ToInt32(Request.QueryString["id"]));
            }
            else
            {
                Response.Redirect("pollview.aspx?id=" + Request.QueryString["id"] + "&poll=over");
            }
            // These header lines run only when no redirect ended the request first, since
            // Response.Redirect(url) ends the response.
            Header.Title = ApplicationInfo.ApplicationName + " - 网站调查";
            HeaderTextInfo HeaderText = new HeaderTextInfo();
            HeaderText.DefaultStyle = Common.ConfigInfo.StyleSheet;
            HeaderText.GetDefaultHeader(this, null);
            EnableViewState = false;
        }
        else
        {
            Response.Redirect("error.aspx?error=dataload");
        }
    }

    /// <summary>
    /// The poll value chooses the prompt: "null" comes from an empty submit and "not" from ShowVote
    /// when the results are hidden.
    /// </summary>
    void JoinVote(int Voteid)
    {
        if (Request.QueryString["poll"] == "null")
        {
            VoteTip = "请选择投票项目";
        }
        else if (Request.QueryString["poll"] == "not")
        {
            VoteTip = "投票后可以查看投票结果";
        }
        else
        {
            VoteTip = "欢迎参加本次投票调查";
        }
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select VoteTitle,VoteItems,Multiple From aPoll Where Voteid=" + Voteid;
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            PollTitle = DataReader.GetString(0);
            string strVoteItems = DataReader.GetString(1);
            // Each item's index i becomes the posted value, which WriteVote later uses as the
            // position in VoteNum.
            string[] strArrayItems = strVoteItems.Split('\n');
            StringBuilder sb = new StringBuilder();
            // The hidden id makes the submit take the POST branch of DataLoad.
            sb.Append("<input type=\"hidden\" name=\"id\" value=\"" + Voteid + "\" />" + Environment.NewLine);
            for (int i = 0; i < strArrayItems.Length; i++)
            {
                // When Multiple is false, radio buttons allow one choice. When it is true,
                // checkboxes share the name "item", so Request.Form returns the chosen indexes
                // comma-joined, for example "0,2".
                if (DataReader.GetBoolean(2) == false)
                {
                    sb.Append("<input type=\"radio\" value=\"" + i + "\" name=\"item\" />" + strArrayItems[i] + "<br />" + Environment.NewLine);
                }
                else
                {
                    sb.Append("<input type=\"checkbox\" value=\"" + i + "\" name=\"item\" />" + strArrayItems[i] + "<br />" + Environment.NewLine);
                }
            }
            VoteItems = sb.ToString();
            // In this view VoteSum holds the vote and view buttons rather than a total; the view
            // button asks for poll=view.
            VoteSum = "<input type=\"submit\" value=\"投票\" />&nbsp;&nbsp;" +
                "<input type=\"button\" value=\"查看\" onclick=\"window.location='pollview.aspx?id=" + Voteid + "&poll=view'\" />" + Environment.NewLine;
        }
        Connection.Dispose();
        Command.Dispose();
    }

    /// <summary>
    /// Results are shown if the browser has voted or the poll's CanView column is true; otherwise
    /// the browser is redirected with poll=not.
    /// </summary>
    void ShowVote(int Voteid, bool CanView)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select VoteTitle,VoteItems,VoteNum,CanView From aPoll Where Voteid=" + Voteid;
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            if (CanView == true || DataReader.GetBoolean(3) == true)
            {
                PollTitle = DataReader.GetString(0);
                string strVoteItems = DataReader.GetString(1);
                string[] strArrayItems = strVoteItems.Split('\n');
                string strVoteNum = DataReader.GetString(2);
                string[] strArrayNum = strVoteNum.Split('\n');
                DataReader.Close();
                if (CanView == true)
                {
                    VoteTip = "感谢您参与本次投票";
                }
                else
                {
                    VoteTip = "<a href=\"pollview.aspx?id=" + Voteid + "\">参加本次投票调查</a>";
                }
                int vSum = 0;
                StringBuilder sb = new StringBuilder();
                sb.Append(Environment.NewLine + "<table width=\"96%\">" + Environment.NewLine);
                foreach (string mNum in strArrayNum)
                {
                    // Adds up all the counts; for example, counts "3\n1" give vSum 4.
                    vSum = vSum + Convert.ToInt32(mNum);
                }
                VoteSum = "总投票数：" + vSum;
                for (int i = 0; i < strArrayItems.Length; i++)
                {
                    sb.Append("\t<tr>" + Environment.NewLine);
                    sb.Append("\t\t<td style=\"width: 120px\">" + strArrayItems[i] + "</td>" + Environment.NewLine);
                    sb.Append("\t\t<td>" + Environment.NewLine);
                    sb.Append("<table cellpadding=\"0\" cellspacing=\"0\">" + Environment.NewLine);
                    sb.Append("\t<tr>" + Environment.NewLine);
                    sb.Append("\t\t<td>" + Environment.NewLine);
                    sb.Append("\t\t\t<img alt=\"\" src=\"Images/voteBar_l.gif\" height=\"20\" width=\"10\" />");
                    // Bar width in pixels is the integer percent times 2, so a full bar is 200 px.
                    // A count of 3 out of 4 gives 3*100/4 = 75, which is 150 px. A zero total
                    // gives width 0 and avoids dividing by zero.
                    sb.Append("<img alt=\"\" src=\"Images/voteBar_m.gif\" height=\"20\" width=\"" + (vSum == 0 ? 0 : Convert.ToInt32(strArrayNum[i]) * 100 / vSum) * 2 + "\" />");
                    sb.Append("<img src=\"Images/voteBar_r.gif\" height=\"20\" width=\"10\" />" + Environment.NewLine);
                    sb.Append("\t\t</td>" + Environment.NewLine);
                    // The text percent uses float division rounded to two places, so 1 vote out of
                    // 3 shows 33.33.
                    sb.Append("\t\t<td>&nbsp;" + (vSum == 0 ? 0 : Math.Round(Convert.ToSingle(strArrayNum[i]) * 100 / vSum, 2)) + "%&nbsp;&nbsp;Ballot:" + strArrayNum[i] + "</td>" + Environment.NewLine);
                    sb.Append("\t</tr>" + Environment.NewLine);
                    sb.Append("</table>" + Environment.NewLine);
                    sb.Append("\t\t</td>" + Environment.NewLine);
                    sb.Append("\t</tr>" + Environment.NewLine);
                }
                sb.Append("</table>" + Environment.NewLine);
                VoteItems = sb.ToString();
                Connection.Dispose();
                Command.Dispose();
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("pollview.aspx?id=" + Voteid + "&poll=not");
            }
        }
        else
        {
            Connection.Dispose();
            Command.Dispose();
            Response.Redirect("error.aspx?error=dataload");
        }
    }

    /// <summary>
    /// Reads VoteNum, increments the chosen positions and writes the whole string back, which is
    /// why the caller holds VoteLock around it.
    /// </summary>
    void WriteVote(int Voteid)
    {
        string strItem = Request.Form["item"];
        // The posted value "0,2" splits into the indexes 0 and 2.
        string[] strArrayItem = strItem.Split(',');
        StringBuilder sb = new StringBuilder();
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        Command.CommandText = "Select VoteNum From aPoll Where Voteid=" + Voteid;
        Connection.Open();
        DataReader = Command.ExecuteReader();
        if (DataReader.Read())
        {
            string strVoteNum = DataReader.GetString(0);
            string[] strArrayNum = strVoteNum.Split('\n');
            DataReader.Close();
            foreach (string strVote in strArrayItem)
            {
                // For example, VoteNum "3\n1\n0" with item "0,2" becomes 4, 1, 1. An index outside
                // the count list throws.
                strArrayNum[Convert.ToInt32(strVote)] = Convert.ToString(Convert.ToInt32(strArrayNum[Convert.ToInt32(strVote)]) + 1);
            }
            foreach (string strVoteNums in strArrayNum)
            {
                // The counts are rejoined with Environment.NewLine, and Trim drops the last line
                // break. Any "\r" left after later splitting on '\n' is trailing whitespace, which
                // Convert.ToInt32 accepts.
                sb.Append(strVoteNums + Environment.NewLine);
            }
            Command.CommandText = "Update aPoll Set VoteNum='" + sb.ToString().Trim() + "' Where Voteid=" + Voteid;
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            // The vote cookie lasts one day, and it is what blocks a repeat vote in DataLoad.
            Response.Cookies["Vote" + Voteid].Expires = DateTime.Now.AddDays(1);
            Response.Cookies["Vote" + Voteid].Value = "True";
            Response.Redirect("pollview.aspx?id=" + Voteid + "&poll=over");
        }
        else
        {
            Connection.Dispose();
            Command.Dispose();
            Response.Redirect("error.aspx?error=datawrite");
        }
    }
}
