<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/pollview.aspx.cs" Inherits="PollView" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<form method="post" action="pollview.aspx">
<table width="500" align="center" cellpadding="4" cellspacing="0">
    <tr><td><b><%= PollTitle %></b></td></tr>
    <tr><td><%= VoteItems %></td></tr>
    <tr><td align="center"><%= VoteSum %></td></tr>
    <tr><td align="center"><%= VoteTip %></td></tr>
</table>
</form>
</body>
</html>
