<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/Admin_ArticleEdit.aspx.cs" Inherits="Admin_Admin_ArticleEdit" ValidateRequest="false" EnableEventValidation="false" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="ArticleForm" runat="server">
<table width="100%" cellpadding="3" cellspacing="1">
	<tr><th colspan="2">编辑新闻</th></tr>
	<tr class="tdbg">
		<td width="15%" align="right">分类：</td>
		<td>
			<asp:DropDownList ID="ClassDrop" runat="server" />
			<asp:RegularExpressionValidator ID="ClassValRE" runat="server" ControlToValidate="ClassDrop" ValidationExpression="[1-9]\d*" Display="Dynamic" ErrorMessage="请选择可添加新闻的分类" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">标题：</td>
		<td>
			<asp:TextBox ID="TitleTxt" runat="server" Columns="60" MaxLength="255" />
			<asp:RequiredFieldValidator ID="TitleValR" runat="server" ControlToValidate="TitleTxt" Display="Dynamic" ErrorMessage="请输入标题" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">标题图片：</td>
		<td><asp:TextBox ID="TitleImgTxt" runat="server" Columns="60" MaxLength="255" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">属性：</td>
		<td>
			<asp:CheckBox ID="ImgNewsChk" runat="server" Text="图片新闻" />
			<asp:CheckBox ID="IndexTopChk" runat="server" Text="首页推荐" />
			<asp:CheckBox ID="HeadLineChk" runat="server" Text="头条" />
			<asp:CheckBox ID="SortTopChk" runat="server" Text="分类置顶" />
			<asp:CheckBox ID="HighLightChk" runat="server" Text="标题高亮" />
			<asp:CheckBox ID="ReMarkChk" runat="server" Text="允许评论" />
			<asp:CheckBox ID="VipNewsChk" runat="server" Text="VIP新闻" />
			<asp:CheckBox ID="MemberNewsChk" runat="server" Text="会员新闻" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">专题：</td>
		<td><asp:DropDownList ID="TopicDrop" runat="server" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">分页：</td>
		<td>
			<select id="PageSelect" runat="server"></select>
			<input type="button" id="PageAddBtn" runat="server" value="添加分页" />
			<input type="button" id="PageDeleteBtn" runat="server" value="删除分页" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">分页标题：</td>
		<td>
			<asp:TextBox ID="PageCaption" runat="server" Columns="60" />
			<asp:RequiredFieldValidator ID="PageCaptionValR" runat="server" ControlToValidate="PageCaption" Display="Dynamic" ErrorMessage="请输入分页标题" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">分页内容：</td>
		<td>
			<FTB:FreeTextBox ID="PageContent" runat="server" />
			<asp:RequiredFieldValidator ID="PageContentValR" runat="server" ControlToValidate="PageContent" Display="Dynamic" ErrorMessage="请输入分页内容" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">摘要：</td>
		<td>
			<asp:TextBox ID="SummaryTxt" runat="server" TextMode="MultiLine" Columns="60" Rows="4" />
			<asp:RequiredFieldValidator ID="SummaryValR" runat="server" ControlToValidate="SummaryTxt" Display="Dynamic" ErrorMessage="请输入摘要" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">关键字：</td>
		<td>
			<asp:TextBox ID="NkeyTxt" runat="server" Columns="30" MaxLength="100" />
			<asp:RegularExpressionValidator ID="NkeyValRE" runat="server" ControlToValidate="NkeyTxt" ValidationExpression="[\D].+" Display="Dynamic" ErrorMessage="关键字至少两个字符，且不能以数字开头" />
		</td>
	</tr>
	<tr class="tdbg">
		<td align="right">作者：</td>
		<td><asp:TextBox ID="AuthorTxt" runat="server" Columns="30" MaxLength="50" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">作者邮箱：</td>
		<td><asp:TextBox ID="AuthorEmailTxt" runat="server" Columns="30" MaxLength="100" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">来源：</td>
		<td><asp:TextBox ID="SourceTxt" runat="server" Columns="30" MaxLength="100" /></td>
	</tr>
	<tr class="tdbg">
		<td align="right">来源网址：</td>
		<td><asp:TextBox ID="SourceUrlTxt" runat="server" Columns="60" MaxLength="255" /></td>
	</tr>
	<tr class="tdbg">
		<td></td>
		<td><asp:Button ID="ArticleEditBtn" runat="server" Text="修改" OnClick="ArticleEditBtn_Click" /></td>
	</tr>
</table>
</form>
</body>
</html>
