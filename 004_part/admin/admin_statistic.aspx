<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/statistic.aspx.cs" Inherits="Admin_Admin_Statistic" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>站点统计</th></tr>
	<tr><td class="tdbg"><%= StatisticInfo %></td></tr>
</table>
<asp:DataGrid ID="StatisticGrid" runat="server" AutoGenerateColumns="False" Width="100%" CellPadding="4" CellSpacing="1" GridLines="None" OnItemDataBound="StatisticGrid_ItemDataBound">
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="访问时间"><ItemTemplate><%# Eval("AccessTime") %></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="来访地址"><ItemTemplate><%# Eval("Address") %></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="访问页面"><ItemTemplate><%# Format((string)Eval("AccessPage"), 60) %></ItemTemplate></asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<p align="center"><%= NextPrev %> <%= Pagination %></p>
</body>
</html>
