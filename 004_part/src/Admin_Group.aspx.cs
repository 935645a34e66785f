/*
 * Lists member groups twenty per page in ascending Groupid order, and deletes a group when its
 * row's Delete command fires. A deletion moves that group's members to Groupid 0 and writes a Logs
 * row under the MemberName cookie. Users failing the "Member" check are redirected, and the grid
 * is built only on the first request.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;
using WebPagedDataSet.OleDb;
using WebPagedLink;

public partial class Admin_Admin_Group : System.Web.UI.Page
{
protected string Pagination;
protected string NextPrev;

	protected void Page_Load(object sender, EventArgs e)
	{
		if (AdminCheck.Check(this,"Member"))
		{
			if (!Page.IsPostBack) DataLoad();
		}
		else
		{
			Response.Redirect(AdminCheck.RedirectPage);
		}
	}

	private void DataLoad()
	{
		PagedDataSet MyPaged = new PagedDataSet(DataProvider.ConnectionString);
		MyPaged.DataSource("Groups","Groupid","Groupid,GroupName,MemberNum","Groupid",PagedDataSet.SortBy.Asc,20,Convert.ToInt32(Request.QueryString["page"]));

		NextPrev = PagedLink.GetNextPrev("admin_group.aspx",MyPaged.PageCount,MyPaged.CurrentPage,true);
		Pagination = PagedLink.GetNumericPages("admin_group.aspx",MyPaged.PageCount,MyPaged.CurrentPage,false,true);

		// The grid reads straight from an open data reader, so the connection must stay open until
		// DataBind finishes and is closed only afterwards.
		MyPaged.Connection.Open();
		GroupGrid.DataSource = MyPaged.SelectCommand.ExecuteReader();
		GroupGrid.DataKeyField = "Groupid";
		GroupGrid.AutoGenerateColumns = false;
		GroupGrid.DataBind();
		MyPaged.Connection.Close();
		MyPaged.Dispose();

		Header.Title = ApplicationInfo.ApplicationName + " - 会员组管理";
		HeaderTextInfo.Initialization();
		HeaderTextInfo.GetAdminHeader(this,null);
		GroupGrid.Controls[0].EnableViewState = false;
	}

	protected void GroupGrid_ItemCommand(object source, DataGridCommandEventArgs e)
	{
	// The key is read for every command, but only Delete acts on it.
	int Groupid = Convert.ToInt32(GroupGrid.DataKeys[e.Item.ItemIndex]);
		// Groups 1 and below are never deleted; the redirect still happens.
		if (e.CommandName == "Delete" && Groupid > 1)
		{
		OleDbConnection Connection = new OleDbConnection(DataProvider.ConnectionString);
		OleDbCommand Command = new OleDbCommand();
			Command.Connection = Connection;

			// The group row is deleted first, then its members are reset to Groupid 0 so that none
			// point at a group that no longer exists.
			Command.CommandText = "Delete From Groups Where Groupid=" + Groupid;
			Connection.Open();
			Command.ExecuteNonQuery();

			Command.CommandText = "Update Member Set Groupid=0 Where Groupid=" + Groupid;
			Command.ExecuteNonQuery();

			Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values(?,'删除会员分组')";
			Command.Parameters.AddWithValue("@MemberName", Request.Cookies["MemberName"].Value);
			Command.ExecuteNonQuery();
			Connection.Dispose();
			Command.Dispose();
		}
		Response.Redirect("admin_group.aspx");
	}

	protected void GroupGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
	{
		if ((e.Item.ItemType != ListItemType.Footer) && (e.Item.ItemType != ListItemType.Header))
		{
			e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
			e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
		LinkButton DeleteBtn = (LinkButton)e.Item.FindControl("DeleteBtn");
			// Each data row's delete link asks for confirmation in the browser, and the server
			// command runs only if the user accepts.
			DeleteBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
		}
	}
}
