<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/memberprofile.aspx.cs" Inherits="MemberProfile" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<table cellpadding="4" cellspacing="1" width="760" align="center" class="tdbg">
		<tr><th colspan="4"><%= MemberName %> 的个人资料</th></tr>
		<tr>
			<td width="130" rowspan="6" align="center"><%= Photo %></td>
			<td width="100" align="right">性别：</td><td><%= Sex %></td>
			<td rowspan="6" width="240" valign="top">个人简介：<br /><%= Introduction %></td>
		</tr>
		<tr><td align="right">生日：</td><td><%= Birthday %></td></tr>
		<tr><td align="right">电子邮件：</td><td><%= MemberEmail %></td></tr>
		<tr><td align="right">QQ：</td><td><%= QQ %></td></tr>
		<tr><td align="right">ICQ：</td><td><%= ICQ %></td></tr>
		<tr><td align="right">MSN：</td><td><%= MSN %></td></tr>
		<tr><td align="right" colspan="2">地址：</td><td colspan="2"><%= Location %></td></tr>
		<tr><td align="right" colspan="2">电话：</td><td colspan="2"><%= Phone %></td></tr>
		<tr><td align="right" colspan="2">血型：</td><td colspan="2"><%= BloodType %></td></tr>
		<tr><td align="right" colspan="2">职业：</td><td colspan="2"><%= Job %></td></tr>
		<tr><td align="right" colspan="2">学历：</td><td colspan="2"><%= Edu %></td></tr>
		<tr><td align="right" colspan="2">毕业学校：</td><td colspan="2"><%= School %></td></tr>
		<tr><td align="right" colspan="2">登陆次数：</td><td colspan="2"><%= LogTimes %></td></tr>
		<tr><td align="right" colspan="2">最后登陆：</td><td colspan="2"><%= LastLog %></td></tr>
		<tr><td align="right" colspan="2">发表新闻：</td><td colspan="2"><%= AddNum %></td></tr>
	</table>
	<table cellpadding="4" cellspacing="1" width="760" align="center" class="tdbg">
		<tr><th colspan="3"><%= MemberName %> 添加的新闻</th></tr>
		<asp:Repeater ID="NewsList" runat="server">
			<ItemTemplate>
				<tr>
					<td><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), Eval("Title").ToString(), 40, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %><br /><%# Eval("Summary") %></td>
					<td width="80" align="center"><%# Convert.ToDateTime(Eval("AddTime")).ToShortDateString() %></td>
					<td width="60" align="center"><%# Eval("Hits") %></td>
				</tr>
			</ItemTemplate>
		</asp:Repeater>
	</table>
	<div style="text-align: center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
</body>
</html>
