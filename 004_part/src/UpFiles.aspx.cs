/*
 * Takes an upload from the form and shows the saved path afterwards. A click checks a throttle
 * cookie and the extension, saves the file under ../UpLoad with a timestamp name, then turns a
 * JPEG into a 120-pixel-wide thumbnail or stamps it with the watermark named in AppConfig.config.
 * It then redirects back with fileid, so DataLoad shows the path instead of the form.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using DrawImageMark;
using HtmlTextFormat;

public partial class Utility_UpFiles : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		if (!Page.IsPostBack) DataLoad();
	}
	private void DataLoad()
	{
		if ((Request.QueryString["fileid"] != null) && (Request.QueryString["fileid"] != ""))
		{
			CopyTxt.Value = "UpLoad/" + Request.QueryString["fileid"];
			UpFileForm.Visible = false;
		}
		else
		{
			UploadedTbl.Visible = false;
			// The first click sets the caption once validation passes; a second click sees that
			// caption and disables the button, stopping a double submit.
			UploadBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else " +
				"if (Page_ClientValidate()) this.value = '请稍候……';";
			UploadFieldValR.ControlToValidate = "FileUpld";
			UploadValRE.ControlToValidate = "FileUpld";
			UploadValRE.ValidationExpression = @".+\.[\w]{3,4}";
			FileUpld.EnableViewState = false;
			SmallImageChk.EnableViewState = false;
			UploadBtn.EnableViewState = false;
		}
		Response.Expires = 0;
		Header.Title = ApplicationInfo.ApplicationName + " - 上传附件";
		HeaderTextInfo TextInfo = new HeaderTextInfo();
		TextInfo.DefaultScriptPath = "../";
		TextInfo.GetDefaultHeader(this, "\t<base target=\"_self\" />\r\n\t<script language=\"javascript\" " +
			"src=\"../JScript/CopyText.js\" type=\"text/javascript\"></script>\r\n");
	}
	protected void UploadBtn_Click(object sender, EventArgs e)
	{
		if (Request.Cookies["Uploaded"] != null)
		{
			WebMessageBox.MessageBox.Show("文件上传间隔为1分钟", true);
			return;
		}
		if (Page.IsValid && FileUpld.HasFile)
		{
			string FileExtName = Path.GetExtension(FileUpld.FileName).ToUpper();
			if ((FileExtName == ".GIF") || (FileExtName == ".JPG") || (FileExtName == ".JPEG") ||
				(FileExtName == ".PNG") || (FileExtName == ".SWF") || (FileExtName == ".RAR") || (FileExtName == ".ZIP"))
			{
				DateTime NowUpTime = DateTime.Now;
				// If a file with this second's name already exists, the next loop moves the time
				// on one second at a time until the name is free.
				string TimeNoExt = NowUpTime.ToString("yyyyMMddHHmmss");
				while (File.Exists(Server.MapPath("../UpLoad/") + TimeNoExt + FileExtName)) TimeNoExt = (NowUpTime = NowUpTime.AddSeconds(1)).ToString("yyyyMMddHHmmss");
				string PhysicalPath = Server.MapPath("../UpLoad/") + TimeNoExt + FileExtName;
				FileUpld.SaveAs(PhysicalPath);
				// Only uploads the browser reports as JPEG are resized or watermarked; other
				// accepted types are saved unchanged.
				if ((FileUpld.PostedFile.ContentType == "image/pjpeg") || (FileUpld.PostedFile.ContentType == "image/jpeg"))
				{
					if (SmallImageChk.Checked)
					{
						DrawMark DrawImgMak = new DrawMark();
						DrawImgMak.GetSmallImage(PhysicalPath, 120);
					}
					else
					{
						XmlDocument XmlDoc = new XmlDocument();
						XmlDoc.Load(Server.MapPath("../Config/AppConfig.config"));
						string FileName = XmlDoc.GetElementsByTagName("Mark").Item(0).Attributes["value"].Value;
						if (FileName != "")
						{
							// Paths under inc or upload are relative to the site root, one folder
							// above this page, so they get a ../ prefix.
							if (FileName.ToLower().StartsWith("inc") ||
								FileName.ToLower().StartsWith("upload")) FileName = "../" + FileName;
							if (File.Exists(Server.MapPath(FileName)))
							{
								// The byte is cast to Location, and values above 4 fall to the
								// bottom-right default in GetImage.
								byte MarkLocus = Convert.ToByte(XmlDoc.GetElementsByTagName("MarkLocus").Item(0).Attributes["value"].Value);
								DrawMark DrawImgMak = new DrawMark();
								DrawImgMak.GetImage(PhysicalPath, Server.MapPath(FileName),
									(DrawMark.Location)MarkLocus);
							}
						}
					}
				}
				// Only visitors without an Admin session get the one-minute cookie that the check
				// at the top of this handler rejects.
				if (Session["Admin"] == null)
				{
					Response.Cookies["Uploaded"].Expires = DateTime.Now.AddMinutes(1);
					Response.Cookies["Uploaded"].Value = TimeNoExt;
				}
				Response.Redirect("upfiles.aspx?fileid=" + TimeNoExt + FileExtName);
			}
			else
			{
				WebMessageBox.MessageBox.Show("不支持该文件类型。", true);
				return;
			}
		}
		else
		{
			WebMessageBox.MessageBox.Show("请输入正确的文件路径。", true);
			return;
		}
	}
}
