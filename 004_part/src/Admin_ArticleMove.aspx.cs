/*
 * Moves every article from one category to another on an admin page. Page_Load lets in only
 * callers that pass the "Article" check and fills two dropdowns from the shared navigation tree on
 * the first load. MoveBtn_Click rewrites Classid in the Article table, then appends a Logs row. A
 * value of "0" means no usable category, both for the prompt items and for categories whose CanAdd
 * flag is false.
 */
using System;
using System.Data.OleDb;

using HtmlTextFormat;

public partial class Admin_Admin_ArticleMove : System.Web.UI.Page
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
        // Both lists start empty, so item index i matches tree row i until the prompts are
        // inserted after the loop.
        for (int i = 0; i < WebSiteMapTree.NavigateTree.InfinityTree.Rows.Count; i++)
        {
            OldClassDrop.Items.Add(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
            // A category that cannot take articles gets value 0, so choosing it on either side
            // turns the move into a plain redirect.
            OldClassDrop.Items[i].Value = Convert.ToBoolean(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["CanAdd"])
                                              ? WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"].ToString()
                                              : "0";

            NewClassDrop.Items.Add(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
            NewClassDrop.Items[i].Value = Convert.ToBoolean(WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["CanAdd"])
                                              ? WebSiteMapTree.NavigateTree.InfinityTree.Rows[i]["Classid"].ToString()
                                              : "0";
        }

        // The prompt goes in at index 0 after the loop, pushing tree entries down one; its value 0
        // blocks the move until a real category is picked.
        OldClassDrop.Items.Insert(0, "从分类");
        OldClassDrop.Items[0].Value = "0";

        NewClassDrop.Items.Insert(0, "转移到");
        NewClassDrop.Items[0].Value = "0";

        Header.Title = ApplicationInfo.ApplicationName + " - 新闻转移";

        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // The first click only swaps the caption; a second click while it shows the waiting text
        // disables the button, which stops a double post.
        MoveBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else this.value = '请稍候……';";
        MoveBtn.EnableViewState = false;
    }

    protected void MoveBtn_Click(object sender, EventArgs e)
    {
        // Both ends must be nonzero, e.g. from 5 to 0 runs no update and only redirects.
        if (Convert.ToInt32(NewClassDrop.SelectedValue) != 0 &&
            Convert.ToInt32(OldClassDrop.SelectedValue) != 0)
        {
            OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);

            OleDbCommand Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Update Article Set Classid=" + NewClassDrop.SelectedValue + " Where Classid=" + OldClassDrop.SelectedValue;

            // The finally block disposes command and connection even if either statement throws;
            // the log row is written only after the update succeeded.
            try
            {
                Connection.Open();
                Command.ExecuteNonQuery();

                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" +
                                      TextFormat.InString(Request.Cookies["MemberName"].Value) +
                                      "','转移新闻')";
                Command.ExecuteNonQuery();
            }
            finally
            {
                Command.Dispose();
                Connection.Dispose();
            }
        }

        Response.Redirect("admin_article.aspx");
    }
}
