<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_Article.aspx.cs" Inherits="Admin_Admin_Article" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>新闻管理</th></tr>
	<tr class="tdbg">
		<td>
			<form method="get" action="admin_article.aspx">
				<a href="admin_article.aspx">全部新闻</a> | <a href="admin_articleadd.aspx">添加新闻</a> | <a href="admin_articlemove.aspx">批量转移</a>
				&nbsp; 标题：<input type="text" name="keyword" size="20" /> <input type="submit" value="搜索" />
			</form>
		</td>
	</tr>
</table>
<form id="ArticleForm" runat="server">
<asp:DataGrid ID="ArticleGrid" runat="server" Width="100%" CellPadding="3" CellSpacing="1" GridLines="None" OnItemDataBound="ArticleGrid_ItemDataBound">
	<HeaderStyle Font-Bold="true" />
	<ItemStyle CssClass="tdbg" />
	<Columns>
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate><asp:CheckBox ID="ArticleChk" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Articleid" HeaderText="编号" />
		<asp:TemplateColumn HeaderText="标题">
			<ItemTemplate>
				<a href="admin_articleedit.aspx?id=<%# Eval("Articleid") %>&amp;nc=true<%# UrlParameter %>"><%# Format(Eval("Title").ToString(), 30) %></a><%# Convert.ToBoolean(Eval("ImgNews")) ? " [图]" : "" %>
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="分类">
			<ItemTemplate><a href="admin_article.aspx?id=<%# Eval("Classid") %>"><%# Eval("ClassName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="添加时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
		<asp:TemplateColumn HeaderText="查看">
			<ItemTemplate><a href="../shownews.aspx?id=<%# Eval("Articleid") %>" target="_blank">查看</a></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg">
		<td>
			<input type="checkbox" id="CheckAllChk" onclick="CheckAll(this)" /><label for="CheckAllChk">全选</label>
			<asp:Button ID="DeleteBtn" runat="server" Text="删除" OnClick="DeleteBtn_Click" />
			<asp:DropDownList ID="ClassDrop" runat="server" />
			<asp:Button ID="ChangeClassBtn" runat="server" Text="转移" OnClick="ChangeClassBtn_Click" />
			<asp:Button ID="UpdateHtmlBtn" runat="server" Text="删除静态页面" OnClick="UpdateHtmlBtn_Click" />
		</td>
	</tr>
	<tr class="tdbg"><td align="center"><%= NextPrev %> &nbsp; <%= Pagination %></td></tr>
</table>
</form>
</body>
</html>
