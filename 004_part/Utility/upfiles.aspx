<%@ Page Language="C#" AutoEventWireup="true" CodeFile="~/src/UpFiles.aspx.cs" Inherits="Utility_UpFiles" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title></title></head>
<body>
	<form id="UpFileForm" runat="server" enctype="multipart/form-data">
		<table cellpadding="4" cellspacing="1" width="100%" class="tdbg">
			<tr><th>上传附件（gif、jpg、jpeg、png、swf、rar、zip）</th></tr>
			<tr>
				<td><asp:FileUpload ID="FileUpld" runat="server" />
					<asp:RequiredFieldValidator ID="UploadFieldValR" runat="server" Display="Dynamic" ErrorMessage="请选择文件" />
					<asp:RegularExpressionValidator ID="UploadValRE" runat="server" Display="Dynamic" ErrorMessage="文件路径不正确" /></td>
			</tr>
			<tr>
				<td><asp:CheckBox ID="SmallImageChk" runat="server" Text="生成缩略图（JPG图片，不加水印）" />
					<asp:Button ID="UploadBtn" runat="server" Text="上传" OnClick="UploadBtn_Click" /></td>
			</tr>
		</table>
	</form>
	<table id="UploadedTbl" runat="server" cellpadding="4" cellspacing="1" width="100%" class="tdbg">
		<tr><th>文件已上传，地址：</th></tr>
		<tr><td><input id="CopyTxt" runat="server" type="text" size="40" readonly="readonly" /></td></tr>
		<tr><td align="center"><input type="button" value="关闭" onclick="window.close()" /></td></tr>
	</table>
</body>
</html>
