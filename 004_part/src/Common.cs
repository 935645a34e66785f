using System;
using System.Xml.Serialization;
using System.Web;

/// <summary>
/// 公共类
/// </summary>
public static class Common
{
    #region 全局分类(信息/图片/视频/下载/表格/链接...)信息及配置信息
    /// <summary>
    /// 站点配置信息
    /// </summary>
    public static WebSiteConfigInfo ConfigInfo;

    /// <summary>
    /// 统计信息结构
    /// </summary>
    public struct ResInfo
    {
        /// <summary>
        /// 留言本
        /// </summary>
        public Int32 BulletinNum; //-1:留言个数
        /// <summary>
        /// 留言本
        /// </summary>
        public Int32 BulletinEnd; //-2:启用的留言个数
        /// <summary>
        /// 产品分类
        /// </summary>
        public Int32 ClassNum; //-3:主共分类个数
        /// <summary>
        /// 产品分类
        /// </summary>
        public Int32 ImgClassNum; //-4产品图片分类个数
        /// <summary>
        /// 关键字
        /// </summary>
        public Int32 KeyNum; //-5:关键个数
        /// <summary>
        /// 友情链接
        /// </summary>
        public Int32 LinkNum; //-6:链接个数
        /// <summary>
        /// 友情链接
        /// </summary>
        public Int32 PassLinkNum; //-7:通过链接个数
        /// <summary>
        /// 聊天室
        /// </summary>
        public Int32 PollNum; //-8:聊天室个数
        /// <summary>
        /// 聊天指数
        /// </summary>
        public Int32 PollIndexNum; //-9:聊天指标数
        /// <summary>
        /// 产品
        /// </summary>
        public Int32 NewsNum; //-10:产品总数
        /// <summary>
        /// 产品用于图片
        /// </summary>
        public Int32 ImgNewsNum; //-11:产品图片总数
        /// <summary>
        /// 产品
        /// </summary>
        public Int32 UncheckNewsNum; //-12:产品未审核总数
        /// <summary>
        /// 专题
        /// </summary>
        public Int32 TopicNum; //-13:专题个数
        /// <summary>
        /// 用户组
        /// </summary>
        public Int32 GroupNum; //-14:用户组个数
        /// <summary>
        /// 产品留言本
        /// </summary>
        public Int32 MessageNum; //-15:产品留言本留言数
        /// <summary>
        /// 用户
        /// </summary>
        public Int32 MemberNum; //-16:用户个数
        /// <summary>
        /// 版主
        /// </summary>
        public Int32 AdminNum; //-17:版主个数
        /// <summary>
        /// 会员
        /// </summary>
        public Int32 VipNum; //-18:会员个数
        /// <summary>
        /// 用户
        /// </summary>
        public Int32 MemberLockNum; //-19:用户被锁个数
        /// <summary>
        /// 右键菜单
        /// </summary>
        public Int32 PopMenuNum; //-20:右键菜单个数
        /// <summary>
        /// 备注
        /// </summary>
        public Int32 RemarkNum; //-21:备注个数
        /// <summary>
        /// 访问日志
        /// </summary>
        public Int32 AccessNum; //-22:访问日志个数
        /// <summary>
        /// 系统管理
        /// </summary>
        public Int32 OnLine; //-23:在线人数
    }

    /// <summary>
    /// 站点配置信息结构
    /// </summary>
    public struct WebSiteConfigInfo
    {
        /// <summary>
        /// 站头日期
        /// </summary>
        public DayOfWeek DateInfo;//-1:头尾日期  1:是头日期  2:是尾日期  0:头尾均有
        /// <summary>
        /// 站点默认样式表
        /// </summary>
        public string StyleSheet;//-2:站点默认样式表
        /// <summary>
        /// 站点URL
        /// </summary>
        public string Url;//-3:站点URL
        /// <summary>
        /// 站点图片
        /// </summary>
        public string Logo;//-4:站点LOGO图片URL,相对或绝对路径
        /// <summary>
        /// 站点横幅大图片
        /// </summary>
        public string Banner;//-5:站点横幅大图片URL,相对或绝对路径
        /// <summary>
        /// 站点是否开启
        /// </summary>
        public bool Open;//-9:是否开启
        /// <summary>
        /// 是否启用地址重写
        /// </summary>
        public bool Rewriter;//-10:是否启用地址重写
        /// <summary>
        /// 是否生成静态页面
        /// </summary>
        public bool CreateHtml;//-11:是否生成静态页面
        /// <summary>
        /// 是否启用网页GIF级数
        /// </summary>
        public bool Transition;//-12:是否启用网页GIF级数
        /// <summary>
        /// 在线人数实时刷新
        /// </summary>
        public bool Refresh;//-13:是否在线人数实时刷新
        /// <summary>
        /// 会员允许注册
        /// </summary>
        public bool MemberReg;//-14:是否允许会员注册
        /// <summary>
        /// 允许会员登陆
        /// </summary>
        public bool MemberLogin;//-15:是否允许会员登陆
        /// <summary>
        /// 访问统计
        /// </summary>
        public bool Statistic;//-16:是否记录访问统计信息
        /// <summary>
        /// 自动备份文件
        /// </summary>
        public bool BackupData;//-17:是否自动备份数据库、新闻留言本留言、用户信息文件
        /// <summary>
        /// 首页产品幻灯最大个数，0不显示产品幻灯
        /// </summary>
        public byte TopImgNum;//-18:首页产品幻灯最大个数，0不显示产品幻灯
        /// <summary>
        /// 首页推荐产品最大个数，0不显示推荐产品
        /// </summary>
        public byte TopNewsNum;//-19:首页推荐产品最大个数，0不显示推荐产品
        /// <summary>
        /// 媒体图片数，0不显示
        /// </summary>
        public byte ImgNum;//-20:媒体图片数，0不显示
        /// <summary>
        /// 每页列表显示个数
        /// </summary>
        public byte ListNum;//-21:分页时每页的产品数
        /// <summary>
        /// 列表内容最大数
        /// </summary>
        public byte NewsNum;//-22:列表内容最大数
    }
    #endregion
}
