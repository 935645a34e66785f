<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeFile="~/src/Admin_Config.aspx.cs" Inherits="Admin_Admin_Config" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="ConfigForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="2">系统设置</th></tr>
	<tr class="tdbg"><td width="160" align="right">网站地址：</td><td><asp:TextBox ID="NewsUrlTxt" runat="server" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">网站Logo：</td><td><asp:TextBox ID="LogoTxt" runat="server" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">网站横幅：</td><td><asp:TextBox ID="BannerTxt" runat="server" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">网站样式表：</td><td><asp:TextBox ID="StyleTxt" runat="server" Width="300" />
		<asp:CheckBox ID="AdvancedStyleChk" runat="server" Text="按星期使用不同样式" /> <a href="javascript:ShowDialog('../Utility/StyleConfig.aspx',450,330)">按星期设置</a></td></tr>
	<tr class="tdbg"><td align="right">功能选项：</td><td>
		<asp:CheckBox ID="RewriterChk" runat="server" Text="是否启用地址重写" /><br />
		<asp:CheckBox ID="CreateHtmlChk" runat="server" Text="是否启用动态生成HTML" /><br />
		<asp:CheckBox ID="TransitionChk" runat="server" Text="是否启用网页过渡效果" /><br />
		<asp:CheckBox ID="RefreshChk" runat="server" Text="是否启用防刷新策略" /><br />
		<asp:CheckBox ID="MemberRegChk" runat="server" Text="是否允许会员注册" /><br />
		<asp:CheckBox ID="MemberLoginChk" runat="server" Text="是否允许会员登陆" /><br />
		<asp:CheckBox ID="StatisticChk" runat="server" Text="是否记录访问统计信息" /><br />
		<asp:CheckBox ID="BackupDataChk" runat="server" Text="备份站点统计数据" /></td></tr>
	<tr class="tdbg"><td align="right">图片水印：</td><td><asp:TextBox ID="ImageMarkTxt" runat="server" Width="300" />
		<asp:DropDownList ID="MarkLocusDrop" runat="server">
			<asp:ListItem Value="0">左上</asp:ListItem>
			<asp:ListItem Value="1">左下</asp:ListItem>
			<asp:ListItem Value="2">右上</asp:ListItem>
			<asp:ListItem Value="3">右下</asp:ListItem>
			<asp:ListItem Value="4">居中</asp:ListItem>
		</asp:DropDownList></td></tr>
	<tr class="tdbg"><td align="right">列表每页新闻数：</td><td>
		<asp:RadioButtonList ID="NewsListNumRadl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
			<asp:ListItem Value="0">10</asp:ListItem>
			<asp:ListItem Value="1">15</asp:ListItem>
			<asp:ListItem Value="2">20</asp:ListItem>
		</asp:RadioButtonList></td></tr>
	<tr class="tdbg"><td align="right">首页幻灯图片数：</td><td><asp:TextBox ID="TopImgNumTxt" runat="server" Width="40" MaxLength="2" />
		<asp:RegularExpressionValidator ID="TopImgNumValRE" runat="server" ControlToValidate="TopImgNumTxt" ValidationExpression="[1-9]\d?" Display="Dynamic" ErrorMessage="请输入1-99的数字" /></td></tr>
	<tr class="tdbg"><td align="right">首页推荐新闻数：</td><td><asp:TextBox ID="TopNewsNumTxt" runat="server" Width="40" MaxLength="2" />
		<asp:RegularExpressionValidator ID="TopNewsNumValRE" runat="server" ControlToValidate="TopNewsNumTxt" ValidationExpression="[1-9]\d?" Display="Dynamic" ErrorMessage="请输入1-99的数字" /></td></tr>
	<tr class="tdbg"><td align="right">首页图片新闻数：</td><td><asp:TextBox ID="ImgNewsNumTxt" runat="server" Width="40" MaxLength="2" />
		<asp:RegularExpressionValidator ID="ImgNewsNumValRE" runat="server" ControlToValidate="ImgNewsNumTxt" ValidationExpression="[1-9]\d?" Display="Dynamic" ErrorMessage="请输入1-99的数字" /></td></tr>
	<tr class="tdbg"><td align="right">最新新闻数：</td><td><asp:TextBox ID="NewsNumTxt" runat="server" Width="40" MaxLength="2" />
		<asp:RegularExpressionValidator ID="NewsNumValRE" runat="server" ControlToValidate="NewsNumTxt" ValidationExpression="[1-9]\d?" Display="Dynamic" ErrorMessage="请输入1-99的数字" /></td></tr>
	<tr class="tdbg"><td align="right">SMTP服务器：</td><td><asp:TextBox ID="SmtpServerTxt" runat="server" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">SMTP用户名：</td><td><asp:TextBox ID="SmtpNameTxt" runat="server" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">SMTP密码：</td><td><asp:TextBox ID="SmtpPassTxt" runat="server" TextMode="Password" Width="200" />（不修改请留空）</td></tr>
	<tr class="tdbg"><td align="right">页头代码：</td><td><FTB:FreeTextBox ID="HeadCodeTxt" runat="server" /></td></tr>
	<tr class="tdbg"><td align="right">页尾代码：</td><td><FTB:FreeTextBox ID="FootCodeTxt" runat="server" /></td></tr>
	<tr class="tdbg"><td align="right">关于我们：</td><td><FTB:FreeTextBox ID="AboutTxt" runat="server" /></td></tr>
	<tr><td colspan="2" align="center"><asp:Button ID="ConfigBtn" runat="server" Text="保存设置" OnClick="ConfigBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
