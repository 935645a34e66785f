<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/StyleConfig.aspx.cs" Inherits="Utility_StyleConfig" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<form id="StyleForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="100%" class="tdbg">
			<tr><th colspan="2">高级样式设置（每天使用不同的样式表）</th></tr>
			<tr><td width="80" align="right">星期日：</td><td><asp:TextBox ID="SundayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期一：</td><td><asp:TextBox ID="MondayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期二：</td><td><asp:TextBox ID="TuesdayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期三：</td><td><asp:TextBox ID="WednesdayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期四：</td><td><asp:TextBox ID="ThursdayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期五：</td><td><asp:TextBox ID="FridayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td align="right">星期六：</td><td><asp:TextBox ID="SaturdayStyleTxt" runat="server" Columns="40" /></td></tr>
			<tr><td colspan="2" align="center"><asp:Button ID="AdvancedStyleBtn" runat="server" Text="保存" OnClick="AdvancedStyleBtn_Click" />
				<input type="button" value="关闭" onclick="window.close()" /></td></tr>
		</table>
		<div style="text-align: center"><asp:Literal ID="CopyRightLit" runat="server" Visible="false" /></div>
	</form>
</body>
</html>
