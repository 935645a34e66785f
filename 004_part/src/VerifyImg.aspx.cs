/*
 * Serves a four-character verification image as GIF. GetImages draws random characters in random
 * sizes and colours and sets StrCode, so it must run before the session write. ShowImage sends the
 * bytes, and Page_Load then ends the response.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

public class Utility_VerifyImg : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	private Random Rnd;
	private string StrCode;

	#region 页面加载
	protected void Page_Load(object sender, EventArgs e)
	{
		//开始准备做图
		MemoryStream ImageStream = GetImages(60, 12, 4, "#FFFFFF");
		ShowImage(ImageStream);
		ImageStream.Close();
		// This must come before Response.End, which stops the page. The session keeps only the
		// EncryptPassWord result, not the plain code.
		Session["ValiCode"] = HtmlTextFormat.TextFormat.EncryptPassWord(StrCode);
		Response.End();
	}
	#endregion

	#region 产生验证码图片
	private MemoryStream GetImages(int ImageWidth, int FontSize, int CharNumber, string BackgroundColor)
	{
		int ImageHeight = 5;
		Color BgColor = ColorTranslator.FromHtml(BackgroundColor);
		Bitmap bmp = new Bitmap(ImageWidth, 4 * ImageHeight, PixelFormat.Format24bppRgb);
		Graphics grap = Graphics.FromImage(bmp);
		grap.FillRectangle(new SolidBrush(BgColor), new Rectangle(0, 0, ImageWidth, 5 * ImageHeight));//设置背景色
		string CodeStr = null;
		string CharVar = null;//获得的验证码字母
		Rnd = new Random();//实例化随机对象
		int CharSize = 0;//当前字号的值
		for (int i = 0; i < CharNumber; i++)
		{
			CharVar = GetChar();//字母
			CodeStr = CodeStr + CharVar;
			// With FontSize 12 the size is 10 to 13. Characters go at x = 6, 18, 30, 42 and at y 0
			// or 1.
			CharSize = Convert.ToInt32(3 * Rnd.NextDouble() + (FontSize - 2));
			Color CharColor = ColorTranslator.FromHtml(GetColor());//字体随机颜色
			Font CharFont = new Font("Verdana", CharSize, FontStyle.Bold);//设置当前字的字体
			grap.DrawString(CharVar, CharFont, new SolidBrush(CharColor), (FontSize / 2) + i * FontSize, Convert.ToInt32(0.125 * ImageHeight * Rnd.NextDouble() + 0.08 * ImageHeight));
		}
		StrCode = CodeStr.Trim();
		FontSize = FontSize * 4;
		ImageHeight = Convert.ToInt32(2.5 * FontSize);
		MemoryStream ImageStream = new MemoryStream();//临时流
		bmp.Save(ImageStream, ImageFormat.Gif);//保存到流
		grap.Dispose();
		bmp.Dispose();
		// MemoryStream.ToArray still works after Close, which ShowImage relies on.
		ImageStream.Close();
		return (ImageStream);//返回值
	}
	#endregion

	#region 显示验证码图片流
	private void ShowImage(MemoryStream ShowStream)
	{
		Response.ClearContent();
		Response.ContentType = "image/gif";
		Response.BinaryWrite(ShowStream.ToArray());
	}
	#endregion

	#region 随机取得字母
	private string GetChar()
	{
		// 48 and 65 are the ASCII codes of '0' and 'A', so each character is a digit 0–9 or a
		// letter A–F, each chosen with equal chance.
		char[] Vars = {
		(char) (48 + Rnd.Next(0, 10)),
		(char) (65 + Rnd.Next(0, 6))
		};
		int VarIndex = Rnd.Next(0, 2);
		return (Vars[VarIndex].ToString());
	}
	#endregion

	#region 随机取得颜色
	private string GetColor()
	{
		int R = (20 + Rnd.Next(0, 180));
		int G = (20 + Rnd.Next(0, 180));
		int B = (20 + Rnd.Next(0, 180));
		if (R > 150 && R > 150 && R > 150)
		{
			R = (20 + Rnd.Next(0, 150));
		}
		// Each component is 20 to 199 (0x14 to 0xc7), always two hex digits, so the result is
		// #rrggbb.
		return "#" + Convert.ToString(R, 16) + Convert.ToString(G, 16) + Convert.ToString(B, 16);
	}
	#endregion
}
