<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/remark.aspx.cs" Inherits="Remark" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr><td><b>评论：</b><a href="shownews.aspx?id=<%= Articleid %>"><%= ArticleTitle %></a></td></tr>
    <asp:Repeater ID="RemarkList" runat="server">
        <ItemTemplate>
            <tr>
                <td class="tdbg">
                    第 <%# Layer-- %> 楼 &nbsp;<b><%# Eval("MemberName") %></b> <%# Server.HtmlEncode(Convert.ToString(Eval("Face"))) %>
                    <span class="time"><%# Eval("AddTime") %></span><br />
                    <%# Convert.ToString(Eval("RemarkBody")).Replace("\n", "<br />") %>
                </td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
    <tr><td align="center"><%= NextPrev %>&nbsp;<%= Pagination %></td></tr>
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
</body>
</html>
