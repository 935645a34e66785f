<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Picture.aspx.cs" Inherits="Picture" %>
<%@ Import Namespace="System.Data" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<UC:NavigateList ID="UC_NavigateList" runat="server" />
<asp:DataList ID="ClassList" runat="server" Width="760" HorizontalAlign="Center">
    <ItemTemplate>
        <div><b><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></b></div>
        <asp:DataList ID="PictureList" runat="server" RepeatColumns="4" RepeatDirection="Horizontal" DataSource='<%# ((DataRowView)Container.DataItem).CreateChildView("Relation_Article") %>'>
            <ItemTemplate>
                <div align="center">
                    <%# GetNewsImgLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), Convert.ToString(Eval("TitleImg")), 120, 160) %><br />
                    <%# GetNewsLink(Convert.ToInt32(Eval("Articleid")), (string)Eval("Title"), 12, Convert.ToBoolean(Eval("HighLight"))) %>
                </div>
            </ItemTemplate>
        </asp:DataList>
    </ItemTemplate>
</asp:DataList>
</body>
</html>
