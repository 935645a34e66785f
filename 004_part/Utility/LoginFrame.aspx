<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/LoginFrame.aspx.cs" Inherits="Utility_LoginFrame" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body onload="DisplayLogin()">
<asp:PlaceHolder ID="LogPH" runat="server">
	<form action="memberlogin.aspx" method="post">
		<table cellpadding="2" cellspacing="0">
			<tr><td>用户名：</td><td><input name="MemberNameTxt" type="text" size="12" maxlength="50" /></td></tr>
			<tr><td>密&nbsp;&nbsp;码：</td><td><input name="MemberPassTxt" type="password" size="12" maxlength="50" /></td></tr>
			<tr>
				<td>保&nbsp;&nbsp;存：</td>
				<td><select name="KeepLoginDrop">
						<option value="0">不保存</option>
						<option value="1">保存一天</option>
						<option value="2">保存一周</option>
						<option value="3">保存一月</option>
						<option value="4">保存一年</option>
					</select></td>
			</tr>
			<tr><td colspan="2" align="center"><input type="submit" value="登陆" />&nbsp;<a href="memberreg.aspx">注册</a>&nbsp;<a href="memberlostpass.aspx">忘记密码</a></td></tr>
		</table>
	</form>
</asp:PlaceHolder>
<table id="LoginTbl" runat="server" cellpadding="2" cellspacing="0">
	<tr><td>欢迎您，<strong><%= MemberName %></strong></td></tr>
	<tr><td><%= AdminLink %></td></tr>
	<tr><td><%= VipLink %></td></tr>
	<tr><td><a href="membermodify.aspx" target="_blank">修改资料</a>&nbsp;<a href="memberlogout.aspx">退出登陆</a></td></tr>
</table>
</body>
</html>
