<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_ClassNavList" %>
<%@ Import Namespace="System.Data" %>
<asp:Repeater ID="ParentClassRpt" runat="server">
	<ItemTemplate>
		<div><b><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></b></div>
		<div>
		<asp:Repeater ID="ChildClassRpt" runat="server" DataSource='<%# ((DataRowView)Container.DataItem).CreateChildView("Relation_ChildClass") %>'>
			<ItemTemplate><%# GetClassLink(Convert.ToInt32(Eval("Classid")), (string)Eval("ClassName"), false) %></ItemTemplate>
			<SeparatorTemplate>&nbsp;|&nbsp;</SeparatorTemplate>
		</asp:Repeater>
		</div>
	</ItemTemplate>
</asp:Repeater>
