<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/FirstRun.aspx.cs" Inherits="Utility_FirstRun" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="FirstRunForm" runat="server">
<table align="center" cellpadding="4" cellspacing="0" width="600">
	<tr class="tdbg-dark">
		<td align="center"><b>许可协议</b></td>
	</tr>
	<tr>
		<td>
			<p>在使用本软件之前，请仔细阅读以下协议。</p>
			<p>一、本软件按“现状”提供，作者不对使用本软件造成的任何直接或间接损失承担责任。</p>
			<p>二、您可以在遵守本协议的前提下安装和使用本软件，但不得去除或修改本软件的版权信息。</p>
			<p>三、未经激活的软件可能受到使用限制；激活请通过产品激活页面进行。</p>
			<p>四、点击“我同意”即表示您已阅读并接受本协议的全部条款；如不同意，请关闭本页面。</p>
		</td>
	</tr>
	<tr>
		<td align="center"><asp:Button ID="AgreeBtn" runat="server" Text="我同意" OnClick="AgreeBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
