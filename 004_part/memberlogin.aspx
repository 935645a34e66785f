<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/MemberLogin.cs" Inherits="MemberLogin" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<%= LogInfo %>
	<form id="LogForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="400" align="center" class="tdbg">
			<tr><th colspan="2">会员登陆</th></tr>
			<tr>
				<td width="100" align="right">用户名：</td>
				<td><asp:TextBox ID="MemberNameTxt" runat="server" MaxLength="50" />
					<asp:RequiredFieldValidator ID="MemberNameValR" runat="server" Display="Dynamic" ErrorMessage="请输入用户名" /></td>
			</tr>
			<tr>
				<td align="right">密码：</td>
				<td><asp:TextBox ID="MemberPassTxt" runat="server" TextMode="Password" MaxLength="50" />
					<asp:RequiredFieldValidator ID="MemberPassValR" runat="server" Display="Dynamic" ErrorMessage="请输入密码" /></td>
			</tr>
			<tr>
				<td align="right">保存登陆：</td>
				<td><asp:DropDownList ID="KeepLoginDrop" runat="server">
						<asp:ListItem Value="0">不保存</asp:ListItem>
						<asp:ListItem Value="1">保存一天</asp:ListItem>
						<asp:ListItem Value="2">保存一周</asp:ListItem>
						<asp:ListItem Value="3">保存一月</asp:ListItem>
						<asp:ListItem Value="4">保存一年</asp:ListItem>
					</asp:DropDownList></td>
			</tr>
			<tr>
				<td colspan="2" align="center"><asp:Button ID="LoginBtn" runat="server" Text="登陆" OnClick="LoginBtn_Click" />
					&nbsp;<a href="memberreg.aspx">注册新会员</a>&nbsp;<a href="memberlostpass.aspx">忘记密码</a></td>
			</tr>
		</table>
	</form>
</body>
</html>
