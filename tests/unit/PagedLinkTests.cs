/*
 * Pins down the HTML of the two page-link builders. PagedLink appends a page query parameter to a
 * URL, while ReWriteLink names static files as a prefix, "p", the page number and an extension.
 * The expected strings show first, previous, next and last links, with unavailable ones as bare
 * anchors, and numeric links with the current page in gray.
 */
using NUnit.Framework;
using WebPagedLink;

namespace UnitTests
{
    [TestFixture]
    public class PagedLinkTests
    {
        [Test]
        public void NextPrevLinksOnlyWhatExists()
        {
            // On page 1 of 10 the first and previous links have no href; the fourth argument adds
            // the first and last links, which the second call leaves out.
            Assert.AreEqual("<a>首页</a>&nbsp;|&nbsp;<a>前页</a>&nbsp;|&nbsp;<a href=\"list.aspx?page=2\">后页</a>&nbsp;|&nbsp;<a href=\"list.aspx?page=10\">尾页</a>",
                PagedLink.GetNextPrev("list.aspx", 10, 1, true));
            Assert.AreEqual("<a href=\"list.aspx?page=9\">前页</a>&nbsp;|&nbsp;<a>后页</a>", PagedLink.GetNextPrev("list.aspx", 10, 10, false));
        }

        [Test]
        public void NumericPagesShowTheBlockOfTen()
        {
            // For page 12 of 25 the links run from 10 to 20, with the current page as gray text
            // followed by the page total, and neither 9 nor 21 appears; a single page gives null.
            string s = PagedLink.GetNumericPages("list.aspx", 25, 12, false, true);
            StringAssert.StartsWith("<a href=\"list.aspx?page=10\">[10]</a>&nbsp;<a href=\"list.aspx?page=11\">[11]</a>&nbsp;<span style=\"color: gray\">[12]</span>&nbsp;<a href=\"list.aspx?page=13\">", s);
            StringAssert.Contains("page=20\">[20]</a>&nbsp;&nbsp;共25页", s);
            Assert.IsFalse(s.Contains("[9]") || s.Contains("[21]"));
            Assert.IsNull(PagedLink.GetNumericPages("list.aspx", 1, 1));
        }

        [Test]
        public void NumericPagesLinkTheNextBlock()
        {
            // Page 5 of 20 ends at page 10 in all three forms; the parameter form joins its query
            // to the page with a bare &.
            StringAssert.EndsWith("<a href=\"list.aspx?page=10\">[10]</a>&nbsp;", PagedLink.GetNumericPages("list.aspx", 20, 5));
            StringAssert.EndsWith("<a href=\"list.aspx?id=3&page=10\">[10]</a>&nbsp;", PagedLink.GetNumericPages("list.aspx", "id=3", 20, 5));
            StringAssert.EndsWith("<a href=\"c5p10.aspx\">[10]</a>&nbsp;", ReWriteLink.GetNumericPages("c5", "aspx", 20, 5));
        }

        [Test]
        public void FirstAndLastJumpsOutsideTheBlock()
        {
            // With only three pages the first-and-last flag adds no jumps. In the middle of 25
            // pages it adds [1...] at the start and [...25] at the end, and page 21 shows no
            // [...25].
            Assert.AreEqual("<a href=\"list.aspx?page=1\">[1]</a>&nbsp;<a href=\"list.aspx?page=2\">[2]</a>&nbsp;<span style=\"color: gray\">[3]</span>&nbsp;",
                PagedLink.GetNumericPages("list.aspx", 3, 3, true));
            string middle = PagedLink.GetNumericPages("list.aspx", 25, 12, true);
            StringAssert.StartsWith("<a href=\"list.aspx?page=1\">[1...]</a>", middle);
            StringAssert.EndsWith("<a href=\"list.aspx?page=25\">[...25]</a>&nbsp;", middle);
            Assert.IsFalse(PagedLink.GetNumericPages("list.aspx", 25, 21, true).Contains("[...25]"));
        }

        [Test]
        public void ParameterFormKeepsTheQueryEncoded()
        {
            // The next/previous form escapes the given query's & as &amp; but not the one before
            // page, while the numeric form leaves both bare.
            StringAssert.Contains("href=\"list.aspx?id=3&amp;k=a b&page=1\"", PagedLink.GetNextPrev("list.aspx", "id=3&k=a b", 5, 2, true));
            StringAssert.Contains("href=\"list.aspx?id=3&page=13\">[13]", PagedLink.GetNumericPages("list.aspx", "id=3", 25, 12, true, false));
        }

        [Test]
        public void ReWriteLinkNamesStaticFiles()
        {
            // On page 3 of 3, first and previous point to c5p1 and c5p2, and next has no href.
            StringAssert.Contains("<a href=\"c5p1.aspx\">首页</a>&nbsp;|&nbsp;<a href=\"c5p2.aspx\">前页</a>&nbsp;|&nbsp;<a>后页</a>",
                ReWriteLink.GetNextPrev("c5", "aspx", 3, 3, true));
            string s = ReWriteLink.GetNumericPages("c5", "aspx", 25, 12, true, true);
            StringAssert.StartsWith("<a href=\"c5p1.aspx\">[1...]</a>&nbsp;<a href=\"c5p10.aspx\">[10]</a>", s);
            StringAssert.EndsWith("<a href=\"c5p25.aspx\">[...25]</a>&nbsp;&nbsp;共25页", s);
        }
    }
}
