<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/MemberEdit.aspx.cs" Inherits="Admin_Admin_MemberEdit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
<form id="MemberForm" runat="server">
<table width="100%" cellpadding="4" cellspacing="1">
	<tr><th colspan="2">修改会员资料</th></tr>
	<tr class="tdbg"><td width="140" align="right">用户名：</td><td><asp:TextBox ID="MemberNameTxt" runat="server" MaxLength="50" Width="200" />
		<asp:RequiredFieldValidator ID="MemberNameValR" runat="server" ControlToValidate="MemberNameTxt" Display="Dynamic" ErrorMessage="请输入用户名" />
		<asp:RegularExpressionValidator ID="MemberNameValRE" runat="server" ControlToValidate="MemberNameTxt" ValidationExpression="[\D].{4,}" Display="Dynamic" ErrorMessage="用户名至少5个字符，且不能以数字开头" /></td></tr>
	<tr class="tdbg"><td align="right">密码：</td><td><asp:TextBox ID="MemberPassTxt" runat="server" TextMode="Password" MaxLength="50" Width="200" />（不修改请留空）</td></tr>
	<tr class="tdbg"><td align="right">确认密码：</td><td><asp:TextBox ID="ReMemberPassTxt" runat="server" TextMode="Password" MaxLength="50" Width="200" />
		<asp:CompareValidator ID="MemberPassValC" runat="server" ControlToValidate="ReMemberPassTxt" ControlToCompare="MemberPassTxt" Display="Dynamic" ErrorMessage="两次输入的密码不一致" /></td></tr>
	<tr class="tdbg"><td align="right">会员组：</td><td><asp:DropDownList ID="GroupDrop" runat="server" /></td></tr>
	<tr class="tdbg"><td align="right">电子邮件：</td><td><asp:TextBox ID="EmailTxt" runat="server" MaxLength="100" Width="200" />
		<asp:CheckBox ID="HideEmailChk" runat="server" Text="隐藏邮件地址" />
		<asp:RequiredFieldValidator ID="EmailValR" runat="server" ControlToValidate="EmailTxt" Display="Dynamic" ErrorMessage="请输入电子邮件" />
		<asp:RegularExpressionValidator ID="EmailValRE" runat="server" ControlToValidate="EmailTxt" ValidationExpression="\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" Display="Dynamic" ErrorMessage="电子邮件格式不正确" /></td></tr>
	<tr class="tdbg"><td align="right">密码提示问题：</td><td><asp:TextBox ID="QuestionTxt" runat="server" MaxLength="100" Width="200" />
		<asp:RequiredFieldValidator ID="QuestionValR" runat="server" ControlToValidate="QuestionTxt" Display="Dynamic" ErrorMessage="请输入密码提示问题" /></td></tr>
	<tr class="tdbg"><td align="right">提示问题答案：</td><td><asp:TextBox ID="AnswerTxt" runat="server" MaxLength="100" Width="200" />
		<asp:RequiredFieldValidator ID="AnswerValR" runat="server" ControlToValidate="AnswerTxt" Display="Dynamic" ErrorMessage="请输入提示问题答案" /></td></tr>
	<tr class="tdbg"><td align="right">QQ：</td><td><asp:TextBox ID="QQTxt" runat="server" MaxLength="20" Width="200" />
		<asp:RegularExpressionValidator ID="QQValRE" runat="server" ControlToValidate="QQTxt" ValidationExpression="\d+" Display="Dynamic" ErrorMessage="请输入数字" /></td></tr>
	<tr class="tdbg"><td align="right">ICQ：</td><td><asp:TextBox ID="IcqTxt" runat="server" MaxLength="20" Width="200" />
		<asp:RegularExpressionValidator ID="IcqValRE" runat="server" ControlToValidate="IcqTxt" ValidationExpression="\d+" Display="Dynamic" ErrorMessage="请输入数字" /></td></tr>
	<tr class="tdbg"><td align="right">MSN：</td><td><asp:TextBox ID="MsnTxt" runat="server" MaxLength="100" Width="200" />
		<asp:RegularExpressionValidator ID="MsnValRE" runat="server" ControlToValidate="MsnTxt" ValidationExpression="\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" Display="Dynamic" ErrorMessage="MSN格式不正确" /></td></tr>
	<tr class="tdbg"><td align="right">真实姓名：</td><td><asp:TextBox ID="RealNameTxt" runat="server" MaxLength="50" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">性别：</td><td><asp:RadioButtonList ID="SexRadl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
			<asp:ListItem Value="False">女</asp:ListItem>
			<asp:ListItem Value="True">男</asp:ListItem>
		</asp:RadioButtonList></td></tr>
	<tr class="tdbg"><td align="right">生日：</td><td><asp:TextBox ID="BirthdayTxt" runat="server" MaxLength="10" Width="100" />
		<asp:CheckBox ID="BirthdayChk" runat="server" Text="不填写" /></td></tr>
	<tr class="tdbg"><td align="right">头像：</td><td><asp:TextBox ID="PhotoTxt" runat="server" MaxLength="255" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">国家：</td><td><asp:TextBox ID="CountryTxt" runat="server" MaxLength="50" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">省份：</td><td><asp:TextBox ID="ProvinceTxt" runat="server" MaxLength="50" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">城市：</td><td><asp:TextBox ID="CityTxt" runat="server" MaxLength="50" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">电话：</td><td><asp:TextBox ID="PhoneTxt" runat="server" MaxLength="50" Width="200" /></td></tr>
	<tr class="tdbg"><td align="right">地址：</td><td><asp:TextBox ID="AddressTxt" runat="server" MaxLength="255" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">邮编：</td><td><asp:TextBox ID="PostcodeTxt" runat="server" MaxLength="20" Width="100" />
		<asp:RegularExpressionValidator ID="PostcodeValRE" runat="server" ControlToValidate="PostcodeTxt" ValidationExpression="\d+" Display="Dynamic" ErrorMessage="请输入数字" /></td></tr>
	<tr class="tdbg"><td align="right">血型：</td><td><asp:DropDownList ID="BloodTypeDrop" runat="server">
			<asp:ListItem Value="">保密</asp:ListItem>
			<asp:ListItem>A</asp:ListItem>
			<asp:ListItem>B</asp:ListItem>
			<asp:ListItem>AB</asp:ListItem>
			<asp:ListItem>O</asp:ListItem>
		</asp:DropDownList></td></tr>
	<tr class="tdbg"><td align="right">职业：</td><td><asp:DropDownList ID="JobDrop" runat="server">
			<asp:ListItem>保密</asp:ListItem>
			<asp:ListItem>学生</asp:ListItem>
			<asp:ListItem>教师</asp:ListItem>
			<asp:ListItem>公务员</asp:ListItem>
			<asp:ListItem>职员</asp:ListItem>
			<asp:ListItem>技术人员</asp:ListItem>
			<asp:ListItem>自由职业</asp:ListItem>
			<asp:ListItem>其他</asp:ListItem>
		</asp:DropDownList></td></tr>
	<tr class="tdbg"><td align="right">学历：</td><td><asp:DropDownList ID="EduDrop" runat="server">
			<asp:ListItem>保密</asp:ListItem>
			<asp:ListItem>初中</asp:ListItem>
			<asp:ListItem>高中</asp:ListItem>
			<asp:ListItem>大专</asp:ListItem>
			<asp:ListItem>本科</asp:ListItem>
			<asp:ListItem>硕士</asp:ListItem>
			<asp:ListItem>博士</asp:ListItem>
			<asp:ListItem>其他</asp:ListItem>
		</asp:DropDownList></td></tr>
	<tr class="tdbg"><td align="right">毕业学校：</td><td><asp:TextBox ID="SchoolTxt" runat="server" MaxLength="100" Width="300" /></td></tr>
	<tr class="tdbg"><td align="right">个人简介：</td><td><asp:TextBox ID="IntroductionTxt" runat="server" TextMode="MultiLine" Rows="5" Width="400" /></td></tr>
	<tr><td colspan="2" align="center"><asp:Button ID="MemberEditBtn" runat="server" Text="保存修改" OnClick="MemberEditBtn_Click" /></td></tr>
</table>
</form>
</body>
</html>
