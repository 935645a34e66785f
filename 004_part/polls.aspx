<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Polls.cs" Inherits="Polls" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<asp:DataGrid ID="PollGrid" runat="server" Width="760" HorizontalAlign="Center" CellPadding="4" CssClass="tdbg" ItemStyle-CssClass="tdbg" OnItemDataBound="PollGrid_ItemDataBound">
    <Columns>
        <asp:TemplateColumn HeaderText="调查主题">
            <ItemTemplate><a href="pollview.aspx?id=<%# Eval("Voteid") %>"><%# Eval("VoteTitle") %></a></ItemTemplate>
        </asp:TemplateColumn>
        <asp:TemplateColumn HeaderText="投票数" ItemStyle-Width="80">
            <ItemTemplate><%# Eval("VoteNum") %></ItemTemplate>
        </asp:TemplateColumn>
        <asp:TemplateColumn HeaderText="操作" ItemStyle-Width="120">
            <ItemTemplate><a href="pollview.aspx?id=<%# Eval("Voteid") %>">投票</a>&nbsp;<a href="pollview.aspx?id=<%# Eval("Voteid") %>&amp;poll=view">查看结果</a></ItemTemplate>
        </asp:TemplateColumn>
    </Columns>
</asp:DataGrid>
<div align="center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
</body>
</html>
