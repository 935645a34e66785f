/*
 * Stamps a logo image onto a photo at a chosen corner or the center, or shrinks a photo to a fixed
 * 4:3 thumbnail, and writes the result over the original file. Each method copies the file to a
 * ".bak" sibling, deletes the original, loads from the copy, saves the result under the original
 * path, then deletes the copy. The image is loaded from the copy because Image.FromFile keeps its
 * source file open while the image is in use.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace DrawImageMark
{
    /// <summary>
    /// 图片处理
    /// </summary>
    public class DrawMark
    {
        /// <summary>
        /// Selects where GetImage anchors the logo. Any value outside these five falls to the
        /// bottom-right default.
        /// </summary>
        public enum Location { LeftTop = 0, LeftBottom = 1, RightTop = 2, RightBottom = 3, Middle = 4 };//添加水印的位置
        /// <summary>
        /// 添加图片版权--覆盖原图
        /// </summary>
        /// <param name="ImagePath">原图路径</param>
        /// <param name="MarkPath">图片标志路径</param>
        /// <returns>true成功</returns>
        public bool GetImage(string ImagePath, string MarkPath, Location Locus)
        {
            // File.Copy throws here if a ".bak" file already exists at that path, before the
            // original is deleted.
            File.Copy(ImagePath, ImagePath + ".bak");
            File.Delete(ImagePath);
            Image image = Image.FromFile(ImagePath + ".bak");
            Image markImage = Image.FromFile(MarkPath);
            // The photo must be strictly larger than the logo in both dimensions; an equal width or
            // height returns false.
            if (image.Width > markImage.Width && image.Height > markImage.Height)
            {
                Graphics g = Graphics.FromImage(image);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                int x, y;
                int width = markImage.Width;
                int height = markImage.Height;
                switch (Locus)
                {
                    case Location.LeftTop: x = 0; y = 0; break;
                    case Location.LeftBottom: x = 0; y = image.Height - height; break;
                    case Location.RightTop: x = image.Width - width; y = 0; break;
                    case Location.RightBottom: x = image.Width - width; y = image.Height - height; break;
                    // Integer division rounds the offset down. For example, an 801x601 photo with
                    // a 100x100 logo gives x = 350 and y = 250.
                    case Location.Middle: x = (image.Width - width) / 2; y = (image.Height - height) / 2; break;
                    default: x = image.Width - width; y = image.Height - height; break;
                }
                // Draws the whole logo at its own pixel size, so the logo is not scaled.
                g.DrawImage(markImage, new Rectangle(x, y, width, height), 0, 0, markImage.Width, markImage.Height, GraphicsUnit.Pixel);
                g.Dispose();
                image.Save(ImagePath);
                image.Dispose();

                markImage.Dispose();
                File.Delete(ImagePath + ".bak");
                return true;
            }
            else
            {
                image.Dispose();
                markImage.Dispose();
                // Renames the backup to the original name, which restores the untouched photo.
                File.Move(ImagePath + ".bak", ImagePath);
                return false;
            }
        }
        /// <summary>
        /// 生成缩略图
        /// </summary>
        public void GetSmallImage(string ImagePath, int width)
        {
            File.Copy(ImagePath, ImagePath + ".bak");
            File.Delete(ImagePath);
            Image image = Image.FromFile(ImagePath + ".bak");
            // The height is always 75% of the width, whatever the source's shape. For example, a
            // width of 200 gives a 200x150 thumbnail.
            Image newimage = image.GetThumbnailImage(width, Convert.ToInt32(width * 0.75), null, IntPtr.Zero);
            newimage.Save(ImagePath);
            image.Dispose();
            newimage.Dispose();
            File.Delete(ImagePath + ".bak");
        }
    }
}
