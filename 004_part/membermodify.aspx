<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/MemberModify.aspx.cs" Inherits="MemberModify" %>
<%@ Register TagPrefix="UC" TagName="NavigateList" Src="~/Controls/NavigateList.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<UC:NavigateList ID="UC_NavigateList" runat="server" />
	<form id="ModifyForm" runat="server">
		<table cellpadding="4" cellspacing="1" width="760" align="center" class="tdbg">
			<tr><th colspan="2">修改资料（带 * 的为必填项）</th></tr>
			<tr>
				<td width="160" align="right">用户名：</td>
				<td><asp:Label ID="MemberNameLbl" runat="server" /></td>
			</tr>
			<tr>
				<td align="right">会员组：</td>
				<td><asp:DropDownList ID="GroupDrop" runat="server" /></td>
			</tr>
			<tr>
				<td align="right">新密码：</td>
				<td><asp:TextBox ID="MemberPassTxt" runat="server" TextMode="Password" MaxLength="50" /> 不修改请留空</td>
			</tr>
			<tr>
				<td align="right">确认新密码：</td>
				<td><asp:TextBox ID="ReMemberPassTxt" runat="server" TextMode="Password" MaxLength="50" />
					<asp:CompareValidator ID="MemberPassValC" runat="server" Display="Dynamic" ErrorMessage="两次输入的密码不一致" /></td>
			</tr>
			<tr>
				<td align="right">电子邮件：</td>
				<td><asp:TextBox ID="EmailTxt" runat="server" MaxLength="100" /> *
					<asp:CheckBox ID="HideEmailChk" runat="server" Text="不公开" />
					<asp:RequiredFieldValidator ID="EmailValR" runat="server" Display="Dynamic" ErrorMessage="请输入电子邮件" />
					<asp:RegularExpressionValidator ID="EmailValRE" runat="server" Display="Dynamic" ErrorMessage="电子邮件格式不正确" /></td>
			</tr>
			<tr>
				<td align="right">密码提示问题：</td>
				<td><asp:TextBox ID="QuestionTxt" runat="server" MaxLength="100" /> *
					<asp:RequiredFieldValidator ID="QuestionValR" runat="server" Display="Dynamic" ErrorMessage="请输入密码提示问题" /></td>
			</tr>
			<tr>
				<td align="right">问题答案：</td>
				<td><asp:TextBox ID="AnswerTxt" runat="server" MaxLength="100" /> *
					<asp:RequiredFieldValidator ID="AnswerValR" runat="server" Display="Dynamic" ErrorMessage="请输入问题答案" /></td>
			</tr>
			<tr>
				<td align="right">QQ：</td>
				<td><asp:TextBox ID="QQTxt" runat="server" MaxLength="20" />
					<asp:RegularExpressionValidator ID="QQValRE" runat="server" Display="Dynamic" ErrorMessage="QQ号码只能是数字" /></td>
			</tr>
			<tr>
				<td align="right">ICQ：</td>
				<td><asp:TextBox ID="IcqTxt" runat="server" MaxLength="20" />
					<asp:RegularExpressionValidator ID="IcqValRE" runat="server" Display="Dynamic" ErrorMessage="ICQ号码只能是数字" /></td>
			</tr>
			<tr>
				<td align="right">MSN：</td>
				<td><asp:TextBox ID="MsnTxt" runat="server" MaxLength="100" />
					<asp:RegularExpressionValidator ID="MsnValRE" runat="server" Display="Dynamic" ErrorMessage="MSN格式不正确" /></td>
			</tr>
			<tr>
				<td align="right">真实姓名：</td>
				<td><asp:TextBox ID="RealNameTxt" runat="server" MaxLength="50" /></td>
			</tr>
			<tr>
				<td align="right">性别：</td>
				<td><asp:RadioButtonList ID="SexRadl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
						<asp:ListItem Text="女" Value="False" />
						<asp:ListItem Text="男" Value="True" />
					</asp:RadioButtonList></td>
			</tr>
			<tr>
				<td align="right">生日：</td>
				<td><asp:TextBox ID="BirthdayTxt" runat="server" MaxLength="10" />
					<asp:CheckBox ID="BirthdayChk" runat="server" Text="保密" /></td>
			</tr>
			<tr>
				<td align="right">个人照片：</td>
				<td><asp:TextBox ID="PhotoTxt" runat="server" MaxLength="255" Columns="50" /></td>
			</tr>
			<tr>
				<td align="right">血型：</td>
				<td><asp:DropDownList ID="BloodTypeDrop" runat="server">
						<asp:ListItem Text="保密" Value="" />
						<asp:ListItem Text="A型" Value="A" />
						<asp:ListItem Text="B型" Value="B" />
						<asp:ListItem Text="AB型" Value="AB" />
						<asp:ListItem Text="O型" Value="O" />
						<asp:ListItem Text="其他" Value="其他" />
					</asp:DropDownList></td>
			</tr>
			<tr>
				<td align="right">国家：</td>
				<td><asp:TextBox ID="CountryTxt" runat="server" MaxLength="50" /></td>
			</tr>
			<tr>
				<td align="right">省份：</td>
				<td><asp:TextBox ID="ProvinceTxt" runat="server" MaxLength="50" /></td>
			</tr>
			<tr>
				<td align="right">城市：</td>
				<td><asp:TextBox ID="CityTxt" runat="server" MaxLength="50" /></td>
			</tr>
			<tr>
				<td align="right">电话：</td>
				<td><asp:TextBox ID="PhoneTxt" runat="server" MaxLength="50" /></td>
			</tr>
			<tr>
				<td align="right">地址：</td>
				<td><asp:TextBox ID="AddressTxt" runat="server" MaxLength="255" Columns="50" /></td>
			</tr>
			<tr>
				<td align="right">邮编：</td>
				<td><asp:TextBox ID="PostcodeTxt" runat="server" MaxLength="20" />
					<asp:RegularExpressionValidator ID="PostcodeValRE" runat="server" Display="Dynamic" ErrorMessage="邮编只能是数字" /></td>
			</tr>
			<tr>
				<td align="right">职业：</td>
				<td><asp:DropDownList ID="JobDrop" runat="server">
						<asp:ListItem>保密</asp:ListItem>
						<asp:ListItem>学生</asp:ListItem>
						<asp:ListItem>教师</asp:ListItem>
						<asp:ListItem>公务员</asp:ListItem>
						<asp:ListItem>职员</asp:ListItem>
						<asp:ListItem>工程师</asp:ListItem>
						<asp:ListItem>自由职业</asp:ListItem>
						<asp:ListItem>其他</asp:ListItem>
					</asp:DropDownList></td>
			</tr>
			<tr>
				<td align="right">学历：</td>
				<td><asp:DropDownList ID="EduDrop" runat="server">
						<asp:ListItem>保密</asp:ListItem>
						<asp:ListItem>初中</asp:ListItem>
						<asp:ListItem>高中</asp:ListItem>
						<asp:ListItem>大专</asp:ListItem>
						<asp:ListItem>本科</asp:ListItem>
						<asp:ListItem>硕士</asp:ListItem>
						<asp:ListItem>博士</asp:ListItem>
						<asp:ListItem>其他</asp:ListItem>
					</asp:DropDownList></td>
			</tr>
			<tr>
				<td align="right">毕业学校：</td>
				<td><asp:TextBox ID="SchoolTxt" runat="server" MaxLength="100" /></td>
			</tr>
			<tr>
				<td align="right">个人简介：</td>
				<td><asp:TextBox ID="IntroductionTxt" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /></td>
			</tr>
			<tr><td colspan="2" align="center"><asp:Button ID="EditBtn" runat="server" Text="修改" OnClick="EditBtn_Click" /></td></tr>
		</table>
	</form>
</body>
</html>
