<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Hot.cs" Inherits="Hot" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<asp:DataList ID="ClassList" runat="server" RepeatColumns="2" Width="760" HorizontalAlign="Center" ItemStyle-VerticalAlign="Top">
    <ItemTemplate>
        <div><b><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></b></div>
        <asp:Repeater ID="ArticleRpt" runat="server" DataSource='<%# ((DataRowView)Container.DataItem).CreateChildView("Relation_Article") %>'>
            <ItemTemplate>
                <div>
                    <%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 24, Convert.ToDateTime(Eval("AddTime")), Convert.ToBoolean(Eval("HighLight"))) %>
                    <span class="time">(点击 <%# Eval("Hits") %>，评论 <%# Eval("RemarkNum") %>)</span>
                </div>
            </ItemTemplate>
        </asp:Repeater>
    </ItemTemplate>
</asp:DataList>
</body>
</html>
