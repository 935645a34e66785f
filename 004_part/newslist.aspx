<%@ Page Language="C#" AutoEventWireup="true" Inherits="NewsList" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<%@ Register TagPrefix="UC" TagName="HitsList" Src="~/Controls/HitsList.ascx" %>
<%@ Register TagPrefix="UC" TagName="WeekHitsList" Src="~/Controls/WeekHitsList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<%= HeadCode %>
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <tr>
        <td colspan="2">当前位置：<%= NavigateMenu %></td>
    </tr>
    <tr>
        <td valign="top" width="200">
            <div><b>栏目导航</b></div>
            <div><%= ClassNavigate %></div>
            <div><b>热门新闻</b></div>
            <UC:HitsList ID="UC_HitsList" runat="server" />
            <div><b>本周热门</b></div>
            <UC:WeekHitsList ID="UC_WeekHitsList" runat="server" />
        </td>
        <td valign="top">
            <asp:PlaceHolder ID="ClassPicPH" runat="server">
                <table width="100%">
                    <tr>
                        <td width="130"><img alt="<%= ClassName %>" src="<%= ClassPic %>" width="120" height="90" /></td>
                        <td><b><%= ClassName %></b><br /><%= ClassSummary %></td>
                    </tr>
                </table>
            </asp:PlaceHolder>
            <asp:DataList ID="ArticleList" runat="server" Width="100%">
                <ItemTemplate>
                    <div>
                        <%# Eval("TitleImg") is DBNull ? "" : GetNewsImgLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), (string)Eval("TitleImg"), 60, 80) %>
                        <%# Convert.ToBoolean(Eval("SortTop")) ? "[置顶]" : "" %>
                        <%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 40, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %>
                        <span class="time">(<%# Eval("AddTime", "{0:d}") %>，点击 <%# Eval("Hits") %>)</span>
                    </div>
                    <div><%# Eval("Summary") %></div>
                </ItemTemplate>
            </asp:DataList>
            <div align="center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
        </td>
    </tr>
</table>
<%= FootCode %>
</body>
</html>
