<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_RemarkEdit.aspx.cs" Inherits="Admin_Admin_RemarkEdit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="RemarkForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">编辑评论</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">评论内容：</td>
		<td>
			<asp:TextBox ID="RemarkBodyTxt" runat="server" TextMode="MultiLine" Columns="60" Rows="6" />
			<asp:RequiredFieldValidator ID="RemarkBodyValR" runat="server" ControlToValidate="RemarkBodyTxt" Display="Dynamic" ErrorMessage="请输入评论内容" />
		</td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="RemarkEditBtn" runat="server" Text="修改" OnClick="RemarkEditBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
