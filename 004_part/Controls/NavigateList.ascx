<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_NavigateList" %>
<table cellpadding="0" cellspacing="0" width="100%">
	<tr>
		<td width="200"><a href="<%= SiteUrl %>" title="<%= SiteName %>"><img alt="<%= SiteName %>" src="<%= Logo %>" /></a></td>
		<td align="center"><script language="javascript" type="text/javascript">Flash('<%= Banner %>',468,60)</script></td>
	</tr>
	<tr class="tdbg-dark">
		<td colspan="2">
			<%= GetPopMenu("", 20, true) %>
			<span style="float: right"><asp:Literal ID="CopyRightLit" runat="server" /></span>
		</td>
	</tr>
</table>
