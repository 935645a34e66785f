/*
 * Checks NavTreeCreator, which turns a class table into the NavigateTree tables and rewrites a
 * sitemap file. Each test gets a fresh temporary directory whose sitemap holds a home node and one
 * stale child. Build hands the creator a table shaped like the class query and then calls
 * CreateTreeTable. The tests then read the drawn tree text, the option and image columns, the
 * per-root child lists and the rewritten XML. They also confirm that names unsafe in XML are
 * rejected unless escaped by TextFormat.InString.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using NUnit.Framework;
using HtmlTextFormat;
using WebSiteMapTree;

namespace UnitTests
{
    [TestFixture]
    public class NavTreeTests
    {
        private string dir, map;

        [SetUp]
        public void MakeSitemap()
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            map = Path.Combine(dir, "Web.sitemap");
            // The stale child with id 8 lets the sitemap test see that the rewrite drops children
            // it did not build.
            File.WriteAllText(map, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<siteMap>\n  <siteMapNode id=\"9\" url=\"/index.aspx\" title=\"Home\" description=\"Home\"><siteMapNode id=\"8\" url=\"old\" title=\"Old\" description=\"Old\" /></siteMapNode>\n</siteMap>");
        }

        [TearDown]
        public void Remove()
        {
            Directory.Delete(dir, true);
        }

        // the query WebSiteInfo.SiteNavTreeInit reads: Classid,ClassName,Parentid,LastNode,CanAdd, by Orderid
        private void Build(string page, string ext, params object[] rows)
        {
            DataTable t = new DataTable();
            t.Columns.Add("Classid", typeof(int));
            t.Columns.Add("ClassName", typeof(string));
            t.Columns.Add("Parentid", typeof(int));
            t.Columns.Add("LastNode", typeof(bool));
            t.Columns.Add("CanAdd", typeof(bool));
            // Rows are read five values at a time in column order, so the array must hold a
            // multiple of five.
            for (int i = 0; i < rows.Length; i += 5)
                t.Rows.Add(rows[i], rows[i + 1], rows[i + 2], rows[i + 3], rows[i + 4]);
            NavTreeCreator creator = new NavTreeCreator(page, ext, map, "/Images");
            creator.ClassTable = t;
            creator.CreateTreeTable();
        }

        /// <summary>
        /// News(1) has Local(2), which has City(3), and also World(4); Sport(5) has Ball(6). The
        /// fourth value marks a class with no children. World is the only class whose fifth value
        /// is false and the only one expected to carry "(×)".
        /// </summary>
        private static readonly object[] Classes = {
            1, "News", 0, false, true,   2, "Local", 1, false, true,   3, "City", 2, true, true,
            4, "World", 1, true, false,   5, "Sport", 0, true, true,   6, "Ball", 5, true, true };

        [Test]
        public void ManyClassesBuildQuickly()
        {
            object[] rows = new object[5 * 300];
            for (int i = 0; i < 300; i++)
                Array.Copy(new object[] { i + 1, "C" + i, i < 100 ? 0 : i / 3, false, true }, 0, rows, i * 5, 5);
            DateTime start = DateTime.Now;
            Build("/newslist.aspx?id", null, rows);
            // The five-second bound only catches building time that grows badly with the class
            // count; it does not measure exact speed.
            Assert.Less((DateTime.Now - start).TotalSeconds, 5);
        }

        [Test]
        public void TreeSymbolsFollowDepthAndLastNode()
        {
            Build("/newslist.aspx?id", null, Classes);
            // Each ancestor level adds │ when it has later siblings and a full-width space when it
            // was last, and the node itself gets ├ or └ by the same rule.
            string[] expected = { "├News", "│├Local", "││└City", "│└World(×)", "└Sport", "　└Ball" };
            for (int i = 0; i < expected.Length; i++)
                Assert.AreEqual(expected[i], NavigateTree.InfinityTree.Rows[i]["StrTree"]);
            Assert.AreEqual("<option value=\"3\">││└City</option>" + Environment.NewLine, NavigateTree.InfinityTree.Rows[2]["OptionTree"]);
            StringAssert.StartsWith("<img alt='' src='/Images/tree_line.gif' /><img alt='' src='/Images/tree_line.gif' /><img alt='' src='/Images/tree_minusbottom.gif' />",
                (string)NavigateTree.InfinityTree.Rows[2]["ImgTree"]);
        }

        [Test]
        public void SitemapNestsClassesUnderTheirParents()
        {
            Build("/newslist.aspx?id", null, Classes);
            XmlDocument doc = new XmlDocument();
            doc.Load(map);
            // The rewritten root has id 0 and keeps the home URL, with the two top classes as its
            // only children.
            XmlElement root = (XmlElement)doc.DocumentElement.FirstChild;
            Assert.AreEqual("0", root.GetAttribute("id"));
            Assert.AreEqual("/index.aspx", root.GetAttribute("url"));
            Assert.AreEqual(2, root.ChildNodes.Count);
            XmlElement city = (XmlElement)doc.SelectSingleNode("//siteMapNode[@id='3']");
            Assert.AreEqual("/newslist.aspx?id=3", city.GetAttribute("url"));
            Assert.AreEqual("City", city.GetAttribute("title"));
            Assert.AreEqual("Local", ((XmlElement)city.ParentNode).GetAttribute("title"));
            Assert.AreEqual("1", ((XmlElement)city.ParentNode.ParentNode).GetAttribute("id"));
            Assert.IsNull(doc.SelectSingleNode("//siteMapNode[@id='8']"));
        }

        [Test]
        public void SimplifyTreeListsEachRootsDescendants()
        {
            Build("/c", "aspx", Classes);
            Assert.AreEqual(2, NavigateTree.SimplifyTree.Rows.Count);
            string news = (string)NavigateTree.SimplifyTree.Rows[0]["ChildList"];
            // With an extension, a link is page, id, a dot and the extension, so "/c" and class 3
            // give "/c3.aspx". SimplifyTree has one row per root, and each row lists only that
            // root's descendants.
            StringAssert.Contains("<a href=\"/c3.aspx\" target=\"_blank\">City</a><br />", news);
            Assert.IsFalse(news.Contains("Ball"));
            Assert.AreEqual("<img alt='' src='/Images/tree_minusbottom.gif' /><img alt=\"TreeView\" src=\"/Images/tree_folder.gif\" /><a href=\"/c6.aspx\" target=\"_blank\">Ball</a><br />"
                + Environment.NewLine, NavigateTree.SimplifyTree.Rows[1]["ChildList"]);
        }

        [Test]
        public void ClassNameMustBeXmlSafe()
        {
            // Unescaped quotes and a bare & break the sitemap XML and surface as a plain Exception
            // with this message; the InString form loads back as the original text.
            Exception e = Assert.Throws<Exception>(delegate { Build("/c", "aspx", 1, "A \"B\" & C", 0, true, true); });
            Assert.AreEqual("位于Config目录内的Web.sitemap文件格式不正确。", e.Message);
            Build("/c", "aspx", 1, TextFormat.InString("A \"B\" & C"), 0, true, true);
            XmlDocument doc = new XmlDocument();
            doc.Load(map);
            Assert.AreEqual("A \"B\" & C", ((XmlElement)doc.SelectSingleNode("//siteMapNode[@id='1']")).GetAttribute("title"));
        }
    }
}
