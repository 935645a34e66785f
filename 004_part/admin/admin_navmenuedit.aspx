<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/NavMenuEdit.aspx.cs" Inherits="Admin_Admin_NavMenuEdit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="NavMenuForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">修改导航菜单</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">所属菜单：</td>
		<td><asp:DropDownList ID="MenuTypeDrop" runat="server" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">菜单名称：</td>
		<td>
			<asp:TextBox ID="MenuNameTxt" runat="server" Columns="30" MaxLength="50" />
			<asp:RequiredFieldValidator ID="MenuNameValR" runat="server" ControlToValidate="MenuNameTxt" Display="Dynamic" ErrorMessage="请输入菜单名称" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">链接地址：</td>
		<td>
			<asp:TextBox ID="MenuUrlTxt" runat="server" Columns="60" MaxLength="255" />
			<asp:CheckBox ID="TargetChk" runat="server" Text="在新窗口打开" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">提示文字：</td>
		<td><asp:TextBox ID="MenuAltTxt" runat="server" Columns="60" MaxLength="100" /></td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="MenuEditBtn" runat="server" Text="修改" OnClick="MenuEditBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
