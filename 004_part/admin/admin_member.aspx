<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Member.aspx.cs" Inherits="Admin_Admin_Member" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>会员管理</th></tr>
	<tr><td class="tdbg"><%= MemberGroup %> | <a href="admin_memberadd.aspx">添加会员</a>
		<form method="get" action="admin_member.aspx" style="display: inline">　用户名：<input type="text" name="who" size="16" /> <input type="submit" value="搜索" /></form></td></tr>
</table>
<form id="MemberForm" runat="server">
<asp:DataGrid ID="MemberGrid" runat="server" AutoGenerateColumns="False" Width="100%" CellPadding="4" CellSpacing="1" GridLines="None" OnItemCommand="MemberGrid_ItemCommand" OnItemDataBound="MemberGrid_ItemDataBound">
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:BoundColumn DataField="Memberid" HeaderText="编号" />
		<asp:TemplateColumn HeaderText="用户名"><ItemTemplate><a href="admin_memberedit.aspx?id=<%# Eval("Memberid") %><%# UrlParameter %>"><%# Format((string)Eval("MemberName"), 20) %></a></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="会员组"><ItemTemplate><a href="admin_member.aspx?gid=<%# Eval("Groupid") %>"><%# Eval("GroupName") %></a></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="AddNum" HeaderText="发表新闻" />
		<asp:BoundColumn DataField="AddDate" HeaderText="注册时间" />
		<asp:TemplateColumn HeaderText="性别"><ItemTemplate><%# Convert.ToBoolean(Eval("Sex")) ? "男" : "女" %></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="VIP"><ItemTemplate><asp:LinkButton ID="VipBtn" runat="server" CommandName="VIP" Text='<%# Convert.ToBoolean(Eval("Vip")) ? "是" : "否" %>' /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="锁定"><ItemTemplate><asp:LinkButton ID="LockBtn" runat="server" CommandName="Lock" Text='<%# Convert.ToBoolean(Eval("MemberLock")) ? "已锁定" : "正常" %>' /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="操作"><ItemTemplate><asp:LinkButton ID="DeleteBtn" runat="server" CommandName="Delete" Text="删除" /></ItemTemplate></asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
</form>
<p align="center"><%= NextPrev %> <%= Pagination %></p>
</body>
</html>
