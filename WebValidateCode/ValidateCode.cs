/*
 * Draws a short string of random characters onto an image and sends it to the current HTTP
 * response as a GIF. CodeLoad sets the image width from the character count and calls GetImages.
 * GetImages draws each character in its own size, colour and vertical offset, saves the drawn text
 * in StrCode and returns the encoded bytes. Characters come from the cryptographic generator
 * through NextSecure, while sizes, offsets and colours come from System.Random. StrCode holds the
 * new text only after CodeLoad has run.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;

namespace WebValidateCode
{
    public class ValidateCode
    {
        private int ImageWidth;
        private Random Rnd;
        private static readonly RandomNumberGenerator SecureRnd = RandomNumberGenerator.Create();
        public string StrCode;
        public  void CodeLoad(int CharNumber)
        {
            // Each character takes 12 pixels starting at x=6, so 4 characters need 54 pixels;
            // 4*10+20 gives 60.
            ImageWidth = CharNumber * 10 + 20;
            MemoryStream ms;
            ms = GetImages(12, CharNumber, "#FFFFFF");
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ContentType = "image/gif";
            HttpContext.Current.Response.BinaryWrite(ms.ToArray());
            ms.Close();        
        }
        private MemoryStream GetImages(int FontSize,int CharNumber,String BackgroundColor)
        {
            int FontHeight=5;
            Bitmap bitmap;
            Graphics graphic;
            Color back = ColorTranslator.FromHtml(BackgroundColor);
            bitmap = new Bitmap(ImageWidth, 4 * FontHeight, PixelFormat.Format24bppRgb);
            graphic = Graphics.FromImage(bitmap);
            graphic.FillRectangle(new SolidBrush(back), new Rectangle(0, 0, ImageWidth, 5 * FontHeight));
            String Str=null;
            String Chr = null;
            int i, CharFontSize;
            Rnd = new Random();
            Color tempcolor;

            Font font;
            for (i = 0; i < CharNumber; i++)
            {
                Chr=GetChar();
                Str=Str+Chr;

                // 3.0*[0,1) plus 10 rounds to a size from 10 to 13.
                CharFontSize = Convert.ToInt32(3.0 * Rnd.NextDouble() + (FontSize - 2));

                tempcolor = ColorTranslator.FromHtml(GetColor());
                font = new Font("Verdana", CharFontSize, FontStyle.Bold);
                // X positions run 6, 18, 30 and so on; the y offset lies between 0.4 and 1.025, so
                // it rounds to 0 or 1.
                graphic.DrawString(Chr, font, new SolidBrush(tempcolor), FontSize / 2 + i * FontSize, Convert.ToInt32(FontHeight * 0.125 * Rnd.NextDouble() + FontHeight * 0.08));                
            }          
            // With CharNumber 0, Str stays null and Trim throws a NullReferenceException.
            StrCode = Str.Trim();
            FontSize = FontSize * 4;

            FontHeight = Convert.ToInt32(2.5 * FontSize);

            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Gif);
            graphic.Dispose();
            bitmap.Dispose();
            ms.Close();
            return ms;
        }
        /// <summary>
        /// A digit or a letter A–F is chosen with equal odds, so each digit appears with
        /// probability 1/20 and each letter with 1/12.
        /// </summary>
        private string GetChar()
        {
            char[] Candidates=new char[2];
            Candidates[0] = (char)(48 + NextSecure(10));
            Candidates[1] = (char)(65 + NextSecure(6));
            return Candidates[NextSecure(2)].ToString();
        }

        private static int NextSecure(int maxValue)
        {
            byte[] buffer = new byte[4];
            uint range = (uint)maxValue;
            // Values at or above the largest multiple of range are drawn again, which keeps the
            // modulo unbiased; maxValue must be positive.
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            uint value;
            do
            {
                // The generator is a shared static instance, so access to it is serialised.
                lock (SecureRnd)
                {
                    SecureRnd.GetBytes(buffer);
                }
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % range);
        }

        private string GetColor()
        {
            // Each channel falls in 20–199.
            int redNumber = 20 + Rnd.Next(0, 180);
            int greenNumber = 20 + Rnd.Next(0, 180); ;
            int blueNumber = 20 + Rnd.Next(0, 180);
            if (redNumber > 150 && redNumber > 150 && redNumber > 150)
            {
                redNumber = 20 + Rnd.Next(0, 150);
            }            
            return "#" + Convert.ToString(redNumber, 16) + Convert.ToString(greenNumber, 16) + Convert.ToString(blueNumber, 16); ;
        }        
    }
}
