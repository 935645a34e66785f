<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_UpFiles.aspx.cs" Inherits="Admin_Admin_UpFiles" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="FilesForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>上传管理</th></tr>
</table>
<asp:DataGrid ID="FilesGrid" runat="server" AutoGenerateColumns="False" Width="100%" CellPadding="4" CellSpacing="1" GridLines="None" OnItemDataBound="FilesGrid_ItemDataBound">
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn><HeaderTemplate><input type="checkbox" onclick="CheckAll(this)" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox ID="FileChk" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="文件名"><ItemTemplate><asp:Literal ID="FileName" runat="server" Text='<%# Eval("FileName") %>' /></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="FileLength" HeaderText="大小（KB）" />
		<asp:BoundColumn DataField="AddDate" HeaderText="上传时间" />
		<asp:BoundColumn DataField="LastTime" HeaderText="最后访问" />
	</Columns>
</asp:DataGrid>
<p align="center"><%= NextPrev %> <%= Pagination %></p>
<p align="center"><asp:Button ID="DeleteBtn" runat="server" Text="删除所选文件" OnClick="DeleteBtn_Click" /></p>
</form>
</body>
</html>
