<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/ProductReg.aspx.cs" Inherits="Utility_ProductReg" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="ProductRegForm" runat="server">
<table align="center" cellpadding="4" cellspacing="0" width="600">
	<tr class="tdbg-dark">
		<td colspan="2" align="center"><b>产品激活</b></td>
	</tr>
	<tr>
		<td valign="top" width="100">序列号：</td>
		<td><textarea id="CopyTxt" runat="server" cols="60" rows="4" readonly="readonly"></textarea></td>
	</tr>
	<tr>
		<td>激活码：</td>
		<td><asp:TextBox ID="ActivationTxt" runat="server" Columns="60" /></td>
	</tr>
	<tr>
		<td colspan="2" align="center"><asp:Button ID="ActivationBtn" runat="server" Text="激活" OnClick="ActivationBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
