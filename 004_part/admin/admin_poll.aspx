<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Poll.aspx.cs" Inherits="Admin_Admin_Poll" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="PollForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>投票管理</th></tr>
	<tr class="tdbg"><td><a href="admin_polladd.aspx">添加投票</a></td></tr>
</table>
<asp:DataGrid ID="PollGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="PollGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="PollChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="投票主题">
			<ItemTemplate><a href="admin_polledit.aspx?id=<%# Eval("Voteid") %>"><%# Eval("VoteTitle") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="总票数">
			<ItemTemplate><%# Eval("VoteNum") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="多选">
			<ItemTemplate><%# Convert.ToBoolean(Eval("Multiple")) ? "是" : "否" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="首页显示">
			<ItemTemplate><%# Convert.ToBoolean(Eval("inIndex")) ? "是" : "否" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="未投票可查看结果">
			<ItemTemplate><%# Convert.ToBoolean(Eval("CanView")) ? "是" : "否" %></ItemTemplate>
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
