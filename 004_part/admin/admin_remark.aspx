<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Remark.aspx.cs" Inherits="Admin_Admin_Remark" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="RemarkForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>评论管理</th></tr>
</table>
<asp:DataGrid ID="RemarkGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="RemarkGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="RemarkChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="评论内容">
			<ItemTemplate><a href="admin_remarkedit.aspx?id=<%# Eval("Remarkid") %>"><%# Format(Eval("RemarkBody").ToString(), 40) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="评论者">
			<ItemTemplate><%# Format(Eval("MemberName").ToString(), 20) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="MemberIP" HeaderText="IP" />
		<asp:BoundColumn DataField="AddTime" HeaderText="时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:TemplateColumn HeaderText="新闻">
			<ItemTemplate><a href="../shownews.aspx?id=<%# Eval("Articleid") %>" target="_blank">查看</a></ItemTemplate>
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
