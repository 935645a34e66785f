<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Admin_Link" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="TableForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>友情链接管理</th></tr>
	<tr class="tdbg"><td><a href="admin_linkadd.aspx">添加友情链接</a></td></tr>
</table>
<asp:DataGrid ID="LinkGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="LinkGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="LinkChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="网站名称">
			<ItemTemplate><a href="admin_linkedit.aspx?id=<%# Eval("Linkid") %>"><%# Eval("LinkName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="网站地址">
			<ItemTemplate><a href="<%# Eval("LinkUrl") %>" target="_blank"><%# Eval("LinkUrl") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Logo">
			<ItemTemplate><%# GetLogo(Eval("LinkLogo")) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="网站简介">
			<ItemTemplate><%# Eval("LinkRemark") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="提交人">
			<ItemTemplate><a href="admin_memberedit.aspx?id=<%# Eval("Memberid") %>"><%# Eval("MemberName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="已审核">
			<ItemTemplate><%# Convert.ToBoolean(Eval("LinkPassed")) ? "是" : "<span style='color: Red'>否</span>" %></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg">
		<td>
			<input type="checkbox" id="CheckAllChk" onclick="CheckAll(this)" /><label for="CheckAllChk">全选</label>
			<asp:Button ID="LinkChkBtn" runat="server" Text="审核通过" OnClick="LinkChkBtn_Click" />
			<asp:Button ID="DeleteBtn" runat="server" Text="删除" OnClick="DeleteBtn_Click" />
		</td>
	</tr>
	<tr class="tdbg"><td align="center"><%= NextPrev %> &nbsp; <%= Pagination %></td></tr>
</table>
</form>
</body>
</html>
