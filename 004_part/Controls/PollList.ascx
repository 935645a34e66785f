<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_PollList" %>
<asp:Literal ID="NoPollLit" runat="server" Text="暂无调查" />
<asp:DataList ID="VoteItemsList" runat="server" Width="100%">
	<ItemTemplate>
		<form action="pollview.aspx" method="post" target="_blank">
			<b><%# Eval("VoteTitle") %></b><%# Convert.ToBoolean(Eval("Multiple")) ? "（多选）" : null %><br />
			<%# Eval("VoteItems") %>
			<input type="submit" value="投票" />&nbsp;<a href="pollview.aspx?id=<%# Eval("Voteid") %>&amp;poll=view" target="_blank">查看结果</a>
		</form>
	</ItemTemplate>
</asp:DataList>
