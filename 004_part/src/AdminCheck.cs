/*
 * Checks whether the signed-in admin may use a permission area. Check passes when Groups has a row
 * with that Area column true for the group id in Session["Admin"]. On refusal it leaves the target
 * page in RedirectPage. Initialization creates the connection and command lazily, once per thread,
 * and they are reused until Dispose.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;

public static class AdminCheck
{
	/// <summary>
	/// These fields are thread-static, so each request thread keeps its own objects. Because
	/// threads are reused, they live across requests until Dispose runs.
	/// </summary>
	[ThreadStatic]
	private static OleDbConnection Connection;
	[ThreadStatic]
	private static OleDbCommand Command;
	[ThreadStatic]
	private static OleDbDataReader DataReader;
	/// <summary>
	/// Check sets this only when it returns false, so the caller should read it on the same thread
	/// right after the call.
	/// </summary>
	[ThreadStatic]
	public static string RedirectPage;

	#region 权限检查
	public static bool Check(Page ValidatePage, string Area)
	{
		if ((ValidatePage.Session["Admin"] != null) && (ValidatePage.Request.Cookies["MemberName"] != null) && (ValidatePage.Request.Cookies["MemberName"] != null))
		{
			Initialization();
			Command.CommandText = "Select Groupid From Groups Where " + Area + "=true And Groupid=" + Convert.ToInt32(ValidatePage.Session["Admin"]);
			bool IsAllow;
			Connection.Open();
			try
			{
				DataReader = Command.ExecuteReader();
				IsAllow = DataReader.Read();
			}
			finally
			{
				Connection.Close();
			}
			if (IsAllow)
			{
				return true;
			}
			else
			{
				RedirectPage = "admin_error.aspx?error=cantmanage";
				return false;
			}
		}
		else
		{
			RedirectPage = "admin_login.aspx";
			return false;
		}
	}
	#endregion

	#region 初始化资料连接
	static void Initialization()
	{
		if (Connection == null)
		{
			Connection = new OleDbConnection(DataProvider.ConnectionString);
		}
		if (Command == null)
		{
			Command = new OleDbCommand();
			Command.Connection = Connection;
		}
		Command.CommandText = string.Empty;
	}
	#endregion

	#region 释放内存
	public static void Dispose()
	{
		if (Connection != null)
		{
			Connection.Dispose();
		}
		if (Command != null)
		{
			Command.Dispose();
		}
		if (DataReader != null)
		{
			DataReader.Dispose();
		}
		Connection = null;
		Command = null;
		DataReader = null;
	}
	#endregion
}
