<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Default.aspx.cs" Inherits="Index" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<%@ Register TagPrefix="UC" TagName="BigNewsList" Src="~/Controls/BigNewsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="ClassNavList" Src="~/Controls/ClassNavList.ascx" %>
<%@ Register TagPrefix="UC" TagName="LastNewsList" Src="~/Controls/LastNewsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="ImageNewsList" Src="~/Controls/ImageNewsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="HitsList" Src="~/Controls/HitsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="WeekHitsList" Src="~/Controls/WeekHitsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="PollList" Src="~/Controls/PollList.ascx" %>
<%@ Register TagPrefix="UC" TagName="LogoList" Src="~/Controls/LogoList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<%= HeadCode %>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<table cellpadding="4" cellspacing="0" width="100%">
	<tr>
		<td valign="top" width="200">
			<%= LoginWindow %>
			<div class="tdbg-dark"><b>网站公告</b></div>
			<%= GetBulletin("Images/bulletin.gif", "up", true) %>
			<div class="tdbg-dark"><b>新闻分类</b></div>
			<UC:ClassNavList ID="UC_ClassNavList" runat="server" />
			<div class="tdbg-dark"><b>站点统计</b></div>
			<div>
				新闻总数：<%= State.NewsNum %><br />
				图片新闻：<%= State.ImgNewsNum %><br />
				待审新闻：<%= State.UncheckNewsNum %><br />
				注册会员：<%= State.MemberNum %><br />
				专题总数：<%= State.TopicNum %><br />
				在线人数：<%= State.OnLine %>
			</div>
			<div class="tdbg-dark"><b>网站调查</b></div>
			<UC:PollList ID="UC_PollList" runat="server" />
		</td>
		<td valign="top">
			<UC:BigNewsList ID="UC_BigNewsList" runat="server" />
			<UC:LastNewsList ID="UC_LastNewsList" runat="server" />
			<div class="tdbg-dark"><b>图片新闻</b></div>
			<UC:ImageNewsList ID="UC_ImageNewsList" runat="server" />
		</td>
		<td valign="top" width="200">
			<div class="tdbg-dark"><b>热门文章</b></div>
			<UC:HitsList ID="UC_HitsList" runat="server" />
			<div class="tdbg-dark"><b>本周热门</b></div>
			<UC:WeekHitsList ID="UC_WeekHitsList" runat="server" />
		</td>
	</tr>
	<tr>
		<td colspan="3">
			<div class="tdbg-dark"><b>友情链接</b>&nbsp;<a href="links.aspx" target="_blank">更多&gt;&gt;</a></div>
			<UC:LogoList ID="UC_LogoList" runat="server" />
		</td>
	</tr>
</table>
<%= FootCode %>
</body>
</html>
