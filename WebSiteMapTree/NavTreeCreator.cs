/*
 * Turns a flat category table (ClassTable, with Classid, Parentid, ClassName, CanAdd and LastNode
 * columns, where Parentid 0 marks a top-level class) into navigation output. CreateTreeTable
 * resets the shared tables and XML document in NavigateTree and loads the sitemap file.
 * CreateInfinityTree then walks the categories depth-first from parent 0, writing one row per
 * category and nesting a matching siteMapNode in the document. CreateSimpleTreeTable gives each
 * top-level class an HTML list of its descendants, and the file is saved. Depth and TreeSymbol are
 * instance state carried between calls, so each symbol is derived from the one built just before
 * it.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using WebSiteMapTree;

namespace WebSiteMapTree
{
    /// <summary>
    /// 创建基本分类导航树/全部分类导航树
    /// </summary>
    public class NavTreeCreator
    {
        /// <summary>
        /// 网站地图树 全部分类的树形菜单DataRow
        /// </summary>
        private DataRow TreeRow;

        /// <summary>
        /// 网站地图树 基本分类的树形菜单拼接DataTable的某一列
        /// </summary>
        private StringBuilder ChildTreeList;

        /// <summary>
        /// 网站地图树 树形菜单符号
        /// </summary>
        private Common.NavTreeSymbol TreeSymbol;

        /// <summary>
        /// 网站地图树 树形菜单字符符号
        /// </summary>
        private string StrTree;

        /// <summary>
        /// 网站地图树 树形菜单图形符号
        /// </summary>
        private string ImgTree;

        /// <summary>
        /// 网站地图树 节点图形文件路径
        /// </summary>
        private string ImagePath;

        /// <summary>
        /// 网站地图树 树形菜单导航页
        /// </summary>
        private string NavigatePage;

        /// <summary>
        /// 网站地图树 树形菜单导航页后缀名
        /// </summary>
        private string Extension;

        /// <summary>
        /// 网站地图树 树形菜单XML文档路径
        /// </summary>
        private string FilePath;

        /// <summary>
        /// 网站地图树 树形菜单深度
        /// </summary>
        private int Depth;

        /// <summary>
        /// 网站地图树 树形菜单数据源DataTable
        /// </summary>
        public DataTable ClassTable;

        /// <summary>
        /// 网站地图树构造函数
        /// </summary>
        /// <param name="NavPage">网站地图树 导航页</param>
        /// <param name="FileExtension">网站地图树 导航文件后缀名</param>
        /// <param name="MapFilePath">网站地图树 网站地图XML文档</param>
        /// <param name="ImgPath">网站地图树 子节点图片路径</param>
        public NavTreeCreator(string NavPage, string FileExtension, string MapFilePath, string ImgPath)
        {
            // A null or empty image folder leaves ImagePath null, and concatenating null adds
            // nothing, so sources become bare names like "tree_folder.gif"; otherwise "img" gives
            // "img/tree_folder.gif".
            ImagePath = ImgPath != null && ImgPath != "" ? ImgPath + "/" : null;
            // Extension also selects the URL form used later: with NavPage "page" and Classid 5, a
            // null extension gives "page=5", while "html" gives "page5.html"; an empty string
            // gives "page5.".
            Extension = FileExtension != null ? "." + FileExtension : null;
            NavigatePage = NavPage;
            FilePath = MapFilePath;
        }

        /// <summary>
        /// 网站地图树 创建树形菜单
        /// </summary>
        public void CreateTreeTable()
        {
            // The Init methods clear any columns left on the shared tables by an earlier run, so
            // adding the same column names again does not collide.
            NavigateTree.InitInfinityTree();
            NavigateTree.InfinityTree.Columns.Add("Classid", typeof(Int32));
            NavigateTree.InfinityTree.Columns.Add("Parentid", typeof(Int32));
            NavigateTree.InfinityTree.Columns.Add("ClassName", typeof(string));
            NavigateTree.InfinityTree.Columns.Add("StrTree", typeof(string));
            NavigateTree.InfinityTree.Columns.Add("ImgTree", typeof(string));
            NavigateTree.InfinityTree.Columns.Add("OptionTree", typeof(string));
            NavigateTree.InfinityTree.Columns.Add("CanAdd", typeof(string));

            NavigateTree.InitSimplifyTree();
            NavigateTree.SimplifyTree.Columns.Add("Classid", typeof(Int32));
            NavigateTree.SimplifyTree.Columns.Add("ClassName", typeof(string));
            NavigateTree.SimplifyTree.Columns.Add("ChildList", typeof(string));

            // The document is loaded before ClassTable is checked, so a missing or unreadable
            // sitemap file throws from Load, outside the try block below.
            NavigateTree.InitDocument();
            NavigateTree.Document.Load(FilePath);

            if (ClassTable == null)
            {
                // The shared tables are released before throwing, so NavigateTree holds no
                // half-built state after this failure.
                NavigateTree.Dispose();
                throw new Exception("未将对象引用设置到对象的实例");
            }
            // With no rows the sitemap file is left untouched and both tables stay empty, with
            // their columns defined.
            if (ClassTable.Rows.Count > 0)
            {
                try
                {
                    // The first siteMapNode in document order becomes the root: its nested nodes
                    // are removed and its id is set to "0", so categories with Parentid 0 attach
                    // to it.
                    NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(0).InnerXml = "";
                    NavigateTree.Document.GetElementsByTagName("siteMapNode").Item(0).Attributes["id"].Value = "0";
                    // The full tree is built first and leaves Depth back at 0, which
                    // CreateSimplifyTree relies on so that the children of a top-level class start
                    // at depth 1.
                    CreateInfinityTree(0);
                    CreateSimpleTreeTable();
                    // Saving writes the rebuilt nodes back to the same path; reloading leaves
                    // Document holding the file as written.
                    NavigateTree.Document.Save(FilePath);
                    NavigateTree.Document.Load(FilePath);
                }
                catch
                {
                    // Any exception in the block lands here, such as a missing id attribute, a
                    // column absent from ClassTable, a markup parse error or a failed save.
                    // ClassTable and the shared tables are released, so the caller must set
                    // ClassTable again before retrying.
                    Dispose();
                    NavigateTree.Dispose();
                    throw new Exception("位于Config目录内的Web.sitemap文件格式不正确。");
                }
            }
        }

        /// <summary>
        /// 网站地图树 创建基本分类导航树
        /// </summary>
        private void CreateSimpleTreeTable()
        {
            // Top-level classes are copied in ClassTable order, and ChildList stays empty until
            // the second pass.
            for (int i = 0; i < ClassTable.Rows.Count; i++)
            {
                if (Convert.ToInt32(ClassTable.Rows[i]["Parentid"]) == 0)
                {
                    TreeRow = NavigateTree.SimplifyTree.NewRow();
                    TreeRow["Classid"] = ClassTable.Rows[i]["Classid"];
                    TreeRow["ClassName"] = ClassTable.Rows[i]["ClassName"];
                    NavigateTree.SimplifyTree.Rows.Add(TreeRow);
                }
            }
            // One builder is reused for every top-level class and emptied after each, so each
            // ChildList holds only that class's descendants, and a class without children gets an
            // empty string.
            ChildTreeList = new StringBuilder();
            for (int i = 0; i < NavigateTree.SimplifyTree.Rows.Count; i++)
            {
                // Depth is 0 here, so the direct children of this class are drawn at depth 1 with
                // the first-level symbols.
                CreateSimplifyTree(Convert.ToInt32(NavigateTree.SimplifyTree.Rows[i]["Classid"]));
                NavigateTree.SimplifyTree.Rows[i]["ChildList"] = ChildTreeList.ToString();
                ChildTreeList.Remove(0, ChildTreeList.Length);
            }
        }

        /// <summary>
        /// 网站地图树 创建全部分类导航树 递归实现
        /// </summary>
        /// <param name="Parentid">父分类ID</param>
        private void CreateInfinityTree(int Parentid)
        {
            // Depth counts the recursion level: children of parent 0 are at depth 1, their
            // children at 2, and it returns to its entry value when the call ends.
            Depth += 1;
            // The whole table is scanned for each parent, so rows come out in depth-first
            // preorder, siblings in ClassTable order and each parent directly before its
            // descendants.
            for (int i = 0; i < ClassTable.Rows.Count; i++)
            {
                if (Convert.ToInt32(ClassTable.Rows[i]["Parentid"]) == Parentid)
                {
                    // CreateTreeSymbol reads the symbol of the row handled just before, which in
                    // preorder is the parent or the last descendant of an earlier sibling;
                    // LastNode is taken from the data as given.
                    CreateTreeSymbol(Depth, Convert.ToBoolean(ClassTable.Rows[i]["LastNode"]));
                    // A category whose CanAdd is false gets "(×)" after its name; adding null for
                    // the others appends nothing.
                    StrTree = TreeSymbol.StrTreeSymbol + ClassTable.Rows[i]["ClassName"] + (Convert.ToBoolean(ClassTable.Rows[i]["CanAdd"]) ? null : "(×)");
                    ImgTree = TreeSymbol.ImgTreeSymbol + "<img alt='荒野新闻系统树形菜单控件' src='" + ImagePath + "tree_folder.gif' />";

                    TreeRow = NavigateTree.InfinityTree.NewRow();
                    TreeRow["Classid"] = ClassTable.Rows[i]["Classid"];
                    TreeRow["Parentid"] = ClassTable.Rows[i]["Parentid"];
                    TreeRow["ClassName"] = ClassTable.Rows[i]["ClassName"];
                    TreeRow["StrTree"] = StrTree;
                    TreeRow["ImgTree"] = ImgTree;
                    // OptionTree holds one select option per category, valued by Classid and
                    // showing the indented text, ending in a newline so the rows can be joined.
                    TreeRow["OptionTree"] = "<option value=\"" + ClassTable.Rows[i]["Classid"] + "\">" + StrTree + "</option>" + Environment.NewLine;
                    TreeRow["CanAdd"] = ClassTable.Rows[i]["CanAdd"];

                    NavigateTree.InfinityTree.Rows.Add(TreeRow);
                    // A child is appended to every siteMapNode whose id equals its Parentid, so
                    // duplicate ids give duplicated children. Rewriting InnerXml builds new nodes;
                    // the list is live, so it follows each rewrite. It is taken once a row, since
                    // every list taken listens to every later change of the document.
                    XmlNodeList SiteMapNodes = NavigateTree.Document.GetElementsByTagName("siteMapNode");
                    for (int j = 0; j < SiteMapNodes.Count; j++)
                    {
                        // Ids are compared as strings, so Parentid 5 matches id="5"; the root was
                        // given "0" so that top-level rows match it.
                        if (SiteMapNodes.Item(j).Attributes["id"].Value == ClassTable.Rows[i]["Parentid"].ToString())
                        {
                            XmlNode RewriteNode = SiteMapNodes.Item(j);
                            RewriteNode.InnerXml = RewriteNode.InnerXml + "<siteMapNode id=\"" + ClassTable.Rows[i]["Classid"]
                                + "\" url=\"" + (Extension == null ? NavigatePage + "=" + ClassTable.Rows[i]["Classid"]
                                : NavigatePage + ClassTable.Rows[i]["Classid"] + Extension) + "\" title=\""
                                + ClassTable.Rows[i]["ClassName"] + "\" description=\"" + ClassTable.Rows[i]["ClassName"] + "\" />";
                        }
                    }
                    // The recursion comes after the append, so this class's node already exists
                    // when its children look for a siteMapNode with their Parentid.
                    CreateInfinityTree(Convert.ToInt32(ClassTable.Rows[i]["Classid"]));
                }
            }
            Depth -= 1;
        }

        /// <summary>
        /// 网站地图树 创建基本分类导航树 递归实现
        /// </summary>
        /// <param name="Parentid">ClassTable.Rows[i]["Parentid"] 父分类ID</param>
        private void CreateSimplifyTree(int Parentid)
        {
            // Only the descendants of the class passed in are written; the class itself is not
            // part of its own ChildList.
            Depth += 1;
            for (int i = 0; i < ClassTable.Rows.Count; i++)
            {
                if (Convert.ToInt32(ClassTable.Rows[i]["Parentid"]) == Parentid)
                {
                    CreateTreeSymbol(Depth, Convert.ToBoolean(ClassTable.Rows[i]["LastNode"]));
                    // Each entry is the image prefix, a folder image and a link opening in a new
                    // window, using the same URL rule as the sitemap nodes.
                    StrTree = TreeSymbol.ImgTreeSymbol + "<img alt=\"TreeView\" src=\"" + ImagePath + "tree_folder.gif\" /><a href=\""
                        + (Extension == null ? NavigatePage + "=" + ClassTable.Rows[i]["Classid"] : NavigatePage
                        + ClassTable.Rows[i]["Classid"] + Extension) + "\" target=\"_blank\">" + ClassTable.Rows[i]["ClassName"] + "</a>";
                    // Entries are joined with <br /> in preorder, so the nesting shows only
                    // through the image prefixes.
                    ChildTreeList.Append(StrTree + "<br />" + Environment.NewLine);
                    CreateSimplifyTree(Convert.ToInt32(ClassTable.Rows[i]["Classid"]));
                }
            }
            Depth -= 1;
        }

        /// <summary>
        /// 网站地图树 树形菜单符号转换
        /// </summary>
        /// <param name="TreeDepth">网站地图树 树形菜单深度</param>
        /// <param name="LastNode">网站地图树 树形菜单最后一个节点</param>
        private void CreateTreeSymbol(int TreeDepth, bool LastNode)
        {
            // At depth 1 there are no ancestor columns, so only the branch symbol is set and the
            // previous symbol is ignored.
            if (TreeDepth == 1)
            {
                if (!LastNode)
                {
                    TreeSymbol.StrTreeSymbol = "├";
                    TreeSymbol.ImgTreeSymbol = "<img alt='' src='" + ImagePath + "tree_minusmiddle.gif' />";
                }
                else
                {
                    TreeSymbol.StrTreeSymbol = "└";
                    TreeSymbol.ImgTreeSymbol = "<img alt='' src='" + ImagePath + "tree_minusbottom.gif' />";
                }
            }
            else
            {
                // Deeper rows keep one character and one image per level: slots 0 to TreeDepth-2
                // are ancestor columns and the last slot is this row's branch.
                char[] TreeChar = new char[TreeDepth];
                string[] ImageString = new string[TreeDepth];
                // A previous symbol of exactly "└" belongs to the last first-level node, whose
                // column below stays blank; TreeDepth is 2 in that case.
                if (TreeSymbol.StrTreeSymbol == "└")
                {
                    TreeChar[0] = '　';
                    ImageString[0] = "<img alt='' src='" + ImagePath + "tree_empty.gif' />";
                }
                else
                {
                    // A column is blank where the previous row had a blank or "└" in the same
                    // place, since no later sibling follows there; e.g. previous "│└" at depth 3
                    // yields ancestor columns "│" and blank.
                    for (int i = 0; i < TreeChar.Length - 1; i++)
                    {
                        if (TreeSymbol.StrTreeSymbol.Substring(i, 1) == "　" || TreeSymbol.StrTreeSymbol.Substring(i, 1) == "└")
                        {
                            TreeChar[i] = '　';
                            ImageString[i] = "<img alt='' src='" + ImagePath + "tree_empty.gif' />";
                        }
                    }
                    // Unset slots still hold '\0', so any column not marked blank gets a vertical
                    // line.
                    if (TreeChar[0] != '　')
                    {
                        TreeChar[0] = '│';
                        ImageString[0] = "<img alt='' src='" + ImagePath + "tree_line.gif' />";
                    }
                }
                // The previous symbol is overwritten only here, after the loop above has finished
                // reading it.
                TreeSymbol.StrTreeSymbol = Convert.ToString(TreeChar[0]);
                TreeSymbol.ImgTreeSymbol = ImageString[0];
                // Middle columns get a vertical line unless already blank; e.g. previous "│├" at
                // depth 3 gives "││" before the branch.
                for (int i = 1; i < TreeChar.Length - 1; i++)
                {
                    if (TreeChar[i] != '　')
                    {
                        TreeChar[i] = '│';
                        ImageString[i] = "<img alt='' src='" + ImagePath + "tree_line.gif' />";
                    }
                    TreeSymbol.StrTreeSymbol += TreeChar[i];
                    TreeSymbol.ImgTreeSymbol += ImageString[i];
                }
                if (!LastNode)
                {
                    TreeChar[TreeChar.Length - 1] = '├';
                    ImageString[ImageString.Length - 1] = "<img alt='' src='" + ImagePath + "tree_minusmiddle.gif' />";
                    TreeSymbol.StrTreeSymbol += TreeChar[TreeChar.Length - 1];
                    TreeSymbol.ImgTreeSymbol += ImageString[ImageString.Length - 1];
                }
                else
                {
                    TreeChar[TreeChar.Length - 1] = '└';
                    ImageString[ImageString.Length - 1] = "<img alt='' src='" + ImagePath + "tree_minusbottom.gif' />";
                    TreeSymbol.StrTreeSymbol += TreeChar[TreeChar.Length - 1];
                    TreeSymbol.ImgTreeSymbol += ImageString[ImageString.Length - 1];
                }
            }
        }

        /// <summary>
        /// 网站地图树 释放资源
        /// </summary>
        public void Dispose()
        {
            // ClassTable is disposed and set to null, so this object needs a new table before
            // CreateTreeTable can run again.
            if (ClassTable != null)
            {
                ClassTable.Dispose();
                ClassTable = null;
            }
        }
    }
}
