<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Topic.cs" Inherits="Topic" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<asp:DataList ID="TopicList" runat="server" Width="760" HorizontalAlign="Center">
    <ItemTemplate>
        <div><b><%# Eval("Topic") %></b> <span class="time">(<%# Eval("AddTime", "{0:d}") %>)</span></div>
        <asp:Repeater ID="ArticleRpt" runat="server" DataSource='<%# ((DataRowView)Container.DataItem).CreateChildView("Relation_Article") %>'>
            <ItemTemplate>
                <div><%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 40, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %></div>
            </ItemTemplate>
        </asp:Repeater>
    </ItemTemplate>
</asp:DataList>
<div align="center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
</body>
</html>
