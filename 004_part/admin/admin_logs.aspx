<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Admin_Logs" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="TableForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>管理日志</th></tr>
</table>
<asp:DataGrid ID="LogsGrid" runat="server" AutoGenerateColumns="False" Width="100%" CellPadding="4" CellSpacing="1" GridLines="None" OnItemDataBound="LogsGrid_ItemDataBound">
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn><HeaderTemplate><input type="checkbox" onclick="CheckAll(this)" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox ID="LogChk" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="Logid" HeaderText="编号" />
		<asp:BoundColumn DataField="MemberName" HeaderText="管理员" />
		<asp:BoundColumn DataField="LogContent" HeaderText="操作" />
		<asp:BoundColumn DataField="ExecuteTime" HeaderText="时间" />
	</Columns>
</asp:DataGrid>
<p align="center"><%= NextPrev %> <%= Pagination %></p>
<p align="center"><asp:Button ID="DeleteBtn" runat="server" Text="删除所选日志" OnClick="DeleteBtn_Click" />
	<asp:Button ID="DeleteAllBtn" runat="server" Text="清空日志" OnClick="DeleteAllBtn_Click" />（只删除一天前的日志）</p>
</form>
</body>
</html>
