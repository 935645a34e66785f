/*
 * Edits one entry in a two-level navigation menu, chosen by the id query value. On the first
 * request, DataLoad fills a parent dropdown with top-level menus, loads the entry's fields and
 * keeps its original Parentid and Orderid in ViewState. If the id is missing or no row is found,
 * it redirects to the error page. On submit, the entry is updated in place when the parent is
 * unchanged. Otherwise it is appended at the end of the new parent's list, and the siblings it
 * left are renumbered to close the gap.
 */
using System;
using System.Data;
using System.Data.OleDb;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using HtmlTextFormat;

public partial class Admin_Admin_NavMenuEdit : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;
    OleDbDataReader DataReader;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (AdminCheck.Check(this, "Class"))
        {
            if (!Page.IsPostBack) DataLoad();
        }
        else
        {
            Response.Redirect(AdminCheck.RedirectPage);
        }
    }
    private void DataLoad()
    {
        // A non-numeric id makes Convert.ToInt32 throw here rather than reach the error redirect.
        if ((Request.QueryString["id"] != null) && (Request.QueryString["id"] != "") && (Convert.ToInt32(Request.QueryString["id"]) > 0))
        {
            DataTable MenuTable=new DataTable();
            Connection=new OleDbConnection(DataProvider.ConnectionString);
            
            Command=new OleDbCommand();
            Command.Connection=Connection;
            Command.CommandText="Select Menuid,MenuName From PopMenu Where Parentid=0 Order By Orderid";
            Connection.Open();
            OleDbDataAdapter DataAdapter=new OleDbDataAdapter();
            DataAdapter.SelectCommand=Command;
            DataAdapter.Fill(MenuTable);
            DataAdapter.Dispose();

            // The entry being edited gets value 0, the same as the top-level choice, so it can
            // never be picked as its own parent. For example, with id=5 the menu row whose Menuid
            // is 5 carries value 0.
            for (int i=0; i<MenuTable.Rows.Count; i++)
            {
                MenuTypeDrop.Items.Add("→"+MenuTable.Rows[i]["MenuName"]);
                MenuTypeDrop.Items[i].Value=Convert.ToInt32(MenuTable.Rows[i]["Menuid"])!=Convert.ToInt32(Request.QueryString["id"])?MenuTable.Rows[i]["Menuid"].ToString():"0";
            }
            // This entry is inserted after the loop, so Items[i] inside the loop still lines up
            // with MenuTable row i.
            MenuTypeDrop.Items.Insert(0, "主菜单");
            MenuTypeDrop.Items[0].Value="0";
            MenuTable.Dispose();

            Command.CommandText="Select * From PopMenu Where Menuid="+Convert.ToInt32(Request.QueryString["id"]);
            DataReader=Command.ExecuteReader();
            if (DataReader.Read())
            {
                // The loop selects the first item whose value equals the stored Parentid. For a
                // top-level entry with Parentid 0, the inserted item at index 0 wins before any
                // other zero-valued item.
                for (int j=0; j<MenuTypeDrop.Items.Count; j++)
                    if (Convert.ToInt32(MenuTypeDrop.Items[j].Value)==Convert.ToInt32(DataReader.GetValue(2)))
                    {
                        MenuTypeDrop.SelectedIndex=j;
                        break;
                    }

                MenuNameTxt.Text=TextFormat.OutString(DataReader.GetString(1));
                // The original parent and position are kept so the submit handler can tell whether
                // the entry moved and which siblings to renumber.
                ViewState["Parentid"]=Convert.ToInt32(DataReader.GetValue(2));
                ViewState["Orderid"]=Convert.ToInt32(DataReader.GetValue(3));
                MenuUrlTxt.Text=DataReader.GetValue(4).ToString();
                MenuAltTxt.Text=TextFormat.OutString(DataReader.GetValue(5).ToString());
                TargetChk.Checked=DataReader.GetBoolean(6);
                
                Connection.Dispose();
                Command.Dispose();

                Header.Title = ApplicationInfo.ApplicationName + " - 修改导航菜单";
                
                HeaderTextInfo.Initialization();
                HeaderTextInfo.GetAdminHeader(this, null);

                MenuEditBtn.OnClientClick="if (this.value == '请稍候……') this.disabled = true; else if (Page_ClientValidate()) this.value = '请稍候……';";

                MenuNameValR.ControlToValidate="MenuNameTxt";

                MenuNameTxt.EnableViewState=false;
                TargetChk.EnableViewState=false;
                MenuUrlTxt.EnableViewState=false;
                MenuAltTxt.EnableViewState=false;
                MenuEditBtn.EnableViewState=false;
            }
            else
            {
                Connection.Dispose();
                Command.Dispose();

                Response.Redirect("admin_error.aspx?error=dataload");
            }
        }
        else Response.Redirect("admin_error.aspx?error=dataload");
    }
    protected void MenuEditBtn_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            string MenuNametext=TextFormat.InString(MenuNameTxt.Text);
            string MenuUrltext=TextFormat.InStrUrl(MenuUrlTxt.Text);
            // An empty URL or tooltip is written as SQL null instead of a quoted empty string.
            MenuUrltext=(MenuUrltext=="")?"null":"'"+MenuUrltext+"'";
            string MenuAlttext=TextFormat.InString(MenuAltTxt.Text);
            MenuAlttext=(MenuAlttext=="")?"null":"'"+MenuAlttext+"'";
            int Parentid=Convert.ToInt32(MenuTypeDrop.SelectedValue);
            // Orderid becomes the new parent's highest Orderid plus one, or 1 if that parent has
            // no children. For example, a top value of 3 gives 4.
            int Orderid=1;

            Connection=new OleDbConnection(DataProvider.ConnectionString);
            Command=new OleDbCommand();
            Command.Connection=Connection;
            Connection.Open();

            if (Convert.ToInt32(ViewState["Parentid"])!=Parentid)
            {
                Command.CommandText="Select Top 1 Orderid From PopMenu Where Parentid="+Parentid+" Order By Orderid Desc";
                DataReader=Command.ExecuteReader();
                if (DataReader.Read()) Orderid+=Convert.ToInt32(DataReader.GetValue(0));
                DataReader.Close();

                Command.CommandText="Update PopMenu Set MenuName='"+MenuNametext+"',"
                                                + "Parentid="+Parentid+","
                                                + "Orderid="+Orderid+","
                                                + "MenuUrl="+MenuUrltext+","
                                                + "MenuAlt="+MenuAlttext+","
                                                + "Target="+TargetChk.Checked+" Where Menuid="+Convert.ToInt32(Request.QueryString["id"]);
                Command.ExecuteNonQuery();

                // This statement runs later, at the shared ExecuteNonQuery. Siblings after the old
                // slot shift up one: with an old Orderid of 2, orders 3 and 4 become 2 and 3.
                Command.CommandText="Update PopMenu Set Orderid=Orderid-1 Where Parentid="+Convert.ToInt32(ViewState["Parentid"])+" And Orderid>"+Convert.ToInt32(ViewState["Orderid"]);
            }
            else
            {
                Command.CommandText="Update PopMenu Set MenuName='"+MenuNametext+"',"
                                                + "MenuUrl="+MenuUrltext+","
                                                + "MenuAlt="+MenuAlttext+","
                                                + "Target="+TargetChk.Checked+" Where Menuid="+Convert.ToInt32(Request.QueryString["id"]);
            }

            // This runs whichever statement the branch left in CommandText: the sibling
            // renumbering after a move, or the in-place update otherwise.
            Command.ExecuteNonQuery();
            Command.CommandText="Insert Into Logs (MemberName,LogContent) Values('"+TextFormat.InString(Request.Cookies["MemberName"].Value)+"','修改导航菜单')";
            Command.ExecuteNonQuery();
            
            Connection.Dispose();
            Command.Dispose();
        }
        // The redirect to the menu list runs even when validation failed.
        Response.Redirect("admin_navmenu.aspx");
    }
}
