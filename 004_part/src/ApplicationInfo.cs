/*
 * Supplies application-wide values: a version banner built from the assembly version, plus the
 * configured application name and the physical and virtual paths, each cached in a static field on
 * first read.
 */
using System.Configuration;
using System.Reflection;
using System.Web;

public class ApplicationInfo
{
	public string VersionInfo
	{
		get
		{
			return "<!-- 晨光工坊 --><table cellpadding=\"0\" cellspacing=\"0\" width=\"90%\"><tr><td>晨光新闻系统个人版，版本号：" + Ver + "</td></tr><tr><td align=\"right\">程序设计：晨光<br />版权所有 &copy; 2005-7-15</td></tr></table>";
		}
	}

	// 本系统的版本号
	public string Ver
	{
		get
		{
			string[] VersionInfo = Assembly.GetAssembly(this.GetType()).FullName.Split(',');
			return VersionInfo[1].Substring(9);
		}
	}

	// 取得本系统的应用程序名称
	private static string AppName;
	public static string ApplicationName
	{
		get
		{
			GetApplicationName();
			return AppName;
		}
	}

	private static void GetApplicationName()
	{
		// If the setting is missing, AppName stays null and the lookup repeats on every read.
		if (AppName == null)
		{
			AppName = ConfigurationManager.AppSettings["ApplicationName"];
		}
	}

	// 本系统的应用程序的物理路径
	private static string PhysicalAppPath;
	public static string PhysicalApplicationPath
	{
		get
		{
			GetPhysicalApplicationPath();
			return PhysicalAppPath;
		}
	}

	private static void GetPhysicalApplicationPath()
	{
		// The first read must happen inside an HTTP request, because it reads HttpContext.Current.
		if (PhysicalAppPath == null)
		{
			PhysicalAppPath = HttpContext.Current.Request.PhysicalApplicationPath;
		}
	}

	// 本系统的虚拟应用程序目录
	private static string AppPath;
	public static string ApplicationPath
	{
		get
		{
			GetApplicationPath();
			return AppPath;
		}
	}

	private static void GetApplicationPath()
	{
		if (AppPath == null)
		{
			// A root application "/" is stored as null so that ApplicationPath + "/Images" gives
			// "/Images", not "//Images".
			AppPath = HttpContext.Current.Request.ApplicationPath == "/" ? null : HttpContext.Current.Request.ApplicationPath;
		}
	}

	public const string LoginWindow = "<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\"><tr><td align=\"center\"><span id=\"LoginWin\"></span><iframe src=\"Utility/LoginFrame.aspx\" style=\"display: none\"></iframe></td></tr></table>";
	public const string CopyRight = "Copyright (C) 晨光工坊 2004-2006 Powered dawn";
}
