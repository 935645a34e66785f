<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_BigNewsList" %>
<table cellpadding="2" cellspacing="0" width="100%">
	<tr>
		<td valign="top" width="200">
			<asp:PlaceHolder ID="NoPicturePH" runat="server"><img alt="暂无图片头条" src="Images/no_picture.gif" height="150" width="200" /></asp:PlaceHolder>
			<asp:Repeater ID="PictureRpt" runat="server">
				<ItemTemplate>
					<div><%# GetNewsImgLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), Eval("TitleImg") as string ?? "", 150, 200) %><br />
					<%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 15, Convert.ToBoolean(Eval("HighLight"))) %></div>
				</ItemTemplate>
			</asp:Repeater>
		</td>
		<td valign="top">
			<asp:Literal ID="NoArticleLit" runat="server" Text="暂无头条新闻" />
			<asp:Repeater ID="ArticleRpt" runat="server">
				<HeaderTemplate><ul></HeaderTemplate>
				<ItemTemplate>
					<li>[<%# GetClassLink(Convert.ToInt32(Eval("Classid")), Eval("ClassName") as string, true) %>]
					<%# Convert.ToBoolean(Eval("IndexTop")) ? "<b>" : null %><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 30, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %><%# Convert.ToBoolean(Eval("IndexTop")) ? "</b>" : null %></li>
				</ItemTemplate>
				<FooterTemplate></ul></FooterTemplate>
			</asp:Repeater>
		</td>
	</tr>
</table>
