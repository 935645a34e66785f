<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_ArticleChk.aspx.cs" Inherits="Admin_Admin_ArticleChk" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th>新闻审核</th></tr>
	<tr class="tdbg">
		<td>
			<form method="get" action="admin_articlechk.aspx">
				<a href="admin_articlechk.aspx">全部待审新闻</a>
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
				<a href="admin_articleedit.aspx?id=<%# Eval("Articleid") %>&amp;nc=false<%# UrlParameter %>"><%# Format(Eval("Title").ToString(), 30) %></a><%# Convert.ToBoolean(Eval("ImgNews")) ? " [图]" : "" %>
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="分类">
			<ItemTemplate><a href="admin_articlechk.aspx?id=<%# Eval("Classid") %>"><%# Eval("ClassName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="添加时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
	</Columns>
</asp:DataGrid>
<table width="100%" cellpadding="3" cellspacing="1">
	<tr class="tdbg">
		<td>
			<input type="checkbox" id="CheckAllChk" onclick="CheckAll(this)" /><label for="CheckAllChk">全选</label>
			<asp:Button ID="CheckBtn" runat="server" Text="审核通过" OnClick="CheckBtn_Click" />
			<asp:Button ID="DeleteBtn" runat="server" Text="删除" OnClick="DeleteBtn_Click" />
			<asp:DropDownList ID="ClassDrop" runat="server" />
			<asp:Button ID="ChangeClassBtn" runat="server" Text="转移" OnClick="ChangeClassBtn_Click" />
		</td>
	</tr>
	<tr class="tdbg"><td align="center"><%= NextPrev %> &nbsp; <%= Pagination %></td></tr>
</table>
</form>
</body>
</html>
