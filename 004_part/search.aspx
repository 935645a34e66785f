<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/search.aspx.cs" Inherits="Search" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr>
        <td>
            <form action="search.aspx" method="get">
                关键字：<input type="text" name="keyword" size="30" />
                <select name="where">
                    <option value="title">标题</option>
                    <option value="content">内容</option>
                    <option value="author">作者</option>
                </select>
                <select name="id">
                    <option value="0">所有栏目</option>
                    <%= SelectOptions %>
                </select>
                <input type="submit" value="搜索" />
            </form>
        </td>
    </tr>
    <tr><td class="highlight"><%= ArticleSearch %></td></tr>
    <asp:Repeater ID="NewsList" runat="server">
        <ItemTemplate>
            <tr>
                <td>
                    <%# HeighLight(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 40, Convert.ToDateTime(Eval("AddTime"))) %>
                    <span class="time">(<%# Eval("AddTime", "{0:d}") %>，点击 <%# Eval("Hits") %>)</span><br />
                    <%# HeighLight((string)Eval("Summary")) %>
                </td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
    <tr><td align="center"><%= NextPrev %>&nbsp;<%= Pagination %></td></tr>
</table>
</body>
</html>
