<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Topic.aspx.cs" Inherits="Admin_Admin_Topic" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="TopicForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>专题管理</th></tr>
	<tr class="tdbg"><td><a href="admin_topicadd.aspx">添加专题</a></td></tr>
</table>
<asp:DataGrid ID="TopicGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemCommand="TopicGrid_ItemCommand" OnItemDataBound="TopicGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:BoundColumn DataField="Topicid" HeaderText="编号" />
		<asp:TemplateColumn HeaderText="专题名称">
			<ItemTemplate><a href="admin_topicedit.aspx?id=<%# Eval("Topicid") %>"><%# Eval("Topic") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="添加时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:TemplateColumn HeaderText="操作">
			<ItemTemplate>
				<a href="admin_topicedit.aspx?id=<%# Eval("Topicid") %>">编辑</a>
				<asp:LinkButton ID="DeleteBtn" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" />
			</ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg"><td align="center"><%= NextPrev %> &nbsp; <%= Pagination %></td></tr>
</table>
</form>
</body>
</html>
