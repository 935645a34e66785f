/*
 * Adds an entry to the site navigation menu, after an AdminCheck for the "Class" right. The first
 * request lists the top-level menus as possible parents; the click handler puts the new item after
 * the last one under the chosen parent, writes a log row and returns to the menu list.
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

public partial class Admin_Admin_NavMenuAdd : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;

    protected void Page_Load(object sender, EventArgs e)
    {
        //验证是否登录
        if (AdminCheck.Check(this, "Class"))
        {
            // The parent list is built only on the first request and kept through postback by the
            // list's ViewState.
            if (!Page.IsPostBack)
            {
                DataLoad();
            }
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }

    //读取主菜单选项
    private void DataLoad()
    {
        DataTable dataTable = new DataTable();
        //初始化连接
        Connection = new OleDbConnection(DataProvider.ConnectionString);
        Command = new OleDbCommand();
        Command.Connection = Connection;

        //设置查询语句
        Command.CommandText = "Select Menuid,MenuName From PopMenu Where Parentid=0 Order By Orderid";
        OleDbDataAdapter adapter = new OleDbDataAdapter();
        adapter.SelectCommand = Command;
        adapter.Fill(dataTable);
        // Fill has already opened and closed the connection, so it can be disposed before the list
        // is built.
        Connection.Dispose();
        Command.Dispose();
        adapter.Dispose();
        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            MenuTypeDrop.Items.Add("→" + dataTable.Rows[i]["MenuName"].ToString());
            // An entry whose Menuid equals the id query value gets the value "0", so picking it
            // files the new item under the main menu; for example with id=3, row 3 gets "0" while
            // row 5 keeps "5".
            MenuTypeDrop.Items[i].Value = Convert.ToInt32(dataTable.Rows[i]["Menuid"]) != Convert.ToInt32(Request.QueryString["id"]) ? dataTable.Rows[i]["Menuid"].ToString() : "0";
        }
        // The main menu choice is inserted only after the loop, so index i above still matches row
        // i.
        MenuTypeDrop.Items.Insert(0, "主菜单");
        MenuTypeDrop.Items[0].Value = "0";
        dataTable.Dispose();

        //设置页头
        Header.Title = ApplicationInfo.ApplicationName + " - 添加导航菜单";
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        //设置Submit属性
        MenuAddBtn.OnClientClick = "if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

        //取消ViewState
        MenuNameValR.ControlToValidate = "MenuNameTxt";
        // These inputs are posted back on each submit, so their ViewState is switched off.
        MenuNameTxt.EnableViewState = false;
        TargetChk.EnableViewState = false;
        MenuUrlTxt.EnableViewState = false;
        MenuAltTxt.EnableViewState = false;
        MenuAddBtn.EnableViewState = false;
    }

    protected void MenuAddBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            //初始化数据
            string name = TextFormat.InString(MenuNameTxt.Text);
            string url = TextFormat.InStrUrl(MenuUrlTxt.Text);
            // An empty URL or tooltip becomes the SQL keyword null; otherwise it is quoted.
            url = url == "" ? "null" : "'" + url + "'";
            string alt = TextFormat.InString(MenuAltTxt.Text);
            alt = alt == "" ? "null" : "'" + alt + "'";
            int parentId = Convert.ToInt32(MenuTypeDrop.SelectedValue);
            int order = 1;
            Connection = new OleDbConnection(DataProvider.ConnectionString);
            Command = new OleDbCommand();
            Command.Connection = Connection;
            // Reads the highest Orderid under the parent; the new item gets that value plus one,
            // or 1 when the parent has no children, so a maximum of 4 gives 5.
            Command.CommandText = "Select Top 1 Orderid From PopMenu Where Parentid=" + parentId + " Order By Orderid Desc";
            Connection.Open();
            OleDbDataReader reader = Command.ExecuteReader();
            if (reader.Read())
            {
                order = Convert.ToInt32(reader.GetValue(0)) + 1;
            }
            // Closed so the same connection can run the inserts.
            reader.Close();
            //添加PopMenu表记录
            Command.CommandText = "Insert Into PopMenu (MenuName,Parentid,Orderid,MenuUrl,MenuAlt,Target) Values('" + name + "'," + parentId + "," + order + "," + url + "," + alt + "," + TargetChk.Checked + ")";
            Command.ExecuteNonQuery();
            //写入日志
            Command.CommandText = "Insert Into Logs (MemberName,LogContent) Values('" + TextFormat.InString(Request.Cookies["MemberName"].Value) + "','添加导航菜单')";
            Command.ExecuteNonQuery();
            Connection.Dispose();
            Command.Dispose();
        }
        // The redirect comes after the validity check, so it runs whether or not a row was added.
        Response.Redirect("admin_navmenu.aspx");
    }
}
