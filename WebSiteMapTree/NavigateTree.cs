/*
 * Holds the two result tables and the sitemap document as static fields, so one copy is shared by
 * every NavTreeCreator and by any code reading the results. The Init methods create each object on
 * first use and reset it on later calls; Dispose releases and clears all three, after which the
 * Init methods must run again.
 */
using System.Data;
using System.Xml;

namespace WebSiteMapTree
{
    /// <summary>
    /// 树形菜单共用信息
    /// </summary>
    public static class NavigateTree
    {
        /// <summary>
        /// 网站地图树 全部分类的树形菜单DataTable
        /// </summary>
        public static DataTable InfinityTree;

        /// <summary>
        /// 网站地图树 基本分类的树形菜单DataTable
        /// </summary>
        public static DataTable SimplifyTree;

        /// <summary>
        /// 网站地图树 定义XmlDocument对象
        /// </summary>
        public static XmlDocument Document;

        /// <summary>
        /// 网站地图树 全部分类的树形菜单DataTable初始化
        /// </summary>
        public static void InitInfinityTree()
        {
            // An existing table is kept and only emptied; both rows and columns are cleared so a
            // caller can add its columns afresh.
            if (InfinityTree == null)
            {
                InfinityTree = new DataTable();
            }
            else
            {
                InfinityTree.Clear();
                InfinityTree.Columns.Clear();
            }
        }

        /// <summary>
        /// 网站地图树 基本分类的树形菜单DataTable初始化
        /// </summary>
        public static void InitSimplifyTree()
        {
            if (SimplifyTree == null)
            {
                SimplifyTree = new DataTable();
            }
            else
            {
                SimplifyTree.Clear();
                SimplifyTree.Columns.Clear();
            }
        }

        /// <summary>
        /// 网站地图树 XmlDocument对象初始化
        /// </summary>
        public static void InitDocument()
        {
            // An existing document is reused; its content is replaced when Load is next called.
            if (Document == null)
            {
                Document = new XmlDocument();
            }
        }

        /// <summary>
        /// 网站地图树 释放资源
        /// </summary>
        public static void Dispose()
        {
            if (InfinityTree != null)
            {
                InfinityTree.Dispose();
                InfinityTree = null;
            }
            if (SimplifyTree != null)
            {
                SimplifyTree.Dispose();
                SimplifyTree = null;
            }
            // XmlDocument is not disposable, so the reference is only dropped.
            if (Document != null)
            {
                Document = null;
            }
        }
    }
}
