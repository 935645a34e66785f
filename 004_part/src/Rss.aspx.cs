/*
 * Serves an RSS 2.0 feed of the 20 newest articles, optionally limited to one class by the "id"
 * query value. Page_Load runs DataLoad, which fills ArticleTable and sets ApplicationUrl before
 * GetXml reads both, so that order must hold. The XML is written as the whole response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static Common;
using System.Data.OleDb;
using System.Text;

public partial class Utility_Rss : System.Web.UI.Page
{
	private DataTable ArticleTable;
	private string ApplicationUrl;
	protected void Page_Load(object sender, EventArgs e)
	{
		DataLoad();
	}
	private void DataLoad()
	{
		string StrWhere = null;
		// A missing or empty id leaves StrWhere null, which concatenates as nothing, so every
		// class is queried. An id of 7 gives " Where Classid=7". A zero or negative id also
		// queries every class, and a non-numeric id makes Convert.ToInt32 throw.
		if ((Request.QueryString["id"] != null) && (Request.QueryString["id"] != "") &&
			(Convert.ToInt32(Request.QueryString["id"]) > 0)) StrWhere = " Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
		ArticleTable = new DataTable();
		OleDbConnection Conn = new OleDbConnection(DataProvider.ConnectionString);
		OleDbCommand Comm = new OleDbCommand();
		Comm.Connection = Conn;
		Comm.CommandText = "Select Top 20 Articleid,Title,AddTime From Article" + StrWhere + " Order By Articleid Desc";
		OleDbDataAdapter DataAdap = new OleDbDataAdapter();
		DataAdap.SelectCommand = Comm;
		DataAdap.Fill(ArticleTable);
		Conn.Dispose();
		Comm.Dispose();
		DataAdap.Dispose();
		// Base URL for the channel and item links, built from the host and port plus the
		// application path, always with the http scheme.
		ApplicationUrl = "http://" + Request.Url.Authority + ApplicationInfo.ApplicationPath;
		Response.ContentType = "text/xml";
		Response.Write(GetXml());
		// Ending the response stops page processing, so no page markup follows the XML.
		Response.End();
	}
	private string GetXml()
	{
		StringBuilder ReturnXml = new StringBuilder();
		ReturnXml.Append("<?xml version=\"1.0\" encoding=\"gb2312\" ?>" + Environment.NewLine);
		ReturnXml.Append("<rss version=\"2.0\">" + Environment.NewLine);
		ReturnXml.Append("\t<channel>" + Environment.NewLine);
		ReturnXml.Append("\t\t<title>" + ApplicationInfo.ApplicationName + "</title>" + Environment.NewLine);
		ReturnXml.Append("\t\t<link>" + ApplicationUrl + "</link>" + Environment.NewLine);
		ReturnXml.Append("\t\t<description>示例 Asp.Net 2.0 新闻系统</description>" + Environment.NewLine);
		ReturnXml.Append("\t\t<copyright>Copyright (C) 2004-2005 示例之家 All rights reserved.</copyright>" + Environment.NewLine);
		for (int i = 0; i < ArticleTable.Rows.Count; i++)
		{
			ReturnXml.Append("\t\t<item>" + Environment.NewLine);
			// The title goes through OutString and then SecurityElement.Escape, so ampersands,
			// angle brackets and quotes become XML entities.
			ReturnXml.Append("\t\t\t<title>" + System.Security.SecurityElement.Escape(HtmlTextFormat.TextFormat.OutString(ArticleTable.Rows[i]["Title"].ToString())) + "</title>" + Environment.NewLine);
			// For article 15, Rewriter gives ApplicationUrl + "/n15.aspx"; otherwise the link is
			// "/shownews.aspx?id=15".
			ReturnXml.Append("\t\t\t<link>" + ApplicationUrl + (Common.ConfigInfo.Rewriter ? "/n" + ArticleTable.Rows[i]["Articleid"] + ".aspx" :
				"/shownews.aspx?id=" + ArticleTable.Rows[i]["Articleid"]) + "</link>" + Environment.NewLine);
			// The R format prints a GMT suffix without converting the time, so converting to UTC
			// first keeps the suffix correct.
			ReturnXml.Append("\t\t\t<pubDate>" + string.Format("{0:R}", Convert.ToDateTime(ArticleTable.Rows[i]["AddTime"]).ToUniversalTime()) + "</pubDate>" + Environment.NewLine);
			ReturnXml.Append("\t\t</item>" + Environment.NewLine);
		}
		ReturnXml.Append("\t</channel>" + Environment.NewLine);
		ReturnXml.Append("</rss>" + Environment.NewLine);
		// The table is disposed here, so GetXml needs DataLoad to fill it again before each call.
		ArticleTable.Dispose();
		return ReturnXml.ToString();
	}
}
