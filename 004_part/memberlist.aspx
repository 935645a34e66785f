<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/memberlist.aspx.cs" Inherits="MemberList" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<table cellpadding="4" cellspacing="0" width="760" align="center">
		<tr>
			<td><%= MemberGroup %></td>
			<td align="right">
				<form action="memberlist.aspx" method="get">
					查找会员：<input name="who" type="text" size="16" maxlength="50" /> <input type="submit" value="查找" />
				</form>
			</td>
		</tr>
	</table>
	<asp:DataGrid ID="MemberGrid" runat="server" OnItemDataBound="MemberGrid_ItemDataBound" Width="760" HorizontalAlign="Center" CellPadding="4" CellSpacing="1">
		<HeaderStyle CssClass="tdbg-dark" HorizontalAlign="Center" />
		<ItemStyle CssClass="tdbg" />
		<Columns>
			<asp:TemplateColumn HeaderText="用户名">
				<ItemTemplate><a href="memberprofile.aspx?id=<%# Eval("Memberid") %>" target="_blank"><%# Eval("MemberName") %></a></ItemTemplate>
			</asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="性别">
				<ItemTemplate><%# Convert.ToBoolean(Eval("Sex")) ? "男" : "女" %></ItemTemplate>
			</asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="电子邮件">
				<ItemTemplate><%# GetEmail(Eval("Email") as string, Convert.ToBoolean(Eval("HideEmail")), 24) %></ItemTemplate>
			</asp:TemplateColumn>
			<asp:BoundColumn DataField="GroupName" HeaderText="会员组" />
			<asp:TemplateColumn HeaderText="VIP">
				<ItemTemplate><%# Convert.ToBoolean(Eval("Vip")) ? "是" : "否" %></ItemTemplate>
			</asp:TemplateColumn>
			<asp:BoundColumn DataField="LogTimes" HeaderText="登陆次数" />
			<asp:BoundColumn DataField="AddDate" HeaderText="注册日期" DataFormatString="{0:yyyy-MM-dd}" />
		</Columns>
	</asp:DataGrid>
	<div style="text-align: center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
</body>
</html>
