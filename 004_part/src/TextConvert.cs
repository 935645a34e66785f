/*
 * Builds HTML fragments for news pages: article and category links whose URL form follows
 * Common.ConfigInfo.Rewriter, a "new" badge picked by article age, keyword highlighting, and media
 * conversion. InputText turns placeholder IMG tags into script calls and OutputText turns them
 * back. A round trip keeps the media URL, width and height, but the src is rebuilt from AppPath.
 */
using System;
using System.Text.RegularExpressions;

public static class TextConvert
{
	public const string HeighLight = " class=\"highlight\"";

	/// <summary>
	/// 判断是否为最新文章的图片
	/// </summary>
	public static string GetNewImage(DateTime Time)
	{
		// Only the Days and Hours parts are tested. Under 6 hours gives new1, 6 to 11 gives new2,
		// 12 to 23 gives new3, and a day or more gives null. A future time gives a negative span
		// with Days 0, so it also gets new1.
		TimeSpan Elapsed = DateTime.Now - Time;
		if (Elapsed.Days < 1)
		{
			if (Elapsed.Hours < 6)
			{
				return "<img alt=\"\" src=\"" + ApplicationInfo.ApplicationPath + "/Images/new1.gif\" />";
			}
			else
			{
				if (Elapsed.Hours < 12)
				{
					return "<img alt=\"\" src=\"" + ApplicationInfo.ApplicationPath + "/Images/new2.gif\" />";
				}
				else
				{
					return "<img alt=\"\" src=\"" + ApplicationInfo.ApplicationPath + "/Images/new3.gif\" />";
				}
			}
		}
		return null;
	}

	#region 用于替换掉关键词用于显示
	public static string KeyWordHeighLight(string instr, string[] sArray)
	{
		// Each keyword is first swapped for a numbered token such as <&0>, and only then do tokens
		// become spans, so a keyword like "span" or "class" cannot match markup already inserted.
		// Order matters: with {"new","news"}, the first pass turns "news" into "<&0>s". Replace is
		// case-sensitive and throws on an empty keyword.
		for (int i = 0; i < sArray.Length; i++)
		{
			instr = instr.Replace(sArray[i], "<&" + i + ">");
		}
		for (int i = 0; i < sArray.Length; i++)
		{
			instr = instr.Replace("<&" + i + ">", "<span class=\"highlight\">" + sArray[i] + "</span>");
		}
		return instr;
	}
	#endregion

	#region 用于替数据库中用于显示多媒体代码
	/// <summary>
	/// Example: &lt;IMG height=200 alt="[Flash=a.swf]" src=x width=300&gt; becomes
	/// Flash('a.swf',300,200), that is URL, width, height, and the src is dropped. The audio
	/// patterns allow one token before alt and keep only the URL. Case is ignored.
	/// </summary>
	public static string InputText(string input)
	{
		//替换 FLASH 信息
		input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[Flash=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Flash('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
		//替换 Windows MediaVideo 信息
		input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[WMV=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Wmv('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
		//替换 Windows MediaAudio 信息
		input = Regex.Replace(input, "<IMG (\\S*)( ?)alt=(\"?)\\[WMA=(\\S*)\\](\"?) src=(\\S*)( ?)(\\S*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Wma('$4')</script>", RegexOptions.IgnoreCase);
		//替换 RealMedia Video 信息
		input = Regex.Replace(input, "<IMG height=(\\d*) alt=(\"?)\\[RM=(\\S*)\\](\"?) src=(\\S*) width=(\\d*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Rm('$3',$6,$1)</script>", RegexOptions.IgnoreCase);
		//替换 RealMedia Audio 信息
		input = Regex.Replace(input, "<IMG (\\S*)( ?)alt=(\"?)\\[RA=(\\S*)\\](\"?) src=(\\S*)( ?)(\\S*)>", "<script language=\"JavaScript\" type=\"text/javascript\">Ra('$4')</script>", RegexOptions.IgnoreCase);
		return input;
	}
	#endregion

	#region 转换多媒体代码用于输出显示
	/// <summary>
	/// Reverses InputText: Flash('a.swf',300,200) becomes &lt;IMG height=200 alt="[Flash=a.swf]"
	/// src="{AppPath}/images/Flash.GIF" width=300&gt;, and each media type gets its own icon. Only
	/// script tags with exactly this language and type text match.
	/// </summary>
	public static string OutputText(string input, string AppPath)
	{
		//替换 FLASH 字符串
		input = Regex.Replace(input, "<script language=\"JavaScript\" type=\"text/javascript\">Flash\\('(\\S*)',(\\d*),(\\d*)\\)</script>", "<IMG height=$3 alt=\"[Flash=$1]\" src=\"" + AppPath + "/images/Flash.GIF\" width=$2>", RegexOptions.IgnoreCase);
		//替换 Windows MediaVideo 字符串
		input = Regex.Replace(input, "<script language=\"JavaScript\" type=\"text/javascript\">Wmv\\('(\\S*)',(\\d*),(\\d*)\\)</script>", "<IMG height=$3 alt=\"[WMV=$1]\" src=\"" + AppPath + "/images/MediaVideo.GIF\" width=$2>", RegexOptions.IgnoreCase);
		//替换 Windows MediaAudio 字符串
		input = Regex.Replace(input, "<script language=\"JavaScript\" type=\"text/javascript\">Wma\\('(\\S*)'\\)</script>", "<IMG alt=\"[WMA=$1]\" src=\"" + AppPath + "/images/MediaAudio.GIF\">", RegexOptions.IgnoreCase);
		//替换 RealMedia Video 字符串
		input = Regex.Replace(input, "<script language=\"JavaScript\" type=\"text/javascript\">Rm\\('(\\S*)',(\\d*),(\\d*)\\)</script>", "<IMG height=$3 alt=\"[RM=$1]\" src=\"" + AppPath + "/images/RealMedia.GIF\" width=$2>", RegexOptions.IgnoreCase);
		//替换 RealMedia Audio 字符串
		input = Regex.Replace(input, "<script language=\"JavaScript\" type=\"text/javascript\">Ra\\('(\\S*)'\\)</script>", "<IMG alt=\"[RA=$1]\" src=\"" + AppPath + "/images/RealAudio.GIF\">", RegexOptions.IgnoreCase);
		return input;
	}
	#endregion

	#region 载入新闻文章链接
	public static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight)
	{
		// HighLight adds the class attribute, and the null alternative adds nothing. Pageid 7
		// links to /n7.aspx with Rewriter on, else /shownews.aspx?id=7. The title attribute holds
		// the full PageTitle, while the visible text comes from OutString with Count.
		return "<a" + (HighLight == true ? HeighLight : null) + " href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/n" + Pageid + ".aspx" : "/shownews.aspx?id=" + Pageid) + "\" target=\"_blank\" title=\"" + PageTitle + "\">" + HtmlTextFormat.TextFormat.OutString(PageTitle, Count, true) + "</a>";
	}
	#endregion

	#region 载入新闻文章链接
	public static string GetNewsLink(int Pageid, string PageTitle, int Count, DateTime Time, bool HighLight)
	{
		// Same link followed by GetNewImage's badge, which is empty for articles a day old or
		// more.
		return "<a" + (HighLight == true ? HeighLight : null) + " href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/n" + Pageid + ".aspx" : "/shownews.aspx?id=" + Pageid) + "\" target=\"_blank\" title=\"" + PageTitle + "\">" + HtmlTextFormat.TextFormat.OutString(PageTitle, Count, true) + "</a>" + GetNewImage(Time);
	}
	#endregion

	#region 载入新闻文章超链接的指定标题图片
	public static string GetNewsImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width)
	{
		// An empty TitleImg falls back to no_picture.gif. A null one is not string.Empty, so it
		// yields an empty src.
		return "<a href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/n" + Pageid + ".aspx" : "/shownews.aspx?id=" + Pageid) + "\" target=\"_blank\" title=\"" + PageTitle + "\"><img alt=\"" + PageTitle + "\" height=\"" + Height + "\" src=\"" + (TitleImg != string.Empty ? TitleImg : ApplicationInfo.ApplicationPath + "/Images/no_picture.gif") + "\" width=\"" + Width + "\" /></a>";
	}
	#endregion

	#region 根据文章类别载入文章类别链接
	public static string GetClassLink(int Pageid, string PageTitle, bool target)
	{
		// Pageid 7 links to /c7.aspx with Rewriter on, else /newslist.aspx?id=7.
		return "<a href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/c" + Pageid + ".aspx" : "/newslist.aspx?id=" + Pageid) + "\"" + (target == true ? " target=\"_blank\"" : null) + " title=\"" + PageTitle + "\">" + PageTitle + "</a>";
	}
	#endregion

	#region 根据文章类别载入文章类别链接的图片标题
	public static string GetClassLink(int Pageid, string PageTitle, string ImageTitle, bool target)
	{
		return "<a href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/c" + Pageid + ".aspx" : "/newslist.aspx?id=" + Pageid) + "\"" + (target == true ? " target=\"_blank\"" : null) + " title=\"" + PageTitle + "\">" + ImageTitle + "</a>";
	}
	#endregion

	#region 根据文章类别载入文章类别链接的图片
	public static string GetClassImgLink(int Pageid, string PageTitle, string TitleImg, bool target)
	{
		// TitleImg is inserted as raw markup inside the anchor, not as an image source.
		return "<a href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/c" + Pageid + ".aspx" : "/newslist.aspx?id=" + Pageid) + "\"" + (target == true ? " target=\"_blank\"" : null) + " title=\"" + PageTitle + "\">" + TitleImg + "</a>";
	}
	#endregion

	#region 根据文章类别载入文章类别链接的指定大小图片
	public static string GetClassImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width, bool target)
	{
		return "<a href=\"" + ApplicationInfo.ApplicationPath + (Common.ConfigInfo.Rewriter == true ? "/c" + Pageid + ".aspx" : "/newslist.aspx?id=" + Pageid) + "\"" + (target == true ? " target=\"_blank\"" : null) + " title=\"" + PageTitle + "\"><img alt=\"" + PageTitle + "\" height=\"" + Height + "\" src=\"" + (TitleImg != string.Empty ? TitleImg : ApplicationInfo.ApplicationPath + "/Images/no_picture.gif") + "\" width=\"" + Width + "\" /></a>";
	}
	#endregion
}
