namespace WebSiteMapTree
{
    /// <summary>
    /// 网站地图树 共用类型
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 网站地图树 导航菜单符号转换
        /// </summary>
        public struct NavTreeSymbol
        {
            /// <summary>
            /// 网站地图树 树形菜单字符符号
            /// </summary>
            public string StrTreeSymbol;

            /// <summary>
            /// 网站地图树 树形菜单图形符号
            /// </summary>
            public string ImgTreeSymbol;
        }
    }
}
