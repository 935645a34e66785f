/*
 * Admin page that shows the visitor log from Config/Statistic.xml, newest first, twenty per page,
 * when ConfigInfo.Statistic is on. DataLoad copies each Visitor element's AccessTime, Address and
 * AccessPage attributes into an in-memory DataTable, then sorts and pages that table with
 * PagedDataSource. StatisticInfo is set to the visitor count, or to a message for an empty log or
 * disabled statistics.
 */
using System;
using System.Data;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebPagedLink;
using static Common;
using HtmlTextFormat;

/// <summary>
///		站点统计类
/// </summary>
public partial class Admin_Admin_Statistic : Page
{
    /// <summary>
    ///		统计信息
    /// </summary>
    protected string StatisticInfo;

    /// <summary>
    ///		数字分页
    /// </summary>
    protected string Pagination;

    /// <summary>
    ///		上下页
    /// </summary>
    protected string NextPrev;

    /// <summary>
    ///		页载入时执行 
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Viewing statistics requires the "Maintain" permission.
        if (AdminCheck.Check(this, "Maintain"))
        {
            if (!Page.IsPostBack)
                DataLoad();
        }
        else
            Response.Redirect(AdminCheck.RedirectPage);
    }

    /// <summary>
    ///		DataBinder数据绑定方法
    /// </summary>
    private void DataLoad()
    {
        if (ConfigInfo.Statistic)
        {
            // The page defaults to 1 for missing, zero or negative values.
            int CurrentPage = 1;
            if (Convert.ToInt32(Request.QueryString["page"]) > 0)
                CurrentPage = Convert.ToInt32(Request.QueryString["page"]);

            XmlDocument objXmlDoc = new XmlDocument();
            // A null XmlResolver keeps Load from resolving external resources referenced by the
            // file.
            objXmlDoc.XmlResolver = null;
            objXmlDoc.Load(ApplicationInfo.PhysicalApplicationPath + "Config/Statistic.xml");
            // Counts Visitor elements anywhere in the document; the count serves as both the loop
            // bound and the displayed total.
            int TotalVisitor = objXmlDoc.GetElementsByTagName("Visitor").Count;

            DataTable VisitorTable = new DataTable();
            VisitorTable.Columns.Add("AccessTime", typeof(DateTime));
            VisitorTable.Columns.Add("Address", typeof(string));
            VisitorTable.Columns.Add("AccessPage", typeof(string));

            if (TotalVisitor > 0)
            {
                for (int i = 0; i < TotalVisitor; i++)
                {
                    DataRow objrow = VisitorTable.NewRow();
                    // Each Visitor element must carry all three attributes, or .Value throws.
                    // AccessTime must also parse as a date.
                    objrow["AccessTime"] = Convert.ToDateTime(objXmlDoc.GetElementsByTagName("Visitor").Item(i).Attributes["AccessTime"].Value);
                    objrow["Address"] = objXmlDoc.GetElementsByTagName("Visitor").Item(i).Attributes["Address"].Value;
                    objrow["AccessPage"] = objXmlDoc.GetElementsByTagName("Visitor").Item(i).Attributes["AccessPage"].Value;
                    VisitorTable.Rows.Add(objrow);
                }

                PagedDataSource objPaged = new PagedDataSource();
                DataView objView = VisitorTable.DefaultView;
                // Sorting on the DateTime-typed column orders rows by time rather than by text.
                objView.Sort = "AccessTime Desc";
                objPaged.DataSource = objView;
                objPaged.AllowPaging = true;
                objPaged.PageSize = 20;

                CurrentPage = CurrentPage < 1 ? 1 : CurrentPage;
                // The lower clamp is already met from above; the upper clamp maps, for example,
                // page 9 of 3 to 3.
                CurrentPage = CurrentPage > objPaged.PageCount ? objPaged.PageCount : CurrentPage;
                objPaged.CurrentPageIndex = CurrentPage - 1;

                // The links use the clamped page number.
                this.NextPrev = PagedLink.GetNextPrev("admin_statistic.aspx", objPaged.PageCount, CurrentPage, true); //上下页
                this.Pagination = PagedLink.GetNumericPages("admin_statistic.aspx", objPaged.PageCount, CurrentPage, false, true); //数字分页

                this.StatisticGrid.DataSource = objPaged;
                this.StatisticGrid.AutoGenerateColumns = false;
                this.StatisticGrid.DataBind();

                this.StatisticInfo = "今日访问量：" + TotalVisitor;
            }
            else
                this.StatisticInfo = "今日尚无访问记录。";

            // The table is disposed only after the grid has bound from its view.
            VisitorTable.Dispose();
        }
        else
            this.StatisticInfo = "未开启站点统计功能，无法获取统计信息。";

        this.Header.Title = ApplicationInfo.ApplicationName + " - 站点统计";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);
        // Turns off view state for the whole page once binding is done.
        this.EnableViewState = false;
    }

    /// <summary>
    ///		文本格式化
    /// </summary>
    /// <param name="instr">输入字符串</param>
    /// <param name="Count">字符长度</param>
    /// <returns>返回输出字符串</returns>
    protected static string Format(string instr, int Count)
    {
        // Forwards the text and Count to TextFormat.OutString, with true as the third argument.
        return TextFormat.OutString(instr, Count, true);
    }

    /// <summary>
    ///		绑定数据行时发生
    /// </summary>
    /// <param name="sender">事件引发对象</param>
    /// <param name="e">事件参数</param>
    protected void StatisticGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // All rows except the header and footer get the tdbg-dark/tdbg hover swap.
        if (e.Item.ItemType != ListItemType.Header & e.Item.ItemType != ListItemType.Footer)
        {
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";
        }
    }
}
