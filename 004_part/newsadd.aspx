<%@ Page Language="C#" AutoEventWireup="true" Inherits="NewsAdd" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<form id="ArticleForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="760" align="center" class="tdbg">
			<tr><th colspan="2">推荐新闻（带 * 的为必填项，新闻经管理员审核后发布）</th></tr>
			<tr>
				<td width="100" align="right">分类：</td>
				<td><asp:DropDownList ID="ClassDrop" runat="server" /> *
					<asp:RegularExpressionValidator ID="ClassValRE" runat="server" Display="Dynamic" ErrorMessage="请选择可以添加新闻的分类" /></td>
			</tr>
			<tr>
				<td align="right">标题：</td>
				<td><asp:TextBox ID="TitleTxt" runat="server" MaxLength="255" Columns="60" /> *
					<asp:RequiredFieldValidator ID="TitleValR" runat="server" Display="Dynamic" ErrorMessage="请输入标题" /></td>
			</tr>
			<tr>
				<td align="right">标题图片：</td>
				<td><asp:TextBox ID="TitleImgTxt" runat="server" MaxLength="255" Columns="50" />
					<a href="javascript:ShowDialog('Utility/upfiles.aspx',400,200)">上传文件</a></td>
			</tr>
			<tr>
				<td align="right">属性：</td>
				<td><asp:CheckBox ID="ImgNewsChk" runat="server" Text="图片新闻" />
					<asp:CheckBox ID="IndexTopChk" runat="server" Text="首页置顶" />
					<asp:CheckBox ID="HeadLineChk" runat="server" Text="头条" />
					<asp:CheckBox ID="SortTopChk" runat="server" Text="分类置顶" />
					<asp:CheckBox ID="HighLightChk" runat="server" Text="标题醒目" />
					<asp:CheckBox ID="ReMarkChk" runat="server" Text="允许评论" Checked="true" /></td>
			</tr>
			<tr>
				<td align="right">专题：</td>
				<td><asp:DropDownList ID="TopicDrop" runat="server" /></td>
			</tr>
			<tr>
				<td align="right">分页：</td>
				<td><select id="PageSelect" runat="server"></select>
					<input id="PageAddBtn" runat="server" type="button" value="添加下一页" />
					<input id="PageDeleteBtn" runat="server" type="button" value="删除本页" /></td>
			</tr>
			<tr>
				<td align="right">分页标题：</td>
				<td><asp:TextBox ID="PageCaption" runat="server" MaxLength="255" Columns="60" /> *
					<asp:RequiredFieldValidator ID="PageCaptionValR" runat="server" Display="Dynamic" ErrorMessage="请输入分页标题" /></td>
			</tr>
			<tr>
				<td align="right">内容：</td>
				<td><FTB:FreeTextBox ID="PageContent" runat="server" />
					<asp:RequiredFieldValidator ID="PageContentValR" runat="server" Display="Dynamic" ErrorMessage="请输入内容" /></td>
			</tr>
			<tr>
				<td align="right">摘要：</td>
				<td><asp:TextBox ID="SummaryTxt" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /> *
					<asp:RequiredFieldValidator ID="SummaryValR" runat="server" Display="Dynamic" ErrorMessage="请输入摘要" /></td>
			</tr>
			<tr>
				<td align="right">关键字：</td>
				<td><asp:TextBox ID="NkeyTxt" runat="server" MaxLength="255" />
					<asp:RegularExpressionValidator ID="NkeyValRE" runat="server" Display="Dynamic" ErrorMessage="关键字至少2个字符，且不能以数字开头" /></td>
			</tr>
			<tr>
				<td align="right">作者：</td>
				<td><asp:TextBox ID="AuthorTxt" runat="server" MaxLength="50" />
					&nbsp;作者邮箱：<asp:TextBox ID="AuthorEmailTxt" runat="server" MaxLength="100" /></td>
			</tr>
			<tr>
				<td align="right">来源：</td>
				<td><asp:TextBox ID="SourceTxt" runat="server" MaxLength="50" />
					&nbsp;来源网址：<asp:TextBox ID="SourceUrlTxt" runat="server" MaxLength="255" /></td>
			</tr>
			<tr><td colspan="2" align="center"><asp:Button ID="ArticleAddBtn" runat="server" Text="提交" OnClick="ArticleAddBtn_Click" /></td></tr>
		</table>
	</form>
</body>
</html>
