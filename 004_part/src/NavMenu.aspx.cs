/*
 * Manages a two-level navigation menu stored in PopMenu for admins with the "Class" right.
 * DataLoad reads every row by Orderid, and CreateMenu rebuilds them in display order, each
 * top-level item followed by its children. The grid's commands move an item up or down by swapping
 * Orderid with the neighbouring sibling under the same Parentid, or delete it along with its
 * children. Connection and Command are shared fields that each handler creates afresh, and every
 * command ends in a redirect that reloads the list.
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

public partial class Admin_Admin_NavMenu : System.Web.UI.Page
{
    OleDbConnection Connection;
    OleDbCommand Command;

    DataTable OriginalMenuTable;
    DataTable RewriteMenuTable;
    DataRow MenuRow;
    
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
        OriginalMenuTable=new DataTable();
        Connection=new OleDbConnection(DataProvider.ConnectionString);
        Command=new OleDbCommand();
        Command.Connection=Connection;
        
        Command.CommandText="Select * From PopMenu Order By Orderid";
        OleDbDataAdapter DataAdapter=new OleDbDataAdapter();
        DataAdapter.SelectCommand=Command;
        // Fill opens and closes the connection itself, so there is no explicit Open here.
        DataAdapter.Fill(OriginalMenuTable);

        Connection.Dispose();
        Command.Dispose();
        DataAdapter.Dispose();

        // Clone copies the columns only; CreateMenu adds the rows in display order.
        RewriteMenuTable=OriginalMenuTable.Clone();
        // Parentid 0 marks top-level items, so the walk starts from them.
        CreateMenu(0);

        NavMenuTable.DataSource=RewriteMenuTable;
        NavMenuTable.DataKeyField="Menuid";
        NavMenuTable.AutoGenerateColumns=false;
        NavMenuTable.DataBind();

        OriginalMenuTable.Dispose();
        RewriteMenuTable.Dispose();
        
        Header.Title = ApplicationInfo.ApplicationName + " - 导航菜单管理";
        
        HeaderTextInfo.Initialization();
        HeaderTextInfo.GetAdminHeader(this, null);

        NavMenuTable.Controls[0].EnableViewState=false;
    }
    protected void NavMenuTable_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        // The row's key comes from DataKeys, filled from Menuid when the grid was bound.
        int Menuid=Convert.ToInt32(NavMenuTable.DataKeys[e.Item.ItemIndex]);
        Connection=new OleDbConnection(DataProvider.ConnectionString);
        Command=new OleDbCommand();
        Command.Connection=Connection;
        
        Command.CommandText="Select Parentid,Orderid From PopMenu Where Menuid="+Menuid;
        Connection.Open();
        OleDbDataReader DataReader=Command.ExecuteReader();
        // If the menu id no longer exists, nothing changes and the page still reloads.
        if (DataReader.Read())
        {
            int Parentid=Convert.ToInt32(DataReader.GetValue(0));
            int Orderid=Convert.ToInt32(DataReader.GetValue(1));
            DataReader.Close();

            // Orderid 1 is the first sibling, so it cannot move up. For an item at 3, the sibling
            // at 2 becomes 3 and then the item becomes 2. The neighbour must move first: done the
            // other way round, both rows would hold 2 and the second update would push both to 3.
            if (e.CommandName=="OrderUp" && Orderid!=1)
            {
                Command.CommandText="Update PopMenu Set Orderid=Orderid+1 Where Parentid="+Parentid+" And Orderid="+(Orderid-1);
                Command.ExecuteNonQuery();

                Command.CommandText="Update PopMenu Set Orderid=Orderid-1 Where Menuid="+Menuid;
                Command.ExecuteNonQuery();
                Connection.Close();
            }
            else if (e.CommandName=="OrderDown")
            {
                // Finds the next sibling first. If none exists, the item is already last and
                // nothing is updated.
                Command.CommandText="Select * From PopMenu Where Parentid="+Parentid+" And Orderid="+(Orderid+1);
                DataReader=Command.ExecuteReader();
                if (DataReader.Read())
                {
                    // Takes the first column of the row as the sibling's Menuid.
                    int NextMenuid=Convert.ToInt32(DataReader.GetValue(0));
                    DataReader.Close();

                    // Both updates target a single Menuid, so their order does not matter here.
                    Command.CommandText="Update PopMenu Set Orderid=Orderid+1 Where Menuid="+Menuid;
                    Command.ExecuteNonQuery();

                    Command.CommandText="Update PopMenu Set Orderid=Orderid-1 Where Menuid="+NextMenuid;
                    Command.ExecuteNonQuery();
                    Connection.Close();
                }
            }
            else if (e.CommandName=="Delete")
            {
                // Closes the gap among the remaining siblings: deleting Orderid 2 of 4 moves 3 and
                // 4 to 2 and 3.
                Command.CommandText="Update PopMenu Set Orderid=Orderid-1 Where Parentid="+Parentid+" And Orderid>"+Orderid;
                Command.ExecuteNonQuery();

                // Removes the item and its direct children, matching the single level of nesting
                // that CreateMenu shows.
                Command.CommandText="Delete From PopMenu Where Parentid="+Menuid+" Or Menuid="+Menuid;
                Command.ExecuteNonQuery();

                Command.CommandText="Insert Into Logs (MemberName,LogContent) Values('"+TextFormat.InString(Request.Cookies["MemberName"].Value)+"','删除导航菜单')";
                Command.ExecuteNonQuery();

                Connection.Close();
            }
        }
        Connection.Dispose();
        Command.Dispose();
        Response.Redirect("admin_navmenu.aspx");
    }
    protected void NavMenuTable_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        if (e.Item.ItemType!=ListItemType.Footer && e.Item.ItemType!=ListItemType.Header)
        {
            e.Item.Attributes["onmouseover"]="this.className='tdbg-dark'";
            e.Item.Attributes["onmouseout"]="this.className='tdbg'";

            LinkButton DeleteBtn=(LinkButton)e.Item.FindControl("DeleteBtn");
            // The confirmation prompt runs in the browser before the postback, so a cancel sends
            // no Delete command.
            DeleteBtn.OnClientClick="return confirm('执行后不可还原，确实要删除吗？')";
        }
    }

    /// <summary>
    /// Scans every row on each call and appends the ones whose Parentid matches, keeping the
    /// Orderid order from the query. It only recurses for top-level rows, so rows nested deeper
    /// than one level are never shown. For example, A(Parentid 0, Menuid 1), B(0, 2) and C(1, 3)
    /// come out as A, ├ C, B.
    /// </summary>
    private void CreateMenu(int Parentid)
    {
        for (int i=0; i<OriginalMenuTable.Rows.Count; i++)
        {
            if (Convert.ToInt32(OriginalMenuTable.Rows[i]["Parentid"])==Parentid)
            {
                // Child names get a branch mark and an ideographic space, written back into the
                // source row before it is copied. Each row matches a single parent, so the prefix
                // is added only once.
                OriginalMenuTable.Rows[i]["MenuName"]=(Convert.ToInt32(OriginalMenuTable.Rows[i]["Parentid"])==0)?OriginalMenuTable.Rows[i]["MenuName"]:"├\u3000"+OriginalMenuTable.Rows[i]["MenuName"];
                MenuRow=RewriteMenuTable.NewRow();
                MenuRow["Menuid"]=OriginalMenuTable.Rows[i]["Menuid"];
                MenuRow["MenuName"]=OriginalMenuTable.Rows[i]["MenuName"];
                MenuRow["MenuAlt"]=OriginalMenuTable.Rows[i]["MenuAlt"];
                RewriteMenuTable.Rows.Add(MenuRow);

                if (Convert.ToInt32(OriginalMenuTable.Rows[i]["Parentid"])==0)
                {
                    CreateMenu(Convert.ToInt32(OriginalMenuTable.Rows[i]["Menuid"]));
                }
            }
        }
    }
}
