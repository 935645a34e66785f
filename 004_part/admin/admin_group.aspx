<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Group.aspx.cs" Inherits="Admin_Admin_Group" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>会员组管理</th></tr>
	<tr><td class="tdbg"><a href="admin_groupadd.aspx">添加会员组</a></td></tr>
</table>
<form id="GroupForm" runat="server">
<asp:DataGrid ID="GroupGrid" runat="server" AutoGenerateColumns="False" Width="100%" CellPadding="4" CellSpacing="1" GridLines="None" OnItemCommand="GroupGrid_ItemCommand" OnItemDataBound="GroupGrid_ItemDataBound">
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:BoundColumn DataField="Groupid" HeaderText="编号" />
		<asp:TemplateColumn HeaderText="会员组"><ItemTemplate><a href="admin_groupedit.aspx?id=<%# Eval("Groupid") %>"><%# Eval("GroupName") %></a></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="成员数"><ItemTemplate><a href="admin_member.aspx?gid=<%# Eval("Groupid") %>"><%# Eval("MemberNum") %></a></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="操作"><ItemTemplate><asp:LinkButton ID="DeleteBtn" runat="server" CommandName="Delete" Text="删除" /></ItemTemplate></asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
</form>
<p align="center"><%= NextPrev %> <%= Pagination %></p>
</body>
</html>
