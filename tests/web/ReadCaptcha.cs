// Test helper: reads the code of a captcha image of Utility/VerifyImg.aspx (GIF on standard input) by drawing each
// character, size and offset the page may draw, with the same fonts, and keeping the one that matches its place best.
using System;
using System.Drawing;
using System.IO;

class ReadCaptcha
{
	static bool Ink(Bitmap b, int x, int y)
	{
		Color c = b.GetPixel(x, y);
		return c.R + c.G + c.B < 690;
	}

	static void Main()
	{
		MemoryStream input = new MemoryStream();
		Console.OpenStandardInput().CopyTo(input);
		Bitmap image = new Bitmap(input);
		Bitmap drawn = new Bitmap(image.Width, image.Height);
		Graphics.FromImage(drawn).Clear(Color.White);
		string code = "";
		for (int i = 0; i < 4; i++)
		{
			Bitmap best = null;
			int bestMiss = int.MaxValue;
			foreach (char c in "0123456789ABCDEF")
				for (int size = 10; size <= 13; size++)
					for (int top = 0; top <= 1; top++)
					{
						Bitmap tried = (Bitmap)drawn.Clone();
						using (Graphics g = Graphics.FromImage(tried))
							g.DrawString(c.ToString(), new Font("Verdana", size, FontStyle.Bold), Brushes.Black, 6 + i * 12, top);
						int miss = 0;
						for (int x = 6 + i * 12; x < Math.Min(image.Width, 18 + i * 12); x++)
							for (int y = 0; y < image.Height; y++)
								if (Ink(image, x, y) != Ink(tried, x, y))
									miss++;
						if (miss < bestMiss)
						{
							bestMiss = miss;
							best = tried;
							code = code.Substring(0, i) + c;
						}
					}
			drawn = best;
		}
		Console.WriteLine(code);
	}
}
