<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_LinkAdd.aspx.cs" Inherits="Admin_Admin_LinkAdd" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="LinkForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">添加友情链接</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">网站名称：</td>
		<td>
			<asp:TextBox ID="LinkNameTxt" runat="server" Columns="30" MaxLength="50" />
			<asp:RequiredFieldValidator ID="LinkNameValR" runat="server" ControlToValidate="LinkNameTxt" Display="Dynamic" ErrorMessage="请输入网站名称" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">网站地址：</td>
		<td>
			<asp:TextBox ID="LinkUrlTxt" runat="server" Columns="60" MaxLength="255" />
			<asp:RegularExpressionValidator ID="LinkUrlValRE" runat="server" ControlToValidate="LinkUrlTxt" ValidationExpression="http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?" Display="Dynamic" ErrorMessage="请输入正确的网址" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">Logo地址：</td>
		<td><asp:TextBox ID="LinkLogoTxt" runat="server" Columns="60" MaxLength="255" />（88×31，可不填）</td>
	</tr>
	<tr class="tdbg">
		<td align="right">网站简介：</td>
		<td>
			<asp:TextBox ID="LinkRemarkTxt" runat="server" TextMode="MultiLine" Columns="60" Rows="4" />
			<asp:RequiredFieldValidator ID="LinkRemarkValR" runat="server" ControlToValidate="LinkRemarkTxt" Display="Dynamic" ErrorMessage="请输入网站简介" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">属性：</td>
		<td><asp:CheckBox ID="LinkIndexChk" runat="server" Text="在首页显示" /></td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="LinkAddBtn" runat="server" Text="添加" OnClick="LinkAddBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
