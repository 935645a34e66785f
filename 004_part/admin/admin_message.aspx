<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Message.aspx.cs" Inherits="Admin_Admin_Message" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="MessageForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>网站留言管理</th></tr>
</table>
<asp:DataGrid ID="MessageGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="MessageGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="MessageChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="标题">
			<ItemTemplate><%# Format(Eval("Title").ToString(), 20) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="内容">
			<ItemTemplate><%# Format(Eval("Content").ToString(), 50) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="留言人">
			<ItemTemplate><a href="mailto:<%# Eval("CallerEmail") %>"><%# Eval("Caller") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="IP">
			<ItemTemplate><%# Eval("CallerIP") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="留言时间">
			<ItemTemplate><%# Eval("AddTime") %></ItemTemplate>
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
