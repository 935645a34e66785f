<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Main.aspx.cs" Inherits="Admin_Admin_Main" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>系统管理</th></tr>
	<tr><td class="tdbg">欢迎您，<%= MemberName %>。<%= AdminLevel %></td></tr>
</table>
<br />
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="4">服务器信息</th></tr>
	<tr class="tdbg"><td>操作系统：</td><td><%= ServerOS %></td><td>CPU个数：</td><td><%= CpuSum %></td></tr>
	<tr class="tdbg"><td>CPU类型：</td><td><%= CpuType %></td><td>服务器软件：</td><td><%= ServerSoft %></td></tr>
	<tr class="tdbg"><td>计算机名：</td><td><%= MachineName %></td><td>服务器名：</td><td><%= ServerName %></td></tr>
	<tr class="tdbg"><td>站点物理路径：</td><td><%= ServerPath %></td><td>.NET版本：</td><td><%= ServerNet %></td></tr>
	<tr class="tdbg"><td>服务器时区：</td><td><%= ServerArea %></td><td>脚本超时时间：</td><td><%= ServerTimeOut %></td></tr>
	<tr class="tdbg"><td>开机运行时长（小时）：</td><td><%= ServerStart %></td><td>进程开始时间：</td><td><%= PrStart %></td></tr>
	<tr class="tdbg"><td>ASP.NET占用内存：</td><td><%= AspNetN %></td><td>ASP.NET占用CPU（秒）：</td><td><%= AspNetCpu %></td></tr>
	<tr class="tdbg"><td>Session总数：</td><td><%= ServerSessions %></td><td>Application总数：</td><td><%= ServerApp %></td></tr>
	<tr class="tdbg"><td>缓存对象数：</td><td><%= ServerCache %></td><td>应用程序占用内存：</td><td><%= ServerAppN %></td></tr>
	<tr class="tdbg"><td>FSO组件：</td><td><%= ServerFso %></td><td>页面执行时间（毫秒）：</td><td><%= RunTime %></td></tr>
</table>
<br />
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th>系统公告</th></tr>
	<tr><td class="tdbg"><asp:Literal ID="BulletinLit" runat="server" Visible="false" /></td></tr>
</table>
<br />
<asp:Literal ID="VersionTxt" runat="server" Visible="false" />
</body>
</html>
