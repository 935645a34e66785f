<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/PollAdd.aspx.cs" Inherits="Admin_Admin_PollAdd" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="PollForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">添加投票</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">投票主题：</td>
		<td>
			<asp:TextBox ID="VoteTitleTxt" runat="server" Columns="60" MaxLength="100" />
			<asp:RequiredFieldValidator ID="VoteTitleValR" runat="server" ControlToValidate="VoteTitleTxt" Display="Dynamic" ErrorMessage="请输入投票主题" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">投票选项：<br />（每行一项）</td>
		<td>
			<asp:TextBox ID="VoteItemsTxt" runat="server" TextMode="MultiLine" Columns="60" Rows="8" />
			<asp:RequiredFieldValidator ID="VoteItemsValR" runat="server" ControlToValidate="VoteItemsTxt" Display="Dynamic" ErrorMessage="请输入投票选项" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">属性：</td>
		<td>
			<asp:CheckBox ID="MultipleChk" runat="server" Text="多选" />
			<asp:CheckBox ID="InIndexChk" runat="server" Text="在首页显示" />
			<asp:CheckBox ID="CanViewChk" runat="server" Text="未投票可查看结果" />
		</td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="PollAddBtn" runat="server" Text="添加" OnClick="PollAddBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
