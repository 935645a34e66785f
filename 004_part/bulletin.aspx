<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Bulletin.aspx.cs" Inherits="Bulletin" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr><td align="center"><h2><%= BulletinTitle %></h2></td></tr>
    <tr><td align="center" class="time">发布人：<%= MemberName %>&nbsp; 发布日期：<%= AddDate %>&nbsp; 有效期至：<%= EndDate %></td></tr>
    <tr><td><%= BulletinBody %></td></tr>
</table>
</body>
</html>
