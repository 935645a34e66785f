<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/shownews.aspx.cs" Inherits="ShowNews" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<%= HeadCode %>
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr><td>当前位置：<%= NavigateMenu %></td></tr>
    <tr>
        <td align="center">
            <h2><%= PageTitle %></h2>
            <div class="time">
                发布：<a href="memberprofile.aspx?id=<%= Memberid %>"><%= AddUserName %></a>&nbsp;
                作者：<a href="mailto:<%= AuthorEmail %>"><%= Author %></a>&nbsp;
                来源：<a href="<%= SourceUrl %>" target="_blank"><%= Source %></a>&nbsp;
                时间：<%= AddTime %>&nbsp; 点击：<%= Hits %>
            </div>
        </td>
    </tr>
    <tr><td><div id="PageContent"><%= PageContent %></div></td></tr>
    <tr><td align="center"><%= Pagination %></td></tr>
    <tr>
        <td align="right">
            <a href="remark.aspx?id=<%= Articleid %>">查看评论</a>&nbsp;
            <a href="javascript:ShowDialog('Utility/Mail.aspx?id=<%= Articleid %>',500,300)">推荐给好友</a>&nbsp;
            <a href="javascript:window.print()">打印本文</a>
        </td>
    </tr>
    <tr><td>上一篇：<%= PrevArticle %><br />下一篇：<%= NextArticle %></td></tr>
    <asp:Repeater ID="CorrelaRpt" runat="server">
        <HeaderTemplate><tr><td><b>相关新闻</b><ul></HeaderTemplate>
        <ItemTemplate>
            <li><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 40, false) %>
                <span class="time">(<%# Eval("AddTime", "{0:d}") %>，点击 <%# Eval("Hits") %>)</span></li>
        </ItemTemplate>
        <FooterTemplate></ul></td></tr></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="RemarkRpt" runat="server">
        <HeaderTemplate><tr><td><b>最新评论</b> <a href="remark.aspx?id=<%# Articleid %>">更多评论</a></HeaderTemplate>
        <ItemTemplate>
            <div class="tdbg">
                <b><%# Eval("MemberName") %></b> <%# Server.HtmlEncode(Convert.ToString(Eval("Face"))) %>
                <span class="time"><%# Eval("AddTime") %></span><br />
                <%# Format((string)Eval("RemarkBody"), 100).Replace("\n", "<br />") %>
            </div>
        </ItemTemplate>
        <FooterTemplate></td></tr></FooterTemplate>
    </asp:Repeater>
    <asp:PlaceHolder ID="CanRemarkPH" runat="server">
    <tr>
        <td>
            <form action="remark.aspx" method="post">
                <input type="hidden" name="id" value="<%= Articleid %>" />
                <b>发表评论</b><br />
                表情：<select name="face"><option value="">无</option><option value="[微笑]">微笑</option><option value="[赞同]">赞同</option><option value="[疑问]">疑问</option><option value="[反对]">反对</option></select><br />
                <textarea name="body" rows="5" cols="60"></textarea><br />
                <input type="submit" value="发表" />（不超过255字）
            </form>
        </td>
    </tr>
    </asp:PlaceHolder>
</table>
<%= FootCode %>
</body>
</html>
