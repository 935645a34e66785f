<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/navigatemap.aspx.cs" Inherits="NavigateMap" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<%@ Register TagPrefix="UC" TagName="MapTree" Src="~/Controls/MapTree.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr><td><b>网站地图</b></td></tr>
    <tr><td><UC:MapTree ID="UC_MapTree" runat="server" /></td></tr>
</table>
</body>
</html>
