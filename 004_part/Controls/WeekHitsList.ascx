<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_WeekHitsList" %>
<asp:Literal ID="NoWeekHitsLit" runat="server" Text="本周暂无文章" />
<asp:Repeater ID="ArticleRpt" runat="server">
	<HeaderTemplate><ol></HeaderTemplate>
	<ItemTemplate>
		<li><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 14, Convert.ToBoolean(Eval("HighLight"))) %></li>
	</ItemTemplate>
	<FooterTemplate></ol></FooterTemplate>
</asp:Repeater>
