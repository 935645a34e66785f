<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_LastNewsList" %>
<%@ Import Namespace="System.Data" %>
<asp:DataList ID="ArticleList" runat="server" RepeatColumns="2" RepeatDirection="Horizontal" Width="100%" ItemStyle-VerticalAlign="Top" ItemStyle-Width="50%">
	<ItemTemplate>
		<table cellpadding="2" cellspacing="0" width="100%">
			<tr class="tdbg-dark">
				<td colspan="2"><b><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></b></td>
				<td align="right"><%# GetClassImgLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), "更多&gt;&gt;", false) %></td>
			</tr>
			<tr>
				<td valign="top"><%# string.IsNullOrEmpty(Eval("ClassPic") as string) ? null : GetClassImgLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), (string)Eval("ClassPic"), 60, 80, false) %></td>
				<td colspan="2" valign="top"><%# Eval("ClassSummary") %></td>
			</tr>
			<asp:Repeater ID="ChildRpt" runat="server" DataSource='<%# ((DataRowView)Container.DataItem).CreateChildView("Relation_Article") %>'>
				<ItemTemplate>
			<tr>
				<td colspan="2"><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 22, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %></td>
				<td align="right"><span class="time"><%# Convert.ToDateTime(Eval("AddTime")).ToString("MM-dd") %></span></td>
			</tr>
				</ItemTemplate>
			</asp:Repeater>
		</table>
	</ItemTemplate>
</asp:DataList>
