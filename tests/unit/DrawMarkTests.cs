using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NUnit.Framework;
using DrawImageMark;

namespace UnitTests
{
    [TestFixture]
    public class DrawMarkTests
    {
        private string dir;

        [SetUp]
        public void MakeFolder()
        {
            // Each test gets its own random folder, which is deleted with its contents afterwards.
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void Remove()
        {
            Directory.Delete(dir, true);
        }

        private string Picture(string name, int width, int height, Color color)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap b = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
                b.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static Color At(string path, int x, int y)
        {
            using (Bitmap b = new Bitmap(path)) return b.GetPixel(x, y);
        }

        [Test]
        public void MarkGoesInTheChosenCorner()
        {
            string photo = Picture("photo.png", 40, 30, Color.White);
            // A 10x10 mark at the right bottom of a 40x30 photo covers x 30..39 and y 20..29. The
            // photo is changed in place, and no .bak copy is left behind.
            Assert.IsTrue(new DrawMark().GetImage(photo, Picture("mark.png", 10, 10, Color.Red), DrawMark.Location.RightBottom));
            Assert.AreEqual(Color.Red.ToArgb(), At(photo, 30, 20).ToArgb());
            Assert.AreEqual(Color.Red.ToArgb(), At(photo, 39, 29).ToArgb());
            Assert.AreEqual(Color.White.ToArgb(), At(photo, 29, 19).ToArgb());
            Assert.IsFalse(File.Exists(photo + ".bak"));
        }

        [Test]
        public void MiddleRoundsDown()
        {
            // Middle on 41x31 with a 10x10 mark: (41-10)/2 = 15 and (31-10)/2 = 10, rounded down.
            // The mark spans x 15..24 and y 10..19.
            string photo = Picture("photo.png", 41, 31, Color.White);
            new DrawMark().GetImage(photo, Picture("mark.png", 10, 10, Color.Red), DrawMark.Location.Middle);
            Assert.AreEqual(Color.Red.ToArgb(), At(photo, 15, 10).ToArgb());
            Assert.AreEqual(Color.White.ToArgb(), At(photo, 14, 9).ToArgb());
            Assert.AreEqual(Color.White.ToArgb(), At(photo, 25, 20).ToArgb());
        }

        [Test]
        public void MarkNotSmallerLeavesThePhoto()
        {
            string photo = Picture("photo.png", 40, 30, Color.White);
            // A mark as wide as the photo is refused: the call returns false and the photo is left
            // unchanged.
            Assert.IsFalse(new DrawMark().GetImage(photo, Picture("mark.png", 40, 10, Color.Red), DrawMark.Location.LeftTop));
            Assert.AreEqual(Color.White.ToArgb(), At(photo, 0, 0).ToArgb());
            Assert.IsFalse(File.Exists(photo + ".bak"));
        }

        [Test]
        public void ThumbnailIsThreeQuartersHigh()
        {
            string photo = Picture("photo.jpg", 400, 100, Color.Blue);
            // A width of 120 gives a height of 90, three quarters of the width, whatever the
            // photo's own 4:1 shape.
            new DrawMark().GetSmallImage(photo, 120);
            using (Bitmap b = new Bitmap(photo)) Assert.AreEqual(new Size(120, 90), b.Size);
            Assert.IsFalse(File.Exists(photo + ".bak"));
        }
    }
}
