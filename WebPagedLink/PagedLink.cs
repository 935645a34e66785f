using System;
using System.Net;
using System.Text;

namespace WebPagedLink
{
    /// <summary>
    /// 数据分页导航类
    /// </summary>
    public static class PagedLink
    {
        /// <summary>
        /// The link fragments and buffer are per thread, so concurrent requests on different
        /// threads never share them; every public method must call Initialization first because a
        /// thread reuses them across calls.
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
            // Reset to null so a link from an earlier call on this thread cannot leak in; a null
            // fragment makes the anchor render as a plain "<a>" with no href, which is how
            // disabled links appear.
            lnkFirst = null;
            lnkPrev = null;
            lnkNext = null;
            lnkLast = null;
            // The builder is created once per thread and then emptied rather than replaced, so the
            // returned string must be taken with ToString before the next call on the same thread.
            if (Pagination == null)
            {
                Pagination = new StringBuilder();
            }
            else
            {
                Pagination.Remove(0, Pagination.Length);
            }
        }

        #region "首页 前页 后页 尾页"
        /// <summary>
        /// （首页 前页 后页 尾页）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNextPrev("Index.aspx",10,1,true)
        /// </remarks>
        public static string GetNextPrev(string FileName, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            // The file name is HTML-encoded once here because it is inserted inside a
            // double-quoted href attribute.
            FileName = WebUtility.HtmlEncode(FileName);
            // On page 1 (or any value below 2) first and previous stay null, so they render
            // without href.
            if (CurrentPage > 1)
            {
                lnkFirst = " href=\"" + FileName + "?page=1\"";
                lnkPrev = " href=\"" + FileName + "?page=" + (CurrentPage - 1) + "\"";
            }
            // On the last page, or when CurrentPage is at or past PageCount, next and last stay
            // null; with PageCount 10 and CurrentPage 10 only first and previous link.
            if (CurrentPage < PageCount)
            {
                lnkNext = " href=\"" + FileName + "?page=" + (CurrentPage + 1) + "\"";
                lnkLast = " href=\"" + FileName + "?page=" + PageCount + "\"";
            }
            // The previous and next anchors are always emitted; FirstLast only adds the outer
            // first and last anchors. Example: GetNextPrev("Index.aspx",10,1,true) gives a bare
            // first and previous, then next to page=2 and last to page=10.
            return (FirstLast ? "<a" + lnkFirst + ">首页</a>&nbsp;|&nbsp;" : "") + "<a" + lnkPrev + ">前页</a>&nbsp;|&nbsp;<a" + lnkNext + ">后页</a>" + (FirstLast ? "&nbsp;|&nbsp;<a" + lnkLast + ">尾页</a>" : "");
        }

        /// <summary>
        /// 首页 前页 后页 尾页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="Parameter">参数列表</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNextPrev("Index.aspx","Key=ABC",10,1,true)
        /// </remarks>
        public static string GetNextPrev(string FileName, string Parameter, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            // A non-null parameter string gets a trailing "&" so "page=" can follow it directly,
            // e.g. "Key=ABC" gives "?Key=ABC&page=2"; null leaves "?page=2", since concatenating
            // null adds nothing. Encoding turns "&" inside the parameter into "&amp;", which the
            // browser decodes back inside the attribute.
            Parameter = Parameter != null ? WebUtility.HtmlEncode(Parameter) + "&" : null;
            if (CurrentPage > 1)
            {
                lnkFirst = " href=\"" + FileName + "?" + Parameter + "page=1\"";
                lnkPrev = " href=\"" + FileName + "?" + Parameter + "page=" + (CurrentPage - 1) + "\"";
            }
            if (CurrentPage < PageCount)
            {
                lnkNext = " href=\"" + FileName + "?" + Parameter + "page=" + (CurrentPage + 1) + "\"";
                lnkLast = " href=\"" + FileName + "?" + Parameter + "page=" + PageCount + "\"";
            }
            return (FirstLast ? "<a" + lnkFirst + ">首页</a>&nbsp;|&nbsp;" : "") + "<a" + lnkPrev + ">前页</a>&nbsp;|&nbsp;<a" + lnkNext + ">后页</a>" + (FirstLast ? "&nbsp;|&nbsp;<a" + lnkLast + ">尾页</a>" : "");
        }
        #endregion

        #region "数字页面列表1至10"
        /// <summary>
        /// 显示从1至10的数字页
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx",10,5)
        /// </remarks>
        public static string GetNumericPages(string FileName, int PageCount, int CurrentPage)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            // With one page or fewer nothing is built and the method returns null, not an empty
            // string, so callers must handle null.
            if (PageCount > 1)
            {
                //总页数大于1
                for (int i = (CurrentPage / 10) * 10; i <= (((CurrentPage / 10) * 10) + 10); i++)
                {
                    // The current page is tested before the range check, so it is shown as gray
                    // text even when it lies outside 1..PageCount.
                    if (i == CurrentPage)
                    {//如果是当前页，只显示数字，不加连接
                        Pagination.Append("<span style=\"color: gray\">[" + i + "]</span>&nbsp;");
                    }
                    else if (i >= 1 && i <= PageCount)
                    {//如果在1与总页数之间，创建连接页
                        Pagination.Append("<a href=\"" + FileName + "?page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx",10,5,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            if (PageCount > 1)
            {
                //总页数大于1
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    // The jump to page 1 is offered only once the current page is past the first
                    // block, i.e. CurrentPage 10 or more.
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?page=1\">[1...]</a>&nbsp;");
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
                        Pagination.Append("<a href=\"" + FileName + "?page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?page=" + PageCount + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <param name="ShowCount">是否显示总页数</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx",10,5,true,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, int PageCount, int CurrentPage, bool FirstLast, bool ShowCount)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            if (PageCount > 1)
            {
                //总页数大于1
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?page=1\">[1...]</a>&nbsp;");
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
                        Pagination.Append("<a href=\"" + FileName + "?page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?page=" + PageCount + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
                // The total is appended after all links, so it always ends the output.
                if (ShowCount)
                {
                    Pagination.Append("&nbsp;共" + PageCount + "页");
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="Parameter">参数列表</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx","Key=ABC",10,5)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Parameter, int PageCount, int CurrentPage)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            if (PageCount > 1)
            {
                //总页数大于1
                Parameter = Parameter != null ? WebUtility.HtmlEncode(Parameter) + "&" : null;
                for (int i = (CurrentPage / 10) * 10; i <= (((CurrentPage / 10) * 10) + 10); i++)
                {
                    if (i == CurrentPage)
                    {//如果是当前页，只显示数字，不加连接
                        Pagination.Append("<span style=\"color: gray\">[" + i + "]</span>&nbsp;");
                    }
                    else if (i >= 1 && i <= PageCount)
                    {//如果在1与总页数之间，创建连接页
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="Parameter">参数列表</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx","Key=ABC",10,5,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Parameter, int PageCount, int CurrentPage, bool FirstLast)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            if (PageCount > 1)
            {
                //总页数大于1
                Parameter = Parameter != null ? WebUtility.HtmlEncode(Parameter) + "&" : null;
                // Same layout as the overload without Parameter; every href carries the encoded
                // parameter followed by "&" before "page=".
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=1\">[1...]</a>&nbsp;");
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
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=" + PageCount + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
                return Pagination.ToString();
            }
            return null;
        }

        /// <summary>
        /// 显示从1至10的数字页（重载）
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="Parameter">参数列表</param>
        /// <param name="PageCount">总页数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FirstLast">首页/尾页</param>
        /// <param name="ShowCount">是否显示总页数</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用方法：
        /// GetNumericPages("Index.aspx","Key=ABC",10,5,true,true)
        /// </remarks>
        public static string GetNumericPages(string FileName, string Parameter, int PageCount, int CurrentPage, bool FirstLast, bool ShowCount)
        {
            Initialization();
            FileName = WebUtility.HtmlEncode(FileName);
            if (PageCount > 1)
            {
                //总页数大于1
                Parameter = Parameter != null ? WebUtility.HtmlEncode(Parameter) + "&" : null;
                if (CurrentPage > 9)
                {//如果大于9，显示首页连接
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=1\">[1...]</a>&nbsp;");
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
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=" + i + "\">[" + i + "]</a>&nbsp;");
                    }
                }
                //如果总页数大于10，并且当前页小于整页数时
                if (CurrentPage < (PageCount - (PageCount % 10)))
                {
                    if (FirstLast)
                    {
                        Pagination.Append("<a href=\"" + FileName + "?" + Parameter + "page=" + PageCount + "\">[..." + PageCount + "]</a>&nbsp;");
                    }
                }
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
