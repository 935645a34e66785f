/*
 * Lists the newest image articles in PictureList, up to the configured ImgNum, querying the
 * database on every load. When none come back the list is hidden and NoPicturePH is shown. The
 * static helpers forward to TextConvert unchanged.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Controls_ImageNewsList : UserControl {
    
    protected PlaceHolder NoPicturePH;
    
    protected DataList PictureList;
    
    protected void Page_Load(object sender, EventArgs e) {
        this.DataLoad();
    }
    
    private void DataLoad() {
        OleDbConnection conn = new OleDbConnection(DataProvider.ConnectionString);
        OleDbCommand cmd = new OleDbCommand();
        cmd.Connection = conn;
        // Unlike the image query in BigNewsList, this one does not require IndexTop, so every
        // image article qualifies; the count is spliced into the SQL as text.
        cmd.CommandText = ("Select Top " 
                    + (Common.ConfigInfo.ImgNum + " Articleid,Title,HighLight,TitleImg From Article Where ImgNews=true Order By Articleid Desc"));
        conn.Open();
        PictureList.DataSource = cmd.ExecuteReader();
        PictureList.DataBind();
        conn.Dispose();
        cmd.Dispose();
        // Items.Count is read after binding, so it reflects the rows actually returned.
        PictureList.Visible = (PictureList.Items.Count != 0);
        NoPicturePH.Visible = !(PictureList.Visible);
        this.EnableViewState = false;
    }
    
    protected static string GetNewsLink(int Pageid, string PageTitle, int Count, bool HighLight) {
        return TextConvert.GetNewsLink(Pageid, PageTitle, Count, HighLight);
    }
    
    /// <summary>
    /// Forwards to TextConvert.GetNewsImgLink with all arguments unchanged.
    /// </summary>
    protected static string GetNewsImgLink(int Pageid, string PageTitle, string TitleImg, int Height, int Width) {
        return TextConvert.GetNewsImgLink(Pageid, PageTitle, TitleImg, Height, Width);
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
