<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Admin_Logout" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body onload="Clock()">
<table width="360" align="center" cellpadding="4" cellspacing="1">
	<tr><th>管理员注销</th></tr>
	<tr><td align="center"><p>您已退出后台管理。</p>
		<p><span id="Rest">5</span> 秒后返回<a href="../index.aspx">网站首页</a>。</p></td></tr>
</table>
<p align="center"><asp:Literal ID="CopyRight" runat="server" Visible="false" /></p>
</body>
</html>
