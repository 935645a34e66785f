<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_ArticleMove.aspx.cs" Inherits="Admin_Admin_ArticleMove" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="MoveForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>新闻转移</th></tr>
	<tr class="tdbg">
		<td>
			将 <asp:DropDownList ID="OldClassDrop" runat="server" /> 的全部新闻转移到 <asp:DropDownList ID="NewClassDrop" runat="server" />
			<asp:Button ID="MoveBtn" runat="server" Text="转移" OnClick="MoveBtn_Click" />
		</td>
	</tr>
</table>
</form>
</body>
</html>
