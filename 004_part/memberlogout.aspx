<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/MemberLogout.cs" Inherits="MemberLogout" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body onload="Clock()">
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<div style="width: 100%; text-align: center; color: Green; margin: 10px">
		您已退出登陆，<span id="Rest">5</span> 秒后返回<a href="index.aspx">网站首页</a>。
	</div>
</body>
</html>
