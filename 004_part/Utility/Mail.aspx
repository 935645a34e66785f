<%@ Page Language="C#" AutoEventWireup="true" Inherits="Utility_Mail" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<form id="MailSendForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="100%" class="tdbg">
			<tr><th colspan="2">推荐给朋友</th></tr>
			<tr>
				<td width="100" align="right">您的名字：</td>
				<td><asp:TextBox ID="UserNameTxt" runat="server" MaxLength="50" />
					<asp:RequiredFieldValidator ID="UserNameValR" runat="server" Display="Dynamic" ErrorMessage="请输入您的名字" /></td>
			</tr>
			<tr>
				<td align="right">您的邮箱：</td>
				<td><asp:TextBox ID="MailFromTxt" runat="server" MaxLength="100" />
					<asp:RequiredFieldValidator ID="MailFromValR" runat="server" Display="Dynamic" ErrorMessage="请输入您的邮箱" />
					<asp:RegularExpressionValidator ID="MailFromValRE" runat="server" Display="Dynamic" ErrorMessage="邮箱格式不正确" /></td>
			</tr>
			<tr>
				<td align="right">朋友的邮箱：</td>
				<td><asp:TextBox ID="MailToTxt" runat="server" TextMode="MultiLine" Rows="3" Columns="30" />
					<asp:RequiredFieldValidator ID="MailToValR" runat="server" Display="Dynamic" ErrorMessage="请输入朋友的邮箱" /><br />多个邮箱请用逗号分隔</td>
			</tr>
			<tr><td colspan="2" align="center"><asp:Button ID="MailSendBtn" runat="server" Text="发送" OnClick="MailSendBtn_Click" /></td></tr>
		</table>
	</form>
</body>
</html>
