<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Key.aspx.cs" Inherits="Admin_Admin_Key" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="KeyForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>关键字管理</th></tr>
	<tr class="tdbg"><td><a href="admin_keyadd.aspx">添加关键字</a></td></tr>
</table>
<asp:DataGrid ID="KeyGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="KeyGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="KeyChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="关键字">
			<ItemTemplate><a href="admin_keyedit.aspx?id=<%# Eval("Keyid") %>"><%# Format(Eval("KeyName").ToString(), 20) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="链接地址">
			<ItemTemplate><%# Format(Eval("KeyUrl").ToString(), 50) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="提示文字">
			<ItemTemplate><%# Format(Eval("KeyAlt").ToString(), 30) %></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg">
		<td>
			<input type="checkbox" id="CheckAllChk" onclick="CheckAll(this)" /><label for="CheckAllChk">全选</label>
			<asp:Button ID="DeleteBtn" runat="server" Text="删除" OnClick="DeleteBtn_Click" />
		</td>
	</tr>
	<tr class="tdbg"><td align="center"><%= NextPrev %> &nbsp; <%= Pagination %></td></tr>
</table>
</form>
</body>
</html>
