<%@ Page Language="C#" AutoEventWireup="true" Inherits="MemberLostPass" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<form id="NewPassForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="500" align="center" class="tdbg">
			<tr><th colspan="2">找回密码</th></tr>
			<tr>
				<td width="120" align="right">电子邮件：</td>
				<td><asp:TextBox ID="EmailTxt" runat="server" MaxLength="100" />
					<input id="EmailBtn" type="button" value="下一步" onclick="ExecuteValidate()" /></td>
			</tr>
			<tr>
				<td align="right">密码提示问题：</td>
				<td><asp:Label ID="QuestionLbl" runat="server" /></td>
			</tr>
			<tr>
				<td align="right">问题答案：</td>
				<td><asp:TextBox ID="AnswerTxt" runat="server" MaxLength="100" />
					<input id="AnswerBtn" type="button" value="下一步" disabled="disabled" onclick="ExecuteValidate()" /></td>
			</tr>
			<tr>
				<td align="right">新密码：</td>
				<td><asp:TextBox ID="NewPassTxt" runat="server" TextMode="Password" MaxLength="50" />
					<asp:Button ID="NewPassBtn" runat="server" Text="确定" OnClick="NewPassBtn_Click" /></td>
			</tr>
		</table>
	</form>
</body>
</html>
