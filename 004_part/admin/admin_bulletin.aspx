<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Bulletin.aspx.cs" Inherits="Admin_Admin_Bulletin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="BulletinForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>公告管理</th></tr>
	<tr class="tdbg"><td><a href="admin_bulletinadd.aspx">添加公告</a></td></tr>
</table>
<asp:DataGrid ID="BulletinGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="BulletinGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="BulletinChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="公告标题">
			<ItemTemplate><a href="admin_bulletinedit.aspx?id=<%# Eval("Bulletinid") %>"><%# Eval("BulletinTitle") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="发布人">
			<ItemTemplate><%# Eval("MemberName") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="发布日期">
			<ItemTemplate><%# Eval("AddDate", "{0:d}") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="截止日期">
			<ItemTemplate><%# Eval("EndDate", "{0:d}") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="已过期">
			<ItemTemplate><%# GetEnd(Eval("EndDate")) %></ItemTemplate>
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
