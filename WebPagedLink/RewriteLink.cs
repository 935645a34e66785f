using System;
using System.Net;
using System.Text;

namespace WebPagedLink
{
    /// <summary>
    /// 静态页面的数据分页导航类
    /// </summary>
    public static class ReWriteLink
    {
        /// <summary>
        /// As in PagedLink, these per-thread fields are reused between calls on the same thread and
        /// must be reset by Initialization before each build.
        /// </summary>
        [ThreadStatic]
        private static string lnkFirst;
        [ThreadStatic]
        private static string lnkPrev;
        [ThreadStatic]
        private static string lnkNext;
        [ThreadStatic]
        private static string lnkLast;
        [ThreadStatic]
        private static StringBuilder Pagination;

        /// <summary>
        /// 初始化类中常用参数
        /// </summary>
        private static void Initialization()
        {
            // Null fragments produce anchors without href for unavailable links.
            lnkFirst = null;
            lnkPrev = null;
            lnkNext = null;
            lnkLast = null;
            if (Pagination == null)
            {
                Pagination = new StringBuilder();
            }
            else
            {
                // Emptying instead of reallocating keeps one builder per thread; output is copied
                // out with ToString before returning.
                Pagination.Remove(0, Pagination.Length);
            }
        }

        #region "首页 前页 后页 尾页"
        /// <summary>
        /// 首页 前页 后页 尾页（静态）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="Extension">扩展名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNextPrev("Index",html,10,1,true)
        /// </remarks>
        public static string GetNextPrev(string FileName, string Extension, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            // The extension is encoded too, since it also ends up inside the href attribute.
            Extension = WebUtility.HtmlEncode(Extension);
            if (CurrentPage > 1)
            {
                // Static file names follow the pattern FileName + "p" + page + "." + Extension,
                // e.g. "Index" and "html" for page 3 give "Indexp3.html"; no separator is added
                // between the name and "p".
                lnkFirst = " href=\"" + FileName + "p1." + Extension + "\"";
                lnkPrev = " href=\"" + FileName + "p" + (CurrentPage - 1) + "." + Extension + "\"";
            }
            // Next and last are linked only while CurrentPage is below PageCount; otherwise they
            // render without href.
            if (CurrentPage < PageCount)
            {
                lnkNext = " href=\"" + FileName + "p" + (CurrentPage + 1) + "." + Extension + "\"";
                lnkLast = " href=\"" + FileName + "p" + PageCount + "." + Extension + "\"";
            }
            // Previous and next anchors are always present; FirstLast wraps them with first and
            // last.
            return (FirstLast ? "<a" + lnkFirst + ">首页</a>&nbsp;|&nbsp;" : "") + "<a" + lnkPrev + ">前页</a>&nbsp;|&nbsp;<a" + lnkNext + ">后页</a>" + (FirstLast ? "&nbsp;|&nbsp;<a" + lnkLast + ">尾页</a>" : "");
        }
        #endregion

        #region "数字页面列表1至10"
        /// <summary>
        /// 显示从1至10的数字页（静态）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Extension">扩展名</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index",html,10,5)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Extension, int PageCount, int CurrentPage)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            Extension = WebUtility.HtmlEncode(Extension);
            // Returns null when there is one page or fewer, as in PagedLink.
            if (PageCount > 1)
            {//页数大于1
                // Blocks of ten start at (CurrentPage / 10) * 10 and end on the next block's first
                // page, so page 5 shows 1 to 10 (0 is skipped) and page 12 shows 10 to 20.
                for (int i = (CurrentPage / 10) * 10; i <= (((CurrentPage / 10) * 10) + 10); i++)
                {
                    if (i == CurrentPage)
                    {//如果是当前页，只显示数字，不加连接
                        Pagination.Append("<span style=\"color: gray\">[" + i + "]</span>&nbsp;");
                    }
                    else if (i >= 1 && i <= PageCount)
                    {//如果在1与总页数之间，创建连接页
                        Pagination.Append("<a href=\"" + FileName + "p" + i + "." + Extension + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（静态）（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Extension">扩展名</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index",html,10,5,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Extension, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            Extension = WebUtility.HtmlEncode(Extension);
            if (PageCount > 1)
            {//页数大于1
                // The jump to the first file appears only from page 10 onward.
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "p1." + Extension + "\">[1...]</a>&nbsp;");
                    }
                }
                for (int i = (CurrentPage / 10) * 10; i <= (((CurrentPage / 10) * 10) + 10); i++)
                {
                    if (i == CurrentPage)
                    {//如果是当前页，只显示数字，不加连接
                        Pagination.Append("<span style=\"color: gray\">[" + i + "]</span>&nbsp;");
                    }
                    else if (i >= 1 && i <= PageCount)
                    {//如果在1与总页数之间，创建连接页
                        Pagination.Append("<a href=\"" + FileName + "p" + i + "." + Extension + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "p" + PageCount + "." + Extension + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（静态）（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Extension">扩展名</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <param name="ShowCount">是否显示总页数</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index",html,10,5,true,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Extension, int PageCount, int CurrentPage, bool FirstLast, bool ShowCount)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            Extension = WebUtility.HtmlEncode(Extension);
            if (PageCount > 1)
            {//页数大于1
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "p1." + Extension + "\">[1...]</a>&nbsp;");
                    }
                }
                for (int i = (CurrentPage / 10) * 10; i <= (((CurrentPage / 10) * 10) + 10); i++)
                {
                    if (i == CurrentPage)
                    {//如果是当前页，只显示数字，不加连接
                        Pagination.Append("<span style=\"color: gray\">[" + i + "]</span>&nbsp;");
                    }
                    else if (i >= 1 && i <= PageCount)
                    {//如果在1与总页数之间，创建连接页
                        Pagination.Append("<a href=\"" + FileName + "p" + i + "." + Extension + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "p" + PageCount + "." + Extension + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
                // The page total is added last, after the optional last-page jump.
                if (ShowCount)
                {
                    Pagination.Append("&nbsp;共" + PageCount + "页");
                }
                return Pagination.ToString();
            }
            return null;
        }
        #endregion
    }
}
