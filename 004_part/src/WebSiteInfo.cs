/*
 * Rebuilds the site navigation tree by loading category rows from the database and passing a copy
 * to a NavTreeCreator, which is given the link prefix, sitemap file path and image folder.
 */
using System.Data;
using System.Data.OleDb;
using WebSiteMapTree;

public class WebSiteInfo
{
	private OleDbConnection Connection;
	private OleDbCommand Command;
	private OleDbDataAdapter DataAdapter;
	private DataTable ClassTable;

	#region 生成站点导航树
	public void SiteNavTreeInit()
	{
		// With Rewriter on, links use the "/c" prefix and the "aspx" extension; otherwise they
		// point to newslist.aspx?id with no extension.
		NavTreeCreator TreeInfo = new NavTreeCreator(ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/c" : "/newslist.aspx?id"), Common.ConfigInfo.Rewriter == true ? "aspx" : null, ApplicationInfo.PhysicalApplicationPath + "Config/Web.sitemap", ApplicationInfo.ApplicationPath + "/Images");
		ClassTable = new DataTable();
		Connection = new OleDbConnection(DataProvider.ConnectionString);
		Command = new OleDbCommand();
		Command.Connection = Connection;
		Command.CommandText = "Select Classid,ClassName,Parentid,LastNode,CanAdd From aClass Order By Orderid";
		DataAdapter = new OleDbDataAdapter();
		DataAdapter.SelectCommand = Command;
		// Fill opens and closes the connection itself, so it is never opened here.
		DataAdapter.Fill(ClassTable);
		Connection.Dispose();
		Command.Dispose();
		DataAdapter.Dispose();
		TreeInfo.ClassTable = ClassTable.Copy();
		TreeInfo.CreateTreeTable();
		ClassTable.Dispose();
		TreeInfo.Dispose();
	}
	#endregion

	#region 释放内存
	public static void Dispose()
	{
		AdminCheck.Dispose();
		NavigateTree.Dispose();
	}
	#endregion
}
