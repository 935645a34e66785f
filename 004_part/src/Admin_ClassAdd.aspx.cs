/*
 * Backs the add-category page. The drop-down lists the category tree plus a top-level entry with
 * value 0. On submit, the selected parent row is read with Select *. The new row gets Parentid,
 * Orderid and Depth derived from the parent, and the parent's picture, summary, and optionally its
 * style and head/foot code when the form leaves them empty or asks to inherit. The previous last
 * sibling loses LastNode and the parent's Child count rises. With value 0, no parent row is found,
 * so the category is appended after the highest top-level Orderid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using HtmlTextFormat;
using WebSiteMapTree;
using WebFilesTable;
using WebSendMail;
using WebMessageBox;
using FreeTextBoxControls;

public partial class Admin_Admin_ClassAdd : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;
    OleDbDataReader DataReader;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Class"))
        {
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
        for (int i = 0; i < NavigateTree.InfinityTree.Rows.Count; i++)
        {
            // Item i matches row i because the list is filled before the top-level entry is
            // inserted at 0.
            ClassDrop.Items.Add(NavigateTree.InfinityTree.Rows[i]["StrTree"].ToString());
            ClassDrop.Items[i].Value = NavigateTree.InfinityTree.Rows[i]["Classid"].ToString();
        }
        //添加一个新的第一个列表项
        ClassDrop.Items.Insert(0, "一级分类");
        // Value 0 selects the branch that finds no parent row and adds a top-level category.
        ClassDrop.Items[0].Value = "0";
        Header.Title = ApplicationInfo.ApplicationName + " - 添加分类";
        //绑定管理菜单
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        HeadCodeTxt.ConvertMedia = true;
        HeadCodeTxt.AutoConfigure = AutoConfigure.BasicPaste;
        FootCodeTxt.ConvertMedia = true;
        FootCodeTxt.AutoConfigure = AutoConfigure.BasicPaste;
        // The inherit boxes start checked, so the style box starts disabled and the head/foot
        // section hidden. The onclick scripts below keep both in step with the boxes.
        ParentStyleChk.Checked = true;
        ClassStyleTxt.Enabled = false;
        ParentCodeChk.Checked = true;
        ParentCodeChk.Attributes["onclick"] = "t_detail.style.display = this.checked ? 'none' : ''";
        ParentStyleChk.Attributes["onclick"] = "ClassStyleTxt.disabled = this.checked;";

        // The first click relabels the button once client validation passes. A second click while
        // it shows the waiting label disables it, which blocks a double submit.
        ClassAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";
        ClassNameValR.ControlToValidate = "ClassNameTxt";

        //关闭所有保证系统安全的控件的ViewState
        ClassNameTxt.EnableViewState = false;
        AddNews.EnableViewState = false;
        ImgClass.EnableViewState = false;
        ShowPicChk.EnableViewState = false;
        ClassPicTxt.EnableViewState = false;
        ClassStyleTxt.EnableViewState = false;
        ParentStyleChk.EnableViewState = false;
        ParentCodeChk.EnableViewState = false;
        HeadCodeTxt.EnableViewState = false;
        FootCodeTxt.EnableViewState = false;
        ClassAddBtn.EnableViewState = false;
    }
    protected void ClassAddBtn_Click(object sender, EventArgs e)
    {
        if (this.Page.IsValid)
        {
            // The literal text null goes into the SQL unquoted as NULL; a value that is set
            // replaces it with a quoted string.
            String ClassPic = "null", ClassStyle = "null", ClassSummary = "null";
            String HeadCode = "null", FootCode = "null", SqlString;
            String TempClassName = TextFormat.InString(ClassNameTxt.Text);
            //执行操作
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            Command.CommandText = "Select * From aClass Where Classid=" + Convert.ToInt32(ClassDrop.SelectedValue);
            try
            {
                Connection.Open();
                DataReader = Command.ExecuteReader();
                if (DataReader.Read())
                {
                    if (ClassPicTxt.Text != "")
                    {
                        ClassPic = "'" + TextFormat.InStrUrl(ClassPicTxt.Text) + "'";
                    }
                    else
                    {
                        // Columns 10 to 14 are read as the parent's picture, style, summary, head
                        // code and foot code. These indexes follow the column order of aClass
                        // under Select *.
                        if (!DataReader.IsDBNull(10))
                        {
                            // Text copied from the parent has single quotes doubled because it is
                            // embedded inside a quoted literal.
                            ClassPic = "'" + DataReader.GetString(10).Replace("'", "''") + "'";
                        }
                    }

                    if (!ParentStyleChk.Checked && ClassStyleTxt.Text != "")
                    {
                        ClassStyle = "'" + TextFormat.InStrUrl(ClassStyleTxt.Text) + "'";
                    }
                    else
                    {
                        // When the box is unchecked and the style text is empty, the value stays
                        // null instead of inheriting.
                        if (ParentStyleChk.Checked && !DataReader.IsDBNull(11))
                        {
                            ClassStyle = "'" + DataReader.GetString(11).Replace("'", "''") + "'";
                        }
                    }
                    if (ClassSummaryTxt.Text != "")
                    {
                        // The summary is inherited whenever the text box is empty; there is no
                        // checkbox for it.
                        ClassSummary = "'" + TextFormat.InMultiLine(ClassSummaryTxt.Text, 255) + "'";
                    }
                    else
                    {
                        if (!DataReader.IsDBNull(12))
                        {
                            ClassSummary = "'" + DataReader.GetString(12).Replace("'", "''") + "'";
                        }
                    }
                    if (!ParentCodeChk.Checked && HeadCodeTxt.Text != "")
                    {
                        HeadCode = "'" + HeadCodeTxt.InDataBaseText + "'";
                    }
                    else
                    {
                        if (ParentCodeChk.Checked && !DataReader.IsDBNull(13))
                        {
                            HeadCode = "'" + DataReader.GetString(13).Replace("'", "''") + "'";
                        }
                    }
                    if (!ParentCodeChk.Checked && FootCodeTxt.Text != "")
                    {
                        FootCode = "'" + FootCodeTxt.InDataBaseText + "'";
                    }
                    else
                    {
                        if (ParentCodeChk.Checked && !DataReader.IsDBNull(14))
                        {
                            FootCode = "'" + DataReader.GetString(14).Replace("'", "''") + "'";
                        }
                    }

                    // Booleans concatenate as True or False. CanAdd stores the inverse of AddNews.
                    // Orderid is column 5 plus one and Depth is column 4 plus one. If column 5
                    // holds 3, the new row gets Orderid 4.
                    SqlString = "Insert Into aClass (ClassName,Parentid,Orderid,Depth,CanAdd,ImgClass,ShowPic,ClassPic,ClassStyle,ClassSummary,HeadCode,FootCode) Values('"
                        + TempClassName + "'," + DataReader.GetValue(0) + ","
                        + (Convert.ToInt32(DataReader.GetValue(5)) + 1) + ","
                        + (Convert.ToInt32(DataReader.GetValue(4)) + 1) + "," + !AddNews.Checked + ","
                        + ImgClass.Checked + "," + ShowPicChk.Checked + "," + ClassPic + ","
                        + ClassStyle + "," + ClassSummary + "," + HeadCode + "," + FootCode + ")";
                    // These values are copied before Close, since the reader cannot be read after
                    // it is closed.
                    int ParentId = Convert.ToInt32(DataReader.GetValue(0));
                    int ParentOrder = Convert.ToInt32(DataReader.GetValue(5));
                    DataReader.Close();
                    Command.CommandText = SqlString;
                    Command.ExecuteNonQuery();
                    //将父类的最后一个节点属性变为False
                    Command.CommandText = "Update aClass Set LastNode=false Where Parentid=" + ParentId + " And Orderid=" + ParentOrder;
                    Command.ExecuteNonQuery();
                    //更改父类的子类记录数
                    Command.CommandText = "Update aClass Set Child=Child+1 Where Classid=" + ParentId;
                    Command.ExecuteNonQuery();              
                    Connection.Close();
                }
                else
                {
                    DataReader.Close();
                    // A top-level category has no parent to inherit from, so each field is the
                    // form value or null.
                    ClassPic = ClassPicTxt.Text != "" ? "'" + TextFormat.InStrUrl(ClassPicTxt.Text) + "'" : ClassPic;
                    ClassStyle = !ParentStyleChk.Checked && ClassStyleTxt.Text != "" ? "'" + TextFormat.InStrUrl(ClassStyleTxt.Text) + "'" : ClassStyle;
                    ClassSummary = ClassSummaryTxt.Text != "" ? "'" + TextFormat.InMultiLine(ClassSummaryTxt.Text, 255) + "'" : ClassSummary;
                    HeadCode = !ParentCodeChk.Checked && HeadCodeTxt.Text != "" ? "'" + HeadCodeTxt.InDataBaseText + "'" : HeadCode;
                    FootCode = !ParentCodeChk.Checked && FootCodeTxt.Text != "" ? "'" + FootCodeTxt.InDataBaseText + "'" : FootCode;
                    // Finds the current last top-level category so the new one can be placed after
                    // it.
                    Command.CommandText = "Select Top 1 Classid,Orderid From aClass Where Parentid=0 Order By Orderid Desc";
                    DataReader = Command.ExecuteReader();
                    if (DataReader.Read())
                    {
                        int TempClassid = Convert.ToInt32(DataReader.GetValue(0));
                        SqlString = "Insert Into aClass (ClassName,Parentid,Orderid,Depth,CanAdd,ImgClass,ShowPic,ClassPic,ClassStyle,ClassSummary,HeadCode,FootCode) Values('"
                        + TempClassName + "',0,"
                        + (Convert.ToInt32(DataReader.GetValue(1)) + 1) + ",0,"
                        + !AddNews.Checked + "," + ImgClass.Checked + "," + ShowPicChk.Checked + "," + ClassPic + ","
                        + ClassStyle + "," + ClassSummary + "," + HeadCode + "," + FootCode + ")";
                        DataReader.Close();
                        Command.CommandText = SqlString;
                        Command.ExecuteNonQuery();

                        //将父类的最后一个节点属性变为False
                        Command.CommandText = "Update aClass Set LastNode=false Where Classid=" + TempClassid;
                        Command.ExecuteNonQuery();                  
                        Connection.Close();
                    }
                    else
                    {
                        DataReader.Close();
                        // When no top-level row exists, the new category starts at Orderid 1.
                        SqlString = "Insert Into aClass (ClassName,Parentid,Orderid,Depth,CanAdd,ImgClass,ShowPic,ClassPic,ClassStyle,ClassSummary,HeadCode,FootCode) Values('"
                       + TempClassName + "',0,1,0,"
                       + !AddNews.Checked + "," + ImgClass.Checked + "," + ShowPicChk.Checked + "," + ClassPic + ","
                       + ClassStyle + "," + ClassSummary + "," + HeadCode + "," + FootCode + ")";
                        Command.CommandText = SqlString;
                        Command.ExecuteNonQuery();
                        Connection.Close();
                    }
                }
                // Every branch above closed the connection, so it is reopened for the log insert.
                // This expects the MemberName cookie.
                Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','添加新闻分类')";
                Connection.Open();
                Command.ExecuteNonQuery();
            }
            finally
            {
                Connection.Dispose();
                Command.Dispose();
            }
            //初始化网站导航条
            WebSiteInfo SiteInfo = new WebSiteInfo();
            // The site navigation is rebuilt before returning to the category list.
            SiteInfo.SiteNavTreeInit();
            Response.Redirect("admin_class.aspx");
        }
    }
}
