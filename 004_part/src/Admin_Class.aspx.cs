/*
 * Backs the category admin page: a grid lists the category tree from NavigateTree.InfinityTree,
 * and row commands reorder or delete categories in the aClass table. Reordering swaps a row's
 * Orderid with the adjacent sibling under the same Parentid and moves the LastNode flag when the
 * last sibling is involved. Deleting closes the Orderid gap, decrements the parent's Child count,
 * collects every descendant id recursively, then removes their remarks, articles and category
 * rows. Two buttons reset per-category display settings or delete generated html files. Every
 * action ends with SiteNavTreeInit and a redirect back to this page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.IO;
using WebPagedDataSet;
using WebPagedLink;
using WebMessageBox;
using HtmlTextFormat;
using WebSiteMapTree;
using WebFilesTable;

public partial class Admin_Admin_Class : System.Web.UI.Page
{
    /// <summary>
    /// These fields are shared only between the steps of one request; each handler creates a new
    /// connection and command.
    /// </summary>
    OleDbConnection Connection;
    OleDbCommand Command;
    OleDbDataReader DataReader;
    OleDbDataAdapter DataAdapter;
    /// <summary>
    /// Holds every category's Classid, Parentid and LastNode; it is filled in the Delete branch
    /// before GetChildClass reads it.
    /// </summary>
    DataTable ClassTable;
    int Classid, Parentid;
    /// <summary>
    /// Collects ",id" fragments from GetChildClass; it starts null on each request, and C# treats
    /// null as empty when concatenating.
    /// </summary>
    string ChildClass;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Class"))
        {
            // Binding only on first load keeps a postback from rebinding before the ItemCommand
            // handler reads DataKeys.
            if (!this.Page.IsPostBack)
            {
                DataLoad();
            }           
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        ClassGrid.DataSource = NavigateTree.InfinityTree;
        // With Classid as the key field, DataKeys[ItemIndex] in ClassGrid_ItemCommand yields the
        // clicked row's category id.
        ClassGrid.DataKeyField = "Classid";
        ClassGrid.AutoGenerateColumns = false;
        ClassGrid.DataBind();
        Header.Title = ApplicationInfo.ApplicationName + " - 管理分类";
        //绑定管理菜单
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        // When the browser confirm returns false, the postback is cancelled.
        InitBtn.OnClientClick = "return confirm('此操作将清除所有分类详细信息，执行后不可还原，确实要执行吗？')";
        UpdateHtmlBtn.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        //关闭列表、按钮控件的ViewState
        ClassGrid.Controls[0].EnableViewState = false;
        InitBtn.EnableViewState = false;
        UpdateHtmlBtn.EnableViewState = false;
    }
    protected void ClassGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        //获取选中记录的主键
        Classid = Convert.ToInt32(ClassGrid.DataKeys[e.Item.ItemIndex]);
        //查询该记录的父类等信息
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        //此处只查询需要的字段，可提高速度
        Command.CommandText = "Select Classid,Parentid,Orderid,LastNode From aClass Where Classid=" + Classid;
        try
        {
            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {
                // OrderUp is ignored for Orderid 1, the first sibling, which has nothing above it.
                if (e.CommandName == "OrderUp" && Convert.ToInt32(DataReader.GetValue(2)) != 1)
                {
                    //如果当前是最后一个节点，则上一个节点成为最后一个节点
                    if (DataReader.GetBoolean(3))
                    {
                        int TempParentid = Convert.ToInt32(DataReader.GetValue(1));
                        int TempOrderid = Convert.ToInt32(DataReader.GetValue(2));
                        //提前结束Reader
                        DataReader.Close();
                        // The sibling is updated first because it is found by Orderid. For a row
                        // at 3, the sibling at 2 becomes 3 and then the row becomes 2. In the
                        // reverse order both rows would sit at 2, and this update would move both.
                        Command.CommandText = "Update aClass Set LastNode=true,Orderid=Orderid+1 Where Parentid="
                            + TempParentid + " And Orderid=" + (TempOrderid - 1);
                        Command.ExecuteNonQuery();
                        Command.CommandText = "Update aClass Set LastNode=false,Orderid=Orderid-1 Where Classid=" + Classid;
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                    else
                    {
                        int TempParentid = Convert.ToInt32(DataReader.GetValue(1));
                        int TempOrderid = Convert.ToInt32(DataReader.GetValue(2));
                        //提前结束Reader
                        DataReader.Close();
                        Command.CommandText = "Update aClass Set Orderid=Orderid+1 Where Parentid=" + TempParentid + " And Orderid=" + (TempOrderid - 1);
                        Command.ExecuteNonQuery();
                        Command.CommandText = "Update aClass Set Orderid=Orderid-1 Where Classid=" + Classid;
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                }
                // OrderDown is ignored for the last sibling; otherwise it looks up the sibling at
                // Orderid+1.
                if (e.CommandName == "OrderDown" && DataReader.GetBoolean(3) == false)
                {
                    int TempParentid = Convert.ToInt32(DataReader.GetValue(1));
                    int TempOrderid = Convert.ToInt32(DataReader.GetValue(2));
                    //提前结束Reader
                    DataReader.Close();
                    Command.CommandText = "Select Classid,Parentid,Orderid,LastNode From aClass Where Parentid="
                        + TempParentid + " And Orderid=" + (TempOrderid + 1);
                    DataReader = Command.ExecuteReader();
                    // If no sibling holds Orderid+1, no update runs.
                    if (DataReader.Read())
                    {
                        if (DataReader.GetBoolean(3))
                        {
                            int TempClassid = Convert.ToInt32(DataReader.GetValue(0));
                            DataReader.Close();
                            // Both updates here target a Classid, so their order does not matter.
                            // The flag moves to the row that now sits last.
                            Command.CommandText = "Update aClass Set LastNode=true,Orderid=Orderid+1 Where Classid=" + Classid;
                            Command.ExecuteNonQuery();
                            Command.CommandText = "Update aClass Set LastNode=false,Orderid=Orderid-1 Where Classid=" + TempClassid;
                            Command.ExecuteNonQuery();
                            Connection.Close();
                        }
                        else
                        {
                            int TempClassid = Convert.ToInt32(DataReader.GetValue(0));
                            DataReader.Close();
                            Command.CommandText = "Update aClass Set Orderid=Orderid+1 Where Classid=" + Classid;
                            Command.ExecuteNonQuery();
                            Command.CommandText = "Update aClass Set Orderid=Orderid-1 Where Classid=" + TempClassid;
                            Command.ExecuteNonQuery();
                            Connection.Close();
                        }


                    }
                }
                if (e.CommandName == "Delete")
                {
                    //记录父类ID等于后面的调整，得到把子类移走后的排序
                    Parentid = Convert.ToInt32(DataReader.GetValue(1));
                    // A deleted last sibling has no rows after it, so the one before it only
                    // becomes last. Otherwise, every later sibling shifts down one: deleting 2 of
                    // 1–4 turns 3 and 4 into 2 and 3.
                    if (DataReader.GetBoolean(3))
                    {
                        int TempOrderid = Convert.ToInt32(DataReader.GetValue(2));
                        //提前结束Reader
                        DataReader.Close();
                        // For an only child, TempOrderid-1 is 0, so no row matches and nothing
                        // changes.
                        Command.CommandText = "Update aClass Set LastNode=true Where Parentid=" + Parentid + " And Orderid=" + (TempOrderid - 1);
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                    else
                    {
                        int TempOrderid = Convert.ToInt32(DataReader.GetValue(2));
                        //提前结束Reader
                        DataReader.Close();
                        Command.CommandText = "Update aClass Set Orderid=Orderid-1 Where Parentid=" + Parentid + " And Orderid>" + TempOrderid;
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                    //计算Parentid的子类记录数
                    Command.CommandText = "Update aClass Set Child=Child-1 Where Classid=" + Parentid;
                    // Both branches above closed the connection, so it is reopened here.
                    Connection.Open();
                    Command.ExecuteNonQuery();
                    Connection.Close();
                    //遍历类别表
                    ClassTable = new DataTable();
                    // The whole table is loaded so descendants can be found in memory; Order By
                    // Orderid makes GetChildClass list siblings in display order.
                    Command.CommandText = "Select Classid,Parentid,LastNode From aClass Order By Orderid";
                    DataAdapter = new OleDbDataAdapter();
                    DataAdapter.SelectCommand = Command;
                    DataAdapter.Fill(ClassTable);
                    DataAdapter.Dispose();

                    GetChildClass(Classid);
                    // Prepends the deleted id. With descendants ",7,8,9", the list becomes
                    // "5,7,8,9" for the In clauses below.
                    ChildClass = Classid.ToString() + ChildClass;
                    //执行删除操作
                    Command.CommandText = "Delete From Remark Where Articleid In (Select Articleid From Article Where Classid In ("
                        + ChildClass + "))";
                    Connection.Open();
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Delete From Article Where Classid In (" + ChildClass + ")";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Delete From Article_nc Where Classid In (" + ChildClass + ")";
                    Command.ExecuteNonQuery();
                    Command.CommandText = "Delete From aClass Where Classid In (" + ChildClass + ")";
                    Command.ExecuteNonQuery();
                    // This expects a MemberName cookie on the request.
                    Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','删除新闻分类')";
                    Command.ExecuteNonQuery();
                    Connection.Close();
                }
            }
        }
        finally
        {
            // Disposing here releases the connection and command even when a query throws.
            Connection.Dispose();
            Command.Dispose();
        }
        //初始化网站导航条
        WebSiteInfo SiteInfo = new WebSiteInfo();
        // This runs after every command, including ones that changed nothing.
        SiteInfo.SiteNavTreeInit();
        //刷新页面
        Response.Redirect("admin_class.aspx");
    }
    protected void InitBtn_Click(object sender, EventArgs e)
    {
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;
        // There is no Where clause, so every category is reset: CanAdd turns on, picture flags
        // turn off, and picture, style, summary and head/foot code become null.
        Command.CommandText = "Update aClass Set CanAdd=true,ImgClass=false,ShowPic=false,ClassPic=null,ClassStyle=null,ClassSummary=null,HeadCode=null,FootCode=null";
        Connection.Open();
        Command.ExecuteNonQuery();
        Connection.Dispose();
        Command.Dispose();
        new WebSiteInfo().SiteNavTreeInit();
        Response.Redirect("admin_class.aspx");
    }
    protected void UpdateHtmlBtn_Click(object sender, EventArgs e)
    {
        DirectoryInfo TempDir = new DirectoryInfo(Request.PhysicalApplicationPath);
        // Matches names such as c12.html or c12p3.html, ignoring case. The pattern is not
        // anchored, so any name containing such a run matches. Only files directly in the
        // application root are checked.
        String strRegex = @"c\d+p?\d*\.html";
        Regex TempRegex = new Regex(strRegex, RegexOptions.IgnoreCase);
        foreach (FileInfo info in TempDir.GetFiles())
        {
            if (TempRegex.IsMatch(info.Name))
            {
                info.Delete();
            }
        }
        Response.Redirect("admin_class.aspx");
    }
    private void GetChildClass(int Pid)
    {
        // Depth-first walk. For Pid 5 with children 7 and 9, where 7 has child 8, it appends
        // ",7,8,9". It relies on Parentid links forming a tree; a cycle would recurse without end.
        for (int i = 0; i < ClassTable.Rows.Count; i++)
        {
            if (Convert.ToInt32(ClassTable.Rows[i]["Parentid"]) == Pid)
            {
                ChildClass = ChildClass + "," + ClassTable.Rows[i]["Classid"].ToString();
                GetChildClass(Convert.ToInt32(ClassTable.Rows[i]["Classid"]));
            }
        }
    }
    protected void ClassGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        // Each data row is expected to contain a DeleteBtn control, because the cast result is
        // used without a null check.
        if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
        {
            //增加列表行的背景处理事件，当鼠标移动到行上面时，行背景颜色发生变化
            e.Item.Attributes["onmouseover"] = "this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"] = "this.className='tdbg'";

            LinkButton TempLink = (LinkButton)e.Item.FindControl("DeleteBtn");
            TempLink.OnClientClick = "return confirm('执行后不可还原，确实要删除吗？')";
        }
    }
}
