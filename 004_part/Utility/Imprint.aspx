<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Imprint.aspx.cs" Inherits="Utility_Imprint" %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<asp:Literal ID="VersionLit" runat="server" /><br />
	<asp:Literal ID="CopyRightLit" runat="server" />
</body>
</html>
