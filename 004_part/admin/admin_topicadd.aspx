<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/topicadd.aspx.cs" Inherits="Admin_Admin_TopicAdd" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="TopicForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">添加专题</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">专题名称：</td>
		<td>
			<asp:TextBox ID="TopicTxt" runat="server" Columns="40" MaxLength="100" />
			<asp:RequiredFieldValidator ID="TopicValR" runat="server" ControlToValidate="TopicTxt" Display="Dynamic" ErrorMessage="请输入专题名称" />
		</td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="TopicAddBtn" runat="server" Text="添加" OnClick="TopicAddBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
