<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_LogoList" %>
<asp:Literal ID="NoLogoLit" runat="server" Text="暂无友情链接" />
<asp:DataList ID="LogoList" runat="server" RepeatColumns="8" RepeatDirection="Horizontal" ItemStyle-HorizontalAlign="Center">
	<ItemTemplate><%# GetLogo(Eval("LinkLogo") as string, (string)Eval("LinkName"), (string)Eval("LinkUrl")) %></ItemTemplate>
</asp:DataList>
