<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_MapTree" %>
<asp:Repeater ID="ClassRpt" runat="server">
	<ItemTemplate>
		<div><b><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></b></div>
		<div><%# Eval("ChildList") %></div>
	</ItemTemplate>
</asp:Repeater>
