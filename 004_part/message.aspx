<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Message.aspx.cs" Inherits="Message" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<form id="MessageForm" runat="server">
<table width="760" align="center" cellpadding="4" cellspacing="0">
    <asp:Repeater ID="MessageList" runat="server">
        <ItemTemplate>
            <tr>
                <td class="tdbg">
                    第 <%# Layer-- %> 楼 &nbsp;<b><%# Eval("Title") %></b><br />
                    <%# Eval("Content") %><br />
                    <span class="time"><a href="mailto:<%# Eval("CallerEmail") %>"><%# Eval("Caller") %></a> 留言于 <%# Eval("AddTime") %></span>
                </td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
    <tr><td align="center"><%= NextPrev %>&nbsp;<%= Pagination %></td></tr>
    <tr><td><b>签写留言</b></td></tr>
    <tr>
        <td>
            标　题：<asp:TextBox ID="TitleTxt" runat="server" MaxLength="100" Columns="40" />
            <asp:RequiredFieldValidator ID="TitleValR" runat="server" ControlToValidate="TitleTxt" Display="Dynamic" ErrorMessage="请填写标题" />
        </td>
    </tr>
    <tr>
        <td>
            姓　名：<asp:TextBox ID="UserNameTxt" runat="server" MaxLength="50" Columns="20" />
            <asp:RequiredFieldValidator ID="UserNameValR" runat="server" ControlToValidate="UserNameTxt" Display="Dynamic" ErrorMessage="请填写姓名" />
        </td>
    </tr>
    <tr>
        <td>
            邮　箱：<asp:TextBox ID="EmailTxt" runat="server" MaxLength="100" Columns="30" />
            <asp:RequiredFieldValidator ID="EmailValR" runat="server" ControlToValidate="EmailTxt" Display="Dynamic" ErrorMessage="请填写邮箱" />
            <asp:RegularExpressionValidator ID="EmailValRE" runat="server" ControlToValidate="EmailTxt" Display="Dynamic" ErrorMessage="邮箱格式不正确" />
        </td>
    </tr>
    <tr>
        <td>
            内　容：<asp:TextBox ID="ContentTxt" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
            <asp:RequiredFieldValidator ID="ContentValR" runat="server" ControlToValidate="ContentTxt" Display="Dynamic" ErrorMessage="请填写内容" />
        </td>
    </tr>
    <tr><td align="center"><asp:Button ID="MessageAddBtn" runat="server" Text="提交留言" OnClick="MessageAddBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
