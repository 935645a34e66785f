<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Links.aspx.cs" Inherits="Links" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<asp:DataGrid ID="LinkGrid" runat="server" Width="760" HorizontalAlign="Center" CellPadding="4" ItemStyle-CssClass="tdbg" OnItemDataBound="LinkGrid_ItemDataBound">
    <Columns>
        <asp:TemplateColumn HeaderText="网站" ItemStyle-Width="200">
            <ItemTemplate>
                <a href="<%# Eval("LinkUrl") %>" target="_blank"><%# GetLogo(Eval("LinkLogo")) %> <%# Eval("LinkName") %></a>
            </ItemTemplate>
        </asp:TemplateColumn>
        <asp:TemplateColumn HeaderText="简介">
            <ItemTemplate><%# Eval("LinkRemark") %></ItemTemplate>
        </asp:TemplateColumn>
        <asp:TemplateColumn HeaderText="提交人" ItemStyle-Width="100">
            <ItemTemplate><a href="memberprofile.aspx?id=<%# Eval("Memberid") %>"><%# Eval("MemberName") %></a></ItemTemplate>
        </asp:TemplateColumn>
        <asp:TemplateColumn HeaderText="" ItemStyle-Width="50">
            <ItemTemplate><a href="linkedit.aspx?id=<%# Eval("Linkid") %>"><%# CanEdit(Eval("MemberName")) %></a></ItemTemplate>
        </asp:TemplateColumn>
    </Columns>
</asp:DataGrid>
<div align="center"><%= NextPrev %>&nbsp;<%= Pagination %></div>
<div align="center"><a href="linkadd.aspx">申请友情链接</a></div>
</body>
</html>
