/*
 * Supplies the site header. DataLoad copies the site name, URL, logo and banner into protected
 * fields and sets the version-info link. GetPopMenu builds the top menu bar with drop-down
 * submenus from the PopMenu table. It returns the bar's markup, as flowing spans or a table,
 * followed by a popmenu div and a script that fills a linkset array with each submenu's items. The
 * result is cached under "PopMenu" on the first call, and later calls return that string as is,
 * whatever arguments they pass.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.Profile;
using System.Text;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Controls_NavigateList : UserControl {
    
    /// <summary>
    /// SiteName, SiteUrl, Logo and Banner are null until DataLoad runs from Page_Load.
    /// </summary>
    protected string SiteName;
    
    protected string SiteUrl;
    
    protected string Logo;
    
    protected string Banner;
    
    protected Literal CopyRightLit;
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        SiteName = ApplicationInfo.ApplicationName;
        SiteUrl = Common.ConfigInfo.Url;
        Logo = Common.ConfigInfo.Logo;
        Banner = Common.ConfigInfo.Banner;
        CopyRightLit.Visible = true;
        // Opens Utility/Imprint.aspx through a client-side ShowDialog call with a 576 by 300 size.
        CopyRightLit.Text = "<a href=\"javascript:ShowDialog(\'Utility/Imprint.aspx\',576,300)\">版本信息</a>";
        this.EnableViewState = false;
    }
    
    /// <summary>
    /// AlternatingImage is a separator image path placed between entries, with null or empty
    /// meaning no separator. RepeatColumns is the number of entries per line and must be nonzero,
    /// because it is used as a modulus. Flow chooses spans over a table.
    /// </summary>
    protected string GetPopMenu(string AlternatingImage, int RepeatColumns, bool Flow) {
        if ((Cache["PopMenu"] != null)) {
            return Cache["PopMenu"].ToString();
        }
        DataTable MenuTable = new DataTable();
        DataTable SubMenuTable = new DataTable();
        OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand cmd = new OleDbCommand();
        cmd.Connection = conn;
        // Top-level items have Parentid 0; submenu rows are sorted by Parentid and then Orderid,
        // so each submenu's items keep their order in the inner scan below.
        cmd.CommandText = "Select * From PopMenu Where Parentid=0 Order By Orderid";
        OleDbDataAdapter oda = new OleDbDataAdapter();
        oda.SelectCommand = cmd;
        oda.Fill(MenuTable);
        cmd.CommandText = "Select * From PopMenu Where Parentid>0 Order By Parentid,Orderid";
        oda.Fill(SubMenuTable);
        conn.Dispose();
        cmd.Dispose();
        oda.Dispose();
        // Counts submenu items for the current top-level row; it indexes the linkset entries and
        // is set back to 0 once that row is finished.
        int count = 0;
        StringBuilder JScript = new StringBuilder();
        JScript.Append(("\r\n"
                    + ("<div id=\"popmenu\" class=\"menuskin\" style=\"z-index:100\" onmouseover=\"clearhidemenu(); highlightmenu(event,\'on\')\" onmouseout=\"highlightmenu(event,\'off\'); dynamichide(event)\">"
                    + ("</div>\r\n"
                    + ""))));
        JScript.Append(("<script language=\"javascript\" type=\"text/javascript\">\r\n"
                    + ("<!--\r\n"
                    + "")));
        // For each top-level row, scans all submenu rows; the first match declares linkset[Menuid]
        // as a new array, and each match adds an entry at index count.
        for (int i = 0; (i < MenuTable.Rows.Count); i = (i + 1)) {
            for (int j = 0; (j < SubMenuTable.Rows.Count); j = (j + 1)) {
                if ((System.Convert.ToInt32(SubMenuTable.Rows[j]["Parentid"]) == System.Convert.ToInt32(MenuTable.Rows[i]["Menuid"]))) {
                    if ((count == 0)) {
                        JScript.Append((("\tlinkset[" 
                                    + (MenuTable.Rows[i]["Menuid"] + ("] = new Array();" 
                                    + (Environment.NewLine + ""))))));
                    }
                    // A DBNull MenuUrl leaves out the href, and a true Target adds
                    // target='_blank'.
                    JScript.Append(("\tlinkset[" 
                                + (MenuTable.Rows[i]["Menuid"] + ("][" 
                                + (count + ("] = \"<div class=\'menuitems\'><a" 
                                + ((SubMenuTable.Rows[j]["MenuUrl"] != DBNull.Value ? (" href=\'" + (SubMenuTable.Rows[j]["MenuUrl"] + "\'")) : null) 
                                + (" title=\'" 
                                + (SubMenuTable.Rows[j]["MenuAlt"] + ("\'" 
                                + ((System.Convert.ToBoolean(SubMenuTable.Rows[j]["Target"]) ? " target=\'_blank\'" : null) 
                                + (">" 
                                + (SubMenuTable.Rows[j]["MenuName"] + ("</a></div>\";" 
                                + Environment.NewLine))))))))))))));
                    count = (count + 1);
                }
            }
            // Rows with submenus get mouse handlers that call showmenu with their Menuid, matching
            // the linkset key written above; rows without submenus get a plain link. Either way,
            // MenuName is overwritten with the finished anchor markup used below.
            if ((count > 0)) {
                MenuTable.Rows[i]["MenuName"] = ("<a onmouseover=\"showmenu(event," 
                            + (MenuTable.Rows[i]["Menuid"] + (",1,false)\" onmouseout=\"delayhidemenu()\"" 
                            + ((MenuTable.Rows[i]["MenuUrl"] != DBNull.Value ? (" href=\"" + (MenuTable.Rows[i]["MenuUrl"] + "\"")) : null) 
                            + (" title=\"" 
                            + (MenuTable.Rows[i]["MenuAlt"] + ("\"" 
                            + ((System.Convert.ToBoolean(MenuTable.Rows[i]["Target"]) ? " target=\"_blank\"" : null) 
                            + (">" 
                            + (MenuTable.Rows[i]["MenuName"] + "</a>"))))))))));
                count = 0;
            }
            else {
                MenuTable.Rows[i]["MenuName"] = ("<a" 
                            + ((MenuTable.Rows[i]["MenuUrl"] != DBNull.Value ? (" href=\"" + (MenuTable.Rows[i]["MenuUrl"] + "\"")) : null) 
                            + (" title=\"" 
                            + (MenuTable.Rows[i]["MenuAlt"] + ("\"" 
                            + ((System.Convert.ToBoolean(MenuTable.Rows[i]["Target"]) ? " target=\"_blank\"" : null) 
                            + (">" 
                            + (MenuTable.Rows[i]["MenuName"] + "</a>"))))))));
            }
        }
        // jsdone is set true as the last script statement, after every linkset entry.
        JScript.Append(("\tjsdone = true;" 
                    + (Environment.NewLine + ("// -->\r\n" 
                    + ("</script>" 
                    + (Environment.NewLine + ""))))));
        StringBuilder Navigation = new StringBuilder();
        // The PopMenu.js include goes first in the output, ahead of the bar and the linkset
        // script.
        Navigation.Append(("<script language=\"javascript\" type=\"text/javascript\" src=\"JScript/PopMenu.js\"></script>" 
                    + Environment.NewLine));
        if (Flow) {
            Navigation.Append(("<span id=\"PopMenuList\">" 
                        + Environment.NewLine));
            // The bare image path is replaced by a ready-made span so it can be appended as is; if
            // it stays null, Append adds nothing.
            if (((AlternatingImage != null) 
                        && (AlternatingImage != ""))) {
                AlternatingImage = (("\t<span><img alt=\"\" src=\"" 
                            + (AlternatingImage + ("\" /></span>" 
                            + Environment.NewLine))));
            }
            // Every row but the last is followed by a line break after each RepeatColumns-th entry
            // and by the separator otherwise. Example: 5 entries in 3 columns give A | B | C, a
            // break, then D | E.
            for (int i = 0; (i < (MenuTable.Rows.Count - 1)); i = (i + 1)) {
                Navigation.Append((("\t<span>" 
                            + (MenuTable.Rows[i]["MenuName"] + ("</span>" 
                            + (Environment.NewLine + "")))) 
                            + ""));
                if ((((i + 1) % RepeatColumns) == 0)) {
                    Navigation.Append(("\t<br />" 
                                + (Environment.NewLine + "")));
                }
                else {
                    Navigation.Append(AlternatingImage);
                }
            }
            // The last entry is handled apart so no separator follows it; an empty table skips it.
            if (MenuTable.Rows.Count > 0) {
                Navigation.Append((("\t<span>" 
                            + (MenuTable.Rows[(MenuTable.Rows.Count - 1)]["MenuName"] + ("</span>" 
                            + (Environment.NewLine + ""))))));
            }
            Navigation.Append(("</span>" 
                        + Environment.NewLine));
        }
        else {
            Navigation.Append(("<table id=\"PopMenuList\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">" 
                        + (Environment.NewLine + ("\t<tr>" 
                        + Environment.NewLine))));
            if (((AlternatingImage != null) 
                        && (AlternatingImage != ""))) {
                AlternatingImage = (("\t\t<td align=\"center\"><img alt=\"\" src=\"" 
                            + (AlternatingImage + ("\" /></td>" 
                            + Environment.NewLine))));
            }
            // Same layout as the flow branch, except a row break closes one tr and opens the next
            // instead of writing a br.
            for (int i = 0; (i < (MenuTable.Rows.Count - 1)); i = (i + 1)) {
                Navigation.Append((("\t\t<td align=\"center\">" 
                            + (MenuTable.Rows[i]["MenuName"] + ("</td>" 
                            + (Environment.NewLine + "")))) 
                            + ""));
                // Example: with 3 columns, indices 2 and 5 end their rows, so entry 3 starts a new
                // tr.
                if ((((i + 1) % RepeatColumns) == 0)) {
                    Navigation.Append(("\t</tr>" 
                                + (Environment.NewLine + ("\t<tr>" 
                                + Environment.NewLine))));
                }
                else {
                    Navigation.Append(AlternatingImage);
                }
            }
            if (MenuTable.Rows.Count > 0) {
                Navigation.Append((("\t\t<td align=\"center\">" 
                            + (MenuTable.Rows[(MenuTable.Rows.Count - 1)]["MenuName"] + ("</td>" 
                            + (Environment.NewLine + ""))))));
            }
            // Pads the final row with blank cells; for 7 entries in 3 columns this adds 3 - 7 % 3 = 2
            // cells.
            for (int i = 0; (i < ((RepeatColumns - (MenuTable.Rows.Count % RepeatColumns)) % RepeatColumns)); i = (i + 1)) {
                Navigation.Append(AlternatingImage);
                Navigation.Append(("\t\t<td align=\"center\">&nbsp;</td>" 
                            + Environment.NewLine));
            }
            Navigation.Append(("\t</tr>" 
                        + Environment.NewLine));
            Navigation.Append(("</table>" 
                        + Environment.NewLine));
        }
        // No dependency or expiry is set on the entry, so changes to the menu table appear only
        // once the cache drops it.
        Cache["PopMenu"] = (Navigation.ToString() + JScript.ToString());
        return (Navigation.ToString() + JScript.ToString());
    }
    
    protected new DefaultProfile Profile {
        get {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new Global ApplicationInstance {
        get {
            return ((Global)(this.Context.ApplicationInstance));
        }
    }
}
