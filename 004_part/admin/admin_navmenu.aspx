<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/NavMenu.aspx.cs" Inherits="Admin_Admin_NavMenu" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="NavMenuForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>导航菜单管理</th></tr>
	<tr class="tdbg"><td><a href="admin_navmenuadd.aspx">添加导航菜单</a></td></tr>
</table>
<asp:DataGrid ID="NavMenuTable" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemCommand="NavMenuTable_ItemCommand" OnItemDataBound="NavMenuTable_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="菜单名称">
			<ItemTemplate><a href="admin_navmenuedit.aspx?id=<%# Eval("Menuid") %>"><%# Eval("MenuName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="提示文字">
			<ItemTemplate><%# Eval("MenuAlt") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="排序">
			<ItemTemplate>
				<asp:LinkButton ID="OrderUpBtn" runat="server" CommandName="OrderUp" Text="上移" CausesValidation="false" />
				<asp:LinkButton ID="OrderDownBtn" runat="server" CommandName="OrderDown" Text="下移" CausesValidation="false" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="操作">
			<ItemTemplate>
				<a href="admin_navmenuedit.aspx?id=<%# Eval("Menuid") %>">编辑</a>
				<asp:LinkButton ID="DeleteBtn" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" />
			</ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
