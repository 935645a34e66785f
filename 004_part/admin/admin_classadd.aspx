<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_ClassAdd.aspx.cs" Inherits="Admin_Admin_ClassAdd" ValidateRequest="false" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="ClassForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">添加分类</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">上级分类：</td>
		<td><asp:DropDownList ID="ClassDrop" runat="server" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">分类名称：</td>
		<td>
			<asp:TextBox ID="ClassNameTxt" runat="server" Columns="30" MaxLength="50" />
			<asp:RequiredFieldValidator ID="ClassNameValR" runat="server" ControlToValidate="ClassNameTxt" Display="Dynamic" ErrorMessage="请输入分类名称" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">属性：</td>
		<td>
			<asp:CheckBox ID="AddNews" runat="server" Text="不允许添加新闻" />
			<asp:CheckBox ID="ImgClass" runat="server" Text="图片分类" />
			<asp:CheckBox ID="ShowPicChk" runat="server" Text="显示分类图片" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">分类图片：</td>
		<td><asp:TextBox ID="ClassPicTxt" runat="server" Columns="60" MaxLength="255" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">分类样式：</td>
		<td>
			<asp:TextBox ID="ClassStyleTxt" runat="server" Columns="40" MaxLength="255" />
			<asp:CheckBox ID="ParentStyleChk" runat="server" Text="使用上级分类样式" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">分类说明：</td>
		<td><asp:TextBox ID="ClassSummaryTxt" runat="server" TextMode="MultiLine" Columns="60" Rows="3" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">页头页尾代码：</td>
		<td><asp:CheckBox ID="ParentCodeChk" runat="server" Text="使用上级分类代码" /></td>
	</tr>
	<tbody id="t_detail" style="display: none">
	<tr class="tdbg">
		<td align="right">页头代码：</td>
		<td><FTB:FreeTextBox ID="HeadCodeTxt" runat="server" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">页尾代码：</td>
		<td><FTB:FreeTextBox ID="FootCodeTxt" runat="server" /></td>
	</tr>
	</tbody>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="ClassAddBtn" runat="server" Text="添加" OnClick="ClassAddBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
