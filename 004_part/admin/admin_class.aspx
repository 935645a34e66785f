<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Class.aspx.cs" Inherits="Admin_Admin_Class" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="ClassForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>分类管理</th></tr>
	<tr class="tdbg"><td><a href="admin_classadd.aspx">添加分类</a></td></tr>
</table>
<asp:DataGrid ID="ClassGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemCommand="ClassGrid_ItemCommand" OnItemDataBound="ClassGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="分类名称">
			<ItemTemplate><%# Eval("ImgTree") %> <a href="admin_article.aspx?id=<%# Eval("Classid") %>"><%# Eval("ClassName") %></a><%# Convert.ToBoolean(Eval("CanAdd")) ? "" : "(×)" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="排序">
			<ItemTemplate>
				<asp:LinkButton ID="OrderUpBtn" runat="server" CommandName="OrderUp" Text="上移" CausesValidation="false" />
				<asp:LinkButton ID="OrderDownBtn" runat="server" CommandName="OrderDown" Text="下移" CausesValidation="false" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="操作">
			<ItemTemplate>
				<a href="admin_classedit.aspx?id=<%# Eval("Classid") %>">编辑</a>
				<asp:LinkButton ID="DeleteBtn" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" />
			</ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg">
		<td>
			<asp:Button ID="InitBtn" runat="server" Text="初始化分类信息" OnClick="InitBtn_Click" />
			<asp:Button ID="UpdateHtmlBtn" runat="server" Text="删除分类静态页面" OnClick="UpdateHtmlBtn_Click" />
		</td>
	</tr>
</table>
</form>
</body>
</html>
