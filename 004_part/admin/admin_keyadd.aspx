<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_KeyAdd.aspx.cs" Inherits="Admin_Admin_KeyAdd" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="KeyForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">添加关键字</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">关键字：</td>
		<td>
			<asp:TextBox ID="KeyNameTxt" runat="server" Columns="30" MaxLength="50" />
			<asp:RequiredFieldValidator ID="KeyNameValR" runat="server" ControlToValidate="KeyNameTxt" Display="Dynamic" ErrorMessage="请输入关键字" />
			<asp:RegularExpressionValidator ID="KeyNameValRE" runat="server" ControlToValidate="KeyNameTxt" ValidationExpression="[\D].+" Display="Dynamic" ErrorMessage="关键字至少两个字符，且不能以数字开头" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">链接地址：</td>
		<td>
			<asp:TextBox ID="KeyUrlTxt" runat="server" Columns="60" MaxLength="255" />
			<asp:RegularExpressionValidator ID="KeyUrlValRE" runat="server" ControlToValidate="KeyUrlTxt" ValidationExpression="http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?" Display="Dynamic" ErrorMessage="请输入正确的网址" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">提示文字：</td>
		<td><asp:TextBox ID="KeyAltTxt" runat="server" Columns="60" MaxLength="100" /></td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="KeyAddBtn" runat="server" Text="添加" OnClick="KeyAddBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
