<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/LinkAdd.aspx.cs" Inherits="LinkAdd" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<form id="LinkAddForm" runat="server">
<table width="600" align="center" cellpadding="4" cellspacing="0">
    <tr><td colspan="2"><b>申请友情链接</b></td></tr>
    <tr>
        <td width="100">网站名称：</td>
        <td>
            <asp:TextBox ID="LinkNameTxt" runat="server" MaxLength="50" Columns="30" />
            <asp:RequiredFieldValidator ID="LinkNameValR" runat="server" ControlToValidate="LinkNameTxt" Display="Dynamic" ErrorMessage="请填写网站名称" />
        </td>
    </tr>
    <tr>
        <td>网站地址：</td>
        <td>
            <asp:TextBox ID="LinkUrlTxt" runat="server" MaxLength="255" Columns="40" />
            <asp:RequiredFieldValidator ID="LinkUrlValR" runat="server" ControlToValidate="LinkUrlTxt" Display="Dynamic" ErrorMessage="请填写网站地址" />
            <asp:RegularExpressionValidator ID="LinkUrlValRE" runat="server" ControlToValidate="LinkUrlTxt" Display="Dynamic" ErrorMessage="网址格式不正确" />
        </td>
    </tr>
    <tr>
        <td>Logo地址：</td>
        <td><asp:TextBox ID="LinkLogoTxt" runat="server" MaxLength="255" Columns="40" />（88×31，可不填）</td>
    </tr>
    <tr>
        <td>网站简介：</td>
        <td>
            <asp:TextBox ID="LinkRemarkTxt" runat="server" TextMode="MultiLine" Rows="4" Columns="40" />
            <asp:RequiredFieldValidator ID="LinkRemarkValR" runat="server" ControlToValidate="LinkRemarkTxt" Display="Dynamic" ErrorMessage="请填写网站简介" />
        </td>
    </tr>
    <tr><td></td><td><asp:CheckBox ID="LinkIndexChk" runat="server" Text="在首页显示" /></td></tr>
    <tr><td></td><td><asp:Button ID="LinkAddBtn" runat="server" Text="提交" OnClick="LinkAddBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
