<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Login.aspx.cs" Inherits="Admin_Admin_Login" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="LoginForm" runat="server">
<table width="360" align="center" cellpadding="4" cellspacing="1">
	<tr><th colspan="2">管理员登陆</th></tr>
	<tr>
		<td align="right">用户名：</td>
		<td><asp:TextBox ID="AdminNameTxt" runat="server" MaxLength="50" Width="150" />
			<asp:RequiredFieldValidator ID="AdminNameValR" runat="server" ControlToValidate="AdminNameTxt" Display="Dynamic" ErrorMessage="*" /></td>
	</tr>
	<tr>
		<td align="right">密　码：</td>
		<td><asp:TextBox ID="AdminPwdTxt" runat="server" TextMode="Password" MaxLength="50" Width="150" />
			<asp:RequiredFieldValidator ID="AdminPwdValR" runat="server" ControlToValidate="AdminPwdTxt" Display="Dynamic" ErrorMessage="*" /></td>
	</tr>
	<tr>
		<td align="right">验证码：</td>
		<td><asp:TextBox ID="ValidateTxt" runat="server" MaxLength="4" Width="60" />
			<img src="../Utility/VerifyImg.aspx" alt="验证码" align="absmiddle" />
			<asp:RequiredFieldValidator ID="ValidateValR" runat="server" ControlToValidate="ValidateTxt" Display="Dynamic" ErrorMessage="*" /></td>
	</tr>
	<tr><td colspan="2" align="center"><asp:Button ID="LoginBtn" runat="server" Text="登陆" OnClick="LoginBtn_Click" /></td></tr>
</table>
<p align="center"><asp:Literal ID="CopyRight" runat="server" Visible="false" /></p>
</form>
</body>
</html>
