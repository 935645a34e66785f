<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Error.aspx.cs" Inherits="Admin_Admin_Error" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="400" align="center" cellpadding="4" cellspacing="1">
	<tr><th>错误信息</th></tr>
	<tr><td align="center"><%= RunError %></td></tr>
</table>
<p align="center"><asp:Literal ID="CopyRight" runat="server" Visible="false" /></p>
</body>
</html>
