using NUnit.Framework;
using HtmlTextFormat;

namespace UnitTests
{
    [TestFixture]
    public class TextFormatTests
    {
        [Test]
        public void InStringMakesTextSafeForSqlAndHtml()
        {
            // Surrounding whitespace, the tab included, is trimmed before escaping.
            Assert.AreEqual("O&#39;Neil &quot;&lt;b&gt;&quot; &amp; co", TextFormat.InString("  O'Neil \"<b>\" & co \t"));
            Assert.AreEqual("", TextFormat.InString(null));
        }

        [Test]
        public void InStringTwiceChangesNothing()
        {
            string once = TextFormat.InString("a'b & c &amp; d &#39; <e>");
            Assert.AreEqual("a&#39;b &amp; c &amp; d &#39; &lt;e&gt;", once);
            // Existing entities are kept, so a second pass returns the same string.
            Assert.AreEqual(once, TextFormat.InString(once));
        }

        [Test]
        public void OutStringUndoesInStringAndInMultiLine()
        {
            string text = "It's <b>\"5 & 6\"</b>";
            Assert.AreEqual(text, TextFormat.OutString(TextFormat.InString(text)));
            // The trailing CR LF is trimmed first. The other CR LF and LF both become <br />.
            Assert.AreEqual("a&lt;1<br />b<br />c", TextFormat.InMultiLine("a<1\r\nb\nc\r\n", 255));
            Assert.AreEqual("a<1\nb\nc", TextFormat.OutString(TextFormat.InMultiLine("a<1\r\nb\nc")));
            Assert.AreEqual("a&#39;\nb", TextFormat.InMultiLine("a'\r\nb", false));
        }

        [Test]
        public void InMultiLineCutsWholeEntities()
        {
            string a = new string('a', 252);
            // 252 'a' plus &#39; is 257 characters. Cut at 255, the partial entity is dropped, and
            // the 'b' with it.
            Assert.AreEqual(a, TextFormat.InMultiLine(a + "'b", 255));
            // At 256, &gt; ends exactly at the limit and is kept, while &lt; is dropped.
            Assert.AreEqual(a + "&gt;", TextFormat.InMultiLine(a + "><", 256, false));
            // A <br /> cut in half is dropped the same way.
            Assert.AreEqual(a, TextFormat.InMultiLine(a + "\nb", 255));
        }

        [Test]
        public void OutStringShortensTheShownTextAndMarksTheCut()
        {
            // Count 4 applies to the decoded "<b>bold</b>", giving "<b>b" plus the dots, which is
            // then escaped again.
            Assert.AreEqual("&lt;b&gt;b...", TextFormat.OutString("&lt;b&gt;bold&lt;/b&gt;", 4, true));
            // "Tom & Jerry" is 11 characters once decoded, so nothing is cut and no dots are
            // added.
            Assert.AreEqual("Tom &amp; Jerry", TextFormat.OutString("Tom &amp; Jerry", 11, true));
        }

        [Test]
        public void InStrUrlEscapesOnlyWhatBreaksSqlHtmlAndScript()
        {
            string url = TextFormat.InStrUrl(" http://a.b/x y?q='1\"<>&r=2#s ");
            Assert.AreEqual("http://a.b/x%20y?q=%271%22%3C%3E&r=2#s", url);
            // '%' and '&' are not escaped, so a second pass changes nothing.
            Assert.AreEqual(url, TextFormat.InStrUrl(url));
        }

        [Test]
        public void EncryptPassWordIsUppercaseMd5()
        {
            Assert.AreEqual("218F60A4646382DF68F2993D74C3FB8C", TextFormat.EncryptPassWord("admin"));
        }
    }
}
