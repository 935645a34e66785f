<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_BulletinEdit.aspx.cs" Inherits="Admin_Admin_BulletinEdit" ValidateRequest="false" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="BulletinForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">编辑公告</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">公告标题：</td>
		<td>
			<asp:TextBox ID="BulletinTitleTxt" runat="server" Columns="60" MaxLength="100" />
			<asp:RequiredFieldValidator ID="BulletinTitleValR" runat="server" ControlToValidate="BulletinTitleTxt" Display="Dynamic" ErrorMessage="请输入公告标题" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">截止日期：</td>
		<td>
			<asp:TextBox ID="EndDateTxt" runat="server" Columns="12" /> （原截止日期：<%= EndDate %>）
			<asp:RequiredFieldValidator ID="EndDateValR" runat="server" ControlToValidate="EndDateTxt" Display="Dynamic" ErrorMessage="请输入截止日期" />
			<asp:CompareValidator ID="EndDateValC" runat="server" ControlToValidate="EndDateTxt" Operator="DataTypeCheck" Type="Date" Display="Dynamic" ErrorMessage="日期格式不正确" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">公告内容：</td>
		<td>
			<FTB:FreeTextBox ID="BulletinBodyTxt" runat="server" />
			<asp:RequiredFieldValidator ID="BulletinBodyValR" runat="server" ControlToValidate="BulletinBodyTxt" Display="Dynamic" ErrorMessage="请输入公告内容" />
		</td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="BulletinEditBtn" runat="server" Text="修改" OnClick="BulletinEditBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
