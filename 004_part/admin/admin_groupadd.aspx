<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/GroupAdd.aspx.cs" Inherits="Admin_Admin_GroupAdd" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="GroupAddForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="2">添加会员组</th></tr>
	<tr class="tdbg"><td width="140" align="right">会员组名称：</td><td><asp:TextBox ID="GroupNameTxt" runat="server" MaxLength="50" Width="200" />
		<asp:RequiredFieldValidator ID="GroupNameValR" runat="server" ControlToValidate="GroupNameTxt" Display="Dynamic" ErrorMessage="请输入会员组名称" /></td></tr>
	<tr class="tdbg"><td align="right">管理权限：</td><td>
		<asp:CheckBox ID="ArticleChk" runat="server" Text="新闻管理" /><br />
		<asp:CheckBox ID="BulletinChk" runat="server" Text="公告/调查管理" /><br />
		<asp:CheckBox ID="ClassChk" runat="server" Text="分类管理" /><br />
		<asp:CheckBox ID="MemberChk" runat="server" Text="会员管理" /><br />
		<asp:CheckBox ID="LinkChk" runat="server" Text="友情链接管理" /><br />
		<asp:CheckBox ID="MaintainChk" runat="server" Text="系统维护" /></td></tr>
	<tr><td colspan="2" align="center"><asp:Button ID="GroupAddBtn" runat="server" Text="添加" OnClick="GroupAddBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
