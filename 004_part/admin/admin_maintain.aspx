<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Maintain.aspx.cs" Inherits="Admin_Admin_Maintain" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="MaintainForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="2">系统维护</th></tr>
	<tr class="tdbg"><td width="160" align="right">站点状态：</td><td>当前站点：<%= StateInfo %></td></tr>
	<tr class="tdbg"><td align="right">关闭站点时的提示信息：</td><td><asp:TextBox ID="MessageTxt" runat="server" TextMode="MultiLine" Rows="4" Width="400" /><br />
		<asp:Button ID="CloseBtn" runat="server" Text="关闭" OnClick="CloseBtn_Click" />站点</td></tr>
	<tr class="tdbg"><td align="right">压缩数据库：</td><td>数据库大小：<%= DataBaseSize %>
		<asp:Button ID="CompressBtn" runat="server" Text="压缩数据库" OnClick="CompressBtn_Click" /></td></tr>
	<tr class="tdbg"><td align="right">更新缓存：</td><td><asp:Button ID="UpdateCacheBtn" runat="server" Text="更新缓存" OnClick="UpdateCacheBtn_Click" /></td></tr>
	<tr class="tdbg"><td align="right">更新静态页面：</td><td><asp:Button ID="UpdateHtmlBtn" runat="server" Text="更新静态页面" OnClick="UpdateHtmlBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
