/*
 * Loads one category row from aClass into an edit form, listing every category in the site tree as
 * a possible parent, and writes the edited fields back on submit. If asked, it copies the style or
 * the head/foot code to every descendant; GetChildClass collects the descendants into ChildClass
 * and counts them in ChildCount. If the chosen parent lies outside the category's own subtree, it
 * closes the order gap at the old position and adjusts the Child counters of the old and new
 * parents. It then appends the category as the new parent's last node and shifts Depth across the
 * whole subtree. Finally it logs the change, calls the navigation tree rebuild and redirects to
 * the category list.
 */
using System;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Web.Security;
using HtmlTextFormat;
using WebSiteMapTree;

public partial class Admin_Admin_ClassEdit : System.Web.UI.Page
{
    // 数据连接对象
    private OleDbConnection Connection;
    // 数据封装对象
    private OleDbCommand Command;
    // 数据流对象
    private OleDbDataReader DataReader;
    // 数据集适配器对象
    private OleDbDataAdapter DataAdapter;
    // 数据集容器
    private DataTable ClassTable;
    // 子级分类数
    private Int32 ChildCount;
    // 子级分类Id串
    private String ChildClass;

    //----------------------------页面载入----------------------------------
    protected void Page_Load(Object sender, EventArgs e)
    {
        // The "Class" right is checked on every request, postbacks included; failing it redirects
        // to the page AdminCheck supplies.
        if (AdminCheck.Check(this,"Class")==true)
        {
            // The form is filled only on the first GET, so on postback the controls hold the
            // submitted values that the click handler reads.
            if (!Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            this.Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    //-------------------------发现数据-------------------------------------
    private void DataLoad()
    {
        //数据合法性过滤
        if (Request.QueryString["id"] != null && Request.QueryString["id"] != "" && Convert.ToInt32(Request.QueryString["id"]) > 0)
        {
            // Item i is added from tree row i, so the dropdown follows the tree order. The move
            // check in the click handler relies on a category's descendants being listed directly
            // after it.
            for (Int32 i = 0; i < NavigateTree.InfinityTree.Rows.Count; i++)
            {
                ClassDrop.Items.Add(NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
                // Indexing by i is valid only because items are appended in step with the rows,
                // before the top-level entry is inserted at index 0.
                ClassDrop.Items[i].Value = NavigateTree.InfinityTree.Rows[i]["Classid"].ToString();
            }

            // Inserting here shifts every tree item up by one. Value 0 stands for the top level
            // and matches Parentid=0 in the move logic.
            ClassDrop.Items.Insert(0, "一级分类");
            ClassDrop.Items[0].Value = "0";
            //数据连接
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // The id has already passed Convert.ToInt32 in the guard, so only an integer is placed
            // into the query text.
            Command.CommandText = "Select * From aClass Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);

            Connection.Open();
            DataReader = Command.ExecuteReader();
            if (DataReader.Read())
            {

                for (Int32 i = 0; i < ClassDrop.Items.Count; i++)
                {
                    // Column 2 is read as the parent id, so the parent's entry is preselected.
                    if (Convert.ToInt32(ClassDrop.Items[i].Value) == Convert.ToInt32(DataReader.GetValue(2)))
                    {
                        ClassDrop.SelectedIndex = i;
                        // SelectP holds the original parent's index; the click handler compares it
                        // with the current selection to detect a move.
                        ViewState["SelectP"] = i;
                    }
                    // Column 0 is the category's own id.
                    if (Convert.ToInt32(ClassDrop.Items[i].Value) == Convert.ToInt32(DataReader.GetValue(0)))
                    {
                        // Select holds the category's own index. Together with ChildCount it marks
                        // the block of indexes occupied by its subtree.
                        ViewState["Select"] = i;
                    }
                }
                //数据载入

                ClassNameTxt.Text = TextFormat.OutString(DataReader.GetString(1));
                // Column 7 is stored inverted: the box is checked when the stored value is false.
                // The update writes !AddNews.Checked, so the inversion holds both ways.
                AddNews.Checked = !DataReader.GetBoolean(7);
                ImgClass.Checked = DataReader.GetBoolean(8);
                ShowPicChk.Checked = DataReader.GetBoolean(9);
                ClassPicTxt.Text = DataReader.GetValue(10).ToString();
                ClassStyleTxt.Text = DataReader.GetValue(11).ToString();
                ClassSummaryTxt.Text = TextFormat.OutString(DataReader.GetValue(12).ToString());
                HeadCodeTxt.Text = DataReader.GetValue(13).ToString();
                FootCodeTxt.Text = DataReader.GetValue(14).ToString();
                // The original parent id is kept so that parent's Child counter can be decremented
                // after a move.
                ViewState["Pid"] = Convert.ToInt32(DataReader.GetValue(2));
                Connection.Dispose();
                Command.Dispose();
                //数据绑定
                Header.Title = ApplicationInfo.ApplicationName + " - 编辑分类";
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);
                HeadCodeTxt.ConvertMedia = true;
                // Both rich-text editors use the simple toolbar setup and media conversion.
                HeadCodeTxt.AutoConfigure = FreeTextBoxControls.AutoConfigure.Simple;
                FootCodeTxt.ConvertMedia = true;
                FootCodeTxt.AutoConfigure = FreeTextBoxControls.AutoConfigure.Simple;

                // The first valid click relabels the button to the wait text. A second click while
                // it shows that text disables it, so the form is not submitted twice.
                ClassEditBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
                ClassNameValR.ControlToValidate = "ClassNameTxt";

                //视图状态设置
                ClassNameTxt.EnableViewState = false;
                // These controls are refilled on every first load, and on postback their values
                // come from the posted form, so view state is turned off for them.
                AddNews.EnableViewState = false;
                ImgClass.EnableViewState = false;
                ShowPicChk.EnableViewState = false;
                ClassPicTxt.EnableViewState = false;
                ClassStyleTxt.EnableViewState = false;
                ChildStyleChk.EnableViewState = false;
                ChildCodeChk.EnableViewState = false;
                HeadCodeTxt.EnableViewState = false;
                FootCodeTxt.EnableViewState = false;
                ClassEditBtn.EnableViewState = false;

            }
            else
            {
                // No row has this id; the objects are released before redirecting to the error
                // page.
                Connection.Dispose();
                Command.Dispose();
                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else
        {
            // Reached when the id is missing, empty or not positive. A non-numeric id makes the
            // Convert.ToInt32 in the guard throw instead.
            Response.Redirect("admin_error.aspx?error=dataload");
        }
    }
    //-------------------------点击更新按扭------------------------------------
    protected void ClassEditBtn_Click(Object sender, EventArgs e)
    {
        if (Page.IsValid == true)
        {
            // Each optional column defaults to the unquoted SQL literal null, so an empty box
            // clears it. Non-empty values get their quotes here, so the same strings can be reused
            // in the descendant updates below.
            String ClassPic = "null";
            String ClassStyle = "null";
            String ClassSummary = "null";
            String HeadCode = "null";
            String FootCode = "null";
            //获取数据
            String ClassName = TextFormat.InString(ClassNameTxt.Text);
            ClassPic = (ClassPicTxt.Text != "" ? "'" + TextFormat.InStrUrl(ClassPicTxt.Text) + "'" : ClassPic);
            ClassStyle = (ClassStyleTxt.Text != "" ? "'" + TextFormat.InStrUrl(ClassStyleTxt.Text) + "'" : ClassStyle);
            // The summary goes through InMultiLine with the argument 255, unlike the single-line
            // fields.
            ClassSummary = (ClassSummaryTxt.Text != "" ? "'" + TextFormat.InMultiLine(ClassSummaryTxt.Text,255) + "'" : ClassSummary);
            // The head and foot code come from the editors' InDataBaseText rather than their raw
            // Text.
            HeadCode = (HeadCodeTxt.Text != "" ? "'" + HeadCodeTxt.InDataBaseText + "'" : HeadCode);
            FootCode = (FootCodeTxt.Text != "" ? "'" + FootCodeTxt.InDataBaseText + "'" : FootCode);
            //数据连接
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Bool values concatenate as True/False through bool.ToString.
            Command.CommandText = "Update aClass "
                                + "Set ClassName='" + ClassName + "',"
                                + "CanAdd=" + !AddNews.Checked + ","
                                + "ImgClass=" + ImgClass.Checked + ","
                                + "ShowPic=" + ShowPicChk.Checked + ","
                                + "ClassPic=" + ClassPic + ","
                                + "ClassStyle=" + ClassStyle + ","
                                + "ClassSummary=" + ClassSummary + ","
                                + "HeadCode=" + HeadCode + ","
                                + "FootCode=" + FootCode + 
                                " Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Close();
            // Descendants are collected only when one of the copy boxes is checked.
            // DataAdapter.Fill opens the closed connection and closes it again itself.
            if (ChildStyleChk.Checked == true || ChildCodeChk.Checked == true)
            {
                Command.CommandText = "Select Classid,Parentid From aClass Order By Orderid";
                ClassTable = new DataTable();
                DataAdapter = new OleDbDataAdapter();
                DataAdapter.SelectCommand = Command;
                DataAdapter.Fill(ClassTable);

                // ChildClass builds up as ",5,9,…" and stays null when there are no descendants;
                // the checks below test for that null.
                GetChildClass(Convert.ToInt32(Request.QueryString["id"]));
                ClassTable.Dispose();
            }
            if (ChildStyleChk.Checked == true && ChildClass != null)
            {
                // TrimStart removes the leading comma, turning ",5,9" into "5,9" for the IN list.
                Command.CommandText = "Update aClass "
                                    + "Set ClassStyle=" + ClassStyle + " Where Classid In (" + ChildClass.TrimStart(',') + ")";
                Connection.Open();
                Command.ExecuteNonQuery();
                Connection.Close();
            }
            if (ChildCodeChk.Checked == true && ChildClass != null)
            {
                Command.CommandText = "Update aClass "
                                    + "Set HeadCode=" + HeadCode + ","
                                    + "FootCode=" + FootCode +
                                    " Where Classid In (" + ChildClass.TrimStart(',') + ")";
                Connection.Open();
                Command.ExecuteNonQuery();
                Connection.Close();
            }

            // A move is handled only when the selected parent index differs from the one loaded.
            if (ClassDrop.SelectedIndex != Convert.ToInt32(ViewState["SelectP"]))
            {
                // The subtree is collected only if it was not collected above. A second call would
                // append duplicate ids and double ChildCount.
                if (ChildStyleChk.Checked == false && ChildCodeChk.Checked == false)
                {
                    Command.CommandText = "Select Classid,Parentid From aClass Order By Orderid";
                    ClassTable = new DataTable();
                    DataAdapter = new OleDbDataAdapter();
                    DataAdapter.SelectCommand = Command;
                    DataAdapter.Fill(ClassTable);
                    GetChildClass(Convert.ToInt32(Request.QueryString["id"]));
                    ClassTable.Dispose();
                }
                // Moving under itself or a descendant is skipped. Example: with Select=4 and
                // ChildCount=3, indexes 4 to 7 are ignored and 3 or 8 are accepted.
                if (ClassDrop.SelectedIndex < Convert.ToInt32(ViewState["Select"]) || ClassDrop.SelectedIndex > Convert.ToInt32(ViewState["Select"]) + ChildCount)
                {
                    String Sql = null;
                    Int32 Depth = 0;
                    // The current position is read before anything changes, because the old
                    // siblings are fixed up from it.
                    Command.CommandText = "Select Classid,Parentid,Orderid,Depth,LastNode From aClass Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
                    Connection.Open();
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        Depth = Convert.ToInt32(DataReader.GetValue(3));
                        // If the category was its parent's last node, the sibling at Orderid-1
                        // becomes the last one. Otherwise later siblings move down one place; for
                        // example, leaving position 2 of 5 turns 3..5 into 2..4.
                        if (DataReader.GetBoolean(4) == true)
                        {
                            Sql = "Update aClass Set "
                                + "LastNode=true "
                                + "Where Parentid=" + Convert.ToInt32(DataReader.GetValue(1)) + " And "
                                + "Orderid=" + (Convert.ToInt32(DataReader.GetValue(2)) - 1);
                        }
                        else
                        {
                            Sql = "Update aClass Set "
                                + "Orderid=Orderid-1 "
                                + "Where Parentid=" + Convert.ToInt32(DataReader.GetValue(1)) + " And "
                                + "Orderid>" + Convert.ToInt32(DataReader.GetValue(2));

                        }
                        // The reader is closed before another command runs on the same open
                        // connection.
                        DataReader.Close();
                        Command.CommandText = Sql;
                        Command.ExecuteNonQuery();
                    }
                    Connection.Close();

                    // The old parent's counter is decremented only if the category was not at the
                    // top level (Pid 0).
                    if (Convert.ToInt32(ViewState["Pid"]) != 0)
                    {
                        Command.CommandText = "Update aClass Set "
                                            + "Child=Child-1 "
                                            + "Where Classid=" + Convert.ToInt32(ViewState["Pid"]);
                        Connection.Open();
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                    if (ClassDrop.SelectedIndex != 0)
                    {
                        // The new parent's Child count is raised first, so the value read next
                        // already includes the moved category and serves as its Orderid, making it
                        // last.
                        Command.CommandText = "Update aClass Set "
                                            + "Child=Child+1 "
                                            + "Where Classid=" + Convert.ToInt32(ClassDrop.SelectedValue);
                        Connection.Open();
                        Command.ExecuteNonQuery();

                        Command.CommandText = "Select Depth,Child From aClass Where Classid=" + Convert.ToInt32(ClassDrop.SelectedValue);
                        DataReader = Command.ExecuteReader();
                        if (DataReader.Read())
                        {
                            // Depth becomes a delta equal to new parent depth − old depth + 1.
                            // Example: a parent at depth 1 and a category at depth 3 give −1, so
                            // the category ends at depth 2.
                            Depth = Convert.ToInt32(DataReader.GetValue(0)) - Depth + 1;
                            Sql = "Update aClass Set "
                                + "Parentid=" + Convert.ToInt32(ClassDrop.SelectedValue) + ","
                                + "Orderid=" + Convert.ToInt32(DataReader.GetValue(1)) + ","
                                + "Depth=Depth+" + Depth + ","
                                + "LastNode=true "
                                + "Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
                            DataReader.Close();
                            Command.CommandText = Sql;
                            Command.ExecuteNonQuery();
                        }
                        Connection.Close();
                    }
                    else
                    {
                        // At the top level the delta is −old depth. Example: depth 2 gives −2.
                        Depth = -Depth;
                        Command.CommandText = "Select Count(Classid) From aClass Where Parentid=0";
                        Connection.Open();
                        // ExecuteScalar runs while the string is being built, with the count query
                        // still set. The category is not yet top-level, so count + 1 places it
                        // last.
                        Sql = "Update aClass Set "
                            + "Parentid=0,"
                            + "Orderid=" + (Convert.ToInt32(Command.ExecuteScalar()) + 1) + ","
                            + "Depth=Depth+" + Depth + ","
                            + "LastNode=true "
                            + "Where Classid=" + Convert.ToInt32(Request.QueryString["id"]);
                        Command.CommandText = Sql;
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }

                    // The new parent's former last node loses its LastNode flag. The moved
                    // category is excluded, and with value 0 this applies to the top-level nodes.
                    Command.CommandText = "Update aClass Set "
                                        + "LastNode=false "
                                        + "Where Parentid=" + Convert.ToInt32(ClassDrop.SelectedValue) + " And "
                                        + "LastNode=true And "
                                        + "Classid<>" + Convert.ToInt32(Request.QueryString["id"]);
                    Connection.Open();
                    Command.ExecuteNonQuery();
                    Connection.Close();
                    // Descendants shift by the same delta, so their depth relative to the moved
                    // category stays the same.
                    if (ChildClass != null)
                    {
                        Command.CommandText = "Update aClass Set "
                                            + "Depth=Depth+" + Depth + " Where Classid In (" + ChildClass.TrimStart(',') + ")";
                        Connection.Open();
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                }
            }
            // 操作日志
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value)
                                + "','修改新闻分类')";
            // The log entry is written after every valid submit, whether or not the category
            // moved.
            Connection.Open();
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
            // 更新导航树
            WebSiteInfo SiteInfo = new WebSiteInfo();
            SiteInfo.SiteNavTreeInit();
            Response.Redirect("admin_class.aspx");
        }
    }
    /// <summary>
    /// Depth-first walk of ClassTable. Every row whose Parentid equals pid is counted, appended to
    /// ChildClass and walked in turn, so all levels are gathered. Each call scans every row, and
    /// the fields are never reset, so the results build up across calls on the same page instance.
    /// </summary>
    private void GetChildClass(Int32 pid)
    {

        for (Int32 f = 0; f < ClassTable.Rows.Count; f++)
        {
            if (Convert.ToInt32(ClassTable.Rows[f]["Parentid"]) == pid)
            {
                ChildCount ++;
                ChildClass += "," + ClassTable.Rows[f]["Classid"].ToString();
                GetChildClass(Convert.ToInt32(ClassTable.Rows[f]["Classid"]));

            } 
        }
    }
}
