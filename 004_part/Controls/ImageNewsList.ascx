<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_ImageNewsList" %>
<asp:PlaceHolder ID="NoPicturePH" runat="server">暂无图片新闻</asp:PlaceHolder>
<asp:DataList ID="PictureList" runat="server" RepeatColumns="4" RepeatDirection="Horizontal" Width="100%" ItemStyle-HorizontalAlign="Center" ItemStyle-VerticalAlign="Top">
	<ItemTemplate>
		<%# GetNewsImgLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), Eval("TitleImg") as string ?? "", 90, 120) %><br />
		<%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 10, Convert.ToBoolean(Eval("HighLight"))) %>
	</ItemTemplate>
</asp:DataList>
